using System.Collections;
using UnityEngine;

/// <summary>
/// Free-kick shooter. The kick animation's contact moment shoots the ball toward the aim that
/// SwipeTrail (or AIShooting) left in GameData.
/// </summary>
public class PlayerAnimationEvent : MonoBehaviour {

    // Time from the start of the kick animation to the foot meeting the ball.
    public float kickTime = 0.3f;

    public void ShootingAnim() {
        GetComponent<Animator>().Play("shoot", 0, 0.0f);
        StopAllCoroutines();
        StartCoroutine(KickAtContact());
    }

    IEnumerator KickAtContact() {
        yield return new WaitForSeconds(kickTime);
        GameData.ballObj.GetComponent<BallMoveManager>().ShootBall(GameData.endPoint, GameData.playerSpeed, GameData.playerSpin);
        CameraControl.Instance.ActiveBallTrail();
    }
}
