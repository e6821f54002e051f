/*
 * Queues toast messages under storeAnchor and shows them one at a time under displayAnchor. Each
 * shown message stays two seconds with a pop animation. The queue drops its oldest entry when
 * full, and nothing is shown until half a second after Awake. The delayed overloads only create a
 * helper object and hand the message to it.
 */
using UnityEngine;
using System.Collections;

public class ToasterMessage : MonoBehaviour {

    static public ToasterMessage Instance;

    public Transform storeAnchor;
    public Transform displayAnchor;
    public GameObject simpleMsgObj;
    public GameObject imgMsgObj;
    public Animator anim;

    bool isPoped = false;
    bool waiting = true;

    void Awake()
    {
        waiting = true;
        StartCoroutine (WaitTime ());
    }

    void OnEnable()
    {
        // Instance is set on each enable, so callers reach the most recently enabled toaster.
        Instance = this;
    }

    IEnumerator WaitTime()
    {
        yield return new WaitForSeconds (0.5f);
        waiting = false;
        // Messages queued during the startup wait are shown only from here, because SetObject does
        // not start showing while waiting is true.
        if (storeAnchor.childCount > 0) {
            StopAllCoroutines();
            StartCoroutine(PopMessage());
        }
    }

    public void SetSimpleMessage(string msg, string soundName="")
    {
        MsgSimpleText msgSimple = Instantiate (simpleMsgObj, storeAnchor.position, Quaternion.identity).GetComponent<MsgSimpleText> ();
        msgSimple.Init (msg, soundName);
        SetObject (msgSimple.transform);
    }

    public void SetSimpleMessage(string msg, float delayTime, bool isRealTime = false, string soundName="")
    {                 
        GameObject newMsg = new GameObject ("newMsg");
        MsgSimpleTextDelayed msgSimple = newMsg.AddComponent<MsgSimpleTextDelayed> ();
        msgSimple.Init (delayTime, msg, soundName, isRealTime);
    }

    public void SetImageMessage(Sprite spr,string msg, string soundName="")
    {
        ImgMsgText imgMsg = Instantiate (imgMsgObj, storeAnchor.position, Quaternion.identity).GetComponent<ImgMsgText> ();
        imgMsg.Init (spr, msg, soundName);
        SetObject (imgMsg.transform);
    }

    public void SetImageMessage(Sprite spr,string msg, float delayTime, bool isRealTime, string soundName="")
    {  
        GameObject newMsg = new GameObject ("newMsg");
        ImgMsgTextDelayed imgMsg = newMsg.AddComponent<ImgMsgTextDelayed> ();
        imgMsg.Init (delayTime, spr, msg, soundName, isRealTime);
    }

    public void SetObject(Transform messageObj)
    {
        // With four already queued, the oldest is destroyed first, so the new message brings the
        // count back to four. DestroyImmediate makes childCount drop at once.
        if (storeAnchor.childCount > 3) {
            DestroyImmediate (storeAnchor.GetChild (0).gameObject);
        }
        messageObj.SetParent (storeAnchor);
        messageObj.SetAsLastSibling();
        messageObj.localPosition = Vector3.zero;
        messageObj.localScale = Vector3.one;
        // Starts showing only when no pop loop is running; otherwise the running loop takes the
        // message from the queue.
        if (!isPoped && !waiting) {
            gameObject.SetActive(true);
            StopAllCoroutines();
            StartCoroutine(PopMessage());
        }
    }

    IEnumerator PopMessage()
    {
        while(storeAnchor.childCount > 0)
        {
            // Moves the toaster after its siblings so the toast draws on top.
            transform.SetAsLastSibling();
            for(int i = displayAnchor.childCount - 1; i >= 0; i--)
            {
                Destroy (displayAnchor.GetChild (i).gameObject);
            }
            Transform temp = storeAnchor.GetChild(0);
            temp.SetParent (displayAnchor);
            temp.localPosition = Vector3.zero;
            temp.localScale = Vector3.one;
            isPoped = true;
            anim.Play ("pop", 0, 0);
            temp.SendMessage("PopSound", SendMessageOptions.DontRequireReceiver);
            yield return StartCoroutine (CoroutineUtil.WaitForRealSeconds (2f));
        }
        // Once the queue empties, the last toast stays another half second before removal. A
        // message added in that time restarts the loop, because isPoped is already false.
        isPoped = false;
        yield return StartCoroutine (CoroutineUtil.WaitForRealSeconds (0.5f));
        for(int i = displayAnchor.childCount - 1; i >= 0; i--)
        {
            Destroy (displayAnchor.GetChild (i).gameObject);
        }
    }
}
