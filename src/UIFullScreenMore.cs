/*
 * Shows a three-page scrolling promo with one dot per page. Update reads the panel's clip offset
 * each frame and maps it to a page index. It turns the new dot on and the previous one off. Next
 * and Previous jump to a page in a wrapping cycle and set the panel position and offset together.
 * DownLoad opens the store page of the current page.
 */
using UnityEngine;

public class UIFullScreenMore : MonoBehaviour
{
	public GameObject[] ScrollBarTag;

	public UIPanel scrollViewPanel;

	private Vector3 Setvec;

	/// <summary>
	/// Starts at -1 so the first Update always counts as a page change.
	/// </summary>
	private int ShowTag = -1;

	/// <summary>
	/// Last page whose dot was shown, so Update knows which one to switch off.
	/// </summary>
	private int UpShowTag = -1;

	/// <summary>
	/// Needs ShowTag in 0..2; shows only that dot.
	/// </summary>
	private void SetDot()
	{
		ScrollBarTag[ShowTag].SetActive(true);
		for (int i = 0; i < ScrollBarTag.Length; i++)
		{
			if (i != ShowTag && ScrollBarTag[i].activeSelf)
			{
				ScrollBarTag[i].SetActive(false);
			}
		}
	}

	private void Update()
	{
		float x = scrollViewPanel.clipOffset.x;
		// Page boundaries lie at 240 and 700 on the clip-offset x; 500 falls in page 1.
		if (x < 240f)
		{
			if (ShowTag != 0)
			{
				UpShowTag = ShowTag;
				ShowTag = 0;
				ScrollBarTag[0].SetActive(true);
			}
		}
		else if (x > 240f && x < 700f)
		{
			if (ShowTag != 1)
			{
				UpShowTag = ShowTag;
				ShowTag = 1;
				ScrollBarTag[1].SetActive(true);
			}
		}
		else if (x > 700f && x < 960f && ShowTag != 2)
		{
			UpShowTag = ShowTag;
			ShowTag = 2;
			ScrollBarTag[2].SetActive(true);
		}
		if (UpShowTag != ShowTag)
		{
			if (UpShowTag >= 0 && UpShowTag <= 2 && ScrollBarTag[UpShowTag].activeSelf)
			{
				ScrollBarTag[UpShowTag].SetActive(false);
			}
			UpShowTag = ShowTag;
		}
	}

	public void DownLoad()
	{
		if (ShowTag == 0)
		{
			Application.OpenURL("market://details?id=com.example.moregames.first");
		}
		else if (ShowTag == 1)
		{
			Application.OpenURL("market://details?id=com.example.moregames.second");
		}
		else
		{
			Application.OpenURL("market://details?id=com.example.moregames.third");
		}
	}

	public void Next()
	{
		if (ShowTag == 0)
		{
			ShowTag = 1;
			Setvec.Set(480f, 0f, 0f);
		}
		else if (ShowTag == 1)
		{
			ShowTag = 2;
			Setvec.Set(960f, 0f, 0f);
		}
		else
		{
			ShowTag = 0;
			Setvec.Set(0f, 0f, 0f);
		}
		// Position and clip offset move in opposite directions by the same amount, so the visible
		// window stays on screen while the content slides.
		scrollViewPanel.transform.localPosition = -Setvec;
		scrollViewPanel.clipOffset = Setvec;
		SetDot();
	}

	public void Previous()
	{
		if (ShowTag == 2)
		{
			ShowTag = 1;
			Setvec.Set(480f, 0f, 0f);
		}
		else if (ShowTag == 1)
		{
			ShowTag = 0;
			Setvec.Set(0f, 0f, 0f);
		}
		else
		{
			// Previous from the first page wraps to the last.
			ShowTag = 2;
			Setvec.Set(960f, 0f, 0f);
		}
		scrollViewPanel.transform.localPosition = -Setvec;
		scrollViewPanel.clipOffset = Setvec;
		SetDot();
	}
}
