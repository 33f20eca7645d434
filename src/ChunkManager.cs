using System;
using UnityEngine;

/// <summary>
/// The track chunks below it and the player's lane (-1, 0 or 1, laneWidth apart). The driving game
/// reports entering a chunk through EnterChunk.
/// </summary>
public class ChunkManager : MyMonoBehaviour
{
	private static ChunkManager _instance;
	public static ChunkManager instance { get { return _instance; } }

	/// <summary>
	/// chunk, previous chunk.
	/// </summary>
	public static Action<Chunk, Chunk> onPlayerCarDidEnterChunk;

	public float laneWidth = 16f;

	private Chunk _currentChunk;

	private int lane { get { return Mathf.Clamp(Mathf.RoundToInt(PlayerCar.instance.localPositionX / laneWidth), -1, 1); } }

	public bool isInLeftLane { get { return lane < 0; } }
	public bool isInCentreLane { get { return lane == 0; } }
	public bool isInRightLane { get { return lane > 0; } }

	protected override void Awake()
	{
		base.Awake();

		_instance = this;
	}

	public void EnterChunk(Chunk chunk)
	{
		Chunk previous = _currentChunk;
		_currentChunk = chunk;
		if (onPlayerCarDidEnterChunk != null)
		{
			onPlayerCarDidEnterChunk(chunk, previous);
		}
	}

	/// <summary>
	/// Hides every obstacle, nut and pickup whose z lies from min to max ahead of the player.
	/// </summary>
	public void RemoveObstaclesNutsPickups(float min, float max)
	{
		float z = PlayerCar.instance.position.z;
		foreach (Chunk chunk in GetComponentsInChildren<Chunk>())
		{
			Remove(chunk.obstacles, z + min, z + max);
			Remove(chunk.nuts, z + min, z + max);
			Remove(chunk.pickups, z + min, z + max);
		}
	}

	private static void Remove(GameObject[] objects, float min, float max)
	{
		foreach (GameObject o in objects)
		{
			float z = o.transform.position.z;
			if (z >= min && z <= max)
			{
				o.SetActive(false);
			}
		}
	}

	public void ResetToNearestLane()
	{
		PlayerCar.instance.localPositionX = lane * laneWidth;
	}
}
