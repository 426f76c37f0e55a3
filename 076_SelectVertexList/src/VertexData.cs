/*
 * Row model for the vertex grid. The constructor copies one model vertex's index, position,
 * normal, edge scale, UV, deform flags, bone names, weights and SDEF vectors into flat fields, so
 * that data binding creates one grid column per public property. It also works out BDEF1, BDEF2
 * and BDEF4 flags from which bone slots are filled, and a Sum of the weights whose slot has a
 * bone, both of which MainForm reads to color rows. MainForm looks up several of these properties
 * by column name as strings, so renaming them breaks those lookups.
 */
using System;

using PEPlugin.Pmx;

namespace SelectVertexList
{
    public partial class MainForm
    {
        /// <summary>
        /// Nested and private, so only MainForm's grid uses it; every value is copied at
        /// construction and nothing is written back to the model.
        /// </summary>
        private class VertexData
        {
            private int _Index;
            private float _PositionX;
            private float _PositionY;
            private float _PositionZ;
            private float _NormalX;
            private float _NormalY;
            private float _NormalZ;
            private float _EdgeScale;
            private float _U;
            private float _V;
            private bool _SDEF;
            private bool _QDEF;
            private string _BoneName1;
            private string _BoneName2;
            private string _BoneName3;
            private string _BoneName4;
            private float _Weight1;
            private float _Weight2;
            private float _Weight3;
            private float _Weight4;
            private float _SDEF_C_X;
            private float _SDEF_C_Y;
            private float _SDEF_C_Z;
            private float _SDEF_R0_X;
            private float _SDEF_R0_Y;
            private float _SDEF_R0_Z;
            private float _SDEF_R1_X;
            private float _SDEF_R1_Y;
            private float _SDEF_R1_Z;
            /// <summary>
            /// Total of the weights whose bone slot is not empty, compared with 1 to flag
            /// incomplete weighting.
            /// </summary>
            private float _Sum;
            private bool _BDEF1;
            private bool _BDEF2;
            private bool _BDEF4;

            /// <summary>
            /// Order matters here: SDEF, QDEF and the bone names must be set before the Check
            /// methods run, because those methods read the copied properties rather than the
            /// vertex.
            /// </summary>
            public VertexData(int Index, IPXVertex Vertex)
            {
                this.Index = Index;
                this.PositionX = Vertex.Position.X;
                this.PositionY = Vertex.Position.Y;
                this.PositionZ = Vertex.Position.Z;
                this.NormalX = Vertex.Normal.X;
                this.NormalY = Vertex.Normal.Y;
                this.NormalZ = Vertex.Normal.Z;
                this.EdgeScale = Vertex.EdgeScale;
                this.U = Vertex.UV.U;
                this.V = Vertex.UV.V;
                this.SDEF = Vertex.SDEF;
                this.QDEF = Vertex.QDEF;

                // A bone name stays null for an empty slot; the BDEF checks rely on that null, and
                // the grid shows it as a blank cell.
                if (Vertex.Bone1 != null)
                    this.BoneName1 = Vertex.Bone1.Name;

                if (Vertex.Bone2 != null)
                    this.BoneName2 = Vertex.Bone2.Name;

                if (Vertex.Bone3 != null)
                    this.BoneName3 = Vertex.Bone3.Name;

                if (Vertex.Bone4 != null)
                    this.BoneName4 = Vertex.Bone4.Name;

                // For example, bones in slots 1 and 2 only, with neither SDEF nor QDEF set, give
                // BDEF2 true and the other two false, while a third bone gives BDEF4 instead.
                this.BDEF1 = this.CheckBDEF1();
                this.BDEF2 = this.CheckBDEF2();
                this.BDEF4 = this.CheckBDEF4();

                this.Weight1 = Vertex.Weight1;
                this.Weight2 = Vertex.Weight2;
                this.Weight3 = Vertex.Weight3;
                this.Weight4 = Vertex.Weight4;
                this.SDEF_C_X = Vertex.SDEF_C.X;
                this.SDEF_C_Y = Vertex.SDEF_C.Y;
                this.SDEF_C_Z = Vertex.SDEF_C.Z;
                this.SDEF_R0_X = Vertex.SDEF_R0.X;
                this.SDEF_R0_Y = Vertex.SDEF_R0.Y;
                this.SDEF_R0_Z = Vertex.SDEF_R0.Z;
                this.SDEF_R1_X = Vertex.SDEF_R1.X;
                this.SDEF_R1_Y = Vertex.SDEF_R1.Y;
                this.SDEF_R1_Z = Vertex.SDEF_R1.Z;
                // Reads the vertex again rather than the copied fields; both hold the same weights
                // at this point.
                this.Sum = this.SumWeight(Vertex);
            }

            /// <summary>
            /// Weights in empty bone slots are skipped, so a leftover weight in an unused slot does
            /// not count. For example, Bone1 at 0.6, Bone2 at 0.4 and a null Bone3 at 0.2 give 1.0,
            /// which passes MainForm's check.
            /// </summary>
            private float SumWeight(IPXVertex Vertex)
            {
                float Sum = 0.0f;
                if (Vertex.Bone1 != null)
                {
                    Sum += Vertex.Weight1;
                }
                if (Vertex.Bone2 != null)
                {
                    Sum += Vertex.Weight2;
                }
                if (Vertex.Bone3 != null)
                {
                    Sum += Vertex.Weight3;
                }
                if (Vertex.Bone4 != null)
                {
                    Sum += Vertex.Weight4;
                }

                return Sum;
            }

