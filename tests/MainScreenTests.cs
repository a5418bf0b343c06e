using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>Jobs 1 to 8 of the main screen, on GameScene as the example builds it.</summary>
public class MainScreenTests : GameTest
{
	GameSceneBuilder scene;

	void Start()
	{
		scene = GameSceneBuilder.Build();
		Frame();
	}

	Animator Ani
	{
		get { return scene.Player.playerAni; }
	}

	PlayerAI AI
	{
		get { return scene.Player.GetComponent<PlayerAI>(); }
	}

	AudioSource Music
	{
		get { return scene.Audio.MusicAudioSet; }
	}

	void Tap(string part)
	{
		Vector3 at = scene.ScreenOf(part);
		GameSceneBuilder.Touch(at, at);
	}

	void Swipe(string part, float dx, float dy)
	{
		Vector3 at = scene.ScreenOf(part);
		GameSceneBuilder.Touch(at - new Vector3(dx, dy, 0f), at);
	}

	[Fact]
	public void StartLoadsTheSavedAnimalAndStartsTheMusic()
	{
		PlayerPrefs.SetInt("CurrentShark", 2);
		scene = GameSceneBuilder.Build();
		GameObject old = new GameObject("Old");
		old.transform.SetParent(scene.PlayerParent);
		Frame();
		Assert.False(old);
		Assert.Equal(1, scene.PlayerParent.childCount);
		Assert.Equal("Player_D(Clone)", scene.Player.name);
		Assert.Equal(0f, Vector3.Distance(scene.Player.transform.localPosition, Vector3.zero));
		Assert.True(Ani.GetBool("EnterGame"));
		Assert.Same(scene.Audio.BGMusic, Music.clip);
		Assert.True(Music.isPlaying);
	}

	[Fact]
	public void TapOnABodyPartPlaysItsTouch()
	{
		Start();
		Tap("Head");
		Assert.True(Ani.GetBool("EnterTouch"));
		Assert.Equal(1, Ani.GetInteger("TouchType"));
		Assert.Equal("touchHead", scene.Player.AudioSet.clip.name);
		Tap("Leg");
		Assert.Equal(8, Ani.GetInteger("TouchType"));
		Assert.Equal("turnUpDown", scene.Player.AudioSet.clip.name);
		PlayerPrefsKey.IsMouseOverUI = true;
		Tap("Belly");
		PlayerPrefsKey.IsMouseOverUI = false;
		Ani.EnterState("enter", "EnterGame");
		Tap("Belly");
		Assert.Equal(8, Ani.GetInteger("TouchType"));
	}

	[Fact]
	public void SwipesEndingOnTheAnimalTurnIt()
	{
		Start();
		Swipe("Belly", -120f, 0f);
		Assert.Equal(5, Ani.GetInteger("TouchType"));
		Assert.Equal("turnLeft", scene.Player.AudioSet.clip.name);
		Swipe("Belly", 120f, 0f);
		Assert.Equal(6, Ani.GetInteger("TouchType"));
		Swipe("Belly", 0f, 120f);
		Assert.Equal(7, Ani.GetInteger("TouchType"));
		Assert.Equal("turnUpDown", scene.Player.AudioSet.clip.name);
	}

	[Fact]
	public void TapAgainstSwipeAtTheSwipeDistanceGrowsWithTheScreen()
	{
		Screen.SetResolution(1920, 3200, true);
		Start();
		Swipe("Head", 25f, 0f);
		Assert.Equal(1, Ani.GetInteger("TouchType"));
		Swipe("Head", 300f, 0f);
		Assert.Equal(1, Ani.GetInteger("TouchType"));
		Swipe("Head", 330f, 0f);
		Assert.Equal(6, Ani.GetInteger("TouchType"));
	}

	[Fact]
	public void ActionButtonPlaysItsAction()
	{
		Start();
		scene.OutDoor.ClickPlayerAni("2");
		Assert.True(Ani.GetBool("EnterAction"));
		Assert.Equal(2, Ani.GetInteger("ActionType"));
		Assert.Equal("action2", scene.Player.AudioSet.clip.name);
	}

	[Fact]
	public void ActionAdsArePacedAndStopAtTwenty()
	{
		Start();
		scene.Ads.IsInterstitialReady = true;
		for (int i = 1; i <= 3; i++) {
			scene.OutDoor.ClickPlayerAni("1");
		}
		Assert.True(scene.Ads.IsInterstitialReady);
		scene.OutDoor.ClickPlayerAni("3");
		Assert.False(scene.Ads.IsInterstitialReady);
		Assert.Equal(3, Ani.GetInteger("ActionType"));
		Assert.Equal(4, PlayerPrefsKey.GameSceneAdsShowNumMax);
		Assert.Equal(1, PlayerPrefsKey.GameSceneAdsShowNum);
		PlayerPrefsKey.GameSceneAdsShowNum = PlayerPrefsKey.GameSceneAdsShowNumMax = 6;
		Advertisement.MakeReady("video");
		scene.OutDoor.ClickPlayerAni("4");
		Assert.Equal(4, Ani.GetInteger("ActionType"));
		Assert.Equal(8, PlayerPrefsKey.GameSceneAdsShowNumMax);
		PlayerPrefsKey.GameSceneAdsShowNum = PlayerPrefsKey.GameSceneAdsShowNumMax = 20;
		scene.Ads.IsInterstitialReady = true;
		scene.OutDoor.ClickPlayerAni("5");
		Assert.True(scene.Ads.IsInterstitialReady);
		Assert.Equal(5, Ani.GetInteger("ActionType"));
	}

