/// <summary>
/// What a pickup gives when collected.
/// </summary>
public enum CollectableType
{
	coin,
	questionMark
}
