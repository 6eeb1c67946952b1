/*
 * Animator state behaviour that sets the integer parameter "state" to 1 whenever its state is
 * exited; entering and moving do nothing.
 */
using UnityEngine;

public class AnimatorResetState : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetInteger("state", 1);
	}

	public override void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
	}
}