	[Fact]
	public void TapOnTheWaterSwimsThereAndATapOnTheAnimalStopsIt()
	{
		Start();
		Vector3 water = new Vector3(60f, 700f, 0f);
		GameSceneBuilder.Touch(water, water);
		Assert.Equal(PlayerAI.ActionState.Target, AI.CurrentState);
		scene.Player.transform.Find("Head").gameObject.tag = "Crab";
		Tap("Head");
		Assert.Equal(PlayerAI.ActionState.Target, AI.CurrentState);
		Tap("Belly");
		Assert.Equal(PlayerAI.ActionState.Idle, AI.CurrentState);
		GameSceneBuilder.Touch(water, water);
		Assert.True(GameSceneBuilder.RunUntil(() => AI.CurrentState == PlayerAI.ActionState.Idle, 20f));
		water.z = 3.5f;
		Assert.True(Vector3.Distance(scene.MainCamera.ScreenToWorldPoint(water), scene.Player.transform.position) <= 1f);
	}

	[Fact]
	public void AfterTenSecondsIdleTheAnimalJumpsAtItsSpeed()
	{
		UnityEngine.Random.InitState(14);
		Start();
		GameSceneBuilder.Run(9.9f);
		Assert.Equal(PlayerAI.ActionState.Idle, AI.CurrentState);
		GameSceneBuilder.Run(0.2f);
		Assert.Equal(PlayerAI.ActionState.Jump, AI.CurrentState);
		Vector3 before = scene.Player.transform.position;
		Frame();
		Assert.Equal(3f * GameSceneBuilder.FrameTime, Vector3.Distance(before, scene.Player.transform.position), 3);
		float top = 0f;
		Assert.True(GameSceneBuilder.RunUntil(() => {
			top = Mathf.Max(top, scene.Player.transform.position.y);
			return AI.CurrentState == PlayerAI.ActionState.Idle;
		}, 60f));
		Assert.True(top > 8.4f);
	}

	[Fact]
	public void FoodIsEatenAndTheMusicComesBack()
	{
		Start();
		scene.Food.AddFood();
		scene.Food.AddFood();
		GameObject first = scene.Food.Fishes[0];
		Frame();
		Assert.Equal(PlayerAI.ActionState.Eat, AI.CurrentState);
		Assert.True(first.transform.position.y < 2f);
		Assert.True(GameSceneBuilder.RunUntil(() => scene.Food.Fishes.Count == 0, 30f));
		GameSceneBuilder.Run(5f);
		Assert.False(first);
		Assert.True(Ani.GetBool("Eat"));
		Assert.Equal("bite", scene.Player.AudioSet.oneShotClip.name);
		Assert.Same(scene.Audio.BGMusic, Music.clip);
	}

	[Fact]
	public void MusicSwitchesBackOnlyWhenTheLastFoodIsGone()
	{
		Start();
		scene.Player.transform.position = new Vector3(0f, 0f, 12f);
		scene.Food.AddFood();
		scene.Food.AddFood();
		Assert.True(GameSceneBuilder.RunUntil(() => Music.clip == scene.Audio.EatMusic, 5f));
		while (scene.Food.Fishes.Count > 0 && Time.time < 60f) {
			Frame();
			Assert.Same(scene.Audio.EatMusic, Music.clip);
		}
		Assert.True(GameSceneBuilder.RunUntil(() => Music.clip == scene.Audio.BGMusic, 5f));
	}

	[Fact]
	public void RepeatModeListensAndSpeaksBackHigher()
	{
		Start();
		int listenCall = -1;
		scene.Player.ListenCall += (sender, call) => listenCall = call;
		scene.OutDoor.ClickRepeat();
		Assert.True(PlayerPrefsKey.RepeatState);
		Assert.False(Music.isPlaying);
		Assert.Equal(PlayerAI.ActionState.Repeat, AI.CurrentState);
		Assert.True(GameSceneBuilder.RunUntil(() => AI.CurrentState == PlayerAI.ActionState.Idle, 20f));
		Assert.True(Vector3.Distance(new Vector3(0f, -0.8f, 3.5f), scene.Player.transform.position) <= 0.5f);
		EngineHost.FeedMicrophone(Voice(1f));
		GameSceneBuilder.Run(0.5f);
		Assert.True(Ani.GetBool("Listen"));
		Assert.Equal(0, listenCall);
		Assert.True(GameSceneBuilder.RunUntil(() => Ani.GetBool("Speak"), 2f));
		Assert.False(Ani.GetBool("Listen"));
		Assert.Equal(2, listenCall);
		Assert.True(scene.Player.AudioSet.pitch > 1f);
		Assert.True(GameSceneBuilder.RunUntil(() => !Ani.GetBool("Speak"), 3f));
		Assert.Equal(3, listenCall);
		scene.OutDoor.ClickRepeat();
		Assert.False(PlayerPrefsKey.RepeatState);
		Assert.True(Music.isPlaying);
	}

	[Fact]
	public void RepeatModeIgnoresTapsFoodAndVoicesWhileBusy()
	{
		Start();
		scene.OutDoor.ClickRepeat();
		EngineHost.FeedMicrophone(Voice(0.5f));
		GameSceneBuilder.Run(1f);
		Assert.False(Ani.GetBool("Listen"));
		Vector3 water = new Vector3(60f, 700f, 0f);
		GameSceneBuilder.Touch(water, water);
		scene.Food.AddFood();
		Frame();
		Assert.Equal(PlayerAI.ActionState.Repeat, AI.CurrentState);
	}

	static float[] Voice(float seconds)
	{
		float[] samples = new float[(int)(seconds * 16000)];
		for (int i = 0; i < samples.Length; i++) {
			samples[i] = (i % 40) / 40f - 0.5f;
		}
		return samples;
	}
}
