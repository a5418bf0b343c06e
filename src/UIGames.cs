/*
 * Menu scene logic for the game picker. Start shows a bottom banner and resets time scale to 1.
 * Leaving, by button or Escape, may show an ad before loading "GameScene". Selecting a game shows
 * a loading panel and loads the named scene asynchronously. OnDestroy hides the banner.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class UIGames : MonoBehaviour
{
	public GameObject LoadingPanel;

	private void Start()
	{
		if (MobileAdsManager.Instance)
		{
			MobileAdsManager.Instance.ShowBannerAds(TextAnchor.LowerCenter);
		}
		// Resets a time scale that an earlier scene may have left paused.
		Time.timeScale = 1f;
	}

	public void ExitGames()
	{
		// Ignores the call when the pointer is over a UGUI element.
		if (PlayerPrefsKey.IsMouseOverUGUI)
		{
			return;
		}
		// 50/50 choice of which ad type to try first; each path falls back to the other and then
		// to a direct load.
		int num = UnityEngine.Random.Range(0, 2);
		if (num == 0)
		{
			if (MobileAdsManager.Instance.IsVideoAdReady)
			{
				Advertisement.Show("video", new ShowOptions
				{
					resultCallback = delegate
					{
						SceneManager.LoadScene("GameScene");
					}
				});
			}
			else if (MobileAdsManager.Instance.IsInterstitialReady)
			{
				MobileAdsManager.Instance.ShowInterstitialAds("GameScene");
			}
			else
			{
				SceneManager.LoadScene("GameScene");
			}
		}
		else if (MobileAdsManager.Instance.IsInterstitialReady)
		{
			MobileAdsManager.Instance.ShowInterstitialAds("GameScene");
		}
		else if (MobileAdsManager.Instance.IsVideoAdReady)
		{
			Advertisement.Show("video", new ShowOptions
			{
				resultCallback = delegate
				{
					SceneManager.LoadScene("GameScene");
				}
			});
		}
		else
		{
			SceneManager.LoadScene("GameScene");
		}
	}

	/// <summary>
	/// The number argument is used as the scene name.
	/// </summary>
	public void SelectGames(string number)
	{
		if (!PlayerPrefsKey.IsMouseOverUGUI)
		{
			LoadingPanel.SetActive(true);
			SceneManager.LoadSceneAsync(number);
		}
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ExitGames();
		}
	}

	private void OnDestroy()
	{
		if (MobileAdsManager.Instance)
		{
			MobileAdsManager.Instance.HideBannerAds();
		}
	}
}
