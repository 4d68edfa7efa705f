/*
 * Clears the animator's Touched bool when this state is entered and again on each update frame
 * while the state stays active.
 */
using UnityEngine;

public class EndFailEolienne : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("Touched", false);
    }
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("Touched", false);
    }
}
