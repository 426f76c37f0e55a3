/*
 * Sends the pose shown in the owner TransformView to a running MikuMikuDance process as a vpd pose
 * file, a vmd motion file, or both. Send reads the check boxes, optionally folds IK rotations into
 * the chosen chains' link bones, and calls SendVpd and SendVmd. Each of these writes a temp file
 * and hands it and the process to CE.DropFileToProcess. Temp paths go into m_tmpPath, and a timer
 * deletes them later on a pool thread; Dispose deletes any left over. SetParentView must run
 * before InitializeList or Send, and Load must run before a send, because that is where the timer
 * is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Threading;
using PEPlugin.Vmd;
using PmxEditor;
using PmxLib;
using PEPlugin.Pmd;
using SDXLib;

namespace PmxViewForm
{
    partial class TransSendView : Form
    {
        /// <summary>
        /// Source of the model, bone transforms, morph rates and camera; set only by SetParentView.
        /// </summary>
        private TransformView m_parentView = null;
        /// <summary>
        /// Paths of dropped vpd/vmd files waiting to be deleted; filled by SendVpd and SendVmd,
        /// drained by Event_Tick and Dispose.
        /// </summary>
        private Queue<string> m_tmpPath = null;
        /// <summary>
        /// Created in TransSendView_Load, so SendVpd and SendVmd need the form to have loaded
        /// before they run.
        /// </summary>
        private System.Windows.Forms.Timer m_timer = null;

        public FormCloseHide CloseHide
        {
            get;
            private set;
        }

        /// <summary>
        /// サーバー機能のコントロールの有効性を設定
        /// </summary>
        public bool EnableRec
        {
            get { return this.pnlRec.Enabled; }
            // The getter reads only pnlRec, while the setter switches both the panel and the model
            // combo box.
            set
            {
                this.cmbModelName.Enabled = value;
                this.pnlRec.Enabled = value;
            }
        }

        /// <summary>
        /// Sets EnableRec to false, so the receive controls start disabled, and links the two vpd
        /// check boxes so that at most one is checked.
        /// </summary>
        public TransSendView()
        {
            {
                InitializeComponent();
                this.CloseHide = new FormCloseHide(this);
                this.m_tmpPath = new Queue<string>();
                this.EnableRec = false;

                // Shared by both handlers to block re-entry: setting the other box's Checked
                // raises that box's handler, which returns at once.
                bool flag = false;
                this.chkVpdBone.CheckStateChanged += (sender, e) =>
                {
                    if (flag) return;
                    flag = true;
                    try
                    {
                        if (this.chkVpdBone.Checked)
                        {
                            // Only checking a box clears the other one. Unchecking clears nothing,
                            // so both boxes can be off, which makes Send skip the vpd step.
                            this.chkVpdBoneAll.Checked = !this.chkVpdBone.Checked;
                        }
                    }
                    catch (Exception) { }
                    finally { flag = false; }
                };
                this.chkVpdBoneAll.CheckStateChanged += (sender, e) =>
                {
                    if (flag) return;
                    flag = true;
                    try
                    {
                        if (this.chkVpdBoneAll.Checked)
                        {
                            this.chkVpdBone.Checked = !this.chkVpdBoneAll.Checked;
                        }
                    }
                    catch (Exception) { }
                    finally { flag = false; }
                };
            }
        }

        private void TransSendView_Load(object sender, EventArgs e)
        {
            try
            {
                //タイマー
                this.m_timer = new System.Windows.Forms.Timer();
                // Deletion runs every 500 ms until the queue is empty, when Event_Tick stops the
                // timer.
                this.m_timer.Interval = 500;
                this.m_timer.Tick += new EventHandler(this.Event_Tick);
            }
            catch (Exception)
            {
            }
        }

        #region イベント

        /// <summary>
        /// Drains the temp-file queue on a thread-pool thread. This keeps file deletion off the UI
        /// thread, which the Send path already blocks with sleeps.
        /// </summary>
        private void Event_Tick(object sender, EventArgs e)
        {
            try
            {
                // An empty queue stops the timer. SendVpd and SendVmd restart it when they enqueue
                // a path.
                if (this.m_tmpPath.Count <= 0)
                {
                    this.m_timer.Stop();
                    return;
                }

                //一時ファイルを削除
                System.Threading.ThreadPool.QueueUserWorkItem(ix =>
                {
                    try
                    {
                        while (this.m_tmpPath.Count > 0)
                        {
                            // The path is read first and removed only after a successful delete.
                            // If the delete throws, the catch ends the loop, the path stays at the
                            // head, and a later tick retries it.
                            string path = this.m_tmpPath.Peek();
                            if (System.IO.File.Exists(path))
                            {
                                System.IO.File.Delete(path);
                            }
                            this.m_tmpPath.Dequeue();
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region このフォームのロジック
        /// <summary>
        /// 呼び出し元のビューを設定
        /// </summary>
        /// <param name="parentView"></param>
        public void SetParentView(TransformView parentView)
        {
            // Setting Owner makes this an owned form of the view, so it stays in front of it.
            this.Owner = parentView;
            this.m_parentView = parentView;
        }

        /// <summary>
        /// 状態の初期化
        /// </summary>
        public void InitializeList()
        {
            // The number shown before each name is the bone's position in CEnum.EnumIKBone's
            // order. Send relies on this when it uses a checked list index to index that same
            // sequence.
            PmxS pmx = this.m_parentView.TransDraw.Pmx;
            this.clNonIK.Items.Clear();
            int c = 0;
            foreach (PmxBone bone in CEnum.EnumIKBone(pmx))
            {
                string boneName = bone.Name;
                string item = string.Format("{0} : {1}", c++, boneName);
                this.clNonIK.Items.Add(item);
            }
        }

        /// <summary>
        /// Runs synchronously on the UI thread, including the sleeps after each drop. Any error is
        /// shown in a message box rather than thrown.
        /// </summary>
        public void Send()
        {
            bool useNonIK = false;
            Dictionary<int, SlimDX.Quaternion> nonIkTable = null;
            try
            {
                //送信先プロセスの確認
                Process p = CE.FindProcess("MikuMikuDance");
                if (p == null)
                {
                    MessageBox.Show(
                        "起動中のMMDが見付かりません.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                //非IK化
                if (this.chkNonIK.Checked)
                {
                    // Nothing changes when the box is on but no bones are checked. In that case
                    // useNonIK stays false and the finally has nothing to restore.
                    int clCount = this.clNonIK.CheckedIndices.Count;
                    if (clCount > 0)
                    {
                        int[] indexslCheced = new int[clCount];
                        this.clNonIK.CheckedIndices.CopyTo(indexslCheced, 0);
                        nonIkTable = new Dictionary<int, SlimDX.Quaternion>();
                        PmxS pmx = this.m_parentView.TransDraw.Pmx;
                        TransformModel trans = this.m_parentView.TransDraw.TransformModel;

                        // Saves a bone's rotation the first time it is seen, then multiplies its
                        // IKRotation into its Rotation. If a bone is in two checked chains,
                        // restoring uses the first saved rotation, which is the one from before
                        // any folding.
                        Action<int> Func_Destruct = index =>
                        {
                            //IK回転は暫定的に非IKボーンに含める
                            TransformBoneData td = trans[index];
                            if (!nonIkTable.ContainsKey(index))
                            {
                                nonIkTable.Add(index, td.Rotation);
                            }
                            td.Rotation = td.Rotation * td.IKRotation;
                        };

                        CP.ListToTable(pmx.BoneList);
                        // Rebuilt from the current model. A checked index from a list built for a
                        // different bone count is skipped by the range check below.
                        var ikBones = CEnum.EnumIKBone(pmx).ToArray();
                        for (int j = 0; j < indexslCheced.Length; j++)
                        {
                            if (CP.InRange(ikBones, indexslCheced[j]))
                            {
                                PmxBone bone = ikBones[indexslCheced[j]];
                                // Walks the IK link list from the last entry to the first. Each
                                // Bone value is used as an index into the transform model.
                                for (int i = bone.IK.LinkList.Count - 1; i >= 0; i--)
                                {
                                    Func_Destruct(bone.IK.LinkList[i].Bone);
                                }
                            }
                        }
                        useNonIK = true;
                    }
                }

                //ウェイト
                int sendWait = 500;
                // A non-numeric entry falls back to 500 ms. For example, "abc" gives 500, while
                // the default text "200" gives 200.
                if (!int.TryParse(this.txtSendWait.Text, out sendWait))
                {
                    sendWait = 500;
                }

                //vpd
                if (this.chkVpdBone.Checked || this.chkVpdBoneAll.Checked)
                {
                    // Sends all bones when "ボーン(全て)" is checked, otherwise only the changed bones.
                    this.SendVpd(p, this.chkVpdBoneAll.Checked, sendWait);
                }

                //vmd
                bool useVmd = false;
                // Any one of the four vmd boxes starts a vmd send. The combined box adds both bone
                // and morph keys, on top of the separate boxes. For example, with only camera
                // checked, SendVmd gets bone=false, morph=false, camera=true.
                if (this.chkVmdCamera.Checked || this.chkVmd.Checked)
                {
                    useVmd = true;
                }
                else if (this.chkVmdBone.Checked || this.chkVmdMorph.Checked)
                {
                    useVmd = true;
                }
                if (useVmd)
                {
                    this.SendVmd(p,
                        this.chkVmd.Checked || this.chkVmdBone.Checked,
                        this.chkVmd.Checked || this.chkVmdMorph.Checked,
                        this.chkVmdCamera.Checked,
                        sendWait
                        );
                }
                // Disposed only after both drops. An exception before this point skips it.
                p.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                //非IK化後の姿勢を復帰
                if (useNonIK && nonIkTable != null)
                {
                    // Restores only Rotation, and does so even if a send threw, so the view's pose
                    // returns to what it was before the IK folding.
                    var keyId = nonIkTable.Keys.ToArray();
                    TransformModel trans = this.m_parentView.TransDraw.TransformModel;
                    for (int j = 0; j < keyId.Length; j++)
                    {
                        trans[keyId[j]].Rotation = nonIkTable[keyId[j]];
                    }
                }
            }
        }

        /// <summary>
        /// GetTempFileName creates an empty .tmp file. The .vpd path beside it is a different file,
        /// so both must be cleaned up.
        /// </summary>
        private void SendVpd(Process p, bool all, int waitMs)
        {
            string tmpPath1 = "";
            string tmpPath = "";
            try
            {
                //一時ファイルパス
                tmpPath1 = System.IO.Path.GetTempFileName();
                tmpPath = System.IO.Path.ChangeExtension(tmpPath1, ".vpd");

                //送信ファイル作成
                Vpd vpd = null;
                if (all)
                {
                    vpd = this.m_parentView.TransDraw.GetCurrentPose_All();
                }
                else
                {
                    vpd = this.m_parentView.TransDraw.GetCurrentPose();
                }
                // The pose text is written in Shift-JIS.
                System.IO.File.WriteAllText(tmpPath, vpd.ToString(), Encoding.GetEncoding("shift_jis"));
                //送信
                CE.DropFileToProcess(p, tmpPath);
                // Waits the configured time and then for the process to go idle. This lets the
                // drop be handled before the next file is sent or the finally step runs.
                Thread.Sleep(waitMs);
                //待機
                p.WaitForInputIdle();
            }
            finally
            {
                //後始末
                if (System.IO.File.Exists(tmpPath1))
                {
                    System.IO.File.Delete(tmpPath1);
                }
                // The .tmp file is deleted at once. Deletion of the dropped file is deferred to
                // the timer, so the file still exists after the drop.
                this.m_tmpPath.Enqueue(tmpPath);
                if (!this.m_timer.Enabled)
                {
                    this.m_timer.Start();
                }
            }
        }

        /// <summary>
        /// Mirrors SendVpd, but the file holds binary vmd data built by GetCurrentPose_Vmd.
        /// </summary>
        private void SendVmd(Process p, bool bone, bool morph, bool camera, int waitMs)
        {
            string tmpPath1 = "";
            string tmpPath = "";
            try
            {
                //一時ファイルパス
                tmpPath1 = System.IO.Path.GetTempFileName();
                tmpPath = System.IO.Path.ChangeExtension(tmpPath1, ".vmd");

                //送信ファイル作成
                Vmd vmd = this.GetCurrentPose_Vmd(bone, morph, camera);
                System.IO.File.WriteAllBytes(tmpPath, vmd.ToBytes());

                //送信
                CE.DropFileToProcess(p, tmpPath);
                Thread.Sleep(waitMs);
                //待機
                p.WaitForInputIdle();
            }
            finally
            {
                //後始末
                if (System.IO.File.Exists(tmpPath1))
                {
                    System.IO.File.Delete(tmpPath1);
                }
                this.m_tmpPath.Enqueue(tmpPath);
                if (!this.m_timer.Enabled)
                {
                    this.m_timer.Start();
                }
            }
        }

        /// <summary>
        /// Builds a one-frame motion at frame 0. Bones at rest and zero-weight morphs are left out.
        /// </summary>
        private Vmd GetCurrentPose_Vmd(bool bone, bool morph, bool camera)
        {
            SlimDX.Vector3 zeroVect = SlimDX.Vector3.Zero;
            PmxS pmx = this.m_parentView.TransDraw.Pmx;

            var vmdProp = new PEPlugin.Vmd.PEVmdClass();
            vmdProp.SetNamesFromPmx(pmx);

            if (bone)
            {
                //ボーン
                TransformModel trans = this.m_parentView.TransDraw.TransformModel;
                // Uses the shorter of the transform array and the bone list, so a mismatch never
                // indexes past either one.
                int min = Math.Min(trans.Transform.Length, pmx.BoneList.Count);
                for (int i = 0; i < min; i++)
                {
                    // A bone gets a key only if its rotation is not the identity or its
                    // translation is not zero.
                    if (trans[i].Rotation == SlimDX.Quaternion.Identity &&
                        trans[i].Translation == zeroVect)
                    {
                        continue;
                    }
                    PEPlugin.Vmd.PEVmdBoneKey key = new PEPlugin.Vmd.PEVmdBoneKey();
                    key.BoneIndex = i;
                    key.FrameIndex = 0;
                    key.Translation = new PEPlugin.SDX.V3(trans[i].Translation);
                    key.Rotation = new PEPlugin.SDX.Q(trans[i].Rotation);
                    vmdProp.Bone.Add(key);
                }
            }

            if (morph)
            {
                //モーフ
                float[] rate = this.m_parentView.TransDraw.MorphRate;
                int min = Math.Min(rate.Length, pmx.MorphList.Count);
                for (int i = 0; i < min; i++)
                {
                    // For example, rates {0, 0.5, 0} give a single key, for morph 1 with value
                    // 0.5.
                    if (rate[i] == 0)
                    {
                        continue;
                    }
                    PEPlugin.Vmd.PEVmdMorphKey key = new PEPlugin.Vmd.PEVmdMorphKey();
                    key.MorphIndex = i;
                    key.FrameIndex = 0;
                    key.Value = rate[i];
                    vmdProp.Morph.Add(key);
                }
            }

            if (camera)
            {
                //カメラ
                var cam = this.m_parentView.TransDraw.Manager.Camera;
                PEVmdCameraKey key = new PEVmdCameraKey();
                key.FrameIndex = 0;
                // The cast truncates; for example, 29.9 becomes 29.
                key.FOV = (int)cam.FOV;
                key.IsPers = !cam.OrthoProjection;

                //距離と角度を算出
                SlimDX.Vector3 pos = cam.CameraPosition;
                SlimDX.Vector3 lookat = cam.CameraTarget;
                // The direction from the eye to the target is turned into Euler radians through
                // Q.Dir and ToRad, and then negated into the key's angle.
                SlimDX.Vector3 dir = lookat - pos;
                dir.Normalize();
                //カメラ対象の回転
                var qt = PEPlugin.SDX.Q.Dir(dir, cam.CameraUpVector, SlimDX.Vector3.UnitZ, SlimDX.Vector3.UnitY);
                PEPlugin.SDX.V3 rad = qt.ToRad();
                //反転
                rad = (PEPlugin.SDX.V3)(-1.0f * rad.ToVector3());

                key.Position = new PEPlugin.SDX.V3(lookat);
                key.Angle = rad;
                // The key stores the target as its position and a negative distance. For example,
                // an eye at (0,10,-45) looking at (0,10,0) gives Distance = -45.
                key.Distance = -SlimDX.Vector3.Distance(pos, lookat);
                vmdProp.Camera.Add(key);
            }

            Vmd vmd = vmdProp.ToVmd();
            // Whenever camera is requested, the model name is replaced, even if bone or morph keys
            // are in the same motion.
            if (camera)
            {
                //カメラ用のモデル名に設定
                vmd.ModelName = "カメラ・照明";
            }
            return vmd;
        }
        #endregion

        #region イベント
        private void btnSend_Click(object sender, EventArgs e)
        {
            try
            {
                // Disabling the button blocks repeat clicks while the synchronous Send runs. The
                // finally re-enables it even if Send throws.
                this.btnSend.Enabled = false;
                this.Send();
            }
            catch (Exception)
            {
            }
            finally
            {
                this.btnSend.Enabled = true;
            }
        }

        private void chkNonIK_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Only enables or disables the list. Checked items stay checked, but Send ignores
                // them while this box is off.
                this.clNonIK.Enabled = this.chkNonIK.Checked;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// vmd
        /// </summary>
        private void chkVmd_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The separate boxes are only disabled, not cleared. Send still ORs their states
                // with the combined box.
                this.chkVmdBone.Enabled = !this.chkVmd.Checked;
                this.chkVmdMorph.Enabled = !this.chkVmd.Checked;
            }
            catch (Exception)
            {
            }
        }

        private void TransSendView_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Ctrl+V runs the same send as the button, without disabling it.
                if (e.Control && e.KeyCode == Keys.V)
                {
                    this.Send();
                }
            }
            catch (Exception)
            {
            }
        }

        private void btnRecModels_Click(object sender, EventArgs e)
        {

        }

        private void btnRec_Click(object sender, EventArgs e)
        {

        }
        #endregion

        #region 終了処理
        /// <summary>
        /// Deletes queued files on the calling thread before the timer is released. Each delete has
        /// its own try, so one failure doesn't stop the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                //一時ファイル削除
                while (this.m_tmpPath.Count > 0)
                {
                    try
                    {
                        // Dequeues before deleting, so a path that fails to delete is dropped
                        // rather than retried.
                        string path = this.m_tmpPath.Dequeue();
                        if (System.IO.File.Exists(path))
                        {
                            System.IO.File.Delete(path);
                        }
                    }
                    catch (Exception)
                    { }
                }

                //タイマー解放
                if (this.m_timer != null)
                {
                    // Stops the timer before disposing of it and clears the reference.
                    this.m_timer.Stop();
                    this.m_timer.Dispose();
                    this.m_timer = null;
                }
            }
            catch (Exception)
            {
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
