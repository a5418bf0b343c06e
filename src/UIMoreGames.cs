/*
 * Opens a store link given by the caller and closes the panel after a short delay.
 */
using UnityEngine;

public class UIMoreGames : MonoBehaviour
{
	public void ClickMoreApp(string AppUrl)
	{
		Application.OpenURL(AppUrl);
	}

	public void CloseMoreApp()
	{
		// The call is made by method name, so renaming WaitToCloseMoreApp breaks the delayed
		// close.
		Invoke("WaitToCloseMoreApp", 0.5f);
	}

	private void WaitToCloseMoreApp()
	{
		gameObject.SetActive(false);
	}
}
