using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level objects with behaviours of their own: the Space world's gravity field, floating
/// asteroid (GravityChangerRigidBody), UFO and alien ball (its levels' default ball); the Amusement
/// world's moving barrier and basket, and its sprite-sheet objects (a sign shown from the
/// "Amusement" sheet that wobbles when hit, a balloon that floats and pops). Sizes are in world
/// units; a sprite sizes its object from the sheet.
/// </summary>
public static partial class PrefabTable
{
	private const int amusementWorld = 4;
	private const int spaceWorld = 6;

	static partial void AddLevelObjectPrefabs(Dictionary<string, Action<GameObject>> table)
	{
		table.Add("GamePrefabs/GravityField", GravityFieldPrefab);
		table.Add("GamePrefabs/Asteroid", Asteroid);
		table.Add("GamePrefabs/UFO", UFO);
		table.Add("GamePrefabs/Ball_Alien", AlienBall);
		table.Add("GamePrefabs/MovingBarrier", go => Moving(go, typeof(Barrier), false, 100, InGameEditorScrollbarModeEnum.Other));
		table.Add("GamePrefabs/MovingBasket", go => Moving(go, typeof(Basket), true, 500, InGameEditorScrollbarModeEnum.Baskets));
		table.Add("GamePrefabs/Sign", Sign);
		table.Add("GamePrefabs/Balloon", Balloon);
	}


	/// <summary>
	/// A trigger area that pulls the ball toward its centre line.
	/// </summary>
	private static void GravityFieldPrefab(GameObject go)
	{
		go.AddComponent(typeof(MeshRenderer));
		BoxCollider box = go.AddComponent(typeof(BoxCollider)) as BoxCollider;
		box.isTrigger = true;
		go.AddComponent(typeof(GravityField));
		LevelObjectParams(go, spaceWorld);
	}


	/// <summary>
	/// A body whose lift cancels gravity from the start, so it floats where it is placed.
	/// </summary>
	private static void Asteroid(GameObject go)
	{
		go.AddComponent(typeof(MeshRenderer));
		go.AddComponent(typeof(Rigidbody));
		go.AddComponent(typeof(BoxCollider));
		go.AddComponent(typeof(GravityChangerRigidBody));
		CollisionAudio audio = go.AddComponent(typeof(CollisionAudio)) as CollisionAudio;
		audio.clip = Clip(go.name);
		LevelObjectParams(go, spaceWorld);
	}


	/// <summary>
	/// A ball whose GravityChanger lifts it once thrown (rising at 9.81) for up to 0.5 s or 3 units
	/// above where it was spawned, showing its particles child while the lift lasts.
	/// </summary>
	private static void AlienBall(GameObject go)
	{
		Ball(go);
		GravityChanger changer = go.AddComponent(typeof(GravityChanger)) as GravityChanger;
		changer.alienBall = true;
		changer.gravityRemovingMultiplier = 2;
		changer.alienGravityChangeTime = 0.5f;
		changer.alienGravityChangeHeight = 3;
		GameObject particles = new GameObject("Particles");
		particles.transform.parent = go.transform;
		particles.AddComponent(typeof(MeshRenderer));
		particles.active = false;
		(go.GetComponent(typeof(Basketball)) as Basketball).particles = particles;
	}


	/// <summary>
	/// UFOMovement works on its parent (the beam, sent away when hit, then destroyed) and its
	/// grandparent (the saucer, which flies off and hides).
	/// </summary>
	private static void UFO(GameObject go)
	{
		go.AddComponent(typeof(MeshRenderer));
		GameObject beam = new GameObject("UFO_Beam");
		beam.transform.parent = go.transform;
		beam.transform.localPosition = new Vector3(0, -1, 0);
		beam.AddComponent(typeof(MeshRenderer));
		GameObject target = new GameObject("UFO_Target");
		target.transform.parent = beam.transform;
		target.transform.localPosition = new Vector3(0, -0.5f, 0);
		target.AddComponent(typeof(BoxCollider));
		target.AddComponent(typeof(UFOMovement));
		LevelObjectParams(go, spaceWorld);
	}