            /// <summary>
            /// The three checks split on whether slots 2 and 3 are filled, so at most one of them
            /// can be true; with SDEF or QDEF set, or slot 1 empty, all three are false. This one
            /// needs slot 1 filled and slot 2 empty, and does not look at slots 3 and 4.
            /// </summary>
            private bool CheckBDEF1()
            {
                if (!this.SDEF 
                    && !this.QDEF 
                    && this.BoneName1 != null 
                    && this.BoneName2 == null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// Needs bones in slots 1 and 2 and an empty slot 3; slot 4 is not looked at.
            /// </summary>
            private bool CheckBDEF2()
            {
                if (!this.SDEF 
                    && !this.QDEF 
                    && this.BoneName1 != null 
                    && this.BoneName2 != null 
                    && this.BoneName3 == null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// Needs bones in slots 1 to 3; slot 4 may be empty, so a vertex with three bones also
            /// counts as BDEF4.
            /// </summary>
            private bool CheckBDEF4()
            {
                if (!this.SDEF 
                    && !this.QDEF 
                    && this.BoneName1 != null 
                    && this.BoneName2 != null 
                    && this.BoneName3 != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            /* vertex index */
            public int Index
            {
                // MainForm reads this back through the Index column to set the host selection and
                // to match rows after a double-click.
                get { return this._Index; }
                set { this._Index = value; }
            }

            /* position */
            public float PositionX
            {
                get { return this._PositionX; }
                set { this._PositionX = value; }
            }

            public float PositionY
            {
                get { return this._PositionY; }
                set { this._PositionY = value; }
            }

            public float PositionZ
            {
                get { return this._PositionZ; }
                set { this._PositionZ = value; }
            }

            /* bone_name */
            public string BoneName1
            {
                // Null when the slot has no bone.
                get { return this._BoneName1; }
                set { this._BoneName1 = value; }
            }

            public string BoneName2
            {
                get { return this._BoneName2; }
                set { this._BoneName2 = value; }
            }

            public string BoneName3
            {
                get { return this._BoneName3; }
                set { this._BoneName3 = value; }
            }

            public string BoneName4
            {
                get { return this._BoneName4; }
                set { this._BoneName4 = value; }
            }

            /* weight_value */
            public float Weight1
            {
                get { return this._Weight1; }
                set { this._Weight1 = value; }
            }

            public float Weight2
            {
                get { return this._Weight2; }
                set { this._Weight2 = value; }
            }

            public float Weight3
            {
                get { return this._Weight3; }
                set { this._Weight3 = value; }
            }

            public float Weight4
            {
                get { return this._Weight4; }
                set { this._Weight4 = value; }
            }

            /* weight_attribute */
            public bool SDEF
            {
                // Read both by the BDEF checks in the constructor and by MainForm's row coloring.
                get { return this._SDEF; }
                set { this._SDEF = value; }
            }

            public bool QDEF
            {
                get { return this._QDEF; }
                set { this._QDEF = value; }
            }

            public bool BDEF1
            {
                // Derived in the constructor rather than read from the vertex; setting SDEF, QDEF
                // or the bone names later does not re-run the check.
                get { return this._BDEF1; }
                set { this._BDEF1 = value; }
            }

            public bool BDEF2
            {
                get { return this._BDEF2; }
                set { this._BDEF2 = value; }
            }

            public bool BDEF4
            {
                get { return this._BDEF4; }
                set { this._BDEF4 = value; }
            }

            /* e.t.c. */
            public float NormalX
            {
                get { return this._NormalX; }
                set { this._NormalX = value; }
            }

            public float NormalY
            {
                get { return this._NormalY; }
                set { this._NormalY = value; }
            }

            public float NormalZ
            {
                get { return this._NormalZ; }
                set { this._NormalZ = value; }
            }

            public float EdgeScale
            {
                get { return this._EdgeScale; }
                set { this._EdgeScale = value; }
            }

            public float U
            {
                get { return this._U; }
                set { this._U = value; }
            }

            public float V
            {
                get { return this._V; }
                set { this._V = value; }
            }

            public float SDEF_C_X
            {
                get { return this._SDEF_C_X; }
                set { this._SDEF_C_X = value; }
            }

            public float SDEF_C_Y
            {
                get { return this._SDEF_C_Y; }
                set { this._SDEF_C_Y = value; }
            }

            public float SDEF_C_Z
            {
                get { return this._SDEF_C_Z; }
                set { this._SDEF_C_Z = value; }
            }

            public float SDEF_R0_X
            {
                get { return this._SDEF_R0_X; }
                set { this._SDEF_R0_X = value; }
            }

            public float SDEF_R0_Y
            {
                get { return this._SDEF_R0_Y; }
                set { this._SDEF_R0_Y = value; }
            }

            public float SDEF_R0_Z
            {
                get { return this._SDEF_R0_Z; }
                set { this._SDEF_R0_Z = value; }
            }

            public float SDEF_R1_X
            {
                get { return this._SDEF_R1_X; }
                set { this._SDEF_R1_X = value; }
            }

            public float SDEF_R1_Y
            {
                get { return this._SDEF_R1_Y; }
                set { this._SDEF_R1_Y = value; }
            }

            public float SDEF_R1_Z
            {
                get { return this._SDEF_R1_Z; }
                set { this._SDEF_R1_Z = value; }
            }

            public float Sum
            {
                // Set once from SumWeight; changing the weights through their setters does not
                // update it.
                get { return this._Sum; }
                set { this._Sum = value; }
            }
        }

    }
}
