using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 8 of the main screen, on GameScene as the example builds it.</summary>
public class MainScreenTests : GameTest
{
	GameSceneBuilder scene;

	GameSceneBuilder Start()
	{
		scene = GameSceneBuilder.Build();
		Frame();
		return scene;
	}

	Animator Ani
	{
		get { return scene.Player.playerAni; }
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
		Assert.Equal(Vector3.zero.z, scene.Player.transform.localPosition.z);
		Assert.True(Ani.GetBool("EnterGame"));
		Assert.Same(scene.Audio.BGMusic, scene.Audio.MusicAudioSet.clip);
		Assert.True(scene.Audio.MusicAudioSet.isPlaying);
	}
}
