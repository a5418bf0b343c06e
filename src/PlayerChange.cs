/*
 * Chooses the creature prefab from the saved CurrentShark index (0 gives A, 1 gives B, anything
 * else D), replaces PlayerParent's children with it at the origin, then initialises UIOutDoor in
 * Start.
 */
using UnityEngine;

public class PlayerChange : MonoBehaviour {
	
	UIOutDoor OutDoorSet;
	public Transform PlayerParent;

	void Awake()
	{
		int num = PlayerPrefs.GetInt ("CurrentShark", 0);
		string path = "Players/Player_A";
		if (num == 0) {
			path = "Players/Player_A";
		}else if (num == 1) {
			path = "Players/Player_B";
		}  else {
			path = "Players/Player_D";
		}
		NGUITools.DestroyChildren (PlayerParent);
		GameObject go = Instantiate (Resources.Load (path)) as GameObject;
		go.transform.SetParent (PlayerParent);
		go.transform.localPosition = Vector3.zero;
	}

	// Use this for initialization
	void Start () 
	{
		OutDoorSet = FindObjectOfType<UIOutDoor> ();
		OutDoorSet.InitState ();
	}
	
}
