/// <summary>
/// Shows a loading text while a level loads.
/// </summary>
public class InterfaceStateLoading : InterfaceStateButtons
{
	public InterfaceStateLoading()
	{
		AddTitle("Loading");
	}
}
