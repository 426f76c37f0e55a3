/*
 * Bone-typed forms of IPEVmeGroup's add, remove and read methods, with GetBone taking an int
 * index.
 */
namespace PEPlugin.Vme
{
    public interface IPEVmeGroupBone : IPEVmeGroup
    {
        void AddBone(IPEVmeBone el);
        void AddBones(params IPEVmeBone[] elArr);
        void RemoveBone(IPEVmeBone el);
        IPEVmeBone[] GetGroupBones();

        IPEVmeBone GetBone(int boneIndex);
    }
}
