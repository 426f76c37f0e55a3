/*
 * Manages a session in which the model shown by PmxDraw is edited while it is deformed, and the
 * changes are later carried back into the undeformed model. StartSync takes clones of the drawn
 * model and builds a snapshot mask that selects vertex weights, plus UV and UVA1–UVA4 when
 * EnableUV is set. GetTransformPmx snapshots the current drawn model and writes only the masked
 * attributes into a target model. EndSync applies that to a fresh clone of the original, records
 * an EditResult comparing it with the original, and hands it to PmxDraw.UpdateModel. EditResult
 * compares two models by list counts, then per-vertex weights, then UV and UVA values.
 */
using PmxEditor;
using PmxLib;
using System;
using System.Windows.Forms;

namespace PmxViewForm
{
    /// <summary>
    /// 変形同期編集管理
    /// </summary>
    internal class TransformSyncManager
    {
        /// <summary>
        /// Shown by WarningMsgOut, which returns true only when the user answers Yes.
        /// </summary>
        public static string WarningMsg = "変形同期編集中は正常に保存が行われない可能性があります.継続しますか？";
        
        /// <summary>
        /// Changed only inside StartSync and EndSync. The Enable setter routes through them so that
        /// EnableChanged fires.
        /// </summary>
        bool m_enable;

        /// <summary> 同期編集元モデル </summary>
        PmxS m_orgPmx;

        /// <summary> 変形を反映したモデル </summary>
        PmxS m_transPmx;

        /// <summary>
        /// Built in StartSync. GetTransformPmx passes it to UpdateTo to pick which vertex
        /// attributes are copied.
        /// </summary>
        PmxSnapshot.UpdateAttribute m_attr;

        /// <summary> 所有PMX描画ウィンドウ </summary>
        public PMXDraw PmxDraw { get; private set; }

        /// <summary> 同期編集状態 </summary>
        public bool Enable
        {
            get { return m_enable; }
            set
            {
                if (m_enable == value) return;
                // The values differ at this point, so a false current state means the new value is
                // true and a session starts.
                if (!m_enable)
                {
                    StartSync();
                }
                else
                {
                    EndSync();
                }
            }
        }

        /// <summary> 同期編集状態変更イベント </summary>
        public event EventHandler EnableChanged;

        public bool WarningAtSave { get; set; }

