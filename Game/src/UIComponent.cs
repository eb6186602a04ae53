using System;
using UnityEngine;

/// <summary>
/// One named rectangle of a screen layout. FrontEnd and Hud keep them in their uiComponentHash,
/// keyed by name, and draw and hit-test by the rect.
/// </summary>
[Serializable]
public class UIComponent
{
	public Rect rect;

	public UIComponent(Rect newRect)
	{
		rect = newRect;
	}
}
