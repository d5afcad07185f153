using UnityEngine;

/// <summary>
/// Main menu: the play, shop, costumes and wheel buttons, and the toggle sounds of the settings.
/// </summary>
public class ViewMenu : View
{
	public static ViewMenu instance;

	public UIShop shop;
	public GameObject wheelButton;
	public AudioClip toggleOnSound, toggleOffSound;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Plays nothing while no menu exists.
	/// </summary>
	public static void PlayToggleSFX(bool on)
	{
		if (instance == null)
		{
			return;
		}

		SoundManager.PlaySFX(on ? instance.toggleOnSound : instance.toggleOffSound, SFX.UserInterface);
	}

	public void OpenShop(UIShop.Screens from)
	{
		Hide();
		shop.AnimateShop(from);
	}

	public void CloseShop()
	{
		Show();
	}

	public void ShowWheelOfFortuneButton()
	{
		if (wheelButton != null)
		{
			wheelButton.SetActive(true);
		}
	}

	public void PlayButton()
	{
		GameManager.instance.StartGame(false);
	}

	public void ShopButton()
	{
		OpenShop(UIShop.Screens.menu);
	}

	public void CostumesButton()
	{
		Hide();
		CostumesScreen.instance.Show((result) => {
			Show();
		});
	}

	public void WheelButton()
	{
		ViewWheelOfMisfortune.instance.Show((result) => {
		});
	}
}
