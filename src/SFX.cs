/// <summary>
/// Which part of the game a sound effect belongs to.
/// </summary>
public enum SFX
{
	InGame,
	UserInterface
}
