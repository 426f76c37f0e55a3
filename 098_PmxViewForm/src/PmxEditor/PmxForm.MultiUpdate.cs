/*
 * Applies the values currently in the editor controls to every selected element of one kind at
 * once, and sets up the plugin system. Each multi-update works out an edit flag from the control
 * that changed and fills one template item from the controls. It then copies the flagged data into
 * each selected index while m_listEventSkip is held true, collects undo buffers, and finally
 * refreshes list rows, the view and the selection. InitializePlugin makes this form the plugin
 * connector, loads plugins from the standard and extra folders, and forwards view, selection and
 * undo events to PluginEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using PmxLib;

using PmxViewForm;

using System.Diagnostics;

using PEPlugin;
using System.IO;
using PXCPlugin.Event;

//PMXの編集用コード
namespace PmxEditor
{
	partial class PmxForm : Form, PEPlugin.Pmx.IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
    {
		// 各種要素の更新関数
		void MultiUpdate_Vertex(System.Windows.Forms.Control obj, int[] ix)
		{
			// A null control or an empty selection returns before anything is edited or any undo
			// is recorded.
			if (obj == null) return;
			if (ix == null || ix.Length == 0) return;
			const int multiUpdateThreshold = 50;
			PmxEditItem editFlag = PmxEditItem.None;
			// The select table holds functions that are called now, so the flag can depend on
			// current control state. The fixed table is consulted only when the control is not in
			// the select table.
			if (CtrlToEditSelectTable.ContainsKey(obj)) editFlag = CtrlToEditSelectTable[obj]();
			else if (CtrlToEditTable.ContainsKey(obj)) editFlag = CtrlToEditTable[obj];
			// A control mapped to no edit item changes nothing.
			if (editFlag == PmxEditItem.None) return;

			List<LegacyUndoBuffer> undoList = new List<LegacyUndoBuffer>(ix.Length);
			// One template vertex is filled from the controls once. UpdateItem_Vertex then applies
			// it, under editFlag, to every selected vertex.
			var item = new PmxVertex();
			UpdateFromCtrl_Vertex(item);

			try
			{
				m_listEventSkip = true;

				for (int i = 0; i < ix.Length; i++)
				{
					int id = ix[i];

					// The undo buffer for an id is built before UpdateItem_Vertex touches that
					// vertex, so whatever state it records precedes the edit.
					undoList.Add(UndoManager.ConvertUndoBuffer(LegacyUndoType.Vertex, id, true));
					PmxEdit.UpdateItem_Vertex(editFlag, item, m_pmx.VertexList[id]);

					// List rows are rewritten one by one only for small batches. For example, 49
					// vertices give 49 row rewrites, while 50 give none here.
					if (ix.Length < multiUpdateThreshold)
					{
						lstVertex.Items[id] = PmxListFormat.Vertex(m_pmx.VertexList[id], id);
					}
				}
			}
			finally { m_listEventSkip = false; }

			// The whole batch goes to the undo manager in one SetUndo call.
			UndoManager.SetUndo(undoList.ToArray());
			// A hidden view or a batch of 50 or more defers refreshing to RegisterViewUpdate.
			// Otherwise the vertex view is redrawn now and the selection is restored.
			if (!PmxView.Visible || ix.Length >= multiUpdateThreshold)
			{
				RegisterViewUpdate();
			}
			else
			{
				UpdateView_Vertex(false);
				SetSelectedIndices(lstVertex, ix);
			}
		}


		void MultiUpdate_Face(System.Windows.Forms.Control obj, int[] ix)
		{
			if (obj == null) return;
			if (ix == null || ix.Length == 0) return;
			const int multiUpdateThreshold = 50;
			PmxEditItem editFlag = PmxEditItem.None;
			if (CtrlToEditSelectTable.ContainsKey(obj)) editFlag = CtrlToEditSelectTable[obj]();
			else if (CtrlToEditTable.ContainsKey(obj)) editFlag = CtrlToEditTable[obj];
			if (editFlag == PmxEditItem.None) return;

			// Each face takes three entries in the flat FaceList, so three undo buffers are needed
			// per face.
			List<LegacyUndoBuffer> undoList = new List<LegacyUndoBuffer>(ix.Length * 3);

			try
			{
				m_listEventSkip = true;

				for (int i = 0; i < ix.Length; i++)
				{
					// Face number i starts at FaceList offset 3i; for example, face 4 covers
					// offsets 12, 13 and 14.
					int id = ix[i] * 3;

					undoList.Add(UndoManager.ConvertUndoBuffer(LegacyUndoType.Face, id, true));
					undoList.Add(UndoManager.ConvertUndoBuffer(LegacyUndoType.Face, id + 1, true));
					undoList.Add(UndoManager.ConvertUndoBuffer(LegacyUndoType.Face, id + 2, true));

					int v1, v2, v3;
					// int.TryParse leaves the value at 0 when the text does not parse, so invalid
					// text becomes vertex index 0. The same three values are used for every face.
					int.TryParse(txtFace_V0.Text, out v1);
					int.TryParse(txtFace_V1.Text, out v2);
					int.TryParse(txtFace_V2.Text, out v3);
					PmxEdit.UpdateItem_Face(editFlag, v1, v2, v3, m_pmx.FaceList, id);

					if (ix.Length < multiUpdateThreshold)
					{
						// The list row is indexed by face number, while id is the flat FaceList
						// offset.
						int eid = ix[i];
						lstFace.Items[eid] = PmxListFormat.Face(m_pmx.FaceList[id], m_pmx.FaceList[id + 1], m_pmx.FaceList[id + 2], eid);
					}
				}
			}
			finally { m_listEventSkip = false; }

			UndoManager.SetUndo(undoList.ToArray());
			// Unlike the vertex path, the view's visibility is not checked here, and faces are
			// redrawn through UpdateView_Vertex.
			if(ix.Length >= multiUpdateThreshold)
			{
				RegisterViewUpdate();
			}
			else
			{
				UpdateView_Vertex(false);
			}
			// The face selection is restored in both branches.
			SetSelectedIndices(lstFace, ix);
		}


		/// <summary>
		/// Shared body for element kinds kept in one List&lt;T&gt;. getProc fills a fresh template,
		/// and update copies the flagged data from the template into list[id]. listText rewrites
		/// row id, and viewUpdate runs last. T needs a parameterless constructor for the template.
		/// </summary>
		void MultiUpdate_Common<T>(System.Windows.Forms.Control obj, int[] ix,
			LegacyUndoType undo,
			Func<T, bool> getProc,
			Action<PmxEditItem, T, T> update,
			List<T> list,
			Action<int> listText,
			Action viewUpdate		) where T : new()
		{
			if (obj == null) return;
			if (ix == null || ix.Length == 0) return;
			PmxEditItem editFlag = PmxEditItem.None;
			if (CtrlToEditSelectTable.ContainsKey(obj)) editFlag = CtrlToEditSelectTable[obj]();
			else if (CtrlToEditTable.ContainsKey(obj)) editFlag = CtrlToEditTable[obj];
			if (editFlag == PmxEditItem.None) return;

			List<LegacyUndoBuffer> undoList = new List<LegacyUndoBuffer>(ix.Length);
			T itemBuf = new T();
			// The bool returned by getProc is not checked.
			getProc(itemBuf);

			try
			{
				m_listEventSkip = true;

				for (int i = 0; i < ix.Length; i++)
				{
					int id = ix[i];
					undoList.Add(UndoManager.ConvertUndoBuffer(undo, id, true));
					update(editFlag, itemBuf, list[id]);
					// There is no batch-size threshold here: every selected row is rewritten.
					listText(id);
				}
			}
			finally { m_listEventSkip = false; }

			UndoManager.SetUndo(undoList.ToArray());
			// RegisterViewUpdate runs every time. The kind-specific viewUpdate runs only when the
			// view is visible.
			RegisterViewUpdate();
			if (PmxView.Visible) viewUpdate();
		}


		// 材質
		void MultiUpdate_Material(System.Windows.Forms.Control obj, int[] ix)
		{
			MultiUpdate_Common(obj, ix,
				LegacyUndoType.Material,
				UpdateFromCtrl_Material,
				PmxEdit.UpdateItem_Material,
				m_pmx.MaterialList,
				ixc => lstMaterial.Items[ixc] = PmxListFormat.NXName(m_pmx.MaterialList[ixc], ixc),
				() =>{
					// UpdateView runs before the skip flag is set; only the reselection happens
					// under it.
					try { UpdateView(false); m_listEventSkip = true; SetSelectedIndices(lstMaterial, ix); }
					finally { m_listEventSkip = false; }
					// The color controls show the first selected material, provided its index is
					// inside MaterialList.
					if(ix.Length != 0 && CP.InRange(m_pmx.MaterialList, ix[0]))
					{
						var material = m_pmx.MaterialList[ix[0]];
						SetCtrl_MaterialColor(material);
					}
				}
				);
		}


		// ボーン
		void MultiUpdate_Bone(System.Windows.Forms.Control obj, int[] ix)
		{
			MultiUpdate_Common(obj, ix,
				LegacyUndoType.Bone,
				UpdateFromCtrl_Bone,
				PmxEdit.UpdateItem_Bone,
				m_pmx.BoneList,
				ixc => lstBone.Items[ixc] = PmxListFormat.NXName(m_pmx.BoneList[ixc], ixc),
				() =>{
					// Redraws the bone view, then reselects the bones under the skip flag.
					try { UpdateView_Bone(false); m_listEventSkip = true; SetSelectedIndices(lstBone, ix); }
					finally { m_listEventSkip = false; }
				}
				);
		}


		// 表情
		void MultiUpdate_Morph(System.Windows.Forms.Control obj, int[] ix)
		{
			MultiUpdate_Common(obj, ix,
				LegacyUndoType.Morph,
				UpdateFromCtrl_Morph,
				PmxEdit.UpdateItem_Morph,
				m_pmx.MorphList,
				ixc => lstMorph.Items[ixc] = PmxListFormat.Morph(m_pmx.MorphList[ixc], ixc),
				() =>{
					// Morphs have no view redraw here, only reselection.
					try { m_listEventSkip = true; SetSelectedIndices(lstMorph, ix); }
					finally { m_listEventSkip = false; }
				}
			);
		}


		// 表示枠
		void MultiUpdate_Node(System.Windows.Forms.Control obj, int[] ix)
		{
			MultiUpdate_Common(obj, ix,
				LegacyUndoType.Node,
				UpdateFromCtrl_Node,
				PmxEdit.UpdateItem_Node,
				m_pmx.NodeList,
				ixc => lstNode.Items[ixc] = PmxListFormat.Node(m_pmx.NodeList[ixc], ixc),
				() => { try { m_listEventSkip = true; SetSelectedIndices(lstNode, ix); } finally { m_listEventSkip = false; } }
			);
		}


		// 剛体
		void MultiUpdate_Body(System.Windows.Forms.Control obj, int[] ix)
		{
			MultiUpdate_Common(obj, ix,
				LegacyUndoType.Body,
				UpdateFromCtrl_Body,
				PmxEdit.UpdateItem_Body,
				m_pmx.BodyList,
				ixc =>
				{
					lstBody.Items[ixc] = PmxListFormat.Body(m_pmx.BodyList[ixc], m_pmx.BoneList, ixc);
					// This runs for each index in order, so the body state-type controls end up
					// showing the last body in ix.
					SetCtrl_BodyStateType(m_pmx.BodyList[ixc]);
				},
				() =>
				{
					try { UpdateView_Body(false); m_listEventSkip = true; SetSelectedIndices(lstBody, ix); }
					finally { m_listEventSkip = false; }
				}
				);
		}


		// ジョイント
		void MultiUpdate_Joint(System.Windows.Forms.Control obj, int[] ix)
		{
			MultiUpdate_Common(obj, ix,
				LegacyUndoType.Joint,
				UpdateFromCtrl_Joint,
				PmxEdit.UpdateItem_Joint,
				m_pmx.JointList,
				ixc => lstJoint.Items[ixc] = PmxListFormat.Joint(m_pmx.JointList[ixc], m_pmx.BodyList, ixc),
				() =>{
					try { UpdateView_Joint(false); m_listEventSkip = true; SetSelectedIndices(lstJoint, ix); }
					finally { m_listEventSkip = false; }
				}
				);
		}


		// ソフトボディ
		void MultiUpdate_SoftBody(System.Windows.Forms.Control obj, int[] ix)
		{
			MultiUpdate_Common(obj, ix,
				LegacyUndoType.SoftBody,
				UpdateFromCtrl_SoftBody,
				PmxEdit.UpdateItem_SoftBody,
				m_pmx.SoftBodyList,
				ixc => lstSoftBody.Items[ixc] = PmxListFormat.SoftBody(m_pmx.SoftBodyList[ixc], m_pmx.MaterialList, ixc),
				() =>
				{
					try { UpdateView_SoftBody(false); m_listEventSkip = true; SetSelectedIndices(lstSoftBody, ix); }
					finally { m_listEventSkip = false; }
				}
				);
		}


		// IKリンク
		void MultiUpdate_IKLink(System.Windows.Forms.Control obj, PmxBone bone, int bx, int[] ix)
		{
			if (obj == null) return;
			if (ix == null || ix.Length == 0) return;
			PmxEditItem editFlag = PmxEditItem.None;
			if (CtrlToEditSelectTable.ContainsKey(obj)) editFlag = CtrlToEditSelectTable[obj]();
			else if (CtrlToEditTable.ContainsKey(obj)) editFlag = CtrlToEditTable[obj];
			if (editFlag == PmxEditItem.None) return;

			// A single undo entry for the owning bone bx covers all edited links, recorded before
			// any link changes.
			UndoManager.SetUndo(LegacyUndoType.Bone, bx);

			PmxIK.IKLink itemBuf = new PmxIK.IKLink();
			UpdateFromCtrl_IKLink(itemBuf);

			try
			{
				m_listEventSkip = true;

				for (int i = 0; i < ix.Length; i++)
				{
					int id = ix[i];
					// Link indices outside the bone's IK link list are skipped without notice.
					if (CP.InRange(bone.IK.LinkList, id))
					{
						PmxEdit.UpdateItem_IKLink(editFlag, itemBuf, bone.IK.LinkList[id]);
					}
				}
			}
			finally { m_listEventSkip = false; }

			// No list rows are rewritten here; only the bone view is redrawn.
			UpdateView_Bone(false);
		}


		// モーフオフセット
		void MultiUpdate_MorphOffset(System.Windows.Forms.Control obj, PmxMorph morph, int mx, int[] ix)
		{
			if (obj == null) return;
			if (ix == null || ix.Length == 0) return;
			PmxEditItem editFlag = PmxEditItem.None;
			if (CtrlToEditSelectTable.ContainsKey(obj)) editFlag = CtrlToEditSelectTable[obj]();
			else if (CtrlToEditTable.ContainsKey(obj)) editFlag = CtrlToEditTable[obj];
			if (editFlag == PmxEditItem.None) return;

			// Undo is recorded once for the whole morph mx, not per offset.
			UndoManager.SetUndo(LegacyUndoType.Morph, mx);

			var kind = morph.Kind;
			// The template offset is created for the morph's kind, so UpdateFromCtrl_MorphOffset
			// fills the matching offset type.
			PmxBaseMorph itemBuf = PmxBaseMorph.CreateOffsetObject(kind);
			UpdateFromCtrl_MorphOffset(itemBuf, kind);

			try
			{
				m_listEventSkip = true;

				for (int i = 0; i < ix.Length; i++)
				{
					int id = ix[i];
					if (CP.InRange(morph.OffsetList, id))
					{
						// MorphOffsetAll goes through the base-morph update. Every other flag uses
						// the kind-specific update.
						if (editFlag == PmxEditItem.MorphOffsetAll) PmxEdit.UpdateItem_BaseMorph(editFlag, itemBuf, morph.OffsetList[id]);
						else PmxEdit.UpdateItem_MorphOffset(editFlag, kind, itemBuf, morph.OffsetList[id]);
						lstMorphOffset.Items[id] = PmxListFormat.MorphOffset(morph, m_pmx, id);
					}
				}
			}
			finally { m_listEventSkip = false; }

			RegisterViewUpdate();
			try { m_listEventSkip = true; SetSelectedIndices(lstMorphOffset, ix); }
			finally { m_listEventSkip = false; }
		}


		/// <summary>
		/// プラグインマネージャー
		/// </summary>
		public PluginManager PluginManager
		{
			// Set in InitializePlugin, and set back to null when bootup plugins fail.
			get;
			private set;
		}

		/// <summary>
		/// 外部プラグインダイアログ
		/// </summary>
		public RunExternPluginForm RunPluginForm
		{
			get;
			private set;
		}

		/// <summary>
		/// プラグインの機能の初期化処理
		/// </summary>
		private void InitializePlugin()
		{
			//各コネクターの作成
			PluginBridge connector = new PluginBridge();
			//Pmx,Pmdのコネクタはこのフォームが担う
			connector.PmdConnector = this;
			// The form itself serves as the PMD, PMX and form connector.
			connector.PmxConnector = this;
			connector.FormConnector = this;

			PEPlugin.PXPmxViewHelper viewHelper = new PXPmxViewHelper(PmxView.EditView, PmxView.SelectView,
				PmxView.SubView, PmxView.SubView.SettingView, PmxView.GuideView, PmxView.MappingView, PmxView.ObjectSelect, PmxView.EditExtensionView);
			connector.ViewConnector = new PEViewConnector(PmxView, PmxView.SettingView, viewHelper, PmxView.TransView, PmxView.TransView.SettingView);
			// This must run before the next line reads CPluginConnector.
			InitializeCPluginConnector();
			connector.CPluginConnector = CPluginConnector;

			//SlimDx用アセンブリ読み込み
			PmxEditor.PluginManager.SlimDXAssemblyPath = CommonPath.SlimDXAssemblyPath;

			//プラグイン用にSlimDXのデバイスを設定
			PEPlugin.Pmd.PEXPrimitiveBuilder.SDXDevice = PmxView.PmxDraw.Manager.Direct3DDevice;
			// The PMD and PMX primitive builders both get the view's Direct3D device.
			PEPlugin.Pmx.PXPrimitiveBuilder.SDXDevice = PmxView.PmxDraw.Manager.Direct3DDevice;

			//プラグイン管理者初期化
			PluginManager = new PluginManager(connector);
			// The same manager is also stored in a static member of the PluginManager class.
			PmxEditor.PluginManager.PluginManagerS = PluginManager;
			//プラグインイベント管理者初期化
			PluginEvent = new PXEventManager(CPluginConnector);

			//プラグインフォルダの準備
			string pluginPath = CommonPath.PluginFolder;
			if (!System.IO.Directory.Exists(pluginPath)) System.IO.Directory.CreateDirectory(pluginPath);
			//プラグインDLL検索
			string[] extFolders = null;
			// Each line of the settings file is trimmed. Empty lines, lines starting with ';' and
			// folders that do not exist are dropped. If nothing remains, extFolders stays null.
			if(System.IO.File.Exists(CommonPath.ExtPluginFolderSetting))
			{
				string[] exts = System.IO.File.ReadAllLines(CommonPath.ExtPluginFolderSetting);
				List<string> existDir = new List<string>();
				foreach(string ex in exts)
				{
					if (!string.IsNullOrEmpty(ex))
					{
						string tr = ex.Trim();
						if (tr.Length > 0 && tr[0] != ';')
						{
							if (System.IO.Directory.Exists(tr)) existDir.Add(tr);
						}
					}
				}
				if (existDir.Count > 0) extFolders = existDir.ToArray();
			}
			PluginManager.FindPlugins(pluginPath, extFolders);

			//プラグインの登録
			PluginManager.RegisterMenu(MenuItem_Plugin);

			//プラグインが一つも読み込まれていない場合はメニューの「プラグイン」アイテムを選択不可にする
			if (MenuItem_Plugin.DropDownItems.Count <= 0) MenuItem_Plugin.Enabled = false;
			else PluginManager.SortMenu(MenuItem_Plugin);

			//外部プラグイン画面初期化
			RunPluginForm = new RunExternPluginForm();
			// The external plugin form is owned by this form and added as a child of m_followCtrl.
			RunPluginForm.Owner = this;
			RunPluginForm.Initialize(PluginManager);
			MenuItem_RunPlugin.Click += new EventHandler(Event_RunPlugin_Click);
			m_followCtrl.CreateChild(RunPluginForm);

			//イベント管理者の登録
			PmxView.PmxDraw.SetPXEventManager(PluginEvent);
			// Key events reach plugins only when view listeners exist. A plugin that handles the
			// key sets e.Handled, and exceptions are only written to debug output.
			PmxView.PreKeyDown += (sender, e) =>
			{
				try
				{
					if (PluginEvent == null) return;
					if (PluginEvent.ViewListenerCount <= 0) return;
					PluginEvent.CallEvent_ViewKeyProc(PXEventType.ViewKeyDownEvent, e);
					if (PluginEvent.KeyEventHandled) e.Handled = true;
				}
				catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex); }
			};
			PmxView.PreKeyUp += (sender, e) =>
			{
				try
				{
					if (PluginEvent == null) return;
					if (PluginEvent.ViewListenerCount <= 0) return;
					PluginEvent.CallEvent_ViewKeyProc(PXEventType.ViewKeyUpEvent, e);
					if (PluginEvent.KeyEventHandled) e.Handled = true;
				}
				catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex); }
			};
			PmxView.PmxDraw.SelectedChanged += (sender, e)=>
			{
				try
				{
					if (PluginEvent == null) return;
					if (PluginEvent.ViewListenerCount <= 0) return;

					// Each selection type maps to its own power of two from 1 to 32. Types not
					// listed send 0.
					byte objectType = 0;
					switch (e.SelectObject)
					{
						case PMXDraw.SelectObjectType.Vertex: objectType = 1; break;
						case PMXDraw.SelectObjectType.Face: objectType = 2; break;
						case PMXDraw.SelectObjectType.Bone: objectType = 4; break;
						case PMXDraw.SelectObjectType.Body: objectType = 8; break;
						case PMXDraw.SelectObjectType.Joint: objectType = 16; break;
						case PMXDraw.SelectObjectType.AnchorVertex: objectType = 32; break;
					}
					PluginEvent.CallEvent_ObjectSelectedProc(objectType);
				}
				catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex); }
			};

			// Model updates are forwarded under the same listener check.
			PmxView.PmxDraw.UpdatedModel += (sender, e) =>
			{
				try
				{
					if (PluginEvent == null) return;
					if (PluginEvent.ViewListenerCount <= 0) return;
					PluginEvent.CallEvent_Proc(PXEventType.UpdatedEvent);
				}
				catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex); }
			};

			// Undo and redo are reported to plugins as separate event types.
			UndoManager.UndoProc += (sender, e) =>
			{
				try
				{
					if (PluginEvent == null) return;
					if (PluginEvent.ViewListenerCount <= 0) return;
					PluginEvent.CallEvent_Proc(PXEventType.UndoEvent);
				}
				catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex); }
			};
			UndoManager.RedoProc += (sender, e) =>
			{
				try
				{
					if (PluginEvent == null) return;
					if (PluginEvent.ViewListenerCount <= 0) return;
					PluginEvent.CallEvent_Proc(PXEventType.RedoEvent);
				}
				catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex); }
			};
		}

		private void Event_RunPlugin_Click(object sender, EventArgs e)
		{
			try
			{
				RunPluginForm.Visible = true;
			}
			catch(Exception ex)
			{
				// Only the exception message is written to debug output.
				Debug.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// 起動プラグインの起動
		/// </summary>
		bool RunBootupPlugins()
		{
			// Returns false after any exception; PluginManager is then dropped and an error box is
			// shown.
			bool ret = false;
			try
			{
				PluginManager.RunBootupPlugin();
				ret = true;
			}
			catch
			{
				PluginManager = null;
				MessageBox.Show("初期起動プラグインの実行に失敗しました", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			return ret;
		}

		/// <summary>
		/// 現在のPmxデータの複製をプラグインへ渡す
		/// </summary>
		PEPlugin.Pmx.IPXPmx PEPlugin.Pmx.IPXPmxConnector.GetCurrentState()
		{
			// Plugins receive a PXPmx wrapping a new PmxS built from m_pmx with false.
			PmxS pmx = new PmxS(m_pmx, false);
			lock (pmx)
			{
				return new PEPlugin.Pmx.PXPmx(pmx);
			}
		}

		string PEPlugin.Pmx.IPXPmxConnector.CurrentPath
		{
			// The path is read from and written straight to m_pmx.FilePath.
			get { return m_pmx.FilePath; }
			set { m_pmx.FilePath = value; }
		}

		/// <summary>
		/// Forwards with PmxUpdateObject.All and index -1.
		/// </summary>
		void PEPlugin.Pmx.IPXPmxConnector.Update(PEPlugin.Pmx.IPXPmx px)
		{
			((PEPlugin.Pmx.IPXPmxConnector)this).Update(px, PEPlugin.Pmx.PmxUpdateObject.All, -1);
		}

		/// <summary>
		/// The single index is passed on as a one-element array; for example, -1 from the overload
		/// above becomes { -1 }.
		/// </summary>
		void PEPlugin.Pmx.IPXPmxConnector.Update(PEPlugin.Pmx.IPXPmx px, PEPlugin.Pmx.PmxUpdateObject obj, int index)
		{
			((PEPlugin.Pmx.IPXPmxConnector)this).Update(px, obj, new int[] { index });
		}
    }
}
