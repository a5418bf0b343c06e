// Small replacement of the NGUI members that the game uses (not NGUI's code): widgets keep their
// values, and NGUITools.DestroyChildren destroys every child.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UIButton : MonoBehaviour
{
	public string normalSprite;
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public class UIProgressBar : MonoBehaviour
{
	public float value;
}

public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset;
}

public static class NGUITools
{
	/// <summary>Detaches every child at once and destroys it at the end of the frame.</summary>
	public static void DestroyChildren(Transform t)
	{
		while (t.childCount > 0)
		{
			GameObject child = t.GetChild(0).gameObject;
			child.transform.SetParent(null);
			Object.Destroy(child);
		}
	}
}
