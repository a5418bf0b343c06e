/*
 * Loads "WalkScene" asynchronously and shows its progress on a bar until loading is nearly done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UILoading : MonoBehaviour
{
	public UIProgressBar ProgressBar;

	protected AsyncOperation _asyncOperation;

	private void Start()
	{
		ProgressBar.value = 0f;
		StartCoroutine(LoadAsynchronously());
	}

	/// <summary>
	/// Virtual so a subclass can load a different scene; _asyncOperation is shared for that reason.
	/// </summary>
	protected virtual IEnumerator LoadAsynchronously()
	{
		_asyncOperation = SceneManager.LoadSceneAsync("WalkScene");
		_asyncOperation.allowSceneActivation = true;
		// Stops polling at 0.98, then snaps the bar to full.
		while (_asyncOperation.progress < 0.98f)
		{
			ProgressBar.value = _asyncOperation.progress;
			yield return null;
		}
		ProgressBar.value = 1f;
	}
}
