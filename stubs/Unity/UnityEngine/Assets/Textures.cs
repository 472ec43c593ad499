// Stand-in for Unity's UnityEngine.Texture, Texture2D, RenderTexture, Sprite and ImageConversion (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14,
        RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20, ETC_RGB4 = 34, ASTC_4x4 = 48,
    }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, RGB565 = 4, ARGB4444 = 5, DefaultHDR = 9 }
    public enum RenderTextureReadWrite { Default, Linear, sRGB }
    public enum SpriteMeshType { FullRect, Tight }
    public enum SpritePackingMode { Tight, Rectangle }
    public enum SpriteDrawMode { Simple, Sliced, Tiled }
    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
        public Vector2 texelSize => new Vector2(m_Width > 0 ? 1f / m_Width : 0f, m_Height > 0 ? 1f / m_Height : 0f);
        public bool isReadable => true;
        public IntPtr GetNativeTexturePtr() => IntPtr.Zero;
        public uint updateCount { get; internal set; }
    }

    /// <summary>Pixel data kept only as the encoded bytes it was loaded from (and a pixel buffer once pixels are set).</summary>
    public sealed class Texture2D : Texture
    {
        internal byte[] m_Encoded;
        private Color32[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            m_Width = Math.Max(0, width);
            m_Height = Math.Max(0, height);
            format = textureFormat;
            mipmapCount = mipChain ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(m_Width, m_Height)), 2)) : 1;
        }
        public Texture2D(int width, int height, TextureFormat textureFormat, int mipCount, bool linear) : this(width, height, textureFormat, mipCount > 1, linear) { }

        public TextureFormat format { get; private set; }
        public int mipmapCount { get; private set; }
        public bool alphaIsTransparency { get; set; }

        public static Texture2D whiteTexture => new Texture2D(4, 4) { name = "UnityWhite" };
        public static Texture2D blackTexture => new Texture2D(4, 4) { name = "UnityBlack" };
        public static Texture2D grayTexture => new Texture2D(4, 4) { name = "UnityGrey" };
        public static Texture2D normalTexture => new Texture2D(4, 4) { name = "UnityNormalMap" };

        /// <summary>True for non-empty bytes; the size is read from a PNG/JPEG/GIF/BMP header when there is one.</summary>
        public bool LoadImage(byte[] data) => LoadImage(data, false);

        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length == 0) return false;
            m_Encoded = (byte[])data.Clone();
            m_Pixels = null;
            if (ImageHeader.TryGetSize(data, out int w, out int h))
            {
                m_Width = w;
                m_Height = h;
            }
            format = TextureFormat.RGBA32;
            updateCount++;
            return true;
        }

        public void LoadRawTextureData(byte[] data) { m_Encoded = data; updateCount++; }
        public byte[] GetRawTextureData() => m_Encoded ?? new byte[0];
        public void Apply() { updateCount++; }
        public void Apply(bool updateMipmaps) { updateCount++; }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { updateCount++; }
        public bool Resize(int width, int height) { m_Width = width; m_Height = height; m_Pixels = null; return true; }
        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { this.format = format; return Resize(width, height); }
        public bool Reinitialize(int width, int height) => Resize(width, height);
        public bool Reinitialize(int width, int height, TextureFormat format, bool hasMipMap) => Resize(width, height, format, hasMipMap);

        private Color32[] Pixels => m_Pixels ??= new Color32[Math.Max(0, m_Width * m_Height)];

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            Pixels[y * m_Width + x] = color;
        }
        public Color GetPixel(int x, int y)
        {
            if (m_Pixels == null || x < 0 || y < 0 || x >= m_Width || y >= m_Height) return new Color(1f, 1f, 1f, 1f);
            return m_Pixels[y * m_Width + x];
        }
        public Color GetPixelBilinear(float u, float v) => GetPixel((int)(u * m_Width), (int)(v * m_Height));
        public void SetPixels(Color[] colors)
        {
            var p = Pixels;
            for (int i = 0; i < p.Length && i < colors.Length; i++) p[i] = colors[i];
        }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    if (j * blockWidth + i < colors.Length) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }
        public Color[] GetPixels()
        {
            var p = Pixels;
            var r = new Color[p.Length];
            for (int i = 0; i < p.Length; i++) r[i] = m_Pixels == null ? Color.white : (Color)p[i];
            return r;
        }
        public void SetPixels32(Color32[] colors)
        {
            var p = Pixels;
            Array.Copy(colors, p, Math.Min(colors.Length, p.Length));
        }
        public Color32[] GetPixels32() => (Color32[])Pixels.Clone();

        /// <summary>The bytes the texture was loaded from (no encoder here); empty when it never was.</summary>
        public byte[] EncodeToPNG() => m_Encoded != null ? (byte[])m_Encoded.Clone() : new byte[0];
        public byte[] EncodeToJPG() => EncodeToPNG();
        public byte[] EncodeToJPG(int quality) => EncodeToPNG();

        internal override Object CloneAsset()
        {
            var t = (Texture2D)base.CloneAsset();
            t.m_Pixels = m_Pixels == null ? null : (Color32[])m_Pixels.Clone();
            return t;
        }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(Texture2D tex, byte[] data) => tex.LoadImage(data);
        public static bool LoadImage(Texture2D tex, byte[] data, bool markNonReadable) => tex.LoadImage(data, markNonReadable);
        public static byte[] EncodeToPNG(Texture2D tex) => tex.EncodeToPNG();
        public static byte[] EncodeToJPG(Texture2D tex) => tex.EncodeToJPG();
        public static byte[] EncodeToJPG(Texture2D tex, int quality) => tex.EncodeToJPG(quality);
    }

    internal static class ImageHeader
    {
        internal static bool TryGetSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            try
            {
                if (d.Length >= 24 && d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47)
                {
                    w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                    h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                    return w > 0 && h > 0;
                }
                if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
                {
                    int i = 2;
                    while (i + 9 < d.Length)
                    {
                        if (d[i] != 0xFF) { i++; continue; }
                        byte m = d[i + 1];
                        if (m == 0xD8 || m == 0x01 || (m >= 0xD0 && m <= 0xD7) || m == 0xFF) { i += m == 0xFF ? 1 : 2; continue; }
                        int len = (d[i + 2] << 8) | d[i + 3];
                        if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                        {
                            h = (d[i + 5] << 8) | d[i + 6];
                            w = (d[i + 7] << 8) | d[i + 8];
                            return w > 0 && h > 0;
                        }
                        i += 2 + len;
                    }
                    return false;
                }
                if (d.Length >= 10 && d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
                {
                    w = d[6] | (d[7] << 8);
                    h = d[8] | (d[9] << 8);
                    return w > 0 && h > 0;
                }
                if (d.Length >= 26 && d[0] == 'B' && d[1] == 'M')
                {
                    w = BitConverter.ToInt32(d, 18);
                    h = Math.Abs(BitConverter.ToInt32(d, 22));
                    return w > 0 && h > 0;
                }
            }
            catch (Exception)
            {
            }
            w = h = 0;
            return false;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
            this.format = format;
        }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth, format) { }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool useMipMap { get; set; }
        private bool m_Created;
        public static RenderTexture active { get; set; }
        public bool Create() { m_Created = true; return true; }
        public void Release() { m_Created = false; }
        public bool IsCreated() => m_Created;
        public void DiscardContents() { }
        public static RenderTexture GetTemporary(int width, int height) => new RenderTexture(width, height, 0);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => new RenderTexture(width, height, depthBuffer);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) => new RenderTexture(width, height, depthBuffer, format);
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public sealed class Sprite : Object
    {
        private Texture2D m_Texture;
        private Rect m_Rect;
        private Vector2 m_Pivot;
        private float m_PixelsPerUnit = 100f;
        private Vector4 m_Border;

        private Sprite() { }

        public Texture2D texture => m_Texture;
        public Rect rect => m_Rect;
        public Rect textureRect => m_Rect;
        public Vector2 textureRectOffset => Vector2.zero;
        /// <summary>In pixels, as Unity.</summary>
        public Vector2 pivot => m_Pivot;
        public float pixelsPerUnit => m_PixelsPerUnit;
        public Vector4 border => m_Border;
        public bool packed => false;
        public SpritePackingMode packingMode => SpritePackingMode.Rectangle;
        public Texture2D associatedAlphaSplitTexture => null;
        public Bounds bounds => new Bounds(
            new Vector3((m_Rect.width / 2f - m_Pivot.x) / m_PixelsPerUnit, (m_Rect.height / 2f - m_Pivot.y) / m_PixelsPerUnit, 0f),
            new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0.2f));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f, 0u, SpriteMeshType.Tight, Vector4.zero);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot, pixelsPerUnit, 0u, SpriteMeshType.Tight, Vector4.zero);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) => Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight, Vector4.zero);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) => Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border) => Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, border, false);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border, bool generateFallbackPhysicsShape)
        {
            if (ReferenceEquals(texture, null))
            {
                Debug.LogError("Sprite.Create: texture is null");
                return null;
            }
            if (rect.x < 0 || rect.y < 0 || rect.xMax > texture.width + 0.001f || rect.yMax > texture.height + 0.001f)
            {
                Debug.LogError("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ") from a " + texture.width + "x" + texture.height + " texture.");
                return null;
            }
            return new Sprite
            {
                m_Texture = texture,
                m_Rect = rect,
                m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                m_PixelsPerUnit = pixelsPerUnit,
                m_Border = border,
                m_Name = "",
            };
        }

        /// <summary>Blank sprite on a blank texture, standing in for missing art.</summary>
        internal static Sprite Blank(string name, int size = 100)
        {
            var tex = new Texture2D(size, size) { name = name };
            var s = Create(tex, new Rect(0f, 0f, size, size), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
    }
}
