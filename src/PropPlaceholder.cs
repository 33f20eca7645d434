/// <summary>
/// A slot in a track chunk: spawned with the chunk, then prepared, stepped and finished.
/// </summary>
public class PropPlaceholder : MyMonoBehaviour
{
	public virtual void OnChunkSpawned(Chunk chunk)
	{
	}

	public virtual void PrepareForUse()
	{
	}

	public virtual void Step(float deltaTime)
	{
	}

	public virtual void Finished()
	{
	}
}
