/*
 * Credit pickup kinds numbered 1, 2 and 4; no kind has value zero.
 */
using UnityEngine;

public enum CreditType {
	CREDIT		= 1,
	HP			= 2,
	CREDIT_BIG	= 4
}
