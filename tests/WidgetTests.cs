/*
 * Tests small reusable components alone, on bare GameObjects made in each test and not on a full
 * scene. Calls records what buttons and collision broadcasts do to it: each method adds a word to
 * log, and the broadcast stores the part that was hit. Child, MakeButton and MakeSprite build
 * parented objects, wired buttons and sprites cut from blank textures. Scene.Wait then advances
 * time so each component's per-frame work can run.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

public class WidgetTests : TestBase
{
	public class Calls : MonoBehaviour, IBroadcastCollisionListener
	{
		public string log = "";
		public Transform part;

		public void Click()
		{
			log += "click ";
		}

		public void Press()
		{
			log += "press ";
		}

		public void Hold()
		{
			log += "hold ";
		}

		public void Release()
		{
			log += "release ";
		}

		/// <summary>
		/// Keeps only the last part reported, which is the transform whose collider touched.
		/// </summary>
		public void OnCollisionEnter2DBroadcast(Collision2D collision, Transform part)
		{
			this.part = part;
		}
	}

	/// <summary>
	/// Creates a named child at local x and returns the component added to it.
	/// </summary>
	static T Child<T>(GameObject parent, string name, float x = 0) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, 0, 0);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// A button needs a collider and a child sprite to darken. It calls the named method on calls,
	/// and its object takes the method's name.
	/// </summary>
	static Button MakeButton(Calls calls, string method)
	{
		GameObject go = new GameObject(method);
		go.AddComponent<BoxCollider>();
		Child<UISprite>(go, "sprite");
		Button button = go.AddComponent<Button>();
		button.script = calls;
		button.method = method;
		return button;
	}

	static Sprite MakeSprite(int width, int height, Rect rect, float ppu)
	{
		return Sprite.Create(new Texture2D(width, height), rect, new Vector2(0.5f, 0.5f), ppu);
	}

	[Fact]
	public void ButtonCallsItsClickPressHoldAndReleaseMethodsAndDarkensWhilePressed()
	{
		Calls calls = new GameObject("Calls").AddComponent<Calls>();
		GameObject click = MakeButton(calls, "Click").gameObject;
		Button press = MakeButton(calls, "Press");
		press.callOnDown = true;
		press.callFunctionOnRelease = true;
		press.releaseScript = calls;
		press.releaseMethod = "Release";
		Button hold = MakeButton(calls, "Click");
		hold.callOnHold = true;
		hold.holdScript = calls;
		hold.holdMethod = "Hold";
		UIWidget sprite = click.GetComponentInChildren<UISprite>();

		// The sprite darkens to 0.8 grey while pressed and goes back to white once released.
		click.SendMessage("OnPress", true);
		Assert.Equal(new Color(0.8f, 0.8f, 0.8f, 1), sprite.color);
		click.SendMessage("OnPress", false);
		click.SendMessage("OnClick");
		Assert.Equal(Color.white, sprite.color);
		Scene.Wait(Scene.FrameLength);
		press.SendMessage("OnPress", true);
		Scene.Wait(Scene.FrameLength);
		press.SendMessage("OnPress", false);
		press.SendMessage("OnClick");
		hold.SendMessage("OnPress", true);
		Scene.Wait(0.06f);
		hold.SendMessage("OnPress", false);
		hold.SendMessage("OnClick");
		Scene.Wait(0.06f);
		// Each button calls its method only once. The press button calls it on the way down, not
		// on click, and calls Release when let go. The hold button calls Hold three times during a
		// 0.06 s hold, and its own Click method is not called.
		Assert.Equal("click press release hold hold hold ", calls.log);
	}

	[Fact]
	public void ListBannerAndAchievementPopupShowTheirTextInTurn()
	{
		GameObject cell = new GameObject("CreditsCell");
		UICreditsCell credits = cell.AddComponent<UICreditsCell>();
		credits.nameLabel = Child<UILabel>(cell, "Name");
		credits.involvementLabel = Child<UILabel>(cell, "Role");
		UIList list = new GameObject("List").AddComponent<UIList>();
		Scene.Wait(Scene.FrameLength);
		// Cells are stacked 80 apart going down, so the second cell sits at -80 and gets its
		// item's text.
		list.BuildList(new ArrayList { new Credits(), new Credits { fullName = "Bob", involvement = "Art" } }, cell, 80);
		Assert.Equal(-80, list.cells[1].transform.localPosition.y);
		Assert.Equal("Art", list.cells[1].GetComponent<UICreditsCell>().involvementLabel.text);
		// Rebuilding with one item leaves a single cell once the frame ends and the old cells are
		// destroyed.
		list.BuildList(new ArrayList { new Credits() }, cell, 80);
		Scene.Wait(Scene.FrameLength);
		Assert.Single(list.GetComponentsInChildren<UICreditsCell>());

		GameObject banner = new GameObject("Banner");
		banner.SetActive(false);
		UIMessage message = banner.AddComponent<UIMessage>();
		message.messageLabel = Child<UILabel>(banner, "Text");
		message.hiddenPosition = banner.transform.localPosition = new Vector3(0, -100, 0);
		banner.SetActive(true);
		// The banner shows the text at its rest position by 0.6 s. By 1.6 s it is back at its
		// hidden position with the text cleared.
		message.StartCoroutine(UIMessage.ShowMessage("Saved!", 1));
		Scene.Wait(0.6f);
		Assert.Equal("Saved!", message.messageLabel.text);
		Assert.Equal(Vector3.zero, banner.transform.localPosition);
		Scene.Wait(1);
		Assert.Equal("", message.messageLabel.text);
		Assert.Equal(-100, banner.transform.localPosition.y);

		GameObject popup = new GameObject("Popup");
		popup.AddComponent<Animator>().AddEvent("isShowing", true, 2, "OnShowCompleted");
		AchievementPopup achievements = popup.AddComponent<AchievementPopup>();
		achievements.titleLabel = Child<UILabel>(popup, "Title");
		achievements.descriptionLabel = Child<UILabel>(popup, "Text");
		// The second achievement waits its turn: the first title still shows at 1.9 s, and the
		// second appears by 2.1 s, after the 2 s show event.
		achievements.ShowAchievement(new AchievementProxy { title = "First" });
		achievements.ShowAchievement(new AchievementProxy { title = "Second" });
		Scene.Wait(1.9f);
		Assert.Equal("First", achievements.titleLabel.text);
		Scene.Wait(0.2f);
		Assert.Equal("Second", achievements.titleLabel.text);
	}

	[Fact]
	public void ScrollingStretchAndStaticWidgetsLeapfrogGrowAndSwap()
	{
		UIScrolling scroll = new GameObject("Scroll").AddComponent<UIScrolling>();
		scroll.image1 = Child<UIWidget>(scroll.gameObject, "A");
		scroll.image2 = Child<UIWidget>(scroll.gameObject, "B", 100);
		scroll.speed = 100;
		scroll.shouldScroll = true;

		GameObject background = new GameObject("Background");
		background.SetActive(false);
		UIStretchBackground stretch = background.AddComponent<UIStretchBackground>();
		stretch.sprite = Child<UISprite>(background, "Sprite");
		stretch.label = Child<UILabel>(background, "Label");
		background.SetActive(true);
		// The sprite takes 140 for the wider label and keeps it when the label narrows to 30.
		// Reset sets it back to 100.
		stretch.label.width = 80;
		stretch.UpdateWidth();
		stretch.label.width = 30;
		stretch.UpdateWidth();
		Assert.Equal(140, stretch.sprite.width);
		stretch.Reset();
		Assert.Equal(100, stretch.sprite.width);

		UIStatic noise = new GameObject("Static").AddComponent<UITexture>().gameObject.AddComponent<UIStatic>();
		noise.static1 = new Texture2D(1, 1);
		noise.static2 = new Texture2D(2, 2);
		// The noise alternates its two textures about every 0.1 s: static1 at 0.16 s, static2 at
		// 0.26 s and static1 again at 0.36 s.
		Scene.Wait(0.16f);
		Assert.Same(noise.static1, noise.currentTexture.mainTexture);
		Scene.Wait(0.1f);
		Assert.Same(noise.static2, noise.currentTexture.mainTexture);
		Scene.Wait(0.1f);
		Assert.Same(noise.static1, noise.currentTexture.mainTexture);

		Scene.Wait(0.74f);
		float x1 = scroll.image1.transform.localPosition.x, x2 = scroll.image2.transform.localPosition.x;
		// After 1.26 s in all, the two images stay exactly 100 apart, with image2 near -10 and
		// image1 ahead of it.
		Assert.Equal(100, x1 - x2, 2);
		Assert.Equal(-10, x2, 1);
	}

	[Fact]
	public void TimerTriggerCollisionAndAnimatorHelpersActOnTheirObjects()
	{
		Timer timer = new GameObject("Timer").AddComponent<Timer>();
		int finished = 0;
		timer.OnTimerFinished += delegate { finished++; };
		timer.StartTimer(0.5f);

		GameObject gate = new GameObject("Gate");
		SetActive hide = gate.AddComponent<SetActive>();
		TriggerOnEnter trigger = new GameObject("Zone").AddComponent<TriggerOnEnter>();
		trigger.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
		trigger.triggerTag = "Player";
		trigger.scriptWithMetod = hide;
		trigger.mehodToInvoke = "SetActiveFalse";
		Calls listener = new GameObject("Wall").AddComponent<Calls>();
		BoxCollider2D part = Child<BoxCollider2D>(listener.gameObject, "Part", 10);
		part.gameObject.AddComponent<BroadcastCollision>();
		GameObject body = new GameObject("Body");
		body.tag = "Player";
		body.transform.position = new Vector3(5, 0, 0);
		body.AddComponent<Rigidbody2D>().gravityScale = 0;
		body.AddComponent<CircleCollider2D>();

		GameObject camera = new GameObject("Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		GameObject actor = new GameObject("Actor");
		actor.AddComponent<SpriteRenderer>();
		Animator animator = actor.AddComponent<Animator>();
		SetAnimatorParameter setter = actor.AddComponent<SetAnimatorParameter>();
		setter.parameter = "isOpen";
		actor.AddComponent<SyncAnimatorToVisibility>();

		Scene.Wait(0.4f);
		// At 0.4 s the timer is still counting and the body is outside the zone. Moving the body
		// onto the zone at the origin then runs SetActiveFalse on the gate, and the timer finishes
		// once.
		Assert.True(gate.activeSelf && timer.IsCounting && animator.enabled);
		body.transform.position = Vector3.zero;
		Scene.Wait(0.2f);
		Assert.False(gate.activeSelf || timer.IsCounting);
		Assert.Equal(1, finished);
		string status = null;
		// This overload is a coroutine that reports through the callback; stopping it reports
		// stopped.
		timer.StartCoroutine(timer.StartTimer(1, delegate(string result) { status = result; }));
		timer.StopTimer();
		Scene.Wait(0.04f);
		Assert.Equal("stopped", status);
		// Moving the body to x 10 makes it touch the child part, which passes the collision to its
		// parent's listener along with its own transform.
		body.transform.position = new Vector3(10, 0, 0);
		Scene.Wait(0.04f);
		Assert.Same(part.transform, listener.part);

		setter.SetBoolParameter(true);
		Assert.True(animator.GetBool("isOpen"));
		// Moving the actor to x 100 disables its animator, and moving it back to the origin
		// enables it again.
		actor.transform.position = new Vector3(100, 0, 0);
		Scene.Wait(Scene.FrameLength);
		Assert.False(animator.enabled);
		actor.transform.position = Vector3.zero;
		Scene.Wait(Scene.FrameLength);
		Assert.True(animator.enabled);
		actor.AddComponent<SetActive>().SetAnimatorEnabledFalse();
		Assert.False(animator.enabled);
	}

	[Fact]
	public void MaterialHelpersPassSpriteUVsTilingProgressAndSkyColour()
	{
		// The 64 by 128 cell at (128, 64) in a 512 by 256 texture gives UVs from 128/512 and
		// 64/256 up to 192/512 and 192/256, which is (0.25, 0.25, 0.375, 0.75).
		Sprite cell = MakeSprite(512, 256, new Rect(128, 64, 64, 128), 10);
		Vector4 uvs = new Vector4(0.25f, 0.25f, 0.375f, 0.75f);
		Func<string, SpriteRenderer> make = delegate(string name)
		{
			SpriteRenderer r = new GameObject(name).AddComponent<SpriteRenderer>();
			r.sprite = cell;
			return r;
		};
		ScrollUVs scroll = make("Scroll").gameObject.AddComponent<ScrollUVs>();
		scroll.progress = 0.5f;
		SpriteRenderer tile = make("Tile");
		tile.gameObject.AddComponent<SpriteUVShader>().tileX = 3;
		SMHBProgressBar bar = make("Bar").gameObject.AddComponent<SMHBProgressBar>();
		bar.progressBar = bar.gameObject.AddComponent<UIProgressBar>();
		bar.progressBar.value = 0.3f;
		BackgroundColorManager colors = new GameObject("Colors").AddComponent<BackgroundColorManager>();
		SkyColors sky = make("Sky").gameObject.AddComponent<SkyColors>();
		sky.skyColor = new Color(0.2f, 0.4f, 0.6f, 1);
		sky.isCloud = true;
		sky.cloudsAlpha = 0.5f;
		sky.starsSprite = cell;
		Scene.Wait(0.04f);

		Material material = scroll.GetComponent<SpriteRenderer>().material;
		Assert.Equal(uvs, material.GetVector("_MinMaxUVs"));
		Assert.Equal(0.5f, material.GetFloat("_Progress"));
		Assert.Equal(uvs, tile.material.GetVector("_MinMaxUVs"));
		Assert.Equal(3, tile.material.GetFloat("_TileX"));
		Assert.Equal(200, bar.transform.localScale.x, 3);
		Assert.Equal(0.3f, bar.GetComponent<SpriteRenderer>().material.GetFloat("_Progress"));
		Assert.Equal(uvs, bar.GetComponent<SpriteRenderer>().material.GetVector("_MinMaxUVs"));
		// As a cloud, the sky takes its colour with cloudsAlpha 0.5 as alpha, and it is added to
		// the manager's skyColors.
		Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0.5f), sky.GetComponent<SpriteRenderer>().color);
		Assert.Same(cell.texture, sky.GetComponent<SpriteRenderer>().sharedMaterial.GetTexture("_StarsTex"));
		Assert.Contains(sky, colors.skyColors);
	}

	[Fact]
	public void BoostBackgroundTutorialLabelPlatformIconAndScreengrab()
	{
		new GameObject("Colors").AddComponent<BackgroundColorManager>();
		SuperMegaHyperBackground boost = new GameObject("Boost").AddComponent<SuperMegaHyperBackground>();
		boost.flashColours = true;
		boost.alpha = 0.5f;
		boost.maxAlpha = 0.8f;

		Camera game = new GameObject("GameCamera").AddComponent<Camera>();
		Camera hud = new GameObject("HudCamera").AddComponent<Camera>();
		hud.transform.position = new Vector3(100, 0, 0);
		hud.orthographicSize = 1;
		// The label follows the anchor from the game camera onto the HUD camera.
		TutorialLabel tutorial = new GameObject("Tip").AddComponent<UILabel>().gameObject.AddComponent<TutorialLabel>();
		tutorial.gameCamera = game;
		tutorial.hudCamera = hud;
		tutorial.anchor = new GameObject("Anchor").transform;
		tutorial.anchor.position = new Vector3(2.5f, 1, 0);
		tutorial.offset = new Vector3(0, 1, 0);

		PlatformIcon platform = new GameObject("Platform").AddComponent<PlatformIcon>();
		platform.icon = platform.gameObject.AddComponent<UI2DSprite>();
		platform.androidSprite = MakeSprite(4, 4, new Rect(0, 0, 4, 4), 1);
		TakeScreengrab grab = new GameObject("Grab").AddComponent<TakeScreengrab>();
		grab.filename = "shot.png";
		grab.supersize = 2;

		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		// Captured the same way as Printed in RunTests, so the screengrab's log can be read.
		Console.SetOut(output);
		try
		{
			Scene.Wait(0.24f);
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("CaptureScreenshot: shot.png (supersize 2)", output.ToString());
		Assert.Same(platform.androidSprite, platform.icon.sprite2D);
		// A default camera is 10 units tall, as the last test shows, against 2 for the HUD camera,
		// and both have the same aspect, so positions scale by 1/5. The anchor plus offset at
		// (2.5, 2) lands at (0.5, 0.4) around the HUD camera at x 100.
		Assert.Equal(100.5f, tutorial.transform.position.x, 3);
		Assert.Equal(0.4f, tutorial.transform.position.y, 3);
		Assert.Equal(0.4f, boost.colour.a, 3);
		Assert.InRange(boost.colour.r, 0.4f, 0.6f);
		Assert.Equal(1, boost.colour.g, 3);
	}

	[Fact]
	public void CsvTextIsSplitIntoRowsAndStoreAssets()
	{
		// Quoted fields keep their commas. The empty line and the row with an empty first field
		// are dropped, which leaves rows A and B.
		var rows = ParseCSV.parse("id,name,cost\nA,\"Hat, red\",\"1,500\"\n\n,blank,0\nB,Boot,2\n");
		Assert.Equal(2, rows.Count);
		Assert.Equal("Hat, red", rows[0]["name"]);
		Assert.Equal("1,500", rows[0]["cost"]);
		Assert.Equal("B", rows[1]["id"]);

		InAppPurchaseAssets assets = new InAppPurchaseAssets();
		assets.Initialise("assetType,name,description,currencyAmount,id_GooglePlay,id,price\n"
			+ "CurrencyPack,Small,\"Coins, a few\",1000,gp_small,coins_small,0.99\nLifetime,No Ads,None,0,gp_ads,remove_ads,1.99");
		Assert.Single(assets.GetCurrencyPacks());
		Assert.Single(assets.GetGoods());
		InAppPurchaseAssets.Asset pack = assets.GetAssetFromItemId("coins_small");
		Assert.Equal(1000, pack.currencyAmount);
		Assert.Equal(0.99f, pack.price);
		Assert.Equal("Coins, a few", pack.description);
		// The purchase id comes from the id_GooglePlay column of the row whose id matches.
		Assert.Equal("gp_ads", assets.GetPurchaseIdFromItemId("remove_ads"));
	}

	[Fact]
	public void ExtensionsRemapListBoundsInterfacesAndCameraBounds()
	{
		// 5 is halfway through 0 to 10, so it maps to 50 on 0 to 100. ElementsToString puts ", "
		// before every element, the first one included.
		Assert.Equal(50, 5f.Remap(0, 10, 0, 100));
		Assert.Equal(", 1, 2", new System.Collections.Generic.List<int> { 1, 2 }.ElementsToString());

		GameObject group = new GameObject("Group");
		Sprite square = MakeSprite(100, 100, new Rect(0, 0, 100, 100), 100);
		Child<SpriteRenderer>(group, "Left", -2).sprite = square;
		SpriteRenderer right = Child<SpriteRenderer>(group, "Right", 3);
		right.sprite = square;
		right.transform.localPosition = new Vector3(3, 1, 0);
		right.gameObject.SetActive(false);
		// Each 100-pixel sprite at 100 ppu is one unit wide. The inactive Right child still
		// counts, so the bounds run from the left square's corner at (-2.5, -0.5) to the right
		// square's corner at (3.5, 1.5).
		Bounds bounds = group.GetBounds();
		Assert.Equal(new Vector3(-2.5f, -0.5f, 0), bounds.min);
		Assert.Equal(new Vector3(3.5f, 1.5f, 0), bounds.max);

		Obstacle obstacle = group.AddComponent<Obstacle>();
		Child<Obstacle>(right.gameObject, "Hidden");
		Assert.Same(obstacle, group.GetInterface<IObstacle>());
		Assert.Single(group.GetInterfaces<IBroadcastCollisionListener>());
		// The Obstacle under the inactive child is left out of the search, and asking for a class
		// type in place of an interface throws.
		Assert.Single(group.GetInterfacesInChildren<IObstacle>());
		Assert.Null(right.gameObject.GetInterface<IObstacle>());
		Assert.Throws<SystemException>(() => group.GetInterface<Obstacle>());

		Camera camera = group.AddComponent<Camera>();
		Bounds view = camera.OrthographicBounds();
		// A default camera is 10 units tall, and the 17.78 width gives a 16:9 aspect.
		Assert.Equal(17.78f, view.size.x, 2);
		Assert.Equal(10, view.size.y);
	}

	[Fact]
	public void InputHelperTurnsTheMouseIntoATouchWithPhases()
	{
		Input.Press(new Vector2(100, 200));
		Scene.Wait(Scene.FrameLength);
		// A held mouse reads as one touch: Began on the first frame and Moved while held. After
		// the release the count is 0, but phase 0 still reads Ended.
		Assert.Equal(1, InputHelper.touchCount);
		Assert.Equal(TouchPhase.Began, InputHelper.GetTouchPhase(0));
		Assert.Equal(new Vector2(100, 200), InputHelper.GetTouchPosition(0));
		Scene.Wait(Scene.FrameLength);
		Assert.Equal(TouchPhase.Moved, InputHelper.GetTouchPhase(0));
		Input.Release();
		Scene.Wait(Scene.FrameLength);
		Assert.Equal(0, InputHelper.touchCount);
		Assert.Equal(TouchPhase.Ended, InputHelper.GetTouchPhase(0));
	}
}
