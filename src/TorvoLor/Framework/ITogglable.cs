using System;

namespace TorvoLor.Framework
{
	/// <summary>
	/// A pooled object that is shown on ToggleOn and hidden on ToggleOff, and says when it is done.
	/// </summary>
	public interface ITogglable
	{
		event Action<ITogglable> isDisabled;
		bool isPooled { get; set; }
		void ToggleOn();
		void ToggleOff();
	}
}
