using System.Collections.Generic;

namespace PEPlugin.Vmd
{
    /// <summary>
    /// Motion data. Keys refer to bones and morphs by index into the motion's name lists.
    /// </summary>
    public interface IPEVmd
    {
        IList<IPEVmdBoneKey> Bone { get; }
        IList<IPEVmdMorphKey> Morph { get; }
        IList<IPEVmdCameraKey> Camera { get; }

        void FromFile(string path);

        string[] GetBoneNames();
        string[] GetMorphNames();
        /// <summary>
        /// Index of the name in the motion's list, or a negative value when it is not there.
        /// </summary>
        int GetBoneIndex(string name);
        int GetMorphIndex(string name);
    }
}
