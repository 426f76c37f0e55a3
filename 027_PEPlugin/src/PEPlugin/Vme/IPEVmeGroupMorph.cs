/*
 * Morph group whose members are IPEVmeSingleValueElement, the same type used for
 * IPEVmeObject.Morph entries and the camera FOV, with typed add, remove and read methods.
 */
namespace PEPlugin.Vme
{
    public interface IPEVmeGroupMorph : IPEVmeGroup
    {
        void AddMorph(IPEVmeSingleValueElement el);
        void AddMorphs(params IPEVmeSingleValueElement[] elArr);
        void RemoveMorph(IPEVmeSingleValueElement el);

        IPEVmeSingleValueElement[] GetGroupMorphs();

        IPEVmeSingleValueElement GetMorph(int boneIndex);
    }
}
