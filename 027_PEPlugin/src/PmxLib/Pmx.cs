using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// A model: header, model info and the element lists, with reading and writing of the model
    /// file (versions 2.0 and 2.1).
    ///
    /// File layout: header, model info, vertices, face indices, texture names, materials, bones,
    /// morphs, display frames, bodies, joints and, from 2.1 on, soft bodies; each list starts
    /// with a 4-byte count.
    ///
    /// FromStream / ToStream with id true read and write the editor's working copy of a model
    /// (undo buffers, snapshots): the header is kept as it is, the elements are laid out as in
    /// 2.1 with 4-byte indices and all four additional UVs, and each element is followed by its
    /// object ID, so the read model equals the written one, IDs included.
    /// </summary>
    public class Pmx
    {
        const string RootNodeName = "Root";
        const string ExpNodeName = "表情";

        /// <summary>
        /// Version used by ToFile and ToStream without id.
        /// </summary>
        public static PmxSaveVersion SaveVersion { get; set; }

        /// <summary>
        /// When set, files are written with as many additional UVs as the vertices use instead of
        /// the header's count.
        /// </summary>
        public static bool AutoSelect_UVACount { get; set; }

        public PmxHeader Header { get; private set; }
        public PmxModelInfo ModelInfo { get; private set; }
        public List<PmxVertex> VertexList { get; private set; }
        public List<int> FaceList { get; private set; }
        public List<PmxMaterial> MaterialList { get; private set; }
        public List<PmxBone> BoneList { get; private set; }
        public List<PmxMorph> MorphList { get; private set; }
        public List<PmxNode> NodeList { get; private set; }
        public List<PmxBody> BodyList { get; private set; }
        public List<PmxJoint> JointList { get; private set; }
        public List<PmxSoftBody> SoftBodyList { get; private set; }

        /// <summary>
        /// The system frames of NodeList (UpdateSystemNode); null when there is none.
        /// </summary>
        public PmxNode RootNode { get; private set; }
        public PmxNode ExpNode { get; private set; }

        public string FilePath { get; set; }

        /// <summary>
        /// 1 when the last FromStream stopped at data it could not read, else 0.
        /// </summary>
        public int LoadErrCount { get; private set; }

        static Pmx()
        {
            SaveVersion = PmxSaveVersion.Auto;
            AutoSelect_UVACount = false;
        }

        /// <summary>
        /// An empty model.
        /// </summary>
        public Pmx()
        {
            Header = new PmxHeader();
            ModelInfo = new PmxModelInfo();
            VertexList = new List<PmxVertex>();
            FaceList = new List<int>();
            MaterialList = new List<PmxMaterial>();
            BoneList = new List<PmxBone>();
            MorphList = new List<PmxMorph>();
            NodeList = new List<PmxNode>();
            BodyList = new List<PmxBody>();
            JointList = new List<PmxJoint>();
            SoftBodyList = new List<PmxSoftBody>();
            FilePath = "";
        }

        public Pmx(Pmx pmx)
            : this()
        {
            FromPmx(pmx);
        }

        /// <summary>
        /// Empties the model: default header, empty info and lists, no file path.
        /// </summary>
        public virtual void Clear()
        {
            Header.FromHeader(new PmxHeader());
            ModelInfo.Clear();
            VertexList.Clear();
            FaceList.Clear();
            MaterialList.Clear();
            BoneList.Clear();
            MorphList.Clear();
            NodeList.Clear();
            BodyList.Clear();
            JointList.Clear();
            SoftBodyList.Clear();
            RootNode = null;
            ExpNode = null;
            FilePath = "";
            LoadErrCount = 0;
        }

        /// <summary>
        /// The smallest usable model: one bone and the two system frames.
        /// </summary>
        public void Initialize()
        {
            Clear();
            InitializeBone();
            InitializeSystemNode();
        }

        /// <summary>
        /// Replaces the bones by a single translatable root bone.
        /// </summary>
        public void InitializeBone()
        {
            BoneList.Clear();
            var b = new PmxBone();
            b.Name = "センター";
            b.NameE = "center";
            b.SetFlag(PmxBone.BoneFlags.Translation, true);
            BoneList.Add(b);
        }

        /// <summary>
        /// Replaces the frames by the root frame (holding bone 0 when there are bones) and the
        /// empty expression frame.
        /// </summary>
        public void InitializeSystemNode()
        {
            NodeList.Clear();
            var root = new PmxNode() { Name = RootNodeName, NameE = RootNodeName, SystemNode = true };
            if (BoneList.Count > 0)
            {
                root.ElementList.Add(new PmxNode.NodeElement() { ElementType = PmxNode.ElementType.Bone, Index = 0 });
            }
            var exp = new PmxNode() { Name = ExpNodeName, NameE = "Exp", SystemNode = true };
            NodeList.Add(root);
            NodeList.Add(exp);
            UpdateSystemNode();
        }

        /// <summary>
        /// Finds RootNode and ExpNode among the system frames: by name, else the first and the
        /// second system frame.
        /// </summary>
        public void UpdateSystemNode()
        {
            var sys = NodeList.Where(n => n != null && n.SystemNode).ToList();
            RootNode = sys.FirstOrDefault(n => n.Name == RootNodeName) ?? sys.ElementAtOrDefault(0);
            ExpNode = sys.FirstOrDefault(n => n.Name == ExpNodeName && n != RootNode)
                ?? sys.Where(n => n != RootNode).FirstOrDefault();
        }

        /// <summary>
        /// Sets each bone's IKKind: IKStart for IK bones, IKTo for their targets, IKLink for their
        /// links, None for the rest; an IK bone stays IKStart.
        /// </summary>
        public void UpdateBoneIKKind()
        {
            foreach (var b in BoneList)
            {
                b.IKKind = PmxBone.IKKindType.None;
            }
            foreach (var b in BoneList)
            {
                if (!b.GetFlag(PmxBone.BoneFlags.IK))
                {
                    continue;
                }
                if (0 <= b.IK.Target && b.IK.Target < BoneList.Count)
                {
                    BoneList[b.IK.Target].IKKind = PmxBone.IKKindType.IKTo;
                }
                foreach (var lk in b.IK.LinkList)
                {
                    if (0 <= lk.Bone && lk.Bone < BoneList.Count)
                    {
                        BoneList[lk.Bone].IKKind = PmxBone.IKKindType.IKLink;
                    }
                }
            }
            foreach (var b in BoneList)
            {
                if (b.GetFlag(PmxBone.BoneFlags.IK))
                {
                    b.IKKind = PmxBone.IKKindType.IKStart;
                }
            }
        }

        public void ClearMaterialNames()
        {
            foreach (var m in MaterialList)
            {
                m.Name = "";
                m.NameE = "";
            }
        }

        /// <summary>
        /// For every SDEF vertex: C0 from the bones (PmxVertex.NormalizeSDEF_C0), then RW.
        /// </summary>
        public void NormalizeVertex_SDEF_C0()
        {
            foreach (var v in VertexList)
            {
                if (v.Deform == PmxVertex.DeformType.SDEF)
                {
                    v.NormalizeSDEF_C0(BoneList);
                    v.CalcSDEF_RW();
                }
            }
        }

        /// <summary>
        /// Makes the object IDs unique within each list (PmxIDObject.NormalizeCID).
        /// </summary>
        public void NormalizeCID()
        {
            PmxIDObject.NormalizeCID(VertexList);
            PmxIDObject.NormalizeCID(MaterialList);
            PmxIDObject.NormalizeCID(BoneList);
            PmxIDObject.NormalizeCID(MorphList);
            PmxIDObject.NormalizeCID(NodeList);
            PmxIDObject.NormalizeCID(BodyList);
            PmxIDObject.NormalizeCID(JointList);
            PmxIDObject.NormalizeCID(SoftBodyList);
        }

        /// <summary>
        /// The lowest version that holds the model: 2.1 when one of the outputs is true, else
        /// 2.0. ex: soft bodies or flip / impulse morphs; et: joints of a kind other than
        /// Sp6DOF; utv: materials with vertex colour, point or line drawing; sdef: QDEF vertices.
        /// </summary>
        public float RequireVersion(out bool ex, out bool et, out bool utv, out bool sdef)
        {
            ex = SoftBodyList.Count > 0
                || MorphList.Any(m => m.Kind == PmxMorph.OffsetKind.Flip || m.Kind == PmxMorph.OffsetKind.Impulse);
            et = JointList.Any(j => j.Kind != PmxJoint.JointKind.Sp6DOF);
            const PmxMaterial.MaterialFlags flags21 = PmxMaterial.MaterialFlags.VertexColor
                | PmxMaterial.MaterialFlags.PointDraw | PmxMaterial.MaterialFlags.LineDraw;
            utv = MaterialList.Any(m => (m.Flags & flags21) != 0);
            sdef = VertexList.Any(v => v.Deform == PmxVertex.DeformType.QDEF);
            return (ex || et || utv || sdef) ? 2.1f : 2.0f;
        }

        /// <summary>
        /// The version files are written in, by SaveVersion.
        /// </summary>
        float GetSaveVersion()
        {
            switch (SaveVersion)
            {
                case PmxSaveVersion.p2:
                    return 2.0f;
                case PmxSaveVersion.p2_1:
                    return 2.1f;
                default:
                    bool ex, et, utv, sdef;
                    return RequireVersion(out ex, out et, out utv, out sdef);
            }
        }

        /// <summary>
        /// The number of additional UVs in use: the last slot any vertex has a non-zero value
        /// in.
        /// </summary>
        int GetUsedUVACount()
        {
            int count = 0;
            foreach (var v in VertexList)
            {
                for (int i = v.UVA.Length - 1; i >= count; i--)
                {
                    Vector4 a = v.UVA[i];
                    if (a.X != 0f || a.Y != 0f || a.Z != 0f || a.W != 0f)
                    {
                        count = i + 1;
                        break;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Texture names of the materials (Tex, Sphere, and Toon unless it is one of the shared
        /// toons toon0.bmp .. toon10.bmp), each once, in the order they first appear.
        /// </summary>
        List<string> CreateTextureList()
        {
            var list = new List<string>();
            var seen = new HashSet<string>();
            Action<string> add = name =>
            {
                if (!string.IsNullOrEmpty(name) && seen.Add(name))
                {
                    list.Add(name);
                }
            };
            foreach (var m in MaterialList)
            {
                add(m.Tex);
                add(m.Sphere);
                if (PmxMaterial.GetSharedToonIndex(m.Toon) < -1)
                {
                    add(m.Toon);
                }
            }
            return list;
        }

        /// <summary>
        /// Sets the index widths of f (the header's format when null) from the element counts:
        /// vertices unsigned, the others signed. tex is the texture list (built from the
        /// materials when null).
        /// </summary>
        public void UpdateElementFormatSize(PmxElementFormat f, List<string> tex)
        {
            f = f ?? Header.ElementFormat;
            tex = tex ?? CreateTextureList();
            f.VertexSize = PmxElementFormat.GetUnsignedBufSize(VertexList.Count);
            f.TexSize = PmxElementFormat.GetSignedBufSize(tex.Count);
            f.MaterialSize = PmxElementFormat.GetSignedBufSize(MaterialList.Count);
            f.BoneSize = PmxElementFormat.GetSignedBufSize(BoneList.Count);
            f.MorphSize = PmxElementFormat.GetSignedBufSize(MorphList.Count);
            f.BodySize = PmxElementFormat.GetSignedBufSize(BodyList.Count);
        }

        /// <summary>
        /// The nearest triangle hit by the ray org + t * dir (both sides): its first index in
        /// FaceList, or -1 with dist float.MaxValue when nothing is hit.
        /// </summary>
        public int GetRayCrossFace(Vector3 org, Vector3 dir, out float dist)
        {
            float min = float.MaxValue;
            int ret = -1;
            for (int i = 0; i + 2 < FaceList.Count; i += 3)
            {
                Vector3 v0 = VertexList[FaceList[i]].Position;
                Vector3 v1 = VertexList[FaceList[i + 1]].Position;
                Vector3 v2 = VertexList[FaceList[i + 2]].Position;
                Vector3 rc = CMath.GetTriangleIntersect(ref org, ref dir, ref v0, ref v1, ref v2);
                if (rc.X < 0f || rc.X >= min)
                {
                    continue;
                }
                min = rc.X;
                ret = i;
            }
            dist = min;
            return ret;
        }

        public int GetRayCrossFace(Vector3 org, Vector3 dir)
        {
            float dist;
            return GetRayCrossFace(org, dir, out dist);
        }

        /// <summary>
        /// Makes this model a copy of pmx (Clear first). Elements are copied with their object
        /// IDs; the material triangles are rebuilt on the copied vertices.
        /// </summary>
        public void FromPmx(Pmx pmx)
        {
            Clear();
            Header.FromHeader(pmx.Header);
            ModelInfo.FromModelInfo(pmx.ModelInfo);
            var vxTable = new Dictionary<PmxVertex, PmxVertex>(pmx.VertexList.Count);
            foreach (var v in pmx.VertexList)
            {
                var c = v.Clone();
                VertexList.Add(c);
                if (!vxTable.ContainsKey(v))
                {
                    vxTable.Add(v, c);
                }
            }
            FaceList.AddRange(pmx.FaceList);
            Func<PmxVertex, PmxVertex> map = v => (v != null && vxTable.ContainsKey(v)) ? vxTable[v] : v;
            foreach (var m in pmx.MaterialList)
            {
                var c = m.Clone();
                if (c.FaceList != null)
                {
                    foreach (var face in c.FaceList)
                    {
                        face.V0 = map(face.V0);
                        face.V1 = map(face.V1);
                        face.V2 = map(face.V2);
                    }
                }
                MaterialList.Add(c);
            }
            BoneList.AddRange(pmx.BoneList.Select(b => b.Clone()));
            MorphList.AddRange(pmx.MorphList.Select(m => m.Clone()));
            NodeList.AddRange(pmx.NodeList.Select(n => n.Clone()));
            BodyList.AddRange(pmx.BodyList.Select(b => b.Clone()));
            JointList.AddRange(pmx.JointList.Select(j => j.Clone()));
            SoftBodyList.AddRange(pmx.SoftBodyList.Select(sb => sb.Clone()));
            FilePath = pmx.FilePath;
            UpdateSystemNode();
        }

        public Pmx Clone()
        {
            return new Pmx(this);
        }

        #region file / stream

        /// <summary>
        /// Reads the model file at path (through FromStreamEx, from memory) and sets FilePath.
        /// </summary>
        public void FromFile(string path)
        {
            using (var ms = new MemoryStream(File.ReadAllBytes(path)))
            {
                FromStreamEx(ms, null);
            }
            FilePath = path;
        }

        /// <summary>
        /// Writes the model file (through ToStreamEx, in the version SaveVersion gives); the file
        /// is written only once the whole model is in memory. Returns true once written; a failed
        /// write throws.
        /// </summary>
        public bool ToFile(string path)
        {
            using (var ms = new MemoryStream())
            {
                ToStreamEx(ms, null);
                File.WriteAllBytes(path, ms.ToArray());
            }
            return true;
        }

        /// <summary>
        /// FromStream, with IDs when f asks for them.
        /// </summary>
        public virtual void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            FromStream(s, f != null && f.WithID);
        }

        /// <summary>
        /// ToStream, with IDs when f asks for them.
        /// </summary>
        public virtual void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            ToStream(s, f != null && f.WithID);
        }

        /// <summary>
        /// The layout of the elements after the header: the header's own, or with id the fixed
        /// working-copy layout (see the class remarks).
        /// </summary>
        static PmxElementFormat CreateBodyFormat(PmxHeader header, bool id)
        {
            if (!id)
            {
                return header.ElementFormat.Clone();
            }
            var f = new PmxElementFormat(2.1f);
            f.InitializeMax();
            f.StringEnc = header.ElementFormat.StringEnc;
            f.WithID = true;
            return f;
        }

        static int ReadCount(Stream s)
        {
            int n = s.ReadElement_Int32(4, true);
            if (n < 0)
            {
                throw new FormatException("count " + n);
            }
            return n;
        }

        /// <summary>
        /// Replaces the model by the one in s (Clear first). The stream is read up to the end of
        /// the model. Data that cannot be read stops the reading and sets LoadErrCount; the
        /// elements read until then are kept.
        /// </summary>
        public virtual void FromStream(Stream s, bool id)
        {
            Clear();
            try
            {
                Header.FromStreamEx(s, null);
                PmxElementFormat f = CreateBodyFormat(Header, id);
                ModelInfo.FromStreamEx(s, f);

                int n = ReadCount(s);
                VertexList.Capacity = n;
                for (int i = 0; i < n; i++)
                {
                    var v = new PmxVertex();
                    v.FromStreamEx(s, f);
                    VertexList.Add(v);
                }

                n = ReadCount(s);
                FaceList.Capacity = n;
                for (int i = 0; i < n; i++)
                {
                    FaceList.Add(s.ReadElement_Int32(f.VertexSize, false));
                }

                n = ReadCount(s);
                var tex = new List<string>(n);
                for (int i = 0; i < n; i++)
                {
                    tex.Add(PmxStreamHelper.ReadString(s, f));
                }

                n = ReadCount(s);
                MaterialList.Capacity = n;
                for (int i = 0; i < n; i++)
                {
                    var m = new PmxMaterial();
                    m.FromStreamEx(s, f, tex);
                    MaterialList.Add(m);
                }

                ReadList(s, f, BoneList);
                ReadList(s, f, MorphList);
                ReadList(s, f, NodeList);
                ReadList(s, f, BodyList);
                ReadList(s, f, JointList);
                if (f.Ver >= 2.1f)
                {
                    ReadList(s, f, SoftBodyList);
                }
            }
            catch (Exception)
            {
                LoadErrCount++;
            }
            UpdateSystemNode();
            UpdateBoneIKKind();
        }

        /// <summary>
        /// FromStream without IDs: reads a model file.
        /// </summary>
        public void FromStream(Stream s)
        {
            FromStream(s, false);
        }

        /// <summary>
        /// ToStream without IDs: writes a model file.
        /// </summary>
        public void ToStream(Stream s)
        {
            ToStream(s, false);
        }

        static void ReadList<T>(Stream s, PmxElementFormat f, List<T> list) where T : IPmxStreamIO, new()
        {
            int n = ReadCount(s);
            list.Capacity = n;
            for (int i = 0; i < n; i++)
            {
                var e = new T();
                e.FromStreamEx(s, f);
                list.Add(e);
            }
        }

        static void WriteList<T>(Stream s, PmxElementFormat f, List<T> list) where T : IPmxStreamIO
        {
            s.WriteElement_Int32(list.Count, 4, true);
            foreach (var e in list)
            {
                e.ToStreamEx(s, f);
            }
        }

        /// <summary>
        /// Writes the model. Without id: a model file in the version SaveVersion gives, with
        /// index widths from the element counts and, with AutoSelect_UVACount, the number of
        /// additional UVs in use; the model itself is not changed. With id: the working copy
        /// (see the class remarks).
        /// </summary>
        public virtual void ToStream(Stream s, bool id)
        {
            var header = new PmxHeader(Header);
            List<string> tex = CreateTextureList();
            if (!id)
            {
                header.Ver = GetSaveVersion();
                if (AutoSelect_UVACount)
                {
                    header.ElementFormat.UVACount = GetUsedUVACount();
                }
                header.ElementFormat.WithID = false;
                UpdateElementFormatSize(header.ElementFormat, tex);
            }
            PmxElementFormat f = CreateBodyFormat(header, id);

            header.ToStreamEx(s, null);
            ModelInfo.ToStreamEx(s, f);

            WriteList(s, f, VertexList);

            s.WriteElement_Int32(FaceList.Count, 4, true);
            foreach (int ix in FaceList)
            {
                s.WriteElement_Int32(ix, f.VertexSize, false);
            }

            s.WriteElement_Int32(tex.Count, 4, true);
            var texTable = new Dictionary<string, int>(tex.Count);
            for (int i = 0; i < tex.Count; i++)
            {
                PmxStreamHelper.WriteString(s, tex[i], f);
                texTable.Add(tex[i], i);
            }

            s.WriteElement_Int32(MaterialList.Count, 4, true);
            foreach (var m in MaterialList)
            {
                m.ToStreamEx(s, f, texTable);
            }

            WriteList(s, f, BoneList);
            WriteList(s, f, MorphList);
            WriteList(s, f, NodeList);
            WriteList(s, f, BodyList);
            WriteList(s, f, JointList);
            if (f.Ver >= 2.1f)
            {
                WriteList(s, f, SoftBodyList);
            }
        }

        #endregion
    }
}
