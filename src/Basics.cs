/*
 * Initialises DOTween, then moves two cubes back and forth forever by (-2, 2, 0) from their start,
 * one with DOMove and one with a generic tween.
 */
using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour {

    public Transform cubeA;
    public Transform cubeB;

    void Start () {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
        DOTween.To(()=> cubeB.position, x=> cubeB.position = x, new Vector3(-2, 2, 0), 1)
               .SetRelative().SetLoops(-1, LoopType.Yoyo);
    }	


}
