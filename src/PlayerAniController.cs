/*
 * Turns taps and swipes on the creature's body, and action-button presses, into animator triggers,
 * audio clips and events. Taps on named colliders and horizontal or vertical swipes become touch
 * types. Button presses may first pass through an interstitial or video ad, counted across
 * sessions in PlayerPrefsKey. MoveComplete reports -1 on entry, the action number for actions and
 * the touch type plus 5 for touches. ListenCall sends 0/1 for listening on/off and 2/3 for
 * speaking on/off. PlayerAI writes IsCanRepeat, which IsCanSpeak reads.
 */
using UnityEngine;

public class PlayerAniController : MonoBehaviour {
	public enum PlayerType{
		Shark,
		Dinosaur,
	}
	public PlayerType CurrentPlayerType;
	public AudioClip[] BigActions;
	public AudioClip[] TouchActions;
	public AudioSource AudioSet;
	public SkinnedMeshRenderer BlendShapes;
	public Transform PlayerPos;
	Quaternion startRotate;
	[HideInInspector]
	public Animator playerAni;
	Vector3 TouchBegin;
	float TouchBeginTime;
	public bool IsMove;
	public RepeatStateMachine repeatSet;

	Vector3 startPosition = Vector3.zero;
	bool isCanClick = true;
	float MoveDistance = 80f;
	#region EventCenter
	public delegate void EventHandler(object sender,int name);
	public event EventHandler MoveComplete;
	public event EventHandler MovePrologue;
	public event EventHandler TouchCall;
	public event EventHandler ListenCall;
	#endregion
	public bool IsCanRepeat = true;
	int ActionNumber = 1;
	void Awake() {
		// Keeps the screen awake for as long as the game runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		playerAni = gameObject.GetComponent<Animator> ();
		repeatSet = gameObject.GetComponent<RepeatStateMachine> ();
		repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
		// The starting local pose is kept for ResetPlayerStartPos, used on every EnterScreen.
		startPosition = transform.localPosition;
		startRotate = transform.localRotation;
	}
	void Start()
	{
		// Swipe threshold grows with screen width: at 480 pixels it is 80, at 1920 it is 320.
		MoveDistance = Screen.width / 6f;
		playerAni.enabled = true;
		EnterScreen ();
	}
	void OnDisable()
	{
		playerAni.enabled = false;
	}
	void Update () 
	{
		// While IsMove is set, all touch input is ignored.
		if (IsMove == true) {
			return;
		}
		if (Input.GetMouseButtonDown (0) || Input.GetMouseButtonUp (0)) {
			if (PlayerPrefsKey.IsMouseOverUI) {
				// A press or release over UI marks the whole gesture as unusable, so it triggers
				// nothing even if it ends off the UI.
				isCanClick = false;
				return;
			}
		}
		if (PlayerPrefsKey.IsMouseOverUGUI) {
			return;
		}
		//判断输入
		if (Input.GetMouseButtonDown (0)) {
			if (Camera.main) {
				TouchBegin = Input.mousePosition;
				TouchBeginTime = Time.time;
				isCanClick = true;
			}
		}
		if (Input.GetMouseButtonUp (0)) {

			float dx = Input.mousePosition.x - TouchBegin.x;
			float dy = Input.mousePosition.y - TouchBegin.y;
			//射线检测
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			// The release point must hit the creature's layer within 800 units for either a tap or
			// a swipe to count.
			bool IsPlayer = Physics.Raycast (ray, out hit, 800, 1 << LayerMask.NameToLayer ("PlayerAni"));
			//点击和滑动判断
			if (Time.time - TouchBeginTime <= 0.2f && isCanClick == true && Mathf.Abs (dx) <= MoveDistance && Mathf.Abs (dy) <= MoveDistance) {
				
				//有点击物体
				if (IsPlayer) {
					if (hit.collider.name == "Head") {
						ClickPartsAni (1);
					} else if (hit.collider.name == "Belly") {
						ClickPartsAni (2);
					} else if (hit.collider.name == "LeftFeet") {
						ClickPartsAni (3);
					} else if (hit.collider.name == "RightFeet") {
						ClickPartsAni (4);
					}else if (hit.collider.name == "Leg") {
						ClickPartsAni (8);
					}
				} 
			} else {//捕捉滑动
				if (isCanClick == true && IsPlayer) {
					// Horizontal is checked first: with MoveDistance 180, dx -200 and dy 300 give
					// a left swipe (5), not a vertical one (7).
					if (dx < -MoveDistance) {
						ClickPartsAni (5);
					} else if (dx > MoveDistance) {
						ClickPartsAni (6);
					}else if (Mathf.Abs(dy) > MoveDistance) {
						ClickPartsAni (7);
					}
				}
			}

		}
	}
    /// 参数为界面按钮点击 传过来的参数（动作编号）
	public void ClickAniButton(string name)
	{
		AnimalAniSet(name);
	}

