/// <summary>
/// Four sound cues numbered 0 to 3, GENERATOR first, SUCCESS last.
/// </summary>
public enum SND_FF {
	GENERATOR,
	START,
	STOP,
	SUCCESS
}
