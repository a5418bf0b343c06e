using System;
using UnityEngine;

/// <summary>
/// Saved keys and flags shared by the screens: the UI layers set the pointer flags, the coins and the
/// repeat state are kept in PlayerPrefs, and the action buttons count presses between ads.
/// </summary>
public static class PlayerPrefsKey {
	public static bool IsMouseOverUI;
	public static bool IsMouseOverUGUI;
	public static int GameSceneAdsShowNum = 0;
	public static int GameSceneAdsShowNumMax = 3;
	public static event Action OnCoinChange;

	public static bool RepeatState {
		get { return PlayerPrefs.GetInt ("RepeatState", 0) == 1; }
		set { PlayerPrefs.SetInt ("RepeatState", value ? 1 : 0); }
	}

	public static int GetGameCoins ()
	{
		return PlayerPrefs.GetInt ("GameCoins", 0);
	}

	public static void AddGameCoins (int num)
	{
		PlayerPrefs.SetInt ("GameCoins", GetGameCoins () + num);
		if (OnCoinChange != null) {
			OnCoinChange ();
		}
	}
}
