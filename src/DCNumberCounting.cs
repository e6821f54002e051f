/*
 * Shows a long on a UI Text and, after the first value, animates later changes by counting with
 * DOTween from the shown number to the new one. The Val setter shows its first value directly and
 * tweens each later change, replaying an optional effect object. ImmediatlyVal kills any tween and
 * jumps straight to the value. Each tween step rewrites the label, and an optional echo label,
 * through DisplayNumber. Completion goes through FinalDisplayNum, which also turns on an end
 * effect. Disabling kills the tween and clears isStarted, so the first Val after re-enabling is
 * shown without animation.
 */
using UnityEngine;


using UnityEngine.UI;

using DG.Tweening;
public class DCNumberCounting : MonoBehaviour {
    public Text numLabel;
    /// <summary>
    /// val is the target value, while animNum is the number currently on show during a count.
    /// </summary>
    public long val;
    public string formatString;
    public string shortingFormayString;

    public GameObject effectObject;
    public GameObject endEffectbject;
    public Text effectLable;
    /// <summary>
    /// Numbers strictly above this are shortened through DCUtility.intToSimple, and zero turns
    /// shortening off.
    /// </summary>
    public int shortingLimit;

    bool isStarted = false;
    long oldNum = 0;

    public int step = 20;

    public float animTime = 0.5f;
   [HideInInspector] public long animNum = 0;
    public long Val{
        get { return val; }

        set {
            val = value;
            if (!isStarted) {
                DisplayNumber(val);
                animNum = val;
                isStarted = true;
            }
            else {
                // This returns before oldNum is written, so setting the same value twice neither
                // restarts the count nor replays the effect.
                if (val == oldNum) return;

                StartNumAnim(val);

                if (effectObject != null){
                    // Turning the effect off and on again makes it go through OnEnable anew, so it
                    // replays on each change.
                    effectObject.SetActive(false);
                    effectObject.SetActive(true);
                }
            }

            oldNum = val;
        }
    }

    public long ImmediatlyVal {
        get { return val; }

        set {
            // The tween is killed first so that an unfinished count cannot overwrite the jumped
            // value.
            DOTween.Kill(gameObject);

            val = value;
            DisplayNumber(val);
            animNum = val;
            isStarted = true;

            oldNum = val;
        }
    }

    public string Text {
        get {
            if (numLabel != null)
                return numLabel.text;

            // Without a label, the getter returns null and the setter does nothing.
            return null;
        }

        set {
            if (numLabel != null)
                numLabel.text = value;
        }
    }

    void Awake() {
        if (numLabel == null)
            numLabel = GetComponent<Text>();
    }

    void OnEnable(){
        // Hiding the effects here means each enable starts with them off. This includes the end
        // effect, which FinalDisplayNum never turns off.
        DOTween.Kill(gameObject);

        if (effectObject != null){
            effectObject.SetActive(false);
        }
        if (effectLable != null){
            effectLable.gameObject.SetActive(false);
        }
        if (endEffectbject != null){
            endEffectbject.SetActive(false);
        }

    }

    void OnDisable() {
        DOTween.Kill(gameObject);

        isStarted = false;
    }

    /// <summary>
    /// Tween callbacks take no arguments, so this reads the value the tween last wrote to animNum.
    /// </summary>
    void DisplayNumEvent(){
        DisplayNumber(animNum);
    }

    void DisplayNumber(long num) {
        if (numLabel == null){
            numLabel = GetComponent<Text>();
            
            if (numLabel == null) return;
        }
        if (string.IsNullOrEmpty(formatString))
        {
            // For example, with shortingLimit 10000, 12345 is shortened while 10000 and 500 print
            // in full.
            if(num > shortingLimit && shortingLimit != 0)
                numLabel.text = DCUtility.intToSimple(num, isDouble: true);
            else
                numLabel.text = num.ToString();
        }
        else
         {
            if(num > shortingLimit && shortingLimit != 0)
            {
                if(string.IsNullOrEmpty(shortingFormayString))
                {
                    numLabel.text = DCUtility.intToSimple(num, isDouble: true);
                }
                else{
                    numLabel.text = string.Format(shortingFormayString, DCUtility.intToSimple(num, isDouble: true));
                }
            }
            else
                numLabel.text = string.Format(formatString, num);

        }

        if (effectLable != null){
            // The echo label is switched off and on at every tween step, so its own enable effects
            // replay with each new number.
            effectLable.gameObject.SetActive(false);
            effectLable.gameObject.SetActive(true);

            if (string.IsNullOrEmpty(formatString))
            {
                if(num > shortingLimit && shortingLimit != 0)
                    effectLable.text = DCUtility.intToSimple(num, isDouble: true);
                else
                    effectLable.text = num.ToString();
            }
            else
            {
                if(num > shortingLimit && shortingLimit != 0)
                {
                    if(string.IsNullOrEmpty(shortingFormayString))
                    {
                        effectLable.text = DCUtility.intToSimple(num, isDouble: true);
                    }
                    else{
                        effectLable.text = string.Format(shortingFormayString, DCUtility.intToSimple(num, isDouble: true));
                    }
                }
                else
                    effectLable.text = string.Format(formatString, num);                
            }

        }
    }


    void FinalDisplayNumEvent(){
        FinalDisplayNum(animNum);
    }

    /// <summary>
    /// This uses the same formatting as DisplayNumber, but it does not look up the label again or
    /// touch the echo label.
    /// </summary>
    void FinalDisplayNum(long num) {
        if (numLabel == null) return;

        if (string.IsNullOrEmpty(formatString))
        {
            if(num > shortingLimit && shortingLimit != 0)
                numLabel.text = DCUtility.intToSimple(num, isDouble: true);
            else
                numLabel.text = num.ToString();
        }
        else
         {
            if(num > shortingLimit && shortingLimit != 0)
            {
                if(string.IsNullOrEmpty(shortingFormayString))
                {
                    numLabel.text = DCUtility.intToSimple(num, isDouble: true);
                }
                else{
                    numLabel.text = string.Format(shortingFormayString, DCUtility.intToSimple(num, isDouble: true));
                }
            }
            else
                numLabel.text = string.Format(formatString, num);

        }

        if (endEffectbject != null){
            endEffectbject.SetActive(true);
        }
    }

    void StartNumAnim(long num) {
        // Kill does not run OnComplete, so only the count that reaches its target turns on the end
        // effect.
        DOTween.Kill(gameObject);

        // The count starts from animNum: the number on show, which ImmediatlyVal and the first Val
        // set too. SetTarget lets the Kill calls find this tween. SetUpdate(true) makes it ignore
        // Time.timeScale.
        DOTween.To(()=>{ return animNum; }, n=>{ animNum = n; }, num, animTime)
        .SetTarget(gameObject)
        .OnUpdate(DisplayNumEvent)
        .OnComplete(FinalDisplayNumEvent)
        .SetUpdate(true);
    }
}
