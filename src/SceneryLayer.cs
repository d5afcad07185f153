/// <summary>
/// Background layers, back (b0) to front (l2).
/// </summary>
public enum SceneryLayer
{
	b0,
	l0,
	l2
}
