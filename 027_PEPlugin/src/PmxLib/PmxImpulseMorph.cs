/*
 * Holds one impulse morph offset, a velocity and a torque for the body at Index, and reads or
 * writes it using the body-index width from the element format. ZeroFlag caches whether both
 * vectors are zero. Clear and FromStreamEx refresh it, and code that sets Velocity or Torque
 * directly calls UpdateZeroFlag to keep it current.
 */
using System.IO;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// Impulse morph offset (version 2.1): a velocity and a torque for one body, in local or
    /// world axes.
    /// </summary>
    public class PmxImpulseMorph : PmxBaseMorph
    {
        /// <summary>
        /// Body index. Its stored width comes from f.BodySize.
        /// </summary>
        public int Index;
        public bool Local;
        public Vector3 Velocity;
        public Vector3 Torque;
        /// <summary>
        /// Not read or written by the stream methods, and a copy shares the same PmxBody object.
        /// </summary>
        public PmxBody RefBody;

        /// <summary>
        /// True when velocity and torque are both zero (set by UpdateZeroFlag).
        /// </summary>
        public bool ZeroFlag { get; private set; }

        /// <summary>
        /// Maps the base class's generic index onto Index.
        /// </summary>
        public override int BaseIndex
        {
            get { return Index; }
            set { Index = value; }
        }

        public PmxImpulseMorph()
        {
            Clear();
        }

        public PmxImpulseMorph(PmxImpulseMorph m)
        {
            FromPmxImpulseMorph(m);
        }

        /// <summary>
        /// World axes, zero velocity and torque.
        /// </summary>
        public void Clear()
        {
            Local = false;
            Velocity = new Vector3(0f, 0f, 0f);
            Torque = new Vector3(0f, 0f, 0f);
            UpdateZeroFlag();
        }

        public void UpdateZeroFlag()
        {
            ZeroFlag = Velocity.X == 0f && Velocity.Y == 0f && Velocity.Z == 0f
                && Torque.X == 0f && Torque.Y == 0f && Torque.Z == 0f;
        }

        public void FromPmxImpulseMorph(PmxImpulseMorph m)
        {
            Index = m.Index;
            Local = m.Local;
            Velocity = m.Velocity;
            Torque = m.Torque;
            RefBody = m.RefBody;
            // Copied rather than recomputed. It stays consistent because Velocity and Torque are
            // copied along with it.
            ZeroFlag = m.ZeroFlag;
        }

        public override void FromPmxBaseMorph(PmxBaseMorph m)
        {
            // Throws InvalidCastException when m is another kind of morph.
            FromPmxImpulseMorph((PmxImpulseMorph)m);
        }

        public new PmxImpulseMorph Clone()
        {
            return new PmxImpulseMorph(this);
        }

        protected override PmxBaseMorph CloneOffset()
        {
            return Clone();
        }

        /// <summary>
        /// The field order here must match ToStreamEx exactly.
        /// </summary>
        internal override void FromStreamEx(Stream s, PmxElementFormat f)
        {
            Index = s.ReadElement_Int32(f.BodySize, true);
            Local = PmxStreamHelper.ReadElement_Bool(s);
            Velocity = s.ReadElement_Vector3();
            Torque = s.ReadElement_Vector3();
            // Recomputed because the flag itself is not stored in the stream.
            UpdateZeroFlag();
        }

        internal override void ToStreamEx(Stream s, PmxElementFormat f)
        {
            s.WriteElement_Int32(Index, f.BodySize, true);
            PmxStreamHelper.WriteElement_Bool(s, Local);
            s.WriteElement_Vector3(Velocity);
            s.WriteElement_Vector3(Torque);
        }
    }
}
