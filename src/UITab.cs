/*
 * Base class for tabs inside a screen. Show stamps the time and raises onShowTab. Swaps slide the
 * tab 30 units vertically while fading over 0.15 seconds. Each step is also broadcast as a
 * UITab_Message_ message to child objects, which need not handle it.
 */
using UnityEngine;
using System.Collections;
using System;

public class UITab : MyMonoBehaviour
{
	public static Action<UITab> onShowTab;
	
	public UI.Id id;

	public float showTime {get; private set;}
	
	private Fade _fade;
	
	private CameraScroller _cameraScroller;
	
	private float _defaultLocalPositionY;

	protected CameraScroller cameraScroller
	{
		get
		{
			return _cameraScroller;
		}
	}
	
	protected override void Awake()
	{
        base.Awake();

        // The fade is fetched from this object rather than added, unlike UIScreen, which adds its
        // own.
        _fade = GetComponent<Fade>();

        _cameraScroller = GetComponentInChildren<CameraScroller>();
    }

    protected virtual void Start()
	{
		// The rest height is captured in Start, so swap animations return the tab to where it sat
		// at startup.
		_defaultLocalPositionY = localPositionY;
	}
	
	public void DestroyFade()
	{
		Destroy(_fade);
		_fade = null;
	}
	
	public virtual void Show()
	{
		showTime = Time.time;
		if (onShowTab != null)
		{
			onShowTab(this);
		}
		
		// DontRequireReceiver lets the broadcast pass children that have no matching method
		// without raising an error.
		BroadcastMessage("UITab_Message_Show", null, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void Refresh()
	{
		BroadcastMessage("UITab_Message_Refresh", null, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void Back()
	{
	}
	
	public virtual void SwapIn(Action onCompleted)
	{
		BroadcastMessage("UITab_Message_SwapInBegin", null, SendMessageOptions.DontRequireReceiver);
		// The end messages are broadcast after the caller's callback has run.
		StartCoroutine(Toolbox.Coroutines.WaitForCoroutineThenDoAction(this, SwapInCR(), () => { onCompleted(); BroadcastMessage("UITab_Message_SwapInEnd", null, SendMessageOptions.DontRequireReceiver);}));
	}
	
	public virtual void SwapOut(Action onCompleted)
	{
		BroadcastMessage("UITab_Message_SwapOutBegin", null, SendMessageOptions.DontRequireReceiver);
		StartCoroutine(Toolbox.Coroutines.WaitForCoroutineThenDoAction(this, SwapOutCR(), () => { onCompleted(); BroadcastMessage("UITab_Message_SwapOutEnd", null, SendMessageOptions.DontRequireReceiver);}));
	}
	
	private float _travel = 30f;
	
	protected virtual void SwapIn(float t)
	{
		// Swapping in drops from 30 above rest down to rest; at t = 0.5 the tab is 15 above rest.
		localPositionY = Mathf.Lerp(_defaultLocalPositionY + _travel, _defaultLocalPositionY, t);
		_fade.SetAlpha(t);
	}
	
	protected virtual void SwapOut(float t)
	{
		// Swapping out moves on downward to 30 below rest while fading.
		localPositionY = Mathf.Lerp(_defaultLocalPositionY, _defaultLocalPositionY - _travel, t);
		_fade.SetAlpha(1f - t);
	}
	
	IEnumerator SwapInCR()
	{
		float duration = 0.15f;
		yield return StartCoroutine(Toolbox.Coroutines.RepeatActionForDuration(duration, (float t) => { SwapIn(t); }, MyTime.DeltaTime));
	}
	
	IEnumerator SwapOutCR()
	{
		float duration = 0.15f;
		yield return StartCoroutine(Toolbox.Coroutines.RepeatActionForDuration(duration, (float t) => { SwapOut(t); }, MyTime.DeltaTime));
	}
}
