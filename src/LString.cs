/*
 * Holds a flat set of public static string keys grouped by topic: menu actions, shop stats and
 * labels, result counters, loading tips, settings toggles, four vessels and eight items with three
 * numbered tiers each, per-level story lines, shop tutorial steps, instructions and character
 * names. Every value except LANG_ID spells its own field name exactly, so a key read from a field
 * and the same text written as a literal are equal strings. The class has no methods and no state
 * beyond these fields. They are static but not readonly, so an assignment anywhere changes the key
 * for every reader.
 */
using UnityEngine;


public class LString
{
    /// <summary>
    /// The only value that differs from its field name: it is lowercase, so code matching against
    /// "LANG_ID" in capitals will not find it.
    /// </summary>
    public static string LANG_ID = "lang_id";
	/// <summary>
	/// Short labels. ON and OFF are separate keys from the combined SOUND_ON_OFF, MUSIC_ON_OFF and
	/// NOTIFICATIONS_ON_OFF keys further down.
	/// </summary>
	public static string PLAY = "PLAY";
	public static string SHOP = "SHOP";
	public static string SETTINGS = "SETTINGS";
	public static string CONTINUE = "CONTINUE";
	public static string RETRY = "RETRY";
	public static string MENU = "MENU";
	public static string ON = "ON";
	public static string OFF = "OFF";
	public static string BACK = "BACK";
	
	/// <summary>
	/// Stat and category labels. ARMOR here is its own key, and sharing a prefix with ARMOR_COCKPIT
	/// and the other armor items creates no link between them.
	/// </summary>
	public static string ARMOR = "ARMOR";
	public static string DEFENSE = "DEFENSE";
	public static string SPEED = "SPEED";
	public static string DAMAGE = "DAMAGE";	
	public static string WEAPONS = "WEAPONS";	
	public static string MODS = "MODS";
	public static string SHIELDS = "SHIELDS";
	
	/// <summary>
	/// Shop action and state labels. Each value is spelled exactly as its field name,
	/// NOT_ENOUGHT_CREDITS included, so anything compared against these keys must use the same
	/// spelling.
	/// </summary>
	public static string VESSEL = "VESSEL";
	public static string UPGRADE = "UPGRADE";
	public static string BUY = "BUY";
	public static string LOCKED = "LOCKED";
	public static string MAXED = "MAXED";
	public static string NOT_ENOUGHT_CREDITS = "NOT_ENOUGHT_CREDITS";
	/// <summary>
	/// A pair of keys for the two directions of a torque limit. Each is an independent key.
	/// </summary>
	public static string TOO_MUCH_TORQUE = "TOO_MUCH_TORQUE";
	public static string TOO_LOW_TORQUE = "TOO_LOW_TORQUE";
	public static string LEVEL = "LEVEL";	
	public static string HANGAR = "HANGAR";
	
	
	/// <summary>
	/// Per-run counters are paired with _TOTAL keys. In the first pair the verbs differ (KILLED
	/// versus DESTROYED_TOTAL), so the total key cannot be formed by appending "_TOTAL" to the
	/// per-run key.
	/// </summary>
	public static string ENEMIES_KILLED = "ENEMIES_KILLED";
	public static string ENEMIES_DESTROYED_TOTAL = "ENEMIES_DESTROYED_TOTAL";
	public static string BUILDINGS_DESTROYED = "BUILDINGS_DESTROYED";
	public static string BUILDINGS_DESTROYED_TOTAL = "BUILDINGS_DESTROYED_TOTAL";
	public static string CREDITS_COLLECTED = "CREDITS_COLLECTED";
	public static string CREDITS_COLLECTED_TOTAL = "CREDITS_COLLECTED_TOTAL";
	public static string TOTAL = "TOTAL";
	public static string LEVEL_CLEARANCE = "LEVEL_CLEARANCE";
	/// <summary>
	/// Two control-mode labels, followed by the two outcome labels for a finished level.
	/// </summary>
	public static string DIRECT_CONTROL = "DIRECT_CONTROL";
	public static string RELATIVE_CONTROL = "RELATIVE_CONTROL";
	public static string RESULT_SUCCESS = "RESULT_SUCCESS";
	public static string RESULT_FAILED = "RESULT_FAILED";
	public static string LOADING = "LOADING";
	
	/// <summary>
	/// Tips run from 1 to 11 with no gap, so they can be walked by index. A twelfth tip needs a new
	/// field named LOADING_TIP_12 with a matching value.
	/// </summary>
	public static string LOADING_TIP_1 = "LOADING_TIP_1";
	public static string LOADING_TIP_2 = "LOADING_TIP_2";
	public static string LOADING_TIP_3 = "LOADING_TIP_3";
	public static string LOADING_TIP_4 = "LOADING_TIP_4";
	public static string LOADING_TIP_5 = "LOADING_TIP_5";
	public static string LOADING_TIP_6 = "LOADING_TIP_6";
	public static string LOADING_TIP_7 = "LOADING_TIP_7";
	public static string LOADING_TIP_8 = "LOADING_TIP_8";
	public static string LOADING_TIP_9 = "LOADING_TIP_9";
	public static string LOADING_TIP_10 = "LOADING_TIP_10";
	public static string LOADING_TIP_11 = "LOADING_TIP_11";
	
