/*
 * A placeholder that, when prepared, borrows a SceneryProp from the pool and parents it under
 * itself. It forwards Step and Finished to that prop and hands it back to the pool on Finished.
 * Dummy placeholders never borrow a prop. If allowedProps is non-empty, one of them is picked at
 * random and fetched by id; otherwise the first free prop of matching type and placement is taken.
 * In the editor it draws wire boxes showing its footprint while no prop is attached.
 */
using UnityEngine;
using System.Linq;

public class SceneryPropPlaceholder : PropPlaceholder
{
	public SceneryPropType type;
	public SceneryPropPlacement placement;
	public SceneryProp[] allowedProps;

	private SceneryProp _prop;
	public SceneryProp prop { get { return _prop; } }

	protected override void Awake()
	{
		base.Awake();
		
		// Removes null entries so the random pick in PrepareForUse never lands on a null.
		allowedProps = allowedProps.Where(p => p != null).ToArray();
	}
	
	private void OnDrawGizmos()
	{
		Color gizmosColor = Color.black;
		if (type == SceneryPropType.Dummy) gizmosColor = Color.blue;
		else if (type == SceneryPropType.T2) gizmosColor = Color.white;
		DrawGizmos(gizmosColor);
	}
	
	private void OnDrawGizmosSelected()
	{
	}
	
	public override void OnChunkSpawned(Chunk chunk)
	{
		base.OnChunkSpawned(chunk);
	}

	public override void PrepareForUse()
	{
		base.PrepareForUse();
		
		if (type == SceneryPropType.Dummy) return;

		if (allowedProps.Length > 0) {
			int allowedPropsIndex = Random.Range(0, allowedProps.Length);
			SceneryProp allowedProp = allowedProps[allowedPropsIndex];
			int allowedPropId = allowedProp.id;
			// The pool may have no free prop with that id and return null, which leaves the
			// placeholder empty.
			_prop = SceneryPropPool.instance.FindSceneryProp(allowedPropId);
		}

		else {
			_prop = SceneryPropPool.instance.FindSceneryProp(type, placement);
		}
		
		if (null != _prop) {
			_prop.parent = theTransform;
			_prop.localPosition = Vector3.zero;
			_prop.PrepareForUse();
		}
	}

	public override void Step(float deltaTime)
	{
		base.Step(deltaTime);
		
		if (_prop != null) {
			_prop.Step(deltaTime);
		}
	}
		
	public override void Finished()
	{
		base.Finished();
		
		if (_prop != null) {
			_prop.Finished();
			SceneryPropPool.instance.ReturnProp(_prop);
		}
		_prop = null;
	}
	
	/// <summary>
	/// Boxes are 32 deep and centred 16 ahead on z. Left places a 32-wide box at x -16, and any
	/// other placement not handled above places it at x +16.
	/// </summary>
	private void DrawGizmos(Color color)
	{
		if (_prop == null) {
			Gizmos.matrix = Matrix4x4.identity;
			Gizmos.color = color;
			if (type == SceneryPropType.Dummy) {
				Vector3 pos = transform.position + new Vector3(0f, 0f, 16f);
				Vector3 size = new Vector3(64f, 1f, 32f);
				Gizmos.DrawWireCube(pos, size);
				Gizmos.DrawWireCube(pos, size * 0.95f);
			}
			else if (placement == SceneryPropPlacement.Center) {
				Gizmos.color = Color.red;
				Vector3 pos = transform.position + new Vector3(0f, 0f, 16f);
				Vector3 size = new Vector3(12f, 1f, 32f);
				Gizmos.DrawWireCube(pos, size);
				Gizmos.DrawWireCube(pos, size * 0.5f);
			}
			else if (placement == SceneryPropPlacement.LeftAndRight) {
				Vector3 pos = transform.position + new Vector3(0f, 0f, 16f);
				Vector3 size = new Vector3(64f, 1f, 32f);
				Gizmos.DrawWireCube(pos, size);
				Gizmos.DrawWireCube(pos, size * 0.75f);
			}
			else {
				float offset = placement == SceneryPropPlacement.Left ? -16 : 16;
				Vector3 pos = transform.position + new Vector3(offset, 0f, 16f);
				Vector3 size = new Vector3(32f, 1f, 32f);
				Gizmos.DrawWireCube(pos, size);
				Gizmos.DrawWireCube(pos, size * 0.25f);
			}
		}
	}
}
