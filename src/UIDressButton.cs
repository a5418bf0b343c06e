/*
 * When enabled, resets each button to the "ButtonDown" sprite and turns off its matching animator.
 */
using UnityEngine;

public class UIDressButton : MonoBehaviour
{
	public UIButton[] Buttons;

	public Animator[] ButtonsAni;

	private void OnEnable()
	{
		for (int i = 0; i < Buttons.Length; i++)
		{
			Buttons[i].normalSprite = "ButtonDown";
			// ButtonsAni is indexed in step with Buttons; null entries are allowed and skipped.
			if (ButtonsAni[i] != null)
			{
				ButtonsAni[i].enabled = false;
			}
		}
	}
}
