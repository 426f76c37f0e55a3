// Stand-in for the outside library SlimDX (Direct3D: plain stand-in, nothing is rendered).
// The device holds what it is given (viewport, render states, transforms, render targets,
// textures, buffers); drawing calls do nothing.
using System;
using System.Collections.Generic;

namespace SlimDX.Direct3D9
{
    public class Device : IDisposable
    {
        internal const int RenderTargetCount = 4;

        private readonly Dictionary<RenderState, int> m_renderStates = new Dictionary<RenderState, int>();
        private readonly Dictionary<TransformState, Matrix> m_transforms = new Dictionary<TransformState, Matrix>();
        private readonly Dictionary<int, BaseTexture> m_textures = new Dictionary<int, BaseTexture>();
        private readonly Dictionary<int, Light> m_lights = new Dictionary<int, Light>();
        private readonly Dictionary<int, VertexBuffer> m_streams = new Dictionary<int, VertexBuffer>();
        private readonly Surface[] m_renderTargets = new Surface[RenderTargetCount];
        private PresentParameters m_presentParameters;

        /// <summary>
        /// Only the first presentation parameters are read here, and the window handle, creation
        /// flags and device type do not change anything; Direct3D creates its swap chain for that
        /// window from those flags.
        /// </summary>
        public Device(Direct3D direct3D, int adapter, DeviceType deviceType, IntPtr controlHandle, CreateFlags createFlags, params PresentParameters[] presentParameters)
        {
            Capabilities = direct3D.GetDeviceCaps(adapter, deviceType);
            CreateBuffers(presentParameters[0]);
        }

        public Capabilities Capabilities { get; private set; }

        public Viewport Viewport { get; set; }
        public VertexFormat VertexFormat { get; set; }
        public VertexDeclaration VertexDeclaration { get; set; }
        public IndexBuffer Indices { get; set; }
        public Material Material { get; set; }
        public Surface DepthStencilSurface { get; set; }

        // The back buffer (render target 0) and, if asked for, the automatic depth stencil
        // surface; the viewport covers the back buffer; render states are the Direct3D defaults.
        private void CreateBuffers(PresentParameters pp)
        {
            m_presentParameters = pp.Clone();
            int width = Math.Max(1, pp.BackBufferWidth);
            int height = Math.Max(1, pp.BackBufferHeight);
            Array.Clear(m_renderTargets, 0, m_renderTargets.Length);
            m_renderTargets[0] = Surface.CreateRenderTarget(this, width, height, pp.BackBufferFormat, pp.Multisample, pp.MultisampleQuality, false);
            DepthStencilSurface = pp.EnableAutoDepthStencil
                ? Surface.CreateDepthStencil(this, width, height, pp.AutoDepthStencilFormat, pp.Multisample, pp.MultisampleQuality, false)
                : null;
            Viewport = new Viewport(0, 0, width, height);
            m_transforms.Clear();
            m_textures.Clear();
            m_lights.Clear();
            m_streams.Clear();
            m_renderStates.Clear();
            m_renderStates[RenderState.ZEnable] = pp.EnableAutoDepthStencil ? 1 : 0;
            m_renderStates[RenderState.FillMode] = (int)FillMode.Solid;
            m_renderStates[RenderState.ShadeMode] = (int)ShadeMode.Gouraud;
            m_renderStates[RenderState.SourceBlend] = 2;        // One
            m_renderStates[RenderState.DestinationBlend] = 1;   // Zero
            m_renderStates[RenderState.CullMode] = (int)Cull.Counterclockwise;
            m_renderStates[RenderState.StencilPass] = 1;        // Keep
            m_renderStates[RenderState.StencilFunc] = (int)Compare.Always;
            m_renderStates[RenderState.Lighting] = 1;
            m_renderStates[RenderState.ColorVertex] = 1;
            m_renderStates[RenderState.DiffuseMaterialSource] = 1;  // Color1
            m_renderStates[RenderState.PointSize] = BitConverter.ToInt32(BitConverter.GetBytes(1f), 0);
            m_renderStates[RenderState.MultisampleAntialias] = 1;
        }

        public void SetRenderState(RenderState state, int value) { m_renderStates[state] = value; }
        public void SetRenderState(RenderState state, bool value) { m_renderStates[state] = value ? 1 : 0; }
        public void SetRenderState(RenderState state, float value) { m_renderStates[state] = BitConverter.ToInt32(BitConverter.GetBytes(value), 0); }
        public void SetRenderState<T>(RenderState state, T value) where T : struct { m_renderStates[state] = Convert.ToInt32(value); }

        public T GetRenderState<T>(RenderState state) where T : struct
        {
            int value;
            m_renderStates.TryGetValue(state, out value);
            if (typeof(T) == typeof(bool))
                return (T)(object)(value != 0);
            if (typeof(T) == typeof(float))
                return (T)(object)BitConverter.ToSingle(BitConverter.GetBytes(value), 0);
            if (typeof(T).IsEnum)
                return (T)Enum.ToObject(typeof(T), value);
            return (T)Convert.ChangeType(value, typeof(T));
        }

        public void SetTransform(TransformState state, Matrix value) { m_transforms[state] = value; }

        public Matrix GetTransform(TransformState state)
        {
            Matrix value;
            return m_transforms.TryGetValue(state, out value) ? value : Matrix.Identity;
        }

