/// <summary>
/// User-interface sounds played through SoundManager.Play.
/// </summary>
public enum SoundType
{
	Tap,
	Close
}