	public static string TAP = "TAP";
	
	public static string SOUND_ON_OFF = "SOUND_ON_OFF";
	public static string MUSIC_ON_OFF = "MUSIC_ON_OFF";
	public static string NOTIFICATIONS_ON_OFF = "NOTIFICATIONS_ON_OFF";
	
	
	
	/// <summary>
	/// Each vessel has a base key followed by _1, _2 and _3, four keys per vessel, and the same
	/// pattern repeats for all four vessels.
	/// </summary>
	public static string AVENGER = "AVENGER";
	public static string AVENGER_1 = "AVENGER_1";
	public static string AVENGER_2 = "AVENGER_2";
	public static string AVENGER_3 = "AVENGER_3";
	
	public static string MAXIMUS = "MAXIMUS";
	public static string MAXIMUS_1 = "MAXIMUS_1";
	public static string MAXIMUS_2 = "MAXIMUS_2";
	public static string MAXIMUS_3 = "MAXIMUS_3";
	
	public static string PROTECTOR= "PROTECTOR";
	public static string PROTECTOR_1 = "PROTECTOR_1";
	public static string PROTECTOR_2 = "PROTECTOR_2";
	public static string PROTECTOR_3 = "PROTECTOR_3";
	
	public static string HORNET = "HORNET";
	public static string HORNET_1 = "HORNET_1";
	public static string HORNET_2 = "HORNET_2";
	public static string HORNET_3 = "HORNET_3";
	
	//items
	
	
	public static string ARMOR_COCKPIT = "ARMOR_COCKPIT";
	/// <summary>
	/// The eight items follow the vessel pattern: a base key plus three numbered keys. ENGINES and
	/// the ARMOR_ENGINE and SHIELD_ENGINE keys are separate entries.
	/// </summary>
	public static string ARMOR_COCKPIT_1 = "ARMOR_COCKPIT_1";
	public static string ARMOR_COCKPIT_2 = "ARMOR_COCKPIT_2";
	public static string ARMOR_COCKPIT_3 = "ARMOR_COCKPIT_3";
	
	public static string ARMOR_WINGS = "ARMOR_WINGS";
	public static string ARMOR_WINGS_1 = "ARMOR_WINGS_1";
	public static string ARMOR_WINGS_2 = "ARMOR_WINGS_2";
	public static string ARMOR_WINGS_3 = "ARMOR_WINGS_3";
	
	public static string ARMOR_ENGINE = "ARMOR_ENGINE";
	public static string ARMOR_ENGINE_1 = "ARMOR_ENGINE_1";
	public static string ARMOR_ENGINE_2 = "ARMOR_ENGINE_2";
	public static string ARMOR_ENGINE_3 = "ARMOR_ENGINE_3";
	
	public static string ENGINES = "ENGINES";
	public static string ENGINES_1 = "ENGINES_1";
	public static string ENGINES_2 = "ENGINES_2";
	public static string ENGINES_3 = "ENGINES_3";
		
	public static string SHIELD_FRONT = "SHIELD_FRONT";
	public static string SHIELD_FRONT_1 = "SHIELD_FRONT_1";
	public static string SHIELD_FRONT_2 = "SHIELD_FRONT_2";
	public static string SHIELD_FRONT_3 = "SHIELD_FRONT_3";
	
	public static string SHIELD_ENGINE = "SHIELD_ENGINE";
	public static string SHIELD_ENGINE_1 = "SHIELD_ENGINE_1";
	public static string SHIELD_ENGINE_2 = "SHIELD_ENGINE_2";
	public static string SHIELD_ENGINE_3 = "SHIELD_ENGINE_3";	
	
	public static string SHIELD_TOP = "SHIELD_TOP";
	public static string SHIELD_TOP_1 = "SHIELD_TOP_1";
	public static string SHIELD_TOP_2 = "SHIELD_TOP_2";
	public static string SHIELD_TOP_3 = "SHIELD_TOP_3";		
	
	public static string MAGNET = "MAGNET";
	public static string MAGNET_1 = "MAGNET_1";
	public static string MAGNET_2 = "MAGNET_2";
	public static string MAGNET_3 = "MAGNET_3";
	//story1
	
