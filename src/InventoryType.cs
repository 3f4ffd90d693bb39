/// <summary>
/// The kind of item an inventory entry holds.
/// </summary>
public enum InventoryType
{
    INVENTORY_DECK,
    INVENTORY_AVATAR,
}
