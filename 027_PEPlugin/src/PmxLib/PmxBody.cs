/*
 * Holds one rigid body's settings and reads and writes them in the binary model layout.
 * FromStreamEx and ToStreamEx handle the same fields in the same order with the same widths, so
 * the two must change together. The nested BodyPassGroup turns the 16 pass-through groups into the
 * file's 2-byte bit field or into editable text and back. Copies go through FromPmxBody: the copy
 * constructor passes its own id flag, while Clone always keeps the object ID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// A rigid body: names, related bone, collision group and the groups it passes through,
    /// shape and size, placement, physical parameters and how it follows its bone.
    /// </summary>
    public class PmxBody : PmxIDObject, IPmxStreamIO, ICloneable, INXName
    {
        /// <summary>
        /// Stored in the file as one unsigned byte, cast straight to this type on reading.
        /// </summary>
        public enum BoxKind
        {
            Sphere = 0,
            Box = 1,
            Capsule = 2,
        }

        /// <summary>
        /// Static follows the bone, Dynamic is driven by physics, DynamicWithBone is driven by
        /// physics with its position kept at the bone.
        /// </summary>
        public enum ModeType
        {
            Static = 0,
            Dynamic = 1,
            DynamicWithBone = 2,

            /// <summary>
            /// These aliases reuse the three mode numbers, so they compare equal to those modes and
            /// are written as the same byte.
            /// </summary>
            BoneRot = Static,
            PhysicsCalc = Dynamic,
            PhysicsCalc_WithBone = DynamicWithBone,
            DynamicWith = DynamicWithBone,
            DynamicBone = DynamicWithBone,
        }

        /// <summary>
        /// The 16 collision groups a body or soft body does not collide with; Flags[i] is group
        /// i + 1. In the file bit i stands for Flags[i].
        /// </summary>
        public class BodyPassGroup
        {
            /// <summary>
            /// Sixteen entries, one for each bit of the 2-byte field; every loop below runs over
            /// Flags.Length.
            /// </summary>
            public bool[] Flags = new bool[16];

            public BodyPassGroup()
            {
            }

            public BodyPassGroup(BodyPassGroup pg)
            {
                // Copies the flag values one by one, so the new group never shares pg's array.
                FromFlagBits(pg.Flags);
            }

            public void FromFlagBits(bool[] flags)
            {
                for (int i = 0; i < Flags.Length; i++)
                {
                    // A shorter input leaves the remaining flags false and a longer one has its
                    // extra entries ignored; e.g. {true, false, true} sets Flags[0] and Flags[2]
                    // only.
                    Flags[i] = i < flags.Length && flags[i];
                }
            }

            public int ToFlagBits()
            {
                int bits = 0;
                for (int i = 0; i < Flags.Length; i++)
                {
                    if (Flags[i])
                    {
                        // Example: groups 1 and 3 set (Flags[0], Flags[2]) give bits 1 | 4 = 5.
                        bits |= 1 << i;
                    }
                }
                return bits;
            }

            /// <summary>
            /// Only bits 0..15 are looked at; higher bits of the value are ignored.
            /// </summary>
            internal void FromFlagBits(int bits)
            {
                for (int i = 0; i < Flags.Length; i++)
                {
                    Flags[i] = (bits & (1 << i)) != 0;
                }
            }

            /// <summary>
            /// The group numbers (1..16) that are set, separated by spaces, e.g. "1 2 3 4".
            /// </summary>
            public string ToText()
            {
                var nums = new List<string>();
                for (int i = 0; i < Flags.Length; i++)
                {
                    if (Flags[i])
                    {
                        // Turns the zero-based index into the group number 1..16 that users see.
                        nums.Add((i + 1).ToString());
                    }
                }
                return string.Join(" ", nums.ToArray());
            }

            /// <summary>
            /// Sets the groups named in text (numbers 1..16 separated by spaces or commas) and
            /// clears the others; other words are skipped.
            /// </summary>
            public void FromText(string text)
            {
                for (int i = 0; i < Flags.Length; i++)
                {
                    Flags[i] = false;
                }
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }
                foreach (var word in text.Split(new[] { ' ', ',', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int n;
                    // Numbers outside 1..16 and repeats do no harm; e.g. "1, 3 x 20" sets Flags[0]
                    // and Flags[2] and skips "x" and "20".
                    if (int.TryParse(word, out n) && 1 <= n && n <= Flags.Length)
                    {
                        Flags[n - 1] = true;
                    }
                }
            }
        }

        /// <summary>
        /// Shown in bone and body choosers for "none" (index -1).
        /// </summary>
        public static readonly string NullBoneName = "-";

        public string Name;
        public string NameE;
        public int Bone;
        public int Group;
        public BodyPassGroup PassGroup;
        public BoxKind BoxType;
        public Vector3 BoxSize;
        public Vector3 Position;
        public Vector3 Rotation;
        public float Mass;
        public float PositionDamping;
        public float RotationDamping;
        public float Restitution;
        public float Friction;
        public ModeType Mode;
        /// <summary>
        /// The stream methods neither read nor write this field; FromPmxBody copies the reference,
        /// so a copy points at the same bone object as its source.
        /// </summary>
        public PmxBone RefBone;

        public string NXName
        {
            get { return Name; }
        }

        public PmxBody()
        {
            Name = "";
            NameE = "";
            // -1 means no related bone, the index shown as NullBoneName.
            Bone = -1;
            Group = 0;
            PassGroup = new BodyPassGroup();
            BoxType = BoxKind.Sphere;
            BoxSize = new Vector3(1f, 1f, 1f);
            Position = Vector3.Zero;
            Rotation = Vector3.Zero;
            Mass = 1f;
            PositionDamping = 0.5f;
            RotationDamping = 0.5f;
            Restitution = 0f;
            Friction = 0.5f;
            Mode = ModeType.Static;
        }

        /// <summary>
        /// A copy of b; with id false the copy gets an ID of its own.
        /// </summary>
        public PmxBody(PmxBody b, bool id)
            : this()
        {
            FromPmxBody(b, id);
        }

        public void FromPmxBody(PmxBody b, bool id)
        {
            Name = b.Name;
            NameE = b.NameE;
            Bone = b.Bone;
            Group = b.Group;
            // A new group object, so later edits to this body's groups do not reach b.
            PassGroup = new BodyPassGroup(b.PassGroup);
            BoxType = b.BoxType;
            BoxSize = b.BoxSize;
            Position = b.Position;
            Rotation = b.Rotation;
            Mass = b.Mass;
            PositionDamping = b.PositionDamping;
            RotationDamping = b.RotationDamping;
            Restitution = b.Restitution;
            Friction = b.Friction;
            Mode = b.Mode;
            RefBone = b.RefBone;
            if (id)
            {
                FromIDObject(b);
            }
        }

        public PmxBody Clone()
        {
            // Passes true, so the clone carries the same object ID as this body.
            return new PmxBody(this, true);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            // A null format falls back to a default format, whose index widths then decide how
            // many bytes Bone takes.
            f = f ?? new PmxElementFormat();
            Name = PmxStreamHelper.ReadString(s, f);
            NameE = PmxStreamHelper.ReadString(s, f);
            Bone = s.ReadElement_Int32(f.BoneSize, true);
            // The collision group takes one unsigned byte and the pass-through groups two, read as
            // an unsigned bit field.
            Group = s.ReadElement_Int32(1, false);
            PassGroup = new BodyPassGroup();
            PassGroup.FromFlagBits(s.ReadElement_Int32(2, false));
            BoxType = (BoxKind)s.ReadElement_Int32(1, false);
            BoxSize = s.ReadElement_Vector3();
            Position = s.ReadElement_Vector3();
            Rotation = s.ReadElement_Vector3();
            Mass = s.ReadElement_Float();
            PositionDamping = s.ReadElement_Float();
            RotationDamping = s.ReadElement_Float();
            Restitution = s.ReadElement_Float();
            Friction = s.ReadElement_Float();
            Mode = (ModeType)s.ReadElement_Int32(1, false);
            // Reads the object ID only when the format says one follows, as in the working-copy
            // layout.
            ReadCID(s, f);
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat();
            PmxStreamHelper.WriteString(s, Name, f);
            PmxStreamHelper.WriteString(s, NameE, f);
            // Bone is written signed with the format's bone width, so -1 stays -1 when read back.
            s.WriteElement_Int32(Bone, f.BoneSize, true);
            s.WriteElement_Int32(Group, 1, false);
            // ToFlagBits yields at most 16 bits, which fit the 2-byte field.
            s.WriteElement_Int32(PassGroup.ToFlagBits(), 2, false);
            s.WriteElement_Int32((int)BoxType, 1, false);
            s.WriteElement_Vector3(BoxSize);
            s.WriteElement_Vector3(Position);
            s.WriteElement_Vector3(Rotation);
            s.WriteElement_Float(Mass);
            s.WriteElement_Float(PositionDamping);
            s.WriteElement_Float(RotationDamping);
            s.WriteElement_Float(Restitution);
            s.WriteElement_Float(Friction);
            s.WriteElement_Int32((int)Mode, 1, false);
            WriteCID(s, f);
        }
    }
}
