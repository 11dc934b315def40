/*
 * Deactivates its object and children on Start, then reactivates them after delayTime seconds
 * through Invoke.
 */
using UnityEngine;

public class Delay : MonoBehaviour
{
    //延迟时间
    public float delayTime = 1.0f;

    void Start()
    {
        gameObject.SetActiveRecursively(false);
        Invoke("DelayFunc", delayTime);
    }

    void DelayFunc()
    {
        //显示
        gameObject.SetActiveRecursively(true);
    }



}
