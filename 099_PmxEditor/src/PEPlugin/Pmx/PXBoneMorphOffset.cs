/*
 * Holds one bone entry of a bone morph, with the bone as an object. The PmxBoneMorph constructor
 * resolves the entry's index against pmx.PXBone, and ToBase turns the object back into an index
 * through bxTable.
 */
using System;
using System.Collections.Generic;
using PmxLib;
using PEPlugin.SDX;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// Bone morph offset: a bone object, its move and its rotation.
    /// </summary>
    internal class PXBoneMorphOffset : IPXBoneMorphOffset
    {
        public PXBoneMorphOffset()
        {
            Translation = new V3();
            Rotation = new Q();
        }

        public PXBoneMorphOffset(IPXBone bone, V3 translation, Q rotation)
        {
            Bone = bone;
            Translation = translation;
            Rotation = rotation;
        }

        public PXBoneMorphOffset(PmxBoneMorph m, PXPmx pmx)
        {
            Bone = CP.SafeGet(pmx.PXBone, m.Index);
            Translation = m.Translation;
            Rotation = m.Rotaion;
        }

        public PmxBaseMorph ToBase(Dictionary<IPXBone, int> bxTable)
        {
            var m = new PmxBoneMorph();
            // A null bone, or one not in bxTable, is written as -1.
            m.Index = (Bone != null && bxTable.ContainsKey(Bone)) ? bxTable[Bone] : -1;
            m.Translation = Translation;
            m.Rotaion = Rotation;
            return m;
        }

        public IPXBone Bone { get; set; }
        public V3 Translation { get; set; }
        public Q Rotation { get; set; }

        public object Clone()
        {
            // The clone copies the move and the rotation but keeps the same bone object.
            return new PXBoneMorphOffset(Bone, Translation.Clone(), new Q(Rotation));
        }
    }
}
