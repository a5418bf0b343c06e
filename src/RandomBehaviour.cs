/*
 * On entering an animator state, writes a random whole number from 0 to ClipsLength−1 to the
 * integer parameter named StateName, so transitions can pick a clip at random.
 */
using UnityEngine;

public class RandomBehaviour : StateMachineBehaviour
{
	public int ClipsLength;

	public string StateName = string.Empty;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
	{
		// The integer Random.Range excludes the upper bound, so ClipsLength 3 gives 0, 1 or 2.
		int value = Random.Range(0, ClipsLength);
		animator.SetInteger(StateName, value);
	}
}
