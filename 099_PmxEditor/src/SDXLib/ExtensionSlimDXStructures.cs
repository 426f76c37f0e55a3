/*
 * Supplies the allocation callbacks that a SlimDX Direct3D9 X-file hierarchy load calls. Each
 * frame is created with an empty ExtMeshContainer and an identity transform. Each mesh container
 * gets a mesh that is converted to a bone-blended mesh when skin info is present and given normals
 * when its vertex format lacks them. Per-material copies of the Direct3D material and texture file
 * name are stored on the container. The Textures array is created but left null here; only the
 * paths are filled. Destruction disposes whatever frame or container is passed in.
 */
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
    #region パレット付き X ロード用 (ExtFrame, ExtMeshContainer)

    class ExtFrame : Frame
    {
        public ExtFrame() { }
        public ExtFrame(string name)
        {
            Name = name;
            MeshContainer = new ExtMeshContainer();
            TransformationMatrix = Matrix.Identity;
        }
    }

    class ExtMeshContainer : MeshContainer
    {
        /// <summary>
        /// Sized to one slot per material by CreateMeshContainer but not filled there; TexturePath
        /// holds the names to load from.
        /// </summary>
        public Texture[] Textures;
        public string[] TexturePath;
        public Material[] Materials;
        public BoneCombination[] BoneCombinations;
        
        public ExtMeshContainer() { }
    }

    class ExtAllocateHierarchy : IAllocateHierarchy
    {
        /// <summary>
        /// フレームを作る .
        /// 同時に ExtMeshContainer も作って格納しておく .
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Frame CreateFrame(string name)
        {
            return new ExtFrame(name);
        }

        public MeshContainer CreateMeshContainer(
            string name, MeshData mesh, ExtendedMaterial[] materials,
            EffectInstance[] effectInstances, int[] adjacency, SkinInfo skinInfo)
        {
            ExtMeshContainer ret = new ExtMeshContainer();

            ret.Name = name;
            ret.SetMaterials(materials);
            ret.SetAdjacency(adjacency);

            MeshData meshData = mesh;
            if (skinInfo != null)
            {
                ret.SkinInfo = skinInfo;

                int maxVerts, maxInfl;
                int[] fAdjOut, vertOut;
                // Replaces the loaded mesh with a blended mesh whose vertices carry bone weights.
                // The bone combination table is written straight into ret.BoneCombinations, and
                // the adjacency and maximum-influence outputs are discarded.
                meshData = new MeshData(skinInfo.ConvertToBlendedMesh(
                     meshData.Mesh, adjacency,
                     out fAdjOut, out vertOut, out maxInfl, out ret.BoneCombinations));

                // vertOut gives each new vertex's original index, so remapping keeps the skin's
                // bone weights attached to the right vertices after conversion.
                ret.SkinInfo.Remap(vertOut);
            }
            // A mesh without a Normal element is cloned with the flag added and normals computed.
            // The old mesh (the loaded one or the blended one) is then disposed and replaced.
            if ((meshData.Mesh.VertexFormat & VertexFormat.Normal) == VertexFormat.None)
            {
                VertexFormat format = meshData.Mesh.VertexFormat | VertexFormat.Normal;
                Mesh newMesh = meshData.Mesh.Clone(meshData.Mesh.Device,
                    meshData.Mesh.CreationOptions, format);
                newMesh.ComputeNormals();

                meshData.Mesh.Dispose();
                meshData = new MeshData(newMesh);
            }

            ret.MeshData = meshData;
            ret.Materials = new Material[materials.Length];
            ret.Textures = new Texture[materials.Length];
            ret.TexturePath = new string[materials.Length];
            for (int i = 0; i < materials.Length; i++)
            {
                ret.Materials[i] = materials[i].MaterialD3D;
                // Ambient is overwritten with Diffuse, so the ambient colour read from the file is
                // not kept.
                ret.Materials[i].Ambient = ret.Materials[i].Diffuse;
                ret.TexturePath[i] = materials[i].TextureFileName;
            }
            return ret;
        }

        public void DestroyFrame(Frame frame) { frame.Dispose(); }

        public void DestroyMeshContainer(MeshContainer container) { container.Dispose(); }
    }
    #endregion
}
