// Stand-in for the SpriteMesh sprite renderer: quads with a colour and size each.
using UnityEngine;

public class SpriteMesh : MonoBehaviour
{
    public struct Element
    {
        public Color color;
        public Vector2 size;
    }

    public Element[] elements = new Element[0];

    public MeshRenderer meshRenderer
    {
        get
        {
            var r = GetComponent<MeshRenderer>();
            return r != null ? r : gameObject.AddComponent<MeshRenderer>();
        }
    }

    public void ApplyChanges() { }
}
