using UnityEngine;

/// <summary>
/// A piece of track with its obstacles, nuts and pickups.
/// </summary>
public class Chunk : MyMonoBehaviour
{
	public ChunkType type;
	public GameObject[] obstacles = new GameObject[0];
	public GameObject[] nuts = new GameObject[0];
	public GameObject[] pickups = new GameObject[0];
}
