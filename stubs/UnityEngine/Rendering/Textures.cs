// Stand-in for UnityEngine's textures and sprites: Texture, Texture2D (pixels kept in memory, PNG written for
// real, PNG read back when uncompressed-stored), RenderTexture, Sprite, ImageConversion. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, RGBAFloat = 20 }
    public enum RenderTextureFormat { ARGB32, Depth, ARGBHalf, Default = 7, DefaultHDR = 9 }
    public enum RenderTextureReadWrite { Default, Linear, sRGB }
    public enum SpriteMeshType { FullRect, Tight }
    public enum SpritePackingMode { Tight, Rectangle }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
        public Vector2 texelSize => new Vector2(width == 0 ? 0 : 1f / width, height == 0 ? 0 : 1f / height);
    }

    public partial class Texture2D : Texture
    {
        Color32[] pixels;
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        /// <summary>
        /// This is always true, even after Apply with makeNoLongerReadable. In Unity, that call or
        /// the import settings can make a texture unreadable.
        /// </summary>
        public bool isReadable => true;
        /// <summary>
        /// This is always 1 whatever mipChain was. Unity builds a full mip chain when mipChain is
        /// true.
        /// </summary>
        public int mipmapCount => 1;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height, format, mipChain, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear)
        {
            this.format = format;
            Resize(width, height);
        }
        Texture2D() : this(2, 2) { }

        public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); t.SetPixels(Enumerable.Repeat(Color.white, 16).ToArray()); return t; } }
        public static Texture2D blackTexture { get { var t = new Texture2D(4, 4); t.SetPixels(Enumerable.Repeat(Color.black, 16).ToArray()); return t; } }

        public bool Resize(int w, int h) { base.width = Math.Max(0, w); base.height = Math.Max(0, h); pixels = new Color32[base.width * base.height]; return true; }
        public bool Reinitialize(int w, int h) => Resize(w, h);
        public override int width { get => base.width; set { } }
        public override int height { get => base.height; set { } }

        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Repeat) { x = ((x % width) + width) % width; y = ((y % height) + height) % height; }
            else { x = Math.Clamp(x, 0, width - 1); y = Math.Clamp(y, 0, height - 1); }
            return y * width + x;
        }
        public Color GetPixel(int x, int y) => width == 0 || height == 0 ? Color.clear : (Color)pixels[Index(x, y)];
        /// <summary>
        /// Only the single nearest pixel is sampled, at the floor of u times width and v times
        /// height, so u 0.5 on width 4 reads x 2. Unity blends the four surrounding pixels.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) => GetPixel((int)Math.Floor(u * width), (int)Math.Floor(v * height));
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public Color[] GetPixels() => pixels.Select(p => (Color)p).ToArray();
        public Color[] GetPixels(int x, int y, int w, int h)
        {
            var r = new Color[w * h];
            for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) r[j * w + i] = GetPixel(x + i, y + j);
            return r;
        }
        public Color32[] GetPixels32() => (Color32[])pixels.Clone();
        public void SetPixels(Color[] colors) => SetPixels(0, 0, width, height, colors);
        public void SetPixels(int x, int y, int w, int h, Color[] colors)
        {
            for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(x + i, y + j, colors[j * w + i]);
        }
        public void SetPixels32(Color32[] colors) { for (int i = 0; i < pixels.Length && i < colors.Length; i++) pixels[i] = colors[i]; }
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }

        /// <summary>Copies from RenderTexture.active, which holds no drawn pixels: the area becomes that texture's contents (clear).</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            var from = RenderTexture.active;
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                    SetPixel(destX + i, destY + j, from != null ? from.GetPixel((int)source.x + i, (int)source.y + j) : Color.clear);
        }

        /// <summary>
        /// The PNG holds stored, uncompressed deflate blocks, so it is larger than the compressed
        /// file Unity writes, though it decodes to the same pixels.
        /// </summary>
        public byte[] EncodeToPNG() => Png.Encode(width, height, pixels);
        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            // Only non-interlaced 8-bit RGB or RGBA PNGs decode here, while Unity also reads JPG
            // and other PNG kinds. On failure the texture becomes a solid red 8 by 8 image.
            if (!Png.TryDecode(data, out int w, out int h, out var px)) { Resize(8, 8); SetPixels(Enumerable.Repeat(Color.red, 64).ToArray()); return false; }
            Resize(w, h);
            pixels = px;
            return true;
        }
        public void LoadRawTextureData(byte[] data)
        {
            // Each pixel is always read as 4 RGBA bytes whatever the format, and reading stops
            // quietly when the data runs short. Unity reads the format's own layout and throws
            // when the data is too small.
            for (int i = 0; i < pixels.Length && i * 4 + 3 < data.Length; i++) pixels[i] = new Color32(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]);
        }
        /// <summary>
        /// The output is always 4 bytes per pixel in RGBA order with one mip level, whatever format
        /// the texture was created with.
        /// </summary>
        public byte[] GetRawTextureData() => pixels.SelectMany(p => new[] { p.r, p.g, p.b, p.a }).ToArray();
    }

    public static partial class ImageConversion
    {
        public static byte[] EncodeToPNG(this Texture2D tex) => tex.EncodeToPNG();
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable) => tex.LoadImage(data, markNonReadable);
        public static bool LoadImage(this Texture2D tex, byte[] data) => tex.LoadImage(data, false);
    }

    /// <summary>PNG bytes: 8-bit RGBA, one IDAT of stored (uncompressed) deflate blocks.</summary>
    static class Png
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static uint[] crcTable;

        static uint Crc(byte[] data, int start, int count)
        {
            if (crcTable == null)
            {
                crcTable = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    crcTable[n] = c;
                }
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = start; i < start + count; i++) crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }

        static void BigEndian(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }

        static void Chunk(Stream s, string type, byte[] data)
        {
            BigEndian(s, (uint)data.Length);
            var body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            BigEndian(s, Crc(body, 0, body.Length));
        }

        internal static byte[] Encode(int width, int height, Color32[] pixels)
        {
            // rows top first, each led by filter byte 0
            var raw = new byte[height * (width * 4 + 1)];
            int o = 0;
            for (int y = height - 1; y >= 0; y--)
            {
                raw[o++] = 0;
                for (int x = 0; x < width; x++) { var p = pixels[y * width + x]; raw[o++] = p.r; raw[o++] = p.g; raw[o++] = p.b; raw[o++] = p.a; }
            }
            var z = new MemoryStream();
            z.WriteByte(0x78); z.WriteByte(0x01);
            int pos = 0;
            do
            {
                int n = Math.Min(65535, raw.Length - pos);
                z.WriteByte((byte)(pos + n == raw.Length ? 1 : 0));
                z.WriteByte((byte)n); z.WriteByte((byte)(n >> 8));
                z.WriteByte((byte)~n); z.WriteByte((byte)(~n >> 8));
                z.Write(raw, pos, n);
                pos += n;
            } while (pos < raw.Length);
            uint a = 1, b = 0;
            foreach (byte v in raw) { a = (a + v) % 65521; b = (b + a) % 65521; }
            BigEndian(z, (b << 16) | a);

            var png = new MemoryStream();
            png.Write(Signature, 0, Signature.Length);
            var ihdr = new MemoryStream();
            BigEndian(ihdr, (uint)width); BigEndian(ihdr, (uint)height);
            ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", ihdr.ToArray());
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>Reads 8-bit RGBA/RGB PNGs without interlace (any filter, any deflate).</summary>
        internal static bool TryDecode(byte[] data, out int width, out int height, out Color32[] pixels)
        {
            width = height = 0; pixels = null;
            try
            {
                if (data == null || data.Length < 8 || !data.Take(8).SequenceEqual(Signature)) return false;
                int pos = 8, colorType = 0, depth = 0, interlace = 0;
                var idat = new MemoryStream();
                while (pos + 8 <= data.Length)
                {
                    int len = (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
                    string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                    int d = pos + 8;
                    if (type == "IHDR")
                    {
                        width = (data[d] << 24) | (data[d + 1] << 16) | (data[d + 2] << 8) | data[d + 3];
                        height = (data[d + 4] << 24) | (data[d + 5] << 16) | (data[d + 6] << 8) | data[d + 7];
                        depth = data[d + 8]; colorType = data[d + 9]; interlace = data[d + 12];
                    }
                    else if (type == "IDAT") idat.Write(data, d, len);
                    else if (type == "IEND") break;
                    pos = d + len + 4;
                }
                if (depth != 8 || interlace != 0 || (colorType != 6 && colorType != 2)) return false;
                int bpp = colorType == 6 ? 4 : 3, stride = width * bpp;
                idat.Position = 0;
                var raw = new MemoryStream();
                using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
                var bytes = raw.ToArray();
                var prev = new byte[stride];
                pixels = new Color32[width * height];
                for (int y = 0; y < height; y++)
                {
                    int f = bytes[y * (stride + 1)];
                    var row = new byte[stride];
                    Array.Copy(bytes, y * (stride + 1) + 1, row, 0, stride);
                    for (int i = 0; i < stride; i++)
                    {
                        int left = i >= bpp ? row[i - bpp] : 0, up = prev[i], ul = i >= bpp ? prev[i - bpp] : 0;
                        int add = f == 1 ? left : f == 2 ? up : f == 3 ? (left + up) / 2 : f == 4 ? Paeth(left, up, ul) : 0;
                        row[i] = (byte)(row[i] + add);
                    }
                    for (int x = 0; x < width; x++)
                        pixels[(height - 1 - y) * width + x] = new Color32(row[x * bpp], row[x * bpp + 1], row[x * bpp + 2], bpp == 4 ? row[x * bpp + 3] : (byte)255);
                    prev = row;
                }
                return true;
            }
            catch (Exception) { return false; }
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }
    }

    public partial class RenderTexture : Texture
    {
        static readonly List<RenderTexture> pool = new List<RenderTexture>();
        Color32[] pixels;
        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool useMipMap { get; set; }
        public bool IsCreated() => pixels != null;
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width; this.height = height; this.depth = depth; this.format = format;
        }
        public bool Create() { pixels ??= new Color32[width * height]; return true; }
        public void Release() => pixels = null;
        public void DiscardContents() { }
        internal Color GetPixel(int x, int y) => pixels == null || x < 0 || y < 0 || x >= width || y >= height ? Color.clear : (Color)pixels[y * width + x];
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            // Pooled textures are matched on size and format only, so a reused one keeps the depth
            // it was created with. Unity also matches the depth buffer.
            var rt = pool.FirstOrDefault(r => r.width == width && r.height == height && r.format == format);
            if (rt != null) pool.Remove(rt); else rt = new RenderTexture(width, height, depthBuffer, format);
            rt.Create();
            return rt;
        }
        public static void ReleaseTemporary(RenderTexture temp) { if (temp != null && !pool.Contains(temp)) pool.Add(temp); }
    }

    public partial class Sprite : Object
    {
        Texture2D textureValue;
        public Texture2D texture => textureValue;
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100;
        public Vector4 border { get; private set; }
        public Bounds bounds => new Bounds(new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0),
                                           new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f));
        public bool packed => false;
        public Vector2[] vertices => new[] { new Vector2(bounds.min.x, bounds.min.y), new Vector2(bounds.max.x, bounds.min.y), new Vector2(bounds.max.x, bounds.max.y), new Vector2(bounds.min.x, bounds.max.y) };
        public ushort[] triangles => new ushort[] { 0, 1, 2, 2, 3, 0 };
        /// <summary>
        /// uv always spans the whole texture, and vertices are the rect's four corners. Unity maps
        /// uv to the sprite's rect inside the texture and traces the outline for Tight meshes.
        /// </summary>
        public Vector2[] uv => new[] { Vector2.zero, Vector2.right, Vector2.one, Vector2.up };

        Sprite() : this(null, new Rect(0, 0, 100, 100), new Vector2(50, 50), 100) { }
        Sprite(Texture2D texture, Rect rect, Vector2 pivotPixels, float pixelsPerUnit)
        {
            textureValue = texture;
            this.rect = rect;
            pivot = pivotPixels;
            this.pixelsPerUnit = pixelsPerUnit <= 0 ? 100 : pixelsPerUnit;
        }

        /// <summary>As Unity: pivot is given in 0..1 of the rect.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default, bool generateFallbackPhysicsShape = false)
            => new Sprite(texture, rect, new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit) { border = border, name = texture != null ? texture.name : "" };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) => Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, default);

        /// <summary>A blank sprite of the given size, standing in for art the project doesn't have.</summary>
        public static Sprite Blank(string name, int width = 100, int height = 100, float pixelsPerUnit = 100)
            => Create(new Texture2D(width, height) { name = name }, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), pixelsPerUnit);

        public int GetPhysicsShapeCount() => 1;
        public int GetPhysicsShapePointCount(int shapeIdx) => 4;
        /// <summary>
        /// The physics shape is always one four-point box taken from vertices. Unity traces it from
        /// the sprite's alpha.
        /// </summary>
        public int GetPhysicsShape(int shapeIdx, List<Vector2> physicsShape) { physicsShape.Clear(); physicsShape.AddRange(vertices); return 4; }
    }
}
