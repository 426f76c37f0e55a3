using System;
using System.Windows.Forms;
using PmxEditor;
using SlimDX;

namespace PmxViewForm
{
    partial class PmxViewEdit
    {
        // FrameAxis用クラス : 軸フレームの状態とUIの同期
        private partial class VFrameAxis
        {
            #region 描画側の変更 -> UI

            public void draw_UpdatedVFrameAxis(object sender, EventArgs e)
            {
                // 表示中の軸を保持 (軸入力の確定時に他の軸として使う)
                axis_x = draw.VFrameAxis.X;
                axis_y = draw.VFrameAxis.Y;
                axis_z = draw.VFrameAxis.Z;
                SetVectorToCtrl(axis_x, Owner.txtVAxisX_X, Owner.txtVAxisX_Y, Owner.txtVAxisX_Z);
                SetVectorToCtrl(axis_y, Owner.txtVAxisY_X, Owner.txtVAxisY_Y, Owner.txtVAxisY_Z);
                SetVectorToCtrl(axis_z, Owner.txtVAxisZ_X, Owner.txtVAxisZ_Y, Owner.txtVAxisZ_Z);
            }

            public void draw_UpdatedVFrameOrg(object sender, EventArgs e)
            {
                SetVectorToCtrl(draw.VFrameOrg, Owner.txtVAxisOrg_X, Owner.txtVAxisOrg_Y, Owner.txtVAxisOrg_Z);
            }

            public void draw_EnableVFrameChanged(object sender, EventArgs e)
            {
                Owner.chkVAxisEnable.Checked = draw.EnableVFrame;
            }

            public void draw_VFrameHandleSyncChanged(object sender, EventArgs e)
            {
                Owner.chkVAxisSyncHandle.Checked = draw.VFrameHandleSync;
            }

            public void draw_VFrameFromSelectedChanged(object sender, EventArgs e)
            {
                EVFrameFromSelectedChange();
            }

            public void draw_VFrameAxisUIModeChanged(object sender, EventArgs e)
            {
                // 描画側へ送り返さない
                try
                {
                    // Setting SelectedIndex raises the combo's change event right away. The flag
                    // is raised around it so that handler does not write the mode back to the draw
                    // side, and finally lowers it even if the index is rejected.
                    Owner.m_initFlag = true;
                    Owner.cmbVAxisVisibleType.SelectedIndex = draw.VFrameAxisUIMode;
                }
                finally { Owner.m_initFlag = false; }
            }

            public void draw_VFrameSelected_Bone_Changed(object sender, EventArgs e)
            {
                EVFrameBoneAxisTypeChange();
            }

            public void EVFrameFromSelectedChange()
            {
                // The two radios are exclusive, so checking one clears the other and only one of
                // them reflects VFrameFromSelected.
                if (draw.VFrameFromSelected)
                    Owner.rdVAxis2_Selected.Checked = true;
                else
                    Owner.rdVAxis1_Val.Checked = true;
            }

            public void EVFrameBoneAxisTypeChange()
            {
                var t = draw.VFrameSelected_Bone;
                // Each item is checked only when t matches it, so one of the five is checked for a
                // known type. Any other value leaves all five unchecked.
                Owner.MenuItem_VAxis_BoneAxis_Cmp.Checked = t == PMXDrawEdit.VFrameSelected_BoneType.Cmp;
                Owner.MenuItem_VAxis_BoneAxis_To.Checked = t == PMXDrawEdit.VFrameSelected_BoneType.To;
                Owner.MenuItem_VAxis_BoneAxis_Parent.Checked = t == PMXDrawEdit.VFrameSelected_BoneType.Parent;
                Owner.MenuItem_VAxis_BoneAxis_Fix.Checked = t == PMXDrawEdit.VFrameSelected_BoneType.Fix;
                Owner.MenuItem_VAxis_BoneAxis_Local.Checked = t == PMXDrawEdit.VFrameSelected_BoneType.Local;
            }

            #endregion

            #region UI -> 描画側

            // ボーン選択時の軸の種類を設定するイベントを作成する
            public EventHandler BST(PMXDrawEdit.VFrameSelected_BoneType type)
            {
                // The type is captured per call, so each menu item needs its own handler from BST.
                return (sender, e) =>
                {
                    draw.SetVFrameSelected_Bone(type);
                };
            }

            // Enter で apply / Shift+Enter で rev を実行して軸を更新するイベントを作成する
            public KeyEventHandler Editable(Action apply, Action rev)
            {
                return (sender, e) =>
                {
                    // Only Return acts. Other keys fall through to the text box as normal typing.
                    if (e.KeyCode != Keys.Return) return;
                    if (e.Shift) rev();
                    else apply();
                    // The axis refresh runs after either branch, so Enter and Shift+Enter both
                    // show their result in the same way.
                    draw.UpdateVFrameAxis(true);
                };
            }

            Vector3 GetAxisCtrl(TextBox x, TextBox y, TextBox z)
            {
                // A ref argument must be definitely assigned first, hence Zero. GetVectorToCtrl
                // then overwrites all three components.
                Vector3 v = Vector3.Zero;
                GetVectorToCtrl(x, y, z, ref v);
                return v;
            }

