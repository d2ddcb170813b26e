/// <summary>
/// An IState whose four methods all do nothing, so nothing is drawn.
/// </summary>
public class InterfaceStateEmpty : IState {
	public void Enter() {
	}

	public void OnGUI() {
	}

	public void Update() {
	}

	public void Exit() {
	}
}
