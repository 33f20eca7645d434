// Stand-in for the SpriteMesh bitmap-font text: text and colour show only after ApplyChanges; visible takes effect at once.
using UnityEngine;

public class SpriteMeshGlyphExt : MonoBehaviour
{
    public string appliedText = ""; // what is "on screen"
    public Color appliedColor = Color.white;

    [field: SerializeField] public string text { get; set; } = "";
    [field: SerializeField] public Color color { get; set; } = Color.white;
    [field: SerializeField] public bool visible { get; set; } = true;

    public void ApplyChanges()
    {
        appliedText = text;
        appliedColor = color;
    }

    public void SetColor(Color c)
    {
        color = c;
        ApplyChanges();
    }
}
