/*
 * Wraps a Direct3D 9 device bound to a Windows Forms control and runs its frame loop. An owner
 * manager creates the device; a manager built with a parent borrows the parent's device and
 * presents through its own swap chain. Render binds a target, updates the camera, clears, applies
 * ambient and lights, and raises BeginRender, BeforeScene, Draw, AfterScene and EndRender around
 * BeginScene/EndScene and Present. Extra views can be attached as swap chains and picked by index.
 * A failed Present or a view resize leads to Reset, which unloads the co-managers and this
 * manager, resets the device and reloads them, raising ResetUnload and ResetLoad. Call
 * InitializeDevice, then SetDefaultState (which creates the cameras and hooks Resize), before
 * Render.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib {
    /// <summary>
    /// Dispose unregisters from the parent or drops the co-manager registry, then releases
    /// everything through ReleaseDevice.
    /// </summary>
    internal sealed class D3DManager : IDisposable {
        /// <summary>
        /// Created on first read of TextureCopy and disposed by ReleaseDevice; a co-manager leaves
        /// it null and uses the parent's.
        /// </summary>
        private TextureCopy m_texCopy = null;

        /// <summary>
        /// One Direct3D object is shared by every manager in the process and created on first read
        /// of Direct3DObject.
        /// </summary>
        private static Direct3D m_d3dObject = null;
        public static Direct3D Direct3DObject {
            get {
                if (m_d3dObject == null) {
                    m_d3dObject = new Direct3D();
                }
                return m_d3dObject;
            }
            private set {
                m_d3dObject = value;
            }
        }

        /// <summary>
        /// When true, InitializeDevice adds CreateFlags.FpuPreserve to the creation flags, so it
        /// must be set before that call; the constructor sets it to true.
        /// </summary>
        public bool FpuPreserve { get; set; }
        public Device Direct3DDevice { get; private set; }
        /// <summary>
        /// Lets a manager be passed wherever a Device is expected; it yields null before
        /// InitializeDevice or after an owner's ReleaseDevice.
        /// </summary>
        public static implicit operator Device(D3DManager d) {
            return d.Direct3DDevice;
        }
        /// <summary>
        /// Parameters of the main view; the resize handler and SetMultiSample change this same
        /// object in place before calling Reset.
        /// </summary>
        public PresentParameters PresentParameters { get; private set; }
        public DeviceType DeviceType { get; private set; }

        /// <summary>
        /// For an owner these come from the device's default render target and depth buffer and are
        /// disposed here; for a co-manager they belong to its swap chain.
        /// </summary>
        public Surface RenderTargetBuffer { get; private set; }
        public Surface RenderTargetStencil { get; private set; }

        public CreateFlags CreateFlags { get; private set; }
        public Control View { get; private set; }
        public TextureManager TextureManager { get; private set; }

        /// <summary>
        /// A co-manager returns the parent's instance, so one copy effect serves each shared
        /// device.
        /// </summary>
        public TextureCopy TextureCopy {
            get {
                if (CoMode) {
                    return ParentManager.TextureCopy;
                }
                if (m_texCopy == null) {
                    m_texCopy = new TextureCopy(Direct3DDevice, true, true);
                }
                return m_texCopy;
            }
        }

        public bool EnableAmbient { get; set; }
        public bool EnableSpecular { get; set; }

        /// <summary>
        /// Holds the message of the exception thrown by the last failed InitializeDevice and is
        /// emptied on success.
        /// </summary>
        public string DeviceCreateErrorMessage = "";

        /// <summary>
        /// Overrides the ambient colour for later draws; ResetAmbientState puts back the Ambient
        /// field, which Render also reapplies each frame while EnableAmbient is set.
        /// </summary>
        public void SetAmbientState(Color acol) {
            Direct3DDevice.SetRenderState(RenderState.Ambient, acol.ToArgb());
        }

        public void ResetAmbientState() {
            Direct3DDevice.SetRenderState(RenderState.Ambient, Ambient.ToArgb());
        }

        public bool EnableZBuffer { get; set; }

        /// <summary>
        /// Same pattern as the ambient pair: ResetZEnableState restores EnableZBuffer, and Render
        /// applies EnableZBuffer again at the start of each frame.
        /// </summary>
        public void SetZEnableState(bool flag) {
            Direct3DDevice.SetRenderState(RenderState.ZEnable, flag);
        }
        public void ResetZEnableState() {
            Direct3DDevice.SetRenderState(RenderState.ZEnable, EnableZBuffer);
        }

        /// <summary>
        /// Adds the stencil plane to the per-frame clear; the default D24S8 depth format has an
        /// 8-bit stencil to clear.
        /// </summary>
        public bool ZStencilClear { get; set; }

        public Color BackColor = Color.Black;
        public bool EnableBackColor = true;

        public bool AutoCameraUpdate = true;
        public bool EnableRender = true;

        /// <summary>
        /// Builds a new object on each read, so a caller can change it freely; InitializeDevice
        /// overwrites the back-buffer size with the view's client size.
        /// </summary>
        public static PresentParameters DefaultParameter {
            get {
                return new PresentParameters() {
                    Windowed = true,
                    SwapEffect = SwapEffect.Discard,
                    EnableAutoDepthStencil = true,

                    AutoDepthStencilFormat = Format.D24S8,

                    PresentationInterval = PresentInterval.Immediate,
                };
            }
        }

        /// <summary>
        /// The camera selected by CurrentCameraNum, or null when that index is outside the array.
        /// </summary>
        public Camera Camera {
            get {
                return GetCamera(CurrentCameraNum);
            }
        }

        /// <summary>
        /// Reads m_camera.Length, so the array must first be set by SetDefaultState.
        /// </summary>
        public Camera GetCamera(int ix) {
            if (0 <= ix && ix < m_camera.Length) {
                return m_camera[ix];
            } else {
                return null;
            }
        }

        /// <summary>
        /// Returns -1 before any array exists; the setter needs the array, which is why
        /// SetDefaultState assigns an empty one first.
        /// </summary>
        public int CameraCount {
            get {
                if (m_camera == null) { return -1; }
                return m_camera.Length;
            }
            set {
                // Resizing keeps cameras by index and fills new slots with fresh cameras: going
                // from 1 to 3 keeps camera 0 and adds two; shrinking drops the tail, and
                // CurrentCameraNum is not adjusted.
                if (m_camera.Length == value) { return; }
                Camera[] c = new Camera[value];
                int alen = Math.Min(c.Length, m_camera.Length);
                for (int i = 0; i < alen; i++) {
                    c[i] = m_camera[i];
                }
                for (int i = alen; i < c.Length; i++) {
                    c[i] = new Camera(this);
                }
                m_camera = c;
            }
        }

        private Camera[] m_camera;
        public int CurrentCameraNum { get; set; }

        public Color Ambient;

        /// <summary>
        /// Light is a struct, so the setters below copy it, change the copy and store it back;
        /// Render sends Light to slot 0 and Light2 to slot 1.
        /// </summary>
        public Light Light;
        public Light Light2;

        public bool EnableLight { get; set; }
        public bool EnableLight2 { get; set; }

        public void SetLightColor(Color4 col) {
            Light l = Light;
            l.Diffuse = col;
            Light = l;
        }
        public Color4 GetLightColor() {
            return Light.Diffuse;
        }
        public void SetLightDirection(Vector3 dir) {
            Light l = Light;
            // The direction is normalized before it is stored.
            dir.Normalize();
            l.Direction = dir;
            Light = l;
        }
        public Vector3 GetLightDirection() {
            return Light.Direction;
        }

        /// <summary>
        /// ResetUnload is raised before swap chains and render-target surfaces are released so
        /// handlers can free device resources; ResetLoad follows once they are rebuilt.
        /// </summary>
        public event EventHandler ResetUnload;
        public event EventHandler ResetLoad;
        /// <summary>
        /// DeviceResize fires after a resize-driven Reset; DeviceLost fires when a failed Present
        /// finds the device lost.
        /// </summary>
        public event EventHandler DeviceResize;
        public event EventHandler DeviceLost;
        /// <summary>
        /// Carries the exception caught inside Render to RenderExceptionEvent handlers.
        /// </summary>
        internal class RenderExceptionEventArgs : EventArgs {
            public Exception Ex = new Exception();
            public RenderExceptionEventArgs() { }
            public RenderExceptionEventArgs(Exception ex) {
                Ex = ex;
            }
        }
        public event EventHandler<RenderExceptionEventArgs> RenderExceptionEvent;

        internal class RenderEventArgs : EventArgs{
            /// <summary>
            /// Index passed to Render(int); a value outside the swap-chain range means the main
            /// view.
            /// </summary>
            public int Target { get; set; }
            public RenderEventArgs(int target) {
                Target = target;
            }
        }
        public event EventHandler<RenderEventArgs> Draw;
        public event EventHandler<RenderEventArgs> BeginRender;
        public event EventHandler<RenderEventArgs> EndRender;
        public event EventHandler<RenderEventArgs> BeforeScene;
        public event EventHandler<RenderEventArgs> AfterScene;

        /// <summary>
        /// One entry per extra view, where index i matches Render target i and parameter slot i+1
        /// in Reset; null until SetMultiRender.
        /// </summary>
        public SwapChainData[] SwapChains { get; private set; }

        public bool IsMultiRender { get; private set; }

        /// <summary>
        /// The constructor sets -1, meaning the main view; Render(), ResetRenderTarget,
        /// GetCurrentRenderBuffer and RenderTargetParameters all read it.
        /// </summary>
        private int m_multiRenderTarget;
        public int MultiRenderTarget {
            get {
                return m_multiRenderTarget;
            }
            set {
                if (m_multiRenderTarget == value) { return; }
                m_multiRenderTarget = value;
                if(MultiRenderTargetChanged != null){
                    MultiRenderTargetChanged(this, EventArgs.Empty);
                }
            }
        }
        public event EventHandler MultiRenderTargetChanged;

        /// <summary>
        /// The main view plus one per swap chain: two extra views give 3.
        /// </summary>
        public int RenderCount {
            get {
                int rc = 1;
                if (IsMultiRender) {
                    rc += SwapChains.Length;
                }
                return rc;
            }
        }
        /// <summary>
        /// Counts the main view plus only the enabled swap chains, matching the buffer count
        /// UpdateMultiRenderBuffer allocates.
        /// </summary>
        public int EnableRenderCount {
            get {
                int rc = 1;
                if (IsMultiRender) {
                    for (int i = 0; i < SwapChains.Length; i++) {
                        if (SwapChains[i].Enable) {
                            rc++;
                        }
                    }
                }
                return rc;
            }
        }

        /// <summary>
        /// While true the resize handler returns at once, so the view can change size without a
        /// device reset.
        /// </summary>
        public bool ResizeSkip { get; set; }

        /// <summary>
        /// A co-manager rebuilds only its own swap chain; an owner runs the same handler the view's
        /// Resize event uses.
        /// </summary>
        public void OnResizeEvent() {
            if (CoMode) {
                m_coSwapChain.ReCreate(null);
            } else {
                Event_FormResize(this, EventArgs.Empty);
            }
        }

        public PresentParameters RenderTargetParameters {
            get {
                // Falls back to the main parameters when multi-render is off or the index is
                // negative.
                if (!IsMultiRender || MultiRenderTarget < 0) {
                    return PresentParameters;
                } else {
                    return SwapChains[MultiRenderTarget].PresentParameters;
                }
            }
        }


        /// <summary>
        /// デバイス再生成時用データ管理
        /// </summary>
        public RestoreDataManager RestoreManager { get; private set; }

        /// <summary>
        /// CoMode : このD3DManagerが親マネージャを持ってたらtrue。
        /// </summary>
        public bool CoMode {
            get {
                return ParentManager != null;
            }
        }
        public D3DManager ParentManager { get; private set; }

        /// <summary>
        /// Used as a set of co-managers that share this device; the int value is always 0 and the
        /// dictionary is created on the first append.
        /// </summary>
        private Dictionary<D3DManager, int> m_coManagers;
        public void AppendCoManager(D3DManager m) {
            if (m_coManagers == null) {
                m_coManagers = new Dictionary<D3DManager, int>();
            }
            if (!m_coManagers.ContainsKey(m)) {
                m_coManagers.Add(m, 0);
            }
        }
        public void RemoveCoManager(D3DManager m) {
            if (m_coManagers == null) {
                return;
            }
            if (m_coManagers.ContainsKey(m)) {
                m_coManagers.Remove(m);
            }
        }

        /// <summary>
        /// Guards against re-entry: a Render call made while a frame is in progress, for example
        /// from a handler, returns immediately; it is cleared in finally.
        /// </summary>
        private bool m_renderingFlag = false;

        /// <summary>
        /// Set only in co-mode: the swap chain this manager presents to on the parent's device.
        /// </summary>
        private SwapChainData m_coSwapChain;

        /// <summary>
        /// Only one level is allowed: the parent must not itself have a parent. Registering with it
        /// lets the parent's Reset unload and reload this manager.
        /// </summary>
        public D3DManager(D3DManager parent = null) {
            this.RenderTargetBuffer = null;
            this.RenderTargetStencil = null;

            this.MultiRenderTarget = -1;
            this.ZStencilClear = false;

            this.EnableAmbient = true;
            this.EnableSpecular = true;

            this.EnableLight = false;
            this.EnableLight2 = false;

            this.RestoreManager = new RestoreDataManager(this);

            this.FpuPreserve = true;

            if (parent != null) {
                if (parent.CoMode) { throw new Exception("すでにCoManagerである"); }
                parent.AppendCoManager(this);
            }
            ParentManager = parent;
        }

        public bool InitializeDevice(
        Control form,
        PresentParameters pp
        ) {
            // Uses a hardware device with hardware vertex processing.
            return InitializeDevice(form, DeviceType.Hardware, CreateFlags.HardwareVertexProcessing, pp);
        }

        public bool InitializeDevice(
            Control view,
            DeviceType deviceType,
            CreateFlags createFlags,
            PresentParameters pp) {
            bool flag = false;

            try {
                // The back buffer takes the view's current client size, writing into the caller's
                // parameter object.
                pp.BackBufferWidth = view.ClientRectangle.Width;
                pp.BackBufferHeight = view.ClientRectangle.Height;

                // 処理系でFPU制御語を保存するフラグ
                if (FpuPreserve) {
                    createFlags |= CreateFlags.FpuPreserve;
                }

                // Any earlier device, surfaces and swap chains are released first, so calling this
                // again re-creates everything.
                ReleaseDevice();

                // A co-manager needs the parent's device to exist already; it makes a swap chain
                // for its own view instead of a device.
                if (CoMode) {
                    Direct3DDevice = ParentManager.Direct3DDevice;
                    m_coSwapChain = new SwapChainData(Direct3DDevice);
                    m_coSwapChain.Create(pp, view, false);
                } else {
                    Direct3DDevice = new Device(Direct3DObject, 0, deviceType, view.Handle, createFlags, pp);
                }

                PresentParameters = pp;
                DeviceType = deviceType;
                CreateFlags = createFlags;
                View = view;

                // Captures the surfaces Render and ResetRenderTarget return to; a co-manager also
                // binds them here.
                UpdateRenderTargetBuffer();

                DeviceCreateErrorMessage = "";
                flag = true;
            } catch (Exception e) {
                DeviceCreateErrorMessage = e.Message;
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Needs a created device and view, so it runs after a successful InitializeDevice; it
        /// replaces any cameras with a single new one.
        /// </summary>
        public void SetDefaultState() {
            m_camera = new Camera[0];
            CameraCount = 1;
            Ambient = Color.DarkGray;
            EnableAmbient = true;
            EnableZBuffer = true;
            ZStencilClear = true;

            // A co-manager shares the parent's texture manager, so the parent's SetDefaultState
            // must have run first.
            if (CoMode) {
                TextureManager = ParentManager.TextureManager;
            } else {
                TextureManager = new TextureManager(this);
            }

            Direct3DDevice.SetRenderState(RenderState.SpecularEnable, true);

            EnableDefaultLight(true);

            EnableAlpha();

            // Sets a floor on the view's size; the back buffer takes its size from the view, and
            // SetMultiRender copies this floor to the extra views.
            View.MinimumSize = new Size(80, 60);

            try{
                // Removing before adding keeps repeated calls from subscribing the handler twice.
                View.Resize -= Event_FormResize;
            } catch { }
            View.Resize += Event_FormResize;
        }

        /// <summary>
        /// The main size is changed in place and each swap chain refreshes its own size before
        /// Reset; in co-mode Reset hands the work to the parent, which reloads this manager's swap
        /// chain with the new size.
        /// </summary>
        private void Event_FormResize(object sender, EventArgs e) {
            if (ResizeSkip) { return; }
            try {
                PresentParameters.BackBufferWidth = View.ClientRectangle.Width;
                PresentParameters.BackBufferHeight = View.ClientRectangle.Height;
                if (IsMultiRender) {
                    for (int i = 0; i < SwapChains.Length; i++) {
                        SwapChains[i].UpdateParameters_ViewSize();
                    }
                }
                Reset();
                if (DeviceResize != null) {
                    DeviceResize(sender, e);
                }
            } catch (Exception) { }
        }

        /// <summary>
        /// Both lights become the same dark grey directional light pointing straight down; flag
        /// sets only EnableLight and leaves EnableLight2 as it was.
        /// </summary>
        public void EnableDefaultLight(bool flag) {
            if (Direct3DDevice == null) { return; }
            Light l = new Light();
            l.Type = LightType.Directional;
            l.Diffuse = (Color4)Color.DarkGray;
            l.Direction = new Vector3(0.0f, -1.0f, 0.0f);
            Light = l;
            Light2 = l;
            EnableLight = flag;
        }

        /// <summary>
        /// Standard alpha blending, colour = src*alpha + dst*(1-alpha), with diffuse from the
        /// material; LoadResource calls this again because a device Reset returns render states to
        /// their defaults.
        /// </summary>
        private void EnableAlpha() {
            Direct3DDevice.SetRenderState(RenderState.AlphaBlendEnable, true);
            Direct3DDevice.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
            Direct3DDevice.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);
            Direct3DDevice.SetRenderState(RenderState.DiffuseMaterialSource, ColorSource.Material);
        }

        public void Render() {
            // Uses the currently selected target, -1 meaning the main view.
            Render(MultiRenderTarget);
        }
        public void Render(int target) {
            Device device = Direct3DDevice;
            if (device == null || !EnableRender || m_renderingFlag) {
                return;
            }
            // The main view's visibility is checked even when the target is a swap chain.
            if (!View.Visible) {
                return;
            }
            try {
                m_renderingFlag = true;
                Control render_v = null;
                bool multi_f = false;
                // Starts at the main back-buffer size; a swap-chain target replaces it with that
                // chain's size.
                Viewport vp = new Viewport(0, 0, PresentParameters.BackBufferWidth, PresentParameters.BackBufferHeight);

                // A valid target binds that chain's back and depth buffers; otherwise the default
                // targets are restored.
                if (IsMultiRender && 0 <= target && target < SwapChains.Length) {
                    ChangeRenderTarget(SwapChains[target].BackBuffer, SwapChains[target].DepthStencil);
                    render_v = SwapChains[target].View;
                    multi_f = true;
                    vp.Width = SwapChains[target].PresentParameters.BackBufferWidth;
                    vp.Height = SwapChains[target].PresentParameters.BackBufferHeight;
                } else {
                    ResetRenderTarget(true, true, true);
                }

                device.Viewport = vp;

                if (AutoCameraUpdate) {
                    // Aspect ratio is width over height, for example 800x600 gives 1.333.
                    Camera.UpdateProjection((float)vp.Width / (float)vp.Height);
                    Camera.UpdateView();
                }

                if (BeginRender != null) {
                    BeginRender(this, new RenderEventArgs(target));
                }

                SetZEnableState(EnableZBuffer);
                // Depth clears to 1.0 and stencil to 0; when no flag is set the Clear call is
                // skipped.
                ClearFlags cf = 0;
                if (EnableBackColor) { cf |= ClearFlags.Target; }
                if (EnableZBuffer) { cf |= ClearFlags.ZBuffer; }
                if (ZStencilClear) { cf |= ClearFlags.Stencil; }
                if (cf != 0) {
                    Direct3DDevice.Clear(cf, (Color4)BackColor, 1.0f, 0);
                }

                if (EnableAmbient) {
                    Direct3DDevice.SetRenderState(RenderState.Ambient, Ambient.ToArgb());
                }

                if (EnableLight) {
                    Direct3DDevice.SetLight(0, Light);
                }
                if (EnableLight2) {
                    Direct3DDevice.SetLight(1, Light2);
                }

                if (BeforeScene != null) {
                    BeforeScene(this, new RenderEventArgs(target));
                }

                // Only Draw runs inside BeginScene/EndScene, so Draw handlers must call
                // RenderToSurface with scene=false, while BeforeScene and AfterScene handlers can
                // let it open its own scene.
                device.BeginScene();

                if (Draw != null) {
                    Draw(this, new RenderEventArgs(target));
                }

                device.EndScene();

                if (AfterScene != null) {
                    AfterScene(this, new RenderEventArgs(target));
                }

                Result r = ResultCode.Success;
                try {
                    // A chain presents the viewport-sized area into its view's client rectangle; a
                    // co-manager presents its own swap chain; an owner presents the device's
                    // default chain.
                    if (multi_f) {
                        r = SwapChains[target].SwapChain.Present(
                            Present.None,
                            new Rectangle(0, 0, device.Viewport.Width, device.Viewport.Height),
                            render_v.ClientRectangle,
                            render_v.Handle);
                    } else if (CoMode) {
                        r = m_coSwapChain.SwapChain.Present(
                            Present.None,
                            new Rectangle(0, 0, device.Viewport.Width, device.Viewport.Height),
                            m_coSwapChain.View.ClientRectangle,
                            m_coSwapChain.View.Handle);
                    } else {
                        r = device.Present();
                    }
                } catch {
                    r = ResultCode.Failure;
                }
                if (r != ResultCode.Success) {
                    ResetDevice();
                }
                // Restores the default targets so later drawing outside Render does not land in
                // the chain's buffers.
                if (multi_f) {
                    ResetRenderTarget(true, true, true);
                }
                if (EndRender != null) {
                    EndRender(this, new RenderEventArgs(target));
                }
            } catch ( Exception e) {
                // Ends the scene in case the exception came from inside it; a failure here is
                // ignored.
                try{
                    device.EndScene();
                } catch { }
                if (RenderExceptionEvent != null) {
                    RenderExceptionEventArgs re = new RenderExceptionEventArgs(e);
                    RenderExceptionEvent(this, re);
                }
                ResetRenderTarget(true, true, true);
            } finally {
                m_renderingFlag = false;
            }

        }

        /// <summary>
        /// Binds the given surfaces, runs draw and always restores the default targets in finally;
        /// it returns true only when draw finished without an exception, which is swallowed.
        /// </summary>
        public bool RenderToSurface(Surface render, Surface stencil, Action<Device> draw, bool scene=true) {
            bool res = false;
            Device device = Direct3DDevice;
            if (device == null) { return res; }
            try {
                device.SetRenderTarget(0, render);
                device.DepthStencilSurface = stencil;
                // Pass scene=false when already inside a scene, such as from a Draw handler,
                // because Direct3D 9 scenes cannot be nested.
                if(scene){
                    device.BeginScene();
                }
                if(draw != null){
                    draw(device);
                }
                if (scene) {
                    device.EndScene();
                }
                res = true;
            } catch (Exception ) {
            } finally{
                // レンダリングターゲットを変えてたらここでリセット
                ResetRenderTarget(true, true, true);
            }
            return res;
        }

        private void ResetDevice() {
            // A lost device cannot be reset yet, so it only waits 10 ms and raises DeviceLost, and
            // the next failing Present checks again; a device that is ready but not reset is reset
            // now; other results do nothing.
            Result r = Direct3DDevice.TestCooperativeLevel();
            if (r == ResultCode.DeviceLost) {
                System.Threading.Thread.Sleep(10);
                if (DeviceLost != null) {
                    DeviceLost(this, EventArgs.Empty);
                }
            } else if (r == ResultCode.DeviceNotReset) {
                Reset();
            }
        }

        public void Reset() {
            if (IsMultiRender) {
                // Slot 0 holds the main parameters and slot i+1 holds swap chain i's, the layout
                // Reset(PresentParameters[]) expects.
                PresentParameters[] pp = new PresentParameters[SwapChains.Length + 1];
                pp[0] = PresentParameters;
                for (int i = 0; i < SwapChains.Length; i++) {
                    pp[1 + i] = SwapChains[i].PresentParameters;
                }
                Reset(pp);
            } else {
                Reset(PresentParameters);
            }
        }

        public void Reset(PresentParameters pp){
            Reset(new PresentParameters[] { pp });
        }

        /// <summary>
        /// With multi-render on, pp needs SwapChains.Length+1 entries; any exception is swallowed,
        /// so callers get no signal.
        /// </summary>
        public void Reset(PresentParameters[] pp) {
            try {
                // A co-manager stores its new parameters and resets the parent, whose reset
                // unloads and reloads every co-manager, this one included.
                if (CoMode) {
                    PresentParameters = pp[0];
                    ParentManager.Reset();
                } else {
                    // Co-managers hold swap chains on this device, so they are unloaded before the
                    // owner and reloaded after it.
                    if (m_coManagers != null) {
                        foreach (var m in m_coManagers.Keys) {
                            m.UnloadResource();
                        }
                    }
                    UnloadResource();
                    // Only the main parameters go to the device; the swap chains are rebuilt from
                    // pp[1..] afterward.
                    Direct3DDevice.Reset(new PresentParameters[]{pp[0]});
                    PresentParameters = pp[0];
                    if (IsMultiRender) {
                        for (int i = 0; i < SwapChains.Length; i++) {
                            SwapChains[i].ReCreate(pp[i + 1]);
                        }
                    }
                    LoadResource();
                    if (m_coManagers != null) {
                        foreach (var m in m_coManagers.Keys) {
                            m.LoadResource();
                        }
                    }
                }
            } catch (Exception ) { }
        }

        /// <summary>
        /// The event fires first, while the device can still be used; ev=false keeps handlers from
        /// being told.
        /// </summary>
        public void UnloadResource(bool ev = true) {
            if (ev && ResetUnload != null) {
                ResetUnload(this, EventArgs.Empty);
            }
            if (IsMultiRender) {
                for (int i = 0; i < SwapChains.Length; i++) {
                    SwapChains[i].Dispose();
                }
            }

            if (CoMode) {
                m_coSwapChain.Dispose();
            } else {
                // An owner tells the shared copy effect about the coming reset; the TextureCopy
                // getter creates it here if needed.
                TextureCopy.CopyEffect.OnLostDevice();
            }
            ReleaseRenderTargetBuffer();
        }
        /// <summary>
        /// Needs the cameras from SetDefaultState, since it rebuilds the current camera's
        /// projection from the new back-buffer size.
        /// </summary>
        public void LoadResource(bool ev = true) {
            if (CoMode) {
                m_coSwapChain.ReCreate(PresentParameters);
            }
            UpdateRenderTargetBuffer();
            if (IsMultiRender) {
                for (int i = 0; i < SwapChains.Length; i++) {
                    SwapChains[i].ReCreate(null);
                }
            }

            Camera.UpdateProjection(PresentParameters);
            Camera.UpdateView();

            // Specular and alpha states are applied again because the reset returned them to
            // defaults.
            Direct3DDevice.SetRenderState(RenderState.SpecularEnable, EnableSpecular);

            EnableAlpha();

            TextureCopy.CopyEffect.OnResetDevice();
            if (ev && ResetLoad != null) {
                ResetLoad(this, EventArgs.Empty);
            }
        }

        #region マルチサンプル

        /// <summary>
        /// Returns true once the type is reported as supported; how Reset itself went is not
        /// reflected in the result.
        /// </summary>
        public bool SetMultiSample(MultisampleType type) {
            bool res = false;
            int q;
            if (CheckDeviceMultiSamples(type, out q)) {
                // 切り替えられたらResetが呼ばれるように
                if (IsMultiRender) {
                    PresentParameters[] pp = new PresentParameters[SwapChains.Length + 1];
                    pp[0] = PresentParameters;
                    pp[0].Multisample = type;
                    // q is the number of quality levels, so the highest valid level is q-1: q=4
                    // gives 3. The same type and level go to every chain.
                    pp[0].MultisampleQuality = q - 1;
                    for (int i = 0; i < SwapChains.Length; i++) {
                        pp[1 + i] = SwapChains[i].PresentParameters;
                        pp[1 + i].Multisample = type;
                        pp[1 + i].MultisampleQuality = q - 1;
                    }
                    Reset(pp);
                } else {
                    PresentParameters pp = PresentParameters;
                    pp.Multisample = type;
                    pp.MultisampleQuality = q - 1;
                    Reset(pp);
                }
                res = true;
            }
            return res;
        }

        /// <summary>
        /// Only HAL devices are checked; other device types report no support with q=0.
        /// </summary>
        public bool CheckDeviceMultiSamples(MultisampleType type, out int q) {
            if (DeviceType != DeviceType.Hardware) {
                // HAL デバイスしか対応してないので
                q = 0;
                return false;
            }
            // Queries the default adapter for a windowed X8R8G8B8 back buffer.
            return Direct3DObject.CheckDeviceMultisampleType(
                Direct3DObject.Adapters.DefaultAdapter.Adapter,
                DeviceType,
                Format.X8R8G8B8,
                true,
                type,
                out q);
        }

        #endregion // マルチサンプル

        #region マルチレンダリング

        /// <summary>
        /// Needs an initialized device. Each view gets a chain sized to its client area from a
        /// clone of the main parameters, so settings such as multisampling carry over.
        /// </summary>
        public void SetMultiRender(Control[] view) {
            ReleaseMultiRender();

            int vsiz = view.Length;
            SwapChains = new SwapChainData[vsiz];
            for (int i = 0; i < vsiz; i++) {
                SwapChains[i] = new SwapChainData((Device)this);
                PresentParameters pp = PresentParameters.Clone();
                pp.BackBufferWidth = view[i].ClientRectangle.Width;
                pp.BackBufferHeight = view[i].ClientRectangle.Height;
                SwapChains[i].Create(pp, view[i], false);
                view[i].MinimumSize = View.MinimumSize;
            }

            // An empty array still sets IsMultiRender with no chains, so RenderCount stays 1.
            IsMultiRender = true;
        }

        /// <summary>
        /// Disposes every chain and turns multi-render off.
        /// </summary>
        public void ReleaseMultiRender() {
            if (SwapChains != null) {
                for (int i = 0; i < SwapChains.Length; i++) {
                    SwapChains[i].Dispose();
                }
                SwapChains = null;
            }
            IsMultiRender = false;
        }

        /// <summary>
        /// A null argument leaves that binding unchanged.
        /// </summary>
        public void ChangeRenderTarget(Surface buf, Surface z) {
            if (buf != null) {
                Direct3DDevice.SetRenderTarget(0, buf);
            }
            if (z != null) {
                Direct3DDevice.DepthStencilSurface = z;
            }
        }

        public void ChangeRenderTarget(RenderBuffer buf) {
            ChangeRenderTarget(buf.Target, buf.DepthStencil);
        }

        /// <summary>
        /// multi: デフォルトレンダリングターゲット設定対象、target: レンダラーターゲット、stencil: ステンシル設定対象
        /// </summary>
        public void ResetRenderTarget(bool multi = true, bool target = true, bool stencil = true) {
            if (multi && IsMultiRender && 0 <= MultiRenderTarget && MultiRenderTarget < SwapChains.Length) {
                ChangeRenderTarget(
                    target ? SwapChains[MultiRenderTarget].BackBuffer : null,
                    stencil ? SwapChains[MultiRenderTarget].DepthStencil : null
                    );
            } else {
                if (target) {
                    Direct3DDevice.SetRenderTarget(0, RenderTargetBuffer);
                }
                if (stencil) {
                    Direct3DDevice.DepthStencilSurface = RenderTargetStencil;
                }
            }
        }

        /// <summary>
        /// Picks the same surfaces ResetRenderTarget would bind, wrapped in a new RenderBuffer.
        /// </summary>
        public RenderBuffer GetCurrentRenderBuffer() {
            RenderBuffer res = new RenderBuffer();
            if (IsMultiRender && 0 <= MultiRenderTarget && MultiRenderTarget < SwapChains.Length) {
                res.Target = SwapChains[MultiRenderTarget].BackBuffer;
                res.DepthStencil = SwapChains[MultiRenderTarget].DepthStencil;
            } else {
                res.Target = RenderTargetBuffer;
                res.DepthStencil = RenderTargetStencil;
            }
            return res;
        }

        /// <summary>
        /// An owner reads the device's default render target and depth surface; a co-manager points
        /// at its swap chain's buffers and binds them, because the device's default target belongs
        /// to the parent.
        /// </summary>
        public void UpdateRenderTargetBuffer() {
            ReleaseRenderTargetBuffer();
            if (CoMode) {
                RenderTargetBuffer = m_coSwapChain.BackBuffer;
                RenderTargetStencil = m_coSwapChain.DepthStencil;
                ResetRenderTarget(false, true, true);
            } else {
                RenderTargetBuffer = Direct3DDevice.GetRenderTarget(0);
                RenderTargetStencil = Direct3DDevice.DepthStencilSurface;
            }
        }

        /// <summary>
        /// Only an owner disposes these surfaces; a co-manager drops its references because the
        /// swap chain owns them.
        /// </summary>
        public void ReleaseRenderTargetBuffer() {
            if (!CoMode) {
                if (RenderTargetBuffer != null) {
                    RenderTargetBuffer.Dispose();
                    RenderTargetBuffer = null;
                }
                if (RenderTargetStencil != null) {
                    RenderTargetStencil.Dispose();
                    RenderTargetStencil = null;
                }
            } else {
                RenderTargetBuffer = null;
                RenderTargetStencil = null;
            }
        }

        /// <summary>
        /// Buffer 0 gets the main size, then one buffer per enabled chain in chain order, so
        /// indexes can differ from chain indexes: with chains [on, off, on], cnt is 3, buf[1]
        /// matches chain 0 and buf[2] matches chain 2.
        /// </summary>
        public void UpdateMultiRenderBuffer(MultiRenderBuffer buf, Format f = Format.A8R8G8B8, bool restore = false) {
            int cnt = 1;
            if (IsMultiRender) {
                for (int i = 0; i < SwapChains.Length; i++) {
                    if (SwapChains[i].Enable) {
                        cnt++;
                    }
                }
            }

            // Any buffers the object held are disposed before it is sized again.
            buf.Dispose();
            buf.Initialize(cnt);

            Device device = Direct3DDevice;
            buf.Buffer[0] = new RenderBuffer(
                device,
                new Size(PresentParameters.BackBufferWidth, PresentParameters.BackBufferHeight),
                f
            );
            buf.Managed = true;

            if (cnt > 1 && IsMultiRender) {
                int ix = 1;
                for (int i = 0; i < SwapChains.Length; i++) {
                    if (SwapChains[i].Enable) {
                        Size siz = new Size(SwapChains[i].PresentParameters.BackBufferWidth, SwapChains[i].PresentParameters.BackBufferHeight);
                        buf.Buffer[ix] = new RenderBuffer(device, siz, f);
                        ix++;
                    }
                }
            }

            // When restore is set, the buffer is registered with RestoreManager.
            if (restore) {
                RestoreManager.AppendMultiRenderBuffer(buf, null);
            }
        }

        #endregion // マルチレンダリング

        
        /// <summary>
        /// Yields the main parameters first and then each chain's, reading them at enumeration
        /// time.
        /// </summary>
        public IEnumerable<PresentParameters> EnumPresentParameters() {
            yield return PresentParameters;
            if (SwapChains == null) { yield break; }
            for (int i = 0; i < SwapChains.Length; i++) {
                yield return SwapChains[i].PresentParameters;
            }
        }


        /// <summary>
        /// Surfaces and chains go first, then an owner's copy effect, texture manager and restore
        /// data, and the device last; a co-manager keeps the shared device and texture manager and
        /// frees only its swap chain.
        /// </summary>
        public void ReleaseDevice() {
            ReleaseRenderTargetBuffer();
            ReleaseMultiRender();
            if (CoMode) {
                if (m_coSwapChain != null) {
                    m_coSwapChain.Dispose();
                    m_coSwapChain = null;
                }
            } else {
                if (m_texCopy != null) {
                    m_texCopy.Dispose();
                    m_texCopy = null;
                }
                if (TextureManager != null) {
                    TextureManager.Dispose();
                    TextureManager = null;
                }

                RestoreManager.Dispose();

                if (Direct3DDevice != null) {
                    Direct3DDevice.Dispose();
                    Direct3DDevice = null;
                }
            }
        }

        /// <summary>
        /// An owner only forgets its co-managers and does not dispose them; any exception during
        /// teardown is swallowed.
        /// </summary>
        public void Dispose() {
            try {
                if (CoMode) {
                    ParentManager.RemoveCoManager(this);
                } else {
                    if (m_coManagers != null) {
                        m_coManagers = null;
                    }
                }
                ReleaseDevice();
            } catch (Exception) { }
        }

        /// <summary>
        /// Disposes the shared object; any manager that later reads Direct3DObject gets a new one.
        /// </summary>
        public static void ReleaseDirect3DObject() {
            if (Direct3DObject != null) {
                Direct3DObject.Dispose();
                Direct3DObject = null;
            }
        }
    }
}
