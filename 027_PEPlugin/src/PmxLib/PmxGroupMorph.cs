/*
 * Holds one group or flip morph offset: the index of another morph and a ratio. FromStreamEx reads
 * the index at the format's morph width and then the ratio, and ToStreamEx writes them in the same
 * order. RefMorph stays out of the stream.
 */
using System.IO;

namespace PmxLib
{
    /// <summary>
    /// Group and flip morph offset: another morph with a ratio.
    /// </summary>
    public class PmxGroupMorph : PmxBaseMorph
    {
        /// <summary>
        /// Read and written as a signed index of MorphSize bytes, so -1 fits at any width.
        /// </summary>
        public int Index;
        public float Ratio;
        public PmxMorph RefMorph;

        public override int BaseIndex
        {
            get { return Index; }
            set { Index = value; }
        }

        public PmxGroupMorph()
        {
            // The ratio starts at 1, while Index keeps its default of 0 and RefMorph stays null.
            Ratio = 1f;
        }

        public PmxGroupMorph(PmxGroupMorph m)
        {
            FromPmxGroupMorph(m);
        }

        public void FromPmxGroupMorph(PmxGroupMorph m)
        {
            Index = m.Index;
            Ratio = m.Ratio;
            RefMorph = m.RefMorph;
        }

        /// <summary>
        /// m must be a PmxGroupMorph; any other offset type makes the cast throw.
        /// </summary>
        public override void FromPmxBaseMorph(PmxBaseMorph m)
        {
            FromPmxGroupMorph((PmxGroupMorph)m);
        }

        public new PmxGroupMorph Clone()
        {
            return new PmxGroupMorph(this);
        }

        protected override PmxBaseMorph CloneOffset()
        {
            return Clone();
        }

        internal override void FromStreamEx(Stream s, PmxElementFormat f)
        {
            Index = s.ReadElement_Int32(f.MorphSize, true);
            Ratio = s.ReadElement_Float();
        }

        internal override void ToStreamEx(Stream s, PmxElementFormat f)
        {
            s.WriteElement_Int32(Index, f.MorphSize, true);
            s.WriteElement_Float(Ratio);
        }
    }
}
