/*
 * Keeps an undo and redo history for one PmxS model by storing copies of the part of the model
 * that an edit touches, and writing a copy back when the user undoes or redoes. Callers take a
 * copy with ConvertUndoBuffer or one of the Create*Buffer methods before they edit, and record it
 * with SetUndo. Undo and Redo each first capture the current state of the same part as the
 * opposite step, push it on the other stack, and then let UpdateModel write the popped copy into
 * the model. Each LegacyUndoBuffer's Type decides both how its data was captured and how it is
 * restored, and Group buffers hold other buffers. Older undo entries are compressed on a
 * background task, which Undo, Clear and SetPMX stop and wait for before they touch the stack, and
 * the stack is trimmed once it reaches MaxUndoSize when CutDownSize is also set.
 */
using PmxLib;
using SlimDX;
using CommonLib.Index;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PmxEditor
{
    /// <summary>
    /// Undoの管理を行うクラス
    /// </summary>
    internal class LegacyUndoManager
    {
        /// <summary>
        /// The model that every copy is taken from and written back into. Buffers hold indices and
        /// lists of this model, which is why SetPMX clears both stacks before replacing it.
        /// </summary>
        PmxS m_pmx;

        /// <summary>
        /// Undo history, with the most recent edit on top. Stack.ToArray returns the newest entry
        /// first, and both RepairUndoSize and CompressProc rely on that order for the index ranges
        /// they use.
        /// </summary>
        System.Collections.Generic.Stack<LegacyUndoBuffer> m_undo;
        /// <summary>
        /// Copies of the state from before each Undo, filled by Undo and emptied whenever SetUndo
        /// records a new edit. CompressProc and ForcedDecompressBuffer only read m_undo, and Redo
        /// pops from here without calling Decompress.
        /// </summary>
        System.Collections.Generic.Stack<LegacyUndoBuffer> m_redo;

        /// <summary>
        /// スタックの数
        /// </summary>
        public int UndoCount
        {
            get { return m_undo == null ? 0 : m_undo.Count; }
        }

        /// <summary>
        /// スタックの数
        /// </summary>
        public int RedoCount
        {
            get { return m_redo == null ? 0 : m_redo.Count; }
        }

        /// <summary>
        /// 操作が追加削除された際に発生する
        /// </summary>
        public event EventHandler UndoChanged;

        /// <summary>
        /// 操作が追加削除された際に発生する
        /// </summary>
        public event EventHandler RedoChanged;

        /// <summary>
        /// Undo操作をしたときのイベントです
        /// 引数のフォーマットです：　undoしたるbuffer, undo操作によって生成されたbuffer
        /// </summary>
        public event EventHandler<LegacyUndoEventArgs> UndoProc;

        /// <summary>
        /// Redo操作をしたときのイベントです
        /// 引数のフォーマットです：　redo操作によって生成されたbuffer, redoしたるbuffer
        /// </summary>
        public event EventHandler<LegacyUndoEventArgs> RedoProc;

        /// <summary>
        /// ユーザーが定義したバッファ変換を適用するときのイベント
        /// sender は this
        /// </summary>
        public event EventHandler<LegacyUndoEventArgs> UserConvert;

        /// <summary>
        /// スタックの限界数
        /// -1 の場合は制限なし
        /// 値が登録される場合はスタックがmaxに達し,カットダウン処理が呼ばれたときにcutdownで指定された数以下になるようにスタックを間引く
        /// そのため１つスタックを入れたいときはm_maxSize-1となることに注意
        /// </summary>
        public int MaxUndoSize { get; set; }

        /// <summary>
        /// スタックがmaxに達し,カットダウン処理が行われたかをこのプロパティで確認できる
        /// </summary>
        public bool IsCutDown { get; set; }

        /// <summary>
        /// スタックがmaxSizeに達したときに、どのサイズまで減らすかを設定する
        /// -1であれば無視される
        /// </summary>
        public int CutDownSize { get; set; }

        /// <summary>
        /// モデルデータの更新を行うときにファイルパスを維持する
        /// </summary>
        public bool KeepFilePath { get; set; }

        /// <summary>
        /// ロードのコンストラクタ
        /// </summary>
        public LegacyUndoManager(PmxS pmx)
        {
            this.m_undo = new System.Collections.Generic.Stack<LegacyUndoBuffer>();
            this.m_redo = new System.Collections.Generic.Stack<LegacyUndoBuffer>();
            // Both limits start at -1, which RepairUndoSize treats as no trimming. CompressLimit
            // starts at 5, so the five newest undo buffers stay uncompressed.
            this.MaxUndoSize = -1;
            this.CutDownSize = -1;
            this.IsCutDown = false;
            this.KeepFilePath = true;
            this.CompressLimit = DefaultCompressLimit;

            // SetPMX runs Clear, but its null checks skip both Changed events here because no
            // handler can be attached before the constructor returns.
            SetPMX(pmx);
        }

        /// <summary>
        /// undoするモデルデータの変更を行う
        /// 参照を持つため更新が必要回となる
        /// </summary>
        public void SetPMX(PmxS pmx)
        {
            // Clear runs before the swap, so no buffer captured from the previous model can later
            // be applied to the new one. It also stops any background compression pass first.
            Clear();
            m_pmx = pmx;
        }

        /// <summary>
        /// スタックを初期化する
        /// </summary>
        public void Clear()
        {
            // Waits for the background pass to end, so it does not keep compressing buffers while
            // the stacks are emptied.
            CompressCancelWait();
            this.m_undo.Clear();
            this.m_redo.Clear();
            // IsCutDown is reset only here. RepairUndoSize sets it, and nothing else in this class
            // clears it.
            this.IsCutDown = false;
            if (UndoChanged != null) UndoChanged.Invoke(this, EventArgs.Empty);
            if (RedoChanged != null) RedoChanged.Invoke(this, EventArgs.Empty);
            GC.Collect();// 気休め
        }

        /// <summary>
        /// ユーザー指定に基づいたアンドゥバッファを追加する・
        /// </summary>
        public void SetUndo(LegacyUndoBuffer buf)
        {
            // PushUndo may first trim the stack through RepairUndoSize, and it starts an
            // asynchronous compression pass over the older entries.
            PushUndo(buf);
            // アンドゥされていた場合の図の初期化
            this.m_redo.Clear();
            // A new edit makes the old redo history unreachable, so that history is dropped after
            // every recorded step, including steps recorded through the params overload.
            if (RedoChanged != null) RedoChanged.Invoke(this, EventArgs.Empty);

            // Called again after the push, but it returns false at once if the pass started by
            // PushUndo is still queued or running.
            CompressBuffer(true);
        }

        /// <summary>
        /// 複数のアンドゥバッファをまとめてスタックに入れる
        /// </summary>
        public void SetUndo(params LegacyUndoBuffer[] buf)
        {
            // An empty call records nothing. CreateGroupBuffer passes a single buffer through
            // unchanged and turns two or more into one Group step, so a single Undo restores all
            // of them.
            if (buf.Length == 0) return;
            SetUndo(CreateGroupBuffer(buf));
        }

        /// <summary>
        /// アンドゥを追加する
        /// </summary>
        public void SetUndo(LegacyUndoType type, int index)
        {
            // The copy shows the model at the moment of this call, so this overload has to run
            // before the edit it will undo. An unknown type throws, because err keeps its default
            // of true.
            var undoBuf = ConvertUndoBuffer(type, index);
            SetUndo(undoBuf);
        }

        /// <summary>
        /// アンドゥを追加する
        /// </summary>
        public void SetUndo(LegacyUndoType type, int[] indices)
        {
            if (indices.Length == 0) return;
            else if (indices.Length <= 1)
            {
                // A single index goes to the single overload, so it is stored as a plain buffer
                // and not as a one-member group.
                SetUndo(type, indices[0]);
                return;
            }

            // Each index gets its own copy, and the copies are packed into one Group. For example,
            // type Bone with {3, 7} stores clones of bones 3 and 7, and one Undo writes both back.
            // For list-level types, each entry is a full copy of the same list.
            var list = new List<LegacyUndoBuffer>(indices.Length);
            for (int i = 0; i < indices.Length; i++)
            {
                list.Add(ConvertUndoBuffer(type, indices[i]));
            }
            var uBuf = CreateGroupBuffer(list.ToArray());
            SetUndo(uBuf);
        }

        /// <summary>
        /// モデルデータからアンドゥバッファを生成する
        /// </summary>
        public LegacyUndoBuffer ConvertUndoBuffer(LegacyUndoType type, int index, bool err = true)
        {
            // Type and Index are stored exactly as given, and the switch picks what to copy: the
            // whole model, one list, or the one element at Index. Each type that copies model data
            // in this switch has a matching UpdateModel case that writes it back. GetRedoBuffer
            // calls this method again to capture the opposite step. The element cases index their
            // list directly, so an out-of-range Index fails in the list indexer.
            var undoBuf = new LegacyUndoBuffer();
            undoBuf.Type = type;
            undoBuf.Index = index;
            switch (type)
            {
                // モデルデータ全体のコピー
                case LegacyUndoType.All:
                case LegacyUndoType.Model:
                case LegacyUndoType.MirrorModel:
                case LegacyUndoType.Matetial:
                case LegacyUndoType.Clone:
                case LegacyUndoType.UnableRedo:
                case LegacyUndoType.VertexFace:
                case LegacyUndoType.Index:
                case LegacyUndoType.Geometry:
                case LegacyUndoType.ModelGenericPackage:
                    {
                        // A full model copy made by the PmxS constructor, which UpdateModel
                        // restores with PmxEdit.UpdateAll.
                        var nItem = new PmxS(m_pmx, true);
                        undoBuf.Data = nItem;
                        break;
                    }
                // モデルヘッダー
                case LegacyUndoType.Header:
                    {
                        // Header and ModelInfo are stored as cloned objects and written back
                        // through PmxEdit.UpdateHeader and PmxEdit.UpdateModelInfo.
                        undoBuf.Data = m_pmx.Header.Clone();
                        break;
                    }
                // モデル情報
                case LegacyUndoType.ModelInfo:
                    {
                        undoBuf.Data = m_pmx.ModelInfo.Clone();
                        break;
                    }
                // 頂点１つのコピー
                case LegacyUndoType.Vertex:
                    {
                        // The vertex is cloned so that later edits to the live vertex do not
                        // change the stored copy.
                        undoBuf.Data = m_pmx.VertexList[index].Clone();
                        break;
                    }
                // 頂点リストのコピー
                case LegacyUndoType.VertexList:
                case LegacyUndoType.ModelWeight:
                case LegacyUndoType.ChangeVertexNormal:
                case LegacyUndoType.WeightMapping:
                case LegacyUndoType.VertexAdd:
                    {
                        // These types copy the whole vertex list even when only part of it
                        // changes. UpdateModel then replaces the list through
                        // PmxEdit.UpdateVertexList.
                        var nItem = PmxLib.CP.CloneList(m_pmx.VertexList);
                        undoBuf.Data = nItem;
                        break;
                    }
                // 面１つとそのインデックスのコピー
                case LegacyUndoType.Face:
                    {
                        // UpdateModel casts this value back with (int), so the face entry is
                        // stored boxed and needs no Clone.
                        undoBuf.Data = m_pmx.FaceList[index];
                        break;
                    }
                // 面リストのコピー
                case LegacyUndoType.FaceList:
                case LegacyUndoType.FacePart:
                case LegacyUndoType.FaceAdd:
                    {
                        // Faces are copied with the value-type list helper, while the other lists
                        // go through CloneList.
                        var nItem = PmxLib.CP.CloneList_ValueType(m_pmx.FaceList);
                        undoBuf.Data = nItem;
                        break;
                    }
                // 材質１つのコピー
                case LegacyUndoType.Material:
                case LegacyUndoType.MaterialEdit:
                    {
                        undoBuf.Data = m_pmx.MaterialList[index].Clone();
                        break;
                    }
                // 材質リストのコピー
                case LegacyUndoType.MaterialList:
                case LegacyUndoType.InsertMaterial:
                case LegacyUndoType.Material_AddOrRemove:
                    {
                        var nItem = PmxLib.CP.CloneList(m_pmx.MaterialList);
                        undoBuf.Data = nItem;
                        break;
                    }
                // ボーン１つのコピー
                case LegacyUndoType.Bone:
                case LegacyUndoType.IK:
                case LegacyUndoType.BoneError:
                    {
                        undoBuf.Data = m_pmx.BoneList[index].Clone();
                        break;
                    }
                // ボーンリストのコピー
                case LegacyUndoType.BoneList:
                case LegacyUndoType.BoneAdd:
                case LegacyUndoType.Bone_Preference:
                case LegacyUndoType.ChangeBoneState:
                case LegacyUndoType.BoneValue:
                    {
                        var nItem = PmxLib.CP.CloneList(m_pmx.BoneList);
                        undoBuf.Data = nItem;
                        break;
                    }
                // モーフ１つのコピー
                case LegacyUndoType.Morph:
                    {
                        undoBuf.Data = m_pmx.MorphList[index].Clone();
                        break;
                    }
                // モーフリストのコピー
                case LegacyUndoType.MorphList:
                case LegacyUndoType.InsertVertexMorph:
                case LegacyUndoType.MotionPackage:
                    {
                        var nItem = PmxLib.CP.CloneList(m_pmx.MorphList);
                        undoBuf.Data = nItem;
                        break;
                    }
                // 表示枠リストのコピー
                case LegacyUndoType.ExpList:
                    {
                        // Without an ExpNode a plain object is stored. UpdateModel's as PmxNode
                        // cast turns it into null, so nothing is restored.
                        if (m_pmx.ExpNode != null)
                        {
                            undoBuf.Data = m_pmx.ExpNode.Clone();
                        }
                        else undoBuf.Data = new object();
                        break;
                    }
                // 表示枠1つのコピー
                case LegacyUndoType.Node:
                    {
                        undoBuf.Data = m_pmx.NodeList[index].Clone();
                        break;
                    }
                // 表示枠リストのコピー
                case LegacyUndoType.NodeList:
                    {
                        var nItem = PmxLib.CP.CloneList(m_pmx.NodeList);
                        undoBuf.Data = nItem;
                        break;
                    }
                // 剛体1つのコピー
                case LegacyUndoType.Body:
                case LegacyUndoType.BodyError:
                    {
                        undoBuf.Data = m_pmx.BodyList[index].Clone();
                        break;
                    }
                // 剛体リストのコピー
                case LegacyUndoType.BodyList:
                case LegacyUndoType.BodyAdd:
                case LegacyUndoType.Body_Param:
                case LegacyUndoType.ChangeBodyState:
                case LegacyUndoType.BodyValue:
                    {
                        var nItem = PmxLib.CP.CloneList(m_pmx.BodyList);
                        undoBuf.Data = nItem;
                        break;
                    }
                // ジョイント1つのコピー
                case LegacyUndoType.Joint:
                case LegacyUndoType.JointError:
                    {
                        undoBuf.Data = m_pmx.JointList[index].Clone();
                        break;
                    }
                // ジョイントリストのコピー
                case LegacyUndoType.JointList:
                case LegacyUndoType.JointAdd:
                case LegacyUndoType.ChangeJointState:
                case LegacyUndoType.JointValue:
                    {
                        var nItem = PmxLib.CP.CloneList(m_pmx.JointList);
                        undoBuf.Data = nItem;
                        break;
                    }
                // ソフトボディ1つのコピー
                case LegacyUndoType.SoftBody:
                    {
                        undoBuf.Data = m_pmx.SoftBodyList[index].Clone();
                        break;
                    }
                // ソフトボディリストのコピー
                case LegacyUndoType.SoftBodyList:
                    {
                        var nItem = PmxLib.CP.CloneList(m_pmx.SoftBodyList);
                        undoBuf.Data = nItem;
                        break;
                    }
                // スケルトン
                case LegacyUndoType.Skeleton:
                case LegacyUndoType.SkeletonInit:
                case LegacyUndoType.SkeletonValue:
                    {
                        // With no skeleton, Data is left as the LegacyUndoBuffer constructor set
                        // it. UpdateModel releases the skeleton when it finds a null Data for
                        // these types.
                        if (m_pmx.Skeleton != null)
                        {
                            undoBuf.Data = m_pmx.Skeleton.Clone();
                        }
                        break;
                    }
                // アンカー
                case LegacyUndoType.Anchor:
                case LegacyUndoType.AnchorBone:
                case LegacyUndoType.MirrorAnchor:
                case LegacyUndoType.AnchorSetParam:
                case LegacyUndoType.AnchorSetParam_Vertex:
                case LegacyUndoType.AnchorSetParam_Bone:
                    {
                        // Anchors live in the skeleton's AnchorManager, so every anchor case
                        // captures nothing when no skeleton exists.
                        if (m_pmx.Skeleton != null)
                        {
                            undoBuf.Data = ((ICloneable)m_pmx.Skeleton.AnchorManager.AnchorList[index]).Clone();
                        }
                        break;
                    }
                // アンカー(ミラー)
                case LegacyUndoType.AnchorWithMirror:
                case LegacyUndoType.AnchorSetParam_Mirror:
                    {
                        // 同時アンドゥ
                        if (m_pmx.Skeleton != null)
                        {
                            var anchors = m_pmx.Skeleton.AnchorManager.AnchorList;
                            var anchor = anchors[index];
                            // When the anchor has a mirror partner at a valid index, both are
                            // saved as {index, mirror index, anchor clone, mirror clone}, so one
                            // step restores the pair. Otherwise only the anchor is saved, and
                            // UpdateModel tells the two forms apart by checking whether Data is an
                            // object[].
                            if (m_pmx.Skeleton.AnchorManager.ContainsMirrorAnchor(anchor))
                            {
                                var midx = anchor.MirrorAnchor;
                                if (anchors.InRange(midx))
                                {
                                    undoBuf.Data = new object[]
                                    {
                                        index,
                                        midx,
                                        ((ICloneable)anchor).Clone(),
                                        ((ICloneable)anchors[midx]).Clone()
                                    };
                                }
                                else
                                {
                                    undoBuf.Data = ((ICloneable)anchor).Clone();
                                }
                            }
                            else
                            {
                                undoBuf.Data = ((ICloneable)anchor).Clone();
                            }
                        }
                        break;
                    }
                case LegacyUndoType.AnchorList:
                case LegacyUndoType.AnchorAdd:
                case LegacyUndoType.AnchorRemove:
                    {
                        if (m_pmx.Skeleton != null)
                        {
                            var nItem = PmxLib.CP.CloneList(m_pmx.Skeleton.AnchorManager.AnchorList);
                            undoBuf.Data = nItem;
                        }
                        break;
                    }
                // アンカー\\頂点の位置のみのアンドゥ
                case LegacyUndoType.AnchorPosition:
                case LegacyUndoType.ModifyWeightAnchor:
                    {
                        if (m_pmx.Skeleton != null)
                        {
                            // The capacity comes from GetAnchorVertexCount. The positions of all
                            // anchors are flattened into one list in anchor order: anchors with 3
                            // and 2 positions give 5 entries, 0 to 2 for the first and 3 to 4 for
                            // the second.
                            var vx = new List<Vector3>(m_pmx.Skeleton.AnchorManager.GetAnchorVertexCount());
                            var anchors = m_pmx.Skeleton.AnchorManager.AnchorList;
                            for (int i = 0; i < anchors.Count; i++)
                            {
                                vx.AddRange(anchors[i].Position);
                            }
                            undoBuf.Data = vx;
                        }
                        break;
                    }
                // 材質インデックス再配置 roundインデックスを入れる
                case LegacyUndoType.RemapMaterial:
                case LegacyUndoType.InvertMaterialMapper:
                    {
                        // The Remap*UndoBuffer objects are built from the whole model, and
                        // UpdateModel restores each one with the matching static ResetIndex.
                        undoBuf.Data = new PmxRemapMaterialUndoBuffer(m_pmx);
                        break;
                    }
                // ボーンインデックス再配置 roundインデックスを入れる
                case LegacyUndoType.RemapBone:
                    {
                        undoBuf.Data = new PmxRemapBoneUndoBuffer(m_pmx);
                        break;
                    }
                // モーフインデックス再配置 roundインデックスを入れる
                case LegacyUndoType.RemapMorph:
                    {
                        undoBuf.Data = new PmxRemapMorphUndoBuffer(m_pmx);
                        break;
                    }
                // 剛体インデックス再配置 roundインデックスを入れる
                case LegacyUndoType.RemapBody:
                case LegacyUndoType.ModelBodyPackage:
                    {
                        undoBuf.Data = new PmxRemapBodyUndoBuffer(m_pmx);
                        break;
                    }
                case LegacyUndoType.User:
                    {
                        // For User buffers, the UserConvert handlers fill undoBuf through the
                        // event args; with no handler, the buffer carries only Type and Index.
                        // UpdateModel has no User case, so restoring such a step is left to the
                        // UndoProc and RedoProc handlers.
                        if (UserConvert != null)
                        {
                            var eArgs = new LegacyUndoEventArgs(undoBuf, null);
                            UserConvert(this, eArgs);
                        }
                        break;
                    }
                default:
                    {
                        // Types handled only elsewhere, such as Group, Vertexs or the *IndexMap
                        // types, also reach this branch. GetRedoBuffer routes those before it
                        // calls this method, and passing err as false turns the throw into an
                        // empty buffer.
                        if (err) throw new Exception("指定のLegacyUndoType が正しくありません.");
                        break;
                    }
                // Null and None capture nothing, and UpdateModel has no case for them, so undoing
                // such a step changes no model data.
                case LegacyUndoType.Null:
                case LegacyUndoType.None: break;
                // 履歴の消去 (このステップ自体は何も戻さない)
                case LegacyUndoType.ClearUndo: Clear(); break;
            }
            return undoBuf;
        }

        /// <summary>
        /// buf内のアンドゥ情報を一つにまとめる
        /// </summary>
        public LegacyUndoBuffer CreateGroupBuffer(params LegacyUndoBuffer[] bufs)
        {
            // Zero buffers give an empty Null-type buffer, and one buffer is returned as is
            // without a wrapper, so callers cannot assume the result is a Group.
            if (bufs.Length == 0) return new LegacyUndoBuffer(LegacyUndoType.Null, null, 0);
            else if (bufs.Length == 1) return bufs[0];
            var uBuf = new LegacyUndoBuffer();
            int n = bufs.Length;
            List<LegacyUndoBuffer> useBuf = new List<LegacyUndoBuffer>();
            for (int i = 0; i < n; i++)
            {
                useBuf.Add(bufs[i]);
            }

            // Index holds the member count, and UpdateModel and AppendGroup_UndoBuffer use it as
            // the array length.
            uBuf.Type = LegacyUndoType.Group;
            uBuf.Index = n;
            uBuf.Data = useBuf.ToArray();
            return uBuf;
        }

        /// <summary>
        /// 最後のUndoバッファにより詳細なアンドゥバッファを追加する
        /// 単にSetUndo(Buffer[])を使用するとアンドゥ操作を行う度にアンドゥの数が増えるため、
        /// それを避けたいときのための関数
        /// </summary>
        public void AppendGroup_UndoBuffer(LegacyUndoBuffer add)
        {
            // Peek throws InvalidOperationException on an empty stack, so at least one step must
            // already be recorded. This method touches neither the redo stack nor compression.
            var lBuf = m_undo.Peek();
            if (lBuf.Type == LegacyUndoType.Group)
            {
                // Example: a top group [A, B] becomes [A, B, add] in a new buffer that replaces
                // it. UpdateModel applies groups back to front, so add is restored first.
                var n = lBuf.Index;
                var array = (LegacyUndoBuffer[])lBuf.Data;
                var nArray = new LegacyUndoBuffer[n + 1];
                for (int i = 0; i < n; i++) nArray[i] = array[i];

                nArray[n] = add;

                var nBuf = CreateGroupBuffer(nArray);

                m_undo.Pop();
                m_undo.Push(nBuf);
            }
            else
            {
                // A plain top buffer is wrapped with add into a two-member group, so the appended
                // change joins the same undo step.
                var nBuf = CreateGroupBuffer(lBuf, add);
                m_undo.Pop();
                m_undo.Push(nBuf);
            }

            if (UndoChanged != null) UndoChanged.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 頂点のアンドゥバッファを生成する
        /// </summary>
        /// <param name="indices">対象の頂点のリスト</param>
        /// <param name="weight">重みのアンドゥバッファを生成する</param>
        public LegacyUndoBuffer CreateVertexsBuffer(int[] indices, bool weight = false)
        {
            return CreateVertexsBuffer(m_pmx.VertexList, indices, weight);
        }

        /// <summary>
        /// 頂点のアンドゥバッファを生成する
        /// </summary>
        /// <param name="vxList">対象の頂点リスト</param>
        /// <param name="indices">対象の頂点のインデックスのリスト</param>
        /// <param name="weight">重みのアンドゥバッファを生成する</param>
        public LegacyUndoBuffer CreateVertexsBuffer(List<PmxVertex> vxList, int[] indices, bool weight = false)
        {
            var uBuf = new LegacyUndoBuffer();
            int n = indices.Length;
            // IndexArrayData pairs the index array with clones in the same order, so UpdateModel
            // writes Array[i] back to VertexList[Indexs[i]]. A duplicate index simply stores the
            // same vertex twice.
            LegacyUndoBuffer.IndexArrayData data = default(LegacyUndoBuffer.IndexArrayData);
            data.Indexs = indices;

            PmxVertex[] list = new PmxVertex[n];
            for (int i = 0; i < n; i++)
            {
                // Only the listed vertices are cloned, not the whole list. An index outside vxList
                // fails here.
                list[i] = vxList[indices[i]].Clone();
            }
            data.Array = list;

            // The weight flag changes only the Type, because the data is a full vertex clone
            // either way. GetRedoBuffer keeps the flag by checking the type.
            uBuf.Type = weight ? LegacyUndoType.VertexsWeight : LegacyUndoType.Vertexs;
            uBuf.Index = 0;
            uBuf.Data = data;
            return uBuf;
        }

        public bool IsIndexMapBuffer(LegacyUndoBuffer buf)
        {
            // True only for the nine *IndexMap types, whose Data is an int[] map and not a copy of
            // model data. GetRedoBuffer and CreateIndexMapBuffer use this test to choose that
            // path.
            bool ret = false;
            switch (buf.Type)
            {
                case LegacyUndoType.VertexIndexMap:
                case LegacyUndoType.FaceIndexMap:
                case LegacyUndoType.MaterialIndexMap:
                case LegacyUndoType.BoneIndexMap:
                case LegacyUndoType.MorphIndexMap:
                case LegacyUndoType.NodeIndexMap:
                case LegacyUndoType.BodyIndexMap:
                case LegacyUndoType.JointIndexMap:
                case LegacyUndoType.SoftBodyIndexMap:
                    ret = true;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// インデックスのアンドゥバッファを生成する
        /// </summary>
        /// <param name="t">バッファの種類</param>
        /// <param name="indices">インデックスの再配置リスト</param>
        /// <returns>バッファ</returns>
        public LegacyUndoBuffer CreateIndexMapBuffer(LegacyUndoType t, int[] indices)
        {
            // The map array is stored as given, not copied. A type outside the index-map set gives
            // null, so callers have to check the result before passing it to SetUndo.
            var uBuf = new LegacyUndoBuffer();
            uBuf.Type = t;
            uBuf.Index = -1;
            uBuf.Data = indices;
            return IsIndexMapBuffer(uBuf) ? uBuf : null;
        }

        /// <summary>
        /// undoスタックにbufを保管する
        /// </summary>
        private void PushUndo(LegacyUndoBuffer buf)
        {
            // Trimming runs before the push, so a trimmed stack holds CutDownSize entries plus the
            // new one.
            RepairUndoSize();
            this.m_undo.Push(buf);
            if (UndoChanged != null) UndoChanged.Invoke(this, EventArgs.Empty);
            CompressBuffer(); // 非同期で開始
        }

        /// <summary>
        /// undoの数超えていたら
        /// </summary>
        private void RepairUndoSize()
        {
            // Trimming needs both limits to be non-negative. Example with MaxUndoSize 100 and
            // CutDownSize 80: at 99 entries nothing happens and the push makes 100; at the next
            // push the stack is cut to the newest 80, and the push makes 81.
            if (MaxUndoSize < 0) return;
            if (CutDownSize < 0) return;
            if (m_undo.Count < MaxUndoSize) return;

            // ToArray gives the newest buffer first, so copying the first CutDownSize entries
            // keeps the newest ones and drops the oldest. A CutDownSize above the count keeps all.
            var array = this.m_undo.ToArray();
            var newSize = this.CutDownSize;
            var newArray = new LegacyUndoBuffer[Math.Min(array.Length, newSize)];
            Array.Copy(array, 0, newArray, 0, Math.Min(array.Length, newSize));
            Array.Reverse(newArray); // 古いものから新しいものに並び直す
            // Stack(IEnumerable) pushes in array order, so after the reverse the newest buffer
            // ends up on top again.
            m_undo = new Stack<LegacyUndoBuffer>(newArray);

            // IsCutDown stays true until Clear, so a caller can tell that older steps were dropped
            // at some point.
            IsCutDown = true;
        }

        /// <summary>
        /// モデルデータの変更を行う
        /// </summary>
        private void UpdateModel(LegacyUndoBuffer buf)
        {
            // Writes buf.Data back into m_pmx according to buf.Type, mirroring the capture in
            // ConvertUndoBuffer. The direct casts expect Data to have the shape that method
            // stored, while the as-casts hand null to the PmxEdit helpers when it does not. Types
            // with no case here, such as Null, None and User, leave the model unchanged.
            int n;
            switch (buf.Type)
            {
                case LegacyUndoType.All:
                case LegacyUndoType.Model:
                case LegacyUndoType.MirrorModel:
                case LegacyUndoType.Matetial:
                case LegacyUndoType.Clone:
                case LegacyUndoType.UnableRedo:
                case LegacyUndoType.VertexFace:
                case LegacyUndoType.Index:
                case LegacyUndoType.Geometry:
                case LegacyUndoType.ModelGenericPackage:
                    {
                        // UpdateAll replaces the model contents from the copy, which would also
                        // bring back the FilePath from the time the copy was taken. Saving and
                        // restoring the path keeps the current one.
                        if (KeepFilePath)
                        {
                            var f = m_pmx.FilePath;
                            PmxEdit.UpdateAll(m_pmx, buf.Data as PmxS);
                            m_pmx.FilePath = f;
                        }
                        else
                        {
                            PmxEdit.UpdateAll(m_pmx, buf.Data as PmxS);
                        }
                        break;
                    }
                case LegacyUndoType.Header:
                    {
                        PmxEdit.UpdateHeader(m_pmx, buf.Data as PmxHeader);
                        break;
                    }
                case LegacyUndoType.ModelInfo:
                    {
                        PmxEdit.UpdateModelInfo(m_pmx, buf.Data as PmxModelInfo);
                        break;
                    }
                case LegacyUndoType.Vertex:
                    {
                        // The stored object goes into the list directly. The popped buffer is not
                        // pushed again, because Undo and Redo capture a fresh buffer for the other
                        // stack.
                        m_pmx.VertexList[buf.Index] = (PmxLib.PmxVertex)buf.Data;
                        break;
                    }
                case LegacyUndoType.Vertexs:
                case LegacyUndoType.VertexsWeight:
                    {
                        // Writes each saved vertex back at its saved index; vertices that are not
                        // listed keep their current values.
                        var array = buf.GetIndexArrayData();
                        n = array.Indexs.Length;
                        var vxList = (PmxVertex[])array.Array;
                        for (int i = 0; i < n; i++)
                        {
                            m_pmx.VertexList[array.Indexs[i]] = vxList[i];
                        }
                        break;
                    }
                case LegacyUndoType.VertexList:
                case LegacyUndoType.ModelWeight:
                case LegacyUndoType.ChangeVertexNormal:
                case LegacyUndoType.WeightMapping:
                case LegacyUndoType.VertexAdd:
                    {
                        PmxEdit.UpdateVertexList(m_pmx, buf.Data as List<PmxVertex>);
                        break;
                    }
                case LegacyUndoType.Face:
                    {
                        m_pmx.FaceList[buf.Index] = (int)buf.Data;
                        break;
                    }
                case LegacyUndoType.FaceList:
                case LegacyUndoType.FacePart:
                case LegacyUndoType.FaceAdd:
                    {
                        PmxEdit.UpdateFaceList(m_pmx, buf.Data as List<int>);
                        break;
                    }
                case LegacyUndoType.Material:
                case LegacyUndoType.MaterialEdit:
                    {
                        m_pmx.MaterialList[buf.Index] = (PmxMaterial)buf.Data;
                        break;
                    }
                case LegacyUndoType.MaterialList:
                case LegacyUndoType.InsertMaterial:
                case LegacyUndoType.Material_AddOrRemove:
                    {
                        PmxEdit.UpdateMaterialList(m_pmx, buf.Data as List<PmxLib.PmxMaterial>);
                        break;
                    }
                case LegacyUndoType.Bone:
                case LegacyUndoType.IK:
                case LegacyUndoType.BoneError:
                    {
                        m_pmx.BoneList[buf.Index] = (PmxBone)buf.Data;
                        break;
                    }
                case LegacyUndoType.BoneList:
                case LegacyUndoType.BoneAdd:
                case LegacyUndoType.Bone_Preference:
                case LegacyUndoType.ChangeBoneState:
                case LegacyUndoType.BoneValue:
                    {
                        PmxEdit.UpdateBoneList(m_pmx, buf.Data as List<PmxLib.PmxBone>);
                        break;
                    }
                case LegacyUndoType.Morph:
                    {
                        m_pmx.MorphList[buf.Index] = (PmxLib.PmxMorph)buf.Data;
                        break;
                    }
                case LegacyUndoType.MorphList:
                case LegacyUndoType.InsertVertexMorph:
                case LegacyUndoType.MotionPackage:
                    {
                        PmxEdit.UpdateMorphList(m_pmx, buf.Data as List<PmxLib.PmxMorph>);
                        break;
                    }
                case LegacyUndoType.ExpList:
                    {
                        if (m_pmx.ExpNode != null)
                        {
                            // Only the element list of the existing ExpNode is replaced, so the
                            // node object itself stays the same.
                            var i = buf.Data as PmxNode;
                            if (i != null)
                            {
                                m_pmx.ExpNode.ElementList.Clear();
                                m_pmx.ExpNode.ElementList.AddRange(i.ElementList);
                            }
                        }
                        break;
                    }
                case LegacyUndoType.Node:
                    {
                        m_pmx.NodeList[buf.Index] = (PmxLib.PmxNode)buf.Data;
                        // UpdateSystemNode runs after every node restore, whether a single node or
                        // the whole list.
                        m_pmx.UpdateSystemNode();
                        break;
                    }
                case LegacyUndoType.NodeList:
                    {
                        PmxEdit.UpdateNodeList(m_pmx, buf.Data as List<PmxLib.PmxNode>);
                        m_pmx.UpdateSystemNode();
                        break;
                    }
                case LegacyUndoType.Body:
                case LegacyUndoType.BodyError:
                    {
                        m_pmx.BodyList[buf.Index] = (PmxLib.PmxBody)buf.Data;
                        break;
                    }
                case LegacyUndoType.BodyList:
                case LegacyUndoType.BodyAdd:
                case LegacyUndoType.Body_Param:
                case LegacyUndoType.ChangeBodyState:
                case LegacyUndoType.BodyValue:
                    {
                        PmxEdit.UpdateBodyList(m_pmx, buf.Data as List<PmxLib.PmxBody>);
                        break;
                    }
                case LegacyUndoType.Joint:
                case LegacyUndoType.JointError:
                    {
                        m_pmx.JointList[buf.Index] = (PmxLib.PmxJoint)buf.Data;
                        break;
                    }
                case LegacyUndoType.JointList:
                case LegacyUndoType.JointAdd:
                case LegacyUndoType.ChangeJointState:
                case LegacyUndoType.JointValue:
                    {
                        PmxEdit.UpdateJointList(m_pmx, buf.Data as List<PmxLib.PmxJoint>);
                        break;
                    }
                case LegacyUndoType.SoftBody:
                    {
                        m_pmx.SoftBodyList[buf.Index] = (PmxLib.PmxSoftBody)buf.Data;
                        break;
                    }
                case LegacyUndoType.SoftBodyList:
                    {
                        PmxEdit.UpdateSoftBodyList(m_pmx, buf.Data as List<PmxLib.PmxSoftBody>);
                        break;
                    }
                case LegacyUndoType.Skeleton:
                case LegacyUndoType.SkeletonInit:
                case LegacyUndoType.SkeletonValue:
                    {
                        // A stored copy rebuilds the skeleton from scratch with InitializeSkeleton
                        // and FromPmxSkeleton. A null Data means there was no skeleton when the
                        // copy was taken, so the current skeleton is released.
                        if (buf.Data != null)
                        {
                            m_pmx.InitializeSkeleton();
                            m_pmx.Skeleton.FromPmxSkeleton(buf.Data as PmxSkeleton);
                        }
                        else
                        {
                            m_pmx.ReleaseSkeleton();
                        }
                        break;
                    }
                case LegacyUndoType.Anchor:
                case LegacyUndoType.AnchorBone:
                case LegacyUndoType.AnchorSetParam:
                case LegacyUndoType.AnchorSetParam_Vertex:
                case LegacyUndoType.AnchorSetParam_Bone:
                    {
                        if (m_pmx.Skeleton != null)
                        {
                            // The Enable flag of the anchor being replaced is carried over, so
                            // undoing a parameter change does not also change whether the anchor
                            // is enabled. The MirrorAnchor case below does not keep the flag.
                            var eb = m_pmx.Skeleton.AnchorManager.AnchorList[buf.Index].Enable;
                            m_pmx.Skeleton.AnchorManager.AnchorList[buf.Index] = (Anchor)buf.Data;
                            m_pmx.Skeleton.AnchorManager.AnchorList[buf.Index].Enable = eb;
                        }
                        break;
                    }
                case LegacyUndoType.MirrorAnchor:
                    {
                        if (m_pmx.Skeleton != null)
                        {
                            m_pmx.Skeleton.AnchorManager.AnchorList[buf.Index] = (Anchor)buf.Data;
                        }
                        break;
                    }
                case LegacyUndoType.AnchorWithMirror:
                case LegacyUndoType.AnchorSetParam_Mirror:
                    {
                        // 同時アンドゥ
                        if (m_pmx.Skeleton != null)
                        {
                            // An object[] means ConvertUndoBuffer saved the anchor together with
                            // its mirror: elements 0 and 1 are their indices, and 2 and 3 are
                            // their clones.
                            var array = buf.Data as object[];
                            if (array != null)
                            {
                                int idx = (int)array[0];
                                int midx = (int)array[1];
                                m_pmx.Skeleton.AnchorManager.AnchorList[idx] = (Anchor)array[2];
                                m_pmx.Skeleton.AnchorManager.AnchorList[midx] = (Anchor)array[3];
                            }
                            else
                            {
                                m_pmx.Skeleton.AnchorManager.AnchorList[buf.Index] = (Anchor)buf.Data;
                            }
                        }
                        break;
                    }
                case LegacyUndoType.AnchorList:
                case LegacyUndoType.AnchorAdd:
                case LegacyUndoType.AnchorRemove:
                    {
                        if (m_pmx.Skeleton != null)
                        {
                            PmxEdit.UpdateAnchorList(m_pmx, (List<Anchor>)buf.Data, true);
                        }
                        break;
                    }
                // アンカー\\頂点の位置のみの変更
                case LegacyUndoType.AnchorPosition:
                case LegacyUndoType.ModifyWeightAnchor:
                    {
                        if (m_pmx.Skeleton != null)
                        {
                            var pos = buf.Data as List<Vector3>;
                            if (pos != null)
                            {
                                // vidx walks the flat list that ConvertUndoBuffer built, in the
                                // same anchor order. If the list is shorter than the current
                                // positions, the anchors after the point where it runs out are
                                // left alone. UpdatePosition still runs for the anchor where the
                                // list ran out, before the loop breaks.
                                int vidx = 0;
                                var anchors = m_pmx.Skeleton.AnchorManager.AnchorList;
                                for (int i = 0; i < anchors.Count; i++)
                                {
                                    for (int j = 0; j < anchors[i].Position.Length && vidx < pos.Count; j++, vidx++)
                                    {
                                        anchors[i].Position[j] = pos[vidx];
                                    }
                                    anchors[i].UpdatePosition();
                                    if (vidx >= pos.Count) break;
                                }
                            }
                        }
                        break;
                    }
                // 材質インデックス再配置 roundインデックスを入れる
                case LegacyUndoType.RemapMaterial:
                case LegacyUndoType.InvertMaterialMapper:
                    {
                        PmxRemapMaterialUndoBuffer.ResetIndex((PmxRemapMaterialUndoBuffer)buf.Data, m_pmx);
                        break;
                    }
                // ボーンインデックス再配置 roundインデックスを入れる
                case LegacyUndoType.RemapBone:
                    {
                        PmxRemapBoneUndoBuffer.ResetIndex((PmxRemapBoneUndoBuffer)buf.Data, m_pmx);
                        break;
                    }
                // モーフインデックス再配置 roundインデックスを入れる
                case LegacyUndoType.RemapMorph:
                    {
                        PmxRemapMorphUndoBuffer.ResetIndex((PmxRemapMorphUndoBuffer)buf.Data, m_pmx);
                        break;
                    }
                // 剛体インデックス再配置 roundインデックスを入れる
                case LegacyUndoType.RemapBody:
                case LegacyUndoType.ModelBodyPackage:
                    {
                        PmxRemapBodyUndoBuffer.ResetIndex((PmxRemapBodyUndoBuffer)buf.Data, m_pmx);
                        break;
                    }
                case LegacyUndoType.VertexIndexMap:
                    {
                        // Data is the map saved with the step, and the list is reordered with its
                        // ReverseMap. GetRedoBuffer stores that reversed map for the opposite
                        // step, so each direction applies the reverse of the map the other
                        // direction saved.
                        var idxMap = (int[])buf.Data;
                        var vxList = m_pmx.VertexList;
                        vxList.RemapListObject(idxMap.ReverseMap());
                        break;
                    }
                case LegacyUndoType.FaceIndexMap:
                    {
                        var idxMap = (int[])buf.Data;
                        var fList = m_pmx.FaceList;
                        fList.RemapListObject(idxMap.ReverseMap());
                        break;
                    }
                case LegacyUndoType.MaterialIndexMap:
                    {
                        var idxMap = (int[])buf.Data;
                        var mList = m_pmx.MaterialList;
                        mList.RemapListObject(idxMap.ReverseMap());
                        break;
                    }
                case LegacyUndoType.BoneIndexMap:
                    {
                        var idxMap = (int[])buf.Data;
                        var bList = m_pmx.BoneList;
                        bList.RemapListObject(idxMap.ReverseMap());
                        break;
                    }
                case LegacyUndoType.MorphIndexMap:
                    {
                        var idxMap = (int[])buf.Data;
                        var mList = m_pmx.MorphList;
                        mList.RemapListObject(idxMap.ReverseMap());
                        break;
                    }
                case LegacyUndoType.NodeIndexMap:
                    {
                        var idxMap = (int[])buf.Data;
                        var nList = m_pmx.NodeList;
                        nList.RemapListObject(idxMap.ReverseMap());
                        break;
                    }
                case LegacyUndoType.BodyIndexMap:
                    {
                        var idxMap = (int[])buf.Data;
                        var bList = m_pmx.BodyList;
                        bList.RemapListObject(idxMap.ReverseMap());
                        break;
                    }
                case LegacyUndoType.JointIndexMap:
                    {
                        var idxMap = (int[])buf.Data;
                        var jList = m_pmx.JointList;
                        jList.RemapListObject(idxMap.ReverseMap());
                        break;
                    }
                case LegacyUndoType.SoftBodyIndexMap:
                    {
                        var idxMap = (int[])buf.Data;
                        var sbList = m_pmx.SoftBodyList;
                        sbList.RemapListObject(idxMap.ReverseMap());
                        break;
                    }
                case LegacyUndoType.Group:
                    {
                        // Members are applied from last to first, the reverse of the order they
                        // were recorded. If two members hold copies of the same data, the earlier
                        // one is written last and wins; for example, group [A, B] restores B and
                        // then A.
                        n = buf.Index;
                        var array = (LegacyUndoBuffer[])buf.Data;
                        for (int i = n - 1; i >= 0; i--)
                        {
                            UpdateModel(array[i]); // 個々のバッファRedoを拾う
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// スタックの一番最後の動作を取り消す
        /// </summary>
        public void Undo()
        {
            // An empty stack does nothing. The compression pass is stopped before Pop, so the
            // popped buffer is not being compressed while Decompress runs on it.
            if (m_undo.Count <= 0) return;
            CompressCancelWait();
            var buf = m_undo.Pop();
            buf.Decompress();
            if (UndoChanged != null) UndoChanged.Invoke(this, EventArgs.Empty);

            // The redo buffer has to be captured before UpdateModel, because it must hold the
            // state that this undo is about to overwrite. As a result, RedoChanged fires while the
            // model still holds the state from before the undo.
            var rBuf = GetRedoBuffer(buf);
            PushRedu(rBuf);
            // UpdateModel runs after both stacks are updated, so UndoProc handlers receive a
            // buffer that has already been applied.
            UpdateModel(buf);
            if (UndoProc != null)
            {
                LegacyUndoEventArgs eArgs = new LegacyUndoEventArgs(buf, rBuf);
                UndoProc(this, eArgs);
            }
        }

        private LegacyUndoBuffer GetRedoBuffer(LegacyUndoBuffer buf)
        {
            // Builds the opposite step for buf by capturing the current state of the same data,
            // and returns null when there is no model. Group members are converted one by one in
            // their original order, vertex sets are captured again at the same indices with the
            // weight flag kept, and index maps get the reversed map instead of a copy. Every other
            // type calls ConvertUndoBuffer with buf's type and index.
            if (m_pmx == null) return null;
            LegacyUndoBuffer rBuf = null;
            if (buf.Type == LegacyUndoType.Group)
            {
                var n = buf.Index;
                var list = new List<LegacyUndoBuffer>();
                var array = (LegacyUndoBuffer[])buf.Data;
                for (int i = 0; i < array.Length; i++)
                {
                    list.Add(GetRedoBuffer(array[i]));
                }
                rBuf = CreateGroupBuffer(list.ToArray());
            }
            else if (buf.Type == LegacyUndoType.Vertexs)
            {
                rBuf = CreateVertexsBuffer(buf.GetIndexArrayData().Indexs);
            }
            else if (buf.Type == LegacyUndoType.VertexsWeight)
            {
                rBuf = CreateVertexsBuffer(buf.GetIndexArrayData().Indexs, true);
            }
            else if (IsIndexMapBuffer(buf))
            {
                rBuf = CreateIndexMapBuffer(buf.Type, ((int[])buf.Data).ReverseMap());
            }
            else// 要注意
            {
                // User types raise UserConvert again here, and an element index that no longer
                // exists in its list fails at the lookup.
                rBuf = ConvertUndoBuffer(buf.Type, buf.Index);
            }
            return rBuf;
        }

        /// <summary>
        /// redoスタックに制御情報を追加する
        /// </summary>
        private void PushRedu(LegacyUndoBuffer buf)
        {
            // Nothing limits the redo stack; RepairUndoSize trims only m_undo.
            this.m_redo.Push(buf);
            if (RedoChanged != null) RedoChanged.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// スタックの一度Undoしたものを再び戻す
        /// </summary>
        public void Redo()
        {
            // Unlike SetUndo, this keeps the remaining redo entries, so several Redo calls replay
            // in order. Decompress is not called on the popped buffer.
            if (m_redo.Count <= 0) return;
            var buf = m_redo.Pop();
            if (RedoChanged != null) RedoChanged.Invoke(this, EventArgs.Empty);
            // As in Undo, the new undo buffer captures the state before UpdateModel applies buf.
            // PushUndo may trim the undo stack, and it starts a compression pass.
            var uBuf = GetRedoBuffer(buf);
            PushUndo(uBuf);
            UpdateModel(buf);
            if (RedoProc != null)
            {
                LegacyUndoEventArgs eArgs = new LegacyUndoEventArgs(uBuf, buf);
                RedoProc(this, eArgs);
            }
        }

        /// <summary>
        /// 登録されているアンドゥの一覧の一番上が指定のものであればそれを削除する
        /// if(buf == null) PopUndo();　と同義
        /// </summary>
        /// <returns>成功したか</returns>
        public bool RemovePeek(LegacyUndoBuffer buf = null)
        {
            // Returns false on an empty stack or when buf is not the top entry (compared with ==).
            // The redo stack is left unchanged either way, and UndoChanged fires only after a
            // successful pop.
            if (m_undo.Count <= 0) return false;

            var ret = true;
            if (buf != null)
            {
                if (m_undo.Peek() == buf)
                {
                    m_undo.Pop();
                }
                else
                {
                    ret = false;
                }
            }
            else
            {
                m_undo.Pop();
            }
            if (ret && UndoChanged != null) UndoChanged.Invoke(this, EventArgs.Empty);
            return ret;
        }

        #region UNDO_BUFFER_COMPRECSS
        /// <summary>
        /// 非圧縮に保つundoバッファの数
        /// -1であれば圧縮しない
        /// 0であればundoにアクセスしない限りつねに圧縮する
        /// </summary>
        public int CompressLimit{get;set;}

        /// <summary>
        /// CompressLimitのdefaultを取得
        /// </summary>
        public static int DefaultCompressLimit { get { return 5; } }

        /// <summary>
        /// バッファを圧縮する
        /// </summary>
        /// <param name="async">非同期で処理を行う</param>
        /// <returns>実行され始めたか</returns>
        public bool CompressBuffer(bool async = true)
        {
            // Returns false without queuing anything if a pass is already flagged or its task is
            // still queued or running. The buffers that push skipped are picked up by the next call, because
            // every pass rescans the whole undo stack.
            if (m_compressFlag || (m_compressTask != null && !m_compressTask.IsCompleted))
                return false;

            // Asynchronous passes run on a new Task. The cancel flag is reset only in this branch,
            // just before the task starts.
            if (async)
            {
                // The stack is copied on the caller's thread, so a push during the pass does not
                // change it while it is copied.
                var arr = m_undo.ToArray();
                m_compressTask = new System.Threading.Tasks.Task(() => this.CompressProc(arr));
                m_compressCancel = false;
                m_compressTask.Start();
            }
            else
            {
                // The synchronous branch runs the whole pass on the caller's thread and then
                // clears m_compressTask.
                this.CompressProc(m_undo.ToArray());
                m_compressTask = null;
            }
            return true;
        }

        /// <summary>
        /// The last started asynchronous pass, which CompressCancelWait waits on.
        /// </summary>
        System.Threading.Tasks.Task m_compressTask;
        /// <summary>
        /// True while CompressProc is inside its pass. The field is volatile, so other threads see
        /// changes to it without a lock.
        /// </summary>
        volatile bool m_compressFlag;
        /// <summary>
        /// Set by CompressCancelWait. Each item of a running pass checks it before compressing, so
        /// the pass ends after the items already in progress.
        /// </summary>
        volatile bool m_compressCancel;

        private void CompressProc(LegacyUndoBuffer[] arr)
        {
            try
            {
                // A negative CompressLimit turns compression off, and the method returns before
                // the flag is raised.
                if (CompressLimit < 0) return;
                // The flag is raised before the pass so that CompressCancelWait also sees a
                // synchronous pass as running.
                m_compressFlag = true;
                // Indices start at CompressLimit, and arr holds the newest buffer first, so the
                // newest CompressLimit entries stay uncompressed. For example, a limit of 5 with
                // 12 buffers compresses arr[5] to arr[11], the seven oldest. A limit at or above
                // the length compresses nothing, and buffers that are already compressed are
                // skipped.
                System.Threading.Tasks.Parallel.For(CompressLimit, arr.Length, i =>
                    {
                        if (!m_compressCancel)
                        {
                            var item = arr[i];
                            if (!item.IsCompress)
                            {
                                item.Compress();
                            }
                        }
                    });
            }
            finally
            {
                // The finally block clears the flag even when Compress throws, so later calls are
                // not blocked.
                m_compressFlag = false;
            }
        }

        /// <summary>
        /// 圧縮のキャンセルを行い、圧縮が終了するまで待機
        /// </summary>
        public void CompressCancelWait()
        {
            // Waits for any queued or running pass to stop before the caller touches the stack. This keeps
            // Undo from popping and decompressing a buffer that the background pass is compressing
            // at the same moment.
            if (m_compressFlag || (m_compressTask != null && !m_compressTask.IsCompleted))
            {
                // Cancel is requested first, so the parallel loop skips the remaining items and
                // Wait returns sooner.
                m_compressCancel = true;
                m_compressTask.Wait();
            }
            // The flag is cleared either way, while m_compressCancel stays set until the next
            // asynchronous pass starts.
            m_compressFlag = false;
        }

        /// <summary>
        /// リスト内の圧縮されたマテリアルをすべて解放する
        /// </summary>
        public void ForcedDecompressBuffer()
        {
            // Works on a copy of the undo stack and decompresses every compressed entry in
            // parallel; the redo stack is not read.
            var arr = this.m_undo.ToArray();
            System.Threading.Tasks.Parallel.For(0, arr.Length, i =>
                {
                    var item = arr[i];
                    if (item.IsCompress)
                    {
                        item.Decompress();
                    }
                });
        }
        #endregion

        /// <summary>
        /// UNDO　スタックのバックアップを作成
        /// </summary>
        /// <param name="redo">Redoスタック</param>
        /// <returns></returns>
        public LegacyUndoManager ToBakucp(bool redo = false)
        {
            // The backup is a new manager on the same model that shares the LegacyUndoBuffer
            // objects instead of cloning them. Event handlers, size limits and CompressLimit are
            // not carried over.
            var bkup = new LegacyUndoManager(this.m_pmx);
            foreach (LegacyUndoBuffer item in this.m_undo)
            {
                bkup.m_undo.Push(item);
            }
            if (redo)
            {
                foreach (LegacyUndoBuffer item in this.m_redo)
                {
                    bkup.m_redo.Push(item);
                }
            }
            return bkup;
        }

        /// <summary>
        /// UNDO　スタックをバックアップから復元
        /// </summary>
        /// <param name="bkup">バックアップしたマネージャ</param>
        /// <param name="redo">Redoスタック</param>
        /// <param name="append">アンドゥリストを破棄しない</param>
        public void FromBackup(LegacyUndoManager bkup, bool redo = false, bool append = false)
        {
            // Without append, the undo stack is emptied, and the redo stack too when redo is true.
            // The buffers are shared with bkup, not cloned, and no UndoChanged or RedoChanged
            // event is raised.
            if (!append)
            {
                this.m_undo.Clear();
                if (redo) this.m_redo.Clear();
            }
            foreach (LegacyUndoBuffer item in bkup.m_undo)
            {
                this.m_undo.Push(item);
            }
            if (redo)
            {
                foreach (LegacyUndoBuffer item in bkup.m_redo)
                {
                    this.m_redo.Push(item);
                }
            }
        }
    }
}
