using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds objects the way a scene holds them: under an inactive root, each component's empty
/// public object fields filled with new children (a button gets a 100 x 100 sprite, a touch area
/// a 100 x 100 size), woken together when the root is activated. Screens and tabs are left for the
/// test to place.
/// </summary>
public static class Scene
{
	public static GameObject Root(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	public static T Add<T>(GameObject parent, string name = null) where T : Component
	{
		return (T)Add(typeof(T), parent, name, 3);
	}

	public static Component Add(Type type, GameObject parent, string name, int depth)
	{
		var go = new GameObject(name ?? type.Name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		Component c = type == typeof(Transform) ? go.transform : go.AddComponent(type);
		Wire(c, depth);
		return c;
	}

	public static void Wire(Component c, int depth)
	{
		if (c is Button && c.GetComponent<SpriteMesh>() == null)
		{
			c.gameObject.AddComponent<SpriteMesh>().elements = new[] { new SpriteMesh.Element { size = new Vector2(100f, 100f), color = Color.white } };
		}
		if (c is TouchTarget t && t.size.x == 0f && t.size.y == 0f)
		{
			t.size = new Vector2(100f, 100f);
		}
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = f.FieldType;
			if (!typeof(UnityEngine.Object).IsAssignableFrom(type) || (UnityEngine.Object)f.GetValue(c) != null
				|| typeof(UIScreen).IsAssignableFrom(type) || typeof(UITab).IsAssignableFrom(type) || f.Name == "camera")
			{
				continue;
			}
			object value = null;
			if (type == typeof(GameObject))
			{
				value = Add(typeof(Transform), c.gameObject, f.Name, 0).gameObject;
			}
			else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && depth > 0)
			{
				value = Add(type, c.gameObject, f.Name, depth - 1);
			}
			else if (type == typeof(AnimationClip))
			{
				value = new AnimationClip();
			}
			else if (type == typeof(Texture2D))
			{
				value = new Texture2D(2, 2);
			}
			if (value != null)
			{
				f.SetValue(c, value);
			}
		}
	}

	/// <summary>
	/// A touch that begins and ends over the target's screen position, one frame each.
	/// </summary>
	public static void Tap(Component target)
	{
		Vector2 p = ScreenPosition(target);
		Input.FeedTouch(0, TouchPhase.Began, p);
		Engine.Step();
		Input.FeedTouch(0, TouchPhase.Ended, p);
		Engine.Step();
	}

	public static Vector2 ScreenPosition(Component target)
	{
		Camera camera = target is TouchTarget t ? t.GetCamera() : Camera.main;
		return camera.WorldToScreenPoint(target.transform.position);
	}

	/// <summary>
	/// A finger that goes down at from and moves to to in steps, then lifts.
	/// </summary>
	public static void Drag(Vector2 from, Vector2 to, int steps)
	{
		Input.FeedTouch(0, TouchPhase.Began, from);
		Engine.Step();
		for (int i = 1; i <= steps; ++i)
		{
			Input.FeedTouch(0, TouchPhase.Moved, from + (to - from) * ((float)i / steps));
			Engine.Step();
		}
		Input.FeedTouch(0, TouchPhase.Ended, to);
		Engine.Step();
	}

	public static void StepUntil(Func<bool> condition, int maxFrames = 1200)
	{
		for (int i = 0; i < maxFrames && !condition(); ++i)
		{
			Engine.Step();
		}
		if (!condition())
		{
			throw new TimeoutException("condition not reached in " + maxFrames + " frames");
		}
	}
}

/// <summary>
/// The UI scene: a UI with its camera, background, hint bar, popup, mystery box panel, notification
/// banners, tutorial overlay and home screen (home tab, and a nav bar of Missions, Mates, Me and Pitstop). Tests add
/// the screens they need, then Start.
/// </summary>
public class UiScene
{
	public readonly GameObject root;
	public readonly UI ui;
	public readonly HomeScreen home;
	public readonly HomeTab homeTab;
	public readonly Popup popup;
	public readonly HintBar hintBar;
	public readonly NavButton[] homeNav;
	public readonly MysteryBoxReward mysteryBox;
	public readonly Notification notification;
	public HudTab hud;
	public PauseScreen pauseScreen;
	public MissionSummaryTab summary;
	public ScoreTab score;

