/*
 * Acts as the screen navigator: a singleton that finds every UIScreen under it, keeps the current
 * screen and a back stack, and swaps screens by fully hiding the old one before showing the new
 * one. During a swap the current screen is null, which blocks Forward and Back and makes
 * isScreenChangeInProgress true; the began and ended events bracket each swap. UIHelper alongside
 * holds small setters for text and colour on sprite meshes, which rebuild a text mesh only when
 * its text or colour differs.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Toolbox;

public class UI : MonoBehaviour
{
	public enum Id
	{
		Unknown,
		Ok,
		Back,
		Challenges,
		Mates,
		Me,
		Pitstop,
		Missions,
		Daily,
		Garage,
		Stats,
		Boosts,
		Bank,
		Settings,
		Home,
		TapToPlay,
		Resume,
		Hud,
		Score,
		Pause,
		Cancel,
		Next,
		MissionSummary,
		Weekly,
	}
	
	private static UI _instance;
	public static UI instance
	{
		get
		{
			return _instance;
		}
	}
	
	public static Action<UIScreen, UIScreen> onChangeScreenBegan;
	public static Action<UIScreen, UIScreen> onChangeScreenEnded;
	
	public SpriteMeshAtlasExt background;
	public HomeScreen homeScreen;
	public UIScreen settingsScreen;
	public UIScreen challengesScreen;
	public UIScreen matesScreen;
	public UIScreen meScreen;
	public PitstopScreen pitstopScreen;
	public HudScreen hudScreen;
	public PauseScreen pauseScreen;
	public UIScreen missionSummaryScreen;
	public ScoreScreen scoreScreen;
	
	public HintBar hintBar { get; private set; }
	
	private UIScreen[] _screens;
	
	private UIScreen _currentScreen;
	public UIScreen currentScreen
	{
		get
		{
			return _currentScreen;
		}
	}
	
	public bool isScreenChangeInProgress
	{
		get
		{
			// This is true exactly while ChangeScreen has cleared the current screen and its hide
			// and show coroutines have not yet finished.
			return currentScreen == null;
		}
	}
	
	private Stack<UIScreen> _backStack;
	
	void Awake()
	{
		_instance = this;
		
		_screens = GetComponentsInChildren<UIScreen>();
		
		hintBar = GetComponentInChildren<HintBar>();
		
		_backStack = new Stack<UIScreen>(4);
	}
	
	/// <summary>
	/// Waits one frame before switching every screen off, and another before showing the home
	/// screen.
	/// </summary>
	IEnumerator Start()
	{
		background.visible = false;
		
		yield return null;
		
		foreach (UIScreen screen in _screens)
		{
			screen.gameObject.SetActive(false);
		}
		
		yield return null;
		
		Action onCompleted = () =>
		{
		};
		// The current screen is set before Show, so Forward and Back work at once instead of
		// waiting for the home screen to fade in.
		_currentScreen = homeScreen;
		_currentScreen.Show(null, onCompleted);
		
		yield return new WaitForSeconds(1.0f);
	}
	
	void Update()
	{
	}
	
	public void Forward(UIScreen toScreen, Id? tab = null)
	{
		if (_currentScreen != null)
		{
			// Only a destination with a Back nav button pushes the current screen, so Back from it
			// returns there. Moves to screens without one leave the stack unchanged.
			if (toScreen.HasBackButton())
			{
				_backStack.Push(_currentScreen);
			}
			ChangeScreen(toScreen, tab);
		}
	}
	
	public void Back()
	{
		if (_currentScreen != null)
		{
			// The current screen's tab group goes back first. Pop then needs an entry, since
			// Stack.Pop throws InvalidOperationException on an empty stack.
			_currentScreen.Back();
			
			UIScreen screen = _backStack.Pop();
			ChangeScreen(screen, null);
		}
	}
	
	void ChangeScreen(UIScreen toScreen, Id? tab = null)
	{
		UIScreen fromScreen = _currentScreen;
		// Clearing the current screen marks the swap as in progress until actionAfterChangeScreen
		// restores it.
		_currentScreen = null;
		
		if (onChangeScreenBegan != null)
		{
			onChangeScreenBegan(fromScreen, toScreen);
		}
		
		Action actionAfterChangeScreen = () =>
		{
			_currentScreen = toScreen;
			if (onChangeScreenEnded != null)
			{
				onChangeScreenEnded(fromScreen, toScreen);
			}
		};
		
		StartCoroutine(Toolbox.Coroutines.WaitForCoroutineThenDoAction(this, ChangeScreenCR(fromScreen, toScreen, tab), actionAfterChangeScreen));
	}
	
	IEnumerator ChangeScreenCR(UIScreen fromScreen, UIScreen toScreen, Id? tab)
	{
		yield return StartCoroutine(HideScreenCR(fromScreen));
		
		// The background is switched between the hide and the show, and stays off behind the home
		// and HUD screens.
		background.visible = toScreen != homeScreen && toScreen != hudScreen;
		
		yield return StartCoroutine(ShowScreenCR(toScreen, tab));
	}
	
	IEnumerator HideScreenCR(UIScreen screen)
	{
		// Hide reports completion through a callback, and this loop polls once a frame until it
		// fires; ShowScreenCR waits for Show in the same way.
		bool done = false;
		
		Action onCompleted = () =>
		{
			done = true;
		};
		screen.Hide(onCompleted);
		
		while (done == false)
		{
			yield return null;
		}
	}
	
	IEnumerator ShowScreenCR(UIScreen screen, Id? tab)
	{
		bool done = false;
		
		Action onCompleted = () =>
		{
			done = true;
		};
		screen.Show(tab, onCompleted);
		
		while (done == false)
		{
			yield return null;
		}
	}
}

public static class UIHelper
{
	public static void SetText(SpriteMeshGlyphExt ext, string s)
	{
		// Skipping equal text avoids rebuilding the mesh when nothing changed.
		if (s != ext.text)
		{
			ext.text = s;
			ext.ApplyChanges();
		}
	}

    public static void SetText(SpriteMeshGlyphExt ext, object obj, params object[] p)
    {
        string s;
        // A string is used as a format string for p, so SetText(label, "x{0}", 3) gives x3. Any
        // other object is just converted to its text, and p is ignored.
        if (obj is string)
        {
            s = string.Format(obj as string, p);
        }
        else
        {
            s = string.Format("{0}", obj);
        }
        SetText(ext, s);
    }

	public static void SetColor(SpriteMeshGlyphExt ext, Color c)
	{
		if (c != ext.color)
		{
			ext.color = c;
			ext.ApplyChanges();
		}
	}
	
	public static void SetRGB(SpriteMesh spriteMesh, float r, float g, float b)
	{
		// Sets RGB on each element and keeps its alpha, unlike SetColor below, which replaces all
		// four channels.
		int N = spriteMesh.elements.Length;
		for (int i = 0; i < N; ++i)
		{
			spriteMesh.elements[i].color.r = r;
			spriteMesh.elements[i].color.g = g;
			spriteMesh.elements[i].color.b = b;
		}
		spriteMesh.ApplyChanges();
	}

	public static void SetAlpha(SpriteMesh spriteMesh, float alpha)
	{
		int N = spriteMesh.elements.Length;
		for (int i = 0; i < N; ++i)
		{
			spriteMesh.elements[i].color.a = alpha;
		}
		spriteMesh.ApplyChanges();
	}
	
	public static void SetColor(SpriteMesh spriteMesh, Color c)
	{
		int N = spriteMesh.elements.Length;
		for (int i = 0; i < N; ++i)
		{
			spriteMesh.elements[i].color = c;
		}
		spriteMesh.ApplyChanges();
	}
}
