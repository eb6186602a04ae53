// Stand-in (not a real plug-in): the answering side of the native plug-in stand-ins.
// A native plug-in answers on a later frame, by UnitySendMessage to a named object or through its
// manager's events. Later runs a callback two frames after the call, so the caller has finished the
// frame in which it asked (FrontEnd sets storeState to Pending and its state to OnlineMatchmaking
// after the call, and VeldaTro's Twitter login waits one update before it listens).
using System;
using System.Collections;
using UnityEngine;

public class PluginCallbacks : MonoBehaviour
{
	public static void Later(Action callback)
	{
		GameObject go = GameObject.Find("PluginCallbacks");
		if (go == null)
		{
			go = new GameObject("PluginCallbacks");
			go.AddComponent<PluginCallbacks>();
		}
		PluginCallbacks runner = go.GetComponent<PluginCallbacks>();
		runner.StartCoroutine(runner.Run(callback));
	}

	// As UnitySendMessage: the method of the object with that name, if it is there by then.
	public static void SendLater(string objectName, string methodName)
	{
		Later(() =>
		{
			GameObject target = GameObject.Find(objectName);
			if (target != null)
			{
				target.SendMessage(methodName);
			}
		});
	}

	IEnumerator Run(Action callback)
	{
		yield return null;
		yield return null;
		callback();
	}
}
