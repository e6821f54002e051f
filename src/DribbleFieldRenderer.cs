using UnityEngine;

/// <summary>
/// The dribble course's looks: one field look per stage (cycled), the stadium shown around the
/// stage's shot, the ground that travels with the ball, and the marks where the ball went out.
/// </summary>
public class DribbleFieldRenderer : MonoBehaviour {

    public static DribbleFieldRenderer Instance;
    public GameObject[] fieldTabs;
    public GameObject stadium;
    // Ground and side lines; while moving it keeps the ball's z, so its boxes centre on the ball.
    public Transform moveAnchor;
    // 0: the side of negative x, 1: the other side.
    public GameObject[] lineOutMark;

    bool _isMove;

    void Awake() {
        Instance = this;
    }

    public void FieldTabSelect(int stageNum) {
        for (int i = 0; i < fieldTabs.Length; i++) {
            fieldTabs[i].SetActive(i == stageNum % fieldTabs.Length);
        }
    }

    public void SetVisibleStadium(bool isVisible) {
        stadium.SetActive(isVisible);
    }

    public void ActiveMove() {
        for (int i = 0; i < lineOutMark.Length; i++) {
            lineOutMark[i].SetActive(false);
        }
        _isMove = true;
    }

    public void DeactiveMove() {
        _isMove = false;
    }

    public void EnableLineOutMark(int side) {
        Transform mark = lineOutMark[side].transform;
        mark.position = new Vector3(mark.position.x, mark.position.y, GameData.ballObj.position.z);
        lineOutMark[side].SetActive(true);
    }

    // Before the physics step, so the ground is under the ball when it moves.
    void FixedUpdate() {
        if (!_isMove || GameData.ballObj == null)
            return;

        Vector3 pos = moveAnchor.position;
        moveAnchor.position = new Vector3(pos.x, pos.y, GameData.ballObj.position.z);
    }
}
