// Stand-in for the outside library SlimDX (Direct3D: plain stand-in, nothing is rendered).
// Textures and surfaces are real memory (one block per mip level); loaders read the image
// with System.Drawing; nothing is drawn into them.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace SlimDX.Direct3D9
{
    public abstract class BaseTexture : Resource
    {
        // Number of mip levels of a chain down to 1x1 (levelCount 0 asks for the whole chain).
        internal static int LevelsOf(int levelCount, params int[] sizes)
        {
            if (levelCount > 0)
                return levelCount;
            int max = 1;
            foreach (int size in sizes)
                max = Math.Max(max, size);
            int levels = 1;
            while (max > 1)
            {
                max >>= 1;
                levels++;
            }
            return levels;
        }

        // Reads an image file with System.Drawing (the file has to exist and be an image).
        internal static Bitmap ReadImage(byte[] data)
        {
            // Only formats System.Drawing can decode (such as BMP, PNG, JPEG, GIF) load here; D3DX
            // also reads DDS and TGA files, which make Image.FromStream throw an ArgumentException
            // here.
            using (Image image = Image.FromStream(new MemoryStream(data)))
                return new Bitmap(image);
        }
    }

    public class Texture : BaseTexture
    {
        private readonly Surface[] m_levels;

        public Texture(Device device, int width, int height, int levelCount, Usage usage, Format format, Pool pool)
        {
            m_levels = new Surface[LevelsOf(levelCount, width, height)];
            for (int i = 0; i < m_levels.Length; i++)
                m_levels[i] = new Surface(device, Math.Max(1, width >> i), Math.Max(1, height >> i), format, usage, pool);
        }

        public Surface GetSurfaceLevel(int level)
        {
            return m_levels[level];
        }

        public DataRectangle LockRectangle(int level, LockFlags flags)
        {
            return m_levels[level].LockRectangle(flags);
        }

        public DataRectangle LockRectangle(int level, Rectangle rect, LockFlags flags)
        {
            return m_levels[level].LockRectangle(rect, flags);
        }

        public void UnlockRectangle(int level) { }

        public static Texture FromFile(Device device, string fileName)
        {
            return FromFile(device, fileName, 0, 0, 0, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Default, Filter.Default, 0);
        }

        public static Texture FromFile(Device device, string fileName, Usage usage, Pool pool)
        {
            return FromFile(device, fileName, 0, 0, 0, usage, Format.A8R8G8B8, pool, Filter.Default, Filter.Default, 0);
        }

        public static Texture FromFile(Device device, string fileName, int width, int height, int levelCount, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
        {
            return FromMemory(device, File.ReadAllBytes(fileName), width, height, levelCount, usage, format, pool, filter, mipFilter, colorKey);
        }

        // A texture of the image's size (or of the size asked for, the image scaled to it); its
        // top level holds the image's pixels.
        public static Texture FromMemory(Device device, byte[] memory, int width, int height, int levelCount, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
        {
            using (Bitmap image = ReadImage(memory))
            {
                // A width or height of 0 or less takes the image's own size as it is; D3DX instead
                // rounds a size taken from the file up to a power of two unless told not to.
                if (width <= 0)
                    width = image.Width;
                if (height <= 0)
                    height = image.Height;
                Texture texture = new Texture(device, width, height, levelCount, usage, format, pool);
                using (Bitmap scaled = new Bitmap(width, height, PixelFormat.Format32bppArgb))
                {
                    using (Graphics g = Graphics.FromImage(scaled))
                        g.DrawImage(image, 0, 0, width, height);
                    // Only the top level gets pixels; filter, mipFilter and colorKey are ignored,
                    // whereas D3DX fills the lower mip levels with filtered copies and turns
                    // pixels of the colour key transparent.
                    texture.m_levels[0].FromBitmap(scaled);
                }
                return texture;
            }
        }
    }

    public class CubeTexture : BaseTexture
    {
        private readonly int m_edgeLength;
        private readonly int m_levels;
        private readonly Format m_format;

        public CubeTexture(Device device, int edgeLength, int levelCount, Usage usage, Format format, Pool pool)
        {
            m_edgeLength = edgeLength;
            m_levels = LevelsOf(levelCount, edgeLength);
            m_format = format;
        }

        // Holds the size of the image (or the size asked for); the faces are not read.
        public static BaseTexture FromFile(Device device, string fileName, int size, int levelCount, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
        {
            if (size <= 0)
            {
                using (Bitmap image = ReadImage(File.ReadAllBytes(fileName)))
                    size = image.Width;
            }
            return new CubeTexture(device, size, levelCount, usage, format, pool);
        }
    }

    public class VolumeTexture : BaseTexture
    {
        private readonly int m_width;
        private readonly int m_height;
        private readonly int m_depth;
        private readonly int m_levels;
        private readonly Format m_format;

        public VolumeTexture(Device device, int width, int height, int depth, int levelCount, Usage usage, Format format, Pool pool)
        {
            m_width = width;
            m_height = height;
            m_depth = depth;
            m_levels = LevelsOf(levelCount, width, height, depth);
            m_format = format;
        }

        // Holds the size of the image (depth 1) or the size asked for; the slices are not read.
        public static BaseTexture FromFile(Device device, string fileName, int width, int height, int depth, int levelCount, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
        {
            if (width <= 0 || height <= 0)
            {
                using (Bitmap image = ReadImage(File.ReadAllBytes(fileName)))
                {
                    if (width <= 0)
                        width = image.Width;
                    if (height <= 0)
                        height = image.Height;
                }
            }
            return new VolumeTexture(device, width, height, Math.Max(1, depth), levelCount, usage, format, pool);
        }
    }

    public class Surface : Resource
    {
        internal readonly byte[] Memory;
        private readonly int m_bytesPerPixel;

        internal Surface(Device device, int width, int height, Format format, Usage usage, Pool pool)
        {
            m_bytesPerPixel = BytesPerPixel(format);
            Memory = new byte[width * height * m_bytesPerPixel];
            Description = new SurfaceDescription(width, height, format);
        }

        public SurfaceDescription Description { get; private set; }

        public static Surface CreateRenderTarget(Device device, int width, int height, Format format, MultisampleType multisampleType, int multisampleQuality, bool lockable)
        {
            // Multisampling and the lockable flag are ignored, so this render target can always be
            // locked, unlike a non-lockable one in Direct3D.
            return new Surface(device, width, height, format, Usage.RenderTarget, Pool.Default);
        }

        public static Surface CreateDepthStencil(Device device, int width, int height, Format format, MultisampleType multisampleType, int multisampleQuality, bool discard)
        {
            return new Surface(device, width, height, format, Usage.DepthStencil, Pool.Default);
        }

        internal DataRectangle LockRectangle(LockFlags flags)
        {
            return new DataRectangle(LockBytes(Memory, 0, Memory.Length, flags), Description.Width * m_bytesPerPixel);
        }

        // The data starts at the rectangle's first pixel and runs to the end of the surface
        // (rows are the surface's full width apart).
        public DataRectangle LockRectangle(Rectangle rect, LockFlags flags)
        {
            int offset = (rect.Y * Description.Width + rect.X) * m_bytesPerPixel;
            return new DataRectangle(LockBytes(Memory, offset, Memory.Length - offset, flags), Description.Width * m_bytesPerPixel);
        }

        public void UnlockRectangle() { }

        // The surface as an image file (a 32-bit bitmap of its pixels).
        public static Stream ToStream(Surface surface, ImageFileFormat format)
        {
            MemoryStream stream = new MemoryStream();
            using (Bitmap bitmap = surface.ToBitmap())
                bitmap.Save(stream, ImageFormat.Bmp);
            stream.Position = 0;
            return stream;
        }

        // Copies the memory of one surface into another of the same size and format.
        internal static void CopyBits(Surface source, Surface destination)
        {
            if (source.Memory.Length == destination.Memory.Length)
                Buffer.BlockCopy(source.Memory, 0, destination.Memory, 0, source.Memory.Length);
        }

        internal static int BytesPerPixel(Format format)
        {
            // Every format but A32B32G32R32F counts as 4 bytes a pixel, so formats such as R5G6B5,
            // L8 or the compressed DXT ones get a different size and layout than in Direct3D.
            return format == Format.A32B32G32R32F ? 16 : 4;
        }

        // Pixels of a 32-bit ARGB bitmap into the surface (A8R8G8B8 memory is the same B, G, R,
        // A byte order; A32B32G32R32F holds R, G, B, A floats from 0 to 1).
        internal void FromBitmap(Bitmap bitmap)
        {
            byte[] argb = new byte[Description.Width * Description.Height * 4];
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, Description.Width, Description.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(data.Scan0, argb, 0, argb.Length);
            bitmap.UnlockBits(data);
            if (m_bytesPerPixel == 4)
            {
                Buffer.BlockCopy(argb, 0, Memory, 0, argb.Length);
                return;
            }
            for (int i = 0; i < argb.Length / 4; i++)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(argb[i * 4 + 2] / 255f), 0, Memory, i * 16, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(argb[i * 4 + 1] / 255f), 0, Memory, i * 16 + 4, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(argb[i * 4] / 255f), 0, Memory, i * 16 + 8, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(argb[i * 4 + 3] / 255f), 0, Memory, i * 16 + 12, 4);
            }
        }

        internal Bitmap ToBitmap()
        {
            byte[] argb = new byte[Description.Width * Description.Height * 4];
            if (m_bytesPerPixel == 4)
            {
                Buffer.BlockCopy(Memory, 0, argb, 0, argb.Length);
            }
            else
            {
                for (int i = 0; i < argb.Length / 4; i++)
                {
                    argb[i * 4 + 2] = ToByte(BitConverter.ToSingle(Memory, i * 16));
                    argb[i * 4 + 1] = ToByte(BitConverter.ToSingle(Memory, i * 16 + 4));
                    argb[i * 4] = ToByte(BitConverter.ToSingle(Memory, i * 16 + 8));
                    argb[i * 4 + 3] = ToByte(BitConverter.ToSingle(Memory, i * 16 + 12));
                }
            }
            PixelFormat pixelFormat = Description.Format == Format.A8R8G8B8 || Description.Format == Format.A32B32G32R32F
                ? PixelFormat.Format32bppArgb : PixelFormat.Format32bppRgb;
            Bitmap bitmap = new Bitmap(Description.Width, Description.Height, pixelFormat);
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, Description.Width, Description.Height), ImageLockMode.WriteOnly, pixelFormat);
            Marshal.Copy(argb, 0, data.Scan0, argb.Length);
            bitmap.UnlockBits(data);
            return bitmap;
        }

        private static byte ToByte(float value)
        {
            return (byte)(Math.Max(0f, Math.Min(1f, value)) * 255f + 0.5f);
        }
    }

    public struct SurfaceDescription
    {
        internal SurfaceDescription(int width, int height, Format format) : this()
        {
            Width = width;
            Height = height;
            Format = format;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public Format Format { get; private set; }
    }
}
