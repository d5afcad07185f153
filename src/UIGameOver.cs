/*
 * Game-over screen. Show plays the game-over music, blurs the background and fills the result
 * labels from GameManager, UserManager, PlayerPrefs, ComboTracker and StatsManager. Leaving takes
 * two steps: a button calls Hide with a callback, Hide only clears the animator's Show flag and
 * stores that callback, and OnHideComplete later deactivates the view and runs the stored callback
 * with true. For the wheel, the screen grants a free token when no rewarded video can be offered,
 * or bumps two token stats after a watched video, and it reshows itself if the wheel reports
 * false.
 */
using UnityEngine;

public class UIGameOver : View 
{
    /// <summary>
    /// Set in Awake, so other code can reach the screen before its Start runs.
    /// </summary>
    public static UIGameOver instance;

    public ViewController viewController;
    public UILabel distanceLabel;
    public UILabel dollasLabel;
    public UILabel highscore;

    public UILabel maxComboLabel;
    public UILabel bestComboLabel;
    public UILabel numFartsLabel;
    public UILabel bonusLabel;
    public UILabel multiplierLabel;
    public UIShop shop;
	public UILabel newShopItemAvailable;

	public string[] gameOverMessages;
	public UILabel gameOverLabel;

	public AudioClip[] gameOverVoices;
	public AudioClip annoyingNoise;
	public AudioClip restartSound;
	public AudioClip shopSound;
	public AudioClip homeSound;
	

	void Awake()
	{
		instance = this;
	}
	
	void Start () 
	{
        // Calls the parameterless View.Hide, not the animated overload below, so the screen starts
        // deactivated and no callback is stored.
        Hide();
	}

    void OnEnable()
    {
        // Subscribed only while enabled and removed in OnDisable, so the static event keeps no
        // handler for a disabled screen.
        GameManager.OnAchieve += OnAchieve;
    }

    void OnDisable()
    {
        GameManager.OnAchieve -= OnAchieve;
    }

    public override void Show()
    {
		SoundManager.PlayMusic(MusicType.GameOver);
		BlurManager.instance.EnableBlur(true);

        base.Show();

        // Distance is rounded up before formatting, so 1234.2 shows as "1,235" under "n0"
        // (separators follow the current culture).
        distanceLabel.text = Mathf.CeilToInt(GameManager.instance.totalDistance).ToString("n0");
        dollasLabel.text = GameManager.instance.dollasCollected.ToString("n0");
        // Without a UserManager the highscore label keeps whatever text it had.
        if(UserManager.instance != null)
        {
            highscore.text = "HIGHSCORE " + UserManager.instance.Highscore.ToString("n0") + "m";
        }
		// Falls back to x1 when no best combo has been saved.
		bestComboLabel.text = "x" + PlayerPrefs.GetInt("bestCombo",1).ToString("n0");
		if(gameOverLabel != null && gameOverMessages.Length > 0)
		{
			// The int overload of Random.Range excludes its upper bound, so every index from 0 to
			// Length-1 can be picked.
			gameOverLabel.text = gameOverMessages[UnityEngine.Random.Range(0,gameOverMessages.Length)];
		}
		if(maxComboLabel != null && ComboTracker.instance != null)
		{
			maxComboLabel.text = "x" + ComboTracker.instance.maxMultiplier.ToString("n0");
		}
		if(numFartsLabel != null)
		{
			int numFarts = (int)StatsManager.ValueForStat("Session.DoubleJump");
			// Zero or negative counts blank the label; a count of 3 becomes "3 " followed by a
			// random entry of fartNames in upper case.
			if(numFarts < 1)
			{
				numFartsLabel.text = string.Empty;
			}
			else
			{
				numFartsLabel.text = numFarts.ToString() +" "+fartNames[UnityEngine.Random.Range(0,fartNames.Length)].ToUpper();
			}

		}
		// isNewProductAvailable also refreshes each shop item's unlocked, affordable and amount
		// state.
		if(newShopItemAvailable != null) newShopItemAvailable.gameObject.SetActive(shop.isNewProductAvailable());

        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetBool("Show", true);
            transform.localPosition = Vector3.zero;
        }

