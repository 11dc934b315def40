/*
 * Moves cubeA and cubeB back and forth by the same relative offset over one second, forever: cubeA
 * through the transform extension, cubeB through a generic getter/setter tween.
 */
using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour
{
    //要执行动作的目标
    public Transform cubeA;
    public Transform cubeB;
    
    void Start()
    {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
        //第一种：使用扩展方法（以下语句包括循环）
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
        //第二种：使用DOTween对象（以下语句包括循环）
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
}