	//set Animal action
	//动作Animtion 修改
	void AnimalAniSet(string name)
	{
		// A non-numeric name makes int.Parse throw. The number is stored before the EnterGame
		// check, so a blocked press still sets ActionNumber.
		int type = int.Parse (name);
		ActionNumber = type;
		if (playerAni.GetCurrentAnimatorStateInfo (0).IsTag ("EnterGame")) {
			return;
		}
		// Once the ad threshold reaches 20, no more ads are shown and actions always play
		// directly.
		if (PlayerPrefsKey.GameSceneAdsShowNumMax >= 20) {
			ActionAnimation ();
			return;
		}
		// When the counter reaches the threshold, the pressed action plays after an ad instead of
		// right away: after an interstitial closes (via AdsCall) or after the video result.
		if (PlayerPrefsKey.GameSceneAdsShowNum >= PlayerPrefsKey.GameSceneAdsShowNumMax) {
			if (MobileAdsManager.Instance.IsInterstitialReady) {
				MobileAdsManager.Instance.InterstitialClosed += AdsCall;
				MobileAdsManager.Instance.ShowInterstitial ();

				PlayerPrefsKey.GameSceneAdsShowNum = 0;
				// The gap between ads widens by 1 up to 6, then by 2: 3→4→5→6→8→10 and so on up to
				// 20.
				if (PlayerPrefsKey.GameSceneAdsShowNumMax <= 5) {
					PlayerPrefsKey.GameSceneAdsShowNumMax++;
				} else {
					PlayerPrefsKey.GameSceneAdsShowNumMax += 2;
				}
			} else {
				MobileAdsManager.Instance.RequestInterstitial ();
				if (MobileAdsManager.Instance.IsVideoAdReady) {
					UnityEngine.Advertisements.Advertisement.Show("video", new UnityEngine.Advertisements.ShowOptions {
						resultCallback = result => {
							ActionAnimation ();
							return;
						}
					});
					PlayerPrefsKey.GameSceneAdsShowNum = 0;
					if (PlayerPrefsKey.GameSceneAdsShowNumMax <= 5) {
						PlayerPrefsKey.GameSceneAdsShowNumMax++;
					} else {
						PlayerPrefsKey.GameSceneAdsShowNumMax += 2;
					}
				}
				else {
					ActionAnimation ();
				}
			}
		} else {
			ActionAnimation ();
		}
		// Runs even right after an ad resets the counter. So with the threshold raised to 4, the
		// counter starts again at 1, three presses play freely, and the fourth shows an ad.
		PlayerPrefsKey.GameSceneAdsShowNum++;
	}

	void AdsCall ()
	{
		// Unsubscribing first ensures one closed interstitial plays the action only once.
		MobileAdsManager.Instance.InterstitialClosed -= AdsCall;
		ActionAnimation ();
	}

	void ActionAnimation()
	{
		repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
		if (!playerAni.GetCurrentAnimatorStateInfo (0).IsTag ("BigAction")) {
			// The trigger is not set while a BigAction state is playing or being entered, so it
			// cannot queue up a second entry.
			if (!(playerAni.IsInTransition (0) && playerAni.GetNextAnimatorStateInfo (0).IsTag ("BigAction"))) {
				playerAni.SetTrigger ("EnterAction");
			}
		}
		// Picking the action that is already playing changes nothing. Otherwise, numbers 1 to
		// BigActions.Length play the clip at ActionNumber - 1, and larger ones, such as 20 with a
		// shorter array, play no sound.
		if (ActionNumber != GetCurrentAniType ()) {
			playerAni.SetInteger ("ActionType", ActionNumber);
			if (ActionNumber - 1 < BigActions.Length) {
				PlayAudio (BigActions [ActionNumber - 1]);
			}
			if (MoveComplete != null) {
				MoveComplete (this, ActionNumber);
			}
			//等下方法运行
			if (IsInvoking ("ResetPlayerAfterSleep")) {
				CancelInvoke ("ResetPlayerAfterSleep");
			}
			Invoke ("ResetPlayerAfterSleep", 0.15f);
		}
		ExitSleep ();
	}

	public void EnterScreen()
	{
		// Listeners hear -1 before the pose reset and the EnterGame trigger, and the prologue 0
		// after them.
		if (MoveComplete != null) {
			MoveComplete (this, -1);
		}
		ExitSleep ();
		ResetPlayerStartPos ();
		playerAni.SetTrigger ("EnterGame");
		if (MovePrologue != null) {
			MovePrologue (this, 0);
		}
		repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
	}
	public void ResetPlayerStartPos()
	{
		gameObject.transform.localPosition = startPosition;
		gameObject.transform.localRotation = startRotate;
	}

