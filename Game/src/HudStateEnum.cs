public enum HudStateEnum
{
	/// <summary>
	/// Undefined is zero: Hud.Update takes an unset state in a test game as the cue to start
	/// TestPlaying.
	/// </summary>
	Undefined,
	TestPlaying,
	TestResults,
	SinglePlayerStart,
	SinglePlayerPlaying,
	MultiplayerStart,
	MultiplayerPlaying,
	MultiplayerHorseStart,
	MultiplayerHorsePlaying,
	OnlineLocalPlayerStart,
	OnlineLocalPlayerPlaying,
	OnlineHorseLocalPlayerStart,
	OnlineHorseLocalPlayerPlaying,
	InstantReplay
}
