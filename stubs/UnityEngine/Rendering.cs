// Stand-in for the Unity 4 engine API (plain, for running the game's scripts under .NET).
namespace UnityEngine
{
    public class Material : Object
    {
        public Material() { }

        public Material(Material source)
        {
            _name = source.name; mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset; color = source.color;
        }

        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public int width { get; private set; }
        public int height { get; private set; }

        /// <summary>Loads PNG or JPEG data, with the size read from the data; false for anything else.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            int w = 0, h = 0;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G' && data[12] == 'I' && data[13] == 'H' && data[14] == 'D' && data[15] == 'R')
            {
                w = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                h = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            else if (data[0] == 0xFF && data[1] == 0xD8)
            {
                // JPEG: the segments up to the frame header (SOFn), which holds the height and width.
                for (int i = 2; i + 8 < data.Length && data[i] == 0xFF; i += 2 + (data[i + 2] << 8 | data[i + 3]))
                {
                    int marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = data[i + 5] << 8 | data[i + 6];
                        w = data[i + 7] << 8 | data[i + 8];
                        break;
                    }
                }
            }
            if (w <= 0 || h <= 0) return false;
            width = w;
            height = h;
            return true;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] Material _shared;
        [SerializeField] bool _enabled = true;
        Material _own;

        public bool enabled { get { return _enabled; } set { _enabled = value; } }

        /// <summary>First read makes this renderer's own copy of the shared material (or a new one).</summary>
        public Material material
        {
            get
            {
                if (_own == null)
                {
                    _own = _shared != null ? new Material(_shared) { _name = _shared.name + " (Instance)" } : new Material();
                    _shared = _own;
                }
                return _own;
            }
            set { _own = _shared = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>Orthographic; the view is centred on transform.position, screen origin bottom-left in pixels.</summary>
    public class Camera : Behaviour
    {
        [field: SerializeField] public float orthographicSize { get; set; } = 1024f;

        /// <summary>The first enabled camera on an active object, in creation order.</summary>
        public static Camera main
        {
            get
            {
                foreach (var b in Engine.behaviours)
                    if (b is Camera c && !c.destroyed && c.enabled && c.go.activeInHierarchy) return c;
                return null;
            }
        }

        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var c = transform.position; float u = UnitsPerPixel;
            return new Vector3(c.x + (position.x - Screen.width * 0.5f) * u, c.y + (position.y - Screen.height * 0.5f) * u, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var c = transform.position; float u = UnitsPerPixel;
            return new Vector3((position.x - c.x) / u + Screen.width * 0.5f, (position.y - c.y) / u + Screen.height * 0.5f, position.z - c.z);
        }
    }
}
