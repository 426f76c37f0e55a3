using System;
using System.Collections.Generic;

namespace PmxLib
{
    /// <summary>
    /// The ten shared toon textures "toon01.bmp" … "toon10.bmp" that come with the viewer
    /// instead of with the model, and the ten-slot toon table of the old model format.
    /// </summary>
    public class SystemToon
    {
        public const int ToonCount = 10;

        /// <summary>
        /// Toon table for the old model format, built by GetToonInfo.
        /// </summary>
        public class ToonInfo
        {
            /// <summary>
            /// The ten toon names of the table.
            /// </summary>
            public string[] ToonNames;
            /// <summary>
            /// Per material, the slot of its toon in ToonNames, or 255 for no toon.
            /// </summary>
            public List<int> MaterialToon;
            /// <summary>
            /// True when the materials use more different toons than the table holds; the
            /// materials whose toon found no slot got 255.
            /// </summary>
            public bool IsRejection;
        }

        /// <summary>
        /// Toon number of the old format that means "no toon".
        /// </summary>
        public const int NoToon = 255;

        /// <summary>
        /// Name of shared toon i (0..9): 0 gives "toon01.bmp".
        /// </summary>
        public static string GetToonName(int i)
        {
            return "toon" + (i + 1).ToString("00") + ".bmp";
        }

        /// <summary>
        /// True for the names of the shared toons, "toon01.bmp" to "toon10.bmp" (case is ignored).
        /// </summary>
        public static bool IsSystemToon(string name)
        {
            return SystemToonIndex(name) >= 0;
        }

        private static int SystemToonIndex(string name)
        {
            if (string.IsNullOrEmpty(name)) return -1;
            for (int i = 0; i < ToonCount; i++)
            {
                if (string.Equals(name, GetToonName(i), StringComparison.OrdinalIgnoreCase)) return i;
            }
            return -1;
        }

        /// <summary>
        /// Fits the materials' toons into the ten-slot table: a shared toon keeps its own slot
        /// (toon03.bmp → slot 2); other toon files take the slots of shared toons no material
        /// uses, in the order the materials name them. A material without a toon gets 255.
        /// </summary>
        public ToonInfo GetToonInfo(List<PmxMaterial> materials)
        {
            var info = new ToonInfo();
            info.ToonNames = new string[ToonCount];
            info.MaterialToon = new List<int>(materials.Count);
            for (int i = 0; i < ToonCount; i++) info.ToonNames[i] = GetToonName(i);

            var used = new bool[ToonCount];
            foreach (var m in materials)
            {
                int sys = SystemToonIndex(m.Toon);
                if (sys >= 0) used[sys] = true;
            }

            // Toon file name → slot, for the non-shared toons.
            var table = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            int free = 0;
            foreach (var m in materials)
            {
                string toon = m.Toon;
                if (string.IsNullOrEmpty(toon))
                {
                    info.MaterialToon.Add(NoToon);
                    continue;
                }
                int sys = SystemToonIndex(toon);
                if (sys >= 0)
                {
                    info.MaterialToon.Add(sys);
                    continue;
                }
                int slot;
                if (!table.TryGetValue(toon, out slot))
                {
                    while (free < ToonCount && used[free]) free++;
                    if (free >= ToonCount)
                    {
                        info.IsRejection = true;
                        info.MaterialToon.Add(NoToon);
                        continue;
                    }
                    slot = free;
                    used[slot] = true;
                    info.ToonNames[slot] = toon;
                    table.Add(toon, slot);
                }
                info.MaterialToon.Add(slot);
            }
            return info;
        }
    }
}
