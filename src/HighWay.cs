/*
 * Sets up a road segment and later removes it. Lamps are lit only on odd-numbered segments, and
 * each extra object is shown at random. Init runs at Start, and Recycle pools or destroys the
 * segment.
 */
using UnityEngine;

public class HighWay : MonoBehaviour {

    public int highWayNumber;
    public GameObject[] Lamps;
    public GameObject[] Objects;
    public bool isPooled = true;

	void Start () {
        Init();
	}

    public void Init()
    {

        // Example: segment 3 gets lit lamps, while segment 4 has them off.
        if(highWayNumber% 2 == 0)
        {
            foreach(GameObject l in Lamps)
            {
                l.SetActive(false);
            }
        }
        else
        {
            foreach (GameObject l in Lamps)
            {
                l.SetActive(true);
            }
        }

        foreach(GameObject l in Objects)
        {
            l.SetActive(false);
            // Integer Random.Range returns 0 to 9, so only 8 or 9 pass, a 20% chance per object.
            if (Random.Range(0, 10) > 7)
            {
                l.SetActive(true);
            }
        }

    }

    public void Recycle()
    {
        if (isPooled)
            PathologicalGames.PoolManager.Pools["PlayerPool"].Despawn(transform);
        else
        {
            Destroy(gameObject);
        }
    }
}
