using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the food in the water: the feed button drops it over the tank, and the animal finds the
/// nearest and removes what it eats.
/// </summary>
public class FishFoodControl : MonoBehaviour {
	public static FishFoodControl Instance;
	public GameObject FoodPrefab;
	public List<GameObject> Fishes = new List<GameObject> ();

	void Awake ()
	{
		Instance = this;
	}

	//投放鱼食
	public void AddFood ()
	{
		GameObject go = Instantiate (FoodPrefab);
		go.transform.position = new Vector3 (Random.Range (-2f, 2f), 2f, Random.Range (4f, 7f));
		Fishes.Add (go);
	}

	public void RemoveFood (GameObject go)
	{
		Fishes.Remove (go);
	}

	public GameObject GetNearFood (Vector3 position)
	{
		GameObject near = null;
		float nearDist = float.MaxValue;
		foreach (GameObject go in Fishes) {
			float dist = Vector3.Distance (position, go.transform.position);
			if (dist < nearDist) {
				nearDist = dist;
				near = go;
			}
		}
		return near;
	}
}
