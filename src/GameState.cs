/// <summary>
/// Where the game is: the menu, the runner's intro, a run, or the game-over screen.
/// </summary>
public enum GameState
{
	MainMenu,
	tipperIntro,
	inGame,
	gameOver
}
