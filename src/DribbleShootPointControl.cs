/*
 * Owns the dribble scene's player character and default ball. Start publishes the character as
 * GameData.playerObj and hides it. Callers show it beside the current ball with ActiveCharacter or
 * ReadyForFreekick, and hide it again at once or after a delay. ResetBallAndChar restores this
 * object's own ball as GameData.ballObj.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DribbleShootPointControl : MonoBehaviour
{
    public static DribbleShootPointControl Instance;
    public Transform charObj;
    public Transform ballObj;
    public Vector3 charLocalOffset;
    public Transform[] backShootPoint;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        GameData.playerObj = charObj;
        charObj.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ActiveCharacter(Vector3 offset, Vector3 startOffset)
    {
        // This cancels a pending delayed hide, so an earlier DeativeCharacter(delay) cannot hide
        // the character just shown.
        StopAllCoroutines();
        charObj.gameObject.SetActive(true);
        charObj.position = GameData.ballObj.position;
        // The character is first placed on the ball, then moved by startOffset; Translate without
        // a space argument moves in the character's local space.
        charObj.Translate(startOffset);
        charObj.GetComponent<LocalPositionFix>().pos = offset;
    }

    public void DeativeCharacter(float delay = 0f)
    {
        // A delay of 0 hides the character immediately; any other value hides it after that many
        // seconds.
        if (delay == 0f)
        {
            charObj.gameObject.SetActive(false);
        }
        else
        {
            StartCoroutine(DeativeChar(delay));
        }
    }

    IEnumerator DeativeChar(float delay)
    {
        yield return new WaitForSeconds(delay);
        charObj.gameObject.SetActive(false);
    }

    public void ReadyForFreekick()
    {
        ActiveCharacter(new Vector3(-0.4f, 0.0f, -0.22f), charLocalOffset);
        charObj.GetComponent<PlayerDribbleAnimationEvent>().ShootingAnim();
    }

    public void ResetBallAndChar()
    {
        if (GameData.ballObj != ballObj)
        {
            // The ball in use was replaced by another object, which is destroyed before this
            // manager's own ball is reassigned.
            Destroy(GameData.ballObj.gameObject);
            GameData.ballObj = ballObj;
        }
        GameData.ballObj.gameObject.SetActive(true);

        charObj.gameObject.SetActive(false);
    }
}
