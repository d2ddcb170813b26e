namespace TorvoLor.Framework.Adventure
{
	/// <summary>
	/// The bag that opens and closes the inventory when clicked.
	/// </summary>
	public class InventoryBag : InventoryDisplayItem
	{
	}
}
