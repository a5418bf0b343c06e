/*
 * Eats any Food-tagged collider it touches: it triggers the animation, drops the food from the
 * list, disables its FishFood, plays a one-shot clip and destroys it 0.2 s later.
 */
using UnityEngine;

public class PlayerEat : MonoBehaviour {
	public PlayerAI PlayerAiSet;
	public Animator PlayerAni;
	public PlayerAniController PlayerAniSet;
	public AudioClip EatClip;
	// Use this for initialization
	void Start () {
	
	}
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("Food")) {
			PlayerAni.SetTrigger ("Eat");
			FishFoodControl.Instance.RemoveFood (other.gameObject);
			other.GetComponent<FishFood> ().enabled = false;

			PlayerAniSet.PlayAudio (EatClip,false,true);
			Destroy (other.gameObject, 0.2f);
		}
	}
}
