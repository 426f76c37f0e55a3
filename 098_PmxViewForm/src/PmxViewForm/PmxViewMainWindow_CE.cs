/*
 * Handles the model viewer's context-menu and toolbar commands: vertex normal edits, selection
 * undo, panel visibility, decal UV mapping, bone mirroring, deletion of bones, bodies, joints and
 * anchors, IK setup, and creation of bodies and joints. Handlers that edit model data first read
 * the current selection from PmxDraw, then record a snapshot with m_undoManager, then change the
 * model, and finally call PmxDraw's update methods so the views redraw. RefferToolState copies
 * PmxDraw's state onto the toolbar buttons while m_initFlag is set, and the button handlers check
 * that flag so this sync is not written back into PmxDraw. Most handlers catch and discard
 * exceptions, so a failed command ends without a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Forms;

using PEPlugin.Pmx;
using PEPlugin.View;
using PmxLib;
using PEPlugin.SDX;

using SlimDX;
using SlimDX.Direct3D9;

namespace PmxViewForm
{
    #region Connect
    ///////////////////////////////////////////////////////////////////

    // カスタムイベント
    partial class PMXView : IPXBodyJointVisibleChange, IPXPmxViewConnector
    {
        #region ■CmCtrl_Normal

        // 法線の正規化
        private void MenuItem_Normal_Normalize_Click( object sender, EventArgs e )
        {
            // Normalizes each selected vertex normal through the model's vertex list; the
            // selection is read once and every index in it is processed.
            try
            {
                int[] indices = PmxDraw.GetSelectedIndices( PMXDraw.SelectObjectType.Vertex, true );
                // An empty selection returns before the undo snapshot, so no empty undo step is
                // recorded.
                if ( indices.Length == 0 ) return;

                // The vertex snapshot is taken before any normal changes, so undo restores the
                // normals as they were before this command.
                m_undoManager.SetUndo( m_undoManager.CreateVertexsBuffer( indices, false ) );
                for ( int i=0; i<indices.Length; i++ )
                {
                    int index = indices[i];
                    ( ( PmxLib.Pmx )PmxDraw.Pmx ).VertexList[index].Normal.Normalize();
                }
                // The model is refreshed once, after the whole loop, with only the vertex flag
                // set.
                PmxDraw.UpdateModel_Group( new PMXDraw.UpdatedEventArgs() { Vertex = true } );
            }
            catch ( Exception )
            {
            }
        }

        // 法線の反転
        private void MenuItem_Normal_Reverse_Click( object sender, EventArgs e )
        {
            // Flips each selected vertex normal to point the opposite way, for example (0, 1, 0)
            // becomes (0, -1, 0).
            try
            {
                int[] indices = PmxDraw.GetSelectedIndices( PMXDraw.SelectObjectType.Vertex, true );
                if ( indices.Length == 0 ) return;

                // Snapshot of the selected vertices is recorded before the loop so the flip can be
                // undone as one step.
                m_undoManager.SetUndo( m_undoManager.CreateVertexsBuffer( indices, false ) );
                for ( int i=0; i<indices.Length; i++ )
                {
                    int index = indices[i];
                    // SlimDX Vector3 is a value type, so this local is a copy; the negated
                    // components only reach the model when the copy is assigned back after the
                    // three negations.
                    Vector3 normal = ( ( PmxLib.Pmx )PmxDraw.Pmx ).VertexList[index].Normal;
                    normal.X = -normal.X;
                    normal.Y = -normal.Y;
                    normal.Z = -normal.Z;
                    ( ( PmxLib.Pmx )PmxDraw.Pmx ).VertexList[index].Normal = normal;
                }
                // One vertex update after all flips, rather than one per vertex.
                PmxDraw.UpdateModel_Group( new PMXDraw.UpdatedEventArgs() { Vertex = true } );
            }
            catch ( Exception )
            {
            }
        }

        // 法線方向ベクトルのコピー
        private void MenuItem_Normal_Copy_Click( object sender, EventArgs e )
        {
            // Copies the mean normal of the selected vertices to the vector copy store; the model
            // is not changed, so no undo entry is recorded.
            try
            {
                int[] indices = PmxDraw.GetSelectedIndices( PMXDraw.SelectObjectType.Vertex, true );
                if ( indices.Length == 0 ) return;

                // Sums every selected normal, starting from zero.
                Vector3 normal = Vector3.Zero;
                for ( int i=0; i<indices.Length; i++ )
                {
                    normal += ( ( PmxLib.Pmx )PmxDraw.Pmx ).VertexList[indices[i]].Normal;
                }
                // Divides by the count only when more than one vertex is selected. The result is
                // not renormalized: normals (1,0,0) and (0,1,0) give (0.5,0.5,0), whose length is
                // about 0.707.
                if ( indices.Length > 1 ) normal /= indices.Length;

                // The averaged vector is wrapped in PmxValueData and passed to
                // PmxEditor.PmxVectorCopy.Copy.
                PmxEditor.PmxVectorCopy.Copy( new PmxEditor.PmxValueData( normal ) );
            }
            catch ( Exception )
            {
            }
        }
        #endregion

        #region ■CmCtrl_Option

        // 選択項目に戻る
        private void MenuItem_UndoSelectObject_Click( object sender, EventArgs e )
        {
            try
            {
                // Restores the previous selection state kept by PmxDraw, then redraws so the
                // restored selection is visible.
                PmxDraw.UndoSelected();
                PmxDraw.UpdateDraw();
            }
            catch ( Exception )
            {
            }
        }

        // オプション表示切替
        private void MenuItem_OptionVisible_Click( object sender, EventArgs e )
        {
            try
            {
                // Flips the OptionVisible property; whatever showing or hiding it causes happens
                // in its setter.
                OptionVisible = !OptionVisible;
            }
            catch ( Exception )
            {
            }
        }

        // 表示ビューを開放
        private void MenuItem_FreeSTView_Click( object sender, EventArgs e )
        {
            try 
            {
                // Both extra views are hidden before their model data is cleared, so neither is
                // shown while it is empty.
                SubView.Visible = false;
                TransView.Visible = false;
                SubView.ClearPmx();
                TransView.ClearPmx();
                // Requests a garbage collection right after the views drop their model data, so
                // the memory that data used can be reclaimed.
                GC.Collect();
            }
            catch ( Exception )
            {
            }
        }
        #endregion
        #region ツール操作
        // ツール状態の再フラッシュ
        private void RefferToolState()
        {
            // Copies PmxDraw's current state onto the toolbar buttons and the navigation combo
            // box.
            try {
                // While this flag is true, the toolbar CheckedChanged and Click handlers return at
                // once. Setting Checked below therefore does not write the same values back into
                // PmxDraw.
                m_initFlag = true;
                // ツールの状態
                tbObj1_Vertex.Checked = PmxDraw.EnableSelect_Vertex;
                tbObj2_Face.Checked = PmxDraw.EnableSelect_Face;
                tbObj3_Bone.Checked = PmxDraw.EnableSelect_Bone;
                tbObj4_Body.Checked = PmxDraw.EnableSelect_Body;
                tbObj5_Joint.Checked = PmxDraw.EnableSelect_Joint;

                // Exactly one region button is checked, the one that matches SelectMode; a mode
                // without a button leaves all seven unchecked.
                tbRegion1_Point.Checked = ( PmxDraw.SelectMode == PMXDraw.SelectModeType.Point );
                tbRegion2_Box.Checked = ( PmxDraw.SelectMode == PMXDraw.SelectModeType.Box );
                tbRegion3_Free.Checked = ( PmxDraw.SelectMode == PMXDraw.SelectModeType.Free );
                tbRegion4_Arc.Checked = ( PmxDraw.SelectMode == PMXDraw.SelectModeType.Arc );
                tbRegion5_Face.Checked = ( PmxDraw.SelectMode == PMXDraw.SelectModeType.Face );
                tbRegion6_Phi.Checked = ( PmxDraw.SelectMode == PMXDraw.SelectModeType.Phi );
                tbRegion0_None.Checked = ( PmxDraw.SelectMode == PMXDraw.SelectModeType.None );

                tbOpC1_Handle.Checked = PmxDraw.EnableHandleEdit;
                tbOpC4_VAxis.Checked = PmxDraw.EnableVFrame;
                tbOpC2_MultiView.Checked = ViewSplitter.SplitShow;

                // Every tool is enabled first, so the switch below only has to disable tools.
                // Without this, tools disabled under an earlier mode would stay disabled after the
                // mode changes.
                tbTitle1_Select.Enabled = true;
                tbObj1_Vertex.Enabled = true;
                tbObj2_Face.Enabled = true;
                tbObj3_Bone.Enabled = true;
                tbObj4_Body.Enabled = true;
                tbObj5_Joint.Enabled = true;

                tbTitle2_Region.Enabled = true;
                tbRegion1_Point.Enabled = true;
                tbRegion2_Box.Enabled = true;
                tbRegion3_Free.Enabled = true;
                tbRegion4_Arc.Enabled = true;
                tbRegion5_Face.Enabled = true;
                tbRegion6_Phi.Enabled = true;
                tbRegion0_None.Enabled = true;

                tbOpC1_Handle.Enabled = true;
                tbOpC4_VAxis.Enabled = true;


                // The three edit modes lock the region, handle and axis tools. WeightMapping also
                // locks the object-type buttons and both title buttons. Any other mode leaves
                // everything enabled.
                switch ( PmxDraw.OperateMode )
                {
                    // ウェイトオーサリング / 切り出しナイフ / 頂点延長
                    case PMXDrawEdit.OperateModeType.WeightMapping:
                    case PMXDrawEdit.OperateModeType.EditKnife:
                    case PMXDrawEdit.OperateModeType.EditExtension:
                        tbRegion1_Point.Enabled = false;
                        tbRegion2_Box.Enabled = false;
                        tbRegion3_Free.Enabled = false;
                        tbRegion4_Arc.Enabled = false;
                        tbRegion5_Face.Enabled = false;
                        tbRegion6_Phi.Enabled = false;
                        tbRegion0_None.Enabled = false;
                        tbOpC1_Handle.Enabled = false;
                        tbOpC4_VAxis.Enabled = false;

                        // ウェイトオーサリング時は選択ツールもブロック
                        if ( PmxDraw.OperateMode == PMXDrawEdit.OperateModeType.WeightMapping )
                        {
                            tbTitle1_Select.Enabled = false;
                            tbObj1_Vertex.Enabled = false;
                            tbObj2_Face.Enabled = false;
                            tbObj3_Bone.Enabled = false;
                            tbObj4_Body.Enabled = false;
                            tbObj5_Joint.Enabled = false;
                            tbTitle2_Region.Enabled = false;
                        }
                        break;
                }

                // ナビモード
                int sel = -1;
                // Maps the operate mode to a combo box index: Select→0, WeightMapping→1,
                // EditKnife→2, EditExtension→3. Any other mode leaves sel at -1, and the combo box
                // keeps its current item.
                switch ( PmxDraw.OperateMode ) 
                {
                    case PMXDrawEdit.OperateModeType.Select:
                        sel = 0;
                        break;
                    case PMXDrawEdit.OperateModeType.WeightMapping:
                        sel = 1;
                        break;
                    case PMXDrawEdit.OperateModeType.EditKnife:
                        sel = 2;
                        break;
                    case PMXDrawEdit.OperateModeType.EditExtension:
                        sel = 3;
                        break;
                }
                // The combo box selection also changes while m_initFlag is still true.
                if ( sel >=0 ) MenuItem_cmbNavi.SelectedIndex = sel;

            }
            catch ( Exception )
            {
            }
            finally
            {
                // Clears the flag in finally so an exception during the sync cannot leave every
                // toolbar handler ignoring input.
                m_initFlag = false;
            }
        }
         
        // 操作対象 選択ツール Vertex,Face,Bone Click
        private void Event_tbOnj_CheckedChanged( object sender, EventArgs e )
        {
            try
            {
                // Ignores changes made by RefferToolState while it syncs the buttons.
                if ( m_initFlag ) return;
                // A sender that is not a ToolStripButton becomes null here and the handler does
                // nothing.
                ToolStripButton tb = sender as ToolStripButton;
                if ( tb == null ) return;

                // 頂点選択
                if ( tb == tbObj1_Vertex )
                {
                    // Each button sets its own enable flag, one per object type, so several object
                    // types can be selectable at once.
                    PmxDraw.EnableSelect_Vertex = tbObj1_Vertex.Checked;
                }
                // 面選択
                else if ( tb == tbObj2_Face )
                {
                    PmxDraw.EnableSelect_Face = tbObj2_Face.Checked;
                }
                // ボーン選択
                else if ( tb == tbObj3_Bone )
                {
                    PmxDraw.EnableSelect_Bone = tbObj3_Bone.Checked;
                }
                // 剛体選択
                else if ( tb == tbObj4_Body )
                {
                    PmxDraw.EnableSelect_Body = tbObj4_Body.Checked;
                }
                // 連結体選択
                else if ( tb == tbObj5_Joint )
                {
                    PmxDraw.EnableSelect_Joint = tbObj5_Joint.Checked;
                }
            }
            catch ( Exception )
            {
            }
        }

         
        // 操作対象 選択範囲 Click
        private void Event_tbRegion_Click( object sender, EventArgs e )
        {
            try
            {
                // Region buttons act as a radio group driven by clicks rather than by Checked
                // changes.
                if ( m_initFlag ) return;
                ToolStripButton tb = sender as ToolStripButton;
                if ( tb == null ) return;

                // All seven buttons are unchecked first; only the button that matches the sender
                // is checked again below, together with the matching SelectMode.
                tbRegion1_Point.Checked = false;
                tbRegion2_Box.Checked = false;
                tbRegion3_Free.Checked = false;
                tbRegion4_Arc.Checked = false;
                tbRegion5_Face.Checked = false;
                tbRegion6_Phi.Checked = false;
                tbRegion0_None.Checked = false;
                
                // Point, Box, Free, Arc, Face, Phi and None each map to the SelectModeType of the
                // same name.
                if ( tb == tbRegion1_Point )
                {
                    PmxDraw.SelectMode = PMXDraw.SelectModeType.Point;
                    tbRegion1_Point.Checked = true;
                }
                else if ( tb == tbRegion2_Box )
                {
                    PmxDraw.SelectMode = PMXDraw.SelectModeType.Box;
                    tbRegion2_Box.Checked = true;
                }
                else if ( tb == tbRegion3_Free )
                {
                    PmxDraw.SelectMode = PMXDraw.SelectModeType.Free;
                    tbRegion3_Free.Checked = true;
                }
                else if ( tb == tbRegion4_Arc )
                {
                    PmxDraw.SelectMode = PMXDraw.SelectModeType.Arc;
                    tbRegion4_Arc.Checked = true;
                }
                else if ( tb == tbRegion5_Face )
                {
                    PmxDraw.SelectMode = PMXDraw.SelectModeType.Face;
                    tbRegion5_Face.Checked = true;
                }
                else if ( tb == tbRegion6_Phi )
                {
                    PmxDraw.SelectMode = PMXDraw.SelectModeType.Phi;
                    tbRegion6_Phi.Checked = true;
                }
                else if ( tb == tbRegion0_None )
                {
                    PmxDraw.SelectMode = PMXDraw.SelectModeType.None;
                    tbRegion0_None.Checked = true;
                }
            }
            catch ( Exception )
            {
            }
        }

         
        // 操作対象 調整 Checked
        private void Event_tbOp_CheckedChanged( object sender, EventArgs e )
        {
            try
            {
                // Same init guard as the other toolbar handlers, so syncing buttons from code does
                // not show or hide panels.
                if ( m_initFlag ) return;
                ToolStripButton tb = sender as ToolStripButton;
                if ( tb == null ) return;

                // 編集設定表示
                if ( tb == tbOp1_Setting )
                {
                    // Each of the nine buttons shows or hides one panel to match its checked
                    // state; an unmatched sender changes nothing.
                    SettingView.Visible = tbOp1_Setting.Checked;
                }
                // オブジェクトツリー表示
                else if ( tb == tbOp2_Object )
                {
                    ObjectSelect.Visible = tbOp2_Object.Checked;
                }
                // 選択マスク設定表示
                else if ( tb == tbOp3_Mask )
                {
                    SelectView.Visible = tbOp3_Mask.Checked;
                }
                // 頂点編集表示
                else if ( tb == tbOp4_Edit )
                {
                    EditView.Visible = tbOp4_Edit.Checked;
                }
                // ウェイト編集表示
                else if ( tb == tbOp5_Weight )
                {
                    MappingView.Visible = tbOp5_Weight.Checked;
                }
                // 操作ビュー
                else if ( tb == tbOp6_Guide )
                {
                    GuideView.Visible = tbOp6_Guide.Checked;
                }
                // サブウィンドウ
                else if ( tb == tbOp7_Sub )
                {
                    SubView.Visible = tbOp7_Sub.Checked;
                }
                // 情報ウィンドウ
                else if ( tb == tbOp8_Transform )
                {
                    TransView.Visible = tbOp8_Transform.Checked;
                }
                // 頂点延長編集表示
                else if ( tb == tbOp9_EditExtension )
                {
                    EditExtensionView.Visible = tbOp9_EditExtension.Checked;
                }
            }
            catch ( Exception )
            {
            }
        }
        #endregion

        #region コンテキストメニュー配置

        // 4分割画面のSIZE変更時
        private void Event_ViewSizeChanged( object sender, EventArgs e )
        {
            try
            {
                // Pairs each view (pict1 to pict4) with its overlay control (cmCtrl1 to cmCtrl4);
                // any other sender returns at the null check.
                Control cm = null;
                Control ctrl = sender as Control;

                if ( ctrl == pict1 )
                {
                    cm = cmCtrl1;
                }
                else if ( ctrl == pict2 )
                {
                    cm = cmCtrl2;
                }
                else if ( ctrl == pict3 )
                {
                    cm = cmCtrl3;
                }
                else if ( ctrl == pict4 )
                {
                    cm = cmCtrl4;
                }
                if ( cm == null ) return;

                // Puts the overlay's right edge on the view's right edge, at the view's top. A
                // view at (100, 0) that is 400 wide, with a 120-wide overlay, gives x = 100 + 400
                // - 120 = 380 and y = 0.
                int x = ctrl.Location.X + ctrl.Size.Width - cm.Size.Width;
                int y = ctrl.Location.Y;
                cm.Location = new Point( x, y );
            }
            catch ( Exception )
            {
            }
        }
        #endregion
        #region CmCtrl_UV

        // 特殊UVマッピング実行
        private void DecalUV()
        {
            // No selected vertex means no confirmation dialog and no change.
            if ( PmxDraw.GetSelectedCount( PMXDraw.SelectObjectType.Vertex ) <= 0 ) return;
            // Asks for confirmation before changing UVs; any answer other than Yes leaves the
            // model unchanged.
            if ( MessageBox.Show( "現在の選択対象／UV範囲で特殊UVマッピングを行います." + Environment.NewLine + "よろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes )
            {
                return;
            }

            int[] indices = PmxDraw.GetSelectedIndices( PMXDraw.SelectObjectType.Vertex, true );
            m_undoManager.CreateVertexsBuffer( indices, false );

            // The vertex snapshot is recorded before DecalUVMapping runs, so the new UVs can be
            // undone.
            m_undoManager.SetUndo( m_undoManager.CreateVertexsBuffer( indices, false ) );

            // Reads the device's current viewport and transforms, so the mapping follows what the
            // main view shows at the moment of the click.
            Device dev = PmxDraw.Manager.Direct3DDevice;
            SlimDX.Direct3D9.Viewport vp = dev.Viewport;
            // World × View × Projection in Direct3D's row-vector order gives one matrix that takes
            // model-space positions to clip space.
            SlimDX.Matrix mat = dev.GetTransform( TransformState.World ) * dev.GetTransform( TransformState.View ) * dev.GetTransform( TransformState.Projection );
            // The selected vertices are mapped using that matrix, the viewport, and the UV range
            // from m_decalSt (minimum U, V) to m_decalEd (maximum U, V) set in the range dialog.
            PmxEditor.CE.DecalUVMapping( ( PmxLib.Pmx )PmxDraw.Pmx, indices, mat, vp, m_decalSt, m_decalEd );
            // Vertex update so the changed UVs are drawn.
            PmxDraw.UpdateModel_Group( new PMXDraw.UpdatedEventArgs() { Vertex = true } );
        }

        // [UV]特殊UVマッピング実行
        private void MenuItem_UV_CreateDecal_Click( object sender, EventArgs e )
        {
            try
            {
                // DecalUV has no exception handling of its own; errors thrown there, including
                // from the confirmation or the mapping, end here.
                DecalUV();
            }
            catch ( Exception )
            {
            }
        }

        // [UV]特殊UVマッピングモデルビュー
        private void MenuItem_UV_SetDecalRange_Click( object sender, EventArgs e )
        {
            try
            {
                // The dialog is disposed when the block ends, whatever the result.
                using ( DecalUVView dlg = new DecalUVView() )
                {
                    // The dialog receives the main Direct3D device and the stored range before it
                    // is shown.
                    dlg.SetDXDevice( PmxDraw.Manager.Direct3DDevice );
                    // m_decalSt holds the minimum U and V and m_decalEd holds the maximum,
                    // matching how DecalUV passes them.
                    dlg.UMin = m_decalSt.X;
                    dlg.VMin = m_decalSt.Y;
                    dlg.UMax = m_decalEd.X;
                    dlg.VMax = m_decalEd.Y;
                    // A background image is loaded only when a path was stored by an earlier OK;
                    // the empty string means none.
                    if ( m_uvLoadImage != "" ) dlg.LoadImage( m_uvLoadImage );

                    // Only OK stores the edited range and image path; Cancel keeps the previous
                    // values for the next DecalUV.
                    if ( dlg.ShowDialog() == DialogResult.OK )
                    {
                        m_decalSt.X = dlg.UMin;
                        m_decalSt.Y = dlg.VMin;
                        m_decalEd.X = dlg.UMax;
                        m_decalEd.Y = dlg.VMax;
                        m_uvLoadImage = dlg.LoadImagePath;
                    }
                }
            }
            catch ( Exception )
            {
            }
        }
        #endregion

        #region CmCtrl_Bone

        // 選択時に選択変形対象外を解除 (ON/OFF)
        private void MenuItem_Bone_Selecting_Click( object sender, EventArgs e )
        {
            try
            {
                // Does nothing when no model is loaded.
                if ( PmxDraw == null || PmxDraw.Pmx == null )
                {
                    return;
                }
                // Toggles the option, then sets the menu check from the new value so the menu and
                // PmxDraw always agree.
                PmxDraw.CancelNonBoneSelect = !PmxDraw.CancelNonBoneSelect;
                MenuItem_Bone_Selecting.Checked = PmxDraw.CancelNonBoneSelect;
            }
            catch ( Exception )
            {
            }
        }

        // 子ボーンも選択 (試作)
        private void MenuItem_Bone_ChildSelect_Click( object sender, EventArgs e )
        {
            try
            {
                // Selection expansion is left to PmxDraw.SelectBone_Child once a model is present.
                if ( PmxDraw == null || PmxDraw.Pmx == null ) return;
                PmxDraw.SelectBone_Child();
            }
            catch ( Exception )
            {
            }
        }

        // ボーンの左右対称
        private void MenuItem_Bone_Mirror_Click( object sender, EventArgs e )
        {
            try
            {
                if ( PmxDraw == null || PmxDraw.Pmx == null ) return;

                // An empty bone selection returns before any undo is recorded.
                int[] indices = PmxDraw.GetSelectedIndices( PMXDraw.SelectObjectType.Bone, true );
                if ( indices.Length == 0 ) return;

                // Records the bone values before the loop, so every mirrored bone is undone in one
                // step.
                m_undoManager.SetUndo( PmxEditor.LegacyUndoType.BoneValue, 0 );

                List<int> selectList = new List<int>();
                for ( int i = 0; i < indices.Length; i++ )
                {
                    int index = indices[i];

                    // SetBoneValue_MirrorPosition gets the bone list and the index, and returns an
                    // index; only values of zero or more are collected.
                    int mirror = PmxEditor.CE.SetBoneValue_MirrorPosition( ( ( PmxLib.Pmx )PmxDraw.Pmx ).BoneList, index );
                    if ( mirror >= 0 )
                    {
                        // Duplicates are skipped, so two selected bones that return the same index
                        // add it once.
                        if ( !selectList.Contains( mirror ) ) selectList.Add( mirror );
                    }
                }

                // The bone selection is replaced by the collected indices; if none were found, an
                // empty array is passed.
                PmxDraw.SetSelectedIndices( PMXDraw.SelectObjectType.Bone, selectList.ToArray(), true );
                PmxDraw.UpdateModel_Group( new PMXDraw.UpdatedEventArgs() { Bone = true } );
            }
            catch ( Exception )
            {
            }
        }

        // ボーン削除 By BBJ
        private void MenuItem_RemoveBBJ_Click( object sender, EventArgs e )
        {
            try
            {
                if ( PmxDraw == null || PmxDraw.Pmx == null )
                {
                    return;
                }

                // Counts the four selectable kinds separately, so the undo entry and the removals
                // below cover only the kinds that are selected.
                int boneSelectCount = PmxDraw.GetSelectedCount( PMXDraw.SelectObjectType.Bone );
                int bodySelectCount = PmxDraw.GetSelectedCount( PMXDraw.SelectObjectType.Body );
                int jointSelectCount = PmxDraw.GetSelectedCount( PMXDraw.SelectObjectType.Joint );
                int anchorSelectCount = PmxDraw.GetSelectedCount( PMXDraw.SelectObjectType.AnchorVertex );
                // Nothing selected means no confirmation dialog and no change.
                if ( boneSelectCount <= 0 && bodySelectCount <= 0 && jointSelectCount <= 0 && anchorSelectCount <= 0 )
                {
                    return;
                }
                if ( MessageBox.Show( "選択中のオブジェクトを削除してもよろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes )
                {
                    return;
                }

                // Collects one buffer per affected data type and records them in a single SetUndo,
                // so one undo restores everything this delete removes. Bone removal also saves the
                // motion and generic model packages; body removal also saves the body package.
                List<PmxEditor.LegacyUndoBuffer> undo = new List<PmxEditor.LegacyUndoBuffer>();
                if ( boneSelectCount > 0 )
                {
                    undo.Add( m_undoManager.ConvertUndoBuffer( PmxEditor.LegacyUndoType.MotionPackage, 0 ) );
                    undo.Add( m_undoManager.ConvertUndoBuffer( PmxEditor.LegacyUndoType.ModelGenericPackage, 0 ) );
                    undo.Add( m_undoManager.ConvertUndoBuffer( PmxEditor.LegacyUndoType.BoneValue, 0 ) );
                }
                if ( bodySelectCount > 0 )
                {
                    undo.Add( m_undoManager.ConvertUndoBuffer( PmxEditor.LegacyUndoType.ModelBodyPackage, 0 ) );
                    undo.Add( m_undoManager.ConvertUndoBuffer( PmxEditor.LegacyUndoType.BodyValue, 0 ) );
                }
                if ( jointSelectCount > 0 )
                {
                    undo.Add( m_undoManager.ConvertUndoBuffer( PmxEditor.LegacyUndoType.JointValue, 0 ) );
                }
                // Anchor undo and anchor removal both require a skeleton; selected anchors on a
                // model without one are left in place.
                if ( PmxDraw.Pmx.Skeleton != null && anchorSelectCount > 0 )
                {
                    undo.Add( m_undoManager.ConvertUndoBuffer( PmxEditor.LegacyUndoType.SkeletonValue, 0 ) );
                }
                if ( undo.Count > 0 ) m_undoManager.SetUndo( undo.ToArray() );

                PmxEditor.PmxS pmx = PmxDraw.Pmx;
                // ea records which kinds were removed and drives the selection reset below.
                // Removal runs in the order anchors, joints, bodies, then bones.
                PMXDraw.UpdatedEventArgs ea = new PMXDraw.UpdatedEventArgs();

                // 固定点削除
                if ( PmxDraw.Pmx.Skeleton != null && anchorSelectCount > 0 )
                {
                    int[] anchors = PmxDraw.GetSelectedAnchorIndices( true );
                    SkeletonView.RemoveAnchors( anchors, false );
                    ea.Anchor = true;
                }
                // 連結体削除
                if ( jointSelectCount > 0 )
                {
                    // Each kind's indices are read from the selection just before its removal.
                    int[] joints = PmxDraw.GetSelectedIndices( PMXDraw.SelectObjectType.Joint, true );
                    PmxEditor.PmxEdit.RemoveJoints( pmx, joints );
                    ea.Joint = true;
                }

                // 剛体削除
                if ( bodySelectCount > 0 )
                {
                    int[] bodys = PmxDraw.GetSelectedIndices( PMXDraw.SelectObjectType.Body, true );
                    PmxEditor.PmxEdit.RemoveBodys( pmx, bodys );
                    ea.Body = true;
                }

                // ボーン削除
                if ( boneSelectCount > 0 )
                {
                    int[] bones = PmxDraw.GetSelectedIndices( PMXDraw.SelectObjectType.Bone, true );
                    PmxEditor.PmxEdit.RemoveBones( pmx, bones, true );

                    ea.Bone = true;
                }

                // 表示更新
                PmxDraw.UpdateModel();
                // After the model update, the handle is hidden, the selection of each removed kind
                // is reset with index -1 so it holds no indices of deleted objects, and the view
                // is redrawn.
                PmxDraw.HideHandle( false );
                if ( ea.Bone ) PmxDraw.SetSelectedIndex( PMXDraw.SelectObjectType.Bone, -1, true );
                if ( ea.Body ) PmxDraw.SetSelectedIndex( PMXDraw.SelectObjectType.Body, -1, true );
                if ( ea.Joint ) PmxDraw.SetSelectedIndex( PMXDraw.SelectObjectType.Joint, -1, true );
                if ( ea.Anchor ) PmxDraw.SetSelectedIndex( PMXDraw.SelectObjectType.AnchorVertex, -1, true );
                PmxDraw.UpdateDraw();

                // The bone, body and joint update flags are set even when only some of those kinds
                // were removed.
                PmxDraw.SetUpdateTypeFlag( PMXDraw.UpdateType.Bone, true );
                PmxDraw.SetUpdateTypeFlag( PMXDraw.UpdateType.Body, true );
                PmxDraw.SetUpdateTypeFlag( PMXDraw.UpdateType.Joint, true );
            }
            catch ( Exception )
            {
            }
        }
        #endregion

        #region CmCtrl_BoneFace

        // IKボーンを作成 (選択先頭がIKボーン)
        private void MenuItem_Bone_CreateIK_Click( object sender, EventArgs e )
        {
            try
            {
                // Turns the selected bone chain into links of the one selected IK bone.
                if ( PmxDraw == null || PmxDraw.Pmx == null ) return;

                int[] indices = PmxDraw.GetSelectedIndices( PMXDraw.SelectObjectType.Bone, true );
                // At least two bones are needed: the IK bone plus at least one other.
                if ( indices.Length <= 1 ) return;

                PmxLib.Pmx pmx = ( PmxLib.Pmx )PmxDraw.Pmx;
                List<int> ikSelect = new List<int>();
                int ikIndex = -1;

                // Collects every selected bone with the IK flag; exactly one is allowed.
                for ( int idx = 0; idx < indices.Length; idx++ )
                {
                    int index = indices[idx];
                    if ( pmx.BoneList[index].GetFlag( PmxBone.BoneFlags.IK ) )
                    {
                        ikSelect.Add( index );
                    }
                }
                // errorMes holds the error text in the two failure branches and the confirmation
                // question when there is exactly one IK bone.
                bool isError = false;
                string errorMes = "";

                //エラーチェック
                if ( ikSelect.Count <= 0 )
                {
                    isError = true;
                    errorMes = "選択ボーンにはIKボーンが含まれていません.";
                }
                else if ( ikSelect.Count > 1 )
                {
                    isError = true;
                    errorMes = "IKボーンは1つだけ選択してください.";
                }
                else
                {
                    ikIndex = ikSelect[0];
                    errorMes = "選択ボーン列からIKを作成しますか？";
                }
                if ( isError )
                {
                    MessageBox.Show( errorMes, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                    return;
                }

                // The model changes only after the user confirms.
                if ( MessageBox.Show( errorMes, "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes )
                {
                    return;
                }

                // Among the selected bones that are visible and not the IK bone, the one closest
                // to the IK bone becomes the target, and the rest become links. Squared distance
                // gives the same ordering as true distance. With the IK bone at the origin and
                // candidates at (0,1,0) and (0,3,0), the squared distances 1 and 9 make the first
                // one the target. Ties keep the earlier bone because the comparison is strict.
                List<int> ikBoneSelect = new List<int>();
                int ikTarget = -1;
                float targetDis = float.MaxValue;
                Vector3 ikTargetPos = pmx.BoneList[ikIndex].Position;
                for ( int idx = 0; idx < indices.Length; idx++ )
                {
                    int index = indices[idx];
                    if ( index != ikIndex && pmx.BoneList[index].GetFlag( PmxBone.BoneFlags.Visible ) )
                    {
                        float dis = Vector3.DistanceSquared( pmx.BoneList[index].Position, ikTargetPos );
                        if ( dis < targetDis )
                        {
                            targetDis = dis;
                            ikTarget = index;
                        }
                        ikBoneSelect.Add( index );
                    }
                }

                // No visible candidate means no target; the handler returns before undo, so the
                // model is unchanged.
                if ( ikTarget < 0 ) return;
                // The target is removed from the candidates, so it is never also a link.
                ikBoneSelect.Remove( ikTarget );
                
                // The link order comes from PmxLib.CP.SortIndexForRemove applied to the remaining
                // candidates.
                int[] boneSelect = PmxLib.CP.SortIndexForRemove( ikBoneSelect.ToArray() );
                // If the target was the only visible candidate, no links remain; returning here
                // keeps the angle division below from dividing by zero.
                if ( boneSelect.Length == 0 ) return;

                // Bone values are saved before the IK bone is overwritten.
                m_undoManager.SetUndo( PmxEditor.LegacyUndoType.BoneValue, 0 );

                // IK生成
                PmxBone ikBone = pmx.BoneList[ikIndex];
                // Any existing target and links on this IK bone are replaced, not merged.
                ikBone.IK.Target = ikTarget;
			    ikBone.IK.LinkList.Clear();
                // Iteration count and per-step angle limit scale with link count. With 3 links:
                // LoopCount = 6, Angle = 90/3 = 30 degrees in radians. Zero links cannot reach
                // here because of the guard above.
                ikBone.IK.LoopCount = boneSelect.Length * 2;
			    // boneSelect.Length is at least 1 here, so the angle division stays finite.
			    ikBone.IK.Angle = Q.D2R( 90f / boneSelect.Length );
                // Link i gets bone boneSelect[i], and its angle limits are set by
                // SetPmxIKAngleFromName from that bone's name.
                for ( int i = 0; i < boneSelect.Length; i++ )
                {
                    ikBone.IK.LinkList.Add( new PmxIK.IKLink() { Bone = boneSelect[i] } );
                    PmxEditor.PmxConvert.SetPmxIKAngleFromName( ikBone.IK.LinkList[i], pmx.BoneList[boneSelect[i]].Name );
                }

                // Bone and IK update flags are set so the changed chain is recomputed.
                PmxDraw.UpdateModel_Group( new PMXDraw.UpdatedEventArgs() { Bone = true } );
                PmxDraw.SetUpdateTypeFlag( PMXDraw.UpdateType.Bone, true );
                PmxDraw.SetUpdateTypeFlag( PMXDraw.UpdateType.IK, true );
                MessageBox.Show( "IKを追加作成しました.", "結果", MessageBoxButtons.OK );
            }
            catch ( Exception )
            {
            }
        }
        #endregion

        #region CmCtrl_Body

        // 剛体作成 (ボーン)
        private void MenuItem_CreateBody_Bone_Click( object sender, EventArgs e )
        {
            try
            {
                // Adds bodies of the Static mode type (bone-following) to the selected bones.
                if ( PmxDraw == null || PmxDraw.Pmx == null ) return;

                int[] indices = PmxDraw.GetSelectedIndices( PMXDraw.SelectObjectType.Bone, true );
                if ( indices.Length == 0 )
                {
                    return;
                }
                if ( MessageBox.Show( "選択中のボーンに基礎剛体(ボーン追従)を設置します.よろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes )
                {
                    return;
                }

                // Body undo is recorded with argument -1, as in the other creation commands here.
                m_undoManager.SetUndo( PmxEditor.LegacyUndoType.BodyValue, -1 );
                // The last argument comes from the menu check
                // MenuItem_CreateBodyJoint_NotUnVisible, which all four creation commands share.
                PmxEditor.CE.AddBaseBody( ( PmxLib.Pmx )PmxDraw.Pmx, indices, PmxBody.ModeType.Static, 0, MenuItem_CreateBodyJoint_NotUnVisible.Checked );
                PmxDraw.UpdateModel_Group( new PMXDraw.UpdatedEventArgs() { Body = true } );
                PmxDraw.SetUpdateTypeFlag( PMXDraw.UpdateType.Body, true );
            }
            catch ( Exception )
            {
            }
        }

        // 剛体作成 (計算式)
        private void MenuItem_CreateBody_Calc_Click( object sender, EventArgs e )
        {
            try
            {
                // Same flow as the bone-following command, but with Dynamic as the body mode.
                if ( PmxDraw == null || PmxDraw.Pmx == null ) return;

                int[] indices = PmxDraw.GetSelectedIndices( PMXDraw.SelectObjectType.Bone, true );
                if ( indices.Length == 0 )
                {
                    return;
                }
                if ( MessageBox.Show( "選択中のボーンに基礎剛体(物理演算)を設置します.よろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes )
                {
                    return;
                }

                m_undoManager.SetUndo( PmxEditor.LegacyUndoType.BodyValue, -1 );
                PmxEditor.CE.AddBaseBody( ( PmxLib.Pmx )PmxDraw.Pmx, indices, PmxBody.ModeType.Dynamic, 0, MenuItem_CreateBodyJoint_NotUnVisible.Checked );
                PmxDraw.UpdateModel_Group( new PMXDraw.UpdatedEventArgs() { Body = true } );
                PmxDraw.SetUpdateTypeFlag( PMXDraw.UpdateType.Body, true );
            }
            catch ( Exception )
            {
            }
        }

        // 連結子作成
        private void MenuItem_CreateJoint_Click( object sender, EventArgs e )
        {
            try
            {
                // Creates joints for the selected bones without adding bodies.
                if ( PmxDraw == null || PmxDraw.Pmx == null ) return;

                int[] indices = PmxDraw.GetSelectedIndices( PMXDraw.SelectObjectType.Bone, true );
                if ( indices.Length == 0 )
                {
                    return;
                }
                if ( MessageBox.Show( "選択中のボーンに基礎Jointを設置します.よろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes )
                {
                    return;
                }

                // Only joint data is saved, since no body is added.
                m_undoManager.SetUndo( PmxEditor.LegacyUndoType.JointValue, -1 );
                PmxEditor.CE.AddBaseJoint( ( PmxLib.Pmx )PmxDraw.Pmx, indices, MenuItem_CreateBodyJoint_NotUnVisible.Checked );
                PmxDraw.UpdateModel_Group( new PMXDraw.UpdatedEventArgs() { Joint = true } );
                PmxDraw.SetUpdateTypeFlag( PMXDraw.UpdateType.Joint, true );
            }
            catch ( Exception )
            {
            }
        }

        // 剛体作成 (計算式剛体 + 連結)
        private void MenuItem_CreateBodyJoint_Click( object sender, EventArgs e )
        {
            try
            {
                // Adds bodies and connecting joints in one operation.
                if ( PmxDraw == null || PmxDraw.Pmx == null ) return;

                int[] indices = PmxDraw.GetSelectedIndices( PMXDraw.SelectObjectType.Bone, true );
                if ( indices.Length == 0 )
                {
                    return;
                }
                if ( MessageBox.Show( "選択中のボーンに基礎剛体及び連結Jointを設置します.よろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes )
                {
                    return;
                }

                // Both buffers are recorded in one SetUndo, so a single undo removes both the
                // bodies and the joints.
                m_undoManager.SetUndo( new PmxEditor.LegacyUndoBuffer[] {
                        m_undoManager.ConvertUndoBuffer( PmxEditor.LegacyUndoType.BodyValue, -1 ),
                        m_undoManager.ConvertUndoBuffer( PmxEditor.LegacyUndoType.JointValue, -1 ) } );
                PmxEditor.CE.AddBaseBodyWithJoint( ( PmxLib.Pmx )PmxDraw.Pmx, indices, PmxBody.ModeType.Dynamic, 0, MenuItem_CreateBodyJoint_NotUnVisible.Checked );
                // Both the body and joint flags are set in the update and the update-type flags,
                // since both lists changed.
                PmxDraw.UpdateModel_Group( new PMXDraw.UpdatedEventArgs() { Body = true, Joint = true } );
                PmxDraw.SetUpdateTypeFlag( PMXDraw.UpdateType.Body, true );
                PmxDraw.SetUpdateTypeFlag( PMXDraw.UpdateType.Joint, true );
            }
            catch ( Exception )
            {
            }
        }
        #endregion

        #region Transform

        // ポス固定(相対)
        private void SetObjectPos_Guid( bool x, bool y, bool z )
        {
            // Passes the axis flags to SetGuidPos with mode 0; the only difference from
            // SetObjectPos_GuidPos is that first argument.
            SetGuidPos( 0, x, y, z );
        }

        // ポス固定(基準ボーン)
        private void SetObjectPos_GuidPos( bool x, bool y, bool z )
        {
            // Same as SetObjectPos_Guid, but with mode 1.
            SetGuidPos( 1, x, y, z );
        }
        #endregion
    }
    #endregion
}
