/*
 * Draws a PMX model's rigid bodies in three forms: wireframe primitives, translucent solid meshes
 * and one axis gizmo per body. It also handles selection highlighting, per-body visibility and ray
 * picking. SetPMX and Initialize build per-body collections that share the body index: line models
 * in m_lineManager, SolidObject/SolidPmx meshes copied from embedded box, sphere and capsule
 * templates, and m_axis. SetSelectedBody first returns the previous selection to normal colours,
 * then highlights the new one. UpdateBodyPose re-reads body positions and rotations without
 * rebuilding any geometry. Draw renders the solids and axes with depth testing off, then the
 * wireframes on top.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using PmxLib;
using PmxEditor;
using SlimDX;
using SlimDX.Direct3D9;

using SDXLib;

namespace PmxViewForm {
    /// <summary>
    /// 剛体の描画クラス
    /// </summary>
    internal class DrawBody : DrawOptionVisible, IDisposable {
        /// <summary>
        /// Initial value for each instance's m_axLength; changing it later only affects instances
        /// created afterwards.
        /// </summary>
        public static float DefaultAxisLength = 2.0f;
        /// <summary>
        /// Holds the wireframe models that Initialize creates for the bodies, in BodyList order.
        /// </summary>
        LineModelsDrawManager m_lineManager;
        /// <summary>
        /// Per-body world matrix (rotation followed by translation), indexed like BodyList; it
        /// places both the wireframes and the axis gizmos.
        /// </summary>
        Matrix[] m_initilaizeWorld;

        /// <summary>
        /// Template meshes, each parsed once from an embedded resource on first use; each solid
        /// body gets its own PmxS copy of one of them.
        /// </summary>
        PmxS m_boxPmx;
        PmxS m_spherePmx;
        PmxS m_capsulePmx;

        /// <summary>
        /// Starts empty so the first SetSelectedBody call has no previous selection to restore.
        /// </summary>
        int[] m_selectedIndex = new int[0];
        bool m_enableSolid;
        public Color StaticBodyColor { get; set; }
        public Color DynamicBodyColor { get; set; }
        public Color DynamicWithBodyColor { get; set; }
        public Color SelectedColor { get; set; }
        public int[] SelectedIndices { get { return m_selectedIndex; } }
        public int BodyCount { get { return m_lineManager.Count; } }

        public PmxModel[] SolidObject { get; private set; }
        public PmxS[] SolidPmx { get; private set; }

        /// <summary>
        /// Alpha for unselected solids, applied in CreateSolidBody and UpdateSolidBody; the
        /// selected alpha below is applied by UpdateSolidBody_Selected.
        /// </summary>
        public float SolidAlphaRate = 0.6f;
        public float SelectedSolidAlphaRate = 0.9f;

        /// <summary>
        /// The stream is only read on the first access; later accesses return the cached instance.
        /// </summary>
        PmxS BoxPmx {
            get {
                if (m_boxPmx == null) {
                    m_boxPmx = new PmxS();
                    using (var stream = new System.IO.MemoryStream(PmxEditorCore.Properties.Resources.box1)) {
                        m_boxPmx.FromStreamEx(stream);
                    }
                }
                return m_boxPmx;
            }
        }
        PmxS SpherePmx {
            get {
                if (m_spherePmx == null) {
                    m_spherePmx = new PmxS();
                    using (var stream = new System.IO.MemoryStream(PmxEditorCore.Properties.Resources.sphere1)) {
                        m_spherePmx.FromStreamEx(stream);
                    }
                }
                return m_spherePmx;
            }
        }
        PmxS CapsulePmx {
            get {
                if (m_capsulePmx == null) {
                    m_capsulePmx = new PmxS();
                    using (var stream = new System.IO.MemoryStream(PmxEditorCore.Properties.Resources.capsule1)) {
                        m_capsulePmx.FromStreamEx(stream);
                    }
                }
                return m_capsulePmx;
            }
        }

        /// <summary>
        /// The event is raised on every assignment, even when the value does not change.
        /// </summary>
        public bool EnableSolid {
            get { return m_enableSolid; }
            set {
                m_enableSolid = value;
                if (EnableSolidChanged != null) { EnableSolidChanged(this, EventArgs.Empty); }
            }
        }
        public event EventHandler EnableSolidChanged;

        float m_axLength = DefaultAxisLength;
        /// <summary>
        /// Setting the same length does nothing; any other value rebuilds all axes at the new
        /// length through InitializeAxis, which keeps each axis's enabled flag.
        /// </summary>
        public float AxisLength {
            get { return m_axLength; }
            set {
                if (m_axLength == value) { return; }
                m_axLength = value;
                InitializeAxis();
            }
        }
        LineAxis[] m_axis;

        /// <summary>
        /// Visibility is stored under the body's CID, not its list index; an index out of range, or
        /// no model loaded, gives false.
        /// </summary>
        public bool GetBodyVisible(int ix) {
            if (Pmx == null) { return false; }
            var at = Pmx.BodyList;
            return at.InRange(ix) ? GetVisible(at[ix].CID, true) : false;
        }
        public void SetBodyVisible(int ix, bool v) {
            if (Pmx == null) { return; }
            var at = Pmx.BodyList;
            if (at.InRange(ix)) { SetVisible(at[ix].CID, v); }
        }
        /// <summary>
        /// Lazily yields the indices whose visibility equals flag, so passing false lists the
        /// hidden bodies.
        /// </summary>
        public IEnumerable<int> EnumBodyVisible(bool flag = true) {
            if (Pmx == null) { yield break; }
            for (int r = 0; r < Pmx.BodyList.Count; r++) {
                if (GetBodyVisible(r) == flag) { yield return r; }
            }
        }

        /// <summary>
        /// Starts with empty arrays so drawing, picking and selection run on zero bodies before any
        /// model is set.
        /// </summary>
        public DrawBody(D3DManager manager)
            : base(manager) {
            m_lineManager = new LineModelsDrawManager(manager, false);

            SolidPmx = new PmxS[0];
            SolidObject = new PmxModelEf[0];

            StaticBodyColor = Color.GreenYellow;
            DynamicBodyColor = Color.DarkOrange;
            DynamicWithBodyColor = Color.Yellow;
            SelectedColor = Color.Red;

            m_axis = new LineAxis[0];
            EnableSolid = true;
        }
        /// <summary>
        /// Replacing the model rebuilds all per-body drawing objects.
        /// </summary>
        public override void SetPMX(PmxS pmx) {
            base.SetPMX(pmx);
            Initialize();
        }
        /// <summary>
        /// Rebuilds wireframes, solids, world matrices and axes from the current BodyList. If no
        /// model is set, an empty PmxS is installed so the rest runs with zero bodies.
        /// </summary>
        public void Initialize() {
            m_lineManager.Clear();
            if (Pmx == null) { base.SetPMX(new PmxS()); }
            int ct = Pmx.BodyList.Count;
            m_initilaizeWorld = new Matrix[ct];
            // The old solid models are disposed before their array is replaced, so their device
            // resources are released.
            for (int ix = 0; ix < SolidObject.Length; ix++) {
                if (SolidObject[ix] != null) {
                    SolidObject[ix].Dispose();
                    SolidObject[ix] = null;
                }
            }
            SolidObject = new PmxModel[ct];
            SolidPmx = new PmxS[ct];
            for (int ix = 0; ix < ct; ix++) {
                var body = Pmx.BodyList[ix];
                Color col = GetBodyColor(body);
                switch (body.BoxType) {
                    case PmxBody.BoxKind.Sphere:
                        var sphere = m_lineManager.CreateSphere();
                        SetLineModelParameter(sphere, ix, col);
                        break;
                    case PmxBody.BoxKind.Box:
                        var box = m_lineManager.CreateBox();
                        SetLineModelParameter(box, ix, col);
                        break;
                    case PmxBody.BoxKind.Capsule:
                        var capsule = m_lineManager.CreateCapsule();
                        SetLineModelParameter(capsule, ix, col);
                        break;
                }
                // The mesh copy is returned through SolidPmx[ix] so that picking can test its
                // faces later.
                SolidObject[ix] = CreateSolidBody(body, out SolidPmx[ix]);
            }
            // Must run after SolidObject is reassigned, because InitializeAxis sizes m_axis from
            // SolidObject.Length.
            InitializeAxis();

            // CIDs are normalized before the visibility refresh because visibility is looked up by
            // CID.
            PmxIDObject.NormalizeCID(Pmx.BodyList);
            UpdateVisible(
                Pmx.BodyList.Select(b => b.CID), -1, true, false);
            // Re-applies the stored selection so highlights survive a reload; indices beyond the
            // new body count fail the range checks or are caught inside SetSelectedBody.
            SetSelectedBody(m_selectedIndex);
        }

        /// <summary>
        /// Records each axis's enabled flag, disposes the axes and creates one per solid body, then
        /// restores the flags by position. Example: five old axes with #2 enabled and a new model
        /// of three bodies gives axes 0..2 with #2 enabled.
        /// </summary>
        public void InitializeAxis() {
            bool[] enable = new bool[m_axis.Length];
            for (int i = 0; i < enable.Length; i++) {
                enable[i] = m_axis != null ? m_axis[i].Enable : false;
            }
            ReleaseAxis();
            m_axis = new LineAxis[SolidObject.Length];
            for (int i = 0; i < SolidObject.Length; i++) {
                m_axis[i] = new LineAxis(m_lineManager.Manager.Direct3DDevice);
                m_axis[i].InitializeAxis(m_axLength);
            }
            int ct = Math.Min(m_axis.Length, enable.Length);
            for (int i = 0; i < ct; i++) {
                m_axis[i].Enable = enable[i];
            }
        }

        /// <summary>
        /// A body mode outside the three handled cases is drawn white.
        /// </summary>
        private Color GetBodyColor(PmxBody body) {
            var col = Color.White;
            switch (body.Mode) {
                case PmxBody.ModeType.Static:
                    col = StaticBodyColor;
                    break;
                case PmxBody.ModeType.Dynamic:
                    col = DynamicBodyColor;
                    break;
                case PmxBody.ModeType.DynamicWith:
                    col = DynamicWithBodyColor;
                    break;
            }
            return col;
        }
        /// <summary>
        /// Regenerates the geometry for the body's shape, reusing lineModel when its type matches
        /// and otherwise creating a new one. It stores and applies the body's world matrix, and
        /// returns null for an unhandled shape, so callers must store the return value.
        /// </summary>
        private PrimitiveLineModel SetLineModelParameter(
            PrimitiveLineModel lineModel, int bodyIndex, Color col) {
            var body = Pmx.BodyList[bodyIndex];
            PrimitiveLineModel plm = null;
            Vector3 pos = new Vector3(0, 0, 0);
            lineModel.Dispose();
            switch (body.BoxType) {
                case PmxBody.BoxKind.Sphere:
                    LineSphere ls = lineModel as LineSphere;
                    if (ls == null) { ls = new LineSphere(Manager.Direct3DDevice); }
                    // A sphere uses BoxSize.X as its radius; the segment counts are fixed.
                    ls.CreateSphere(body.BoxSize.X, 32, 32, 8, 8, pos, col);
                    plm = ls;
                    break;
                case PmxBody.BoxKind.Box:
                    LineBox lb = lineModel as LineBox;
                    if (lb == null) { lb = new LineBox(Manager.Direct3DDevice); }
                    // BoxSize holds half-extents, so each one is doubled: a size of (1, 2, 3)
                    // gives a box of 2 × 4 × 6.
                    lb.CreateBox(
                        body.BoxSize.X * 2, body.BoxSize.Y * 2, body.BoxSize.Z * 2,
                        pos, col);
                    plm = lb;
                    break;
                case PmxBody.BoxKind.Capsule:
                    LineCapsule lc = lineModel as LineCapsule;
                    if (lc == null) { lc = new LineCapsule(Manager.Direct3DDevice); }
                    // A capsule uses BoxSize.X as its radius and BoxSize.Y as its height.
                    lc.CreateCapsule(body.BoxSize.X, body.BoxSize.Y, 32, 16, 8, 4, pos, col);
                    plm = lc;
                    break;
            }
            if (plm == null) { return null; }
            // Yaw comes from Rotation.Y, pitch from X and roll from Z; the rotation is applied
            // before the translation.
            m_initilaizeWorld[bodyIndex] =
                Matrix.RotationYawPitchRoll((body.Rotation.Y), (body.Rotation.X), (body.Rotation.Z)) *
                Matrix.Translation(body.Position);
            plm.WorldTransform = m_initilaizeWorld[bodyIndex];
            plm.Enable = true;
            return plm;
        }
        /// <summary>
        /// Builds a translucent mesh for one body. Its colour comes from the body's Group palette
        /// entry, and its size comes from scaling a copied template, except a capsule's height,
        /// which is baked into the vertices.
        /// </summary>
        private PmxModel CreateSolidBody(PmxBody body, out PmxS solidPmx) {
            var model = new PmxModel(this.Manager, false);
            Vector3 scale = new Vector3(1, 1, 1);
            var color = new Color4(ListItemColor_BodyGroup.Col[body.Group]);
            solidPmx = null;
            switch (body.BoxType) {
                case PmxBody.BoxKind.Sphere:
                    solidPmx = new PmxS(SpherePmx, false);
                    scale = new Vector3(body.BoxSize.X, body.BoxSize.X, body.BoxSize.X);
                    break;
                case PmxBody.BoxKind.Box:
                    solidPmx = new PmxS(BoxPmx, false);
                    scale = new Vector3(body.BoxSize.X, body.BoxSize.Y, body.BoxSize.Z);
                    break;
                case PmxBody.BoxKind.Capsule:
                    solidPmx = new PmxS(CapsulePmx, false);
                    ChangeCapsuleYSize(solidPmx, body.BoxSize);
                    // The Y scale stays at 1 because ChangeCapsuleYSize has already placed the
                    // vertices' Y in final units; X and Z are scaled by the radius.
                    scale = new Vector3(body.BoxSize.X, 1, body.BoxSize.X);
                    break;
            }
            // Only the first material is recoloured; the ambient colour matches the diffuse so the
            // solid keeps its colour when Draw blackens the light.
            solidPmx.MaterialList[0].Diffuse = new PEPlugin.SDX.V4(
                color.Red, color.Green, color.Blue, SolidAlphaRate);
            solidPmx.MaterialList[0].Ambient = new PEPlugin.SDX.V3(
                color.Red, color.Green, color.Blue);
            model.InitializePMX(solidPmx);
            model.Parameter.Position = body.Position;
            // Rotate is zeroed so that only RotateMatrix carries the body's rotation into
            // UpdateWorldMatrix.
            model.Parameter.Rotate = new Vector3(0, 0, 0);
            model.Parameter.RotateMatrix =
                Matrix.RotationYawPitchRoll((body.Rotation.Y), (body.Rotation.X), (body.Rotation.Z));
            model.Parameter.Scale = scale;
            model.UpdateWorldMatrix();
            model.FixedWorldTransform = false;
            return model;
        }
        /// <summary>
        /// Stretches the template's halves apart along Y. Example with radius X=2 and height Y=4: a
        /// vertex at y=1 becomes (1-0.5)*2+2=3, and one at y=0.5 becomes 2, so the cylinder spans
        /// ±2 with caps of radius 2. A vertex at exactly y=0 takes the lower branch.
        /// </summary>
        private void ChangeCapsuleYSize(PmxS pmx, Vector3 size) {
            int ct = pmx.VertexList.Count;
            for (int i = 0; i < ct; i++) {
                var vp = pmx.VertexList[i].Position;
                if (vp.Y > 0) {
                    vp.Y = (vp.Y - 0.5f) * size.X + size.Y * 0.5f;
                } else {
                    vp.Y = (vp.Y + 0.5f) * size.X - size.Y * 0.5f;
                }
                pmx.VertexList[i].Position = vp;
            }
        }
        /// <summary>
        /// Redraws one wireframe in its mode colour; the result is stored back because
        /// SetLineModelParameter can return a different object.
        /// </summary>
        private void UpdateBody(int index) {
            if (index < 0 || m_lineManager.Count <= index) {
                return;
            }
            var lm = m_lineManager[index];
            var body = Pmx.BodyList[index];
            Color col = GetBodyColor(body);
            m_lineManager[index] = SetLineModelParameter(lm, index, col);
        }
        private void UpdateBody_Selected(int index) {
            if (index < 0 || m_lineManager.Count <= index) {
                return;
            }
            var lm = m_lineManager[index];
            m_lineManager[index] = SetLineModelParameter(lm, index, SelectedColor);
        }
        /// <summary>
        /// Resets the solid's alpha, then refreshes the model so the material change is used when
        /// it is next drawn.
        /// </summary>
        private void UpdateSolidBody(int index) {
            if (index < 0 || SolidPmx.Length <= index) {
                return;
            }
            SolidPmx[index].MaterialList[0].Diffuse.Alpha = SolidAlphaRate;
            SolidObject[index].UpdateModel(PmxModel.UpdateType.Frame);
        }
        private void UpdateSolidBody_Selected(int index) {
            if (index < 0 || SolidPmx.Length <= index) {
                return;
            }
            SolidPmx[index].MaterialList[0].Diffuse.Alpha = SelectedSolidAlphaRate;
            SolidObject[index].UpdateModel(PmxModel.UpdateType.Frame);
        }

        /// <summary>
        /// Order matters: all solids are reset to normal alpha and all axes are turned off, the
        /// previous selection's wireframes get their mode colours back, and only then is the new
        /// selection highlighted. A failing index is caught so the remaining indices are still
        /// processed.
        /// </summary>
        public void SetSelectedBody(int[] indices) {
            int ct = SolidPmx.Length;
            for (int i = 0; i < ct; i++) {
                UpdateSolidBody(i);
            }
            for (int i = 0; i < m_axis.Length; i++) {
                m_axis[i].Enable = false;
            }
            ct = m_selectedIndex.Length;
            for (int i = 0; i < ct; i++) {
                try {
                    int ix = m_selectedIndex[i];
                    UpdateBody(ix);
                    if (m_lineManager.InRange(ix)) {
                        m_lineManager[ix].OverDraw = false;
                    }
                } catch (Exception) { }
            }
            ct = indices.Length;
            for (int i = 0; i < ct; i++) {
                try {
                    int ix = indices[i];
                    UpdateBody_Selected(ix);
                    if (m_lineManager.InRange(ix)) {
                        // OverDraw is set on the selected wireframes.
                        m_lineManager[ix].OverDraw = true;
                    }
                    UpdateSolidBody_Selected(ix);
                    if (m_axis.InRange(ix)) {
                        m_axis[ix].Enable = true;
                    }
                } catch (Exception) { }
            }
            // The caller's array itself is kept, not a copy.
            m_selectedIndex = indices;
        }
        /// <summary>
        /// Updates the transforms after bodies have moved or rotated; a change of size or shape
        /// needs Initialize. Each loop is bounded by the smaller count in case BodyList has changed
        /// since Initialize.
        /// </summary>
        public void UpdateBodyPose() {
            if (Pmx == null) { return; }
            int ct = Math.Min(m_initilaizeWorld.Length, Pmx.BodyList.Count);
            for (int r = 0; r < ct; r++) {
                var b = Pmx.BodyList[r];
                m_initilaizeWorld[r] =
                    Matrix.RotationYawPitchRoll((b.Rotation.Y), (b.Rotation.X), (b.Rotation.Z)) *
                    Matrix.Translation(b.Position);
            }
            ct = Math.Min(m_initilaizeWorld.Length, m_lineManager.Count);
            for (int r = 0; r < ct; r++) {
                m_lineManager[r].WorldTransform = m_initilaizeWorld[r];
            }
            ct = Math.Min(SolidObject.Length, Pmx.BodyList.Count);
            for (int r = 0; r < ct; r++) {
                var b = Pmx.BodyList[r];
                var o = SolidObject[r];
                o.Parameter.Position = b.Position;
                o.Parameter.Rotate = new Vector3(0, 0, 0);
                o.Parameter.RotateMatrix =
                    Matrix.RotationYawPitchRoll((b.Rotation.Y), (b.Rotation.X), (b.Rotation.Z));
                o.UpdateWorldMatrix();
            }
        }

        /// <summary>
        /// When the line manager is disabled, nothing is drawn, including solids and axes. The
        /// device's world transform is saved and restored around each override.
        /// </summary>
        protected override void Draw(object sender, D3DManager.RenderEventArgs e) {
            if (!m_lineManager.Enable) {
                return;
            }
            try {
                var world = Manager.Direct3DDevice.GetTransform(TransformState.World);
                // With depth testing off, solids and axes show through the model. A black light
                // with white ambient leaves each solid a flat ambient colour.
                if (EnableSolid || Enable) {
                    //z無効
                    Manager.SetZEnableState(false);
                    Manager.SetAmbientState(Color.White);
                    var lightCol = Manager.GetLightColor();
                    Manager.SetLightColor(new Color4(Color.Black));
                    int ct = SolidObject.Length;
                    for (int r = 0; r < ct; r++) {
                        if (!GetBodyVisible(r)) { continue; }
                        if (EnableSolid) {
                            SolidObject[r].Draw(this, e);
                        }
                        // The axis is drawn with the body's matrix as the world transform, which
                        // is then restored at once.
                        if (m_axis[r] != null && m_axis[r].Enable) {
                            Manager.Direct3DDevice.SetTransform(TransformState.World, m_initilaizeWorld[r]);
                            m_axis[r].DrawModel();
                            Manager.Direct3DDevice.SetTransform(TransformState.World, world);
                        }
                    }
                    Manager.Direct3DDevice.SetTransform(TransformState.World, world);
                    Manager.ResetZEnableState();
                    Manager.ResetAmbientState();
                    Manager.SetLightColor(lightCol);
                }
                // Wireframe visibility is synced from the CID visibility state every frame before
                // drawing.
                if (Enable) {
                    int ct = m_lineManager.Count;
                    for (int i = 0; i < ct; i++) {
                        m_lineManager[i].Enable = GetBodyVisible(i);
                    }
                    m_lineManager.Draw(sender, e);
                }
                Manager.Direct3DDevice.SetTransform(TransformState.World, world);
            } catch (Exception) {

            }
        }

        /// <summary>
        /// Builds world × view × projection from the device's current transforms and projects each
        /// solid's position.
        /// </summary>
        public Vector3[] GetProjectedBodyPosition() {
            var dev = Manager.Direct3DDevice;
            var proj = dev.GetTransform(TransformState.Projection);
            var view = dev.GetTransform(TransformState.View);
            var mat = dev.GetTransform(TransformState.World) * view * proj;
            var vp = dev.Viewport;
            return GetProjectedBodyPosition(ref mat, ref vp);
        }
        /// <summary>
        /// Each result holds viewport pixel X and Y, with depth scaled to the viewport's MinZ..MaxZ
        /// range.
        /// </summary>
        public Vector3[] GetProjectedBodyPosition(ref Matrix wvp, ref Viewport vp) {
            int ct = SolidObject.Length;
            Vector3[] ret = new Vector3[ct];
            for (int i = 0; i < ct; i++) {
                ret[i] = Vector3.Project(
                    SolidObject[i].Parameter.Position,
                    vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ,
                    wvp);
            }
            return ret;
        }
        /// <summary>
        /// Returns the index of the nearest body the ray hits, or -1 if none is hit; hidden bodies
        /// are tested too.
        /// </summary>
        public int GetRayCrossBody(Vector3 org, Vector3 dir) {
            float tmpDistance;
            float distance = float.MaxValue;
            int index = -1;
            for (int i = 0; i < SolidPmx.Length; i++) {
                int ix = SolidPmx[i].GetRayCrossFace(org, dir, out tmpDistance);
                if (ix >= 0 && tmpDistance < distance) {
                    distance = tmpDistance;
                    index = i;
                }
            }
            return index;
        }
        /// <summary>
        /// With onlyShow set, a hidden body reports no hit even when the ray crosses it.
        /// </summary>
        public bool IsRayCrossBody(Vector3 org, Vector3 dir, int index, bool onlyShow = true) {
            int ix = SolidPmx[index].GetRayCrossFace(org, dir);
            if (onlyShow && !GetBodyVisible(index)) {
                ix = -1;
            }
            return ix >= 0;
        }
        /// <summary>
        /// Disposes each axis and nulls its slot; the array keeps its length.
        /// </summary>
        private void ReleaseAxis() {
            for (int i = 0; i < m_axis.Length; i++) {
                if (m_axis[i] != null) {
                    m_axis[i].Dispose();
                    m_axis[i] = null;
                }
            }
        }
        /// <summary>
        /// Releases the axes, the wireframe manager and every solid model; the cached template
        /// meshes are not disposed here.
        /// </summary>
        public void Dispose() {
            ReleaseAxis();
            if (m_lineManager != null) {
                m_lineManager.Dispose();
                m_lineManager = null;
            }
            for (int i = 0; i < SolidObject.Length; i++) {
                if (SolidObject[i] != null) {
                    SolidObject[i].Dispose();
                    SolidObject[i] = null;
                }
            }
        }
    }
}