        public void SetTexture(int sampler, BaseTexture texture) { m_textures[sampler] = texture; }
        public void SetLight(int index, Light light) { m_lights[index] = light; }
        /// <summary>
        /// Both overloads drop the value in this stub, whereas Direct3D keeps each sampler state
        /// for its sampler.
        /// </summary>
        public void SetSamplerState(int sampler, SamplerState type, int value) { }
        public void SetSamplerState(int sampler, SamplerState type, TextureFilter textureFilter) { }
        /// <summary>
        /// Only the buffer is kept here, and the offset and stride are ignored; Direct3D keeps all
        /// three for the stream.
        /// </summary>
        public void SetStreamSource(int stream, VertexBuffer streamData, int offsetInBytes, int stride) { m_streams[stream] = streamData; }

        // Setting a render target makes the viewport cover it, as in Direct3D.
        public void SetRenderTarget(int targetIndex, Surface target)
        {
            // Null is accepted for index 0 in this stub, whereas Direct3D refuses to leave the
            // first render target unset.
            m_renderTargets[targetIndex] = target;
            if (targetIndex == 0 && target != null)
                Viewport = new Viewport(0, 0, target.Description.Width, target.Description.Height);
        }

        public Surface GetRenderTarget(int index) { return m_renderTargets[index]; }

        // Copies of surface memory of the same size.
        public void GetRenderTargetData(Surface renderTarget, Surface destinationSurface) { Surface.CopyBits(renderTarget, destinationSurface); }
        public void UpdateSurface(Surface source, Surface destination) { Surface.CopyBits(source, destination); }
        /// <summary>
        /// The filter is ignored and nothing is scaled here; Direct3D stretches the source to the
        /// destination with that filter.
        /// </summary>
        public void StretchRectangle(Surface source, Surface destination, TextureFilter filter) { Surface.CopyBits(source, destination); }

        // Drawing: nothing is rendered.
        public void Clear(ClearFlags clearFlags, Color4 color, float zdepth, int stencil) { }
        public void Clear(ClearFlags clearFlags, int color, float zdepth, int stencil) { }
        public void BeginScene() { }
        public void EndScene() { }
        public void DrawPrimitives(PrimitiveType primitiveType, int startIndex, int primitiveCount) { }
        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertexIndex, int minimumVertexIndex, int vertexCount, int startIndex, int primitiveCount) { }

        /// <summary>
        /// Both calls always report success in this stub, so the device is never lost. On Direct3D
        /// they can report a lost device or one that needs a reset.
        /// </summary>
        public Result Present() { return ResultCode.Success; }
        public Result TestCooperativeLevel() { return ResultCode.Success; }

        // A reset makes new back buffers of the new size and restores the default states.
        public void Reset(params PresentParameters[] presentParameters)
        {
            CreateBuffers(presentParameters[0]);
        }

        /// <summary>
        /// Nothing is released here; the real device frees the Direct3D device it wraps.
        /// </summary>
        public void Dispose() { }
    }

    public class PresentParameters
    {
        public PresentParameters()
        {
            BackBufferFormat = Format.X8R8G8B8;
        }

        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public Format BackBufferFormat { get; set; }
        public MultisampleType Multisample { get; set; }
        public int MultisampleQuality { get; set; }
        public SwapEffect SwapEffect { get; set; }
        public bool Windowed { get; set; }
        public bool EnableAutoDepthStencil { get; set; }
        public Format AutoDepthStencilFormat { get; set; }
        public PresentInterval PresentationInterval { get; set; }

        public PresentParameters Clone()
        {
            return (PresentParameters)MemberwiseClone();
        }
    }

    public static class ResultCode
    {
        public static Result Success { get { return new Result(0); } }
        public static Result Failure { get { return new Result(unchecked((int)0x80004005)); } }
        public static Result DeviceLost { get { return new Result(unchecked((int)0x88760868)); } }
        public static Result DeviceNotReset { get { return new Result(unchecked((int)0x88760869)); } }
    }

    public struct Viewport : IEquatable<Viewport>
    {
        public Viewport(int x, int y, int width, int height) : this(x, y, width, height, 0f, 1f) { }

        public Viewport(int x, int y, int width, int height, float minZ, float maxZ) : this()
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
            MinZ = minZ;
            MaxZ = maxZ;
        }

        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float MinZ { get; set; }
        public float MaxZ { get; set; }

        public static bool operator ==(Viewport left, Viewport right) { return left.Equals(right); }
        public static bool operator !=(Viewport left, Viewport right) { return !left.Equals(right); }

        public bool Equals(Viewport other)
        {
            return X == other.X && Y == other.Y && Width == other.Width && Height == other.Height && MinZ == other.MinZ && MaxZ == other.MaxZ;
        }

        public override bool Equals(object obj) { return obj is Viewport && Equals((Viewport)obj); }
        public override int GetHashCode() { return X ^ (Y << 8) ^ (Width << 16) ^ (Height << 24); }
    }

    public struct Light
    {
        public LightType Type { get; set; }
        public Color4 Diffuse { get; set; }
        public Vector3 Direction { get; set; }
    }

    public struct Material
    {
        public Color4 Diffuse { get; set; }
        public Color4 Ambient { get; set; }
        public Color4 Specular { get; set; }
        public Color4 Emissive { get; set; }
        public float Power { get; set; }
    }
}
