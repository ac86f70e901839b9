/// <summary>
/// Eight combo sound cues, implicitly numbered 0 to 7 in declaration order.
/// </summary>
public enum SND_COMBO {
	KILLING_SPREE,
	OWNAGE,
	MEGAKILL,
	ULTRAKILL,
	DOMINATING,
	RAMPAGE,
	UNSTOPPABLE,
	GODLIKE
}
