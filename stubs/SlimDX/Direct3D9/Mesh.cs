// Stand-in for the outside library SlimDX (Direct3D: plain stand-in, nothing is rendered).
// A mesh is real memory (vertices, indices, one attribute per face) with its materials;
// X files are not parsed: a loaded mesh or frame hierarchy holds no geometry.
using System;
using System.Collections.Generic;
using System.IO;

namespace SlimDX.Direct3D9
{
    public abstract class BaseMesh : IDisposable
    {
        private readonly byte[] m_attributes;
        private AttributeRange[] m_attributeTable = new AttributeRange[0];
        private ExtendedMaterial[] m_materials = new ExtendedMaterial[0];

        protected BaseMesh(Device device, int faceCount, int vertexCount, MeshFlags options, VertexFormat fvf)
        {
            Device = device;
            FaceCount = faceCount;
            VertexCount = vertexCount;
            CreationOptions = options;
            VertexFormat = fvf;
            VertexBuffer = new VertexBuffer(device, vertexCount * Fvf.Stride(fvf), Usage.None, fvf, Pool.Managed);
            IndexBuffer = new IndexBuffer(device, faceCount * 3 * IndexSize, Usage.None, Pool.Managed, IndexSize == 2);
            m_attributes = new byte[faceCount * 4];
        }

        public Device Device { get; private set; }
        public int FaceCount { get; private set; }
        public int VertexCount { get; private set; }
        public MeshFlags CreationOptions { get; private set; }
        public VertexFormat VertexFormat { get; private set; }
        public VertexBuffer VertexBuffer { get; private set; }
        public IndexBuffer IndexBuffer { get; private set; }

        private int IndexSize { get { return (CreationOptions & MeshFlags.Use32Bit) != 0 ? 4 : 2; } }

        public AttributeRange[] GetAttributeTable()
        {
            return (AttributeRange[])m_attributeTable.Clone();
        }

        public DataStream LockAttributeBuffer(LockFlags flags) { return Resource.LockBytes(m_attributes, 0, 0, flags); }
        public void UnlockAttributeBuffer() { }

        public ExtendedMaterial[] GetMaterials() { return (ExtendedMaterial[])m_materials.Clone(); }
        public void SetMaterials(ExtendedMaterial[] materials) { m_materials = (ExtendedMaterial[])materials.Clone(); }

        // A copy with the given options and vertex format: the vertex components both formats
        // have are copied, the others are zero; indices are widened or narrowed as needed.
        public Mesh Clone(Device device, MeshFlags options, VertexFormat fvf)
        {
            Mesh clone = new Mesh(device, FaceCount, VertexCount, options, fvf);
            int fromStride = Fvf.Stride(VertexFormat), toStride = Fvf.Stride(fvf);
            foreach (VertexFormat part in Fvf.Parts)
            {
                if ((VertexFormat & part) == 0 || (fvf & part) == 0)
                    continue;
                int from = Fvf.Offset(VertexFormat, part), to = Fvf.Offset(fvf, part), size = Fvf.Size(part);
                for (int v = 0; v < VertexCount; v++)
                    Buffer.BlockCopy(VertexBuffer.Memory, v * fromStride + from, clone.VertexBuffer.Memory, v * toStride + to, size);
            }
            for (int i = 0; i < FaceCount * 3; i++)
                clone.SetIndex(i, GetIndex(i));
            Buffer.BlockCopy(m_attributes, 0, clone.m_attributes, 0, m_attributes.Length);
            clone.m_attributeTable = GetAttributeTable();
            clone.m_materials = GetMaterials();
            return clone;
        }

        internal int GetIndex(int i)
        {
            return IndexSize == 4 ? BitConverter.ToInt32(IndexBuffer.Memory, i * 4) : BitConverter.ToUInt16(IndexBuffer.Memory, i * 2);
        }

