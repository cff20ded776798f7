using UnityEngine;

public class ShopButton : MonoBehaviour {


    public bool isBuyButton;
    public bool isRestoreButton;
    int buyStatus = 0;
    public void Clicked()
	{
    }
    
    void Awake()
    {
        if (!isRestoreButton)
        {
            int status = 0;
            status = PlayerPrefs.GetInt("buy", 0);
            // Any nonzero "buy" value hides the button. Restore buttons always stay visible.
            if (status != 0)
            {
                gameObject.SetActive(false);
            }
        }
    }

	void start(){
		InvokeRepeating("check",3f,1f);
	}


	void check(){

	
	}
}
