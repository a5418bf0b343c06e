/*
 * Drives the dress screen's coin display, the add-coin panel and the return to the game scene. The
 * coin label stays current through the OnCoinChange event, which is subscribed while enabled. The
 * back button flips a coin to choose whether a video or an interstitial ad is tried first. Either
 * way the scene loads when the ad ends, or at once when no ad is ready.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class UIDress : MonoBehaviour
{
	public UILabel CoinLabel;

	public GameObject Panel_NoCoin;

	public GameObject Panel_Select;

	public AudioSource AudioSet;

	public AudioClip ClickClip;

	public AudioClip BuyClip;

	private void Start()
	{
		CoinLabel.text = PlayerPrefsKey.GetGameCoins().ToString();
	}

	private void OnEnable()
	{
		// Paired with the removal in OnDisable, so a disabled or destroyed screen is not called
		// back.
		PlayerPrefsKey.OnCoinChange += CoinChange;
	}

	private void OnDisable()
	{
		PlayerPrefsKey.OnCoinChange -= CoinChange;
	}

	private void CoinChange()
	{
		CoinLabel.text = PlayerPrefsKey.GetGameCoins().ToString();
	}

	public void ClickBackToHome()
	{
		PlaySound(ClickClip);
		// 0 prefers the interstitial, 1 prefers the video; each falls back to the other.
		int num = UnityEngine.Random.Range(0, 2);
		if (num == 0)
		{
			if (MobileAdsManager.Instance.IsInterstitialReady)
			{
				// AdsHomeCall removes itself when called, so the scene load runs once per shown
				// interstitial.
				MobileAdsManager.Instance.InterstitialClosed += AdsHomeCall;
				MobileAdsManager.Instance.ShowInterstitial();
			}
			else if (MobileAdsManager.Instance.IsVideoAdReady)
			{
				Advertisement.Show("video", new ShowOptions
				{
					resultCallback = delegate
					{
						// The result is ignored: skipped or failed videos still go home.
						BackToHome();
					}
				});
			}
			else
			{
				BackToHome();
			}
		}
		else if (MobileAdsManager.Instance.IsVideoAdReady)
		{
			Advertisement.Show("video", new ShowOptions
			{
				resultCallback = delegate
				{
					BackToHome();
				}
			});
		}
		else if (MobileAdsManager.Instance.IsInterstitialReady)
		{
			MobileAdsManager.Instance.InterstitialClosed += AdsHomeCall;
			MobileAdsManager.Instance.ShowInterstitial();
		}
		else
		{
			BackToHome();
		}
	}

	public void ClickAddCoin()
	{
		PlaySound(ClickClip);
		Panel_NoCoin.SetActive(true);
	}

	public void WatchAds()
	{
		PlaySound(ClickClip);
		if (Advertisement.IsReady("rewardedVideo"))
		{
			Advertisement.Show("rewardedVideo", new ShowOptions
			{
				resultCallback = delegate(ShowResult result)
				{
					// Coins are granted only for a finished view, 20 per view.
					if (result == ShowResult.Finished)
					{
						PlayerPrefsKey.AddGameCoins(20);
						CoinLabel.text = PlayerPrefsKey.GetGameCoins().ToString();
					}
				}
			});
		}
	}

	public void CloseAddCoin()
	{
		PlaySound(ClickClip);
		Panel_NoCoin.SetActive(false);
	}

	private void AdsHomeCall()
	{
		MobileAdsManager.Instance.InterstitialClosed -= AdsHomeCall;
		BackToHome();
	}

	private void BackToHome()
	{
		SceneManager.LoadScene("GameScene");
	}

	private void PlaySound(AudioClip clip)
	{
		AudioSet.clip = clip;
		AudioSet.Play();
	}
}
