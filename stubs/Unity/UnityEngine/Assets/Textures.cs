// Stand-in for Unity's UnityEngine.Texture, Texture2D, RenderTexture and Sprite (engine not available here).
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4,
    }
    public enum RenderTextureFormat { Default = 7 }
    public enum SpriteMeshType { Tight }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
        public uint updateCount { get; internal set; }
    }

    /// <summary>No pixel data is kept: LoadImage takes the size from the image's header.</summary>
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            m_Width = Math.Max(0, width);
            m_Height = Math.Max(0, height);
        }

        /// <summary>True for non-empty bytes; the size is read from a PNG/JPEG/GIF/BMP header when there is one.</summary>
        public bool LoadImage(byte[] data) => LoadImage(data, false);

        /// <summary>
        /// Unity decodes only PNG and JPEG and returns false for other data, leaving a small error
        /// image; this stub returns true for any non-empty bytes, takes sizes from GIF and BMP
        /// headers as well, and ignores markNonReadable.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length == 0) return false;
            if (ImageHeader.TryGetSize(data, out int w, out int h))
            {
                m_Width = w;
                m_Height = h;
            }
            updateCount++;
            return true;
        }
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
        /// <summary>
        /// depth and format are dropped here, while Unity's render texture keeps them as its depth
        /// and format properties.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
        }
    }

    public sealed class Sprite : Object
    {
        private Texture2D m_Texture;

        private Sprite() { }

        public Texture2D texture => m_Texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f, 0u, SpriteMeshType.Tight, Vector4.zero);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border) => Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, border, false);

        /// <summary>
        /// Only the texture is kept here; pivot, pixelsPerUnit, extrude, meshType, border and the
        /// rect itself are ignored, while Unity's sprite exposes them through its properties.
        /// </summary>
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
