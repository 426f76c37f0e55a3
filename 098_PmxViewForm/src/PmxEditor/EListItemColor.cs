/*
 * Holds the color palettes that list panels use to tint their items, with one static holder class
 * per list kind. Each holder fills a fixed-size default palette in its static constructor and
 * passes it to BaseListItemColor along with a file path from CommonPath. When that file exists,
 * colors read through ColorLoader replace the defaults. Callers read a palette through the
 * holder's Col, Count or GetColor. The static constructor runs once, before the first of these
 * calls, so each holder reads its file at most once per process.
 */
using System;
using System.Linq;
using System.Drawing;
using System.IO;

using PmxLib;
using PmxEditor;

namespace PmxEditor
{
    /// <summary>
    /// リスト項目で使用する色定義
    /// </summary>
    class BaseListItemColor
    {
        /// <summary>
        /// Palette storage. Its length is fixed by the constructor's count, and that length is what
        /// Count reports.
        /// </summary>
        Color[] m_cols;

        /// <summary>
        /// Returns the live array, not a copy, so a caller that writes an element changes the color
        /// that every later GetColor call returns.
        /// </summary>
        public Color[] Col
        {
            get
            {
                return m_cols;
            }
        }
        public int Count
        {
            get
            {
                return m_cols.Length;
            }
        }

