using System.Collections.Generic;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PMD model whose parts refer to each other by list index. Face holds three vertex indices
    /// per face, taken by the materials in order; FrameExpression holds expression indices.
    /// </summary>
    public interface IPEPmd
    {
        IPEHeader Header { get; set; }
        IList<IPEVertex> Vertex { get; }
        IList<int> Face { get; }
        IList<IPEMaterial> Material { get; }
        IList<IPEBone> Bone { get; }
        IList<IPEIK> IK { get; }
        IList<IPEExpression> Expression { get; }
        IList<int> FrameExpression { get; }
        IList<IPEFrameBone> FrameBone { get; }
        string[] ToonName { get; }
        IList<IPEBody> Body { get; }
        IList<IPEJoint> Joint { get; }
    }
}