		// The wheel counts as free only when ads are enabled, a rewarded video is ready and no
		// tutorial is running. When it is not free, one free token is added at once instead.
		bool isWheelFree = false;

		if (AdManager.IsEnabled())
		{
			isWheelFree = AdManager.instance.IsIncentivisedVideoAdReady();
		}

		if(TutorialManager.instance)
		{
			isWheelFree &= !TutorialManager.instance.IsTutorialEnabled();
		}

		if(isWheelFree == false)
		{
			StatsManager.UpdateStat("WheelOfMisfortuneTokens.Free", 1);
		}
    }

    /// <summary>
    /// Held until OnHideComplete; each Hide call replaces the previous callback, so only the latest
    /// one runs.
    /// </summary>
    private System.Action<bool> _onHideCompletedCallback;

    public void Hide(System.Action<bool> onHideCompletedCallback)
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetBool("Show", false);
        }

        // The view stays active after this; OnHideComplete performs the actual deactivation.
        _onHideCompletedCallback = onHideCompletedCallback;
    }

	private string[] fartNames = {
		"Acid-rain makers", 
		"Air bagels",
		"Bottom blasts",
		"Ass blasters",
		"Bum whistles",
		"Backdoor breezes", 
		"Backfires",
		"Beefers",
		"Belches from behind ",
		"Blast offs",
		"Blats",
		"Bombers",
		"Bottom burps",
		"Breaths of fresh air ",
		"Brown horn brass choirs",
		"Brown thunders",
		"Bun shakers",
		"Butt bleats",
		"Butt burps",
		"Butt percussions",
		"Butt trumpets",
		"Butt tubas",
		"Cheek flappers",
		"Crack splitters ",
		"Doorknobs",
		"Exploding bottoms", 
		"Farts",
		"Fizzlers",
		"Flappers", 
		"Flippers",
		"Floofs",
		"Fog slicers",
		"Fowl howls",
		"Freeps",
		"Funky rollers",
		"Gas attacks",
		"Gas blasters",
		"Ghost turds",
		"Great brown clouds",
		"Honks",
		"Hydrogen bombs",
		"Jet propulsions",
		"Jockey burners",
		"Jumping guts",
		"Kabooms",
		"Lethal clouds",
		"Methane Bombs",
		"Moon gases",
		"Odor bubbles",
		"One man jazz bands",
		"One-gun salutes",
		"Parps",
		"Plotchers",
		"Poots",
		"Pops",
		"Quacks",
		"Rectal honks",
		"Rectal shouts",
		"Rectal tremors",
		"Ripple farts",
		"Sphincter songs",
		"Squeekers",
		"Steamers",
		"Stink bombs", 
		"Stink Burgers",
		"Stress releases",
		"Tail winds",
		"Toilet tunes",
		"Toots",
		"Trouser coughs",
		"Trouser trumpets",
		"Uncorked symphonies",
		"Under burps",
		"Zingers",
	};

    public void OnHideComplete()
    {
        // Deactivates the view before invoking the callback, so the callback runs with this screen
        // already hidden.
        base.Hide();

        if (_onHideCompletedCallback != null)
        {
            _onHideCompletedCallback(true);
        }
    }

    private const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet?text=";
    private const string TWEET_LANGUAGE = "en";

	/// <summary>
	/// damage_verbs, adjectives and nouns each supply one random word to the tweet built in
	/// TwitterButton.
	/// </summary>
	private string[] damage_verbs = { 
		"tormented",
		"toyed with",
		"corrupted",
		"misused", 
		"tortured", 
		"exploited",
		"tapped",
		"wronged",
		"dinged",
		"pinged",
		"prodded", 
		"ruled",   
		"saved"  
	};
	private string[] adjectives = 
	{
		"a glorious",
		"a fantastic",
		"a majestic",
		"a wonderful",
		"a special",
		"a beautiful",
		"a wondrous",
		"a shiny",
		"an awesome",
		"a lucky",
		"a hard-working",
		"an evil",
		"a helpful", 
		"a happy",   
		"an outstanding",
		"a nice",
		"a wrong",   
		"a kindly",  
		"a cool",
		"a musky",
		"a musty",
		"a smelly",
		"a tasty",
		"a talented",
		"a brilliant"
	};
	
	private string[] nouns = 
	{
		"person", 
		"cad", 
		"character",  
		"lady",   
		"individual", 
		"joker",  
		"soul", 
		"camper", 
		"human",   
		"specimen", 
		"mortal",
		"cat",    
		"dog", 
		"overlord",
		"cucumber",
		"animal",	
		"being",	
		"fruit",
		"cake",
		"voice of my generation"
	};
	
	private string RandomString(string[] strings)
	{
		// An empty array yields an empty string instead of picking from an empty range.
		if(strings.Length == 0)
		{
			return string.Empty;
		}
		else
		{
			return strings[UnityEngine.Random.Range(0, strings.Length)];
		}
	}
	
	public void TwitterButton()
	{
		SoundManager.instance.Play(SoundManager.PoolType.UI, SoundType.Tap, false);
		
		StatsManager.UpdateStat("TweetScore");
		// Reuses the distance label's formatted text, so the tweet shows the same grouped number
		// as the screen.
		string message = "I " + RandomString (damage_verbs) + " Tipler for " + distanceLabel.text + "m in #8BitWaterslide. I'm such " + RandomString (adjectives) + " " + RandomString (nouns) + "!";
		// Both the message and the language code are URL-escaped before being appended as query
		// values.
		Application.OpenURL(TWITTER_ADDRESS + WWW.EscapeURL(message) + "&lang=" + WWW.EscapeURL(TWEET_LANGUAGE));
	}
	
	public void FacebookButton()
	{

	}

    private void OnAchieve()
    {

    }

    public void ShopButton()
    {
        SoundManager.PlaySFX(shopSound, SFX.UserInterface);

        // Both steps run only after the hide completes, and the shop is opened with
        // UIShop.Screens.gameOver as its source screen.
        Hide(delegate {
            viewController.ToMenu(false);
            viewController.viewMenu.OpenShop(UIShop.Screens.gameOver);
        });
    }

    public void QuitButton()
    {
        SoundManager.PlaySFX(homeSound, SFX.UserInterface);

        Hide(delegate {
            viewController.ToMenu(true);
        });
		// Logged immediately, before the hide has finished and before the menu callback has run.
		DebugOnly.Log("Quit Button.");
    }
    public void RestartButton()
    {
        SoundManager.PlaySFX(restartSound, SFX.UserInterface);

        Hide(delegate {
            GameManager.instance.StartGame(true);
        });
    }
	public void GCButton()
	{
		SoundManager.instance.Play(SoundManager.PoolType.UI, SoundType.Tap, false);
		SocialManager.instance.ShowLeaderboardUI();
    }
	
	public void PlayAnnoyingNoise()
	{
		SoundManager.PlaySFX(annoyingNoise, SFX.UserInterface);
    }

	public void PlayVoiceOverMan()
	{
		SoundManager.PlayRandomSFX(gameOverVoices, SFX.UserInterface);
	}
	
	public void PlayVideoAdForWheelToken()
	{
		// A false result leaves the stats and the screen unchanged. Success adds one to each token
		// stat and then moves to the wheel.
		AdManager.instance.PlayIncentivisedVideoAd((result) => {
			if (result)
			{
				StatsManager.UpdateStat("WheelOfMisfortuneTokens");
				StatsManager.UpdateStat("WheelOfMisfortuneTokens.Free");
				ToWheelOfMisfortune();
			}
		});
	}
	
	public void ToWheelOfMisfortune()
	{
		// The hide callback does nothing, and the wheel is shown without waiting for the hide to
		// finish. With no wheel instance the screen just hides.
		Hide((result) => { 
		});

		if (ViewWheelOfMisfortune.instance != null)
		{
			ViewWheelOfMisfortune.instance.Show((result) => {
				// A false result from the wheel reruns all of Show, including the free-token step.
				if (result == false)
				{
					Show();
				}
			});
		}
	}
}
