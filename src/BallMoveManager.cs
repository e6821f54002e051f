/*
 * Launches and tracks a shot ball. ShootBall asks FindBallVelocity for a launch velocity whose arc
 * height follows from a flight time and whose sideways curve strength follows from the spin,
 * applies it as a force, and gives the keeper the flight time and the keeper's distance from the
 * shot line. FixedUpdate then pushes the ball sideways each step while isCurve holds, and casts a
 * ray back along the last step to catch a Goalin collider crossed between steps. Contacts and
 * triggers send GOALIN, NOGOAL or FENCE to SubGameControl's state machine, with isGoain keeping a
 * second GOALIN from being sent.
 */
using UnityEngine;

public class BallMoveManager : MonoBehaviour {

    Rigidbody rb;
    float spin;
    float curvePow;
    bool isCurve;
    bool isTracking;
    float count;
    float totalFlightTime;
    float timeToMax;            // 공이 지면에서 최대 높이에 도달할 때까지 걸린 시간.
    float maxYPos;             // 실제 최고 높이, 
    bool isGoain;

    Vector3 prePosition;

    Vector3 velocityIndex;
    
    Vector2 indexA;
    Vector2 indexB;
    Vector2 indexC;
    float lenA;
    float lenB;
    float lenC;
    float lenH;
    float indexF1;
    // Use this for initialization
    void Start () {
    }

