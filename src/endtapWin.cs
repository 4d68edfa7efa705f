using UnityEngine;

/// <summary>
/// Reaching this state destroys the whole tap object.
/// </summary>
public class endtapWin : StateMachineBehaviour
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Destroy(animator.gameObject);
    }
}
