using System.Windows.Forms;

namespace SDXLib
{
    /// <summary>
    /// Direct3D の描画先にする PictureBox（ダブルバッファなし）
    /// <para>PictureBox は既定でダブルバッファ描画するため、デバイスが描いた画面をその背景で上書きしないように切る。</para>
    /// </summary>
    class SingleBufferedPictureBox : PictureBox
    {
        public SingleBufferedPictureBox()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.DoubleBuffer, false);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.Opaque, true);
        }
    }
}
