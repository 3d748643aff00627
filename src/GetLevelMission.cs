/*
 * Defines the serializable mission data for levels: each entry pairs a MissionType with a number,
 * and a LevelMission holds the entries.
 */
using UnityEngine;


public enum MissionType
{
	NoGet,
	NpcNum ,
	KillNum ,
	CoinNum ,
	ShootNum ,
	LingeringTime ,
	NotHit ,
	HardScoreMore ,
	ScoreMore ,
	ScoreLess ,
	HurtLess ,
	DestroyLandUnitsMore ,
	DestroyPlaneMore ,
	DestroyLargeAircraftMore ,
	DestroyBatteryMore ,
	DestroyBatteryLess ,
	DestroyBoatMore ,
	HardPass 
}
//等级任务表
[System.Serializable]
public class MissionList
{
	public int MissionNumber;
	public MissionType missionType;
}

[System.Serializable]
public class LevelMission
{
	/// <summary>
	/// Defaults to 4 slots; serialized data can replace the array.
	/// </summary>
	public MissionList[] missionList = new MissionList[4]; 
}
