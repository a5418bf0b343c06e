/*
 * Runs a three-step tutorial. Each step shows one highlighted button and its text. Enabling
 * restarts at step 0. Moving past the last step, or skipping, hides the guide and brings up the
 * banner ad.
 */
using UnityEngine;

public class UIGuide : MonoBehaviour
{
	/// <summary>
	/// Indexed in step with GuidePoints; only the button for CurrentStep stays active.
	/// </summary>
	public GameObject[] GuideButtons;

	public UILabel GuideText;

	private int CurrentStep;

	private string[] GuidePoints = new string[]
	{
		"Clicking this button will switch to the repeat mode. In the repeat mode, the dinosaur will repeat what your said.",
		"Click this button to enter the tour mode, which will hide other buttons.",
		"Click this button to enter the dress scene, you can choose the color which you like."
	};

	private void OnEnable()
	{
		CurrentStep = 0;
		SetButtonState();
	}

	private void SetButtonState()
	{
		for (int i = 0; i < GuideButtons.Length; i++)
		{
			if (i == CurrentStep)
			{
				GuideButtons[i].SetActive(true);
			}
			else if (GuideButtons[i].activeSelf)
			{
				GuideButtons[i].SetActive(false);
			}
		}
		GuideText.text = GuidePoints[CurrentStep];
	}

	public void NextStep()
	{
		CurrentStep++;
		// For example, three steps: a fourth NextStep makes CurrentStep 3 and ends the guide.
		if (CurrentStep >= GuidePoints.Length)
		{
			Skip();
		}
		else
		{
			SetButtonState();
		}
	}

	public void Skip()
	{
		gameObject.SetActive(false);
		if (MobileAdsManager.Instance != null)
		{
			MobileAdsManager.Instance.ShowBannerAds(TextAnchor.LowerCenter);
		}
	}
}
