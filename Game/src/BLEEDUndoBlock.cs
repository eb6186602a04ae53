/*
 * Holds one undo step: its kind, the target object, and its before and after data.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class BLEEDUndoBlock
{
	public UNDOTYPE type;
	public GameObject obj;
	public object newData;
	public object oldData;
	public BLEEDUndoBlock () : base ()
	{
	}
	
}
