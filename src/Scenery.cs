/// <summary>
/// The background theme that pieces are picked from.
/// </summary>
public enum Scenery
{
	beach
}
