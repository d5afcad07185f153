/// <summary>
/// Whether a stat is kept for the session, for the lifetime, or both.
/// </summary>
public enum StatUpdate
{
	Session,
	Lifetime,
	SessionAndLifeTime
}
