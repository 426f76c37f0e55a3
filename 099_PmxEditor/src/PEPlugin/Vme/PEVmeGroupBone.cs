/*
 * Bone-typed front to the group; the bones are stored in the shared element list.
 */
using System;
using System.Linq;

namespace PEPlugin.Vme
{
    /// <summary>
    /// A group of bones.
    /// </summary>
    internal class PEVmeGroupBone : PEVmeGroup, IPEVmeGroupBone
    {
        public void AddBone(IPEVmeBone el) { AddElement(el); }
        public void AddBones(params IPEVmeBone[] elArr) { AddElements(elArr); }
        public void RemoveBone(IPEVmeBone el) { RemoveElement(el); }
        public IPEVmeBone[] GetGroupBones() { return GroupList.OfType<IPEVmeBone>().ToArray(); }
        /// <summary>
        /// boneIndex counts bones only, skipping other members, and the filtered array is rebuilt
        /// on every call.
        /// </summary>
        public IPEVmeBone GetBone(int boneIndex) { return GetGroupBones()[boneIndex]; }
    }
}
