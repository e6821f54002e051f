/*
 * Makes the object drift around a base local position by handing iTween a random ten-point path,
 * which it ping-pongs along at a set speed. The base is read in Awake, again on every enable if
 * initPosEveryEnable is set, or at the end of the first frame when startAtSecondFrame is set.
 * OnEnable stops running tweens and coroutines first, so each enable starts a new random path.
 * Offsets fall within ±range on the chosen axes, and y offsets can be clamped against limits.
 */
using UnityEngine;
using System.Collections;


public class DCHoverMove : MonoBehaviour {
    Vector3 initPos = Vector3.zero;

    public bool initPosEveryEnable;
    public float range = 0f;
    public float speed = 0f;
    public bool x;
    public bool y;
    public bool z;

    public bool startAtSecondFrame = false;

    public bool useLimit = false;
    public float upperLimit = 0;
    public float lowLimit = 0;

    void Awake() {
        // With startAtSecondFrame set, initPos stays zero here until the coroutine reads it.
        if (!startAtSecondFrame)
            initPos = transform.localPosition;
    }

    void OnEnable() {
        iTween.Stop(gameObject);

        StopAllCoroutines();

        if (!startAtSecondFrame) {
            if (initPosEveryEnable)
                initPos = transform.localPosition;

            MoveAnim();
        }
        else
            StartCoroutine(StartAtSecondFrame());
    }

    IEnumerator StartAtSecondFrame() {
        yield return new WaitForEndOfFrame();

        // Reading the position after the frame ends picks up any placement made during that frame.
        initPos = transform.localPosition;
        MoveAnim();
    }

    float GetRandomYPos() {
        float returnValue = Random.Range(-range, range);

        if (useLimit )
        {
            // The limits are checked against the current world y, not initPos. For example, with y
            // = 2, upperLimit = 3 and a roll of 1.5, the sum 3.5 exceeds 3, so the offset becomes
            // 1.
            if( transform.position.y + returnValue > upperLimit)
            {
                returnValue = upperLimit - transform.position.y;
            }
        }
    
        if (useLimit )
        {
            if( transform.position.y + returnValue < lowLimit)
            {
                returnValue = lowLimit - transform.position.y;
            }
        }
        return returnValue;
    }

    Vector3[] GetLoopPath(int num) {
        Vector3[] returnValue = new Vector3[num];

        for (int i = 0; i < num; ++i) {
            returnValue[i] = initPos + new Vector3(x ? Random.Range(-range, range) : 0f,
                                   y ? GetRandomYPos() : 0f,
                                   z ? Random.Range(-range, range) : 0f);
        }

        return returnValue;
    }

    public void MoveAnim() {
        // The path is built once per call, so the object repeats these ten points until MoveAnim
        // runs again.
        iTween.MoveTo(gameObject, iTween.Hash("movetopath", false,
                                              "islocal", true,
                                              "speed", speed,
                                              "easetype", iTween.EaseType.linear,
                                              "looptype", iTween.LoopType.pingPong,
                                              "path", GetLoopPath(10))
                       );
    }
}
