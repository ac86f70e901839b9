/*
 * Runs the shop screen over the 3D hangar ship. Awake sorts every inventory item into three
 * scrollable content lists by category and shop order, and builds a prefix-keyed table of ship
 * part models; Start then adds particles and any pending tutorial window. Selecting a list item
 * previews the stat change on the damage, speed and armor readouts and outlines the matching ship
 * parts, using shared last-selected fields to undo the previous outline. buyBaseItem, and any item
 * calling back through the delegate set in Awake, reaches itemUpgraded, which after 0.8 seconds
 * swaps part models through clips whose end is polled by coroutines and handled in
 * animationFinished, which then reselects the item. Update drives the outline pulse, tutorial
 * flashing, stat text pulse and ship shake from flags those methods set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopScript : MonoBehaviour , TextWindow.TextWindowDelegate , UpgradeDelegate
{
	/// <summary>
	/// Rate for the per-frame decay of maxShaking in Update; at 60 fps each frame keeps about 93%
	/// (1 - 4/60) of the previous amplitude.
	/// </summary>
	private const float shakingSpeed = 4.0f;
	private menuMainScript mainMenuScript;
	
	/// <summary>
	/// Shared statically; Update writes PingPong(Time.time, PULSING_PING_PING_MAX), so with the 0.8
	/// maximum it runs 0 to 0.8 and back, 0.8 seconds each way.
	/// </summary>
	public  static float 	   		PULSING_VALUE = 0;
	public static float PULSING_PING_PING_MAX = 0.8f;
	
	/// <summary>
	/// Shared statically; Update writes PingPong(Time.time/4, PULSING_PING_PING_OUTLINE_OBJ_MAX),
	/// so with 0.2 it spans 0 to 0.2 over a 1.6 second cycle. Outline alpha adds 0.1 (0.1 to 0.3)
	/// and stat text alpha is 0.6 plus twice it (0.6 to 1.0). It stops updating while
	/// showingMaxPulse is set.
	/// </summary>
	public static float PULSING_OUTLINE_OBJ_VALUE = 0;
	public static float PULSING_PING_PING_OUTLINE_OBJ_MAX_DEF = 0.2f;
	public static float PULSING_PING_PING_OUTLINE_OBJ_MAX = 0.2f;
	
	
	/// <summary>
	/// Screen size relative to a 720 by 1280 layout, e.g. a 1080 wide screen gives ratioW 1.5.
	/// </summary>
	private float ratioW;
	private float ratioH;
	
	private bool initialized;

	/// <summary>
	/// Last item passed to selectItem; animationFinished reselects it after each swap step to
	/// refresh readouts and outlines.
	/// </summary>
	public static ShopListItem selectedItem;
	public GameObject overallValuesGO;
	public GameObject damageUpgrade;
	public GameObject armorUpgrade;
	public GameObject speedUpgrade;
	public InfiniteDraggableButtonsList swipeButtonList;
	
	/// <summary>
	/// One sparkle particle object, instantiated in Start at z -100 and handed to whichever list
	/// item is selected.
	/// </summary>
	private GameObject sparkleParticlesGO;
	private ParticleSystem sparkleParticles;
	
	/// <summary>
	/// Two disassembly particle systems: index 0 is placed at a model's sparklesL child and index 1
	/// at its sparklesR child before each swap effect.
	/// </summary>
	private GameObject[] disassembleSparkleParticlesGO;
	private ParticleSystem[] disassembleSparkleParticles;
	
	/// <summary>
	/// Copied every frame in Update into the alpha of both swipe-menu shadow sprites, so whatever
	/// sets this public field drives their fade.
	/// </summary>
	public float alphaForShadows;
	tk2dSprite[] swipeMenuShadows;
	
	/// <summary>
	/// Child of the hangar model found by name in Awake; its children are the swappable part
	/// models, and its Animation component plays the swap clips.
	/// </summary>
	private GameObject shipParentObject;
	private Animation modelsAnimation;
	/// <summary>
	/// Model of the selected non-armor item as set by selectItem, or null when that model is
	/// hidden; itemUpgraded passes it on as the model to remove.
	/// </summary>
	private GameObject currentModel;
	private GameObject[] currentModels;
	/// <summary>
	/// Parents that models are moved under while a swap clip plays; the models go back under
	/// shipParentObject when the clip's return half ends.
	/// </summary>
	private GameObject leavingAnimationParent;
	private GameObject leavingArmorAnimationParent;
	private Vector3 leavingAnimationDefPosition;
	private Vector3 leavingArmorAnimationParentDefPosition;
	
	public GameObject coinsParentObject;
	
	public tk2dTextMesh tabVesselText;
	public tk2dTextMesh tabShieldsText;
	public tk2dTextMesh tabWeaponsText;
	public tk2dTextMesh backButtonText;
	
	private Revealing revealing;
	
	/// <summary>
	/// Vertical shortfall in layout units between X.i.BASE_HEIGHT and the screen height divided by
	/// X.i.ratioW. With BASE_HEIGHT 1280, Screen.height 1136 and ratioW 1 it is 144, so Awake moves
	/// the shop menu down by 144 and changeContent shortens the scrollbar by it.
	/// </summary>
	private float yOffset;
	
	private GameObject shopContentScrollArea;
	
	/// <summary>
	/// Set when the first-visit window opens; the first progress upgrade after that shows the
	/// follow-up text and marks tutorial 1 complete.
	/// </summary>
	private bool checkEndOfTutorial1;
	
	/// <summary>
	/// While set, Update flashes tutorial2AnimSprite toward green and counts peaks;
	/// tutorial2AnimSpriteColor holds the color to restore.
	/// </summary>
	private bool showTutorial2AreaAnim;
	public tk2dSlicedSprite tutorial2AnimSprite;
	private Color tutorial2AnimSpriteColor;
	
	/// <summary>
	/// Set with the third tutorial window; when that window closes, windowClosed forces one left
	/// swipe of the button list and clears it.
	/// </summary>
	private bool showTutorial3Engines;
	
	/// <summary>
	/// Maps each item's model parent prefix to the children of shipParentObject whose names contain
	/// it, in child order; filled by loadModels and read by itemUpgraded to find the next model.
	/// </summary>
	private Dictionary<string, GameObject[]> shipChangeableModels;
	/// <summary>
	/// Name of the content container last shown by changeContent; selectItem refreshes only the
	/// list items of this container.
	/// </summary>
	string currentContainer;
	
	/// <summary>
	/// -9999 marks that the scrollbar's original measures are not cached yet; changeContent fills
	/// these five fields once and always offsets from them, so repeated calls never shift the
	/// scrollbar twice.
	/// </summary>
	private float sbTransformPosY = -9999;
	private float sbBgH;
	private float sbBcH;
	private float sbTsp;
	private float sbBl;
	
	private float saTpY;
	
	/// <summary>
	/// Together with showingMaxPulseRising this picks the Update outline phase: normal pulse,
	/// rising to full alpha, or easing back to the pulse.
	/// </summary>
	private bool showingMaxPulse;
	private bool animating;
	/// <summary>
	/// True from itemUpgraded until the delayed coroutine has started the swap, so
	/// animationIsPlaying treats the 0.8 second wait as busy.
	/// </summary>
	private bool animationDelayRunning;
	
	/// <summary>
	/// Set by setCurrentValue when a readout shows a non-zero change and cleared by
	/// resetToCurrentValue; Update pulses the matching change text while set.
	/// </summary>
	private bool pulseDamage;
	private bool pulseSpeed;
	private bool pulseArmor;
	public tk2dTextMesh damageUpText;
	public tk2dTextMesh speedUpText;
	public tk2dTextMesh armorUpText;
	
	/// <summary>
	/// Models currently outlined for the selection, kept so the next selection, Hide or a swap can
	/// switch their outlines off.
	/// </summary>
	private GameObject lastSelectedModel;
	private GameObject[] lastSelectedModels;
	/// <summary>
	/// Model shown outline-only as a preview of an unpurchased level, with its item;
	/// enableDisableParentAndLeaveOutline with false restores the model and clears both fields.
	/// </summary>
	private GameObject lastParentLeaveOutline;
	private InventoryItem lastParentLeaveOutlineInvItem;
	
	/// <summary>
	/// Offset applied to shipParentObject last frame; Update subtracts it before applying a new
	/// one, so the ship jitters around its resting place.
	/// </summary>
	private float shakingX;
	private float shakingY;
	private float shakingZ;
	private float maxShaking;
	private bool shaking;
	private float shakeIntensity;
	
	/// <summary>
	/// Renderers whose material alpha Update animates; every outline toggle clears it first, so
	/// only the renderers registered by the latest call pulse.
	/// </summary>
	private List<MeshRenderer> currentShowedOutlineObjects = new List<MeshRenderer>();
	
	/// <summary>
	/// Called when a text window with this object as delegate closes; Start registers it only for
	/// the third tutorial window.
	/// </summary>
	void TextWindow.TextWindowDelegate.windowClosed() {
		if (showTutorial3Engines) {
			swipeButtonList.getScrollableAreaWithSnap().forceLeftSwipe();
			
			showTutorial3Engines = false;
		}
	}
	
	/// <summary>
	/// Finds the model for the item's next visual level, named prefix plus visualLevel+1 (prefix
	/// wings_armor_ at visual level 1 gives wings_armor_2), and starts the delayed swap from
	/// currentModel to it. currentModel is passed now, so a selection change during the delay does
	/// not change which model leaves. Without an entry for the prefix nextModel stays null.
	/// </summary>
	void UpgradeDelegate.itemUpgraded (InventoryItem item, bool playSound = false)
	{
		int visualLevel = item. getCurrentVisualLevel ();
		
		GameObject[] changeableModels = null;
		GameObject nextModel = null;
		
		bool hasModels = item. getModelParentPrefix () != null && shipChangeableModels. TryGetValue (item. getModelParentPrefix (), out changeableModels);
		
		if (hasModels) {
			foreach (GameObject go in changeableModels) {
				if (go. name. Equals (item. getModelParentPrefix () + "" + (visualLevel + 1))) {
					nextModel = go;
					break;
				}
			}
		}
		
		// Set before the coroutine starts so animationIsPlaying is true for the whole delay;
		// doItemUpgradedWithDelay clears it.
		animationDelayRunning = true;
		StartCoroutine (doItemUpgradedWithDelay (item, currentModel, nextModel));
		
		if (playSound) {
			item.getShopListItemParentObject().playUpgradeSound(item);
		}
	}
	
	
	
	/// <summary>
	/// Picks a sound by item type, where Mods use the magnet sound only for the magnet equip item,
	/// and finishes tutorial 1 when it is pending.
	/// </summary>
	void UpgradeDelegate.itemProgressUpgraded (InventoryItem item)
	{
		string upgradeSound = "";
		switch(item.getType())
		{
		case X.InventoryItemType.Armor:
			upgradeSound = "upgrade-armour";
			break;
		case X.InventoryItemType.Engine:
			upgradeSound = "upgrade-engine";
			break;
		case X.InventoryItemType.Mods:
			if (item.getEquipItem () == X.EquipItem.Magnet) {
				upgradeSound = "upgrade-magnet";
			} else {
				upgradeSound = "upgrade-shield";
			}
			break;
		case X.InventoryItemType.WeaponPrimary:
		case X.InventoryItemType.WeaponSecondary:
			upgradeSound = "upgrade-weapon";
			break;
		}
				
		X.playSound ("menu/" + upgradeSound, 1f);
		
		// Starts the full-alpha outline rise handled in Update, when there is an outline to raise.
		showingMaxPulse = currentShowedOutlineObjects.Count > 0;
		showingMaxPulseRising = true;
		
		// Tutorial 1 is marked complete only here, after the first progress upgrade, not when its
		// window opens in Start.
		if(checkEndOfTutorial1)
		{
			showSimpleTextWindow(LocalizationManager.i.GetText(LString.TUTORIAL_SHOP_1_2), LocalizationManager.i.GetText(LString.CONTINUE));
			checkEndOfTutorial1 = false;
			X.i.tutorial_1_completed = true;
		}
	}
	
	/// <summary>
	/// Unity runs this after Awake, so the content lists and models already exist when tutorials
	/// open.
	/// </summary>
	private void Start()
	{
		sparkleParticlesGO = Instantiate(Resources.Load("prefabs/shop/sparkles_particles") as GameObject, new Vector3(0, 0, -100), Quaternion.identity) as GameObject;
		sparkleParticlesGO.SetActive (true);
		sparkleParticles = sparkleParticlesGO.GetComponent<ParticleSystem>();
		
		disassembleSparkleParticlesGO = new GameObject[2];
		disassembleSparkleParticles = new ParticleSystem[2];
		for (int i = 0; i < 2; i++) {
			// Both particle objects start far off at (-5000, 5000, -5000) and are moved to a
			// model's spark points only when a swap plays; the x rotation is set to 317 degrees,
			// keeping y and z.
			disassembleSparkleParticlesGO[i] = Instantiate(Resources.Load("prefabs/shop/disassemble_particles") as GameObject, 
																							new Vector3(-5000, 5000, -5000), Quaternion.identity) as GameObject;
			disassembleSparkleParticlesGO[i].SetActive(true);
			disassembleSparkleParticlesGO[i].transform.localEulerAngles = new Vector3(317, disassembleSparkleParticlesGO[i].transform.localEulerAngles.y, disassembleSparkleParticlesGO[i].transform.localEulerAngles.z);
			disassembleSparkleParticles[i] = disassembleSparkleParticlesGO[i].GetComponent<ParticleSystem>();
		}
		
		
		// Both shadow sprites must exist under these names, since Update writes their colors every
		// frame.
		swipeMenuShadows = new tk2dSprite[2];
		swipeMenuShadows[0] = GameObject.Find("back_left").GetComponent<tk2dSprite>();
		swipeMenuShadows[1] = GameObject.Find("back_right").GetComponent<tk2dSprite>();
		
		//En la tienda por primera vez
		if(X.i.tutorial_1_completed == false && X.i.Level == 0)
		{
			showSimpleTextWindow(LocalizationManager.i.GetText(LString.TUTORIAL_SHOP_1_1), LocalizationManager.i.GetText(LString.CONTINUE));
			checkEndOfTutorial1 = true;
		}
		//En la tienda después de destruir la primera nave enemiga (nivel 2)
		if(X.i.tutorial_2_completed == false && X.i.Level == 1)
		{
			// Tutorial 2 is marked complete as soon as its window opens; the color saved here is
			// restored by Update when the flashing ends.
			showSimpleTextWindow(LocalizationManager.i.GetText(LString.TUTORIAL_SHOP_2_1), LocalizationManager.i.GetText(LString.CONTINUE));
			showTutorial2AreaAnim = true;
			playSoundDelayed("menu/tutorial-pulse",0);
			tutorial2AnimSpriteColor = tutorial2AnimSprite.color;
			X.i.tutorial_2_completed = true;
		}
		//En la tienda después escoger el 1er motor (nivel 3)
		if(X.i.tutorial_3_completed == false && X.i.Level == 2)
		{
			// Tutorial 3 is also marked complete on opening; making this object the window's
			// delegate lets windowClosed react when it closes.
			showTutorial3Engines = true;
			X.i.tutorial_3_completed = true;
			TextWindow tw = showSimpleTextWindow(LocalizationManager.i.GetText(LString.TUTORIAL_SHOP_3_1), LocalizationManager.i.GetText(LString.CONTINUE));
			tw.setDelegate(this);
		}
		
		// Each stat object needs a child named label holding a tk2dTextMesh.
		damageUpgrade.transform.FindChild ("label").GetComponent<tk2dTextMesh>().text = LocalizationManager.i.GetText (LString.DAMAGE);
		speedUpgrade.transform.FindChild ("label").GetComponent<tk2dTextMesh>().text = LocalizationManager.i.GetText (LString.SPEED);
		armorUpgrade.transform.FindChild ("label").GetComponent<tk2dTextMesh>().text = LocalizationManager.i.GetText (LString.DEFENSE);
	}
	
	/// <summary>
	/// The order matters: layout offset and hangar lookups first, then item delegates, then
	/// loadModels, which needs shipParentObject, then the three content lists.
	/// </summary>
	private void Awake()
	{
		ratioW = Screen.width / 720.0f;
		ratioH = Screen.height / 1280.0f;
		
		initData();
		
		yOffset = X. i. BASE_HEIGHT -(Screen.height)/X.i.ratioW;
		
		GameObject.Find("shop_menu_parent").transform.Translate (0, -yOffset, 0f);
		GameObject.Find("btn_credit_purchase_parent").transform.FindChild("parent").transform.Translate (0, -yOffset+10, 0f);
		
		// These three names must exist under hangarModel_new_anim, since the following lines read
		// their transforms.
		findChildrenRecursive(GameObject.Find("hangarModel_new_anim"), "raketa", ref shipParentObject);
		findChildrenRecursive(GameObject.Find ("hangarModel_new_anim"), "leaving_animation_parent", ref leavingAnimationParent);
		findChildrenRecursive(GameObject.Find ("hangarModel_new_anim"), "arriving_animation_parent", ref leavingArmorAnimationParent);
		leavingAnimationDefPosition = leavingAnimationParent.transform.localPosition;
		leavingArmorAnimationParentDefPosition = leavingArmorAnimationParent.transform.localPosition;
		modelsAnimation = shipParentObject.GetComponent<Animation>();
		
		foreach (InventoryItem[] arrayItems in X.i.inventoryItems) {
			for (int i = 0; i < arrayItems.Length; i++) {
				arrayItems[i].setDelegate(this);
			}
		}
		
		loadModels ();
		
		shopContentScrollArea = GameObject.Find("shop_content_scroll_area");
		ScrollContent.resetData ();
		// First pass records the highest shop order per category prefix; e.g. orders 0, 2 and 1 in
		// one category store 2.
		Dictionary<string, int> orders = new Dictionary<string, int> ();
		foreach (InventoryItem[] arrayItems in X.i.inventoryItems) {
			for (int i = 0; i < arrayItems.Length; i++) {
				int key = 0;
				bool hasKey = orders.TryGetValue (arrayItems [i].getShopCategoryPrefix (), out key);
				if (hasKey) {
					if (arrayItems [i].getShopOrder () > key)
						orders [arrayItems [i].getShopCategoryPrefix ()] = arrayItems [i].getShopOrder ();
				} else {
					orders.Add (arrayItems [i].getShopCategoryPrefix (), arrayItems [i].getShopOrder ());
				}
			}
		}
		
		// Second pass builds each category's list by scanning all items for order 0, then 1, up to
		// the maximum, so the list is sorted by order, items sharing an order keep inventory
		// order, missing orders add nothing and negative orders are left out.
		Dictionary<string, List<InventoryItem>> contents = new Dictionary<string, List<InventoryItem>> ();
		foreach (string key in orders.Keys) {
			int listLength = orders [key] + 1;
			List<InventoryItem> items = new List<InventoryItem> ();
			for (int i = 0; i < listLength; i++) {
				foreach (InventoryItem[] arrayItems in X.i.inventoryItems) {
					for (int j = 0; j < arrayItems.Length; j++) {
						if (arrayItems [j].getShopCategoryPrefix ().Equals (key) && arrayItems [j].getShopOrder () == i) {
							items.Add (arrayItems [j]);
						}
					}
				}
			}
			contents.Add (key, items);
		}
		
		// All three category keys must exist in contents, otherwise the dictionary lookup throws.
		shopContentScrollArea.GetComponent<ScrollContent> ().initData (contents ["Content_1"].ToArray (), this, "Content_1");
		shopContentScrollArea.GetComponent<ScrollContent> ().initData (contents ["Content_0"].ToArray (), this, "Content_0");
		shopContentScrollArea.GetComponent<ScrollContent> ().initData (contents ["Content_2"].ToArray (), this, "Content_2");
		
		createCoinsGO(coinsParentObject.transform.FindChild("parent").gameObject, true);
		
		tabVesselText.text = LocalizationManager.i.GetText(LString.VESSEL);
		tabShieldsText.text = LocalizationManager.i.GetText(LString.SHIELDS);
		tabWeaponsText.text = LocalizationManager.i.GetText(LString.WEAPONS);
		backButtonText.text = LocalizationManager.i.GetText(LString.BACK);
	}
	
	/// <summary>
	/// Creates a credits text under parent beside its ButtonGraphic child, at z minus 1. The y is
	/// raised by half the estimated height of a fixed sample string; when not centered it is also
	/// lowered by half the ButtonGraphic sliced sprite's height.
	/// </summary>
	public static void createCoinsGO(GameObject parent, bool centered) {
		GameObject coinsButtonGraphic = parent. transform. FindChild("ButtonGraphic"). gameObject;
		GameObject coins=Instantiate(Resources.Load("prefabs/ui/CreditsText") as GameObject, new Vector3(
		coinsButtonGraphic.transform.localPosition.x,
		coinsButtonGraphic.transform.localPosition.y,
		coinsButtonGraphic.transform.localPosition.z-1), Quaternion.identity) as GameObject;
		Bounds bounds = coins.GetComponent<tk2dTextMesh>().GetEstimatedMeshBoundsForString("| 0000");
		// The instantiate position is only provisional; after parenting, localPosition is set so
		// the coordinates are taken relative to parent.
		coins.transform.parent = parent.transform;
		if(centered){
		coins.transform.localPosition = new Vector3(coinsButtonGraphic.transform.localPosition.x,
		coinsButtonGraphic.transform.localPosition.y+bounds.size.y*0.5f,
		coinsButtonGraphic.transform.localPosition.z-1);
		}else{
			coins.transform.localPosition =  new Vector3(coinsButtonGraphic.transform.localPosition.x,
			coinsButtonGraphic.transform.localPosition.y+bounds.size.y*0.5f-coinsButtonGraphic.GetComponent<tk2dSlicedSprite>().dimensions.y/2,
			coinsButtonGraphic.transform.localPosition.z-1);
		}
	}
	
	/// <summary>
	/// Opens a text window at screen center in layout units (screen size divided by X.i.ratioW) at
	/// z -500 and returns its TextWindow so callers can set a delegate.
	/// </summary>
	public TextWindow showSimpleTextWindow(string txt, string buttonTxt) {
		GameObject textWindowGO = Instantiate(Resources.Load("prefabs/ui/TextWindow") as GameObject, new Vector3(
			Screen.width * 0.5f / X.i.ratioW, Screen.height * 0.5f / X.i.ratioW, -500f), Quaternion.identity) as GameObject;
		TextWindow tw = textWindowGO.transform.FindChild("ScrollableArea_Vertical").GetComponent<TextWindow>();
		tw.initData(txt, buttonTxt, true);
		return tw;
	}
	
	public void setMainMenuScript(menuMainScript theScript)
	{
		mainMenuScript = theScript;
	}
	
	/// <summary>
	/// For each item with a model prefix, gathers the ship children whose names contain the prefix
	/// and shows the ones matching the owned level. The array is sized by getNumberOfMainUpgrades
	/// and each match fills the next slot, so matches must not exceed that count. Prefixes must be
	/// unique, since Dictionary.Add throws on a repeated key.
	/// </summary>
	public void loadModels()
	{
		shipChangeableModels = new Dictionary<string, GameObject[]>();
		Dictionary<string, int> inventoryIndex = new Dictionary<string, int>();
		foreach (InventoryItem[] arrayItems in X.i.inventoryItems) {
			for (int j = 0; j < arrayItems.Length; j++) {
				int currentLevel = 0;
				string key = string.Empty;
				InventoryItem item = arrayItems[j];
				key = item.getModelParentPrefix();
				if(key == null) continue;
				
				int childCount = shipParentObject.transform.childCount;
				GameObject[] modelsForThisItem = new GameObject[item.getNumberOfMainUpgrades()];
				for (int i = 0; i < childCount; i++)
				{
					Transform child = shipParentObject.transform.GetChild(i);
					if (child.gameObject.name.Contains(key))
					{
						modelsForThisItem[currentLevel] = child.gameObject;
						currentLevel++;
					}
				}
				
				if(key != null)
				{
					// Items matching the flags store their visual level; others store -1, which
					// becomes level 0 below.
					if(item.stateOfCurrentLevelHasFlag(ItemShopState.Available | ItemShopState.Purchased))
					{
						inventoryIndex.Add(key, item.getCurrentVisualLevel());
					}
					else
					{
						inventoryIndex.Add(key, -1);
					}
					shipChangeableModels.Add(key, modelsForThisItem);
				}
			}
		}
		
		
		int indexValueFromDict = 0;
		foreach(string key in shipChangeableModels.Keys)
		{
			GameObject[] modelsForItem = shipChangeableModels[key];
			// E.g. a stored visual level 1 gives levelBought 2; an item stored as -1 gives 0.
			int levelBought = inventoryIndex[key] + 1;
			
			switch(key)
			{
			// Armor parts stack: every model whose number after the last underscore is at most
			// levelBought is shown, e.g. levelBought 2 shows _1 and _2 and hides _3. Names here
			// must end in an integer or Int32.Parse throws.
			case "cabin_armor_":
			case "wings_armor_":
			
			foreach(GameObject go in modelsForItem) {
				// The outline helper is added and built once per model and reused by later calls;
				// every outline starts hidden.
				if(go.GetComponent<CreateObjectForOutline>() == null) {
					go.AddComponent<CreateObjectForOutline>();
					go.GetComponent<CreateObjectForOutline>().doubleSidedOutline = true;
					go.GetComponent<CreateObjectForOutline>().create();
				}
				
				setShowOutlineObj(go, false);
				
				string[] splitParts = go.name.Split('_');
				indexValueFromDict = System.Int32.Parse(splitParts[splitParts.Length-1]);
				
				if(indexValueFromDict <= levelBought) {
					go.SetActive(true);
				} else {
					go.SetActive(false);
				}
			}
			break;
			
			// Shield parts follow the same stacking rule as the armor parts above.
			case "Ship_shield_T_":
			case "Ship_shield_E_":
			case "Ship_shield_F_":
			
			foreach(GameObject go in modelsForItem) {
				if(go.GetComponent<CreateObjectForOutline>() == null) {
					go.AddComponent<CreateObjectForOutline>();
					go.GetComponent<CreateObjectForOutline>().doubleSidedOutline = true;
					go.GetComponent<CreateObjectForOutline>().create();
				}
				
				setShowOutlineObj(go, false);
				
				string[] splitParts = go.name.Split('_');
				indexValueFromDict = System.Int32.Parse(splitParts[splitParts.Length-1]);
				
				if(indexValueFromDict <= levelBought) {
					go.SetActive(true);
				} else {
					go.SetActive(false);
				}
			}
			break;
			
			// Other parts replace each other: only the model whose name ends with an underscore
			// plus levelBought is shown, e.g. levelBought 2 shows only the _2 model.
			default:
			foreach(GameObject go in modelsForItem)
			{
				if(go.GetComponent<CreateObjectForOutline>() == null)
				{
					go.AddComponent<CreateObjectForOutline>();
					go.GetComponent<CreateObjectForOutline>().doubleSidedOutline = true;
					go.GetComponent<CreateObjectForOutline>().create();
				}
				setShowOutlineObj(go, false);
				if(go.name.EndsWith("_"+levelBought))
				{
					go.SetActive(true);
				}
				else
				{
					go.SetActive(false);
				}
			}
			break;
			}
		}
		
	}
	
	/// <summary>
	/// Walks every descendant of obj depth first; each match overwrites output, so the last match
	/// in traversal order wins, and output keeps its passed value when nothing matches, which is
	/// why callers start from null.
	/// </summary>
	public static void findChildrenRecursive(GameObject obj, string name, ref GameObject output)
	{
		foreach(Transform go in obj.transform)
		{
			if(go.gameObject.name.Equals(name))
			{
				output = go.gameObject;
			}
			if(go.childCount > 0)
			{
				findChildrenRecursive(go.gameObject, name, ref output);
			}
		}
	}
	
	/// <summary>
	/// The flag makes the body run once per instance.
	/// </summary>
	private void initData()
	{
		if(!initialized)
		{
			GameObject menuGameObject = GameObject.Find("UI_Shop");
			
			initialized = true;
		}
	}
	
	public void setAnimationsOut(tk2dUIItem item)
	{
		swipeButtonList.setAnimationsOutWithSnappedItem(item);
	}
	
	/// <summary>
	/// Swaps the scrollable area's content container to the named child: the old one is parked at x
	/// -800 and the new one placed at x 347. ContentLength is the content size less half the
	/// collider height plus the bottom margin; size 1500, collider height 800 and margin m give
	/// 1100 + m, with a visible length of 400. The scrollbar is then resized, the first item
	/// selected and the scroll reset to 0.
	/// </summary>
	public void changeContent(string toContent)
	{
		tk2dUIScrollableArea scrollableArea = GetComponentInChildren<tk2dUIScrollableArea> ();
		GameObject scrollView = scrollableArea.gameObject;
		tk2dUIScrollbar scrollBar = scrollableArea.scrollBar;
		GameObject scrollBarGameObject = scrollBar.gameObject;
		
		GameObject toContentGameObject = null;
		// Caches the untouched scrollbar measures on the first call only, before any yOffset
		// change is applied.
		if(sbTransformPosY == -9999)
		{
			sbTransformPosY = scrollBarGameObject.transform.position.y;
			sbBgH = scrollBarGameObject.transform.FindChild("Background").gameObject.GetComponent<tk2dSlicedSprite>().dimensions.y;
			sbBcH = scrollBarGameObject.transform.GetComponent<BoxCollider>().size.y;
			sbTsp = scrollBarGameObject.transform.FindChild("ThumbStartPos").position.y;
			sbBl = scrollBar.scrollBarLength;
		}
		
		toContentGameObject = scrollableArea.gameObject.transform.FindChild (toContent).gameObject;
		// Set before the first item is selected, since selectItem reads currentContainer to
		// refresh list items.
		currentContainer = toContent;
		
		scrollableArea.contentContainer.transform.position = new Vector3 (-800, toContentGameObject.transform.position.y, toContentGameObject.transform.position.z);
		scrollableArea.contentContainer = toContentGameObject;
		scrollableArea.contentContainer.transform.position = new Vector3 (347, toContentGameObject.transform.position.y, toContentGameObject.transform.position.z);
		
		BoxCollider scrollViewBoxCollider = scrollableArea.gameObject.GetComponent<BoxCollider> ();
		
		scrollableArea.ContentLength = ScrollContent.contentSizes [toContent] - scrollViewBoxCollider.size.y/2 + ScrollContent.SHOP_SCROLL_AREA_BOTTOM_MARGIN;
		scrollableArea.VisibleAreaLength = scrollViewBoxCollider.size.y/2;
		
		
		// Position and collider height change by half of yOffset, while background height, thumb
		// start and bar length change by the full amount; yOffset 144 moves the bar 72 down and
		// shortens the background by 144.
		scrollBarGameObject.transform.position = new Vector3 (scrollBarGameObject.transform.position.x, sbTransformPosY - yOffset/2, scrollBarGameObject.transform.position.z);
		scrollBarGameObject.transform.FindChild("Background").gameObject.GetComponent<tk2dSlicedSprite>().dimensions = 
			new Vector2( scrollBarGameObject.transform.FindChild("Background").gameObject.GetComponent<tk2dSlicedSprite>().dimensions.x, sbBgH - yOffset);
			
		scrollBarGameObject.transform.GetComponent<BoxCollider>().size = new Vector3(
			scrollBarGameObject.transform.GetComponent<BoxCollider>().size.x,
				sbBcH - yOffset/2,
				scrollBarGameObject.transform.GetComponent<BoxCollider>().size.z
				);
		scrollBarGameObject.transform.FindChild("ThumbStartPos").position = new Vector3(
			scrollBarGameObject.transform.FindChild("ThumbStartPos").position.x, sbTsp - yOffset, 
			scrollBarGameObject.transform.FindChild("ThumbStartPos").position.z);
		scrollBar.scrollBarLength = sbBl - yOffset;
		
		// The content must hold at least one list item, since index 0 is read.
		shopContentScrollArea.GetComponent<ScrollContent> ().getShopListItems (toContent) [0].GetComponent<ShopListItem> ().shopListItemSelected ();
		scrollableArea.SetScrollPercentWithoutEvent (0);
	}
	
	/// <summary>
	/// Collects every tk2dSlicedSprite and tk2dSprite below obj, depth first, excluding obj itself.
	/// </summary>
	private void fillArrayWithSprites(GameObject obj, List<tk2dBaseSprite> inputArray)
	{
		foreach(Transform go in obj.transform)
		{
			if(go.GetComponent<tk2dSlicedSprite>())
			{
				inputArray.Add (go.GetComponent<tk2dSlicedSprite>());
			}
			if(go.GetComponent<tk2dSprite>())
			{
				inputArray.Add (go.GetComponent<tk2dSprite>());
			}
			if(go.childCount > 0)
			{
				fillArrayWithSprites(go.gameObject, inputArray);
			}
		}
	}
	
	/// <summary>
	/// Records colors in the same traversal order as fillArrayWithSprites, so index i of both lists
	/// refers to the same sprite.
	/// </summary>
	private void fillArrayWithBaseColors(GameObject obj, List<Color> inputArray)
	{
		foreach(Transform go in obj.transform)
		{
			if(go.GetComponent<tk2dSlicedSprite>())
			{
				inputArray.Add (go.GetComponent<tk2dSlicedSprite>().color);
			}
			if(go.GetComponent<tk2dSprite>())
			{
				inputArray.Add (go.GetComponent<tk2dSprite>().color);
			}
			if(go.childCount > 0)
			{
				fillArrayWithBaseColors(go.gameObject, inputArray);
			}
		}
	}
	
	/// <summary>
	/// Adds one entry for every descendant, sprite or not, with alpha set to 0; a transform without
	/// a sprite gives transparent black, and a tk2dSprite's color wins over a sliced one on the
	/// same transform. Its indexes match fillArrayWithSprites only when each descendant has exactly
	/// one sprite.
	/// </summary>
	private void fillArrayWithTransparentColors(GameObject obj, List<Color> inputArray)
	{
		foreach(Transform go in obj.transform)
		{
			Color colorAux = new Color();
			if(go.GetComponent<tk2dSlicedSprite>())
			{
				colorAux = go.GetComponent<tk2dSlicedSprite>().color;
			}
			if(go.GetComponent<tk2dSprite>())
			{
				colorAux = go.GetComponent<tk2dSprite>().color;
			}
			inputArray.Add (new Color(colorAux.r, colorAux.g, colorAux.b, 0));
			if(go.childCount > 0)
			{
				fillArrayWithTransparentColors(go.gameObject, inputArray);
			}
		}
	}
	
	
	
	/// <summary>
	/// Peaks counted during the tutorial 2 flash, and a latch so each peak counts once.
	/// </summary>
	private int tut2ColorCounter;
	private bool peakCounted;
	private void Update()
	{
		// The sprite swings between its saved color and green, one second each way. A peak is
		// green above 0.99, counted once with a sound; the latch re-arms when green falls below
		// 0.5, which needs the saved color's green under 0.5. After the fifth peak the next frame
		// stops the flash and restores the saved color.
		if(showTutorial2AreaAnim)
		{
			tutorial2AnimSprite.color = Color.Lerp(tutorial2AnimSpriteColor, Color.green, Mathf.PingPong(Time.time*1, 1));
			if(tut2ColorCounter > 4)
			{
				showTutorial2AreaAnim = false;
				tutorial2AnimSprite.color = tutorial2AnimSpriteColor;
			}
			
			if((Color.green - tutorial2AnimSprite.color).g < 0.01f)
			{
				if(peakCounted == false)
				{
					tut2ColorCounter++;
					playSoundDelayed("menu/tutorial-pulse",0);
					peakCounted = true;
				}
			}
			else if((Color.green - tutorial2AnimSprite.color).g > 0.5f)
			{
				peakCounted = false;
			}
		}
		
		if(!showingMaxPulse)
		{
			// Normal phase: both pulse values advance and outline alpha follows them, 0.1 to 0.3.
			PULSING_VALUE = Mathf.PingPong (Time.time, PULSING_PING_PING_MAX);
			PULSING_OUTLINE_OBJ_VALUE = Mathf.PingPong (Time.time/4f, PULSING_PING_PING_OUTLINE_OBJ_MAX);
			
			foreach(MeshRenderer mr in currentShowedOutlineObjects)
			{
				mr.material.SetColor("_Color", new Color(CreateObjectForOutline.outlineColor.r, CreateObjectForOutline.outlineColor.g, CreateObjectForOutline.outlineColor.b, PULSING_OUTLINE_OBJ_VALUE + 0.1f));
			}
		}
		else if(showingMaxPulseRising)
		{
			// Rising phase after an upgrade: each alpha moves a 4×deltaTime share of the way to 1
			// per frame, e.g. 0.2 becomes about 0.25 at 60 fps; once any renderer reaches 0.95 the
			// rise ends for all.
			foreach(MeshRenderer mr in currentShowedOutlineObjects)
			{
				mr.material.SetColor("_Color", new Color(CreateObjectForOutline.outlineColor.r, CreateObjectForOutline.outlineColor.g, CreateObjectForOutline.outlineColor.b, Mathf.Lerp(mr.material.GetColor("_Color").a, 1.0f, 4 * Time.deltaTime)));
				if(mr.material.GetColor("_Color").a >= 0.95f)
				{
					showingMaxPulseRising = false;
				}
			}
		}
		else
		{
			// Easing phase: alpha moves back toward the pulse value, which stays frozen while
			// showingMaxPulse is set; within 0.01 of it the alpha snaps to it and normal pulsing
			// resumes.
			foreach(MeshRenderer mr in currentShowedOutlineObjects)
			{
				mr.material.SetColor("_Color", new Color(CreateObjectForOutline.outlineColor.r, CreateObjectForOutline.outlineColor.g, CreateObjectForOutline.outlineColor.b, Mathf.Lerp(mr.material.GetColor("_Color").a, PULSING_OUTLINE_OBJ_VALUE + 0.1f, 4 * Time.deltaTime)));
				
				if(mr.material.GetColor("_Color").a <= (PULSING_OUTLINE_OBJ_VALUE + 0.1f + 0.01f))
				{
					mr.material.SetColor("_Color", new Color(CreateObjectForOutline.outlineColor.r, CreateObjectForOutline.outlineColor.g, CreateObjectForOutline.outlineColor.b, PULSING_OUTLINE_OBJ_VALUE + 0.1f));
					showingMaxPulse = false;
				}
			}
		}
		
		
		// Change texts pulse from alpha 0.6 to 1.0 with the outline value.
		if(pulseDamage)
		{
			damageUpText.color = new Color(damageUpText.color.r, damageUpText.color.g, damageUpText.color.b, 0.6f + PULSING_OUTLINE_OBJ_VALUE*2);
		}
		
		if(pulseArmor)
		{
			armorUpText.color = new Color(armorUpText.color.r, armorUpText.color.g, armorUpText.color.b, 0.6f + PULSING_OUTLINE_OBJ_VALUE*2);
		}
		
		if(pulseSpeed)
		{
			speedUpText.color = new Color(speedUpText.color.r, speedUpText.color.g, speedUpText.color.b, 0.6f + PULSING_OUTLINE_OBJ_VALUE*2);
		}
		
		// Undo last offset, shrink the amplitude, pick new offsets inside it and apply them.
		// Starting at 5 at 60 fps, the amplitude drops under 0.1 after about 57 frames, close to
		// one second, and shaking stops.
		if(shaking)
		{
			shipParentObject.transform.Translate(-shakingX, -shakingY, -shakingZ);
			
			maxShaking = Mathf.Lerp(maxShaking, 0, shakingSpeed * Time.deltaTime);
			
			shakingX = UnityEngine.Random.Range(-maxShaking, maxShaking);
			shakingY = UnityEngine.Random.Range(-maxShaking, maxShaking);
			shakingZ = UnityEngine.Random.Range(-maxShaking, maxShaking);
			
			shipParentObject.transform.Translate(shakingX, shakingY, shakingZ);
			if(maxShaking <= 0.1f)
			{
				shaking = false;
			}
		}
		
		// Runs every frame so the shadows always follow alphaForShadows.
		swipeMenuShadows[0].color = new Color(swipeMenuShadows[0].color.r, swipeMenuShadows[0].color.g, swipeMenuShadows[0].color.b, alphaForShadows);
		swipeMenuShadows[1].color = new Color(swipeMenuShadows[1].color.r, swipeMenuShadows[1].color.g, swipeMenuShadows[1].color.b, alphaForShadows);
	}
	
	
	
	/// <summary>
	/// Acts only while the opening clip runs forward at speed 1, as set by Show; swiping stays
	/// disabled until checkForSwipeListDoneAnimating sees the buttons arrive.
	/// </summary>
	private void animateSwipeButtonList()
	{
		GetComponent<Animation>().Stop("shop_menu_arrows_anim");
		swipeButtonList.setEnabledSwipe(false);
		if(GetComponent<Animation>()["ui_shop_opening"].speed == 1)
		{
			StartCoroutine(checkForAnimationEnd(shipParentObject, "ui_shop_opening", null));
			swipeButtonList.animateArrivalOfButtons();
			StartCoroutine(checkForSwipeListDoneAnimating());
		}
	}
	
	public void playSoundDelayed(string sound, float delay)
	{
		StartCoroutine(doPlaySoundDelayed(sound, delay));
	}
	
	/// <summary>
	/// Lets a sound start after a delay without blocking the caller; Start and Update pass 0.
	/// </summary>
	private IEnumerator doPlaySoundDelayed(string sound, float delay)
	{
		yield return new WaitForSeconds(delay);
		X.playSound(sound, 1f);
	}
	
	
	
	
	/// <summary>
	/// Waits 0.8 seconds, then weapons and engines swap through the weapons_leaving clip and armor
	/// and mods through armor_arriving; other types swap nothing. The busy flag clears once the
	/// swap has started, after which animationIsPlaying sees the clip itself.
	/// </summary>
	private IEnumerator doItemUpgradedWithDelay(InventoryItem _item, GameObject _currentModel, GameObject _nextWeaponModel)
	{
		yield return new WaitForSeconds(0.8f);
		if(_item.getType() == X.InventoryItemType.WeaponPrimary)
		{
			changeWeaponModel(_currentModel, _nextWeaponModel, _item, "weapons_leaving");
		}
		else if(_item.getType() == X.InventoryItemType.Armor)
		{
			changeArmorModel(_currentModel, _nextWeaponModel, _item);
		}
		else if(_item.getType() == X.InventoryItemType.WeaponSecondary)
		{
			changeWeaponModel(_currentModel, _nextWeaponModel, _item, "weapons_leaving");
		}
		else if(_item.getType() == X.InventoryItemType.Engine)
		{
			changeWeaponModel(_currentModel, _nextWeaponModel, _item, "weapons_leaving");
		}
		else if(_item.getType() == X.InventoryItemType.Mods)
		{
			changeArmorModel(_currentModel, _nextWeaponModel, _item);
		}
		animationDelayRunning = false;
	}
	
	public void startLeavingOfWeaponModel(GameObject weaponModelParent)
	{
	}
	
	/// <summary>
	/// If ui_shop_opening is already playing, only its speed changes, so a closing shop turns
	/// around from where it is.
	/// </summary>
	public void Show ()
	{
		revealing = Revealing.showing;
		
		GetComponent<Animation>()["ui_shop_opening"].speed = 1f;
		
		if(!GetComponent<Animation>().IsPlaying("ui_shop_opening"))
		{
			GetComponent<Animation>().Play();
		}
	}
	
	/// <summary>
	/// Clears outlines and the camera target, sends the buttons out and runs ui_shop_opening
	/// backwards at double speed; if it is already playing it reverses from its current time. Game
	/// data is saved at the end.
	/// </summary>
	public void Hide ()
	{
		X.playSound ("menu/button", 1f);
		
		if(lastSelectedModels != null)
		{
			setShowOutlineObj (lastSelectedModels, false);
		}
		if(lastSelectedModel != null)
		{
			setShowOutlineObj (lastSelectedModel, false);
		}
		
		mainMenuScript. changeTargetLookAt (null);
		
		
		
		swipeButtonList.setEnabledSwipe(false);
		GetComponent<Animation>().Stop("shop_menu_arrows_anim");
		swipeButtonList.animateLeavingOfButtons();
		
		
		revealing = Revealing.hiding;
		
		GetComponent<Animation>()["ui_shop_opening"].speed = -2f;
		
		if(!GetComponent<Animation>().IsPlaying("ui_shop_opening"))
		{
			// Time is set after Play so the reversed clip starts from its last frame; at time 0 a
			// negative speed would leave nothing to play.
			GetComponent<Animation>().Play("ui_shop_opening");
			GetComponent<Animation>()["ui_shop_opening"].time = GetComponent<Animation>()["ui_shop_opening"].length;
		}
		

		X.saveData();
	}
	
	public void upgradeItem(ShopListItem listItem) {
		InventoryItem item = listItem.getItemData ();
		
		item.upgradeProggress();
	}
	
	/// <summary>
	/// Runs each item's list entry button check, for every item in every inventory array.
	/// </summary>
	public void checkButtons()
	{
		foreach(InventoryItem[] arrayItems in X.i.inventoryItems) {
			foreach(InventoryItem item in arrayItems) {
				item.getShopListItemParentObject().changeButtonToDisabledIfNeeded();
			}
		}
	}
	
	/// <summary>
	/// Restores any outline-only preview model first, then buys the base level and runs
	/// itemUpgraded with sound as if the item had called back.
	/// </summary>
	public void buyBaseItem(ShopListItem listItem) {
		
		
		if(lastParentLeaveOutline != null)
		{
			enableDisableParentAndLeaveOutline(lastParentLeaveOutline, false);
		}
		
		InventoryItem item = listItem.getItemData ();
		
		item.buyBaseLevel();
			
		((UpgradeDelegate)this).itemUpgraded(item, true);
	}
	
	
	/// <summary>
	/// tk2d inline color codes that setCurrentValue puts in front of text parts to color them or
	/// hide them.
	/// </summary>
	private static string greenValueFormat = "^C00FF00FF";
	private static string redValueFormat = "^CFF0000FF";
	private static string transparentValueFormat = "^C00000000";
	
	/// <summary>
	/// Writes two texts with identical characters so they take the same width: value shows the
	/// current value and a hidden change, value_up a hidden current value and the colored change.
	/// E.g. 12 and +3 give value 12 plus hidden "+ 3" and value_up hidden 12 plus "+ 3" in
	/// greenValueFormat; -3 gives "- 3" in redValueFormat.
	/// </summary>
	public void setCurrentValue(GameObject itemParent, int currentValue, int addValue)
	{
		tk2dTextMesh currentTextMesh = itemParent.transform.FindChild("value").gameObject.GetComponent<tk2dTextMesh>();
		tk2dTextMesh addTextMesh = itemParent.transform.FindChild("value_up").gameObject.GetComponent<tk2dTextMesh>();
		
		bool notZero = false;
		//Setting correct numerical values and symbols.
		string colorFormat = string.Empty;
		string symbol = string.Empty;
		if(addValue > 0)
		{
			colorFormat = greenValueFormat;
			symbol = "+";
			notZero = true;
		}
		else
		if(addValue < 0)
		{
			colorFormat = redValueFormat;
			symbol = "-";
			notZero = true;
		}
		else
		{
			// A zero change returns before any pulse flag is set; selectItem has already cleared
			// the flags through resetToCurrentValue.
			currentTextMesh.text = currentValue + "";
			addTextMesh.text = string.Empty;
			return;
		}
		
		if(notZero)
		{
			if(itemParent == damageUpgrade)
			{
				pulseDamage = true;
			}
			else
			if(itemParent == speedUpgrade)
			{
				pulseSpeed = true;
			}
			else
			if(itemParent == armorUpgrade)
			{
				pulseArmor = true;
			}
		}
		
		currentTextMesh.text = currentValue + " " + 
			transparentValueFormat + symbol + " " + Mathf.Abs(addValue);
		
		addTextMesh.text =
			transparentValueFormat + currentValue + " " +
			colorFormat + symbol + " " + Mathf.Abs(addValue);
		
	}
	
	/// <summary>
	/// selectItem calls this for all three readouts before previewing, so stale changes and pulses
	/// never carry over.
	/// </summary>
	public void resetToCurrentValue(GameObject itemParent, int currentValue)
	{
		tk2dTextMesh currentTextMesh = itemParent.transform.FindChild("value").gameObject.GetComponent<tk2dTextMesh>();
		tk2dTextMesh upTextMesh = itemParent.transform.FindChild("value_up").gameObject.GetComponent<tk2dTextMesh>();
		
		currentTextMesh.text = currentValue + "";
		upTextMesh.text = string.Empty;
		
		if(itemParent == damageUpgrade)
		{
			pulseDamage = false;
		}
		else
		if(itemParent == speedUpgrade)
		{
			pulseSpeed = false;
		}
		else
		if(itemParent == armorUpgrade)
		{
			pulseArmor = false;
		}
	}
	
	/// <summary>
	/// Readouts are reset, then weapons preview damage and speed, armor and mods preview armor and
	/// speed, engines speed only, each as projected total minus current value. Then the previous
	/// outlines go off, the models for the next level are found and outlined when visible, an
	/// unpurchased level is shown outline-only, and the camera target moves only for a purchased
	/// level.
	/// </summary>
	public void selectItem(ShopListItem listItem, bool playClick = true) {
		if (playClick)
			X.playSound ("menu/button", 1f);
		
		selectedItem = listItem;
		
		selectedItem.setParticleSystem (sparkleParticlesGO, sparkleParticles);
		
		foreach(GameObject go in shopContentScrollArea. GetComponent<ScrollContent> ().getShopListItems (currentContainer))
		{
			go.GetComponent<ShopListItem>().refreshSelected();
		}
		
		resetToCurrentValue(damageUpgrade, X.i.getCurrentDmg());
		resetToCurrentValue(speedUpgrade, X.i.getCurrentSpeed());
		resetToCurrentValue(armorUpgrade, X.i.getCurrentArmor());
		
		// Computed for every type, since each of the three branches below shows speed.
		int newSpeedDiff = getUpgradeSpeed(selectedItem) - X.i.getCurrentSpeed();
		
		switch(selectedItem.getItemData().getType()) {
		case X.InventoryItemType.WeaponPrimary:
		case X.InventoryItemType.WeaponSecondary:
			setCurrentValue(damageUpgrade, X.i.getCurrentDmg(), getUpgradeDmg (selectedItem)-X.i.getCurrentDmg());
			setCurrentValue(speedUpgrade, X.i.getCurrentSpeed(), newSpeedDiff);
			break;
		case X.InventoryItemType.Armor:
		case X.InventoryItemType.Mods:
			setCurrentValue(armorUpgrade, X.i.getCurrentArmor(), getUpgradeArmor (selectedItem)-X.i.getCurrentArmor());
			setCurrentValue(speedUpgrade, X.i.getCurrentSpeed(), newSpeedDiff);
			break;
		case X.InventoryItemType.Engine:
			setCurrentValue(speedUpgrade, X.i.getCurrentSpeed(), newSpeedDiff);
			break;
		}
		
		InventoryItem tmpItem = listItem.getItemData ();
		
		if(lastSelectedModel != null)
		{
			setShowOutlineObj (lastSelectedModel, false);
		}
		if(lastSelectedModels != null)
		{
			setShowOutlineObj (lastSelectedModels, false);
		}
		
		// Armor and mods can show several stacked models at once; other types show a single model.
		if(tmpItem.getType() == X.InventoryItemType.Armor || tmpItem.getType() == X.InventoryItemType.Mods)
		{
			
			if(lastParentLeaveOutline != null)
			{
				enableDisableParentAndLeaveOutline(lastParentLeaveOutline, false);
				lastParentLeaveOutline = null;
				lastParentLeaveOutlineInvItem = null;
			}
			
			List<GameObject> mobjs = new List<GameObject>();
			string modelsKey = tmpItem.getModelParentPrefix();
			List<bool> hiddenList = new List<bool>();
			// Names ending in a number are taken when that number is at most the level plus 1;
			// other names only when they end with that level plus 1. Items with related icons use
			// the visual level, others the current level. hiddenList records, in the same order as
			// mobjs, whether each model is inactive.
			if(modelsKey != null)
			{
				int childCount = shipParentObject.transform.childCount;
				for (int i = 0; i < childCount; i++)
				{
					Transform child = shipParentObject.transform.GetChild(i);
					if (child.gameObject.name.Contains(modelsKey))
					{
						string[] parts = child.gameObject.name.Split(new string[] { "_" }, System.StringSplitOptions.None);
						int _int;
						
						bool isNumeric = int.TryParse(parts[parts.Length-1], out _int);
						
						if(!tmpItem.hasRelativeIconsItem())
						{
							if(!isNumeric)
							{
								if(child.gameObject.name.EndsWith((listItem.getItemData().getCurrentLevel()+1)+""))
								{
									hiddenList.Add (!child.gameObject.activeInHierarchy);
									mobjs.Add (child.gameObject);
								}
							}
							else
							{
								if(_int <= listItem.getItemData().getCurrentLevel()+1)
								{
									hiddenList.Add (!child.gameObject.activeInHierarchy);
									mobjs.Add (child.gameObject);
								}
							}
						}
						else
						{
							if(!isNumeric)
							{
								if(child.gameObject.name.EndsWith((listItem.getItemData().getCurrentVisualLevel()+1)+""))
								{
									hiddenList.Add (!child.gameObject.activeInHierarchy);
									mobjs.Add (child.gameObject);
								}
							}
							else
							{
								if(_int <= listItem.getItemData().getCurrentVisualLevel()+1)
								{
									hiddenList.Add (!child.gameObject.activeInHierarchy);
									mobjs.Add (child.gameObject);
								}
							}
						}
					}
				}
				
				int countModelsObjectsAux = mobjs.Count;
				int countActiveness = hiddenList.Count;
				if(lastSelectedModels != null)
				{
					setShowOutlineObj (lastSelectedModels, false);
				}
				
				// The set is outlined only when the last collected model is visible.
				if(countActiveness != 0 && !(hiddenList.ToArray()[countActiveness-1]))
				{
					setShowOutlineObj (mobjs.ToArray(), true);
				}
				
				// An unpurchased level previews its last model outline-only; mobjs must not be
				// empty here, since its last element is read.
				if(!listItem.getItemData().stateOfCurrentLevelHasFlag(ItemShopState.Purchased))
				{
					lastParentLeaveOutline = mobjs.ToArray()[countModelsObjectsAux-1];
					lastParentLeaveOutlineInvItem = listItem.getItemData();
					enableDisableParentAndLeaveOutline(mobjs.ToArray()[countModelsObjectsAux-1], true);
				}
				
				// If the last model is hidden, the full set is remembered and that last model is
				// dropped from mobjs. hiddenList and mobjs were filled together, so the index
				// lines up.
				if(countActiveness != 0 && hiddenList.ToArray()[countActiveness-1])
				{
					lastSelectedModels = mobjs.ToArray();
					mobjs.RemoveAt(countActiveness-1);
				}
			}
			else
			{
				// With no prefix only the previous outlines are switched off.
				setShowOutlineObj (lastSelectedModels, false);
			}
			
			
			
			currentModels = mobjs.ToArray();
			
			// The camera target moves only for a purchased level, and only once an earlier
			// selection has stored a model set; the first such selection just records it.
			if(mobjs.Count > 0 && listItem.getItemData().stateOfCurrentLevelHasFlag(ItemShopState.Purchased))
			{
				if(lastSelectedModels != null)
				{
					mainMenuScript. changeTargetLookAt (mobjs.ToArray() [0]);
				}
				lastSelectedModels = mobjs.ToArray();
			}
			else
			{
				mainMenuScript. changeTargetLookAt (null);
			}
		}
		else
		{
			if(lastParentLeaveOutline != null)
			{
				enableDisableParentAndLeaveOutline(lastParentLeaveOutline, false);
				lastParentLeaveOutline = null;
				lastParentLeaveOutlineInvItem = null;
			}
			
			GameObject newModelObj = null;
			// The model is the first child, in child order, whose name contains the prefix and
			// ends with the current level plus 1.
			string modelKey = tmpItem.getModelParentPrefix();
			bool isHidden = false;
			if(modelKey != null)
			{
				int childCount = shipParentObject.transform.childCount;
				for (int i = 0; i < childCount; i++)
				{
					Transform child = shipParentObject.transform.GetChild(i);
					if (child.gameObject.name.Contains(modelKey) && child.gameObject.name.EndsWith((listItem.getItemData().getCurrentLevel()+1)+""))
					{
						isHidden = !child.gameObject.activeInHierarchy;
						newModelObj = child.gameObject;
						break;
					}
				}
				
				if(lastSelectedModel != null)
				{
					setShowOutlineObj (lastSelectedModel, false);
				}
				
				if(!isHidden)
				{
					setShowOutlineObj (newModelObj, true);
				}
				
				if(!listItem.getItemData().stateOfCurrentLevelHasFlag(ItemShopState.Purchased))
				{
					lastParentLeaveOutline = newModelObj;
					lastParentLeaveOutlineInvItem = listItem.getItemData();
					enableDisableParentAndLeaveOutline(newModelObj, true);
				}
				
				// A hidden model is remembered so its outline can be turned off, but not kept as
				// currentModel, so a later upgrade brings the next model in without a leaving one.
				if(isHidden)
				{
					lastSelectedModel = newModelObj;
					newModelObj = null;
				}
			}
			else
			{
				setShowOutlineObj (lastSelectedModel, false);
			}
			
			currentModel = newModelObj;
			
			if(newModelObj != null && listItem.getItemData().stateOfCurrentLevelHasFlag(ItemShopState.Purchased))
			{
				if(lastSelectedModel != null)
				{
					mainMenuScript. changeTargetLookAt (newModelObj);
				}
				lastSelectedModel = newModelObj;
			}
			else
			{
				mainMenuScript. changeTargetLookAt (null);
			}
		}
		
		showFrontZoom();
	}
	
	/// <summary>
	/// Sends the same two fixed vectors to mainMenuScript on every call; selectItem always ends
	/// with it.
	/// </summary>
	public void showFrontZoom()
	{
		mainMenuScript. setCamRotationAndPosition (new Vector3(100.5f, 3144.8f, 24.9f), new Vector3(11.2f, 275.6f, 0.0f));
	}
	
	public void showWholeShip()
	{
		X.playSound ("menu/button", 1f);
		mainMenuScript. changeTargetLookAt (null);
	}
	
	/// <summary>
	/// With true the parent is active but only its outline child shows: the other children and the
	/// parent's own renderer are off and the outline renderers start pulsing. With false the parent
	/// itself is deactivated, its other children and renderer switched back on, the outline hidden
	/// and the preview fields cleared. Null returns before the pulse list is cleared.
	/// </summary>
	private void enableDisableParentAndLeaveOutline(GameObject parent, bool enableOutline = false)
	{
		if(parent == null)
		{
			return;
		}

        currentShowedOutlineObjects.Clear();
		
		int len = parent.transform.childCount;
		parent.SetActive(enableOutline);
		for(int i = 0; i < len; i++)
		{
			GameObject goChild = parent.transform.GetChild(i).gameObject;
			
			if(!goChild.name.Equals(CreateObjectForOutline.OUTLINE_OBJ_NAME))
			{
				goChild.SetActive(!enableOutline);
			}
			else
			{
				goChild.SetActive(enableOutline);
				if(enableOutline)
				{
					addAllMeshRenderers(goChild);
				}
			}
		}
		
		MeshRenderer mr = parent.GetComponent<MeshRenderer>();
		if(mr != null)
		{
			mr.enabled = !enableOutline;
		}
		
		if(!enableOutline)
		{
			lastParentLeaveOutline = null;
			lastParentLeaveOutlineInvItem = null;
		}
	}
	
	/// <summary>
	/// Shows or hides the child named by CreateObjectForOutline.OUTLINE_OBJ_NAME; the pulse list is
	/// cleared even for null or hiding and refilled only when showing. A model without that child
	/// logs a warning.
	/// </summary>
	private void setShowOutlineObj(GameObject parent, bool val)
	{
        currentShowedOutlineObjects.Clear();

        if (parent == null)
        {
            return;
        }

        Transform t = parent.transform.FindChild(CreateObjectForOutline.OUTLINE_OBJ_NAME);
        if (t != null)
        {
            GameObject go = t.gameObject;
            go.SetActive(val);
            if (val)
            {
                addAllMeshRenderers(go);
            }
        }
        else
        {
            Debug.LogWarning("Oject " + parent.name + " doesn't have " + CreateObjectForOutline.OUTLINE_OBJ_NAME);
        }
    }

    /// <summary>
    /// GetComponentsInChildren also returns the object's own renderer, so a renderer on
    /// _parentObject is listed twice and simply gets its color set twice.
    /// </summary>
    private void addAllMeshRenderers(GameObject _parentObject)
    {
        MeshRenderer parentMR = _parentObject.GetComponent<MeshRenderer>();
        if (parentMR != null)
        {
            currentShowedOutlineObjects.Add(parentMR);
        }
        MeshRenderer[] mrs = _parentObject.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer childMR in mrs)
        {
            currentShowedOutlineObjects.Add(childMR);
        }
    }
	
	/// <summary>
	/// Works like the single overload for each non-null parent, except that renderers are
	/// registered even when hiding.
	/// </summary>
	private void setShowOutlineObj(GameObject[] parents, bool val)
	{
        currentShowedOutlineObjects.Clear();

        if (parents == null)
        {
            return;
        }

        foreach(GameObject parent in parents)
        {
            if (parent == null)
            {
                continue;
            }
            Transform t = parent.transform.FindChild(CreateObjectForOutline.OUTLINE_OBJ_NAME);
            if (t != null)
            {
                GameObject go = t.gameObject;
                go.SetActive(val);
                addAllMeshRenderers(go);
            }
            else
            {
                Debug.LogWarning("Oject " + parent.name + " doesn't have " + CreateObjectForOutline.OUTLINE_OBJ_NAME);
            }
        }
    }
	
	
	/// <summary>
	/// Starts true; itemProgressUpgraded sets it again before each rise and Update clears it when
	/// full alpha is reached.
	/// </summary>
	private bool showingMaxPulseRising = true;
	
	/// <summary>
	/// Plays armor_arriving, then hands the new model, or for the Armor_Motor equip item the active
	/// motor model plus the new one, straight to animationFinished in the same frame; at speed 1
	/// that call immediately turns the clip to play backwards from its end. The currentModel
	/// argument is not read.
	/// </summary>
	public void changeArmorModel(GameObject currentModel, GameObject newModelParent, InventoryItem item)
	{
		bool playing = modelsAnimation.Play ("armor_arriving");
		
		if(lastSelectedModels != null)
		{
			setShowOutlineObj (lastSelectedModels, false);
		}
		
		// Finds the first active child containing the prefix; when one exists animationFinished
		// swaps it for the new model at once, without the clip.
		if(item.getEquipItem () == X.EquipItem.Armor_Motor) {
			GameObject motorsModelParent = null;
			string modelKey = item.getModelParentPrefix();
			if (modelKey != null) {
				int childCount = shipParentObject.transform.childCount;
				for (int i = 0; i < childCount; i++) {
					Transform child = shipParentObject.transform.GetChild (i);
					if (child.gameObject.name.Contains (modelKey) && child.gameObject.activeInHierarchy) {
						motorsModelParent = child.gameObject;
						break;
					}
				}
			}
			animationFinished(shipParentObject, "armor_arriving", new GameObject[] { motorsModelParent, newModelParent });
		}
		else {
			animationFinished (shipParentObject, "armor_arriving", newModelParent);
		}
	}
	
	/// <summary>
	/// With a current model: sparks at its spark points, a shake, its outline off, both models
	/// moved under the leaving parent and the clip played forward; animationFinished then swaps
	/// them and plays the clip back. animationFinished handles only weapons_leaving, which every
	/// caller here passes.
	/// </summary>
	public void changeWeaponModel(GameObject currentModelParent, GameObject newModelParent, InventoryItem item, string animationName)
	{
		GameObject sparklesLeft = null;
		GameObject sparklesRight = null;
		
		if(currentModelParent != null)
		{
			findChildrenRecursive(currentModelParent, "sparklesL", ref sparklesLeft);
			findChildrenRecursive(currentModelParent, "sparklesR", ref sparklesRight);
			
			// Only the left point is checked; a model with sparklesL must also have sparklesR.
			if(sparklesLeft != null)
			{
				disassembleSparkleParticlesGO[0].transform.position = sparklesLeft.transform.position;
				disassembleSparkleParticlesGO[1].transform.position = sparklesRight.transform.position;
				disassembleSparkleParticles[0].Play();
				disassembleSparkleParticles[1].Play();
			}
		
			startShakeOfShip(4f, 6f);
			
			if(lastSelectedModel != null)
			{
				setShowOutlineObj (lastSelectedModel, false);
			}
		
			currentModelParent.transform.parent = leavingAnimationParent.transform;
			newModelParent.transform.parent = leavingAnimationParent.transform;
			
			bool playing = modelsAnimation.Play(animationName);
			
			StartCoroutine(checkForAnimationEnd(shipParentObject, animationName, new GameObject[] { currentModelParent, newModelParent }));
		}
		else
		{
			newModelParent.SetActive(true);
			
			newModelParent.transform.parent = leavingAnimationParent.transform;
			
			// Starting from the end at speed -1 plays the leaving motion backwards, so the new
			// model only arrives.
			modelsAnimation[animationName].time = modelsAnimation[animationName].length;
			modelsAnimation[animationName].speed = -1;
			
			bool playing = modelsAnimation.Play(animationName);
			
			StartCoroutine(checkForAnimationEnd(shipParentObject, animationName, newModelParent));
		}
	}
	
	/// <summary>
	/// True during the upgrade delay or while any clip of the ship's Animation plays.
	/// </summary>
	public bool animationIsPlaying()
	{
		if(animationDelayRunning)
		{
			return true;
		}
		foreach(AnimationState state in modelsAnimation)
		{
			if(modelsAnimation.IsPlaying(state.name))
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Polls every 0.1 seconds until the buttons have arrived, then enables swiping and starts the
	/// arrow animation.
	/// </summary>
	IEnumerator checkForSwipeListDoneAnimating()
	{
		while(swipeButtonList.animatingArrival)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		swipeButtonList.setEnabledSwipe(true);
		GetComponent<Animation>().Play("shop_menu_arrows_anim");
	}
	
	/// <summary>
	/// The clip speed, exactly 1 or -1, tells which half ended: at 1 the models are swapped and the
	/// clip replayed backwards from its end with another poll; at -1 speed and time go back to 1
	/// and 0 for the next swap, sparks and a shake play at the new model and it returns under
	/// shipParentObject.
	/// </summary>
	void animationFinished (GameObject animationParentObject, string clipName, object optionalData)
	{
		if(clipName.Equals("weapons_leaving"))
		{
			if(optionalData.GetType() == typeof(GameObject[]))
			{
				float animationSpeed = modelsAnimation["weapons_leaving"].speed;
				GameObject[] tmpWeaponModels = (GameObject[])optionalData;
				// Array data holds the leaving model at 0 and the arriving one at 1.
				if(animationSpeed == 1)
				{
					GameObject tmpCurrentModel = tmpWeaponModels[0];
					GameObject tmpNextModel = tmpWeaponModels[1];
				
					// The leaving model returns under the ship and is hidden before the clip
					// reverses, so only the new model rides the return half.
					tmpCurrentModel.transform.parent = shipParentObject.transform;
					tmpCurrentModel.SetActive(false);
					tmpNextModel.SetActive(true);
					
					modelsAnimation["weapons_leaving"].time = modelsAnimation["weapons_leaving"].length;
					modelsAnimation["weapons_leaving"].speed = -1;
					
					modelsAnimation.Play("weapons_leaving");
					
					StartCoroutine(checkForAnimationEnd(shipParentObject, "weapons_leaving", optionalData));
				}
				else if(animationSpeed == -1)
				{
					modelsAnimation["weapons_leaving"].speed = 1;
					modelsAnimation["weapons_leaving"].time = 0;
					
					GameObject sparklesLeft = null;
					GameObject sparklesRight = null;
					findChildrenRecursive(tmpWeaponModels[1], "sparklesL", ref sparklesLeft);
					findChildrenRecursive(tmpWeaponModels[1], "sparklesR", ref sparklesRight);
					
					if(sparklesLeft != null)
					{
						disassembleSparkleParticlesGO[0].transform.position = sparklesLeft.transform.position;
						disassembleSparkleParticlesGO[1].transform.position = sparklesRight.transform.position;
						disassembleSparkleParticles[0].Play();
						disassembleSparkleParticles[1].Play();
					}
				
					startShakeOfShip(4f, 6f);
					
					tmpWeaponModels[1].transform.parent = shipParentObject.transform;
				}
			}
			else if(optionalData.GetType() == typeof(GameObject))
			{
				float animationSpeed = modelsAnimation["weapons_leaving"].speed;
				GameObject tmpNextModel = (GameObject)optionalData;
				if(animationSpeed == 1)
				{
					tmpNextModel.SetActive(true);
					
					modelsAnimation["weapons_leaving"].time = modelsAnimation["weapons_leaving"].length;
					modelsAnimation["weapons_leaving"].speed = -1;
					
					modelsAnimation.Play("weapons_leaving");
					
					StartCoroutine(checkForAnimationEnd(shipParentObject, "weapons_leaving", optionalData));
				}
				else if(animationSpeed == -1)
				{
					modelsAnimation["weapons_leaving"].speed = 1;
					modelsAnimation["weapons_leaving"].time = 0;
					
					GameObject sparklesLeft = null;
					GameObject sparklesRight = null;
					findChildrenRecursive(tmpNextModel, "sparklesL", ref sparklesLeft);
					findChildrenRecursive(tmpNextModel, "sparklesR", ref sparklesRight);
					
					if(sparklesLeft != null)
					{
						disassembleSparkleParticlesGO[0].transform.position = sparklesLeft.transform.position;
						disassembleSparkleParticlesGO[1].transform.position = sparklesRight.transform.position;
						disassembleSparkleParticles[0].Play();
						disassembleSparkleParticles[1].Play();
					}
				
					startShakeOfShip(4f, 6f);
					
					tmpNextModel.transform.parent = shipParentObject.transform;
				}
			}
		}
		else
		if(optionalData == null)
		{
			// Null data or an InventoryItem changes nothing beyond the final reselect.
			if(clipName.Equals ("ui_shop_opening"))
			{
				//ALL DONE!
			}
		}
		else
		if(optionalData.GetType() == typeof(InventoryItem))
		{
			InventoryItem item = (InventoryItem)optionalData;
		}
		else
		if(optionalData.GetType() == typeof(GameObject) || optionalData.GetType() == typeof(GameObject[]))
		{
			// Armor data is a single arriving model, or for the motor case the active motor model
			// at 0 and the new model at 1.
			float animationSpeed = modelsAnimation["armor_arriving"].speed;
			bool threeSomeArm = false;
			GameObject motorsParentObject = null;
			GameObject tmpNextModel = null;
			if(optionalData.GetType() == typeof(GameObject))
			{
				tmpNextModel = (GameObject)optionalData;
			}
			else
			if(optionalData.GetType() == typeof(GameObject[]))
			{
				GameObject[] tmpModels = (GameObject[])optionalData;
				motorsParentObject = tmpModels[0];
				tmpNextModel = tmpModels[1];
				threeSomeArm = true;
			}
			
			if(threeSomeArm == true)
			{
				// When an active motor model was found it is hidden and the new one shown, and the
				// clip is not replayed.
				if(motorsParentObject != null)
				{
					motorsParentObject.SetActive(false);
					tmpNextModel.SetActive(true);
				} else
				if(animationSpeed == 1)
				{
					tmpNextModel.SetActive(true);
					modelsAnimation["armor_arriving"].time = modelsAnimation["armor_arriving"].length;
					modelsAnimation["armor_arriving"].speed = -1;
					tmpNextModel.transform.parent = leavingArmorAnimationParent.transform;
					tmpNextModel.transform.localPosition = tmpNextModel.transform.localPosition+leavingArmorAnimationParent.transform.localPosition;
					modelsAnimation.Play("armor_arriving");
					
					StartCoroutine(checkForAnimationEnd(shipParentObject, "armor_arriving", optionalData));
				}
				else
				{
					modelsAnimation["armor_arriving"].speed = 1;
					modelsAnimation["armor_arriving"].time = 0;
					
					GameObject sparklesLeft = null;
					GameObject sparklesRight = null;
					findChildrenRecursive(tmpNextModel, "sparklesL", ref sparklesLeft);
					findChildrenRecursive(tmpNextModel, "sparklesR", ref sparklesRight);
					
					if(sparklesLeft != null)
					{
						disassembleSparkleParticlesGO[0].transform.position = sparklesLeft.transform.position;
						disassembleSparkleParticlesGO[1].transform.position = sparklesRight.transform.position;
						disassembleSparkleParticles[0].Play();
						disassembleSparkleParticles[1].Play();
					}
				
					startShakeOfShip(4f, 6f);
					
					tmpNextModel.transform.parent = shipParentObject.transform;
				}
			}
			else
			{
				if(animationSpeed == 1)
				{
					if(motorsParentObject != null)
					{
						motorsParentObject.SetActive(false);
					}
					tmpNextModel.SetActive(true);
					modelsAnimation["armor_arriving"].time = modelsAnimation["armor_arriving"].length;
					modelsAnimation["armor_arriving"].speed = -1;
					tmpNextModel.transform.parent = leavingArmorAnimationParent.transform;
					tmpNextModel.transform.localPosition = tmpNextModel.transform.localPosition+leavingArmorAnimationParent.transform.localPosition;
					modelsAnimation.Play("armor_arriving");
					
					StartCoroutine(checkForAnimationEnd(shipParentObject, "armor_arriving", optionalData));
				}
				else if(animationSpeed == -1)
				{
					modelsAnimation["armor_arriving"].speed = 1;
					modelsAnimation["armor_arriving"].time = 0;
					
					GameObject sparklesLeft = null;
					GameObject sparklesRight = null;
					findChildrenRecursive(tmpNextModel, "sparklesL", ref sparklesLeft);
					findChildrenRecursive(tmpNextModel, "sparklesR", ref sparklesRight);
					
					if(sparklesLeft != null)
					{
						disassembleSparkleParticlesGO[0].transform.position = sparklesLeft.transform.position;
						disassembleSparkleParticlesGO[1].transform.position = sparklesRight.transform.position;
						disassembleSparkleParticles[0].Play();
						disassembleSparkleParticles[1].Play();
					}
				
					startShakeOfShip(4f, 6f);
					
					tmpNextModel.transform.parent = shipParentObject.transform;
				}
			}
		}
		
		// Runs after both halves of a swap, so readouts and outlines refresh twice per upgrade.
		selectItem(selectedItem, false);
	}
	
	/// <summary>
	/// Polls every 0.01 seconds while the clip plays on the given object's Animation, then calls
	/// animationFinished with the same data.
	/// </summary>
	IEnumerator checkForAnimationEnd (GameObject animationParentObject, string clipName, object optionalData)
	{
		while (animationParentObject.GetComponent <Animation>().IsPlaying(clipName)) {
			yield return new WaitForSeconds (0.01f);
		}
		
		//EVENTO DE CUANDO SE ACABA!!!
		animationFinished (animationParentObject, clipName, optionalData);
	}
	
	/// <summary>
	/// The amplitude is random between the two arguments; Update decays it and stops at 0.1.
	/// </summary>
	private void startShakeOfShip(float minIntensity, float _shakeIntensity)
	{
		maxShaking = UnityEngine.Random.Range(minIntensity, _shakeIntensity);
		shakeIntensity = _shakeIntensity;
		shaking = true;
	}
	
	/// <summary>
	/// Adds every descendant depth first, each parent before its children, excluding obj itself.
	/// </summary>
	public static void findAllChildrenRecursive(GameObject obj, List<GameObject> output)
	{
		foreach(Transform go in obj.transform)
		{
			output.Add(go.gameObject);
			if(go.childCount > 0)
			{
				findAllChildrenRecursive(go.gameObject, output);
			}
		}
	}
	
	/// <summary>
	/// Projected damage over inventory arrays 0 and 1: the selected item adds its upgrade value
	/// when its level is purchased, else its current value; other items count only if purchased,
	/// each through X.convertDMGtoDPS. E.g. converted values 14 (selected) and 5 total 19; if
	/// getCurrentDmg returns 15, selectItem shows +4.
	/// </summary>
	public int getUpgradeDmg (ShopListItem item) {
		int dmgAdd = 0;
		for(int w=0; w<2; w++) {
			for(int i=0; i<X.i.inventoryItems[w].Length; i++) {
				if(X.i.inventoryItems[w][i] == item.getItemData()) {
					if(item.getItemData().stateOfCurrentLevelHasFlag(ItemShopState.Purchased)) {
						dmgAdd += X.convertDMGtoDPS (item.getItemData().getUpgradeStatValue(Stats.WeaponPrimaryDmg), item.getItemData().getEquipItem());
					}
					else {
						dmgAdd += X.convertDMGtoDPS (item.getItemData().getStatValue(Stats.WeaponPrimaryDmg), item.getItemData().getEquipItem());
					}
				}
				else if(X.i.inventoryItems[w][i].stateOfCurrentLevelHasFlag(ItemShopState.Purchased))
				{
					dmgAdd += X.convertDMGtoDPS (X.i.inventoryItems[w][i].getStatValue(Stats.WeaponPrimaryDmg),
													X.i.inventoryItems[w][i].getEquipItem());
				}
			}
		}
		return dmgAdd;
	}
	
	/// <summary>
	/// Projected speed is torque minus total weight. Selecting inventoryItems[4][0] uses its
	/// upgrade torque if purchased, else its current torque, with the current weight; any other
	/// selection keeps that item's current torque and uses getUpgradeWeight. E.g. torque 100 and
	/// weight 60 give 40.
	/// </summary>
	public int getUpgradeSpeed (ShopListItem item) {
		int maxSpeed = X.i.getMaxSpeed();
		int torque;
		int weight;
		if(X.i.inventoryItems[4][0] == item.getItemData())
		{
			int upgradeEngineTorque = 0;
			if(item.getItemData().stateOfCurrentLevelHasFlag(ItemShopState.Purchased))
			{
				upgradeEngineTorque += item.getItemData().getUpgradeStatValue(Stats.EngineTorque);
			}
			else
			{
				upgradeEngineTorque += item.getItemData().getStatValue(Stats.EngineTorque);
			}
			torque = upgradeEngineTorque;
			weight = X.i.getCurrentWeight();
		}
		else
		{
			torque = X.i.inventoryItems[4][0].getStatValue(Stats.EngineTorque);
			weight = getUpgradeWeight(item);
		}
		return torque - weight;
	}
	
	/// <summary>
	/// Arrays 0 and 1 add WeaponPrimaryWeight, array 2 ArmorWeight and array 3 ShieldWeight without
	/// its last element; array 4 is not counted. The selected item adds its upgrade value when
	/// purchased, else its current value; other items count only if purchased.
	/// </summary>
	public int getUpgradeWeight (ShopListItem item) {
		int weight = 0;
		for(int i=0; i<X.i.inventoryItems[0].Length; i++) {
			if(X.i.inventoryItems[0][i] == item.getItemData()) {
				if(item.getItemData().stateOfCurrentLevelHasFlag(ItemShopState.Purchased)) {
					weight += item.getItemData().getUpgradeStatValue(Stats.WeaponPrimaryWeight);
				}
				else {
					weight += item.getItemData().getStatValue(Stats.WeaponPrimaryWeight);
				}
			}
			else if(X.i.inventoryItems[0][i].stateOfCurrentLevelHasFlag(ItemShopState.Purchased))
			{
				weight += X.i.inventoryItems[0][i].getStatValue(Stats.WeaponPrimaryWeight);
			}
		}
		for(int i=0; i<X.i.inventoryItems[1].Length; i++) {
			if(X.i.inventoryItems[1][i] == item.getItemData()) {
				if(item.getItemData().stateOfCurrentLevelHasFlag(ItemShopState.Purchased)) {
					weight += item.getItemData().getUpgradeStatValue(Stats.WeaponPrimaryWeight);
				}
				else {
					weight += item.getItemData().getStatValue(Stats.WeaponPrimaryWeight);
				}
			}
			else if(X.i.inventoryItems[1][i].stateOfCurrentLevelHasFlag(ItemShopState.Purchased))
			{
				weight += X.i.inventoryItems[1][i].getStatValue(Stats.WeaponPrimaryWeight);
			}
		}
		for(int i=0; i<X.i.inventoryItems[2].Length; i++) {
			if(X.i.inventoryItems[2][i] == item.getItemData()) {
				if(item.getItemData().stateOfCurrentLevelHasFlag(ItemShopState.Purchased)) {
					weight += item.getItemData().getUpgradeStatValue(Stats.ArmorWeight);
				}
				else {
					weight += item.getItemData().getStatValue(Stats.ArmorWeight);
				}
			}
			else if(X.i.inventoryItems[2][i].stateOfCurrentLevelHasFlag(ItemShopState.Purchased))
			{
				weight += X.i.inventoryItems[2][i].getStatValue(Stats.ArmorWeight);
			}
		}
		for(int i=0; i<X.i.inventoryItems[3].Length-1; i++) {
			if(X.i.inventoryItems[3][i] == item.getItemData()) {
				if(item.getItemData().stateOfCurrentLevelHasFlag(ItemShopState.Purchased)) {
					weight += item.getItemData().getUpgradeStatValue(Stats.ShieldWeight);
				}
				else {
					weight += item.getItemData().getStatValue(Stats.ShieldWeight);
				}
			}
			else if(X.i.inventoryItems[3][i].stateOfCurrentLevelHasFlag(ItemShopState.Purchased))
			{
				weight += X.i.inventoryItems[3][i].getStatValue(Stats.ShieldWeight);
			}
		}
		return weight;
	}
	
	/// <summary>
	/// Sums ArmorDefense over array 2 and ShieldDefense over array 3 without its last element, by
	/// the same selected-versus-purchased rule as getUpgradeWeight.
	/// </summary>
	public int getUpgradeArmor (ShopListItem item) {
		int armor = 0;
		for(int i=0; i<X.i.inventoryItems[2].Length; i++) {
			if(X.i.inventoryItems[2][i] == item.getItemData()) {
				if(item.getItemData().stateOfCurrentLevelHasFlag(ItemShopState.Purchased)) {
					armor += item.getItemData().getUpgradeStatValue(Stats.ArmorDefense);
				}
				else {
					armor += item.getItemData().getStatValue(Stats.ArmorDefense);
				}
			}
			else if(X.i.inventoryItems[2][i].stateOfCurrentLevelHasFlag(ItemShopState.Purchased))
			{
				armor += X.i.inventoryItems[2][i].getStatValue(Stats.ArmorDefense);
			}
		}
		for(int i=0; i<X.i.inventoryItems[3].Length-1; i++) {
			if(X.i.inventoryItems[3][i] == item.getItemData()) {
				if(item.getItemData().stateOfCurrentLevelHasFlag(ItemShopState.Purchased)) {
					armor += item.getItemData().getUpgradeStatValue(Stats.ShieldDefense);
				}
				else {
					armor += item.getItemData().getStatValue(Stats.ShieldDefense);
				}
			}
			else if(X.i.inventoryItems[3][i].stateOfCurrentLevelHasFlag(ItemShopState.Purchased))
			{
				armor += X.i.inventoryItems[3][i].getStatValue(Stats.ShieldDefense);
			}
		}
		return armor;
	}
	
	/// <summary>
	/// This class assigns only showing, in Show, and hiding, in Hide.
	/// </summary>
	private enum Revealing {
		showing,	// The sub-menu of shop is opening
		hiding,		// The sub-menu of shop is closing
		idle		// The sub-menu is visible and static
	}
}
