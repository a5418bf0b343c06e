using UnityEngine;

/// <summary>
/// Food sinks slowly each frame until it rests at the bottom, y -1.
/// </summary>
public class FishFood : MonoBehaviour {
	public float SinkSpeed = 0.3f;

	void Update ()
	{
		Vector3 pos = transform.position;
		if (pos.y > -1f) {
			pos.y = Mathf.Max (pos.y - SinkSpeed * Time.deltaTime, -1f);
			transform.position = pos;
		}
	}
}
