namespace TorvoLor.Framework
{
	public enum Alignment
	{
		/// <summary>
		/// Vertical is the default value, being zero.
		/// </summary>
		Vertical,
		Horizontal
	}
}
