/*
 * Shows a PMX model as a draggable on-screen UI model in the PMX view. The constructor stores a
 * base name, the model and a transform flag, and Run registers the model through PXCBridge, makes
 * it billboarded, topmost and fixed-scale, and hooks mouse dragging. Left-button drags raise
 * UIModelMoved, so callers can then read Position and Rotation, which work directly on the world
 * matrix. A model must be given, through the constructor or SetPMX, before Run. ReleaseUIModel
 * frees the listener before the model, and Dispose also releases the event connector.
 */
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PXCPlugin;
using PXCPlugin.Event;
using PXCPlugin.UIModel;
using System;
using System.Windows.Forms;
using slimdx = SlimDX;
namespace PmxViewForm
{
    internal class DragUIModel : PXCPlugin.PXCPluginClass
    {
        /// <summary>
        /// Shared by all instances and appended to BaseName, so registered names differ, e.g.
        /// "DragUIModel_0" and then "DragUIModel_1".
        /// </summary>
        public static int CreateCount { get; private set; } = 0;

        protected IPXUIModel m_uim = null;
        public IPXUIModel UIModel => m_uim;
        protected IPXEventConnector m_ev = null;
        public IPXEventConnector EventConnector => m_ev;
        protected PXCPlugin.IPXViewControl m_viewCtrl = null;
        protected IPXUIModelEventListener m_uimListener = null;
        public IPXUIModelEventListener EventListener => m_uimListener;
        public IPXPmx m_pmx = null;
        public string BaseName { get; private set; }
        /// <summary>
        /// Reads false and ignores writes while no UI model is registered.
        /// </summary>
        public bool Visible { get { return m_uim != null && m_uim.Visible; } set {if (m_uim != null) m_uim.Visible = value;} }
        public slimdx.Vector3 Position
        {
            get
            {
                if (m_uim == null)
                    return slimdx.Vector3.Zero;
                // Translation sits in the fourth row of the world matrix, so only M41..M43 are
                // read.
                M m = m_uim.GetWorld();
                return new slimdx.Vector3(m.M41, m.M42, m.M43);
            }
            set
            {
                if (m_uim != null)
                {
                    // Only the translation row is overwritten, so rotation and scale already in
                    // the matrix are kept.
                    M m = m_uim.GetWorld();
                    m.M41 = value.X;
                    m.M42 = value.Y;
                    m.M43 = value.Z;
                    m_uim.SetWorld(m);
                }
            }
        }
        public slimdx.Quaternion Rotation
        {
            get
            {
                if (m_uim == null)
                    return slimdx.Quaternion.Identity;
                return slimdx.Quaternion.RotationMatrix(M.SubRotate(m_uim.GetWorld()));
            }
            set
            {
                if (m_uim != null)
                {
                    M mworld = m_uim.GetWorld();
                    // Only the upper-left 3x3 block is replaced, so the translation row survives,
                    // but any scale held in that block is replaced by the pure rotation.
                    slimdx.Matrix r = slimdx.Matrix.RotationQuaternion(value);
                    mworld.M11 = r.M11;
                    mworld.M12 = r.M12;
                    mworld.M13 = r.M13;
                    mworld.M21 = r.M21;
                    mworld.M22 = r.M22;
                    mworld.M23 = r.M23;
                    mworld.M31 = r.M31;
                    mworld.M32 = r.M32;
                    mworld.M33 = r.M33;
                    m_uim.SetWorld(mworld);
                }
            }
        }
        public bool IsTransform { get; private set; }

        public event EventHandler UIModelMoved;

        public DragUIModel(string baseName = null, IPXPmx pmx = null, bool transform = false)
        {
            if (baseName == null)
            {
                BaseName = "DragUIModel";
            }
            else
            {
                BaseName = baseName;
            }
            SetPMX(pmx);
            IsTransform = transform;
        }

        public void SetPMX(PEPlugin.Pmx.IPXPmx pmx)
        {
            this.m_pmx = pmx;
        }

        public override void Run(PXCPlugin.IPXCPluginRunArgs args)
        {
            try
            {
                base.Run(args);

                // With no model, nothing is created and every field stays null, so Visible,
                // Position and Rotation fall back to their defaults.
                if (m_pmx == null)
                    return;

                m_ev = PXCBridge.CreateEventConnector(args.Connector);
                m_viewCtrl = PXCBridge.ViewCtrl(args.Connector);

                // The name uses the counter's current value, and the counter only advances below
                // when registration returns a model.
                m_uim = PXCBridge.RegisterUIModel(args.Connector, m_pmx, BaseName + "_" + CreateCount.ToString(), null, false, IsTransform);
                if (m_uim != null)
                {
                    // Increments only on success, so a failed registration leaves the suffix for
                    // the next attempt.
                    CreateCount++;
                    m_uim.SetBillboard(BillboardType.IfEditor);
                    m_uim.TopMost = true;
                    m_uim.FixedDrawScale = true;

                    m_uimListener = m_uim.CreateEventListener(m_ev);
                    PXUIModelHelper.SetMouseDragMove(m_uim, m_uimListener, m_viewCtrl);
                    // Other buttons are ignored, and exceptions from subscribers are swallowed so
                    // they do not escape into the view's event dispatch.
                    m_uimListener.MouseDrag += (sender, e) =>
                    {
                        try
                        {
                            if (e.Button == MouseButtons.Left)
                            {
                                if (UIModelMoved != null)
                                {
                                    UIModelMoved(this, EventArgs.Empty);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    };
                }
            }
            catch (Exception)
            {

            }
        }

        public void ReleaseUIModel()
        {
            // The listener is released before the model that created it, and both fields are set
            // to null, so a second call does nothing.
            if (m_uim != null)
            {
                if (m_uimListener != null)
                {
                    m_uim.ReleaseEventListener(m_uimListener);
                    m_uimListener = null;
                }

                m_uim.Release();
                m_uim = null;
            }
        }

        public override void Dispose()
        {
            ReleaseUIModel();
            // Runs after ReleaseUIModel because the listener was created from this connector.
            PXCBridge.ReleaseEventConnector(m_ev);
            base.Dispose();
        }
    }
}
