/*
 * Tests how MyInput delivers touches to buttons and to a camera scroller. Each test builds objects
 * under the inactive root from the constructor and activates the root so they wake together. It
 * then pushes the UI input layer, feeds touches through Scene.Tap and Scene.Drag, and counts the
 * handler calls.
 */
using UnityEngine;
using Xunit;

public class InputTests : World
{
	private readonly GameObject _root;
	private readonly MyInput _input;

	public InputTests()
	{
		_root = Scene.Root("UI");
		_root.AddComponent<Camera>();
		_input = _root.AddComponent<MyInput>();
	}

	[Fact]
	public void ATapReachesAButtonOnTheTopLayerOnlyWhileItCanBeTouched()
	{
		var button = Scene.Add<Button>(_root);
		var popupButton = Scene.Add<Button>(_root);
		// The popup button is on the Popup layer and sits 300 units right, so its 100 x 100 touch
		// area is clear of the first button at the origin; while only the UI layer is pushed, taps
		// on it are ignored.
		popupButton.layer = InputLayer.Popup;
		popupButton.transform.localPosition = new Vector3(300f, 0f, 0f);
		_root.SetActive(true);
		_input.PushInputLayer(InputLayer.UI);
		int taps = 0, popupTaps = 0;
		button.onTouchEnded += (b, t) => taps++;
		popupButton.onTouchEnded += (b, t) => popupTaps++;

		// Two idle seconds raise timeSinceLastTouch past 2, and the tap below drops it back near
		// zero.
		Engine.Run(2f);
		Assert.True(_input.timeSinceLastTouch >= 2f);
		Scene.Tap(button);
		Assert.Equal(1, taps);
		Assert.True(_input.timeSinceLastTouch < 0.1f);
		Scene.Tap(popupButton);
		Assert.Equal(0, popupTaps);

		// Disabled, locked, hidden and input-wide disabled each block a tap on their own, since
		// each flag is cleared before the next is set; the drag between the buttons is no tap
		// either, so taps stays 1.
		button.isDisabled = true;
		Scene.Tap(button);
		button.isDisabled = false;
		button.isLocked = true;
		Scene.Tap(button);
		button.isLocked = false;
		button.isVisible = false;
		Scene.Tap(button);
		button.isVisible = true;
		_input.inputDisabled = true;
		Scene.Tap(button);
		_input.inputDisabled = false;
		Scene.Drag(Scene.ScreenPosition(button), Scene.ScreenPosition(popupButton), 2);
		Assert.Equal(1, taps);

		// With Popup on top only the popup button answers, and popping the layer gives taps back
		// to the UI layer.
		_input.PushInputLayer(InputLayer.Popup);
		Scene.Tap(button);
		Scene.Tap(popupButton);
		Assert.Equal(1, taps);
		Assert.Equal(1, popupTaps);
		_input.PopInputLayer();
		Scene.Tap(button);
		Assert.Equal(2, taps);
	}

	[Fact]
	public void CameraScrollerDragsWithinItsLimitsAndATapIsNoDrag()
	{
		var scrollCamera = Scene.Add<Camera>(_root, "ScrollCamera");
		var scroller = Scene.Add<CameraScroller>(scrollCamera.gameObject);
		scroller.size = new Vector2(1000f, 2000f);
		scroller.min = -500f;
		var button = Scene.Add<Button>(scrollCamera.gameObject);
		_root.SetActive(true);
		_input.PushInputLayer(InputLayer.UI);
		int moving = 0, finished = 0, taps = 0;
		scroller.onTouchMoving += () => moving++;
		scroller.onTouchFinished += () => finished++;
		button.onTouchEnded += (b, t) => taps++;

		Scene.Tap(button);
		Assert.Equal(new[] { 1, 0, 0 }, new[] { taps, moving, finished });

		// 100 pixels up moves a 2048-unit-tall view on a 1136-pixel screen by about 180 units.
		Scene.Drag(new Vector2(320f, 500f), new Vector2(320f, 600f), 4);
		Assert.Equal(-180.3f, scrollCamera.transform.localPosition.y, 1);
		Assert.Equal(4, moving);
		Assert.Equal(1, finished);
		Assert.Equal(1, taps);

		// With the earlier 180.3, 500 pixels up (about 901 units) would pass min, so the camera
		// stops at -500; 600 pixels down (about 1082 units) then stops at 0, the upper limit.
		Scene.Drag(new Vector2(320f, 300f), new Vector2(320f, 800f), 5);
		Assert.Equal(-500f, scrollCamera.transform.localPosition.y);
		Scene.Drag(new Vector2(320f, 800f), new Vector2(320f, 200f), 5);
		Assert.Equal(0f, scrollCamera.transform.localPosition.y);

		// A list shorter than the view: min above max, and max wins.
		scroller.min = 620f;
		Scene.Drag(new Vector2(320f, 800f), new Vector2(320f, 200f), 5);
		Assert.Equal(0f, scrollCamera.transform.localPosition.y);
	}
}
