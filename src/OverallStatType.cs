/// <summary>
/// Five overall stat kinds, implicitly numbered 0 to 4 in order.
/// </summary>
public enum OverallStatType {
	Damage,
	Defense,
	Weight,
	Strength,
	Torque
}
