using UnityEngine;

/// <summary>
/// Switches between the main menu and the game screen.
/// </summary>
public class ViewController : MonoBehaviour
{
	public ViewMenu viewMenu;
	public ViewGameScreen viewGameScreen;

	/// <summary>
	/// Back to the menu state. With showMenu false the menu stays hidden, so the caller can open
	/// another screen (the shop) from the menu.
	/// </summary>
	public void ToMenu(bool showMenu)
	{
		GameManager.instance.gameState = GameState.MainMenu;
		BlurManager.instance.EnableBlur(false);

		viewGameScreen.Hide();

		// View.Hide deactivates at once; UIGameOver's own Hide(callback) only starts its animation.
		if (UIGameOver.instance != null && UIGameOver.instance.gameObject.activeSelf)
		{
			UIGameOver.instance.gameObject.SetActive(false);
		}

		SoundManager.PlayMusic(MusicType.MainMenu);

		if (showMenu)
		{
			viewMenu.Show();
			viewMenu.ShowWheelOfFortuneButton();
		}
	}
}
