/*
 * Moves the dribble ball by overwriting its Rigidbody velocity every physics step: forward at a
 * score-based speed, sideways at a rate that each tap flips. forwardSpeed is set in Start and
 * again on each GameData score change. Touching a Block, by trigger or collision, or dropping
 * below height 0.1 during play sends GAMEOVER to SubGameControl's state machine; a Block hit while
 * in dribble-idle first starts the block's material animation or marks the field line. BallReset
 * puts the ball back at its start position.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BallDribbleManager : MonoBehaviour
{
    Rigidbody rd;
    public float forwardSpeed;
    public float sideSpeed;
    /// <summary>
    /// Sideways velocity: 0 until the first tap, then alternating between -sideSpeed and
    /// +sideSpeed.
    /// </summary>
    float dir;

    /// <summary>
    /// Start position captured in Start and restored by BallReset.
    /// </summary>
    Vector3 backupPosition;
	// Use this for initialization
	public float basicSpeed = 1.5f;
    void Start()
    {
        rd = GetComponent<Rigidbody>();
        backupPosition = transform.position;
        GameData.ballObj = transform;
        rd.drag = 0;
        rd.angularDrag = 0;
        // Integer division makes speed rise in steps of 5 points: with score 12 and basicSpeed
        // 1.5, that is 2*0.02+1.5 = 1.54, the same rate as ScoreChange.
        forwardSpeed  = (GameData.CurrentScore / 5) * 0.02f + basicSpeed;
    }

    void OnEnable()
    {
        GameData.OnStageScoreChange.OnAction += ScoreChange;
    }

    void OnDisable()
    {
        GameData.OnStageScoreChange.OnAction -= ScoreChange;
    }

    void Update()
    {
        // The pass sound plays on every tap or click, even outside Play or over UI.
        if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0))
        {
            DCUtility.soundPopAtOrigin("pass", false);

            if (GameData.gameProgress == DCGameProgress.Play && !EventSystem.current.IsPointerOverGameObject())
            {
                // A first tap sets dir to sideSpeed and negates it: with sideSpeed 2, the first
                // tap gives -2, the next 2, then -2 again.
                if (dir == 0)
                {
                    dir = sideSpeed;
                }
                dir = -dir;
            }
            
        }
        if (GameData.gameProgress == DCGameProgress.Play) {
            // This check runs every frame while the state stays Play, so GAMEOVER can be sent on
            // several frames in a row.
            if (rd.position.y < 0.1) {
                SubGameControl.Instance.fsm.SendEvent("GAMEOVER");
            }
        }
    }

    void FixedUpdate()
    {
        // Once in Result the velocity is no longer overwritten, so the drag raised in
        // GameOverEvent can slow the ball.
        if (GameData.gameProgress == DCGameProgress.Result)
        {
            return;
        }
        // Setting velocity directly each step overrides any force or drag effect on the moving
        // axes during play.
        rd.velocity = new Vector3(dir, 0, forwardSpeed);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Block"))
        {
            if (SubGameControl.Instance.fsm.ActiveStateName == "dribble-idle")
            {
                var blockMatChange = other.GetComponent<BlockMatChange>();
                if (blockMatChange != null)
                {
                    blockMatChange.StartMatAnim();
                }else {
                    if (DribbleFieldRenderer.Instance != null) {
                        // Marks the left line (index 0) when the ball is at negative x, otherwise
                        // the right line (index 1).
                        DribbleFieldRenderer.Instance.EnableLineOutMark(transform.position.x < 0 ? 0 : 1);
                    }
                }
            }
            GameOverEvent();
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag.Equals("Block"))
        {
            if (SubGameControl.Instance.fsm.ActiveStateName == "dribble-idle")
            {
                var blockMatChange = collision.gameObject.GetComponent<BlockMatChange>();
                if (blockMatChange != null)
                {
                    blockMatChange.StartMatAnim();
                }
                else
                {
                    if (DribbleFieldRenderer.Instance != null)
                    {
                        DribbleFieldRenderer.Instance.EnableLineOutMark(transform.position.x < 0 ? 0 : 1);
                    }
                }
            }
            GameOverEvent();
        }
    }

    void GameOverEvent(){
        SubGameControl.Instance.fsm.SendEvent("GAMEOVER");
        rd.drag = 1;
        rd.angularDrag = 1;
    }

    public void BallReset(){
        transform.position = backupPosition;
        rd.drag = 0;
        rd.angularDrag = 0;
        dir = 0;
    }

    public void BallStop(){
        gameObject.SetActive(false);
    }

    private void ScoreChange(int score)
    {
        forwardSpeed  = (score / 5) * 0.02f + basicSpeed;
    }
}
