using System;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Vmd;

namespace PEPlugin
{
    /// <summary>
    /// Short forms of the builder (args.Host.Builder.SC). Bone and Expression give PMX parts, which
    /// are also PMD parts, so plugins may use them as either.
    /// </summary>
    internal class PEShortBuilder : IPEShortBuilder
    {
        public IPEBone Bone() { return new PXBone(); }
        public IPEExpression Expression() { return new PXMorph(); }
        public IPEVmd Vmd() { return new PEVmdClass(); }
        public IPEVmdMorphKey VmdMorphKey() { return new PEVmdMorphKey(); }
    }
}
