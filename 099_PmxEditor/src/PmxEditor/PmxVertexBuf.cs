/*
 * Builds the Direct3D 9 vertex layout for PMX model vertices and converts a PmxVertex into that
 * layout. The static constructor creates a declaration whose element order and offsets follow the
 * struct's field order, so filled structs can be copied into a vertex buffer using StrideSize as
 * the stride. The one-argument FromPmxVertex fills geometry, UV and skinning data. The
 * five-argument overload also turns per-vertex indices into texel-centre UVs in square data
 * textures through GetDataTexUV. A result of (-1, -1) from GetDataTexUV marks an absent entry.
 */
using System.Collections.Generic;
using System.Linq;
using SlimDX;
using SlimDX.Direct3D9;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// Field order must stay in step with the element order built in the static constructor,
    /// because each element's offset is the running total of the earlier fields' sizes.
    /// </summary>
    struct PmxVertexBuf
    {
        public Vector3 Position;// 位置
        public Vector3 Normal;// 法線ベクトル
        /// <summary>
        /// FromPmxVertex puts the texture coordinate in X and Y, the edge scale in Z and the deform
        /// type as a number in W.
        /// </summary>
        public Vector4 UV;// テクスチャ座標
        public Vector4 UVA1;// 追加テクスチャ座標
        public Vector4 UVA2;// 追加テクスチャ座標
        public Vector4 UVA3;// 追加テクスチャ座標
        public Vector4 UVA4;// 追加テクスチャ座標
        /// <summary>
        /// Holds the bone indices of the four weight slots as floats.
        /// </summary>
        public Vector4 Bone;// 影響ボーン番号
        public Vector4 Weight;// ボーン影響度
        /// <summary>
        /// X and Y hold the vertex morph texture UV, and Z and W hold the UV morph texture UV.
        /// </summary>
        public Vector4 MorphIxUV;// 頂点モーフテクスチャインデックス
        /// <summary>
        /// Each of the two fields packs two UV pairs: UVA morph indices 0 and 1 here, and 2 and 3
        /// in the next field.
        /// </summary>
        public Vector4 UVAIxUV_01;// UVAモーフテクスチャインデックス
        public Vector4 UVAIxUV_23;// UVAモーフテクスチャインデックス
        public Vector4 BoneIxUV_01;// ボーンテクスチャインデックス
        public Vector4 BoneIxUV_23;// ボーンテクスチャインデックス
        /// <summary>
        /// X and Y hold the SDEF index lookup and Z and W the QDEF index lookup, both in the SDEF
        /// texture.
        /// </summary>
        public Vector4 SQDefIxUV;// SDEFと拡張ボーンテクスチャインデックス
        /// <summary>
        /// X and Y hold the soft body position lookup and Z and W the normal lookup, both in the
        /// vertex morph texture.
        /// </summary>
        public Vector4 SBodyIxUV;// SoftBodyテクスチャインデックス

        /// <summary>
        /// Sum of all element sizes: 2 × 12 + 14 × 16 = 248 bytes.
        /// </summary>
        public static int StrideSize { get; private set; }
        public static VertexElement[] Elements { get; private set; }

        static PmxVertexBuf()
        {
            List<VertexElement> elems = new List<VertexElement>();
            // Running byte offset that becomes each element's position within the vertex.
            int offset = 0;

            // 位置
            elems.Add(new VertexElement(0, (short)offset, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Position, 0));
            offset += Vector3.SizeInBytes;

            // 法線
            elems.Add(new VertexElement(0, (short)offset, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Normal, 0));
            offset += Vector3.SizeInBytes;

            // UV
            elems.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 0));
            offset += Vector4.SizeInBytes;

            // UVA1
            elems.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 1));
            offset += Vector4.SizeInBytes;

            // UVA2
            elems.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 2));
            offset += Vector4.SizeInBytes;

            // UVA3
            elems.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 3));
            offset += Vector4.SizeInBytes;

            // UVA4
            elems.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 4));
            offset += Vector4.SizeInBytes;
            
            // Bone
            elems.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 5));
            offset += Vector4.SizeInBytes;

            // Weight
            elems.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 6));
            offset += Vector4.SizeInBytes;

            // 頂点モーフテクスチャインデックス
            elems.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 7));
            offset += Vector4.SizeInBytes;

            // UVAモーフテクスチャインデックス
            elems.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 8));
            offset += Vector4.SizeInBytes;

            // UVAモーフテクスチャインデックス
            elems.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 9));
            offset += Vector4.SizeInBytes;

            // ボーンテクスチャインデックス
            elems.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 10));
            offset += Vector4.SizeInBytes;

            // ボーンテクスチャインデックス
            elems.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 11));
            offset += Vector4.SizeInBytes;

            // SDEFと拡張ボーンテクスチャインデックス
            elems.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 12));
            offset += Vector4.SizeInBytes;

            // SoftBodyテクスチャインデックス
            elems.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 13));
            offset += Vector4.SizeInBytes;

            // end of list.
            elems.Add(VertexElement.VertexDeclarationEnd);

            Elements = elems.ToArray();
            StrideSize = offset;
        }

        /// <summary>
        /// テクスチャ設定なしのPmxVertexBufを返します。
        /// </summary>
        public static PmxVertexBuf FromPmxVertex(PmxVertex v)
        {
            // A new struct starts with every field zero, so the morph, bone and SDEF lookup UVs
            // stay at (0, 0) here.
            PmxVertexBuf buf = new PmxVertexBuf();

            buf.Position = v.Position;
            buf.Normal = v.Normal;
            buf.UV.X = v.UV.X;
            buf.UV.Y = v.UV.Y;
            buf.UV.Z = v.EdgeScale;
            buf.UV.W = (int)v.Deform;

            // Needs at least four UVA entries and four Weight entries on the vertex.
            buf.UVA1 = v.UVA[0];
            buf.UVA2 = v.UVA[1];
            buf.UVA3 = v.UVA[2];
            buf.UVA4 = v.UVA[3];

            buf.Bone.X = v.Weight[0].Bone;
            buf.Bone.Y = v.Weight[1].Bone;
            buf.Bone.Z = v.Weight[2].Bone;
            buf.Bone.W = v.Weight[3].Bone;

            buf.Weight.X = v.Weight[0].Value;
            buf.Weight.Y = v.Weight[1].Value;
            buf.Weight.Z = v.Weight[2].Value;
            buf.Weight.W = v.Weight[3].Value;

            // Soft body slots get the same (-1, -1) that GetDataTexUV returns for an absent index.
            buf.SBodyIxUV = new Vector4(-1, -1, -1, -1);

            return buf;
        }

        /// <summary>
        /// bxTex, vxTex, uvTex and sdefTex are the edge sizes of the bone, vertex morph, UV morph
        /// and SDEF data textures; a size of 0 gives (-1, -1) for every lookup into that texture.
        /// </summary>
        public static PmxVertexBuf FromPmxVertex(PmxVertex v, int bxTex, int vxTex, int uvTex, int sdefTex)
        {
            PmxVertexBuf buf = new PmxVertexBuf();

            buf.Position = v.Position;
            buf.Normal = v.Normal;
            buf.UV.X = v.UV.X;
            buf.UV.Y = v.UV.Y;
            buf.UV.Z = v.EdgeScale;
            buf.UV.W = (int)v.Deform;

            buf.Bone.X = v.Weight[0].Bone;
            buf.Bone.Y = v.Weight[1].Bone;
            buf.Bone.Z = v.Weight[2].Bone;
            buf.Bone.W = v.Weight[3].Bone;

            buf.Weight.X = v.Weight[0].Value;
            buf.Weight.Y = v.Weight[1].Value;
            buf.Weight.Z = v.Weight[2].Value;
            buf.Weight.W = v.Weight[3].Value;

            buf.UVA1 = v.UVA[0];
            buf.UVA2 = v.UVA[1];
            buf.UVA3 = v.UVA[2];
            buf.UVA4 = v.UVA[3];

            Vector2 vec2 = GetVertexMorphTexUV(v.VertexMorphIndex, vxTex);
            buf.MorphIxUV.X = vec2.X;
            buf.MorphIxUV.Y = vec2.Y;

            vec2 = GetUVMorphTexUV(v.UVMorphIndex, uvTex);
            buf.MorphIxUV.Z = vec2.X;
            buf.MorphIxUV.W = vec2.Y;

            // UVA morph indices are looked up in the same UV morph texture as the regular UV morph
            // index.
            vec2 = GetUVMorphTexUV(v.UVAMorphIndex[0], uvTex);
            buf.UVAIxUV_01.X = vec2.X;
            buf.UVAIxUV_01.Y = vec2.Y;

            vec2 = GetUVMorphTexUV(v.UVAMorphIndex[1], uvTex);
            buf.UVAIxUV_01.Z = vec2.X;
            buf.UVAIxUV_01.W = vec2.Y;

            vec2 = GetUVMorphTexUV(v.UVAMorphIndex[2], uvTex);
            buf.UVAIxUV_23.X = vec2.X;
            buf.UVAIxUV_23.Y = vec2.Y;

            vec2 = GetUVMorphTexUV(v.UVAMorphIndex[3], uvTex);
            buf.UVAIxUV_23.Z = vec2.X;
            buf.UVAIxUV_23.W = vec2.Y;

            // Each weight slot's bone index is mapped to the start of its four-texel block in the
            // bone texture.
            vec2 = GetBoneTexUV(v.Weight[0].Bone, bxTex);
            buf.BoneIxUV_01.X = vec2.X;
            buf.BoneIxUV_01.Y = vec2.Y;

            vec2 = GetBoneTexUV(v.Weight[1].Bone, bxTex);
            buf.BoneIxUV_01.Z = vec2.X;
            buf.BoneIxUV_01.W = vec2.Y;

            vec2 = GetBoneTexUV(v.Weight[2].Bone, bxTex);
            buf.BoneIxUV_23.X = vec2.X;
            buf.BoneIxUV_23.Y = vec2.Y;

            vec2 = GetBoneTexUV(v.Weight[3].Bone, bxTex);
            buf.BoneIxUV_23.Z = vec2.X;
            buf.BoneIxUV_23.W = vec2.Y;

            vec2 = GetSDEFTexUV(v.SDEFIndex, sdefTex);
            buf.SQDefIxUV.X = vec2.X;
            buf.SQDefIxUV.Y = vec2.Y;

            vec2 = GetSDEFTexUV(v.QDEFIndex, sdefTex);
            buf.SQDefIxUV.Z = vec2.X;
            buf.SQDefIxUV.W = vec2.Y;

            // Soft body position and normal indices are looked up in the vertex morph texture.
            vec2 = GetVertexMorphTexUV(v.SoftBodyPosIndex, vxTex);
            buf.SBodyIxUV.X = vec2.X;
            buf.SBodyIxUV.Y = vec2.Y;

            vec2 = GetVertexMorphTexUV(v.SoftBodyNormalIndex, vxTex);
            buf.SBodyIxUV.Z = vec2.X;
            buf.SBodyIxUV.W = vec2.Y;

            return buf;
        }

        /// <summary>
        /// Entries are stored row by row. Each entry takes v4count adjacent texels, so a row holds
        /// texSize / v4count entries. The result is the centre of the entry's first texel. The same
        /// texSize is used for u and v, so the texture is treated as square.
        /// </summary>
        public static Vector2 GetDataTexUV(int ix, int texSize, int v4count)
        {
            // A negative index or a zero-sized texture yields (-1, -1), which falls outside the
            // valid 0 to 1 range.
            if (ix < 0 || texSize == 0)
            {
                // 有効しない値。おかしなUVになって判定を外せ。
                return new Vector2(-1, -1);
            }

            float pixSize = 1.0f / texSize;
            // texSize must be at least v4count; otherwise each is 0 and the modulo below throws
            // DivideByZeroException. Texels left over at the end of a row when texSize is not a
            // multiple of v4count are skipped.
            int each = texSize / v4count;

            // Example: texSize 64, v4count 4 gives each 16; ix 37 is column 5 of row 2, so u = (5
            // × 4 + 0.5) / 64 ≈ 0.3203 and v = (2 + 0.5) / 64 ≈ 0.0391.
            float u = ((ix % each) * v4count + 0.5f) * pixSize;
            float v = ((ix / each) + 0.5f) * pixSize;

            return new Vector2(u, v);
        }

        /// <summary>
        /// Bone entries take four texels each.
        /// </summary>
        static Vector2 GetBoneTexUV(int ix, int texSize)
        {
            return GetDataTexUV(ix, texSize, 4);
        }

        /// <summary>
        /// Vertex morph and UV morph entries take one texel each.
        /// </summary>
        static Vector2 GetVertexMorphTexUV(int ix, int texSize)
        {
            return GetDataTexUV(ix, texSize, 1);
        }

        static Vector2 GetUVMorphTexUV(int ix, int texSize)
        {
            return GetDataTexUV(ix, texSize, 1);
        }

        /// <summary>
        /// SDEF entries take two texels each, and QDEF indices use the same spacing.
        /// </summary>
        static Vector2 GetSDEFTexUV(int ix, int texSize)
        {
            return GetDataTexUV(ix, texSize, 2);
        }
    }
}
