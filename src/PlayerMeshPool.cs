using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The car and driver meshes: the children of its Cars and Drivers children, each named after its id.
/// </summary>
public class PlayerMeshPool : MonoBehaviour
{
	private static PlayerMeshPool _instance;
	public static PlayerMeshPool instance { get { return _instance; } }

	private readonly Dictionary<string, GameObject> _cars = new Dictionary<string, GameObject>();
	private readonly Dictionary<string, GameObject> _drivers = new Dictionary<string, GameObject>();

	void Awake()
	{
		_instance = this;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform kind = transform.GetChild(i);
			Dictionary<string, GameObject> meshes = kind.name == "Cars" ? _cars : _drivers;
			for (int j = 0; j < kind.childCount; ++j)
			{
				meshes[kind.GetChild(j).name] = kind.GetChild(j).gameObject;
			}
		}
	}

	public bool MeshExists(PlayerCarId id)
	{
		return _cars.ContainsKey(id.ToString());
	}

	public bool MeshExists(PlayerCarDriverId id)
	{
		return _drivers.ContainsKey(id.ToString());
	}

	public GameObject GetMesh(PlayerCarId id)
	{
		return Find(_cars, id.ToString());
	}

	public GameObject GetMesh(PlayerCarDriverId id)
	{
		return Find(_drivers, id.ToString());
	}

	private static GameObject Find(Dictionary<string, GameObject> meshes, string id)
	{
		GameObject mesh;
		return meshes.TryGetValue(id, out mesh) ? mesh : null;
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
