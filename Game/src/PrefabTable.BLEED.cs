using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The BLEED level editor's prefabs. GameLauncher makes BLEEDInstance; its BLEEDLevelSaveLoad
/// moves the camera beside it and makes every other BLEEDPrefabs entry (CreateAllBLEEDObjects), and
/// PlayLevel/UnplayLevel destroy and remake those.
/// </summary>
public static partial class PrefabTable
{
	static partial void AddBLEEDPrefabs(Dictionary<string, Action<GameObject>> table)
	{
		table.Add("BLEEDPrefabs/BLEEDInstance", BLEEDInstance);
		table.Add("BLEEDPrefabs/BLEEDUI", BLEEDUIPrefab);
		table.Add("BLEEDPrefabs/BLEEDPrefabSelection", go => go.AddComponent(typeof(BLEEDPrefabSelection)));
	}


	/// <summary>
	/// The editor camera comes first, as Camera.main must be there when BLEEDLevelSaveLoad wakes. It
	/// stands in front of the prefab preview (z -10) and sees from the camera's spot (-7, -7) to it.
	/// </summary>
	private static void BLEEDInstance(GameObject go)
	{
		go.transform.position = new Vector3(0, 0, -20);
		Camera camera = go.AddComponent(typeof(Camera)) as Camera;
		camera.orthographicSize = 10;
		go.AddComponent(typeof(AudioListener));
		go.AddComponent(typeof(BLEEDLevelSaveLoad));
	}


	private static void BLEEDUIPrefab(GameObject go)
	{
		BLEEDUI ui = go.AddComponent(typeof(BLEEDUI)) as BLEEDUI;
		foreach (FieldInfo field in typeof(BLEEDUI).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.FieldType == typeof(Texture2D))
			{
				field.SetValue(ui, Placeholder(field.Name));
			}
		}
	}
}
