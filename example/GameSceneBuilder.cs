/*
 * Builds the main scene in code: a tagged camera, an audio object with looping sources and blank
 * clips, the ad and food managers, the outdoor UI, three animal prefabs registered with
 * EngineHost, and a parent object that PlayerChange fills. Build runs first. The static helpers
 * then step EngineHost in whole frames of FrameTime, and Touch spreads a press and a release
 * across those frames. Player and ScreenOf take the first child of PlayerParent, so they are read
 * only after frames have run and PlayerChange has placed an animal there.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The host's part: builds the main scene (GameScene) from the game's classes as Unity would load
/// it, with blank placeholder art and sound, and plays frames and touches into it.
/// </summary>
public class GameSceneBuilder
{
	/// <summary>
	/// One frame of a 30 frames-per-second clock, about 0.0333 s; every helper advances time in
	/// whole steps of it.
	/// </summary>
	public const float FrameTime = 1f / 30f;
	public Camera MainCamera;
	public AudioManager Audio;
	public MobileAdsManager Ads;
	public FishFoodControl Food;
	public UIOutDoor OutDoor;
	public Transform PlayerParent;

	public static GameSceneBuilder Build()
	{
		GameSceneBuilder scene = new GameSceneBuilder();
		GameObject cam = new GameObject("Main Camera");
		// Camera.main finds a camera only through this tag.
		cam.tag = "MainCamera";
		scene.MainCamera = cam.AddComponent<Camera>();
		Child(cam, "AirLens", Vector3.zero).SetActive(false);

		GameObject audio = new GameObject("AudioManager");
		scene.Audio = audio.AddComponent<AudioManager>();
		// Two sources sit on one object: the first loops the bubbles clip and the second carries
		// the music. MusicAudioSet gets no clip here; BGMusic and EatMusic are only handed over.
		scene.Audio.EnviroAudioSet = audio.AddComponent<AudioSource>();
		scene.Audio.EnviroAudioSet.clip = Clip("Bubbles");
		scene.Audio.EnviroAudioSet.loop = true;
		scene.Audio.MusicAudioSet = audio.AddComponent<AudioSource>();
		scene.Audio.MusicAudioSet.loop = true;
		scene.Audio.BGMusic = Clip("BGMusic");
		scene.Audio.EatMusic = Clip("EatMusic");

		scene.Ads = new GameObject("MobileAdsManager").AddComponent<MobileAdsManager>();

		// The food prefab is a 0.2-radius trigger sphere tagged Food. It is registered under
		// Prefabs/FishFood and also given to FishFoodControl, whose AddFood instantiates it.
		GameObject food = new GameObject("FishFood");
		food.tag = "Food";
		food.AddComponent<FishFood>();
		food.AddComponent<SphereCollider>().isTrigger = true;
		food.GetComponent<SphereCollider>().radius = 0.2f;
		EngineHost.RegisterAsset("Prefabs/FishFood", food);
		scene.Food = new GameObject("FishFoodControl").AddComponent<FishFoodControl>();
		scene.Food.FoodPrefab = food;

		scene.OutDoor = new GameObject("UIOutDoor").AddComponent<UIOutDoor>();

		// One shared point at z 4, between the camera at the origin and PlayerParent at z 6,
		// handed to every animal as its PlayerAI target.
		Transform target = new GameObject("TargetPoint").transform;
		target.position = new Vector3(0f, 0f, 4f);
		EngineHost.RegisterAsset("Players/Player_A", Animal("Player_A", PlayerAniController.PlayerType.Shark, target));
		EngineHost.RegisterAsset("Players/Player_B", Animal("Player_B", PlayerAniController.PlayerType.Shark, target));
		// A and B are both sharks; only Player_D is a dinosaur and carries the hat.
		GameObject dinosaur = Animal("Player_D", PlayerAniController.PlayerType.Dinosaur, target);
		// The hat sits 1.1 above the dinosaur inside ItemChristmasHat and 0.5 higher within it;
		// its tween runs 0.5 s, and it starts hidden.
		GameObject hat = Child(Child(dinosaur, "ItemChristmasHat", new Vector3(0f, 1.1f, 0f)), "ChristmasHat", new Vector3(0f, 0.5f, 0f));
		hat.AddComponent<DOTweenAnimation>().duration = 0.5f;
		hat.SetActive(false);
		EngineHost.RegisterAsset("Players/Player_D", dinosaur);

		GameObject parent = new GameObject("PlayerParent");
		parent.transform.position = new Vector3(0f, 0f, 6f);
		scene.PlayerParent = parent.transform;
		// PlayerChange gets its own transform as the parent, and the animal it loads becomes a
		// child here, which is where Player looks.
		parent.AddComponent<PlayerChange>().PlayerParent = parent.transform;
		return scene;
	}

	/// <summary>An animal facing the camera: its scripts, a mouth trigger and the body parts.</summary>
	static GameObject Animal(string name, PlayerAniController.PlayerType type, Transform target)
	{
		GameObject animal = new GameObject(name);
		// Turned 180° about y so that the animal's front points back toward the camera, which
		// looks along +z.
		animal.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		Animator animator = animal.AddComponent<Animator>();
		PlayerAniController controller = animal.AddComponent<PlayerAniController>();
		controller.CurrentPlayerType = type;
		controller.AudioSet = animal.AddComponent<AudioSource>();
		controller.TouchActions = Clips("touchHead", "touchBelly", "touchFeet1", "touchFeet2", "turnLeft", "turnRight", "turnUpDown");
		controller.BigActions = Clips("action1", "action2", "action3", "action4", "action5", "action6", "action7");
		// RepeatStateMachine starts disabled, so its OnEnable does not open the microphone;
		// UIOutDoor enables it only when repeat mode is on.
		animal.AddComponent<RepeatStateMachine>().enabled = false;
		PlayerAI ai = animal.AddComponent<PlayerAI>();
		ai.EatClip = Clip("eat");
		ai.WaterClip = Clip("water");
		ai.TargetPoint = target;
		// The mouth is a trigger sphere of radius 0.3 at local (0, 0.5, 0.4), in front of the
		// body. It is linked to the animal's AI, animator and controller.
		PlayerEat eat = Child(animal, "Mouth", new Vector3(0f, 0.5f, 0.4f)).AddComponent<PlayerEat>();
		eat.PlayerAiSet = ai;
		eat.PlayerAni = animator;
		eat.PlayerAniSet = controller;
		eat.EatClip = Clip("bite");
		eat.gameObject.AddComponent<SphereCollider>().isTrigger = true;
		eat.GetComponent<SphereCollider>().radius = 0.3f;
		// Five touchable parts, matched by index with places. Each goes on layer PlayerAni with a
		// solid 0.3-radius sphere, so a ray cast on that layer can hit it.
		string[] parts = { "Head", "Belly", "LeftFeet", "RightFeet", "Leg" };
		Vector3[] places = { new Vector3(0f, 0.7f, 0f), Vector3.zero, new Vector3(0.7f, -0.3f, 0f), new Vector3(-0.7f, -0.3f, 0f), new Vector3(0f, -0.8f, 0f) };
		for (int i = 0; i < parts.Length; i++) {
			GameObject part = Child(animal, parts[i], places[i]);
			part.layer = LayerMask.NameToLayer("PlayerAni");
			part.AddComponent<SphereCollider>().radius = 0.3f;
		}
		return animal;
	}

	/// <summary>
	/// Makes a named child at a local position with no local rotation, so it turns with its parent.
	/// </summary>
	static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		child.transform.localPosition = localPosition;
		child.transform.localRotation = Quaternion.identity;
		return child;
	}

	/// <summary>A blank placeholder sound.</summary>
	public static AudioClip Clip(string name, float seconds = 1f)
	{
		// Mono at 1000 samples a second, so the clip's length in seconds equals seconds. For
		// example, 0.5 gives 500 samples, and the cast drops any fraction.
		return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
	}

	static AudioClip[] Clips(params string[] names)
	{
		return System.Array.ConvertAll(names, n => Clip(n));
	}

	/// <summary>The animal that PlayerChange loaded.</summary>
	public PlayerAniController Player
	{
		get { return PlayerParent.GetChild(0).GetComponent<PlayerAniController>(); }
	}

	public static void Run(float seconds)
	{
		// The 0.001 margin stops float drift from adding an extra frame, so Run(1f) gives 30
		// frames; zero or less gives none.
		for (float t = 0f; t < seconds - 0.001f; t += FrameTime) {
			EngineHost.Frame(FrameTime);
		}
	}

	/// <summary>Runs frames until done holds or the time is up; tells whether it holds.</summary>
	public static bool RunUntil(System.Func<bool> done, float seconds)
	{
		// done is checked before each frame and once more at the end. A condition already true
		// runs no frame and returns true; 20 s allows about 600 frames at most.
		for (float t = 0f; t < seconds && !done(); t += FrameTime) {
			EngineHost.Frame(FrameTime);
		}
		return done();
	}

	/// <summary>Where a part of the animal is on the screen.</summary>
	public Vector3 ScreenOf(string part)
	{
		// Projects the named part's world position; the z of the result is its depth in front of
		// the camera.
		return MainCamera.WorldToScreenPoint(Player.transform.Find(part).position);
	}

	/// <summary>A touch pressed at from and released at to, seconds later.</summary>
	public static void Touch(Vector3 from, Vector3 to, float seconds = FrameTime)
	{
		// Press, one frame, the rest of the hold, then release and one more frame. With the
		// default hold, Run gets zero, so release comes one frame after press; a 0.1 s hold makes
		// Run add two frames, three in all before release.
		EngineHost.Press(from);
		EngineHost.Frame(FrameTime);
		Run(seconds - FrameTime);
		EngineHost.Release(to);
		EngineHost.Frame(FrameTime);
	}
}