        /// <summary>
        /// Builds the palette in two passes: defaults first, then an optional override file.
        /// Example: count 5 with a 3-entry def leaves entries 3 and 4 as Color.Empty unless the
        /// file supplies them; a def longer than count is cut to count entries.
        /// </summary>
        public BaseListItemColor(int count, Color[] def, string initPath = null)
        {
            m_cols = new Color[count];

            // 初期化
            int len = Math.Min(count, def.Length);
            for (int i = 0; i < len; i++)
            {
                m_cols[i] = def[i];
            }
            // A null or empty path skips the file step and leaves the palette exactly as the
            // defaults set it.
            if(!string.IsNullOrEmpty(initPath))
            {
                // Any exception from the existence check, the loader or the copy loop is caught
                // and dropped, so the constructor never fails here. Entries copied before the
                // exception keep the file's colors, and the rest keep their defaults.
                try
                {
                    var path = initPath;
                    if (File.Exists(path))
                    {
                        var cols = ColorLoader.LoadColors(path);
                        // A null result from the loader is treated the same as a missing file.
                        if (cols != null)
                        {
                            len = Math.Max(cols.Length, m_cols.Length);
                            for (int i = 0; i < len; i++)
                            {
                                m_cols[i] = cols[i];
                            }
                        }
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// A bad index does not throw as long as the palette has at least one entry. Any index the
        /// InRange check rejects, for example -1, or 12 on a 10-entry palette, is replaced by 0, so
        /// the first color acts as the fallback.
        /// </summary>
        public Color GetColor(int ix)
        {
            if (!m_cols.InRange(ix)) ix = 0;
            return m_cols[ix];
        }
    }

    /// <summary>
    /// ボーンリストパネルで使用する色定義
    /// </summary>
    static class ListItemColor_Bone
    {
        /// <summary>
        /// Shared palette for this holder. The static constructor creates it once, and every static
        /// member below reads it.
        /// </summary>
        static BaseListItemColor m_col;

        /// <summary>
        /// Ten default colors; any entries the file at CommonPath.ListItemColorPath_Bone supplies
        /// take their place.
        /// </summary>
        static ListItemColor_Bone()
        {
            const int COUNT = 10;
            var col = new Color[COUNT];
            col[0] = Color.FromArgb(145, 200, 255);
            col[1] = Color.FromArgb(180, 255, 140);
            col[2] = Color.FromArgb(255, 97, 0);
            col[3] = Color.FromArgb(255, 255, 255);
            col[4] = Color.FromArgb(255, 212, 127);
            col[5] = Color.FromArgb(50, 105, 255);
            col[6] = Color.FromArgb(255, 147, 156);
            col[7] = Color.FromArgb(211, 211, 211);
            col[8] = Color.FromArgb(186, 84, 255);
            col[9] = Color.FromArgb(174, 165, 255);

            m_col = new BaseListItemColor(COUNT, col, CommonPath.ListItemColorPath_Bone);
        }

        public static Color[] Col
        {
            get
            {
                return m_col.Col;
            }
        }
        /// <summary>
        /// These members forward to the shared palette, so GetColor keeps its fallback to entry 0
        /// for out-of-range indices.
        /// </summary>
        public static int Count { get { return m_col.Count; } }
        public static Color GetColor(int ix) { return m_col.GetColor(ix); }
    }

    /// <summary>
    /// モーフパネルリストで使用する色定義
    /// </summary>
    static class ListItemColor_MorphPanel
    {
        static BaseListItemColor m_col;

        /// <summary>
        /// Five named default colors, each of which the morph panel color file can override.
        /// </summary>
        static ListItemColor_MorphPanel()
        {
            const int COUNT = 5;
            var col = new Color[COUNT];
            col[0] = Color.White;
            col[1] = Color.GreenYellow;
            col[2] = Color.SkyBlue;
            col[3] = Color.Pink;
            col[4] = Color.LightGray;

            m_col = new BaseListItemColor(COUNT, col, CommonPath.ListItemColorPath_MorphPanel);
        }

        public static Color[] Col { get { return m_col.Col; } }
        public static int Count { get { return m_col.Count; } }
        public static Color GetColor(int ix) { return m_col.GetColor(ix); }
    }

    /// <summary>
    /// モーフリストで使用する色定義
    /// </summary>
    static class ListItemColor_MorphKind
    {
        static BaseListItemColor m_col;

        /// <summary>
        /// Eleven defaults. Entries 4 to 7 share one color, so those indices look alike unless the
        /// override file sets them apart.
        /// </summary>
        static ListItemColor_MorphKind()
        {
            const int COUNT = 11;
            var col = new Color[COUNT];
            col[0] = Color.FromArgb(64, 64, 64);
            col[1] = Color.FromArgb(0, 0, 255);
            col[2] = Color.FromArgb(255, 128, 0);
            col[3] = Color.FromArgb(100, 255, 255);
            col[4] = Color.FromArgb(64, 200, 255);
            col[5] = Color.FromArgb(64, 200, 255);
            col[6] = Color.FromArgb(64, 200, 255);
            col[7] = Color.FromArgb(64, 200, 255);
            col[8] = Color.FromArgb(64, 255, 0);
            col[9] = Color.FromArgb(255, 255, 128);
            col[10] = Color.FromArgb(170, 130, 255);

            m_col = new BaseListItemColor(COUNT, col, CommonPath.ListItemColorPath_MorphKind);
        }

        public static Color[] Col { get { return m_col.Col; } }
        public static int Count { get { return m_col.Count; } }
        public static Color GetColor(int ix) { return m_col.GetColor(ix); }
    }

    /// <summary>
    /// 剛体モードリストで使用する色定義
    /// </summary>
    static class ListItemColor_BodyMode
    {
        static BaseListItemColor m_col;

        /// <summary>
        /// Three defaults, each of which the body mode color file can override.
        /// </summary>
        static ListItemColor_BodyMode()
        {
            const int COUNT = 3;
            var col = new Color[COUNT];
            col[0] = Color.FromArgb(200, 255, 150);
            col[1] = Color.FromArgb(255, 200, 150);
            col[2] = Color.FromArgb(255, 255, 150);

            m_col = new BaseListItemColor(COUNT, col, CommonPath.ListItemColorPath_BodyMode);
        }

        public static Color[] Col { get { return m_col.Col; } }

        public static int Count { get { return m_col.Count; } }

        public static Color GetColor(int ix) { return m_col.GetColor(ix); }
    }

    /// <summary>
    /// 剛体グループリストで使用する色定義
    /// </summary>
    static class ListItemColor_BodyGroup
    {
        static BaseListItemColor m_col;

        /// <summary>
        /// Sixteen defaults, one per index from 0 to 15; GetColor maps any index outside that range
        /// to entry 0.
        /// </summary>
        static ListItemColor_BodyGroup()
        {
            const int COUNT = 16;
            var col = new Color[COUNT];
            col[0] = Color.FromArgb(255, 212, 127);
            col[1] = Color.FromArgb(212, 255, 127);
            col[2] = Color.FromArgb(127, 255, 127);
            col[3] = Color.FromArgb(127, 255, 122);
            col[4] = Color.FromArgb(127, 212, 255);
            col[5] = Color.FromArgb(127, 127, 255);
            col[6] = Color.FromArgb(212, 127, 255);
            col[7] = Color.FromArgb(255, 84, 0);
            col[8] = Color.FromArgb(255, 255, 0);
            col[9] = Color.FromArgb(0, 255, 85);
            col[10] = Color.FromArgb(0, 255, 255);
            col[11] = Color.FromArgb(0, 85, 255);
            col[12] = Color.FromArgb(84, 0, 255);
            col[13] = Color.FromArgb(255, 0, 255);
            col[14] = Color.FromArgb(255, 0, 84);
            col[15] = Color.FromArgb(127, 127, 0);

            m_col = new BaseListItemColor(COUNT, col, CommonPath.ListItemColorPath_BodyGroup);
        }

        public static Color[] Col { get { return m_col.Col; } }

        public static int Count { get { return m_col.Count; } }

        public static Color GetColor(int ix) { return m_col.GetColor(ix); }
    }

    /// <summary>
    /// ジョイント種別リストで使用する色定義
    /// </summary>
    static class ListItemColor_JointKind
    {
        static BaseListItemColor m_col;

        /// <summary>
        /// Six defaults, each of which the joint kind color file can override.
        /// </summary>
        static ListItemColor_JointKind()
        {
            const int COUNT = 6;
            var col = new Color[COUNT];
            col[0] = Color.FromArgb(255, 255, 70);
            col[1] = Color.FromArgb(255, 114, 131);
            col[2] = Color.FromArgb(233, 211, 255);
            col[3] = Color.FromArgb(174, 255, 112);
            col[4] = Color.FromArgb(109, 162, 255);
            col[5] = Color.FromArgb(255, 155, 230);

            m_col = new BaseListItemColor(COUNT, col, CommonPath.ListItemColorPath_JointKind);
        }

        public static Color[] Col { get { return m_col.Col; } }

        public static int Count { get { return m_col.Count; } }

        public static Color GetColor(int ix) { return m_col.GetColor(ix); }
    }

    /// <summary>
    /// Follows the same pattern as the list palettes, but takes its path from
    /// CommonPath.ItemColorPath_Anchor. It has 12 defaults, and entries 4 and 5 share a color.
    /// </summary>
    static class ItemColor_Anchor
    {
        static BaseListItemColor m_col;

        static ItemColor_Anchor()
        {
            const int COUNT = 12;
            var col = new Color[COUNT];
            col[0] = Color.FromArgb(10, 0, 0);
            col[1] = Color.FromArgb(77, 0, 0);
            col[2] = Color.FromArgb(153, 0, 0);
            col[3] = Color.FromArgb(0, 120, 120);
            col[4] = Color.FromArgb(255, 0, 0);
            col[5] = Color.FromArgb(255, 0, 0);
            col[6] = Color.FromArgb(200, 255, 100);
            col[7] = Color.FromArgb(38, 153, 255);
            col[8] = Color.FromArgb(50, 130, 122);
            col[9] = Color.FromArgb(157, 122, 255);
            col[10] = Color.FromArgb(255, 128, 128);
            col[11] = Color.FromArgb(100, 100, 255);

            m_col = new BaseListItemColor(COUNT, col, CommonPath.ItemColorPath_Anchor);
        }

        public static Color[] Col { get { return m_col.Col; } }

        public static int Count { get { return m_col.Count; } }

        public static Color GetColor(int ix) { return m_col.GetColor(ix); }
    }
}
