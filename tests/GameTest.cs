using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty engine with the game's counters at their start.</summary>
public abstract class GameTest
{
	protected GameTest()
	{
		EngineHost.Reset();
		UnityEngine.Random.InitState(1);
		PlayerPrefsKey.IsMouseOverUI = false;
		PlayerPrefsKey.IsMouseOverUGUI = false;
		PlayerPrefsKey.GameSceneAdsShowNum = 0;
		PlayerPrefsKey.GameSceneAdsShowNumMax = 3;
	}

	protected static void Frame()
	{
		EngineHost.Frame(GameSceneBuilder.FrameTime);
	}

	protected static T Add<T>() where T : Component, new()
	{
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}
}
