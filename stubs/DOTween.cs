// Small replacement of DG.Tweening.DOTweenAnimation (not DOTween's code): a tween of its transform's
// local position from where it stood when first played to endValue, over duration, each frame.
using UnityEngine;

namespace DG.Tweening
{
	public class DOTweenAnimation : MonoBehaviour
	{
		public float duration = 1f;
		public Vector3 endValue;
		private Vector3 startValue;
		private bool created;
		private float elapsed;
		private int direction;

		private void Update()
		{
			if (direction == 0)
			{
				return;
			}
			elapsed = Mathf.Clamp(elapsed + direction * Time.deltaTime, 0f, duration);
			transform.localPosition = Vector3.Lerp(startValue, endValue, elapsed / duration);
			if (elapsed <= 0f || elapsed >= duration)
			{
				direction = 0;
			}
		}

		private void Play(int newDirection)
		{
			if (!created)
			{
				startValue = transform.localPosition;
				created = true;
			}
			direction = newDirection;
		}

		public void DORestart(bool fromHere)
		{
			Play(1);
			elapsed = 0f;
			transform.localPosition = startValue;
		}

		public void DOPlay()
		{
			Play(1);
		}

		public void DOPlayBackwards()
		{
			Play(-1);
		}
	}
}
