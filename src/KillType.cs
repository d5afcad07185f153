/// <summary>
/// How the runner died: fell off the screen or was hit.
/// </summary>
public enum KillType
{
	drop,
	bullet
}
