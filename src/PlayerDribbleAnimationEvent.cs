using System.Collections;
using UnityEngine;

/// <summary>
/// Dribble-mode shooter: the run-up pose when a stage is cleared, then the same kick as the free
/// kick. The dribble camera (SmoothFollowCamAtTarget) follows the shot, so CameraControl is not
/// used here.
/// </summary>
public class PlayerDribbleAnimationEvent : MonoBehaviour {

    public float kickTime = 0.3f;

    public void ShootingAnim() {
        GetComponent<Animator>().Play("ready", 0, 0.0f);
    }

    public void ShootingTime() {
        GetComponent<Animator>().Play("shoot", 0, 0.0f);
        StopAllCoroutines();
        StartCoroutine(KickAtContact());
    }

    IEnumerator KickAtContact() {
        yield return new WaitForSeconds(kickTime);
        GameData.ballObj.GetComponent<BallMoveManager>().ShootBall(GameData.endPoint, GameData.playerSpeed, GameData.playerSpin);
    }
}
