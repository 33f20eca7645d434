using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Owns the child UITabs found in Awake and slides between them; only one tab sits at x 0, the rest
/// are parked at the offscreen x.
/// </summary>
public class TabGroup : MyMonoBehaviour
{
    #region Fields

    public Action<UITab, UITab> onSwapTabBegan;
    public Action<UITab, UITab> onSwapTabEnded;
    public UITab defaultTab;

    protected UITab [] _tabs;
    private UITab _currentTab;
    private int _numTabs;
    private float _offscreenX = 2000;

    #endregion

    #region Properties

    public UITab currentTab { get { return _currentTab; } }

    /// <summary>
    /// A null current tab is the marker for a running swap, so this flag and the null checks depend
    /// on SwapTab clearing it.
    /// </summary>
    public bool isTabSwapInProgress { get { return currentTab == null; } }

    #endregion

    #region Monobehaviour

    protected override void Awake()
    {
        base.Awake();

        // Get child tabs and remember them
        _tabs = GetComponentsInChildren<UITab>();
        // Tabs are found once, so tabs added under this object later are never managed.
        _numTabs = _tabs.Length;

        // Single tab group
        if (_numTabs == 1)
        {
            // Remember the one and only tab as our default tab
            defaultTab = _tabs[0];

            // Ensure this tab is never destroyed
            defaultTab.DestroyFade();
        }

        // Current Tab can never be null
        _currentTab = defaultTab;
    }

    #endregion

    #region Public API

    /// <summary>
    /// Forwards Back to every tab, not only the current one.
    /// </summary>
    public void Back()
    {
        for (int i = 0; i < _numTabs; i++)
        {
            UITab tab = _tabs[i];
            tab.Back();
        }
    }

    /// <summary>
    /// With no id the current tab is shown again; an id that matches no tab leaves the current tab
    /// null and so reads as a swap in progress.
    /// </summary>
    public void Show(UI.Id? id = null)
    {
        // Showing a specific tab?
        if (id.HasValue)
        {
            _currentTab = GetTab(id.Value);
        }

        // Loop over tabs checking if they are currentTab or not
        for (int i = 0; i < _numTabs; i++)
        {
            UITab tab = _tabs[i];

            // This is the current tab
            if (tab == _currentTab)
            {
                tab.localPositionX = 0f;
                tab.Show();
            }
			// This is not the current tab
            else
            {
                tab.localPositionX = _offscreenX;
            }
        }
    }

    public UITab GetTab(UI.Id id)
    {
        for (int i = 0; i < _numTabs; i++)
        {
            UITab tab = _tabs[i];
            if (tab.id == id)
            {
                return tab;
            }
        }

        return null;
    }

    /// <summary>
    /// Requests that arrive while current tab is null are dropped rather than queued.
    /// </summary>
    public void SwapTo(UI.Id id)
    {
        // If we are currently swapping tab this request is ignored
        if (_currentTab != null)
        {
            UITab tab = GetTab(id);
            SwapTab(tab);
        }
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Current tab stays null from here until the swap coroutine finishes, which blocks further
    /// SwapTo calls.
    /// </summary>
    private void SwapTab(UITab toTab)
    {
        // Remember the "from" tab
        UITab fromTab = _currentTab;

        // Current tab is shuffling off stage
        _currentTab = null;

        if (onSwapTabBegan != null)
        {
            onSwapTabBegan(fromTab, toTab);
        }

        System.Action swapTabEnded = () =>
        {
            // Current tab is swapped in and ready for input
            _currentTab = toTab;

            if (onSwapTabEnded != null)
            {
                onSwapTabEnded(fromTab, toTab);
            }
        };

        // The ended callback runs only after both the out and in animations have completed.
        StartCoroutine(Toolbox.Coroutines.WaitForCoroutineThenDoAction(this, SwapTabCR(fromTab, toTab), swapTabEnded));
    }

    private IEnumerator SwapTabCR(UITab fromTab, UITab toTab)
    {
        // The incoming tab is shown before the outgoing one animates, while it is still at the
        // offscreen x.
        toTab.Show();
        yield return StartCoroutine(SwapTabOutCR(fromTab));

        // Positions are exchanged only after the out animation finishes, so both never sit at x 0
        // at once.
        fromTab.localPositionX = _offscreenX;
        toTab.localPositionX = 0f;

        yield return StartCoroutine(SwapTabInCR(toTab));
    }

    /// <summary>
    /// Waits frame by frame until the tab calls back; a tab that never calls back leaves the swap
    /// stuck.
    /// </summary>
    private IEnumerator SwapTabOutCR(UITab tab)
    {
        bool done = false;
        tab.SwapOut(() => { done = true; });
        while (!done)
        {
            yield return null;
        }
    }

    private IEnumerator SwapTabInCR(UITab tab)
    {
        bool done = false;
        tab.SwapIn(() => { done = true; });
        while (!done)
        {
            yield return null;
        }
    }

    #endregion
}
