/*
 * Relays an animation event call to the listeners configured on SetNextQuestionEvent.
 */
using UnityEngine;
using UnityEngine.Events;

public class QuizzAnimationEvent : MonoBehaviour
{
    public UnityEvent SetNextQuestionEvent;

    public void SetNextQuestionAnimationEvent ()
    {
        SetNextQuestionEvent.Invoke();
    }
}
