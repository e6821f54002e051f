/*
 * Singleton overlay that hides itself at Start and is switched on or off together with activeObj
 * by TurnOn and TurnOff.
 */
using UnityEngine;

public class SceneTransition : MonoBehaviour 
{
    static public SceneTransition Instance;
    public GameObject activeObj;

    void Awake()
    {
        Instance = this;
    }

	void Start () 
	{
        TurnOff ();
	}

    public void TurnOn()
    {
        activeObj.SetActive (true);
        gameObject.SetActive (true);
    }

    public void TurnOff()
    {
        activeObj.SetActive (false);
        gameObject.SetActive (false);
    }
}
