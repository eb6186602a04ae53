using UnityEngine;

namespace WelveNix
{
	public static class LogUtil
	{
		// false keeps the library's trace quiet (errors are still written)
		public static bool logEnabled = true;
		
		public static void Log(object message)
		{
			if (logEnabled)
			{
				Debug.Log(message);
			}
		}
		
		public static void LogError(object message)
		{
			Debug.LogError(message);
		}
	}
}
