/*
 * Drives two blend shapes on a skinned mesh each frame. Shape 0 mirrors the animator's tipSize
 * float scaled to 0–100. Shape 1 follows an animation curve, timed from the call to
 * StartSurfaceAnim.
 */
using UnityEngine;

public class DeckAnim : MonoBehaviour {
    public Animator deckAnim;
    public SkinnedMeshRenderer skinnedMeshRenderer;
    public AnimationCurve surfaceAnim;

    int _tipSizeHash;

    float _startTime;
    bool _isSufaceAnimStart;

    void Awake ()
    {
        _tipSizeHash = Animator.StringToHash("tipSize");
        _startTime = Time.time;
    }
    void OnEnable()
    {
        // Resets shape 1 on each enable, so the surface curve restarts only after StartSurfaceAnim
        // is called again.
        _isSufaceAnimStart = false;
        skinnedMeshRenderer.SetBlendShapeWeight(1, 0);
    }
    #region Call From Outside
    public void StartSurfaceAnim()
    {
        _isSufaceAnimStart = true;
        _startTime = Time.time;
    }
    #endregion

    // Update is called once per frame
    void Update ()
    {
        if(deckAnim == null)
        {
            return;
        }
        float curTipSize = deckAnim.GetFloat(_tipSizeHash);
        skinnedMeshRenderer.SetBlendShapeWeight(0, curTipSize * 100);

        if(_isSufaceAnimStart)
        {
            skinnedMeshRenderer.SetBlendShapeWeight(1, surfaceAnim.Evaluate(Time.time - _startTime) * 100);
        }
    }
}
