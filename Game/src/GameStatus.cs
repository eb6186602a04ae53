/*
 * Serializable state types: mute and zoom options, unlock flags, and status arrays for worlds,
 * characters and balls, plus two single-string message types.
 */
using UnityEngine;

[System.Serializable]
public class GameStatus {
	public bool muteOptionOn;
	public bool zoomOptionOn;
	public bool allLevelsUnlocked;
	public bool inGameEditorUnlocked;
	public WorldStatus[] worldStatusArray;
	public CharacterStatus[] characterStatusArray;
	public BallStatus[] ballStatusArray;
	
	public GameStatus () {}
}

[System.Serializable]
public class CharacterStatus {
	/// <summary>
	/// Each character records whether it is locked and whether it has made a basket.
	/// </summary>
	public bool locked;
	public bool madeBasket;
	
	public CharacterStatus () {}
}

[System.Serializable]
public class BallStatus {
	public bool locked;
	
	public BallStatus () {}
}

[System.Serializable]
public class AchievementNotification {
	public string name;
	
	/// <summary>
	/// This type and TwitterMessage set their only field through the constructor and have no
	/// parameterless constructor.
	/// </summary>
	public AchievementNotification (string newName) {name = newName;}
}

[System.Serializable]
public class TwitterMessage {
	public string message;
	
	public TwitterMessage (string newMessage) {message = newMessage;}
}
