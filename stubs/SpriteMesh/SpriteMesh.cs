// Stand-in for the SpriteMesh sprite renderer: quads with a colour and size each; edits show only after ApplyChanges.
using UnityEngine;

public class SpriteMesh : MonoBehaviour
{
    public struct Element
    {
        public Color color;
        public Vector2 size;
    }

    public Element[] elements = new Element[0];
    public Color[] appliedColors = new Color[0]; // what is "on screen"

    public MeshRenderer meshRenderer
    {
        get
        {
            var r = GetComponent<MeshRenderer>();
            return r != null ? r : gameObject.AddComponent<MeshRenderer>();
        }
    }

    public void ApplyChanges()
    {
        appliedColors = new Color[elements.Length];
        for (int i = 0; i < elements.Length; i++)
            appliedColors[i] = elements[i].color;
    }
}
