/*
 * Asks which plugin to use. The caller fills the list with Initialize, shows the form as a dialog,
 * and reads SelectedIndex, which points into the same list it passed in.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Info;

namespace PmxEditor
{
    /// <summary>
    /// Asks which of several import or export plugins for one file extension to use. Each line
    /// shows the plugin's caption and its DLL; SelectedIndex is the chosen line (-1 for none).
    /// </summary>
    internal class ImExportSelectForm : Form
    {
        private ListBox m_list;
        private Button m_ok;
        private Button m_cancel;

        public ImExportSelectForm()
        {
            Text = "プラグインの選択";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 200);

            m_list = new ListBox();
            m_list.SetBounds(8, 8, 344, 148);
            // Setting DialogResult on a form shown as a dialog closes it. A double-click on empty
            // space, with nothing selected, is ignored.
            m_list.DoubleClick += (sender, e) =>
            {
                if (m_list.SelectedIndex >= 0)
                {
                    DialogResult = DialogResult.OK;
                }
            };

            m_ok = new Button();
            m_ok.Text = "OK";
            // OK closes the dialog whatever the selection is. With an empty list SelectedIndex
            // stays -1, so the caller must check it.
            m_ok.DialogResult = DialogResult.OK;
            m_ok.SetBounds(196, 166, 75, 24);

            m_cancel = new Button();
            m_cancel.Text = "キャンセル";
            m_cancel.DialogResult = DialogResult.Cancel;
            m_cancel.SetBounds(277, 166, 75, 24);

            Controls.Add(m_list);
            Controls.Add(m_ok);
            Controls.Add(m_cancel);
            // Enter acts as OK and Escape acts as cancel.
            AcceptButton = m_ok;
            CancelButton = m_cancel;
        }

        public int SelectedIndex
        {
            get { return m_list.SelectedIndex; }
        }

        public void Initialize(List<PluginInfo<IPEImportPlugin>> infos)
        {
            m_list.Items.Clear();
            foreach (var info in infos)
            {
                // One line per plugin, in list order, so a line's index is the index into infos.
                m_list.Items.Add(info.Module.Caption + " (" + Path.GetFileName(info.AssemblyPath) + ")");
            }
            if (m_list.Items.Count > 0)
            {
                // The first line is selected in advance, so OK without a click returns 0.
                m_list.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The export counterpart. It fills and preselects the list in the same way.
        /// </summary>
        public void Initialize(List<PluginInfo<IPEExportPlugin>> infos)
        {
            m_list.Items.Clear();
            foreach (var info in infos)
            {
                m_list.Items.Add(info.Module.Caption + " (" + Path.GetFileName(info.AssemblyPath) + ")");
            }
            if (m_list.Items.Count > 0)
            {
                m_list.SelectedIndex = 0;
            }
        }
    }
}
