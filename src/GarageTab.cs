/*
 * Runs the garage tab. It builds two vertically scrolling lists of buttons, one for cars and one
 * for drivers, in Start from config items and template buttons, and a camera eases to whichever
 * element is highlighted. Tapping a button or finishing a drag highlights an element, swaps the
 * preview and refreshes the labels. The main button selects an owned item or buys it with nuts,
 * and falls back to a popup and in-app purchase when nuts are short. _mode picks the active list;
 * SwitchModeCR sets it to None while it wipes one list out and the other in, and every handler
 * that checks for None ignores input meanwhile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GarageTab : UITab
{
  /// <summary>
  /// Vertical spacing between neighbouring elements, used both for placing buttons and for camera
  /// targets, so visible element k of a list sits at k * 256.
  /// </summary>
  private const float YStep = 256f;

  public static Action<string> onViewedVideo;
  public static Action onSwitchedToCarMode;
	public static Action onSwitchedToDriverMode;
  public static Action<PlayerCarId> onCarChanged;

  public SpriteMesh preview;
  public SpriteMeshGlyphExt nameText;
  public Button mainButton;
  public SpriteMeshGlyphExt mainButtonText;
  public SpriteMeshGlyphExt buyText;
  public SpriteMeshGlyphExt costText;
  public SpriteMeshAtlasExt nutIcon;
  public SpriteMeshGlyphExt selectedText;
  public SpriteMeshAtlasExt selectedIcon;
  public SpriteMeshGlyphExt comingSoonText;
  public Button carModeButton;
  public Button driverModeButton;
  public AnimationClip modeButtonAnimation;
  public Button videoButton;
  public Camera scrollingCamera;
  public Transform allCarButtons;
  public Transform allDriverButtons;
  public Button comingSoonButton;
  public Transform scrollingCarButtonsRoot;
  public Transform scrollingDriverButtonsRoot;
  public Transform scrollingTickRoot;
  public SpriteMeshAtlasExt scrollingTickIcon;
  public Transform scrollingAlertRoot;
  public GameObject multiplierRoot;
  public SpriteMeshGlyphExt multiplierText;

  private enum Mode
  {
    None,
    Car,
    Driver
  }

  /// <summary>
  /// One button in a list. index is the item's position in the config list, so it also counts
  /// hidden items. cameraY is the button's local Y, which is also the camera Y that centres it.
  /// </summary>
  private class ScrollingElement
  {
    public int index;
    public bool owned;
    public float cameraY;
    public Button button;
    public ConfigData_Garage_Item item;
    public SpriteMeshAtlasExt spriteMeshExt;
    public Vector2 originalSize;
    /// <summary>
    /// Set for unowned promo items, which are kept off screen and out of the list.
    /// </summary>
    public bool hidden;
    public Alert alert;
  }

  private class ScrollingList
  {
    public GarageItemType type;
    public List<ScrollingElement> elements;
    public ScrollingElement selected;
    public ScrollingElement highlighted;
    public Transform transform;

    /// <summary>
    /// Remembers the last value so the loop over all buttons only runs when the state changes, even
    /// though the drag handler calls this on every move.
    /// </summary>
    private bool _elementsDisabled;

    public void SetElementsDisabled(bool disabled)
    {
      if (_elementsDisabled != disabled)
      {
        for (int i = 0; i < elements.Count; ++i)
        {
          ScrollingElement e = elements[i];
          e.button.isDisabled = disabled;
        }
        _elementsDisabled = disabled;
      }
    }
  }

  private class Alert
  {
    public Transform root;
    public SpriteMeshAtlasExt icon;
  }
 
  private Mode _mode = Mode.Car;
  /// <summary>
  /// Unowned promo elements from both lists, parked off screen; OnGarageSetDriverOwned moves a
  /// matching driver from here into the driver list.
  /// </summary>
  private List<ScrollingElement> _allHiddenScrollingElements;
  /// <summary>
  /// Handoff to ScrollingCameraCR: OnScrollingButton sets it, and the coroutine consumes and clears
  /// it on its next frame.
  /// </summary>
  private ScrollingElement _cameraTarget;
  private Dictionary<Mode, ScrollingList> _scrollingLists;
  private Task _scrollingCameraTask;

  /// <summary>
  /// Null while a mode switch is running, so callers check _mode first.
  /// </summary>
  private ScrollingList _currentScrollingList
  {
    get
    {
      if (_mode == Mode.None) return null;
      return _scrollingLists[_mode];
    }
  }

  protected override void Awake()
  {
    base.Awake();
  }

  protected override void Start()
  {
    base.Start();

    // The camera coroutine is created here and started from Show through RunOrResume.
    _scrollingCameraTask = Task.Create(ScrollingCameraCR());
    _allHiddenScrollingElements = new List<ScrollingElement>(4);
    _scrollingLists = new Dictionary<Mode, ScrollingList>(2);
    // Both lists must be built before the template objects below are destroyed, because building
    // them clones the coming-soon button and the alert root.
    _scrollingLists[Mode.Car] = CreateScrollingList(allCarButtons, GarageItemType.Car, scrollingCarButtonsRoot);
    _scrollingLists[Mode.Driver] = CreateScrollingList(allDriverButtons, GarageItemType.Driver, scrollingDriverButtonsRoot);

    carModeButton.onTouchEnded += (Button a, MyTouch b) => OnModeButton();
    driverModeButton.onTouchEnded += (Button a, MyTouch b) => OnModeButton();
    // Adds an event at the very end of the mode button clip that calls Trigger with 0;
    // RequireReceiver makes Unity log an error if nothing on the animated object handles it.
    AnimationEvent modeButtonAnimationTriggerEvent = new AnimationEvent();
    modeButtonAnimationTriggerEvent.functionName = "Trigger";
    modeButtonAnimationTriggerEvent.intParameter = 0;
    modeButtonAnimationTriggerEvent.time = this.modeButtonAnimation.length;
		modeButtonAnimationTriggerEvent.messageOptions = SendMessageOptions.RequireReceiver;
    this.modeButtonAnimation.AddEvent(modeButtonAnimationTriggerEvent);

    this.videoButton.onTouchEnded += this.OnVideoButton;

    mainButton.onTouchEnded += (Button a, MyTouch b) => OnMainButton();
    // Buttons of the active list are disabled for the whole drag and enabled again when it
    // finishes.
    cameraScroller.onTouchMoving += delegate
    {
      if (_mode == Mode.None)
      {
        return;
      }
      _currentScrollingList.SetElementsDisabled(true);
    };
    cameraScroller.onTouchFinished += delegate
    {
      if (_mode == Mode.None)
      {
        return;
      }
      // Picks the element nearest the camera: adding half a step before the integer division
      // rounds to the closest slot. For example, y = 300 gives 428 / 256 = 1 and y = 400 gives 528
      // / 256 = 2. The result is then clamped into the list's index range.
      float localPositionY = this.scrollingCamera.transform.localPosition.y;
      int iElement = (int)(localPositionY + YStep / 2f) / 256;
      int count = _currentScrollingList.elements.Count;
      iElement = Mathf.Min(Mathf.Max(iElement, 0), count - 1);
      ScrollingElement element = _currentScrollingList.elements[iElement];
      OnScrollingButton(element);
      _currentScrollingList.SetElementsDisabled(false);
    };

    Garage.onSetDriverOwned += OnGarageSetDriverOwned;
		
    // The matched buttons were reparented under the scrolling roots, so destroying their old
    // containers and the templates leaves the lists intact.
    UnityEngine.Object.Destroy(allCarButtons.gameObject);
    allCarButtons = null;
    UnityEngine.Object.Destroy(allDriverButtons.gameObject);
    allDriverButtons = null;
    UnityEngine.Object.Destroy(comingSoonButton.gameObject);
    comingSoonButton = null;
    UnityEngine.Object.Destroy(scrollingAlertRoot.gameObject);
    scrollingAlertRoot = null;
  }

  private void OnDestroy()
  {
    Garage.onSetDriverOwned -= OnGarageSetDriverOwned;
  }

  private void Update()
  {
    // Both lists are rescaled every frame, including the one that is off screen.
    UpdateScrollingElementsScale(_scrollingLists[Mode.Car].elements);
    UpdateScrollingElementsScale(_scrollingLists[Mode.Driver].elements);

    // After more than 5 seconds without a touch, each visible mode button starts its animation
    // unless it is already playing.
    if (MyInput.instance.timeSinceLastTouch > 5f)
    {
      if (this.driverModeButton.gameObject.activeInHierarchy &&
          !this.driverModeButton.animation.isPlaying)
      {
        this.driverModeButton.animation.Play();
      }
      if (this.carModeButton.gameObject.activeInHierarchy &&
          !this.carModeButton.animation.isPlaying)
      {
        this.carModeButton.animation.Play();
      }
    }
  }

  public override void Show()
  {
    base.Show();
    
    // Selection and highlight are reset from persisted data on each show, so a highlight that was
    // never confirmed on an earlier visit is dropped.
    _scrollingLists[Mode.Car].selected = GetSelectedForMode(Mode.Car);
    _scrollingLists[Mode.Car].highlighted = _scrollingLists[Mode.Car].selected;
    _scrollingLists[Mode.Driver].selected = GetSelectedForMode(Mode.Driver);
    _scrollingLists[Mode.Driver].highlighted = _scrollingLists[Mode.Driver].selected;

    // The active list is placed at x 0 and the other is parked at x -500, the same off-screen
    // position SwitchModeCR wipes to.
    if (_mode == Mode.Car)
    {
      PlayerCarId carId = (PlayerCarId)PersistentData.garage.selectedCar;
      PlayerCarHelper.SwapCar(carId);
      _scrollingLists[Mode.Car].transform.SetLocalPositionX(0f);
			_scrollingLists[Mode.Driver].transform.SetLocalPositionX(-500f);
    }
		else if (_mode == Mode.Driver)
		{
			PlayerCarDriverId driverId = (PlayerCarDriverId)PersistentData.garage.selectedDriver;
			PlayerCarHelper.SwapDriver(driverId);
			_scrollingLists[Mode.Car].transform.SetLocalPositionX(-500f);
			_scrollingLists[Mode.Driver].transform.SetLocalPositionX(0f);
		}

    _scrollingLists[Mode.Car].SetElementsDisabled(false);
    _scrollingLists[Mode.Driver].SetElementsDisabled(false);

    // The scroll range spans the camera Y of the first through the last visible element; for
    // example, 4 elements give 0 to 768.
    cameraScroller.min = 0f;
    cameraScroller.max = (_currentScrollingList.elements.Count - 1) * YStep;
    
    // The camera jumps straight to the highlighted element; later moves are eased by
    // ScrollingCameraCR.
    scrollingCamera.transform.SetLocalPositionY(_currentScrollingList.highlighted.cameraY);

    _scrollingCameraTask.RunOrResume();

    RefreshUI();

    // Starts a new hint watcher on every show; it ends after showing the hint once.
    StartCoroutine(HintbarCR());
  }

  public override void Back()
  {
  }

  /// <summary>
  /// Builds one list: it gathers every Button under the template root, pairs them with config items
  /// and parents them under parentButtonsUnder.
  /// </summary>
  private ScrollingList CreateScrollingList(Transform buttonsRoot, GarageItemType type, Transform parentButtonsUnder)
  {
    ScrollingList list = new ScrollingList();
    list.type = type;
    list.transform = parentButtonsUnder;
    Button[] buttons = buttonsRoot.GetComponentsInChildren<Button>();
    list.elements = CreateScrollingElements(type, buttons, parentButtonsUnder);
    return list;
  }

  private List<ScrollingElement> CreateScrollingElements(GarageItemType type, Button[] buttons, Transform parentButtonsUnder)
  {
    // camY advances only for visible elements, so hidden items leave no gap. Items A, hidden promo
    // B and C place A at 0 and C at 256.
    float camY = 0f;
    float ystep = YStep;
    List<ConfigData_Garage_Item> items = Garage.instance.GetItems(type);
    int count = items.Count;
    List<ScrollingElement> elements = new List<ScrollingElement>(count);

    for (int i = 0; i < count; ++i)
    {
      ScrollingElement element = new ScrollingElement();
      Button button = null;
      ConfigData_Garage_Item configItem = items[i];

      // Each coming-soon item gets a fresh copy of the shared template; every other item reuses
      // the template button whose GameObject name equals its config id.
      if (configItem.comingSoon)
      {
        button = comingSoonButton.Clone();
      }
      else
      {
        string id = configItem.id;
        button = buttons.FindFirstOrDefault(b => b.name == id);
        if (type == GarageItemType.Car)
        {
          element.owned = Garage.instance.IsCarOwned(configItem.carId);
        }
        else if (type == GarageItemType.Driver)
        {
					element.owned = Garage.instance.IsDriverOwned(configItem.driverId);
        }
        // Only unowned promo items are hidden; an owned promo item shows like any other.
        if (!element.owned && configItem.promo)
        {
          element.hidden = true;
        }
      }

      // Each element gets its own copy of the alert template under its button; the icon starts
      // hidden and RefreshUI decides its visibility.
      element.alert = new Alert();
      element.alert.root = scrollingAlertRoot.Clone(button.transform);
      element.alert.icon = element.alert.root.GetComponentInChildren<SpriteMeshAtlasExt>();
      element.alert.icon.visible = false;

      button.transform.parent = parentButtonsUnder;
      button.transform.localPosition = new Vector3(0f, camY, 0f);
      // The lambda captures this element, so its button highlights exactly this element.
      button.onTouchEnded += (a, b) 
        => OnScrollingButton(element);

      element.index = i;
      element.cameraY = camY;
      element.button = button;
      element.item = configItem;
      element.spriteMeshExt = button.GetComponent<SpriteMeshAtlasExt>();
      // The first sprite element's size is stored and pinned as a custom size with auto-size
      // turned off.
      element.originalSize = button.GetComponent<SpriteMesh>().elements[0].size;
      element.spriteMeshExt.autoSize = false;
      element.spriteMeshExt.customSize = element.originalSize;

      if (element.hidden)
      {
        // Hidden buttons are moved far off screen rather than disabled, and they stay parented
        // under the list root.
        element.button.transform.localPosition = new Vector3(-1000f, -2000f, 0f);
        _allHiddenScrollingElements.Add(element);
      }
      else
      {
        elements.Add(element);
        camY += ystep;
      }
    }

    return elements;
  }

  /// <summary>
  /// Redraws the tab from the current list's selected and highlighted elements. It needs a mode
  /// other than None, because _currentScrollingList is null then.
  /// </summary>
  private void RefreshUI()
  {
    ScrollingElement selected = _currentScrollingList.selected;
    ScrollingElement highlighted = _currentScrollingList.highlighted;

    // Elements are compared by config index, which differs for each item within one list.
    bool isSelected = highlighted.index == selected.index;
    bool isComingSoon = highlighted.item.comingSoon;
    bool isOwned = highlighted.owned;
    bool hasVideo = !string.IsNullOrEmpty(highlighted.item.url);

    // The multiplier note appears only for items that can still be bought.
    if (!isComingSoon && !isOwned && highlighted.item.multiplier)
    {
      multiplierRoot.SetActive(true);
      UIHelper.SetText(multiplierText, Text.Get("includes_score_multiplier"));
    }
    else
    {
      multiplierRoot.SetActive(false);
    }

    if (isComingSoon)
    {
      UIHelper.SetText(nameText, Text.Get("coming_soon"));
    }
    else
    {
      UIHelper.SetText(nameText, Text.Get(_currentScrollingList.highlighted.item.title));
    }
    nameText.ApplyChanges();
    
    // The tick is reparented onto the selected button so it moves and scales with it; its local
    // position and scale are reset after the move.
    scrollingTickRoot.parent = selected.button.transform;
    scrollingTickRoot.localPosition = Vector3.zero;
    scrollingTickRoot.localScale = Vector3.one;
    scrollingTickIcon.visible = true;

    for (int i = 0; i < _currentScrollingList.elements.Count; ++i)
    {
      ScrollingElement element = _currentScrollingList.elements[i];
      // An alert shows on each other element the player could buy right now: unowned, not coming
      // soon, and costing no more nuts than the current balance.
      element.alert.icon.visible = element != selected && !element.owned && !element.item.comingSoon && element.item.nuts <= Currency.instance.nuts;
    }

    comingSoonText.visible = false;
    selectedText.visible = isSelected;
    selectedIcon.visible = isSelected;

    // Hidden when the highlighted item is already selected or coming soon. Otherwise it shows the
    // main label for owned items, or the buy label with the nut cost for unowned ones.
    mainButton.gameObject.SetActive(!isSelected && !isComingSoon);
    if (mainButton.gameObject.activeInHierarchy)
    {
      bool active = isOwned;
      if (active)
      {
        mainButtonText.visible = true;
        buyText.visible = false;
        nutIcon.visible = false;
        costText.visible = false;
      }
      else
      {
        mainButtonText.visible = false;
        buyText.visible = true;
        nutIcon.visible = true;
        costText.visible = true;
        costText.text = _currentScrollingList.highlighted.item.nuts.ToString();
        costText.ApplyChanges();
      }
    }   
      
    // Only the button leading to the other mode is shown.
    carModeButton.gameObject.SetActive(_mode == Mode.Driver);
    driverModeButton.gameObject.SetActive(_mode == Mode.Car);

    videoButton.gameObject.SetActive(hasVideo && !isComingSoon);
  }

  /// <summary>
  /// Elements shrink with distance from the camera: scale falls linearly from 1 at the camera to
  /// 0.75 at one step away and stays at 0.75 beyond that. For example, 128 units away gives 128 /
  /// 256 = 0.5 and a scale of 0.875.
  /// </summary>
  private void UpdateScrollingElementsScale(List<ScrollingElement> elements)
  {
    float y = scrollingCamera.transform.localPosition.y;
    int count = elements.Count;
    for (int i = 0; i < count; ++i)
    {
      ScrollingElement e = elements[i];
      float distance = Mathf.Abs(y - e.button.localPositionY);
      float value = Mathf.Clamp01(distance / YStep);
      float scale = Mathf.Lerp(1.0f, 0.75f, value);
      e.spriteMeshExt.transform.localScale = new Vector3(scale, scale, scale);
    }
  }

  /// <summary>
  /// Searches only the visible elements of that mode for the one whose car or driver id matches the
  /// persisted selection.
  /// </summary>
  private ScrollingElement GetSelectedForMode(Mode mode)
  {
    ScrollingElement selected = null;
    if (mode == Mode.Car)
    {
      PlayerCarId selectedCarId = (PlayerCarId)PersistentData.garage.selectedCar;
      selected = _scrollingLists[Mode.Car].elements.FindFirstOrDefault((ScrollingElement e) => e.item.carId == selectedCarId);
    }
    else if (mode == Mode.Driver)
    {
      PlayerCarDriverId selectedDriverId = (PlayerCarDriverId)PersistentData.garage.selectedDriver;
      selected = _scrollingLists[Mode.Driver].elements.FindFirstOrDefault((ScrollingElement e) => e.item.driverId == selectedDriverId);
    }
    return selected;
  }

  /// <summary>
  /// Makes e the highlighted element, hands it to the camera coroutine as its next target and
  /// previews it. Coming-soon items preview the shared ComingSoon model, and the preview is swapped
  /// only when the mesh pool has that model.
  /// </summary>
  private void OnScrollingButton(ScrollingElement e)
  {
    if (_mode == Mode.None)
    {
      return;
    }

    // Set highlighted element
    _currentScrollingList.highlighted = e;
    _cameraTarget = _currentScrollingList.highlighted;

    // Preview
    if (e.item.type == GarageItemType.Car)
    {
      PlayerCarId carId = PlayerCarId.Unknown;
      if (e.item.comingSoon)
      {
        carId = PlayerCarId.ComingSoon;
      }
      else
      {
        carId = e.item.carId;
      }

      if (PlayerMeshPool.instance.MeshExists(carId))
      {
        PlayerCarHelper.SwapCar(carId);
      }
    }
    else if (e.item.type == GarageItemType.Driver)
    {
      PlayerCarDriverId driverId = PlayerCarDriverId.Unknown;
      if (e.item.comingSoon)
      {
        driverId = PlayerCarDriverId.ComingSoon;
      }
      else
      {
        driverId = e.item.driverId;
      }

      if (PlayerMeshPool.instance.MeshExists(driverId))
      {
        PlayerCarHelper.SwapDriver(driverId);
      }
    }
      
    RefreshUI();
  }

  /// <summary>
  /// Taps during a switch do nothing, because SwitchModeCR sets _mode to None before its first
  /// yield.
  /// </summary>
  private void OnModeButton()
  {
    if (_mode != Mode.None)
    {
      StartCoroutine("SwitchModeCR");
    }

    if (HintBar.instance.isActive)
    {
      HintBar.instance.Hide();
    }
  }

  /// <summary>
  /// Raises onViewedVideo, then opens the highlighted item's url in an Android web view; an empty
  /// url does nothing.
  /// </summary>
  private void OnVideoButton(Button button, MyTouch touch)
  {
    string url = _currentScrollingList.highlighted.item.url;
    if (!string.IsNullOrEmpty(url))
    {
      if (onViewedVideo != null)
      {
        onViewedVideo(url);
      }
      EtceteraAndroid.showWebView(url);
    }
  }

  /// <summary>
  /// Confirms the highlighted element. An owned item becomes selected at once. An unowned item is
  /// bought first, with nuts if the balance covers the cost, or otherwise through a popup that
  /// offers an in-app purchase.
  /// </summary>
  private void OnMainButton()
  {
    if (_mode == Mode.None)
    {
      return;
    }

    ScrollingElement highlighted = _currentScrollingList.highlighted;

    // Persists whatever is selected at the moment it runs, so each path updates selected before
    // calling it.
    Action onDone = delegate
    {
      if (_mode == Mode.Car)
      {
        Garage.instance.SelectCar(_currentScrollingList.selected.item.carId);
      }
      else if (_mode == Mode.Driver)
      {
        Garage.instance.SelectDriver(_currentScrollingList.selected.item.driverId);
      }

      PersistentData.instance.Save(true);
      RefreshUI();
    };

    if (highlighted.owned)
    {
      _currentScrollingList.selected = highlighted;
      onDone();
    }
    else
    {
      ConfigData_Garage_Item item
        = highlighted.item;
      int cost = item.nuts;

      // Marks the item owned on the element and in Garage, makes it the selection, and increments
      // the score multiplier for multiplier items; the caller handles the nuts.
      var giveToPlayer = new Action(
        () =>
        {
          highlighted.owned = true;

          if (_mode == Mode.Car)
          {
            Garage.instance.SetCarOwned(item.carId);
          }
          else if (_mode == Mode.Driver)
          {
            Garage.instance.SetDriverOwned(item.driverId);
          }

          _currentScrollingList.selected = highlighted;

          if (item.multiplier)
          {
            Multiplier.instance.Increment();
          }
        });
					
      // Short of nuts, a two-button popup appears. Only Ok starts the purchase flow for the cost
      // in nuts, and only a Success result grants the item; any other outcome leaves everything
      // unchanged here.
      if (Currency.instance.nuts < cost)
      {
        UIHelper.SetText(Popup.instance.titleText, Text.Get("not_enough_nuts"));
        UIHelper.SetText(Popup.instance.mainText, Text.Get("get_more_nuts"));

        Action<PopupResult> onResult = 
          (PopupResult popupResult) =>
        {
          if (popupResult == PopupResult.Ok)
          {
            IAPHelper.CallToAction(
              CurrencyType.Nuts,
              cost,
              (IAPHelper.CallToActionResult callToActionResult) =>
              {
                if (callToActionResult == IAPHelper.CallToActionResult.Success)
                {
                  giveToPlayer();
                  onDone();
                  ReportPurchaseToAnalytics(item);
                }
              });
          }
        };

        Popup.instance.Show(PopupButtonConfig.TwoButtons, onResult);
      }
      else
      {
        // The item is granted and the nuts are deducted before onDone saves, so the save includes
        // the ownership, the new selection and the new balance.
        giveToPlayer();

        Currency.instance.DecreaseBy(CurrencyType.Nuts, cost);

        onDone();
        ReportPurchaseToAnalytics(item);
      }
    }
  }

  /// <summary>
  /// Car and driver purchases go to separate analytics calls, each with the item's nut price.
  /// </summary>
  private void ReportPurchaseToAnalytics(ConfigData_Garage_Item item)
  {
    if (item.type == GarageItemType.Car)
    {
      Analytics.instance.CarPurchased(item.carId, item.nuts);
    }
    else if (item.type == GarageItemType.Driver)
    {
      Analytics.instance.HelmetPurchased(item.driverId, item.nuts);
    }
  }

  /// <summary>
  /// When a driver becomes owned, its matching hidden promo element is appended at the next free
  /// slot of the driver list; with 5 visible drivers it lands at y 1280. The loop breaks right
  /// after the removal, so the shortened list is not iterated further.
  /// </summary>
  private void OnGarageSetDriverOwned(PlayerCarDriverId id)
  {
    List<ScrollingElement> hiddenElements = _allHiddenScrollingElements;
    for (int i = 0; i < hiddenElements.Count; ++i)
    {
      ScrollingElement element = _allHiddenScrollingElements[i];
      if (element.item.driverId == id)
      {
        _allHiddenScrollingElements.Remove(element);
        
        List<ScrollingElement> targetElements = _scrollingLists[Mode.Driver].elements;
        float ystep = YStep;
        float targetY = targetElements.Count * ystep;

        element.cameraY = targetY;
        element.button.transform.localPosition = new Vector3(0f, targetY, 0f);
        element.hidden = false;
        element.owned = true;
        targetElements.Add(element);
        break;
      }
    }
  }

  /// <summary>
  /// Stops the sender's animation if a touch happened within the last second and the animation is
  /// playing.
  /// </summary>
  private void AnimLoopMessage(GameObject sender)
  {
    if (MyInput.instance.timeSinceLastTouch < 1f && sender.animation.isPlaying)
    {
      sender.animation.Stop();
    }
  }

  /// <summary>
  /// Switches between the car and driver lists over two 0.15 s wipes. _mode is None for the whole
  /// switch, and the camera coroutine is killed at the start and recreated once the new list is in
  /// place.
  /// </summary>
  private IEnumerator SwitchModeCR()
  {
    float duration = 0.15f;

    Mode fromMode = this._mode;
    Mode toMode = fromMode == Mode.Car ? Mode.Driver : Mode.Car;
    Transform transform = this._currentScrollingList.transform;

    this._mode = Mode.None;

    _scrollingCameraTask.Kill();
    _scrollingCameraTask = null;

    // Visible mode buttons are rewound to the first frame of their clip, and then both are hidden.
    if (carModeButton.gameObject.activeInHierarchy)
    {
      carModeButton.animation.Reset();
      carModeButton.animation.Sample(carModeButton.animation.clip.name, 0f, 1f);
    }
    if (driverModeButton.gameObject.activeInHierarchy)
    {
      driverModeButton.animation.Reset();
      driverModeButton.animation.Sample(driverModeButton.animation.clip.name, 0f, 1f);
    }
    this.carModeButton.gameObject.SetActive(false);
    this.driverModeButton.gameObject.SetActive(false);
    
    mainButton.gameObject.SetActive(false);
    selectedText.visible = false;
    selectedIcon.visible = false;

    // Wipe list off the screen
    float timer = duration;
    while (timer > 0f)
    {
      // value rises from 0 to 1 as the timer runs down, so x moves from 0 to -500; the set after
      // the loop puts the list exactly at -500 whatever the frame timing.
      float value = 1f - Mathf.Clamp01(timer / duration);
      float x = Mathf.Lerp(0f, -500f, value);
      transform.SetLocalPositionX(x);
      timer -= Time.deltaTime;
      yield return null;
    }
    transform.SetLocalPositionX(-500f);

    // Move camera to next scrolling list
    scrollingCamera.transform.SetLocalPositionY(_scrollingLists[toMode].highlighted.cameraY);
    cameraScroller.max = (_scrollingLists[toMode].elements.Count - 1) * YStep;

    // Set next list transform
    transform = _scrollingLists[toMode].transform;

    // Wipe list onto the screen
    timer = duration;
    while (timer > 0f)
    {
      float value = 1f - Mathf.Clamp01(timer / duration);
      float x = Mathf.Lerp(-500f, 0f, value);
      transform.SetLocalPositionX(x);
      timer -= Time.deltaTime;
      yield return null;
    }
    transform.SetLocalPositionX(0f);

    // Set mode
    _scrollingCameraTask = Task.Create(ScrollingCameraCR());
    _scrollingCameraTask.Run();

    // The mode is restored only after the new list is in place, which lets the input handlers act
    // again.
    this._mode = toMode;

    if (toMode == Mode.Car && onSwitchedToCarMode != null)
    {
      onSwitchedToCarMode();
    }

    if (toMode == Mode.Driver && onSwitchedToDriverMode != null)
    {
      onSwitchedToDriverMode();
    }
		
    RefreshUI();

    yield break;
  }

  /// <summary>
  /// Runs for as long as its task runs. Each frame it checks _cameraTarget and, if it is set,
  /// restarts a 0.3 s linear ease from the camera's current Y to the target's cameraY. Once the
  /// timer drops below zero, the next frame snaps exactly to the target, and the loop then idles
  /// with timer 0 until a new target arrives. For example, with 0.15 s left the camera is at the
  /// midpoint.
  /// </summary>
  private IEnumerator ScrollingCameraCR()
  {
    float duration = 0.3f;
    float timer = 0f;
    float fromY = 0f; 
    float toY = 0f;

    while (true)
    {
      // Activate animation
      if (_cameraTarget != null)
      {
        fromY = scrollingCamera.transform.localPosition.y;
        toY = _cameraTarget.cameraY;
        timer = duration;
        _cameraTarget = null;
      }

      if (timer < 0f)
      {
        scrollingCamera.transform.SetLocalPositionY(toY);
        timer = 0f;
      }
      else if (timer > 0f)
      {
        float value = 1f - Mathf.Clamp01(timer / duration);
        float y = Mathf.Lerp(fromY, toY, value);
        scrollingCamera.transform.SetLocalPositionY(y);
        timer -= Time.deltaTime;
      }

      yield return null;
    }
  }

  /// <summary>
  /// Polls every frame and shows the garage mode hint once, when this tab is current, no hint is
  /// showing, car mode is active and there has been no touch for over 5 seconds; then it ends.
  /// </summary>
  private IEnumerator HintbarCR()
  {
    while (true)
    {
      if (UI.instance.currentScreen != null &&
        UI.instance.currentScreen.tabGroup.currentTab == this &&
        !HintBar.instance.isActive &&
        MyInput.instance.timeSinceLastTouch > 5f &&
        _mode == Mode.Car)
      {
        string message = Text.Get("hintsbar_helmet");
        var arrowLocation = HintBar.ArrowLocation.LocationGarageMode;
        HintBar.instance.Show(message, true, arrowLocation);
        break;
      }
      yield return null;
    }
  }
}
