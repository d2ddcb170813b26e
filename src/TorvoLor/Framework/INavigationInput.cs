namespace TorvoLor.Framework
{
	/// <summary>
	/// Receives menu input from BaseNavigationInput.
	/// </summary>
	public interface INavigationInput
	{
		void InputUp();
		void InputDown();
		void InputLeft();
		void InputRight();
		void InputEnter();
		void InputBack();
	}
}
