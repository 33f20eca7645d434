// Stand-in for the SpriteMesh bitmap-font text: text, colour and visible take effect at once.
using UnityEngine;

public class SpriteMeshGlyphExt : MonoBehaviour
{
    [field: SerializeField] public string text { get; set; } = "";
    [field: SerializeField] public Color color { get; set; } = Color.white;
    [field: SerializeField] public bool visible { get; set; } = true;

    public void ApplyChanges() { }

    public void SetColor(Color c)
    {
        color = c;
        ApplyChanges();
    }
}
