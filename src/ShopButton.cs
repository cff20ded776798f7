using UnityEngine;

public class ShopButton : MonoBehaviour {


    public bool isBuyButton;
    public bool isRestoreButton;
    int buyStatus = 0;
    public void Clicked()
	{
        if (isBuyButton)
            AppStore.Buy();
        if (isRestoreButton)
            AppStore.Restore();
    }
    
    void Awake()
    {
        if (!isRestoreButton)
        {
            int status = PlayerPrefs.GetInt("buy", 0);
            // Any nonzero "buy" value hides the button. Restore buttons always stay visible.
            if (status != 0)
            {
                gameObject.SetActive(false);
            }
        }
    }

	void Start(){
		InvokeRepeating("check",3f,1f);
	}


	void check(){
		buyStatus = AppStore.status;
		// Once paid, "buy" is saved and a buy button hides, as Awake does at the next start.
		if (buyStatus != 0)
		{
			PlayerPrefs.SetInt("buy", 1);
			if (!isRestoreButton)
				gameObject.SetActive(false);
		}
	}
}
