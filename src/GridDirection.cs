/// <summary>
/// The four compass directions used on a grid, listed clockwise from North.
/// </summary>
public enum GridDirection
{
	North,
	East,
	South,
	West
}
