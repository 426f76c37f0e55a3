using System;
using System.Collections.Generic;
using System.IO;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// A material: colours, drawing flags, edge, texture / sphere / toon names, memo and the
    /// number of face indices (three per triangle) it takes from the face list.
    /// </summary>
    public class PmxMaterial : PmxIDObject, IPmxStreamIO, ICloneable, INXName
    {
        /// <summary>
        /// The drawing flags, bits of one byte in the file; VertexColor, PointDraw and LineDraw
        /// exist from version 2.1 on. AlphaBlend is kept for conversions only and is not stored.
        /// </summary>
        [Flags]
        public enum MaterialFlags
        {
            None = 0x0000,
            BothDraw = 0x0001,
            Shadow = 0x0002,
            SelfMap = 0x0004,
            Self = 0x0008,
            Edge = 0x0010,
            VertexColor = 0x0020,
            PointDraw = 0x0040,
            LineDraw = 0x0080,
            AlphaBlend = 0x0100,

            Material_Both = BothDraw,
            DrawBoth = BothDraw,
            TwinSide = BothDraw,
            EnableTwoSided = BothDraw,
            IsDraw = BothDraw,
            Material_Shadow = Shadow,
            GroundShadow = Shadow,
            IsShadow = Shadow,
            Material_SelfMap = SelfMap,
            SelfShadowMap = SelfMap,
            EnableSelfShadowMap = SelfMap,
            IsSelfShadowMap = SelfMap,
            CastShadow = SelfMap,
            Material_Self = Self,
            SelfShadow = Self,
            DrawSelfShadow = Self,
            SelfShadowDraw = Self,
            IsSelfShadow = Self,
            Material_Edge = Edge,
            DrawEdge = Edge,
            EdgeFlag = Edge,
            IsEdge = Edge,
            Material_VertexColor = VertexColor,
            DrawVertexColor = VertexColor,
            IsExclusive = VertexColor,
            Material_ExGround = PointDraw,
            DrawPoint = PointDraw,
            Point = PointDraw,
            IsDrawPoint = PointDraw,
            Material_ExClear = LineDraw,
            DrawLine = LineDraw,
            Line = LineDraw,
            IsDrawLine = LineDraw,
        }

        /// <summary>
        /// How the sphere texture is applied, as numbered in the file.
        /// </summary>
        public enum SphereModeType
        {
            None = 0,
            Mul = 1,
            Add = 2,
            SubTexture = 3,

            Disable = None,
            Invalid = None,
            Additional = Add,
        }

        /// <summary>
        /// Which corners of each triangle point and line drawing use: Off the first corner
        /// (points) or the first edge (lines), FaceVertex two, Circuit all three. It is read
        /// from the memo (UpdateAttributeFromMemo).
        /// </summary>
        public enum ExDrawMode
        {
            Off = 0,
            FaceVertex = 1,
            Circuit = 2,
        }

        /// <summary>
        /// Memo line that sets ExDraw, e.g. "ExDraw:Circuit".
        /// </summary>
        const string ExDrawTag = "ExDraw:";

        public string Name;
        public string NameE;
        public Color4 Diffuse;
        public Color3 Specular;
        public float Power;
        public Color3 Ambient;
        public MaterialFlags Flags;
        public Color4 EdgeColor;
        public float EdgeSize;
        public string Tex;
        public string Sphere;
        public SphereModeType SphereMode;
        public string Toon;
        public string Memo;
        public int FaceCount;

        /// <summary>
        /// The material's triangles, built by the editor from the face list; not stored.
        /// </summary>
        public List<PmxFace> FaceList;

        /// <summary>
        /// Morph results while a pose is shown: factors (Mul, start at 1) and offsets (Add,
        /// start at 0). ClearOffset resets them; they are not stored.
        /// </summary>
        public PmxMaterialMorph.MorphData OffsetMul;
        public PmxMaterialMorph.MorphData OffsetAdd;

        public ExDrawMode ExDraw { get; private set; }

        public string NXName
        {
            get { return Name; }
        }

        public PmxMaterial()
        {
            Name = "";
            NameE = "";
            Diffuse = new Color4(1f, 1f, 1f, 1f);
            Specular = new Color3(0f, 0f, 0f);
            Power = 0f;
            Ambient = new Color3(0f, 0f, 0f);
            Flags = MaterialFlags.None;
            EdgeColor = new Color4(1f, 0f, 0f, 0f);
            EdgeSize = 1f;
            Tex = "";
            Sphere = "";
            SphereMode = SphereModeType.Mul;
            Toon = "";
            Memo = "";
            FaceCount = 0;
            FaceList = null;
            ClearOffset();
            ExDraw = ExDrawMode.Off;
        }

        /// <summary>
        /// A copy of m, object ID included.
        /// </summary>
        public PmxMaterial(PmxMaterial m)
            : this(m, true)
        {
        }

        /// <summary>
        /// A copy of m; with id false the copy gets an ID of its own.
        /// </summary>
        public PmxMaterial(PmxMaterial m, bool id)
            : this()
        {
            FromPmxMaterial(m, id);
        }

        /// <summary>
        /// Copies the data of m; the triangles are copied as new face objects on the same
        /// vertices. With id true the object ID is taken too.
        /// </summary>
        public void FromPmxMaterial(PmxMaterial m, bool id)
        {
            Name = m.Name;
            NameE = m.NameE;
            Diffuse = m.Diffuse;
            Specular = m.Specular;
            Power = m.Power;
            Ambient = m.Ambient;
            Flags = m.Flags;
            EdgeColor = m.EdgeColor;
            EdgeSize = m.EdgeSize;
            Tex = m.Tex;
            Sphere = m.Sphere;
            SphereMode = m.SphereMode;
            Toon = m.Toon;
            Memo = m.Memo;
            FaceCount = m.FaceCount;
            if (m.FaceList == null)
            {
                FaceList = null;
            }
            else
            {
                FaceList = new List<PmxFace>(m.FaceList.Count);
                foreach (var face in m.FaceList)
                {
                    FaceList.Add(new PmxFace(face));
                }
            }
            OffsetMul = m.OffsetMul;
            OffsetAdd = m.OffsetAdd;
            ExDraw = m.ExDraw;
            if (id)
            {
                FromIDObject(m);
            }
        }

        public PmxMaterial Clone()
        {
            return new PmxMaterial(this, true);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public bool GetFlag(MaterialFlags f)
        {
            return (Flags & f) == f;
        }

        public void SetFlag(MaterialFlags f, bool val)
        {
            if (val)
            {
                Flags |= f;
            }
            else
            {
                Flags &= ~f;
            }
        }

        public void ClearFlags()
        {
            Flags = MaterialFlags.None;
        }

        /// <summary>
        /// Morph factors back to 1 and offsets back to 0.
        /// </summary>
        public void ClearOffset()
        {
            OffsetMul.Clear(PmxMaterialMorph.OpType.Mul);
            OffsetAdd.Clear(PmxMaterialMorph.OpType.Add);
        }

        /// <summary>
        /// Reads ExDraw from the memo: a line "ExDraw:Off", "ExDraw:FaceVertex" or
        /// "ExDraw:Circuit" (case ignored); without such a line ExDraw is Off.
        /// </summary>
        public void UpdateAttributeFromMemo()
        {
            ExDraw = ExDrawMode.Off;
            if (string.IsNullOrEmpty(Memo))
            {
                return;
            }
            foreach (var raw in Memo.Split('\n'))
            {
                string line = raw.Trim();
                if (line.StartsWith(ExDrawTag, StringComparison.OrdinalIgnoreCase))
                {
                    ExDrawMode mode;
                    if (Enum.TryParse(line.Substring(ExDrawTag.Length).Trim(), true, out mode))
                    {
                        ExDraw = mode;
                    }
                }
            }
        }

        #region shared toon

        /// <summary>
        /// The shared toon textures, toon01.bmp .. toon10.bmp, are stored by number (0..9)
        /// instead of by texture index, and toon0.bmp by -1.
        /// </summary>
        internal static int GetSharedToonIndex(string toon)
        {
            for (int i = -1; i < 10; i++)
            {
                if (toon == GetSharedToonName(i))
                {
                    return i;
                }
            }
            return -2;
        }

        internal static string GetSharedToonName(int index)
        {
            return "toon" + (index < 0 ? "0" : (index + 1).ToString("00")) + ".bmp";
        }

        #endregion

        /// <summary>
        /// Reads the material. With tex null the texture names are stored in place (the element
        /// stream); otherwise they are indices into tex (the model file).
        /// </summary>
        internal void FromStreamEx(Stream s, PmxElementFormat f, List<string> tex)
        {
            Func<string> readTex = () =>
            {
                if (tex == null)
                {
                    return PmxStreamHelper.ReadString(s, f);
                }
                int ix = s.ReadElement_Int32(f.TexSize, true);
                return (ix >= 0 && ix < tex.Count) ? tex[ix] : "";
            };
            Name = PmxStreamHelper.ReadString(s, f);
            NameE = PmxStreamHelper.ReadString(s, f);
            Diffuse = PmxStreamHelper.ReadElement_Color4(s);
            Specular = PmxStreamHelper.ReadElement_Color3(s);
            Power = s.ReadElement_Float();
            Ambient = PmxStreamHelper.ReadElement_Color3(s);
            Flags = (MaterialFlags)s.ReadElement_Int32(1, false);
            EdgeColor = PmxStreamHelper.ReadElement_Color4(s);
            EdgeSize = s.ReadElement_Float();
            Tex = readTex();
            Sphere = readTex();
            SphereMode = (SphereModeType)s.ReadElement_Int32(1, false);
            bool shared = s.ReadElement_Int32(1, false) != 0;
            Toon = shared ? GetSharedToonName(s.ReadElement_Int32(1, true)) : readTex();
            Memo = PmxStreamHelper.ReadString(s, f);
            FaceCount = s.ReadElement_Int32(4, true);
            UpdateAttributeFromMemo();
            ReadCID(s, f);
        }

        /// <summary>
        /// Writes the material; tex as in FromStreamEx (name → index). Below version 2.1 the
        /// 2.1 flag bits are left out.
        /// </summary>
        internal void ToStreamEx(Stream s, PmxElementFormat f, Dictionary<string, int> tex)
        {
            Action<string> writeTex = name =>
            {
                if (tex == null)
                {
                    PmxStreamHelper.WriteString(s, name, f);
                    return;
                }
                int ix;
                if (string.IsNullOrEmpty(name) || !tex.TryGetValue(name, out ix))
                {
                    ix = -1;
                }
                s.WriteElement_Int32(ix, f.TexSize, true);
            };
            int flags = (int)Flags & 0xFF;
            if (f.Ver < 2.1f)
            {
                flags &= 0x1F;
            }
            PmxStreamHelper.WriteString(s, Name, f);
            PmxStreamHelper.WriteString(s, NameE, f);
            PmxStreamHelper.WriteElement_Color4(s, Diffuse);
            PmxStreamHelper.WriteElement_Color3(s, Specular);
            s.WriteElement_Float(Power);
            PmxStreamHelper.WriteElement_Color3(s, Ambient);
            s.WriteElement_Int32(flags, 1, false);
            PmxStreamHelper.WriteElement_Color4(s, EdgeColor);
            s.WriteElement_Float(EdgeSize);
            writeTex(Tex);
            writeTex(Sphere);
            s.WriteElement_Int32((int)SphereMode, 1, false);
            int shared = GetSharedToonIndex(Toon);
            if (shared >= -1)
            {
                s.WriteElement_Int32(1, 1, false);
                s.WriteElement_Int32(shared, 1, true);
            }
            else
            {
                s.WriteElement_Int32(0, 1, false);
                writeTex(Toon);
            }
            PmxStreamHelper.WriteString(s, Memo, f);
            s.WriteElement_Int32(FaceCount, 4, true);
            WriteCID(s, f);
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            FromStreamEx(s, f ?? new PmxElementFormat(), null);
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            ToStreamEx(s, f ?? new PmxElementFormat(), null);
        }
    }
}
