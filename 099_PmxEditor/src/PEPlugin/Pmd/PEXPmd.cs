/*
 * Holds an editable model in which vertices, faces, bones, IK chains, expressions, bodies and
 * joints refer to each other by object instead of by list index, and moves data between that form
 * and the index-based PEPmd form. FromPEPmd builds the objects in dependency order: bones first,
 * then vertices that point at bones, materials whose faces point at vertices, then IK chains,
 * expressions, display frames, toon names, rigid bodies and finally joints that point at bodies.
 * An index that does not resolve is dropped, or replaced by null or a fallback element. Normalize
 * and Normalize2 later repair links that point outside the model's own lists, and ToPmd and
 * FromPmd pass the whole conversion to PEXPmdConvert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using PmxLib;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// Keeps each model part in a private field; the list properties hand out these same list
    /// objects, so callers edit the model in place. Clear empties the lists without replacing them,
    /// while FromPmd swaps them for new ones.
    /// </summary>
    internal class PEXPmd : IPEXPmd, ICloneable
    {
        ///////////////////////////////////////////////////////////////////////

        static float CurrentVersion = 1.0f;

        ///////////////////////////////////////////////////////////////////////

        private IPEHeader   m_header;
        private List<IPEXVertex> m_vertex;
        private List<IPEXMaterial>
                            m_material;
        private List<IPEXBone> m_bone;
        private List<IPEXIK> m_IK;
        private List<IPEXExpression>
                            m_expression;
        private List<IPEXExpression>
                            m_frameExpression;
        private List<IPEXFrameBone>
                            m_frameBone;
        /// <summary>
        /// Fixed-length array of ToonCount names, filled with defaults by Initialize and with empty
        /// strings by Clear; FromPEPmd and FromPEXPmd copy only as many names as both arrays hold.
        /// </summary>
        private string[]    m_toonName;
        private List<IPEXBody> m_body;
        private List<IPEXJoint>
                            m_joint;

        /// <summary>コンストラクタ</summary>
        public PEXPmd()
        {
            Initialize();
        }

        /// <summary>
        /// Copy constructor used by Clone: starts from a fresh Initialize state, then takes a
        /// cloned header and new lists holding the same element objects as pex.
        /// </summary>
        public PEXPmd( PEXPmd pex ) : this()
        {
            FromPEXPmd(pex);
        }

        /// <summary>
        /// Builds the object-linked model from an index-based model by way of FromPEPmd.
        /// </summary>
        public PEXPmd( PEPmd pe ) : this()
        {
            FromPEPmd(pe);
        }

        /// <summary>
        /// Length of the toon name array created by Initialize and Clear.
        /// </summary>
        private const int ToonCount = 10;

        /// <summary>
        /// Creates the header and every list from scratch, so any list reference a caller held
        /// before no longer belongs to this model.
        /// </summary>
        public void Initialize()
        {
            m_header = new PEHeader();
            m_header.Version = CurrentVersion;

            m_vertex = new List<IPEXVertex>();
            m_material = new List<IPEXMaterial>();
            m_bone = new List<IPEXBone>();
            m_IK = new List<IPEXIK>();
            m_expression = new List<IPEXExpression>();
            m_frameExpression = new List<IPEXExpression>();
            m_frameBone = new List<IPEXFrameBone>();
            m_toonName = new string[ ToonCount ];
            for ( int i = 0; i < ToonCount; i++ )
            {
                m_toonName[i] = PmxEditor.PMD_ToonName.GetDefaultToonName( i );
            }
            m_body = new List<IPEXBody>();
            m_joint = new List<IPEXJoint>();

            // The primitive builder is bound to this instance; FromPmd replaces the lists but
            // keeps this builder.
            Primitive = new PEXPrimitiveBuilder( this );
        }

        /// <summary>
        /// Converts an index-based model into this one, cloning each source element and replacing
        /// every index it holds with a reference to the element created for that index.
        /// </summary>
        public void FromPEPmd( PEPmd pe )
        {
            // Clear empties the lists in place and sets every toon name to an empty string, so
            // toon names not covered by pe stay empty rather than default.
            Clear();

            Header = (IPEHeader)pe.Header.Clone();

            // ボーンは先に作る必要あり
            var boneTable = new Dictionary<int, PEXBone>();
            // boneTable maps a source bone index to its new bone; later sections resolve indices
            // through ContainsKey, so an index of -1 or one past the end simply fails to resolve.
            var boneCount = pe.Bone.Count;
            for ( int i = 0; i < boneCount; i++ )
            {
                PEXBone newbone = new PEXBone((PEBone)pe.Bone[i].Clone());
                boneTable.Add( i, newbone );
                Bone.Add( newbone );
            }
            // Second pass: every bone already exists here, so links to bones later in the list can
            // resolve.
            for (int i = 0; i < boneCount; i++)
            {
                IPEBone oldbone = (PEBone)pe.Bone[i];
                IPEXBone newbone = (PEXBone)Bone[i];

                // A parent index outside the table, such as -1, leaves Parent null; index 0 is
                // accepted, so a bone can have the first bone as parent.
                newbone.Parent = null;
                if ( boneTable.ContainsKey( oldbone.Parent ) )
                    newbone.Parent = boneTable[ oldbone.Parent ];

                // To requires an index above 0, so a source value of 0 means no target here: To =
                // 0 gives null, To = 5 gives bone 5 when there are more than five bones.
                newbone.To = null;
                if ( oldbone.To > 0 && boneTable.ContainsKey( oldbone.To ) )
                    newbone.To = boneTable[ oldbone.To ];

                newbone.IKParent = null;
                newbone.RotationRatio = 0;
                // The source IKParent integer means different things depending on the bone kind,
                // and the branches below read it accordingly.
                var kind = newbone.Kind;
                if( kind == BoneKind.回転付与 )
                {   // 回転付与だけは例外
                    newbone.IKParent = null;
                    // For this kind the integer is a ratio, not a bone index, so it is copied into
                    // RotationRatio unchanged; a value of 30 becomes RotationRatio 30 and IKParent
                    // stays null.
                    newbone.RotationRatio = oldbone.IKParent;
                }
                else if( kind == BoneKind.IK影響下 || kind == BoneKind.IK接続先 )
                {
                    // For these two kinds index 0 is a valid IK parent, unlike in the final
                    // branch.
                    if ( boneTable.ContainsKey( oldbone.IKParent ) )
                        newbone.IKParent = boneTable[ oldbone.IKParent ];
                }
                else
                {
                    // Other kinds treat 0 as no IK parent: IKParent = 0 gives null, IKParent = 3
                    // gives bone 3 if it exists.
                    if( oldbone.IKParent > 0 && boneTable.ContainsKey( oldbone.IKParent ) )
                        newbone.IKParent = boneTable[ oldbone.IKParent ];
                }

                // Bones whose PmxBone flags ask for added rotation or movement also get
                // RefAddParent pointed at the new bone at AddParent; the casts need both the
                // source and the new bones to be PmxBone instances.
                if( ((PmxLib.PmxBone)pe.Bone[i]).GetFlag( PmxLib.PmxBone.BoneFlags.付与回転 )
                 || ((PmxLib.PmxBone)pe.Bone[i]).GetFlag( PmxLib.PmxBone.BoneFlags.付与移動 ) )
                {
                    var addp = ((PmxLib.PmxBone)pe.Bone[i]).AddParent;
                    if ( CP.InRange( Bone, addp ) )
                        ((PmxLib.PmxBone)Bone[i]).RefAddParent = (PmxLib.PmxBone)Bone[addp];
                }
            }

            // 頂点リストと材質リストで使われる頂点
            var vertexTable = new Dictionary<int, PEXVertex>();
            // boneCount is reused here as the vertex count, and below as the count of each later
            // list.
            boneCount = pe.Vertex.Count;
            for ( int i = 0; i < boneCount; i++ )
            {
                PEVertex oldvtx = (PEVertex)pe.Vertex[i].Clone();
                PEXVertex newvtx = new PEXVertex(oldvtx);
                vertexTable.Add( i, newvtx );
                // Bone indices that fail to resolve leave Bone1 or Bone2 null, since the PEXVertex
                // constructor starts both as null.
                if ( boneTable.ContainsKey( ((IPEVertex)oldvtx).Bone1 ) )
                    ((IPEXVertex)newvtx).Bone1 = boneTable[((IPEVertex)oldvtx).Bone1];
                if ( boneTable.ContainsKey( ((IPEVertex)oldvtx).Bone2 ) )
                    ((IPEXVertex)newvtx).Bone2 = boneTable[((IPEVertex)oldvtx).Bone2];

                Vertex.Add( newvtx );
            }

            // 材質リストの面頂点リストを作る
            int fvpos = 0;
            // fvpos walks the single flat face index list of pe; each material consumes the next
            // FaceVertexCount entries, three per triangle.
            int materialCount = pe.Material.Count;
            for ( int i = 0; i < materialCount; i++ )
            {
                IPEXMaterial newmat = new PEXMaterial((PEMaterial)pe.Material[i].Clone());
                newmat.Faces.Clear();
                // With FaceVertexCount 6 and then 3, material 0 reads entries 0 to 5 as two
                // triangles and material 1 reads entries 6 to 8; fvpos carries over from one
                // material to the next.
                for( int end = fvpos + pe.Material[i].FaceVertexCount; fvpos < end; fvpos += 3 )
                {
                    var v1 = pe.Face[fvpos + 0];
                    var v2 = pe.Face[fvpos + 1];
                    var v3 = pe.Face[fvpos + 2];
                    // A triangle with any unresolvable vertex index is dropped, but fvpos still
                    // advances, so the triangles after it stay aligned.
                    if (   vertexTable.ContainsKey( v1 )
                        && vertexTable.ContainsKey( v2 )
                        && vertexTable.ContainsKey( v3 ) )
                    {
                        var newface = new PEXFace();
                        newface.Vertex1 = vertexTable[v1];
                        newface.Vertex2 = vertexTable[v2];
                        newface.Vertex3 = vertexTable[v3];
                        newmat.Faces.Add( newface );
                    }
                }

                Material.Add( newmat );
            }

            // IKリスト
            boneCount = pe.IK.Count;
            for ( int i = 0; i < boneCount; i++ )
            {
                IPEIK oldik = (PEIK)pe.IK[i].Clone();
                IPEXIK newik = new PEXIK(oldik as PEIK);
                // An IK entry is kept only when both its IK bone and its target resolve; otherwise
                // the whole entry is left out, which shifts the positions of the later IK entries.
                if( boneTable.ContainsKey( oldik.IK ) )
                {
                    newik.IK = boneTable[oldik.IK];
                    if( boneTable.ContainsKey( oldik.Target ) )
                    {
                        newik.Target = boneTable[oldik.Target];
                        newik.Links.Clear();
                        int count = oldik.Links.Count;
                        for ( int bi = 0; bi < count; bi++ )
                        {
                            var link = oldik.Links[bi];
                            // Unresolvable link indices are skipped, so the chain can get shorter
                            // but keeps its order.
                            if ( boneTable.ContainsKey( link ) )
                            {
                                newik.Links.Add( boneTable[link] );
                            }
                        }
                        IK.Add( newik );
                    }
                }
            }

            // 表情リスト
            boneCount = pe.Expression.Count;
            for ( int i = 0; i < boneCount; i++ )
            {
                IPEExpression oldex = (PEExpression)pe.Expression[i].Clone();
                IPEXExpression newex = new PEXExpression(oldex as PEExpression);
                newex.Offsets.Clear();
                int count = oldex.Offsets.Count;
                for ( int oi = 0; oi < count; oi++ )
                {
                    PEExpressionOffset off = (PEExpressionOffset)oldex.Offsets[oi].Clone();
                    // Offset indices are vertex indices; an offset whose vertex does not exist is
                    // dropped, while the expression itself is always added, even if it ends with
                    // no offsets.
                    int vid = off.Index;
                    if ( vertexTable.ContainsKey( vid ) )
                    {
                        IPEXExpressionOffset newoff = new PEXExpressionOffset(off);
                        newoff.Vertex = vertexTable[vid];
                        newex.Offsets.Add( newoff );
                    }
                }
                Expression.Add( newex );
            }
            // Every source expression was added, so position i here matches index i in pe, and
            // frame expression indices can be resolved directly.
            var exTable = new Dictionary<int, PEXExpression>();
            boneCount = Expression.Count;
            for ( int i = 0; i < boneCount; i++ )
            {
                exTable.Add( i, (PEXExpression)Expression[i] );
            }

            // 表示枠表情リスト
            boneCount = pe.FrameExpression.Count;
            for ( int i = 0; i < boneCount; i++ )
            {
                // Frame entries are expression indices; unknown ones are skipped.
                int oldex = pe.FrameExpression[i];
                if ( exTable.ContainsKey( oldex ) )
                {
                    FrameExpression.Add( exTable[oldex] );
                }
            }

            // 表示枠リスト
            boneCount = pe.FrameBone.Count;
            for ( int i = 0; i < boneCount; i++ )
            {
                IPEFrameBone oldframe = (PEFrameNode)pe.FrameBone[i].Clone();
                IPEXFrameBone newframe = new PEXFrameBone(oldframe as PEFrameNode);
                newframe.Bones.Clear();
                int count = oldframe.Bones.Count;
                for ( int bi = 0; bi < count; bi++ )
                {
                    var link = oldframe.Bones[bi];
                    // Unresolvable bone indices are left out of the display frame.
                    if ( boneTable.ContainsKey( link ) )
                    {
                        newframe.Bones.Add( boneTable[link] );
                    }
                }
                FrameBone.Add( newframe );
            }

            // toon
            boneCount = Math.Min( pe.ToonName.Length, ToonName.Length );
            // Copies only as many toon names as both arrays can hold, so a longer source list is
            // cut to ToonCount.
            for ( int i = 0; i < boneCount; i++ )
            {
                ToonName[i] = pe.ToonName[i];
            }

            // 剛体リスト
            boneCount = pe.Body.Count;
            for ( int i = 0; i < boneCount; i++ )
            {
                IPEBody oldbody = (PEBody)pe.Body[i].Clone();
                IPEXBody newbody = new PEXBody(oldbody as PEBody);
                // A body whose bone index does not resolve keeps a null Bone.
                newbody.Bone = null;
                if ( boneTable.ContainsKey( oldbody.Bone ) )
                {
                    newbody.Bone = boneTable[oldbody.Bone];
                }
                Body.Add( newbody );
            }
            var bodyTable = new Dictionary<int, PEXBody>();
            boneCount = Body.Count;
            for ( int i = 0; i < boneCount; i++ )
            {
                bodyTable.Add( i, (PEXBody)Body[i] );
            }
            // Fallback for joints: an unresolvable body index points to the first body, or to null
            // when there are no bodies.
            PEXBody nullbody = null;
            if ( Body.Count > 0 )
            {
                nullbody = (PEXBody)Body[0];
            }

            // ジョイントリスト
            boneCount = pe.Joint.Count;
            for ( int i = 0; i < boneCount; i++ )
            {
                PEJoint oldj = (PEJoint)pe.Joint[i].Clone();
                IPEXJoint joint = new PEXJoint(oldj as PEJoint);
                var A = ((IPEJoint)oldj).BodyA;
                var B = ((IPEJoint)oldj).BodyB;
                // With three bodies, BodyA = 1 gives body 1, while BodyA = 7 gives body 0.
                joint.BodyA = nullbody;
                if ( bodyTable.ContainsKey( A ) )
                {
                    joint.BodyA = bodyTable[A];
                }
                joint.BodyB = nullbody;
                if ( bodyTable.ContainsKey( B ) )
                {
                    joint.BodyB = bodyTable[B];
                }

                Joint.Add( joint );
            }
        }

        /// <summary>
        /// Copies pex into this model without cloning the elements: the lists are refilled with the
        /// same objects, so a change to a vertex or bone shows in both models. Only the header is
        /// cloned, and toon names are copied up to the shorter length.
        /// </summary>
        public void FromPEXPmd( PEXPmd pex )
        {
            Header = (IPEHeader)pex.Header.Clone();

            // Lists are cleared in place rather than replaced, so references obtained earlier from
            // the list properties remain this model's lists.
            Vertex.Clear();
            var count = pex.Vertex.Count;
            for (int i = 0; i < count; i++)
            {
                Vertex.Add(pex.Vertex[i]);
            }

            Material.Clear();
            count = pex.Material.Count;
            for (int i = 0; i < count; i++)
            {
                Material.Add(pex.Material[i]);
            }

            Bone.Clear();
            count = pex.Bone.Count;
            for (int i = 0; i < count; i++)
            {
                Bone.Add(pex.Bone[i]);
            }

            IK.Clear();
            count = pex.IK.Count;
            for (int i = 0; i < count; i++)
            {
                IK.Add(pex.IK[i]);
            }

            Expression.Clear();
            count = pex.Expression.Count;
            for (int i = 0; i < count; i++)
            {
                Expression.Add(pex.Expression[i]);
            }

            FrameExpression.Clear();
            count = pex.FrameExpression.Count;
            for (int i = 0; i < count; i++)
            {
                FrameExpression.Add(pex.FrameExpression[i]);
            }

            FrameBone.Clear();
            count = pex.FrameBone.Count;
            for (int i = 0; i < count; i++)
            {
                FrameBone.Add(pex.FrameBone[i]);
            }

            count = Math.Min(ToonName.Length, pex.ToonName.Length);
            for (int i = 0; i < count; i++)
            {
                ToonName[i] = pex.ToonName[i];
            }

            Body.Clear();
            count = pex.Body.Count;
            for (int i = 0; i < count; i++)
            {
                Body.Add(pex.Body[i]);
            }

            Joint.Clear();
            count = pex.Joint.Count;
            for (int i = 0; i < count; i++)
            {
                Joint.Add(pex.Joint[i]);
            }
        }

        /// <summary>
        /// 全部のリストをクリアする。ただし各種リストのインスタンスは作り替えられないので注意
        /// </summary>
        public void Clear()
        {
            // Resets the header fields in place; the header object itself is kept.
            m_header.Version = CurrentVersion;
            m_header.ModelName = "";
            m_header.ModelNameE = "";
            m_header.Comment = "";
            m_header.CommentE = "";

            m_vertex.Clear();
            m_material.Clear();
            m_bone.Clear();
            m_IK.Clear();
            m_expression.Clear();
            m_frameExpression.Clear();
            m_frameBone.Clear();
            // Unlike the lists, the toon name array is replaced, so an array obtained earlier from
            // ToonName is no longer the model's array; its entries become empty strings, not the
            // defaults set by Initialize.
            m_toonName = new string[ToonCount];
            for (int i = 0; i < ToonCount; i++)
                m_toonName[i] = "";
            m_body.Clear();
            m_joint.Clear();
        }


        /// <summary>
        /// pxdのデータに不陸があった場合に整理して使えるようにする。
        /// </summary>
        public static void Normalize(PEXPmd pex)
        {
            // Every check below works by membership: a reference counts as valid only if it points
            // at an element held in this model's own list, so links to removed or foreign elements
            // are found.
            int count = pex.Vertex.Count;
            // Maps each vertex to its position; a vertex that appears twice in the list makes Add
            // throw an ArgumentException.
            var vtxIdx = new Dictionary<IPEXVertex, int>(count);
            for (int vi = 0; vi < count; vi++)
            {
                vtxIdx.Add(pex.Vertex[vi], vi);
            }

            // 材質リストの面頂点リストのうち、使えない位置の頂点を削除する
            count = pex.Material.Count;
            for (int mi = 0; mi < count; mi++)
            {
                var faceList = pex.Material[mi].Faces;
                // Iterates backward so that RemoveAt does not shift entries that are still to be
                // checked.
                for (int fi = faceList.Count - 1; fi >= 0; fi--)
                {
                    var v1 = faceList[fi].Vertex1;
                    var v2 = faceList[fi].Vertex2;
                    var v3 = faceList[fi].Vertex3;
                    if (   v1 == null || v2 == null || v3 == null
                        || !vtxIdx.ContainsKey(v1) || !vtxIdx.ContainsKey(v2) || !vtxIdx.ContainsKey(v3) )
                    {
                        faceList.RemoveAt(fi);
                    }
                }
            }

            // Offsets pointing at a vertex outside the list are removed; an expression can end up
            // with no offsets, which Normalize2 then handles.
            count = pex.Expression.Count;
            for (int ei = 0; ei < count; ei++)
            {
                var exp = pex.Expression[ei];
                for (int oi = exp.Offsets.Count - 1; oi >= 0; oi--)
                {
                    if (!vtxIdx.ContainsKey(exp.Offsets[oi].Vertex))
                    {
                        exp.Offsets.RemoveAt(oi);
                    }
                }
            }

            // ボーンリスト使用箇所
            var boneIdx = new Dictionary<IPEXBone, int>();
            count = pex.Bone.Count;
            for (int i = 0; i < count; i++)
            {
                boneIdx.Add(pex.Bone[i], i);
            }
            // Fallback for broken links: the first bone, or null when the model has no bones.
            IPEXBone nullbone = null;
            if (count > 0)
            {
                nullbone = pex.Bone[0];
            }
            count = pex.Vertex.Count;
            for (int i = 0; i < count; i++)
            {
                // ウェイト変形
                var B1 = pex.Vertex[i].Bone1;
                // A null or foreign weight bone is replaced by the fallback bone, so when the
                // model has bones both weight references end up non-null.
                if (B1 == null || !boneIdx.ContainsKey(B1))
                {
                    pex.Vertex[i].Bone1 = nullbone;
                }
                var B2 = pex.Vertex[i].Bone2;
                if (B2 == null || !boneIdx.ContainsKey(B2))
                {
                    pex.Vertex[i].Bone2 = nullbone;
                }
            }
            count = pex.Bone.Count;
            for (int i = 0; i < count; i++)
            {
                // ボーンリスト
                var P = pex.Bone[i].Parent;
                // A null parent is left as it is and only a foreign parent is cleared to null,
                // unlike To and IKParent below, which fall back to the first bone.
                if (P != null && !boneIdx.ContainsKey(P))
                {
                    pex.Bone[i].Parent = null;
                }
                var T = pex.Bone[i].To;
                if (T == null || !boneIdx.ContainsKey(T))
                {
                    pex.Bone[i].To = nullbone;
                }
                var IK = pex.Bone[i].IKParent;
                if (IK == null || !boneIdx.ContainsKey(IK))
                {
                    pex.Bone[i].IKParent = nullbone;
                }
            }
            count = pex.IK.Count;
            // Walks the IK list backward because whole entries may be removed; an entry goes when
            // its IK or target bone is null or foreign, otherwise only its bad links are removed.
            for (int i = count - 1; i >= 0; i--)
            {
                var ik = pex.IK[i];
                if (ik.IK == null || !boneIdx.ContainsKey(ik.IK))
                {
                    pex.IK.RemoveAt(i);
                }
                else if (ik.Target == null || !boneIdx.ContainsKey(ik.Target))
                {
                    pex.IK.RemoveAt(i);
                }
                else
                {
                    for (int j = ik.Links.Count - 1; j >= 0; j--)
                    {
                        if (ik.Links[j] == null || !boneIdx.ContainsKey(ik.Links[j]))
                        {
                            ik.Links.RemoveAt(j);
                        }
                    }
                }
            }
            // Display frame bones that are null or foreign are removed, walking backward as above.
            count = pex.FrameBone.Count;
            for (int i = 0; i < count; i++)
            {
                var nod = pex.FrameBone[i];
                for (int j = nod.Bones.Count - 1; j >= 0; j--)
                {
                    if (nod.Bones[j] == null || !boneIdx.ContainsKey(nod.Bones[j]))
                    {
                        nod.Bones.RemoveAt(j);
                    }
                }
            }

            // 剛体
            count = pex.Body.Count;
            for (int i = 0; i < count; i++)
            {
                // A null body bone stays null; only a foreign bone is cleared to null.
                if (pex.Body[i].Bone != null && !boneIdx.ContainsKey(pex.Body[i].Bone))
                {
                    pex.Body[i].Bone = null;
                }
            }


            // 表情リスト使用箇所
            // 表示枠表情リスト
            var exIdx = new Dictionary<IPEXExpression, int>();
            count = pex.Expression.Count;
            for (int i = 0; i < count; i++)
            {
                exIdx.Add(pex.Expression[i], i);
            }
            // Frame expression entries that are not in Expression are removed, walking backward
            // for the same reason as above.
            count = pex.FrameExpression.Count;
            for (int i = count - 1; i >= 0; i--)
            {
                if (!exIdx.ContainsKey(pex.FrameExpression[i]))
                {
                    pex.FrameExpression.RemoveAt(i);
                }
            }


            // 剛体リスト使用箇所
            var bodyIdx = new Dictionary<IPEXBody, int>();
            count = pex.Body.Count;
            for (int i = 0; i < count; i++)
            {
                bodyIdx.Add(pex.Body[i], i);
            }
            // Joint bodies that are null or foreign fall back to the first body, or to null when
            // there are no bodies.
            IPEXBody nullbody = null;
            if (count > 0)
            {
                nullbody = pex.Body[0];
            }
            count = pex.Joint.Count;
            for (int i = 0; i < count; i++)
            {
                IPEXBody A = pex.Joint[i].BodyA;
                if (A == null || !bodyIdx.ContainsKey(A))
                {
                    pex.Joint[i].BodyA = nullbody;
                }
                IPEXBody B = pex.Joint[i].BodyB;
                if (B == null || !bodyIdx.ContainsKey(B))
                {
                    pex.Joint[i].BodyB = nullbody;
                }
            }
        }

        /// <summary>
        /// 無効な材質や表情もリストから除去する。
        /// PMD＝材質、表情オフセット無しのPMX、は生成できないので、完全な変換を行う場合は本メソッド推奨
        /// </summary>
        public static void Normalize2(PEXPmd pex)
        {
            // Runs the link repair first, because removing faces with missing vertices and offsets
            // to missing vertices is what can leave materials and expressions empty.
            Normalize(pex);

            // 材質削除
            var removeMat = new List<int>();
            // Indices are collected in ascending order first, then removed from the highest down.
            for (int i = 0; i < pex.Material.Count; i++)
            {
                if (pex.Material[i].Faces.Count <= 0)
                {
                    removeMat.Add(i);
                }
            }
            // Removing from the end keeps the stored indices correct: with empty materials at 1
            // and 3, removing 3 and then 1 hits both, while removing 1 first would move the
            // material at 3 to position 2.
            for (int i = removeMat.Count - 1; i >= 0; i--)
            {
                pex.Material.RemoveAt(removeMat[i]);
            }

            // 表情削除
            removeMat.Clear();
            for (int i = 0; i < pex.Expression.Count; i++)
            {
                if (pex.Expression[i].Offsets.Count <= 0)
                {
                    removeMat.Add(i);
                }
            }
            for (int i = removeMat.Count - 1; i >= 0; i--)
            {
                // A removed expression is also dropped from FrameExpression.
                var ex = pex.Expression[removeMat[i]];
                // Remove returns false once no entry remains, so the loop drops every occurrence
                // of the expression from the display list.
                while (pex.FrameExpression.Remove(ex)) { }
                pex.Expression.RemoveAt(removeMat[i]);
            }
        }


        ///////////////////////////////////////////////////////////////////////
        // IPmd

        public IPEHeader Header
        {
            // The setter replaces the header object; Clear later resets the fields of whichever
            // header is set.
            set { m_header = value; }
            get { return m_header; }
        }

        /// <summary>
        /// The list properties return the backing lists themselves, so edits through them change
        /// the model directly.
        /// </summary>
        public IList<IPEXVertex> Vertex
        {
            get { return m_vertex; }
        }

        public IList<IPEXMaterial> Material
        {
            get { return m_material; }
        }

        public IList<IPEXBone> Bone
        {
            get { return m_bone; }
        }

        public IList<IPEXIK> IK
        {
            get { return m_IK; }
        }

        public IList<IPEXExpression> Expression
        {
            get { return m_expression; }
        }

        public IList<IPEXExpression> FrameExpression
        {
            get { return m_frameExpression; }
        }

        public IList<IPEXFrameBone> FrameBone
        {
            get { return m_frameBone; }
        }

        /// <summary>
        /// Returns the array itself; writing an element changes the model, while Clear and FromPmd
        /// install a new array.
        /// </summary>
        public string[] ToonName
        {
            get { return m_toonName; }
        }

        public IList<IPEXBody> Body
        {
            get { return m_body; }
        }

        public IList<IPEXJoint> Joint
        {
            get { return m_joint; }
        }

        ///////////////////////////////////////////////////////////////////////
        // IPEXPmd

        public IPEXPrimitiveBuilder Primitive { get; private set; }


        ///////////////////////////////////////////////////////////////////////
        // IPEPmd

        public IPEPmd ConvertToBasePmd()
        {
            // Same conversion as ToPmd, done by PEXPmdConvert.
            return ToPmd();
        }

        public IPEPmd ToPmd()
        {
            return PEXPmdConvert.ConvertToPmd(this);
        }

        public void ConvertFromBasePmd(IPEPmd pe)
        {
            FromPmd(pe);
        }

        public void FromPmd(IPEPmd pe)
        {
            // Converts into a temporary instance and then takes over its header, lists and toon
            // array, so this object keeps its identity and its Primitive builder; the cast
            // requires pe to be a PEPmd.
            PEXPmd instance = (PEXPmd)PEXPmdConvert.ConvertFromPmd((PEPmd)pe);
            m_header = instance.m_header;
            m_vertex = instance.m_vertex;
            m_material = instance.m_material;
            m_bone = instance.m_bone;
            m_IK = instance.m_IK;
            m_expression = instance.m_expression;
            m_frameExpression = instance.m_frameExpression;
            m_frameBone = instance.m_frameBone;
            m_toonName = instance.m_toonName;
            m_body = instance.m_body;
            m_joint = instance.m_joint;
        }

        public void Normalize()
        {
            Normalize(this);
        }


        ///////////////////////////////////////////////////////////////////////
        // ICloneable

        public virtual object Clone()
        {
            // The copy shares every element object with this model; only the header is cloned, and
            // the lists themselves are new.
            return new PEXPmd( this );
        }

        ///////////////////////////////////////////////////////////////////////
    }
}
