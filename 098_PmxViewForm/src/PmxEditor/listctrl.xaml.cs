/*
 * WPF user control code-behind that exposes its listBox1 element through the ListBox property.
 */
using System.Windows;
using System.Windows.Controls;

namespace PmxEditor
{
    /// <summary>
    /// キー割り当てウインドウのリスト部
    /// </summary>
    partial class ListCtrl : UserControl
    {
        public ListBox ListBox { get { return listBox1; } }

        public ListCtrl()
        {
            this.InitializeComponent();
        }
    }
}
