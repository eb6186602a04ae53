using System;

/// <summary>
/// One achievement of VeldaTro.achievementArray. name is the key that the Detect methods, the
/// PlayerPrefs keys and GameInfo's achievement infos use; gameCenterId follows "DP_" or "DPHD_"
/// in the Game Center report; code is the service's code for it.
/// </summary>
[System.Serializable]
public class Achievement {
	public string name;
	public string code;
	public string gameCenterId;
	public bool completed;
	public DateTime dateCompleted;
	public bool postedToGameCenter;
	
	public Achievement (string newName, string newCode, string newGameCenterId) {
		name = newName;
		code = newCode;
		gameCenterId = newGameCenterId;
	}
}
