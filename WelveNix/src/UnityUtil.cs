using System;
using UnityEngine;

namespace WelveNix
{
	public static class UnityUtil
	{
		// where the app's shipped files are (the ship-cache seeds)
		public static string GetPlatformAppStorageLocalFolder()
		{
			return Application.dataPath;
		}
		
		// where the app may write
		public static string GetPlatformAppPersistenceFolder()
		{
			return Application.persistentDataPath;
		}
		
		/// <summary>
		/// A date kept in PlayerPrefs; DateTime.MinValue when none was set.
		/// </summary>
		public static DateTime GetLocalSettingDateTime(string key)
		{
			long ticks;
			if (long.TryParse(PlayerPrefs.GetString(key, ""), out ticks))
			{
				return new DateTime(ticks);
			}
			return DateTime.MinValue;
		}
		
		public static void SetLocalSettingDateTime(string key, DateTime value)
		{
			PlayerPrefs.SetString(key, value.Ticks.ToString());
			PlayerPrefs.Save();
		}
	}
}
