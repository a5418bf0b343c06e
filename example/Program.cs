/*
 * Drives the built scene like a user, in a fixed order: a tap and a swipe on the animal, an action
 * button, a tap on open water, idle waiting, two foods, then repeat mode with a fed voice. After
 * each step it prints the animator parameters, audio clips and AI state. Every step starts from
 * the state the one before left behind. Each waits by running frames, either for a fixed time or
 * through RunUntil until the AI or the audio reaches the state the next step needs.
 */
using System;
using UnityEngine;

/// <summary>
/// Does Unity's part: builds GameScene, runs it at 30 frames a second, and, as a user would, taps,
/// swipes, presses buttons, feeds the animal and talks to it, printing what the game gives back.
/// </summary>
public static class Program
{
	/// <summary>
	/// Set once in Main; the properties below read the animal through it each time, so they work
	/// only once an animal has been loaded.
	/// </summary>
	static GameSceneBuilder scene;

	static Animator Ani
	{
		get { return scene.Player.playerAni; }
	}

	static PlayerAI AI
	{
		get { return scene.Player.GetComponent<PlayerAI>(); }
	}

	public static void Main()
	{
		EngineHost.Reset();
		// A fixed seed, so the two foods fall at the same spots on every run.
		UnityEngine.Random.InitState(7);
		scene = GameSceneBuilder.Build();
		// One second of frames first, so PlayerChange has placed the animal before scene.Player is
		// read.
		GameSceneBuilder.Run(1f);
		PlayerAniController player = scene.Player;
		player.ListenCall += (sender, call) => Console.WriteLine("  ListenCall " + call);
		Console.WriteLine("1. Start: loaded " + player.name + " at local " + player.transform.localPosition
			+ ", EnterGame " + Ani.GetBool("EnterGame") + ", music " + scene.Audio.MusicAudioSet.clip.name
			+ " playing " + scene.Audio.MusicAudioSet.isPlaying);

		GameSceneBuilder.Touch(scene.ScreenOf("Head"), scene.ScreenOf("Head"));
		Console.WriteLine("2. Tap the head: " + Touched());
		Vector3 belly = scene.ScreenOf("Belly");
		// Starts 120 px right of the belly and ends on it over 0.1 s, which makes a leftward drag.
		GameSceneBuilder.Touch(belly + new Vector3(120f, 0f, 0f), belly, 0.1f);
		Console.WriteLine("3. Swipe left: " + Touched());

		scene.OutDoor.ClickPlayerAni("2");
		Console.WriteLine("4. Action 2: EnterAction " + Ani.GetBool("EnterAction") + ", ActionType "
			+ Ani.GetInteger("ActionType") + ", clip " + player.AudioSet.clip.name);

		GameSceneBuilder.Run(2f);
		// (60, 700) is in the upper left of the 480×800 screen. It is well away from the animal's
		// parts, so the tap lands on water.
		GameSceneBuilder.Touch(new Vector3(60f, 700f, 0f), new Vector3(60f, 700f, 0f));
		// The point 3.5 units in front of the camera along that tap's ray, printed beside the AI
		// state for comparison.
		Vector3 target = scene.MainCamera.ScreenToWorldPoint(new Vector3(60f, 700f, 3.5f));
		Console.WriteLine("5. Tap the water at " + target + ": " + AI.CurrentState);
		GameSceneBuilder.RunUntil(() => AI.CurrentState == PlayerAI.ActionState.Idle, 20f);
		Console.WriteLine("   " + AI.CurrentState + " at " + player.transform.position);

		GameSceneBuilder.Run(10.1f);
		Console.WriteLine("6. After 10 s idle: " + AI.CurrentState + " (a patrol swims as Target)");
		GameSceneBuilder.RunUntil(() => AI.CurrentState == PlayerAI.ActionState.Idle, 60f);
		Console.WriteLine("   back to " + AI.CurrentState + " at " + player.transform.position);

		// Both foods drop before any frame, so both are in Fishes when the count is printed. The
		// waits then follow the music to EatMusic, the list to empty, and the music back to
		// BGMusic.
		scene.Food.AddFood();
		scene.Food.AddFood();
		GameSceneBuilder.Run(0.1f);
		Console.WriteLine("7. Two foods dropped: " + AI.CurrentState + ", food in the water " + scene.Food.Fishes.Count);
		GameSceneBuilder.RunUntil(() => scene.Audio.MusicAudioSet.clip == scene.Audio.EatMusic, 10f);
		Console.WriteLine("   music " + scene.Audio.MusicAudioSet.clip.name);
		GameSceneBuilder.RunUntil(() => scene.Food.Fishes.Count == 0, 60f);
		Console.WriteLine("   eaten: Eat " + Ani.GetBool("Eat") + ", Eat2 " + Ani.GetBool("Eat2") + ", clip "
			+ player.AudioSet.clip.name + ", one-shot " + (player.AudioSet.oneShotClip ? player.AudioSet.oneShotClip.name : "none"));
		GameSceneBuilder.RunUntil(() => scene.Audio.MusicAudioSet.clip == scene.Audio.BGMusic, 10f);
		Console.WriteLine("   music " + scene.Audio.MusicAudioSet.clip.name);

		scene.OutDoor.ClickRepeat();
		Console.WriteLine("8. Repeat on: saved " + PlayerPrefsKey.RepeatState + ", music playing "
			+ scene.Audio.MusicAudioSet.isPlaying + ", " + AI.CurrentState);
		// Waits for idle and then two more seconds, so the voice is fed after the animal has
		// settled.
		GameSceneBuilder.RunUntil(() => AI.CurrentState == PlayerAI.ActionState.Idle, 20f);
		GameSceneBuilder.Run(2f);
		Console.WriteLine("   " + AI.CurrentState + " at " + player.transform.position + ", yaw " + player.transform.rotation.eulerAngles.y);
		// 16000 samples is one second at RepeatStateMachine's 16000 Hz. A 0.5 sine at 0.1 rad per
		// sample repeats about every 63 samples, so each frame's chunk of about 533 samples holds
		// samples above the 0.1 loud level.
		float[] voice = new float[16000];
		for (int i = 0; i < voice.Length; i++) {
			voice[i] = 0.5f * (float)Math.Sin(i * 0.1);
		}
		EngineHost.FeedMicrophone(voice);
		Console.WriteLine("   speaking a second into the microphone");
		// Half a second in, the voice is still being fed, so Listen is read mid-recording.
		GameSceneBuilder.Run(0.5f);
		Console.WriteLine("   Listen " + Ani.GetBool("Listen") + ", Speak " + Ani.GetBool("Speak"));
		// Speak starts only after the voice ends and 0.5 s of silence follows; the recording then
		// plays at pitch 1.5.
		GameSceneBuilder.RunUntil(() => Ani.GetBool("Speak"), 5f);
		Console.WriteLine("   Listen " + Ani.GetBool("Listen") + ", Speak " + Ani.GetBool("Speak") + ", clip "
			+ player.AudioSet.clip.name + " of " + player.AudioSet.clip.length + " s at pitch " + player.AudioSet.pitch);
		GameSceneBuilder.RunUntil(() => !Ani.GetBool("Speak"), 5f);
		Console.WriteLine("   Speak " + Ani.GetBool("Speak") + ", pitch " + player.AudioSet.pitch);
		// A second click flips the saved state back and turns repeat mode off again.
		scene.OutDoor.ClickRepeat();
		Console.WriteLine("   Repeat off: saved " + PlayerPrefsKey.RepeatState + ", music " + scene.Audio.MusicAudioSet.clip.name
			+ " playing " + scene.Audio.MusicAudioSet.isPlaying + ", " + AI.CurrentState);
	}

	/// <summary>
	/// The touch parameters and the controller's current clip, read after each touch.
	/// </summary>
	static string Touched()
	{
		return "EnterTouch " + Ani.GetBool("EnterTouch") + ", TouchType " + Ani.GetInteger("TouchType")
			+ ", clip " + scene.Player.AudioSet.clip.name;
	}
}
