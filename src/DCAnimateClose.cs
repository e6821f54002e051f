/*
 * Runs an exit animation before an object is removed. Kill and Quit set a flag and a start time,
 * fire the Animator's exit trigger and subscribe to OnActionEnd.OnAction. Whichever comes first,
 * that callback or Update's quitDuration timeout, runs KillEnd or QuitEnd. Startup cancels a
 * pending exit and rewinds the animation.
 */
using UnityEngine;

/// <summary>
/// The animate object.
/// This may be a model or some component with skeleton animation component
/// </summary>
public class DCAnimateClose : DCObject
{

    public float quitDuration = 0.5f;


    protected Animator anim;

    [HideInNormalInspector]
    public bool isQuit = false;
    [HideInNormalInspector]
    public bool isKill = false;
    protected float quitStartTime = 0;

    public bool quitAndDestory = false;

    public static int exitTriggerHash = 0;

    private int defaultStateHash;

    private void Awake()
    {
        anim = gameObject.GetComponent<Animator>();
        if (anim == null)
            return;

        // Records layer 0's starting state so Startup can rewind to it with anim.Play.
        defaultStateHash = anim.GetCurrentAnimatorStateInfo (0).shortNameHash;

        // The hash is static and shared by every instance; 0 means it has not been computed yet.
        if (exitTriggerHash == 0)
        	exitTriggerHash = Animator.StringToHash("exitTrigger");
    }

    // Use this for initialization
    void Start()
    {
        isQuit = false;
        isKill = false;
    }

    public override void Startup()
    {
        // Reused during an exit: drop the pending callback so it cannot end the restarted object.
        if (isKill || isQuit)
        {
            if (isKill)
            {
                OnActionEnd.OnAction -= KillEnd;
            }
            if (isQuit)
            {
                OnActionEnd.OnAction -= QuitEnd;
            }

            anim.Play(defaultStateHash, -1, 0.0f);

            isQuit = false;
            isKill = false;
        }

        base.Startup();
    }

    public override void Kill()
    {
        isKill = true;
        quitStartTime = Time.time;
        if (anim != null)
        {
            anim.SetTrigger(exitTriggerHash);
            OnActionEnd.OnAction += KillEnd;
        }
        else
        {
            KillEnd();
        }
    }

    public override void Quit()
    {
        // Inactive objects return without setting isQuit, so Update never times them out.
        if (!this.gameObject.activeSelf)
        {
            return;
        }

        isQuit = true;
        quitStartTime = Time.time;
        if (anim != null)
        {
            anim.SetTrigger(exitTriggerHash);
            OnActionEnd.OnAction += QuitEnd;
        }
        else
        {
            // Without an Animator, the exit finishes at once.
            QuitEnd();
        }
    }


    protected void KillEnd()
    {
        isQuit = false;
        isKill = false;
        OnActionEnd.OnAction -= KillEnd;

        if (Time.timeScale > 0)
        {
            Destroy(this.gameObject, 0.001f);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public void QuitEnd()
    {
        isQuit = false;
        isKill = false;
        OnActionEnd.OnAction -= QuitEnd;

        // quitAndDestory chooses between destroying the object and the base class's Quit.
        if (quitAndDestory)
        {
            if (Time.timeScale > 0)
            {
                Destroy(this.gameObject, 0.001f);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            base.Quit();
        }
    }

    void Update()
    {
        if (!isQuit && !isKill)
            return;

        // With quitDuration 0.5 and Quit at Time.time 10, this fires on the first frame after
        // 10.5.
        if (Time.time > quitStartTime + quitDuration)
        {
            // Capture which exit was running before the flags are cleared.
            bool isQ = isQuit;
            isQuit = false;
            isKill = false;

            if (isQ)
            {
                QuitEnd();
            }
            else
            {
                KillEnd();
            }
        }
    }
}
