/*
 * Wraps one PMX model and its PmxModelEf renderer as a UI model with display switches,
 * per-material pick keys and optional posing. Each material holds a key and its matching color;
 * UIModelEventHelper.DrawUIModelEv draws the model in those colors so clicks can be mapped back to
 * keys. When created with transform true, it keeps bone and morph transformers plus copies of the
 * starting vertices and material parameters. UpdateTransform rebuilds the posed model from those
 * copies each time. Materials can also get bitmap textures that the item owns and disposes.
 */
using PmxEditor;
using PmxLib;
using SDXLib;
using PEPlugin.SDX;
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.Collections.Generic;
using System.Linq;


namespace PmxViewForm
{

    internal class UIModelItem : IDisposable
    {
        /// <summary>
        /// Color for materials with no key. It equals MaterialKeytoColor(0), so picking treats it
        /// as key 0.
        /// </summary>
        public static Vector4 NonEventMaterialColor = new Vector4(0, 0, 0, 1);

        /// <summary>
        /// Parallel per-material arrays: a key and its precomputed color, kept in step by every
        /// setter.
        /// </summary>
        private uint[] m_materialKeys;
        private Vector4[] m_evMaterialColors;
        private Dictionary<int, Texture> m_imageTexTable;

        private TransformModel m_transBone;
        private TransformMorphing m_transMorph;

        /// <summary>
        /// Base vertices and material parameters, exist only when transform is true;
        /// UpdateTransform restores from them every time.
        /// </summary>
        private List<PmxVertex> m_fixVertexList;

        private PmxModelEf.MaterialParameter[] m_fixMaterial; 

        public string Name { get; private set; }
        public PmxS Pmx { get; private set; }
        public bool IsTransform { get; private set; }
        public PmxModelEf PmxModelEf { get; private set; }

        public bool Visible { get; set; }

        public int DrawMode { get; set; }
        public bool Light { get; set; }
        public bool Depth { get; set; }
        public bool TopMost { get; set; }
        public bool FixedDrawScale { get; set; }
        public int Billboard { get; set; }



        public UIModelItem(string name, PmxS pmx, PmxModelEf ef, bool transform = false)
        {
            this.Name = name;
            this.Pmx = pmx;
            this.IsTransform = transform;

            this.PmxModelEf = ef;

            this.Light = false;
            this.Depth = true;
            this.TopMost = false;
            this.FixedDrawScale = false;

            int i = pmx.MaterialList.Count;
            this.m_materialKeys = new uint[i];
            this.m_evMaterialColors = new Vector4[i];
            for (int k = 0; k < i; k++)
            {
                this.m_materialKeys[k] = 0;
                this.m_evMaterialColors[k] = NonEventMaterialColor;
            }

            // The bone, morph and fixed-copy members are created only here. The bone, morph and
            // UpdateTransform methods rely on the item having been built with transform true.
            if (transform)
            {
                this.m_transBone = new TransformModel(this.Pmx);
                this.m_transMorph = new TransformMorphing(this.Pmx);

                this.m_fixVertexList = pmx.VertexList.CloneList();
                this.m_fixMaterial = this.PmxModelEf.MaterialPara.CloneArray();
            }

            this.Visible = false;
        }

        public void SetName(string name)
        {
            this.Name = name;
        }        

        public void SetBoneTransform(int bx, V3 scale, Q rotate, V3 translate)
        {
            if (!this.Pmx.BoneList.InRange(bx)) return;
            Vector3 s = (Vector3)scale;
            Vector3 t = (Vector3)translate;
            Quaternion r = (Quaternion)rotate;
            this.m_transBone[bx].SetTransform(ref s, ref t, ref r);
        }

        public void SetBoneScale(int bx, V3 scale)
        {
            if (!this.Pmx.BoneList.InRange(bx)) return;
            this.m_transBone[bx].Scale = (Vector3)scale;
        }

        public void SetBoneRotate(int bx, Q rotate)
        {
            if (!this.Pmx.BoneList.InRange(bx)) return;
            this.m_transBone[bx].Rotation = (Quaternion)rotate;
        }

