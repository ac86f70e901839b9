/*
 * Level outcome kinds: Success is implicitly 0 and Failed is 1.
 */
using System;

[Flags]
public enum ResultScreenLevelResultTYpe {
	Success,
	Failed
}
