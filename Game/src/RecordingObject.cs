/// <summary>
/// The kind of event a special frame in VCR slot 0 carries; playback replays it on the object named
/// in the frame.
/// </summary>
public enum RecordingObject
{
	SOUND,
	OSCILLATOR,
	ANIMATION
}
