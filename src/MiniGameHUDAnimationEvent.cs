/*
 * Lets an animation event start the mini game, ignoring the call once it is already running.
 */
using UnityEngine;

public class MiniGameHUDAnimationEvent : MonoBehaviour
{
    [SerializeField] private UiManageClass _UiManageClass;

    public void LaunchMiniGameAnimationEvent()
    {
        if (!_UiManageClass.inMiniGame)
            _UiManageClass.LaunchMiniGame();
    }
}
