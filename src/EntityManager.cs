/*
 * Loads the Player and ElveDor prefabs from Resources and returns the component of a fresh
 * instance; callers then call init themselves.
 */
using UnityEngine;

public class EntityManager : MonoBehaviour
{
	public static Player instantiatePlayer()
	{
		GameObject prefab = Resources.Load<GameObject>("Prefabs/Game/Player");
		return (Instantiate(prefab) as GameObject).GetComponent<Player>();
	}

	public static ElveDor instantiateElveDor()
	{
		GameObject prefab = Resources.Load<GameObject>("Prefabs/Game/ElveDor");
		return (Instantiate(prefab) as GameObject).GetComponent<ElveDor>();
	}
}
