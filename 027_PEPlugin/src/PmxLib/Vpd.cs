using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// Pose text (.vpd):
    /// <code>
    /// Vocaloid Pose Data file
    ///
    /// model.osm;      // parent file name
    /// 2;              // bone count
    ///
    /// Bone0{name
    ///   x,y,z;        // translation
    ///   x,y,z,w;      // rotation quaternion
    /// }
    ///
    /// Morph0{name
    ///   value;        // weight
    /// }
    /// </code>
    /// Text after // is a comment. Numbers use '.' as decimal point.
    /// </summary>
    public class Vpd
    {
        public class PoseData
        {
            public string BoneName = "";
            public Vector3 Translation = new Vector3(0f, 0f, 0f);
            public Quaternion Rotation = new Quaternion(0f, 0f, 0f, 1f);

            public PoseData()
            {
            }

            public PoseData(string name, Quaternion rotation, Vector3 translation)
            {
                this.BoneName = name;
                this.Rotation = rotation;
                this.Translation = translation;
            }
        }

        public class MorphData
        {
            public string MorphName = "";
            public float Value;

            public MorphData()
            {
            }

            public MorphData(string name, float value)
            {
                this.MorphName = name;
                this.Value = value;
            }
        }

        private const string Header = "Vocaloid Pose Data file";
        private const string ModelExt = ".osm";

        /// <summary>
        /// Model name; written as the parent file name "name.osm".
        /// </summary>
        public string ModelName = "";
        public List<PoseData> PoseList = new List<PoseData>();
        public List<MorphData> MorphList = new List<MorphData>();
        /// <summary>
        /// Write the morph blocks too (the extended layout). Without it only bones are written,
        /// as in the original layout. On by default.
        /// </summary>
        public bool Extend = true;

        /// <summary>
        /// True when the text starts with the pose header line.
        /// </summary>
        public static bool IsVpdText(string text)
        {
            if (string.IsNullOrEmpty(text)) return false;
            return text.TrimStart('\uFEFF', ' ', '\t', '\r', '\n').StartsWith(Header, StringComparison.Ordinal);
        }

        /// <summary>
        /// Reads pose text into this object (replacing its lists). Returns false, leaving the lists
        /// empty, when the header is missing or a block cannot be read.
        /// </summary>
        public bool FromText(string text)
        {
            this.PoseList.Clear();
            this.MorphList.Clear();
            if (!IsVpdText(text)) return false;

            // Lines without comments and blanks; the header is the first of them.
            var lines = new List<string>();
            foreach (var raw in text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n'))
            {
                string line = raw;
                int c = line.IndexOf("//", StringComparison.Ordinal);
                if (c >= 0) line = line.Substring(0, c);
                line = line.Trim();
                if (line.Length > 0) lines.Add(line);
            }

            try
            {
                int i = 1;
                // Parent file name, then the bone count (the blocks themselves are counted).
                if (i < lines.Count && !IsBlockStart(lines[i]))
                {
                    string name = lines[i].TrimEnd(';').Trim();
                    if (name.EndsWith(ModelExt, StringComparison.OrdinalIgnoreCase))
                        name = name.Substring(0, name.Length - ModelExt.Length);
                    this.ModelName = name;
                    i++;
                }
                if (i < lines.Count && !IsBlockStart(lines[i])) i++;

                while (i < lines.Count)
                {
                    string line = lines[i];
                    int brace = line.IndexOf('{');
                    if (brace < 0) throw new FormatException(line);
                    string kind = line.Substring(0, brace);
                    string name = line.Substring(brace + 1);
                    if (kind.StartsWith("Bone", StringComparison.Ordinal))
                    {
                        float[] t = ParseNumbers(lines[i + 1], 3);
                        float[] q = ParseNumbers(lines[i + 2], 4);
                        this.PoseList.Add(new PoseData(name, new Quaternion(q[0], q[1], q[2], q[3]), new Vector3(t[0], t[1], t[2])));
                        i += 3;
                    }
                    else if (kind.StartsWith("Morph", StringComparison.Ordinal))
                    {
                        float[] v = ParseNumbers(lines[i + 1], 1);
                        this.MorphList.Add(new MorphData(name, v[0]));
                        i += 2;
                    }
                    else
                    {
                        throw new FormatException(line);
                    }
                    if (i >= lines.Count || lines[i] != "}") throw new FormatException(name);
                    i++;
                }
            }
            catch (Exception ex)
            {
                if (!(ex is FormatException || ex is ArgumentOutOfRangeException || ex is OverflowException)) throw;
                this.PoseList.Clear();
                this.MorphList.Clear();
                return false;
            }
            return true;
        }

        /// <summary>
        /// The pose as text (lines end with CR LF).
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            string nl = "\r\n";
            sb.Append(Header).Append(nl);
            sb.Append(nl);
            sb.Append(this.ModelName).Append(ModelExt).Append(";\t\t// 親ファイル名").Append(nl);
            sb.Append(this.PoseList.Count.ToString(CultureInfo.InvariantCulture)).Append(";\t\t\t\t// 総ポーズボーン数").Append(nl);
            sb.Append(nl);
            for (int i = 0; i < this.PoseList.Count; i++)
            {
                var p = this.PoseList[i];
                sb.Append("Bone").Append(i.ToString(CultureInfo.InvariantCulture)).Append("{").Append(p.BoneName).Append(nl);
                sb.Append("  ").Append(F(p.Translation.X)).Append(",").Append(F(p.Translation.Y)).Append(",").Append(F(p.Translation.Z))
                    .Append(";\t\t\t\t// trans x,y,z").Append(nl);
                sb.Append("  ").Append(F(p.Rotation.X)).Append(",").Append(F(p.Rotation.Y)).Append(",").Append(F(p.Rotation.Z)).Append(",").Append(F(p.Rotation.W))
                    .Append(";\t\t// Quaternion x,y,z,w").Append(nl);
                sb.Append("}").Append(nl);
                sb.Append(nl);
            }
            if (this.Extend)
            {
                for (int i = 0; i < this.MorphList.Count; i++)
                {
                    var m = this.MorphList[i];
                    sb.Append("Morph").Append(i.ToString(CultureInfo.InvariantCulture)).Append("{").Append(m.MorphName).Append(nl);
                    sb.Append("  ").Append(F(m.Value)).Append(";\t\t\t\t// weight").Append(nl);
                    sb.Append("}").Append(nl);
                    sb.Append(nl);
                }
            }
            return sb.ToString();
        }

        private static bool IsBlockStart(string line)
        {
            return line.IndexOf('{') >= 0;
        }

        private static string F(float v)
        {
            return v.ToString("0.000000", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "a,b,c;" → count numbers.
        /// </summary>
        private static float[] ParseNumbers(string line, int count)
        {
            string[] parts = line.TrimEnd(';').Split(',');
            if (parts.Length != count) throw new FormatException(line);
            var ret = new float[count];
            for (int i = 0; i < count; i++)
            {
                ret[i] = float.Parse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            return ret;
        }
    }
}
