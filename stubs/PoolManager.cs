// Stand-in for the PoolManager asset, which cannot be had here: named pools that reuse the
// instances they despawned.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames {

public static class PoolManager {
	public static Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
}

/// <summary>Registers itself under poolName. Instances live under the pool's object.</summary>
public class SpawnPool : MonoBehaviour {
	public string poolName;
	Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
	List<Transform> despawned = new List<Transform>();

	void Awake() {
		PoolManager.Pools[poolName] = this;
	}

	/// <summary>Reuses a despawned instance of the prefab, else makes one; places and activates it.</summary>
	public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) {
		var instance = despawned.Find(t => prefabOf[t] == prefab);
		if (instance != null) {
			despawned.Remove(instance);
		} else {
			instance = Instantiate(prefab.gameObject).transform;
			instance.parent = transform;
			prefabOf[instance] = prefab;
		}
		instance.position = pos;
		instance.rotation = rot;
		instance.gameObject.SetActive(true);
		return instance;
	}

	public void Despawn(Transform instance) {
		instance.gameObject.SetActive(false);
		if (prefabOf.ContainsKey(instance) && !despawned.Contains(instance)) despawned.Add(instance);
	}
}
}
