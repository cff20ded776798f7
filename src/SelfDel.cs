/*
 * Counts up frame time and returns this object to the "PlayerPool" pool once lifeTime has passed.
 */
using UnityEngine;

public class SelfDel : MonoBehaviour {

    public float lifeTime;
    private float lifePadding;

	void Update () {
        lifePadding += Time.deltaTime;
        if(lifePadding > lifeTime)
        {
            // The timer is reset before despawning, so a reused object starts its lifetime afresh.
            lifePadding = 0f;
            PathologicalGames.PoolManager.Pools["PlayerPool"].Despawn(transform);
        }
	}
}