        internal void SetIndex(int i, int index)
        {
            if (IndexSize == 4)
                Buffer.BlockCopy(BitConverter.GetBytes(index), 0, IndexBuffer.Memory, i * 4, 4);
            else
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)index), 0, IndexBuffer.Memory, i * 2, 2);
        }

        internal int GetAttribute(int face) { return BitConverter.ToInt32(m_attributes, face * 4); }
        internal void SetAttribute(int face, int id) { Buffer.BlockCopy(BitConverter.GetBytes(id), 0, m_attributes, face * 4, 4); }

        // Sorts the faces by attribute (keeping their order within an attribute) and makes the
        // attribute table: one range of faces per attribute id.
        public void OptimizeInPlace(MeshOptimizeFlags flags)
        {
            // The flags argument is ignored: faces are always sorted by attribute and vertices are
            // left as they are, whereas Direct3D also honours options such as vertex cache
            // ordering and compaction, which reorder faces or drop unused vertices.
            int[] order = new int[FaceCount];
            int[] ids = new int[FaceCount];
            for (int f = 0; f < FaceCount; f++)
            {
                order[f] = f;
                ids[f] = GetAttribute(f);
            }
            Array.Sort(order, (x, y) => ids[x] != ids[y] ? ids[x].CompareTo(ids[y]) : x.CompareTo(y));
            int[] indices = new int[FaceCount * 3];
            for (int i = 0; i < indices.Length; i++)
                indices[i] = GetIndex(i);
            List<AttributeRange> table = new List<AttributeRange>();
            for (int f = 0; f < FaceCount; f++)
            {
                int source = order[f];
                SetAttribute(f, ids[source]);
                for (int k = 0; k < 3; k++)
                    SetIndex(f * 3 + k, indices[source * 3 + k]);
                if (table.Count == 0 || table[table.Count - 1].AttribId != ids[source])
                    table.Add(new AttributeRange { AttribId = ids[source], FaceStart = f });
                AttributeRange last = table[table.Count - 1];
                last.FaceCount++;
                table[table.Count - 1] = last;
            }
            m_attributeTable = table.ToArray();
        }

        /// <summary>
        /// Does nothing: SlimDX releases the Direct3D mesh here, while this object and its buffers
        /// stay usable after disposal.
        /// </summary>
        public void Dispose() { }
    }

    public class Mesh : BaseMesh
    {
        public Mesh(Device device, int faceCount, int vertexCount, MeshFlags options, VertexFormat fvf)
            : base(device, faceCount, vertexCount, options, fvf) { }

        // X files are not parsed: the mesh holds no geometry and no materials.
        public static Mesh FromFile(Device device, string fileName, MeshFlags options)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException(fileName);
            return new Mesh(device, 0, 0, options, VertexFormat.None);
        }

        public static void ToXFile(Mesh mesh, string fileName, XFileFormat format)
        {
            throw new NotSupportedException("The SlimDX stand-in writes no X files.");
        }

        // The shapes are not generated: the meshes hold no geometry.
        public static Mesh CreateBox(Device device, float width, float height, float depth) { return Shape(device); }
        public static Mesh CreateSphere(Device device, float radius, int slices, int stacks) { return Shape(device); }
        public static Mesh CreateCylinder(Device device, float radius1, float radius2, float length, int slices, int stacks) { return Shape(device); }
        public static Mesh CreateTorus(Device device, float innerRadius, float outerRadius, int sides, int rings) { return Shape(device); }
        public static Mesh CreateText(Device device, System.Drawing.Font font, string text, float deviation, float extrusion) { return Shape(device); }

        private static Mesh Shape(Device device)
        {
            return new Mesh(device, 0, 0, MeshFlags.Managed, VertexFormat.Position | VertexFormat.Normal);
        }

        // Vertex normals: the sum of the (area weighted) normals of the faces around each vertex,
        // normalized.
        public void ComputeNormals()
        {
            if ((VertexFormat & VertexFormat.Normal) == 0)
                return;
            int stride = Fvf.Stride(VertexFormat), normal = Fvf.Offset(VertexFormat, VertexFormat.Normal);
            Vector3[] sums = new Vector3[VertexCount];
            for (int f = 0; f < FaceCount; f++)
            {
                int a = GetIndex(f * 3), b = GetIndex(f * 3 + 1), c = GetIndex(f * 3 + 2);
                Vector3 pa = ReadVector(a * stride), pb = ReadVector(b * stride), pc = ReadVector(c * stride);
                Vector3 n = Vector3.Cross(pb - pa, pc - pa);
                sums[a] += n;
                sums[b] += n;
                sums[c] += n;
            }
            for (int v = 0; v < VertexCount; v++)
            {
                Vector3 n = sums[v];
                n.Normalize();
                Buffer.BlockCopy(BitConverter.GetBytes(n.X), 0, VertexBuffer.Memory, v * stride + normal, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(n.Y), 0, VertexBuffer.Memory, v * stride + normal + 4, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(n.Z), 0, VertexBuffer.Memory, v * stride + normal + 8, 4);
            }
        }

        private Vector3 ReadVector(int offset)
        {
            byte[] m = VertexBuffer.Memory;
            return new Vector3(BitConverter.ToSingle(m, offset), BitConverter.ToSingle(m, offset + 4), BitConverter.ToSingle(m, offset + 8));
        }

        public void DrawSubset(int attributeId) { }
    }

    // The layout of a flexible vertex format: position, normal, diffuse colour, one texture
    // coordinate pair, in that order.
    internal static class Fvf
    {
        /// <summary>
        /// Only these four parts are laid out: any other vertex format bit adds no bytes to offsets
        /// or stride here, while in Direct3D parts such as a specular colour or further texture
        /// coordinate sets take space.
        /// </summary>
        internal static readonly VertexFormat[] Parts = { VertexFormat.Position, VertexFormat.Normal, VertexFormat.Diffuse, VertexFormat.Texture1 };

        internal static int Size(VertexFormat part)
        {
            switch (part)
            {
                case VertexFormat.Position: return 12;
                case VertexFormat.Normal: return 12;
                case VertexFormat.Diffuse: return 4;
                default: return 8;
            }
        }

        internal static int Offset(VertexFormat fvf, VertexFormat part)
        {
            int offset = 0;
            foreach (VertexFormat p in Parts)
            {
                if (p == part)
                    break;
                if ((fvf & p) != 0)
                    offset += Size(p);
            }
            return offset;
        }

        internal static int Stride(VertexFormat fvf)
        {
            return Offset(fvf, VertexFormat.None);
        }
    }

    public struct AttributeRange
    {
        public int AttribId { get; set; }
        public int FaceStart { get; set; }
        public int FaceCount { get; set; }
    }

    public struct ExtendedMaterial
    {
        public Material MaterialD3D { get; set; }
        public string TextureFileName { get; set; }
    }

    public struct EffectInstance
    {
    }

    public class MeshData
    {
        public MeshData(Mesh mesh)
        {
            Mesh = mesh;
        }

        public Mesh Mesh { get; private set; }
    }

    public class MeshContainer : IDisposable
    {
        private ExtendedMaterial[] m_materials;
        private int[] m_adjacency;

        public string Name { get; set; }
        public MeshData MeshData { get; set; }
        public SkinInfo SkinInfo { get; set; }

        public void SetMaterials(ExtendedMaterial[] materials) { m_materials = materials; }
        public void SetAdjacency(int[] adjacency) { m_adjacency = adjacency; }

        public void Dispose() { }
    }

    public class Frame : IDisposable
    {
        public string Name { get; set; }
        public Matrix TransformationMatrix { get; set; }
        public MeshContainer MeshContainer { get; set; }
        public Frame FirstChild { get; set; }
        public Frame Sibling { get; set; }

        // X files are not parsed: the hierarchy is one root frame (made by the allocator) with
        // no mesh, and there is no animation.
        public static Frame LoadHierarchyFromX(Device device, string fileName, MeshFlags options, IAllocateHierarchy allocator, object userDataLoader, out AnimationController animationController)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException(fileName);
            animationController = null;
            return allocator.CreateFrame(null);
        }

        public void Dispose() { }
    }

    public interface IAllocateHierarchy
    {
        Frame CreateFrame(string name);
        MeshContainer CreateMeshContainer(string name, MeshData meshData, ExtendedMaterial[] materials, EffectInstance[] effectInstances, int[] adjacency, SkinInfo skinInfo);
        void DestroyFrame(Frame frame);
        void DestroyMeshContainer(MeshContainer container);
    }

    public class AnimationController
    {
    }

    public class BoneCombination
    {
        public int AttributeId { get; set; }
        public int FaceCount { get; set; }
    }

    // The bones of a skin: each with its name and the vertices it moves, with their weights.
    public class SkinInfo
    {
        private readonly string[] m_names;
        private readonly int[][] m_vertices;
        private readonly float[][] m_weights;

        internal SkinInfo(string[] names, int[][] vertices, float[][] weights)
        {
            m_names = names;
            m_vertices = vertices;
            m_weights = weights;
        }

        public int BoneCount { get { return m_names.Length; } }

        public string GetBoneName(int bone) { return m_names[bone]; }

        public void GetBoneInfluence(int bone, out int[] vertices, out float[] weights)
        {
            vertices = (int[])m_vertices[bone].Clone();
            weights = (float[])m_weights[bone].Clone();
        }

        // vertexRemap[new] = old: the influences are renumbered to the new vertices.
        public void Remap(int[] vertexRemap)
        {
            for (int bone = 0; bone < m_names.Length; bone++)
            {
                List<int> vertices = new List<int>();
                List<float> weights = new List<float>();
                for (int v = 0; v < vertexRemap.Length; v++)
                {
                    int k = Array.IndexOf(m_vertices[bone], vertexRemap[v]);
                    if (k < 0)
                        continue;
                    vertices.Add(v);
                    weights.Add(m_weights[bone][k]);
                }
                m_vertices[bone] = vertices.ToArray();
                m_weights[bone] = weights.ToArray();
            }
        }

        // The mesh as it is (no blend weights are added: nothing is rendered), its faces and
        // vertices in the same order, one bone combination per attribute range.
        public Mesh ConvertToBlendedMesh(Mesh mesh, int[] adjacencyIn, out int[] adjacencyOut, out int[] vertexRemap, out int maxVertexInfluence, out BoneCombination[] boneCombinationTable)
        {
            Mesh blended = mesh.Clone(mesh.Device, mesh.CreationOptions, mesh.VertexFormat);
            adjacencyOut = adjacencyIn == null ? null : (int[])adjacencyIn.Clone();
            vertexRemap = new int[mesh.VertexCount];
            for (int v = 0; v < vertexRemap.Length; v++)
                vertexRemap[v] = v;
            int[] influences = new int[mesh.VertexCount];
            foreach (int[] vertices in m_vertices)
                foreach (int v in vertices)
                    influences[v]++;
            maxVertexInfluence = 0;
            foreach (int n in influences)
                maxVertexInfluence = Math.Max(maxVertexInfluence, n);
            AttributeRange[] table = mesh.GetAttributeTable();
            boneCombinationTable = new BoneCombination[table.Length];
            for (int r = 0; r < table.Length; r++)
                boneCombinationTable[r] = new BoneCombination { AttributeId = table[r].AttribId, FaceCount = table[r].FaceCount };
            return blended;
        }
    }
}
