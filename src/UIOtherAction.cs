/*
 * Controls an extra-action button that is unlocked once by watching a rewarded video, and a
 * Christmas hat toggle. Both states persist in PlayerPrefs. Awake finds the player controller and,
 * for the dinosaur, the hat object, and restores its saved visibility. OnEnable sets the button's
 * look from the "HaveBuyAction" flag. ClickButton either starts the action or offers the unlocking
 * ad. The action means a dance scene for the dinosaur, and animation "6" otherwise.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class UIOtherAction : MonoBehaviour
{
    public GameObject Button;

    public GameObject ButtonPoint;

    public GameObject UpgradeLight;

    public UISprite buttonBg;

    public string[] buttonSpriteName;


    public PlayerAniController playerSet;

    private bool isShowChristmas;

    public GameObject christmasHat;

    public DOTweenAnimation christmasTween;

    private void Awake()
    {
        if (playerSet == null)
        {
            playerSet = FindObjectOfType<PlayerAniController>();
        }
        // Hat lookup and restore run only for the dinosaur; for other types christmasHat may stay
        // unset.
        if (playerSet.CurrentPlayerType == PlayerAniController.PlayerType.Dinosaur)
        {
            if(christmasHat == null)
            {
                // Takes the first child of the object named "ItemChristmasHat" as the hat itself.
                christmasHat = GameObject.Find("ItemChristmasHat").transform.GetChild(0).gameObject;
            }
            if (christmasTween == null && christmasHat != null)
            {
                christmasTween = christmasHat.GetComponent<DOTweenAnimation>();
            }

            if (PlayerPrefs.GetInt("ChristmasHat", 0) == 1)
            {
                isShowChristmas = true;
                christmasHat.SetActive(true);
            }
            else
            {
                isShowChristmas = false;
                christmasHat.SetActive(false);
            }
        }
    }


    private void OnEnable()
	{
		if (Button == null)
		{
			return;
		}
		if (PlayerPrefs.GetInt("HaveBuyAction", 0) == 0)
		{
			// While locked, the button shows only when a rewarded video can be played.
			if (Advertisement.IsReady("rewardedVideo"))
			{
				ButtonPoint.SetActive(true);
				Button.SetActive(true);
			}
			else
			{
				Button.SetActive(false);
			}
			if (buttonBg != null)
			{
				// Sprite 0 marks the locked look, sprite 1 the unlocked one.
				buttonBg.spriteName = buttonSpriteName[0];
			}
		}
		else
		{
			if (buttonBg != null)
			{
				buttonBg.spriteName = buttonSpriteName[1];
			}
			ButtonPoint.SetActive(false);
			Button.SetActive(true);
		}
		// Clears a highlight left over from a previous unlock.
		if (UpgradeLight.activeSelf)
		{
			UpgradeLight.SetActive(false);
		}
	}

	public void ClickButton()
	{
		if (PlayerPrefs.GetInt("HaveBuyAction", 0) != 0)
		{
			StartAction();
		}
		else if (Advertisement.IsReady("rewardedVideo"))
		{
			Advertisement.Show("rewardedVideo", new ShowOptions
			{
				resultCallback = delegate(ShowResult result)
				{
					if (result == ShowResult.Finished)
					{
						// Saved before StartAction, so the unlock holds even if the dinosaur path
						// leaves the scene.
						PlayerPrefs.SetInt("HaveBuyAction", 1);
						StartAction();
						ButtonPoint.SetActive(false);
						UpgradeLight.SetActive(true);
						// The call is made by name: the upgrade light stays on for 3 seconds.
						Invoke("HideLight", 3f);
					}
				}
			});
		}
	}

	public void StartAction()
	{
		if (playerSet.CurrentPlayerType == PlayerAniController.PlayerType.Dinosaur)
		{
			// The banner is hidden before the dance scene loads.
			MobileAdsManager.Instance.HideBannerAds();
			SceneManager.LoadScene("DanceScene");
		}

        else
        {
            UIOutDoor.instance.ClickPlayerAni(6.ToString());
        }
	}

	private void HideLight()
	{
		UpgradeLight.SetActive(false);
	}


    public void ChristmasButtonClick()
    {
        if (!isShowChristmas)
        {
            PlayerPrefs.SetInt("ChristmasHat", 1);
            isShowChristmas = true;
            christmasHat.SetActive(true);

            // Restarts the hat tween from the start each time it is shown, then plays animation
            // "7".
            christmasTween.DORestart(false);
            christmasTween.DOPlay();

            UIOutDoor.instance.ClickPlayerAni(7.ToString());
        }
        else
        {
            PlayerPrefs.SetInt("ChristmasHat", 0);
            isShowChristmas = false;
            christmasTween.DOPlayBackwards();
            // The object is hidden right after the backward tween begins.
            christmasHat.SetActive(false);
        }
    }
}
