/*
 * Reads a UTF-8 text file into an array of colors. Each line is split into fields by CE.SplitCSV,
 * and the first three fields are parsed as red, green and blue. Lines with fewer than three fields
 * are skipped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace PmxEditor
{
    /// <summary>
    /// 色定義ファイルの読み込み (1行に R,G,B)
    /// </summary>
    static class ColorLoader
    {
        public static Color[] LoadColors(string path)
        {
            var list = new List<Color>();
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] items = CE.SplitCSV(line);
                if (items == null || items.Length < 3) continue;
                // Extra fields are ignored; for example, "255,128,0" gives orange. A non-integer
                // field makes int.Parse throw, and a value outside 0..255 makes FromArgb throw.
                list.Add(Color.FromArgb(int.Parse(items[0]), int.Parse(items[1]), int.Parse(items[2])));
            }
            return list.ToArray();
        }
    }
}
