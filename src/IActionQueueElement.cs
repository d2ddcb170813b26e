/// <summary>
/// Element of an action queue with start, per-frame update, GUI and exit hooks, plus a flag that
/// reports when it has ended.
/// </summary>
public interface IActionQueueElement 
{
	void OnStart();
	void Update();
	void OnGUI();
	void OnExit();
	bool hasEnded { get; }
}
