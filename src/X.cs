/*
 * Holds the game's single player profile: screen scale ratios, credits, level and tutorial
 * progress, sound and control settings, and the shop inventory of weapons, armor, mods and engine,
 * plus fixed upgrade weight tables. The first read of X.i builds the object and loads
 * localization. It then either restores the inventory and settings from a binary save file or
 * builds the default inventory, and finally sums per-stat maxima into maxStatsSum. Stat getters
 * walk the purchased levels in inventoryItems to derive damage, armor, torque, weight and speed,
 * and static helpers open result, menu and story dialog windows and play sounds. saveData flattens
 * the jagged inventory into SaveLoad and writes it in the exact order loadData reads it back.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Reflection;
using UnityEngine;

public class X {

	/// <summary>
	/// The balance changes only through normeraAddCredits and removeCredits, and is copied to and
	/// from SaveLoad on save and load; a new profile starts at 400.
	/// </summary>
	private int credits;

	/// <summary>
	/// Screen size in pixels, captured once in the constructor and not refreshed if the screen
	/// changes later.
	/// </summary>
	public float WIDTH,HEIGHT;
	public float BASE_WIDTH,BASE_HEIGHT;
	
	/// <summary>
	/// Screen size divided by the 720x1280 base layout; e.g. a 1080x1920 screen gives 1.5 for both
	/// ratios.
	/// </summary>
	public float ratioW,ratioH;
	/// <summary>
	/// Zero-based: the result screen shows Level+1, and the story lookup builds its field name from
	/// Level+1.
	/// </summary>
	public int Level;
	public int totalCoins,totalKills;
	public bool tutorial_1_completed;
	public bool tutorial_2_completed;
	public bool tutorial_3_completed;
	
	/// <summary>
	/// Upgrade level per armor part, with -1 meaning none; the part is the row of
	/// armorUpgradeWeight and the level is the column.
	/// </summary>
	public int[] armorUpgrade;
	public float[,] armorUpgradeWeight;
	
	/// <summary>
	/// Index into the first dimension of primaryWeaponWeight and into primaryUpgrade, with -1
	/// meaning nothing equipped.
	/// </summary>
	public int primaryEquipped;
	public int[] primaryUpgrade;
	public float[,] primaryWeaponWeight;
	
	public int secondaryEquipped;
	public int[] secondaryUpgrade;
	public float[,] secondaryWeaponWeight;
	
	public int engineEquipped;
	public int[] engineUpgrade;
	public float[,] engineTorque;
	
	/// <summary>
	/// -1 means no shield; otherwise it indexes shieldWeight and shieldUpgradeValue.
	/// </summary>
	public int shieldUpgrade;
	public float[] shieldUpgradeValue;
	public float[] shieldWeight;
	
	public int shieldGeneratorUpgrade;
	public float[] shieldGeneratorUpgradeValue;
	public float[] shieldGeneratorWeight;
	
	public float shipWeight;
	
	/// <summary>
	/// One total per OverallStatType, filled by setupMaxStats.
	/// </summary>
	public static float[] maxStatsSum;
	/// <summary>
	/// Scratch value reused by setupMaxStats for the maximum of one stat over an item's levels.
	/// </summary>
	public static float maxStat;
	
	public bool showStartDialog = true;
	[HideInInspector]public X.ControlStyle controlStyleSetting;
	[HideInInspector]public X.Setting soundsSetting;
	[HideInInspector]public X.Setting musicSetting;
	
	/// <summary>
	/// Jagged array indexed first by (int)InventoryItemType, then by slot within that type.
	/// </summary>
	public InventoryItem[][] inventoryItems;
	
	/// <summary>
	/// Staging area used in both directions: saveData copies the profile in here before
	/// serializing, and loadData fills it before parseLoadedData copies it back into the instance.
	/// </summary>
	public static class SaveLoad{
		
		public static X.ControlStyle controlStyle;
		public static X.Setting sounds,music;
		public static int credits,Level,totalCoins,totalKills;
		public static bool tutorial_1_completed;
		public static bool tutorial_2_completed;
		public static bool tutorial_3_completed;
		public static List<InventoryItem> saveData = new List<InventoryItem>();
		/// <summary>
		/// Slot count per InventoryItemType in enum order, which lets parseLoadedData cut the flat
		/// saveData list back into the jagged inventory.
		/// </summary>
		public static List<int> arrayLengths = new List<int>();
	}
	
	public enum ControlStyle{
		Absolute,
		Relative
	}
	
	public enum Setting{
		Off,
		On
	}
	
	/// <summary>
	/// The numeric values index inventoryItems and fix the order in which items are saved, so
	/// reordering them breaks existing save files and the fixed sizes in setUpgrades.
	/// </summary>
	public enum InventoryItemType{
		WeaponPrimary,
		WeaponSecondary,
		Armor,
		Mods,
		Engine
	}
	
	public enum EquipItem {
		Minigun,
		Laser,
		Plasma,
		Rockets,
		Shields_Edge,
		Shields_Top,
		Shields_Front,
		Armor_Cabin,
		Armor_Wings,
		Armor_Motor,
		Magnet,
		Engines
	}
	
	/// <summary>
	/// One line of a story dialog: a localization key, and the face name parsed from the text after
	/// '['.
	/// </summary>
	public struct StoryItem {
		public string stringID;
		public string face;
	}
	
	private static X instance = null;
	/// <summary>
	/// Lazily creates the profile and runs setUpgrades on the first read; the setter replaces the
	/// profile without running any setup.
	/// </summary>
	public static X i
    {
        get
        {
            if (instance == null){
				
				instance = new X();
				instance.setUpgrades();
			}
            return instance;
        }
		set{
			instance = value;
		}
    }
	
	/// <summary>
	/// Registers itself as the instance first, so that setUpgrades, which reaches the profile
	/// through X.i and instance while loading, finds this object instead of creating another one.
	/// Calling the constructor directly does not run setUpgrades, which leaves inventoryItems null.
	/// </summary>
	public X(){
		instance=this;
		WIDTH = Screen.width;
		HEIGHT = Screen.height;
		BASE_WIDTH = 720;
		BASE_HEIGHT = 1280;
		ratioW = (float)Screen.width/BASE_WIDTH;
		ratioH = (float)Screen.height/BASE_HEIGHT;
	}
	
	/// <summary>
	/// Reading X.i here can trigger the whole first-time setup, including loading the save.
	/// </summary>
	public static bool isSoundOn() {
		return i.soundsSetting == Setting.On;
	}
	
	public static bool isMusicOn() {
		return i.musicSetting == Setting.On;
	}
	
	/// <summary>
	/// Looks the item up in InventoryItem.equipToInventoryItems by its EquipItem, so the map must
	/// already hold that item.
	/// </summary>
	public static int getNormeraPrimaryStat(EquipItem item)
	{
		return InventoryItem.equipToInventoryItems[item].getPrimaryStatValue();
	}
	
	public static int getNormeraItemLevel(EquipItem item)
	{
		return InventoryItem.equipToInventoryItems[item].getCurrentLevelPurchased();
	}
	
	
	public static int getNormeraItemProgressLevel(EquipItem item)
	{
	
		return InventoryItem.equipToInventoryItems[item].getCurrentLevelProgress();
	}
	public void normeraAddCredits(int val){
		credits+=val;
	}
	/// <summary>
	/// Does nothing when sounds are off or the name is null or empty; otherwise it plays the FMOD
	/// Studio event "event:/"+name once at the world origin with the given volume.
	/// </summary>
	public static void playSound(string name,float vol){
		
		if (isSoundOn() && name != null && name != string.Empty) {
			FMOD_StudioSystem.instance.PlayOneShot("event:/" + name,Vector3.zero, vol);
		}
	}
	
	/// <summary>
	/// The success flag picks the Success or Failed result before the five values are filled in and
	/// the badge animates; the level shown is Level+1 because Level is zero-based.
	/// </summary>
	public static void createNormeraResultWindow(ResultScreenDelegate theDelegate,bool success,int credits,int credits_total,
		int killed, int killed_total,int structures) {
		ResultScreen w = ResultScreen.createWindow(theDelegate);
		w.centerWindow();
		w.setLevelResult((success)?ResultScreenLevelResultTYpe.Success:ResultScreenLevelResultTYpe.Failed);
		w.setLevelNumber(X.i.Level+1);
		w.setValue(ResultScreenItemType.Credits_Collected,credits);
		w.setValue(ResultScreenItemType.Credits_Collected_Total,credits_total);
		w.setValue(ResultScreenItemType.Enemies_Killed,killed);
		w.setValue(ResultScreenItemType.Enemies_Killed_Total,killed_total);
		w.setValue(ResultScreenItemType.Structures_Destroyed,structures);
		w.animateBadge();
	}
	
	public static GameMenu createNormeraGameMenu(GameMenuDelegate _delegate){
		
		// The prefab is loaded from Resources by its path and placed at z -100.
		GameObject win = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/GameMenu"),new Vector3(0,0,-100),Quaternion.identity);
		GameMenu gameMenu = win.GetComponent<GameMenu>();
		gameMenu.setDelegate(_delegate);
		return gameMenu;
	}
	
	/// <summary>
	/// Finds the story by reflection: a public static string field of DialogManager named
	/// STORY_&lt;level&gt;_1, so Level 0 looks up STORY_1_1. If no such field exists, GetField
	/// returns null, the GetValue call throws, and the method returns without adding dialogs.
	/// </summary>
	public static void createNormeraStartDialogIfNeeded(Transform transformParent,DialogManagerDelegate theDelegate){
		
	
		DialogManager mngr = DialogManager.createWindow(transformParent);
		mngr.setDelegate(theDelegate);
		// Dividing by ratioW converts the screen back to base-layout units; e.g. a 1440x2560
		// screen with ratioW 2 gives 720x1280.
		mngr.setWindowSize(new Vector2((float)Screen.width/X.i.ratioW,(float)Screen.height/X.i.ratioW));
		
		Type type = typeof(DialogManager);
		string fieldName = string.Empty;
		string display = string.Empty;
		string text_ID= string.Empty;
		bool success= true;
		
		try{
			fieldName ="STORY_"+(X.i.Level+1)+"_1";
			FieldInfo fieldInfo = type.GetField(fieldName);
			display = (string)fieldInfo.GetValue(null);
			text_ID = display; 
		}catch (Exception e) {

			success=false;
		}
	
		if(!success){return;}
		StoryItem[] story = seperateStoryID(text_ID);
		if(story != null){
			// Inside this loop i is the int index, so the profile is reached through X.i.
			for(int i=0;i<story.Length;i++){
					
					// The parsed face has lost its brackets, so they are added back before
					// comparing. The pilot and general faces speak from the left and every other
					// face from the right.
					string face = "["+story[i].face+"]";
					DialogManager.DialogOrientation orientation;
					if(face.Equals(DialogManager.FACE_PILOT) ||
						face.Equals(DialogManager.FACE_GENERAL)
					){
						orientation = DialogManager.DialogOrientation.Left;
					}else{
						orientation = DialogManager.DialogOrientation.Right;
					}
					mngr.addDialog((X.i.Level+1),orientation,story[i].face,LocalizationManager.i.GetText(story[i].stringID));
				}
			
		
			mngr.initData("wat",false);
			mngr.show();
			// A story with a single line makes the window transparent.
			if(story.Length==1){
				mngr.setTransparent(true);
			}
		}
	}
	
	/// <summary>
	/// Works like the start dialog, but takes the text ID from the caller, passes level 0 to each
	/// addDialog and calls showForced instead of show.
	/// </summary>
	public static void createNormeraDialog(Transform transformParent,DialogManagerDelegate theDelegate,string text_ID){
		
		DialogManager mngr = DialogManager.createWindow(transformParent);
		mngr.setDelegate(theDelegate);
		mngr.setWindowSize(new Vector2((float)Screen.width/X.i.ratioW,(float)Screen.height/X.i.ratioW));
		StoryItem[] story = seperateStoryID(text_ID);
		if(story != null){
			for(int i=0;i<story.Length;i++){
					
					string face = "["+story[i].face+"]";
					DialogManager.DialogOrientation orientation;
					if(face.Equals(DialogManager.FACE_PILOT) ||
						face.Equals(DialogManager.FACE_GENERAL)
					){
						orientation = DialogManager.DialogOrientation.Left;
					}else{
						orientation = DialogManager.DialogOrientation.Right;
					}
					mngr.addDialog(0,orientation,story[i].face,LocalizationManager.i.GetText(story[i].stringID));
				}
			
		
			mngr.initData("wat",false);
			mngr.showForced();
			if(story.Length==1){
				mngr.setTransparent(true);
			}
		}
	}
	
	/// <summary>
	/// Splits an ID such as "KEY_A[PILOT]" at DialogManager.SEPARATOR into sections, then splits
	/// each section at '['. The part before it becomes the localization key and the rest, with ']'
	/// removed, becomes the face, giving stringID "KEY_A" and face "PILOT". A null ID, or any
	/// section without '[', throws inside the try and turns the whole result into null, which the
	/// callers treat as nothing to show.
	/// </summary>
	private static StoryItem[] seperateStoryID(string ID){
		
		StoryItem[] array = null;
		try{
			string[] sections = ID.Split (DialogManager.SEPARATOR);
			array = new StoryItem[sections.Length];
			int i=0;
			foreach (string section in sections) {
				string[] aux = section.Split (new char[]{'['});
				string faceStr = aux[1].Replace("]",string.Empty);
				array[i].stringID=aux[0];
				array[i].face = faceStr;		
				i++;
			}
		}catch(Exception e){
			array=null;
		}	
		return array;
	}
	
	public bool hasCredits(int price) {
		return (credits >= price);
	}

	/// <summary>
	/// Deducts only when the balance covers val; otherwise the balance is left unchanged and the
	/// method returns false.
	/// </summary>
	public bool removeCredits(int val) {
		if (hasCredits(val)) {
			credits -= val;
			return true;
		}
		return false;
	}

	public int getCredits() {
		return credits;
	}
	
	
	/// <summary>
	/// Multiplies damage by a per-weapon factor: 20 for Minigun, 10 for Plasma and Laser, 1 for
	/// Rockets; any other EquipItem gives 0. E.g. damage 4 on a Minigun gives 80.
	/// </summary>
	public static int convertDMGtoDPS(int dmg,EquipItem ei){
		int dps=0;
		switch(ei){
			case EquipItem.Plasma: dps=dmg*10;break;
			case EquipItem.Minigun: dps=dmg*20;break;
			case EquipItem.Laser: dps=dmg*10;break;
			case EquipItem.Rockets: dps=dmg*1;break;
		}
		return  dps;
	}
	
	/// <summary>
	/// Adds the DPS of every purchased primary weapon, then of the single secondary slot, reading
	/// each item's WeaponPrimaryDmg stat.
	/// </summary>
	public int getCurrentDmg(){
		int dmg=0;
		for(int i=0;i<inventoryItems[(int)InventoryItemType.WeaponPrimary].Length;i++){
			if(inventoryItems[(int)InventoryItemType.WeaponPrimary][i].stateOfCurrentLevelHasFlag(ItemShopState.Purchased)){
				dmg+= convertDMGtoDPS(inventoryItems[(int)InventoryItemType.WeaponPrimary][i].getStatValue(Stats.WeaponPrimaryDmg),inventoryItems[(int)InventoryItemType.WeaponPrimary][i].getEquipItem());
			}
		}
		
		// Only index 0 of the secondary weapons is counted; the fresh inventory has just that one
		// slot.
		if(inventoryItems[(int)InventoryItemType.WeaponSecondary][0].stateOfCurrentLevelHasFlag(ItemShopState.Purchased)){
			dmg+= convertDMGtoDPS(inventoryItems[(int)InventoryItemType.WeaponSecondary][0].getStatValue(Stats.WeaponPrimaryDmg),inventoryItems[(int)InventoryItemType.WeaponSecondary][0].getEquipItem());
		}
		return dmg;
	}
	
	public int getCurrentArmor(){
		int armor=0;
		for(int i=0;i<inventoryItems[(int)InventoryItemType.Armor].Length;i++){
			if(inventoryItems[(int)InventoryItemType.Armor][i].stateOfCurrentLevelHasFlag(ItemShopState.Purchased)){
				armor+= inventoryItems[(int)InventoryItemType.Armor][i].getStatValue(Stats.ArmorDefense);
			}
		}
		
		// Length - 1 leaves out the last Mods slot, which is the Magnet in the fresh inventory, so
		// only the three shields add ShieldDefense.
		for(int i=0;i<inventoryItems[(int)InventoryItemType.Mods].Length - 1;i++){
			if(inventoryItems[(int)InventoryItemType.Mods][i].stateOfCurrentLevelHasFlag(ItemShopState.Purchased)){
				armor+= inventoryItems[(int)InventoryItemType.Mods][i].getStatValue(Stats.ShieldDefense);
			}
		}
		return armor;
	}
	
	public int getCurrentTorque(){
		int torque=0;
		int inventory_index = (int)InventoryItemType.Engine;
		for(int i=0;i<inventoryItems[inventory_index].Length;i++){
			if(inventoryItems[inventory_index][i].stateOfCurrentLevelHasFlag(ItemShopState.Purchased)){
				torque+= inventoryItems[inventory_index][i].getStatValue(Stats.EngineTorque);
			}
		}
		return torque;
	}
	
	/// <summary>
	/// Can be negative when the purchased gear weighs more than the engine gives in torque.
	/// </summary>
	public int getCurrentSpeed(){
		return getCurrentTorque() - getCurrentWeight();
	}
	
	/// <summary>
	/// Sums the weight of purchased weapons, armor and shields; Engine items and the last Mods slot
	/// are not counted.
	/// </summary>
	public int getCurrentWeight(){
		int weight=0;
		
			for(int i=0;i<X.i.inventoryItems[(int)InventoryItemType.WeaponPrimary].Length;i++){
				if(inventoryItems[(int)InventoryItemType.WeaponPrimary][i].stateOfCurrentLevelHasFlag(ItemShopState.Purchased)){
					weight+= inventoryItems[(int)InventoryItemType.WeaponPrimary][i].getStatValue(Stats.WeaponPrimaryWeight);
				}
			}
		//weapon seconrary weapons
			for(int i=0;i<X.i.inventoryItems[(int)InventoryItemType.WeaponSecondary].Length;i++){
				if(inventoryItems[(int)InventoryItemType.WeaponSecondary][i].stateOfCurrentLevelHasFlag(ItemShopState.Purchased)){
					weight+= inventoryItems[(int)InventoryItemType.WeaponSecondary][i].getStatValue(Stats.WeaponPrimaryWeight);
				}
			}
			
		//armor and mods
			for(int i=0;i<X.i.inventoryItems[(int)InventoryItemType.Armor].Length;i++){
				if(inventoryItems[(int)InventoryItemType.Armor][i].stateOfCurrentLevelHasFlag(ItemShopState.Purchased)){
					weight+= inventoryItems[(int)InventoryItemType.Armor][i].getStatValue(Stats.ArmorWeight);
				}
			}
			
			for(int i=0;i<X.i.inventoryItems[(int)InventoryItemType.Mods].Length - 1;i++){
				if(inventoryItems[(int)InventoryItemType.Mods][i].stateOfCurrentLevelHasFlag(ItemShopState.Purchased)){
					weight+= inventoryItems[(int)InventoryItemType.Mods][i].getStatValue(Stats.ShieldWeight);
				}
			}
		return weight;
	}
	
	/// <summary>
	/// Returns the Weight total from maxStatsSum, truncated to an int.
	/// </summary>
	public int getMaxSpeed(){
		return (int)maxStatsSum[(int)OverallStatType.Weight];
	}
	
	/// <summary>
	/// Order matters here. maxStatsSum is allocated before setupMaxStats adds into it, and
	/// localization is set up before the inventory is built or reloaded. The inventory and settings
	/// come from the save file when loadData succeeds and from the defaults below otherwise; either
	/// way the max stats and the fixed weight tables are set afterwards.
	/// </summary>
	private void setUpgrades() {
		maxStatsSum = new float[Enum.GetNames(typeof(OverallStatType)).Length];
		LocalizationManager.i.init(LocalizationManager.GetApplicationSystemLanguage().ToString());
		
		
		if(!loadData()){
			// Inicializar array de cada InventoryItemType
			inventoryItems = new InventoryItem[Enum.GetNames(typeof(InventoryItemType)).Length][];
			// The count 5 and the sizes below follow InventoryItemType order: 3 primary weapons, 1
			// secondary, 3 armor parts, 4 mods and 1 engine.
			for (int i = 0; i < 5; i++) {
				switch (i) {
					case 0:
						inventoryItems[i] = new InventoryItem[3];
						break;
					case 1:
						inventoryItems[i] = new InventoryItem[1];
						break;
					case 2:
						inventoryItems[i] = new InventoryItem[3];
						break;
					case 3:
						inventoryItems[i] = new InventoryItem[4];
						break;
					case 4:
						inventoryItems[i] = new InventoryItem[1];

						break;
				}
			}
			
			//WEAPONS PRIMARY
			InventoryItemType itemType = InventoryItemType.WeaponPrimary;
			
			inventoryItems[(int)itemType][0] = new InventoryItem(LString.MAXIMUS, itemType, 15, "Ship_minigun_", X.EquipItem.Minigun, "Content_1", "MAXIMUS_", 1);
			// Fifteen states, matching the 15 passed to the constructor.
			inventoryItems[(int)itemType][0].setStates(new ItemShopState[]{
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
			});
			
			inventoryItems[(int)itemType][0].setUpgradeStats(Stats.WeaponPrimaryDmg, PlayerData.MinigunDmg);
			inventoryItems[(int)itemType][0].setUpgradeStats(Stats.WeaponPrimaryWeight, PlayerData.MinigunWeight);
			
			inventoryItems[(int)itemType][0].setPrices(PlayerData.MinigunPrices);
			inventoryItems[(int)itemType][0].setIcons(new string[] { "weapon1upg1", "weapon1upg2", "weapon1upg3" }); 

			inventoryItems[(int)itemType][1] = new InventoryItem(LString.PROTECTOR, itemType, 15, "Ship_laser_", X.EquipItem.Laser, "Content_1", "PROTECTOR_", 2);
			inventoryItems[(int)itemType][1].setStates(new ItemShopState[]{
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available
			});
			inventoryItems[(int)itemType][1].setUpgradeStats(Stats.WeaponPrimaryDmg, PlayerData.PlasmaDmg);
			inventoryItems[(int)itemType][1].setUpgradeStats(Stats.WeaponPrimaryWeight, PlayerData.PlasmaWeight);
			inventoryItems[(int)itemType][1].setPrices(PlayerData.PlasmaPrices);
			inventoryItems[(int)itemType][1].setIcons(new string[] { "laser 1B", "laser 2B", "laser 3B" }); 

			inventoryItems[(int)itemType][2] = new InventoryItem(LString.AVENGER, itemType, 15, "Ship_plasma_", X.EquipItem.Plasma, "Content_1", "AVENGER_", 0);
			// Level 0 of this item starts Purchased, so a new profile owns this primary weapon
			// from the start.
			inventoryItems[(int)itemType][2].setStates(new ItemShopState[]{
				ItemShopState.Available | ItemShopState.Purchased,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available
			});
			inventoryItems[(int)itemType][2].setUpgradeStats(Stats.WeaponPrimaryDmg, PlayerData.LaserDmg);
			inventoryItems[(int)itemType][2].setUpgradeStats(Stats.WeaponPrimaryWeight, PlayerData.LaserWeight);
			inventoryItems[(int)itemType][2].setPrices(PlayerData.LaserPrices);
			inventoryItems[(int)itemType][2].setIcons(new string[] { "plasma 1B", "plasma 2B", "plasma 3B" }); 		
			
			//WEAPONS SECONDARY
			itemType = InventoryItemType.WeaponSecondary;
			inventoryItems[(int)itemType][0] = new InventoryItem(LString.HORNET, itemType, 15, "Ship_rocketlauncher_", X.EquipItem.Rockets, "Content_1", "HORNET_", 3);
			inventoryItems[(int)itemType][0].setStates(new ItemShopState[]{
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available,
				ItemShopState.Available
			});
			inventoryItems[(int)itemType][0].setUpgradeStats(Stats.WeaponPrimaryDmg, PlayerData.RocketDmg);
			inventoryItems[(int)itemType][0].setUpgradeStats(Stats.WeaponPrimaryWeight, PlayerData.RocketWeight);
			inventoryItems[(int)itemType][0].setPrices(PlayerData.RocketPrices);
			inventoryItems[(int)itemType][0].setIcons(new string[] { "rockets 1B", "rockets2_1B", "rockets3B" }); 	

			//MODS
			   itemType = InventoryItemType.Mods;
			   
			   inventoryItems[(int)itemType][0] = new InventoryItem(LString.SHIELD_ENGINE, itemType, 15, "Ship_shield_E_", X.EquipItem.Shields_Edge, "Content_2", "SHIELD_ENGINE_", 2);
				inventoryItems[(int)itemType][0].setStates(new ItemShopState[]{
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available
				});
				inventoryItems[(int)itemType][0].setUpgradeStats(Stats.ShieldDefense,PlayerData.ShieldEngineDefense);
				inventoryItems[(int)itemType][0].setUpgradeStats(Stats.ShieldWeight, PlayerData.ShieldEngineWeight);
				inventoryItems[(int)itemType][0].setPrices(PlayerData.ShieldEnginePrices);
				inventoryItems[(int)itemType][0].setIcons(new string[] { "shields_engine1_B", "shields_engine2_B", "shields_engine3_B" }); 
			
			   inventoryItems[(int)itemType][1] = new InventoryItem(LString.SHIELD_TOP, itemType, 15, "Ship_shield_T_", X.EquipItem.Shields_Top, "Content_2", "SHIELD_TOP_", 1);
				inventoryItems[(int)itemType][1].setStates(new ItemShopState[]{
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available
				});
				inventoryItems[(int)itemType][1].setUpgradeStats(Stats.ShieldDefense,PlayerData.ShieldTopDefense);
				inventoryItems[(int)itemType][1].setUpgradeStats(Stats.ShieldWeight, PlayerData.ShieldTopWeight);
				inventoryItems[(int)itemType][1].setPrices(PlayerData.ShieldTopPrices);
				inventoryItems[(int)itemType][1].setIcons(new string[] { "shields_top1_B", "shields_top2_B", "shields_top3_B" }); 
				
				inventoryItems[(int)itemType][2] = new InventoryItem(LString.SHIELD_FRONT, itemType, 15, "Ship_shield_F_", X.EquipItem.Shields_Front, "Content_2", "SHIELD_FRONT_", 0);
				inventoryItems[(int)itemType][2].setStates(new ItemShopState[]{
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available
				});
				inventoryItems[(int)itemType][2].setUpgradeStats(Stats.ShieldDefense,PlayerData.ShieldFrontDefense);
				inventoryItems[(int)itemType][2].setUpgradeStats(Stats.ShieldWeight, PlayerData.ShieldFrontWeight);
				inventoryItems[(int)itemType][2].setPrices(PlayerData.ShieldFrontPrices);
				inventoryItems[(int)itemType][2].setIcons(new string[] { "shields_lod1_B", "shields_lod2_B", "shields_lod3_B" }); 
				
				// Passes null where the other items pass a name prefix, and gets five states to
				// match the 5 given here.
				inventoryItems[(int)itemType][3] = new InventoryItem(LString.MAGNET, itemType, 5, null, X.EquipItem.Magnet, "Content_0", "MAGNET_",	4);
				inventoryItems[(int)itemType][3].setStates(new ItemShopState[]{
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available
				});
				inventoryItems[(int)itemType][3].setUpgradeStats(Stats.MagnetStrength,PlayerData.MagnetStrength);
				inventoryItems[(int)itemType][3].setPrices(PlayerData.MagnetPrices);
				inventoryItems[(int)itemType][3].setIcons(new string[] { "Magnet_B", "Magnet_B", "Magnet_B" });
				
				
				
			//Armor
				itemType = InventoryItemType.Armor;
				inventoryItems[(int)itemType][0] = new InventoryItem(LString.ARMOR_COCKPIT, itemType, 15, "cabin_armor_", X.EquipItem.Armor_Cabin, "Content_0", "ARMOR_COCKPIT_", 1);
				inventoryItems[(int)itemType][0].setStates(new ItemShopState[]{
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available
				});
				inventoryItems[(int)itemType][0].setUpgradeStats(Stats.ArmorDefense,PlayerData.ArmorCockpitDefense);
				inventoryItems[(int)itemType][0].setUpgradeStats(Stats.ArmorWeight,PlayerData.ArmorCockpitWeight);
				inventoryItems[(int)itemType][0].setPrices(PlayerData.ArmorCockpitPrices);
				inventoryItems[(int)itemType][0].setIcons(new string[] { "cabin1_armorX", "cabin2_armorX", "cabin3_armorX" });

				inventoryItems[(int)itemType][1] = new InventoryItem(LString.ARMOR_WINGS, itemType, 15, "wings_armor_", X.EquipItem.Armor_Wings, "Content_0", "ARMOR_WINGS_", 2);
				inventoryItems[(int)itemType][1].setStates(new ItemShopState[]{
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available
				});
				inventoryItems[(int)itemType][1].setUpgradeStats(Stats.ArmorDefense, PlayerData.ArmorWingsDefense);
				inventoryItems[(int)itemType][1].setUpgradeStats(Stats.ArmorWeight, PlayerData.ArmorWingsWeight);
				inventoryItems[(int)itemType][1].setPrices(PlayerData.ArmorWingsPrices);
				inventoryItems[(int)itemType][1].setIcons(new string[] { "wingArmor_1", "wingArmor_2", "wingArmor_3" }); 

				inventoryItems[(int)itemType][2] = new InventoryItem(LString.ARMOR_ENGINE, itemType, 15, "motor_armor_", X.EquipItem.Armor_Motor, "Content_0", "ARMOR_ENGINE_", 3);
				inventoryItems[(int)itemType][2].setStates(new ItemShopState[]{
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available
				});
				inventoryItems[(int)itemType][2].setUpgradeStats(Stats.ArmorDefense, PlayerData.ArmorEngineDefense);
				inventoryItems[(int)itemType][2].setUpgradeStats(Stats.ArmorWeight, PlayerData.ArmorEngineWeight);
				inventoryItems[(int)itemType][2].setPrices(PlayerData.ArmorEnginePrices);
				inventoryItems[(int)itemType][2].setIcons(new string[] { "motorarmor_1B", "motorarmor_2B", "motorarmor_3B" }); 

			//Engine
				itemType = InventoryItemType.Engine;
				inventoryItems[(int)itemType][0] = new InventoryItem(LString.ENGINES, itemType, 15, "engine_", X.EquipItem.Engines, "Content_0", "ENGINES_", 0);
				// The engine also starts with level 0 purchased.
				inventoryItems[(int)itemType][0].setStates(new ItemShopState[]{
					ItemShopState.Available | ItemShopState.Purchased,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available,
					ItemShopState.Available
				});
				inventoryItems[(int)itemType][0].setUpgradeStats(Stats.EngineTorque, PlayerData.EnginesTorque);
				inventoryItems[(int)itemType][0].setUpgradeStats(Stats.EngineWeight, PlayerData.EnginesWeight);
				inventoryItems[(int)itemType][0].setPrices(PlayerData.EnginesPrices);
				inventoryItems[(int)itemType][0].setIcons(new string[] { "motor_1B", "motor_2B", "motor_3B" }); 
				
			//Assigns the array of icons for the motorArmor in the engines section
			inventoryItems[(int)InventoryItemType.Armor][2].setRelativeIconsForItem(inventoryItems[(int)InventoryItemType.Engine][0]);

			
			controlStyleSetting = ControlStyle.Relative;
			soundsSetting = Setting.On;
			musicSetting = Setting.On;
			// Starting balance for a new profile.
			credits = 400;
		}else{
			// Settings, credits, level and tutorial flags come from the save only on this branch.
			// On the fresh branch, Level, the totals and the tutorial flags keep their field
			// defaults.
			parseLoadedData();
		}
		// Runs on both branches, after inventoryItems is in place, because it walks every item.
		setupMaxStats();
		// Base weight. Everything below is rebuilt on every start and is not part of the save.
		shipWeight = 5000;
		//Armor
		armorUpgrade = new int[3];
		// -1 marks no upgrade on each of the three armor parts.
		armorUpgrade[0]=-1;
		armorUpgrade[1]=-1;
		armorUpgrade[2]=-1;
		armorUpgradeWeight = new float[3,3];
		armorUpgradeWeight[0,0]=500;
		armorUpgradeWeight[0,1]=1000;
		armorUpgradeWeight[0,2]=1500;
		//wings
		armorUpgradeWeight[1,0]=500;
		armorUpgradeWeight[1,1]=1000;
		armorUpgradeWeight[1,2]=1500;
		//engine
		armorUpgradeWeight[2,0]=500;
		armorUpgradeWeight[2,1]=1000;
		armorUpgradeWeight[2,2]=1500;
		
		primaryEquipped =-1;
		primaryUpgrade = new int[3];
		primaryUpgrade[0]=0;
		primaryUpgrade[1]=0;
		primaryUpgrade[2]=0;
		primaryWeaponWeight = new float[3,3];
		primaryWeaponWeight[0,0]=500;//minigun
		primaryWeaponWeight[0,1]=1000;//minigun
		primaryWeaponWeight[0,2]=1500;//minigun
		primaryWeaponWeight[1,0]=1800;//laser
		primaryWeaponWeight[1,1]=2300;//laser
		primaryWeaponWeight[1,2]=2800;//laser
		primaryWeaponWeight[2,0]=3000;//plasma
		primaryWeaponWeight[2,1]=3200;//plasma
		primaryWeaponWeight[2,2]=3500;//plasma
		secondaryEquipped =-1;
		secondaryUpgrade = new int[4];
		secondaryUpgrade[0]=0;
		secondaryUpgrade[1]=0;
		secondaryUpgrade[2]=0;
		secondaryUpgrade[3]=0;
		secondaryWeaponWeight = new float[4,3];
			//rockets
		secondaryWeaponWeight[0,0]=1000;
		secondaryWeaponWeight[0,1]=2000;
		secondaryWeaponWeight[0,2]=3000;
			//bigger rockets
		secondaryWeaponWeight[1,0]=1000;
		secondaryWeaponWeight[1,1]=2000;
		secondaryWeaponWeight[1,2]=3000;
		
			//floating mines
		secondaryWeaponWeight[2,0]=700;
		secondaryWeaponWeight[2,1]=800;
		secondaryWeaponWeight[2,2]=900;
			//chasing mines
		secondaryWeaponWeight[3,0]=700;
		secondaryWeaponWeight[3,1]=800;
		secondaryWeaponWeight[3,2]=900;
			
		engineEquipped = 0;
		engineUpgrade = new int[3];
		engineUpgrade[0]=0;
		engineUpgrade[1]=0;
		engineUpgrade[2]=0;
		engineTorque = new float[3,3];
		engineTorque[0,0]=10000;
		engineTorque[0,1]=8000;
		engineTorque[0,2]=9000;
		
		engineTorque[1,0]=10000;
		engineTorque[1,1]=11000;
		engineTorque[1,2]=12000;
		
		engineTorque[2,0]=13000;
		engineTorque[2,1]=14000;
		engineTorque[2,2]=15000;
		
		shieldUpgrade=-1;
		shieldGeneratorUpgrade=-1;
		
		shieldUpgradeValue = new float[3];
		shieldUpgradeValue[0]=100;
		shieldUpgradeValue[1]=300;
		shieldUpgradeValue[2]=600;
		
		shieldWeight = new float[3];
		shieldWeight[0]=500; 
		shieldWeight[1]=1500; 
		shieldWeight[2]=2500; 
		
		shieldGeneratorUpgradeValue = new float[3];
		shieldGeneratorUpgradeValue[0]=5;
		shieldGeneratorUpgradeValue[1]=7.5f;
		shieldGeneratorUpgradeValue[2]=10;
		
		shieldGeneratorWeight = new float[3];
		shieldGeneratorWeight[0]=500; 
		shieldGeneratorWeight[1]=1500; 
		shieldGeneratorWeight[2]=2500; 
		
		//weight
		if(primaryEquipped>-1){
			shipWeight += primaryWeaponWeight[primaryEquipped,primaryUpgrade[primaryEquipped]];
		}
		if(secondaryEquipped>-1){
			shipWeight += secondaryWeaponWeight[secondaryEquipped,secondaryUpgrade[secondaryEquipped]];
		}
		
		if(shieldUpgrade>-1){
			shipWeight += shieldWeight[shieldUpgrade];	
		}
		
		if(shieldGeneratorUpgrade>-1){
			shipWeight += shieldGeneratorWeight[shieldGeneratorUpgrade];	
		}
		
		if(armorUpgrade[0]>-1){
			shipWeight += armorUpgradeWeight[0,armorUpgrade[0]];	
		}
		
		if(armorUpgrade[1]>-1){
			shipWeight += armorUpgradeWeight[1,armorUpgrade[1]];	
		}
		
		if(armorUpgrade[2]>-1){
			shipWeight += armorUpgradeWeight[2,armorUpgrade[2]];	
		}
	}
	
	/// <summary>
	/// For every item and every Stats value, takes the highest value across the item's levels and
	/// adds it to the matching OverallStatType total. Damage comes from weapons; weight from
	/// weapons, armor and shields; defense from armor and shields; torque from the engine. Items
	/// such as the Magnet match no case and add nothing. Because it adds to the existing totals, it
	/// needs maxStatsSum freshly allocated. Example: a weapon with damage levels 5, 8 and 12 adds
	/// 12 to Damage.
	/// </summary>
	public static void setupMaxStats(){
		maxStat=0;
		int number = Enum.GetNames(typeof(Stats)).Length;
		for (int i = Enum.GetNames(typeof(InventoryItemType)).Length - 1; i >= 0; i--) {
			for (int j = 0; j < instance.inventoryItems[i].Length; j++) {
				InventoryItem item = instance.inventoryItems[i][j];
				for (int z = 0; z < number; z++) {
					
					// getStats() is indexed by the Stats value z, giving one int array of
					// per-level values for each stat.
					int[] values = item.getStats()[z];
					maxStat=0;
					for (int zz = 0; zz < values.Length; zz++) {
						if(values[zz]>maxStat){maxStat=values[zz];}
					}
					
					switch(item.getEquipItem()){
						case X.EquipItem.Minigun:
						case X.EquipItem.Laser:
						case X.EquipItem.Plasma:
						// Rocket stats use the same WeaponPrimaryDmg and WeaponPrimaryWeight keys
						// as the primary weapons.
						case X.EquipItem.Rockets:
							switch((Stats)z){
								case Stats.WeaponPrimaryDmg: 
									maxStatsSum[(int)OverallStatType.Damage]+=maxStat;
									break;
								case Stats.WeaponPrimaryWeight: 
									maxStatsSum[(int)OverallStatType.Weight]+=maxStat;
									break;
							}
							break;
						case X.EquipItem.Armor_Cabin:
						case X.EquipItem.Armor_Wings:
						case X.EquipItem.Armor_Motor:
							switch((Stats)z){
								case Stats.ArmorWeight: 
									maxStatsSum[(int)OverallStatType.Weight]+=maxStat;
									break;
								case Stats.ArmorDefense: 
									maxStatsSum[(int)OverallStatType.Defense]+=maxStat;
									break;
							}
							break;
						case X.EquipItem.Shields_Edge:
						case X.EquipItem.Shields_Top:
						case X.EquipItem.Shields_Front:
							switch((Stats)z){
								case Stats.ShieldWeight: 
									maxStatsSum[(int)OverallStatType.Weight]+=maxStat;
									break;
								case Stats.ShieldDefense: 
									maxStatsSum[(int)OverallStatType.Defense]+=maxStat;
									break;
							}
							break;
						case X.EquipItem.Engines:
							switch((Stats)z){
								case Stats.EngineTorque: 
									maxStatsSum[(int)OverallStatType.Torque]+=maxStat;
									break;
							}
							break;
					}
				}
			}
		}
	}
	
	
	public static void printMaxStats(){
		for (int i = 0; i < maxStatsSum.Length; i++) {
		}
	}
	
	/// <summary>
	/// The save file sits in Unity's persistent data folder.
	/// </summary>
	public static string getSaveFilePath(){
		return Path.Combine(Application.persistentDataPath,"save.dat");
	}
	/// <summary>
	/// Returns true only when the file exists and every value is read. The values land in SaveLoad,
	/// not in the instance, so parseLoadedData must run afterwards.
	/// </summary>
	public static bool loadData() {
		if (File.Exists(getSaveFilePath())) {
			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Open(getSaveFilePath(), FileMode.Open);
			try{
				// The read order must match the write order in saveData exactly, since
				// BinaryFormatter reads the objects back from one stream in sequence.
				SaveLoad.saveData = (List<InventoryItem>)bf.Deserialize(file);
				SaveLoad.arrayLengths = (List<int>)bf.Deserialize(file);
				// The enums were written as enum values; unboxing one to int is allowed because
				// int is their underlying type, and the result is then cast back to the enum.
				SaveLoad.controlStyle = (ControlStyle)(int)bf.Deserialize(file);
				SaveLoad.sounds = (Setting)(int)bf.Deserialize(file);
				SaveLoad.music = (Setting)(int)bf.Deserialize(file);
				SaveLoad.credits = (int)bf.Deserialize(file);
				SaveLoad.Level = (int)bf.Deserialize(file);
				SaveLoad.totalKills = (int)bf.Deserialize(file);
				SaveLoad.totalCoins = (int)bf.Deserialize(file);
				SaveLoad.tutorial_1_completed = (bool)bf.Deserialize(file);
				SaveLoad.tutorial_2_completed = (bool)bf.Deserialize(file);
				SaveLoad.tutorial_3_completed = (bool)bf.Deserialize(file);
				return true;
			}catch(Exception e){
				// A save file that can't be read, cut short for one, starts the game anew.
				Debug.LogError("The saved progress can't be read: " + e.Message);
				return false;
			}finally{
				file.Close();
			}
		}
		return false;
	}
	
	/// <summary>
	/// Rebuilds inventoryItems from the flat list. arrayLengths holds the slot count per type in
	/// enum order and saveData lists the items type by type, so s walks the list once. E.g. lengths
	/// 3,1,3,4,1 put items 0-2 in primary weapons, 3 in secondary, 4-6 in armor, 7-10 in mods and
	/// 11 in the engine slot.
	/// </summary>
	public static void parseLoadedData(){
		i.inventoryItems = new InventoryItem[Enum.GetNames(typeof(InventoryItemType)).Length][];
		int typeCount = Enum.GetNames(typeof(InventoryItemType)).Length;
		for (int i = 0; i < typeCount; i++) {
			// Inside these loops i is the int counter, so the profile is reached through instance.
			instance.inventoryItems[i] = new InventoryItem[SaveLoad.arrayLengths[i]];
		}


		
		int s=0;
		for (int i = 0; i < typeCount; i++) {
			for (int j = 0; j < SaveLoad.arrayLengths[i]; j++) {
				instance.inventoryItems[i][j] = SaveLoad.saveData[s];
				// Each loaded item refreshes its localized text and is passed its own EquipItem
				// through loadEquipToInventoryItems.
				instance.inventoryItems[i][j].reloadLocalizations();
				instance.inventoryItems[i][j].loadEquipToInventoryItems(SaveLoad.saveData[s].getEquipItem());
				s++;
			}
		}

		
		// Outside the loops, i again means the static property.
		i.controlStyleSetting = SaveLoad.controlStyle;
		i.soundsSetting = SaveLoad.sounds;
		i.musicSetting = SaveLoad.music;
		i.credits = SaveLoad.credits;
		i.Level = SaveLoad.Level;
		i.totalKills = SaveLoad.totalKills;
		i.totalCoins = SaveLoad.totalCoins;
		i.tutorial_1_completed = SaveLoad.tutorial_1_completed;
		i.tutorial_2_completed=SaveLoad.tutorial_2_completed;
		i.tutorial_3_completed=SaveLoad.tutorial_3_completed;
	}
	
	
	private static loading_ixnerix currentLoading;
	/// <summary>
	/// Keeps a single loading screen; repeated calls return the same one until destroyLoading runs.
	/// </summary>
	public static loading_ixnerix showLoading() {
		if (currentLoading == null) {
			currentLoading = loading_ixnerix.createScreen();
		}
		return currentLoading;
	}
	
	public static void destroyLoading() {
		// Only drops the reference, so the next showLoading creates a new screen.
		currentLoading = null;
	}
	/// <summary>
	/// Flattens the inventory type by type into SaveLoad.saveData and records each type's length in
	/// arrayLengths. It then copies the settings and progress and serializes all of them in the
	/// order loadData expects. Any failure is logged and leaves the previous save file untouched.
	/// </summary>
	public static void saveData() {
		FileStream file = null;
		string path = getSaveFilePath();
		string written = path + ".tmp";
		try{
			BinaryFormatter bf = new BinaryFormatter();
			// The save is written beside the old one and takes its place only once it is whole.
			file = File.Create(written);
			// Cleared first because the lists are static and still hold the contents of the
			// previous save or load.
			SaveLoad.saveData.Clear();
			SaveLoad.arrayLengths.Clear();
			
			for (int i = 0; i < instance.inventoryItems.Length; i++) {
				for (int j = 0; j < instance.inventoryItems[i].Length; j++) {
					SaveLoad.saveData.Add(instance.inventoryItems[i][j]);
				}
				SaveLoad.arrayLengths.Add(instance.inventoryItems[i].Length);
			}
			
			SaveLoad.controlStyle = i.controlStyleSetting;
			SaveLoad.sounds = i.soundsSetting;
			SaveLoad.music = i.musicSetting;
			SaveLoad.credits = i.credits;
			SaveLoad.Level = i.Level;
			SaveLoad.totalKills = i.totalKills;
			SaveLoad.totalCoins = i.totalCoins;
			SaveLoad.tutorial_1_completed = i.tutorial_1_completed;
			SaveLoad.tutorial_2_completed = i.tutorial_2_completed;
			SaveLoad.tutorial_3_completed = i.tutorial_3_completed;
			
			bf.Serialize(file, SaveLoad.saveData);
			bf.Serialize(file, SaveLoad.arrayLengths);
			bf.Serialize(file, SaveLoad.controlStyle);
			bf.Serialize(file, SaveLoad.sounds);
			bf.Serialize(file, SaveLoad.music);
			bf.Serialize(file, SaveLoad.credits);
			bf.Serialize(file, SaveLoad.Level);
			bf.Serialize(file, SaveLoad.totalKills);
			bf.Serialize(file, SaveLoad.totalCoins);
			bf.Serialize(file, SaveLoad.tutorial_1_completed);
			bf.Serialize(file, SaveLoad.tutorial_2_completed);
			bf.Serialize(file, SaveLoad.tutorial_3_completed);
			
			
			// Closing flushes every byte to the temporary file before it is moved over the save.
			file.Close();
			if (File.Exists(path)) {
				// File.Replace swaps in the new file when a save exists, keeping no backup.
				// File.Move handles the first save, since Replace needs an existing target.
				File.Replace(written, path, null);
			} else {
				File.Move(written, path);
			}
		}catch(Exception e){
			Debug.LogError("The progress can't be saved: " + e.Message);
		}finally{
			// Closing again is harmless after the close above, and it covers failures that happen
			// before it.
			if (file != null) file.Close();
		}
	}
}
