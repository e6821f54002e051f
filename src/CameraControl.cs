/*
 * Makes the camera follow the ball after a shot, lets it drift to a stop near the goal, and offers
 * shake and animation helpers. Awake sets the singleton instance. ActiveBallTrail records the
 * camera's direction from the ball. FixedUpdate then lerps the camera toward a point 2 units from
 * the ball along that direction, until the ball passes z 50 or comes within 2 units of one of
 * three points at z 53. After that it replays and decays the last movement.
 */
using UnityEngine;
using DG.Tweening;

public class CameraControl : MonoBehaviour {
	public static CameraControl Instance;
	private enum TrailBallState
	{
		DontTrail = 0,
		Trail,
		InertiaMove
	}
	public Vector3 ballBehindOffset;
	public Transform myTrans;
	public float angleSpeed;
	
	private TrailBallState _trailBallState = TrailBallState.DontTrail;
	private Vector3 _intertiaSpeed;
	private Vector3 _ballTrailVector;

    public Animator animator;

	public Transform camShakeAnchor;

	// Use this for initialization
	void Awake () {
		Instance = this;
		myTrans = transform;
		_trailBallState = TrailBallState.DontTrail;
	}
	
    public void ActiveBallTrail()
	{
        _trailBallState = TrailBallState.Trail;
		// Captured once per activation, so the follow offset keeps the starting view direction.
		// GameData.ballObj must already be set.
		_ballTrailVector = (myTrans.position - GameData.ballObj.position).normalized;
	}

	public void DeactiveBallTrail()
	{
		_trailBallState = TrailBallState.DontTrail;
	}

    public void ShakeCamera(float strength = 1)
    {
		camShakeAnchor.DOShakePosition(1, strength);
    }
    public void PlayAnim(string animName)
    {
        animator.Play(animName, 0, 0);
    }
	// Update is called once per frame
	void FixedUpdate () {
		if(_trailBallState==TrailBallState.DontTrail || null==GameData.ballObj)
			return;

		if (_trailBallState==TrailBallState.Trail)
		{
			if(GameData.ballObj.position.z > 50 || Vector3.Distance(GameData.ballObj.position, new Vector3(0, 0, 53)) < 2 ||
				Vector3.Distance(GameData.ballObj.position, new Vector3(-3, 0, 53)) < 2 ||
				Vector3.Distance(GameData.ballObj.position, new Vector3(3, 0, 53)) < 2)
				_trailBallState = TrailBallState.InertiaMove;
		
			// The per-step displacement is kept so that InertiaMove continues at the last follow
			// speed. With a 0.02 s step, each step covers 4% of the remaining gap.
			Vector3 lastPosition = myTrans.position; 
			myTrans.position = Vector3.Lerp(myTrans.position, GameData.ballObj.position + _ballTrailVector * 2 + Vector3.up * 0.5f, Time.deltaTime  * 2);
			_intertiaSpeed = myTrans.position - lastPosition;
		}
		else if(_trailBallState==TrailBallState.InertiaMove)
		{
			myTrans.Translate(_intertiaSpeed, Space.World);
			// Shrinks the drift by a factor of 5 times deltaTime each step, so the camera eases to
			// a stop instead of halting.
			_intertiaSpeed = Vector3.Lerp(_intertiaSpeed, Vector3.zero, Time.deltaTime * 5);
		}
	}
}
