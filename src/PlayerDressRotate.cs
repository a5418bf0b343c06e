/*
 * Spins the object around its vertical axis by the first touch's horizontal drag, one degree per
 * pixel, unless over UI.
 */
using UnityEngine;

public class PlayerDressRotate : MonoBehaviour {

	void Update () 
	{
		RotateMobile ();
	}

	//平板手机旋转控制
	void RotateMobile()
	{
		if (Input.touchCount > 0) {
			if (Input.GetTouch (0).phase == TouchPhase.Moved) {
				if (PlayerPrefsKey.IsMouseOverUI) {
					return;
				}
				Vector2 deltaPos = Input.GetTouch (0).deltaPosition;
				transform.Rotate (0, -deltaPos.x, 0);
			}
		}
	}
}
