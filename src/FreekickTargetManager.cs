/*
 * Drives the freekick target: its size, its starting spot, its motion and the hit test. ResetMode
 * kills any running tween and rescales the target from a curve over elapsed game time. It then
 * places the target randomly inside a 7.2 by 2.4 local area and picks a motion by time. The target
 * stays fixed before 20 seconds, sweeps on one axis up to 40, and after that hops between edge
 * points forever. _bound must be refreshed after each rescale, since every later position and
 * duration reads it.
 */
using UnityEngine;
using DG.Tweening;

public class FreekickTargetManager : MonoBehaviour
{
    public enum TargetMode { Fix, MoveHorizontal, MoveVertical, MoveAllDirection }

    #region public
    public static FreekickTargetManager Instance;
    public Transform targetObj;
    public AnimationCurve targetScaleCurve;
    public float _targetSpeed;
    #endregion
    #region private
    private Sequence _targetSequence;
    private Animator _targetAnimator;
    /// <summary>
    /// Only ResetMode writes this field, and nothing here reads it back.
    /// </summary>
    private TargetMode _targetMode;
    // "allDirSeq" is for Move AllDirection loop
    private int allDirSeq = 0;
    //  "x:left,y:bottom,z:right,w:top"
    private Vector4 _bound;
    #endregion

    void Awake()
    {
        Instance = this;
        _targetAnimator = targetObj.GetComponent<Animator>();
    }

    void OnEnable()
    {
    }

    public void HideTarget()
    {
        // Killing the tween first stops a hidden target from continuing to move.
        if (_targetSequence != null)
            _targetSequence.Kill();
        targetObj.gameObject.SetActive(false);
    }

    public void ResetMode()
    {
        if (_targetSequence != null)
            _targetSequence.Kill();
        targetObj.gameObject.SetActive(true);

        float gameRealTime = Time.time - GameData.gameStartTime;

        // Scale is set before GetRandomPos and SetBound, since both shrink the usable area by half
        // the new width.
        targetObj.localScale = Vector3.one * targetScaleCurve.Evaluate(gameRealTime);
        targetObj.localPosition = GetRandomPos();
        SetBound();

        // Set target mode according to time
        if (GameData.gameStartTime == 0.0f || gameRealTime < 20.0f)
        {
            _targetMode = TargetMode.Fix;
        }
        else if (gameRealTime < 40.0f)
        {
            // This picks vertical 30% of the time and horizontal otherwise; isStart then picks
            // which edge is visited first.
            _targetMode = Random.Range(0, 100) < 30 ? TargetMode.MoveVertical : TargetMode.MoveHorizontal;
            bool isStart = Random.Range(0, 100) < 50;

            // Animation add
            _targetSequence = DOTween.Sequence();
            if (_targetMode == TargetMode.MoveHorizontal)
            {
                // Durations are distance over _targetSpeed, so the speed stays constant across
                // legs. Leg a goes from the current x to the first edge, leg b crosses edge to
                // edge, and leg c returns from the far edge to the start x.
                float a = GetAnimDuration(isStart ? _bound.x : _bound.z, targetObj.localPosition.x, _targetSpeed);
                float b = GetAnimDuration(_bound.x, _bound.z, _targetSpeed);
                float c = GetAnimDuration(isStart ? _bound.z : _bound.x, targetObj.localPosition.x, _targetSpeed);

                _targetSequence.Append(targetObj.DOLocalMoveX(isStart ? _bound.x : _bound.z, a).SetEase(Ease.OutSine));
                _targetSequence.Append(targetObj.DOLocalMoveX(isStart ? _bound.z : _bound.x, b).SetEase(Ease.InOutSine));
                // The target x is read while the sequence is built, before any tween runs, so each
                // loop ends where it began and SetLoops(-1) repeats smoothly.
                _targetSequence.Append(targetObj.DOLocalMoveX(targetObj.localPosition.x, c).SetEase(Ease.InSine));
                _targetSequence.SetLoops(-1);
                _targetSequence.Play();
            }
            else
            {
                float a = GetAnimDuration(isStart ? _bound.y : _bound.w, targetObj.localPosition.y, _targetSpeed);
                float b = GetAnimDuration(_bound.y, _bound.w, _targetSpeed);
                float c = GetAnimDuration(isStart ? _bound.w : _bound.y, targetObj.localPosition.y, _targetSpeed);

                _targetSequence.Append(targetObj.DOLocalMoveY(isStart ? _bound.y : _bound.w, a).SetEase(Ease.OutSine));
                _targetSequence.Append(targetObj.DOLocalMoveY(isStart ? _bound.w : _bound.y, b).SetEase(Ease.InOutSine));
                _targetSequence.Append(targetObj.DOLocalMoveY(targetObj.localPosition.y, c).SetEase(Ease.InSine));
                _targetSequence.SetLoops(-1);
                _targetSequence.Play();
            }
        }
        else
        {
            // MoveAllDirection
            _targetMode = TargetMode.MoveAllDirection;
            SetMoveAllDirAnim();
        }
    }

