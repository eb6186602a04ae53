using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Plays sprite-sheet animations by changing the shared material's texture, offset and scale. On
/// each frame it also rescales the object and shifts it relative to the first frame found.
/// </summary>
[Serializable]
public class SpriteSheetMapAnimation : MonoBehaviour
{
	// ---------- public data ----------	

	public bool lockScale;
	public bool flipX;
	public bool flipY;
	public string defaultAnimName = string.Empty;
	public Texture[] textureSheetList;
	public SpriteAnimData[] animationList;
	private bool frame1Set;
	private FrameData frame1;
	
	// ---------- private data ----------	
	private SpriteAnimData animActive;
	private Texture animActiveTex;
	private Material animMaterial;
	private Transform xform;
	private Vector3 origPos;
	public GameObject attachedGameObject;
	
	// ---------- temps ----------
	private Vector2 v2PixelZoomScale;
	
	// initialization...

	public virtual void Start()
	{
		xform = this.gameObject.transform;
		origPos = xform.position;

		// constants...
		v2PixelZoomScale = new Vector2(0.008203125f, 0.008203125f);

		// Must run after xform and origPos are set, because MapSpriteFromFrame scales xform and
		// places it relative to origPos.
		RemapSprite();
		return;
	}
	
	/// <summary>
	/// Reset the xform's origPos without resetting all the other sprite display options.
	/// </summary>
	public virtual void SetPosition(Vector3 pos)
	{
		origPos = pos;
	}
	
	public virtual Vector3 GetPosition()
	{
		return origPos;
	}
		
	public virtual void Update()
	{	
		if (animActive == null) return;
		
		float animTimeDelta = Time.deltaTime;
		// While paused, deltaTime is 0, so a fixed step keeps animations running.
		if( animTimeDelta == 0 ) animTimeDelta = 0.0333f;	// use this when game is paused...
		
		float animTimer = animActive.animFrameTimer - animTimeDelta;
		animActive.animFrameTimer = animTimer;
		
		// A long frame can use up several animation frames in one Update, so this loops until the
		// timer is positive again.
		while( animTimer < 0 )
		{
			animActive.animCurFrame++;			
			if( animActive.animCurFrame >= animActive.frameCount )
			{
				animActive.animCurFrame = 0;
				// Loops are counted down only on wrap, and the end is tested only at exactly zero.
				// A loopCount of zero or less therefore never ends and repeats indefinitely.
				animActive.animCurLoop--;
			}
			
			animActive.animFrameTimer += (animActive.animFrameTime);
			animTimer = animActive.animFrameTimer;
			
			if (animActive.animCurLoop == 0)
			{
				if (animActive.chainToAnim != null)
				{
					PlayAnimationByName(animActive.chainToAnim);
					
					// When an animation chains to another, the time from the previous time must be taken
					// into account, so the chained anim doesn't start off cut off...
					//
					animActive.animFrameTimer += animTimer;
					animTimer = animActive.animFrameTimer;
				}
				else
				{
					SetActiveAnim(null);
					// animActive is now null, so this stops the while loop before the next pass
					// reads it.
					animTimer = 0;
				}
			}
			else
			{
				// A finished animation is not drawn again, so its last frame stays on screen.
				MapSpriteFromFrame(animActive.animListFrames[animActive.animCurFrame]);
			}
		}

		return;
	}
	
	public virtual void SetActiveAnim(SpriteAnimData anim)
	{
		// The playback state lives on the SpriteAnimData itself. Replaying an animation always
		// restarts it from frame 0 with its full loop count.
		if (!RuntimeServices.EqualityOperator(anim, null))
		{
			anim.animCurLoop = anim.loopCount;
			anim.animCurFrame = 0;
			anim.animFrameTimer = anim.animFrameTime;
		}
		
		animActive = anim;
		
		if (animActive != null)
		{
			FrameData frp = animActive.animListFrames[animActive.animCurFrame];
			if( frp != null ) MapSpriteFromFrame( frp );
		}

		return;
	}

