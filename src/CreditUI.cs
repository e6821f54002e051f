/*
 * Keeps two counters showing the user's bucks and coins in step with user data: enabling
 * subscribes to both change events and pushes the current values, and disabling unsubscribes.
 */
using UnityEngine;

public class CreditUI : MonoBehaviour 
{
    public DCNumberCounting bucksNum = null;
    public DCNumberCounting coinNum = null;

	void OnEnable () 
	{
        // OnEnable and OnDisable both return early on the same flag, so every subscribe has a
        // matching unsubscribe.
        if (!StartFlag.isStart) return;

        DataClass.Instance.userData.OnBucksChange.OnAction += UpdateBucks;
        DataClass.Instance.userData.OnCoinChange.OnAction += UpdateCoin;
        
        UpdateBucks (DataClass.Instance.userData.Bucks);
        UpdateCoin (DataClass.Instance.userData.Coin);
	}
    void OnDisable()
    {
        if (!StartFlag.isStart) return;

        DataClass.Instance.userData.OnBucksChange.OnAction -= UpdateBucks;
        DataClass.Instance.userData.OnCoinChange.OnAction -= UpdateCoin;
    }

    public void UpdateBucks(int num)
    {
        if(bucksNum != null)
            bucksNum.Val = num;
    }

    public void UpdateCoin(int num)
    {
        if(coinNum != null)
            coinNum.Val = num;
    }
}
