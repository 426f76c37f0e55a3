/*
 * Watches the texture files a PMX model's materials reference and re-raises change, rename and
 * delete notifications with the indices of the materials that use each file. SetPMX drops any
 * previous watchers and collects each material's texture, sphere and non-system toon paths. It
 * groups them by full path into one UpdateObject per distinct path, then attaches a FileUpdateSync
 * to each. FileUpdateSync events are forwarded to Updated, Renamed and Deleted. Dispose clears
 * those subscribers and disposes every watcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PmxLib;
using System.IO;

namespace PmxEditor
{
    /// <summary>
    /// Pmxのテクスチャがファイルシステム上で更新されたことの通知処理
    /// PmxEditorの外部でテクスチャが更新されたときにMeshを再読込するために使用する
    /// Pmxの保存と名づけて保存が発生したときはUpdateManagerを再作成する
    /// </summary>
    class TexFileUpdateManager : IDisposable
    {
        public event EventHandler<TexUpdateEventArgs> Updated;

        public event EventHandler<TexUpdateEventArgs> Renamed;

        public event EventHandler<TexUpdateEventArgs> Deleted;

        /// <summary>
        /// The getter reports only the first watcher's state and returns false when there are no
        /// textures. The setter applies the value to every watcher that exists.
        /// </summary>
        public bool Enable
        {
            get
            {
                return TexList.Count > 0 && TexList[0].UpdateSync != null && TexList[0].UpdateSync.Enable;
            }
            set
            {
                if (TexList.Count > 0)
                {
                    for (int i = 0; i < TexList.Count; i++)
                    {
                        if(TexList[i].UpdateSync != null) TexList[i].UpdateSync.Enable = value;
                    }
                }
            }
        }

        /// <summary>
        /// Path別更新オブジェクトリスト
        /// </summary>
        public List<UpdateObject> TexList { get; private set; }

        public class TexUpdateEventArgs : EventArgs
        {
            /// <summary>
            /// 更新が発生したテクスチャパスを使用しているマテリアルのインデックス
            /// </summary>
            public int[] MaterialIndices { get; set; }

            /// <summary>
            /// SetEvent never fills this, so subscribers receive the empty array the constructor
            /// sets.
            /// </summary>
            public int[] ToonIndices { get; set; }

            /// <summary>
            /// 更新が発生したパス
            /// </summary>
            public string TexPath { get; set; }

            public TexUpdateEventArgs()
            {
                MaterialIndices = new int[] { };
                ToonIndices = new int[] { };
                TexPath = "";
            }
        }

        /// <summary>
        /// テクスチャパスごとの更新オブジェクト
        /// </summary>
        public class UpdateObject
        {
            /// <summary>
            /// テクスチャパス
            /// </summary>
            public string TexPath { get; set; }

            /// <summary>
            /// パスに対応した更新オブジェクト
            /// </summary>
            public FileUpdateSync UpdateSync { get; set; }

            /// <summary>
            /// 使用マテリアルインデックス
            /// </summary>
            public List<int> UpdateMaterialList { get; private set; }

            /// <summary>
            /// 通常テクスチャである
            /// </summary>
            public bool IsTex { get; set; }

            /// <summary>
            /// スフィアテクスチャである
            /// </summary>
            public bool IsSphere { get; set; }

            /// <summary>
            /// トゥーンテクスチャである
            /// </summary>
            public bool IsToon { get; set; }

            public UpdateObject()
            {
                UpdateMaterialList = new List<int>();
                IsTex = false;
                IsSphere = false;
                IsToon = false;
            }
        }

        public TexFileUpdateManager()
        {
            TexList = new List<UpdateObject>();
        }

        /// <summary>
        /// Can be called again for a new model, because ReleaseSync first disposes and removes
        /// every watcher from the previous call.
        /// </summary>
        public void SetPMX(PmxS pmx)
        {
            ReleaseSync();

            // Relative material paths are joined to the model file's directory with a backslash.
            string dir = Path.GetDirectoryName(pmx.FilePath) + "\\";
            Dictionary<string, int> pathTable = new Dictionary<string, int>();
            // Gets or creates the entry for an exact path string and records the material index on
            // it, so paths that differ only in case or separators get separate entries. Example:
            // material 2 using a.png as both texture and sphere adds 2 twice to one entry and sets
            // both IsTex and IsSphere.
            Action<string, int, bool, bool> addLambda = (texPath, ix, isSph, isToon) =>
            {
                UpdateObject obj = null;
                if (!pathTable.ContainsKey(texPath))
                {
                    obj = new UpdateObject() { TexPath = texPath };
                    TexList.Add(obj);
                    pathTable.Add(texPath, TexList.Count - 1);
                }
                else
                {
                    obj = TexList[pathTable[texPath]];
                }

                if(obj != null)
                {
                    obj.UpdateMaterialList.Add(ix);
                    // Flags build up across calls; within a single call the toon flag takes
                    // precedence over the sphere flag.
                    if (isToon) obj.IsToon = true;
                    else if (isSph) obj.IsSphere = true;
                    else obj.IsTex = true;
                }
            };

            for (int i = 0; i < pmx.MaterialList.Count; i++)
            {
                string tex = pmx.MaterialList[i].Tex;
                if(!string.IsNullOrEmpty(tex))
                {
                    if (!Path.IsPathRooted(tex)) tex = dir + tex;
                    if(!string.IsNullOrEmpty(tex))
                    {
                        addLambda(tex, i, false, false);
                    }
                }

                tex = pmx.MaterialList[i].Sphere;
                if (!string.IsNullOrEmpty(tex))
                {
                    if (!Path.IsPathRooted(tex)) tex = dir + tex;
                    if (!string.IsNullOrEmpty(tex))
                    {
                        addLambda(tex, i, true, false);
                    }
                }

                tex = pmx.MaterialList[i].Toon;
                // Toon names that SystemToon recognizes as built-in are not watched.
                if (!string.IsNullOrEmpty(tex) && !SystemToon.IsSystemToon(tex))
                {
                    if (!Path.IsPathRooted(tex)) tex = dir + tex;
                    if (!string.IsNullOrEmpty(tex))
                    {
                        addLambda(tex, i, false, true);
                    }
                }
            }

            // Watchers are created only after all materials are scanned, so each entry's material
            // list is complete before its events can fire.
            for (int i = 0; i < TexList.Count; i++)
            {
                SetEvent(TexList[i]);
            }
        }

        /// <summary>
        /// イベント型へリンクする
        /// </summary>
        private void SetEvent(UpdateObject obj)
        {
            // Builds fresh arguments for each notification from the entry's path and a copy of its
            // material indices.
            Func<UpdateObject, TexUpdateEventArgs> getUpdateArgs = (UpdateObject obj2) =>
            {
                return new TexUpdateEventArgs { TexPath = obj2.TexPath, MaterialIndices = obj.UpdateMaterialList.ToArray() };
            };

            obj.UpdateSync = new FileUpdateSync(obj.TexPath);

            obj.UpdateSync.Updated += (sender, e) =>
            {
                try
                {
                    // Subscriber exceptions are caught here so they don't propagate back into
                    // FileUpdateSync. The sender passed on is the one FileUpdateSync supplied.
                    if (Updated != null) Updated(sender, getUpdateArgs(obj));
                }
                catch (Exception) { }
            };

            obj.UpdateSync.Renamed += (sender, e) =>
            {
                try
                {
                    if (Renamed != null) Renamed(sender, getUpdateArgs(obj));
                }
                catch (Exception) { }
            };

            obj.UpdateSync.Deleted += (sender, e) =>
            {
                try
                {
                    if (Deleted != null) Deleted(sender, getUpdateArgs(obj));
                }
                catch (Exception) { }
            };
        }

        /// <summary>
        /// Disposes each watcher and sets it to null before clearing the list, so Enable reads
        /// false afterwards.
        /// </summary>
        private void ReleaseSync()
        {
            for (int i = 0; i < TexList.Count; i++)
            {
                UpdateObject obj = TexList[i];
                if(obj != null && obj.UpdateSync != null)
                {
                    obj.UpdateSync.Dispose();
                    obj.UpdateSync = null;
                }
            }
            TexList.Clear();
        }

        /// <summary>
        /// イベントの開放
        /// </summary>
        public void ReleaseEvents()
        {
            Deleted = null;
            Renamed = null;
            Updated = null;
        }

        /// <summary>
        /// Subscribers are cleared first, and the watchers are disposed after that.
        /// </summary>
        public void Dispose()
        {
            ReleaseEvents();
            ReleaseSync();
        }
    }
}
