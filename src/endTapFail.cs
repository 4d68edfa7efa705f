/*
 * Sets the animator's IsAnimating float back to 0 when this state is entered and when it is left,
 * which lets TapOkay accept taps again.
 */
using UnityEngine;

public class endTapFail : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetFloat("IsAnimating", 0);
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetFloat("IsAnimating", 0);
    }
}