	public static string STORY_1_1 = "STORY_1_1";
	/// <summary>
	/// Story keys follow STORY_&lt;group&gt;_&lt;line&gt;. The number of lines per group varies
	/// from 2 (for example group 4) to 7 (group 20), so stepping through a group needs that group's
	/// own count.
	/// </summary>
	public static string STORY_1_2 = "STORY_1_2";
	public static string STORY_1_3 = "STORY_1_3";
	//story2
	public static string STORY_2_1 = "STORY_2_1";
	public static string STORY_2_2 = "STORY_2_2";
	public static string STORY_2_3 = "STORY_2_3";
	//story3
	public static string STORY_3_1 = "STORY_3_1";
	public static string STORY_3_2 = "STORY_3_2";
	public static string STORY_3_3 = "STORY_3_3";
	//story4
	public static string STORY_4_1 = "STORY_4_1";
	public static string STORY_4_2 = "STORY_4_2";
	//story5
	public static string STORY_5_1 = "STORY_5_1";
	public static string STORY_5_2 = "STORY_5_2";
	public static string STORY_5_3 = "STORY_5_3";
	//story6
	public static string STORY_6_1 = "STORY_6_1";
	public static string STORY_6_2 = "STORY_6_2";
	//story7
	public static string STORY_7_1 = "STORY_7_1";
	public static string STORY_7_2 = "STORY_7_2";
	public static string STORY_7_3 = "STORY_7_3";
	public static string STORY_7_4 = "STORY_7_4";
	public static string STORY_7_5 = "STORY_7_5";
	//story8
	public static string STORY_8_1 = "STORY_8_1";
	public static string STORY_8_2 = "STORY_8_2";
	//story9
	public static string STORY_9_1 = "STORY_9_1";
	public static string STORY_9_2 = "STORY_9_2";
	//story10
	public static string STORY_10_1 = "STORY_10_1";
	public static string STORY_10_2 = "STORY_10_2";
	public static string STORY_10_3 = "STORY_10_3";
	public static string STORY_10_4 = "STORY_10_4";
	//story11
	public static string STORY_11_1 = "STORY_11_1";
	public static string STORY_11_2 = "STORY_11_2";
	//story12
	public static string STORY_12_1 = "STORY_12_1";
	public static string STORY_12_2 = "STORY_12_2";
	public static string STORY_12_3 = "STORY_12_3";
	//story13
	public static string STORY_13_1 = "STORY_13_1";
	public static string STORY_13_2 = "STORY_13_2";
	public static string STORY_13_3 = "STORY_13_3";
	public static string STORY_13_4 = "STORY_13_4";
	//story14
	public static string STORY_14_1 = "STORY_14_1";
	public static string STORY_14_2 = "STORY_14_2";
	//story15
	public static string STORY_15_1 = "STORY_15_1";
	public static string STORY_15_2 = "STORY_15_2";
	//story16
	public static string STORY_16_1 = "STORY_16_1";
	public static string STORY_16_2 = "STORY_16_2";
	//story17
	public static string STORY_17_1 = "STORY_17_1";
	public static string STORY_17_2 = "STORY_17_2";
	public static string STORY_17_3 = "STORY_17_3";
	//story18
	public static string STORY_18_1 = "STORY_18_1";
	public static string STORY_18_2 = "STORY_18_2";
	public static string STORY_18_3 = "STORY_18_3";
	//story19
	public static string STORY_19_1 = "STORY_19_1";
	public static string STORY_19_2 = "STORY_19_2";
	//story20
	public static string STORY_20_1 = "STORY_20_1";
	public static string STORY_20_2 = "STORY_20_2";
	public static string STORY_20_3 = "STORY_20_3";
	public static string STORY_20_4 = "STORY_20_4";
	public static string STORY_20_5 = "STORY_20_5";
	public static string STORY_20_6 = "STORY_20_6";
	public static string STORY_20_7 = "STORY_20_7";
	/// <summary>
	/// These four keys sit outside the numbered STORY_&lt;group&gt;_&lt;line&gt; scheme.
	/// </summary>
	public static string STORY_EPILOGUE = "STORY_EPILOGUE";
	public static string STORY_GRATULATION_1 = "STORY_GRATULATION_1";
	public static string STORY_GRATULATION_2 = "STORY_GRATULATION_2";
	public static string STORY_INTRO = "STORY_INTRO";
	
	/// <summary>
	/// Tutorial keys take two indices. Step 1 has two parts, while steps 2 and 3 each have only
	/// part 1.
	/// </summary>
	public static string TUTORIAL_SHOP_1_1 = "TUTORIAL_SHOP_1_1";
	public static string TUTORIAL_SHOP_1_2 = "TUTORIAL_SHOP_1_2";
	public static string TUTORIAL_SHOP_2_1 = "TUTORIAL_SHOP_2_1";	
	public static string TUTORIAL_SHOP_3_1 = "TUTORIAL_SHOP_3_1";

	/// <summary>
	/// Instruction keys run from 1 to 5 without gaps.
	/// </summary>
	public static string INSTRUCTIONS_1 = "INSTRUCTIONS_1";
	public static string INSTRUCTIONS_2 = "INSTRUCTIONS_2";
	public static string INSTRUCTIONS_3 = "INSTRUCTIONS_3";
	public static string INSTRUCTIONS_4 = "INSTRUCTIONS_4";
	public static string INSTRUCTIONS_5 = "INSTRUCTIONS_5";
	
	
	
	
	/// <summary>
	/// Four name keys, one per character role.
	/// </summary>
	public static string NAME_GENERAL = "NAME_GENERAL";
	public static string NAME_PILOT = "NAME_PILOT";
	public static string NAME_MIDBOSS = "NAME_MIDBOSS";
	public static string NAME_BOSS = "NAME_BOSS";
}
