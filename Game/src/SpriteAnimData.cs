/*
 * Describes one sprite animation: the sprite name of its first frame, frame count, playback rate,
 * loop count, what starts it, what follows it, and hidden per-run playback state.
 */
using System;
using UnityEngine;

[Serializable]
public class SpriteAnimData
{
    public string name;
    public string frameOneSpriteName;
    public int frameCount;
    public float playbackFPS;
    public int loopCount;
    public bool playOnCollision;
    public bool playOnTrigger;
    public string chainToAnim;
    /// <summary>
    /// The fields from here down are hidden from the Inspector; the constructor sets only the four
    /// values above them.
    /// </summary>
    [HideInInspector]
    public int animCurLoop;
    [HideInInspector]
    public float animFrameTime;
    [HideInInspector]
    public float animFrameTimer;
    [HideInInspector]
    public int animCurFrame;
    [HideInInspector]
    public FrameData[] animListFrames;

    public SpriteAnimData()
    {
        frameOneSpriteName = "frame_01";
        frameCount = 1;
        playbackFPS = 10f;
        loopCount = -1;
    }
}
