using UnityEngine;

/// <summary>
/// Base of the screens GameObjectProvider starts, quits and kills.
/// </summary>
public class DCObject : MonoBehaviour
{
    public DCAction OnActionEnd;

    public virtual void Startup()
    {
        gameObject.SetActive(true);
    }

    public virtual void Startup(object arg)
    {
        Startup();
    }

    public virtual void Quit()
    {
        gameObject.SetActive(false);
    }

    public virtual void Kill()
    {
        Destroy(gameObject);
    }
}
