using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The car and driver meshes, one child each, named after their id.
/// </summary>
public class PlayerMeshPool : MonoBehaviour
{
	private static PlayerMeshPool _instance;
	public static PlayerMeshPool instance { get { return _instance; } }

	private readonly Dictionary<string, GameObject> _meshes = new Dictionary<string, GameObject>();

	void Awake()
	{
		_instance = this;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			_meshes[child.name] = child.gameObject;
		}
	}

	public bool MeshExists(PlayerCarId id)
	{
		return _meshes.ContainsKey(id.ToString());
	}

	public bool MeshExists(PlayerCarDriverId id)
	{
		return _meshes.ContainsKey(id.ToString());
	}

	public GameObject GetMesh(string id)
	{
		GameObject mesh;
		return _meshes.TryGetValue(id, out mesh) ? mesh : null;
	}

	/// <summary>
	/// Puts a mesh back under the pool, hidden.
	/// </summary>
	public void ReturnMesh(GameObject mesh)
	{
		mesh.transform.parent = transform;
		mesh.SetActive(false);
	}
}
