/*
 * Base class for full screens. Awake gathers the child buttons, tab group and show-and-hide
 * listeners and adds a Fade. Show activates the screen, selects a tab and fades in over 0.15
 * seconds; Hide fades out and then deactivates the screen. Show(float) and Hide(float) run once
 * per frame with t rising from 0 to 1, passing t to each listener and to the fade. Nav buttons
 * either go to UI for Back or Forward, or swap tabs within the screen.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Toolbox;

public class UIScreen : MyMonoBehaviour
{
	public float showTime {get; private set;}
	
	private Vector3 _localPositionWhenHidden;
	
	private Fade _fade;
	
	protected CurrencyButton _currencyButton;
	protected MultiplierButton _multiplierButton;
	protected NavButtonGroup _navButtonGroup;
	protected TabGroup _tabGroup;
	protected OnShowAndHideScreen[] _showAndHideComponents;

	public NavButtonGroup navButtonGroup
	{
		get
		{
			return _navButtonGroup;
		}
	}
	
	public TabGroup tabGroup
	{
		get
		{
			return _tabGroup;
		}
	}

	protected override void Awake()
	{
        base.Awake();
		
		_fade = gameObject.AddComponent<Fade>();
		
		// The position at Awake is where the screen sits while hidden. Showing moves it to the
		// origin, and the final hide step moves it back.
		_localPositionWhenHidden = transform.localPosition;
		
		_currencyButton = GetComponentInChildren<CurrencyButton>();
		
		_multiplierButton = GetComponentInChildren<MultiplierButton>();
		
		_navButtonGroup = GetComponentInChildren<NavButtonGroup>();
		
		_tabGroup = GetComponentInChildren<TabGroup>();
		
		_showAndHideComponents = GetComponentsInChildren<OnShowAndHideScreen>();
		
		// These subscriptions have no null check, so every screen needs a TabGroup child.
		_tabGroup.onSwapTabBegan += OnSwapTabBegan;
		_tabGroup.onSwapTabEnded += OnSwapTabEnded;
	}
	
	protected virtual void Start()
	{
		if (null != _navButtonGroup)
		{
			_navButtonGroup.onButton += OnNavButton;
		}
		if (null != _currencyButton)
		{
			_currencyButton.onTouchEnded += OnCurrencyButton;
		}		
	}
	
	void OnDrawGizmos()
	{
		Gizmos.matrix = Matrix4x4.identity;
		Gizmos.color = Color.grey;
		Vector2 p = transform.position;
		// Draws an editor outline about 1153.8 wide and 2048 tall, centred on the screen's
		// position.
		Vector3 size;
		size.y = 2048f;
		size.x = size.y * 0.5633803f; // 320/568
		size.z = 1f;
		Gizmos.DrawWireCube(p, size);
	}
	
	public bool HasBackButton()
	{
		return _navButtonGroup != null && _navButtonGroup.GetButton(UI.Id.Back) != null;
	}
	
	public virtual void Back()
	{
		_tabGroup.Back();
	}
	
	public virtual void Show(UI.Id? tab, Action onCompleted)
	{
		showTime = Time.time;
		gameObject.SetActive(true);
		if (null != _currencyButton)
		{
			_currencyButton.Refresh();
		}
		if (null != _multiplierButton)
		{
			_multiplierButton.Refresh();
		}
		UI.Id navButtonId = UI.Id.Unknown;
		// When a tab is given, that tab is shown and its id selects the nav button; otherwise the
		// tab group picks its own tab and that tab's id is used.
		if (tab != null)
		{
			navButtonId = (UI.Id)tab;
			_tabGroup.Show(navButtonId);
		}
		else
		{
			_tabGroup.Show();
			navButtonId = _tabGroup.currentTab.id;
		}
		if (_navButtonGroup != null)
		{
			_navButtonGroup.SetSelectedButton(navButtonId);
		}
		StartCoroutine(Toolbox.Coroutines.WaitForCoroutineThenDoAction(this, ShowCR(), onCompleted));
		OnShow(tab);
	}
	
	public virtual void Hide(Action onCompleted)
	{
		OnHide();
		// The caller's callback runs before the object is deactivated.
		StartCoroutine(Toolbox.Coroutines.WaitForCoroutineThenDoAction(this, HideCR(), () => { onCompleted(); gameObject.SetActive(false);}));
	}
	
	protected virtual void OnNavButton(NavButton navButton)
	{	
		if (navButton.id == UI.Id.Back)
		{
			UI.instance.Back();
		}
		else if (navButton.targetScreen != null)
		{
			UI.instance.Forward(navButton.targetScreen, null);
		}
		else
		{
			_tabGroup.SwapTo(navButton.id);
		}
	}
	
	protected virtual void OnCurrencyButton(Button button, MyTouch touch)
	{
		UI.instance.Forward(UI.instance.pitstopScreen, UI.Id.Bank);
	}
	
	protected virtual void Show(float t)
	{
		// The first step of ShowCR has t exactly 0, and that is when the screen jumps to the
		// origin. The hidden position is restored only on the closing Hide(1f).
		if (t == 0f)
		{
			localPosition = Vector3.zero;
		}
		for (int i = 0; i < _showAndHideComponents.Length; ++i)
		{
			_showAndHideComponents[i].OnShowScreen(t);
		}
		_fade.SetAlpha(t);
	}

	protected virtual void Hide(float t)
	{
		if (t == 1f)
		{
			localPosition = _localPositionWhenHidden;
		}
		for (int i = 0; i < _showAndHideComponents.Length; ++i)
		{
			_showAndHideComponents[i].OnHideScreen(t);
		}
		_fade.SetAlpha(1f - t);
	}
	
	IEnumerator ShowCR()
	{
		float duration = 0.15f;
		float time = 0f;
		// Time advances by MyTime.deltaTime each frame, and the loop can end with t short of 1, so
		// the final call with 1 completes the fade.
		while (time < duration)
		{
			float t = Mathf.Clamp01(time / duration);
			Show(t);
			time += MyTime.deltaTime;
			yield return null;
		}
		Show(1f);
	}
	
	IEnumerator HideCR()
	{
		float duration = 0.15f;
		float time = 0f;
		while (time < duration)
		{
			float t = Mathf.Clamp01(time / duration);
			Hide(t);
			time += MyTime.deltaTime;
			yield return null;
		}
		Hide(1f);
	}
	
	void OnSwapTabBegan(UITab fromTab, UITab toTab)
	{
		// Keeps the nav highlight in step with tab swaps as soon as they begin.
		_navButtonGroup.SetSelectedButton(toTab.id);
	}
	
	void OnSwapTabEnded(UITab fromTab, UITab toTab)
	{
	}

	protected virtual void OnShow(UI.Id? tab)
	{
	}
	
	protected virtual void OnHide()
	{
	}
	
}
