/*
 * Serializable set of four player stats held as ObscuredInt values.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class PlayerStat  
{
	public ObscuredInt power;
	public ObscuredInt spin;
	public ObscuredInt accuracy;
	public ObscuredInt goalKeeping;

}
