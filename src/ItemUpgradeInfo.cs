/*
 * Tracks an item's level, experience and four stats as ObscuredInt values. ExpUp levels up along
 * the GetRequireExpForLevel curve, capped at level 5.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class ItemUpgradeInfo  
{
	public ObscuredInt _level;
	public ObscuredInt _exp;
	public ObscuredInt _power;
	public ObscuredInt _spin;
	public ObscuredInt _accuracy;
	public ObscuredInt _goalKeeping;

	public ItemUpgradeInfo(int power, int spin, int accuracy, int goalKeeping)
	{
		_power = power;
		_spin = spin;
		_accuracy = accuracy;
		_goalKeeping = goalKeeping;
	}

	public bool ExpUp()
	{
		if(_level >= 5)
			return false;

		// This is the requirement for the current level. At level 0 it is 2, so the second ExpUp
		// call reaches level 1 with exp back at 0.
		int requireExp = GetRequireExpForLevel(_level);

		_exp += 1;

		if(_exp >= requireExp)
		{
			// Level Up
			_exp -= requireExp;
			_level += 1;

			return true;
		}
		return false;

	}

	private static float _levelUpExpScale = 2.0f;
	private static float _levelUpExpScaleRate = 33;
	public static int GetRequireExpForLevel(int targetLevel)
	{
		// Both fields are float, so 33 / 100 is 0.33. The difference of the two terms reduces to 2
		// × 1.33^level, which rounds to 2, 3, 4, 5 and 6 for levels 0 to 4.
		float requireExpAdd1 = (_levelUpExpScale * 100) / _levelUpExpScaleRate * (UnityEngine.Mathf.Pow(1 + (_levelUpExpScaleRate / 100), targetLevel) - 1);
		float requireExpAdd2 = (_levelUpExpScale * 100) / _levelUpExpScaleRate * (UnityEngine.Mathf.Pow(1 + (_levelUpExpScaleRate / 100), (targetLevel + 1)) - 1);

		return UnityEngine.Mathf.RoundToInt(requireExpAdd2 - requireExpAdd1);
	}


}
