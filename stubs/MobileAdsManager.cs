// Stand-in for the game's ad manager over the ad networks (not its code): the network fills no
// interstitial, so none is ready unless a test's own call makes it so; videos are Unity Ads' "video"
// placement; the banner is a flag.
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class MobileAdsManager : MonoBehaviour
{
	public static MobileAdsManager Instance;

	public event Action InterstitialClosed;

	public bool IsInterstitialReady { get; set; }

	public bool IsBannerShown { get; private set; }

	public bool IsVideoAdReady
	{
		get { return Advertisement.IsReady("video"); }
	}

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>Shows a ready interstitial; InterstitialClosed is raised as the viewer closes it.</summary>
	public void ShowInterstitial()
	{
		if (!IsInterstitialReady)
		{
			return;
		}
		Console.WriteLine("Ad interstitial");
		IsInterstitialReady = false;
		if (InterstitialClosed != null)
		{
			InterstitialClosed();
		}
	}

	public void ShowInterstitialAds(string sceneName)
	{
		ShowInterstitial();
		SceneManager.LoadScene(sceneName);
	}

	public void RequestInterstitial()
	{
	}

	public void ShowBannerAds(TextAnchor anchor)
	{
		IsBannerShown = true;
	}

	public void HideBannerAds()
	{
		IsBannerShown = false;
	}
}
