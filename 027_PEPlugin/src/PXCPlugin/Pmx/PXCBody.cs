using System;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// Rigid body. PassGroup has one flag per collision group (16); a set flag means the body
    /// does not collide with that group. In the file the flags are one 16-bit value, group i in
    /// bit i.
    /// </summary>
    internal class PXCBody : IPXBody, ICloneable
    {
        public const int GroupCount = 16;

        public PXCBody()
        {
            Name = "";
            NameE = "";
            PassGroup = new bool[GroupCount];
            BoxSize = new V3();
            Position = new V3();
            Rotation = new V3();
        }

        /// <summary>
        /// Copies the values; the bone is the same object as in b.
        /// </summary>
        public PXCBody(PXCBody b)
        {
            Name = b.Name;
            NameE = b.NameE;
            Bone = b.Bone;
            Mode = b.Mode;
            Group = b.Group;
            PassGroup = (bool[])b.PassGroup.Clone();
            BoxKind = b.BoxKind;
            BoxSize = b.BoxSize.Clone();
            Position = b.Position.Clone();
            Rotation = b.Rotation.Clone();
            Mass = b.Mass;
            PositionDamping = b.PositionDamping;
            RotationDamping = b.RotationDamping;
            Restitution = b.Restitution;
            Friction = b.Friction;
        }

        public string Name { get; set; }
        public string NameE { get; set; }
        public IPXBone Bone { get; set; }
        public BodyMode Mode { get; set; }
        public int Group { get; set; }
        public bool[] PassGroup { get; private set; }
        public BodyBoxKind BoxKind { get; set; }
        public V3 BoxSize { get; set; }
        public V3 Position { get; set; }
        public V3 Rotation { get; set; }
        public float Mass { get; set; }
        public float PositionDamping { get; set; }
        public float RotationDamping { get; set; }
        public float Restitution { get; set; }
        public float Friction { get; set; }

        /// <summary>
        /// The 16 group flags of a file value: flag i is bit i. 0x0005 sets groups 0 and 2.
        /// </summary>
        public static bool[] FromFlagBits(ushort bits)
        {
            bool[] flags = new bool[GroupCount];
            for (int i = 0; i < GroupCount; i++)
            {
                flags[i] = (bits & (1 << i)) != 0;
            }
            return flags;
        }

        /// <summary>
        /// The file value of group flags: bit i set for each set flag i; flags past 16 are not
        /// stored.
        /// </summary>
        public static ushort ToFlagBits(bool[] flags)
        {
            int bits = 0;
            for (int i = 0; i < flags.Length && i < GroupCount; i++)
            {
                if (flags[i])
                {
                    bits |= 1 << i;
                }
            }
            return (ushort)bits;
        }

        public object Clone()
        {
            return new PXCBody(this);
        }
    }
}
