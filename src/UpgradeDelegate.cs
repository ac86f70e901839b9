/*
 * Upgrade callbacks taking an InventoryItem; itemUpgraded also says whether to play sound.
 */
using UnityEngine;

public interface UpgradeDelegate{
	void itemUpgraded(InventoryItem item, bool playSound);
	void itemProgressUpgraded(InventoryItem item);
}
