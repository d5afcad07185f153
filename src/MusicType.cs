/// <summary>
/// Music tracks; the value indexes SoundManager.music.
/// </summary>
public enum MusicType
{
	MainMenu,
	Shop,
	GameOver
}
