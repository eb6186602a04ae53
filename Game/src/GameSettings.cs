/*
 * Holds per-object defaults for game mode, player count and shot count.
 */
using System;
using UnityEngine;

[Serializable]
public class GameSettings : MonoBehaviour
{
	public int gameMode;
	public int numberOfPlayers = 1;
	public int numberOfShots = 3;
	
	public virtual void  Awake()
	{
	}
}
