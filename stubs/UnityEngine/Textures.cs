// Stand-in for the Unity engine (UnityEngine): textures as plain pixel arrays (real PNG/JPG bytes through ImageSharp), render targets, sprites and materials.
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Default = 7
    }

    public enum RenderTextureReadWrite
    {
        Default = 0,
        Linear = 1,
        sRGB = 2
    }

    public abstract class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }

        // Row by row from the bottom row up, as Unity orders pixels.
        internal Color32[] pixels;

        protected void Allocate(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color32[w * h];
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            // textureFormat and mipChain are ignored here: every texture keeps full 32-bit pixels,
            // so an RGB24 texture returns alpha as set, where Unity drops it and reads back 255.
            Allocate(width, height);
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            // A shorter array overwrites only the first pixels here, while Unity rejects an array
            // whose length is not width times height.
            colors.CopyTo(pixels, 0);
        }

        // Pixels live on the CPU only; there is nothing to upload.
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
        {
        }

        // Copies a block of the active render target into this texture at (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // With no active target this throws here, where Unity reads from the screen; pixels
            // outside either texture are skipped without the error Unity logs.
            RenderTexture from = RenderTexture.active;
            int sx = (int)source.x;
            int sy = (int)source.y;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int fx = sx + x;
                    int fy = sy + y;
                    int tx = destX + x;
                    int ty = destY + y;
                    if (fx < 0 || fy < 0 || fx >= from.width || fy >= from.height || tx < 0 || ty < 0 || tx >= width || ty >= height)
                    {
                        continue;
                    }
                    pixels[tx + ty * width] = from.pixels[fx + fy * from.width];
                }
            }
        }

        // Replaces size and pixels with the decoded PNG or JPG; false (texture unchanged) if the bytes are no image.
        public bool LoadImage(byte[] data)
        {
            Image<Rgba32> image;
            try
            {
                image = SixLabors.ImageSharp.Image.Load<Rgba32>(data);
            }
            catch (ImageFormatException)
            {
                return false;
            }
            using (image)
            {
                Allocate(image.Width, image.Height);
                for (int y = 0; y < height; y++)
                {
                    int row = height - 1 - y;
                    for (int x = 0; x < width; x++)
                    {
                        Rgba32 p = image[x, row];
                        pixels[x + y * width] = new Color32(p.R, p.G, p.B, p.A);
                    }
                }
            }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            using (var image = ToImage())
            using (var stream = new MemoryStream())
            {
                image.SaveAsPng(stream);
                return stream.ToArray();
            }
        }

        private Image<Rgba32> ToImage()
        {
            var image = new Image<Rgba32>(width, height);
            for (int y = 0; y < height; y++)
            {
                int row = height - 1 - y;
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[x + y * width];
                    image[x, row] = new Rgba32(c.r, c.g, c.b, c.a);
                }
            }
            return image;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            Allocate(width, height);
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public static class Graphics
    {
        // Copies the source's pixels into the target, scaled to its size by the nearest pixel.
        public static void Blit(Texture source, RenderTexture dest)
        {
            // RenderTexture.active is left as it was, unlike Unity, where dest becomes the active
            // render target after Blit.
            for (int y = 0; y < dest.height; y++)
            {
                int sy = y * source.height / dest.height;
                for (int x = 0; x < dest.width; x++)
                {
                    int sx = x * source.width / dest.width;
                    dest.pixels[x + y * dest.width] = source.pixels[sx + sy * source.width];
                }
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        // In pixels from the rect's bottom left corner.
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        public Bounds bounds
        {
            get
            {
                Vector2 size = rect.size / pixelsPerUnit;
                Vector2 center = (rect.size * 0.5f - pivot) / pixelsPerUnit;
                return new Bounds(center, size);
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite
            {
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height)
            };
        }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset { get; set; }
    }
}