	public virtual void PlayAnimationByName(string name)
	{
		Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Play Anim By Name:",name),"..."));
		
		// The first animation with a matching name wins. An unknown name plays nothing and is not
		// recorded.
		foreach (SpriteAnimData anim in animationList)
		{
			if (anim.name == name)
			{
				SetActiveAnim(anim);

				// Recording of playbacks must come after SetActiveAnim() because
				// the new state hasn't be synchronized with the display yet...
				//
				if (VCRManager.IsRecordMode())
					VCRRecordingController.ForceRecordSpecialFrame(this.gameObject.name,name,RecordingObject.ANIMATION	);
				break;
			}
		}

		return;
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		// Only the first animation flagged for triggers plays.
		foreach (SpriteAnimData anim in animationList)
		{
			if (anim.playOnTrigger)
			{
				SetActiveAnim(anim);
				break;
			}
		}

		return;
	}
	
	public virtual void OnCollisionEnter(Collision collisionInfo)
	{
		foreach (SpriteAnimData anim in animationList)
		{
			if (anim.playOnCollision)
			{
				SetActiveAnim(anim);
				break;
			}
		}

		return;
	}
	
	// -------- private methods --------------------
	public virtual void RemapSprite()
	{
		// Get the material (uses sharedMaterial so you don't
		// end up with thousands of unique materials on only a
		// few objects.  Careful not to mess it up, though!

		Renderer r = this.gameObject.renderer;
		// Without a renderer or material, animMaterial stays unset and MapSpriteFromFrame does
		// nothing.
		if (!(bool)r) return;
		
		Material m = r.sharedMaterial;
		if (!(bool)m) return;

		animMaterial = m;
		if (animationList.Length < 1) return;
		if (textureSheetList.Length < 1) return;

		Array listFrames = new Array();

		foreach(SpriteAnimData animData in animationList)
		{
			listFrames.Clear();

			// ---------- setup frame rate info ----------

			string animNameRaw = animData.frameOneSpriteName.ToLower();
			
			// For "walk_03" the prefix is "walk_" and the start is 3. Frames below 10 are padded
			// to two digits and later ones are not: "walk_09", "walk_10". Int32.Parse throws if
			// the suffix is not all digits, so give names without an extension. A name with no
			// underscore, or one only at index 0, gets no frames.
			int lastUnderscore = animNameRaw.LastIndexOf("_"); 			
			if (lastUnderscore > 0)
			{
				// Determine the prefix and starting number based on the supplied name...
				//
				int startingNumber = Int32.Parse(animNameRaw.Substring(lastUnderscore+1, animNameRaw.Length-lastUnderscore-1));
				string animPrefix = animNameRaw.Substring(0, lastUnderscore+1);
				string fullName = null;
				
				// Names found in no sheet are skipped, so frameCount later counts only the frames
				// actually found.
				for (int frame=startingNumber; frame<(startingNumber+animData.frameCount); frame++)
				{
					fullName = animPrefix;
					if (frame < 10) fullName += "0";
					fullName += frame;

					FrameData frameData = FindFrameInSheetList(fullName);
					if (frameData != null)
					{
						listFrames.Push(frameData);
						
						// frame1Set is never cleared, so frame1 stays the first frame found by the
						// first remap. Every frame is positioned relative to it.
						if (!frame1Set)
						{
							// Needed for comparison to get accurate dimensions!
							frame1 = frameData;
							frame1Set = true;
						}
					}
				}
			}
				
			// defaults...
			animData.animCurFrame = 0;
			// The negated test also catches NaN. The floor caps a frame's time at 10 seconds.
			if( ! (animData.playbackFPS >= 0.1f) ) animData.playbackFPS = 0.1f;
			// Example: 12 FPS gives 0.0833 s per frame.
			animData.animFrameTime = 1.0f / animData.playbackFPS;
			animData.animFrameTimer = animData.animFrameTime;			
			
			animData.animCurLoop = animData.loopCount;
			animData.animListFrames = listFrames.ToBuiltin(typeof(FrameData)) as FrameData[];
			animData.frameCount = listFrames.Count;
			
			if (animData.name == defaultAnimName)
				SetActiveAnim(animData);							
		}
		
		if (frame1 != null) MapSpriteFromFrame(frame1);

		return;
	}

