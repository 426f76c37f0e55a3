using System;
using System.Collections.Generic;
using SlimDX;

namespace PEPlugin.Vme
{
    /// <summary>
    /// The camera of the motion events: eye position (0, 10, -45), target (0, 10, 0), up vector and
    /// field of view (30) as separate elements. It takes part in a run when any of them is enabled
    /// and has events.
    /// </summary>
    internal class PEVmeCamera : IPEVmeCamera
    {
        private PEVmeCameraPosition m_pos;
        private PEVmeCameraPosition m_tgt;
        private PEVmeCameraPosition m_up;
        private PEVmeSingleValueElement m_fov;

        public PEVmeCamera(IPEVmeObject vme)
        {
            m_pos = new PEVmeCameraPosition(vme, new Vector3(0f, 10f, -45f)) { Name = "Position" };
            m_tgt = new PEVmeCameraPosition(vme, new Vector3(0f, 10f, 0f)) { Name = "Target" };
            m_up = new PEVmeCameraPosition(vme, new Vector3(0f, 1f, 0f)) { Name = "Up" };
            m_fov = new PEVmeSingleValueElement(vme, 30f) { Name = "FOV" };
        }

        private IEnumerable<PEVmeEventElement> Elements
        {
            get
            {
                yield return m_pos;
                yield return m_tgt;
                yield return m_up;
                yield return m_fov;
            }
        }

        public IPEVmeCameraPosition Position { get { return m_pos; } }
        public IPEVmeCameraPosition Pos { get { return m_pos; } }
        public IPEVmeCameraPosition Target { get { return m_tgt; } }
        public IPEVmeCameraPosition Tgt { get { return m_tgt; } }
        public IPEVmeCameraPosition Up { get { return m_up; } }
        public IPEVmeSingleValueElement FOV { get { return m_fov; } }

        public bool Enable
        {
            get
            {
                foreach (var e in Elements)
                {
                    if (e.Enable && e.EventCount > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public Vector3 GetCameraPos() { return m_pos.CameraState.Value; }
        public Vector3 GetCameraTgt() { return m_tgt.CameraState.Value; }
        public Vector3 GetCameraUp() { return m_up.CameraState.Value; }
        public float GetFOV() { return m_fov.ValueState.InnerV.PV; }

        public Matrix GetViewMatrix()
        {
            return Matrix.LookAtLH(GetCameraPos(), GetCameraTgt(), GetCameraUp());
        }

        /// <summary>
        /// Every camera element back to its initial state at frame begin.
        /// </summary>
        public void InitializeRun(int begin, int end)
        {
            foreach (var e in Elements)
            {
                e.InitializeFrame(begin);
                e.EventState.StartFrame = begin;
            }
        }

        /// <summary>
        /// Adds the event ids of the camera elements not yet in di to ls.
        /// </summary>
        public void CalcIDRange(List<int> ls, Dictionary<int, int> di)
        {
            foreach (var e in Elements)
            {
                foreach (int seq in e.IDTable.Keys)
                {
                    if (!di.ContainsKey(seq))
                    {
                        di.Add(seq, 0);
                        ls.Add(seq);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the events of id seq at frame on the enabled camera elements.
        /// </summary>
        public void RunStep(int frame, int seq)
        {
            foreach (var e in Elements)
            {
                if (e.Enable && e.IDTable.ContainsKey(seq))
                {
                    e.RunEvent(frame, seq);
                }
            }
        }

        public void NextFrame()
        {
            foreach (var e in Elements)
            {
                e.NextFrame();
            }
        }
    }
}
