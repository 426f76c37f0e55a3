/*
 * Abstract base for overlays that draw on top of a D3DManager scene. Each overlay holds the model
 * it shows and an Enable flag. RegisterDrawEvent hooks the virtual Draw method into the manager's
 * Draw event, and subclasses override Draw to render.
 */
using PmxEditor;
using PmxLib;
using SDXLib;
using SlimDX;
using SlimDX.Direct3D9;
using System;

namespace PmxViewForm
{
    abstract class DrawOption
    {
        private bool m_enable = true;

        public event EventHandler EnableChanged;

        public PmxS Pmx { get; protected set; }

        public D3DManager Manager { get; protected set; }

        public bool Enable { get { return m_enable; }
            set {
                m_enable = value;
                // The event is raised on every assignment, even when the value does not change.
                if (EnableChanged != null) EnableChanged(this, EventArgs.Empty);

            }
        }

        public DrawOption()
        {
        }

        public DrawOption(D3DManager manager) : this()
        {
            Manager = manager;
        }

        public virtual void SetPMX(PmxS pmx)
        {
            Pmx = pmx;
        }

        public virtual void RegisterDrawEvent(bool flag)
        {
            // Each call with true adds another subscription, so callers should pair it with false.
            // Manager must be set first.
            if (flag)
                Manager.Draw += Draw;
            else
                Manager.Draw -= Draw;
        }

        protected virtual void Draw(object sender, D3DManager.RenderEventArgs e)
        {
        }
    }
}
