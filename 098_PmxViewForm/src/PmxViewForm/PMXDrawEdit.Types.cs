/*
 * Declares the nested types the PMXDrawEdit editor view uses: mode enumerations, factories for
 * context-menu handlers, origin-relative transform helpers, update flags, extension-edit state,
 * and a per-morph vertex lookup built from a model. Each handler factory captures a mode or axis
 * in a closure that later sets HandleMode or reads the current HandleObject rotation.
 * SequenceOriginData gives origin-relative results only after SetOrigin has run, either directly
 * or through the ref constructor; the parameterless constructor leaves its matrices at their
 * default values. KnifeEditMorphData.CreateData builds a snapshot of vertex and UV morph
 * membership, keyed by vertex object and mapping each vertex to the index its morph offset used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX;
using SlimDX.Direct3D9;

using PmxLib;
using PmxEditor;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Threading;

namespace PmxViewForm
{
    internal partial class PMXDrawEdit : PMXDraw
    {
        public enum OperateModeType { None, Select, EditHandle, WeightMapping, EditKnife, EditExtension, EditDrag, MoveXY, MoveZ, PcDistance, }
        public enum HandleModeType { None, MRS_Move, MRS_Rotate, MRS_Scale, Move, Rotate, Rotate_Org, Scale, Scale_Org, UbMove, UbMoveA, UbMoveB, }
        public enum UVObjectType { UV, UVA1XY, UVA1ZW, UVA2XY, UVA2ZW, UVA3XY, UVA3ZW, UVA4XY, UVA4ZW, }
        public enum VFrameSelected_BoneType { Cmp, To, Parent, Fix, Local, ToParent, }

        public enum ExtensionModeType
        {
            VertexFace, Vertex, Face,
            BoneSeries, Bone, BoneRelation, BoneType,
            BodyJoint, Body, BodyToBone, BodyMode, BodyKind, BodyGroup,
            Joint, JointToBody,
            Wind
        }


        #region Setting


        // ハンドルのコンテキストメニューでモードを設定するイベントを作成する
        private EventHandler CreateHandleModeHandler(HandleModeType mode)
        {
            // The returned handler sets the mode, closes the drop-down menu and then redraws. Any
            // exception is swallowed, so a failing menu action does not stop the view.
            return (sender, e) =>
            {
                try
                {
                    HandleMode = mode;
                    HandleContextMenu.DropMenu.Close();
                    UpdateDraw();
                }
                catch (Exception) { }
            };
        }

        // ハンドルの回転を適用した軸ベクトルをコピーするイベントを作成する
        private EventHandler CreateVectorCopyHandler(Vector3 axis)
        {
            return (sender, e) =>
            {
                try
                {
                    // Only the rotation part is used, and TransformNormal ignores translation. For
                    // example, axis (1,0,0) under a 90° rotation about Y becomes about (0,0,-1).
                    Matrix m = HandleObject.Rotation;
                    Vector3 a;
                    Vector3.TransformNormal(ref axis, ref m, out a);
                    PmxVectorCopy.Copy(new PmxValueData(a));
                }
                catch (Exception) { }
            };
        }
        #endregion

        #region SequenceOriginData
        public class SequenceOriginData
        {
            public Matrix M0 { get; set; }
            public Matrix M1 { get; set; }

            public Matrix M0_Mirror { get; set; }
            public Matrix M1_Mirror { get; set; }


            public SequenceOriginData() { }

            public SequenceOriginData(ref Vector3 org)
            {
                this.SetOrigin(ref org);
            }

            public void SetOrigin(ref Vector3 org)
            {
                // M0 shifts points so that org lands on the world origin, and M1 shifts them back.
                this.M0 = Matrix.Translation( -org);
                this.M1 = Matrix.Translation( org);

                Vector3 org_m = org;
                // The mirror matrices use the origin reflected across X=0. For example, org
                // (2,1,3) gives the mirror origin (-2,1,3).
                org_m.X = -org_m.X;

                this.M0_Mirror = Matrix.Translation( -org_m);
                this.M1_Mirror = Matrix.Translation( org_m);
            }

            public Matrix GetTransformWithOrigin(ref Matrix m)
            {
                // With SlimDX row-vector order, a point is first shifted by -org, then transformed
                // by m, then shifted back, so m acts around org. For example, a uniform scale of 2
                // about org (1,0,0) maps (2,0,0) to (3,0,0).
                return this.M0 * m * this.M1;
            }

            public Matrix GetTransformWithOrigin_Mirror(ref Matrix m)
            {
                // Works the same way as GetTransformWithOrigin but pivots on the X-mirrored
                // origin.
                return this.M0_Mirror * m * this.M1_Mirror;
            }
        }
        #endregion

        #region record_update_index
        /// <summary>
        /// Holds one flag for each element category. Both constructors assign all five flags, and
        /// the parameterless one clears every flag to false through Clear.
        /// </summary>
        public class UpdateSequenceFlags
        {
            public bool Vertex { get; set; }
            public bool Bone { get; set; }
            public bool Body { get; set; }
            public bool Joint { get; set; }
            public bool AnchorVertex { get; set; }

            public UpdateSequenceFlags()
            {
                this.Clear();
            }
            public UpdateSequenceFlags(bool vertex, bool bone, bool body, bool joint, bool anchor)
            {
                this.Vertex = vertex;
                this.Bone = bone;
                this.Body = body;
                this.Joint = joint;
                this.AnchorVertex = anchor;
            }

            public void Clear()
            {
                this.Vertex = false;
                this.Bone = false;
                this.Body = false;
                this.Joint = false;
                this.AnchorVertex = false;
            }
        }
        #endregion

        #region extension_edit
        /// <summary>
        /// Holds the state of one extension edit. A new instance has no undo buffer, the edit is
        /// not started, the start position is (0,0), the lists are empty and the bone backup array
        /// has length zero. EditIndex and NoMove keep their defaults of 0 and false.
        /// </summary>
        public class ExtensionEditParameter
        {
            public LegacyUndoBuffer UndoBuffer;
            
            public bool IsEditStart;
            public Point StartPos;
            
            public int EditIndex;
            public bool NoMove;

            public List<int> VertexList;

            public List<int> BoneList;
            public PmxBone[] BoneBackup;

            public List<int> BodyList;

            public ExtensionEditParameter()
            {
                UndoBuffer = null;

                IsEditStart = false;
                StartPos = new Point(0, 0);
                
                // The capacity of 3 is only an initial size, and the list can grow beyond it.
                VertexList = new List<int>(3);

                BoneList = new List<int>();
                BoneBackup = new PmxBone[0];

                BodyList = new List<int>();
            }
        }

        public class ExtensionEditEventArgs : EventArgs
        {
            public int[] Indeices;
        }
        #endregion

        #region knife_cut_task
        /// <summary>
        /// Records, for one morph, which vertex objects it touches and the vertex index each offset
        /// referred to.
        /// </summary>
        private class KnifeEditMorphData
        {
            public int MorphIndex { get; private set; }
            public PmxMorph.OffsetKind Kind { get; private set; }

            public Dictionary<PmxVertex, int> VertexTable { get; private set; }

            public KnifeEditMorphData()
            {
                this.VertexTable = new Dictionary<PmxVertex, int>();
            }

            public static KnifeEditMorphData[] CreateData(Pmx pmx)
            {
                // The capacity equals the morph count as an upper bound. Only vertex and UV morphs
                // add entries, so the result can be shorter, and MorphIndex keeps each entry's
                // position in MorphList.
                var result = new List<KnifeEditMorphData>(pmx.MorphList.Count);

                for (int i = 0, iend = pmx.MorphList.Count; i < iend; i++)
                {
                    var source = pmx.MorphList[i];
                    KnifeEditMorphData data = null;

                    switch (source.Kind)
                    {
                        case PmxMorph.OffsetKind.Vertex:
                            data = new KnifeEditMorphData
                            {
                                MorphIndex = i,
                                Kind = source.Kind,
                            };
                            foreach (PmxVertexMorph v in source.OffsetList)
                            {
                                var vertex = CP.SafeGet(pmx.VertexList, v.Index);
                                // Offsets whose lookup yields null are skipped. If a vertex
                                // appears in more than one offset, only the index from its first
                                // offset is kept.
                                if (vertex != null && !data.VertexTable.ContainsKey(vertex))
                                {
                                    data.VertexTable.Add(vertex, v.Index);
                                }
                            }
                            result.Add(data);
                            break;
                        // All five UV kinds share this branch, and their offsets are read as
                        // PmxUVMorph with the same vertex-table rules as vertex morphs.
                        case PmxMorph.OffsetKind.UV:
                        case PmxMorph.OffsetKind.AdditionalUV1:
                        case PmxMorph.OffsetKind.AdditionalUV2:
                        case PmxMorph.OffsetKind.AdditionalUV3:
                        case PmxMorph.OffsetKind.AdditionalUV4:
                            data = new KnifeEditMorphData
                            {
                                MorphIndex = i,
                                Kind = source.Kind,
                            };
                            foreach (PmxUVMorph v in source.OffsetList)
                            {
                                var vertex = CP.SafeGet(pmx.VertexList, v.Index);
                                if (vertex != null && !data.VertexTable.ContainsKey(vertex))
                                {
                                    data.VertexTable.Add(vertex, v.Index);
                                }
                            }
                            result.Add(data);
                            break;
                        // Other morph kinds produce no entry, so they are absent from the returned
                        // array.
                        default:
                            break;
                    }
                }

                return result.ToArray();
            }
        }
        #endregion
    }
}