        public void SetBoneTranslate(int bx, V3 translate)
        {
            if (!this.Pmx.BoneList.InRange(bx)) return;
            this.m_transBone[bx].Translation = (Vector3)translate;
        }

        public void ResetBone()
        {
            this.m_transBone.ResetTransform();
        }

        public void SetMorph(int mx, float val)
        {
            if (!this.m_transMorph.MorphValue.InRange(mx)) return;
            this.m_transMorph.MorphValue[mx] = val;
        }

        public void ResetMorph()
        {
            this.m_transMorph.ClearMorphValue();
        }

        /// <summary>
        /// Order matters: morphs run first, bone morphs feed the bone transform, bones are solved,
        /// then materials and vertices are rebuilt from the fixed copies.
        /// </summary>
        public void UpdateTransform()
        {
            if (this.m_transMorph.Desc.MaterialMrophCount > 0) this.PmxModelEf.ClearMaterialOffset();

            if (this.m_transMorph.Desc.MrophCount > 0)this.m_transMorph.Transform();

            if (this.m_transMorph.Desc.BoneMrophCount > 0 && this.m_transMorph.IsTransformedBone)
            {
                this.m_transMorph.UpdateBone(this.m_transBone.Transform);
            }

            this.m_transBone.TransformBone(false, null);

            // Material parameters are reset from m_fixMaterial before offsets are applied, so
            // morph offsets do not pile up across calls.
            if (this.m_transMorph.Desc.MaterialMrophCount > 0)
            {
                for (int i = 0; i < this.m_fixMaterial.Length; i++)
                {
                    this.PmxModelEf.MaterialPara[i] = this.m_fixMaterial[i].Clone();
                }

                if (this.m_transMorph.IsTransformedMaterial)
                {
                    this.PmxModelEf.SetMaterialOffset(this.m_transMorph.MaterialMulOffset, this.m_transMorph.MaterialAddOffset);
                    this.PmxModelEf.UpdateAllMaterialMorph();

                    for (int i = 0; i < this.PmxModelEf.TransformedMaterialPara.Length; i++)
                    {
                        this.PmxModelEf.MaterialPara[i] = this.PmxModelEf.TransformedMaterialPara[i];
                    }
                }
            }

            // With vertex or UV morphs, the morphed result is written into Pmx.VertexList and
            // skinned in place. Otherwise the bones skin the fixed base vertices directly into
            // Pmx.VertexList.
            if (this.m_transMorph.Desc.VertexMrophCount > 0 || this.m_transMorph.Desc.UVMrophCount > 0)
            {
                this.m_transMorph.UpdateVertex(this.Pmx.VertexList, this.m_fixVertexList, false);
                this.m_transBone.TransformPosition(this.Pmx.VertexList, this.Pmx.VertexList, true);
            }
            else
            {
                this.m_transBone.TransformPosition(this.Pmx.VertexList, this.m_fixVertexList, true);
            }

            // Pushes the rebuilt vertices to the renderer after both branches.
            this.PmxModelEf.UpdateModel(PmxModel.UpdateType.Vertex, -1);

        }

        /// <summary>
        /// Keeps the key arrays in step with the material count. Array.Resize keeps existing
        /// entries; added slots start as key 0 and a zero vector.
        /// </summary>
        private void ResizeMaterialData()
        {
            int mc = this.Pmx.MaterialList.Count;
            if (this.m_materialKeys.Length != mc)
            {
                Array.Resize<uint>(ref this.m_materialKeys, mc);
                Array.Resize<Vector4>(ref this.m_evMaterialColors, mc);
            }
        }

        /// <summary>
        /// Indices outside the material range are skipped; every valid index gets the key and its
        /// color from MaterialKeytoColor.
        /// </summary>
        public void SetMaterialKey(int[] mx, uint materialKey)
        {
            this.ResizeMaterialData();

            for (int i = 0; i < mx.Length; i++)
            {
                if (!this.m_materialKeys.InRange(mx[i])) continue;
                this.m_materialKeys[mx[i]] = materialKey;
                this.m_evMaterialColors[mx[i]] = UIModelEventHelper.MaterialKeytoColor(materialKey);
            }
        }

