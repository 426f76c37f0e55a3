/*
 * Dialog that lists every morph choice as a check box and adds shortcut clicks for bulk selection.
 * The constructor builds the controls, then collects each CheckBox sitting directly in the form's
 * Controls into CheckBoxs, which the plugin reads after the dialog closes. A click with Ctrl or
 * Shift held sets every box at once, and a click while the right mouse button is reported pressed
 * sets all boxes sharing the clicked box's Tag.
 */
using System;
using System.Windows.Forms;

public sealed partial class Form1 : System.Windows.Forms.Form
{
        
    public Form1()
    {
        // Must run before initEvent, since the scan there only sees controls already added to
        // Controls.
        this.InitializeComponent();
             
        initEvent();
    }

    /// <summary>
    /// Filled in Controls order, and null until the constructor has run initEvent.
    /// </summary>
    public System.Collections.Generic.List<System.Windows.Forms.CheckBox> CheckBoxs = null;

    private void initEvent()
    {
        CheckBoxs = new System.Collections.Generic.List<System.Windows.Forms.CheckBox>();

        foreach (System.Windows.Forms.Control ctrl in this.Controls)
        {
            System.Windows.Forms.CheckBox cb = ctrl as CheckBox;
            if (cb != null)
            {
                cb.Click += new EventHandler(toSelect);
                CheckBoxs.Add(cb);
            }
        }

    }

    public void toSelect(object sender, EventArgs e)
    {
        System.Windows.Forms.CheckBox cb = (System.Windows.Forms.CheckBox)sender;

        // Modifier keys take priority over the mouse-button check; with neither held, this handler
        // does nothing further.
        if (((System.Windows.Forms.Control.ModifierKeys) & (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)) != 0)
        {
            toggleAll();
        }
        else if ((MouseButtons & System.Windows.Forms.MouseButtons.Right) == (MouseButtons.Right))
        {
            toggleSameTag(cb);
        }

    }

    public void toggleAll()
    {
        // If any box is unchecked, all become checked; only when every box is already checked do
        // they all become unchecked. For example, 25 of 26 checked gives all checked.
        bool select = false;

        foreach (System.Windows.Forms.CheckBox cb in CheckBoxs)
        {
            if (!cb.Checked)
            {
                select = true;
                break;
            }
        }

        foreach (System.Windows.Forms.CheckBox cb in CheckBoxs)
        {
            cb.Checked = select;
        }

    }

    public void toggleSameTag(System.Windows.Forms.CheckBox cb)
    {
        int sameTagCount = 0;
        int nonChkCount = 0;

        foreach (System.Windows.Forms.CheckBox cbx in CheckBoxs)
        {
            object tag = ((System.Windows.Forms.CheckBox)cb).Tag;
            object tagCbx = ((System.Windows.Forms.CheckBox)cbx).Tag;

            // Tags are compared with object ==, which compares references, so string tags match
            // only when they are the same instance.
            if (tag == tagCbx)
            {
                sameTagCount ++;
                if (!cbx.Checked)
                {
                    nonChkCount += 1;
                }

            }
        }

        // True unless every box in the group is unchecked. With 3 boxes sharing a tag and 1
        // unchecked, 1 != 3, so all 3 become checked; with all 3 unchecked, 3 == 3, so they stay
        // unchecked.
        bool chk = nonChkCount != sameTagCount;

        foreach (System.Windows.Forms.CheckBox cbx in CheckBoxs)
        {
            if (cb != null && cbx != null)
            {
                object tag = ((System.Windows.Forms.CheckBox)cb).Tag;
                object tagCbx = ((System.Windows.Forms.CheckBox)cbx).Tag;

                if (tag == tagCbx)
                {
                    cbx.Checked = chk;
                }
            }
        }
    }
}
