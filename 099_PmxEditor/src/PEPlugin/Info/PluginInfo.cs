/*
 * Finds plugin classes inside DLL files by reflection and wraps each one with its assembly path,
 * full class name and folder relative to the plugin folder. FindPlugins gathers every DLL under
 * the plugin folder, sorts the paths and passes each one to FindPlugin. FindPlugin loads the
 * assembly, keeps public, non-abstract classes that implement the named interface, and can build
 * an instance through CreateInstance into Module. A DLL that fails to load is reported in a
 * message box, and the scan goes on with the next file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PEPlugin.Info
{
    /// <summary>
    /// プラグイン情報.
    /// </summary>
    /// <typeparam name="T">プラグインインターフェイス</typeparam>
    internal class PluginInfo<T> : PluginInfoBase
    {
        /// <summary>
        /// プラグインのインスタンス
        /// </summary>
        public T Module { get; private set; }

        /// <summary>
        /// プライベートコンストラクタ
        /// </summary>
        /// <param name="path">DLLのあるパス</param>
        /// <param name="cls">名前空間.クラス名</param>
        /// <param name="subFolder">プラグインフォルダから相対的な位置</param>
        private PluginInfo(string path, string cls, string subFolder = "")
            : base(path, cls, subFolder) { }

        /// <summary>
        /// プラグインを検出する
        /// </summary>
        /// <param name="dllPath">検出するプラグイン</param>
        /// <param name="pluginFolder">プラグインフォルダのパス. プラグイン相対パスの取得で使用する</param>
        /// <param name="interfaceName">型情報(インターフェース名. namespace+.+型名)</param>
        /// <param name="createInstance">見つけたらアセンブリからインスタンスを生成する場合はtrue, そうでなければfalse</param>
        /// <returns>検出したプラグインたち</returns>
        public static PluginInfo<T>[] FindPlugin(string dllPath, string pluginFolder, string interfaceName, bool createInstance = true)
        {
            // A null or empty path returns an empty array before Assembly.LoadFrom is ever
            // reached.
            if (string.IsNullOrEmpty(dllPath))
            {
                return new PluginInfo<T>[] { };
            }

            // Declared outside the try so the catch path still returns whatever was added before
            // the failure.
            var plugins = new List<PluginInfo<T>>();
            try
            {
                //ファイルからアセンブリをロードする
                Assembly assem = Assembly.LoadFrom(dllPath);
                //プラグインフォルダからの相対位置
                string directory = Path.GetDirectoryName(dllPath);
                // Worked example: pluginFolder "C:\P" and a DLL at "C:\P\A\B\x.dll" give
                // "C:\P\A\B", which becomes "A\B" with no leading separator.
                directory = directory.Replace(pluginFolder + "\\", "");      // + "\\" を入れないとプラグインがすべて同じ階層に来てしまう
                // Covers a DLL lying directly in the plugin folder: its directory equals
                // pluginFolder with no trailing separator and becomes "".
                directory = directory.Replace(pluginFolder, "");
                
                //アセンブリ内の型を取り出す
                foreach (Type t in assem.GetTypes())
                {
                    // GetInterface matches by interface name only; the cast to T happens later, in
                    // CreateInstance.
                    if (t.IsClass &&                            //クラスであり
                        t.IsPublic &&                           //公開されていて
                        t.IsAbstract == false &&                //抽象クラスでなく
                        t.GetInterface(interfaceName) != null   //指定したインターフェイスを実装している
                        )
                    {
                        // Each matching type gets its own entry, so one DLL can yield several
                        // plugins.
                        PluginInfo<T> plugin = new PluginInfo<T>(dllPath, t.FullName, directory);
                        if (createInstance)
                        {
                            // An exception thrown while creating the instance lands in the catch
                            // below and ends the scan of this DLL.
                            plugin.CreateInstance();
                        }
                        plugins.Add(plugin);
                    }
                }
            }
            catch (Exception e)
            {
                // Builds the message from the file name, a blank line, then the failure details.
                string text = Path.GetFileName(dllPath) + " の読み込みに失敗しました." + Environment.NewLine + Environment.NewLine;
                // GetTypes throws ReflectionTypeLoadException, and its LoaderExceptions hold the
                // individual type-load failures, one message line each.
                if (e is ReflectionTypeLoadException)
                {
                    foreach (var v in (e as ReflectionTypeLoadException).LoaderExceptions)
                    {
                        text += v.Message + Environment.NewLine;
                    }
                }
                else
                {
                    text += e.Message;
                }
                // The exception is shown and not rethrown, so the caller gets the partial array
                // and FindPlugins carries on with later files.
                MessageBox.Show(text, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            return plugins.ToArray();
        }
        /// <summary>
        /// プラグインを検出する
        /// </summary>
        /// <param name="pluginFolder">プラグインフォルダのパス</param>
        /// <param name="interfaceName">型情報(インターフェース名. namespace+.+型名)</param>
        /// <returns>検出したプラグインたち</returns>
        public static PluginInfo<T>[] FindPlugins(string pluginFolder, string interfaceName)
        {
            List<PluginInfo<T>> plugins = new List<PluginInfo<T>>();

            // The search is recursive, so DLLs in subfolders are found and their relative folder
            // is recorded in FindPlugin.
            string[] files = Directory.GetFiles(pluginFolder, "*.dll", SearchOption.AllDirectories);
            if (files.Length > 0)
            {
                var list = new List<string>(files);
                // Sorting the paths fixes the plugin order, whatever order the file system
                // returns.
                list.Sort();
                files = list.ToArray();
            }

            int c = files.Length;
            for (int i = 0; i < c; i++)
            {
                string dllPath = files[i];

                // Instances are always created here; FindPlugin handles errors per DLL, so one
                // broken file does not stop the loop.
                PluginInfo<T>[] infos = FindPlugin(dllPath, pluginFolder, interfaceName, true);
                plugins.AddRange(infos);
            }
            return plugins.ToArray();
        }

        /// <summary>
        /// プラグインアセンブリからインスタンスを生成して<see cref="PluginInfo&lt;T&gt;.Module"/>にセットする
        /// </summary>
        public void CreateInstance()
        {
            // Loads the assembly by its stored path, creates ClassName with its parameterless
            // constructor and casts the object to T.
            Module = (T)Assembly.LoadFrom(AssemblyPath).CreateInstance(ClassName);
        }
    }
}
