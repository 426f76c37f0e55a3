/*
 * Stores one undo record (a type tag, an index and a payload) and can shrink it in place. Compress
 * writes the payload into a stream using a layout chosen by the type, gzips it and replaces Data
 * with the bytes. Decompress reads the same layout back into fresh objects. A Group record holds
 * an array of child records and recurses into them instead of gzipping itself. The remap classes
 * snapshot the material indices held by morphs, soft bodies and anchors, and ResetIndex writes
 * them back. They are serialized as whole objects inside the compressed stream.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using CommonLib.Serialize;

using PmxLib;

namespace PmxEditor
{
    internal class LegacyUndoBuffer
    {
        /// <summary>
        /// Selects both the layout Compress writes and the object shape Decompress rebuilds, so
        /// both switches must stay in step for each value.
        /// </summary>
        public LegacyUndoType Type;
        /// <summary>
        /// For Group this is the number of children in Data to process, and it must not exceed the
        /// array length. The other types only store it.
        /// </summary>
        public int Index;
        public object Data { get; set; }
        /// <summary>
        /// Data はgzip圧縮されているか
        /// </summary>
        public bool IsCompress { get; set; }
        /// <summary>
        /// Per-instance lock, so Compress and Decompress on the same record cannot interleave.
        /// Child records of a group take their own locks.
        /// </summary>
        object lockObj = new object();

        public LegacyUndoBuffer() { }

        public LegacyUndoBuffer(LegacyUndoType type, object data, int index)
        {
            this.Type = type;
            this.Data = data;
            this.Index = index;
        }

        #region Compress/Decompress

        /// <summary>
        /// Returns an empty struct with null fields when Data holds something else, for example the
        /// byte array of a compressed record.
        /// </summary>
        public IndexArrayData GetIndexArrayData()
        {
            if (Data is IndexArrayData) return (IndexArrayData)Data;
            return new IndexArrayData();
        }

        public void Compress()
        {
            lock (lockObj)
            {
                // Prevents already gzipped bytes from being serialized and compressed a second
                // time.
                if (IsCompress) return;
                MemoryStream src = new MemoryStream();
                MemoryStream dst = new MemoryStream();
                // The format set up here must match the one in Decompress exactly, because each
                // element is written and read with it.
                PmxElementFormat f = new PmxElementFormat(2.1f);
                f.InitializeMax();
                f.WithID = true;
                bool doCompress = true;
                switch (Type)
                {
                    case LegacyUndoType.All:
                    {
                        PmxS pmx = Data as PmxS;
                        // The whole model goes through its own stream writer. Afterwards the
                        // model's Skeleton reference is cleared, and Decompress creates a new PmxS
                        // without restoring one.
                        pmx.ToStream(src, true);
                        pmx.Skeleton = null;
                        break;
                    }
                    case LegacyUndoType.Header: (Data as PmxHeader).ToStreamEx(src, f); break;
                    case LegacyUndoType.ModelInfo: (Data as PmxModelInfo).ToStreamEx(src, f); break;
                    case LegacyUndoType.Vertex: (Data as PmxVertex).ToStreamEx(src, f); break;

                    case LegacyUndoType.Vertexs:
                    case LegacyUndoType.VertexsWeight:
                    {
                        IndexArrayData arrayData = (IndexArrayData)Data;
                        // Layout: the index count, each index as a 4-byte int, then the vertex
                        // count and the vertex records. For example, Indexs {5, 9} with two
                        // vertices gives 4 + 8 bytes, then a 4-byte count of 2, then two vertex
                        // records. The two counts are independent.
                        src.WriteElement_Int32(arrayData.Indexs.Length, 4, true);
                        foreach (var i in arrayData.Indexs) src.WriteElement_Int32(i, 4, true);
                        PmxVertex[] arrayVertex = arrayData.Array as PmxVertex[];
                        src.WriteElement_Int32(arrayVertex.Length, 4, true);
                        foreach (var v in arrayVertex) v.ToStreamEx(src, f);
                        break;
                    }
                    case LegacyUndoType.VertexList:
                    {
                        // Each list layout is a 4-byte count followed by that many element
                        // records. DCLoadToArray reads this back.
                        List<PmxVertex> list = Data as List<PmxVertex>;
                        src.WriteElement_Int32(list.Count, 4, true);
                        foreach (var v in list) v.ToStreamEx(src, f);
                        break;
                    }

                    case LegacyUndoType.VertexIndexMap:
                    case LegacyUndoType.FaceIndexMap:
                    case LegacyUndoType.MaterialIndexMap:
                    case LegacyUndoType.BoneIndexMap:
                    case LegacyUndoType.MorphIndexMap:
                    case LegacyUndoType.NodeIndexMap:
                    case LegacyUndoType.BodyIndexMap:
                    case LegacyUndoType.JointIndexMap:
                    case LegacyUndoType.SoftBodyIndexMap:
                    {
                        // Every index-map type stores an int array through the shared block
                        // serializer and is read back the same way.
                        SerializeHelper.BinSerializeBlock<int[]>(src, Data as int[]);
                        break;
                    }
                    // Data must hold a boxed int here, otherwise the cast throws.
                    case LegacyUndoType.Face: src.WriteElement_Int32((int)Data, 4, true); break;
                    case LegacyUndoType.FaceList:
                    case LegacyUndoType.FacePart:
                    {
                        List<int> list = Data as List<int>;
                        src.WriteElement_Int32(list.Count, 4, true);
                        foreach (var i in list) src.WriteElement_Int32(i, 4, true);
                        break;
                    }
                    case LegacyUndoType.Material: (Data as PmxMaterial).ToStreamEx(src, f); break;
                    case LegacyUndoType.MaterialList:
                    {
                        List<PmxMaterial> list = Data as List<PmxMaterial>;
                        src.WriteElement_Int32(list.Count, 4, true);
                        foreach (var t in list) t.ToStreamEx(src, f);
                        break;
                    }
                    case LegacyUndoType.Bone:
                    case LegacyUndoType.IK: (Data as PmxBone).ToStreamEx(src, f); break;
                    case LegacyUndoType.BoneList:
                    {
                        List<PmxBone> list = Data as List<PmxBone>;
                        src.WriteElement_Int32(list.Count, 4, true);
                        foreach (var t in list) t.ToStreamEx(src, f);
                        break;
                    }
                    case LegacyUndoType.Morph: (Data as PmxMorph).ToStreamEx(src, f); break;
                    case LegacyUndoType.MorphList:
                    {
                        List<PmxMorph> list = Data as List<PmxMorph>;
                        src.WriteElement_Int32(list.Count, 4, true);
                        foreach (var t in list) t.ToStreamEx(src, f);
                        break;
                    }
                    case LegacyUndoType.ExpList:
                    {
                        PmxNode node = Data as PmxNode;
                        // With no node, Data stays as it is and IsCompress stays false, so
                        // Decompress later returns without touching it.
                        if (node == null)
                        {
                            doCompress = false;
                            break;
                        }
                        node.ToStreamEx(src, f);
                        break;
                    }
                    case LegacyUndoType.Node: (Data as PmxNode).ToStreamEx(src, f); break;
                    case LegacyUndoType.NodeList:
                    {
                        List<PmxNode> list = Data as List<PmxNode>;
                        src.WriteElement_Int32(list.Count, 4, true);
                        foreach (var t in list) t.ToStreamEx(src, f);
                        break;
                    }
                    case LegacyUndoType.Body: (Data as PmxBody).ToStreamEx(src, f); break;
                    case LegacyUndoType.BodyList:
                    {
                        List<PmxBody> list = Data as List<PmxBody>;
                        src.WriteElement_Int32(list.Count, 4, true);
                        foreach (var t in list) t.ToStreamEx(src, f);
                        break;
                    }
                    case LegacyUndoType.Joint: (Data as PmxJoint).ToStreamEx(src, f); break;
                    case LegacyUndoType.JointList:
                    {
                        List<PmxJoint> list = Data as List<PmxJoint>;
                        src.WriteElement_Int32(list.Count, 4, true);
                        foreach (var t in list) t.ToStreamEx(src, f);
                        break;
                    }
                    case LegacyUndoType.SoftBody: (Data as PmxSoftBody).ToStreamEx(src, f); break;
                    case LegacyUndoType.SoftBodyList:
                    {
                        List<PmxSoftBody> list = Data as List<PmxSoftBody>;
                        src.WriteElement_Int32(list.Count, 4, true);
                        foreach (var t in list) t.ToStreamEx(src, f);
                        break;
                    }

                    case LegacyUndoType.RemapMaterial: SerializeHelper.BinSerializeBlock<PmxRemapMaterialUndoBuffer>(src, Data as PmxRemapMaterialUndoBuffer); break;
                    case LegacyUndoType.RemapBone: SerializeHelper.BinSerializeBlock<PmxRemapBoneUndoBuffer>(src, Data as PmxRemapBoneUndoBuffer); break;
                    case LegacyUndoType.RemapMorph: SerializeHelper.BinSerializeBlock<PmxRemapMorphUndoBuffer>(src, Data as PmxRemapMorphUndoBuffer); break;
                    case LegacyUndoType.RemapBody: SerializeHelper.BinSerializeBlock<PmxRemapBodyUndoBuffer>(src, Data as PmxRemapBodyUndoBuffer); break;

                    case LegacyUndoType.Group:
                    {
                        // Children are compressed from the last to the first. The group is only
                        // flagged as compressed and keeps its array, which is why Decompress skips
                        // gunzip for Group.
                        int n = Index;
                        LegacyUndoBuffer[] buffers = (LegacyUndoBuffer[])Data;
                        for (int i = n - 1; i >= 0; i--) buffers[i].Compress();
                        IsCompress = true;
                        doCompress = false;
                        break;
                    }
                    // These types keep their Data untouched and are never flagged as compressed.
                    case LegacyUndoType.Null: doCompress = false; break;
                    case LegacyUndoType.User: doCompress = false; break;
                    default: doCompress = false; break;
                }

                if (doCompress)
                {
                    // Only reached for types that wrote a stream. From here on, Data is a byte
                    // array until Decompress runs.
                    CE.GZipCompress(src, dst, true);
                    Data = dst.ToArray();
                    IsCompress = true;
                }

                src.Dispose();
                dst.Dispose();
            }
        }

        /// <summary>
        /// Creates an empty element and fills it from the current stream position, for
        /// single-element records.
        /// </summary>
        static T DCLoadElement<T>(Stream s, PmxElementFormat f) where T : IPmxStreamIO, new()
        {
            T element = new T();
            element.FromStreamEx(s, f);
            return element;
        }

        static T[] DCLoadToArray<T>(Stream s, PmxElementFormat f) where T : IPmxStreamIO, new()
        {
            // Reads the 4-byte count written by Compress and then that many elements in order. A
            // count of 0 gives an empty array.
            int c = s.ReadElement_Int32(4, true);
            T[] array = new T[c];
            for (int i = 0; i < c; i++)
            {
                array[i] = new T();
                array[i].FromStreamEx(s, f);
            }
            return array;
        }

        static List<T> DCLoadToList<T>(Stream s, PmxElementFormat f) where T : IPmxStreamIO, new()
        {
            // Wraps the array in a List so list-typed records get back the same container type
            // they were stored as.
            return new List<T>(DCLoadToArray<T>(s, f));
        }

        public void Decompress()
        {
            lock (lockObj)
            {
                // Records that were never compressed (Null, User, other types, or ExpList without
                // a node) are left alone here.
                if (!IsCompress) return;
                MemoryStream mem = new MemoryStream();
                // Group holds no gzip bytes, so only the other types unpack their byte array
                // before the switch.
                if (Type != LegacyUndoType.Group)
                {
                    using (MemoryStream src = new MemoryStream(Data as byte[]))
                    {
                        CE.GZipDecompress(src, mem, true);
                    }
                }
                PmxElementFormat f = new PmxElementFormat(2.1f);
                f.InitializeMax();
                f.WithID = true;
                switch (Type)
                {
                    case LegacyUndoType.All:
                    {
                        PmxS pmx = new PmxS();
                        // The full model is rebuilt as a new object instead of reusing the one
                        // that was compressed.
                        pmx.FromStream(mem, true);
                        Data = pmx;
                        break;
                    }
                    case LegacyUndoType.Header: Data = DCLoadElement<PmxHeader>(mem, f); break;
                    case LegacyUndoType.ModelInfo: Data = DCLoadElement<PmxModelInfo>(mem, f); break;
                    case LegacyUndoType.Vertex: Data = DCLoadElement<PmxVertex>(mem, f); break;

                    case LegacyUndoType.Vertexs:
                    case LegacyUndoType.VertexsWeight:
                    {
                        IndexArrayData arrayData = new IndexArrayData();
                        // Mirrors Compress: indices first, then the count-prefixed vertex array
                        // stored into Array.
                        int ci = mem.ReadElement_Int32(4, true);
                        arrayData.Indexs = new int[ci];
                        for (int i = 0; i < ci; i++) arrayData.Indexs[i] = mem.ReadElement_Int32(4, true);
                        arrayData.Array = DCLoadToArray<PmxVertex>(mem, f);
                        Data = arrayData;
                        break;
                    }
                    case LegacyUndoType.VertexList: Data = DCLoadToList<PmxVertex>(mem, f); break;

                    case LegacyUndoType.VertexIndexMap:
                    case LegacyUndoType.FaceIndexMap:
                    case LegacyUndoType.MaterialIndexMap:
                    case LegacyUndoType.BoneIndexMap:
                    case LegacyUndoType.MorphIndexMap:
                    case LegacyUndoType.NodeIndexMap:
                    case LegacyUndoType.BodyIndexMap:
                    case LegacyUndoType.JointIndexMap:
                    case LegacyUndoType.SoftBodyIndexMap:
                    {
                        Data = SerializeHelper.BinDeserializeBlock<int[]>(mem);
                        break;
                    }

                    // Comes back as a boxed int, matching what Compress casts from.
                    case LegacyUndoType.Face: Data = mem.ReadElement_Int32(4, true); break;
                    case LegacyUndoType.FaceList:
                    case LegacyUndoType.FacePart:
                    {
                        int ci = mem.ReadElement_Int32(4, true);
                        int[] array = new int[ci];
                        for (int i = 0; i < ci; i++) array[i] = mem.ReadElement_Int32(4, true);
                        // Returned as List<int>, the same shape Compress expects for these types.
                        Data = new List<int>(array);
                        break;
                    }
                    case LegacyUndoType.Material: Data = DCLoadElement<PmxMaterial>(mem, f); break;
                    case LegacyUndoType.MaterialList: Data = DCLoadToList<PmxMaterial>(mem, f); break;
                    case LegacyUndoType.Bone:
                    case LegacyUndoType.IK: Data = DCLoadElement<PmxBone>(mem, f); break;
                    case LegacyUndoType.BoneList: Data = DCLoadToList<PmxBone>(mem, f); break;
                    case LegacyUndoType.Morph: Data = DCLoadElement<PmxMorph>(mem, f); break;
                    case LegacyUndoType.MorphList: Data = DCLoadToList<PmxMorph>(mem, f); break;
                    // ExpList and Node were both written as a single node, so both read one
                    // PmxNode.
                    case LegacyUndoType.ExpList:
                    case LegacyUndoType.Node: Data = DCLoadElement<PmxNode>(mem, f); break;
                    case LegacyUndoType.NodeList: Data = DCLoadToList<PmxNode>(mem, f); break;
                    case LegacyUndoType.Body: Data = DCLoadElement<PmxBody>(mem, f); break;
                    case LegacyUndoType.BodyList: Data = DCLoadToList<PmxBody>(mem, f); break;
                    case LegacyUndoType.Joint: Data = DCLoadElement<PmxJoint>(mem, f); break;
                    case LegacyUndoType.JointList: Data = DCLoadToList<PmxJoint>(mem, f); break;
                    case LegacyUndoType.SoftBody: Data = DCLoadElement<PmxSoftBody>(mem, f); break;
                    case LegacyUndoType.SoftBodyList: Data = DCLoadToList<PmxSoftBody>(mem, f); break;

                    case LegacyUndoType.RemapMaterial: Data = SerializeHelper.BinDeserializeBlock<PmxRemapMaterialUndoBuffer>(mem); break;
                    case LegacyUndoType.RemapBone: Data = SerializeHelper.BinDeserializeBlock<PmxRemapBoneUndoBuffer>(mem); break;
                    case LegacyUndoType.RemapMorph: Data = SerializeHelper.BinDeserializeBlock<PmxRemapMorphUndoBuffer>(mem); break;
                    case LegacyUndoType.RemapBody: Data = SerializeHelper.BinDeserializeBlock<PmxRemapBodyUndoBuffer>(mem); break;

                    case LegacyUndoType.Group:
                    {
                        int n = Index;
                        var buffers = (LegacyUndoBuffer[])Data;
                        // Same reverse order as Compress, covering only the first Index children.
                        for (int i = n - 1; i >= 0; i--) buffers[i].Decompress();
                        break;
                    }
                    case LegacyUndoType.Null: break;
                    case LegacyUndoType.User: break;
                }

                mem.Dispose();

                // Cleared for every type that reaches this point, including Group, whose children
                // have just been unpacked.
                IsCompress = false;
            }
        }
        #endregion

        #region Structure
        /// <summary>
        /// Payload for the vertex-range types. Compress requires Array to be a PmxVertex array.
        /// </summary>
        internal struct IndexArrayData
        {
            public int[] Indexs;
            public object Array;
        }
        #endregion
    }

    /// <summary>
    /// Carries the matching undo and redo records together to event handlers.
    /// </summary>
    internal class LegacyUndoEventArgs : EventArgs
    {
        public LegacyUndoBuffer Undo, Redo;
        public LegacyUndoEventArgs() { }
        public LegacyUndoEventArgs(LegacyUndoBuffer undo, LegacyUndoBuffer redo)
        {
            this.Undo = undo; this.Redo = redo;
        }
    }

    /// <summary>
    /// Marked serializable because Compress writes it through the binary block serializer.
    /// </summary>
    [Serializable]
    internal class PmxRemapMaterialUndoBuffer
    {
        public Morph[] Morphs;
        public AnchorMaterial[] Anchors;
        public SoftBody[] SoftBodys;

        /// <summary>
        /// Snapshots only material references: each morph's material offset indices, each soft
        /// body's material, and each anchor's mask and except lists when a Skeleton exists. Without
        /// a Skeleton, Anchors stays null.
        /// </summary>
        public PmxRemapMaterialUndoBuffer(PmxS pmx)
        {
            int n = pmx.MorphList.Count;
            Morphs = new Morph[n];
            for (int i = 0; i < n; i++)
            {
                Morphs[i] = new Morph(pmx.MorphList[i]);
            }
            n = pmx.SoftBodyList.Count;
            SoftBodys = new SoftBody[n];
            for (int i = 0; i < n; i++)
            {
                SoftBodys[i] = new SoftBody(pmx.SoftBodyList[i]);
            }
            if (pmx.Skeleton != null)
            {
                Anchors = new AnchorMaterial[pmx.Skeleton.AnchorManager.AnchorList.Count];
                for (int i = 0; i < Anchors.Length; i++)
                {
                    Anchors[i] = new AnchorMaterial(pmx.Skeleton.AnchorManager.AnchorList[i]);
                }
            }
        }

        /// <summary>
        /// Restores entries by position, up to the shorter of the stored and current counts. For
        /// example, 3 stored morphs against 5 in the model restores the first 3 and leaves the last
        /// 2 unchanged.
        /// </summary>
        public static void ResetIndex(PmxRemapMaterialUndoBuffer buf, PmxS pmx)
        {
            int n = Math.Min(buf.Morphs.Length, pmx.MorphList.Count);
            for (int i = 0; i < n; i++) buf.Morphs[i].ResetIndex(pmx.MorphList[i]);
            n = Math.Min(buf.SoftBodys.Length, pmx.SoftBodyList.Count);
            for (int i = 0; i < n; i++) buf.SoftBodys[i].ResetIndex(pmx.SoftBodyList[i]);
            if (pmx.Skeleton != null && buf.Anchors != null)
            {
                n = Math.Min(buf.Anchors.Length, pmx.Skeleton.AnchorManager.AnchorList.Count);
                for (int i = 0; i < n; i++) buf.Anchors[i].ResetIndex(pmx.Skeleton.AnchorManager.AnchorList[i]);
            }
        }

        #region Morph

        [Serializable]
        internal class Morph
        {
            public int[] Materials;

            public Morph(PmxMorph morph)
            {
                // Non-material morphs store null, which ResetIndex treats as nothing to restore.
                if (morph.IsMaterial)
                {
                    Materials = new int[morph.OffsetList.Count];
                    for (int i = 0; i < Materials.Length; i++)
                    {
                        // Each offset of a material morph is read as a PmxMaterialMorph and its
                        // index copied in list order.
                        Materials[i] = (morph.OffsetList[i] as PmxMaterialMorph).Index;
                    }
                }
                else Materials = null;
            }

            public void ResetIndex(PmxMorph morph)
            {
                // Skips the restore if the morph had no material snapshot or is no longer a
                // material morph.
                if (Materials == null || !morph.IsMaterial) return;
                int n = Math.Min(Materials.Length, morph.OffsetList.Count);
                for (int i = 0; i < n; i++)
                {
                    (morph.OffsetList[i] as PmxMaterialMorph).Index = Materials[i];
                }
            }
        }

        #endregion

        #region AnchorMaterial

        [Serializable]
        internal class AnchorMaterial
        {
            public int[] MaskMaterials;
            public int[] ExceptMaterials;

            public AnchorMaterial(Anchor ac)
            {
                // An empty list is stored as null, so ResetIndex leaves that list as it is instead
                // of clearing it.
                if (ac.MaskMaterialList.Count > 0) MaskMaterials = ac.MaskMaterialList.ToArray();
                else MaskMaterials = null;
                if (ac.ExceptMaterialList.Count > 0) ExceptMaterials = ac.ExceptMaterialList.ToArray();
                else ExceptMaterials = null;
            }

            public void ResetIndex(Anchor ac)
            {
                if (MaskMaterials != null)
                {
                    ac.MaskMaterialList.Clear();
                    ac.MaskMaterialList.AddRange(MaskMaterials);
                }
                if (ExceptMaterials != null)
                {
                    ac.ExceptMaterialList.Clear();
                    ac.ExceptMaterialList.AddRange(ExceptMaterials);
                }
            }
        }

        #endregion

        #region SoftBody

        [Serializable]
        internal class SoftBody
        {
            /// <summary>
            /// The default of -1 is always overwritten by the constructor.
            /// </summary>
            public int Material = -1;

            public SoftBody(PmxSoftBody sbody)
            {
                Material = sbody.Material;
            }

            public void ResetIndex(PmxSoftBody sbody)
            {
                // Writes the saved material index straight back to the soft body at the same
                // position.
                sbody.Material = Material;
            }
        }

        #endregion
    }
}