    /// <summary>
    /// Besides returning the velocity, this turns the ball about Y by spin degrees, so
    /// transform.right (the curve force direction in FixedUpdate) follows the spin.
    /// </summary>
    Vector3 FindBallVelocity(Vector3 startPosition, Vector3 finalPosition, float speed, float rangeOffset = 0.11f)
    {
        float spinAngle = -spin * Mathf.Deg2Rad;
        transform.Rotate(Vector3.up*spin);
        Vector3 finalVelocity;
        finalVelocity = new Vector3();
        Vector3 diff = new Vector3(finalPosition.x, 0, finalPosition.z) - new Vector3(startPosition.x, 0, startPosition.z);
        
        
        float diffMag = diff.magnitude;
        Vector3 prediff = Vector3.zero;
        // The ground direction is rotated by -spin, so the ball leaves off the direct line and the
        // sideways force bends it back.
        prediff.x = diff.x * Mathf.Cos(spinAngle) - diff.z * Mathf.Sin(spinAngle);
        prediff.z = diff.x * Mathf.Sin(spinAngle) + diff.z * Mathf.Cos(spinAngle);

        // Range is shortened by the cosine of the spin angle, then padded by rangeOffset.
        float groundMag = diffMag * Mathf.Abs(Mathf.Cos(spinAngle));
        groundMag += rangeOffset;

        Vector3 groundDiffNormalized = prediff.normalized;

        // Example: groundMag 20 and speed 30 give 20*3.6/30 = 2.4, clamped to 1.8, and groundMag
        // becomes 1.8*30/3.6 = 15.
        float timeToGround = (groundMag * 3.6f) / speed;
        if (timeToGround > 1.8f)
        {
            timeToGround = 1.8f;
            groundMag = timeToGround * speed / 3.6f;

        }

        // g*t*t/8 is the peak height of a symmetric arc lasting t; with g 9.81 and t 1.8 that is
        // about 3.97.
        float yDiff = timeToGround * timeToGround * -Physics.gravity.y * 0.125f;
        // The target height is floored at 0.1, and if the peak would not clear the target by 0.1,
        // the rise above the target is set to 0.1.
        if (finalPosition.y < 0.1f)
            finalPosition.y = 0.1f;
        if (yDiff < finalPosition.y + 0.1f)
            yDiff = 0.1f;
        else
            yDiff -= finalPosition.y;

        maxYPos = finalPosition.y + yDiff;

        // The upward speed sqrt(2gh) reaches maxYPos; rise time plus fall time to the target
        // height gives the total flight time.
        finalVelocity.y = Mathf.Sqrt(-2f * Physics.gravity.y * (maxYPos - startPosition.y));
        timeToMax = Mathf.Sqrt(-2f * (maxYPos - startPosition.y) / Physics.gravity.y);
        float finalTimeToMax = Mathf.Sqrt(-2f * (maxYPos - finalPosition.y) / Physics.gravity.y);
        totalFlightTime = timeToMax + finalTimeToMax;
        float horizontalVelocity = groundMag / totalFlightTime;


        // Flight is counted at 50 steps per second, the same factor used to scale the velocity in
        // ShootBall.
        int flyFrame = (int)(50 * totalFlightTime);
        float curveMagLen = Mathf.Tan(spinAngle) * groundMag;
        // curvePow spreads the sideways offset tan(spin)*groundMag over the counted steps.
        curvePow = curveMagLen / (flyFrame * (flyFrame - 1) * 2 * 0.0001f);

        finalVelocity.x = horizontalVelocity * groundDiffNormalized.x;
        finalVelocity.z = horizontalVelocity * groundDiffNormalized.z;

        return finalVelocity;
    }
    public void ShootBall(Vector3 target, float speed = 30,float spin=0,float rangeOffset=0.11f)
    {
        this.spin = spin;
        count = 0;

        rb = GetComponent<Rigidbody>();
        rb.transform.LookAt(target);
        rb.transform.localEulerAngles = new Vector3(0, rb.transform.localEulerAngles.y, 0);
        // The velocity is scaled by 50 and applied with AddForce's default mode, which over one
        // 0.02 s step gives that velocity change for a unit-mass body; Dribble mode doubles the
        // speed.
        velocityIndex = FindBallVelocity(transform.position, target, GameData.currentGameMode == DCGameMode.Dribble? speed * 2 :speed, rangeOffset) * 50;
        isCurve = true;
        isTracking = true;
        isGoain = false;
        rb.AddForce(velocityIndex);
    

        prePosition = rb.position;

        // Triangle of keeper A, ball B and target C on the ground plane.
        indexA = new Vector2(GameData.keeperObj.position.x, GameData.keeperObj.position.z);
        indexC = new Vector2(target.x, target.z);
        indexB = new Vector2(rb.position.x, rb.position.z);

        lenC = Vector2.Distance(indexB, indexC);
        lenA = Vector2.Distance(indexB, indexA);
        lenB = Vector2.Distance(indexA, indexC);

       
        // lenH is the distance from the keeper to the line from ball to target, from the
        // triangle's sides; when lenA+lenB does not exceed lenC the keeper lies on that line and
        // lenH is 0.
        if (lenA + lenB > lenC)
        {
            indexF1 = -lenA * lenA + lenB * lenB + lenC * lenC;
            lenH = Mathf.Sqrt(4 * lenB * lenB * lenC * lenC - indexF1 * indexF1) / (2 * lenC);
        }
        else {
            lenH = 0;
        }
        
        GameData.keeperObj.GetComponent<PlayerKeeperControl>().ShootInfo(totalFlightTime, lenH);
    }

    
    // Update is called once per frame
    void FixedUpdate () {
        if (isCurve)
        {
            // count lets OnCollisionEnter ignore contacts in the first 5 curved steps.
            count++;
            rb.AddForce(transform.right * curvePow);
        }

        if (isTracking)
        {
            float speed = Vector3.Distance(prePosition, rb.position);
            RaycastHit hit;
            // Only steps longer than 0.22 are checked, casting from the current position back to
            // the previous one over exactly the step length.
            if (speed > 0.22f && Physics.Raycast(rb.position, prePosition - rb.position, out hit, speed))
            {
                if (hit.collider.tag.Equals("Goalin"))
                {
                    isCurve = false;
                    isTracking = false;
                    isGoain = true;
                    GameData.lastGoalPoint = hit.point;
                    SubGameControl.Instance.fsm.SendEvent("GOALIN");
                    
                    
                }
                
            }
            prePosition = rb.position;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (isCurve)
        {
            if (count > 5)
            {
                isCurve = false;
                // The first contact after step 5 ends the curve; without a goal it is a miss, and
                // after a goal NOGOAL is sent only from the shooting or shooting-result state.
                if (!isGoain)
                {
                    SubGameControl.Instance.fsm.SendEvent("NOGOAL");
                }else{
                    if (SubGameControl.Instance.fsm.ActiveStateName.Equals("shooting-result") || SubGameControl.Instance.fsm.ActiveStateName.Equals("shooting"))
                    {
                        Debug.Log("===========> ActiveStateName : " + SubGameControl.Instance.fsm.ActiveStateName);

                        SubGameControl.Instance.fsm.SendEvent("NOGOAL");
                    }
                }
            }
        }

        for (int i = 0; i < collision.contacts.Length; ++i)
        {
            // The sounds play once for each Defense or Keeper contact point, so a single hit can
            // play them more than once.
            if (collision.contacts[i].otherCollider.tag.Equals("Defense") || collision.contacts[i].otherCollider.tag.Equals("Keeper"))
            {
                DCUtility.soundPopAtOrigin("pass", false);
                DCUtility.soundPopAtOrigin("goalFailed", false);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Wall"))
        {
            // A wall touch after a goal is ignored.
            if (!isGoain)
            {
                SubGameControl.Instance.fsm.SendEvent("NOGOAL");
            }
        }
        else if (other.tag.Equals("Goalin"))
        {
            isCurve = false;
            // isGoain keeps GOALIN to one send per shot, whether set here or by the raycast.
            if (!isGoain)
            {
                isGoain = true;
                GameData.lastGoalPoint = transform.position;
                SubGameControl.Instance.fsm.SendEvent("GOALIN");
               
            }

        }
        else if(other.tag.Equals("Fence") && GameData.currentGameStyle == DCGameStyle.Original)
        {
            SubGameControl.Instance.fsm.SendEvent("FENCE");
        }
    }
}
