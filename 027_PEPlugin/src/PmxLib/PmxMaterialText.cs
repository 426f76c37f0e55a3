/*
 * Converts a PmxMaterial to and from the line-based text described below. ToText writes the header
 * and then one Key=value line per section in MaterialType order. FromText checks the header with
 * IsMaterialText and collects the key/value pairs into a dictionary. It then parses every value
 * into closures and runs them only after all parsing has succeeded, so m is either changed as a
 * whole or left as it was. F and P are the matching number writer and reader, and Escape and
 * Unescape are the matching memo encoders.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// A material as text, for copy and paste between materials. The text is a header line and
    /// then one "Key=value" line per section:
    /// <code>
    /// [PmxMaterial]
    /// Name=…
    /// NameE=…
    /// Diffuse=r,g,b,a
    /// Specular=r,g,b,power
    /// Ambient=r,g,b
    /// Flag=flags (the MaterialFlags bits as a number)
    /// Edge=r,g,b,a,size
    /// Texture=file
    /// Sphere=mode,file (mode = SphereModeType as a number)
    /// Toon=file
    /// Memo=text (\r and \n for the line break characters, \\ for \)
    /// </code>
    /// Numbers use '.' as decimal point. Pasting applies only the sections present, so a text
    /// with just the header and Diffuse changes only the diffuse colour.
    /// </summary>
    public static class PmxMaterialText
    {
        public enum MaterialType
        {
            /// <summary>
            /// Header is the first member, so ToText writes it first. TryParseType never accepts it
            /// as a key.
            /// </summary>
            Header,
            Name,
            NameE,
            Diffuse,
            Specular,
            Ambient,
            Flag,
            Edge,
            Texture,
            Sphere,
            Toon,
            Memo,
        }

        private const string HeaderText = "[PmxMaterial]";

        /// <summary>
        /// Header and every section; the names only when withName is true.
        /// </summary>
        public static string ToText(PmxMaterial m, bool withName)
        {
            var lines = new List<string>();
            // Enum.GetValues returns the members sorted by value, which here is declaration order,
            // so the header line comes first.
            foreach (MaterialType t in Enum.GetValues(typeof(MaterialType)))
            {
                if (!withName && (t == MaterialType.Name || t == MaterialType.NameE)) continue;
                lines.Add(ToText(t, m));
            }
            // Lines are joined with Environment.NewLine. SplitLines accepts \r\n, \r or \n, so
            // text with another line-end style still reads.
            return string.Join(Environment.NewLine, lines.ToArray());
        }

        /// <summary>
        /// One line: the header line or the line of one section.
        /// </summary>
        public static string ToText(MaterialType type, PmxMaterial m)
        {
            switch (type)
            {
                case MaterialType.Header: return HeaderText;
                case MaterialType.Name: return Line(type, m.Name);
                case MaterialType.NameE: return Line(type, m.NameE);
                case MaterialType.Diffuse: return Line(type, F(m.Diffuse.Red, m.Diffuse.Green, m.Diffuse.Blue, m.Diffuse.Alpha));
                case MaterialType.Specular: return Line(type, F(m.Specular.Red, m.Specular.Green, m.Specular.Blue, m.Power));
                case MaterialType.Ambient: return Line(type, F(m.Ambient.Red, m.Ambient.Green, m.Ambient.Blue));
                case MaterialType.Flag: return Line(type, ((int)m.Flags).ToString(CultureInfo.InvariantCulture));
                case MaterialType.Edge: return Line(type, F(m.EdgeColor.Red, m.EdgeColor.Green, m.EdgeColor.Blue, m.EdgeColor.Alpha, m.EdgeSize));
                case MaterialType.Texture: return Line(type, m.Tex);
                // The mode comes before the file name, and FromText splits at the first comma, so
                // a file name containing commas reads back intact.
                case MaterialType.Sphere: return Line(type, ((int)m.SphereMode).ToString(CultureInfo.InvariantCulture) + "," + m.Sphere);
                case MaterialType.Toon: return Line(type, m.Toon);
                // Escaped so that a multi-line memo stays on one line. Unescape reverses this.
                case MaterialType.Memo: return Line(type, Escape(m.Memo));
            }
            // Reached only for a value outside the enum, and gives an empty line.
            return "";
        }

        /// <summary>
        /// True when the first non-empty line of text is the header.
        /// </summary>
        public static bool IsMaterialText(string text)
        {
            if (string.IsNullOrEmpty(text)) return false;
            foreach (var line in SplitLines(text))
            {
                if (line.Trim().Length == 0) continue;
                // Only the first non-empty line is checked, so leading blank lines are allowed.
                return line.Trim() == HeaderText;
            }
            return false;
        }

        /// <summary>
        /// Applies the sections in text to m and returns m. Returns null, leaving m unchanged, when
        /// text is not material text or a line cannot be read.
        /// </summary>
        public static PmxMaterial FromText(PmxMaterial m, string text)
        {
            if (!IsMaterialText(text)) return null;
            var values = new Dictionary<MaterialType, string>();
            bool header = false;
            foreach (var raw in SplitLines(text))
            {
                if (raw.Trim().Length == 0) continue;
                if (!header)
                {
                    // The first non-empty line is the header, already checked by IsMaterialText,
                    // so it is skipped.
                    header = true;
                    continue;
                }
                int eq = raw.IndexOf('=');
                if (eq < 0) return null;
                MaterialType type;
                // Keys are matched case-sensitively and must name a section. "Header=" or an
                // unknown key rejects the whole text.
                if (!TryParseType(raw.Substring(0, eq).Trim(), out type)) return null;
                // The value is kept untrimmed, so spaces after '=' become part of a name or file.
                // A repeated key keeps its last value.
                values[type] = raw.Substring(eq + 1);
            }

            try
            {
                // Everything is parsed before anything is set, so a bad line changes nothing.
                var apply = new List<Action>();
                foreach (var kv in values)
                {
                    string v = kv.Value;
                    switch (kv.Key)
                    {
                        case MaterialType.Name: apply.Add(() => m.Name = v); break;
                        case MaterialType.NameE: apply.Add(() => m.NameE = v); break;
                        case MaterialType.Diffuse:
                        {
                            float[] f = P(v, 4);
                            // The text lists r,g,b,a, but the SlimDX Color4 constructor takes
                            // alpha first, so f[3] leads.
                            apply.Add(() => m.Diffuse = new Color4(f[3], f[0], f[1], f[2]));
                            break;
                        }
                        case MaterialType.Specular:
                        {
                            float[] f = P(v, 4);
                            apply.Add(() => { m.Specular = new Color3(f[0], f[1], f[2]); m.Power = f[3]; });
                            break;
                        }
                        case MaterialType.Ambient:
                        {
                            float[] f = P(v, 3);
                            apply.Add(() => m.Ambient = new Color3(f[0], f[1], f[2]));
                            break;
                        }
                        case MaterialType.Flag:
                        {
                            // Any integer is accepted and cast, and bits outside MaterialFlags are
                            // kept as given.
                            int flags = int.Parse(v.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
                            apply.Add(() => m.Flags = (PmxMaterial.MaterialFlags)flags);
                            break;
                        }
                        case MaterialType.Edge:
                        {
                            float[] f = P(v, 5);
                            apply.Add(() => { m.EdgeColor = new Color4(f[3], f[0], f[1], f[2]); m.EdgeSize = f[4]; });
                            break;
                        }
                        case MaterialType.Texture: apply.Add(() => m.Tex = v); break;
                        case MaterialType.Sphere:
                        {
                            int comma = v.IndexOf(',');
                            // Returning here leaves m unchanged, because no action has run yet.
                            if (comma < 0) return null;
                            int mode = int.Parse(v.Substring(0, comma).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
                            string file = v.Substring(comma + 1);
                            apply.Add(() => { m.SphereMode = (PmxMaterial.SphereModeType)mode; m.Sphere = file; });
                            break;
                        }
                        case MaterialType.Toon: apply.Add(() => m.Toon = v); break;
                        case MaterialType.Memo:
                        {
                            string memo = Unescape(v);
                            apply.Add(() => m.Memo = memo);
                            break;
                        }
                    }
                }
                // Runs only when every value has parsed. Each section sets its own fields, so the
                // dictionary's order does not matter.
                foreach (var a in apply) a();
            }
            catch (FormatException)
            {
                return null;
            }
            catch (OverflowException)
            {
                // int.Parse throws this for numbers outside the Int32 range.
                return null;
            }
            return m;
        }

        private static bool TryParseType(string key, out MaterialType type)
        {
            foreach (MaterialType t in Enum.GetValues(typeof(MaterialType)))
            {
                if (t != MaterialType.Header && t.ToString() == key)
                {
                    type = t;
                    return true;
                }
            }
            // The out parameter must be assigned. Callers rely on the false return.
            type = MaterialType.Header;
            return false;
        }

        private static string[] SplitLines(string text)
        {
            return text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
        }

        private static string Line(MaterialType type, string value)
        {
            // null becomes empty, so a missing name is written as "Name=".
            return type.ToString() + "=" + (value ?? "");
        }

        private static string F(params float[] v)
        {
            var s = new string[v.Length];
            // Uses the "R" round-trip format with the invariant culture, so the text uses '.' and
            // P reads back the written value.
            for (int i = 0; i < v.Length; i++) s[i] = v[i].ToString("R", CultureInfo.InvariantCulture);
            return string.Join(",", s);
        }

        private static float[] P(string text, int count)
        {
            string[] parts = text.Split(',');
            // A wrong component count throws FormatException, which FromText turns into null. For
            // example, "1,1,1" fails for Diffuse, which needs four parts.
            if (parts.Length != count) throw new FormatException(text);
            var ret = new float[count];
            for (int i = 0; i < count; i++)
            {
                ret[i] = float.Parse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            return ret;
        }

        private static string Escape(string text)
        {
            if (text == null) return "";
            // Backslashes are doubled first. Doubling them after the other replacements would also
            // double the backslashes those replacements add. Example: a memo of a\b followed by a
            // line break becomes a\\b\n.
            return text.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        private static string Unescape(string text)
        {
            var sb = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                // A lone backslash at the very end is kept as it is.
                if (c == '\\' && i + 1 < text.Length)
                {
                    // Reads the character after the backslash. n and r become line breaks, and any
                    // other character is copied as itself, so \\ yields one backslash.
                    char n = text[++i];
                    if (n == 'n') sb.Append('\n');
                    else if (n == 'r') sb.Append('\r');
                    else sb.Append(n);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
