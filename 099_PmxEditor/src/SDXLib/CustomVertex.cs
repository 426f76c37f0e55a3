/*
 * Defines vertex structs whose field order matches the fixed-function vertex format in each Format
 * constant: position, then normal, then diffuse color, then texture coordinates. Sequential layout
 * keeps fields in declaration order, so the bytes written to a buffer line up with the format.
 * StrideSize is the struct's marshaled size, used as the per-vertex step.
 */
using System.Runtime.InteropServices;
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
    /// <summary>
    /// 固定機能の頂点形式（FVF）とその頂点構造体
    /// </summary>
    public static class CustomVertex
    {
        /// <summary>
        /// 位置のみ
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PositionOnly
        {
            public float X;
            public float Y;
            public float Z;

            /// <summary>
            /// Three floats give a StrideSize of 12 bytes.
            /// </summary>
            public const VertexFormat Format = VertexFormat.Position;
            /// <summary>
            /// Marshal.SizeOf is evaluated on each call rather than cached.
            /// </summary>
            public static int StrideSize { get { return Marshal.SizeOf(typeof(PositionOnly)); } }

            public PositionOnly(float x, float y, float z)
            {
                X = x; Y = y; Z = z;
            }
            public PositionOnly(Vector3 pos) : this(pos.X, pos.Y, pos.Z) { }
        }

        /// <summary>
        /// 位置 + 頂点色
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PositionColored
        {
            public float X;
            public float Y;
            public float Z;
            /// <summary>
            /// The color is a 32-bit ARGB value such as Color.ToArgb() returns, filling the diffuse
            /// slot.
            /// </summary>
            public int Color;

            public const VertexFormat Format = VertexFormat.Position | VertexFormat.Diffuse;
            /// <summary>
            /// Three floats plus one int give 16 bytes.
            /// </summary>
            public static int StrideSize { get { return Marshal.SizeOf(typeof(PositionColored)); } }

            public PositionColored(float x, float y, float z, int c)
            {
                X = x; Y = y; Z = z;
                Color = c;
            }
            public PositionColored(Vector3 pos, int c) : this(pos.X, pos.Y, pos.Z, c) { }

            /// <summary>
            /// Reads and writes the three position floats as a single vector; Color stays
            /// unchanged.
            /// </summary>
            public Vector3 Position
            {
                get { return new Vector3(X, Y, Z); }
                set { X = value.X; Y = value.Y; Z = value.Z; }
            }
        }

        /// <summary>
        /// 位置 + UV
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PositionTextured
        {
            public float X;
            public float Y;
            public float Z;
            public float Tu;
            public float Tv;

            public const VertexFormat Format = VertexFormat.Position | VertexFormat.Texture1;
            /// <summary>
            /// Five floats give 20 bytes; Tu and Tv are the one texture coordinate set.
            /// </summary>
            public static int StrideSize { get { return Marshal.SizeOf(typeof(PositionTextured)); } }

            public PositionTextured(float x, float y, float z, float u, float v)
            {
                X = x; Y = y; Z = z;
                Tu = u; Tv = v;
            }
            public PositionTextured(Vector3 pos, float u, float v) : this(pos.X, pos.Y, pos.Z, u, v) { }
        }

        /// <summary>
        /// 位置 + 法線 + UV
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PositionNormalTextured
        {
            public float X;
            public float Y;
            public float Z;
            public float Nx;
            public float Ny;
            public float Nz;
            public float Tu;
            public float Tv;

            /// <summary>
            /// This struct has no constructor, so fields are set one by one; default(T) starts them
            /// all at zero.
            /// </summary>
            public const VertexFormat Format = VertexFormat.Position | VertexFormat.Normal | VertexFormat.Texture1;
            /// <summary>
            /// Eight floats give 32 bytes.
            /// </summary>
            public static int StrideSize { get { return Marshal.SizeOf(typeof(PositionNormalTextured)); } }
        }

        /// <summary>
        /// 位置 + 法線 + 頂点色
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PositionNormalColored
        {
            public float X;
            public float Y;
            public float Z;
            public float Nx;
            public float Ny;
            public float Nz;
            public int Color;

            /// <summary>
            /// The normal comes before the color, matching the order the format expects.
            /// </summary>
            public const VertexFormat Format = VertexFormat.Position | VertexFormat.Normal | VertexFormat.Diffuse;
            /// <summary>
            /// Six floats plus one int give 28 bytes.
            /// </summary>
            public static int StrideSize { get { return Marshal.SizeOf(typeof(PositionNormalColored)); } }

            public PositionNormalColored(float x, float y, float z, float nx, float ny, float nz, int c)
            {
                X = x; Y = y; Z = z;
                Nx = nx; Ny = ny; Nz = nz;
                Color = c;
            }
        }
    }
}
