/*
 * Picks the display resolution, publishes it through VeldaTro, then instantiates the prefab chosen
 * by launchMode. Off desktop OS X and Windows, or whenever the resolution is Undefined, the
 * resolution comes from the screen width.
 */
using System;
using UnityEngine;

[Serializable]
public class GameLauncher : MonoBehaviour
{
	public LaunchModeEnum launchMode;
	public ResolutionsEnum resolution = ResolutionsEnum.Undefined;
	
	GameObject instance;
	
	public virtual void  Start()
	{
		if((Application.platform!=RuntimePlatform.OSXEditor && 
			Application.platform!=RuntimePlatform.OSXPlayer &&
			Application.platform!=RuntimePlatform.WindowsPlayer &&
			Application.platform!=RuntimePlatform.WindowsEditor) ||	
			resolution==ResolutionsEnum.Undefined)
		{

			// A width of 640 or more maps to 960x640, so a 1136-pixel-wide screen gets 960x640 and
			// a 480-wide one gets 480x320.
			if(Screen.width>=640)
				resolution = ResolutionsEnum.e960x640;
			else
				resolution = ResolutionsEnum.e480x320;
			
		}

		// This is set before any prefab is created, so that objects built from the prefab can read
		// it.
		VeldaTro.SetCurrentResolution(resolution);		
		
		// Any launch mode not listed here creates nothing and leaves instance null.
		switch(launchMode)
		{
		case LaunchModeEnum.LaunchMode_BLEED:
			instance = Instantiate(Resources.Load("BLEEDPrefabs/BLEEDInstance")) as GameObject;
			break;
		case LaunchModeEnum.LaunchMode_Game:
			instance = Instantiate(Resources.Load("FrontEndPrefabs/FrontEnd")) as GameObject;
			break;
		case LaunchModeEnum.LaunchMode_ScreenTest:
			instance = Instantiate(Resources.Load("ScreenTest")) as GameObject;
			break;	
		}
	}
}