            // X軸 : XY軸面基準 | Z算出後 Y再計算
            public void Apply_VAxisX()
            {
                Vector3 x = GetAxisCtrl(Owner.txtVAxisX_X, Owner.txtVAxisX_Y, Owner.txtVAxisX_Z);
                // The fixed axis is axis_y as cached by the last draw_UpdatedVFrameAxis, not the Y
                // text boxes. Edits in the Y boxes that were never confirmed are ignored.
                draw.VFrameAxis.SetAxisXY(ref x, ref axis_y);
            }

            // X軸 : XZ軸面基準
            public void Apply_VAxisX_Rev()
            {
                Vector3 x = GetAxisCtrl(Owner.txtVAxisX_X, Owner.txtVAxisX_Y, Owner.txtVAxisX_Z);
                draw.VFrameAxis.SetAxisZX(ref axis_z, ref x, true);
            }

            // Y軸 : YZ軸面基準 | X算出後 Z再計算
            public void Apply_VAxisY()
            {
                Vector3 y = GetAxisCtrl(Owner.txtVAxisY_X, Owner.txtVAxisY_Y, Owner.txtVAxisY_Z);
                draw.VFrameAxis.SetAxisYZ(ref y, ref axis_z);
            }

            // Y軸 : XY軸面基準
            public void Apply_VAxisY_Rev()
            {
                Vector3 y = GetAxisCtrl(Owner.txtVAxisY_X, Owner.txtVAxisY_Y, Owner.txtVAxisY_Z);
                draw.VFrameAxis.SetAxisXY(ref axis_x, ref y, true);
            }

            // Z軸 : ZX軸面基準 | Y算出後 X再計算
            public void Apply_VAxisZ()
            {
                Vector3 z = GetAxisCtrl(Owner.txtVAxisZ_X, Owner.txtVAxisZ_Y, Owner.txtVAxisZ_Z);
                draw.VFrameAxis.SetAxisZX(ref z, ref axis_x);
            }

            // Z軸 : YZ軸面基準
            public void Apply_VAxisZ_Rev()
            {
                Vector3 z = GetAxisCtrl(Owner.txtVAxisZ_X, Owner.txtVAxisZ_Y, Owner.txtVAxisZ_Z);
                draw.VFrameAxis.SetAxisYZ(ref axis_y, ref z, true);
            }

            // 軸原点 : Enter で確定
            public void Apply_VAxisOrg(object sender, KeyEventArgs e)
            {
                if (e.KeyCode != Keys.Return) return;
                // The origin is read straight from the boxes, so a box that does not parse sets
                // that component to 0.
                draw.VFrameOrg = GetAxisCtrl(Owner.txtVAxisOrg_X, Owner.txtVAxisOrg_Y, Owner.txtVAxisOrg_Z);
                draw.UpdateVFrameOrg(true);
            }

            // コピー値を軸に設定するイベントを作成する (Shift押下で固定軸と算出軸を反転)
            public EventHandler VCopy(Action<Vector3, bool> set)
            {
                return (sender, e) =>
                {
                    try
                    {
                        Vector3 v = PmxVectorCopy.State.GetValue_Vector3();
                        set(v, (Control.ModifierKeys & Keys.Shift) == Keys.Shift);
                        draw.UpdateVFrameAxis(true);
                    }
                    catch (Exception)
                    {
                        // エラー回避
                    }
                };
            }

            // X軸 : Y軸=Y方向に固定 / Z軸を算出 (Shift : Z軸=Z方向に固定 / Y軸を算出)
            public void VCopy_X(Vector3 v, bool shift)
            {
                // The partner axis is a fixed world unit vector, not the current frame axis. A
                // copied vector is therefore combined with world Y or Z whatever the frame
                // currently looks like.
                Vector3 y = Vector3.UnitY;
                Vector3 z = Vector3.UnitZ;
                if (shift) draw.VFrameAxis.SetAxisZX(ref z, ref v, true);
                else draw.VFrameAxis.SetAxisXY(ref v, ref y);
            }

            // Y軸 : Z軸=Z方向に固定 / X軸を算出 (Shift : X軸=X方向に固定 / Z軸を算出)
            public void VCopy_Y(Vector3 v, bool shift)
            {
                Vector3 z = Vector3.UnitZ;
                Vector3 x = Vector3.UnitX;
                if (shift) draw.VFrameAxis.SetAxisXY(ref x, ref v, true);
                else draw.VFrameAxis.SetAxisYZ(ref v, ref z);
            }

            // Z軸 : X軸=X方向に固定 / Y軸を算出 (Shift : Y軸=Y方向に固定 / X軸を算出)
            public void VCopy_Z(Vector3 v, bool shift)
            {
                Vector3 x = Vector3.UnitX;
                Vector3 y = Vector3.UnitY;
                if (shift) draw.VFrameAxis.SetAxisYZ(ref y, ref v, true);
                else draw.VFrameAxis.SetAxisZX(ref v, ref x);
            }

            #endregion
        }
    }
}
