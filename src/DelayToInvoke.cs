/*
 * Coroutine helper that waits delaySeconds of scaled game time and then invokes action; a caller
 * has to start it with StartCoroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelayToInvoke : MonoBehaviour
{
    public static IEnumerator DelayToInvokeDo(Action action, float delaySeconds)
    {
        //在这里延迟了delaySeconds的时间
        yield return new WaitForSeconds(delaySeconds);
        //执行你传进来的委托
        action();
    }
}
