using UnityEngine;

/// <summary>
/// The two data folders. The read-only one holds the data shipped with the game (under
/// Application.dataPath); the read-write one holds what the player makes and saves (under
/// Application.persistentDataPath). Both return the folder with a trailing "/" when given "", so
/// callers append a file name or a sub-folder such as "LevelData/".
/// </summary>
public class BLEEDIO {
	public static string GetReadOnlyPath (string subPath) {
		return Application.dataPath + "/" + subPath;
	}
	
	public static string GetReadWritePath (string subPath) {
		return Application.persistentDataPath + "/" + subPath;
	}
}
