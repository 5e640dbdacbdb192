// Stand-in for the Unity engine's rendering types (headless, no rendering): Material, Renderer, textures, Camera.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine {
    /// <summary>
    /// Keeps rendering state without drawing: materials hold colours, textures and offsets in
    /// dictionaries, renderers hand out per-renderer material copies, and Texture2D keeps a CPU
    /// pixel array that EncodeToPNG writes as an 8-bit RGBA PNG. Unlike Unity, whose Shader.Find
    /// gives null for an unknown name, this stub always returns a new Shader with that name.
    /// </summary>
    public class Shader : Object {
        public static Shader Find(string name) {
            return new Shader { name = name };
        }
    }

    public class Material : Object {
        readonly Dictionary<string, Color> _colors = new Dictionary<string, Color> { ["_Color"] = Color.white };
        readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
        internal Renderer _owner;

        public Material(Shader shader) {
            this.shader = shader;
        }

        public Material(Material source) : this(source?.shader) {
            if (source == null) {
                return;
            }
            name = source.name;
            foreach (var p in source._colors) _colors[p.Key] = p.Value;
            foreach (var p in source._textures) _textures[p.Key] = p.Value;
            foreach (var p in source._offsets) _offsets[p.Key] = p.Value;
        }

        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }

        public bool HasProperty(string name) {
            return _colors.ContainsKey(name) || _textures.ContainsKey(name) || _offsets.ContainsKey(name);
        }

        public void SetColor(string name, Color value) { _colors[name] = value; }
        public Color GetColor(string name) { return _colors.GetValueOrDefault(name); }
        public void SetTexture(string name, Texture value) { _textures[name] = value; }
        public Texture GetTexture(string name) { return _textures.GetValueOrDefault(name); }
        public void SetTextureOffset(string name, Vector2 value) { _offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { return _offsets.GetValueOrDefault(name); }
    }

    public class Renderer : Component {
        public bool enabled = true;
        [SerializeField]
        Material[] _materials = new Material[0];

        public Material material => materials[0];

        // Each slot is replaced once by this renderer's own copy.
        public Material[] materials {
            get {
                if (_materials.Length == 0) _materials = new Material[1];
                for (int i = 0; i < _materials.Length; i++) {
                    if (!ReferenceEquals(_materials[i]?._owner, this)) _materials[i] = new Material(_materials[i]) { _owner = this };
                }
                return (Material[])_materials.Clone();
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Sprite : Object { }

    public class Texture : Object {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { ARGB32 = 5 }

    public enum RenderTextureFormat { ARGB32 = 0 }

    public class RenderTexture : Texture {
        static RenderTexture() {
            Engine.Resetting += () => active = null;
        }

        /// <summary>
        /// The depth and format arguments are ignored here, while Unity uses them to set up the
        /// texture's depth buffer and pixel format.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.ARGB32) {
            this.width = width;
            this.height = height;
        }

        public static RenderTexture active { get; set; }
    }

    public class Texture2D : Texture {
        readonly Color[] _pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y) { return _pixels[y * width + x]; }
        public void SetPixel(int x, int y, Color color) { _pixels[y * width + x] = color; }

        // Nothing is rendered, so the pixels read are black.
        public void ReadPixels(Rect source, int destX, int destY) {
            int w = Math.Min((int)source.width, width - destX), h = Math.Min((int)source.height, height - destY);
            for (int y = 0; y < h; y++) {
                for (int x = 0; x < w; x++) SetPixel(destX + x, destY + y, Color.black);
            }
        }

        public byte[] EncodeToPNG() {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--) {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++) {
                    Color c = GetPixel(x, y);
                    raw.Write(new[] { Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a) });
                }
            }
            var packed = new MemoryStream();
            using (var zlib = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(zlib);
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 6;
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte Byte(float f) {
            return (byte)Math.Clamp((int)MathF.Round(f * 255f), 0, 255);
        }

        static void Chunk(Stream png, string type, byte[] data) {
            var chunk = new byte[data.Length + 12];
            BinaryPrimitives.WriteInt32BigEndian(chunk, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            data.CopyTo(chunk, 8);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in chunk.AsSpan(4, data.Length + 4)) {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BinaryPrimitives.WriteUInt32BigEndian(chunk.AsSpan(data.Length + 8), ~crc);
            png.Write(chunk);
        }
    }

    public class Camera : Behaviour {
        public RenderTexture targetTexture;

        public static Camera main {
            get {
                Camera first = null;
                foreach (GameObject root in Engine.Roots) {
                    foreach (Camera camera in root.GetComponentsInChildren<Camera>()) {
                        if (!camera.enabled) continue;
                        if (camera.tag == "MainCamera") return camera;
                        first ??= camera;
                    }
                }
                // Unlike Unity, whose Camera.main gives null when no enabled camera is tagged
                // MainCamera, this stub falls back to the first enabled camera found.
                return first;
            }
        }

        /// <summary>
        /// Render does nothing here, where Unity draws the camera's view into its target.
        /// </summary>
        public void Render() { }

        // An orthographic view 10 units high, centred on the camera's position.
        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 d = position - transform.position;
            float pixelsPerUnit = Screen.height / 10f;
            return new Vector3(Screen.width / 2f + d.x * pixelsPerUnit, Screen.height / 2f + d.y * pixelsPerUnit, d.z);
        }
    }

    // Plain projections: without a camera a canvas's world position is its screen position.
    public static class RectTransformUtility {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) {
            return cam == null ? worldPoint : cam.WorldToScreenPoint(worldPoint);
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
            Vector3 o = rect.TransformPoint(Vector3.zero);
            Vector3 ex = rect.TransformPoint(Vector3.right) - o, ey = rect.TransformPoint(Vector3.up) - o;
            float dx = screenPoint.x - o.x, dy = screenPoint.y - o.y, det = ex.x * ey.y - ex.y * ey.x;
            localPoint = det == 0 ? Vector2.zero : new Vector2((dx * ey.y - dy * ey.x) / det, (ex.x * dy - ex.y * dx) / det);
            return det != 0;
        }
    }
}