	public virtual FrameData MakeFrameDataFromEntry(SpriteSheetData sheetData, SpriteSheetEntry entry)
	{
		FrameData frameData = new FrameData();
		
		// Converts the entry's top-left pixel rectangle to a bottom-left UV origin. On a sheet 512
		// px tall, an entry at y=0 with height 64 gives offset.y = 1 - 64/512 = 0.875.
		frameData.v2TexOffset = new Vector2( entry.pos.x/sheetData.size.x, (entry.pos.y+entry.size.y)
		                                    /sheetData.size.y );
		frameData.v2TexScale = new Vector2( entry.size.x/sheetData.size.x, entry.size.y/sheetData.size.y );
		
		// curious... Y is apparently flipped for a rect? To adjust...
		//
		frameData.v2TexOffset.y = 1.0f - frameData.v2TexOffset.y;
		
		frameData.v2SizeInPixels = new Vector2( entry.size.x, entry.size.y );
		// Example: a 128 px wide frame becomes 128 * 0.008203125 = 1.05 units wide.
		frameData.v3ObjectScale = new Vector3( entry.size.x * v2PixelZoomScale.x,
		                                      entry.size.y * v2PixelZoomScale.y, 1.0f );
		// The y offset is doubled relative to x.
		frameData.v3PosOffset = new Vector3( (float)(entry.offset.x * v2PixelZoomScale.x),
		                                     (float)(entry.offset.y * v2PixelZoomScale.y * 2.0f), 0.0f );
		
		return frameData;
	}

	public virtual FrameData FindFrameInSheetList(string spriteNameLower)
	{
		FrameData retFrame = null;
		SpriteSheet sheet = null;
		SpriteSheetEntry entry = null;

		// There is no break, so a later sheet holding the same name overrides an earlier one.
		foreach ( Texture tex in textureSheetList )
		{
			sheet = SpriteSheetManager.GetSpriteSheet(tex.name);
			if (sheet == null || sheet.sheetData.spriteEntries == null)
			{
				// This SHOULDN'T happen because the sprite sheet JSON SHOULD have been
				// already loaded by now (because Awake is called before Start...)
				//				
				continue;
			}

			entry = FindEntryFromSheetData(sheet.sheetData, spriteNameLower);
			if (entry != null)
			{
				retFrame = MakeFrameDataFromEntry(sheet.sheetData, entry);
				retFrame.tex = tex;
			}
		}

		return retFrame;
	}

	public virtual SpriteSheetEntry FindEntryFromSheetData(SpriteSheetData sheetData, string spriteNameLower)
	{
		// A name without an extension gets ".png", e.g. "walk_03" becomes "walk_03.png". Entry
		// names are lowercased, so the caller must pass lowercase.
		var lastPeriod = spriteNameLower.LastIndexOf(".");
		if (lastPeriod == -1) spriteNameLower = RuntimeServices.op_Addition(spriteNameLower, ".png");

		foreach (SpriteSheetEntry entry in sheetData.spriteEntries)
		{
			string compName = entry.name.ToLower();
			
            if (RuntimeServices.EqualityOperator(compName, spriteNameLower))
				return entry;
		}

		return null;
	}

	public virtual void MapSpriteFromFrame(FrameData frameData)
	{
		if (!(bool)animMaterial) return;

		// Change the texture (if needed)...
		//
		if (animMaterial.mainTexture != frameData.tex)
		{
			animMaterial.mainTexture = frameData.tex;
		}
		
		animMaterial.mainTextureOffset = frameData.v2TexOffset;
		animMaterial.mainTextureScale = frameData.v2TexScale;

		if (!lockScale)
		{
			var newScale = frameData.v3ObjectScale;
			// A flip forces the axis negative whatever the frame's own sign.
			if (flipX) newScale.x = -Mathf.Abs(newScale.x);
			if (flipY) newScale.y = -Mathf.Abs(newScale.y);
			xform.localScale = newScale;
		}
		
		// Readjust position (some animation frames need to use a different
		// offset than others).  This is the "secret sauce" that allows some
		// animation frames to appear higher than others to create a smooth
		// movement from frame to frame.
		//
		if ((bool)attachedGameObject)
			origPos = attachedGameObject.transform.position;
			
		// When attachedGameObject is set, origPos was just replaced by its position, so
		// SetPosition has no lasting effect. Offsets are taken relative to frame1, so frame1 sits
		// exactly at origPos. flipX mirrors only the x part of the difference.
		if (flipX)
		{
			xform.position = origPos+Vector3.Scale(frameData.v3PosOffset-frame1.v3PosOffset, new Vector3(-1, 1, 1));
		}
		else
		{
			xform.position = origPos+(frameData.v3PosOffset-frame1.v3PosOffset);
		}

		return;
	}
}
