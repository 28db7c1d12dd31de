// Stand-in for UnityEngine.Texture2D: a pixel buffer that keeps what is written (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            Allocate(width, height);
            format = textureFormat;
        }

        public TextureFormat format { get; private set; }

        private void Allocate(int w, int h)
        {
            width = System.Math.Max(0, w);
            height = System.Math.Max(0, h);
            pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y) => pixels.Length == 0 ? default : pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        /// <summary>
        /// Returns the nearest pixel with no blending, unlike Unity, which interpolates between
        /// four pixels.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) => GetPixel((int)(u * width), (int)(v * height));
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        /// <summary>
        /// Shorter or longer arrays copy what fits without error, unlike Unity, which rejects an
        /// array smaller than the texture.
        /// </summary>
        public void SetPixels(Color[] colors) { for (int i = 0; i < pixels.Length && i < colors.Length; i++) pixels[i] = colors[i]; }
        public void Apply() { }
        public bool Resize(int width, int height) { Allocate(width, height); return true; }

        /// <summary>Copies pixels from the active render target; the stand-in renders nothing, so the area reads as clear.</summary>
        public void ReadPixels(Rect source, int destX, int destY) => ReadPixels(source, destX, destY, true);
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, default);
        }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBAHalf = 17, RGBAFloat = 20, BGRA32 = 14, RFloat = 18, RHalf = 15 }
}