	public void ResetPlayerIdlePos()
	{
		gameObject.transform.position = PlayerPos.position;
		// Takes the world position from PlayerPos but copies its local rotation.
		gameObject.transform.localRotation = PlayerPos.localRotation;
	}
	public void EnterSleep()
	{
		int BlendShapeIndex = -1;
		if (BlendShapeIndex >= 0) {
			if (BlendShapes.GetBlendShapeWeight (BlendShapeIndex) != 100f) {
				BlendShapes.SetBlendShapeWeight (BlendShapeIndex, 100f);
			}
		}
	}
	public void ExitSleep()
	{
		int BlendShapeIndex = -1;
		if (BlendShapeIndex >= 0) {
			if (BlendShapes.GetBlendShapeWeight (BlendShapeIndex) != 0f) {
				BlendShapes.SetBlendShapeWeight (BlendShapeIndex, 0f);
			}
		}
	}

	//点击部位动作
	public void ClickPartsAni(int type)
	{
		// Touches are ignored during big actions and the entry animation.
		if (playerAni.GetCurrentAnimatorStateInfo (0).IsTag ("BigAction") || playerAni.GetCurrentAnimatorStateInfo (0).IsTag ("EnterGame")) {
			return;
		}
		playerAni.SetTrigger ("EnterTouch");
		playerAni.SetInteger ("TouchType", type);
		repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
		// Tapping the part whose animation is already playing re-triggers it without restarting
		// its sound. A vertical swipe (7) never matches a state, so its sound always plays.
		if (type != GetCurrentPartsType ()) {
			if (type == 8) {
				// The Leg tap (8) uses the last clip, since 8 has no slot of its own; other types
				// use index type - 1.
				PlayAudio (TouchActions [TouchActions.Length - 1]);
			} else {
				PlayAudio (TouchActions [type - 1]);
			}
		}
		if (MoveComplete != null) {
			// Touch types reach listeners shifted by 5: a head tap (1) arrives as 6, a leg tap (8)
			// as 13.
			MoveComplete (this, type + 5);
		}
		if (TouchCall != null) {
			TouchCall (this, type);
		}
	}
	//判断是否可说话
	public bool IsCanSpeak()
	{
		// Speaking is blocked while any clip plays, while PlayerAI has set IsCanRepeat false
		// (eating, jumping, playing or returning for repeat), or during a PartsAni animation.
		if (AudioSet.isPlaying) {
			return false;
		}
		if (!IsCanRepeat) {
			return false;
		}
		//其他动作中
		if (playerAni.GetCurrentAnimatorStateInfo(0).IsTag ("PartsAni")) {
			return false;
		}
		return true;
	}
	//设置说话状态
	public void SetSpeakState(bool IsTalk)
	{
		playerAni.SetBool ("Speak", IsTalk);
		//设置speakUI状态 listenUI状态
		if (ListenCall != null) {
			if (IsTalk) {
				ListenCall (this, 2);
			} else {
				ListenCall (this, 3);
			}
		}
	}

	public void SetListenState(bool IsListen)
	{
		playerAni.SetBool ("Listen", IsListen);
		if (ListenCall != null) {
			if (IsListen) {
				ListenCall (this, 0);
			} else {
				ListenCall (this, 1);
			}
		}
	}
	//AudioController
	public void PlayAudio (AudioClip clip,bool Repeat = true,bool OneShot = false)
	{
		if (clip == null) {
			return;
		}
		// OneShot overlays the clip without replacing AudioSet.clip. With Repeat false, the same
		// clip already playing is left alone; otherwise playback restarts from the start.
		if (OneShot == true) {
			AudioSet.PlayOneShot (clip);
			return;
		}
		if (Repeat == false) {
			if (AudioSet.isPlaying == true && AudioSet.clip == clip) {
				return;
			}
		}
		AudioSet.clip = clip;
		AudioSet.Play ();
	}

	int GetCurrentAniType()
	{
		AnimatorStateInfo curInfo;
		curInfo = playerAni.GetCurrentAnimatorStateInfo (0);
		if (curInfo.IsName ("action1")) {
			return 1;
		} else if (curInfo.IsName ("action2")) {
			return 2;
		} else if (curInfo.IsName ("action3") || curInfo.IsName ("action3_1") || curInfo.IsName ("action3_2")) {
			return 3;
		} else if (curInfo.IsName ("action4")) {
			return 4;
		} else if (curInfo.IsName ("action5")) {
			return 5;
		}else if (curInfo.IsName ("action20")) {
			return 20;
		}
		return 0;
	}

	int GetCurrentPartsType()
	{
		AnimatorStateInfo curInfo;
		curInfo = playerAni.GetCurrentAnimatorStateInfo (0);
		if (curInfo.IsName ("touchHead")) {
			return 1;
		} else if (curInfo.IsName ("touchBelly")) {
			return 2;
		} else if (curInfo.IsName ("touchFeet1")) {
			return 3;
		}  else if (curInfo.IsName ("touchFeet2")) {
			return 4;
		} else if (curInfo.IsName ("turnLeft")) {
			return 5;
		}else if (curInfo.IsName ("turnRight")) {
			return 6;
		}else if (curInfo.IsName ("touchLeg")) {
			return 8;
		}
		return 0;
	}
}
