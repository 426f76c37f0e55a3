/*
 * Loads, saves, imports and exports models for the main editor form, and runs the form's startup
 * and shutdown. The constructor reads the start-up path, Shown either opens it or resets to an
 * empty model, and Activated refreshes whichever data lists the view has flagged as changed.
 * Opening goes through OpenFile, which calls FileToPmx to pick a reader by extension and then
 * OpenPMX to install the model in the undo manager and the view. ImportFiles sorts dropped or
 * chosen paths by the first file's extension, and ExportFile writes a scaled copy of the model.
 * The state shared by these methods is m_pmx, the UndoManager's count compared against
 * UndoCountOnSave to decide whether there are unsaved edits, and the PmxView window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Media;
using SlimDX;
using SlimDX.Direct3D9;
using Color4 = SlimDX.Color4;
using Vector2 = SlimDX.Vector2;
using Vector3 = SlimDX.Vector3;
using Matrix = SlimDX.Matrix;
using Image = System.Drawing.Image;
using Point = System.Drawing.Point;
using PmxLib;
using PmxViewUI;
using PmxViewForm;

namespace PmxEditor
{
    partial class PmxForm : Form, PEPlugin.Pmx.IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
    {	//PmxForm クラス

        //リフレクション用 コマンドプロセス
        private object CommandProc(object data)
        {
            // The command arrives as a string array whose element 0 is the command name and whose
            // later elements are its arguments; any other object type returns null.
            string[] cmd = data as string[];
            if (cmd == null) return null;

            // コマンドプロセス構築
            if (m_cmdTable == null)
            {
                // The table is built on the first call and reused afterwards, and each handler
                // receives the whole array, so its arguments start at index 1.
                m_cmdTable = new Dictionary<string, Func<string[], object>>();
                // An empty command name maps to a handler that does nothing and returns null.
                m_cmdTable[""] = delegate(string[] c)
                {
                    return null;
                };

                // メッセージボックス
                m_cmdTable["MsgOut"] = delegate(string[] c)
                {
                    // With three or more elements, c[2] is used as the caption; with exactly two,
                    // only the text in c[1] is shown.
                    if (c.Length >= 3)
                    {
                        MessageBox.Show(c[1]);
                        MessageBox.Show(c[1], c[2]);
                    }
                    else if (c.Length >= 2) MessageBox.Show(c[1]);
                    return null;
                };

                // エラーメッセージボックス
                m_cmdTable["ErrMsg"] = delegate(string[] c)
                {
                    if (c.Length >= 2)
                        MessageBox.Show(c[1], "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                };

                // モデルのリサイズ
                m_cmdTable["UpdateModelSize"] = delegate(string[] c)
                {
                    float val;
                    int btype;
                    // TryParse leaves 0 when the text does not parse, so a bad value gives scale 0
                    // or btype 0. For example, ["UpdateModelSize", "2.0", "1"] resizes by 2 and
                    // passes false as the third argument, while any other btype value, 0 included,
                    // passes true.
                    float.TryParse(c[1], out val);
                    int.TryParse(c[2], out btype);

                    // A full undo snapshot is taken before the resize so that the whole change can
                    // be undone in one step.
                    UndoManager.SetUndo(LegacyUndoType.All, 0);
                    CE.ChangeModelSize(Pmx, val, !(btype == 1));

                    // Raising the Vertex, Body and Joint flags makes PmxForm_Activated rebuild
                    // those lists the next time the form is activated.
                    PmxView.PmxDraw.UpdateModel();
                    PmxView.PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);
                    PmxView.PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Body, true);
                    PmxView.PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Joint, true);

                    return null;
                };
            }

            // コマンド実行
            if (m_cmdTable.ContainsKey(cmd[0]))
            {
                // Unknown command names and any exception thrown by a handler, such as a missing
                // argument index, both end in a null return.
                try
                {
                    return m_cmdTable[cmd[0]](cmd);
                }
                catch (Exception) { }
            }

            return null;
        }

        //変数
        private string m_titleText = "";
        /// <summary>
        /// Path given on the command line; PmxForm_Shown opens it if it is not empty.
        /// </summary>
        string m_path = "";

        TabPage m_srcJumpPage = TabPage.Null;
        int m_srcJumpIndex = -1;
        bool m_viewUpdateFlag = true;
        bool m_listUpdateFlag = true;

        //プロパティ
        public PmxS Pmx { get { return m_pmx; } }
        /// <summary>
        /// Set to true after a successful SavePMX and to false when a model is opened; whether
        /// there are unsaved edits is decided separately by IsEditValue.
        /// </summary>
        public bool IsSaved { get; set; }
        
        //コンストラクタ
        public PmxForm()
        {
            try
            {
                InitializeComponent();

                // The size and minimum size are captured right after InitializeComponent, so they
                // hold the designer values before any other setup runs.
                m_formStSize = this.Size;
                m_formMinSize = this.MinimumSize;

                InitializeCtrl();
                InitializeCMenu();

                // An empty model is created before the InitializeUpdate, InitializeUndo and
                // InitializeView calls below.
                m_pmx = new PmxS();

                //コマンドラインからの初期化
                string arg = "";
                string argEx = "";
                // GetBootParameter fills arg and argEx by reference; a non-empty arg becomes the
                // file that is opened when the form is first shown.
                var bootParams = CheckBootParameter.GetBootParameter(ref arg, ref argEx);
                if (arg != "") m_path = arg;

                //コンパイルスタイル設定
                PmxEffectManager.DefaultFxResourcesF = bootParams.EffectCompile;

                //トゥーンパスの取得
                CommonParameterS.ToonPath = CheckBootParameter.GetToonPath();

                //初期化
                InitializeUpdate();
                InitializeUndo();
                InitializeView();
                // The archive list starts empty; OpenPMX may later clear it or push the opened
                // model into it, depending on the menu options.
                PmxStoreForm.PmxArchives = new List<PmxStoreForm.PMXStoreInfo>();
            }
            catch (Exception) { }
        }

        //フォームロード
        private void PmxForm_Load(object sender, EventArgs e)
        {
            // If plugin setup fails, PluginManager is set to null and a warning is shown, and the
            // form continues to load.
            try
            {

                //プラグイン初期化
                try { InitializePlugin(); }
                catch { PluginManager = null; MessageBox.Show("プラグインの初期化に失敗しました", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning); }
            }
            catch (Exception) { }
        }

        // フォームの表示時イベント
        private void PmxForm_Shown(object sender, EventArgs e)
        {
            try
            {
                // When a start-up path exists it is opened; otherwise Initialize sets up an empty
                // model. Boot-up plugins run only after this, and the view window is made visible
                // last.
                if (!String.IsNullOrEmpty(m_path))
                    OpenFile(m_path);
                else
                    Initialize();

                RunBootupPlugins();
                PmxView.Visible = true;
            }
            catch (Exception) { }
        }

        // フォームのアクティベート（最小化状態から復帰したとき）
        private void PmxForm_Activated(object sender, EventArgs e)
        {
            try
            {
                // Consumes the update flags that the view and commands such as UpdateModelSize
                // raise: each raised flag rebuilds its matching list, and both the Bone and IK
                // flags rebuild the bone list.
                if (PmxView.PmxDraw.GetUpdateTypeFlag(PMXDraw.UpdateType.Header))
                {
                    SetCtrl_Header(Pmx.Header);
                    SetCtrl_ModelInfo(Pmx.ModelInfo);
                }

                if (PmxView.PmxDraw.GetUpdateTypeFlag(PMXDraw.UpdateType.Vertex))
                    UpdateList_Vertex();
                if (PmxView.PmxDraw.GetUpdateTypeFlag(PMXDraw.UpdateType.Face))
                    UpdateList_Face();
                if (PmxView.PmxDraw.GetUpdateTypeFlag(PMXDraw.UpdateType.Matetial))
                    UpdateList_Material();
                if (PmxView.PmxDraw.GetUpdateTypeFlag(PMXDraw.UpdateType.Bone))
                    UpdateList_Bone();
                if (PmxView.PmxDraw.GetUpdateTypeFlag(PMXDraw.UpdateType.IK))
                    UpdateList_Bone();
                if (PmxView.PmxDraw.GetUpdateTypeFlag(PMXDraw.UpdateType.Morph))
                    UpdateList_Morph();
                if (PmxView.PmxDraw.GetUpdateTypeFlag(PMXDraw.UpdateType.FrameNode))
                    UpdateList_Node();
                if (PmxView.PmxDraw.GetUpdateTypeFlag(PMXDraw.UpdateType.Body))
                    UpdateList_Body();
                if (PmxView.PmxDraw.GetUpdateTypeFlag(PMXDraw.UpdateType.Joint))
                    UpdateList_Joint();
                if (PmxView.PmxDraw.GetUpdateTypeFlag(PMXDraw.UpdateType.SoftBody))
                    UpdateList_SoftBody();
                // Every flag is cleared with All afterwards, so each change triggers at most one
                // refresh.
                PmxView.PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.All, false);
            }
            catch (Exception) { }
        }

        #region フォーム
        // フォームの終了試行時
        public void Event_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // The confirmation appears only when there are unsaved edits; choosing anything
                // but OK cancels the close, and FormDispose runs only when the close goes ahead.
                if (IsEditValue)
                {
                    if (MessageBox.Show("未保存の編集項目がありますが 終了してもよろしいですか？", "確認",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                        e.Cancel = true;
                }

                if (!e.Cancel)
                    FormDispose();
            }
            catch (Exception) { }
        }

        // フォームの消去処理
        void FormDispose()
        {
            //プラグイン終了
            if (RunPluginForm != null)
            {
                // Uses the same pattern as the view window further down: CloseHide is switched off
                // before Close so the window really closes.
                RunPluginForm.CloseHide.Enable = false;
                RunPluginForm.Close();
                RunPluginForm = null;
            }

            //Texファイル監視 解放
            if (TexFileUpdate != null)
            {
                // Each resource is disposed and its field set to null, so a second call to
                // FormDispose skips it.
                TexFileUpdate.Dispose();
                TexFileUpdate = null;
            }

            //ビュー解放
            ReleaseView();

            //UIModel解放
            if (m_uiModel != null)
            {
                m_uiModel.Dispose();
                m_uiModel = null;
            }

            //プラグイン解放
            if (PluginManager != null)
            {
                PluginManager.Dispose();
                PluginManager = null;
            }

            //ビューフォームを隠したフラグをオフにして 自身も閉じる
            if (PmxView != null)
            {
                // The view window is closed last, after the view resources, the UI model and the
                // plugins have been released.
                PmxView.CloseHide.Enable = false;
                PmxView.Close();
                PmxView = null;
            }
        }
        #endregion

        #region 編集保存
        //保存が必要か調べる
        public bool IsEditValue
        {
            // Edits count as unsaved when the undo manager reports IsCutDown or when its undo
            // count differs from the count recorded at the last save. For example, saving at count
            // 5 makes the model clean, one more edit (count 6) makes it dirty, and undoing back to
            // 5 makes it clean again.
            get { return (UndoManager.IsCutDown || UndoManager.UndoCount != UndoCountOnSave); }
        }
        #endregion

        #region フォームの情報
        //フォームの情報
        public void UpdateFormText() { SetFormText(Pmx.FilePath); }

        //フォームのタイトルを設定(ファイルパスから
        void SetFormText(string path)
        {
            // The title is DefaultFormText, plus " - " and the file name when a path is given;
            // "dir\a.pmx" gives DefaultFormText + " - a.pmx".
            string str = DefaultFormText;
            if (path != null && path != "")
            {
                string filename = " - " + Path.GetFileName(path);
                str += filename;
            }

            Text = str;
            // The title without the edit mark is kept in m_titleText, so SetFormText_EditSymbol
            // can add or remove " *" without rebuilding it.
            m_titleText = str;

            SetFormText_EditSymbol();
        }

        //フォームのタイトルを設定(編集状態
        void SetFormText_EditSymbol()
        {
            string editSym = "";
            // " *" is appended to both this form's title and the view's title while IsEditValue is
            // true.
            if (IsEditValue) editSym = " *";

            Text = m_titleText + editSym;

            if (PmxView != null)
            {
                string exstate = "";
                // The view's title joins the extended-edit state label and the operate-mode label.
                // When both are present they are separated by " |", so MorphEdit together with
                // EditKnife gives the morph label, " |", then the knife label, prefixed by a
                // single space.
                switch (PmxView.ExEditState)
                {
                    case PMXView.ExEditMode.TransformSync: exstate += " [変形同期]状態"; break;
                    case PMXView.ExEditMode.MorphEdit: exstate += " [モーフ編集]状態"; break;
                }

                string opmode = "";
                switch (PmxView.PmxDraw.OperateMode)
                {
                    case PMXDrawEdit.OperateModeType.WeightMapping: opmode = " - ウェイト／UV 編集中"; break;
                    case PMXDrawEdit.OperateModeType.EditKnife: opmode = " - ナイフ 編集中"; break;
                    case PMXDrawEdit.OperateModeType.EditExtension: opmode = " - 拡張編集(オブジェクト追加) 編集中"; break;
                }

                if (exstate.Length > 0 && opmode.Length > 0) exstate += " |";
                exstate += opmode;

                PmxView.Text = PmxView.DefaultFormText + (exstate != "" ? " " + exstate : "") + editSym;
            }
        }

        //フォーム状態の初期化
        public void Initialize()
        {
            // Any extended edit mode in the view is left first, before the model and the undo
            // history are reset.
            if (PmxView.ExEditState != PMXView.ExEditMode.None)
                PmxView.ExEditState = PMXView.ExEditMode.None;

            Pmx.Initialize();
            UndoManager.Clear();
            // Resetting the saved-count baseline to 0 together with the cleared undo history makes
            // the new empty model count as clean.
            UndoCountOnSave = 0;

            UpdateList_All();

            chkSoftBody_MaterialSelector.Checked = false;
            tabPmxData.SelectedIndex = 0;
            // Cached textures are cleared and FirstOpenFlag is set before SetPMX rebinds the view
            // to the reset model; the title then goes back to the default with no file name.
            PmxView.PmxDraw.Manager.TextureManager.Clear();
            PmxView.PmxDraw.FirstOpenFlag = true;
            PmxView.PmxDraw.SetPMX(m_pmx);
            SetFormText("");
            Invalidate(true);
            PmxView.Invalidate(true);

            CollectGC();
        }

        //ガベージコレクトを行う
        public void CollectGC(bool async = true)
        {
            //メモリ解放を行う
            Action asyncAction = delegate
            {
                // m_onClearGC stays true while the collection runs and is reset in finally, even
                // if the collection throws.
                try
                {
                    m_onClearGC = true;

                    // Collecting, waiting for finalizers and collecting again also frees the
                    // objects released by those finalizers in the second pass.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }
                catch (Exception) { }
                finally { m_onClearGC = false; }
            };

            if (async)
            {
                // An asynchronous request is dropped while a collection is already marked as
                // running; the synchronous path ignores the flag.
                if (m_onClearGC) return;

                System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(asyncAction);
                task.Start();
            }
            else asyncAction();
        }
        #endregion


        #region ファイル入出力

        //ファイルをPMX形式に変換
        private PmxS FileToPmx(string path, out bool isPmx, out bool isPmd, float scale = -1, bool fixEdge = false, bool emi_amb = true)
        {
            // A negative scale means no scale was given: non-X files then keep 1, while X files
            // ask for a scale in a dialog. An extension that no branch accepts leaves pmx as null.
            PmxS pmx = null;
            float modelScale = 1;
            if (scale >= 0) modelScale = scale;
            isPmx = false;
            isPmd = false;

            string ext = Path.GetExtension(path).ToLower();
            // An import plugin registered for the extension takes precedence over the built-in
            // PMX, PMD and X readers.
            if (PluginManager.CanImportExt(ext))
            {
                var p = (PEPlugin.Pmx.PXPmx)PluginManager.ImportAtExt(ext, path);
                // A null result from a plugin is turned into an exception, which goes back to the
                // caller of FileToPmx.
                if (p == null) throw new Exception();
                // PXPmx can be assigned to PmxS, so once ConvertToBase has been called with All,
                // the plugin object itself is used as the model.
                p.ConvertToBase(PEPlugin.Pmx.PmxUpdateObject.All);
                pmx = p;
            }
            else if (CExt.IsPmxPath(path))
            {
                pmx = new PmxS(path);
                // isPmx and isPmd report which built-in reader was used; both stay false for
                // plugin and X imports.
                isPmx = true;
            }
            else if (CExt.IsPmdPath(path))
            {
                pmx = PmxEditor.PmxConvert.PmdToPmx(new MMD_Pmd(path));

                //Pmdのマテリアル名はシフトJISなので文字化けする
                pmx.ClearMaterialNames();
                pmx.FilePath = path;
                isPmd = true;
            }
            else if (CExt.IsXPath(path))
            {
                // The dialog opens fixed to New mode. Cancelling it keeps modelScale at 1 and
                // leaves fixEdge unchanged.
                if (scale < 0)
                {
                    //スケール値を得る
                    using (ImportForm form = new ImportForm())
                    {
                        form.FileType = ImportForm.FileTypeKind.X;
                        form.FixOpenMode(ImportForm.OpenMode.New);
                        form.SetEnableCtrl_New();

                        form.SetModelScaleType(1);
                        // The edge-scale check box is the inverse of fixEdge, both when it is
                        // filled in and when it is read back.
                        form.EnableEdgeScale = !fixEdge;
                        if (form.ShowDialog(this) == DialogResult.OK)
                        {
                            modelScale = form.ModelScale;
                            fixEdge = !form.EnableEdgeScale;
                        }
                    }
                }

                // This static switch is set just before the conversion, so the caller's
                // emissive-as-ambient choice applies to this load.
                DXPmxConvert.IsEmissiveAsAmbient = emi_amb;
                pmx = PmxView.PmxDraw.FromXFile(path);
                pmx.FilePath = path;
            }

            // The model is resized only when the scale differs from 1, for example 0.1 from the X
            // dialog; fixEdge is passed through to ChangeModelSize.
            if (modelScale != 1) CE.ChangeModelSize(pmx, modelScale, fixEdge);

            return pmx;
        }

        #region インポート

        //PMXファイルを入力
        public bool OpenFile(string path, float scale = -1, bool fixEdge = false,bool emi_amb = true, bool formChange = true)
        {
            bool ret = false;
            bool isPmx = false;
            bool isPmd = false;
            PmxS pmx = null;

            // If the view does not end its extended edit, the method returns false and nothing is
            // loaded.
            if (!PmxView.WarningEndExEdit()) return false;

            // Exceptions from FileToPmx are not caught here; they reach the caller, which in
            // PmxForm_Shown catches and ignores them.
            pmx = FileToPmx(path, out isPmx, out isPmd,
                scale, fixEdge, emi_amb);

            if (pmx != null)
            {
                //スキンメッシュファイルの場合は説明ファイルを表示
                ShowReadme(pmx, System.IO.Path.GetDirectoryName(path));

                // OpenPMX does its own error handling and returns false when it fails; the anchor
                // and effect loading below run only when it succeeds.
                pmx.FilePath = path;
                ret = OpenPMX(pmx, path);
            }

            //アンカーの自動ロード
            if (ret && MenuItem_AutoAnchorLoadSave.Checked)
            {
                // The anchor file is the sibling with the same base name, so "a.pmx" looks for
                // "a.psk", and it is loaded only while the auto anchor menu item is checked.
                string psk = Path.ChangeExtension(path, ".psk");
                if (File.Exists(psk))
                {
                    try { PmxView.SkeletonView.LoadSkeleton(psk); }
                    catch (Exception) { MessageBox.Show("アンカーデータの読み込みに失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning); }
                }
            }

            //エフェクトの自動ロード
            if (ret)
            {
                // A sibling .fx file is preferred; the .cfx file is added only when no .fx exists,
                // so at most one effect is added.
                string fx = Path.ChangeExtension(path, ".fx");
                string cfx = Path.ChangeExtension(path, ".cfx");
                try
                {
                    if (File.Exists(fx))
                        PmxView.AddEffect(fx);
                    else if (File.Exists(cfx))
                        PmxView.AddEffect(cfx);
                }
                catch (Exception) { MessageBox.Show("エフェクト読み込みに失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning); }
            }

            // A blocking full collection runs at the end, on top of the background collections
            // started inside OpenPMX.
            GC.Collect();
            return ret;
        }

        //PMXを開く
        public bool OpenPMX(PmxS pmx, string path)
        {
            //PMXファイルのオープン
            bool ret = false;

            try
            {
                // The new model replaces m_pmx straight away. If a later step throws, the steps
                // that already ran, including this replacement, stay in effect and false is
                // returned.
                m_pmx = pmx;
                m_pmx.FilePath = path;

                IsSaved = false;

                //GCを実行させる(メモリ解放
                CollectGC();

                //このPMXを元データとして格納
                UndoManager.SetPMX(m_pmx);
                // The new model becomes the undo base, and the saved-count baseline is reset to 0
                // for the dirty check.
                UndoCountOnSave = 0;

                if (PmxView != null)
                {
                    // FirstOpenFlag is set before SetPMX, then the camera is reset and the view
                    // redrawn for the new model.
                    PmxView.PmxDraw.FirstOpenFlag = true;
                    PmxView.PmxDraw.SetPMX(m_pmx);
                    PmxView.PmxDraw.ResetCamera();
                    PmxView.PmxDraw.UpdateDraw();
                }
                SetFormText(m_pmx.FilePath);

                // Clearing runs before the optional push, so with both options checked the pushed
                // current model is not removed again.
                if (MenuItem_Archive_OpenInit.Checked)
                    PmxStoreForm.PmxArchives.Clear();

                if (MenuItem_Archive_AutoPush.Checked)
                    PushArchive_CurrentPmx();

                // Assigning the property to itself runs its setter again for the newly opened
                // model.
                EnableTexUpdate = EnableTexUpdate;

                //各コントロールの更新
                UpdateList_All();
                chkSoftBody_MaterialSelector.Checked = false;

                //GCを実行させる(メモリ解放
                CollectGC();

                ret = true;
            }
            catch (Exception) { MessageBox.Show("ファイルオープンに失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning); }

            return ret;
        }

        //PMXを保存
        private bool SavePMX(string path)
        {
            // Nothing is updated when there is no model or when ToFile returns false; only an
            // exception shows the warning.
            bool ret = false;

            try
            {
                if (m_pmx == null) return false;

                if (m_pmx.ToFile(path))
                {
                    m_pmx.FilePath = path;
                    IsSaved = true;

                    //アンカーの保存
                    SaveAnchorSkeleton(path);

                    // Recording the current undo count and clearing IsCutDown makes IsEditValue
                    // false, so the title refresh below drops the " *" mark.
                    UndoCountOnSave = UndoManager.UndoCount;
                    UndoManager.IsCutDown = false;

                    SetFormText(m_pmx.FilePath);
                    SetCtrl_Header();
                    ret = true;
                }
            }
            catch { MessageBox.Show("保存に失敗しました", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning); }

            return ret;
        }

        //アンカーデータを保存
        public void SaveAnchorSkeleton(string path)
        {
            try
            {
                // The anchors are written only when a skeleton exists, auto anchor saving is
                // checked and the path is not empty; "a.pmx" writes "a.psk".
                if (Pmx.Skeleton == null) return;
                if (!MenuItem_AutoAnchorLoadSave.Checked) return;
                if (String.IsNullOrEmpty(path)) return;

                PmxSkeleton.ToFile(Path.ChangeExtension(path, ".psk"), Pmx, false);
            }
            catch (Exception) { MessageBox.Show("アンカーデータの保存に失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning); }
        }

        //ファイルをインポート
        public void ImportFiles(string[] path, bool add = false)
        {
            // Only the first path decides how the files are handled; the remaining paths are used
            // only when joining in Add mode.
            if (path.Length == 0) return;

            //フォルダ監視対象のエフェクトの場合は 監視場所に追加
            if (CExt.IsExtPath(path[0],".fx") || CExt.IsExtPath(path[0],".cfx"))
            { if (PmxView != null) PmxView.AddEffect(path[0]); return; }

            //CSVファイルの場合は材質のソフトボディ項目にロードする
            if (CExt.IsCSVPath(path[0])) { LoadFromCSV(path); return; }

            //アンカーのロード
            if (CExt.IsExtPath(path[0],".psk"))
            {
                //現在のアンカーの記録
                var preAnchor = UndoManager.ConvertUndoBuffer(LegacyUndoType.All, 0, true);
                // The current anchors are captured first and pushed onto the undo stack only when
                // LoadSkeleton returns true, so a failed load adds no undo entry.
                if (PmxView.SkeletonView.LoadSkeleton(path[0], false)) UndoManager.SetUndo(preAnchor);
                return;
            }

            //インポート対象ファイルかチェック
            if (!PluginManager.ImportTable.ContainsKey(Path.GetExtension(path[0]).ToLower())
            && !CExt.IsPmxPath(path[0]) && !CExt.IsPmdPath(path[0]) && !CExt.IsXPath(path[0]))
                return;

            //モードによる操作を取得する
            float scale = 1.0f;
            // These defaults are replaced by the dialog's values; they are used only after the
            // dialog returns OK.
            ImportForm.OpenMode mode;
            bool autoBoneName = false;
            bool calcBonePos = false;
            bool mergeBone = false;
            bool emi_amb = true;
            bool fixEdge = false;

            using (ImportForm form = new ImportForm())
            {
                // X files use scale type 1 in the dialog, the same as in FileToPmx.
                if (CExt.IsXPath(path[0]))
                {
                    form.FileType = ImportForm.FileTypeKind.X;
                    form.SetModelScaleType(1);
                }
                else form.FileType = ImportForm.FileTypeKind.PMX;

                // Several files default to Add mode and a single file to New mode; passing add as
                // true forces Add. The mode actually used is read back from the dialog, because
                // the user may change it.
                if (path.Length > 1)
                {
                    form.Mode = ImportForm.OpenMode.Add;
                    form.SetEnableCtrl_Add();
                }
                else
                {
                    form.Mode = ImportForm.OpenMode.New;
                    form.SetEnableCtrl_New();
                }

                if (add)
                {
                    form.Mode = ImportForm.OpenMode.Add;
                    form.SetEnableCtrl_Add();
                }

                // Cancelling the dialog returns before the model or the undo history is touched.
                if (form.ShowDialog(this) != DialogResult.OK) return;
                mode = form.Mode;
                autoBoneName = form.AutoBoneName;
                calcBonePos = form.BonePosition;
                mergeBone = form.MergeBone;
                scale = form.ModelScale;
                emi_amb = form.EmissiveAmbient;
                fixEdge = !form.EnableEdgeScale;
            }

            // New mode asks for confirmation only when there are unsaved edits, then opens just
            // the first path and selects the first tab if the open succeeds.
            if (mode == ImportForm.OpenMode.New)
            {
                //PMXファイルの読み込み
                if (IsEditValue && MessageBox.Show("未保存の編集項目がありますがよろしいですか？", "確認",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK) return;

                if (OpenFile(path[0], scale, fixEdge, emi_amb))
                    tabPmxData.SelectedIndex = 0;
            }
            else if (mode == ImportForm.OpenMode.Add)
            {
                // One undo snapshot is taken before all the files are joined, so a single undo
                // reverts every joined file; the lists and the view are refreshed once after the
                // loop.
                UndoManager.SetUndo(LegacyUndoType.All, 0);
                for (int i = 0; i < path.Length; i++)
                    JoinFile(path[i], scale,fixEdge,emi_amb, autoBoneName, calcBonePos, mergeBone);

                UpdateList_All();
                UpdateView(false);
            }
            else if (mode == ImportForm.OpenMode.VertexPN
                || mode == ImportForm.OpenMode.VertexUV)
            {
                // VertexPN and VertexUV copy data from the loaded file onto the existing vertices
                // by index, after a vertex-list undo snapshot.
                UndoManager.SetUndo(LegacyUndoType.VertexList, -1);
                bool isPmx = false;
                bool isPmd = false;
                PmxS srcPmx = FileToPmx(path[0], out isPmx, out isPmd, scale, fixEdge, emi_amb);

                if (srcPmx != null)
                {
                    //スキンメッシュファイルの場合は説明ファイルを表示
                    ShowReadme(srcPmx, System.IO.Path.GetDirectoryName(path[0]));

                    // Only the shorter list's length is copied: with 1000 current vertices and 800
                    // in the source, vertices 0 to 799 change and the rest stay as they are.
                    int vertLen = Math.Min(m_pmx.VertexList.Count, srcPmx.VertexList.Count);
                    switch (mode)
                    {
                        case ImportForm.OpenMode.VertexPN:
                            for (int i = 0; i < vertLen; i++)
                            {
                                m_pmx.VertexList[i].Position = srcPmx.VertexList[i].Position;
                                m_pmx.VertexList[i].Normal = srcPmx.VertexList[i].Normal;
                            }
                            break;
                        case ImportForm.OpenMode.VertexUV:
                            // The source header's UVA count decides how many extra UV channels are
                            // copied; a count of 2 copies UVA[0] and UVA[1], and values outside 1
                            // to 4 copy none.
                            int uvaLan = srcPmx.Header.ElementFormat.UVACount;
                            for (int i = 0; i < vertLen; i++)
                                m_pmx.VertexList[i].UV = srcPmx.VertexList[i].UV;
                            if (uvaLan == 4)
                                for (int i = 0; i < vertLen; i++)
                                {
                                    m_pmx.VertexList[i].UVA[0] = srcPmx.VertexList[i].UVA[0];
                                    m_pmx.VertexList[i].UVA[1] = srcPmx.VertexList[i].UVA[1];
                                    m_pmx.VertexList[i].UVA[2] = srcPmx.VertexList[i].UVA[2];
                                    m_pmx.VertexList[i].UVA[3] = srcPmx.VertexList[i].UVA[3];
                                }
                            else if (uvaLan == 3)
                                for (int i = 0; i < vertLen; i++)
                                {
                                    m_pmx.VertexList[i].UVA[0] = srcPmx.VertexList[i].UVA[0];
                                    m_pmx.VertexList[i].UVA[1] = srcPmx.VertexList[i].UVA[1];
                                    m_pmx.VertexList[i].UVA[2] = srcPmx.VertexList[i].UVA[2];
                                }
                            else if (uvaLan == 2)
                                for (int i = 0; i < vertLen; i++)
                                {
                                    m_pmx.VertexList[i].UVA[0] = srcPmx.VertexList[i].UVA[0];
                                    m_pmx.VertexList[i].UVA[1] = srcPmx.VertexList[i].UVA[1];
                                }
                            else if (uvaLan == 1)
                                for (int i = 0; i < vertLen; i++)
                                {
                                    m_pmx.VertexList[i].UVA[0] = srcPmx.VertexList[i].UVA[0];
                                }
                            break;
                    }

                    // The lists and the view are refreshed only when the source model loaded;
                    // exceptions from FileToPmx go to the caller.
                    UpdateList_All();
                    UpdateView(false);
                }
            }
        }

        //ファイルを （追加モードで）インポート
        public void JoinFile(string path, float scale = 1, bool fixEdge = false, bool emi_amb = true, bool autoBone = true, bool calcBonePos = true, bool mergeBone = false)
        {
            //追加対象のPmxModelを作る
            bool ret = false;
            // Each reader is wrapped so that a failure, a null plugin result or an unknown
            // extension ends the method without changing the current model.
            PmxS srcPmx = null;
            string ext = Path.GetExtension(path).ToLower();
            if (PluginManager.CanImportExt(ext))
            {
                try
                {
                    var p = (PEPlugin.Pmx.PXPmx)PluginManager.ImportAtExt(ext, path);
                    if (p == null) return;
                    p.ConvertToBase(PEPlugin.Pmx.PmxUpdateObject.All);
                    srcPmx = p;
                    ret = true;
                }
                catch (Exception) { }
            }
            else if (CExt.IsPmxPath(path))
            {
                try
                {
                    srcPmx = new PmxS(path);
                    ret = true;
                }
                catch (Exception) { }
            }
            else if (CExt.IsPmdPath(path))
            {
                try
                {
                    srcPmx = PmxEditor.PmxConvert.PmdToPmx(new MMD_Pmd(path));
                    ret = true;
                }
                catch (Exception) { }
            }
            else if (CExt.IsXPath(path))
            {
                //XFileのロード
                try
                {
                    DXPmxConvert.IsEmissiveAsAmbient = emi_amb;
                    srcPmx = PmxView.PmxDraw.FromXFile(path);
                    if (srcPmx != null)
                    {
                        // For X files, autoBone names the first bone after the file name without
                        // its extension.
                        if (autoBone) srcPmx.BoneList[0].Name = Path.GetFileNameWithoutExtension(path);
                        if (calcBonePos && srcPmx.VertexList.Count > 0)
                        {
                            var pos = Vector3.Zero;
                            for (int i = 0; i < srcPmx.VertexList.Count; i++)
                            { pos += srcPmx.VertexList[i].Position; }
                            // The first bone is placed at the mean vertex position: vertices at
                            // (0,0,0), (2,0,0) and (4,6,0) add up to (6,6,0), which divided by 3
                            // gives (2,2,0).
                            srcPmx.BoneList[0].Position = pos / srcPmx.VertexList.Count;
                        }
                        ret = true;
                        // X files always set fixEdge to true, whatever the caller passed.
                        fixEdge = true;
                    }
                }
                catch (Exception) { }
            }
            else return;

            if (ret && srcPmx != null)
            {
                //モデルのリサイズ
                if (scale != 1) CE.ChangeModelSize(srcPmx, scale, fixEdge);

                //スキンメッシュファイルの場合は説明ファイルを表示
                ShowReadme(srcPmx, System.IO.Path.GetDirectoryName(path));

                //実際に結合を行う
                //変化の記録はメソッド外へ移行
                var srcDst = CE.JoinPmxModel(m_pmx, srcPmx);
                // JoinPmxModel's combined result is copied into the existing m_pmx object, so the
                // m_pmx reference itself is kept and not reassigned.
                m_pmx.FromPmxS(srcDst, false);
            }
            else { return; }

            //同名ボーン検索
            Dictionary<string, int> same_bone;
            List<int> undbl_idx;

            // Bones with the same name are merged only when mergeBone is set and FindSameNameBone
            // reports that it found some.
            if (mergeBone && CE.FindSameNameBone(m_pmx, out same_bone, out undbl_idx))
                CE.MergeSameNameBones(m_pmx, same_bone, undbl_idx);
        }

        #endregion


        #region ファイルに出力

        //ファイルを出力
        public void ExportFile(string path)
        {
            // The method does nothing unless the extension has an export plugin or is PMX, PMD or
            // X.
            if (path.Length <= 0) return;
            string ext = Path.GetExtension(path).ToLower();

            //pmd,x,pmx,インポート対象 のみ出力処理を行う
            if (!(PluginManager.ExportTable.ContainsKey(ext)
            || CExt.IsPmxPath(path) || CExt.IsPmdPath(path) || CExt.IsXPath(path)))
                return;

            float scale = 1;
            bool emi_amb = true;
            bool xbin = false;
            bool fixEdge = false;

            //スケール値を得る
            using (ExportForm form = new ExportForm())
            {
                // X export uses scale type 2 and turns on the X-specific options in the dialog.
                if (CExt.IsXPath(path)) { form.SetModelScaleType(2); form.EnableXFile = true; }
                else form.EnableXFile = false;

                if (form.ShowDialog(this) != DialogResult.OK) return;
                scale = form.ModelScale;
                emi_amb = form.EmissiveAmbient;
                xbin = form.XBinary;
                fixEdge = !form.EnableEdgeScale;
            }

            // The scale is applied to a copy, so the model being edited keeps its size.
            PmxS pmx_local = new PmxS(m_pmx, false);
            if (scale != 1) CE.ChangeModelSize(pmx_local, scale, fixEdge);


            //拡張子に対してプラグインがある場合
            if (PluginManager.CanExportExt(ext))
            {
                // An export plugin for the extension takes precedence; it receives the scaled copy
                // wrapped in a PXPmx.
                var mx = new PEPlugin.Pmx.PXPmx(pmx_local);
                PluginManager.ExportAtExt(ext, mx, path);
                return;
            }

            if (CExt.IsPmxPath(path)) pmx_local.ToFile(path);

            else if (CExt.IsPmdPath(path)) PmxConvert.PmxToPmd(pmx_local).ToFile(path);

            else if (CExt.IsXPath(path))
            {
                //PmxをDrawXFileに変換してファイル保存する
                //https://msdn.microsoft.com/en-us/library/ee417764.aspx
                DXPmxConvert.IsEmissiveAsAmbient = emi_amb;
                // The negated XBinary choice is passed as the last argument.
                DXPmxConvert.SaveToXFile(PmxView.PmxDraw.Manager.Direct3DDevice, pmx_local, path, !xbin);
            }
        }
        #endregion
        #endregion

        #region ドラッグ＆ドロップ
        // フォーム上へのドラッグ＆ドロップ
        public void Event_DragEnter(object sender, DragEventArgs e)
        {
            // コントロール内にドラッグされたとき実行される
            // ドロップされたデータ形式をチェック
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy; // ドラッグされたデータ形式を受け入れる
            }
            else
            {
                e.Effect = DragDropEffects.None; // データ形式が違ったら受け入れない
            }
        }

        // フォームへのファイルドロップ
        public void Event_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // コントロール内にドロップされたとき実行される
                // ドロップされたすべてのファイル名を配列に取得
                string[] drag_file_path = (string[])e.Data.GetData(DataFormats.FileDrop, false);

                // While morph editing is active the drop is refused with a message, and the files
                // are not imported.
                if (PmxView.ExEditState == PMXView.ExEditMode.MorphEdit)
                {
                    MessageBox.Show("モーフ編集中です." + Environment.NewLine + "一括モーフ作成を行う場合はモーフ編集窓にファイルをドロップしてください.",
                        "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // All dropped files are passed on with add set to false, so the file count decides
                // the dialog's default mode.
                ImportFiles(drag_file_path);
            }
            catch (Exception) { }
        }
        #endregion

        #region 汎用イベント
        //ファイルダイアログを定型処理
        public static void SetDlgInitialPath(FileDialog dlg, string path, bool onlyExist = true)
        {
            // A null or empty path leaves the dialog unchanged. With onlyExist set, an existing
            // file is preselected; otherwise only its folder is used, so a missing "dir\new.pmx"
            // opens in "dir".
            if (!String.IsNullOrEmpty(path))
            {
                if (onlyExist)
                {
                    if (File.Exists(path)) dlg.FileName = path;
                    else dlg.InitialDirectory = Path.GetDirectoryName(path);
                }
                else dlg.FileName = path;
            }
        }

        /// <summary>
        /// The path is treated as a file path, so its parent directory becomes the starting folder.
        /// </summary>
        public static void SetDlgInitialDirectory(FileDialog dlg, string path)
        {
            if (!String.IsNullOrEmpty(path))
                dlg.InitialDirectory = Path.GetDirectoryName(path);
        }

        //OpenFileDialogを開くイベント 定型処理。OKならTrue
        // LoadFromDlg(d => {}, "", d => open code)
        bool LoadFromDlg(Action<OpenFileDialog> initProc, string filter, Action<OpenFileDialog> openProc)
        {
            // initProc runs before the filter is set, so a non-empty filter argument replaces any
            // filter that initProc assigned.
            bool ret = false;
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.AddExtension = true;
                if (initProc != null) initProc.Invoke(dlg);
                if (!String.IsNullOrEmpty(filter)) dlg.Filter = filter;

                // openProc runs only when the user confirms with OK, and the dialog is disposed
                // whatever the result.
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    //出力
                    openProc(dlg);
                    ret = true;
                }
            }
            return ret;
        }
        #endregion
    }
}
