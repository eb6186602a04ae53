/*
 * Serializable pair of AnimSettings values, one for x and one for y.
 */
using UnityEngine;

[System.Serializable]
public class AnimData {
	public AnimSettings x;
	public AnimSettings y;
	
	public AnimData () {}
}
