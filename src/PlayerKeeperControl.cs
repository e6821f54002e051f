using UnityEngine;
using DG.Tweening;

/// <summary>
/// Goal keeper. Its "Keeper" box stops the ball. The computer keeper dives at the kick toward
/// the point where the shot line passes it; when the player keeps (GameData.isKeeperPlay), the
/// dive goes to where the player's touch ends instead. Either dive is limited to reach sideways
/// and jumpHeight upward, so a shot passing farther away beats the keeper.
/// </summary>
public class PlayerKeeperControl : MonoBehaviour {

    // The "Keeper" tagged box, on this object or a child; found on first use when not set.
    public BoxCollider keeperBox;
    public float reach = 1.5f;
    public float jumpHeight = 1.0f;
    public float diveTime = 0.4f;
    // Animator states for animType -1 (idle), 0 (centre), 1 (left, -x), 2 (right, +x).
    public string[] animNames = { "idle", "keepCenter", "keepLeft", "keepRight" };

    int _animType = -1;
    bool _isDived;
    Quaternion _startRot;
    TouchHandler _touch;
    Camera _uiCam;

    public int animType {
        get { return _animType; }
        set {
            _animType = value;
            // Back to idle also ends a dive still under way.
            if (value == -1)
                transform.DOKill();
            GetComponent<Animator>().Play(animNames[value + 1], 0, 0.0f);
        }
    }

    void Awake() {
        _startRot = transform.rotation;
        // The dribble scene has no ShootPointControl to hand the keeper to the shot.
        GameData.keeperObj = transform;
    }

    void OnEnable() {
        _touch = TouchHandler.Instance;
        if (_touch != null)
            _touch.OnTouchEnd.OnAction += TouchEnd;
    }

    // TouchHandler may wake after the keeper's OnEnable; every Awake has run by Start.
    void Start() {
        if (_touch == null)
            OnEnable();
    }

    void OnDisable() {
        if (_touch != null)
            _touch.OnTouchEnd.OnAction -= TouchEnd;
        _touch = null;
    }

    public void SetPosition(Vector3 pos) {
        transform.DOKill();
        transform.position = pos;
        transform.rotation = _startRot;
        animType = -1;
        _isDived = false;
    }

    /// <summary>
    /// Called by the ball at the kick. lenH is how far the shot line passes from the keeper on
    /// the ground; the dive goes that way, at most reach, and up to the aim's height.
    /// </summary>
    public void ShootInfo(float flightTime, float lenH) {
        if (GameData.isKeeperPlay)
            return;

        Vector3 ballPos = GameData.ballObj.position;
        Vector3 line = GameData.endPoint - ballPos;
        line.y = 0;
        float lineLen = line.magnitude;
        if (lineLen <= 0)
            return;
        line /= lineLen;

        Vector3 toKeeper = transform.position - ballPos;
        toKeeper.y = 0;
        float along = Vector3.Dot(toKeeper, line);
        Vector3 side = (ballPos + line * along) - transform.position;
        side.y = 0;
        if (side.magnitude > 0.0001f)
            side = side.normalized * Mathf.Min(lenH, reach);
        else
            side = Vector3.zero;

        // The ball must be met before it arrives, at the share of the flight it has to cover.
        float arrive = flightTime * Mathf.Clamp01(along / lineLen);
        Dive(side, GameData.endPoint.y - BoxCenter().y, Mathf.Clamp(arrive * 0.8f, 0.05f, diveTime));
    }

    /// <summary>
    /// The touch point is in the UI camera's world; it is taken back to the screen and cast
    /// through the game camera onto the keeper's plane, giving the point to dive to.
    /// </summary>
    void TouchEnd(Vector2 touchPos) {
        if (!GameData.isKeeperPlay || _isDived)
            return;

        if (_uiCam == null)
            _uiCam = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();

        Ray ray = Camera.main.ScreenPointToRay(_uiCam.WorldToScreenPoint(touchPos));
        Vector3 center = BoxCenter();
        Plane plane = new Plane(Vector3.forward, center);
        float dist;
        if (!plane.Raycast(ray, out dist))
            return;

        Vector3 offset = ray.GetPoint(dist) - center;
        Dive(Vector3.ClampMagnitude(new Vector3(offset.x, 0, 0), reach), offset.y, diveTime);
    }

    void Dive(Vector3 side, float up, float time) {
        _isDived = true;
        // Less than half a metre aside is taken in front of the body.
        if (side.magnitude < 0.5f)
            animType = 0;
        else
            animType = (side.x < 0) ? 1 : 2;

        transform.DOMove(transform.position + side + Vector3.up * Mathf.Clamp(up, 0, jumpHeight), time);
    }

    Vector3 BoxCenter() {
        if (keeperBox == null)
            keeperBox = GetComponentInChildren<BoxCollider>();
        return keeperBox.transform.TransformPoint(keeperBox.center);
    }
}
