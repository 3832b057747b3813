// Stand-in for the Unity components and assets the game uses: Camera, Renderer and its Material,
// Texture2D with real RGBA pixels (PNG through StbImageSharp / StbImageWriteSharp), AudioSource,
// AudioClip, TextMesh and ParticleEmitter. Nothing is drawn or heard: sounds are printed.
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in PlayerLoop.Objects)
                {
                    Camera c = go.camera;
                    if (c != null && c.enabled && go.tag == "MainCamera" && go.activeInHierarchy) return c;
                }
                return null;
            }
        }
    }

    public class Material
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();

        internal override Component CloneFor(GameObject owner)
        {
            Renderer r = (Renderer)base.CloneFor(owner);
            r.material = new Material { mainTexture = material.mainTexture };
            return r;
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { ARGB32 }

    /// <summary>RGBA pixels, row 0 at the bottom as in Unity.</summary>
    public class Texture2D : Texture
    {
        byte[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }

        /// <summary>
        /// The format and mipmap arguments are ignored here, and pixels are always RGBA bytes. In
        /// Unity they choose the texture's format and mip chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        /// <summary>Replaces the size and pixels with the PNG's.</summary>
        public bool LoadImage(byte[] data)
        {
            // This returns true whenever decoding does not throw. Unity's LoadImage returns false
            // for data it cannot read.
            ImageResult img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            width = img.Width;
            height = img.Height;
            pixels = new byte[width * height * 4];
            int row = width * 4;
            for (int y = 0; y < height; y++)
                System.Array.Copy(img.Data, (height - 1 - y) * row, pixels, y * row, row);
            return true;
        }

        public byte[] EncodeToPNG()
        {
            int row = width * 4;
            byte[] top = new byte[pixels.Length];
            for (int y = 0; y < height; y++)
                System.Array.Copy(pixels, y * row, top, (height - 1 - y) * row, row);
            using (MemoryStream ms = new MemoryStream())
            {
                new ImageWriter().WritePng(top, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
                return ms.ToArray();
            }
        }

        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates are always clamped here. Unity clamps or repeats them
            // according to the texture's wrapMode.
            x = System.Math.Clamp(x, 0, width - 1);
            y = System.Math.Clamp(y, 0, height - 1);
            int i = (y * width + x) * 4;
            return new Color(pixels[i] / 255f, pixels[i + 1] / 255f, pixels[i + 2] / 255f, pixels[i + 3] / 255f);
        }

        public void SetPixel(int x, int y, Color c)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            int i = (y * width + x) * 4;
            pixels[i] = ToByte(c.r);
            pixels[i + 1] = ToByte(c.g);
            pixels[i + 2] = ToByte(c.b);
            pixels[i + 3] = ToByte(c.a);
        }

        static byte ToByte(float f) { return (byte)System.Math.Clamp((int)System.Math.Round(f * 255f), 0, 255); }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
            else PlayerLoop.Log("sound " + clip.name);
        }
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }
}
