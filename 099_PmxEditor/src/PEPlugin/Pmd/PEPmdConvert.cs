using System;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// Fills single lists of a PMD file model from a PEPmd.
    /// </summary>
    internal static class PEPmdConvert
    {
        /// <summary>
        /// Replaces the bone list of md by the bones of pe in PMD form.
        /// </summary>
        public static void UpdatePmd_BoneList(PEPmd pe, PmxEditor.MMD_Pmd md)
        {
            var pmd = pe.ToPmd();
            md.BoneList.Clear();
            md.BoneList.AddRange(pmd.BoneList);
        }

        /// <summary>
        /// Replaces the IK list of md by the IK entries of pe in PMD form.
        /// </summary>
        public static void UpdatePmd_IKList(PEPmd pe, PmxEditor.MMD_Pmd md)
        {
            var pmd = pe.ToPmd();
            md.IKList.Clear();
            md.IKList.AddRange(pmd.IKList);
        }
    }
}
