/// <summary>
/// The paused game: resume it, or open the main menu over this one.
/// </summary>
public class InterfaceStatePaused : InterfaceStateButtons
{
	public InterfaceStatePaused()
	{
		AddTitle("PausedTitle");
		AddButton("Resume", () => Game.Instance.Resume());
		AddButton("MainMenu", () => Game.Instance.interfaceManager.stateMachine.Push(new InterfaceStateMenu()));
	}
}
