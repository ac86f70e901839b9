/// <summary>
/// Two parameterless callbacks, one for the menu closing, one for opening.
/// </summary>
public interface GameMenuDelegate
{
	void menuClosed();
	void menuOpened();
}
