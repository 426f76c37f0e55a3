/*
 * Keeps the editor's list boxes in step with what is selected in the 3D view, and also handles
 * soft-body material selection, the save-version menu and disposal. Each MultiSelect_ method asks
 * PmxView.PmxDraw for the selected indices of one object type, writes them into the matching list,
 * and puts the first index in that type's jump box. The shared m_listEventSkip flag is set while
 * the lists are written and cleared in finally. MultiSelectList is an event handler that runs the
 * five list updates in turn; all of these methods swallow exceptions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// PmxEditorのメインウィンドウ
    /// </summary>
    internal partial class PmxForm : Form, IPXPmxConnector, IPEPmdConnector, PEPlugin.Form.IPEFormConnector
    {
        #region 選択補助
        public void SetSoftBody_SelectMaterial()
        {
            // Does nothing unless the material-selector checkbox is ticked, so the view is only
            // restricted on request.
            if (!chkSoftBody_MaterialSelector.Checked) return;

            // For example, combo index 3 maps to material 2.
            int elem = cmbSoftBody_Material.SelectedIndex - 1; //先頭の[]ですれ違うので-1.

            // Only a valid material index reaches the view, so an out-of-range combo choice
            // changes nothing.
            if (CP.InRange(Pmx.MaterialList, elem))
            {
                int[] indices = new int[] { elem };
                PmxView.SelectView.SetShowState(PmxViewForm.PmxViewSelector.VertexShowType.Material, indices, true);
            }
        }
        #endregion 選択補助

        #region 相互選択
        private void MultiSelect_VertexList()
        {
            try
            {
                m_listEventSkip = true;

                int[] indices = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Vertex, true);

                // An empty selection leaves the list and jump box as they were, rather than
                // clearing them.
                if (indices.Length > 0)
                {
                    SetSelectedIndices(lstVertex, indices);
                    txtVertex_Jump.Text = indices[0].ToString();
                }
            }
            catch (Exception) { }
            finally { m_listEventSkip = false; }
        }

        private void MultiSelect_FaceList()
        {
            try
            {
                m_listEventSkip = true;

                int[] indices = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Face, true);
                if (indices.Length > 0)
                {
                    // Face results come three entries per triangle, so one slot is reserved per
                    // triple.
                    List<int> selected_face = new List<int>(indices.Length / 3);
                    for (int i = 0; i < indices.Length; i += 3)
                    {
                        // Only the first entry of each triple is used, divided by 3: entries
                        // 6,7,8,12,13,14 yield faces 2 and 4.
                        selected_face.Add(indices[i] / 3);
                    }

                    SetSelectedIndices(lstFace, selected_face.ToArray());
                    // The jump box shows the face of the first triple, matching the first item
                    // written to the list.
                    txtFace_Jump.Text = (indices[0] / 3).ToString();
                }

            }
            catch (Exception) { }
            finally { m_listEventSkip = false; }
        }

        private void MultiSelect_BoneList()
        {
            try
            {
                m_listEventSkip = true;

                int[] indices = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Bone, true);

                // Same pattern as the vertex list, here for bones.
                if (indices.Length != 0)
                {
                    SetSelectedIndices(lstBone, indices);
                    txtBone_Jump.Text = indices[0].ToString();
                }
            }
            catch (Exception) { }
            finally { m_listEventSkip = false; }
        }

        private void MultiSelect_BodyList()
        {
            try
            {
                m_listEventSkip = true;

                int[] indices = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Body, true);

                // Same pattern, here for bodies.
                if (indices.Length != 0)
                {
                    SetSelectedIndices(lstBody, indices);
                    txtBody_Jump.Text = indices[0].ToString();
                }
            }
            catch (Exception) { }
            finally { m_listEventSkip = false; }
        }

        private void MultiSelect_JointList()
        {
            try
            {
                m_listEventSkip = true;

                int[] indices = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Joint, true);

                // Same pattern, here for joints.
                if (indices.Length != 0)
                {
                    SetSelectedIndices(lstJoint, indices);
                    txtJoint_Jump.Text = indices[0].ToString();
                }
            }
            catch (Exception) { }
            finally { m_listEventSkip = false; }
        }

        /// <summary>
        /// The order is fixed: vertices, faces, bones, bodies, then joints.
        /// </summary>
        private void MultiSelectList(object sender, EventArgs e)
        {
            try
            {
                m_listEventSkip = true;

                MultiSelect_VertexList();
                MultiSelect_FaceList();
                MultiSelect_BoneList();
                MultiSelect_BodyList();
                MultiSelect_JointList();
            }
            catch (Exception) { }
            finally { m_listEventSkip = false; }
        }
        #endregion 相互選択

        #region setting_view
        /// <summary>
        /// Builds one handler per menu item; each closure captures its own ver.
        /// </summary>
        private EventHandler Event_SaveVersion(PmxSaveVersion ver)
        {
            return (sender, e) =>
            {
                try
                {
                    // Sets the static save version on PmxLib.Pmx, so it affects every later save,
                    // not just this form.
                    PmxLib.Pmx.SaveVersion = ver;
                    // All three checks are cleared and then only the matching one is set, so the
                    // menu behaves like a radio group; a value outside the three cases leaves none
                    // checked.
                    MenuItem_SaveVersion_Auto.Checked = false;
                    MenuItem_SaveVersion_20.Checked = false;
                    MenuItem_SaveVersion_21.Checked = false;
                    switch (ver)
                    {
                        case PmxSaveVersion.Auto: MenuItem_SaveVersion_Auto.Checked = true; break;
                        case PmxSaveVersion.p2: MenuItem_SaveVersion_20.Checked = true; break;
                        case PmxSaveVersion.p2_1: MenuItem_SaveVersion_21.Checked = true; break;
                    }
                }
                catch (Exception) { }
            };
        }
        #endregion setting_view

        #region このフォームがDisposeされるときに呼び出される関数
        protected override void Dispose(bool disposing)
        {
            // FormDispose runs first and on every call, whether disposing is true or false; only
            // the components container depends on disposing.
            FormDispose();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion このフォームがDisposeされるときに呼び出される関数
    }
}
