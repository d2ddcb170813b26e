namespace TorvoLor.Framework
{
	public enum InputScheme
	{
		/// <summary>
		/// Mouse is the default value, being zero.
		/// </summary>
		Mouse,
		Touch,
		GamepadOrKeyboard
	}
}
