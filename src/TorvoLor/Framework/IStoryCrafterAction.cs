namespace TorvoLor.Framework
{
	/// <summary>
	/// Marks a class that a Custom story node names in its "action" field.
	/// </summary>
	public interface IStoryCrafterAction
	{
	}
}
