/*
 * Places the ball, shooter, keeper and camera at one of the shooting spots for each kick and
 * publishes them through GameData. SetPosition destroys the previous ball, spawns a new one and
 * ties the goal net cloth to it. In League style it also sets outfits according to whether the
 * player is keeping. ObjToSetPosition moves everyone back to the first spot. The shooter and
 * keeper stay hidden from Start until SetPosition activates them.
 */
using UnityEngine;

public class ShootPointControl : MonoBehaviour
{
    public static ShootPointControl Instance;
    public Transform[] point;
    public Transform[] keeperPoint;
    public Transform keeperCamPoint; //接球手對手看的視線目標
    public Transform[] shootingArea;
    public Transform[] backShootPoint;
    public Transform ballPref;
    public Transform charObj;
    public Transform keeperObj;
    public Transform camObj;
    public Vector3 ballLocalOffset;
    public Vector3 charLocalOffset;
    public Vector3 camLocalOffset;
    public Vector3 camLocalRotOffset;
    public Vector3 loserLocalOffset;

    int _currentPosNum;
    int _currentKeeperPosNum;

    // Use this for initialization
    void Awake()
    {
        // The last ShootPointControl to wake becomes the static Instance.
        Instance = this;
        _currentPosNum = 0;
    }

    void Start()
    {
        charObj.gameObject.SetActive(false);
        keeperObj.gameObject.SetActive(false);
    }

    void SetGoalNetWithBallCollider(SphereCollider collider)
    {
        var netObj = GameObject.FindGameObjectWithTag("GoalNet");

        if( netObj == null )
            return;

        var cloth = netObj.GetComponent<Cloth>();

        // The net's cloth collides only with the current ball's sphere; any earlier collider pairs
        // are replaced.
        cloth.sphereColliders = new ClothSphereColliderPair[1] { new ClothSphereColliderPair(collider) };
    }

    public void SetPosition(int posnum)
    {
        // The index is stored before the range check, so an out-of-range value still replaces
        // _currentPosNum even though nothing moves.
        _currentPosNum = posnum;
        //　範圍檢查
        if (posnum < 0 || posnum >= point.Length)
            return;

        // 先把前次的球處理掉
        if (GameData.ballObj != null)
            Destroy(GameData.ballObj.gameObject);

        //　指定Obj製作
        Transform newBall = Instantiate(ballPref);
        newBall.Align(point[_currentPosNum]);
        GameData.ballObj = newBall;

       

        SetGoalNetWithBallCollider(newBall.GetComponent<SphereCollider>());

        //角色移動到指定位置
        charObj.gameObject.SetActive(true);
        charObj.Align(point[_currentPosNum]);
        GameData.playerObj = charObj;
        GameData.keeperObj = keeperObj;

        //球.角色・相機位置調整
        newBall.Translate(ballLocalOffset);
        charObj.Translate(charLocalOffset);

        // Both branches give the keeper the shooter's index, so keeperPoint needs at least as many
        // entries as point.
        if (GameData.currentGameStyle == DCGameStyle.Single)
        {
            _currentKeeperPosNum = _currentPosNum;
        }
        else
        {
            _currentKeeperPosNum = _currentPosNum;
        }

        keeperObj.gameObject.SetActive(true);
        keeperObj.GetComponent<PlayerKeeperControl>().SetPosition(keeperPoint[_currentKeeperPosNum].position);
        camObj.Align(point[_currentPosNum]);
        camObj.Translate(camLocalOffset);
        camObj.Rotate(camLocalRotOffset, Space.Self);

        if (GameData.currentGameStyle == DCGameStyle.League)
        {

            // When the player keeps, the shooter and ball take the VS outfit; otherwise the keeper
            // does.
            if (GameData.isKeeperPlay)
            {
                CharOutfit charOuitFit = charObj.GetComponent<CharOutfit>();
                CharOutfit keeperOutFit = keeperObj.GetComponent<CharOutfit>();
                BallOutfit ballOutfit = newBall.GetComponent<BallOutfit>();

                charOuitFit.isVSPlayer = true;
                keeperOutFit.isVSPlayer = false;
                ballOutfit.isVSPlayer = true;

                charOuitFit.UpdateOutfit();
                keeperOutFit.UpdateOutfit();
                ballOutfit.UpdateOutfit();
            }

            else
            {
                CharOutfit charOuitFit = charObj.GetComponent<CharOutfit>();
                CharOutfit keeperOutFit = keeperObj.GetComponent<CharOutfit>();
                BallOutfit ballOutfit = newBall.GetComponent<BallOutfit>();

                charOuitFit.isVSPlayer = false;
                keeperOutFit.isVSPlayer = true;
                ballOutfit.isVSPlayer = false;

                charOuitFit.UpdateOutfit();
                keeperOutFit.UpdateOutfit();
                ballOutfit.UpdateOutfit();
            }
        }
    }

    public void RandomSetPoint()
    {
        // The int overload excludes 3, so the index is 0, 1 or 2. point must hold at least three
        // spots, or SetPosition can return without moving anything.
        _currentPosNum = Random.Range(0, 3);
        // コマンド実行
        SetPosition(_currentPosNum);
    }

    public void ObjToSetPosition()
    {
        // This resets to point[0], not to the current spot.
        camObj.Align(point[0]);
        camObj.Translate(camLocalOffset);
        camObj.Rotate(camLocalRotOffset, Space.Self);
        charObj.Align(point[0]);

        //選手防守動畫復原
        keeperObj.GetComponent<PlayerKeeperControl>().animType = -1;
        keeperObj.Align(point[0]);

        if (GameData.currentGameStyle == DCGameStyle.League)
        {

            // When isKeeperPlay is set, the keeper takes charLocalOffset and the shooter takes
            // loserLocalOffset. Otherwise, and outside League, it is the reverse.
            if (GameData.isKeeperPlay)
            {
                charObj.Translate(loserLocalOffset);
                keeperObj.Translate(charLocalOffset);
            }

            else
            {
                charObj.Translate(charLocalOffset);
                keeperObj.Translate(loserLocalOffset);
            }
        }
        else
        {
            charObj.Translate(charLocalOffset);
            keeperObj.Translate(loserLocalOffset);
        }

    }

    public Vector3 RadomShootArea()
    {
        // Picks each axis independently between shootingArea[0] and shootingArea[1], giving a
        // random point inside the box they span.
        return new Vector3(Random.Range(shootingArea[0].position.x, shootingArea[1].position.x), Random.Range(shootingArea[0].position.y, shootingArea[1].position.y), Random.Range(shootingArea[0].position.z, shootingArea[1].position.z));
    }
}
