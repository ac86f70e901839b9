/// <summary>
/// Settings callbacks for closing, opening and changed values, all parameterless.
/// </summary>
public interface SettingsDelegate {
	void closed();
	void opened();
	void valuesChanged();
}
