/*
 * Draws every joint of the loaded PMX model as a small filled box whose colour depends on the
 * joint kind, and supports selection highlighting, per-joint visibility and screen picking.
 * Initialize builds one box per joint in list order, so box index i in the line manager always
 * matches joint index i; BoxColors, selection and visibility all rely on that. Visibility is
 * stored per joint CID in the inherited table. The table is rebuilt on each Initialize and keeps
 * earlier flags for CIDs that still exist. Draw applies the visibility flags to the boxes every
 * frame before rendering them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using SlimDX;
using SlimDX.Direct3D9;

using PmxEditor;
using PmxLib;

using SDXLib;

namespace PmxViewForm
{
    class DrawJoint : DrawOptionVisible, IDisposable
    {
        public static float DefaultBoxSize = 0.3f;

        private LineModelsDrawManager m_lineManager;

        public Color[] BoxColors;

        /// <summary>
        /// Colour used in place of the kind colour for selected joints. SetColor changes it, but
        /// boxes already drawn keep their colour until they are next updated.
        /// </summary>
        private Color m_selectedColor = Color.FromArgb(178, 0, 255);
        public Color SelectedColor { get { return m_selectedColor; } }
        /// <summary>
        /// Indices last passed to SetSelectedJoint. Initialize reapplies them after a rebuild.
        /// </summary>
        private int[] m_selectedIndex = new int[0];
        public int[] SelectedIndices { get { return m_selectedIndex; } }

        private float m_boxSize = 0.3f;
        public float BoxSize
        {
            get { return m_boxSize; }
            set
            {
                // Skipping equal values avoids rebuilding every box; any other value recreates all
                // boxes through Initialize.
                if (m_boxSize == value) return;
                m_boxSize = value;
                Initialize();
            }
        }

        public bool GetJointVisible(int ix)
        {
            if (Pmx == null) return false;

            var arr = Pmx.JointList;
            // An index out of range gives false. A joint whose CID is not in the table counts as
            // visible.
            return arr.InRange(ix) && GetVisible(arr[ix].CID, true);
        }

        public void SetJointVisible(int ix, bool v)
        {
            if (Pmx == null) return;

            var arr = Pmx.JointList;
            if (!arr.InRange(ix)) return;

            // SetVisible ignores CIDs that are not registered, so this does nothing until
            // Initialize has built the table.
            SetVisible(
                arr[ix].CID,
                v);
        }

        /// <summary>
        /// Lazily yields the joint indices whose visibility equals flag, in ascending order.
        /// </summary>
        public IEnumerable<int> EnumJointVisible(bool flag = true)
        {
            if (Pmx == null) yield break;

            var arr = Pmx.JointList;
            for(int i=0; i<arr.Count; ++i)
            {
                if (GetJointVisible(i) != flag) continue;
                yield return i;
            }
        }
        

        public DrawJoint(D3DManager manager)
            : base(manager)
        {
            BoxColors = new Color[0];
            m_lineManager = new LineModelsDrawManager(manager, false);
        }

        public void SetColor(Color select)
        {
            m_selectedColor = select;
        }

        public override void SetPMX(PmxEditor.PmxS pmx)
        {
            base.SetPMX(pmx);
            Initialize();
        }

        public void Initialize()
        {
            m_lineManager.Clear();

            // A null model is replaced by an empty PmxS, so later code can read Pmx.JointList
            // without null checks.
            if (Pmx == null)
                base.SetPMX(new PmxS());

            var joints = Pmx.JointList;
            int jointCount = joints.Count;
            BoxColors = new Color[jointCount];

            for (int i = 0; i < jointCount; ++i)
            {
                // Boxes are created in joint order. This order is what ties line manager index i
                // to joint i.
                var box = m_lineManager.CreateFillBox();
                int iKind = (int)Pmx.JointList[i].Kind;
                BoxColors[i] = ListItemColor_JointKind.GetColor(iKind);
                SetBoxParameter(box, Pmx, i, BoxColors[i]);
            }

            // updatevisible
            PmxIDObject.NormalizeCID(Pmx.JointList);
            // Visibility flags carry over for CIDs that survive the rebuild; new CIDs start
            // visible.
            UpdateVisible(Pmx.JointList.Select(j => j.CID), -1, true);

            // Reapplies the old selection to the new boxes. Indices that no longer exist fail the
            // range checks or are caught, and are skipped.
            this.SetSelectedJoint(this.m_selectedIndex);
        }

        FillBox SetBoxParameter(FillBox box, PmxS pmx, int jointIndex, Color col)
        {
            var joint = pmx.JointList[jointIndex];
            box.CreateBox(m_boxSize, m_boxSize, m_boxSize, new Vector3(0, 0, 0), Color.Black, col);
            // The box is built around the origin and placed by rotating (yaw = Rotation.Y, pitch =
            // X, roll = Z), then translating to the joint position.
            box.WorldTransform = Matrix.RotationYawPitchRoll(joint.Rotation.Y, joint.Rotation.X, joint.Rotation.Z) * Matrix.Translation(joint.Position);
            box.Enable = true;
            box.ZClear = false;

            // Example: a BoxSize of 0.3 gives len 0.6. A slider's first axis argument becomes
            // (-0.6, 1.2) and the other two become (0, 0.45); a hinge gives the wide range to its
            // third argument instead.
            float len = BoxSize * 2;
            if(joint.Kind == PmxJoint.JointKind.Slider)
                box.Axis.InitializeAxis(new Vector2(-len, len * 2), new Vector2(0, len * 0.75f), new Vector2(0, len * 0.75f));
            else if(joint.Kind == PmxJoint.JointKind.Hinge)
                box.Axis.InitializeAxis(new Vector2(0, len * 0.5f), new Vector2(0, len * 0.5f), new Vector2(-len, len * 2));
            else
                box.Axis.InitializeAxis(new Vector2(0, len), new Vector2(0, len), new Vector2(0, len));
            box.EnableAxis = false;
            return box;
        }

        public void UpdateJoint(int index)
        {
            // Invalid indices are ignored. BoxColors has the same length as the box list, because
            // Initialize fills both together.
            if (index < 0 || m_lineManager.Count - 1 < index) return;
            var box = (FillBox)m_lineManager[index];
            SetBoxParameter(box, Pmx, index, BoxColors[index]);
            box.EnableAxis = false;
        }

        public void UpdateJoint_Selected(int index)
        {
            if (index < 0 || m_lineManager.Count - 1 < index) return;
            var box = (FillBox)m_lineManager[index];
            SetBoxParameter(box, Pmx, index, m_selectedColor);
            // Only selected joints show their axes; UpdateJoint turns them off again.
            box.EnableAxis = true;
        }

        /// <summary>
        /// The old selection is restored first, then the new one is highlighted. Reversing this
        /// order would un-highlight joints that are in both sets. indexs must not be null; the
        /// array is stored by reference.
        /// </summary>
        public void SetSelectedJoint(int[] indexs)
        {
            int len = m_selectedIndex.Length;
            for (int i = 0; i < len; ++i)
            {
                try
                {
                    var ix = m_selectedIndex[i];
                    UpdateJoint(ix);
                    m_lineManager[ix].OverDraw = false;
                }
                catch { }
            }
            len = indexs.Length;
            for (int i = 0; i < len; ++i)
            {
                try
                {
                    var ix = indexs[i];
                    UpdateJoint_Selected(ix);
                    m_lineManager[ix].OverDraw = true;
                }
                catch { }
            }
            this.m_selectedIndex = indexs;
        }

        public void UpdateJointPose()
        {
            if (Pmx == null) return;

            // Moves the existing boxes to the current joint transforms without recreating them.
            // Using the smaller count keeps this within bounds if the model and the box list
            // differ in length.
            int count = Math.Min(Pmx.JointList.Count, m_lineManager.Count);
            for (int i = 0; i < count; ++i)
            {
                var joint = Pmx.JointList[i];
                m_lineManager[i].WorldTransform = Matrix.RotationYawPitchRoll(joint.Rotation.Y, joint.Rotation.X, joint.Rotation.Z) * Matrix.Translation(joint.Position);
            }
        }


        protected override void Draw(object sender, D3DManager.RenderEventArgs e)
        {
            if (!Enable || !m_lineManager.Enable) return;
            try
            {
                Device device = Manager.Direct3DDevice;
                // Clearing only the depth buffer makes the joint boxes draw over geometry rendered
                // earlier in the frame.
                device.Clear(ClearFlags.ZBuffer, 0, 1.0f, 0);

                for (int i = m_lineManager.Count, iLen = 0; iLen < i; iLen++)
                {
                    // Visibility is reapplied every frame, so changes to the table show up without
                    // a rebuild.
                    m_lineManager[iLen].Enable = GetJointVisible(iLen);
                }
                m_lineManager.Draw(sender, e);
            }
            catch (Exception)
            {

            }
        }

        public Vector3[] GetProjectedJointPosition()
        {
            var device = Manager.Direct3DDevice;
            var view = device.GetTransform(TransformState.View);
            var proj = device.GetTransform(TransformState.Projection);
            // Combines the device's current world, view and projection matrices; callers get
            // positions for whatever transforms are set at call time.
            var world = device.GetTransform(TransformState.World) * view * proj;
            var vp = device.Viewport;

            return GetProjectedJointPosition(ref world, ref vp);
        }

        public Vector3[] GetProjectedJointPosition(ref Matrix wvp, ref Viewport vp)
        {
            int count = m_lineManager.Count;
            Vector3[] reta = new Vector3[count];
            for (int i = 0; i < count; ++i)
            {
                // Row 4 of the world matrix is the translation, which here is the joint position.
                // The result array is indexed by joint, with z holding depth between MinZ and
                // MaxZ.
                Vector3 trans = new Vector3(
                    m_lineManager[i].WorldTransform.M41,
                    m_lineManager[i].WorldTransform.M42,
                    m_lineManager[i].WorldTransform.M43);
                reta[i] = Vector3.Project(trans, vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, wvp);
            }
            return reta;
        }

        public bool IsRayCrossJoint(Device d, System.Drawing.Point p, int index)
        {
            return this.CrossFillBox((FillBox)m_lineManager.ModelList[index], d, p);
        }

        private bool CrossFillBox(FillBox box, Device d, System.Drawing.Point p)
        {
            Vector3 v,t;

            bool isRet = false;
            // ワールド変換

            var wb = d.GetTransform(TransformState.World);
            // The box transform is folded into the world matrix while the pick ray is computed,
            // and the previous world transform is restored straight afterwards.
            d.SetTransform(TransformState.World, box.WorldTransform * wb);
            CE.GetScreenZRay(d, p, out v, out t);
            d.SetTransform(TransformState.World, wb);

            // Tests the box's 12 faces. A non-negative X from GetTriangleIntersect counts as a
            // hit, and the first hit ends the search.
            for (int i = 0; i < 12; i++)
			{
                var pv = box.GetFacePosition(i);
                if (CMath.GetTriangleIntersect(ref v, ref t, ref pv[0], ref pv[1], ref pv[2]).X >= 0)
                {
					isRet = true;
					break;
				}
			}
			return isRet;
        }

        public void Dispose()
        {
            if (m_lineManager != null)
            {
                m_lineManager.Dispose();
                // Nulling the field makes a second Dispose call do nothing.
                m_lineManager = null;
            }
        }
    }
}
