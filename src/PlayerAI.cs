/*
 * Drives a swimming creature through a per-frame state machine. Update first switches to eating
 * whenever food exists, unless in repeat mode. It then runs the update for CurrentState, then
 * reads taps unless eating or in repeat mode. Each Enter method sets CurrentState, animator
 * parameters, speeds and TargetPos; the matching update turns toward TargetPos with SetRotate,
 * moves along its forward axis and, once close enough, returns to Idle, whose timer picks the next
 * random move. TargetPos and the speed fields are shared by all states, so each Enter call
 * overwrites what the previous state set.
 */
using UnityEngine;
using System.Collections;

public class PlayerAI : MonoBehaviour
{
	public enum ActionState{
		Idle = 0,
		Play = 1,
		Jump = 2,
		Eat = 3,
		Target = 4,
		Patrol = 5,
		Repeat = 6,
	}
	/// <summary>
	/// Within this class it is changed only by the Enter methods; Update reads it each frame to
	/// pick one per-state update.
	/// </summary>
	public ActionState CurrentState;
	[Header("Player")]
	Animator PlayerAni;
	PlayerAniController PlayerSet;
	RepeatStateMachine RepeatSet;
	public Transform PlayerPos;

	[Header("GameObject")]
	GameObject AirLens;

	[SerializeField]
	bool IsRepeat;
	[Header("Audio Clip")]
	public AudioClip EatClip;
	public AudioClip WaterClip;

	[Header("Variable")]
	private Vector3 TargetPos = Vector3.zero;
	private float IdleTime = 0;
	bool LookAtCamera = false;
	private Vector3 euler = Vector3.zero;
	float rotateIdleSpeed = 2;
	float rotateIdleSpeed2 = 0.1f;
	float angle = 180;

	GameObject TargetFood;
	public float EatOffset = -0.5f;
	bool IsDelayEat = false;
	bool IsJumpBack = false;
	/// <summary>
	/// One cached 0.4 s wait reused by every DelayEat run.
	/// </summary>
	WaitForSeconds seconds = new WaitForSeconds (0.4f);

	[Header("Play")]
	public Transform TargetPoint;
	float PlayTime = 0;
	Vector3 PlayVec = Vector3.zero;

	[SerializeField]
	float moveSpeed = 2.0f;
	float moveSlowSpeed = 0.5f;
	[SerializeField]
	float moveLerpSpeed = 0.5f;

	[SerializeField]
	float rotateSpeed = 2.0f;
	void Awake()
	{
		PlayerAni = GetComponent<Animator> ();
		PlayerSet = GetComponent<PlayerAniController> ();
		RepeatSet = GetComponent<RepeatStateMachine> ();
		// Unsubscribed again in OnDestroy, so a destroyed creature no longer receives listen or
		// speak events.
		PlayerSet.ListenCall += OnRepeatCall;
	}
	void OnDestroy()
	{
		if (PlayerSet) {
			PlayerSet.ListenCall -= OnRepeatCall;
		}
	}
	// Use this for initialization
	void Start () {
		if (AirLens == null) {
			// Looked up once under the main camera; PlayUpdate switches it on when the creature
			// swims close in front.
			AirLens = Camera.main.transform.Find ("AirLens").gameObject;
		}
		IsRepeat = PlayerPrefsKey.RepeatState;
	}
	
