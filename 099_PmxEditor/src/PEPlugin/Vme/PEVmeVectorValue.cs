using System;
using SlimDX;

namespace PEPlugin.Vme
{
    /// <summary>
    /// A vector whose velocity and acceleration are transforms (a translation given as a vector
    /// becomes a translation matrix). Update applies the acceleration to the velocity and the
    /// velocity to the value; Clear brings the value back to its initial value with no motion.
    /// </summary>
    internal class PEVmeVectorValue : IPEVmeVectorValue
    {
        private Vector3 m_initial;

        public PEVmeVectorValue(Vector3 initial)
        {
            m_initial = initial;
            Clear();
        }

        public PEVmeVectorValue(PEVmeVectorValue v)
        {
            m_initial = v.m_initial;
            PV = v.PV;
            V = v.V;
            A = v.A;
        }

        /// <summary>
        /// cur replaced by v, with v added, or multiplied by v component by component.
        /// </summary>
        public static Vector3 Op(Vector3 cur, Vector3 v, OpType op)
        {
            switch (op)
            {
                case OpType.Add:
                    return cur + v;
                case OpType.Mul:
                    return new Vector3(cur.X * v.X, cur.Y * v.Y, cur.Z * v.Z);
                default:
                    return v;
            }
        }

        /// <summary>
        /// cur replaced by m, or followed by m (Add and Mul).
        /// </summary>
        public static Matrix Op(Matrix cur, Matrix m, OpType op)
        {
            if (op == OpType.Set)
            {
                return m;
            }
            return cur * m;
        }

        public Vector3 PV { get; set; }
        public Vector3 PrimaryValue { get { return PV; } set { PV = value; } }
        public Matrix V { get; set; }
        public Matrix A { get; set; }
        public Matrix Velocity { get { return V; } set { V = value; } }
        public Matrix Acceleration { get { return A; } set { A = value; } }

        public virtual void Clear()
        {
            PV = m_initial;
            V = Matrix.Identity;
            A = Matrix.Identity;
        }

        public void ClearV() { V = Matrix.Identity; }
        public void ClearA() { A = Matrix.Identity; }

        public void Update()
        {
            V = V * A;
            PV = Vector3.TransformCoordinate(PV, V);
        }

        public Vector3 Get() { return PV; }
        public void Set(Vector3 v, OpType op = OpType.Set) { PV = Op(PV, v, op); }
        public Matrix GetV() { return V; }
        public void SetV(Vector3 v, OpType op = OpType.Set) { V = Op(V, Matrix.Translation(v), op); }
        public void SetV(Matrix m, OpType op = OpType.Set) { V = Op(V, m, op); }
        public Matrix GetA() { return A; }
        public void SetA(Vector3 v, OpType op = OpType.Set) { A = Op(A, Matrix.Translation(v), op); }
        public void SetA(Matrix m, OpType op = OpType.Set) { A = Op(A, m, op); }

        public virtual object Clone()
        {
            return new PEVmeVectorValue(this);
        }
    }
}
