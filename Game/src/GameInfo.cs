/*
 * Serializable containers holding arrays of world, character, ball, info-line and achievement
 * entries; each achievement holds a name and its description lines.
 */
using UnityEngine;

[System.Serializable]
public class GameInfo {
	public WorldInfo[] worldInfoArray;
	public CharacterInfoB[] characterInfoArray;
	public BallInfo[] ballInfoArray;
	public InfoLine[] infoLineArray;
	public AchievementInfo[] achievementInfoArray;
	
	public GameInfo () {}
}

[System.Serializable]
public class AchievementInfo {
	public string name;
	public DescriptionLine[] descriptionLineArray;
	
	public AchievementInfo () {}
}
