/*
 * Converts between Direct3D9 meshes loaded from X files and PMX model data in both directions, and
 * also loads a per-name IK angle limit table. FromSkinX and FromX read the mesh's vertex, index
 * and attribute buffers into PMX vertex, face and material lists. For skinned models,
 * CreateBoneFromSkinX and ImportBoneWeight each map frames to indices in BoneFrameList order, so
 * weight bone indices line up with the generated bone list. ToMesh goes the other way: it fills a
 * new Mesh, assigns each face a material id from the consecutive material face counts, then
 * attribute-sorts. IsEmissiveAsAmbient changes how ambient and emissive colours are carried in
 * both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using SlimDX;
using SlimDX.Direct3D9;

using SDXLib;

using PmxLib;

namespace PmxEditor
{

    internal static class PmxIKAngleLimit
    {
        /// <summary>
        /// Cache for AngleTable; stays null until the property is first read.
        /// </summary>
        private static Dictionary<string, LimitAngle> m_angleTable;

        public static Dictionary<string, LimitAngle> AngleTable
        {
            get
            {
                // The dictionary is assigned before LoadFromFile runs, so LoadFromFile's own reads
                // of AngleTable find it non-null and do not re-enter this branch.
                if (m_angleTable == null)
                {
                    m_angleTable = new Dictionary<string, LimitAngle>();
                    LoadFromFile(CommonPath.IKLimitPath);
                }

                return m_angleTable;
            }
        }

        /// <summary>
        /// Lower and upper limit per axis, read from one line of the limit file and passed through
        /// D2R before being stored.
        /// </summary>
        public struct LimitAngle
        {
            public Vector3 Low;
            public Vector3 High;
        }

        public static void LoadFromFile(string path)
        {
            // Any exception is swallowed, so a failing read leaves the table with whatever entries
            // were added before the failure.
            try
            {
                // A missing file returns before Clear, so existing entries are kept; on first
                // access the table simply stays empty.
                if (!File.Exists(path)) { return; }

                string[] lines = File.ReadAllLines(path, Encoding.GetEncoding("shift_jis"));
                // A successful reload replaces all earlier entries rather than merging with them.
                AngleTable.Clear();

                foreach (string line in lines)
                {
                    // Empty lines and lines starting with ';' are skipped.
                    if (line.Length == 0 || line[0] == ';') { continue; }

                    string[] words = line.Split(',');
                    // Only lines with exactly seven comma-separated fields are used: name, lowX,
                    // highX, lowY, highY, lowZ, highZ. For example, "Knee,-180,-0.5,0,0,0,0" gives
                    // Low.X = -180 and High.X = -0.5 before conversion.
                    if (words.Length != 7) { continue; }

                    string name = words[0];
                    // When a name appears twice, the first line wins and later ones are ignored.
                    if (!AngleTable.ContainsKey(name))
                    {
                        LimitAngle at = new LimitAngle();

                        // TryParse uses the current culture and sets the field to 0 when a field
                        // does not parse, so bad numbers become zero limits.
                        float.TryParse(words[1], out at.Low.X);
                        float.TryParse(words[2], out at.High.X);
                        float.TryParse(words[3], out at.Low.Y);
                        float.TryParse(words[4], out at.High.Y);
                        float.TryParse(words[5], out at.Low.Z);
                        float.TryParse(words[6], out at.High.Z);

                        at.Low = PEPlugin.SDX.Q.D2R(at.Low);
                        at.High = PEPlugin.SDX.Q.D2R(at.High);
                        AngleTable.Add(name, at);
                    }
                }

            }
            catch (Exception)
            {

            }
        }
    }

    static class DXPmxConvert
    {
        /// <summary>
        /// When true, import takes PMX ambient from the X material's emissive, and ToMesh copies
        /// ambient into emissive.
        /// </summary>
        public static bool IsEmissiveAsAmbient { get; set; }

        #region モデルデータ：変換
        /// <summary>
        /// Bones and weights are added only in SkinX mode; otherwise the result is the plain mesh
        /// conversion from FromX.
        /// </summary>
        public static PmxS FromSkinX(SkinXModel xmodex)
        {
            PmxS pmx = FromX(xmodex);

            if (pmx != null && xmodex.ModelMode == SkinXModel.ModelModeType.SkinX)
            {
                List<PmxBone> bl = CreateBoneFromSkinX(xmodex);
                ImportBoneWeight(pmx, xmodex);

                PmxEdit.UpdateBoneList(pmx, bl);
            }

            return pmx;
        }

        /// <summary>
        /// Has side effects on xmodel: the mesh may be replaced by a converted clone, and each used
        /// material's Ambient is overwritten with its Diffuse.
        /// </summary>
        public static PmxS FromX(XModel xmodel)
        {
            PmxS pmx = new PmxS();
            pmx.Initialize();

            int vsize = CustomVertex.PositionNormalTextured.StrideSize;

            // ReadRange below reads PositionNormalTextured structs, so a mesh with another vertex
            // format is cloned to that format and installed on xmodel first.
            if ((xmodel.Mesh as BaseMesh).VertexBuffer.Description.FVF != CustomVertex.PositionNormalTextured.Format)
            {
                Mesh nmesh = (xmodel.Mesh as BaseMesh).Clone(xmodel.Direct3DDevice, (xmodel.Mesh as BaseMesh).CreationOptions, CustomVertex.PositionNormalTextured.Format);

                xmodel.ChangeMesh(nmesh);
            }

            AttributeRange[] table = (xmodel.Mesh as BaseMesh).GetAttributeTable();

            int acount = 0;
            // A missing attribute table, or an empty one while materials exist, is rebuilt by
            // attribute-sorting the mesh in place.
            if (table == null || (table.Length == 0 && xmodel.Materials.Length > 0))
            {
                xmodel.Mesh.OptimizeInPlace(MeshOptimizeFlags.AttributeSort);
                table = (xmodel.Mesh as BaseMesh).GetAttributeTable();

                acount = table.Length;
            }
            else
            {
                acount = table.Length;
            }

            int vcount = (xmodel.Mesh as BaseMesh).VertexCount;
            // Locking with offset and size 0 maps the whole buffer; exactly VertexCount vertices
            // are read from it.
            DataStream vsrc = (xmodel.Mesh as BaseMesh).VertexBuffer.Lock(0, 0, LockFlags.ReadOnly);
            CustomVertex.PositionNormalTextured[] vArray = new CustomVertex.PositionNormalTextured[vcount];
            vsrc.ReadRange<CustomVertex.PositionNormalTextured>(vArray, 0, vcount);

            pmx.VertexList.Capacity = vArray.Length;
            for (int i = 0; i < vArray.Length; i++)
            {
                PmxVertex cnvm = Convert_PmxVertex(vArray[i]);
                pmx.VertexList.Add(cnvm);
            }
            (xmodel.Mesh as BaseMesh).VertexBuffer.Unlock();

            // Each triangle has three indices, so the index count is FaceCount * 3.
            vcount = (xmodel.Mesh as BaseMesh).FaceCount * 3;
            if (vcount > 0)
            {
                vsrc = (xmodel.Mesh as BaseMesh).IndexBuffer.Lock(0, 0, LockFlags.ReadOnly);
                // The index width follows the Use32Bit creation flag; 16-bit indices are widened
                // to int when they are added to FaceList.
                if ((xmodel.Mesh as BaseMesh).CreationOptions.HasFlag(MeshFlags.Use32Bit))
                {
                    int[] iArray = new int[vcount];
                    vsrc.ReadRange<int>(iArray, 0, vcount);

                    pmx.FaceList.Capacity = iArray.Length;
                    for (int i = 0; i < iArray.Length; i++)
                    {
                        pmx.FaceList.Add(iArray[i]);
                    }
                }
                else
                {
                    UInt16[] iArray = new UInt16[vcount];
                    vsrc.ReadRange<UInt16>(iArray, 0, vcount);

                    pmx.FaceList.Capacity = iArray.Length;
                    for (int i = 0; i < iArray.Length; i++)
                    {
                        pmx.FaceList.Add(iArray[i]);
                    }
                }
                (xmodel.Mesh as BaseMesh).IndexBuffer.Unlock();
            }

            // One PMX material per attribute range, in table order; a range whose AttribId has no
            // matching material is skipped.
            pmx.MaterialList.Capacity = acount;
            for (int i = 0; i < acount; i++)
            {
                int mi = table[i].AttribId;


                if (CP.InRange(xmodel.Materials, mi))
                {
                    // Diffuse is written back into the source material's Ambient before
                    // conversion, so unless IsEmissiveAsAmbient is set the PMX ambient equals the
                    // diffuse RGB.
                    xmodel.Materials[mi].Ambient = xmodel.Materials[mi].Diffuse;

                    // The range's FaceCount is a triangle count; Convert_PmxMaterial turns it into
                    // an index count.
                    PmxMaterial pm = Convert_PmxMaterial(xmodel.Materials[mi], table[i].FaceCount, xmodel.TextureNames[mi]);
                    pmx.MaterialList.Add(pm);
                }
            }

            return pmx;
        }

        #region Skin-X 

        public static List<PmxBone> CreateBoneFromSkinX(SkinXModel xmodel)
        {
            if (xmodel.BoneFrameList == null) { return null; }

            int fcount = xmodel.BoneFrameList.Count;
            // Maps each frame to its first position in BoneFrameList. Null frames and repeats are
            // left out.
            Dictionary<SlimDX.Direct3D9.Frame, int> mf = new Dictionary<Frame, int>();

            for (int i = 0; i < fcount; i++)
            {
                SlimDX.Direct3D9.Frame f = xmodel.BoneFrameList[i].Bone;
                if (f != null && !mf.ContainsKey(f))
                {
                    mf.Add(f, i);
                }
            }

            List<PmxBone> bl = new List<PmxBone>();
            List<Matrix> mlist = new List<Matrix>();

            for (int i = 0; i < fcount; i++)
            {
                SkinXModel.BoneFrame bframe = xmodel.BoneFrameList[i];

                PmxBone bone = new PmxBone();
                bone.Name = bframe.Bone.Name;
                
                if (bframe.Parent == null)   { bone.Parent = -1; }
                else
                {
                    // Throws KeyNotFoundException when the parent frame is not itself in
                    // BoneFrameList.
                    bone.Parent = mf[bframe.Parent];
                }
                bone.To_Bone = -1;

                mlist.Add(bframe.Bone.TransformationMatrix);
                bl.Add(bone);
            }

            // Sets each parent's To_Bone to a child. Children later in the list overwrite earlier
            // ones, so a parent with children at 3 and 5 ends with To_Bone = 5.
            for (int i = 0; i < fcount; i++)
            {
                int mi = bl[i].Parent;
                if (CP.InRange(bl, mi))
                {
                    bl[mi].To_Bone = i;
                    bl[mi].SetFlag(PmxBone.BoneFlags.ToBone, true);
                }
            }

            // Turns local matrices into accumulated ones: mlist[i] becomes local * parent. The
            // result is fully accumulated only when the parent comes earlier in the list. Its
            // translation row gives the position; with identity rotations, a parent at (0,10,0)
            // and a child offset (0,5,0) give the child (0,15,0). Bone 0 and bones without a
            // parent keep their default position.
            for (int i = 1; i < fcount; i++)
            {
                int mi = bl[i].Parent;
                if (CP.InRange(mlist, mi))
                {
                    Matrix ms = mlist[i] * mlist[mi];
                    bl[i].Position.X = ms.M41;
                    bl[i].Position.Y = ms.M42;
                    bl[i].Position.Z = ms.M43;

                    mlist[i] = ms;
                }
            }

            if (bl.Count > 0) 
            {
                // Only the first bone gets the Translation flag.
                bl[0].SetFlag(PmxBone.BoneFlags.Translation, true);
            }

            return bl;
        }

        /// <summary>
        /// Assumes pmx.VertexList holds one vertex per mesh vertex in mesh order, as FromX
        /// produces.
        /// </summary>
        public static void ImportBoneWeight(PmxS pmx, SkinXModel xmodel)
        {
            if (xmodel.BoneFrameList == null || xmodel.BoneWeightList == null) { return; }

            int fcount = xmodel.BoneFrameList.Count;
            Dictionary<SlimDX.Direct3D9.Frame, int> mf = new Dictionary<Frame, int>();
            for (int i = 0; i < fcount; i++)
            {
                SlimDX.Direct3D9.Frame f = xmodel.BoneFrameList[i].Bone;
                if (f != null && !mf.ContainsKey(f))
                {
                    mf.Add(f, i);
                }
            }

            int vcount = (xmodel.Mesh as BaseMesh).VertexCount;
            List<VertexWeight>[] alist = new List<VertexWeight>[vcount];

            for (int i = 0; i < vcount; i++)
            {
                alist[i] = new List<VertexWeight>();
            }

            int wbcount = xmodel.BoneWeightList.Count;
            for (int i = 0; i < wbcount; i++)
            {
                SkinXModel.BoneWeight bw = xmodel.BoneWeightList[i];
                // Weights for frames that are not in BoneFrameList are dropped, as are vertex
                // indices outside the mesh's vertex range.
                if (bw != null && mf.ContainsKey(bw.Bone))
                {
                    int bi = mf[bw.Bone];

                    int wcount = bw.WeightList.Count;
                    for (int j = 0; j < wcount; j++)
                    {
                        int vi = bw.WeightList[j].VertexIndex;
                        if (CP.InRange(alist, vi))
                        {
                            VertexWeight vw = new VertexWeight();
                            vw.BoneIndex = bi;
                            vw.Weight = bw.WeightList[j].Value;

                            alist[vi].Add(vw);
                        }
                    }
                }
            }

            for (int i = 0; i < vcount; i++)
            {
                PmxVertex v = pmx.VertexList[i];
                // Weights are cleared first, so a vertex with no collected influences ends up with
                // no bone assignments from this method.
                v.ClearWeight();

                // At most four influences are kept. They are taken in collection order
                // (BoneWeightList order), not by size, so any fifth and later ones are dropped.
                int wcount = Math.Min(4, alist[i].Count);
                for (int j = 0; j < wcount; j++)
                {
                    v.Weight[j].Bone = alist[i][j].BoneIndex;
                    v.Weight[j].Value = alist[i][j].Weight;
                }

                v.NormalizeWeight(false);
            }
        }
        #endregion  
        #endregion
        #region モデルデータ＠Mesh変換

        public static Mesh ToMesh(PmxS pmx, Device device)
        {
            return ToMesh(pmx, device, false);
        }

        /// <summary>
        /// The sphere flag selects Convert_DXMaterial_Sphere, whose texture name includes the
        /// sphere map; SaveToXFile passes true.
        /// </summary>
        public static Mesh ToMesh(PmxS pmx, Device device, bool sphere)
        {
            Mesh mesh = null;
            try
            {
                int mvcount = pmx.VertexList.Count;
                // Integer division drops any trailing indices that do not form a whole triangle.
                int facecount = pmx.FaceList.Count / 3;

                // 16-bit indices cover only 65536 values, so 65535 vertices still use UInt16 while
                // 65536 or more switch to 32-bit indices.
                bool use32 = pmx.VertexList.Count > 65535;

                // The mesh is created in the managed pool first; if that throws for any reason,
                // creation is retried in system memory with the same flags.
                try
                {
                    MeshFlags meshfs = MeshFlags.Managed;
                    if (use32) { meshfs |= MeshFlags.Use32Bit; }
                    mesh = new Mesh(device, facecount, mvcount, meshfs, CustomVertex.PositionNormalTextured.Format);
                }
                catch
                {//dynamicエラー時対策
                    MeshFlags meshfs = MeshFlags.SystemMemory;
                    if (use32) { meshfs |= MeshFlags.Use32Bit; }
                    mesh = new Mesh(device, facecount, mvcount, meshfs, CustomVertex.PositionNormalTextured.Format);
                }

                #region Vertex／Index格納
                #region 頂点バッファ
                CustomVertex.PositionNormalTextured[] vArray = new CustomVertex.PositionNormalTextured[mvcount];

                for (int i = 0; i < mvcount; i++)
                {
                    vArray[i] = Convert_DXVertex(pmx.VertexList[i]);

                }
                BufferProc.SetVertexData(mesh.VertexBuffer, vArray);
                #endregion

                // mvcount is reused from here on as the index count, not the vertex count.
                mvcount = pmx.FaceList.Count;
                #region インデックスバッファ
                if (use32)
                {
                    int[] iArray = new int[mvcount];
                    for (int i = 0; i < mvcount; i++)
                    {
                        iArray[i] = pmx.FaceList[i];
                    }
                    BufferProc.SetIndexData(mesh.IndexBuffer, iArray);
                }
                else
                {
                    UInt16[] iArray = new UInt16[mvcount];
                    for (int i = 0; i < mvcount; i++)
                    {
                        iArray[i] = (UInt16)pmx.FaceList[i];
                    }

                    BufferProc.SetIndexData(mesh.IndexBuffer, iArray);
                }
                #endregion

                #endregion

                #region Attribute／ExtendedMaterial格納

                int attrCount = pmx.MaterialList.Count;
                var exmArray = new SlimDX.Direct3D9.ExtendedMaterial[attrCount];

                // One attribute per face. Materials claim consecutive face runs: index counts of
                // 30 and 60 give fcount 10 and 20, so faces 0–9 get attribute 0 and faces 10–29
                // get attribute 1. Faces no material reaches keep attribute 0. Face counts that
                // add up to more than the array length throw, which the outer catch handles.
                int[] attrArray = new int[mvcount / 3];
                int attrShift = 0;
                for (int i = 0; i < attrCount; i++)
                {
                    int fcount;
                    Material mater;
                    string tname;

                    if (sphere)
                    {
                        mater = Convert_DXMaterial_Sphere(pmx.MaterialList[i], out fcount, out tname);
                    }
                    else
                    {
                        mater = Convert_DXMaterial(pmx.MaterialList[i], out fcount, out tname);
                    }

                    if (IsEmissiveAsAmbient)
                    {
                        mater.Emissive = mater.Ambient;
                    }

                    exmArray[i].TextureFileName = tname;
                    exmArray[i].MaterialD3D = mater;

                    for (int j = attrShift; j < attrShift + fcount; j++)
                    {
                        attrArray[j] = i;
                    }
                    attrShift += fcount;
                }

                mesh.SetMaterials(exmArray);

                DataStream atrSrc = mesh.LockAttributeBuffer(LockFlags.None);
                atrSrc.WriteRange<int>(attrArray);
                mesh.UnlockAttributeBuffer();
                #endregion

                // Attribute sorting groups faces by material and builds the attribute table that
                // FromX reads back.
                mesh.OptimizeInPlace(MeshOptimizeFlags.AttributeSort);

            }
            catch (Exception)
            {
                if (mesh != null) { mesh.Dispose(); }
                throw;
            }

            return mesh;
        }

        public static XModel ToXModel(PmxS pmx, Device device)
        {
            Mesh mesh = ToMesh(pmx, device);

            XModel xmodel = new XModel(device);
            xmodel.Create(mesh);

            return xmodel;
        }

        public static void UpdateXModel(PmxS pmx, XModel xmodel, Device device)
        {
            Mesh mesh = ToMesh(pmx, device);
            xmodel.ChangeMesh(mesh);
        }

        #endregion
        #region 各データ型：変換
        // Vertex
        public static PmxVertex Convert_PmxVertex(CustomVertex.PositionNormalTextured vertex)
        {
            // Only position, normal and UV are copied; every other PmxVertex field keeps its
            // default.
            PmxVertex pv = new PmxVertex();
            pv.Position.X = vertex.X;
            pv.Position.Y = vertex.Y;
            pv.Position.Z = vertex.Z;

            pv.Normal.X = vertex.Nx;
            pv.Normal.Y = vertex.Ny;
            pv.Normal.Z = vertex.Nz;

            pv.UV.X = vertex.Tu;
            pv.UV.Y = vertex.Tv;

            return pv;
        }

        public static CustomVertex.PositionNormalTextured Convert_DXVertex(PmxVertex v)
        {
            return new CustomVertex.PositionNormalTextured()
            {
                X = v.Position.X,
                Y = v.Position.Y,
                Z = v.Position.Z,

                Nx = v.Normal.X,
                Ny = v.Normal.Y,
                Nz = v.Normal.Z,

                Tu = v.UV.X,
                Tv = v.UV.Y
            };
        }

        // Material

        public static PmxMaterial Convert_PmxMaterial(Material material, int faceCount, string texture)
        {
            // Only the RGB channels of specular and ambient are copied; only diffuse carries
            // alpha.
            PmxMaterial pm = new PmxMaterial();

            pm.Diffuse.Red = material.Diffuse.Red;
            pm.Diffuse.Green = material.Diffuse.Green;
            pm.Diffuse.Blue = material.Diffuse.Blue;
            pm.Diffuse.Alpha = material.Diffuse.Alpha;

            pm.Power = material.Power;

            pm.Specular.Red = material.Specular.Red;
            pm.Specular.Green = material.Specular.Green;
            pm.Specular.Blue = material.Specular.Blue;

            if (IsEmissiveAsAmbient)
            {
                pm.Ambient.Red = material.Emissive.Red;
                pm.Ambient.Green = material.Emissive.Green;
                pm.Ambient.Blue = material.Emissive.Blue;
            }
            else
            {
                pm.Ambient.Red = material.Ambient.Red;
                pm.Ambient.Green = material.Ambient.Green;
                pm.Ambient.Blue = material.Ambient.Blue;
            }

            // Converts the triangle count to an index count, for example 12 faces to 36 indices.
            pm.FaceCount = faceCount * 3;

            // With a null texture name, Tex, Sphere and SphereMode keep their defaults.
            if (texture != null)
            {
                string tex = "";
                string sph = "";

                // Splits the texture text into tex and sph and returns a mode. Any mode other than
                // Mul or Add becomes Disable.
                PMD_Material.SphereModeType m = PMD_Material.GetMultiTexture(texture, ref tex, ref sph);

                pm.Tex = tex;
                pm.Sphere = sph;

                if (m == PMD_Material.SphereModeType.Mul)
                {
                    pm.SphereMode = PmxMaterial.SphereModeType.Mul;
                }
                else if (m == PMD_Material.SphereModeType.Add)
                {
                    pm.SphereMode = PmxMaterial.SphereModeType.Add;
                }
                else
                {
                    pm.SphereMode = PmxMaterial.SphereModeType.Disable;
                }
            }

            return pm;
        }
        
        /// <summary>
        /// Reverse of Convert_PmxMaterial: the index count is divided by 3 to give triangles, and
        /// only Tex is passed out, so the sphere texture and mode are lost. Emissive is left at its
        /// default.
        /// </summary>
        public static Material Convert_DXMaterial(PmxMaterial m, out int faceCount, out string texture)
        {
            Material material = new Material();

            material.Diffuse = m.Diffuse;
            material.Power = m.Power;
            material.Specular = new Color4(m.Specular);
            material.Ambient = new Color4(m.Ambient);

            faceCount = m.FaceCount / 3;

            texture = m.Tex;

            return material;
        }

        /// <summary>
        /// Same as Convert_DXMaterial except that the texture text is built from both Tex and
        /// Sphere by GetTextureText.
        /// </summary>
        public static Material Convert_DXMaterial_Sphere(PmxMaterial m, out int faceCount, out string texture)
        {
            Material material = new Material();

            material.Diffuse = m.Diffuse;
            material.Power = m.Power;
            material.Specular = new Color4(m.Specular);
            material.Ambient = new Color4(m.Ambient);

            faceCount = m.FaceCount / 3;

            texture = PMD_Material.GetTextureText(m.Tex, m.Sphere);

            return material;
        }
        #endregion

        #region API互換用
        /// <summary>
        /// Uses the sphere variant so that combined texture names reach the file. The format is
        /// text unless text is false, and the temporary mesh is disposed after writing.
        /// </summary>
        public static void SaveToXFile(Device d, PmxS pmx, string path, bool text = true)
        {
            Mesh mesh = ToMesh(pmx, d, true);
            Mesh.ToXFile(mesh, path, text ? XFileFormat.Text : XFileFormat.Binary);
            mesh.Dispose();
        }
        #endregion
        #region 独自クラス

        /// <summary>
        /// One bone influence collected for a vertex before the four-influence cap is applied.
        /// </summary>
        private struct VertexWeight
        {
            public int BoneIndex;
            public float Weight;
        }
        #endregion
       
    }
}
