// Stand-in for the Unity engine (not Unity): input fed by the host (or tests) through the Set*
// methods between frames. Mouse coordinates are Unity's: pixels, y up from the bottom of the
// screen. Down/Up are worked out per frame from what is held. Also the iPhone input/settings
// stand-ins: no location service, landscape, network reachable.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None, Backspace, Return, Escape, KeypadEnter, Y, Z, LeftControl, Menu, Mouse0 }

	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), wasHeld = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static string typed = "";
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static string inputString { get; private set; } = "";
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static int touchCount { get { return touchList.Length; } }

		// ---- set by the host / tests ----
		public static void SetMousePosition(float x, float yFromBottom) { mousePosition = new Vector3(x, yFromBottom, 0); }
		// GUI coordinates: y down from the top of the screen.
		public static void SetMouseGui(float x, float yFromTop) { SetMousePosition(x, Screen.height - yFromTop); }
		public static void SetMouseButton(int button, bool isHeld) { SetKey(KeyCode.Mouse0 + button, isHeld); }
		public static void SetKey(KeyCode key, bool isHeld) { if (isHeld) held.Add(key); else held.Remove(key); }
		public static void TypeText(string text) { typed += text; }
		public static void SetTouches(params Touch[] list) { touchList = list ?? new Touch[0]; }
		public static void SetAxis(string name, float value) { axes[name] = value; }

		internal static void BeginFrame()
		{
			down.Clear(); up.Clear();
			foreach (KeyCode k in held) if (!wasHeld.Contains(k)) down.Add(k);
			foreach (KeyCode k in wasHeld) if (!held.Contains(k)) up.Add(k);
			inputString = typed;
			typed = "";
			if (down.Contains(KeyCode.Mouse0)) pressPosition = mousePosition;
		}

		// Where mouse button 0 last went down (GUI buttons need press and release inside).
		internal static Vector3 pressPosition;

		internal static void EndFrame()
		{
			wasHeld = new HashSet<KeyCode>(held);
			inputString = "";
			axes.Remove("Mouse ScrollWheel");
		}

		internal static void Reset()
		{
			held.Clear(); wasHeld.Clear(); down.Clear(); up.Clear(); axes.Clear();
			typed = inputString = "";
			touchList = new Touch[0];
			mousePosition = Vector3.zero;
		}

		// ---- read by the game ----
		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(string name) { return down.Contains(KeyFromName(name)); }
		public static bool GetKeyUp(string name) { return up.Contains(KeyFromName(name)); }
		public static bool anyKey { get { return held.Count > 0; } }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }

		// Unity's key names: "mouse 0", "escape", "return", ...
		static KeyCode KeyFromName(string name)
		{
			string n = name.Trim().ToLowerInvariant();
			if (n.StartsWith("mouse ")) return KeyCode.Mouse0 + int.Parse(n.Substring(6));
			KeyCode k;
			return Enum.TryParse(n.Replace(" ", ""), true, out k) ? k : KeyCode.None;
		}
	}

	public enum iPhoneOrientation { LandscapeLeft, LandscapeRight }
	public enum iPhoneScreenOrientation { LandscapeLeft, LandscapeRight }
	public enum iPhoneNetworkReachability { NotReachable, ReachableViaWiFiNetwork }
	public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }
	public enum iPhoneMovieControlMode { Hidden }
	public enum iPhoneMovieScalingMode { AspectFill }

	public struct LocationInfo
	{
		public float latitude { get; set; }
		public float longitude { get; set; }
		public float altitude { get; set; }
		public float horizontalAccuracy { get; set; }
		public float verticalAccuracy { get; set; }
		public double timestamp { get; set; }
	}

	public static class iPhoneInput
	{
		public static LocationInfo lastLocation { get; set; }
		public static iPhoneOrientation orientation { get; set; } = iPhoneOrientation.LandscapeLeft;
	}

	public static class iPhoneSettings
	{
		public static iPhoneNetworkReachability internetReachability { get; set; } = iPhoneNetworkReachability.ReachableViaWiFiNetwork;
		public static LocationServiceStatus locationServiceStatus { get; set; } = LocationServiceStatus.Stopped;
		public static iPhoneScreenOrientation screenOrientation { get; set; } = iPhoneScreenOrientation.LandscapeLeft;
		// No location service here: starting it fails.
		public static void StartLocationServiceUpdates() { locationServiceStatus = LocationServiceStatus.Failed; }
		public static void StopLocationServiceUpdates() { locationServiceStatus = LocationServiceStatus.Stopped; }
	}

	public static class iPhoneUtils
	{
		// No movie player: logs the movie and returns at once, as after the movie ends.
		public static void PlayMovie(string path, Color bgColor, iPhoneMovieControlMode controlMode, iPhoneMovieScalingMode scalingMode)
		{
			Debug.Log("PlayMovie: " + path);
		}
	}
}