	public UiScene()
	{
		root = Scene.Root("UI");
		root.AddComponent<Camera>();
		ui = root.AddComponent<UI>();
		ui.background = Scene.Add<SpriteMeshAtlasExt>(root, "Background");
		hintBar = Scene.Add<HintBar>(root);
		popup = Scene.Add<Popup>(root);
		mysteryBox = Scene.Add<MysteryBoxReward>(root);
		notification = Scene.Add<Notification>(root);
		Scene.Add<TutorialUI>(root);
		foreach (Button b in new[] { popup.okButton, popup.backButton, popup.googlePlayLeaderboardsButton, popup.googlePlayAchievementsButton })
		{
			b.layer = InputLayer.Popup;
		}
		popup.okButton.transform.localPosition = new Vector3(-200f, -300f, -10f);
		popup.backButton.transform.localPosition = new Vector3(200f, -300f, -10f);
		home = AddScreen<HomeScreen>(new[] { UI.Id.Home }, typeof(HomeTab));
		homeTab = (HomeTab)home.GetComponentsInChildren<TabGroup>(true)[0].defaultTab;
		ui.homeScreen = home;
		homeNav = AddNavButtons(home, UI.Id.Missions, UI.Id.Mates, UI.Id.Me, UI.Id.Pitstop);
		// The play area: the upper part of the home screen.
		foreach (TouchBox box in new[] { homeTab.touchBox1, homeTab.touchBox2 })
		{
			box.transform.localPosition = new Vector3(0f, 500f, 0f);
			box.size = new Vector2(1000f, 400f);
		}
		homeTab.settingsButton.transform.localPosition = new Vector3(400f, 850f, -1f);
	}

	/// <summary>
	/// A screen with a tab group of the given tabs, each with its Fade, the first the default.
	/// </summary>
	public T AddScreen<T>(UI.Id[] ids, params Type[] tabTypes) where T : UIScreen
	{
		T screen = Scene.Add<T>(root);
		var group = Scene.Add<TabGroup>(screen.gameObject);
		for (int i = 0; i < ids.Length; ++i)
		{
			var tab = (UITab)Scene.Add(tabTypes[i], group.gameObject, ids[i].ToString(), 3);
			tab.id = ids[i];
			tab.gameObject.AddComponent<Fade>();
			if (i == 0)
			{
				group.defaultTab = tab;
			}
		}
		return screen;
	}

	/// <summary>
	/// A screen of its own holding the one tab.
	/// </summary>
	public T AddTab<T>(UI.Id id, Action<T> fill = null) where T : UITab
	{
		UIScreen screen = AddScreen<UIScreen>(new[] { id }, typeof(T));
		T tab = screen.GetComponentsInChildren<T>(true)[0];
		if (fill != null)
		{
			fill(tab);
		}
		return tab;
	}

	/// <summary>
	/// The one-tab screen added, filled in, the scene started and the tab shown.
	/// </summary>
	public T Open<T>(UI.Id id, Action<T> fill = null) where T : UITab
	{
		T tab = AddTab<T>(id, fill);
		Start();
		Show(tab);
		return tab;
	}

	/// <summary>
	/// Goes forward to the tab's screen and waits until it is shown.
	/// </summary>
	public void Show(UITab tab)
	{
		UIScreen screen = tab.transform.parent.parent.GetComponent<UIScreen>();
		ui.Forward(screen);
		Scene.StepUntil(() => ui.currentScreen == screen);
	}

	/// <summary>
	/// Nav buttons spread along the bottom of the screen, in order.
	/// </summary>
	public NavButton[] AddNavButtons(UIScreen screen, params UI.Id[] ids)
	{
		var group = Scene.Add<NavButtonGroup>(screen.gameObject);
		var buttons = new List<NavButton>();
		for (int i = 0; i < ids.Length; ++i)
		{
			var button = Scene.Add<NavButton>(group.gameObject, ids[i].ToString());
			button.id = ids[i];
			button.transform.localPosition = new Vector3(-450f + 300f * i, -900f, 0f);
			buttons.Add(button);
		}
		return buttons.ToArray();
	}

