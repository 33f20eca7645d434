/*
 * A dev-menu button that recolors its background sprite and label every frame for the locked,
 * released or pressed state, and redraws the label from a text callback. Awake caches the child
 * components and derives the colors. Init must then supply the callbacks and subscribe to touches,
 * because Update calls the text callback without a null check. The touch action runs when a touch
 * ends.
 */
using UnityEngine;

public class DevMenuItem : MonoBehaviour
{
	System.Func<string> _textFunc;
	System.Action _touchAction;
	System.Func<bool> _lockedFunc;
	
	SpriteMesh _spriteMesh;
	SpriteMeshGlyphExt _textMesh;
	TouchBox _touchBox;

	Color _upColor;
	Color _downColor;
	Color _lockedColor;

	Color _textColorUp;
	Color _textColorDown;
	Color _textColorLocked;


	void Awake()
	{
		_spriteMesh = GetComponentInChildren<SpriteMesh>();
		_upColor = _spriteMesh.elements[0].color;
		// The pressed color is 75% of the up color with alpha forced back to 1, so (1,1,1,1)
		// becomes (0.75,0.75,0.75,1).
		_downColor = _upColor * 0.75f;
		_downColor.a = 1f;
		_lockedColor = Color.gray;

		_textMesh = GetComponentInChildren<SpriteMeshGlyphExt>();
		_textColorUp = _textMesh.color;
		_textColorDown = _textColorUp * 0.75f;
		_textColorDown.a = 1f;
		// Alpha is not restored here, so locked text is scaled to 0.125 in alpha as well as in
		// color.
		_textColorLocked = _textColorUp * 0.125f;

		_touchBox = GetComponentInChildren<TouchBox>();
		_touchBox.camera = DevMenu.instance.camera;
	}
	
	
	void Start()
	{
	}
	
	
	// Update is called once per frame
	void Update()
	{
		var locked = false;
		if (_lockedFunc != null)
			locked = _lockedFunc();
		_touchBox.enabled = !locked;

		// Locked takes priority; otherwise a non-null touch on the box selects the pressed colors.
		if (locked)
		{
			_spriteMesh.elements[0].color = _lockedColor;
			_textMesh.color = _textColorLocked;
		}
		else if (_touchBox.touch == null)
		{
			_spriteMesh.elements[0].color = _upColor;
			_textMesh.color = _textColorUp;
		}
		else
		{
			_spriteMesh.elements[0].color = _downColor;
			_textMesh.color = _textColorDown;
		}

		_spriteMesh.ApplyChanges();

		_textMesh.text = _textFunc();
		_textMesh.ApplyChanges();
	}


	public void Init(System.Func<string> textFunc, System.Action touchAction, System.Func<bool> lockedFunc = null)
	{
		_textFunc = textFunc;
		_touchAction = touchAction;
		_lockedFunc = lockedFunc;

		_touchBox.onTouchBegan += OnTouchBegan;
		_touchBox.onTouchEnded += OnTouchEnded;
	}


	void OnTouchBegan(TouchBox touchBox, MyTouch touch)
	{
	}


	void OnTouchEnded(TouchBox touchBox, MyTouch touch)
	{
		if (_touchAction != null)
			_touchAction();
	}
}
