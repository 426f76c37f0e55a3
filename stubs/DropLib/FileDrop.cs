// Stand-in for the outside library DropLib (not part of this project): drops a file onto another
// program's window the way the shell does when a file is dragged there (WM_DROPFILES).
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DropLib
{
    /// <summary>
    /// Sends one file to a window as a shell file drop. The drop does not depend on the number
    /// given to the constructor.
    /// </summary>
    class FileDrop
    {
        private const uint WM_DROPFILES = 0x0233;
        private const uint GMEM_MOVEABLE = 0x0002;
        private const uint GMEM_ZEROINIT = 0x0040;

        // DROPFILES: DWORD pFiles; POINT pt; BOOL fNC; BOOL fWide
        private const int DropFilesSize = 20;

        public FileDrop(int id)
        {
        }

        /// <summary>
        /// Posts WM_DROPFILES with the path to the window hWnd. The receiving window frees the
        /// memory (DragFinish); it is freed here only when the post fails.
        /// </summary>
        public void Drop(int hWnd, string path)
        {
            // file list: the path, its terminating null and the null ending the list (UTF-16)
            byte[] files = Encoding.Unicode.GetBytes(path + "\0\0");
            IntPtr h = GlobalAlloc(GMEM_MOVEABLE | GMEM_ZEROINIT, (UIntPtr)(uint)(DropFilesSize + files.Length));
            if (h == IntPtr.Zero)
                return;

            IntPtr p = GlobalLock(h);
            Marshal.WriteInt32(p, 0, DropFilesSize);    // pFiles
            Marshal.WriteInt32(p, 4, 0);                // pt.x
            Marshal.WriteInt32(p, 8, 0);                // pt.y
            Marshal.WriteInt32(p, 12, 0);               // fNC
            Marshal.WriteInt32(p, 16, 1);               // fWide
            Marshal.Copy(files, 0, p + DropFilesSize, files.Length);
            GlobalUnlock(h);

            if (!PostMessage(new IntPtr(hWnd), WM_DROPFILES, h, IntPtr.Zero))
                GlobalFree(h);
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr GlobalAlloc(uint uFlags, UIntPtr dwBytes);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr GlobalLock(IntPtr hMem);

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GlobalUnlock(IntPtr hMem);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr GlobalFree(IntPtr hMem);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
    }
}
