/*
 * Builds one sequence on target: it rises to y 2 while rotating to 135° on Y for 1 s, then scales
 * Y to 0.2 for 1 s. A relative +4 X move spanning those 2 s is inserted at 0. The whole sequence
 * plays four times, yoyo.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{
    /// <summary> 执行动作的目标 </summary>
    public Transform target;

    void Start()
    {
        Sequence mySequence = DOTween.Sequence();
        //顺序动作
        mySequence.Append(target.DOMoveY(2, 1));
        //并行动作
        mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));
        //顺序动作
        mySequence.Append(target.DOScaleY(0.2f, 1));
        //顺序（并行）动作
        mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative());
        //循环动作
        mySequence.SetLoops(4, LoopType.Yoyo);

    }
}
