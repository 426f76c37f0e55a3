/*
 * Masks the PMX model view down to a chosen subset of vertices and toggles which bones, rigid
 * bodies and joints are shown. The first tab picks a vertex mode: all vertices, an index range,
 * the faces of checked materials, vertices weighted to checked bones, or vertices moved by checked
 * morphs. Initialize must be called with a PMXDraw before anything else works; it hooks the draw
 * object's model events and wires the bone, body and joint list handlers. Check changes are
 * mirrored into the m_checked* lists and flow into ChangeValueProc or the Update*State methods,
 * which push masks to PMXDraw and raise ValueChanged. When the model changes, UpdateList refills
 * every list between SaveState and LoadState so that checks are carried over by element CID; while
 * the form is hidden, that rebuild is deferred through m_updateFlag. m_eventFlag switches off the
 * per-check recompute during bulk edits, so that each bulk edit ends in a single recompute.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using PmxEditor;
using PmxLib;
using PEPlugin.View;
using PEPlugin;

namespace PmxViewForm
{
	/// <summary>
	/// Acts both as the masking window and as the plugin-facing connector: the explicit interface
	/// members at the end read and write this form's own controls.
	/// </summary>
	class PmxViewSelector : Form, IPEPartsSelectConnector, IPEBaseWindowConnector
	{
		// -----------------------------------
		// メンバ
		
		/// <summary>モデルクラス</summary>
		PMXDraw m_pmxDraw;

		/// <summary>初期化フラグ</summary>
		bool m_initFlag = false;

		/// <summary>遅延更新フラグ</summary>
		bool m_updateFlag = false;

		/// <summary>ボーン毎の頂点リスト</summary>
		List<int>[] m_boneVertexLists;

		/// <summary>一番の影響度が低くても含む</summary>
		bool m_containaWeak = false;

		/// <summary>編集用管理クラス</summary>
		LegacyUndoManager m_undoManager;

		/// <summary>拡張ツールヒント</summary>
		ToolTip m_tip;

		// バックアップ用
		public enum PageType
		{
			/// <summary>
			/// The values must keep this order and numbering, because CurrentPage casts
			/// tabPage.SelectedIndex straight to this enum, so 0 to 3 must match the four tab pages
			/// in the order they are added.
			/// </summary>
			VertexMaterial = 0,
			Bone = 1,
			Body = 2,
			Joint = 3,
		}

		/// <summary>
		/// The connector property SelectObject casts between this enum and PartsSelectObject by
		/// numeric value, so these numbers are part of that contract.
		/// </summary>
		public enum VertexShowType
		{
			All = 0,
			Manual = 1,
			Material = 2,
			WeightBone = 3,
			Morph = 4,
		}

		/// <summary>
		/// This snapshot is written by SaveState and read back by LoadState around each list
		/// rebuild; m_curPage and m_showType restore the tab and the radio mode.
		/// </summary>
		PageType m_curPage = PageType.VertexMaterial;
		VertexShowType m_showType = VertexShowType.All;
		/// <summary>
		/// Holds the begin and end range text as two ints; it stays null until the first SaveState,
		/// and UpdateList always runs SaveState before LoadState reads it.
		/// </summary>
		int[] m_paraManual = null;
		/// <summary>
		/// Maps element CID to its checked state, so a check follows its material, bone or morph
		/// even when the element's row index changes between rebuilds.
		/// </summary>
		Dictionary<uint, bool> m_materialIDTable = null;
		Dictionary<uint, bool> m_weightBoneIDTable = null;
		Dictionary<uint, bool> m_morphIDTable = null;
		/// <summary>
		/// These are the element arrays captured when the lists were last filled. SaveState uses
		/// them to turn list row i back into the CID of the element that sat at row i, because the
		/// live pmx lists may already have changed.
		/// </summary>
		PmxMaterial[] m_bkupMaterial = null;
		PmxBone[] m_bkupBone = null;
		PmxMorph[] m_bkupMorph = null;

		/// <summary>
		/// 一番の影響度が低くても含むかどうかのフラグ変更プロパティ
		/// </summary>
		public bool ContainaWeak {
			get { return this.m_containaWeak; }
			set
			{
				// Returns early when the value is unchanged, so the constructor's assignment of
				// false to an already-false field does nothing.
				if (this.m_containaWeak == value)
					return;

				this.m_containaWeak = value;
				// Only the menu check mark is updated here; callers must rebuild m_boneVertexLists
				// for the new threshold to take effect, as MenuItem_WeightBone_ContainWeak_Click
				// does.
				this.MenuItem_WeightBone_ContainWeak.Checked = this.m_containaWeak;
			}
		}

		// -----------------------------------
		// プロパティ

		/// <summary>
		/// マテリアルリストの表示状態が変更された時に発生するイベント
		/// </summary>
		public event EventHandler MaterialChanged;

		/// <summary>
		/// 部分選択の表示状態
		/// </summary>
		public VertexShowType ShowState {
			// Reads the radio buttons rather than m_showType, and reports All when none of them is
			// checked.
			get {
				VertexShowType ret = VertexShowType.All;
				if (this.rdSelect_All.Checked)
					ret = VertexShowType.All;
				else if (this.rdSelect_Manual.Checked)
					ret = VertexShowType.Manual;
				else if (this.rdSelect_Material.Checked)
					ret = VertexShowType.Material;
				else if (this.rdSelect_WeightBone.Checked)
					ret = VertexShowType.WeightBone;
				else if (this.rdSelect_VertexMorph.Checked)
					ret = VertexShowType.Morph;
				return ret;
			}
			set
			{
				// Setting a radio's Checked fires its CheckedChanged handler, which updates
				// control states and, while m_eventFlag is true, recomputes the mask; values
				// outside the enum are ignored.
				switch (value) {
				case PmxViewSelector.VertexShowType.All:
					this.rdSelect_All.Checked = true;
					break;
				case PmxViewSelector.VertexShowType.Manual:
					this.rdSelect_Manual.Checked = true;
					break;
				case PmxViewSelector.VertexShowType.Material:
					this.rdSelect_Material.Checked = true;
					break;
				case PmxViewSelector.VertexShowType.WeightBone:
					this.rdSelect_WeightBone.Checked = true;
					break;
				case PmxViewSelector.VertexShowType.Morph:
					this.rdSelect_VertexMorph.Checked = true;
					break;
				default:
					break;
				}
			}
		}

		/// <summary>
		/// While false, the CheckedChanged and ItemCheck handlers still keep the m_checked* mirrors
		/// current but skip the costly mask or visibility recompute; every bulk edit restores it to
		/// true in a finally block.
		/// </summary>
		bool m_eventFlag = true;
		/// <summary>
		/// 表示状態を変更する
		/// </summary>
		/// <param name="type"></param>
		/// <param name="check"></param>
		public void SetShowState(VertexShowType type, int[] check, bool update = true)
		{
			// Switches the mode and its parameters in one go with per-check recomputes suppressed,
			// then recomputes once at the end only if update is true.
			try {
				m_eventFlag = false;

				// A null check array counts as zero entries, so list modes simply end up with
				// every item unchecked.
				int cnt = check != null ? check.Length : 0;
				int itemCnt;

				switch (type) {
				case PmxViewSelector.VertexShowType.All:
					this.rdSelect_All.Checked = true;
					break;

				case PmxViewSelector.VertexShowType.Manual:
					this.rdSelect_Manual.Checked = true;
					// Manual mode reads check[0] and check[1] as the range; a null or one-element
					// array throws, the exception is swallowed, and the text boxes keep their old
					// text.
					try {
						this.txtIndexBegin.Text = check[0].ToString();
						this.txtIndexEnd.Text = check[1].ToString();
					}
					catch {
					}
					break;

				case PmxViewSelector.VertexShowType.Material:
					this.rdSelect_Material.Checked = true;
					try {
						itemCnt = this.clMaterial.Items.Count;
						for (int i = 0; i < itemCnt; i++) {
							this.clMaterial.SetItemChecked(i, false);
						}
						// This caps the number of entries used, not their values. For example, 10
						// entries against a 4-item list apply only the first 4, and an entry that
						// is out of range throws and abandons the rest without reporting it.
						cnt = Math.Min(cnt, itemCnt);
						for (int i = 0; i < cnt; i++) {
							this.clMaterial.SetItemChecked(check[i], true);
						}
					}
					catch {
					}
					break;

				case PmxViewSelector.VertexShowType.WeightBone:
					this.rdSelect_WeightBone.Checked = true;
					try {
						itemCnt = this.clWeightBone.Items.Count;
						for (int i = 0; i < itemCnt; i++) {
							this.clWeightBone.SetItemChecked(i, false);
						}
						cnt = Math.Min(cnt, itemCnt);
						for (int i = 0; i < cnt; i++) {
							this.clWeightBone.SetItemChecked(check[i], true);
						}
					}
					catch {
					}
					break;

				case PmxViewSelector.VertexShowType.Morph:
					this.rdSelect_VertexMorph.Checked = true;
					try {
						itemCnt = this.clMorph.Items.Count;
						for (int i = 0; i < itemCnt; i++) {
							this.clMorph.SetItemChecked(i, false);
						}
						cnt = Math.Min(cnt, itemCnt);
						for (int i = 0; i < cnt; i++) {
							this.clMorph.SetItemChecked(check[i], true);
						}
					}
					catch {
					}
					break;

				default:
					break;
				}
			}
			finally {
				// The flag is restored and the final recompute runs even if one of the cases
				// threw.
				m_eventFlag = true;
				if (update)
					ChangeValueProc();
			}
		}

		public bool EnableSelectParts {
			// Changing this check box fires chkSelectParts_CheckedChanged, which recomputes the
			// mask whatever the state of m_eventFlag.
			get { return this.chkSelectParts.Checked; }
			set { this.chkSelectParts.Checked = value; }
		}

		/// <summary>
		/// 表示中のページ
		/// </summary>
		public PageType CurrentPage {
			// Relies on PageType values matching the tab order; see the enum.
			get { return (PageType)this.tabPage.SelectedIndex; }
			set { this.tabPage.SelectedIndex = (int)value; }
		}

		/// <summary>
		/// 表示状態が変更された時に発生するイベント
		/// </summary>
		public event EventHandler ValueChanged;


		// -----------------------------------
		// メソッド

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PmxViewSelector()
		{
			// Designer setup wires the radio, list, menu and button handlers that are written into
			// the form itself, while Initialize adds the ones built from lambdas.
			InitializeComponent();
			this.CloseHide = new FormCloseHide(this);

			this.ContainaWeak = false;
			// The checked-index mirrors must exist before any ItemCheck event fires, because
			// GetCheckedIndex clears and fills them in place.
			this.m_checkedMaterial = new List<int>();
			this.m_checkedWeightBone = new List<int>();
			this.m_checkedMorph = new List<int>();
			this.m_checkedBone = new List<int>();
			this.m_checkedBody = new List<int>();
			this.m_checkedJoint = new List<int>();

			// ツールチップ
			this.m_tip = new ToolTip();
			CE.SetToolTipParam(this.m_tip, true, 300, 10);
			// The tooltip text tells the user that Shift switches the exclude button into
			// narrow-down mode; the click handler in Initialize implements that.
			this.m_tip.SetToolTip(this.btnPartsExt, "選択面(△)に関連した材質を除外 (Shift+:対象材質のみ絞込み)");
		}
		/// <summary>
		/// 各プロパティで使用する初期化．コントロールの詳細やイベントなど
		/// </summary>
		public void Initialize(PMXDraw pmxDraw)
		{
			// フィールド
			m_pmxDraw = pmxDraw;

			// 初期化イベント
			pmxDraw.InitializedModel += new EventHandler<PMXDraw.PmxEventArgs>(Event_InitializedModel);
			// Bone, weight, body or joint edits only mark the lists for rebuild; see
			// Event_UpdatedModel.
			pmxDraw.UpdatedModel += new EventHandler<PMXDraw.UpdatedEventArgs>(Event_UpdatedModel);
			// Face-selection changes drive the optional auto-highlight of the matching material.
			pmxDraw.SelectedChanged += Event_SelectedFaceChanged;
			// Setting this radio fires rdSelect_Material_CheckedChanged, so the control states and
			// the first mask are applied here, once m_pmxDraw is assigned.
			rdSelect_Material.Checked = true;

			// コントロール状態
			SetCtrlEnable();

			// ボーンリスト：チェック操作時の動作
			clBone.ItemCheck += Event_ItemCheck(this.m_checkedBone, this.clBone,
				() => UpdateBoneState()
			);
			// 剛体リスト：チェック操作時の動作
			clBody.ItemCheck += Event_ItemCheck(this.m_checkedBody, this.clBody,
				() => UpdateBodyState()
			);
			// ジョイントリスト：チェック操作時の動作
			clJoint.ItemCheck += Event_ItemCheck(this.m_checkedJoint, this.clJoint,
				() => UpdateJointState()
			);

			// 除外ボタン：クリック時
			btnPartsExt.Click += new EventHandler((sender, e) => {
				// A plain click removes the materials under the selection from the checked set.
				// With Shift held, or the right mouse button down at click time, it checks only
				// those materials.
				try {
					bool include = true;
					if ((ModifierKeys & Keys.Shift) == Keys.Shift)
						include = false;
					if ((MouseButtons & MouseButtons.Right) == MouseButtons.Right)
						include = false;

					// A face selection takes precedence; the vertex selection is used only when no
					// face is selected.
					if (m_pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Face) > 0) {
						int[] selectedFaces = m_pmxDraw.Option_SelectedFace.FaceIndex;
						SelectFaceMaterial(selectedFaces, include);
					}
					else if (m_pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex) > 0)
						CheckMaterial_SelectedVertex(include);
				}
				catch (Exception) {
				}
			});

			// View選択対象からチェック
			btnSelectedBone.Click += Event_SelectedCheck(
				this.clBone, () =>
					m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true),
				() => UpdateBoneState());
			btnSelectedBody.Click += Event_SelectedCheck(
				this.clBody, () =>
					m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Body, true),
				() => UpdateBodyState());
			btnSelectedJoint.Click += Event_SelectedCheck(
				this.clJoint, () =>
					m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Joint, true),
				() => UpdateJointState());

			// 全選択
			this.btnBoneAll.Click += Event_SelectAll(
				this.clBone, true,
				() => UpdateBoneState());
			this.btnBodyAll.Click += Event_SelectAll(
				this.clBody, true,
				() => UpdateBodyState());
			this.btnJointAll.Click += Event_SelectAll(
				this.clJoint, true,
				() => UpdateJointState());

			// 全反転
			this.btnBoneRev.Click += Event_ReverseAll(
				this.clBone,
				() => UpdateBoneState());
			this.btnBodyRev.Click += Event_ReverseAll(
				this.clBody,
				() => UpdateBodyState());
			this.btnJointRev.Click += Event_ReverseAll(
				this.clJoint,
				() => UpdateJointState());
		}

		/// <summary>
		/// Builds the shared ItemCheck handler for the bone, body and joint lists: it refreshes the
		/// given mirror list and then, unless events are suppressed, applies it to the view through
		/// updateProc.
		/// </summary>
		ItemCheckEventHandler Event_ItemCheck(List<int> chkList, CheckedListBox clCtrl, Action updateProc)
		{
			return new ItemCheckEventHandler((sender, e) => {
				try {
					if (m_initFlag)
						return;

					GetCheckedIndex(chkList, clCtrl, e);
					if (m_eventFlag) {
						updateProc();
					}
				}
				catch (Exception) {
				}
			});
		}

		/// <summary>
		/// View選択対象のみチェックする処理
		/// </summary>
		EventHandler Event_SelectedCheck(CheckedListBox clCtrl, Func<int[]> selectProc, Action updateProc)
		{
			// Replaces the list's checks with the view's current selection of that object type;
			// with nothing selected it returns before touching the list, and the finally block
			// still restores the flag.
			return new EventHandler((sender, e) => {
				try {
					m_eventFlag = false;

					int[] selected = selectProc();
					if (selected.Length == 0)
						return;

					{
						// Every item is unchecked first, so the result is exactly the selection
						// rather than a union with the old checks.
						int cnt = clCtrl.Items.Count;
						for (int i = 0; i < cnt; i++)
							clCtrl.SetItemChecked(i, false);
					}

					// Each selected index is used directly as a list row; an index beyond the list
					// throws, the loop stops with a partial result, and updateProc is skipped.
					int itemCnt = selected.Length;
					for (int i = 0; i < itemCnt; i++)
						clCtrl.SetItemChecked(selected[i], true);

					m_eventFlag = true;

					// MenuItem_SelectBBJ_Click passes null here so that it can apply all three
					// lists itself and redraw only once.
					if (updateProc != null)
						updateProc();
				}
				catch (Exception) {
				}
				finally {
					m_eventFlag = true;
				}
			});
		}

		/// <summary>
		/// 全選択・非選択処理
		/// </summary>
		EventHandler Event_SelectAll(CheckedListBox clCtrl, bool flag, Action updateProc)
		{
			// Sets every item to flag with per-item recomputes suppressed, then applies the result
			// once; the ItemCheck events still keep the mirror list in step.
			return new EventHandler((sender, e) => {
				try {
					m_eventFlag = false;

					int cnt = clCtrl.Items.Count;
					for (int i = 0; i < cnt; i++)
						clCtrl.SetItemChecked(i, flag);

					m_eventFlag = true;

					updateProc();
				}
				catch (Exception) {
				}
				finally {
					m_eventFlag = true;
				}
			});
		}

		/// <summary>
		/// 全反転処理
		/// </summary>
		EventHandler Event_ReverseAll(CheckedListBox clCtrl, Action updateProc)
		{
			// Flips each item's check; for example, checks {0,2} in a 4-item list become {1,3},
			// and updateProc then applies them in one pass.
			return new EventHandler((sender, e) => {
				try {
					m_eventFlag = false;

					int cnt = clCtrl.Items.Count;
					for (int i = 0; i < cnt; i++)
						clCtrl.SetItemChecked(i, !clCtrl.GetItemChecked(i));

					m_eventFlag = true;

					updateProc();
				}
				catch (Exception) {
				}
				finally {
					m_eventFlag = true;
				}
			});
		}

		// 選択面の材質を自動選択
		void Event_SelectedFaceChanged(object sender, PMXDraw.SelectedChangedEventArgs e)
		{
			// This only highlights a row and does not change any checks, so the mask stays as it
			// is.
			try {
				// Acts only while the window is visible, the auto-select menu item is on, the
				// Material mode is active and face selection is enabled in the view.
				if (this.Visible == false)
					return;

				if (!this.MenuItem_AutoSelectFaceMaterial.Checked)
					return;

				if (this.ShowState != VertexShowType.Material)
					return;

				if (!m_pmxDraw.EnableSelect_Face)
					return;

				if (e.SelectObject == PMXDraw.SelectObjectType.Face) {
					int[] selectedFaces = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
					if (selectedFaces.Length == 0)
						return;
                    // Only the first returned material becomes the list's SelectedIndex; any
                    // further materials that the selected faces span are not highlighted.
                    int[] material = CE.GetMaterialIndexFromFaces(this.m_pmxDraw.Pmx, selectedFaces);
                    this.clMaterial.SelectedItems.Clear();
					if (material.Length > 0)
						this.clMaterial.SelectedIndex = material[0];
				}
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// リストの更新
		/// </summary>
		public void UpdateList()
		{
			// SaveState must run before the lists are cleared, because it reads the current checks
			// and maps them to CIDs through the previous snapshot arrays.
			SaveState();
			PmxLib.Pmx pmx = m_pmxDraw.Pmx;
			int cnt;

			// 材質
			cnt = pmx.MaterialList.Count;
			this.clMaterial.Items.Clear();
			for (int i = 0; i < cnt; i++) {
				// Each row is labelled "index: name", so a material named Face at index 3 appears
				// as "3: Face"; row number and element index stay the same because the rows are
				// added in list order.
				string txt = i.ToString() + ": " + pmx.MaterialList[i].Name;
				this.clMaterial.Items.Add(txt);
			}

			// ウェイトボーン
			cnt = pmx.BoneList.Count;
			this.clWeightBone.Items.Clear();
			for (int i = 0; i < cnt; i++) {
				string txt = i.ToString() + ": " + pmx.BoneList[i].Name;
				this.clWeightBone.Items.Add(txt);
			}
			// The bone-to-vertex table is rebuilt here because its size follows BoneList.Count,
			// and GetVertexIndexList_Bone indexes it by weight-bone row.
			this.CreateBoneVertexLists();

			// 頂点モーフ
			cnt = pmx.MorphList.Count;
			this.clMorph.Items.Clear();
			for (int i = 0; i < cnt; i++) {
				string txt = i.ToString() + ": " + pmx.MorphList[i].Name;
				this.clMorph.Items.Add(txt);
			}

			// ボーン
			cnt = pmx.BoneList.Count;
			this.clBone.Items.Clear();
			for (int i = 0; i < cnt; i++) {
				string txt = i.ToString() + ": " + pmx.BoneList[i].Name;
				this.clBone.Items.Add(txt);
			}

			// 剛体
			cnt = pmx.BodyList.Count;
			this.clBody.Items.Clear();
			for (int i = 0; i < cnt; i++) {
				string txt = i.ToString() + ": " + pmx.BodyList[i].Name;
				this.clBody.Items.Add(txt);
			}

			// ジョイント
			cnt = pmx.JointList.Count;
			this.clJoint.Items.Clear();
			for (int i = 0; i < cnt; i++) {
				string txt = i.ToString() + ": " + pmx.JointList[i].Name;
				this.clJoint.Items.Add(txt);
			}

			// LoadState re-applies the saved checks by CID, takes new snapshot arrays, restores
			// the mode and recomputes the mask.
			LoadState();
		}

		/// <summary>
		/// 骨-頂点対応リストの作成
		/// </summary>
		private void CreateBoneVertexLists()
		{
			// Builds, for every bone, the list of vertices it weights. A weight of 0.5 or more
			// always counts, and any lower weight counts only when ContainaWeak is on.
			int boneCnt;
			int vertCnt;
			float value;
			int idx;

			// ボーン分の器の確保
			boneCnt = this.m_pmxDraw.Pmx.BoneList.Count;
			// A fresh list is allocated per bone, so every slot is non-null even for bones that no
			// vertex references.
			this.m_boneVertexLists = new List<int>[boneCnt];
			for (int i = 0; i < boneCnt; i++)
				this.m_boneVertexLists[i] = new List<int>();
			// ボーンの参照情報採取
			vertCnt = this.m_pmxDraw.Pmx.VertexList.Count;
			for (int vidx = 0; vidx < vertCnt; vidx++) {
				// Example: vertex 7 weighted 0.7 to bone 2 and 0.3 to bone 5 joins bone 2's list,
				// and joins bone 5's list only with ContainaWeak on. If two weights of one vertex
				// name the same bone, the vertex is added twice; GetVertexIndexList_Bone removes
				// such duplicates.
				foreach (PmxVertex.BoneWeight w in this.m_pmxDraw.Pmx.VertexList[vidx].EnumWeights(false)) {
					idx = w.Bone;
					// Weights whose bone index fails the range check against BoneList are skipped
					// instead of indexing past the array.
					if (CP.InRange(this.m_pmxDraw.Pmx.BoneList, idx)) {
						value = w.Value;
						if (value >= 0.5f)
							this.m_boneVertexLists[idx].Add(vidx);
						else if (this.m_containaWeak) {
							this.m_boneVertexLists[idx].Add(vidx);
						}
					}
				}
			}
		}

		/// <summary>
		/// モデル初期化
		/// </summary>
		void Event_InitializedModel(object sender, PMXDraw.PmxEventArgs e)
		{
			// Events are suppressed so that the radio change in the no-model branch does not
			// trigger a recompute against a missing model.
			try {
				m_eventFlag = false;
				if (e.Reset == false) {
					// Without a model the lists are emptied and the mode falls back to All, so no
					// stale rows outlive the model.
					if (m_pmxDraw == null || m_pmxDraw.Pmx == null) {
						this.rdSelect_All.Checked = true;
						this.clMaterial.Items.Clear();
						this.clWeightBone.Items.Clear();
						this.clMorph.Items.Clear();
						this.clBone.Items.Clear();
						this.clBody.Items.Clear();
						this.clJoint.Items.Clear();
					}
					else if (this.Visible) {
						this.UpdateList();
					}
					else
						m_updateFlag = true;
				}
				else {
					// 状態変更による更新再描画
					this.ChangeValueProc();
					if (this.Visible) {
						this.UpdateList();
					}
					else
						m_updateFlag = true;
				}
			}
			catch (Exception) {

			}
			finally {
				m_eventFlag = true;
			}
		}

		/// <summary>
		/// モデル更新時
		/// </summary>
		void Event_UpdatedModel(object sender, PMXDraw.UpdatedEventArgs e)
		{
			// These edits only set the deferred flag, even while the window is visible, so the
			// lists refresh the next time the form is activated or shown.
			if (e.Bone || e.Weight || e.Body || e.Joint) {
				m_updateFlag = true;
			}
			else if (e.Vertex && !e.Face) {
				// 頂点の移動によるものなら何もしない
			}
			else {
				// 遅延更新
				if (this.Visible) {
					this.UpdateList();
				}
				else
					m_updateFlag = true;
			}
		}

		/// <summary>
		/// アクティブになった時
		/// </summary>
		private void PmxViewSelector_Activated(object sender, EventArgs e)
		{
			try {
				// The flag is cleared only after UpdateList succeeds, so a rebuild that throws is
				// retried on the next activation.
				if (m_updateFlag) {
					this.UpdateList();
					this.m_updateFlag = false;
				}
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// 表示状態が変更された時
		/// </summary>
		private void PmxViewSelector_VisibleChanged(object sender, EventArgs e)
		{
			try {
				// Showing the form consumes the deferred rebuild; hiding it does nothing.
				if (this.Visible == false)
					return;
				if (m_updateFlag) {
					this.UpdateList();
					this.m_updateFlag = false;
				}
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// Undo/Redoの設定
		/// </summary>
		public void SetUndoManager(LegacyUndoManager manager)
		{
			m_undoManager = manager;
			try {
				// Removing first keeps repeated calls from subscribing the handler twice; removing
				// a handler that was never added has no effect.
				m_undoManager.UndoChanged -= this.Event_UndoChanged;
			}
			catch {
			}
			m_undoManager.UndoChanged += new EventHandler(this.Event_UndoChanged);

			try {
				m_undoManager.RedoChanged -= this.Event_RedoChanged;
			}
			catch {
			}
			m_undoManager.RedoChanged += new EventHandler(this.Event_RedoChanged);


			// Runs both handlers once so the Undo and Redo menu items match the new manager's
			// counts right away.
			Event_UndoChanged(this, EventArgs.Empty);
			Event_RedoChanged(this, EventArgs.Empty);
		}
		void Event_UndoChanged(object sender, EventArgs e)
		{
			// Undo stays enabled only while the manager reports at least one undo step.
			this.MenuItem_Undo.Enabled = (m_undoManager.UndoCount > 0);
		}
		void Event_RedoChanged(object sender, EventArgs e)
		{
			this.MenuItem_Redo.Enabled = (m_undoManager.RedoCount > 0);
		}


		/// <summary>
		/// コントロール状態の設定
		/// </summary>
		void SetCtrlEnable()
		{
			// Every mode-dependent control is first disabled or hidden, and then only the set for
			// the checked radio is turned back on, so no control keeps a state left over from the
			// previous mode.
			this.txtIndexBegin.Enabled = false;
			this.txtIndexEnd.Enabled = false;
			this.clMaterial.Enabled = false;
			this.clWeightBone.Enabled = false;
			this.clMorph.Enabled = false;
			this.chkSelectParts.Enabled = false;
			this.btnPartsAll.Enabled = false;
			this.btnPartsRev.Enabled = false;
			this.btnPartsExt.Enabled = false;
			this.clMaterial.Visible = false;
			this.clWeightBone.Visible = false;
			this.clMorph.Visible = false;
			// In All and Manual modes the material list stays visible but disabled, so it can be
			// seen but not edited.
			if (rdSelect_All.Checked) {
				this.clMaterial.Visible = true;
			}
			else if (rdSelect_Manual.Checked) {
				this.txtIndexBegin.Enabled = true;
				this.txtIndexEnd.Enabled = true;
				this.clMaterial.Visible = true;
			}
			else if (rdSelect_Material.Checked) {
				this.clMaterial.Enabled = true;
				this.clMaterial.Visible = true;
				this.chkSelectParts.Enabled = true;
				this.btnPartsAll.Enabled = true;
				this.btnPartsRev.Enabled = true;
				this.btnPartsExt.Enabled = true;
			}
			else if (rdSelect_WeightBone.Checked) {
				this.clWeightBone.Enabled = true;
				this.clWeightBone.Visible = true;
				this.btnPartsAll.Enabled = true;
				this.btnPartsRev.Enabled = true;
			}
			else if (rdSelect_VertexMorph.Checked) {
				this.clMorph.Enabled = true;
				this.clMorph.Visible = true;
				this.btnPartsAll.Enabled = true;
				this.btnPartsRev.Enabled = true;
			}
		}
		/// <summary>
		/// CheckedChanged fires on both the radio being cleared and the one being set; acting only
		/// when Checked is true makes each mode switch run once.
		/// </summary>
		private void rdSelect_All_CheckedChanged(object sender, EventArgs e)
		{
			try {
				if (rdSelect_All.Checked) {
					SetCtrlEnable();
					if (m_eventFlag)
						ChangeValueProc();
				}
			}
			catch (Exception) {
			}
		}
		private void rdSelect_Manual_CheckedChanged(object sender, EventArgs e)
		{
			try {
				if (rdSelect_Manual.Checked) {
					SetCtrlEnable();
					if (m_eventFlag)
						ChangeValueProc();
				}
			}
			catch (Exception) {
			}
		}
		private void rdSelect_Material_CheckedChanged(object sender, EventArgs e)
		{
			try {
				if (rdSelect_Material.Checked) {
					SetCtrlEnable();
					if (m_eventFlag)
						ChangeValueProc();
				}
			}
			catch (Exception) {
			}
		}
		private void rdSelect_WeightBone_CheckedChanged(object sender, EventArgs e)
		{
			try {
				if (rdSelect_WeightBone.Checked) {
					SetCtrlEnable();
					if (m_eventFlag)
						ChangeValueProc();
				}
			}
			catch (Exception) {
			}
		}
		private void rdSelect_VertexMorph_CheckedChanged(object sender, EventArgs e)
		{
			try {
				if (rdSelect_VertexMorph.Checked) {
					SetCtrlEnable();
					if (m_eventFlag)
						ChangeValueProc();
				}
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// 状態変更後に実行する
		/// </summary>
		public void VertexMaterial_UpdateState()
		{
			// 状態変更による更新再描画
			this.SetCtrlEnable();
			// Public entry point for other code to re-sync control states and the mask after it
			// has changed the mode or checks with events suppressed.
			this.ChangeValueProc();
		}
		/// <summary>
		/// Central recompute for the vertex/material tab: it builds the visible vertex list for the
		/// active mode, masks the view with it, trims the selection, redraws and raises
		/// ValueChanged.
		/// </summary>
		private void ChangeValueProc()
		{
			// Does nothing until a model is loaded; no event is raised in that case.
			if (m_pmxDraw == null || m_pmxDraw.Pmx == null)
				return;

			// 表示対象制御
			m_pmxDraw.PmxModel.SetAllEnableParts(true);

			List<int> vertS = null;

			if (rdSelect_All.Checked) {
				// A null mask shows every vertex.
				m_pmxDraw.SetMaskingVertexIndex(null);
				m_pmxDraw.UpdateDraw();
			}
			else if (rdSelect_Manual.Checked) {
				try {
					// A reversed range is swapped and then clamped to the vertex list. For
					// example, "50" to "10" with 100 vertices becomes 10..50, which is 41
					// vertices, and "-5" to "200" becomes 0..99.
					int begin = int.Parse(txtIndexBegin.Text);
					int end = int.Parse(txtIndexEnd.Text);
					if (begin > end) {
						int tmp = begin;
						begin = end;
						end = tmp;
					}
					begin = Math.Max(0, begin);
					end = Math.Min(m_pmxDraw.Pmx.VertexList.Count - 1, end);

					vertS = new List<int>(end - begin + 1);
					for (int i = begin; i <= end; i++) {
						vertS.Add(i);
					}
				}
				catch {
					// Non-numeric text, or a range lying wholly past the last vertex (begin 150 to
					// end 200 with 100 vertices gives a negative capacity), ends here; vertS stays
					// null, so the mask and drawing are left unchanged.
					vertS = null;
				}
			}
			else if (rdSelect_Material.Checked) {
				// Collects the faces of every checked material and converts them to the vertices
				// those faces use.
				List<int> faceS = GetFaceIndexList_Material();
				vertS = CE.GetVertexIndex_Face(m_pmxDraw.Pmx.FaceList, faceS);

				// 選択材質のパーツを可視
				if (chkSelectParts.Checked) {
					// With the per-part toggle on, every part is hidden and only the checked
					// materials' parts are shown again; icnt caps how many entries are read, not
					// the index values themselves.
					m_pmxDraw.PmxModel.SetAllEnableParts(false);
					int icnt = Math.Min(m_checkedMaterial.Count, m_pmxDraw.PmxModel.EnableParts.Length);
					for (int i = 0; i < icnt; i++) {
						int idx = m_checkedMaterial[i];
						m_pmxDraw.PmxModel.EnableParts[idx] = true;
					}
				}
			}
			else if (rdSelect_WeightBone.Checked) {
				vertS = GetVertexIndexList_Bone();
			}
			else if (rdSelect_VertexMorph.Checked) {
				vertS = GetVertexIndexList_Morph();
			}

			if (vertS != null) {

				// The current selections are read before the new mask is applied so that they can
				// be trimmed to it afterwards.
				int[] selVerts = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
				int[] selFaces = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);

				int[] hide = vertS.ToArray();
				m_pmxDraw.SetMaskingVertexIndex(hide);

				if (selVerts != null && selVerts.Length >= 0) {
					// Only selected vertices that are inside the new mask stay selected.
					int[] set = selVerts.Intersect(hide).ToArray();
					m_pmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, set, true);
				}
				if (selFaces != null && selFaces.Length >= 0) {
					int[] set = selFaces.Intersect(hide).ToArray();
					m_pmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, set, true);
				}

				m_pmxDraw.UpdateDraw();
			}
			// ValueChanged is raised for every completed pass, including All mode and passes where
			// vertS stayed null.
			if (this.ValueChanged != null)
				this.ValueChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Concatenates the face indexes of each checked material, in the order the materials were
		/// checked.
		/// </summary>
		private List<int> GetFaceIndexList_Material()
		{
			List<int> ret = new List<int>();

			int icnt = m_checkedMaterial.Count;
			for (int i = 0; i < icnt; i++) {
				int idx = m_checkedMaterial[i];
				ret.AddRange(CE.GetFaceIndex_Material(this.m_pmxDraw.Pmx.MaterialList, idx));
			}

			return ret;
		}

		/// <summary>
		/// Returns the union of the checked bones' vertex lists, deduplicated and in first-seen
		/// order; for example, bone lists [3,4] and [4,5] give [3,4,5].
		/// </summary>
		private List<int> GetVertexIndexList_Bone()
		{
			List<int> ret = new List<int>();
			Dictionary<int, int> hash = new Dictionary<int, int>();
			int ccnt = m_checkedWeightBone.Count;
			for (int i = 0; i < ccnt; i++) {
				// The checked row is used directly as the bone index, which holds because the
				// weight-bone list and m_boneVertexLists are both built from BoneList in
				// UpdateList.
				List<int> work = this.m_boneVertexLists[this.m_checkedWeightBone[i]];
				if (work != null) {
					int icnt = work.Count;
					for (int j = 0; j < icnt; j++) {
						int idx = work[j];
						if (!hash.ContainsKey(idx)) {
							ret.Add(idx);
							hash.Add(idx, 0);
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Collects the vertex index of every offset in the checked vertex and UV morphs,
		/// deduplicated; any other kind of morph adds nothing.
		/// </summary>
		private List<int> GetVertexIndexList_Morph()
		{
			List<int> ret = new List<int>();
			Dictionary<int, int> hash = new Dictionary<int, int>();
			int ccnt = m_checkedMorph.Count;
			for (int i = 0; i < ccnt; i++) {
				PmxMorph morph = m_pmxDraw.Pmx.MorphList[m_checkedMorph[i]];
				int icnt = morph.OffsetList.Count;
				// 頂点モーフ
				if (morph.IsVertex) {
					for (int j = 0; j < icnt; j++) {
						int idx = (morph.OffsetList[j] as PmxVertexMorph).Index;
						if (!hash.ContainsKey(idx)) {
							ret.Add(idx);
							hash.Add(idx, 0);
						}
					}
				}
				// UVモーフ
				else if (morph.IsUV) {
					for (int j = 0; j < icnt; j++) {
						int idx = (morph.OffsetList[j] as PmxUVMorph).Index;
						if (!hash.ContainsKey(idx)) {
							ret.Add(idx);
							hash.Add(idx, 0);
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Hides all bones, then shows exactly the checked ones. Passing draw as false lets a
		/// caller update several lists and then redraw and raise ValueChanged only once.
		/// </summary>
		private void UpdateBoneState(bool draw = true)
		{
			if (m_pmxDraw == null || m_pmxDraw.Pmx == null)
				return;

			m_pmxDraw.Option_Bone.ClearVisible(false);
			int cnt = m_checkedBone.Count;
			for (int i = 0; i < cnt; i++)
				m_pmxDraw.Option_Bone.SetBoneVisible(m_checkedBone[i], true);

			if (draw) {
				m_pmxDraw.UpdateDraw();
				if (this.ValueChanged != null)
					this.ValueChanged(this, EventArgs.Empty);
			}
		}
		/// <summary>
		/// Works the other way round from UpdateBoneState: it copies the view's bone visibility
		/// into the list's checks, with recomputes suppressed, while ItemCheck still refreshes
		/// m_checkedBone.
		/// </summary>
		public void UpdateBoneChecked()
		{
			try {
				m_eventFlag = false;
				PmxLib.Pmx pmx = m_pmxDraw.Pmx;
				int cnt = clBone.Items.Count;
				for (int i = 0; i < cnt; i++) {
					this.clBone.SetItemChecked(i, m_pmxDraw.Option_Bone.GetBoneVisible(i));
				}
			}
			catch (Exception) {
			}
			finally {
				m_eventFlag = true;
			}
		}
		/// <summary>
		/// Same pattern as UpdateBoneState, applied to rigid bodies.
		/// </summary>
		private void UpdateBodyState(bool draw = true)
		{
			if (m_pmxDraw == null || m_pmxDraw.Pmx == null)
				return;

			m_pmxDraw.Option_Body.ClearVisible(false);
			int cnt = m_checkedBody.Count;
			for (int i = 0; i < cnt; i++)
				m_pmxDraw.Option_Body.SetBodyVisible(m_checkedBody[i], true);

			if (draw) {
				m_pmxDraw.UpdateDraw();
				if (this.ValueChanged != null)
					this.ValueChanged(this, EventArgs.Empty);
			}
		}
		/// <summary>
		/// Pulls rigid-body visibility from the view into the list's checks without triggering a
		/// redraw.
		/// </summary>
		public void UpdateBodyChecked()
		{
			try {
				m_eventFlag = false;
				PmxLib.Pmx pmx = m_pmxDraw.Pmx;
				int cnt = this.clBody.Items.Count;
				for (int i = 0; i < cnt; i++) {
					this.clBody.SetItemChecked(i, m_pmxDraw.Option_Body.GetBodyVisible(i));
				}
			}
			catch (Exception) {
			}
			finally {
				m_eventFlag = true;
			}
		}
		/// <summary>
		/// Same pattern as UpdateBoneState, applied to joints.
		/// </summary>
		private void UpdateJointState(bool draw = true)
		{
			if (m_pmxDraw == null || m_pmxDraw.Pmx == null)
				return;

			m_pmxDraw.Option_Joint.ClearVisible(false);
			int cnt = m_checkedJoint.Count;
			for (int i = 0; i < cnt; i++)
				m_pmxDraw.Option_Joint.SetJointVisible(m_checkedJoint[i], true);

			if (draw) {
				m_pmxDraw.UpdateDraw();
				if (this.ValueChanged != null)
					this.ValueChanged(this, EventArgs.Empty);
			}
		}
		/// <summary>
		/// Pulls joint visibility from the view into the list's checks without triggering a redraw.
		/// </summary>
		public void UpdateJointChecked()
		{
			try {
				m_eventFlag = false;
				PmxLib.Pmx pmx = m_pmxDraw.Pmx;
				int cnt = clJoint.Items.Count;
				for (int i = 0; i < cnt; i++) {
					this.clJoint.SetItemChecked(i, m_pmxDraw.Option_Joint.GetJointVisible(i));
				}
			}
			catch (Exception) {
			}
			finally {
				m_eventFlag = true;
			}
		}

		/// <summary>
		/// These mirror each list's checked rows as they stand after the pending ItemCheck. They
		/// are kept by GetCheckedIndex and read by the recompute methods instead of CheckedIndices,
		/// which still holds the old state while ItemCheck is running.
		/// </summary>
		List<int> m_checkedMaterial;
		List<int> m_checkedWeightBone;
		List<int> m_checkedMorph;
		List<int> m_checkedBone;
		List<int> m_checkedBody;
		List<int> m_checkedJoint;

		/// <summary>
		/// 選択された材質の一覧
		/// </summary>
		/// <returns></returns>
		public int[] GetCheckedMaterial()
		{
			// Returns a copy, so callers cannot change the mirror list.
			return m_checkedMaterial.ToArray();
		}

		public void SaveState()
		{
			m_curPage = CurrentPage;

			// If no radio is checked, m_showType keeps the value from the previous save.
			if (rdSelect_All.Checked) m_showType = VertexShowType.All;
			else if (rdSelect_Manual.Checked) m_showType = VertexShowType.Manual;
			else if (rdSelect_Material.Checked) m_showType = VertexShowType.Material;
			else if (rdSelect_WeightBone.Checked) m_showType = VertexShowType.WeightBone;
			else if (rdSelect_VertexMorph.Checked) m_showType = VertexShowType.Morph;

			// Text that will not parse is saved as 0.
			int begin;
			int.TryParse(this.txtIndexBegin.Text, out begin);
			int end;
			int.TryParse(this.txtIndexEnd.Text, out end);
			m_paraManual = new int[] { begin, end };

			// チェック状態のハッシュ
			Dictionary<int, int> chkHash = new Dictionary<int, int>();

			// 材質選択状態バックアップ
			if (m_materialIDTable == null)
				m_materialIDTable = new Dictionary<uint, bool>();
			else
				m_materialIDTable.Clear();
			// On the first save there is no snapshot yet, so the table stays empty and LoadState
			// falls back to its defaults.
			if (m_bkupMaterial != null) {
				chkHash.Clear();
				foreach (int idx in this.clMaterial.CheckedIndices)
					chkHash.Add(idx, 0);

				int cnt = this.clMaterial.Items.Count;
				// Row i is keyed by the CID of the element that was at row i when the list was
				// filled; for example, if row 2 is checked and that element's CID is 17, the table
				// holds 17 → true.
				for (int i = 0; i < cnt; i++)
					m_materialIDTable[m_bkupMaterial[i].CID] = chkHash.ContainsKey(i);
			}

			// ウェイトボーン選択状態バックアップ
			if (m_weightBoneIDTable == null)
				m_weightBoneIDTable = new Dictionary<uint,bool>();
			else
				m_weightBoneIDTable.Clear();
			if (m_bkupBone != null) {
				chkHash.Clear();
				foreach (int idx in this.clWeightBone.CheckedIndices)
					chkHash.Add(idx, 0);

				int cnt = this.clWeightBone.Items.Count;
				for (int i = 0; i < cnt; i++)
					m_weightBoneIDTable[m_bkupBone[i].CID] = chkHash.ContainsKey(i);
			}

			// モーフ選択状態
			if (m_morphIDTable == null)
				m_morphIDTable = new Dictionary<uint, bool>();
			else
				m_morphIDTable.Clear();
			if (m_bkupMorph != null) {
				chkHash.Clear();
				foreach (int idx in this.clMorph.CheckedIndices)
					chkHash.Add(idx, 0);

				int cnt = this.clMorph.Items.Count;
				for (int i = 0; i < cnt; i++)
					m_morphIDTable[m_bkupMorph[i].CID] = chkHash.ContainsKey(i);
			}
		}
		public void LoadState()
		{
			// Events stay suppressed for the whole restore, so the many check changes below cost
			// no recomputes; the single recompute happens in the finally block.
			m_eventFlag = false;
			bool exec = true;

			try {
				// 頁表示復旧
				this.CurrentPage = m_curPage;

				// 表示方法復旧
				this.txtIndexBegin.Text = m_paraManual[0].ToString();
				this.txtIndexEnd.Text = m_paraManual[1].ToString();

				PmxLib.Pmx pmx = m_pmxDraw.Pmx;
				bool flag;

				// 材質チェック操作
				if (m_materialIDTable != null) {
					// Materials default to checked when their CID is not in the table, so a newly
					// added material starts visible, while new bones and morphs below default to
					// unchecked.
					CE.CheckedListBox_SetAllChecked(this.clMaterial, true);
					int icnt = Math.Min(pmx.MaterialList.Count, this.clMaterial.Items.Count);
					for (int i = 0; i < icnt; i++) {
						PmxMaterial mat = pmx.MaterialList[i];
						flag = true;
						if (m_materialIDTable.ContainsKey(mat.CID))
							flag = m_materialIDTable[mat.CID];
						this.clMaterial.SetItemChecked(i, flag);
					}
				}

				// ウェイトボーンチェック操作
				if (m_weightBoneIDTable != null) {
					CE.CheckedListBox_SetAllChecked(this.clWeightBone, true);
					int icnt = Math.Min(pmx.BoneList.Count, this.clWeightBone.Items.Count);
					for (int i = 0; i < icnt; i++) {
						PmxBone mat = pmx.BoneList[i];
						flag = false;
						if (m_weightBoneIDTable.ContainsKey(mat.CID))
							flag = m_weightBoneIDTable[mat.CID];
						this.clWeightBone.SetItemChecked(i, flag);
					}
				}

				// モーフチェック操作
				if (m_morphIDTable != null) {
					CE.CheckedListBox_SetAllChecked(this.clMorph, true);
					int icnt = Math.Min(pmx.MorphList.Count, this.clMorph.Items.Count);
					for (int i = 0; i < icnt; i++) {
						PmxMorph mat = pmx.MorphList[i];
						flag = false;
						if (m_morphIDTable.ContainsKey(mat.CID))
							flag = m_morphIDTable[mat.CID];
						this.clMorph.SetItemChecked(i, flag);
					}
				}

				// ボーン、剛体、ジョイント表示状態復旧
				this.UpdateBoneChecked();
				this.UpdateBodyChecked();
				this.UpdateJointChecked();

				// バックアップ
				m_bkupMaterial = pmx.MaterialList.ToArray();
				m_bkupBone = pmx.BoneList.ToArray();
				m_bkupMorph = pmx.MorphList.ToArray();

				// 表示方法のラジオボタンの選択状態セット
				switch (m_showType) {
					case PmxViewSelector.VertexShowType.All: this.rdSelect_All.Checked = true; break;
					case PmxViewSelector.VertexShowType.Manual: this.rdSelect_Manual.Checked = true; break;
					case PmxViewSelector.VertexShowType.Material: this.rdSelect_Material.Checked = true; break;
					case PmxViewSelector.VertexShowType.WeightBone: this.rdSelect_WeightBone.Checked = true; break;
					case PmxViewSelector.VertexShowType.Morph: this.rdSelect_VertexMorph.Checked = true; break;
				}
			}
			catch (Exception) {
			}
			finally {
				// Re-enables events and recomputes the mask once, even if the restore above threw
				// partway through.
				m_eventFlag = true;
				if (exec)
					this.ChangeValueProc();
				else {
					m_eventFlag = false;
					this.rdSelect_All.Checked = true;
					m_eventFlag = true;
				}
			}
		}

		/// <summary>
		/// ItemCheckEvent 時のリストにチェックされているアイテムをすべて取得する
		/// </summary>
		/// <param name="checkedList"></param>
		/// <param name="cl"></param>
		/// <param name="e"></param>
		private void GetCheckedIndex(List<int> checkedList, CheckedListBox cl, ItemCheckEventArgs e)
		{
			// ItemCheck fires before the control applies the change, so the list is built from the
			// old CheckedIndices and then corrected by e.NewValue. For example, with {1,3}
			// checked, checking 5 gives [1,3,5] and unchecking 3 gives [1].
			try {
				checkedList.Clear();
				int cnt = cl.CheckedIndices.Count;
				checkedList.Capacity = cnt;
				for (int i = 0; i < cnt; i++) {
					checkedList.Add(cl.CheckedIndices[i]);
				}
				// An Indeterminate new value leaves the list as it was before the change.
				if (e.NewValue == CheckState.Checked) {
					// 追加するもの
					checkedList.Add(e.Index);
				}
				else if (e.NewValue == CheckState.Unchecked) {
					// 削除するもの
					checkedList.Remove(e.Index);
				}
			}
			catch (Exception) {
			}
		}
		/// <summary>
		/// Keeps m_checkedMaterial current on every check change, and applies the change to the
		/// view only when events are enabled.
		/// </summary>
		private void clMaterial_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			try {
				if (m_initFlag)
					return;

				GetCheckedIndex(this.m_checkedMaterial, this.clMaterial, e);

				if (m_eventFlag) {
					// 値変更に伴う再描画発生
					this.ChangeValueProc();
				}
			}
			catch (Exception) {
			}
		}
		private void clWeightBone_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			try {
				if (m_initFlag)
					return;
				
				GetCheckedIndex(this.m_checkedWeightBone, this.clWeightBone, e);

				if (m_eventFlag) {
					// 値変更に伴う再描画発生
					this.ChangeValueProc();
				}
			}
			catch (Exception) {
			}
		}
		private void clMorph_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			try {
				if (m_initFlag)
					return;
				
				GetCheckedIndex(this.m_checkedMorph, this.clMorph, e);

				if (m_eventFlag) {
					// 値変更に伴う再描画発生
					this.ChangeValueProc();
				}
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// Each keystroke recomputes for whichever mode is active, not only Manual; unparsable text
		/// in Manual mode just leaves the mask unchanged.
		/// </summary>
		private void txtIndexBegin_TextChanged(object sender, EventArgs e)
		{
			try {
				if (m_initFlag)
					return;
				if (m_eventFlag) {
					// 値変更に伴う再描画発生
					this.ChangeValueProc();
				}
			}
			catch (Exception) {
			}
		}
		private void txtIndexEnd_TextChanged(object sender, EventArgs e)
		{
			try {
				if (m_initFlag)
					return;
				if (m_eventFlag) {
					// 値変更に伴う再描画発生
					this.ChangeValueProc();
				}
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// Menu states are computed when the menu opens rather than kept up to date, so they always
		/// reflect the current checks and selection.
		/// </summary>
		private void contextMaterial_Opening(object sender, CancelEventArgs e)
		{
			// コンテキストメニューの状態調整
			int itemCnt = m_pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex);

			// Splitting needs exactly one checked material and at least one selected vertex,
			// because SplitMaterial works on m_checkedMaterial[0] and the vertex selection.
			if (m_checkedMaterial.Count == 1 && itemCnt > 0) {
				this.MenuItem_Split.Enabled = true;
			}
			else {
				this.MenuItem_Split.Enabled = false;
			}
			if (m_checkedMaterial.Count > 0) {
				this.MenuItem_FaceSelect.Enabled = true;
				this.MenuItem_EraseParts.Enabled = true;
			}
			else {
				this.MenuItem_FaceSelect.Enabled = false;
				this.MenuItem_EraseParts.Enabled = false;
			}

			this.MenuItem_EraseParts_UnVisible.Enabled = false;
			// Deleting hidden parts is offered only with per-part view on and at least one
			// material unchecked, which is the case where some parts are actually hidden.
			if (this.chkSelectParts.Checked == true) {
				if (m_checkedMaterial.Count < clMaterial.Items.Count) {
					this.MenuItem_EraseParts_UnVisible.Enabled = true;
				}
			}
			// Up and Down depend on the highlighted row, not on the checks: Up is disabled on the
			// first row and Down on the last.
			if (this.clMaterial.SelectedIndex >= 0) {
				if (this.clMaterial.SelectedIndex > 0) {
					this.MenuItem_Up.Enabled = true;
				}
				else {
					this.MenuItem_Up.Enabled = false;
				}
				if (this.clMaterial.SelectedIndex < this.clMaterial.Items.Count - 1) {
					this.MenuItem_Down.Enabled = true;
				}
				else {
					this.MenuItem_Down.Enabled = false;
				}
			}
			else {
				this.MenuItem_Up.Enabled = false;
				this.MenuItem_Down.Enabled = false;
			}
		}
		/// <summary>
		/// 選択材質の面を表示
		/// </summary>
		private void MenuItem_FaceSelect_Click(object sender, EventArgs e)
		{
			// Puts the faces of all checked materials into the view's face selection and redraws.
			List<int> indexS = this.GetFaceIndexList_Material();
			m_pmxDraw.Option_SelectedFace.SetFaceIndex(indexS.ToArray());
			m_pmxDraw.UpdateDraw();
		}
		/// <summary>
		/// 選択面の初期化
		/// </summary>
		private void MenuItem_FaceClear_Click(object sender, EventArgs e)
		{
			m_pmxDraw.Option_SelectedFace.ClearFaceIndex();
			m_pmxDraw.UpdateDraw();
		}
		/// <summary>
		/// 選択頂点で分離
		/// </summary>
		private void MenuItem_Split_Click(object sender, EventArgs e)
		{
			// Splitting changes the model, so it asks for confirmation first.
			if (MessageBox.Show("選択範囲を新規材質で分割します. よろしいですか？", "確認",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
					SplitMaterial();
			}
		}

		/// <summary>
		/// 選択頂点で材質を分離する
		/// </summary>
		private void SplitMaterial()
		{
			// Works on the first checked material only; contextMaterial_Opening offers this action
			// only when exactly one material is checked.
			int index = this.m_checkedMaterial[0];

			// Both undo buffers are captured before the model changes, so they hold the state from
			// before the split.
			LegacyUndoBuffer undo1 = m_undoManager.ConvertUndoBuffer(LegacyUndoType.InvertMaterialMapper, 0, true);
			LegacyUndoBuffer undo2 = m_undoManager.ConvertUndoBuffer(LegacyUndoType.InsertMaterial, 0, true);

			int[] vertS = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
			// With no vertex selected the method stops before the model is touched, and the
			// captured buffers are never registered.
			if (vertS.Length == 0)
				return;

			// 直下のボーンの材質番号を避難
			if (this.m_pmxDraw.Pmx.BoneList.Count > 0)
				MaterialIndexAdjust.AutoAdjustMaterialIndex(m_pmxDraw.Pmx, MaterialEditType.InsertMaterial, index + 1);
			
			// 選択頂点で材質を分離する
			if (CE.SplitMaterial(m_pmxDraw.Pmx, index, vertS)) {
				// 編集アンドゥ
				m_undoManager.SetUndo(undo1, undo2);

				// The material created by the split sits right after the original, at index + 1,
				// and gets a fixed name.
				m_pmxDraw.Pmx.MaterialList[index + 1].Name = "新規";
				m_pmxDraw.UpdateModel();
				m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Matetial, true);
				if (this.MaterialChanged != null)
					this.MaterialChanged(this, EventArgs.Empty);
			}
		}
		/// <summary>
		/// 右クリックでフォーカス移動
		/// </summary>
		private void clMaterial_MouseDown(object sender, MouseEventArgs e)
		{
			try {
				CheckedListBox cl = (CheckedListBox)sender;
				if (e.Button == MouseButtons.Right) {
					// A right-click highlights the row under the cursor, so the context menu's Up
					// and Down act on that row; a click on empty space gives -1 and changes
					// nothing.
					int idx = cl.IndexFromPoint(e.Location);
					if (idx >= 0) {
						cl.SelectedIndex = idx;
					}
				}
			}
			catch (Exception) {
			}
		}
		private void MenuItem_Up_Click(object sender, EventArgs e)
		{
			try {
				int idx = this.clMaterial.SelectedIndex;
				// Returns when no row or the first row is highlighted. For example, idx 3 swaps
				// materials 3 and 2, and the highlight follows to row 2.
				if (idx <= 0 || idx > this.clMaterial.Items.Count)
					return;
				
				PmxEdit.SwapMaterial(m_pmxDraw.Pmx, idx, idx - 1, m_undoManager, null);
				m_pmxDraw.UpdateModel();
				m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Matetial, true);
				this.clMaterial.SelectedIndex = idx - 1;
				if (this.MaterialChanged != null)
					this.MaterialChanged(this, EventArgs.Empty);
			}
			catch (Exception) {
			}
		}
		private void MenuItem_Down_Click(object sender, EventArgs e)
		{
			try {
				int idx = this.clMaterial.SelectedIndex;
				// Returns when no row or the last row is highlighted, so idx + 1 always names an
				// existing material.
				if (idx < 0 || idx >= this.clMaterial.Items.Count - 1)
					return;
				
				PmxEdit.SwapMaterial(m_pmxDraw.Pmx, idx, idx + 1, m_undoManager, null);
				m_pmxDraw.UpdateModel();
				m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Matetial, true);
				this.clMaterial.SelectedIndex = idx + 1;
				if (this.MaterialChanged != null)
					this.MaterialChanged(this, EventArgs.Empty);
			}
			catch (Exception) {
			}
		}

		private void contextMorph_Opening(object sender, CancelEventArgs e)
		{
			// コンテキストメニューの状態調整
			if (m_pmxDraw.Pmx.MorphList.Count <= 0) {
				this.MenuItem_SplitMorph.Enabled = false;
				return;
			}
			int itemCnt = m_pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex);

			// Same rule as the material split: exactly one checked morph and at least one selected
			// vertex.
			if (m_checkedMorph.Count == 1 && itemCnt > 0) {
				this.MenuItem_SplitMorph.Enabled = true;
			}
			else {
				this.MenuItem_SplitMorph.Enabled = false;
			}
		}
		private void MenuItem_SplitMorph_Click(object sender, EventArgs e)
		{
			try {
				int[] vertS = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
				if (vertS.Length == 0)
					return;

				if (MessageBox.Show("選択範囲を新規頂点モーフで分割します. よろしいですか？", "確認",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
					SplitMorph(vertS);
				}
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// 選択頂点で頂点モーフを分離する
		/// </summary>
		/// <param name="vx"></param>
		private void SplitMorph(int[] vx)
		{
			// Splits the first checked morph by the given vertices; the undo step is registered
			// only when the split succeeds.
			int index = m_checkedMorph[0];

			LegacyUndoBuffer undo = m_undoManager.ConvertUndoBuffer(LegacyUndoType.InsertVertexMorph, 0, true);

			if (CE.SplitMorphFromVertex(m_pmxDraw.Pmx, index, vx)) {
				// 編集アンドゥ
				m_undoManager.SetUndo(undo);

				m_pmxDraw.UpdateModel();
				m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Morph,true);
			}
		}

		/// <summary>
		/// 選択されたパーツを削除する
		/// </summary>
		private void RemoveParts(int[] indexs)
		{
			// An empty index set returns at once, before any undo or model change.
			if (indexs.Length == 0)
				return;
			// Passes a ClearUndo entry to the undo manager before the parts are removed.
			m_undoManager.SetUndo(LegacyUndoType.ClearUndo, -1);
			int morphDel;
			CE.RemoveParts(m_pmxDraw.Pmx, indexs, out morphDel);
			m_pmxDraw.FirstOpenFlag = true;
			m_pmxDraw.UpdateModel();
			m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.ExceptFace, true);

			// CE.RemoveParts reports through morphDel how many morphs it removed along with the
			// parts, and the user is told only when that count is above zero.
			if (morphDel > 0)
				MessageBox.Show(morphDel.ToString() + " 件のモーフも削除されました.", "結果", MessageBoxButtons.OK);
		}

		/// <summary>
		/// 選択材質のパーツを削除メニュー
		/// </summary>
		private void MenuItem_EraseParts_Click(object sender, EventArgs e)
		{
			try {
				if (MessageBox.Show("選択材質のパーツを削除します. よろしいですか？", "確認", 
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					return;

				// The checked set is copied to an array before removal, because the removal and
				// the list refresh that follows can change m_checkedMaterial.
				int[] indexs = this.m_checkedMaterial.ToArray();
				RemoveParts(indexs);

				m_eventFlag = false;
				// Clears the material checks with events suppressed.
				CE.CheckedListBox_SetAllChecked(this.clMaterial, false);
			}
			catch (Exception) {
			}
			finally {
				m_eventFlag = true;
			}
		}

		private void MenuItem_EraseParts_UnVisible_Click(object sender, EventArgs e)
		{
			try {
				if (MessageBox.Show("非表示中の材質パーツを削除します. よろしいですか？", "確認",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					return;

				// Collects the unchecked rows, which are the hidden parts when per-part view is
				// on.
				List<int> indexL = new List<int>();
				int cnt = this.clMaterial.Items.Count;
				for (int i = 0; i < cnt; i++) {
					if (!this.clMaterial.GetItemChecked(i))
						indexL.Add(i);
				}
				RemoveParts(indexL.ToArray());

				m_eventFlag = false;
				CE.CheckedListBox_SetAllChecked(this.clMaterial, true);
				m_eventFlag = true;
				// After the remaining materials are all checked, Material mode is selected; that
				// radio recomputes only if it was not already checked, because CheckedChanged
				// fires only on a real change.
				rdSelect_Material.Checked = true;
			}
			catch (Exception) {
			}
			finally {
				m_eventFlag = true;
			}
		}

		/// <summary>
		/// 「元に戻す(Z)」メニュー
		/// </summary>
		public void Undo()
		{
			try {
				// Without an undo manager, Undo and Redo do nothing; otherwise the model and
				// drawing are refreshed after each step.
				if (m_undoManager != null) {
					m_undoManager.Undo();
					m_pmxDraw.UpdateModel();
					m_pmxDraw.UpdateDraw();
				}
			}
			catch (Exception) {
			}
		}
		/// <summary>
		/// 「やり直し(Y)」メニュー
		/// </summary>
		public void Redo()
		{
			try {
				if (m_undoManager != null) {
					m_undoManager.Redo();
					m_pmxDraw.UpdateModel();
					m_pmxDraw.UpdateDraw();
				}
			}
			catch (Exception) {
			}
		}
		/// <summary>
		/// 元に戻すメニュークリック
		/// </summary>
		private void MenuItem_Undo_Click(object sender, EventArgs e)
		{
			Undo();
		}

		/// <summary>
		/// やり直しメニュークリック
		/// </summary>
		private void MenuItem_Redo_Click(object sender, EventArgs e)
		{
			Redo();
		}

		/// <summary>
		/// リストの更新
		/// </summary>
		private void MenuItem_UpdateList_Click(object sender, EventArgs e)
		{
			try {
				this.UpdateList();
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// ボーン・剛体・Joint全表示
		/// </summary>
		private void MenuItem_ShowAll_BBJ_Click(object sender, EventArgs e)
		{
			// Checks every bone, body and joint, then applies the first two lists without drawing
			// and lets the joint update draw and raise ValueChanged once for all three.
			try {
				m_eventFlag = false;
				CE.CheckedListBox_SetAllChecked(this.clBone, true);
				CE.CheckedListBox_SetAllChecked(this.clBody, true);
				CE.CheckedListBox_SetAllChecked(this.clJoint, true);
				UpdateBoneState(false);
				UpdateBodyState(false);
				UpdateJointState();
			}
			catch (Exception) {
			}
			finally {
				m_eventFlag = true;
			}
		}

		/// <summary>
		/// ボーン・剛体・Jointを選択対象から絞込み
		/// </summary>
		private void MenuItem_SelectBBJ_Click(object sender, EventArgs e)
		{
			try {
				m_eventFlag = false;

				// Each selection handler is built and called at once with a null updateProc; a
				// list with no matching selection keeps its current checks.
				Event_SelectedCheck(this.clBone, () => m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true), null)(this, EventArgs.Empty);
				Event_SelectedCheck(this.clBody, () => m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Body, true), null)(this, EventArgs.Empty);
				Event_SelectedCheck(this.clJoint, () => m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Joint, true), null)(this, EventArgs.Empty);

				// Each selection handler leaves m_eventFlag true in its finally, so the three
				// lists are applied here explicitly, again with a single redraw at the end.
				UpdateBoneState(false);
				UpdateBodyState(false);
				UpdateJointState();
			}
			catch (Exception) {
			}
			finally {
				m_eventFlag = true;
			}
		}

		/// <summary>
		/// ウェイトボーンリストの選択位置が変更された時
		/// </summary>
		private void clWeightBone_SelectedIndexChanged(object sender, EventArgs e)
		{
			try {
				// Acts only when the select-bone option is on; the highlighted row index is used
				// as the bone index in the view.
				if (!this.MenuItem_WeightBone_SelectBone.Checked)
					return;
				this.m_pmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Bone, this.clWeightBone.SelectedIndex, true);
				this.m_pmxDraw.UpdateDraw();
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// 弱影響した場合も選択するかどうか
		/// </summary>
		private void MenuItem_WeightBone_ContainWeak_Click(object sender, EventArgs e)
		{
			try {
				// The new threshold only takes effect once the bone-vertex lists are rebuilt, so
				// the order is: toggle, rebuild, recompute.
				this.ContainaWeak = !this.ContainaWeak;
				this.CreateBoneVertexLists();
				this.ChangeValueProc();
				this.m_pmxDraw.UpdateDraw();
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// ウェイトボーン選択時に同時にボーンを選択するかどうか
		/// </summary>
		private void MenuItem_WeightBone_SelectBone_Click(object sender, EventArgs e)
		{
			try {
				// The item has no CheckOnClick in the designer, so its check state is toggled here
				// by hand.
				this.MenuItem_WeightBone_SelectBone.Checked = !this.MenuItem_WeightBone_SelectBone.Checked;
				this.m_pmxDraw.UpdateDraw();
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// パーツ毎チェック
		/// </summary>
		private void chkSelectParts_CheckedChanged(object sender, EventArgs e)
		{
			try {
				// Recomputes even while m_eventFlag is false, because this handler does not test
				// it.
				this.ChangeValueProc();
				this.m_pmxDraw.UpdateDraw();
			}
			catch (Exception) {
			}
		}

		private void MenuItem_Matetial_CheckAll_Click(object sender, EventArgs e)
		{
			try {
				// All materials are checked with events suppressed, and one recompute runs in the
				// finally block.
				m_eventFlag = false;
				CE.CheckedListBox_SetAllChecked(this.clMaterial, true);
			}
			catch (Exception) {
			}
			finally {
				m_eventFlag = true;
				this.ChangeValueProc();
			}
		}
		private void MenuItem_Matetial_NonCheckAll_Click(object sender, EventArgs e)
		{
			try {
				m_eventFlag = false;
				CE.CheckedListBox_SetAllChecked(this.clMaterial, false);
			}
			catch (Exception) {
			}
			finally {
				m_eventFlag = true;
				this.ChangeValueProc();
			}
		}
		private void MenuItem_Matetial_CheckReverse_Click(object sender, EventArgs e)
		{
			try {
				m_eventFlag = false;
				CE.CheckedListBox_ReverseAllChecked(this.clMaterial);
			}
			catch (Exception) {
			}
			finally {
				m_eventFlag = true;
				this.ChangeValueProc();
			}
		}

		private void SelectFaceMaterial(int[] faces, bool ext = false)
		{
            // Turns the faces into the set of materials they belong to.
            int[] idxs = CE.GetMaterialIndexFromFaces(this.m_pmxDraw.Pmx, faces);

			// In exclude mode the new set is the checked set minus the face materials; for
			// example, checked {0,2,5} with faces only in material 2 gives {0,5}. Otherwise the
			// new set is exactly the face materials.
			if (ext) {
				int[] selectedMaterial = this.GetCheckedIndices(this.clMaterial);

				var selIdxL = new List<int>(selectedMaterial.Length);
				var minIdxH = CP.ArrayToTable(idxs);

				for (int i = 0; i < selectedMaterial.Length; i++) {
					if (!minIdxH.ContainsKey(selectedMaterial[i])) {
						selIdxL.Add(selectedMaterial[i]);
					}
				}

                idxs = selIdxL.ToArray();
			}

			// SetCheckedIndices recomputes once. Switching the mode to Material recomputes again
			// only if that radio was not already checked.
			this.SetCheckedIndices(this.clMaterial, idxs);
			this.ShowState = PmxViewSelector.VertexShowType.Material;

			m_pmxDraw.UpdateDraw();
		}

		private void CheckMaterial_SelectedVertex(bool ext = false)
		{
			if (this.m_pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex) <= 0)
				return;

			// Maps selected vertices to faces through CE.GetFaceIndex_VertexFragment, and stops
			// when no face matches.
			int[] vertS = this.m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);

			int[] faceS = CE.GetFaceIndex_VertexFragment(this.m_pmxDraw.Pmx, vertS);
			if (faceS.Length == 0)
				return;

			this.SelectFaceMaterial(faceS, ext);
		}

		/// <summary>
		/// 選択頂点を含む材質をチェックするメニュー
		/// </summary>
		private void MenuItem_SelectVertexMaterial_Click(object sender, EventArgs e)
		{
			try {
				CheckMaterial_SelectedVertex(false);
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// 選択面を含む材質のみを表示するメニュー
		/// </summary>
		private void MenuItem_SelectFaceMaterial_Click(object sender, EventArgs e)
		{
			try {
				// Returns when the view's stored face selection is empty.
				if (this.m_pmxDraw.Option_SelectedFace.FaceIndex.Length == 0)
					return;

				int[] faceS = this.m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
				SelectFaceMaterial(faceS);
			}
			catch (Exception) {
			}
		}

		private void MenuItem_SelectFaceMaterialExt_Click(object sender, EventArgs e)
		{
			try {
				if (this.m_pmxDraw.Option_SelectedFace.FaceIndex.Length == 0)
					return;

				int[] faceS = this.m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
				SelectFaceMaterial(faceS, true);
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// Disables the editing menu items for good: each one gets an EnabledChanged handler that
		/// switches it straight back off whenever an Opening or undo handler enables it.
		/// </summary>
		public void SetNonEditMode()
		{
			Action<ToolStripMenuItem> DisableMenu = (menu) =>
			{
				menu.Enabled = false;
				menu.EnabledChanged += new EventHandler((sender, e) =>
				{
					try {
						// Setting Enabled to false raises EnabledChanged again, but the handler
						// then sees false and stops, so there is no loop.
						if (menu.Enabled)
							menu.Enabled = false;
					}
					catch {
					}
				});
			};
			DisableMenu(this.MenuItem_Undo);
			DisableMenu(this.MenuItem_Redo);
			DisableMenu(this.MenuItem_SplitMorph);
			DisableMenu(this.MenuItem_Split);
			DisableMenu(this.MenuItem_Up);
			DisableMenu(this.MenuItem_Down);
			DisableMenu(this.MenuItem_EraseParts);
			DisableMenu(this.MenuItem_EraseParts_UnVisible);
		}

		/// <summary>
		/// 選択ボーンを一括設定する
		/// </summary>
		private void MenuItem_WeightBone_SetSelected_Click(object sender, EventArgs e)
		{
			try {
				m_eventFlag = false;

				// Replaces the weight-bone checks with the view's selected bones; with no bone
				// selected, it returns before changing anything, and the finally block restores
				// the flag.
				int[] indexs = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
				if (indexs.Length == 0)
					return;

				int cnt;
				cnt = this.clWeightBone.Items.Count;
				for (int i = 0; i < cnt; i++)
					this.clWeightBone.SetItemChecked(i, false);

				cnt = indexs.Length;
				for (int i = 0; i < cnt; i++)
					this.clWeightBone.SetItemChecked(indexs[i], true);

				m_eventFlag = true;
				this.ChangeValueProc();
			}
			catch (Exception) {
			}
			finally {
				m_eventFlag = true;
			}
		}

		/// <summary>
		/// チェック全選択
		/// </summary>
		private void btnPartsAll_Click(object sender, EventArgs e)
		{
			try {
				m_eventFlag = false;
				CheckedListBox cl = null;
				// Picks the list that belongs to the active mode; in All or Manual mode there is
				// no list, so nothing happens.
				if (this.rdSelect_WeightBone.Checked) cl = this.clWeightBone;
				else if (this.rdSelect_VertexMorph.Checked) cl = this.clMorph;
				else if (this.rdSelect_Material.Checked) cl = this.clMaterial;
				else return;

				CE.CheckedListBox_SetAllChecked(cl, true);
				m_eventFlag = true;
				this.ChangeValueProc();
			}
			catch (Exception) {
			}
			finally {
				m_eventFlag = true;
			}
		}
		/// <summary>
		/// チェック反転
		/// </summary>
		private void btnPartsRev_Click(object sender, EventArgs e)
		{
			try {
				m_eventFlag = false;
				CheckedListBox cl = null;
				if (this.rdSelect_WeightBone.Checked) cl = this.clWeightBone;
				else if (this.rdSelect_VertexMorph.Checked) cl = this.clMorph;
				else if (this.rdSelect_Material.Checked) cl = this.clMaterial;
				else return;

				// Flips every check in the active mode's list, then recomputes once.
				CE.CheckedListBox_ReverseAllChecked(cl);
				m_eventFlag = true;
				this.ChangeValueProc();
			}
			catch (Exception) {
			}
			finally {
				m_eventFlag = true;
			}
		}

		private void btnBoneToWeight_Click(object sender, EventArgs e)
		{
			try {
				m_eventFlag = false;

				// Copies the bone tab's checks row by row into the weight-bone list, which works
				// because both lists are filled from BoneList in the same order.
				int cnt = Math.Min(this.clWeightBone.Items.Count, this.clBone.Items.Count);
				for (int i = 0; i < cnt; i++) {
					this.clWeightBone.SetItemChecked(i, this.clBone.GetItemChecked(i));
				}

				m_eventFlag = true;

				this.CurrentPage = PageType.VertexMaterial;
				// Checking the radio recomputes through its handler if the mode changes; the
				// explicit call after it covers the case where WeightBone mode was already active.
				this.rdSelect_WeightBone.Checked = true;
				this.ChangeValueProc();
			}
			catch (Exception) {
			}
			finally {
				m_eventFlag = true;
			}
		}
		private void btnBoneToBody_Click(object sender, EventArgs e)
		{
			try {
				var selectB = new Dictionary<int, int>();
				int bcnt;
				// Uses the bones visible in the view, as stored in Option_Bone, rather than the
				// bone list's checks.
				for (int i = 0; i < this.m_pmxDraw.Pmx.BoneList.Count; i++) {
					if (this.m_pmxDraw.Option_Bone.GetBoneVisible(i)) {
						selectB.Add(i, 0);
					}
				}
				
				CE.CheckedListBox_SetAllChecked(this.clBody, false);
				m_eventFlag = false;
				bcnt = Math.Min(this.clBody.Items.Count, this.m_pmxDraw.Pmx.BodyList.Count);
				for (int i = 0; i < bcnt; i++) {
					PmxBody body = this.m_pmxDraw.Pmx.BodyList[i];
					// A body is checked when the bone it references is among the visible bones.
					if (selectB.ContainsKey(body.Bone)) {
						this.clBody.SetItemChecked(i, true);
					}
				}

				this.CurrentPage = PageType.Body;
				this.UpdateBodyState();
			}
			catch (Exception) {
			}
			finally {
				m_eventFlag = true;
			}
		}
		private void btnBodyToBone_Click(object sender, EventArgs e)
		{
			try {
				m_eventFlag = false;

				CE.CheckedListBox_SetAllChecked(this.clBone, false);
				int cnt = this.m_pmxDraw.Pmx.BodyList.Count;
				for (int i = 0; i < cnt; i++) {
					int idx = -1;
					if (this.m_pmxDraw.Option_Body.GetBodyVisible(i)) {
						// Checks the bone of each visible body; a negative bone index is skipped.
						idx = this.m_pmxDraw.Pmx.BodyList[i].Bone;
					}
					if (idx >= 0)
						this.clBone.SetItemChecked(idx, true);
				}

				this.CurrentPage = PageType.Bone;
				this.UpdateBoneState();
			}
			catch (Exception) {
			}
			finally {
				m_eventFlag = true;
			}
		}
		private void btnBodyToJoint_Click(object sender, EventArgs e)
		{
			try {
				m_eventFlag = false;

				var selectB = new Dictionary<int, int>();
				for (int i = 0; i < this.m_pmxDraw.Pmx.BodyList.Count; i++) {
					if (this.m_pmxDraw.Option_Body.GetBodyVisible(i)) {
						selectB.Add(i, 0);
					}
				}
				CE.CheckedListBox_SetAllChecked(this.clJoint, false);

				int cnt = Math.Min(this.clJoint.Items.Count, this.m_pmxDraw.Pmx.JointList.Count);
				for (int i = 0; i < cnt; i++) {
					PmxJoint jnt = this.m_pmxDraw.Pmx.JointList[i];
					// A joint is checked when either of its two bodies is visible.
					if (selectB.ContainsKey(jnt.BodyA)
						|| selectB.ContainsKey(jnt.BodyB)) {
						this.clJoint.SetItemChecked(i, true);
					}
				}

				this.CurrentPage = PageType.Joint;
				this.UpdateJointState();
			}
			catch (Exception) {
			}
			finally {
				m_eventFlag = true;
			}
		}
		private void btnJointToBody_Click(object sender, EventArgs e)
		{
			try {
				m_eventFlag = false;

				CE.CheckedListBox_SetAllChecked(this.clBody, false);
				int cnt = this.m_pmxDraw.Pmx.JointList.Count;
				
				for (int i = 0; i < cnt; i++) {
					int idxA = -1;
					int idxB = -1;
					if (m_pmxDraw.Option_Joint.GetJointVisible(i)) {
						idxA = this.m_pmxDraw.Pmx.JointList[i].BodyA;
						idxB = this.m_pmxDraw.Pmx.JointList[i].BodyB;
					}
					// Both bodies of each visible joint are checked, and negative indexes are
					// skipped.
					if(idxA >= 0)
						this.clBody.SetItemChecked(idxA, true);
					if(idxB >= 0)
						this.clBody.SetItemChecked(idxB, true);
				}

				this.CurrentPage = PageType.Body;
				this.UpdateBodyState();
			}
			catch (Exception) {
			}
			finally {
				m_eventFlag = true;
			}
		}

		#region IPEPartsSelectConnector メンバ

		PartsSelectObject IPEPartsSelectConnector.SelectObject
		{
			get {
				// Relies on the numeric values of VertexShowType and PartsSelectObject lining up.
				return (PartsSelectObject)this.ShowState;
			}
			set {
				this.ShowState = (VertexShowType)value;
			}
		}

		int IPEPartsSelectConnector.RangeBegin
		{
			get {
				int val = -1;
				// int.TryParse overwrites the -1 initial value, so text that does not parse is
				// returned as 0.
				int.TryParse(this.txtIndexBegin.Text, out val);
				return val;
			}
			set {
				// Writing the text fires TextChanged, which recomputes the mask for the current
				// mode.
				this.txtIndexBegin.Text = value.ToString();
			}
		}

		int IPEPartsSelectConnector.RangeEnd
		{
			get {
				int val = -1;
				int.TryParse(this.txtIndexEnd.Text, out val);
				return val;
			}
			set {
				this.txtIndexEnd.Text = value.ToString();
			}
		}

		int IPEPartsSelectConnector.MaterialItemsCount
		{
			get {
				return this.clMaterial.Items.Count;
			}
		}

		int IPEPartsSelectConnector.BoneItemsCount
		{
			get {
				return this.clWeightBone.Items.Count;
			}
		}

		int IPEPartsSelectConnector.ExpressionItemsCount
		{
			get {
				return this.clMorph.Items.Count;
			}
		}

		/// <summary>
		/// The setter uses the list's own SelectedIndex, so -1 clears the highlight and any other
		/// out-of-range value makes the list throw.
		/// </summary>
		int IPEPartsSelectConnector.SelectedMaterialIndex
		{
			get {
				return this.clMaterial.SelectedIndex;
			}
			set {
				this.clMaterial.SelectedIndex = value;
			}
		}
		int IPEPartsSelectConnector.SelectedBoneIndex
		{
			get {
				return this.clWeightBone.SelectedIndex;
			}
			set {
				this.clWeightBone.SelectedIndex = value;
			}
		}
		int IPEPartsSelectConnector.SelectedExpressionIndex
		{
			get {
				return this.clMorph.SelectedIndex;
			}
			set {
				this.clMorph.SelectedIndex = value;
			}
		}

		/// <summary>
		/// リストにチェックされているアイテムをすべて取得する
		/// </summary>
		private int[] GetCheckedIndices(CheckedListBox cl)
		{
			// Returns the checked rows in ascending row order, as a fresh array.
			var ccol = cl.CheckedIndices;
			int cnt = ccol.Count;
			var ret = new int[cnt];
			for (int i = 0; i < cnt; i++) {
				ret[i] = ccol[i];
			}
			return ret;
		}
		/// <summary>
		/// 該当要素のみチェックを入れる
		/// </summary>
		private void SetCheckedIndices(CheckedListBox cl, int[] indices)
		{
			// Makes exactly the given rows checked; a bad index stops at that point with the
			// exception swallowed, and the recompute in the finally block runs anyway.
			try {
				m_eventFlag = false;
				var ccol = cl.CheckedIndices;

				// 全部チェック外す
				CE.CheckedListBox_SetAllChecked(cl, false);

				// 指定のものだけセット
				int cnt = indices.Length;
				for (int i = 0; i < cnt; i++) {
					cl.SetItemChecked(indices[i], true);
				}
			}
			catch {

			}
			finally {
				m_eventFlag = true;
				ChangeValueProc();
			}
		}

		int[] IPEPartsSelectConnector.GetCheckedMaterialIndices()
		{
			return GetCheckedIndices(this.clMaterial);
		}
		void IPEPartsSelectConnector.SetCheckedMaterialIndices(int[] indices)
		{
			SetCheckedIndices(this.clMaterial,indices);
		}
		int[] IPEPartsSelectConnector.GetCheckedBoneIndices()
		{
			return GetCheckedIndices(this.clWeightBone);
		}
		void IPEPartsSelectConnector.SetCheckedBoneIndices(int[] indices)
		{
			SetCheckedIndices(this.clWeightBone, indices);
		}
		int[] IPEPartsSelectConnector.GetCheckedExpressionIndices()
		{
			return GetCheckedIndices(this.clMorph);
		}
		void IPEPartsSelectConnector.SetCheckedExpressionIndices(int[] indices)
		{
			SetCheckedIndices(this.clMorph, indices);
		}

		bool IPEPartsSelectConnector.SelectedPartsVisible
		{
			get {
				return this.chkSelectParts.Checked;
			}

			set {
				this.chkSelectParts.Checked = value;
				// Recomputes even when the value did not change, since in that case the check box
				// raises no CheckedChanged.
				this.ChangeValueProc();
			}
		}

		bool IPEPartsSelectConnector.BoneSelected
		{
			get {
				return this.MenuItem_WeightBone_SelectBone.Checked;
			}
			set {
				this.MenuItem_WeightBone_SelectBone.Checked = value;
			}
		}
		#endregion

		#region IPEBaseWindowConnector メンバ

		bool IPEBaseWindowConnector.Visible
		{
			get {
				return this.Visible;
			}
			set {
				this.Visible = value;
			}
		}

		System.Drawing.Point IPEBaseWindowConnector.Location
		{
			get {
				return this.Location;
			}
			set {
				// Positions passed in through the connector are clamped by CE.LimitPos_ScreenSize
				// before they are applied.
				this.Location = CE.LimitPos_ScreenSize(this, value, 10, 10);
			}
		}

		bool IPEBaseWindowConnector.Focus()
		{
			return this.Focus();
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		// ========================================================================
		#region コントロール
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.RadioButton rdSelect_All;
		private System.Windows.Forms.RadioButton rdSelect_Manual;
		private System.Windows.Forms.RadioButton rdSelect_Material;
		private System.Windows.Forms.RadioButton rdSelect_VertexMorph;

		private System.Windows.Forms.TextBox txtIndexBegin;
		private System.Windows.Forms.TextBox txtIndexEnd;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckedListBox clMaterial;
		private System.Windows.Forms.CheckedListBox clMorph;
		private System.Windows.Forms.ContextMenuStrip contextMaterial;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_FaceSelect;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_FaceClear;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_Split;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_Up;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_Down;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_EraseParts;
		private System.Windows.Forms.ExtMenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_Edit;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_Undo;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_Redo;
		private System.Windows.Forms.CheckedListBox clWeightBone;
		private System.Windows.Forms.RadioButton rdSelect_WeightBone;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_WeightBone;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_WeightBone_ContainWeak;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_WeightBone_SelectBone;
		private System.Windows.Forms.ContextMenuStrip contextMorph;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_SplitMorph;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_Matetial_CheckAll;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_Matetial_NonCheckAll;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_Matetial_CheckReverse;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_EraseParts_UnVisible;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectFaceMaterial;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectVertexMaterial;
		private System.Windows.Forms.CheckBox chkSelectParts;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectFaceMaterialExt;
		private System.Windows.Forms.Button btnPartsAll;
		private System.Windows.Forms.Button btnPartsRev;
		private System.Windows.Forms.Button btnPartsExt;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_AutoSelectFaceMaterial;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_WeightBone_SetSelected;
		/// <summary>
		/// This TabControl's SelectedIndex is what CurrentPage casts to and from PageType.
		/// </summary>
		private System.Windows.Forms.TabControl tabPage;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.Button btnBoneRev;
		private System.Windows.Forms.Button btnBoneAll;
		private System.Windows.Forms.Button btnBoneToBody;
		private System.Windows.Forms.Button btnSelectedBone;
		private System.Windows.Forms.CheckedListBox clBone;
		private System.Windows.Forms.Button btnBoneToWeight;
		private System.Windows.Forms.Button btnBodyRev;
		private System.Windows.Forms.Button btnBodyAll;
		private System.Windows.Forms.Button btnBodyToBone;
		private System.Windows.Forms.Button btnBodyToJoint;
		private System.Windows.Forms.Button btnSelectedBody;
		private System.Windows.Forms.CheckedListBox clBody;
		private System.Windows.Forms.Button btnJointRev;
		private System.Windows.Forms.Button btnJointAll;
		private System.Windows.Forms.Button btnJointToBody;
		private System.Windows.Forms.Button btnJointToNext;
		private System.Windows.Forms.Button btnSelectedJoint;
		private System.Windows.Forms.CheckedListBox clJoint;
		private ToolStripMenuItem MenuItem_UpdateList;
		private ToolStripSeparator toolStripMenuItem9;
		private ToolStripMenuItem MenuItem_ShowAll_BBJ;
		private ToolStripSeparator toolStripMenuItem10;
		private ToolStripMenuItem MenuItem_SelectBBJ;
		private ToolStripSeparator toolStripMenuItem5;
		public FormCloseHide CloseHide { get; private set; }
		// コントロール初期化
		void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.rdSelect_All = new System.Windows.Forms.RadioButton();
			this.rdSelect_Manual = new System.Windows.Forms.RadioButton();
			this.rdSelect_Material = new System.Windows.Forms.RadioButton();
			this.rdSelect_VertexMorph = new System.Windows.Forms.RadioButton();
			this.txtIndexBegin = new System.Windows.Forms.TextBox();
			this.txtIndexEnd = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.clMaterial = new System.Windows.Forms.CheckedListBox();
			this.contextMaterial = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.MenuItem_FaceSelect = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_FaceClear = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_Split = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_Up = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_Down = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_Matetial_CheckAll = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_Matetial_NonCheckAll = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_Matetial_CheckReverse = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_EraseParts = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_EraseParts_UnVisible = new System.Windows.Forms.ToolStripMenuItem();
			this.clMorph = new System.Windows.Forms.CheckedListBox();
			this.contextMorph = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.MenuItem_SplitMorph = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip1 = new System.Windows.Forms.ExtMenuStrip();
			this.MenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_Undo = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_Redo = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_UpdateList = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_ShowAll_BBJ = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_SelectBBJ = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_SelectVertexMaterial = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_SelectFaceMaterial = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_SelectFaceMaterialExt = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_AutoSelectFaceMaterial = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_WeightBone = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_WeightBone_ContainWeak = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_WeightBone_SetSelected = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_WeightBone_SelectBone = new System.Windows.Forms.ToolStripMenuItem();
			this.clWeightBone = new System.Windows.Forms.CheckedListBox();
			this.rdSelect_WeightBone = new System.Windows.Forms.RadioButton();
			this.chkSelectParts = new System.Windows.Forms.CheckBox();
			this.btnPartsAll = new System.Windows.Forms.Button();
			this.btnPartsRev = new System.Windows.Forms.Button();
			this.btnPartsExt = new System.Windows.Forms.Button();
			this.tabPage = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.btnBoneRev = new System.Windows.Forms.Button();
			this.btnBoneAll = new System.Windows.Forms.Button();
			this.btnBoneToWeight = new System.Windows.Forms.Button();
			this.btnBoneToBody = new System.Windows.Forms.Button();
			this.btnSelectedBone = new System.Windows.Forms.Button();
			this.clBone = new System.Windows.Forms.CheckedListBox();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.btnBodyRev = new System.Windows.Forms.Button();
			this.btnBodyAll = new System.Windows.Forms.Button();
			this.btnBodyToBone = new System.Windows.Forms.Button();
			this.btnBodyToJoint = new System.Windows.Forms.Button();
			this.btnSelectedBody = new System.Windows.Forms.Button();
			this.clBody = new System.Windows.Forms.CheckedListBox();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.btnJointRev = new System.Windows.Forms.Button();
			this.btnJointAll = new System.Windows.Forms.Button();
			this.btnJointToBody = new System.Windows.Forms.Button();
			this.btnJointToNext = new System.Windows.Forms.Button();
			this.btnSelectedJoint = new System.Windows.Forms.Button();
			this.clJoint = new System.Windows.Forms.CheckedListBox();
			this.contextMaterial.SuspendLayout();
			this.contextMorph.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.tabPage.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.SuspendLayout();
			// 
			// rdSelect_All
			// 
			this.rdSelect_All.AutoSize = true;
			this.rdSelect_All.Location = new System.Drawing.Point(7, 8);
			this.rdSelect_All.Name = "rdSelect_All";
			this.rdSelect_All.Size = new System.Drawing.Size(59, 16);
			this.rdSelect_All.TabIndex = 1;
			this.rdSelect_All.Text = "全表示";
			this.rdSelect_All.UseVisualStyleBackColor = true;
			this.rdSelect_All.CheckedChanged += new System.EventHandler(this.rdSelect_All_CheckedChanged);
			// 
			// rdSelect_Manual
			// 
			this.rdSelect_Manual.AutoSize = true;
			this.rdSelect_Manual.Location = new System.Drawing.Point(7, 30);
			this.rdSelect_Manual.Name = "rdSelect_Manual";
			this.rdSelect_Manual.Size = new System.Drawing.Size(47, 16);
			this.rdSelect_Manual.TabIndex = 2;
			this.rdSelect_Manual.Text = "任意";
			this.rdSelect_Manual.UseVisualStyleBackColor = true;
			this.rdSelect_Manual.CheckedChanged += new System.EventHandler(this.rdSelect_Manual_CheckedChanged);
			// 
			// rdSelect_Material
			// 
			this.rdSelect_Material.AutoSize = true;
			this.rdSelect_Material.Location = new System.Drawing.Point(7, 74);
			this.rdSelect_Material.Name = "rdSelect_Material";
			this.rdSelect_Material.Size = new System.Drawing.Size(47, 16);
			this.rdSelect_Material.TabIndex = 8;
			this.rdSelect_Material.Text = "材質";
			this.rdSelect_Material.UseVisualStyleBackColor = true;
			this.rdSelect_Material.CheckedChanged += new System.EventHandler(this.rdSelect_Material_CheckedChanged);
			// 
			// rdSelect_VertexMorph
			// 
			this.rdSelect_VertexMorph.AutoSize = true;
			this.rdSelect_VertexMorph.Location = new System.Drawing.Point(120, 52);
			this.rdSelect_VertexMorph.Name = "rdSelect_VertexMorph";
			this.rdSelect_VertexMorph.Size = new System.Drawing.Size(74, 16);
			this.rdSelect_VertexMorph.TabIndex = 7;
			this.rdSelect_VertexMorph.Text = "頂点モーフ";
			this.rdSelect_VertexMorph.UseVisualStyleBackColor = true;
			this.rdSelect_VertexMorph.CheckedChanged += new System.EventHandler(this.rdSelect_VertexMorph_CheckedChanged);
			// 
			// txtIndexBegin
			// 
			this.txtIndexBegin.Location = new System.Drawing.Point(60, 29);
			this.txtIndexBegin.Name = "txtIndexBegin";
			this.txtIndexBegin.Size = new System.Drawing.Size(53, 19);
			this.txtIndexBegin.TabIndex = 3;
			this.txtIndexBegin.Text = "0";
			this.txtIndexBegin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtIndexBegin.TextChanged += new System.EventHandler(this.txtIndexBegin_TextChanged);
			// 
			// txtIndexEnd
			// 
			this.txtIndexEnd.Location = new System.Drawing.Point(140, 29);
			this.txtIndexEnd.Name = "txtIndexEnd";
			this.txtIndexEnd.Size = new System.Drawing.Size(53, 19);
			this.txtIndexEnd.TabIndex = 5;
			this.txtIndexEnd.Text = "0";
			this.txtIndexEnd.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtIndexEnd.TextChanged += new System.EventHandler(this.txtIndexEnd_TextChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(119, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(17, 12);
			this.label1.TabIndex = 4;
			this.label1.Text = "～";
			// 
			// clMaterial
			// 
			this.clMaterial.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.clMaterial.CheckOnClick = true;
			this.clMaterial.ContextMenuStrip = this.contextMaterial;
			this.clMaterial.FormattingEnabled = true;
			this.clMaterial.Location = new System.Drawing.Point(7, 97);
			this.clMaterial.Name = "clMaterial";
			this.clMaterial.Size = new System.Drawing.Size(185, 214);
			this.clMaterial.TabIndex = 3;
			this.clMaterial.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clMaterial_ItemCheck);
			this.clMaterial.MouseDown += new System.Windows.Forms.MouseEventHandler(this.clMaterial_MouseDown);
			// 
			// contextMaterial
			// 
			this.contextMaterial.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_FaceSelect,
            this.MenuItem_FaceClear,
            this.toolStripMenuItem1,
            this.MenuItem_Split,
            this.toolStripMenuItem2,
            this.MenuItem_Up,
            this.MenuItem_Down,
            this.toolStripMenuItem3,
            this.MenuItem_Matetial_CheckAll,
            this.MenuItem_Matetial_NonCheckAll,
            this.MenuItem_Matetial_CheckReverse,
            this.toolStripMenuItem7,
            this.MenuItem_EraseParts,
            this.MenuItem_EraseParts_UnVisible});
			this.contextMaterial.Name = "contextMaterial";
			this.contextMaterial.Size = new System.Drawing.Size(266, 248);
			this.contextMaterial.Opening += new System.ComponentModel.CancelEventHandler(this.contextMaterial_Opening);
			// 
			// MenuItem_FaceSelect
			// 
			this.MenuItem_FaceSelect.Name = "MenuItem_FaceSelect";
			this.MenuItem_FaceSelect.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
			this.MenuItem_FaceSelect.Size = new System.Drawing.Size(265, 22);
			this.MenuItem_FaceSelect.Text = "選択材質の面表示(&F)";
			this.MenuItem_FaceSelect.Click += new System.EventHandler(this.MenuItem_FaceSelect_Click);
			// 
			// MenuItem_FaceClear
			// 
			this.MenuItem_FaceClear.Name = "MenuItem_FaceClear";
			this.MenuItem_FaceClear.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Q)));
			this.MenuItem_FaceClear.Size = new System.Drawing.Size(265, 22);
			this.MenuItem_FaceClear.Text = "選択面の初期化(&I)";
			this.MenuItem_FaceClear.Click += new System.EventHandler(this.MenuItem_FaceClear_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(262, 6);
			// 
			// MenuItem_Split
			// 
			this.MenuItem_Split.Name = "MenuItem_Split";
			this.MenuItem_Split.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.MenuItem_Split.Size = new System.Drawing.Size(265, 22);
			this.MenuItem_Split.Text = "選択頂点を新規材質に分離(&S)";
			this.MenuItem_Split.Click += new System.EventHandler(this.MenuItem_Split_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(262, 6);
			// 
			// MenuItem_Up
			// 
			this.MenuItem_Up.Name = "MenuItem_Up";
			this.MenuItem_Up.ShortcutKeys = ((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.RButton) 
            | System.Windows.Forms.Keys.MButton) 
            | System.Windows.Forms.Keys.Space))));
			this.MenuItem_Up.Size = new System.Drawing.Size(265, 22);
			this.MenuItem_Up.Text = "上へ移動(&U)";
			this.MenuItem_Up.Click += new System.EventHandler(this.MenuItem_Up_Click);
			// 
			// MenuItem_Down
			// 
			this.MenuItem_Down.Name = "MenuItem_Down";
			this.MenuItem_Down.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Back) 
            | System.Windows.Forms.Keys.Space)));
			this.MenuItem_Down.Size = new System.Drawing.Size(265, 22);
			this.MenuItem_Down.Text = "下へ移動(&D)";
			this.MenuItem_Down.Click += new System.EventHandler(this.MenuItem_Down_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(262, 6);
			// 
			// MenuItem_Matetial_CheckAll
			// 
			this.MenuItem_Matetial_CheckAll.Name = "MenuItem_Matetial_CheckAll";
			this.MenuItem_Matetial_CheckAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
			this.MenuItem_Matetial_CheckAll.Size = new System.Drawing.Size(265, 22);
			this.MenuItem_Matetial_CheckAll.Text = "全てチェック(&A)";
			this.MenuItem_Matetial_CheckAll.Click += new System.EventHandler(this.MenuItem_Matetial_CheckAll_Click);
			// 
			// MenuItem_Matetial_NonCheckAll
			// 
			this.MenuItem_Matetial_NonCheckAll.Name = "MenuItem_Matetial_NonCheckAll";
			this.MenuItem_Matetial_NonCheckAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.MenuItem_Matetial_NonCheckAll.Size = new System.Drawing.Size(265, 22);
			this.MenuItem_Matetial_NonCheckAll.Text = "全て非チェック(&B)";
			this.MenuItem_Matetial_NonCheckAll.Click += new System.EventHandler(this.MenuItem_Matetial_NonCheckAll_Click);
			// 
			// MenuItem_Matetial_CheckReverse
			// 
			this.MenuItem_Matetial_CheckReverse.Name = "MenuItem_Matetial_CheckReverse";
			this.MenuItem_Matetial_CheckReverse.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
			this.MenuItem_Matetial_CheckReverse.Size = new System.Drawing.Size(265, 22);
			this.MenuItem_Matetial_CheckReverse.Text = "チェック状態の反転(&R)";
			this.MenuItem_Matetial_CheckReverse.Click += new System.EventHandler(this.MenuItem_Matetial_CheckReverse_Click);
			// 
			// toolStripMenuItem7
			// 
			this.toolStripMenuItem7.Name = "toolStripMenuItem7";
			this.toolStripMenuItem7.Size = new System.Drawing.Size(262, 6);
			// 
			// MenuItem_EraseParts
			// 
			this.MenuItem_EraseParts.Name = "MenuItem_EraseParts";
			this.MenuItem_EraseParts.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
			this.MenuItem_EraseParts.Size = new System.Drawing.Size(265, 22);
			this.MenuItem_EraseParts.Text = "選択材質のパーツ削除(&P)";
			this.MenuItem_EraseParts.Click += new System.EventHandler(this.MenuItem_EraseParts_Click);
			// 
			// MenuItem_EraseParts_UnVisible
			// 
			this.MenuItem_EraseParts_UnVisible.Name = "MenuItem_EraseParts_UnVisible";
			this.MenuItem_EraseParts_UnVisible.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U)));
			this.MenuItem_EraseParts_UnVisible.Size = new System.Drawing.Size(265, 22);
			this.MenuItem_EraseParts_UnVisible.Text = "非表示材質のパーツ削除(&V)";
			this.MenuItem_EraseParts_UnVisible.Click += new System.EventHandler(this.MenuItem_EraseParts_UnVisible_Click);
			// 
			// clMorph
			// 
			this.clMorph.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.clMorph.CheckOnClick = true;
			this.clMorph.ContextMenuStrip = this.contextMorph;
			this.clMorph.FormattingEnabled = true;
			this.clMorph.Location = new System.Drawing.Point(7, 97);
			this.clMorph.Name = "clMorph";
			this.clMorph.Size = new System.Drawing.Size(185, 214);
			this.clMorph.TabIndex = 9;
			this.clMorph.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clMorph_ItemCheck);
			// 
			// contextMorph
			// 
			this.contextMorph.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_SplitMorph});
			this.contextMorph.Name = "contextSkin";
			this.contextMorph.Size = new System.Drawing.Size(267, 26);
			this.contextMorph.Opening += new System.ComponentModel.CancelEventHandler(this.contextMorph_Opening);
			// 
			// MenuItem_SplitMorph
			// 
			this.MenuItem_SplitMorph.Enabled = false;
			this.MenuItem_SplitMorph.Name = "MenuItem_SplitMorph";
			this.MenuItem_SplitMorph.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.MenuItem_SplitMorph.Size = new System.Drawing.Size(266, 22);
			this.MenuItem_SplitMorph.Text = "選択頂点を新規モーフに分離(&S)";
			this.MenuItem_SplitMorph.Click += new System.EventHandler(this.MenuItem_SplitMorph_Click);
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Edit,
            this.MenuItem_WeightBone});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(209, 24);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// MenuItem_Edit
			// 
			this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Undo,
            this.MenuItem_Redo,
            this.toolStripMenuItem6,
            this.MenuItem_UpdateList,
            this.toolStripMenuItem10,
            this.MenuItem_ShowAll_BBJ,
            this.MenuItem_SelectBBJ,
            this.toolStripMenuItem9,
            this.MenuItem_SelectVertexMaterial,
            this.MenuItem_SelectFaceMaterial,
            this.toolStripMenuItem4,
            this.MenuItem_SelectFaceMaterialExt,
            this.MenuItem_AutoSelectFaceMaterial});
			this.MenuItem_Edit.Name = "MenuItem_Edit";
			this.MenuItem_Edit.Size = new System.Drawing.Size(57, 20);
			this.MenuItem_Edit.Text = "編集(&E)";
			// 
			// MenuItem_Undo
			// 
			this.MenuItem_Undo.Name = "MenuItem_Undo";
			this.MenuItem_Undo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
			this.MenuItem_Undo.Size = new System.Drawing.Size(332, 22);
			this.MenuItem_Undo.Text = "元に戻す(&U)";
			this.MenuItem_Undo.Click += new System.EventHandler(this.MenuItem_Undo_Click);
			// 
			// MenuItem_Redo
			// 
			this.MenuItem_Redo.Name = "MenuItem_Redo";
			this.MenuItem_Redo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
			this.MenuItem_Redo.Size = new System.Drawing.Size(332, 22);
			this.MenuItem_Redo.Text = "やり直し(&R)";
			this.MenuItem_Redo.Click += new System.EventHandler(this.MenuItem_Redo_Click);
			// 
			// toolStripMenuItem6
			// 
			this.toolStripMenuItem6.Name = "toolStripMenuItem6";
			this.toolStripMenuItem6.Size = new System.Drawing.Size(329, 6);
			// 
			// MenuItem_UpdateList
			// 
			this.MenuItem_UpdateList.Name = "MenuItem_UpdateList";
			this.MenuItem_UpdateList.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U)));
			this.MenuItem_UpdateList.Size = new System.Drawing.Size(332, 22);
			this.MenuItem_UpdateList.Text = "リストの更新(&U)";
			this.MenuItem_UpdateList.Click += new System.EventHandler(this.MenuItem_UpdateList_Click);
			// 
			// toolStripMenuItem10
			// 
			this.toolStripMenuItem10.Name = "toolStripMenuItem10";
			this.toolStripMenuItem10.Size = new System.Drawing.Size(329, 6);
			// 
			// MenuItem_ShowAll_BBJ
			// 
			this.MenuItem_ShowAll_BBJ.Name = "MenuItem_ShowAll_BBJ";
			this.MenuItem_ShowAll_BBJ.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
			this.MenuItem_ShowAll_BBJ.Size = new System.Drawing.Size(332, 22);
			this.MenuItem_ShowAll_BBJ.Text = "ボーン／剛体／Joint 全表示(&A)";
			this.MenuItem_ShowAll_BBJ.Click += new System.EventHandler(this.MenuItem_ShowAll_BBJ_Click);
			// 
			// MenuItem_SelectBBJ
			// 
			this.MenuItem_SelectBBJ.Name = "MenuItem_SelectBBJ";
			this.MenuItem_SelectBBJ.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
			this.MenuItem_SelectBBJ.Size = new System.Drawing.Size(332, 22);
			this.MenuItem_SelectBBJ.Text = "ボーン／剛体／Joint 選択対象から絞込み(&F)";
			this.MenuItem_SelectBBJ.Click += new System.EventHandler(this.MenuItem_SelectBBJ_Click);
			// 
			// toolStripMenuItem9
			// 
			this.toolStripMenuItem9.Name = "toolStripMenuItem9";
			this.toolStripMenuItem9.Size = new System.Drawing.Size(329, 6);
			// 
			// MenuItem_SelectVertexMaterial
			// 
			this.MenuItem_SelectVertexMaterial.Name = "MenuItem_SelectVertexMaterial";
			this.MenuItem_SelectVertexMaterial.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.W)));
			this.MenuItem_SelectVertexMaterial.Size = new System.Drawing.Size(332, 22);
			this.MenuItem_SelectVertexMaterial.Text = "選択頂点の含まれる材質のみ(&V)";
			this.MenuItem_SelectVertexMaterial.Click += new System.EventHandler(this.MenuItem_SelectVertexMaterial_Click);
			// 
			// MenuItem_SelectFaceMaterial
			// 
			this.MenuItem_SelectFaceMaterial.Name = "MenuItem_SelectFaceMaterial";
			this.MenuItem_SelectFaceMaterial.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Q)));
			this.MenuItem_SelectFaceMaterial.Size = new System.Drawing.Size(332, 22);
			this.MenuItem_SelectFaceMaterial.Text = "選択面の含まれる材質のみ(&F)";
			this.MenuItem_SelectFaceMaterial.Click += new System.EventHandler(this.MenuItem_SelectFaceMaterial_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new System.Drawing.Size(329, 6);
			// 
			// MenuItem_SelectFaceMaterialExt
			// 
			this.MenuItem_SelectFaceMaterialExt.Name = "MenuItem_SelectFaceMaterialExt";
			this.MenuItem_SelectFaceMaterialExt.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
			this.MenuItem_SelectFaceMaterialExt.Size = new System.Drawing.Size(332, 22);
			this.MenuItem_SelectFaceMaterialExt.Text = "選択面の含まれる材質を除外(&E)";
			this.MenuItem_SelectFaceMaterialExt.Click += new System.EventHandler(this.MenuItem_SelectFaceMaterialExt_Click);
			// 
			// MenuItem_AutoSelectFaceMaterial
			// 
			this.MenuItem_AutoSelectFaceMaterial.Checked = true;
			this.MenuItem_AutoSelectFaceMaterial.CheckOnClick = true;
			this.MenuItem_AutoSelectFaceMaterial.CheckState = System.Windows.Forms.CheckState.Checked;
			this.MenuItem_AutoSelectFaceMaterial.Name = "MenuItem_AutoSelectFaceMaterial";
			this.MenuItem_AutoSelectFaceMaterial.Size = new System.Drawing.Size(332, 22);
			this.MenuItem_AutoSelectFaceMaterial.Text = "選択面の関連材質を自動選択(&S)";
			// 
			// MenuItem_WeightBone
			// 
			this.MenuItem_WeightBone.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_WeightBone_ContainWeak,
            this.MenuItem_WeightBone_SetSelected,
            this.toolStripMenuItem5,
            this.MenuItem_WeightBone_SelectBone});
			this.MenuItem_WeightBone.Name = "MenuItem_WeightBone";
			this.MenuItem_WeightBone.Size = new System.Drawing.Size(118, 20);
			this.MenuItem_WeightBone.Text = "ウェイトボーン関連(&B)";
			// 
			// MenuItem_WeightBone_ContainWeak
			// 
			this.MenuItem_WeightBone_ContainWeak.Name = "MenuItem_WeightBone_ContainWeak";
			this.MenuItem_WeightBone_ContainWeak.Size = new System.Drawing.Size(206, 22);
			this.MenuItem_WeightBone_ContainWeak.Text = "弱影響下も含む(&W)";
			this.MenuItem_WeightBone_ContainWeak.Click += new System.EventHandler(this.MenuItem_WeightBone_ContainWeak_Click);
			// 
			// MenuItem_WeightBone_SetSelected
			// 
			this.MenuItem_WeightBone_SetSelected.Name = "MenuItem_WeightBone_SetSelected";
			this.MenuItem_WeightBone_SetSelected.Size = new System.Drawing.Size(206, 22);
			this.MenuItem_WeightBone_SetSelected.Text = "選択ボーンから一括設定(&L)";
			this.MenuItem_WeightBone_SetSelected.Click += new System.EventHandler(this.MenuItem_WeightBone_SetSelected_Click);
			// 
			// toolStripMenuItem5
			// 
			this.toolStripMenuItem5.Name = "toolStripMenuItem5";
			this.toolStripMenuItem5.Size = new System.Drawing.Size(203, 6);
			// 
			// MenuItem_WeightBone_SelectBone
			// 
			this.MenuItem_WeightBone_SelectBone.Name = "MenuItem_WeightBone_SelectBone";
			this.MenuItem_WeightBone_SelectBone.Size = new System.Drawing.Size(206, 22);
			this.MenuItem_WeightBone_SelectBone.Text = "同時にボーンの選択(&S)";
			this.MenuItem_WeightBone_SelectBone.Click += new System.EventHandler(this.MenuItem_WeightBone_SelectBone_Click);
			// 
			// clWeightBone
			// 
			this.clWeightBone.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.clWeightBone.CheckOnClick = true;
			this.clWeightBone.FormattingEnabled = true;
			this.clWeightBone.Location = new System.Drawing.Point(7, 97);
			this.clWeightBone.Name = "clWeightBone";
			this.clWeightBone.Size = new System.Drawing.Size(185, 214);
			this.clWeightBone.TabIndex = 10;
			this.clWeightBone.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clWeightBone_ItemCheck);
			this.clWeightBone.SelectedIndexChanged += new System.EventHandler(this.clWeightBone_SelectedIndexChanged);
			// 
			// rdSelect_WeightBone
			// 
			this.rdSelect_WeightBone.AutoSize = true;
			this.rdSelect_WeightBone.Location = new System.Drawing.Point(7, 52);
			this.rdSelect_WeightBone.Name = "rdSelect_WeightBone";
			this.rdSelect_WeightBone.Size = new System.Drawing.Size(109, 16);
			this.rdSelect_WeightBone.TabIndex = 6;
			this.rdSelect_WeightBone.Text = "ウェイト関連ボーン";
			this.rdSelect_WeightBone.UseVisualStyleBackColor = true;
			this.rdSelect_WeightBone.CheckedChanged += new System.EventHandler(this.rdSelect_WeightBone_CheckedChanged);
			// 
			// chkSelectParts
			// 
            this.chkSelectParts.Appearance = System.Windows.Forms.Appearance.Button;
			this.chkSelectParts.AutoSize = true;
			this.chkSelectParts.Checked = true;
			this.chkSelectParts.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkSelectParts.Location = new System.Drawing.Point(60, 71);
			this.chkSelectParts.Name = "chkSelectParts";
			this.chkSelectParts.Size = new System.Drawing.Size(53, 22);
			this.chkSelectParts.TabIndex = 9;
			this.chkSelectParts.Text = "ﾊﾟｰﾂ毎";
			this.chkSelectParts.UseVisualStyleBackColor = true;
			this.chkSelectParts.CheckedChanged += new System.EventHandler(this.chkSelectParts_CheckedChanged);
			// 
			// btnPartsAll
			// 
			this.btnPartsAll.Location = new System.Drawing.Point(117, 71);
			this.btnPartsAll.Name = "btnPartsAll";
			this.btnPartsAll.Size = new System.Drawing.Size(26, 23);
			this.btnPartsAll.TabIndex = 11;
			this.btnPartsAll.Text = "全";
			this.btnPartsAll.UseVisualStyleBackColor = true;
			this.btnPartsAll.Click += new System.EventHandler(this.btnPartsAll_Click);
			// 
			// btnPartsRev
			// 
			this.btnPartsRev.Location = new System.Drawing.Point(144, 71);
			this.btnPartsRev.Name = "btnPartsRev";
			this.btnPartsRev.Size = new System.Drawing.Size(26, 23);
			this.btnPartsRev.TabIndex = 11;
			this.btnPartsRev.Text = "反";
			this.btnPartsRev.UseVisualStyleBackColor = true;
			this.btnPartsRev.Click += new System.EventHandler(this.btnPartsRev_Click);
			// 
			// btnPartsExt
			// 
			this.btnPartsExt.Location = new System.Drawing.Point(171, 71);
			this.btnPartsExt.Name = "btnPartsExt";
			this.btnPartsExt.Size = new System.Drawing.Size(26, 23);
			this.btnPartsExt.TabIndex = 11;
			this.btnPartsExt.Text = "除";
			this.btnPartsExt.UseVisualStyleBackColor = true;
			// 
			// tabPage
			// 
			this.tabPage.Controls.Add(this.tabPage1);
			this.tabPage.Controls.Add(this.tabPage2);
			this.tabPage.Controls.Add(this.tabPage3);
			this.tabPage.Controls.Add(this.tabPage4);
			this.tabPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabPage.Location = new System.Drawing.Point(0, 24);
			this.tabPage.Name = "tabPage";
			this.tabPage.SelectedIndex = 0;
			this.tabPage.Size = new System.Drawing.Size(209, 345);
			this.tabPage.TabIndex = 12;
			// 
			// tabPage1
			// 
			this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
			this.tabPage1.Controls.Add(this.rdSelect_All);
			this.tabPage1.Controls.Add(this.rdSelect_VertexMorph);
			this.tabPage1.Controls.Add(this.rdSelect_WeightBone);
			this.tabPage1.Controls.Add(this.clMaterial);
			this.tabPage1.Controls.Add(this.clMorph);
			this.tabPage1.Controls.Add(this.clWeightBone);
			this.tabPage1.Controls.Add(this.label1);
			this.tabPage1.Controls.Add(this.rdSelect_Material);
			this.tabPage1.Controls.Add(this.btnPartsRev);
			this.tabPage1.Controls.Add(this.txtIndexEnd);
			this.tabPage1.Controls.Add(this.rdSelect_Manual);
			this.tabPage1.Controls.Add(this.txtIndexBegin);
			this.tabPage1.Controls.Add(this.chkSelectParts);
			this.tabPage1.Controls.Add(this.btnPartsAll);
			this.tabPage1.Controls.Add(this.btnPartsExt);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(201, 319);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "頂点／材質";
			// 
			// tabPage2
			// 
			this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
			this.tabPage2.Controls.Add(this.btnBoneRev);
			this.tabPage2.Controls.Add(this.btnBoneAll);
			this.tabPage2.Controls.Add(this.btnBoneToWeight);
			this.tabPage2.Controls.Add(this.btnBoneToBody);
			this.tabPage2.Controls.Add(this.btnSelectedBone);
			this.tabPage2.Controls.Add(this.clBone);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(201, 319);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "ボーン";
			// 
			// btnBoneRev
			// 
			this.btnBoneRev.Location = new System.Drawing.Point(165, 31);
			this.btnBoneRev.Name = "btnBoneRev";
			this.btnBoneRev.Size = new System.Drawing.Size(26, 23);
			this.btnBoneRev.TabIndex = 4;
			this.btnBoneRev.Text = "反";
			this.btnBoneRev.UseVisualStyleBackColor = true;
			// 
			// btnBoneAll
			// 
			this.btnBoneAll.Location = new System.Drawing.Point(138, 31);
			this.btnBoneAll.Name = "btnBoneAll";
			this.btnBoneAll.Size = new System.Drawing.Size(26, 23);
			this.btnBoneAll.TabIndex = 3;
			this.btnBoneAll.Text = "全";
			this.btnBoneAll.UseVisualStyleBackColor = true;
			// 
			// btnBoneToWeight
			// 
			this.btnBoneToWeight.Location = new System.Drawing.Point(8, 6);
			this.btnBoneToWeight.Name = "btnBoneToWeight";
			this.btnBoneToWeight.Size = new System.Drawing.Size(94, 23);
			this.btnBoneToWeight.TabIndex = 0;
			this.btnBoneToWeight.Text = "<< ウェイトボーン";
			this.btnBoneToWeight.UseVisualStyleBackColor = true;
			this.btnBoneToWeight.Click += new System.EventHandler(this.btnBoneToWeight_Click);
			// 
			// btnBoneToBody
			// 
			this.btnBoneToBody.Location = new System.Drawing.Point(108, 5);
			this.btnBoneToBody.Name = "btnBoneToBody";
			this.btnBoneToBody.Size = new System.Drawing.Size(83, 23);
			this.btnBoneToBody.TabIndex = 1;
			this.btnBoneToBody.Text = "関連剛体 >>";
			this.btnBoneToBody.UseVisualStyleBackColor = true;
			this.btnBoneToBody.Click += new System.EventHandler(this.btnBoneToBody_Click);
			// 
			// btnSelectedBone
			// 
			this.btnSelectedBone.Location = new System.Drawing.Point(8, 31);
			this.btnSelectedBone.Name = "btnSelectedBone";
			this.btnSelectedBone.Size = new System.Drawing.Size(103, 23);
			this.btnSelectedBone.TabIndex = 2;
			this.btnSelectedBone.Text = "↓View選択対象";
			this.btnSelectedBone.UseVisualStyleBackColor = true;
			// 
			// clBone
			// 
			this.clBone.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.clBone.CheckOnClick = true;
			this.clBone.FormattingEnabled = true;
			this.clBone.Location = new System.Drawing.Point(8, 58);
			this.clBone.Name = "clBone";
			this.clBone.Size = new System.Drawing.Size(185, 256);
			this.clBone.TabIndex = 5;
			// 
			// tabPage3
			// 
			this.tabPage3.BackColor = System.Drawing.SystemColors.Control;
			this.tabPage3.Controls.Add(this.btnBodyRev);
			this.tabPage3.Controls.Add(this.btnBodyAll);
			this.tabPage3.Controls.Add(this.btnBodyToBone);
			this.tabPage3.Controls.Add(this.btnBodyToJoint);
			this.tabPage3.Controls.Add(this.btnSelectedBody);
			this.tabPage3.Controls.Add(this.clBody);
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(201, 319);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "剛体";
			// 
			// btnBodyRev
			// 
			this.btnBodyRev.Location = new System.Drawing.Point(165, 31);
			this.btnBodyRev.Name = "btnBodyRev";
			this.btnBodyRev.Size = new System.Drawing.Size(26, 23);
			this.btnBodyRev.TabIndex = 4;
			this.btnBodyRev.Text = "反";
			this.btnBodyRev.UseVisualStyleBackColor = true;
			// 
			// btnBodyAll
			// 
			this.btnBodyAll.Location = new System.Drawing.Point(138, 31);
			this.btnBodyAll.Name = "btnBodyAll";
			this.btnBodyAll.Size = new System.Drawing.Size(26, 23);
			this.btnBodyAll.TabIndex = 3;
			this.btnBodyAll.Text = "全";
			this.btnBodyAll.UseVisualStyleBackColor = true;
			// 
			// btnBodyToBone
			// 
			this.btnBodyToBone.Location = new System.Drawing.Point(8, 6);
			this.btnBodyToBone.Name = "btnBodyToBone";
			this.btnBodyToBone.Size = new System.Drawing.Size(94, 23);
			this.btnBodyToBone.TabIndex = 0;
			this.btnBodyToBone.Text = "<< 関連ボーン";
			this.btnBodyToBone.UseVisualStyleBackColor = true;
			this.btnBodyToBone.Click += new System.EventHandler(this.btnBodyToBone_Click);
			// 
			// btnBodyToJoint
			// 
			this.btnBodyToJoint.Location = new System.Drawing.Point(108, 5);
			this.btnBodyToJoint.Name = "btnBodyToJoint";
			this.btnBodyToJoint.Size = new System.Drawing.Size(83, 23);
			this.btnBodyToJoint.TabIndex = 1;
			this.btnBodyToJoint.Text = "関連Joint >>";
			this.btnBodyToJoint.UseVisualStyleBackColor = true;
			this.btnBodyToJoint.Click += new System.EventHandler(this.btnBodyToJoint_Click);
			// 
			// btnSelectedBody
			// 
			this.btnSelectedBody.Location = new System.Drawing.Point(8, 31);
			this.btnSelectedBody.Name = "btnSelectedBody";
			this.btnSelectedBody.Size = new System.Drawing.Size(103, 23);
			this.btnSelectedBody.TabIndex = 2;
			this.btnSelectedBody.Text = "↓View選択対象";
			this.btnSelectedBody.UseVisualStyleBackColor = true;
			// 
			// clBody
			// 
			this.clBody.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.clBody.CheckOnClick = true;
			this.clBody.FormattingEnabled = true;
			this.clBody.Location = new System.Drawing.Point(8, 58);
			this.clBody.Name = "clBody";
			this.clBody.Size = new System.Drawing.Size(185, 256);
			this.clBody.TabIndex = 5;
			// 
			// tabPage4
			// 
			this.tabPage4.BackColor = System.Drawing.SystemColors.Control;
			this.tabPage4.Controls.Add(this.btnJointRev);
			this.tabPage4.Controls.Add(this.btnJointAll);
			this.tabPage4.Controls.Add(this.btnJointToBody);
			this.tabPage4.Controls.Add(this.btnJointToNext);
			this.tabPage4.Controls.Add(this.btnSelectedJoint);
			this.tabPage4.Controls.Add(this.clJoint);
			this.tabPage4.Location = new System.Drawing.Point(4, 22);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Size = new System.Drawing.Size(201, 319);
			this.tabPage4.TabIndex = 3;
			this.tabPage4.Text = "Joint";
			// 
			// btnJointRev
			// 
			this.btnJointRev.Location = new System.Drawing.Point(165, 31);
			this.btnJointRev.Name = "btnJointRev";
			this.btnJointRev.Size = new System.Drawing.Size(26, 23);
			this.btnJointRev.TabIndex = 4;
			this.btnJointRev.Text = "反";
			this.btnJointRev.UseVisualStyleBackColor = true;
			// 
			// btnJointAll
			// 
			this.btnJointAll.Location = new System.Drawing.Point(138, 31);
			this.btnJointAll.Name = "btnJointAll";
			this.btnJointAll.Size = new System.Drawing.Size(26, 23);
			this.btnJointAll.TabIndex = 3;
			this.btnJointAll.Text = "全";
			this.btnJointAll.UseVisualStyleBackColor = true;
			// 
			// btnJointToBody
			// 
			this.btnJointToBody.Location = new System.Drawing.Point(8, 6);
			this.btnJointToBody.Name = "btnJointToBody";
			this.btnJointToBody.Size = new System.Drawing.Size(94, 23);
			this.btnJointToBody.TabIndex = 0;
			this.btnJointToBody.Text = "<< 関連剛体";
			this.btnJointToBody.UseVisualStyleBackColor = true;
			this.btnJointToBody.Click += new System.EventHandler(this.btnJointToBody_Click);
			// 
			// btnJointToNext
			// 
			this.btnJointToNext.Enabled = false;
			this.btnJointToNext.Location = new System.Drawing.Point(108, 5);
			this.btnJointToNext.Name = "btnJointToNext";
			this.btnJointToNext.Size = new System.Drawing.Size(83, 23);
			this.btnJointToNext.TabIndex = 1;
			this.btnJointToNext.Text = "---- >>";
			this.btnJointToNext.UseVisualStyleBackColor = true;
			// 
			// btnSelectedJoint
			// 
			this.btnSelectedJoint.Location = new System.Drawing.Point(8, 31);
			this.btnSelectedJoint.Name = "btnSelectedJoint";
			this.btnSelectedJoint.Size = new System.Drawing.Size(103, 23);
			this.btnSelectedJoint.TabIndex = 2;
			this.btnSelectedJoint.Text = "↓View選択対象";
			this.btnSelectedJoint.UseVisualStyleBackColor = true;
			// 
			// clJoint
			// 
			this.clJoint.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.clJoint.CheckOnClick = true;
			this.clJoint.FormattingEnabled = true;
			this.clJoint.Location = new System.Drawing.Point(8, 58);
			this.clJoint.Name = "clJoint";
			this.clJoint.Size = new System.Drawing.Size(185, 256);
			this.clJoint.TabIndex = 5;
			// 
			// PmxViewSelector
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(209, 369);
			this.Controls.Add(this.tabPage);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(225, 408);
			this.Name = "PmxViewSelector";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "絞込み表示(マスキング)";
			this.Activated += new System.EventHandler(this.PmxViewSelector_Activated);
			this.VisibleChanged += new System.EventHandler(this.PmxViewSelector_VisibleChanged);
			this.contextMaterial.ResumeLayout(false);
			this.contextMorph.ResumeLayout(false);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.tabPage.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
		    this.tabPage1.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.tabPage4.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
