using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

// Support classes...

[Serializable]
public class RecordingData
{
	/// <summary>
	/// Time.time when recording started. Update maps the playback clock onto this timeline.
	/// </summary>
	public float fStartTime;
	
	// Use of fast arrays after playback is set up...
	public RecordingFrame[][] listFramesFast = MultiDim.JaggedFrame((int)MaxDefines.MAX_RECORDING_OBJECTS);
	public int[] listCurFrameIdx = null;
	public RecordingFrame[] listPrevFrame = null;
}

// VCRManager	
// ============

[Serializable]
public class VCRManager : MonoBehaviour
{
	// -------- Recording statics ---------
	[NonSerialized] private static bool bRecordMode = true;
	/// <summary>
	/// Each list index is an object id. Slot 0 holds "FrontEnd", and its frame list carries sound,
	/// oscillator and animation events.
	/// </summary>
	[NonSerialized] private static Array listObjects = new Array();	
	[NonSerialized] static Array listFramesSlow = null;
	[NonSerialized] static float fInterval = 0.2f;

	// -------- Playback statics ---------
	[NonSerialized] private static bool bRunning;
	/// <summary>
	/// IsRecordMode and IsPlaybackMode read this, not bRecordMode. The two are set independently.
	/// </summary>
	[NonSerialized] public static VCRINITMODE VCRMode;
	[NonSerialized] private static float fPlaybackStartTime;
	[NonSerialized] private static GameObject goReceiver;
	
	// ----- (This data must be returned to an inactive game to be paused!) -----
	[NonSerialized] private static RecordingData rdata;

	// initialization...

	public virtual void Start()
	{
	}

	public static RecordingData VCR_GetRData()
	{
		Debug.Log( "-- VCR_GetRData" );
		// While recording, the frames are still in listFramesSlow: copy them in, so a saved
		// replay holds them.
		if (bRecordMode && rdata != null && listFramesSlow != null)
		{
			rdata.listFramesFast = MultiDim.JaggedFrame(listFramesSlow.length);
			for( int i=0; i<listFramesSlow.length; i++)
				rdata.listFramesFast[i] = ((listFramesSlow[i] as Array).ToBuiltin(typeof(RecordingFrame)) as RecordingFrame[]);
		}
		return rdata;
	}
	
	public static void VCR_SetRData(RecordingData newRData) 
	{
		Debug.Log( "-- VCR_SetRData" );
		rdata = newRData;
	}
	
	// Should only be called once.  Any future Init calls will reset...
	//
	public static void VCR_ClearAll()
	{
		Debug.Log( "-- VCR_ClearAll" );

		// Stop removes the controllers while listObjects still holds the objects. Clearing the
		// list first would leave them attached.
		VCR_Stop();
		listObjects.Clear();
		bRunning = false;
	}
	
	public static void VCR_Init_RecordMode(float interval)
	{
		Debug.Log( "-- VCR_Init_RecordMode, interval="+interval );

		VCR_ClearAll();

		bRecordMode = true;
		fInterval = interval;
		
		// For programming ease, list index always == object IDs, therefore, skip list of index 0
		// (which will always be null because it can't be a valid game object reference).
		//
		listObjects.Push( GameObject.Find("FrontEnd") );
		
		// Must follow the push so that slot 0 also gets a frame list. Registration after this
		// relies on listFramesSlow existing.
		VCR_Rewind();
	}

	public static void VCR_Init_PlayMode(RecordingData recData, GameObject receiverObject)
	{
		Debug.Log ("-- VCR_Init_PlayMode, recData="+recData);
		
		bRecordMode = false;		
		rdata = recData;
		
		// setup per frame data...
		rdata.listCurFrameIdx = new int[(int)MaxDefines.MAX_RECORDING_OBJECTS];
		rdata.listPrevFrame = new RecordingFrame[(int)MaxDefines.MAX_RECORDING_OBJECTS];
		
		for (int idx=0; idx<rdata.listCurFrameIdx.Length; idx++)
		{
			// So we don't have to do this later...
			rdata.listCurFrameIdx[idx] = 0;
			rdata.listPrevFrame[idx] = null;
		}
		
		goReceiver = receiverObject;
		// listObjects is not cleared here, so "FrontEnd" lands at id 0 only if the list is empty
		// on entry.
		listObjects.Push( GameObject.Find("FrontEnd") );
	}	
	
