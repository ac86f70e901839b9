/*
 * Models a shop item whose upgrades are split into steps. Each main level holds levelProgressParts
 * progress steps, and prices, shop states and stats are arrays indexed by the overall step,
 * level*5 + levelProgress. upgradeProggress advances one step, rolls into the next main level
 * after the fifth, marks the step Purchased, refreshes the linked ShopListItem and tells the
 * UpgradeDelegate. An item can take its icons from a related item: linking registers it as that
 * item's InventoryItemDelegate, so each main-level upgrade there changes its icon. A static map
 * keeps the latest item built for each equip slot.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class InventoryItem : InventoryItemDelegate {


	private ItemShopState[] shopStates;

	/// <summary>
	/// Shared by all items: each main level is worth this many steps.
	/// </summary>
	public static int levelProgressParts = 5;
	
	public string title { get;  set;}

	public void reloadLocalizations() {
		title = LocalizationManager.i.GetText(titleLocalizationID);
		// Entries are indexed by main level and keyed by the prefix plus the level counted from 1,
		// so main level 0 uses the key ending in 1.
		for (int i = 0; i < getNumberOfMainUpgrades(); i++) {
			levelTexts[i] = LocalizationManager.i.GetText(levelTextsPrefix+""+(i+1));
		}
	}
	
	private int level = -1;
	private X.InventoryItemType type;
	private X.EquipItem equipItem;
	
	private int[] priceInCredits;
	
	private string[] levelTexts;
	private string levelTextsPrefix;
	
	/// <summary>
	/// One row per Stats member and one column per overall step.
	/// </summary>
	private int[][] stats;
	private int levelProgress;
	
	public int levels;
	private bool upgradeable;
	
	/// <summary>
	/// For each equip slot, the item constructed last wins, because an existing key is overwritten.
	/// </summary>
	public static Dictionary<X.EquipItem,InventoryItem> equipToInventoryItems = new Dictionary<X.EquipItem, InventoryItem>();
	
	[NonSerialized]
	private UpgradeDelegate _delegate;	
	[NonSerialized]
	private ShopListItem shopListItemParentObject;
	
	private string[] icons;
	
	private string model_prefix;
	
	private string shopCategoryName;
	private int orderInShop;
	
	private Stats currentPrimaryStat;	
	private InventoryItem relativeIconsItem;
	/// <summary>
	/// Set when another item links to this one for icons; that item is told of each main-level
	/// upgrade.
	/// </summary>
	private InventoryItemDelegate inventoryItemDelegate;


	private string titleLocalizationID;

	public InventoryItem (string titleLocalizationID, X.InventoryItemType type, int numberOfLevels, string theModelPrefix, 
	                      X.EquipItem equipItemType, string theShopCategoryName, string levelTextsPrefix, int theOrderInShop) 
	{
		this.titleLocalizationID = titleLocalizationID;
		title = LocalizationManager.i.GetText (titleLocalizationID);
		this.type = type;		
		this.levelTextsPrefix = levelTextsPrefix;
		priceInCredits = new int[numberOfLevels];
		equipItem = equipItemType;
		shopCategoryName = theShopCategoryName;
		orderInShop = theOrderInShop;
		
		if (stats == null) {
			// Sized from the Stats enum so that any member can be cast to a row index. All values
			// start at 0 until setUpgradeStats replaces a row.
			stats = new int[Enum.GetNames(typeof(Stats)).Length][];
			for (int i = 0; i < Enum.GetNames(typeof(Stats)).Length; i++) {
				stats[i] = new int[numberOfLevels];
				for (int j = 0; j < numberOfLevels; j++) {
					stats[i][j] = 0;
				}
			}
		}
		
		// numberOfLevels counts overall steps, so 20 levels give 4 main levels of 5 steps each.
		upgradeable = numberOfLevels > 1;
		levels = numberOfLevels;
		
		levelTexts = new string[getNumberOfMainUpgrades()];
		for (int i = 0; i < getNumberOfMainUpgrades(); i++) {
			levelTexts[i] = LocalizationManager.i.GetText(levelTextsPrefix+""+(i+1));			
		}
		
		
		// The states have no flags until setStates replaces the array.
		shopStates = new ItemShopState[levels];
		
		level = 0;
		levelProgress = 0;
		
		model_prefix = theModelPrefix;
		if (model_prefix == null) {
			Debug.LogWarning("typ: " + this.type + " ma model_prefix NULL");	
		}
		
		loadEquipToInventoryItems(equipItemType);
		
		// Picks the stat that getPrimaryStatValue reports. Mods use magnet strength only for the
		// Magnet slot and shield defense otherwise; other types keep the enum's zero value.
		switch (this.type) {
			case X.InventoryItemType.WeaponPrimary:
				currentPrimaryStat = Stats.WeaponPrimaryDmg;
				break;
			case X.InventoryItemType.Armor:
				currentPrimaryStat = Stats.ArmorDefense;
				break;
			case X.InventoryItemType.Mods:
				if (equipItemType == X.EquipItem.Magnet) {
					currentPrimaryStat = Stats.MagnetStrength;
				} else {
					currentPrimaryStat = Stats.ShieldDefense;
				}
				break;
			case X.InventoryItemType.Engine:
				currentPrimaryStat = Stats.EngineTorque;
				break;
		}
	}
	
	public void loadEquipToInventoryItems(X.EquipItem equipItemType) {
		InventoryItem val = null;
		bool didGetValue = equipToInventoryItems.TryGetValue(equipItemType, out val);
		
		if (didGetValue) {
			equipToInventoryItems[equipItemType] = this;
		} else {
			equipToInventoryItems.Add(equipItemType, this);
		}
	}
	
	public X.EquipItem getEquipItem() {
		return equipItem;
	}
	
	public int getShopOrder() {
		return orderInShop;
	}
	
	public string getShopCategoryPrefix() {
		return shopCategoryName;
	}
	
	public int getNumberOfMainUpgrades() {
		// Uses integer division: 22 levels give 4, and the two leftover steps belong to no main
		// level.
		return levels / levelProgressParts;
	}
	
	public void setDelegate(UpgradeDelegate theDelegate) {
		_delegate = theDelegate;
	}
	
	public string getModelParentPrefix() {
		return model_prefix;
	}
	
	public X.InventoryItemType getType() {
		return this.type;
	}
	
	public void setIcons(params string[] sprites) {
		icons = sprites;
	}
	
	public void setRelativeIconsForItem(InventoryItem relativeItem) {
		relativeIconsItem = relativeItem;
		// The linked item calls this one back from its upgrade through itemDidUpgrade.
		relativeItem.inventoryItemDelegate = this;
	}
	
	public bool hasRelativeIconsItem() {
		return !(relativeIconsItem == null);
	}
	
	public void refreshIcons() {
		if (hasRelativeIconsItem()) {
			if (icons != null) {
				// A linked item shows the icon for the related item's level, not its own.
				shopListItemParentObject.setIcon(icons[getCurrentVisualLevel()], true);
			}
		} else {
			if (icons != null) {
				shopListItemParentObject.setIcon(icons[this.level], true);
			}
		}
	}
	
	public void setShopListItemParentObject(ShopListItem theObject) {
		shopListItemParentObject = theObject;
	}
	
	public ShopListItem getShopListItemParentObject() {
		return shopListItemParentObject;
	}
	
	public int getCurrentLevel() {
		return level;
	}
	
	public int getCurrentVisualLevel() {
		if (hasRelativeIconsItem()) {
			return relativeIconsItem.level;
		}
		return level;
	}
	
	public int getCurrentLevelPurchased() {
		if (stateOfCurrentLevelHasFlag(ItemShopState.Purchased)) {
			return level;
		} else { 
			return -1;
		}
	}
	
	public int getCurrentLevelProgress() {
		return levelProgress;
	}
	
	public void setStates(params ItemShopState[] _states) {
		shopStates = _states;
	}

	public bool stateOfCurrentLevelHasFlag(ItemShopState flags) {
		// Every bit in flags must be set. For example, level 1 with progress 2 reads
		// shopStates[7].
		return (shopStates[getCurrentOverallLevel()] & flags) == flags;
	}
	
	public ItemShopState getStateOfCurrentLevel() {
		return shopStates[getCurrentOverallLevel()];
	}

	public bool stateOfUpgradeExists() {
		// True while a next step exists. With 20 prices the last step is 19, so step 19 returns
		// false.
		if (getCurrentOverallLevel()+1 >= priceInCredits.Length) {
			return false;
		}
		return true;
	}

	public bool stateOfUpgradeHasFlag(ItemShopState flags) {
		return (shopStates[getCurrentOverallLevel() + 1] & flags) == flags;
	}
	
	public ItemShopState getStateOfUpgrade() {
		if (getCurrentOverallLevel()+1 >= priceInCredits.Length) {
			return ItemShopState.DontExists;
		}
		return shopStates[getCurrentOverallLevel() + 1];
	}
	
	public void setUpgradeStats(Stats statIdx, params int[] _stats) {
		stats[(int)statIdx] = _stats;
	}
	
	public int[][] getStats() {
		return stats;
	}
	
	public void printUpgradeStats(Stats statIdx) {
		string stats2 = "";
		for (int i = 0; i < stats[(int)statIdx].Length; i++) {
			stats2 += stats[(int)statIdx][i] + ", ";
		}
		Debug.Log("upgrade stats " + statIdx + ": " + stats2);
	}
	
	public void setPrices(params int[] _prices) {
		priceInCredits = _prices;
	}

	// return .. current progres in the overall level - 5 progress parts = 1 upgrade
	private int getCurrentOverallLevel() {
		// For example, level 2 with progress 3 is step 13.
		return level * levelProgressParts + levelProgress;	
	}

	public int getPriceOfUpgrade() {
		if (getCurrentOverallLevel()+1 >= priceInCredits.Length) {
			return -1;
		}
		return priceInCredits[getCurrentOverallLevel()+1];
	}
	
	public int getPriceOfBaseLevel() {
		return priceInCredits[0];
	}
	
	public string getCurrentLevelText() {
		return levelTexts[level];
	}
	
	private bool canBaseLevelBePurchased() {
		return (getCurrentLevel() == -1);
	}

	public int getStatValue(Stats statIdx) {
		return stats[(int)statIdx][getCurrentOverallLevel()];
	}
	
	public int getUpgradeStatValue(Stats statIdx) {
		// At the last step the current value is returned, so callers see no increase.
		if (getCurrentOverallLevel()+1 >= stats[(int)statIdx].Length) {
			return stats[(int)statIdx][getCurrentOverallLevel()];
		}
		return stats[(int)statIdx][getCurrentOverallLevel()+1];
	}
	
	public int getPrimaryStatValue() {
		// An item whose current step is not Purchased contributes 0.
		if (getCurrentLevelPurchased() == -1) {
			return 0;
		}
		return stats[(int)currentPrimaryStat][getCurrentOverallLevel()];
	}
	
	public Stats getCurrentPrimaryStat() {
		return currentPrimaryStat;
	}
	
	public void upgradeProggress() {
		// Within a level, progress runs from 0 to 4. Below 4 it only counts up; at 4 it calls
		// upgrade, which starts the next level at progress 0.
		if (levelProgress + 1 < levelProgressParts) {
			levelProgress++;
			if (_delegate != null) {
				_delegate.itemProgressUpgraded(this);	
			}
			
		} else {
			upgrade();
		}	
		
		// Marks the step just reached as Purchased. The ShopListItem must already be set, since it
		// is refreshed next.
		shopStates[getCurrentOverallLevel()] |= ItemShopState.Purchased;

		shopListItemParentObject.refreshMainLevelProgressGauge(true);	
		shopListItemParentObject.refreshPrice();	
		
		// The final step is the last main level at progress 4. For example, with 20 levels that is
		// level 3, progress 4, which is step 19.
		if (level == levels / levelProgressParts - 1 && levelProgress == levelProgressParts - 1) {
			shopListItemParentObject.maxLevelReached();		
		}
		
		// If the following step is Locked, the list item is shown as locked.
		if (stateOfUpgradeExists() && stateOfUpgradeHasFlag(ItemShopState.Locked)) {
			shopListItemParentObject.upgradeLocked();
		}
	}
	
	
	public void buyBaseLevel() {
		shopListItemParentObject.setGraphicsToEnabled();
		shopStates[getCurrentOverallLevel()] |= ItemShopState.Purchased;
		
		shopListItemParentObject.refreshMainLevelProgressGauge(true);	
		shopListItemParentObject.refreshPrice();
		shopListItemParentObject.refreshMainLevel(true);	
	}
	
	private void upgrade() {
		// On the last main level the level does not change, but the list item and the linked item
		// are still refreshed.
		if (level < levels / levelProgressParts - 1) {
			level++;
			levelProgress = 0;
			if (_delegate != null) {
				_delegate.itemUpgraded(this, true);		
			}

			if (!hasRelativeIconsItem()) {
				// Items with their own icons switch to the new level's icon here. Linked items get
				// theirs through itemDidUpgrade instead.
				shopListItemParentObject.setIcon(icons[level], true);
			}
		}
		shopListItemParentObject.refreshMainLevel(true);
		if (inventoryItemDelegate != null) {
			inventoryItemDelegate.itemDidUpgrade(this);
		}
	}

	public void itemDidUpgrade(InventoryItem theItem) {
		// Handles only upgrades of the item this one follows for icons.
		if (relativeIconsItem == theItem) {
			int upgradedLevel = theItem.level;
			shopListItemParentObject.setIcon(icons[upgradedLevel], false);
			// If this item's own current step is not bought, the list item is greyed out, and the
			// greying component is added on first use.
			if (!stateOfCurrentLevelHasFlag(ItemShopState.Purchased)) {

				ChangeGraphicsToDIsabled graphicsToDisabled = shopListItemParentObject.GetComponent<ChangeGraphicsToDIsabled>();

				if(graphicsToDisabled == null) {
					graphicsToDisabled = shopListItemParentObject.gameObject.AddComponent<ChangeGraphicsToDIsabled>();
				}

				graphicsToDisabled.changeToDisabled(shopListItemParentObject.gameObject, ChangeGraphicsToDIsabled.defaultDisabledColor, true);
			}

			#region Health and Shield Upgrade {

			// Notifies the delegate, with false, only when this item's current step has been
			// purchased.
			if (_delegate != null && getCurrentLevelPurchased() != -1) {
				_delegate.itemUpgraded(this, false);	
			}

			#endregion}
		}
	}
}


/// <summary>
/// Instantiates the DrawableSprite prefab at z -7 in the constructor and exposes it as a list
/// entry. Its width is 0 and its height is the sprite height plus yOffset.
/// </summary>
public class ListDrawableImage : MonoBehaviour, ListDrawable {


	tk2dSlicedSprite sprite;
	GameObject spriteGO;
	float yOffset = 0;

	public ListDrawableImage (tk2dSpriteCollectionData data, string _spriteName, Vector2 _dimensions)
	{
		spriteGO = Instantiate(Resources.Load("prefabs/ui/DrawableSprite"), new Vector3(0, 0, -7), Quaternion.identity) as GameObject;
		sprite = spriteGO.GetComponent<tk2dSlicedSprite>();	
		sprite.SetSprite (data, _spriteName);
		sprite.dimensions = _dimensions;
	}
	
	GameObject ListDrawable.getGO () 
	{
		return spriteGO;
	}
	
	float ListDrawable.getWidth () 
	{
		return 0;
	}
	float ListDrawable.getHeight () 
	{
		return sprite.dimensions.y + yOffset;
	}

	public void setYOffset(float val) {
		yOffset = val;
	}
}
