/*
 * Scans the three assembly cache folders under the Windows system root for DLLs. It loads each one
 * to read its identity and builds a deduplicated list of assembly records, sorted by simple name.
 * CheckAssembly must run first because it fills the three file arrays; until then AssemblyCount
 * reports 0 and EnumAssemblies returns null. EnumAssemblies then walks the arrays in the order
 * GAC, GAC_MSIL, GAC_32 and calls an optional progress callback for each file. It stores the
 * sorted result in AssemblyData and also returns it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using System.Reflection;

namespace PESystemPlugin.CSScript
{
    class GACEnumHelper
    {
        /// <summary>
        /// Filled by CheckAssembly and null before that; any path containing "Microsoft.DirectX"
        /// has already been removed from it.
        /// </summary>
        string[] m_gacFiles;
        string[] m_gac32Files;
        string[] m_gacMsilFiles;

        /// <summary>
        /// 走査済みアセンブリ情報
        /// </summary>
        public GACDataType[] AssemblyData;

        public struct GACDataType
        {
            /// <summary>
            /// The values name the cache folder the DLL was found in, not a culture string.
            /// </summary>
            public enum CultureType
            {
                GAC = 0,
                GAC_MSIL = 1,
                GAC_32 = 2,
            }

            public CultureType Culture;
            public string Location;
            public string DllName;
            public string FullName;
            public string Name;
            public Version Version;

            /// <summary>
            /// Returns the simple name, which is the text shown wherever the record is displayed as
            /// a string.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// アセンブリ数. 未初期化時は 0.
        /// </summary>
        public int AssemblyCount
        {
            get
            {
                if (m_gacFiles == null || m_gac32Files == null || m_gacMsilFiles == null)
                    return 0;

                // Counts every file found, including files that later fail to load or turn out to
                // be duplicates, so it can be larger than AssemblyData.Length.
                return m_gacFiles.Length + m_gac32Files.Length + m_gacMsilFiles.Length;
            }
        }

        /// <summary>
        /// GACを走査してアセンブリのリストを作成する
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.List<GACDataType> EnumAssemblies(Action<int> loopProc)
        {
            if (m_gacFiles == null || m_gac32Files == null || m_gacMsilFiles == null)
                return null;

            List<GACDataType> gacList = new System.Collections.Generic.List<GACEnumHelper.GACDataType>();
            // Keyed by full assembly name, so the same identity found in another folder is
            // skipped; the stored index is never read back.
            Dictionary<string, int> nameTable = new Dictionary<string, int>();

            // The call order decides which copy of a duplicate is kept: a full name found in GAC
            // beats the same name in GAC_MSIL, and GAC_MSIL beats GAC_32.
            SetGacData(m_gacFiles, GACDataType.CultureType.GAC, gacList, nameTable, loopProc);
            SetGacData(m_gacMsilFiles, GACDataType.CultureType.GAC_MSIL, gacList, nameTable, loopProc);
            SetGacData(m_gac32Files, GACDataType.CultureType.GAC_32, gacList, nameTable, loopProc);

            // ソートしておく
            gacList.Sort(delegate(GACDataType a, GACDataType b)
            {
                return string.Compare(a.Name, b.Name);
            });

            // AssemblyDataにgacList内容をセット
            AssemblyData = gacList.ToArray();

            return gacList;
        }

        /// <summary>
        /// GACの情報取得
        /// </summary>
        /// <returns></returns>
        public int CheckAssembly()
        {
            // With SystemRoot set to C:\Windows this gives C:\Windows\assembly; Directory.GetFiles
            // throws if any of the three folders is missing, and the exception reaches the caller.
            string dir = Environment.ExpandEnvironmentVariables("%SystemRoot%") + "\\assembly";

            string gacPath = dir + "\\GAC";
            string gacMsilPath = dir + "\\GAC_MSIL";
            string gac32Path = dir + "\\GAC_32";

            string[] gac = Directory.GetFiles(gacPath, "*.dll", SearchOption.AllDirectories);
            m_gac32Files = Directory.GetFiles(gac32Path, "*.dll", SearchOption.AllDirectories);
            m_gacMsilFiles = Directory.GetFiles(gacMsilPath, "*.dll", SearchOption.AllDirectories);

            // GAC内のMicrosoft.DirecXは除外
            List<string> gacTmpList = new List<string>(gac.Length);
            string dxString = "Microsoft.DirectX";
            // This is a substring test on the whole path, so a matching folder name anywhere in
            // the path also excludes the file; it applies only to the GAC folder.
            for (int i = 0; i < gac.Length; i++)
                if (gac[i].Contains(dxString) == false)
                    gacTmpList.Add(gac[i]);
            m_gacFiles = gacTmpList.ToArray();

            return m_gacFiles.Length + m_gac32Files.Length + m_gacMsilFiles.Length;
        }

        /// <summary>
        /// Loads each file with Assembly.LoadFrom into the current application domain, copies its
        /// identity into a record, and appends the record unless its full name is already in
        /// nameTable. The callback index restarts at 0 for each of the three calls.
        /// </summary>
        private void SetGacData(string[] files, GACDataType.CultureType cul, List<GACDataType> gacList, Dictionary<string, int> nameTable, Action<int> loopProc)
        {
            int count = files.Length;
            for (int i = 0; i < count; i++)
            {
                string dllPath = files[i];

                // Fires before the load attempt, so it runs once per file even when loading fails.
                if (loopProc != null)
                    loopProc(i);

                try
                {
                    //
                    // アセンブリの取得
                    //
                    Assembly ass = Assembly.LoadFrom(dllPath);


                    GACDataType tmpData = new GACDataType();
                    tmpData.Culture = cul;
                    tmpData.Location = ass.Location;
                    tmpData.DllName = Path.GetFileName(ass.Location);
                    tmpData.FullName = ass.FullName;
                    tmpData.Name = ass.GetName().Name;
                    // Clone gives each record its own Version instance instead of sharing the one
                    // from the loaded assembly name.
                    tmpData.Version = (Version)ass.GetName().Version.Clone();

                    if (nameTable.ContainsKey(tmpData.FullName) == false)
                    {
                        gacList.Add(tmpData);
                        nameTable.Add(tmpData.FullName, gacList.Count - 1);
    
                    }

                    ass = null;
                }
                catch (Exception)
                {
                    // 格納されているアセンブリが適切でない場合例外が発生する．
                }

            }
        }

    }
}