	/// <summary>
	/// The screens of a run: HUD, pause, mission summary and score.
	/// </summary>
	public void AddRunScreens()
	{
		HudScreen hudScreen = AddScreen<HudScreen>(new[] { UI.Id.Hud }, typeof(HudTab));
		ui.hudScreen = hudScreen;
		hud = hudScreen.GetComponentsInChildren<HudTab>(true)[0];
		Tabs.FillHud(hud);
		pauseScreen = AddScreen<PauseScreen>(new[] { UI.Id.Pause }, typeof(PauseTab));
		ui.pauseScreen = pauseScreen;
		pauseScreen.resumeButton.transform.localPosition = new Vector3(0f, -600f, 0f);
		UIScreen summaryScreen = AddScreen<UIScreen>(new[] { UI.Id.MissionSummary }, typeof(MissionSummaryTab));
		ui.missionSummaryScreen = summaryScreen;
		summary = summaryScreen.GetComponentsInChildren<MissionSummaryTab>(true)[0];
		Tabs.AddMissionBoxes(summary);
		summary.nextButton.transform.localPosition = new Vector3(0f, -700f, 0f);
		ScoreScreen scoreScreen = AddScreen<ScoreScreen>(new[] { UI.Id.Score }, typeof(ScoreTab));
		ui.scoreScreen = scoreScreen;
		AddNavButtons(scoreScreen, UI.Id.Missions, UI.Id.Garage, UI.Id.Pitstop, UI.Id.Mates);
		scoreScreen.tapToStartButton.transform.localPosition = new Vector3(0f, 600f, 0f);
		score = scoreScreen.GetComponentsInChildren<ScoreTab>(true)[0];
		SocialBrag brag = Scene.Add<SocialBrag>(score.gameObject);
		brag.facebookButton.transform.localPosition = new Vector3(-300f, -300f, 0f);
		brag.twitterButton.transform.localPosition = new Vector3(300f, -300f, 0f);
		Scene.Add<SocialBragReward>(brag.facebookButton.gameObject);
		Scene.Add<SocialBragReward>(brag.twitterButton.gameObject);
	}

	/// <summary>
	/// A tap on the home screen's play area, run until the HUD shows.
	/// </summary>
	public void Play()
	{
		Scene.Tap(PersistentData.lifetime.completedTutorial ? homeTab.touchBox2 : homeTab.touchBox1);
		Scene.StepUntil(() => ui.currentScreen == ui.hudScreen);
	}

	/// <summary>
	/// A crash, with Save Me declined through a skip box.
	/// </summary>
	public void EndRunBySkippingSaveMe()
	{
		PlayerCar.instance.Crash();
		Scene.StepUntil(() => hud.saveMeRoot.activeSelf);
		Scene.Tap(hud.skipSaveMeTouchBoxesRoot.GetComponentInChildren<TouchBox>());
	}

	/// <summary>
	/// From the end of a run: the mission summary, Next, and the score screen.
	/// </summary>
	public void ToScoreScreen()
	{
		Scene.StepUntil(() => ui.currentScreen == ui.missionSummaryScreen);
		Scene.Tap(summary.nextButton);
		Scene.StepUntil(() => ui.currentScreen == ui.scoreScreen);
	}

	/// <summary>
	/// Wakes the scene and runs until the home screen is shown.
	/// </summary>
	public void Start()
	{
		root.SetActive(true);
		Scene.StepUntil(() => ui.currentScreen != null);
	}
}

/// <summary>
/// The parts of the shop and settings tabs that a scene holds beyond their own fields.
/// </summary>
public static class Tabs
{
	/// <summary>
	/// A scroll camera below the tab, with a scroller the size of the view below that.
	/// </summary>
	public static Camera AddScroller(UITab tab)
	{
		Camera camera = Scene.Add<Camera>(tab.gameObject, "ScrollCamera");
		Scene.Add<CameraScroller>(camera.gameObject).size = new Vector2(1100f, 1600f);
		return camera;
	}

	public static void FillGarage(GarageTab garage)
	{
		Scene.Add<CameraScroller>(garage.scrollingCamera.gameObject).size = new Vector2(1100f, 1600f);
		foreach (ConfigData_Garage_Item item in Config.garage.items)
		{
			if (!item.comingSoon)
			{
				Transform list = item.type == GarageItemType.Car ? garage.allCarButtons : garage.allDriverButtons;
				ListButton(Scene.Add<Button>(list.gameObject, item.id), garage.scrollingCamera);
			}
		}
		ListButton(garage.comingSoonButton, garage.scrollingCamera);
		Scene.Add<SpriteMeshAtlasExt>(garage.scrollingAlertRoot.gameObject);
		foreach (Button mode in new[] { garage.carModeButton, garage.driverModeButton })
		{
			mode.gameObject.AddComponent<Animation>().clip = garage.modeButtonAnimation;
			mode.transform.localPosition = new Vector3(400f, -700f, 0f);
		}
		garage.mainButton.transform.localPosition = new Vector3(0f, -500f, 0f);
	}

	private static void ListButton(Button button, Camera camera)
	{
		button.gameObject.AddComponent<SpriteMeshAtlasExt>();
		button.camera = camera;
	}

	/// <summary>
	/// The garage list button of a car or helmet id.
	/// </summary>
	public static Button ListButton(Transform list, string id)
	{
		return Array.Find(list.GetComponentsInChildren<Button>(true), b => b.name == id);
	}

