// Stand-in for the physics engine wrapper PmxPhysics (outside code, not part of this project).
// Plain: it lets the code run and simulates nothing. It reads the objects from the stream that
// TransformPhysics.SetObject writes; bodies keep the pose they were created with or last set to,
// joints follow their body A, soft-body nodes keep their positions unless set.
using System;
using System.IO;
using SlimDX;

namespace PmxPhysicsClass
{
    public class PmxPhysics : IDisposable
    {
        private Matrix[] m_body = new Matrix[0];
        private int[] m_jointBodyA = new int[0];
        // Joint pose relative to its body A at creation.
        private Matrix[] m_jointLocal = new Matrix[0];
        private float[][] m_sbodyPos = new float[0][];
        private int[][] m_sbodyFaces = new int[0][];

        /// <summary>
        /// The value is passed on by the caller; the stand-in does not use it.
        /// </summary>
        public PmxPhysics(int x)
        {
        }

        /// <summary>
        /// Nothing falls here, so gravity is not kept.
        /// </summary>
        public void SetGravity(float x, float y, float z)
        {
        }

        public void ClearObjects()
        {
            m_body = new Matrix[0];
            m_jointBodyA = new int[0];
            m_jointLocal = new Matrix[0];
            m_sbodyPos = new float[0][];
            m_sbodyFaces = new int[0][];
        }

        /// <summary>
        /// Bodies, joints and soft bodies, each section led by its Int32 count (layout of
        /// TransformPhysics.WriteBody / WriteJoint / WriteSoftBody). Replaces all objects.
        /// </summary>
        public void SetObjects(byte[] data)
        {
            ClearObjects();
            using (var r = new BinaryReader(new MemoryStream(data)))
            {
                int n = r.ReadInt32();
                m_body = new Matrix[n];
                for (int i = 0; i < n; i++)
                {
                    r.ReadBytes(1 + 2 + 1 + 12);	// group, pass group, box type, box size
                    Vector3 pos = ReadV3(r);
                    Quaternion q = ReadQ(r);
                    r.ReadBytes(4 + 16 + 1);	// mass, dampings/restitution/friction, mode
                    m_body[i] = Matrix.RotationQuaternion(q) * Matrix.Translation(pos);
                }

                n = r.ReadInt32();
                m_jointBodyA = new int[n];
                m_jointLocal = new Matrix[n];
                for (int i = 0; i < n; i++)
                {
                    r.ReadByte();	// kind
                    m_jointBodyA[i] = r.ReadInt32();
                    r.ReadInt32();	// body B
                    Vector3 pos = ReadV3(r);
                    Quaternion q = ReadQ(r);
                    r.ReadBytes(12 * 6);	// limits and spring constants
                    Matrix m = Matrix.RotationQuaternion(q) * Matrix.Translation(pos);
                    int a = m_jointBodyA[i];
                    m_jointLocal[i] = (0 <= a && a < m_body.Length) ? m * Matrix.Invert(m_body[a]) : m;
                }

                n = r.ReadInt32();
                m_sbodyPos = new float[n][];
                m_sbodyFaces = new int[n][];
                for (int i = 0; i < n; i++)
                {
                    // shape, group, pass group, 3 flags, 2 ints, 2 floats, aero model,
                    // 18 config floats, 4 iteration counts, 3 material floats
                    r.ReadBytes(1 + 1 + 2 + 3 + 8 + 8 + 4 + 18 * 4 + 4 * 4 + 3 * 4);
                    float[] pos = new float[r.ReadInt32()];
                    for (int j = 0; j < pos.Length; j++) pos[j] = r.ReadSingle();
                    int[] faces = new int[r.ReadInt32()];
                    for (int j = 0; j < faces.Length; j++) faces[j] = r.ReadInt32();
                    r.ReadBytes(r.ReadInt32() * 8);	// body anchors
                    r.ReadBytes(r.ReadInt32() * 4);	// pins
                    m_sbodyPos[i] = pos;
                    m_sbodyFaces[i] = faces;
                }
            }
        }

        private static Vector3 ReadV3(BinaryReader r)
        {
            return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        }

        private static Quaternion ReadQ(BinaryReader r)
        {
            return new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        }

        /// <summary>
        /// Nothing moves by itself; always succeeds.
        /// </summary>
        public bool Step(int frame)
        {
            return true;
        }

