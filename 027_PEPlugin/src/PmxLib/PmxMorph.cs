using System;
using System.Collections.Generic;
using System.IO;

namespace PmxLib
{
    /// <summary>
    /// A morph: names, panel, kind and its offsets, all of the offset type of the kind.
    /// </summary>
    public class PmxMorph : PmxIDObject, IPmxStreamIO, ICloneable, INXName
    {
        /// <summary>
        /// The morph kinds, as numbered in the file; Flip and Impulse exist from version 2.1 on.
        /// </summary>
        public enum OffsetKind
        {
            Group = 0,
            Vertex = 1,
            Bone = 2,
            UV = 3,
            UVA1 = 4,
            UVA2 = 5,
            UVA3 = 6,
            UVA4 = 7,
            Material = 8,
            Flip = 9,
            Impulse = 10,

            GROUP = Group,
            VERTEX = Vertex,
            MATERIAL = Material,
            FLIP = Flip,
            IMPULSE = Impulse,
            Comp = Flip,
            DelimiterGroup = Flip,
            Uv = UV,
            UVMorph = UV,
            UVA0 = UV,
            UV1 = UVA1,
            UV2 = UVA2,
            UV3 = UVA3,
            UV4 = UVA4,
            UVExt1 = UVA1,
            UVExt2 = UVA2,
            UVExt3 = UVA3,
            UVExt4 = UVA4,
            AdditionalUV1 = UVA1,
            AdditionalUV2 = UVA2,
            AdditionalUV3 = UVA3,
            AdditionalUV4 = UVA4,
            AddUV1 = UVA1,
            AddUV2 = UVA2,
            AddUV3 = UVA3,
            AddUV4 = UVA4,
            UvA1 = UVA1,
            UvA2 = UVA2,
            UvA3 = UVA3,
            UvA4 = UVA4,
            UVAMorph1 = UVA1,
            UVAMorph2 = UVA2,
            UVAMorph3 = UVA3,
            UVAMorph4 = UVA4,
        }

        /// <summary>
        /// Root type of the offsets in OffsetList; every offset is a PmxBaseMorph.
        /// </summary>
        public abstract class Offset
        {
        }

        public string Name;
        public string NameE;
        public int Panel;
        public OffsetKind Kind;
        public List<PmxBaseMorph> OffsetList = new List<PmxBaseMorph>();

        public string NXName
        {
            get { return Name; }
        }

        public bool IsVertex { get { return Kind == OffsetKind.Vertex; } }
        public bool IsBone { get { return Kind == OffsetKind.Bone; } }
        public bool IsMaterial { get { return Kind == OffsetKind.Material; } }
        public bool IsGroup { get { return Kind == OffsetKind.Group; } }
        public bool IsFlip { get { return Kind == OffsetKind.Flip; } }
        public bool IsImpulse { get { return Kind == OffsetKind.Impulse; } }

        /// <summary>
        /// True for UV and the four additional UV kinds.
        /// </summary>
        public bool IsUV
        {
            get { return Kind >= OffsetKind.UV && Kind <= OffsetKind.UVA4; }
        }

        public PmxMorph()
        {
            Name = "";
            NameE = "";
            Panel = 4;
            Kind = OffsetKind.Vertex;
        }

        /// <summary>
        /// A copy of m with copies of its offsets; with id false the copy gets an ID of its own.
        /// </summary>
        public PmxMorph(PmxMorph m, bool id)
            : this()
        {
            FromPmxMorph(m, id);
        }

        public void FromPmxMorph(PmxMorph m, bool id)
        {
            Name = m.Name;
            NameE = m.NameE;
            Panel = m.Panel;
            Kind = m.Kind;
            var list = new List<PmxBaseMorph>(m.OffsetList.Count);
            foreach (var o in m.OffsetList)
            {
                list.Add(o == null ? null : o.Clone());
            }
            OffsetList = list;
            if (id)
            {
                FromIDObject(m);
            }
        }

        public PmxMorph Clone()
        {
            return new PmxMorph(this, true);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// The kind's name as shown to the user.
        /// </summary>
        public static string KindText(OffsetKind kind)
        {
            switch (kind)
            {
                case OffsetKind.Group: return "グループ";
                case OffsetKind.Vertex: return "頂点";
                case OffsetKind.Bone: return "ボーン";
                case OffsetKind.UV: return "UV";
                case OffsetKind.UVA1: return "追加UV1";
                case OffsetKind.UVA2: return "追加UV2";
                case OffsetKind.UVA3: return "追加UV3";
                case OffsetKind.UVA4: return "追加UV4";
                case OffsetKind.Material: return "材質";
                case OffsetKind.Flip: return "フリップ";
                case OffsetKind.Impulse: return "インパルス";
                default: return "";
            }
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat();
            Name = PmxStreamHelper.ReadString(s, f);
            NameE = PmxStreamHelper.ReadString(s, f);
            Panel = s.ReadElement_Int32(1, false);
            Kind = (OffsetKind)s.ReadElement_Int32(1, false);
            int n = s.ReadElement_Int32(4, true);
            OffsetList = new List<PmxBaseMorph>(n);
            for (int i = 0; i < n; i++)
            {
                PmxBaseMorph o = PmxBaseMorph.CreateOffsetObject(Kind);
                o.FromStreamEx(s, f);
                OffsetList.Add(o);
            }
            ReadCID(s, f);
        }

        /// <summary>
        /// Writes the morph. Below version 2.1 a flip morph is written as a group morph and an
        /// impulse morph as a group morph without offsets, so the morph keeps its index.
        /// </summary>
        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat();
            OffsetKind kind = Kind;
            bool writeOffsets = true;
            if (f.Ver < 2.1f)
            {
                if (kind == OffsetKind.Flip)
                {
                    kind = OffsetKind.Group;
                }
                else if (kind == OffsetKind.Impulse)
                {
                    kind = OffsetKind.Group;
                    writeOffsets = false;
                }
            }
            PmxStreamHelper.WriteString(s, Name, f);
            PmxStreamHelper.WriteString(s, NameE, f);
            s.WriteElement_Int32(Panel, 1, false);
            s.WriteElement_Int32((int)kind, 1, false);
            if (writeOffsets)
            {
                s.WriteElement_Int32(OffsetList.Count, 4, true);
                foreach (var o in OffsetList)
                {
                    o.ToStreamEx(s, f);
                }
            }
            else
            {
                s.WriteElement_Int32(0, 4, true);
            }
            WriteCID(s, f);
        }
    }
}
