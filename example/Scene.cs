/*
 * Builds the game's scene in code and stands in for the engine's host when a script drives it.
 * Create wires managers, runner, camera, parallax background, a short level and every NGUI screen
 * under a root kept inactive, so components only wake once Build activates it. Program then calls
 * Wait and Click, which advance time in FrameLength steps, and Show, which dumps game state with
 * the visible labels and toggles. Find resolves objects by name and backs Click.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's scene as the editor would hold it, built in code under an inactive root and then
/// activated, and the host's part of the engine: frames, touches and NGUI clicks.
/// </summary>
public class Scene
{
	/// <summary>
	/// Fixed step per frame: fifty frames make one second of game time.
	/// </summary>
	public const float FrameLength = 0.02f;
	/// <summary>
	/// Named Pipe in Create. Masks built from it are 1 &lt;&lt; 9 = 512, and only the level's
	/// Ground sits on this layer, so those masks miss coins and the obstacle.
	/// </summary>
	public const int PipeLayer = 9;

	/// <summary>
	/// Parent of everything built, inactive until Build; Find and Show search its subtree.
	/// </summary>
	public GameObject root;
	/// <summary>
	/// Inactive holder for templates such as the Pineapple, so they never become active in the
	/// hierarchy.
	/// </summary>
	public Transform prefabs;
	/// <summary>
	/// Kept for Show and for wiring the camera and costume wearer after BuildRunner.
	/// </summary>
	public TiplerController tipler;
	/// <summary>
	/// Every sprite loaded from the tipler resources, searched by name through TiplerSprite.
	/// </summary>
	public Sprite[] tiplerSprites;
	/// <summary>
	/// Kept from Create so BuildBuyCoins can point the RestorePurchases button at it.
	/// </summary>
	InAppPurchaseManager store;

	/// <summary>
	/// Builds and activates the scene, then runs its first frame (Start).
	/// </summary>
	public static Scene Build()
	{
		// Order matters: activating before Create finishes would wake components whose fields are
		// still unset, and without the frame the first command would run before any Start.
		Scene scene = new Scene();
		scene.Create();
		scene.root.SetActive(true);
		Engine.RunFrame(FrameLength);
		return scene;
	}

	/// <summary>
	/// Runs frames of FrameLength for the given seconds.
	/// </summary>
	public static void Wait(float seconds)
	{
		// The 0.0001 slack stops float drift in t from adding a frame, and remainders round up.
		// Wait(0.03) runs at t = 0 and 0.02 and stops at 0.04, giving two frames; zero or a
		// negative value runs none.
		for (float t = 0; t < seconds - 0.0001f; t += FrameLength)
		{
			Engine.RunFrame(FrameLength);
		}
	}

	/// <summary>
	/// The touch NGUI delivers to a widget, then one frame so that invoked methods run.
	/// </summary>
	public bool Click(string name)
	{
		// Only active objects count, so a button on a hidden screen reports as missing; among
		// duplicate names the first found wins.
		GameObject target = Find(name, true);
		if (target == null)
		{
			return false;
		}
		// Press down, press up, then click, NGUI's order for a tap. DontRequireReceiver lets
		// objects without a handler pass silently rather than log an error.
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Engine.RunFrame(FrameLength);
		return true;
	}

	/// <summary>
	/// The object with that name, active or not (only active ones when activeOnly).
	/// </summary>
	public GameObject Find(string name, bool activeOnly = false)
	{
		// The argument is includeInactive, hence the negation. Every GameObject has a Transform,
		// so this walks the root and all its descendants.
		foreach (Transform t in root.GetComponentsInChildren<Transform>(!activeOnly))
		{
			if (t.name == name)
			{
				return t.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// One line of run and wallet state, one for the runner, then labels and toggles, each indented
	/// by two spaces.
	/// </summary>
	public string Show()
	{
		StringBuilder text = new StringBuilder();
		GameManager game = GameManager.instance;
		// Numbers print with one decimal, so a distance of 12.345 shows as 12.3.
		text.AppendLine("state: " + game.gameState + ", distance: " + game.totalDistance.ToString("0.0") + ", run coins: "
			+ game.dollasCollected + ", wallet: " + UserManager.instance.Dollas);
		Vector3 p = tipler.transform.position;
		text.AppendLine("runner: (" + p.x.ToString("0.0") + ", " + p.y.ToString("0.0") + ")" + (tipler.IsAlive() ? "" : " dead"));
		// Without an argument inactive objects are skipped, so labels and toggles on hidden
		// screens never appear; labels must also be enabled with alpha above 0.
		foreach (UILabel label in root.GetComponentsInChildren<UILabel>())
		{
			if (label.enabled && label.color.a > 0)
				text.AppendLine("  " + label.name + ": " + label.text);
		}
		foreach (UIToggle toggle in root.GetComponentsInChildren<UIToggle>())
		{
			text.AppendLine("  " + toggle.name + ": " + (toggle.value ? "on" : "off"));
		}
		return text.ToString();
	}

	// ---- building helpers ----

	static GameObject Make(string name, Transform parent, float x = 0, float y = 0)
	{
		// The parent is set before localPosition, so x and y are relative to the parent; objects
		// stay on layer 0 unless changed, as the level's Ground is.
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// Text defaults to empty; the name is what Show prints and what Find and Click match.
	/// </summary>
	static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// The BoxCollider is what NGUI touches land on. The target method is a string, so renaming it
	/// on the script breaks the wiring without a compile error.
	/// </summary>
	static Button Button(string name, Transform parent, MonoBehaviour script, string method)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<BoxCollider>();
		Button button = go.AddComponent<Button>();
		button.script = script;
		button.method = method;
		return button;
	}

	/// <summary>
	/// For widgets whose handler is a delegate rather than a method name; callers pass closures
	/// that capture their own widget.
	/// </summary>
	static UIButton NguiButton(string name, Transform parent, EventDelegate.Callback onClick)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<BoxCollider>();
		UIButton button = go.AddComponent<UIButton>();
		button.onClick.Add(new EventDelegate(onClick));
		return button;
	}

	/// <summary>
	/// The change is routed by name to T's OnToggleChanged, so every T needs that method. The
	/// script is returned, not the UIToggle.
	/// </summary>
	static T Toggle<T>(string name, Transform parent) where T : MonoBehaviour
	{
		GameObject go = Make(name, parent);
		go.AddComponent<BoxCollider>();
		UIToggle toggle = go.AddComponent<UIToggle>();
		T script = go.AddComponent<T>();
		toggle.onChange.Add(new EventDelegate(script, "OnToggleChanged"));
		return script;
	}

	/// <summary>
	/// Registers message on the Show parameter with value false and time 0.25, the pattern the
	/// dialog panel uses for OnHideCompleted. Every screen builder passes OnHideComplete.
	/// </summary>
	static Animator Animated(GameObject go, string message)
	{
		Animator animator = go.AddComponent<Animator>();
		// The screens' animators start in their shown state.
		animator.SetBool("Show", true);
		animator.AddEvent("Show", false, 0.25f, message);
		return animator;
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip(name);
	}

	/// <summary>
	/// Two variants per sound, so Clips("jump") gives jump1 and jump2.
	/// </summary>
	static AudioClip[] Clips(string name)
	{
		return new AudioClip[] { Clip(name + "1"), Clip(name + "2") };
	}

	static ParticleSystem Particles(string name, Transform parent)
	{
		return Make(name, parent).AddComponent<ParticleSystem>();
	}

	/// <summary>
	/// Read whole from the folder under Resources.root. ShopItems.csv is read twice, into separate
	/// TextAssets for the costume manager and the shop.
	/// </summary>
	static TextAsset Csv(string file)
	{
		return new TextAsset(File.ReadAllText(Path.Combine(Resources.root, file)));
	}

	/// <summary>
	/// Null when no loaded sprite has the name; the first match wins.
	/// </summary>
	Sprite TiplerSprite(string name)
	{
		return Array.Find(tiplerSprites, s => s.name == name);
	}

	// ---- the scene ----

	void Create()
	{
		// 1280 by 720 is the 16:9 aspect the camera's width follows from.
		Screen.width = 1280;
		Screen.height = 720;
		LayerMask.layerNames[PipeLayer] = "Pipe";
		// Loaded before building, since MakeCostume, BuildRunner and BuildCostumes all look
		// sprites up through TiplerSprite.
		tiplerSprites = Resources.LoadAll<Sprite>("tipler");

		root = new GameObject("Scene");
		// Deactivated before any child is added. Under an inactive root Unity holds Awake until
		// activation, which CostumeManager needs: its Awake reads shopItemsCSV and costumes, both
		// assigned after AddComponent below.
		root.SetActive(false);
		prefabs = Make("Prefabs", root.transform).transform;
		// Stays inactive even after Build activates the root.
		prefabs.gameObject.SetActive(false);

		Transform managers = Make("Managers", root.transform).transform;
		// Made before CostumeManager, whose Start relies on UserManager's Start having announced
		// the saved items first; that order comes from the order here.
		UserManager userManager = Make("UserManager", managers).AddComponent<UserManager>();
		StatsManager statsManager = Make("StatsManager", managers).AddComponent<StatsManager>();
		store = Make("InAppPurchaseManager", managers).AddComponent<InAppPurchaseManager>();
		store.storeCSV = Csv("StoreItems.csv");
		BuildSoundManager(managers);
		Make("TutorialManager", managers).AddComponent<TutorialManager>();
		Make("UltraxModeManager", managers).AddComponent<UltraxModeManager>();
		Make("BlurManager", managers).AddComponent<BlurManager>();
		Make("ComboTracker", managers).AddComponent<ComboTracker>();
		Make("AdManager", managers).AddComponent<AdManager>();
		Make("SocialManager", managers).AddComponent<SocialManager>();
		Make("BackgroundColorManager", managers).AddComponent<BackgroundColorManager>();
		Make("GesturesManager", managers).AddComponent<GesturesManager>();
		SuperMegaHyperBoostManager smhb = Make("SuperMegaHyperBoostManager", managers).AddComponent<SuperMegaHyperBoostManager>();
		smhb.background = Make("SuperMegaHyperBackground", managers).AddComponent<SuperMegaHyperBackground>();
		CostumeManager costumeManager = Make("CostumeManager", managers).AddComponent<CostumeManager>();
		costumeManager.shopItemsCSV = Csv("ShopItems.csv");
		// Each inventory item must match a Costume row's id in ShopItems.csv, or that costume's
		// cost and required item stay unset.
		costumeManager.costumes = new Costume[] {
			MakeCostume("Ninja", InventoryItem.Item.CostumeNinja, "ninja_", costumeManager.transform),
			MakeCostume("Pirate", InventoryItem.Item.CostumePirate, "pirate_", costumeManager.transform),
			MakeCostume("Gold", InventoryItem.Item.CostumeGold, "gold_", costumeManager.transform)
		};
		// Made last among managers; its fields are filled once the runner, camera, level and views
		// exist.
		GameManager game = Make("GameManager", managers).AddComponent<GameManager>();

		// Height 1.25 equals the runner's collider radius, so the runner starts resting on the
		// ground's top face at y 0.
		Transform startPoint = Make("StartPoint", root.transform, 0, 1.25f).transform;
		game.startingPoint = startPoint;

		// BuildRunner sets tipler, which the wearer and BuildCamera need; BuildViews in turn needs
		// the camera.
		BuildRunner(startPoint);
		costumeManager.wearer = tipler.GetComponent<CostumeWearer>();
		Camera camera = BuildCamera(startPoint);
		game.cameraShake = camera.GetComponent<CameraShake>();
		BuildBackground(camera);
		game.level = BuildLevel();
		game.viewController = BuildViews(camera);
	}

	/// <summary>
	/// Music, effects and UI each get their own AudioSource child. The music clips are ordered
	/// menu, shop, game over.
	/// </summary>
	void BuildSoundManager(Transform parent)
	{
		GameObject go = Make("SoundManager", parent);
		SoundManager sound = go.AddComponent<SoundManager>();
		sound.musicSource = Make("Music", go.transform).AddComponent<AudioSource>();
		sound.sfxSource = Make("SFX", go.transform).AddComponent<AudioSource>();
		sound.uiSource = Make("UI", go.transform).AddComponent<AudioSource>();
		sound.music = new AudioClip[] { Clip("music_menu"), Clip("music_shop"), Clip("music_gameover") };
		sound.tapSound = Clip("tap");
		sound.closeSound = Clip("close");
	}

	Costume MakeCostume(string name, InventoryItem.Item item, string prefix, Transform parent)
	{
		// The icon is the prefix's head sprite, e.g. ninja_head; tipler_ becomes the original
		// prefix and the costume's own prefix its replacement.
		Costume costume = Make("Costume." + name, parent).AddComponent<Costume>();
		costume.name = name;
		costume.inventoryItem = item;
		costume.icon = TiplerSprite(prefix + "head");
		costume.texture = TiplerSprite("tipler_body").texture;
		costume.originalPrefix = "tipler_";
		costume.replacementPrefix = prefix;
		return costume;
	}

	void BuildRunner(Transform startPoint)
	{
		// The start point's world position is used as a local position under root, which lines up
		// while root stays at the origin.
		GameObject go = Make("Tipler", root.transform, startPoint.position.x, startPoint.position.y);
		Rigidbody2D body = go.AddComponent<Rigidbody2D>();
		body.gravityScale = 4;
		go.AddComponent<Animator>();

		CircleCollider2D col = Make("collider", go.transform).AddComponent<CircleCollider2D>();
		// Radius 1.25 matches the start height, so the circle's bottom touches y 0.
		col.radius = 1.25f;
		CircleCollider2D magnet = Make("magnet", go.transform).AddComponent<CircleCollider2D>();
		// The magnet is a trigger of radius 6 that starts disabled.
		magnet.radius = 6;
		magnet.isTrigger = true;
		magnet.enabled = false;
		// At -1.2, just inside the collider's lowest point at -1.25, it tests only the Pipe layer
		// (mask 512).
		GroundCollider ground = Make("GroundCollider", go.transform, 0, -1.2f).AddComponent<GroundCollider>();
		ground.layerMask = 1 << PipeLayer;

		SpriteRenderer bodySprite = Make("body", go.transform).AddComponent<SpriteRenderer>();
		bodySprite.sprite = TiplerSprite("tipler_body");
		Transform head = Make("head", go.transform, 0, 1).transform;
		Make("headSprite", head).AddComponent<SpriteRenderer>().sprite = TiplerSprite("tipler_head");

		ParticleSystem spray = Particles("waterSpray", go.transform);
		ParticleSystem.EmissionModule emission = spray.emission;
		// MinMaxCurve is a struct, so the edited copy must be assigned back through emission.rate
		// or the 40 is lost.
		ParticleSystem.MinMaxCurve rate = emission.rate;
		rate.constantMax = 40;
		emission.rate = rate;

		// A template under the inactive Prefabs holder; TiplerUI gets the reference below.
		GameObject pineapple = Make("Pineapple", prefabs);
		pineapple.AddComponent<Rigidbody2D>();

		RubberDuck duck = Make("RubberDuck", go.transform, 0, 2).AddComponent<RubberDuck>();

		// Added after its children exist and handed the ground check, collider, Pipe mask and
		// magnet built above.
		tipler = go.AddComponent<TiplerController>();
		tipler.groundCollider = ground;
		tipler.col = col;
		tipler.pipeLayer = 1 << PipeLayer;
		tipler.jumpStrenth = 20;
		tipler.jumpExtendStrenth = 40;
		tipler.bombForce = 150;
		tipler.magnetCollider = magnet;
		tipler.waterSpray = spray.gameObject;
		tipler.slidingAudioSource = Make("slidingSound", go.transform).AddComponent<AudioSource>();
		tipler.fartSounds = Clips("fart");
		tipler.jumpSounds = Clips("jump");
		tipler.landSounds = Clips("land");
		tipler.duckSounds = Clips("duck");

		TiplerUI ui = go.AddComponent<TiplerUI>();
		ui.scareFallSensitivity = 30;
		ui.head = head;
		ui.acidSmoke = Particles("acidSmoke", go.transform);
		ui.bloodSplash = Particles("bloodSplash", go.transform);
		ui.splash = Particles("splash", go.transform);
		ui.shart = Particles("shart", go.transform);
		ui.bombPixels = Particles("bombPixels", go.transform);
		ui.backWax = Particles("backWax", go.transform);
		ui.puke = Particles("puke", go.transform);
		ui.pukeAudio = ui.puke.gameObject.AddComponent<AudioSource>();
		ui.superMegaHyperTrail = Make("trail", go.transform).AddComponent<TrailRenderer>();
		ui.pineapple = pineapple;
		ui.tiplerSprite = bodySprite;
		ui.rubberDuck = duck;

		// Its Awake records every SpriteRenderer below it, inactive ones included, here body and
		// headSprite, as the originals that costumes replace.
		go.AddComponent<CostumeWearer>();
	}

	Camera BuildCamera(Transform startPoint)
	{
		// Three levels keep following and shaking on separate transforms: CameraFollow sits on the
		// rig with the offset as cameraTransform, and CameraShake moves the camera's own
		// transform.
		GameObject rig = Make("CameraRig", root.transform, startPoint.position.x, startPoint.position.y);
		GameObject offset = Make("CameraOffset", rig.transform);
		GameObject go = Make("Main Camera", offset.transform);
		// The MainCamera tag is what Camera.main looks up.
		go.tag = "MainCamera";
		Camera camera = go.AddComponent<Camera>();
		// Orthographic size is half the view height: 33 units tall, and about 58.7 units wide at
		// 1280 by 720.
		camera.orthographicSize = 16.5f;
		CameraShake shake = go.AddComponent<CameraShake>();
		shake.camTransform = go.transform;
		shake.shakeTimer = shake.shakeDuration + 1;

		CameraFollow follow = rig.AddComponent<CameraFollow>();
		follow.camera = camera;
		follow.cameraTransform = offset.transform;
		follow.target = tipler.transform;
		follow.startPoint = startPoint;
		follow.groundLayer = 1 << PipeLayer;
		follow.dampingX = 0.05f;
		follow.Ydamping = 0.3f;
		return camera;
	}

	void BuildBackground(Camera camera)
	{
		GameObject go = Make("Background", root.transform);
		BackgroundPool pool = Make("BackgroundPool", go.transform).AddComponent<BackgroundPool>();
		// At 100 pixels per unit the 4000 by 2000 texture makes a 40 by 20 unit sprite, pivoted at
		// its left edge's middle; all three sections share it.
		Texture2D texture = new Texture2D(4000, 2000);
		texture.name = "background";
		Sprite sprite = Sprite.Create(texture, new Rect(0, 0, 4000, 2000), new Vector2(0, 0.5f), 100);
		// One beach section per scenery layer, each added to the pool's library.
		foreach (SceneryLayer layer in new SceneryLayer[] { SceneryLayer.b0, SceneryLayer.l0, SceneryLayer.l2 })
		{
			BackgroundSection section = Make("piece " + layer, pool.transform).AddComponent<BackgroundSection>();
			section.sceneryLayer = layer;
			section.scenery = Scenery.beach;
			Make("sprite", section.transform).AddComponent<SpriteRenderer>().sprite = sprite;
			pool.sectionsLibrary.Add(section);
		}

		BackgroundGenerator generator = go.AddComponent<BackgroundGenerator>();
		generator.mainCamera = camera;
		generator.b0Root = Make("b0", go.transform).transform;
		generator.l0Root = Make("l0", go.transform).transform;
		generator.l2Root = Make("l2", go.transform).transform;
		generator.B0Speed = 0.9f;
		generator.L0Speed = 0.6f;
		generator.L2Speed = 0.3f;
	}

	/// <summary>
	/// Ground from x -30 to 70, ten coins, an obstacle at x 45, then the gap.
	/// </summary>
	Transform BuildLevel()
	{
		GameObject level = Make("Level", root.transform);
		GameObject ground = Make("Ground", level.transform, 20, -2);
		ground.layer = PipeLayer;
		// Centred at (20, -2) and 4 high, the box spans y -4 to 0, so its top face is the surface
		// the runner and obstacle stand on.
		ground.AddComponent<BoxCollider2D>().size = new Vector2(100, 4);

		for (int i = 0; i < 10; i++)
		{
			// Coin1 to Coin10 sit at x 12, 14 and on to 30, all at y 1.25, the runner's own height
			// along the ground.
			GameObject coin = Make("Coin" + (i + 1), level.transform, 12 + 2 * i, 1.25f);
			coin.AddComponent<Animator>();
			CircleCollider2D trigger = coin.AddComponent<CircleCollider2D>();
			trigger.radius = 0.5f;
			trigger.isTrigger = true;
			coin.AddComponent<Collectable>().type = CollectableType.coin;
		}

		Obstacle obstacle = Make("Obstacle", level.transform, 45, 0).AddComponent<Obstacle>();
		obstacle.killType = KillType.bullet;
		// One unit up and 2 high, the solid part spans y 0 to 2 on the ground, and x 44.25 to
		// 45.75.
		GameObject part = Make("ObstaclePart", obstacle.transform, 0, 1);
		part.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 2);
		part.AddComponent<BroadcastCollision>();
		return level.transform;
	}

	ViewController BuildViews(Camera camera)
	{
		// Every screen hangs under UI Root. ViewController gets the menu and game screen, while
		// the shop and game-over screens get the controller instead.
		Transform ui = Make("UI Root", root.transform).transform;
		ViewController views = Make("ViewController", ui).AddComponent<ViewController>();

		// Dialogs
		DialogManager dialogs = Make("DialogManager", ui).AddComponent<DialogManager>();
		dialogs.dialogCamera = Make("DialogCamera", dialogs.transform).AddComponent<Camera>();
		GameObject panel = Make("DialogPanel", dialogs.transform);
		panel.AddComponent<DialogAnimationEvents>();
		dialogs.animator = panel.AddComponent<Animator>();
		// The panel sends OnShowCompleted and OnHideCompleted for Show true and false, both at
		// 0.25.
		dialogs.animator.AddEvent("Show", true, 0.25f, "OnShowCompleted");
		dialogs.animator.AddEvent("Show", false, 0.25f, "OnHideCompleted");
		dialogs.panel = panel;
		dialogs.titleLabel = Label("DialogTitle", panel.transform);
		dialogs.messageLabel = Label("DialogMessage", panel.transform);
		dialogs.optionsBackground = Make("DialogOptions", panel.transform);
		dialogs.optionButtons = new GameObject[3];
		dialogs.optionLabels = new UILabel[3];
		// Option1 to Option3 call OnOption1 to OnOption3 on the dialog manager; each option's
		// label is its child OptionTextN.
		for (int i = 0; i < 3; i++)
		{
			Button option = Button("Option" + (i + 1), panel.transform, dialogs, "OnOption" + (i + 1));
			dialogs.optionButtons[i] = option.gameObject;
			dialogs.optionLabels[i] = Label("OptionText" + (i + 1), option.transform);
		}

		// Menu
		ViewMenu menu = Make("Menu", ui).AddComponent<ViewMenu>();
		views.viewMenu = menu;
		menu.toggleOnSound = Clip("toggle_on");
		menu.toggleOffSound = Clip("toggle_off");
		Button("Play", menu.transform, menu, "PlayButton");
		Button("Shop", menu.transform, menu, "ShopButton");
		Button("Costumes", menu.transform, menu, "CostumesButton");
		menu.wheelButton = Button("WheelButton", menu.transform, menu, "WheelButton").gameObject;
		Toggle<ToggleMusic>("MusicToggle", menu.transform);
		Toggle<ToggleSFX>("SFXToggle", menu.transform);
		Toggle<ToggleTutorial>("TutorialToggle", menu.transform);
		Toggle<ToggleUltraxMode>("UltraxToggle", menu.transform);
		Toggle<ToggleControlsInvert>("InvertToggle", menu.transform);
		Label("HighScore", menu.transform).gameObject.AddComponent<HighScoreLabel>();
		Label("TotalCoins", menu.transform).gameObject.AddComponent<TotalCoinsLabelDisplay>();
		StatLabel games = Label("GamesPlayed", menu.transform).gameObject.AddComponent<StatLabel>();
		games.statId = "Lifetime.GamesStarted";
		games.prefix = "games ";
		// Shown above 2 on the same stat GamesPlayed displays; otherChecks is an empty array
		// rather than null.
		StatVisibilityCheck veteran = Label("VeteranBadge", menu.transform, "VETERAN").gameObject.AddComponent<StatVisibilityCheck>();
		veteran.statId = "Lifetime.GamesStarted";
		veteran.criteria = StatVisibilityCheck.Criteria.ShowAboveValue;
		veteran.value = 2;
		veteran.otherChecks = new StatCheck[0];
		InventoryVisibilityCheck duckBadge = Label("DuckBadge", menu.transform, "DUCK").gameObject.AddComponent<InventoryVisibilityCheck>();
		duckBadge.itemType = InventoryItem.Item.RubberDuck;
		duckBadge.criteria = InventoryVisibilityCheck.Criteria.ShowAboveValue;
		Label("StoreBadge", menu.transform, "STORE").gameObject.AddComponent<RequiresInAppPurchases>();

		// Game screen
		ViewGameScreen gameScreen = Make("GameScreen", ui).AddComponent<ViewGameScreen>();
		views.viewGameScreen = gameScreen;
		Button("Pause", gameScreen.transform, gameScreen, "PauseButton");
		Button("Resume", gameScreen.transform, gameScreen, "ResumeButton");

		// Built before game over and given to the menu, since both the menu and UIGameOver hold
		// the shop.
		UIShop shop = BuildShop(ui, views);
		menu.shop = shop;
		BuildGameOver(ui, views, shop);
		BuildCostumes(ui, camera);
		BuildBuyCoins(ui, camera);

		ViewWheelOfMisfortune wheel = Make("Wheel", ui).AddComponent<ViewWheelOfMisfortune>();
		Button("WheelClose", wheel.transform, wheel, "CloseButton");

		GameObject popup = Make("AchievementPopup", ui);
		// Keyed on isShowing true with time 2, unlike the screens' 0.25.
		popup.AddComponent<Animator>().AddEvent("isShowing", true, 2, "OnShowCompleted");
		AchievementPopup achievements = popup.AddComponent<AchievementPopup>();
		achievements.titleLabel = Label("AchievementTitle", popup.transform);
		achievements.descriptionLabel = Label("AchievementText", popup.transform);
		return views;
	}

	UIShop BuildShop(Transform ui, ViewController views)
	{
		GameObject go = Make("ShopScreen", ui);
		Animated(go, "OnHideComplete");
		UIShop shop = go.AddComponent<UIShop>();
		shop.viewController = views;
		shop.shopItemsCSV = Csv("ShopItems.csv");
		shop.priceLabel = Label("ConfirmPrice", go.transform);
		// Object names carry the id, e.g. Buy.RubberDuck, for Click. The Image and Buy buttons
		// both call BuyShopItemByWidget, each with a UISprite on the same object.
		foreach (string id in new string[] { "DoubleJump", "RubberDuck", "BigHeadMode", "CompleteTheGame" })
		{
			Transform item = Make("ShopItem." + id, go.transform).transform;
			UIShopItem widget = item.gameObject.AddComponent<UIShopItem>();
			widget.titleLabel = Label("Title." + id, item);
			widget.costLabel = Label("Cost." + id, item);
			widget.purchasedLabel = Label("Purchased." + id, item, "PURCHASED");
			widget.amountLabel = Label("Amount." + id, item);
			widget.imageSprite = Button("Image." + id, item, shop, "BuyShopItemByWidget").gameObject.AddComponent<UISprite>();
			widget.padlockSprite = Make("Padlock." + id, item).AddComponent<UISprite>();
			widget.purchaseButton = Button("Buy." + id, item, shop, "BuyShopItemByWidget").gameObject.AddComponent<UISprite>();
			GameObject toggle = Make("Toggle." + id, item);
			toggle.AddComponent<BoxCollider>();
			widget.toggleButton = toggle.AddComponent<UISprite>();
			// toggle is declared inside the loop body, so each closure captures its own item's
			// object and hands it to ToggleShopItemByWidget.
			toggle.AddComponent<UIToggle>().onChange.Add(new EventDelegate(delegate { shop.ToggleShopItemByWidget(toggle); }));
		}
		// ConfirmBuy, ConfirmCancel and ShopBack sit on the shop itself, outside the items.
		Button("ConfirmBuy", go.transform, shop, "Buy");
		Button("ConfirmCancel", go.transform, shop, "ClosePopup");
		Button("ShopBack", go.transform, shop, "Back");
		return shop;
	}

	void BuildGameOver(Transform ui, ViewController views, UIShop shop)
	{
		GameObject go = Make("GameOver", ui);
		Animated(go, "OnHideComplete");
		UIGameOver gameOver = go.AddComponent<UIGameOver>();
		gameOver.viewController = views;
		gameOver.shop = shop;
		gameOver.distanceLabel = Label("Distance", go.transform);
		Label("Score", go.transform).gameObject.AddComponent<ScoreLabel>();
		gameOver.dollasLabel = Label("RunCoins", go.transform);
		gameOver.highscore = Label("GameOverHighScore", go.transform);
		gameOver.maxComboLabel = Label("MaxCombo", go.transform);
		gameOver.bestComboLabel = Label("BestCombo", go.transform);
		gameOver.numFartsLabel = Label("Farts", go.transform);
		gameOver.newShopItemAvailable = Label("NewShopItem", go.transform, "NEW!");
		gameOver.gameOverLabel = Label("GameOverMessage", go.transform);
		gameOver.gameOverMessages = new string[] { "GAME OVER" };
		UILabel newHighscore = Label("NewHighscore", go.transform, "NEW HIGHSCORE!");
		newHighscore.gameObject.AddComponent<NewHighscoreWidget>();
		// Game-over buttons, each calling a UIGameOver method by name.
		Button("Restart", go.transform, gameOver, "RestartButton");
		Button("Quit", go.transform, gameOver, "QuitButton");
		Button("GameOverShop", go.transform, gameOver, "ShopButton");
		Button("Tweet", go.transform, gameOver, "TwitterButton");
		Button("Leaderboard", go.transform, gameOver, "GCButton");
		Button("VideoAd", go.transform, gameOver, "PlayVideoAdForWheelToken");
		Button("GameOverWheel", go.transform, gameOver, "ToWheelOfMisfortune");
	}

	void BuildCostumes(Transform ui, Camera camera)
	{
		GameObject go = Make("CostumesScreen", ui);
		Animated(go, "OnHideComplete");
		CostumesScreen screen = go.AddComponent<CostumesScreen>();
		screen.camera = camera;
		screen.costumeNameLabel = Label("CostumeName", go.transform);
		Label("CostumeCost", go.transform).gameObject.AddComponent<CostumeCostLabel>();
		screen.costumeWidgets = new CostumeWidget[3];
		// Four passes for a three-slot array: i 0 to 2 fill Costume1 to Costume3, and i 3 builds
		// RandomCostume, stored apart in randomCostumeWidget.
		for (int i = 0; i < 4; i++)
		{
			string name = i < 3 ? "Costume" + (i + 1) : "RandomCostume";
			CostumeWidget widget = Make(name, go.transform).AddComponent<CostumeWidget>();
			// widget is a fresh local each pass, so each delegate reports its own widget, unlike
			// i, which the for loop shares across passes.
			widget.costumeButton = NguiButton(name + "Button", widget.transform, delegate { screen.OnCostumeSelected(widget); });
			widget.activeIcon = Make(name + "Active", widget.transform).AddComponent<UISprite>();
			widget.selectedIcon = Make(name + "Selected", widget.transform).AddComponent<UISprite>();
			widget.lockedIcon = Make(name + "Locked", widget.transform).AddComponent<UISprite>();
			if (i < 3)
			{
				screen.costumeWidgets[i] = widget;
			}
			else
			{
				screen.randomCostumeWidget = widget;
			}
		}
		// The purchase button takes HideWhenUnlocked and the activate button ShowWhenUnlocked,
		// opposite criteria on one screen.
		CostumeVisibilityCheck purchase = Button("PurchaseCostume", go.transform, screen, "PurchaseSelectedCostume").gameObject.AddComponent<CostumeVisibilityCheck>();
		purchase._criteria = CostumeVisibilityCheck.Criteria.HideWhenUnlocked;
		CostumeVisibilityCheck activate = Button("ActivateCostume", go.transform, screen, "ActivateSelectedCostume").gameObject.AddComponent<CostumeVisibilityCheck>();
		activate._criteria = CostumeVisibilityCheck.Criteria.ShowWhenUnlocked;
		Button("CostumesBack", go.transform, screen, "Hide");

		// The preview repeats the runner's body and head sprites under its own CostumeWearer,
		// which becomes the screen's previewWearer.
		GameObject preview = Make("CostumePreview", go.transform);
		preview.AddComponent<SpriteRenderer>().sprite = TiplerSprite("tipler_body");
		Make("previewHead", preview.transform).AddComponent<SpriteRenderer>().sprite = TiplerSprite("tipler_head");
		screen.previewWearer = preview.AddComponent<CostumeWearer>();
	}

	void BuildBuyCoins(Transform ui, Camera camera)
	{
		GameObject go = Make("BuyCoinsScreen", ui);
		Animated(go, "OnHideComplete");
		BuyCoinsScreen screen = go.AddComponent<BuyCoinsScreen>();
		screen.camera = camera;
		screen.coinPackItemIds = new string[] { "coins_small", "coins_medium", "coins_large", "remove_ads" };
		screen.coinPackWidgets = new CoinPackWidget[4];
		// Widgets are stored at their id's index, so coinPackItemIds[i] and coinPackWidgets[i]
		// describe one pack.
		for (int i = 0; i < 4; i++)
		{
			string id = screen.coinPackItemIds[i];
			CoinPackWidget widget = Make("Pack." + id, go.transform).AddComponent<CoinPackWidget>();
			widget.currencyPrefix = "x";
			widget.currencyAmountLabel = Label("PackAmount." + id, widget.transform);
			widget.priceLabel = Label("PackPrice." + id, widget.transform);
			widget.descriptionLabel = Label("PackText." + id, widget.transform);
			NguiButton("BuyPack." + id, widget.transform, delegate { screen.OnBuyCoinPack(widget); });
			// Only remove_ads gets a purchasedWidget: an ADS REMOVED label on the screen itself,
			// not under the pack.
			if (id == "remove_ads")
			{
				widget.purchasedWidget = Label("AdsRemoved", go.transform, "ADS REMOVED").gameObject;
			}
			screen.coinPackWidgets[i] = widget;
		}
		Button("BuyCoinsBack", go.transform, screen, "Hide");
		// Targets the store manager kept from Create, not the screen.
		Button("RestorePurchases", go.transform, store, "RestorePurchases").gameObject.AddComponent<RestorePurchasesVisibilityCheck>();
	}
}
