/*
 * Turns a mouse or touch swipe into a shot. While the trail is active, a press spawns a trail
 * object on a plane 10 units in front of the main camera, and dragging moves it and records each
 * point. A release, or the limitTime coroutine, calls EndTouchEvent. That method drops taps, sends
 * downward swipes to a back shoot point, and otherwise raycasts the release position against layer
 * 8 for a target. BallShoot combines player stats, equipped-ball stats, wind and swipe curvature
 * into GameData values, then sends SHOOT to the sub-game FSM.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SwipeTrail : MonoBehaviour {

    public static SwipeTrail Instance;

    public GameObject trailPrefab;
    GameObject thisTrail;
    Vector3 startPos;
    Plane objPlane;
    Transform myTF;
    float rayDistance;
    public bool _isActive;
    public float limitTime = 1.5f;

    bool _isTouched;
    List<Vector3> vectorList;

    /// <summary>
    /// Bit mask that selects only layer 8 for the target raycast.
    /// </summary>
    int layerMask = 1 << 8;
	// Use this for initialization
    void Awake() {
        Instance = this;
        _isActive = false;
        _isTouched = false;
    }
	void Start () {
        vectorList = new List<Vector3>();
        myTF = GetComponent<Transform>();
        myTF.position = Camera.main.transform.position;
        myTF.rotation = Camera.main.transform.rotation;
        myTF.Translate(Vector3.forward * 10);
        // The plane faces the camera and passes through the point 10 units ahead, so every swipe
        // point lies at that fixed depth.
        objPlane = new Plane(Camera.main.transform.forward * -1, myTF.position);
        GameData.swipeObj = myTF;
	}

    // public function
    public void ActiveSwipeTrail()
    {
        _isActive = true;
    }
    public void DeactiveSwipeTrail()
    {
        _isActive = false;
        _isTouched = false;
        // A swipe still held would otherwise be ended by its time limit and shoot.
        StopAllCoroutines();
        if (thisTrail != null)
        {
            Destroy(thisTrail);
        }
    }

	// Update is called once per frame
	void Update () {

        if(!_isActive)
            return;

        // 시작
        if(((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) ||
            Input.GetMouseButtonDown(0)))
        {
                thisTrail = Instantiate(trailPrefab, myTF.position, Quaternion.identity);
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                _isTouched = true;

                // If the ray misses the plane, startPos and the point list keep their values from
                // the previous swipe.
                if (objPlane.Raycast(ray, out rayDistance))
                {
                    startPos = ray.GetPoint(rayDistance);
                    thisTrail.transform.position = startPos;
                    vectorList.Clear();
                    vectorList.Add(startPos);
                }
                // Ends the swipe automatically if it is held longer than limitTime seconds.
                StartCoroutine(SeukechiLimit());
        }
        // 진행중
        else if((_isTouched) && ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved) ||
            Input.GetMouseButton(0)))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (objPlane.Raycast(ray, out rayDistance))
            {
                    thisTrail.transform.position = ray.GetPoint(rayDistance);
                    vectorList.Add(thisTrail.transform.position);
            }
        }
        // 마무리
        else if((_isTouched) && ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended) ||
            Input.GetMouseButtonUp(0)))
        {
                _isTouched = false;
                // Stopping the time limit first means EndTouchEvent runs only once for this swipe.
                StopAllCoroutines();
                EndTouchEvent();
        }
	}
    /// <summary>
    /// Repeats the placement done in Start. Call it after the main camera moves, so the swipe plane
    /// stays in front of the camera.
    /// </summary>
    public void SetPosition()
    {
        myTF.position = Camera.main.transform.position;
        myTF.rotation = Camera.main.transform.rotation;
        myTF.Translate(Vector3.forward * 10);
        objPlane = new Plane(Camera.main.transform.forward * -1, myTF.position);
    }
    void BallShoot(Vector3 endPoint)
    {

        ItemStatic curItem = DataClass.Instance.userData.GetEquippedItemStaticOf(ItemType.Ball);

        // Equipped-ball stats count double. For example, power 10 with ball power 5 gives 20, so
        // the speed becomes 30 + 20*2 = 70.
        int power = (int)DataClass.Instance.userData.playerStat.power + (curItem.power * 2);
        int spin = (int)DataClass.Instance.userData.playerStat.spin + (curItem.spin * 2);
        int accuracy = (int)DataClass.Instance.userData.playerStat.accuracy + (curItem.accuracy * 2);


        // Higher accuracy weakens the wind. With wind 2 and accuracy 15, the divisor is
        // 0.2667*15+1 ≈ 5.0, so windPower ≈ 0.4 and the target shifts 0.08 in x.
        float windPower = GameData.CurrentWind / (0.2667f * accuracy + 1f);
        endPoint.x += windPower * 0.2f;
        
        GameData.endPoint = endPoint;
        // The curve's spin is capped at 10 plus the spin stat, then offset by windPower.
        GameData.playerSpin = GetSpin(10 + spin) - windPower;
        GameData.playerSpeed = 30 + (power * 2);

        SubGameControl.Instance.fsm.SendEvent("SHOOT");
    }
    /// <summary>
    /// Measures how much the swipe bends in screen space. a, b and c define the line from the first
    /// to the last sample, and dis is the middle sample's signed distance from that line. The angle
    /// of dis against half the chord is the spin in degrees, clamped to ±maxSpin. Example: start
    /// (0,0), end (100,0), middle (50,20) gives a=0, b=-100, c=0 and dis=-20, so atan2(-20,50) ≈
    /// -21.8°.
    /// </summary>
    float GetSpin(int maxSpin)
    {
        Vector2 startPoint = Camera.main.WorldToScreenPoint(vectorList[0]);
        Vector2 middlePoint = Camera.main.WorldToScreenPoint(vectorList[vectorList.Count / 2]);
        Vector2 endPoint = Camera.main.WorldToScreenPoint(vectorList[vectorList.Count -1]);

        float a = (endPoint.y - startPoint.y);
        float b = (startPoint.x - endPoint.x);
        float c = ((-b * startPoint.y) - (a * startPoint.x));


        float dis = (a * middlePoint.x + b * middlePoint.y + c) / Mathf.Sqrt(a*a+b*b);
        float spin = Mathf.Atan2(dis, (endPoint - startPoint).magnitude * 0.5f) * Mathf.Rad2Deg;

        if (spin > maxSpin)
            spin = maxSpin;
        else if (spin < -maxSpin)
            spin = -maxSpin;

        return spin;
    }
    void EndTouchEvent()
    {
        // Outside Play, a release starts play unless the free-kick time is over. In that case the
        // trail is removed and nothing fires.
        if (GameData.gameProgress != DCGameProgress.Play)
        {
			if(DataClass.Instance.IsFreekickTimeOver())
			{
				if(thisTrail)
					Destroy(thisTrail);
				return;
			}
			GameData.gameProgress = DCGameProgress.Play;
        }
        // A movement under 0.1 units counts as a tap and fires nothing.
        if (Vector3.Distance(thisTrail.transform.position, startPos) < 0.1f)
        {
            Destroy(thisTrail);
            return;
        }

        // Ending below the start means a downward swipe. It shoots at one of the first two back
        // shoot points, since Random.Range(0,2) returns 0 or 1, taken from the dribble or normal
        // controller depending on game mode.
        if (thisTrail.transform.position.y < startPos.y)
        {
            if(GameData.currentGameMode == DCGameMode.Dribble)
            {
                BallShoot(DribbleShootPointControl.Instance.backShootPoint[Random.Range(0, 2)].position);
            }
            else
            {
                BallShoot(ShootPointControl.Instance.backShootPoint[Random.Range(0, 2)].position);
            }
            Destroy(thisTrail);
            return;
        }
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        // If the release ray hits nothing on layer 8, no shot fires.
        if (Physics.Raycast(ray, out hit, 100f, layerMask))
        {
            Vector3 endPoint = hit.point;

            // A temporary object marks the hit point and is destroyed right after BallShoot.
            GameObject hitPointObj = new GameObject("hitPoint");
            hitPointObj.transform.position = hit.point;

            // 공을 땅으로 차는 경우에 대비.
            if (endPoint.y < 0.1f)
            {
                endPoint.y = 0.1f;
            }
            BallShoot(endPoint);
            Destroy(hitPointObj);
        }
        Destroy(thisTrail);
    }

    /// <summary>
    /// Ends the swipe after limitTime seconds as if it had been released. A real release and
    /// DeactiveSwipeTrail stop this coroutine before it finishes.
    /// </summary>
    IEnumerator SeukechiLimit()
    {
        yield return new WaitForSeconds(limitTime);
        _isTouched = false;
        EndTouchEvent();
    }
}
