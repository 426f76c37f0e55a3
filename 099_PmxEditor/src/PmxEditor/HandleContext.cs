/*
 * Wraps a context menu built in InitializeComponent, exposing the strip through DropMenu and
 * letting callers check or clear its mode items together.
 */
using System.Windows.Forms;

namespace PmxEditor {
    partial class HandleContext : UserControl {

        public ContextMenuStrip DropMenu => this.cmHandleMode;

        public HandleContext() { this.InitializeComponent(); }

        /// <summary>
        /// Sets Checked on the eleven mode items only; MenuItem_Invisible and the 状態 submenu items
        /// keep their state, so calling this with false and then checking one item leaves exactly
        /// one mode checked.
        /// </summary>
        public void SetAllChecked(bool flag) {
            this.MenuItem_MRS_Move.Checked = flag;
            this.MenuItem_MRS_Rotate.Checked = flag;
            this.MenuItem_MRS_Scale.Checked = flag;
            this.MenuItem_Move.Checked = flag;
            this.MenuItem_Rotate.Checked = flag;
            this.MenuItem_Rotate_Org.Checked = flag;
            this.MenuItem_Scale.Checked = flag;
            this.MenuItem_Scale_Org.Checked = flag;
            this.MenuItem_UbMove.Checked = flag;
            this.MenuItem_UbMoveA.Checked = flag;
            this.MenuItem_UbMoveB.Checked = flag;
        }
    }
}
