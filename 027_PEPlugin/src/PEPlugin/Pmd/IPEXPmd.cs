using System;
using System.Collections.Generic;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PMD model whose parts refer to each other by object instead of list index.
    /// ConvertToBasePmd and ConvertFromBasePmd convert to and from the indexed form; Normalize
    /// repairs references to objects no longer in the lists.
    /// </summary>
    public interface IPEXPmd : ICloneable
    {
        IPEHeader Header { get; set; }
        IList<IPEXVertex> Vertex { get; }
        IList<IPEXMaterial> Material { get; }
        IList<IPEXBone> Bone { get; }
        IList<IPEXIK> IK { get; }
        IList<IPEXExpression> Expression { get; }
        IList<IPEXExpression> FrameExpression { get; }
        IList<IPEXFrameBone> FrameBone { get; }
        string[] ToonName { get; }
        IList<IPEXBody> Body { get; }
        IList<IPEXJoint> Joint { get; }

        IPEXPrimitiveBuilder Primitive { get; }

        IPEPmd ConvertToBasePmd();
        void ConvertFromBasePmd(IPEPmd pe);
        void Normalize();
    }
}
