using System;

namespace PEPlugin.Vme
{
    /// <summary>
    /// A number with velocity and acceleration. Update adds the acceleration to the velocity and
    /// the velocity to the value; Clear brings the value back to its initial value.
    /// </summary>
    internal class PEVmeSingleValue : IPEVmeSingleValue
    {
        private float m_initial;

        public PEVmeSingleValue(float initial)
        {
            m_initial = initial;
            Clear();
        }

        public PEVmeSingleValue(PEVmeSingleValue v)
        {
            m_initial = v.m_initial;
            PV = v.PV;
            V = v.V;
            A = v.A;
        }

        /// <summary>
        /// cur replaced by v (Set), with v added (Add) or multiplied by v (Mul).
        /// </summary>
        public static float Op(float cur, float v, OpType op)
        {
            switch (op)
            {
                case OpType.Add:
                    return cur + v;
                case OpType.Mul:
                    return cur * v;
                default:
                    return v;
            }
        }

        public float PV { get; set; }
        public float PrimaryValue { get { return PV; } set { PV = value; } }
        public float V { get; set; }
        public float A { get; set; }
        public float Velocity { get { return V; } set { V = value; } }
        public float Acceleration { get { return A; } set { A = value; } }

        public void Clear()
        {
            PV = m_initial;
            V = 0f;
            A = 0f;
        }

        public void ClearV() { V = 0f; }
        public void ClearA() { A = 0f; }

        public void Update()
        {
            V += A;
            PV += V;
        }

        public float Get() { return PV; }
        public void Set(float v, OpType op = OpType.Set) { PV = Op(PV, v, op); }
        public float GetV() { return V; }
        public void SetV(float v, OpType op = OpType.Set) { V = Op(V, v, op); }
        public float GetA() { return A; }
        public void SetA(float v, OpType op = OpType.Set) { A = Op(A, v, op); }

        public object Clone()
        {
            return new PEVmeSingleValue(this);
        }
    }
}
