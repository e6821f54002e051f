/*
 * SetDefense clears the previous wall, then spawns the new one tagged "Defense" and keeps it for
 * ClearDefense and JumpDefense. ClearDefense stops each defender's tweens before destroying it.
 * JumpDefense hops every defender up and back down.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The free-kick wall: defenders side by side across the line from the ball to the goal,
/// wallDistance in front of the ball. One more defender joins every shootPerAdd shots.
/// </summary>
public class DefenseManager : MonoBehaviour {

    public static DefenseManager Instance;
    public GameObject defensePrefab;
    public Vector3 goalCenter = new Vector3(0, 0, 53);
    public float wallDistance = 9.15f;
    public float memberSpace = 0.6f;
    public int startCount = 1;
    public int shootPerAdd = 3;
    public int maxCount = 5;
    public float jumpHeight = 0.5f;
    public float jumpTime = 0.25f;

    List<Transform> _defenseList = new List<Transform>();

    void Awake() {
        Instance = this;
    }

    public void SetDefense(Vector3 ballPos, int shootCount) {
        ClearDefense();

        Vector3 dir = goalCenter - ballPos;
        dir.y = 0;
        dir.Normalize();
        // A quarter turn of dir about the vertical, so the wall lies across the shot line.
        Vector3 side = new Vector3(dir.z, 0, -dir.x);
        Vector3 center = ballPos + dir * wallDistance;
        center.y = goalCenter.y;

        // With startCount 1 and shootPerAdd 3, shots 0 to 2 give one defender, 3 to 5 give two, up
        // to maxCount.
        int count = Mathf.Min(maxCount, startCount + shootCount / shootPerAdd);
        for (int i = 0; i < count; i++) {
            // Centred on the line: count 3 and memberSpace 0.6 put defenders at -0.6, 0 and 0.6
            // along side.
            Vector3 pos = center + side * ((i - (count - 1) * 0.5f) * memberSpace);
            GameObject obj = Instantiate(defensePrefab, pos, Quaternion.identity);
            obj.tag = "Defense";
            _defenseList.Add(obj.transform);
        }
    }

    public void ClearDefense() {
        for (int i = 0; i < _defenseList.Count; i++) {
            if (_defenseList[i] != null) {
                _defenseList[i].DOKill();
                Destroy(_defenseList[i].gameObject);
            }
        }
        _defenseList.Clear();
    }

    public void JumpDefense() {
        for (int i = 0; i < _defenseList.Count; i++) {
            Transform t = _defenseList[i];
            // Each defender goes up over jumpTime, then back to the height read at the call.
            float y = t.localPosition.y;
            Sequence jump = DOTween.Sequence();
            jump.Append(t.DOLocalMoveY(y + jumpHeight, jumpTime).SetEase(Ease.OutSine));
            jump.Append(t.DOLocalMoveY(y, jumpTime).SetEase(Ease.InSine));
        }
    }
}