        public void SetMaterialKey(uint materialKey)
        {
            this.SetMaterialKey(Enumerable.Range(0, this.Pmx.MaterialList.Count).ToArray(), materialKey);
        }

        /// <summary>
        /// Clears every slot holding this key back to key 0 and NonEventMaterialColor; materials
        /// with other keys are untouched.
        /// </summary>
        public void ResetMaterialKey(uint materialKey)
        {
            for (int i = 0; i < this.m_materialKeys.Length; i++)
            {
                if (this.m_materialKeys[i] != materialKey)
                {
                    continue;
                }
                this.m_materialKeys[i] = 0;
                this.m_evMaterialColors[i] = NonEventMaterialColor;
            }
        }

        /// <summary>
        /// Returns the internal array itself, so later key changes show in what DrawUIModelEv reads
        /// by material index.
        /// </summary>
        public Vector4[] GetMatreialColors()
        {
            return this.m_evMaterialColors;
        }

        /// <summary>
        /// Returns the zero vector when the item has no bone transformer or no data for bx.
        /// </summary>
        public SlimDX.Vector3 GetTransformedBonePosition(int bx)
        {
            if (this.m_transBone == null) return SlimDX.Vector3.Zero;

            TransformBoneData bone = this.m_transBone.GetTransformBoneData(bx);

            if (bone == null) return SlimDX.Vector3.Zero;

            return bone.GetTransformedBonePosition();
        }

        public SlimDX.Matrix GetBoneTransformMatrix(int bx)
        {
            if (this.m_transBone == null) return SlimDX.Matrix.Identity;

            TransformBoneData bone = this.m_transBone.GetTransformBoneData(bx);

            if (bone == null) return SlimDX.Matrix.Identity;

            return bone.TransformMatrix;
        }

        /// <summary>
        /// マテリアルの色を一時変更する
        /// </summary>
        public void UpdateMaterialColor(int mx, int type, ref Vector4 col)
        {
            // Type 0 sets diffuse, 1 sets specular from XYZ and power from W, 2 sets ambient, 3
            // sets the edge color. Each writes both the fixed copy and the PMX material, so a
            // later UpdateTransform keeps the change.
            PmxMaterial mat = this.PmxModelEf.Pmx.MaterialList.SafeGet(mx);
            if (mat == null) return;
            switch (type)
            {
                case 0: // diffuce
                    if (this.m_fixMaterial != null) this.m_fixMaterial[mx].Diffuse = col;
                    mat.Diffuse = new SlimDX.Color4(col);
                    break;
                case 1: // specular  power
                    if (this.m_fixMaterial != null) 
                    {
                        this.m_fixMaterial[mx].Specular = new SlimDX.Vector3(col.X, col.Y, col.Z);
                        this.m_fixMaterial[mx].Power = col.W;
                    }
                    mat.Specular = new SlimDX.Color3(col.X, col.Y, col.Z);
                    mat.Power = col.W;
                    break;
                case 2: // ambient
                    if (this.m_fixMaterial != null) this.m_fixMaterial[mx].Ambient = new SlimDX.Vector3(col.X, col.Y, col.Z);
                    mat.Ambient = new SlimDX.Color3(col.X, col.Y, col.Z);
                    break;
                case 3: // edge
                    if (this.m_fixMaterial != null) this.m_fixMaterial[mx].EdgeColor = col;
                    mat.EdgeColor = new SlimDX.Color4(col);
                    break;
                // Unknown types return before UpdateMaterialParameter, leaving the material
                // unchanged.
                default:
                    return;
            }
            this.PmxModelEf.UpdateMaterialParameter(mx);
        }

        /// <summary>
        /// Writes the edge size into the fixed copy as well, so a later UpdateTransform restore
        /// keeps it.
        /// </summary>
        public void UpdateMaterialEdge(int mx, bool edge, float size)
        {
            PmxMaterial mat = this.PmxModelEf.Pmx.MaterialList.SafeGet(mx);
            if (mat == null) return;
            mat.SetFlag(PmxMaterial.MaterialFlags.DrawEdge, edge);
            mat.EdgeSize = size;
            if (this.m_fixMaterial != null) this.m_fixMaterial[mx].EdgeSize = size;
            this.PmxModelEf.UpdateMaterialParameter(mx);
        }

