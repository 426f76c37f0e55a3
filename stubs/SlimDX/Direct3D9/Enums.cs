// Stand-in for the outside library SlimDX (Direct3D: plain stand-in, nothing is rendered).
// The enumerations the code names, with the values Direct3D 9 gives them.
using System;

namespace SlimDX.Direct3D9
{
    public enum Blend
    {
        SourceAlpha = 5,
        InverseSourceAlpha = 6,
    }

    [Flags]
    public enum ClearFlags
    {
        None = 0,
        Target = 1,
        ZBuffer = 2,
        Stencil = 4,
    }

    public enum ColorSource
    {
        Material = 0,
    }

    public enum Compare
    {
        NotEqual = 6,
        Always = 8,
    }

    [Flags]
    public enum CreateFlags
    {
        FpuPreserve = 0x2,
        SoftwareVertexProcessing = 0x20,
        HardwareVertexProcessing = 0x40,
        MixedVertexProcessing = 0x80,
    }

    public enum Cull
    {
        None = 1,
        Clockwise = 2,
        Counterclockwise = 3,
    }

    public enum DeclarationMethod : byte
    {
        Default = 0,
    }

    public enum DeclarationType : byte
    {
        Float3 = 2,
        Float4 = 3,
    }

    public enum DeclarationUsage : byte
    {
        Position = 0,
        Normal = 3,
        TextureCoordinate = 5,
    }

    public enum DeviceType
    {
        Hardware = 1,
        Reference = 2,
        Software = 3,
    }

    public enum FillMode
    {
        Wireframe = 2,
        Solid = 3,
    }

    [Flags]
    public enum Filter
    {
        Default = -1,
        None = 1,
    }

    public enum Format
    {
        A8R8G8B8 = 21,
        X8R8G8B8 = 22,
        D24S8 = 75,
        R32F = 114,
        A32B32G32R32F = 116,
    }

    [Flags]
    public enum FX
    {
        None = 0,
    }

    public enum ImageFileFormat
    {
        Bmp = 0,
    }

    public enum LightType
    {
        Directional = 3,
    }

    [Flags]
    public enum LockFlags
    {
        None = 0,
        ReadOnly = 0x10,
        NoDirtyUpdate = 0x8000,
    }

    [Flags]
    public enum MeshFlags
    {
        Use32Bit = 0x1,
        SystemMemory = 0x110,
        Managed = 0x220,
    }

    [Flags]
    public enum MeshOptimizeFlags
    {
        AttributeSort = 0x2,
        IgnoreVertices = 0x10000000,
    }

    public enum MultisampleType
    {
        None = 0,
        TwoSamples = 2,
        FourSamples = 4,
        EightSamples = 8,
        SixteenSamples = 16,
    }

    public enum Pool
    {
        Default = 0,
        Managed = 1,
        SystemMemory = 2,
    }

    [Flags]
    public enum Present
    {
        None = 0,
    }

    [Flags]
    public enum PresentInterval
    {
        Default = 0,
        Immediate = unchecked((int)0x80000000),
    }

    public enum PrimitiveType
    {
        PointList = 1,
        LineList = 2,
        TriangleList = 4,
    }

    public enum RenderState
    {
        ZEnable = 7,
        FillMode = 8,
        ShadeMode = 9,
        SourceBlend = 19,
        DestinationBlend = 20,
        CullMode = 22,
        AlphaBlendEnable = 27,
        SpecularEnable = 29,
        StencilEnable = 52,
        StencilPass = 55,
        StencilFunc = 56,
        StencilRef = 57,
        Lighting = 137,
        Ambient = 139,
        ColorVertex = 141,
        NormalizeNormals = 143,
        DiffuseMaterialSource = 145,
        PointSize = 154,
        MultisampleAntialias = 161,
    }

    public enum SamplerState
    {
        MagFilter = 5,
        MinFilter = 6,
        MaxAnisotropy = 10,
    }

    public enum ShadeMode
    {
        Flat = 1,
        Gouraud = 2,
    }

    [Flags]
    public enum ShaderFlags
    {
        None = 0,
        SkipValidation = 0x2,
    }

    [Flags]
    public enum SpriteFlags
    {
        None = 0,
    }

    [Flags]
    public enum StencilCaps
    {
        Keep = 0x1,
        IncrementClamp = 0x8,
    }

    public enum SwapEffect
    {
        Discard = 1,
    }

    public enum TextureFilter
    {
        None = 0,
        Linear = 2,
    }

    public enum TransformState
    {
        View = 2,
        Projection = 3,
        World = 256,
    }

    [Flags]
    public enum Usage
    {
        None = 0,
        RenderTarget = 0x1,
        DepthStencil = 0x2,
    }

    [Flags]
    public enum VertexFormat
    {
        None = 0,
        Position = 0x2,
        Normal = 0x10,
        Diffuse = 0x40,
        Texture1 = 0x100,
    }

    public enum XFileFormat
    {
        Binary = 0,
        Text = 1,
    }

    /// <summary>
    /// This enumeration has no flags here, so only 0 can be passed, whereas the real one defines
    /// the text formatting flags.
    /// </summary>
    [Flags]
    public enum DrawTextFormat
    {
    }
}
