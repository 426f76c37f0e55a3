/*
 * Lets the user load an image split into a 2×2 or 4×4 grid of frames, preview any frame, and turn
 * the selected vertices of a single material into UV morphs that step through those frames.
 * Initialize must supply the parent PMXView first, because nearly every member reads the model and
 * the Direct3D device through it. Each time the form is activated, SetCtrlState works out the
 * subject material from the current face or vertex selection and enables the controls only when
 * exactly one material results. LoadImag fills the shared source bitmap that the preview and
 * CreateUVMorph both crop by the same grid. CreateUVMorph then edits the model inside a single
 * undo step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;

using PmxLib;
using PmxEditor;

using SlimDX;
using SlimDX.Direct3D9;

namespace PmxViewForm
{
    internal class UVSkinForm : Form
    {
        public FormCloseHide CloseHide { get; private set; }

        /// <summary>
        /// Set only by Initialize; Pmx, the selection queries, the device and the undo manager are
        /// all reached through it, so Initialize must run before any handler does real work.
        /// </summary>
        public PMXView ParentView { get; private set; }
        /// <summary>
        /// Not cached: each read goes through ParentView.PmxDraw, so it always reflects the model
        /// currently held there.
        /// </summary>
        public PmxS Pmx { get { return this.ParentView.PmxDraw.Pmx; } }

        /// <summary>
        /// Full source image; null until LoadImag succeeds and again after Reset or Dispose, and
        /// the preview and morph creation return early while it is null.
        /// </summary>
        Bitmap m_imag = null;
        /// <summary>
        /// Fixed-size canvas matching the preview box's client area at construction;
        /// SetPreviewIndex stretches each frame onto all of it and Reset paints it white.
        /// </summary>
        Bitmap m_prevImag = null;
        /// <summary>
        /// Full path of the last loaded image, later written into the material's Tex as a path
        /// relative to the PMX file.
        /// </summary>
        string m_imagPath;

        /// <summary>
        /// Filled as a side effect of GetSubjectMaterialIndices; CreateUVMorph gives each morph one
        /// offset entry per vertex in m_selectedVertex.
        /// </summary>
        int[] m_selectedVertex = null;
        int[] m_selectedFace = null;

        public UVSkinForm()
        {
            this.InitializeComponent();

            this.CloseHide = new FormCloseHide(this);

            // Index 3 is the fourth panel entry; CreateUVMorph adds 1, so the default panel value
            // is 4.
            cmbMorph_Panel.SelectedIndex = 3;

            // Sized once here, so later resizing of pictPreview does not resize the canvas.
            m_prevImag = new Bitmap(pictPreview.ClientSize.Width, pictPreview.ClientSize.Height);
            this.pictPreview.Image = m_prevImag;

            // Dropping a file on the form loads it the same way as the load button.
            this.DragEnter += new DragEventHandler(this.Event_DragEnter);
            this.DragDrop += new DragEventHandler(this.Event_DragDrop);
            this.AllowDrop = true;
        }

        /// <summary>
        /// 外部的初期化
        /// </summary>
        /// <param name="view"></param>
        public void Initialize(PMXView view)
        {
            this.ParentView = view;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void Reset()
        {
            // No subject material until the next activation recomputes it, which also keeps
            // CreateUVMorph from running.
            m_mx = -1;
            if (m_imag != null)
            {
                m_imag.Dispose();
                m_imag = null;
            }

            using (var g = Graphics.FromImage(m_prevImag))
            {
                g.FillRectangle(Brushes.White, this.pictPreview.ClientRectangle);
            }

            lblSelectMaterial.Text = "-";
            lblTexName.Text = "-";
            btnSetMaterialTex.Enabled = false;

            // Changing this radio can raise rdSplit_4_CheckedChanged and so UpdatePreview, which
            // does nothing here because m_imag was just released.
            rdSplit_4.Checked = true;
            cmbMorph_Panel.SelectedIndex = 3;

            txtMorphNames.Text = "";

            chkSetUV_Selected.Checked = true;
            chkSkipNameEmpty.Checked = true;

            txtMargin_Side.Text = "0";
            txtMargin_Up.Text = "0";

            txtUVOffset_U.Text = "0";
            txtUVOffset_V.Text = "0";

            txtPreviewNum.Text = "0";

            // These stay disabled until SetCtrlState re-enables them on the next activation with
            // exactly one material selected.
            pnlCtrl.Enabled = false;
            btnSetMaterialTex.Enabled = false;
            lblPanel.Enabled = false;
            cmbMorph_Panel.Enabled = false;
            btnCreate.Enabled = false;
        }

        /// <summary>
        /// 対象材質の取得
        /// ・面選択からの材質リストだが、複数材質選択も可能
        /// </summary>
        /// <returns></returns>
        private int[] GetSubjectMaterialIndices()
        {
            // Returns the distinct material indices owning the selected faces, in order of first
            // appearance; for example, faces 10, 11 and 50 mapped to materials 0, 0 and 2 give [0,
            // 2].
            var pmx = this.ParentView.PmxDraw.Pmx;

            if (pmx.MaterialList.Count <= 0
                || pmx.VertexList.Count <= 0
                || pmx.FaceList.Count <= 0)
            {
                return new int[0];
            }

            // 対象頂点判定
            m_selectedFace = this.ParentView.PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
            // A face selection takes priority; only when no faces are selected are the faces
            // derived from the selected vertices, and in both branches both selection fields end
            // up filled.
            if (m_selectedFace.Length == 0)
            {
                m_selectedVertex = this.ParentView.PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (m_selectedVertex.Length == 0)
                {
                    return new int[0];
                }
                m_selectedFace = CE.GetFaceIndex_Vertex(pmx, m_selectedVertex);
            }
            else
            {
                m_selectedVertex = CE.GetVertexIndex_Face(pmx.FaceList, new List<int>(m_selectedFace)).ToArray();
            }
            if (m_selectedFace.Length == 0)
            {
                return new int[0];
            }

            // 対象材質の探索
            var faceMatMap = CE.GetFaceMaterialMap(pmx);
            // Used only as a set so each material is added once, while list keeps the order.
            var matIdDic = new Dictionary<int, int>();
            var list = new List<int>();

            for (int i = 0; i < m_selectedFace.Length; i++)
            {
                var ix = m_selectedFace[i];
                // Faces with no entry in the face-to-material map are skipped.
                if (faceMatMap.InRange(ix))
                {
                    var mix = faceMatMap[ix];
                    if (!matIdDic.ContainsKey(mix))
                    {
                        matIdDic.Add(mix, 0);
                        list.Add(mix);
                    }
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Index of the single subject material, or -1 when there are none or several; the texture
        /// button and CreateUVMorph read it.
        /// </summary>
        int m_mx = -1;
        /// <summary>
        /// Recomputed on every activation, so selection changes made in the main view take effect
        /// when the user returns to this form; any exception is swallowed.
        /// </summary>
        private void UVSkinForm_Activated(object sender, EventArgs e)
        {
            try
            {

                // 対象材質判定
                this.SetCtrlState();
            }
            catch (Exception)
            {
            }
        }

        private void SetCtrlState()
        {
            // 対象材質判定
            int[] idArray = this.GetSubjectMaterialIndices();

            m_mx = -1;
            bool ctrlEnable = false;
            bool texLoadEnable = false;
            string matNameText = "";

            // 色を戻しておく
            lblSelectMaterial.ForeColor = System.Drawing.SystemColors.ControlText;

            // With no material only "-" is shown; with several, a red warning is shown and the
            // controls stay disabled, because morphs are built for one material only.
            if (idArray.Length == 0)
            {
                matNameText = "-";
            }
            else if (idArray.Length == 1)
            {
                m_mx = idArray[0];
                var smat = Pmx.MaterialList.SafeGet(m_mx);
                if (smat != null)
                {
                    matNameText = smat.Name;

                    // The material-texture button is enabled only when the material names a
                    // texture file.
                    if (!string.IsNullOrEmpty(smat.Tex))
                    {
                        texLoadEnable = true;
                    }
                }

                ctrlEnable = true;
            }
            else
            {
                matNameText = "!複数材質が対象となっています.";
                lblSelectMaterial.ForeColor = Color.Red;
            }

            this.lblSelectMaterial.Text = matNameText;
            this.pnlCtrl.Enabled = ctrlEnable;
            this.btnSetMaterialTex.Enabled = texLoadEnable;
            this.lblPanel.Enabled = ctrlEnable;
            this.cmbMorph_Panel.Enabled = ctrlEnable;
            this.btnCreate.Enabled = ctrlEnable;
        }

        /// <summary>
        /// 画像の読込み実処理
        /// </summary>
        /// <param name="path"></param>
        public void LoadImag(string path)
        {
            // With no device the call returns silently and leaves the current image unchanged.
            var device = this.ParentView.PmxDraw.Manager.Direct3DDevice;
            if (device == null)
            {
                return;
            }

            Texture tex = null;
            try
            {
                // On a load failure a message is shown and the previously loaded image, if any, is
                // kept.
                tex = Texture.FromFile(device, path);
            }
            catch
            {
                MessageBox.Show("画像ファイルの読込みに失敗しました.", "エラー",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Mip level 0 is written to an in-memory BMP stream, so the image that Direct3D read
            // can be opened as a GDI+ Bitmap.
            var preTex = tex.GetSurfaceLevel(0);
            var surface = SlimDX.Direct3D9.Surface.ToStream(
                preTex, SlimDX.Direct3D9.ImageFileFormat.Bmp);

            if (m_imag != null)
            {
                m_imag.Dispose();
                m_imag = null;
            }
            m_imag = (Bitmap)Bitmap.FromStream(surface);

            // The Direct3D objects are released once the Bitmap has been built from the stream.
            preTex.Dispose();
            tex.Dispose();
            tex = null;

            lblTexName.Text = Path.GetFileName(path);
            m_imagPath = path;

            // 初期プレビュー
            this.txtPreviewNum.Text = 0.ToString();
            this.txtPreviewNum_KeyDown(this, new KeyEventArgs(Keys.Enter));
        }

        private void btnLoadTex_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog opens in the PMX file's folder when the model has a file path.
                string pmxDir = Pmx.FilePath;

                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    if (!string.IsNullOrEmpty(pmxDir))
                    {
                        dlg.InitialDirectory = Path.GetDirectoryName(pmxDir);
                    }

                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        this.LoadImag(dlg.FileName);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        #region ドラッグ＆ドロップ対応
        /// <summary>
        /// Only file drops are accepted; any other data shows the no-drop cursor.
        /// </summary>
        private void Event_DragEnter(object sender, DragEventArgs e)
        {
            // FileDropの場合許可
            if (e.Data.GetDataPresent(DataFormats.FileDrop) == true)
            {
                e.Effect = DragDropEffects.Copy;
            }
            // ファイルじゃない場合はやらせない
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
        private void Event_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                string[] dragPath = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                // When several files are dropped, only the first is loaded.
                if (dragPath.Length > 0)
                {
                    this.LoadImag(dragPath[0]);
                }
            }
            catch
            {
            }
        }
        #endregion

        private void btnSetMaterialTex_Click(object sender, EventArgs e)
        {
            try
            {
                var mat = Pmx.MaterialList.SafeGet(m_mx);
                if (mat != null && !string.IsNullOrEmpty(mat.Tex))
                {
                    // The material's Tex is treated as relative to the PMX file's folder.
                    string path = Path.GetDirectoryName(Pmx.FilePath) + "\\" + mat.Tex;
                    if (File.Exists(path))
                    {
                        this.LoadImag(path);
                    }
                    else
                    {
                        MessageBox.Show("テクスチャ画像ファイルが存在しません.", "エラー",
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Crops frame ix of the grid, minus the trim margins, and stretches it over the preview
        /// canvas; callers keep ix below SplitCount. Example: a 512×256 image, split 4, ix 3 gives
        /// a 256×128 frame at (256,128); side 8 and up 4 move it to (264,132) with size 240×112.
        /// </summary>
        private void SetPreviewIndex(int ix)
        {
            if (m_imag == null)
            {
                return;
            }

            var splitCount = this.SplitCount;
            if (splitCount < 0)
            {
                return;
            }

            // 切抜きサイズ
            var clipSize = new Size();
            if (splitCount == 4)
            {
                clipSize = new Size(m_imag.Width / 2, m_imag.Height / 2);
            }
            else if (splitCount == 16)
            {
                clipSize = new Size(m_imag.Width / 4, m_imag.Height / 4);
            }

            // 切抜き開始位置
            int x1 = 0, y1 = 0;
            if (splitCount == 4)
            {
                x1 = ix % 2;
                y1 = ix / 2;
            }
            else if (splitCount == 16)
            {
                x1 = ix % 4;
                y1 = ix / 4;
            }

            var sourceClip = new Rectangle();
            sourceClip.X = x1 * clipSize.Width;
            sourceClip.Y = y1 * clipSize.Height;
            sourceClip.Size = clipSize;
            
            // 余白処理
            int marginS = 0, marginU = 0;
            // Unparsable margin text counts as 0; each margin is removed from both opposite edges.
            int.TryParse(this.txtMargin_Side.Text, out marginS);
            int.TryParse(this.txtMargin_Up.Text, out marginU);
            sourceClip.X += marginS;
            sourceClip.Y += marginU;
            sourceClip.Size = new Size(sourceClip.Size.Width - (marginS * 2), sourceClip.Size.Height - (marginU * 2));

            // 描画
            using (var g = Graphics.FromImage(m_prevImag))
            {
                var destClip = new Rectangle(Point.Empty, m_prevImag.Size);
                g.DrawImage(m_imag, destClip, sourceClip, GraphicsUnit.Pixel);
            }

            this.pictPreview.Invalidate(true);
        }

        /// <summary>
        /// Re-runs the Enter handler, so every refresh reads the current frame number text.
        /// </summary>
        private void UpdatePreview()
        {
            this.txtPreviewNum_KeyDown(this, new KeyEventArgs(Keys.Enter));
        }

        private void txtPreviewNum_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                var splitCount = this.SplitCount;
                if (splitCount < 0)
                {
                    return;
                }

                // Only Enter triggers a redraw; an unparsable number or one not below the frame
                // count leaves the preview unchanged.
                if (e.KeyCode == Keys.Enter)
                {
                    int ix = -1;
                    if (int.TryParse(this.txtPreviewNum.Text, out ix))
                    {
                        if (ix < splitCount)
                        {
                            this.SetPreviewIndex(ix);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        private void btnPreview_Prev_Click(object sender, EventArgs e)
        {
            try
            {
                var splitCount = this.SplitCount;
                if (splitCount < 0)
                {
                    return;
                }

                int ix = -1;
                if (int.TryParse(this.txtPreviewNum.Text, out ix))
                {
                    // Steps one frame back; a step below 0 is ignored and leaves the text
                    // unchanged.
                    ix--;
                    if (0 <= ix && ix < splitCount)
                    {
                        this.txtPreviewNum.Text = ix.ToString();
                        this.UpdatePreview();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void btnPreview_Next_Click(object sender, EventArgs e)
        {
            try
            {
                var splitCount = this.SplitCount;
                if (splitCount < 0)
                {
                    return;
                }

                int ix = -1;
                if (int.TryParse(this.txtPreviewNum.Text, out ix))
                {
                    // Steps one frame forward; a step that reaches the frame count is ignored.
                    ix++;
                    if (0 <= ix && ix < splitCount)
                    {
                        this.txtPreviewNum.Text = ix.ToString();
                        this.UpdatePreview();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Frame count of the grid: 4 (2×2) or 16 (4×4); -1 if neither radio is checked, which
        /// makes every caller return early.
        /// </summary>
        public int SplitCount
        {
            get
            {
                if (this.rdSplit_4.Checked)
                {
                    return 4;
                }
                else if (this.rdSplit_16.Checked)
                {
                    return 16;
                }

                return -1;
            }
        }

        /// <summary>
        /// Raised both when this radio becomes checked and when it becomes unchecked; a frame
        /// number above 3 is reset to 0 so it stays valid for the 2×2 grid.
        /// </summary>
        private void rdSplit_4_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                int ix = -1;
                if (int.TryParse(this.txtPreviewNum.Text, out ix))
                {
                    if (ix > 3)
                    {
                        ix = 0;
                        this.txtPreviewNum.Text = ix.ToString();
                    }
                }
                this.UpdatePreview();
            }
            catch (Exception)
            {
            }
        }

        private void rdSplit_16_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this.UpdatePreview();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns false without editing anything when there is no image, material, selection or
        /// grid, or when the model has never been saved, because the texture path is made relative
        /// to the PMX file.
        /// </summary>
        private bool CreateUVMorph()
        {
            if (m_imag == null)
            {
                return false;
            }

            if (m_mx < 0 || m_selectedVertex.Length == 0)
            {
                return false;
            }

            var splitCount = this.SplitCount;
            if (splitCount < 0)
            {
                return false;
            }
            if (string.IsNullOrEmpty(this.Pmx.FilePath))
            {
                MessageBox.Show("テクスチャ保存のため PMXを一旦保存してください.", "エラー",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            // Snapshot taken before any edit and registered with SetUndo after all edits, so the
            // whole operation is undone as one step.
            var uBuf = this.ParentView.PmxDraw.UndoManager.ConvertUndoBuffer(
                LegacyUndoType.Geometry, 0, true);

            // 各値の初期化
            var baseUVStart = Vector2.Zero;
            // UV size of one frame: the span becomes 0.5 for 4 frames and 0.25 for 16, and
            // col_width/col_height hold the frame size in pixels.
            var baseUVSpan = new Vector2(1f, 1f);

            int col_width = m_imag.Width;
            int col_height = m_imag.Height;

            if (splitCount == 4)
            {
                baseUVSpan *= 0.5f;
                col_width /= 2;
                col_height /= 2;
            }
            else if (splitCount == 16)
            {
                baseUVSpan *= 0.25f;
                col_width /= 4;
                col_height /= 4;
            }

            // 選択頂点の初期化
            if (chkSetUV_Selected.Checked)
            {
                var uvStart = baseUVStart;
                var uvSpan = baseUVSpan;
                int margin_side = 0, margin_up = 0;
                int.TryParse(txtMargin_Side.Text, out margin_side);
                int.TryParse(txtMargin_Up.Text, out margin_up);
                // Pixel trim converts to UV as span × margin / frame width. Example: a 1024-wide
                // image split 16 gives a 256-pixel frame and span 0.25; margin 8 gives 0.0078125,
                // so the start becomes 0.0078125 and the span 0.2421875.
                if (margin_side != 0)
                {
                    var decUV1 = ((float)uvSpan.X * margin_side) / col_width;
                    uvStart.X += decUV1;
                    uvSpan.X -= decUV1;
                }
                if (margin_up != 0)
                {
                    var decUV2 = ((float)uvSpan.Y * margin_up) / col_height;
                    uvStart.Y += decUV2;
                    uvSpan.Y -= decUV2;
                }

                // The selected vertices are remapped into the first frame using the device's
                // current World×View×Projection matrix and viewport, so the result follows the
                // view at the moment of creation.
                var dev = this.ParentView.PmxDraw.Manager.Direct3DDevice;
                var viewport = dev.Viewport;
                var mtx = dev.GetTransform(TransformState.World)
                    * dev.GetTransform(TransformState.View)
                    * dev.GetTransform(TransformState.Projection);
                CE.DecalUVMapping(Pmx, m_selectedVertex, mtx, viewport, uvStart, uvSpan);
            }

            // 表情頂点の計算
            var uvOffsetList = new List<Vector2>(splitCount - 1);
            var uv_offset = Vector2.Zero;
            float.TryParse(this.txtUVOffset_U.Text, out uv_offset.X);
            float.TryParse(this.txtUVOffset_V.Text, out uv_offset.Y);

            if (splitCount == 4)
            {
                for (int i = 1; i < 4; i++)
                {
                    int x1 = i % 2;
                    int y1 = i / 2;
                    uvOffsetList.Add(new Vector2(baseUVSpan.X * x1, baseUVSpan.Y * y1) + uv_offset);
                }
            }
            else if (splitCount == 16)
            {
                for (int i = 1; i < 16; i++)
                {
                    int x1 = i % 4;
                    int y1 = i / 4;
                    uvOffsetList.Add(new Vector2(baseUVSpan.X * x1, baseUVSpan.Y * y1) + uv_offset);
                }
            }

            // モーフの作成
            var morphPanel = this.cmbMorph_Panel.SelectedIndex + 1;
            if (!PmxLib.CP.InRange(1, 4, morphPanel))
            {
                morphPanel = 1;
            }

            // Line i names the morph for frame i+1, since frame 0 gets no morph. Example with 4
            // frames and lines "A", "" and "C": the morphs are A and C when skipping is on, and A,
            // UVSkin2 and C when it is off; missing lines are treated like empty ones.
            var morphNames = txtMorphNames.Text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            var skipEmpty = this.chkSkipNameEmpty.Checked;
            // First new morph index, so the join step can reference only the morphs added in this
            // call.
            var addStartCount = Pmx.MorphList.Count;
            for (int i = 0; i < uvOffsetList.Count; i++)
            {
                string morphName = "UVSkin" + (i + 1).ToString();
                if (morphNames.InRange(i))
                {
                    if (string.IsNullOrEmpty(morphNames[i]))
                    {
                        if (skipEmpty)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        morphName = morphNames[i];
                    }
                }
                else
                {
                    if (skipEmpty)
                    {
                        continue;
                    }
                }

                PmxMorph uvm = new PmxMorph();
                uvm.Name = morphName;
                uvm.Kind = PmxMorph.OffsetKind.UV;
                uvm.Panel = morphPanel;

                // The offset goes into X and Y of the UV morph vector, with Z and W zero; every
                // selected vertex receives the same offset.
                Vector4 v = new Vector4(uvOffsetList[i].X, uvOffsetList[i].Y, 0, 0);
                for (int j = 0; j < m_selectedVertex.Length; j++)
                {
                    uvm.OffsetList.Add(new PmxUVMorph(m_selectedVertex[j], v));
                }

                Pmx.MorphList.Add(uvm);
                // Each new morph is also registered in the node reached through ExpNode when that
                // node exists.
                if (Pmx.ExpNode != null)
                {
                    Pmx.ExpNode.ElementList.Add(PmxNode.NodeElement.MorphElement(Pmx.MorphList.Count - 1));
                }
            }

            string texName = m_imagPath;

            // モデルのPMXファイルからの相対パスに変更
            texName = m_imagPath.Replace(Path.GetDirectoryName(Pmx.FilePath) + "\\", "");

            // Overwrites the subject material's texture with the loaded image, so the morph
            // offsets line up with its grid.
            Pmx.MaterialList[m_mx].Tex = texName;

            // 一つのモーフにまとめる
            if (this.chkJoin.Checked)
            {
                var morph = new PmxMorph();
                morph.Name = "UVSkinFlip";
                morph.Kind = PmxMorph.OffsetKind.Flip;
                morph.Panel = morphPanel;
                for (int ix = addStartCount; ix < Pmx.MorphList.Count; ix++)
                {
                    morph.OffsetList.Add(new PmxGroupMorph { Index = ix, Ratio = 1 });
                }
                if (morph.OffsetList.Count > 0)
                {
                    Pmx.MorphList.Add(morph);
                }
            }

            // Refresh flags for morphs and frame nodes are set after the model update so the view
            // reflects the new lists.
            this.ParentView.PmxDraw.UndoManager.SetUndo(uBuf);

            this.ParentView.PmxDraw.UpdateModel();
            this.ParentView.PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Morph, true);
            this.ParentView.PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.FrameNode, true);

            return true;
        }

        /// <summary>
        /// A result message appears only on success; exceptions are swallowed with no message.
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            try
            {
                if (CreateUVMorph())
                {
                    MessageBox.Show("作成しました.", "結果", MessageBoxButtons.OK);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Enter re-crops the preview with the new side margin.
        /// </summary>
        private void txtMargin_Side_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    this.UpdatePreview();
                }
            }
            catch (Exception)
            {

            }
        }

        private void txtMargin_Up_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    this.UpdatePreview();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Trim inputs follow the initial-UV checkbox, but the preview keeps reading their text
        /// either way.
        /// </summary>
        private void chkSetUV_Selected_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                bool enabled = chkSetUV_Selected.Checked;
                lblMarginSide.Enabled = enabled;
                lblMarginUp.Enabled = enabled;
                txtMargin_Side.Enabled = enabled;
                txtMargin_Up.Enabled = enabled;
            }
            catch (Exception)
            {
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            try
            {
                // Reset runs only after the user confirms; the loaded image and all inputs are
                // cleared.
                if (MessageBox.Show("設定を全て初期化しますか？", "確認", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    this.Reset();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Both bitmaps are released on any Dispose call, regardless of the disposing flag.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_imag != null)
            {
                m_imag.Dispose();
                m_imag = null;
            }

            if (m_prevImag != null)
            {
                m_prevImag.Dispose();
                m_prevImag = null;
            }

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the handlers, including Activated, which drives
        /// SetCtrlState; pnlCtrl holds the controls that SetCtrlState enables or disables together.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkSetUV_Selected = new System.Windows.Forms.CheckBox();
            this.chkSkipNameEmpty = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtMorphNames = new System.Windows.Forms.TextBox();
            this.btnCreate = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.pictPreview = new System.Windows.Forms.PictureBox();
            this.btnPreview_Prev = new System.Windows.Forms.Button();
            this.btnPreview_Next = new System.Windows.Forms.Button();
            this.lblMarginSide = new System.Windows.Forms.Label();
            this.txtMargin_Side = new System.Windows.Forms.TextBox();
            this.lblMarginUp = new System.Windows.Forms.Label();
            this.txtMargin_Up = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtUVOffset_U = new System.Windows.Forms.TextBox();
            this.txtUVOffset_V = new System.Windows.Forms.TextBox();
            this.grpUniSplit = new System.Windows.Forms.GroupBox();
            this.rdSplit_16 = new System.Windows.Forms.RadioButton();
            this.rdSplit_4 = new System.Windows.Forms.RadioButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnLoadTex = new System.Windows.Forms.Button();
            this.lblTexName = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lblSelectMaterial = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.btnSetMaterialTex = new System.Windows.Forms.Button();
            this.txtPreviewNum = new System.Windows.Forms.TextBox();
            this.pnlCtrl = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.cmbMorph_Panel = new System.Windows.Forms.ComboBox();
            this.lblPanel = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.chkJoin = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictPreview)).BeginInit();
            this.grpUniSplit.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.pnlCtrl.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkSetUV_Selected
            // 
            this.chkSetUV_Selected.AutoSize = true;
            this.chkSetUV_Selected.Checked = true;
            this.chkSetUV_Selected.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSetUV_Selected.Location = new System.Drawing.Point(16, 18);
            this.chkSetUV_Selected.Name = "chkSetUV_Selected";
            this.chkSetUV_Selected.Size = new System.Drawing.Size(158, 16);
            this.chkSetUV_Selected.TabIndex = 0;
            this.chkSetUV_Selected.Text = "選択頂点の初期UV値設定";
            this.chkSetUV_Selected.UseVisualStyleBackColor = true;
            this.chkSetUV_Selected.CheckedChanged += new System.EventHandler(this.chkSetUV_Selected_CheckedChanged);
            // 
            // chkSkipNameEmpty
            // 
            this.chkSkipNameEmpty.AutoSize = true;
            this.chkSkipNameEmpty.Checked = true;
            this.chkSkipNameEmpty.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSkipNameEmpty.Location = new System.Drawing.Point(16, 40);
            this.chkSkipNameEmpty.Name = "chkSkipNameEmpty";
            this.chkSkipNameEmpty.Size = new System.Drawing.Size(138, 16);
            this.chkSkipNameEmpty.TabIndex = 1;
            this.chkSkipNameEmpty.Text = "空モーフ名は作成しない";
            this.chkSkipNameEmpty.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 71);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(44, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "モーフ名";
            // 
            // txtMorphNames
            // 
            this.txtMorphNames.Location = new System.Drawing.Point(7, 86);
            this.txtMorphNames.MaxLength = 0;
            this.txtMorphNames.Multiline = true;
            this.txtMorphNames.Name = "txtMorphNames";
            this.txtMorphNames.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtMorphNames.Size = new System.Drawing.Size(152, 202);
            this.txtMorphNames.TabIndex = 3;
            // 
            // btnCreate
            // 
            this.btnCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCreate.Location = new System.Drawing.Point(228, 407);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(89, 23);
            this.btnCreate.TabIndex = 11;
            this.btnCreate.Text = "UVモーフ作成";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(169, 13);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(73, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "簡易プレビュー";
            // 
            // pictPreview
            // 
            this.pictPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictPreview.Location = new System.Drawing.Point(193, 32);
            this.pictPreview.Name = "pictPreview";
            this.pictPreview.Size = new System.Drawing.Size(152, 134);
            this.pictPreview.TabIndex = 9;
            this.pictPreview.TabStop = false;
            // 
            // btnPreview_Prev
            // 
            this.btnPreview_Prev.Location = new System.Drawing.Point(295, 7);
            this.btnPreview_Prev.Name = "btnPreview_Prev";
            this.btnPreview_Prev.Size = new System.Drawing.Size(30, 23);
            this.btnPreview_Prev.TabIndex = 6;
            this.btnPreview_Prev.Text = "<<";
            this.btnPreview_Prev.UseVisualStyleBackColor = true;
            this.btnPreview_Prev.Click += new System.EventHandler(this.btnPreview_Prev_Click);
            // 
            // btnPreview_Next
            // 
            this.btnPreview_Next.Location = new System.Drawing.Point(327, 7);
            this.btnPreview_Next.Name = "btnPreview_Next";
            this.btnPreview_Next.Size = new System.Drawing.Size(30, 23);
            this.btnPreview_Next.TabIndex = 7;
            this.btnPreview_Next.Text = ">>";
            this.btnPreview_Next.UseVisualStyleBackColor = true;
            this.btnPreview_Next.Click += new System.EventHandler(this.btnPreview_Next_Click);
            // 
            // lblMarginSide
            // 
            this.lblMarginSide.AutoSize = true;
            this.lblMarginSide.Location = new System.Drawing.Point(14, 66);
            this.lblMarginSide.Name = "lblMarginSide";
            this.lblMarginSide.Size = new System.Drawing.Size(46, 12);
            this.lblMarginSide.TabIndex = 2;
            this.lblMarginSide.Text = "Trim: 横";
            // 
            // txtMargin_Side
            // 
            this.txtMargin_Side.Location = new System.Drawing.Point(66, 63);
            this.txtMargin_Side.Name = "txtMargin_Side";
            this.txtMargin_Side.Size = new System.Drawing.Size(40, 19);
            this.txtMargin_Side.TabIndex = 3;
            this.txtMargin_Side.Text = "0";
            this.txtMargin_Side.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtMargin_Side.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMargin_Side_KeyDown);
            // 
            // lblMarginUp
            // 
            this.lblMarginUp.AutoSize = true;
            this.lblMarginUp.Location = new System.Drawing.Point(112, 66);
            this.lblMarginUp.Name = "lblMarginUp";
            this.lblMarginUp.Size = new System.Drawing.Size(17, 12);
            this.lblMarginUp.TabIndex = 4;
            this.lblMarginUp.Text = "縦";
            // 
            // txtMargin_Up
            // 
            this.txtMargin_Up.Location = new System.Drawing.Point(131, 63);
            this.txtMargin_Up.Name = "txtMargin_Up";
            this.txtMargin_Up.Size = new System.Drawing.Size(40, 19);
            this.txtMargin_Up.TabIndex = 5;
            this.txtMargin_Up.Text = "0";
            this.txtMargin_Up.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtMargin_Up.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMargin_Up_KeyDown);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(19, 93);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(41, 12);
            this.label6.TabIndex = 6;
            this.label6.Text = "UV+: U";
            // 
            // txtUVOffset_U
            // 
            this.txtUVOffset_U.Location = new System.Drawing.Point(66, 90);
            this.txtUVOffset_U.Name = "txtUVOffset_U";
            this.txtUVOffset_U.Size = new System.Drawing.Size(40, 19);
            this.txtUVOffset_U.TabIndex = 7;
            this.txtUVOffset_U.Text = "0";
            this.txtUVOffset_U.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtUVOffset_V
            // 
            this.txtUVOffset_V.Location = new System.Drawing.Point(131, 90);
            this.txtUVOffset_V.Name = "txtUVOffset_V";
            this.txtUVOffset_V.Size = new System.Drawing.Size(40, 19);
            this.txtUVOffset_V.TabIndex = 9;
            this.txtUVOffset_V.Text = "0";
            this.txtUVOffset_V.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // grpUniSplit
            // 
            this.grpUniSplit.Controls.Add(this.rdSplit_16);
            this.grpUniSplit.Controls.Add(this.rdSplit_4);
            this.grpUniSplit.Location = new System.Drawing.Point(7, 12);
            this.grpUniSplit.Name = "grpUniSplit";
            this.grpUniSplit.Size = new System.Drawing.Size(112, 48);
            this.grpUniSplit.TabIndex = 0;
            this.grpUniSplit.TabStop = false;
            this.grpUniSplit.Text = "画像枠数";
            // 
            // rdSplit_16
            // 
            this.rdSplit_16.AutoSize = true;
            this.rdSplit_16.Location = new System.Drawing.Point(61, 20);
            this.rdSplit_16.Name = "rdSplit_16";
            this.rdSplit_16.Size = new System.Drawing.Size(35, 16);
            this.rdSplit_16.TabIndex = 1;
            this.rdSplit_16.Text = "16";
            this.rdSplit_16.UseVisualStyleBackColor = true;
            this.rdSplit_16.CheckedChanged += new System.EventHandler(this.rdSplit_16_CheckedChanged);
            // 
            // rdSplit_4
            // 
            this.rdSplit_4.AutoSize = true;
            this.rdSplit_4.Checked = true;
            this.rdSplit_4.Location = new System.Drawing.Point(17, 20);
            this.rdSplit_4.Name = "rdSplit_4";
            this.rdSplit_4.Size = new System.Drawing.Size(29, 16);
            this.rdSplit_4.TabIndex = 0;
            this.rdSplit_4.TabStop = true;
            this.rdSplit_4.Text = "4";
            this.rdSplit_4.UseVisualStyleBackColor = true;
            this.rdSplit_4.CheckedChanged += new System.EventHandler(this.rdSplit_4_CheckedChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.lblMarginSide);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Controls.Add(this.lblMarginUp);
            this.groupBox4.Controls.Add(this.txtUVOffset_V);
            this.groupBox4.Controls.Add(this.txtMargin_Side);
            this.groupBox4.Controls.Add(this.txtMargin_Up);
            this.groupBox4.Controls.Add(this.txtUVOffset_U);
            this.groupBox4.Controls.Add(this.chkSetUV_Selected);
            this.groupBox4.Controls.Add(this.chkSkipNameEmpty);
            this.groupBox4.Location = new System.Drawing.Point(172, 172);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(186, 116);
            this.groupBox4.TabIndex = 8;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "設定";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(112, 93);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(13, 12);
            this.label1.TabIndex = 8;
            this.label1.Text = "V";
            // 
            // btnClear
            // 
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClear.Location = new System.Drawing.Point(9, 407);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(57, 23);
            this.btnClear.TabIndex = 8;
            this.btnClear.Text = "初期化";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnLoadTex
            // 
            this.btnLoadTex.Location = new System.Drawing.Point(9, 35);
            this.btnLoadTex.Name = "btnLoadTex";
            this.btnLoadTex.Size = new System.Drawing.Size(89, 23);
            this.btnLoadTex.TabIndex = 2;
            this.btnLoadTex.Text = "画像読込み";
            this.btnLoadTex.UseVisualStyleBackColor = true;
            this.btnLoadTex.Click += new System.EventHandler(this.btnLoadTex_Click);
            // 
            // lblTexName
            // 
            this.lblTexName.Location = new System.Drawing.Point(104, 40);
            this.lblTexName.Name = "lblTexName";
            this.lblTexName.Size = new System.Drawing.Size(179, 12);
            this.lblTexName.TabIndex = 3;
            this.lblTexName.Text = "-";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(15, 15);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(131, 12);
            this.label8.TabIndex = 0;
            this.label8.Text = "選択頂点／面対象材質 :";
            // 
            // lblSelectMaterial
            // 
            this.lblSelectMaterial.Location = new System.Drawing.Point(150, 15);
            this.lblSelectMaterial.Name = "lblSelectMaterial";
            this.lblSelectMaterial.Size = new System.Drawing.Size(219, 12);
            this.lblSelectMaterial.TabIndex = 1;
            this.lblSelectMaterial.Text = "-";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.ForeColor = System.Drawing.Color.Blue;
            this.label9.Location = new System.Drawing.Point(12, 61);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(143, 12);
            this.label9.TabIndex = 5;
            this.label9.Text = "ﾌｧｲﾙﾄﾞﾛｯﾌﾟでも読込み可能";
            // 
            // btnSetMaterialTex
            // 
            this.btnSetMaterialTex.Location = new System.Drawing.Point(291, 35);
            this.btnSetMaterialTex.Name = "btnSetMaterialTex";
            this.btnSetMaterialTex.Size = new System.Drawing.Size(78, 23);
            this.btnSetMaterialTex.TabIndex = 4;
            this.btnSetMaterialTex.Text = "←材質Tex";
            this.btnSetMaterialTex.UseVisualStyleBackColor = true;
            this.btnSetMaterialTex.Click += new System.EventHandler(this.btnSetMaterialTex_Click);
            // 
            // txtPreviewNum
            // 
            this.txtPreviewNum.Location = new System.Drawing.Point(243, 10);
            this.txtPreviewNum.Name = "txtPreviewNum";
            this.txtPreviewNum.Size = new System.Drawing.Size(48, 19);
            this.txtPreviewNum.TabIndex = 5;
            this.txtPreviewNum.Text = "0";
            this.txtPreviewNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtPreviewNum.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPreviewNum_KeyDown);
            // 
            // pnlCtrl
            // 
            this.pnlCtrl.Controls.Add(this.txtPreviewNum);
            this.pnlCtrl.Controls.Add(this.groupBox4);
            this.pnlCtrl.Controls.Add(this.grpUniSplit);
            this.pnlCtrl.Controls.Add(this.btnPreview_Next);
            this.pnlCtrl.Controls.Add(this.label10);
            this.pnlCtrl.Controls.Add(this.btnPreview_Prev);
            this.pnlCtrl.Controls.Add(this.pictPreview);
            this.pnlCtrl.Controls.Add(this.label3);
            this.pnlCtrl.Controls.Add(this.txtMorphNames);
            this.pnlCtrl.Controls.Add(this.label2);
            this.pnlCtrl.Location = new System.Drawing.Point(5, 81);
            this.pnlCtrl.Name = "pnlCtrl";
            this.pnlCtrl.Size = new System.Drawing.Size(366, 295);
            this.pnlCtrl.TabIndex = 6;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.ForeColor = System.Drawing.Color.Red;
            this.label10.Location = new System.Drawing.Point(66, 71);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(93, 12);
            this.label10.TabIndex = 2;
            this.label10.Text = "!!先頭要素は不要";
            // 
            // cmbMorph_Panel
            // 
            this.cmbMorph_Panel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMorph_Panel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMorph_Panel.FormattingEnabled = true;
            this.cmbMorph_Panel.Items.AddRange(new object[] {
            "左下(まゆ)",
            "左上(目)",
            "右上(ﾘｯﾌﾟ)",
            "右下(その他)"});
            this.cmbMorph_Panel.Location = new System.Drawing.Point(130, 409);
            this.cmbMorph_Panel.Name = "cmbMorph_Panel";
            this.cmbMorph_Panel.Size = new System.Drawing.Size(92, 20);
            this.cmbMorph_Panel.TabIndex = 10;
            // 
            // lblPanel
            // 
            this.lblPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPanel.AutoSize = true;
            this.lblPanel.Location = new System.Drawing.Point(83, 412);
            this.lblPanel.Name = "lblPanel";
            this.lblPanel.Size = new System.Drawing.Size(41, 12);
            this.lblPanel.TabIndex = 9;
            this.lblPanel.Text = "パネル :";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ForeColor = System.Drawing.Color.Blue;
            this.label7.Location = new System.Drawing.Point(43, 384);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(328, 12);
            this.label7.TabIndex = 7;
            this.label7.Text = "追加モーフ数は先頭要素を除いた [枠数-1]+[統合] になるので注意";
            // 
            // chkJoin
            // 
            this.chkJoin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.chkJoin.AutoSize = true;
            this.chkJoin.Checked = true;
            this.chkJoin.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkJoin.Location = new System.Drawing.Point(323, 411);
            this.chkJoin.Name = "chkJoin";
            this.chkJoin.Size = new System.Drawing.Size(48, 16);
            this.chkJoin.TabIndex = 12;
            this.chkJoin.Text = "統合";
            this.chkJoin.UseVisualStyleBackColor = true;
            // 
            // UVSkinForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(375, 441);
            this.Controls.Add(this.chkJoin);
            this.Controls.Add(this.cmbMorph_Panel);
            this.Controls.Add(this.lblPanel);
            this.Controls.Add(this.pnlCtrl);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.btnSetMaterialTex);
            this.Controls.Add(this.lblSelectMaterial);
            this.Controls.Add(this.lblTexName);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.btnLoadTex);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnCreate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(360, 456);
            this.Name = "UVSkinForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "UV表情作成";
            this.Activated += new System.EventHandler(this.UVSkinForm_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.pictPreview)).EndInit();
            this.grpUniSplit.ResumeLayout(false);
            this.grpUniSplit.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.pnlCtrl.ResumeLayout(false);
            this.pnlCtrl.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox chkSetUV_Selected;
        private System.Windows.Forms.CheckBox chkSkipNameEmpty;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtMorphNames;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictPreview;
        private System.Windows.Forms.Button btnPreview_Prev;
        private System.Windows.Forms.Button btnPreview_Next;
        private System.Windows.Forms.Label lblMarginSide;
        private System.Windows.Forms.TextBox txtMargin_Side;
        private System.Windows.Forms.Label lblMarginUp;
        private System.Windows.Forms.TextBox txtMargin_Up;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtUVOffset_U;
        private System.Windows.Forms.TextBox txtUVOffset_V;
        private System.Windows.Forms.GroupBox grpUniSplit;
        private System.Windows.Forms.RadioButton rdSplit_16;
        private System.Windows.Forms.RadioButton rdSplit_4;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnLoadTex;
        private System.Windows.Forms.Label lblTexName;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblSelectMaterial;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button btnSetMaterialTex;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPreviewNum;

        private Panel pnlCtrl;
        private ComboBox cmbMorph_Panel;
        private Label lblPanel;
        private Label label7;
        private Label label10;
        private CheckBox chkJoin;
        private IContainer components;
    }
}