	/// <summary>
	/// A barrier or basket that moves up and back; its BLEED parameters carry the path the loader
	/// and the in-game editor set.
	/// </summary>
	private static void Moving(GameObject go, Type type, bool trigger, int addScore, InGameEditorScrollbarModeEnum mode)
	{
		Scoring(go, type, trigger, addScore, 0, mode);
		go.AddComponent(typeof(MovingObject));
		go.AddComponent(typeof(BLEEDParameters));
		InGameEditorObjectParams p = go.GetComponent(typeof(InGameEditorObjectParams)) as InGameEditorObjectParams;
		p.availableInWorld = World(amusementWorld);
		p.movingEndY = 3;
		p.movingDuration = 2;
		p.movingCycleDelay = 0.5f;
		string[] names = { "StartX", "StartY", "EndX", "EndY", "Duration", "StartDelay", "CycleDelay" };
		float[] values = { p.movingStartX, p.movingStartY, p.movingEndX, p.movingEndY, p.movingDuration, p.movingStartDelay, p.movingCycleDelay };
		for (int i = 0; i < names.Length; i++)
		{
			BLEEDParameters.SetValueByName(go, names[i], values[i]);
		}
	}


	private static void Sign(GameObject go)
	{
		SpriteRenderer(go);
		SpriteSheetMap map = go.AddComponent(typeof(SpriteSheetMap)) as SpriteSheetMap;
		map.originalSpriteName = "sign";
		go.AddComponent(typeof(BoxCollider));
		CollisionOscillator oscillator = go.AddComponent(typeof(CollisionOscillator)) as CollisionOscillator;
		oscillator.anim.x = new AnimSettings();
		oscillator.anim.x.amplitude = 0.2f;
		LevelObjectParams(go, amusementWorld);
	}


	/// <summary>
	/// Floats (two frames, looping); the ball passing through pops it, and the pop chains to the
	/// popped frame.
	/// </summary>
	private static void Balloon(GameObject go)
	{
		Texture sheet = SpriteRenderer(go);
		BoxCollider box = go.AddComponent(typeof(BoxCollider)) as BoxCollider;
		box.isTrigger = true;
		SpriteSheetMapAnimation animation = go.AddComponent(typeof(SpriteSheetMapAnimation)) as SpriteSheetMapAnimation;
		animation.textureSheetList = new Texture[] { sheet };
		animation.defaultAnimName = "float";
		SpriteAnimData idle = Anim("float", "balloon_01", 2, 4, -1);
		SpriteAnimData pop = Anim("pop", "pop_01", 3, 12, 1);
		pop.playOnTrigger = true;
		pop.chainToAnim = "popped";
		animation.animationList = new SpriteAnimData[] { idle, pop, Anim("popped", "popped_01", 1, 10, -1) };
		LevelObjectParams(go, amusementWorld);
	}


	private static SpriteAnimData Anim(string name, string firstFrame, int frameCount, float fps, int loopCount)
	{
		SpriteAnimData anim = new SpriteAnimData();
		anim.name = name;
		anim.frameOneSpriteName = firstFrame;
		anim.frameCount = frameCount;
		anim.playbackFPS = fps;
		anim.loopCount = loopCount;
		return anim;
	}


	// A quad showing the "Amusement" sheet: the sprite code finds the sheet by the texture's name.
	private static Texture SpriteRenderer(GameObject go)
	{
		Texture sheet = Resources.Load("SpriteSheets/Amusement", typeof(Texture)) as Texture;
		MeshRenderer renderer = go.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
		renderer.sharedMaterial = new Material(Shader.Find("Transparent/Diffuse"));
		renderer.sharedMaterial.mainTexture = sheet;
		go.AddComponent(typeof(MeshFilter));
		return sheet;
	}


	private static void LevelObjectParams(GameObject go, int world)
	{
		if (!go.GetComponent(typeof(InGameEditorObjectParams)))
		{
			EditorParams(go, InGameEditorScrollbarModeEnum.Other, 0);
		}
		(go.GetComponent(typeof(InGameEditorObjectParams)) as InGameEditorObjectParams).availableInWorld = World(world);
	}


	private static bool[] World(int world)
	{
		bool[] available = new bool[7];
		available[world] = true;
		return available;
	}
}
