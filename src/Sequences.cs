/*
 * Builds a DOTween sequence that raises and turns the target, then flattens it. An added relative
 * x move of 4 lasts the 2 seconds measured so far, and the whole sequence yoyos four times.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour {

    public Transform target;

    void Start () {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(target.DOMoveY(2, 1))
                  .Join(target.DORotate(new Vector3(0, 135, 0), 1))
                  .Append(target.DOScaleY(0.2f, 1))
                  .Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative())
                  .SetLoops(4, LoopType.Yoyo);
    }
}
