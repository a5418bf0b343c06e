using UnityEngine;

/// <summary>
/// Drives repeat mode, enabled only while it is on: once the animal is free it listens on the
/// microphone, records a voice until half a second of silence, then plays the recording back at a
/// higher pitch.
/// </summary>
public class RepeatStateMachine : MonoBehaviour {
	public enum AnimalsStates{
		PlayAction,
		Listen,
		Record,
		Speak,
	}
	public AnimalsStates currentState;
	public float LoudLevel = 0.1f;
	public float SilenceTime = 0.5f;
	public float SpeakPitch = 1.5f;
	const int Frequency = 16000;
	PlayerAniController PlayerSet;
	AudioClip MicClip;
	int ReadPos;
	int RecordStart;
	float Silence;

	void Awake ()
	{
		PlayerSet = GetComponent<PlayerAniController> ();
	}

	void OnEnable ()
	{
		MicClip = Microphone.Start (null, true, 10, Frequency);
		ReadPos = 0;
	}

	void OnDisable ()
	{
		Microphone.End (null);
	}

	void Update ()
	{
		int pos = Microphone.GetPosition (null);
		int chunkStart = ReadPos;
		bool loud = ReadLoud (pos);
		switch (currentState) {
		case AnimalsStates.PlayAction:
			if (PlayerSet.IsCanSpeak ()) {
				currentState = AnimalsStates.Listen;
			}
			break;
		case AnimalsStates.Listen:
			if (loud) {
				RecordStart = chunkStart;
				Silence = 0;
				PlayerSet.SetListenState (true);
				currentState = AnimalsStates.Record;
			}
			break;
		case AnimalsStates.Record:
			Silence = loud ? 0 : Silence + Time.deltaTime;
			if (Silence >= SilenceTime) {
				Speak (pos);
			}
			break;
		case AnimalsStates.Speak:
			if (!PlayerSet.AudioSet.isPlaying) {
				PlayerSet.AudioSet.pitch = 1f;
				PlayerSet.SetSpeakState (false);
				currentState = AnimalsStates.PlayAction;
			}
			break;
		}
	}

	// Reads the samples since the last frame and tells whether any is loud.
	bool ReadLoud (int pos)
	{
		float[] data = ReadSince (ReadPos, pos);
		ReadPos = pos;
		foreach (float sample in data) {
			if (Mathf.Abs (sample) >= LoudLevel) {
				return true;
			}
		}
		return false;
	}

	// The samples from one position of the looping microphone clip up to another.
	float[] ReadSince (int from, int pos)
	{
		float[] data = new float[(pos - from + MicClip.samples) % MicClip.samples];
		MicClip.GetData (data, from);
		return data;
	}

	void Speak (int pos)
	{
		PlayerSet.SetListenState (false);
		float[] data = ReadSince (RecordStart, pos);
		AudioClip clip = AudioClip.Create ("Repeat", data.Length, 1, Frequency, false);
		clip.SetData (data, 0);
		PlayerSet.AudioSet.pitch = SpeakPitch;
		PlayerSet.SetSpeakState (true);
		PlayerSet.PlayAudio (clip);
		currentState = AnimalsStates.Speak;
	}
}