    private void SetMoveAllDirAnim()
    {
        _targetSequence = DOTween.Sequence();

        // Each call adds one leg to the next edge in the bottom, right, top, left cycle.
        // OnComplete calls this method again, so _targetSequence always holds only the current
        // leg.
        Vector3 nextPos = GetRandomPosOutter(allDirSeq);
        float a = GetAnimDuration(nextPos, targetObj.localPosition, _targetSpeed);

        _targetSequence.Append(targetObj.DOLocalMove(nextPos, a).SetEase(Ease.InOutSine));
        _targetSequence.OnComplete(SetMoveAllDirAnim);
        _targetSequence.Play();

        allDirSeq++;
        if (allDirSeq > 3)
            allDirSeq = 0;
    }

    private float GetAnimDuration(Vector3 startPos, Vector3 endPos, float speed)
    {
        return Vector3.Distance(startPos, endPos) / speed;
    }

    private float GetAnimDuration(float startPos, float endPos, float speed)
    {
        return Mathf.Abs(startPos - endPos) / speed;
    }

    private Vector3 GetRandomPos()
    {
        float radius = targetObj.localScale.x * 0.5f;
        // This keeps the whole target inside x from -3.6 to 3.6 and y from 0 to 2.4. For example,
        // a scale of 1 gives a radius of 0.5, so x ranges from -3.1 to 3.1.
        return new Vector3(Random.Range(-3.6f + radius, 3.6f - radius), Random.Range(0 + radius, 2.4f - radius), 0.0f);
    }

    private Vector3 GetRandomPosOutter(int dir = -1)
    {
        float horizon = _bound.z - _bound.x;
        float vertical = _bound.w - _bound.y;
        // With dir = -1, an edge is chosen with weight equal to its length, picking from a point
        // along the perimeter of length 2 × (horizon + vertical).
        float ranN = Random.Range(0.0f, (horizon + vertical) * 2);

        if ((dir == -1 && ranN < horizon) || dir == 0)
            return new Vector3(Random.Range(_bound.x, _bound.z), _bound.y, 0.0f);
        else if ((dir == -1 && ranN < horizon + vertical) || dir == 1)
            return new Vector3(_bound.z, Random.Range(_bound.y, _bound.w), 0.0f);
        else if ((dir == -1 && ranN < horizon * 2 + vertical) || dir == 2)
            return new Vector3(Random.Range(_bound.x, _bound.z), _bound.w, 0.0f);
        // This is the left edge, reached for dir 3 or for the last stretch of the perimeter.
        return new Vector3(_bound.x, Random.Range(_bound.y, _bound.w), 0.0f);
    }

    private void SetBound()
    {
        float radius = targetObj.localScale.x * 0.5f;
        // The bounds are (left, bottom, right, top) inset by the radius. A scale of 1 gives (-3.1,
        // 0.5, 3.1, 1.9).
        _bound = new Vector4(-3.6f + radius, 0 + radius, 3.6f - radius, 2.4f - radius);
    }

    public void StopTarget()
    {
        // The tween is paused rather than killed, so the next ResetMode or HideTarget still kills
        // it.
        if (_targetSequence != null)
            _targetSequence.Pause();
    }

    public int GetTargetHit(Vector3 pos)
    {
        float targetRadius = targetObj.localScale.x * 0.5f;
        // Vector2.Distance drops z, so only the x and y offset from the target's world position
        // counts.
        float diff = Vector2.Distance(pos, targetObj.position);

        // Inside half the radius scores 2 and inside the full radius scores 1. With a radius of
        // 0.5, a distance of 0.2 gives 2, 0.4 gives 1 and 0.6 gives 0.
        if (diff < targetRadius / 2.0f)
        {
            _targetAnimator.Play("hit2", 0, 0.0f);
            return 2;
        }
        else if (diff < targetRadius)
        {
            _targetAnimator.Play("hit1", 0, 0.0f);
            return 1;
        }

        return 0;
    }
}
