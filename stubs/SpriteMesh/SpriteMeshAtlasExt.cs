// Stand-in for the SpriteMesh atlas extension: visible takes effect at once.
using UnityEngine;

public class SpriteMeshAtlasExt : MonoBehaviour
{
    public bool autoSize = true;
    public Vector2 customSize;

    [field: SerializeField] public bool visible { get; set; } = true;
}
