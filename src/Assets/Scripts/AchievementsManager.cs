/*
 * Turns match, level-up and tournament events into achievement progress percentages.
 * SaveAchievement reports each one through Bridge.ReportAchievement and also sets a local aid_
 * flag in PlayerPrefs. Distinct locations played are kept as a comma-prefixed list in the
 * playedLocations preference, so world traveller progress carries over between sessions.
 */
using UnityEngine;

public class AchievementsManager : MonoBehaviour {

	/// <summary>
	/// Milestone levels; each is paired with the one before it (starting at 1), and that earlier
	/// level is the threshold in LevelAchievements.
	/// </summary>
	int[] levelAchievementLevels = new int[5] { 5, 10, 25, 50, 100 };
	
	public void Start()
	{
	}

	public void MatchEnded(bool didYouWin, Location currentLocation)
	{
	
		string locationCode = currentLocation.code;
		// A tournament counts under the code of the location it is held at.
		if (currentLocation.IsATournament()) 
		{
			Tournament t = (Tournament)currentLocation;
			locationCode = t.location.code;
		}

		if (didYouWin) {
			SaveAchievement("player", 100);
		}

		string playedString = PlayerPrefs.GetString("playedLocations");
		if (playedString == null) playedString = string.Empty;
		if (!playedString.Contains(locationCode)) {
			playedString += "," + locationCode;
			PlayerPrefs.SetString("playedLocations", playedString);
			PlayerPrefs.Save();
		}

		// The list starts with a comma, so ",a,b" splits into three parts and counts as two
		// locations; six locations reach 100.
		int numLocationsPlayed = playedString.Split(',').Length - 1;
		SaveAchievement("worldTraveller", (100 * numLocationsPlayed) / 6);
	}

	public void HumanLevelUp(int level)
	{
		LevelAchievements(level);
	}

	public void WonTournament(bool isSpecialEvent, int trophy)
	{	
		int numCommemorativeBallsOwned = Bridge.NumCommemorativeBallsOwned();
		Debug.Log("won tourney trophy " + trophy + " num special balls " + numCommemorativeBallsOwned);
		if (isSpecialEvent) {
			SaveAchievement("event", 100);
			SaveAchievement("ballCollector", (100 * (1+numCommemorativeBallsOwned)) / 10);
		} else {
			SaveAchievement("tournament", 100);
		}

		if (trophy == 4) 
		{
			SaveAchievement("bigCup", 100);
		}
	}

	void LevelAchievements(int currentLevel) 
	{
		int priorLevel = 1;
		int thisLevel = 1;
		foreach(int achievementLevel in levelAchievementLevels) {
			priorLevel = thisLevel;
			thisLevel = achievementLevel;
			string achievementId = "level" + thisLevel;
			LevelAchievement(priorLevel, thisLevel, achievementId, currentLevel);
		}
	}

	void LevelAchievement(int start, int end, string achievementId, int currentLevel) 
	{
		if (currentLevel <= start) return;
		// This is integer division: at level 12, level25 gets 48 and level10 gets 120, and both
		// values are reported as they are.
		float percent = (100 * currentLevel) / end;
		SaveAchievement(achievementId, percent);
	}

	void SaveAchievement(string aid, float percent)
	{
		Bridge.ReportAchievement(aid, percent);
		if (!HasAchievement(aid)) {
			PlayerPrefs.SetInt("aid_" + aid, 1);
		}
	}

	bool HasAchievement(string aid)
	{
		if (PlayerPrefs.GetInt("aid_" + aid) == 1) {
			return true;
		} else {
			return false;
		}
	}
}
