/*
 * Builds a shared lookup from UI panel names to prefab path strings under Prefabs/Dialog, filled
 * once by the static constructor before the class is first used; each key equals the last segment
 * of its path.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPath
{
	/// <summary>
	/// Public and writable, so any code can add, change or replace entries. Keys use the default
	/// case-sensitive comparer, and indexing a missing key throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<string, string> Path;

	/// <summary>
	/// Add throws on a duplicate key, which would surface as a TypeInitializationException on first
	/// access to UIPath.
	/// </summary>
	static UIPath()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("GameOverUI", "Prefabs/Dialog/GameOverUI");
		dictionary.Add("RemodelPanel", "Prefabs/Dialog/RemodelPanel");
		dictionary.Add("EndPanel", "Prefabs/Dialog/EndPanel");
		dictionary.Add("SettingPanel", "Prefabs/Dialog/SettingPanel");
		dictionary.Add("MatchPanel", "Prefabs/Dialog/MatchPanel");
		dictionary.Add("SkinPanel", "Prefabs/Dialog/SkinPanel");
		dictionary.Add("BattlePanel", "Prefabs/Dialog/BattlePanel");
		dictionary.Add("StrongerPanel", "Prefabs/Dialog/StrongerPanel");
		dictionary.Add("BoxTipPanel", "Prefabs/Dialog/BoxTipPanel");
		dictionary.Add("MapPanel", "Prefabs/Dialog/MapPanel");
		dictionary.Add("RankPanel", "Prefabs/Dialog/RankPanel");
		dictionary.Add("SingInPanel", "Prefabs/Dialog/SingInPanel");
		dictionary.Add("TaskPanel", "Prefabs/Dialog/TaskPanel");
		dictionary.Add("AchievementPanel", "Prefabs/Dialog/AchievementPanel");
		dictionary.Add("SetUpPanel", "Prefabs/Dialog/SetUpPanel");
		dictionary.Add("GaragePanel", "Prefabs/Dialog/GaragePanel");
		dictionary.Add("UnLockDwPanel", "Prefabs/Dialog/UnLockDwPanel");
		dictionary.Add("RewardPanelNew", "Prefabs/Dialog/RewardPanelNew");
		dictionary.Add("BoxChouJiang", "Prefabs/Dialog/BoxChouJiang");
		UIPath.Path = dictionary;
	}
}
