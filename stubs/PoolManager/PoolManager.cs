// Stand-in for PoolManager (PathologicalGames): a SpawnPool registers under its poolName and
// reuses the copies of a prefab that were despawned.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames {
	public static class PoolManager {
		public static Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool> ();
	}

	public class SpawnPool : MonoBehaviour {
		public string poolName;
		Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform> ();
		List<Transform> despawned = new List<Transform> ();

		void Start () {
			// Registers in Start; PoolManager's own SpawnPool registers in Awake.
			PoolManager.Pools [poolName] = this;
		}

		public Transform Spawn (Transform prefab) {
			Transform instance = despawned.Find (t => prefabOf [t] == prefab);
			if (instance == null) {
				instance = Instantiate (prefab);
				prefabOf [instance] = prefab;
			}
			despawned.Remove (instance);
			instance.gameObject.SetActive (true);
			return instance;
		}

		public void Despawn (Transform instance, float seconds) {
			StartCoroutine (despawn (instance, seconds));
		}

		IEnumerator despawn (Transform instance, float seconds) {
			yield return new WaitForSeconds (seconds);
			instance.gameObject.SetActive (false);
			despawned.Add (instance);
		}
	}
}