	/// <summary>
	/// Opens the row of the item and presses its buy button.
	/// </summary>
	public static BoostsTabItem Buy(BoostsTab boosts, string id)
	{
		BoostsTabItem item = Array.Find(boosts.GetComponentsInChildren<BoostsTabItem>(), i => i.shopDataItem.id == id);
		Scene.Tap(item.button);
		Scene.StepUntil(() => item.isOpen && !MyInput.instance.inputDisabled);
		Scene.Tap(item.buyButton);
		return item;
	}

	/// <summary>
	/// The three sections stacked from the top of the view.
	/// </summary>
	public static void FillBank(BankTab bank)
	{
		AddScroller(bank);
		bank.specialRoot.localPosition = new Vector3(0f, 900f, 0f);
	}

	/// <summary>
	/// The bank button of a shop item, found through the overlay cloned onto it.
	/// </summary>
	public static Button BankButton(BankTab bank, string id)
	{
		return Array.Find(bank.GetComponentsInChildren<BankButtonOverlay>(), o => o.shopDataItem.id == id).transform.parent.GetComponent<Button>();
	}

	/// <summary>
	/// Rows are clones of the templates; each row's buy button sits right of its row button.
	/// </summary>
	public static void FillBoosts(BoostsTab boosts)
	{
		AddScroller(boosts);
		boosts.itemToClone.buyButton.transform.localPosition = new Vector3(400f, 0f, 0f);
	}

	/// <summary>
	/// The HUD's panels hold their parts; the message has its drop shadow; the button sets have
	/// their slide clips.
	/// </summary>
	public static void FillHud(HudTab hud)
	{
		Scene.Add<SpriteMeshGlyphExt>(hud.message.gameObject, "DropShadow");
		foreach (Component c in new Component[] { hud.saveMeButton, hud.saveMeCostText, hud.youHaveText, hud.saveMeTimeBar, hud.skipSaveMeTouchBoxesRoot.transform })
		{
			c.transform.parent = hud.saveMeRoot.transform;
		}
		hud.resumingTimeText.transform.parent = hud.resumingRoot.transform;
		hud.resumingDropShadowTimeText.transform.parent = hud.resumingRoot.transform;
		TouchBox skip = Scene.Add<TouchBox>(hud.skipSaveMeTouchBoxesRoot);
		skip.transform.localPosition = new Vector3(0f, 500f, 0f);
		skip.size = new Vector2(1000f, 400f);
		hud.saveMeButton.transform.localPosition = new Vector3(0f, -200f, 0f);
		hud.pauseButton.transform.localPosition = new Vector3(400f, 900f, 0f);
		hud.shieldButton.transform.localPosition = new Vector3(-400f, -600f, 0f);
		hud.multiplierPlus5Button.transform.localPosition = new Vector3(-400f, -400f, 0f);
		foreach (Animation set in new[] { hud.buttonSet1, hud.buttonSet2 })
		{
			foreach (string clip in new[] { "HudButtonSetSlideOn", "HudButtonSetSlideOff" })
			{
				set.AddClip(new AnimationClip(), clip);
			}
		}
	}

	/// <summary>
	/// A mission box group of three bars below the tab.
	/// </summary>
	public static void AddMissionBoxes(UITab tab)
	{
		var group = Scene.Add<MissionBoxGroup>(tab.gameObject);
		for (int i = 0; i < 3; ++i)
		{
			var bar = Scene.Add<MissionBar>(group.gameObject);
			bar.index = i;
			bar.transform.localPosition = new Vector3(0f, 400f - 250f * i, 0f);
			bar.skipButton.transform.localPosition = new Vector3(400f, 0f, 0f);
		}
	}

	public static void FillStats(StatsTab stats)
	{
		stats.rhs = new SpriteMeshGlyphExt[8];
		for (int i = 0; i < 8; ++i)
		{
			stats.rhs[i] = Scene.Add<SpriteMeshGlyphExt>(stats.gameObject);
		}
	}

	/// <summary>
	/// The social and restore buttons each sit in a row of their own, which the tab hides or shows.
	/// </summary>
	public static void FillSettings(SettingsTab settings)
	{
		Button[] buttons = { settings.musicButton, settings.sfxButton, settings.privacyPolicyButton, settings.promoCodeButton, settings.supportButton, settings.creditsButton, settings.gameCircleButton, settings.googlePlayButton, settings.gameCenterButton, settings.restoreButton };
		for (int i = 0; i < buttons.Length; ++i)
		{
			buttons[i].transform.localPosition = new Vector3(0f, 800f - 150f * i, 0f);
			if (i >= 6)
			{
				Transform row = Scene.Add<Transform>(settings.gameObject, "Row");
				buttons[i].transform.parent = row;
			}
		}
	}
}
