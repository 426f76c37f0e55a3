/*
 * Holds a script's settings and code texts as public fields, and saves them to or loads them from
 * XML through XmlSerializer; loading a missing file gives null.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace PESystemPlugin.CSScript
{
    [Serializable]
    public class CSScriptData
    {
        public string ScriptType = "CS2";
        public float CompilerVersion = 4;
        public string UsingText = "";
        public string[] ReferenceAssemblies;
        public bool EnableHeader = true;
        public bool EnableFooter = true;
        public bool EnableCPluginMode = true;
        public string FullCodeText;
        public string CodeText;
        public string CodeHeader;
        public string CodeFooter;
        public string CodeHeader_CPugin;
        public string CodeFooter_CPugin;
        public int ActivePages;

        internal static void SerializeScriptData(string path, CSScriptData data)
        {
            XmlSerializer xs = new XmlSerializer(typeof(CSScriptData));

            // FileMode.Create overwrites any existing file at the path.
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                xs.Serialize(fs, data);
                fs.Close();
            }
        }

        internal static CSScriptData DeSerializeScriptData(string path)
        {
            // A missing path returns null instead of throwing, so callers must check the result.
            if (File.Exists(path) == false)
                return null;

            XmlSerializer xs = new XmlSerializer(typeof(CSScriptData));

            // Loading through XmlDocument with a null XmlResolver stops external resources from
            // being resolved while parsing, and PreserveWhitespace keeps whitespace nodes from the
            // file.
            XmlDocument xd = new XmlDocument() { PreserveWhitespace = true, XmlResolver = null };
            xd.Load(path);
            XmlNodeReader xr = new XmlNodeReader(xd.DocumentElement);

            CSScriptData scriptData = (CSScriptData)xs.Deserialize(xr);

            return scriptData;
        }

        /// <summary>
        /// Filter string for file dialogs, made of label and pattern pairs separated by '|'.
        /// </summary>
        public static string ExtFilter = "csXml (*.cx)|*.cx|xmlファイル (*.xml)|*.xml|txtファイル (*.txt)|*.txt|すべてのファイル (*.*)|*.*";
    }
}
