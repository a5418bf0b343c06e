using UnityEngine;

/// <summary>
/// The main screen's buttons: joins the animal once PlayerChange has placed it, passes the action
/// buttons on, and switches repeat mode.
/// </summary>
public class UIOutDoor : MonoBehaviour {
	public static UIOutDoor instance;
	PlayerAniController PlayerSet;
	PlayerAI PlayerAISet;
	RepeatStateMachine RepeatSet;

	void Awake ()
	{
		instance = this;
	}

	public void InitState ()
	{
		PlayerSet = FindObjectOfType<PlayerAniController> ();
		PlayerAISet = PlayerSet.GetComponent<PlayerAI> ();
		RepeatSet = PlayerSet.GetComponent<RepeatStateMachine> ();
		SetRepeatState (PlayerPrefsKey.RepeatState);
	}

	public void ClickPlayerAni (string number)
	{
		PlayerSet.ClickAniButton (number);
	}

	//复读机按钮
	public void ClickRepeat ()
	{
		PlayerPrefsKey.RepeatState = !PlayerPrefsKey.RepeatState;
		SetRepeatState (PlayerPrefsKey.RepeatState);
	}

	void SetRepeatState (bool IsRepeat)
	{
		RepeatSet.enabled = IsRepeat;
		PlayerAISet.SetRepeatState (IsRepeat);
		// The music stops in repeat mode so the microphone hears only the player.
		AudioManager.Instance.SetAudioState (!IsRepeat);
	}
}
