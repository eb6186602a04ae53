/*
 * Defines two serializable enums, an intro entry direction and a launch mode.
 */
using UnityEngine;

[System.Serializable]
public enum IntroDirectionEnum {FromLeft, FromRight, FromBottom, None};
[System.Serializable]
public enum LaunchModeEnum {LaunchMode_BLEED, LaunchMode_Game, LaunchMode_ScreenTest};
