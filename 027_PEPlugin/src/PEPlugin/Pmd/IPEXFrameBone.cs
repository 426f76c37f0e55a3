using System.Collections.Generic;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// Bone display frame holding bone objects.
    /// </summary>
    public interface IPEXFrameBone : System.ICloneable
    {
        string Name { get; set; }
        string NameE { get; set; }
        IList<IPEXBone> Bones { get; }
    }
}
