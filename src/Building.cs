/*
 * Places a roadside piece on the right or left of its parent using positions set in the inspector,
 * and later removes it. Removal either returns it to the "PlayerPool" pool or destroys it,
 * depending on isPooled.
 */
using UnityEngine;

public class Building : MonoBehaviour {

    private bool isRight;
    public bool isPooled = true;
    public Vector3 rightPos;
    public Vector3 leftPos;

    void Start()
    {
    }

    public void Init(bool right)
    {
        isRight = right;
        if(isRight)
        {
            transform.localPosition = rightPos;
            transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0f, 0f));
        }
        else
        {
             transform.localPosition = leftPos;
            // The extra 180° yaw turns the left copy to face the opposite way from the right one.
            transform.localRotation = Quaternion.Euler(new Vector3(-90f, 180f, 0f));
        }
    }

    public void Recycle()
    {
        if(isPooled)
            PathologicalGames.PoolManager.Pools["PlayerPool"].Despawn(transform);
        else
        {
            Destroy(gameObject);
        }
    }
}
