namespace TorvoLor.Framework.Adventure
{
	/// <summary>
	/// A usable that an item can be used on.
	/// </summary>
	public interface IUsableWithItem
	{
		bool TakesItem(AdventureItem item);
		void UseWithItem(AdventureItem item);
	}
}
