using System.Collections;
using UnityEngine;

/// <summary>
/// Holds an image toast for delayTime (real seconds when isRealTime), then queues it on
/// ToasterMessage and removes itself.
/// </summary>
public class ImgMsgTextDelayed : MonoBehaviour {

    public void Init(float delayTime, Sprite spr, string msg, string soundName, bool isRealTime) {
        StartCoroutine(DelayedMessage(delayTime, spr, msg, soundName, isRealTime));
    }

    IEnumerator DelayedMessage(float delayTime, Sprite spr, string msg, string soundName, bool isRealTime) {
        if (isRealTime)
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(delayTime));
        else
            yield return new WaitForSeconds(delayTime);

        ToasterMessage.Instance.SetImageMessage(spr, msg, soundName);
        Destroy(gameObject);
    }
}