        public static bool WarningMsgOut()
        {
            return MessageBox.Show(WarningMsg, "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }


        /// <summary> 反映する範囲 </summary>
        public bool EnableUV { get; set; }

        public bool SyncTransUpdate { get; set; }

        /// <summary> 逐次更新 </summary>
        public bool AsyncUpdate { get; set; }

        /// <summary> 逐次更新で呼ばれる </summary>
        public event EventHandler AsyncUpdateProc;

        /// <summary> モデルの編集回数 </summary>
        public int TransUpdateCount { get; set; }

        /// <summary> 編集元モデル </summary>
        public PmxS OriginalPmx { get { return m_orgPmx; } }

        /// <summary> 変形+終了時の編集結果 </summary>
        public EditResult Result { get; private set; }


        /// <summary>
        /// Only stores the window. No session starts until StartSync or Enable = true.
        /// </summary>
        public TransformSyncManager(PMXDraw pmxDraw)
        {
            PmxDraw = pmxDraw;
            TransUpdateCount = 0;
        }


        /// <summary>
        /// 変形同期編集を開始します
        /// </summary>
        public void StartSync()
        {
            // Calling StartSync while a session is active does nothing.
            if (m_enable) return;

            // モデルをコピー
            m_orgPmx = PmxDraw.Pmx.Clone();
            m_transPmx = m_orgPmx.Clone();
            
            // Cleared so a result from an earlier session is not visible until this session ends.
            Result = null;

            // Weight is always included, and the UV flags are added only if EnableUV is true at
            // this moment. Changing EnableUV mid-session has no effect until the next StartSync.
            m_attr = new PmxSnapshot.UpdateAttribute(0);
            m_attr.Vertex = PmxSnapshot.VertexAttribute.Weight;
            if (EnableUV)
            {
                m_attr.Vertex |= PmxSnapshot.VertexAttribute.UV |
                                 PmxSnapshot.VertexAttribute.UVA1 |
                                 PmxSnapshot.VertexAttribute.UVA2 |
                                 PmxSnapshot.VertexAttribute.UVA3 |
                                 PmxSnapshot.VertexAttribute.UVA4;
            }

            m_enable = true;

            if (EnableChanged != null)
                EnableChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// 変形同期編集を終了し編集モデルを削除します
        /// </summary>
        public void EndSync()
        {
            // GetUpdatedPmx must run before the fields are cleared, because it reads m_orgPmx.
            if (!m_enable) return;

            PmxS updPmx = GetUpdatedPmx();
            // Argument order matters for nothing in SetResult except which model is indexed first.
            // Both are only compared.
            Result = new EditResult(updPmx, m_orgPmx);

            PmxDraw.UpdateModel(updPmx);

            m_orgPmx = null;
            m_transPmx = null;

            m_enable = false;

            if (EnableChanged != null)
                EnableChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// 変形後のpmxを取得
        /// </summary>
        /// <remarks>取得先のPMXを引数で指定すると、UpdateToされた後のPMXを返す</remarks>
        public PmxS GetTransformPmx(PmxS pmx = null)
        {
            // Without an argument the target is m_transPmx, which is null before StartSync and
            // after EndSync.
            var snap = new PmxSnapshot();
            snap.SetPmx(PmxDraw.Pmx);

            if (pmx == null) pmx = m_transPmx;
            snap.UpdateTo(pmx, m_attr, null, false);

            return pmx;
        }

        /// <summary>
        /// 現在の変形が反映されたPMXを正規のモデルにUpdateして返す
        /// </summary>
        public PmxS GetUpdatedPmx()
        {
            // Works on a clone so that m_orgPmx stays untouched and every call starts from the
            // same base model.
            return GetTransformPmx(m_orgPmx.Clone());
        }

        /// <summary>
        /// 逐次更新が有効な場合AsyncUpdateProcを実行させる
        /// </summary>
        public void OnAsyncUpdate()
        {
            // Fires only when AsyncUpdate is true and a handler is attached.
            if (!AsyncUpdate) return;

            if (AsyncUpdateProc != null)
                AsyncUpdateProc(this, EventArgs.Empty);
        }


        /// <summary>
        /// 編集結果を保存するクラスです
        /// UVかWeightが変更しているかどうかを確認・保存します
        /// </summary>
        public class EditResult
        {
            public bool Changed { get { return ObjectCountChanged || WeightChanged || UVChanged; } }
            public bool ObjectCountChanged { get; set; }
            public bool WeightChanged { get; set; }
            public bool UVChanged { get; set; }

            /// <summary>
            /// Leaves every flag false, so Changed is false.
            /// </summary>
            public EditResult() { }

            public EditResult(Pmx pmx1, Pmx pmx2)
            {
                SetResult(pmx1, pmx2);
            }

            /// <summary>
            /// PMXのどこが変更しているかを確認、保存します
            /// </summary>
            public void SetResult(Pmx pmx1, Pmx pmx2)
            {
                // A vertex count difference is kept separately because the later loops index both
                // vertex lists by the same i.
                bool check = pmx1.VertexList.Count != pmx2.VertexList.Count;
                ObjectCountChanged = check
                                   || pmx1.FaceList.Count != pmx2.FaceList.Count
                                   || pmx1.MaterialList.Count != pmx2.MaterialList.Count
                                   || pmx1.BoneList.Count != pmx2.BoneList.Count
                                   || pmx1.MorphList.Count != pmx2.MorphList.Count
                                   || pmx1.NodeList.Count != pmx2.NodeList.Count
                                   || pmx1.BodyList.Count != pmx2.BodyList.Count
                                   || pmx1.JointList.Count != pmx2.JointList.Count
                                   || pmx1.SoftBodyList.Count != pmx2.SoftBodyList.Count
                                   ;
                // When vertex counts differ, both flags are set and the per-vertex comparison is
                // skipped. Other count differences only set ObjectCountChanged, and the comparison
                // continues.
                if (check)
                {
                    WeightChanged = true;
                    UVChanged = true;
                    return;
                }


                // Returns true when the values differ by more than 0.00001. For example, 0.5
                // against 0.500005 is false, so it counts as unchanged.
                var eq = new Func<float, float, bool>((x, y) =>
                {
                    return Math.Abs(x - y) > 0.00001;
                });

                int count = pmx1.VertexList.Count;
                for (int i = 0; i < count; i++)
                {
                    // Clones are normalised so NormalizeWeight does not alter either model's own
                    // vertices.
                    var v1 = pmx1.VertexList[i].Clone();
                    var v2 = pmx2.VertexList[i].Clone();

                    v1.NormalizeWeight(false);
                    v2.NormalizeWeight(false);

                    // A differing deform type ends the weight comparison for all remaining
                    // vertices.
                    if (v1.Deform != v2.Deform)
                    {
                        WeightChanged = true;
                        break;
                    }

                    switch (v1.Deform)
                    {
                        // Only BDEF1 leaves the outer loop running after a bone difference,
                        // because no break follows the flag.
                        case PmxVertex.DeformType.BDEF1:
                            if (v1.Weight[0].Bone != v2.Weight[0].Bone)
                            {
                                WeightChanged = true;
                            }
                            break;

                        case PmxVertex.DeformType.BDEF2:
                        case PmxVertex.DeformType.SDEF:
                        case PmxVertex.DeformType.QDEF:
                            // Only the first weight value is compared, alongside both bones.
                            if (v1.Weight[0].Bone != v2.Weight[0].Bone ||
                                v1.Weight[1].Bone != v2.Weight[1].Bone ||
                                eq(v1.Weight[0].Value, v2.Weight[0].Value))
                            {
                                WeightChanged = true;
                            }
                            break;

                        case PmxVertex.DeformType.BDEF4:
                            for (int x = 0; x < 4; x++)
                            {
                                if (v1.Weight[x].Bone != v2.Weight[x].Bone ||
                                    eq(v1.Weight[x].Value, v2.Weight[x].Value))
                                {
                                    WeightChanged = true;
                                    // This break leaves only the four-slot loop. The vertex loop
                                    // continues.
                                    break;
                                }
                            }
                            break;
                    }
                }

                count = pmx1.VertexList.Count;
                // Compares the models' own vertices, not the normalised clones used for weights.
                for (int i = 0; i < count; i++)
                {
                    var v1 = pmx1.VertexList[i];
                    var v2 = pmx2.VertexList[i];

                    // A base UV difference stops the whole UV scan.
                    if (eq(v1.UV.X, v2.UV.X) || eq(v1.UV.Y, v2.UV.Y))
                    {
                        UVChanged = true;
                        break;
                    }

                    for (int x = 0; x < 4; x++)
                    {
                        if (eq(v1.UVA[x].X, v2.UVA[x].X) ||
                            eq(v1.UVA[x].Y, v2.UVA[x].Y) ||
                            eq(v1.UVA[x].Z, v2.UVA[x].Z) ||
                            eq(v1.UVA[x].W, v2.UVA[x].W))
                        {
                            UVChanged = true;
                            // Leaves only the UVA slot loop, so scanning continues with the next
                            // vertex.
                            break;
                        }
                    }
                }
            }
        }
    }
}