	public static bool VCR_Init_RegisterGameObject(GameObject obj)
	{
		foreach(Component child in obj.transform)
		{

			// Keep going through children, thus, the child must have been checked
			// by this loop BEFORE the parent!
			//

			GameObject childObj = child.gameObject;
			VCR_Init_RegisterGameObject(childObj);
		}
		
		// Not all objects have a rigid body...
		//
		Rigidbody rb = null;
		MovingObject mobj = null;
		if ((bool)obj)
		{
			rb = obj.GetComponent(typeof(Rigidbody)) as Rigidbody;
			mobj = obj.GetComponent(typeof(MovingObject)) as MovingObject;
		}
		
		if (!(bool)rb && !(bool)mobj) return false;
			
		Debug.Log( "-- VCR_Init_RegisterGameObject, rigidbody object="+obj.name );			
		
		// The cap includes slot 0, so at most 49 objects are recorded.
		if (listObjects.length >= (int)MaxDefines.MAX_RECORDING_OBJECTS)
		{
			Debug.Log( "WARNING: Object ''" + obj.name + "'' not added to record list.  MAX "
			                         +MaxDefines.MAX_RECORDING_OBJECTS+" reached." );
			return false;
		}
		
		// A duplicate returns true without a new slot. It is checked after the cap, so a duplicate
		// on a full list returns false.
		foreach( object iterObj in listObjects)
		{
			if (iterObj == obj)
				return true;				// Already in list...
		}
		
		int idx = listObjects.Push(obj) - 1;
		if (bRecordMode) listFramesSlow[idx] = new Array();
		return true;
	}
	
	public static void VCR_Init_Finished()
	{
		Debug.Log("-- VCR_Init_Finished");
		
		GameObject gameObj = null;
		
		if (bRecordMode)
		{
			// For recording, register an empty script that will add recording info...
			//
			for( int idx=1; idx<listObjects.length; idx++)
			{
				gameObj = listObjects[idx] as GameObject;
				
				// Ids start at 1 and equal list indices, so recorded frames go to the matching
				// listFramesSlow entry.
				VCRRecordingController script = gameObj.AddComponent(typeof(VCRRecordingController)) as VCRRecordingController;
				script.SetObjId(idx);
				script.SetMinIntervalThreshhold(fInterval);
			}
		}
		else
		{
			// For playback, gather each game object until recording is finished...
			//			
			for( int idx=1; idx<listObjects.length; idx++)
			{
				gameObj = listObjects[idx] as GameObject;
				
				gameObj.AddComponent(typeof(VCRPlaybackController));
			}
			
			// Playback frames are rebuilt from the static lists left by recording, one array per
			// id, replacing recData's own listFramesFast.
			if ( rdata != null && listFramesSlow != null )
			{
				// Convert the object array into a multidimensional array for optimization...
				//
				rdata.listFramesFast = MultiDim.JaggedFrame(listFramesSlow.length);
				for( int i=0; i<listFramesSlow.length; i++)
				{
					rdata.listFramesFast[i] = ((listFramesSlow[i] as Array).ToBuiltin(typeof(RecordingFrame)) as RecordingFrame[]);
				}
			}
		}
	}
	
	// The same VCR functions are used to both record and play back...
	//
	public static void VCR_Run()
	{
		Debug.Log( "-- VCR_Run" );

		bRunning = true;
		// Example: recording started at 12.0 and playback at 100.0. At fixedTime 101.5, Update
		// applies frames with fTime up to 13.5.
		if (bRecordMode) rdata.fStartTime = Time.time;
		else fPlaybackStartTime = Time.time;
	}
	
	public static void VCR_Rewind()
	{
		Debug.Log( "-- VCR_Rewind" );

		if (bRecordMode)
		{
			// Reset all recordings...
			rdata = new RecordingData();
			rdata.listCurFrameIdx = null;	// not needed until playback time
			listFramesSlow = new Array();	// recording time only
			rdata.listPrevFrame = null;		// not needed until playback time

			for( int idx=0; idx<listObjects.Count; idx++ )
				listFramesSlow[idx] = new Array();
				
			// Record the start state of each object...			
			rdata.fStartTime = Time.time;
			for (int idx=1; idx<listObjects.length; idx++)
			{
				GameObject gameObj = listObjects[idx] as GameObject;
				VCRRecordingController script = (gameObj.GetComponentInChildren(typeof(VCRRecordingController)) as VCRRecordingController);
				if ((bool)script)
					OnRecordFrame(script.GetObjId(),script.StoreCurrentFrame());
			}
		}
	}		
	
	public static void VCR_Stop()
	{
		Debug.Log( "-- VCR_Stop" );

		bRunning = false;

		GameObject gameObj = null;
		Component comp = null;

		if (bRecordMode)
		{
			// Kill unique components while retaining shared components...
			//
			foreach( object iterObj in listObjects)
			{
				gameObj = iterObj as GameObject;
				
				if (!(bool)gameObj) continue;
					
				foreach( object components in gameObj.GetComponentsInChildren(typeof(VCRRecordingController)))
				{
					comp = components as Component;
					// Destroy is deferred to the end of the current frame.
					Destroy(comp,0);
				}
			}
		}
		else
		{
			foreach( object iterObj in listObjects)
			{
				gameObj = iterObj as GameObject;
				
				if (!(bool)gameObj) continue;
					
				foreach( object components in gameObj.GetComponentsInChildren(typeof(VCRPlaybackController)))
				{
					comp = components as Component;
					Destroy(comp,0);
				}
			}
		}
	}
	
