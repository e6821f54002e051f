using System;
using System.Collections;
using UnityEngine;

public class DCAnimation : MonoBehaviour
{
    /// <summary>
    /// Runs the action after the wait, in real time so a paused game still gets it.
    /// </summary>
    public static void AddWaitAnim(GameObject target, float seconds, Action action)
    {
        DCAnimation anim = target.AddComponent<DCAnimation>();
        anim.StartCoroutine(anim.WaitAnim(seconds, action));
    }

    IEnumerator WaitAnim(float seconds, Action action)
    {
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(seconds));
        if (action != null)
            action();
        Destroy(this);
    }
}
