/*
 * Morph-typed front to the group; the morphs are stored as single-value elements in the shared
 * list.
 */
using System;
using System.Linq;

namespace PEPlugin.Vme
{
    /// <summary>
    /// A group of morphs.
    /// </summary>
    internal class PEVmeGroupMorph : PEVmeGroup, IPEVmeGroupMorph
    {
        public void AddMorph(IPEVmeSingleValueElement el) { AddElement(el); }
        public void AddMorphs(params IPEVmeSingleValueElement[] elArr) { AddElements(elArr); }
        public void RemoveMorph(IPEVmeSingleValueElement el) { RemoveElement(el); }
        public IPEVmeSingleValueElement[] GetGroupMorphs() { return GroupList.OfType<IPEVmeSingleValueElement>().ToArray(); }
        /// <summary>
        /// The index counts only single-value members in list order, so it can differ from the
        /// index GetElement uses.
        /// </summary>
        public IPEVmeSingleValueElement GetMorph(int boneIndex) { return GetGroupMorphs()[boneIndex]; }
    }
}
