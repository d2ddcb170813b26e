namespace TorvoLor.Framework.Adventure
{
	/// <summary>
	/// A usable that plays its sequence when used, and its item sequence when given the item it
	/// takes.
	/// </summary>
	public class Usable : UsableBase, IUsableWithItem, IFocusAction
	{
		public string sequenceName;
		public string itemName;
		public string itemSequenceName;

		public override void Use()
		{
			Game.Instance.sequencePlayer.Play(sequenceName);
		}

		public bool TakesItem(AdventureItem item)
		{
			return item != null && !string.IsNullOrEmpty(itemName) && item.name == itemName;
		}

		public void UseWithItem(AdventureItem item)
		{
			Game.Instance.sequencePlayer.Play(itemSequenceName);
		}

		public void Action()
		{
			Use();
		}
	}
}
