/*
 * A dev-menu page that shows its GameObject name as its title and creates items from the menu's
 * item prefab. On Open it activates itself, runs the optional open callback, and lays out its
 * child items in two columns.
 */
using UnityEngine;

public class DevMenuPage : MonoBehaviour
{
	System.Action _openAction;

	SpriteMeshGlyphExt _textMesh;

	float _xOffset = 288f;
	float _yStart = -80;
	float _yStep = -150;


	void Awake()
	{
		_textMesh = GetComponentInChildren<SpriteMeshGlyphExt>();
	}


	// Use this for initialization
	void Start()
	{
		_textMesh.text = name;
		_textMesh.ApplyChanges();
	}


	void Update()
	{
	}


	public void Init(System.Action initAction = null, System.Action openAction = null)
	{
		if (initAction != null)
			initAction();
		_openAction = openAction;
	}


	public DevMenuItem AddItem()
	{
		var t = Instantiate(DevMenu.instance.itemPrefab) as DevMenuItem;
		t.transform.parent = transform;
		t.transform.localPosition = new Vector3(0f, 0f, 1f);
		return t;
	}


	public void Open()
	{
		gameObject.SetActive(true);

		if (_openAction != null)
			_openAction();

		// Items alternate x between -288 and +288 and drop 150 after every second item, giving
		// (-288,-80), (288,-80), (-288,-230), and so on.
		var a = GetComponentsInChildren<DevMenuItem>();
		var y = _yStart;
		var x = -_xOffset;
		var i = 0;
		foreach (var e in a)
		{
			var p = e.transform.localPosition;
			p.x = x;
			p.y = y;
			e.transform.localPosition = p;

			x = -x;
			i++;
			if (i % 2 == 0)
				y += _yStep;
		}
	}


	public void Close()
	{
		gameObject.SetActive(false);
	}
}
