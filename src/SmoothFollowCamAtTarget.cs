using UnityEngine;
using DG.Tweening;

/// <summary>
/// Dribble camera: eases toward a point behind the ball and looks at it. After the stage's
/// shot it trails the flying ball from closer. Shakes go to camShakeAnchor (a child), since
/// this object is placed every frame.
/// </summary>
public class SmoothFollowCamAtTarget : MonoBehaviour {

    public static SmoothFollowCamAtTarget Instance;
    public Vector3 followOffset = new Vector3(0, 4, -5);
    public Vector3 traceOffset = new Vector3(0, 1.5f, -3);
    public float followSpeed = 5.0f;
    public Transform camShakeAnchor;

    bool _isTrace;

    void Awake() {
        Instance = this;
        GameData.followCam = transform;
    }

    void LateUpdate() {
        if (GameData.ballObj == null)
            return;

        transform.position = Vector3.Lerp(transform.position, TargetPosition(), Time.deltaTime * followSpeed);
        transform.LookAt(GameData.ballObj);
    }

    Vector3 TargetPosition() {
        return GameData.ballObj.position + (_isTrace ? traceOffset : followOffset);
    }

    public void ResetCam() {
        _isTrace = false;
        transform.position = TargetPosition();
        transform.LookAt(GameData.ballObj);
    }

    public void ShootTraceCam() {
        _isTrace = true;
    }

    public void ShakeCamera(float strength) {
        camShakeAnchor.DOShakePosition(1, strength);
    }
}
