/// <summary>
/// Chunk kinds; a Chunk stores one in its type field.
/// </summary>
public enum ChunkType
{
	Normal,
	StigEasy,
}