        /// <summary>
        /// World matrix of a body, 16 floats row by row.
        /// </summary>
        public float[] GetData1(int index)
        {
            return m_body[index].ToArray();
        }

        /// <summary>
        /// Sets the world matrix of a body.
        /// </summary>
        public void SetData1(float[] m, int index)
        {
            m_body[index] = ToMatrix(m);
        }

        /// <summary>
        /// Sets the world matrix of a body without collision effects (the same here).
        /// </summary>
        public void SetData1b(float[] m, int index)
        {
            m_body[index] = ToMatrix(m);
        }

        /// <summary>
        /// Clears forces and velocities of a body; there are none here.
        /// </summary>
        public void SetData1C(int index, bool clear)
        {
        }

        /// <summary>
        /// Applies an impulse and torque to a body; nothing moves here.
        /// </summary>
        public void SetData6(int index, bool local, float ix, float iy, float iz, float tx, float ty, float tz)
        {
        }

        /// <summary>
        /// World matrix of a joint, 16 floats row by row: its creation pose carried along with
        /// body A.
        /// </summary>
        public float[] GetData2(int index)
        {
            int a = m_jointBodyA[index];
            Matrix m = (0 <= a && a < m_body.Length) ? m_jointLocal[index] * m_body[a] : m_jointLocal[index];
            return m.ToArray();
        }

        public void NormalizeJoint()
        {
        }

        /// <summary>
        /// Node positions of a soft body, x, y, z per node.
        /// </summary>
        public float[] GetData4(int index)
        {
            return (float[])m_sbodyPos[index].Clone();
        }

        /// <summary>
        /// Node normals of a soft body, x, y, z per node: the normalized sum of the normals of the
        /// triangles around each node (zero for a node in no triangle).
        /// </summary>
        public float[] GetData5(int index)
        {
            float[] p = m_sbodyPos[index];
            int[] f = m_sbodyFaces[index];
            int cnt = p.Length / 3;
            var n = new Vector3[cnt];
            for (int i = 0; i + 2 < f.Length; i += 3)
            {
                int a = f[i], b = f[i + 1], c = f[i + 2];
                if (a < 0 || b < 0 || c < 0 || a >= cnt || b >= cnt || c >= cnt) continue;
                Vector3 pa = new Vector3(p[a * 3], p[a * 3 + 1], p[a * 3 + 2]);
                Vector3 pb = new Vector3(p[b * 3], p[b * 3 + 1], p[b * 3 + 2]);
                Vector3 pc = new Vector3(p[c * 3], p[c * 3 + 1], p[c * 3 + 2]);
                Vector3 fn = Vector3.Cross(pb - pa, pc - pa);
                n[a] += fn;
                n[b] += fn;
                n[c] += fn;
            }
            float[] ret = new float[cnt * 3];
            for (int i = 0; i < cnt; i++)
            {
                if (n[i] != Vector3.Zero) n[i].Normalize();
                ret[i * 3] = n[i].X;
                ret[i * 3 + 1] = n[i].Y;
                ret[i * 3 + 2] = n[i].Z;
            }
            return ret;
        }

        /// <summary>
        /// Moves a soft-body node (a pinned vertex).
        /// </summary>
        public void SetData4(int index, int node, float x, float y, float z)
        {
            float[] p = m_sbodyPos[index];
            p[node * 3] = x;
            p[node * 3 + 1] = y;
            p[node * 3 + 2] = z;
        }

        /// <summary>
        /// Moves a soft-body node to a fixed place; the flag makes no difference here.
        /// </summary>
        public void SetData4b(int index, int node, float x, float y, float z, bool fix)
        {
            SetData4(index, node, x, y, z);
        }

        /// <summary>
        /// Attaches a soft-body node to a body; the node keeps its place here.
        /// </summary>
        public void SetData5(int index, int node, int body)
        {
        }

        private static Matrix ToMatrix(float[] m)
        {
            Matrix r = new Matrix();
            r.set_Rows(0, new Vector4(m[0], m[1], m[2], m[3]));
            r.set_Rows(1, new Vector4(m[4], m[5], m[6], m[7]));
            r.set_Rows(2, new Vector4(m[8], m[9], m[10], m[11]));
            r.set_Rows(3, new Vector4(m[12], m[13], m[14], m[15]));
            return r;
        }

        public void Dispose()
        {
            ClearObjects();
        }
    }
}
