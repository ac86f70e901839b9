/// <summary>
/// Two parameterless callbacks, one when a dialog is shown, one when closed.
/// </summary>
public interface DialogManagerDelegate
{
	void dialogShown();
	void dialogClosed();
}
