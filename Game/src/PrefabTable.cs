using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's prefabs, keyed by resource path, as Resources builds them: each entry fills a fresh
/// GameObject (already named by the path's last part) with the components the code looks for on
/// it and the inspector values the code reads. Art and sounds the project does not ship are blank
/// placeholders named after what holds them.
/// </summary>
public static partial class PrefabTable
{
	private static string glyphs = "0123456789+x.DUEdue*$/";

	public static Dictionary<string, Action<GameObject>> Build()
	{
		Dictionary<string, Action<GameObject>> table = new Dictionary<string, Action<GameObject>>();
		table.Add("FrontEndPrefabs/FrontEnd", FrontEndPrefab);
		table.Add("CorePrefabs/BriteTraGamePrefab", BriteTraGamePrefab);
		table.Add("GamePrefabs/StartScreen", StartScreen);
		AddGamePrefabs(table);
		AddLevelObjectPrefabs(table);
		AddBLEEDPrefabs(table);
		AddEditorPrefabs(table);
		return table;
	}

	// Characters, balls, baskets and core prefabs; moving and gravity objects; the BLEED editor's;
	// the in-game editor's.
	static partial void AddGamePrefabs(Dictionary<string, Action<GameObject>> table);
	static partial void AddLevelObjectPrefabs(Dictionary<string, Action<GameObject>> table);
	static partial void AddBLEEDPrefabs(Dictionary<string, Action<GameObject>> table);
	static partial void AddEditorPrefabs(Dictionary<string, Action<GameObject>> table);


	/// <summary>
	/// GameLauncher's front end. FrontEnd plays its clips through the AudioSource beside it; the
	/// music player sits on a child with a source of its own.
	/// </summary>
	private static void FrontEndPrefab(GameObject go)
	{
		go.AddComponent(typeof(AudioSource));
		FrontEnd frontEnd = go.AddComponent(typeof(FrontEnd)) as FrontEnd;
		// the billing plug-in's manager, which tells the front end once billing is up
		go.AddComponent(typeof(GoogleIABManager));
		GameObject music = new GameObject("MusicPlayer");
		music.transform.parent = go.transform;
		music.AddComponent(typeof(AudioSource));
		frontEnd.musicPlayer = music.AddComponent(typeof(MusicPlayer)) as MusicPlayer;
		// The scene's main camera, which a level's PlayCamera replaces while it is played.
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.transform.parent = go.transform;
		mainCamera.AddComponent(typeof(Camera));
		mainCamera.AddComponent(typeof(AudioListener));
		frontEnd.veldaTroPrefab = Resources.Load("CorePrefabs/BriteTraGamePrefab") as GameObject;
		frontEnd.fontTextureArray = Glyphs("font ");
		frontEnd.randomSuccessClips = new AudioClip[] { Clip("randomSuccessClips[0]") };
		frontEnd.randomFailClips = new AudioClip[] { Clip("randomFailClips[0]") };
		Fill(frontEnd.charButtonTextureArray, "charButtonTextureArray");
		Fill(frontEnd.charButtonLockedTextureArray, "charButtonLockedTextureArray");
		Fill(frontEnd.ballButtonTextureArray, "ballButtonTextureArray");
		Fill(frontEnd.ballButtonLockedTextureArray, "ballButtonLockedTextureArray");
		// The second splash and the screen titles are art drawn as their style's background; the
		// info window tells its headers from its lines by style.
		foreach (string name in new string[] { "splashScreen2GUIStyle", "numberOfPlayersLabelGUIStyle", "gameTypeLabelGUIStyle",
			"gameModeLabelGUIStyle", "chooseWorldLabelGUIStyle", "chooseLevelLabelGUIStyle", "ballAndPlayerLabelGUIStyle", "resultsLabelGUIStyle" })
		{
			((GUIStyle)typeof(FrontEnd).GetField(name).GetValue(frontEnd)).normal.background = (Texture2D)Placeholder(name);
		}
		frontEnd.headerTextGUIStyle.name = "headerTextGUIStyle";
		frontEnd.headerTextGUIStyleSmall.name = "headerTextGUIStyleSmall";
		FillPlaceholders(frontEnd);
	}


	/// <summary>
	/// The game prefab: a level's core prefab (PlaySavedLevel makes it with the level under this
	/// name, FrontEnd looks it up by name) and FrontEnd's veldaTroPrefab when none is found.
	/// Hud plays through the AudioSource beside it.
	/// </summary>
	private static void BriteTraGamePrefab(GameObject go)
	{
		go.AddComponent(typeof(AudioSource));
		Hud hud = go.AddComponent(typeof(Hud)) as Hud;
		hud.fontTextureArray = Glyphs("font ");
		hud.fontTextureArray2 = Glyphs("font2 ");
		Material material = new Material((Shader)null);
		material.name = "breadcrumbMaterialArray[0]";
		hud.breadcrumbMaterialArray = new Material[] { material };
		FillPlaceholders(hud);
	}


	/// <summary>
	/// The title screen's backdrop; FrontEnd only places and scales it.
	/// </summary>
	private static void StartScreen(GameObject go)
	{
	}


	// One glyph texture per character of Hud's font order, named by the character.
	private static Texture[] Glyphs(string prefix)
	{
		Texture[] array = new Texture[glyphs.Length];
		for (int i = 0; i < glyphs.Length; i++)
		{
			array[i] = Placeholder(prefix + glyphs[i]);
		}
		return array;
	}


	private static void Fill(Texture[] array, string name)
	{
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = Placeholder(name + "[" + i + "]");
		}
	}


	// Unset public Texture, AudioClip and GUIStyle fields get a placeholder named after the field.
	private static void FillPlaceholders(Component component)
	{
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.GetValue(component) != null)
			{
				continue;
			}
			if (field.FieldType == typeof(Texture))
			{
				field.SetValue(component, Placeholder(field.Name));
			}
			else if (field.FieldType == typeof(AudioClip))
			{
				field.SetValue(component, Clip(field.Name));
			}
			else if (field.FieldType == typeof(GUIStyle))
			{
				field.SetValue(component, new GUIStyle());
			}
		}
	}


	private static Texture Placeholder(string name)
	{
		Texture2D texture = new Texture2D(64, 64);
		texture.name = name;
		return texture;
	}


	private static AudioClip Clip(string name)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}
}
