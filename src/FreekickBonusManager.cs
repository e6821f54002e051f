/*
 * Chooses a goal area to mark as a bonus target and shows its marker. SetBonus picks no bonus
 * while shootCount is below 5 or not a multiple of 5, and picks a random area on every fifth shot.
 * SetBonusMarkToArea hides every area object, enables the one indexed by the area's numeric value,
 * places the anchor for that area, turns the mark toward the ball and rotates the direction arrow.
 */
using UnityEngine;

public class FreekickBonusManager : MonoBehaviour {
	public static FreekickBonusManager Instance;

    public GameObject[] bonusArea;
    public Transform bonusAnchor;
    public Transform timeBonusMark;

    public Transform bonusDirObj;

    public GoalArea _bonusArea;
    void Awake()
    {
        Instance = this;
    }
	public void SetBonus()
    {
        if((int)GameData.shootCount < 5)
        {
            _bonusArea = GoalArea.NoHit;
        }
        else if((int)GameData.shootCount % 5 == 0)
        {
            // Random.Range(0,3) returns 0–2, so the cast yields enum values 2, 4 or 6. For
            // example, 1 gives (1+1)*2 = 4.
            _bonusArea = (GoalArea)((Random.Range(0,3) + 1) * 2);
        }
        else
        {
            _bonusArea = GoalArea.NoHit;
        }
        SetBonusMarkToArea(timeBonusMark, _bonusArea);
	}
    void SetBonusMarkToArea(Transform bonusMark, GoalArea goalArea)
    {
        for(int i = 0; i < bonusArea.Length; i++)
        {
            if(bonusArea[i] != null)
                bonusArea[i].SetActive(false);
        }
        // NoHit and Center show no marker. Every other value indexes bonusArea directly, so the
        // array needs an entry at each such area's numeric value.
        if(goalArea == GoalArea.NoHit || goalArea == GoalArea.Center)
        {
            bonusAnchor.gameObject.SetActive(false);
            return;
        }
        bonusArea[(int)goalArea].SetActive(true);

        bonusAnchor.gameObject.SetActive(true);
        bonusMark.LookAt(GameData.ballObj);
        // Keeps only the yaw, so the mark turns toward the ball horizontally without tilting.
        bonusMark.localEulerAngles = new Vector3(0, bonusMark.localEulerAngles.y, 0);
        switch (goalArea)
        {
            case GoalArea.Left:
                bonusAnchor.localPosition = new Vector3(-4.94f, 1.15f, -0.12f);
                bonusDirObj.localEulerAngles = new Vector3(0, 0, -90);
				break;
            case GoalArea.LeftTop:
			bonusAnchor.localPosition = new Vector3(-4.48f, 3.45f, -0.12f);
                bonusDirObj.localEulerAngles = new Vector3(0, 0, -135);
				break;
            case GoalArea.Top:
                bonusAnchor.localPosition = new Vector3 (0, 3.9f, -0.12f);
                bonusDirObj.localEulerAngles = new Vector3(0, 0, -180);
				break;
            case GoalArea.RightTop:
                bonusAnchor.localPosition = new Vector3 (4.48f, 3.45f, -0.12f);
                bonusDirObj.localEulerAngles = new Vector3(0, 0, 135);
				break;
            case GoalArea.Right:
                bonusAnchor.localPosition = new Vector3 (4.94f, 1.15f, -0.12f);
                bonusDirObj.localEulerAngles = new Vector3(0, 0, 90);
				break;
        }
    }
}
