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
                // 空行は飛ばす. 読めない値は0
                if (string.IsNullOrEmpty(line.Trim())) continue;
                string[] items = CE.SplitCSV(line);
                if (items == null || items.Length < 3) continue;
                int r = 0, g = 0, b = 0;
                int.TryParse(items[0], out r);
                int.TryParse(items[1], out g);
                int.TryParse(items[2], out b);
                list.Add(Color.FromArgb(r, g, b));
            }
            return list.ToArray();
        }
    }
}