	public virtual void Update()
	{
		if (!bRunning) return;
		if (bRecordMode) return;
		if (rdata == null) return;
		
		float fPlaybackTime = Time.fixedTime - fPlaybackStartTime + rdata.fStartTime;
		bool bPlaybackCompleted = true;
		
		RecordingFrame currentFrame = null;
		RecordingFrame nextFrame = null;

		// Go through all object lists...
		
		for (int listIdx=0; listIdx<rdata.listFramesFast.Length; listIdx++)
		{		
			// The same index addresses listObjects, listCurFrameIdx and listPrevFrame, so all must
			// line up with listFramesFast.
			RecordingFrame[] frameList = rdata.listFramesFast[listIdx];
			
			//
			// Fetch once at the start of the loop because there's 50 iterations
			// with potentially thousands of frames (i.e. huge CPU/perf waste)
			//
			GameObject obj = (listObjects[listIdx] as GameObject);
			VCRPlaybackController script = null;		// PlaybackController to handle current object
			if ((bool)obj)
				script = (obj.GetComponent(typeof(VCRPlaybackController)) as VCRPlaybackController);
		
			//
			// For efficiency, instead of iterating from 0 each time, just continue where last left off...
			//
			while (true)
			{
				// Every frame whose time has passed is applied in this Update, so playback catches
				// up after a slow frame.
				int frameIdx = rdata.listCurFrameIdx[listIdx];
				if (frameIdx >= frameList.Length)
				{
					// Playback already complete for this object list, break out of while loop to iterate again...
					//
					break;
				}

				//
				// Get newest frame, plus the next frame (if there is one)...
				//
				currentFrame = frameList[frameIdx];
				// nextFrame is null on an object's last frame.
				nextFrame = ((frameIdx+1) >= frameList.Length) ? null : frameList[frameIdx+1];

				//
				// Not yet past the end for at least one frame, therefore, playback is still active...
				//
				bPlaybackCompleted = false;
		
				//
				// If time is up, go to next frame...
				//
				if (currentFrame.fTime > fPlaybackTime)
				{
					//
					// Not enough time elapsed for current frame, break out for next object list...
					//
					break;
				}
				
				//
				// Special case for UI and non-repeatable events...
				//
				if (listIdx == 0)
				{
					//
					// Object 0 is the GUI and this is a special datatype...
					//
					switch (currentFrame.eObject)
					{
						// Targets are found by name with GameObject.Find, so the first object with
						// that name receives the event.
						case RecordingObject.SOUND:
							//
							// Find the game object in the data
							//
							GameObject objSound = GameObject.Find(currentFrame.strTargetObject);
							if ((bool)objSound)
							{
								//
								// Find the sound attached to the object
								//
								CollisionAudio soundScript = (objSound.GetComponentInChildren(typeof(CollisionAudio)) as CollisionAudio);
								if ((bool)soundScript) soundScript.PlaySound();
							}
							break;
						case RecordingObject.OSCILLATOR:
							//
							// Find the game object in the data
							//
							GameObject objOsc = GameObject.Find(currentFrame.strTargetObject);
							if ((bool)objOsc)
							{
								//
								// Find the oscillator attached to the object
								//
								CollisionOscillator oscScript = (objOsc.GetComponentInChildren(typeof(CollisionOscillator)) as CollisionOscillator);
								if ((bool)oscScript) oscScript.Activate();
							}
							break;
						case RecordingObject.ANIMATION:
							//
							// Find the game object in the data
							//
							GameObject objAnim = GameObject.Find(currentFrame.strTargetObject);
							
							if ((bool)objAnim)
							{
								//
								// Find the sprite sheet animation script attached to the object
								//
								SpriteSheetMapAnimation animScript =
                                    (objAnim.GetComponentInChildren(typeof (SpriteSheetMapAnimation)) as
                                     SpriteSheetMapAnimation);
								if ((bool)animScript && currentFrame.strAnimName != null)
								{
									// Play the same animation...									
									animScript.PlayAnimationByName(currentFrame.strAnimName);
								}
							}
							break;
					}
				}
				else
				{
					// An object destroyed during playback has no controller left; its frames are
					// passed over, so playback still completes.
					if ((bool)script) script.UpdateFrame(currentFrame,nextFrame);
				}
				
				//
				// Move to next frame
				//
				rdata.listPrevFrame[listIdx] = currentFrame;
				rdata.listCurFrameIdx[listIdx] = rdata.listCurFrameIdx[listIdx] + 1;
			}
		}
		
		// Completion requires every list to have passed its last frame. Stop runs before the
		// receiver is told, and SendMessage here requires a receiver.
		if (bPlaybackCompleted)
		{
			VCR_Stop();
			
			//
			// Let receiver know that playback is done...
			//
			if (goReceiver != null)
				goReceiver.SendMessage("OnVCRFinished");
		}
		
		return;			
	}
	
	//
	// This function is called to record each new frame.  It adds it
	// to the approprate list to be saved on the object...
	//
	public static void OnRecordFrame(int objId, RecordingFrame frame)
	{
		// Frames arriving while not running are dropped. objId must already have a list in
		// listFramesSlow.
		if (!bRunning) return;
		if (rdata == null) return;
		
		(listFramesSlow[objId] as Array).Push(frame);
	}
	
	public static bool IsPlaybackMode()
	{
		return VCRMode == VCRINITMODE.PLAY;
	}
	
	public static bool IsRecordMode()
	{
		return VCRMode == VCRINITMODE.RECORD;
	}
}
