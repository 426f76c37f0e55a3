/*
 * Holds one static path string, which is empty rather than null until something assigns it.
 */
using System.Windows.Forms;

namespace PmxEditor
{
    static class CommonParameterS
    {
        /// <summary>toon.txt のファイルパス</summary>
        public static string ToonPath { get; set; }

        static CommonParameterS()
        {
            ToonPath = "";
        }
    }
}
