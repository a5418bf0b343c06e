/*
 * Plays two sources, an ambient loop and a music track, and switches the music between background
 * and eating clips. PlayEatMusic and PlayBGMusic only set flags and a target clip. Update then
 * runs the crossfade each frame: it fades down, swaps to CurrentClip, then fades back up.
 * SetAudioState starts or stops both sources and clears any fade in progress, so a half-done
 * switch cannot resume after closing.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public AudioSource EnviroAudioSet;

	public AudioSource MusicAudioSet;

	public AudioClip BGMusic;

	public AudioClip EatMusic;

	/// <summary>
	/// Assigned in Awake; the last instance to wake wins, and other scripts reach the manager
	/// through it.
	/// </summary>
	public static AudioManager Instance;

	private bool IsFadeIn;

	private bool IsFadeOut;

	private AudioClip CurrentClip;

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (IsFadeOut)
		{
			// Lerp moves 2·deltaTime of the remaining gap each frame; at 60 fps that is about 3%,
			// so volume 1 drops to about 0.97 on the first frame.
			MusicAudioSet.volume = Mathf.Lerp(MusicAudioSet.volume, 0.1f, 2f * Time.deltaTime);
			// The swap waits until volume is near the 0.1 floor, so the clip change is barely
			// audible.
			if (MusicAudioSet.volume <= 0.11f && CurrentClip != null)
			{
				MusicAudioSet.clip = CurrentClip;
				MusicAudioSet.Play();
				IsFadeIn = true;
				IsFadeOut = false;
			}
		}
		else if (IsFadeIn)
		{
			// Fades in more slowly than it fades out (1.5 vs 2 per second).
			MusicAudioSet.volume = Mathf.Lerp(MusicAudioSet.volume, 1f, 1.5f * Time.deltaTime);
			if (MusicAudioSet.volume >= 1f)
			{
				IsFadeIn = false;
				IsFadeOut = false;
			}
		}
	}

	public void SetAudioState(bool Open)
	{
		IsFadeIn = false;
		IsFadeOut = false;
		if (Open)
		{
			// With no fish the music always starts on the background clip; otherwise whatever clip
			// is already set plays.
			if (FishFoodControl.Instance.Fishes.Count == 0)
			{
				MusicAudioSet.clip = BGMusic;
			}
			EnviroAudioSet.Play();
			MusicAudioSet.Play();
		}
		else
		{
			EnviroAudioSet.Stop();
			MusicAudioSet.Stop();
			// Restores a pending fade target as the clip, so it plays when audio is reopened.
			if (CurrentClip != null)
			{
				MusicAudioSet.clip = CurrentClip;
			}
			// Volume is reset because the stop may have interrupted a fade at a low level.
			MusicAudioSet.volume = 1f;
		}
	}

	public void PlayEatMusic()
	{
		// A fade in progress is judged by the clip it is heading to.
		if ((IsFadeOut ? CurrentClip : MusicAudioSet.clip) != EatMusic)
		{
			// In repeat mode the clip is swapped without a fade and without calling Play.
			if (PlayerPrefsKey.RepeatState)
			{
				MusicAudioSet.clip = EatMusic;
				return;
			}
			// Fades out first; Update then switches to CurrentClip and fades back in.
			IsFadeOut = true;
			IsFadeIn = false;
			CurrentClip = EatMusic;
		}
	}

	public void PlayBGMusic()
	{
		// Same scheme as PlayEatMusic, aimed at the background clip.
		if ((IsFadeOut ? CurrentClip : MusicAudioSet.clip) != BGMusic)
		{
			if (PlayerPrefsKey.RepeatState)
			{
				MusicAudioSet.clip = BGMusic;
				return;
			}
			IsFadeOut = true;
			IsFadeIn = false;
			CurrentClip = BGMusic;
		}
	}
}
