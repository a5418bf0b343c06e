/*
 * Sets the scene background sprite from a saved index and toggles a sliding selector menu. The
 * index persists under "BGIndex" and falls back to DefaultIndex. Sprites come either from
 * Resources paths, loaded on demand, or from a sprite array set in the editor, depending on
 * IsDynamicLoading.
 */
using UnityEngine;

public class UISelectBG : MonoBehaviour
{
	public SpriteRenderer SpriteBG;

	public Sprite[] SpriteSet;

	public bool IsDynamicLoading;

	public string[] SpritePath;

	public UITexture DownButton;

	public Texture[] TextureSet;

	public Animator UIMove;

	public int DefaultIndex;

	private bool IsDown;

	private void Start()
	{
		// A "BG"-tagged object replaces the inspector-assigned renderer when found.
		GameObject bgObject = GameObject.FindGameObjectWithTag("BG");
		if (bgObject != null)
		{
			SpriteBG = bgObject.GetComponent<SpriteRenderer>();
		}
		// The same index addresses SpritePath or SpriteSet, so both need matching order and
		// length.
		int index = PlayerPrefs.GetInt("BGIndex", DefaultIndex);
		if (IsDynamicLoading)
		{
			SpriteBG.sprite = Resources.Load(SpritePath[index], typeof(Sprite)) as Sprite;
		}
		else
		{
			SpriteBG.sprite = SpriteSet[index];
		}
	}

	public void SelectBG(string index)
	{
		// The index arrives as a string from the UI event; a non-numeric value makes int.Parse
		// throw before anything is saved.
		int num = int.Parse(index);
		PlayerPrefs.SetInt("BGIndex", num);
		if (IsDynamicLoading)
		{
			SpriteBG.sprite = Resources.Load(SpritePath[num], typeof(Sprite)) as Sprite;
		}
		else
		{
			SpriteBG.sprite = SpriteSet[num];
		}
	}

	/// <summary>
	/// Each call flips IsDown, swaps the button texture and fires "Move" or "Back" on the menu
	/// animator.
	/// </summary>
	public void ChangeState()
	{
		if (IsDown)
		{
			IsDown = false;
			DownButton.mainTexture = TextureSet[0];
			UIMove.SetTrigger("Back");
		}
		else
		{
			IsDown = true;
			DownButton.mainTexture = TextureSet[1];
			UIMove.SetTrigger("Move");
		}
	}
}
