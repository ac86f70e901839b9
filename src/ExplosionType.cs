/// <summary>
/// Six explosion kinds numbered 0 to 5; SHOT is the zero default.
/// </summary>
public enum ExplosionType {
	SHOT 		= 0,
	ENEMY_01	= 1,
	ENEMY_02	= 2,
	ENEMY_03	= 3,
	DEBRIS 		= 4,
	FRAGMENT	= 5
}