	// Update is called once per frame
	void Update () {
		if (IsRepeat == false) {
			// Checked every frame, so once a bite finishes and EatUpdate drops to Idle, the next
			// frame re-enters Eat while food remains.
			if (FishFoodControl.Instance && FishFoodControl.Instance.Fishes.Count > 0 && CurrentState != ActionState.Eat) {
				EnterEat ();
			}
		}
		switch (CurrentState) {
		case ActionState.Idle:
			IdleUpdate ();
			break;
		case ActionState.Repeat:
			RepeatUpdate ();
			break;
		case ActionState.Target:
			TargetUpdate ();
			break;
		case ActionState.Patrol:
			PatrolUpdate ();
			break;
		case ActionState.Jump:
			JumpUpdate ();
			break;
		case ActionState.Play:
			PlayUpdate ();
			break;
		case ActionState.Eat:
			EatUpdate ();
			break;
		}

		if (CurrentState != ActionState.Eat) {
			if (IsRepeat == false) {
				JudgeTouchScreen ();
			}
		}
	}
	//判断输入
	void JudgeTouchScreen()
	{
		// A press or release over UI drops this frame's input.
		if (Input.GetMouseButtonDown (0) || Input.GetMouseButtonUp (0)) {
			if (PlayerPrefsKey.IsMouseOverUI || PlayerPrefsKey.IsMouseOverUGUI) {
				return;
			}
		}
		//松开判断
		if (Input.GetMouseButtonUp(0) ) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			// Only colliders on the PlayerAni layer within 50 units count; a hit on a Crab-tagged
			// collider is ignored entirely.
			if (Physics.Raycast (ray, out hit, 50f, 1 << LayerMask.NameToLayer ("PlayerAni"))) {
				if (hit.collider.CompareTag ("Crab")) {
					return;
				}
				LookAtCamera = true;
				EnterIdle ();
			} else {
				Vector3 vec = Input.mousePosition;
				vec.z = 3.5f;//相机距离处理
				// ScreenToWorldPoint takes z as distance from the camera, so the target lies 3.5
				// units in front of it, under the tap.
				Vector3 worldPos = Camera.main.ScreenToWorldPoint (vec);
				TargetPos = worldPos;
				LookAtCamera = true;
				PlayerSet.IsCanRepeat = true;
				EnterTarget ();

			}
		}
	}
	#region Idle
	//Idle State
	void EnterIdle()
	{
		CurrentState = ActionState.Idle;
		PlayerAni.SetBool ("Move", false);
		// Restarting the idle turn speed at 0.1 makes the creature settle slowly again instead of
		// snapping upright.
		rotateIdleSpeed2 = 0.1f;
		IdleTime = 0;
		PlayerSet.IsCanRepeat = true;
	}
	void IdleUpdate()
	{
		// The turn speed creeps from 0.1 toward 2 at 0.1 times deltaTime per frame, so levelling
		// speeds up over many seconds.
		rotateIdleSpeed2 = Mathf.Lerp (rotateIdleSpeed2, rotateIdleSpeed, 0.1f * Time.deltaTime);
		euler = transform.localRotation.eulerAngles;
		euler.x = Mathf.LerpAngle (euler.x, 0, rotateIdleSpeed2 * Time.deltaTime);
		euler.z = Mathf.LerpAngle (euler.z, 0, rotateIdleSpeed2 * Time.deltaTime);
		// Keeps the yaw near 180: a yaw of 100 is clamped to 135 outside repeat mode, or to 155 in
		// repeat mode, and the creature turns toward that value.
		if (IsRepeat == true) {
			angle = Mathf.Clamp (euler.y, 155, 205);
		} else {
			angle = Mathf.Clamp (euler.y, 135, 225);
		}
		if (LookAtCamera == true) {
			euler.y = Mathf.LerpAngle (euler.y, angle, rotateIdleSpeed2 * Time.deltaTime);
		}
		transform.rotation = Quaternion.Euler (euler.x, euler.y, euler.z);
		IdleTime += Time.deltaTime;
		if (IdleTime >= 10 && IsRepeat == false) {
			IdleTime = 0;
			// When a talk animation is playing or next, the timer still resets, so the next random
			// move waits another 10 seconds.
			if (PlayerAni.GetCurrentAnimatorStateInfo (0).IsTag ("Talk") || PlayerAni.GetNextAnimatorStateInfo (0).IsTag ("Talk")) {
				return;
			}
			// The integer range excludes 6, giving 0 to 5: one chance in six to jump, one in six
			// to play, four in six to patrol.
			int temp = Random.Range (0, 6);
			if (temp == 0) {
				//跳跃游
				EnterJump ();
			} else if (temp == 1) {
				//玩耍
				EnterPlay ();
			} else {
				//游动
				EnterPatrol ();
			}
		}
	}
	#endregion

	//随机游动
	void EnterPatrol()
	{
		CurrentState = ActionState.Patrol;
		PlayerSet.IsCanRepeat = true;
		PlayerAni.SetBool ("Move", false);
		float tz = Random.Range (3.5f, 12f);//游动的范围
		// Allowed height grows with depth: at z 3.5 the top is 0.65, at z 12 it is 0.65 + 8.5 ×
		// 0.37 = 3.795.
		float verticalMax = 0.65f + (tz - 3.5f) * 0.37f;
		float ty = Random.Range(-1.0f, verticalMax);
		float tx = Random.Range (-5.0f, 5f);
		LookAtCamera = false;
		TargetPos.Set (tx, ty, tz);
	}
	void PatrolUpdate()
	{
		// Patrol lasts one frame: it hands its random TargetPos to the Target state, which does
		// the actual swimming.
		EnterTarget ();
	}

	#region Eat

	void EnterEat()
	{
		CurrentState = ActionState.Eat;
		AudioManager.Instance.PlayEatMusic ();
		if (RepeatSet.enabled) {
			RepeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
		}
		PlayerSet.IsCanRepeat = false;
		TargetFood = FishFoodControl.Instance.GetNearFood (transform.position);
		rotateSpeed = 6.0f;
		moveSpeed = 2.0f;
		PlayerAni.SetBool ("Move", true);
		PlayerAni.SetFloat ("MoveSpeed", 0.6f);
		IsDelayEat = false;
	}
	void EatUpdate()
	{
		if (TargetFood == null) {
			//判断鱼食数量
			if (FishFoodControl.Instance.Fishes.Count == 0) {
				AudioManager.Instance.PlayBGMusic ();
			}
			EnterIdle ();
			return;
		}
		TargetPos = TargetFood.transform.position;
		TargetPos.y += EatOffset;
		SetRotate ();
		//检测撞击
		float tempDist = Vector3.Distance (transform.position, TargetPos);
		// IsDelayEat stops a second coroutine from starting while the 0.4 s bite delay runs.
		if (tempDist < 0.6f && IsDelayEat == false) {
			IsDelayEat = true;
			PlayerAni.SetTrigger ("Eat2");
			PlayerSet.PlayAudio (EatClip,true,false);
			//等待ani
			StartCoroutine (DelayEat ());
		}
		// Movement continues during the bite, so the creature swims on past the food.
		transform.position += transform.forward * moveSpeed * Time.deltaTime;
	}

	IEnumerator DelayEat()
	{
		yield return seconds;
		IsDelayEat = false;
		// The food can disappear during the wait, in which case nothing is removed.
		if (TargetFood == null) {
			yield break;
		}
		FishFoodControl.Instance.RemoveFood (TargetFood.gameObject);
		TargetFood.GetComponent<FishFood> ().enabled = false;
		Destroy (TargetFood.gameObject, 0.4f);
		TargetFood = null;
		if (FishFoodControl.Instance.Fishes.Count == 0) {
			AudioManager.Instance.PlayBGMusic ();
		}
	}
	#endregion

	#region Jump
	//Jump
	public void EnterJump()
	{
		// Re-entering is ignored, so a call during a jump does not pick a new leap target.
		if (CurrentState == ActionState.Jump) {
			return;
		}
		CurrentState = ActionState.Jump;
		PlayerSet.IsCanRepeat = false;
		rotateSpeed = 6.0f;
		moveSpeed = 3.0f;
		PlayerAni.SetBool ("Move", true);
		PlayerAni.SetFloat ("MoveSpeed", 0.6f);
		float tz = Random.Range (16f, 18f);
		float tx = Random.Range (-6f, 6f);
		LookAtCamera = false;
		// The first leg heads high and far away, at height 9.
		TargetPos.Set (tx, 9f, tz);
		IsJumpBack = false;
	}


	void JumpUpdate()
	{
		SetRotate ();
		float tempDist = Vector3.Distance (transform.position, TargetPos);
		if (IsJumpBack == true) {
			PlayerAni.SetFloat ("MoveSpeed", moveLerpSpeed);
			moveSpeed = Mathf.Lerp (moveSpeed, 0.3f, 0.5f * Time.deltaTime);
		}
		transform.position += transform.forward * moveSpeed * Time.deltaTime;
		// Reaching the high point picks a patrol-style return point; reaching that point ends the
		// jump in Idle.
		if (tempDist <= 0.5f) {
			if (IsJumpBack == false) {
				IsJumpBack = true;

				float tz = Random.Range (3.5f, 12f);
				float verticalMax = 0.65f + (tz - 3.5f) * 0.37f;
				float ty = Random.Range(-1.0f, verticalMax);
				float tx = Random.Range (-5.0f, 5f);
				TargetPos.Set (tx, ty, tz);
			} else {
				EnterIdle ();
			}
		}
	}

	#endregion

	#region Play
	public void EnterPlay()
	{
		if (CurrentState == ActionState.Play) {
			return;
		}
		CurrentState = ActionState.Play;
		PlayerSet.IsCanRepeat = false;
		// The low turn rate and high speed make the creature swim wide loops around the moving
		// TargetPoint.
		rotateSpeed = 0.5f;
		moveSpeed = 4f;
		PlayerAni.SetBool ("Move", true);
		PlayerAni.SetFloat ("MoveSpeed", 1.0f);
		LookAtCamera = false;
		PlayTime = 0;
		TargetPos = TargetPoint.position;
	}
	void PlayUpdate()
	{
		TargetPos = TargetPoint.position;
		SetRotate();
		PlayTime += Time.deltaTime;
		// After 30 seconds the speed decays from 4 toward 0.25; the gap shrinks by about half of
		// itself per second, so it falls below 0.3 and ends the play after roughly 8.6 more
		// seconds.
		if (PlayTime >= 30.0f) {
			PlayerAni.SetFloat ("MoveSpeed", moveLerpSpeed);
			moveSpeed = Mathf.Lerp (moveSpeed, 0.25f, 0.5f * Time.deltaTime);
		}
		if (moveSpeed <= 0.3f) {
			EnterIdle ();
		}
		PlayVec = transform.position + transform.forward * moveSpeed * Time.deltaTime;
		// Keeps the creature from swimming below height -1.
		if (PlayVec.y < -1) {
			PlayVec.y = -1;
		}
		transform.position = PlayVec;
		//判断角色
		if (transform.position.z <= 1.5f && transform.position.x >= -0.5f && transform.position.x <= 0.5f) {
			if (AirLens.activeSelf == false) {
				AirLens.SetActive (true);
				PlayerSet.PlayAudio (WaterClip, true, false);
			}
		}
	}
	#endregion
	//行为复写--每次按下屏幕转到Target
	void EnterTarget()
	{
		CurrentState = ActionState.Target;
		if (RepeatSet.enabled) {
			RepeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
		}
		PlayerAni.SetBool ("Move", true);
		float tempDist = Vector3.Distance (transform.position, TargetPos);
		rotateSpeed = 2.0f;

		// Far targets, 6 units or more, start fast (2.0, slowing toward 0.5); nearer ones start
		// slow (0.8, slowing toward 0.3).
		if (tempDist >= 6f) {
			PlayerAni.SetFloat ("MoveSpeed", 0.6f);
			moveSpeed = 2.0f;
			moveSlowSpeed = 0.5f;
		} else {
			PlayerAni.SetFloat ("MoveSpeed", 0.2f);
			moveSpeed = 0.8f;
			moveSlowSpeed = 0.3f;
		}
		moveLerpSpeed = moveSpeed;
	}
	void TargetUpdate()
	{
		SetRotate ();
		float tempDist = Vector3.Distance (transform.position, TargetPos);
		// Inside 6 units the speed eases from moveLerpSpeed toward moveSlowSpeed; arrival within 1
		// unit ends in Idle.
		if (tempDist <= 6.0f) {
			PlayerAni.SetFloat ("MoveSpeed", 0.2f);
			moveLerpSpeed = Mathf.Lerp (moveLerpSpeed, moveSlowSpeed, 0.2f * Time.deltaTime);
			transform.position += transform.forward * moveLerpSpeed * Time.deltaTime;
		} else {
			transform.position += transform.forward * moveSpeed * Time.deltaTime;
		}
		if (tempDist <= 1f) {
			EnterIdle ();
		}
	}

	#region Repeat
	public void SetRepeatState(bool IsPlayerRepeat)
	{
		if (IsPlayerRepeat) {
			EnterRepeat ();
		} else {
			// Clearing the flag re-enables food, taps and random idle moves.
			IsRepeat = false;
			EnterIdle ();
		}
	}

	void EnterRepeat()
	{
		CurrentState = ActionState.Repeat;
		IsRepeat = true;
		PlayerSet.IsCanRepeat = false;
		LookAtCamera = true;
		if (RepeatSet.enabled) {
			RepeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
		}
		PlayerAni.SetBool ("Move", true);
		// Repeat mode always swims to this fixed spot in front of the view.
		TargetPos.Set (0, -0.8f,3.5f);
		float tempDist = Vector3.Distance (transform.position, TargetPos);
		rotateSpeed = 2.0f;

		if (tempDist >= 6f) {
			PlayerAni.SetFloat ("MoveSpeed", 0.6f);
			moveSpeed = 2.0f;
			moveSlowSpeed = 0.5f;
		} else {
			PlayerAni.SetFloat ("MoveSpeed", 0.2f);
			moveSpeed = 1f;
			moveSlowSpeed = 0.5f;
		}
		moveLerpSpeed = moveSpeed;
	}
	void RepeatUpdate()
	{
		SetRotate ();
		float tempDist = Vector3.Distance (transform.position, TargetPos);
		if (tempDist <= 3.0f) {
			PlayerAni.SetFloat ("MoveSpeed", 0.2f);
			moveLerpSpeed = Mathf.Lerp (moveLerpSpeed, moveSlowSpeed, 0.2f * Time.deltaTime);
			transform.position += transform.forward * moveLerpSpeed * Time.deltaTime;
		} else {
			transform.position += transform.forward * moveSpeed * Time.deltaTime;
		}
		// On arrival the Repeat trigger fires and speaking is allowed again.
		if (tempDist <= 0.5f) {
			PlayerAni.SetTrigger ("Repeat");
			PlayerSet.IsCanRepeat = true;
			EnterIdle ();
		}
	}
	#endregion
	//自动朝向
	//公用系数 为方便操作 动态修改
	public void SetRotate()
	{
		// Turns toward TargetPos at rotateSpeed × deltaTime per frame, then eases roll back toward
		// zero so the creature does not stay tilted.
		transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation (TargetPos -transform.position), rotateSpeed * Time.deltaTime);
		euler = transform.rotation.eulerAngles;
		euler.z = Mathf.LerpAngle (euler.z, 0, rotateSpeed * Time.deltaTime);
		transform.rotation = Quaternion.Euler (euler.x, euler.y, euler.z);
	}
	//响应复读机
	void OnRepeatCall(object e,int type)
	{
		// Codes 0 and 2 mean listening or speaking started; only patrol and target moves stop for
		// them, and other states carry on.
		if (type == 0 || type == 2) {
			if (CurrentState == ActionState.Patrol || CurrentState == ActionState.Target ) {
				EnterIdle ();
			}
		}
	}
}
