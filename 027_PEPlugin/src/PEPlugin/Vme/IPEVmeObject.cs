/*
 * Gathers the elements into one object: an IList of bones, an IList of single-value morph
 * elements, one camera and one light; elements and event states reach it through Extern.
 */
using System.Collections.Generic;

namespace PEPlugin.Vme
{
    public interface IPEVmeObject
    {
        IList<IPEVmeBone> Bone { get; }

        IList<IPEVmeSingleValueElement> Morph { get; }

        IPEVmeCamera Camera { get; }

        IPEVmeLight Light { get; }
    }
}
