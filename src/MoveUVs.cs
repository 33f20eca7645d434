/*
 * Moves the main texture offset of this renderer's own material copy every frame. AutoScroll
 * advances it by speed times frame time, and SetOffset copies the public offset.
 */
using UnityEngine;

public class MoveUVs : MonoBehaviour
{
	public enum ControlType
	{
		AutoScroll,
		SetOffset,
	}

	[HideInInspector] public Vector2 offset = Vector2.zero;
	public Vector2 autoScrollSpeed = Vector2.zero;
	public ControlType controlType = ControlType.AutoScroll;


	Material _material;
	Vector2 _offset;


	void Awake()
	{
		_material = renderer.material;
	}


	// Use this for initialization
	void Start()
	{
		_offset = _material.mainTextureOffset;
	}
	
	
	// Update is called once per frame
	void Update()
	{
		if (controlType == ControlType.SetOffset)
			_offset = offset;
		else
		{
			// Each axis wraps back by one once it reaches ±1, so an x of 0.98 plus 0.05 gives
			// 1.03, which is stored as 0.03; SetOffset values are not wrapped.
			_offset += autoScrollSpeed * Time.deltaTime;
			if (_offset.x >= 1f)
				_offset.x -= 1f;
			else if (_offset.x <= -1f)
				_offset.x += 1f;
			if (_offset.y >= 1f)
				_offset.y -= 1f;
			else if (_offset.y <= -1f)
				_offset.y += 1f;
		}
		_material.mainTextureOffset = _offset;
	}
}
