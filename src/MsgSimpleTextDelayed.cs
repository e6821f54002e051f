using System.Collections;
using UnityEngine;

/// <summary>
/// Holds a text toast for delayTime (real seconds when isRealTime, so it also runs while
/// paused), then queues it on ToasterMessage and removes itself.
/// </summary>
public class MsgSimpleTextDelayed : MonoBehaviour {

    public void Init(float delayTime, string msg, string soundName, bool isRealTime) {
        StartCoroutine(DelayedMessage(delayTime, msg, soundName, isRealTime));
    }

    IEnumerator DelayedMessage(float delayTime, string msg, string soundName, bool isRealTime) {
        if (isRealTime)
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(delayTime));
        else
            yield return new WaitForSeconds(delayTime);

        ToasterMessage.Instance.SetSimpleMessage(msg, soundName);
        Destroy(gameObject);
    }
}
