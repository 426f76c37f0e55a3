/*
 * Watches one file with a FileSystemWatcher and passes its notifications on as three events, with
 * this object as the sender. SetSyncFile throws away any earlier watcher and builds a new one.
 * Enable is stored separately, so it can be set before or after a file is chosen, and each new
 * watcher starts in that state. Dispose drops all subscribers before releasing the watcher.
 */
using System;
using System.IO;

namespace PmxEditor
{
    /// <summary>
    /// 指定ファイルの更新/名前変更/削除の監視(FileSystemWatcher)
    /// </summary>
    public class FileUpdateSync : IDisposable
    {
        /// <summary> ファイル更新時 </summary>
        public event EventHandler Updated;

        /// <summary> ファイル名変更時 </summary>
        public event EventHandler Renamed;

        /// <summary> ファイル削除時 </summary>
        public event EventHandler Deleted;

        /// <summary> 監視ファイルが削除されたら監視を止める </summary>
        public bool IsStopAtRemoveFile { get; set; }

        private FileSystemWatcher m_watcher;
        /// <summary>
        /// The remembered enable state. It starts false, so no events are raised until Enable is
        /// set to true.
        /// </summary>
        private bool m_enable;

        /// <summary> 監視の有効/無効 </summary>
        public bool Enable
        {
            get { return m_enable; }
            set
            {
                m_enable = value;
                if (m_watcher != null) m_watcher.EnableRaisingEvents = value;
            }
        }

        public FileUpdateSync()
        {
        }

        public FileUpdateSync(string path)
        {
            SetSyncFile(path);
        }

        /// <summary>
        /// 監視ファイルを設定する
        /// </summary>
        public void SetSyncFile(string path)
        {
            ReleaseSync();
            string full = Path.GetFullPath(path);
            // The directory and the name filter both come from the full path, so a relative path
            // is resolved against the current directory at the time of this call.
            m_watcher = new FileSystemWatcher(Path.GetDirectoryName(full), Path.GetFileName(full));
            m_watcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.Size;
            m_watcher.Changed += (sender, e) =>
            {
                if (Updated != null) Updated(this, e);
            };
            // A file that is created again under the watched name is reported as Updated, exactly
            // like a change.
            m_watcher.Created += (sender, e) =>
            {
                if (Updated != null) Updated(this, e);
            };
            m_watcher.Renamed += (sender, e) =>
            {
                if (Renamed != null) Renamed(this, e);
            };
            m_watcher.Deleted += (sender, e) =>
            {
                // This only turns off event raising; the watcher object stays. Setting Enable to
                // true later turns it back on.
                if (IsStopAtRemoveFile) m_watcher.EnableRaisingEvents = false;
                if (Deleted != null) Deleted(this, e);
            };
            m_watcher.EnableRaisingEvents = m_enable;
        }

        /// <summary>
        /// 監視を解除する
        /// </summary>
        public void ReleaseSync()
        {
            if (m_watcher != null)
            {
                m_watcher.EnableRaisingEvents = false;
                // The watcher is disabled before it is disposed. Nulling the field makes a second
                // ReleaseSync or Dispose do nothing.
                m_watcher.Dispose();
                m_watcher = null;
            }
        }

        public void Dispose()
        {
            Updated = null;
            Renamed = null;
            Deleted = null;
            ReleaseSync();
        }
    }
}
