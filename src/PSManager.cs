/*
 * Singleton that plays crash effects in place at a hit point and spawns fire effects from the
 * "PlayerPool" pool. Each call picks one effect at random.
 */
using UnityEngine;

public class PSManager : Singleton<PSManager> {

    public ParticleSystem[] crashEffects;

    public Transform[] fireEffects;

    public void PlayCrashEffect(Vector3 pos)
    {
        int rnd = Random.Range(0, crashEffects.Length);
        // Crash effects are moved and restarted rather than spawned, so a new crash can cut one
        // short.
        crashEffects[rnd].transform.position = pos;
        // Passing true also plays child particle systems.
        crashEffects[rnd].Play(true);
    }

    public void PlayFireEffect(Vector3 pos)
    {
        int rnd = Random.Range(0, fireEffects.Length);
        Transform toSpawn = PathologicalGames.PoolManager.Pools["PlayerPool"].Spawn(fireEffects[rnd],pos, Quaternion.Euler(new Vector3(-90, -90, 0)));
        toSpawn.GetComponent<ParticleSystem>().Play();

    }
}
