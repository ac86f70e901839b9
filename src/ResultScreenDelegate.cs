/*
 * Result screen callbacks for the retry, continue and menu choices.
 */
using UnityEngine;

public interface ResultScreenDelegate{
	void resultScreenRetryClicked();
	void resultScreenContinueClicked();
	void resultScreenMenuClicked();
}
