using System;
using UnityEngine;

/// <summary>
/// A placed object the in-game editor stacks in depth, with its depth truncated to an int.
/// </summary>
[Serializable]
public class StackableObject
{
	public GameObject _object;
	public int _zValue;
	public StackableObject () : base ()
	{
	}
	
}
