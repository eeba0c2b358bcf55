// Stands in for PathologicalGames' SpawnPool: spawns copies of prefabs, keeps which are out, reuses despawned ones.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPool
	{
		readonly string poolName;
		readonly List<Transform> spawned = new List<Transform>();
		readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
		readonly Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();

		public SpawnPool(string poolName)
		{
			this.poolName = poolName;
		}

		public Transform Spawn(Transform prefab)
		{
			return Spawn(prefab, prefab.position, prefab.rotation);
		}

		public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
		{
			Transform instance = null;
			List<Transform> idle;
			if (despawned.TryGetValue(prefab, out idle))
			{
				idle.RemoveAll(t => t == null);
				if (idle.Count > 0)
				{
					instance = idle[idle.Count - 1];
					idle.RemoveAt(idle.Count - 1);
					instance.position = position;
					instance.rotation = rotation;
				}
			}
			if (instance == null)
			{
				instance = (Transform)Object.Instantiate(prefab, position, rotation);
				prefabOf[instance] = prefab;
				instance.name = prefab.name + prefabOf.Count.ToString("000");
			}
			// PoolManager by default parents each spawned instance under the pool's group
			// transform, while this stub leaves its parent as it is.
			instance.gameObject.SetActive(true);
			spawned.Add(instance);
			instance.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
			return instance;
		}

		public void Despawn(Transform instance)
		{
			if (!spawned.Remove(instance))
			{
				Debug.Log("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool");
				return;
			}
			instance.gameObject.SetActive(false);
			Transform prefab = prefabOf[instance];
			if (!despawned.ContainsKey(prefab))
			{
				despawned.Add(prefab, new List<Transform>());
			}
			despawned[prefab].Add(instance);
		}

		public bool IsSpawned(Transform instance)
		{
			return instance != null && spawned.Contains(instance);
		}
	}
}
