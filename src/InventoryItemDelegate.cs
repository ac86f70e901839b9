/// <summary>
/// Single callback that passes the InventoryItem which has upgraded.
/// </summary>
public interface InventoryItemDelegate
{
	void itemDidUpgrade( InventoryItem theItem);
}
