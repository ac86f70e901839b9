/// <summary>
/// Two scale kinds: PLAYER is implicitly 0 and GAME is 1.
/// </summary>
public enum ScaleType {
	PLAYER,
	GAME
}
