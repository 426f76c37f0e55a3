/*
 * Reads the program's command line. A .pmd or .pmx argument becomes the model file and a .vmd
 * argument becomes the motion file. Arguments starting with - or / are checked as switches, and
 * only fxc sets a flag. GetToonPath separately reads a Shift_JIS text file and returns its first
 * non-comment line as a path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace PmxEditor
{
    class DeviceInitializeParameter
    {
        /// <summary>
        /// 起動パラメータ "/fxc" が指定されているか
        /// </summary>
        public bool EffectCompile;
    }


    static class CheckBootParameter
    {
        public static DeviceInitializeParameter GetBootParameter(ref string bootModelFile, ref string boolVmdFile)
        {
            // Environment.GetCommandLineArgs includes the program's own path as its first element;
            // the file checks below look only for .pmd, .pmx and .vmd.
            return CheckBootParameter.GetBootParameter(Environment.GetCommandLineArgs(), ref bootModelFile, ref boolVmdFile);
        }
        public static DeviceInitializeParameter GetBootParameter(string[] args, ref string bootModelFile, ref string bootVmdFile)
        {
            DeviceInitializeParameter dip = new DeviceInitializeParameter();
            // Only the model path is reset; bootVmdFile keeps the caller's value when no .vmd
            // argument is given. If several arguments match, the last one wins.
            bootModelFile = "";

            if (args.Length != 0)
            {
                // 「起動時の引数」でモデル指定があるかどうかを見てみる
                // さらにパラメータのチェック
                int siz = args.Length;
                List<string> snt = new List<string>();
                for (int i = 0; i < siz; i++)
                {
                    string ss = args[i].Trim();
                    string ext = Path.GetExtension(ss).ToLower();
                    // The extension check and the switch check are independent, so one argument
                    // can count as both a file and a switch.
                    if (!String.IsNullOrEmpty(ext))
                    {
                        if (ext == ".pmd" || ext == ".pmx")
                        {
                            bootModelFile = ss;
                        }
                        else if (ext == ".vmd")
                        {
                            bootVmdFile = ss;
                        }
                    }
                    if (!String.IsNullOrEmpty(ss))
                    {
                        char ch = ss[0];
                        // /- の付いていないのは無視する（出力ファイルと混同して見分けるのが面倒なので）
                        if (ch == '-' || ch == '/')
                        {
                            snt.Add(ss);
                        }
                    }
                }
                if (snt.Count > 0)
                {
                    CheckParameterString(snt.ToArray(), ref dip);
                }
            }
            return dip;
        }

        private static void CheckParameterString(string[] args, ref DeviceInitializeParameter ip)
        {
            // Reset first, so EffectCompile ends true only when a matching switch is in this list.
            ip.EffectCompile = false;
            if (args != null && args.Length != 0)
            {
                int cnt = args.Length;
                for (int i = 0; i < cnt; i++)
                {
                    string ss = args[i].Trim().ToLower();

                    // Matching uses the trimmed, lower-cased text, so /FXC and -Fxc also match.
                    if (ss == "-fxc" || ss == "/fxc")
                    {
                        // エフェクトを強制的にコンパイルし直す
                        ip.EffectCompile = true;
                    }
                }
            }
        }

        public static string GetToonPath()
        {
            string file = CommonPath.ToonPath;
            string toon = "";
            if (File.Exists(file))
            {
                // コメントだけを読み飛ばす
                string[] text = File.ReadAllLines(file, Encoding.GetEncoding("shift_jis"));
                int siz = text.Length;
                for (int i = 0; i < siz; i++)
                {
                    string ss = text[i].Trim();
                    if (ss.Length <= 0)
                    {
                        continue;
                    }
                    // Lines starting with ; are comments. The first line that is neither blank nor
                    // a comment is taken as the path, and the rest of the file is ignored.
                    if (ss.Length>0 && ss[0] == ';')
                    {
                        continue;
                    }
                    toon = ss;
                    break;
                }
            }
            // A relative path is resolved against the application's startup folder. An empty
            // result means the file was missing or had no usable line.
            if (toon != "" && !Path.IsPathRooted(toon))
            {
                toon = Application.StartupPath + @"\" + toon;
            }
            return toon;
        }
    }
}
