using System;

/// <summary>
/// Counts how often an achievement was earned again after its first completion. name must equal
/// the achievement's name.
/// </summary>
[System.Serializable]
public class AchievementCountStat {
	public string name;
	public string code;
	public int count;
	public DateTime dateRepeated;
	
	public AchievementCountStat (string newName, string newCode) {
		name = newName;
		code = newCode;
	}
}