        /// <summary>
        /// Only type 0, two-sided drawing, is handled. No UpdateMaterialParameter call follows the
        /// flag change.
        /// </summary>
        public void UpdateMaterialFlags(int mx, int type, bool flag)
        {
            PmxMaterial mat = this.PmxModelEf.Pmx.MaterialList.SafeGet(mx);
            if (mat == null) return;

            switch (type)
            {
                case 0:
                    mat.SetFlag(PmxMaterial.MaterialFlags.TwinSide, flag);
                    break;
            }
        }

        /// <summary>
        /// Any texture already made for this material is disposed and detached first. The new
        /// A8R8G8B8 managed texture is then installed in TexInfos with an empty path, creating the
        /// TextureInfo if it is null.
        /// </summary>
        public void InitializeBitmapTexture(int mx, int width, int height, int mipmap = 1)
        {
            if (!this.Pmx.MaterialList.InRange(mx)) return;

            if (this.m_imageTexTable == null)  this.m_imageTexTable = new Dictionary<int, Texture>();

            if (this.m_imageTexTable.ContainsKey(mx))
            {
                this.m_imageTexTable[mx].Dispose();
                this.m_imageTexTable.Remove(mx);

                this.PmxModelEf.TexInfos[mx].Texture = null;
                this.PmxModelEf.TexInfos[mx].Path = "";
            }

            Texture tex = new Texture(this.PmxModelEf.D3DManager,
                    width, height, mipmap,
                    Usage.None, Format.A8R8G8B8, Pool.Managed);

            this.m_imageTexTable.Add(mx, tex);

            SDXLib.TextureManager.TextureInfo tinfo = this.PmxModelEf.TexInfos[mx];
            if (tinfo == null)
            {
                this.PmxModelEf.TexInfos[mx] = new SDXLib.TextureManager.TextureInfo();
                tinfo = this.PmxModelEf.TexInfos[mx];
            }
            tinfo.Texture = tex;
            tinfo.Path = "";


        }

        /// <summary>
        /// Writes raw into mip level 0 only when its length equals the locked data length,
        /// otherwise leaves the texture as it was. The level is unlocked either way.
        /// </summary>
        public void UpdateBitmapTexture(int mx, byte[] raw)
        {
            if (this.m_imageTexTable == null || !this.m_imageTexTable.ContainsKey(mx)) return;
            Texture tex = this.m_imageTexTable[mx];
            if (tex == null) return;
            DataRectangle rect = tex.LockRectangle(0, LockFlags.None);
            if (raw.Length == rect.Data.Length)
            {
                rect.Data.Write(raw, 0, raw.Length);
            }
            tex.UnlockRectangle(0);

        }

        /// <summary>
        /// Disposes every owned texture and detaches it from any TexInfos entry that is still in
        /// range.
        /// </summary>
        private void ReleaseBitmapTexture()
        {
            if (this.m_imageTexTable == null) return;
            foreach (int i in this.m_imageTexTable.Keys)
            {
                this.m_imageTexTable[i].Dispose();
                if (this.Pmx.MaterialList.InRange(i) && this.PmxModelEf.TexInfos[i] != null)
                {
                    this.PmxModelEf.TexInfos[i].Texture = null;
                    this.PmxModelEf.TexInfos[i].Path = "";
                }
            }

            this.m_imageTexTable.Clear();
            this.m_imageTexTable = null;
            
        }

        /// <summary>
        /// Releases the bitmap textures before disposing the renderer, because releasing them still
        /// writes to PmxModelEf.TexInfos.
        /// </summary>
        public void Dispose()
        {
            this.ReleaseBitmapTexture();

            if (this.PmxModelEf != null)
            {
                this.PmxModelEf.Dispose();
                this.PmxModelEf = null;
            }
        }
    }

    
}
