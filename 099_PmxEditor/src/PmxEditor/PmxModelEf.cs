/*
 * Extends the base model with shader-driven drawing on a Direct3D 9 device, including morph and
 * deform data packed into textures, a depth-map self shadow with an optional downscale blur chain,
 * a floor shadow quad, edge outlines and several diagnostic draw modes. Draw picks a technique
 * from DrawMode and calls DrawEffect. DrawEffect sets the shared effect matrices, then optionally
 * runs ZPlot and DrawSelfShadow before the per-material, edge and floor passes. The effect
 * manager, the shadow render targets and the bounding spheres are fields shared by all these
 * passes. A device reset tears them down through ResetUnload and rebuilds them in ReloadEffect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using SDXLib;
using Texture = SlimDX.Direct3D9.Texture;
using DirectTransformState = SlimDX.Direct3D9.TransformState;
using X = SDXLib.CustomVertex.PositionTextured;
using XYZ = SDXLib.CustomVertex.PositionNormalTextured;
using P = SDXLib.CustomVertex.PositionOnly;
using VertexBuffer = SlimDX.Direct3D9.VertexBuffer;
using IndexBuffer = SlimDX.Direct3D9.IndexBuffer;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using PEPlugin.SDX;
using PmxLib;


namespace PmxEditor
{
    /// <summary>
    /// Most shadow, transform and draw state lives on this instance and is used by every pass.
    /// Set-up order matters: the constructor loads the effect manager, InitializePMX builds the
    /// material parameters and the bounding spheres, and InitializeShadow builds the floor quad and
    /// the shadow render targets. After that, Draw can run.
    /// </summary>
    internal class PmxModelEf : PmxModel, IDisposable
    {
        #region Shadow

        /// <summary>
        /// Owns one horizontal quad of position-only vertices at height zero, drawn by the
        /// floor-shadow technique at the end of DrawEffect. Its vertex and index buffers are
        /// recreated as a pair and released as a pair.
        /// </summary>
        internal class FloorShadowBuffer : IDisposable
        {
            SDXLib.D3DManager m_manager;

            /// <summary>
            /// Half-extent of the quad: Width spans X and Height spans Z. With the 50×50 passed
            /// from InitializeShadow, the corners are at ±50, so the quad covers 100 by 100 units.
            /// </summary>
            Size m_floorSize;
            public Size FloorSize { get { return m_floorSize; } }

            VertexBuffer m_vb;
            public VertexBuffer VB { get { return m_vb; } }

            IndexBuffer m_ib;
            public IndexBuffer IB { get { return m_ib; } }

            /// <summary>
            /// These counts match CreateBuffer, which builds four corners and two triangles.
            /// DrawEffect passes them straight to DrawIndexedPrimitives, so they must change
            /// together with CreateBuffer.
            /// </summary>
            public static int VertexCount = 4;
            public static int FaceCount = 2;
            public static SlimDX.Direct3D9.VertexFormat FVF = SDXLib.CustomVertex.PositionOnly.Format;
            public static int StrideSize { get { return SDXLib.CustomVertex.PositionOnly.StrideSize; } }


            /// <summary>
            /// The size is stored before CreateBuffer runs, because CreateBuffer reads the corner
            /// extents from m_floorSize and not from its argument.
            /// </summary>
            public FloorShadowBuffer(SDXLib.D3DManager manager, Size s)
            {
                m_manager = manager;
                m_floorSize = s;
                CreateBuffer(s);
            }

            /// <summary>
            /// Disposes any previous buffers first, so calling it again replaces the quad without
            /// holding two copies. The corners come from m_floorSize; the parameter s is not read
            /// here.
            /// </summary>
            public void CreateBuffer(Size s)
            {
                ReleaseBuffer();

                float x = m_floorSize.Width;
                float z = m_floorSize.Height;

                // Corners go around the rim in order: (-x,+z), (+x,+z), (+x,-z), (-x,-z). This
                // order lets the index list split the quad along its 0–2 diagonal.
                int vn = 4;
                var v = new P[vn];
                v[0] = new P(new Vector3(-x, 0, z));
                v[1] = new P(new Vector3(x, 0, z));
                v[2] = new P(new Vector3(x, 0f, -z));
                v[3] = new P(new Vector3(-x, 0f, -z));

                // The managed pool lets Direct3D restore this buffer itself after a device reset,
                // which is why the reset handlers never touch the floor quad.
                m_vb = new VertexBuffer(m_manager.Direct3DDevice, P.StrideSize * vn, Usage.None,
                    FVF, Pool.Managed);
                BufferProc.SetVertexData(m_vb, v);

                // 平面用
                int fn = 6;
                // Triangles 0-1-2 and 2-3-0 share the 0–2 diagonal and together cover the whole
                // quad.
                var f = new ushort[fn];
                f[0] = 0;
                f[1] = 1;
                f[2] = 2;
                f[3] = 2;
                f[4] = 3;
                f[5] = 0;

                // The last argument asks for 16-bit indices, so six ushort indices need 6 × 2 = 12
                // bytes.
                m_ib = new IndexBuffer(m_manager.Direct3DDevice, fn * 2, Usage.None, Pool.Managed, true);
                BufferProc.SetIndexData(m_ib, f);           
            }

            /// <summary>
            /// Nulls each field after disposing it, so a second call, or Dispose after
            /// CreateBuffer, does nothing harmful.
            /// </summary>
            void ReleaseBuffer()
            {
                if (m_vb != null)
                {
                    m_vb.Dispose();
                    m_vb = null;
                }
                if (m_ib != null)
                {
                    m_ib.Dispose();
                    m_ib = null;
                }
            }


            #region IDisposable メンバ

            public void Dispose()
            {
                ReleaseBuffer();
            }

            #endregion
        }
        
        /// <summary>
        /// m_enableShadow controls whether shadow resources exist at all. The two draw flags only
        /// choose which shadow passes Draw asks for.
        /// </summary>
        bool m_enableTransform, m_enableShadow, m_drawSelfShadow, m_drawFloorShadow;

        /// <summary>
        /// Depth map rendered from the light. m_ZTexSurface is its level-0 surface, used as the
        /// render target, and m_ZStencil is the matching depth-stencil surface of the same size.
        /// </summary>
        Texture m_ZTexture;
        Surface m_ZTexSurface, m_ZStencil;

        /// <summary>
        /// Strengths are sent to the effect as SelfStrength and FloorStrength just before the
        /// passes that use them.
        /// </summary>
        float m_selfShadowStrength = 0.3f;
        float m_floorShadowStrength = 0.7f;

        /// <summary>
        /// Always square. Only the ZTexSizeType setter and ReconstructShadowBuffer change it, and
        /// both rebuild the shadow buffers at once.
        /// </summary>
        Size m_ZTexSize = new Size(2048, 2048);
        Vector3 m_regionSize;

        /// <summary>
        /// m_blueCf is divided by the shadow region size in DrawSelfShadow to form the OffsetCf
        /// vector sent to the effect.
        /// </summary>
        bool m_enableBlur = true;
        float m_blueCf = 45;

        /// <summary>
        /// Length of the blur chain and the shrink factor for each step. With the defaults there
        /// are three steps at 0.75 scale and then one final enlarged target; CreateShadowBuffer
        /// shows the sizes.
        /// </summary>
        int m_minTexCount = 4;
        float m_minScale = 0.75f;

        /// <summary>
        /// Separate effect used only for copying between render textures, in the blur chain and in
        /// the shadow-map preview. The handles are looked up once in LoadShadowEffect.
        /// </summary>
        Effect m_renderTexEffect;
        EffectHandle m_renderTexHandle;
        EffectHandle m_offsetHandle, m_scaleHandle;
        /// <summary>
        /// m_shadowTexture is the target texture of m_shadowRenderTexture and the place where
        /// DrawSelfShadow renders the unblurred shadow. It is the first source of the m_renderTex
        /// chain.
        /// </summary>
        RenderTexture[] m_renderTex;
        RenderTexture m_shadowRenderTexture;
        Texture m_shadowTexture;

        /// <summary>
        /// Raw bytes of the copy effect, kept so that ReloadEffect can rebuild m_renderTexEffect
        /// after the device resets.
        /// </summary>
        byte[] m_fxShadow;

        FloorShadowBuffer m_floorBuffer;

        /// <summary>
        /// One sphere per bone, in model space. TransformedCenter is filled by Transform, while
        /// Size stays the model-space radius. Enable is false for bones that no weighted vertex
        /// uses.
        /// </summary>
        internal class BoundingSphereData
        {
            public Vector3 Center;
            public Vector3 TransformedCenter;
            public float Size;
            public bool Enable;

            public BoundingSphereData() { }

            /// <summary>
            /// TransformCoordinate treats the center as a point and divides by w, so the matrix may
            /// include translation and projection.
            /// </summary>
            public void Transform( Matrix m )
            {
                TransformedCenter = Center;
                TransformedCenter = Vector3.TransformCoordinate( TransformedCenter, m );
            }
        }

        /// <summary>
        /// Fits the shadow region around the animated model. It combines per-bone spheres with
        /// per-bone matrices supplied through SetMatrix, optionally merges a fixed extra box, and
        /// returns one enclosing sphere.
        /// </summary>
        internal class BoundingSphereManager
        {
            BoundingSphereData[] m_bSphere;
            Matrix[] m_mat;

            /// <summary>
            /// When EnableOptionRegion is on, this box is merged into every result of
            /// CalcTransformedBoundingSphere, so the shadow region never shrinks below it.
            /// </summary>
            public bool EnableOptionRegion;
            public Vector3 OptionRegion_Min;
            public Vector3 OptionRegion_Max;

            /// <summary>
            /// Applied after each bone matrix. GetLightViewPersMatrix sets it first to identity and
            /// then to the light view, to get the sphere in world space and then in light space.
            /// </summary>
            public Matrix ViewMatrix = Matrix.Identity;

            public BoundingSphereManager()
            {
                m_mat = new Matrix[0];
                EnableOptionRegion = false;
            }

            /// <summary>
            /// Keeps the array reference as given. CalcTransformedBoundingSphere reads only the
            /// first min(spheres, matrices) entries, so a shorter array leaves the remaining bones
            /// out.
            /// </summary>
            public void SetMatrix( Matrix[] mat )
            {
                m_mat = mat;
            }

            /// <summary>
            /// Builds an axis-aligned box for each bone from the rest positions of the vertices
            /// that bone influences, then turns each box into a sphere. It also resets every bone
            /// matrix to identity, so matrices passed earlier are dropped.
            /// </summary>
            public void CreateBoundingSpheres( PmxS pmx )
            {
                int bn = pmx.BoneList.Count;
                m_bSphere = new BoundingSphereData[ bn ];
                m_mat = new Matrix[ bn ];

                // Boxes start inverted, with max at float.MinValue and min at float.MaxValue, so
                // the first vertex seen sets both ends exactly.
                bool[] enabletable = new bool[ bn ];
                Vector3[] max = new Vector3[ bn ], min = new Vector3[ bn ];
                for ( int i = 0; i < bn; i++ )
                {
                    m_mat[ i ] = Matrix.Identity;
                    enabletable[ i ] = false;
                    max[ i ] = new Vector3( float.MinValue, float.MinValue, float.MinValue );
                    min[ i ] = new Vector3( float.MaxValue, float.MaxValue, float.MaxValue );
                }

                int vn = pmx.VertexList.Count;
                for ( int i = 0; i < vn; i++ )
                {
                    var v = pmx.VertexList[ i ];
                    // Only slots with nonzero weight count. A vertex with weights on two bones
                    // widens both of their boxes, so neighbouring spheres overlap at joints.
                    for ( int k = 0; k < 4; k++ )
                    {
                        if ( v.Weight[k].Value != 0 )
                        {
                            int bi = v.Weight[ k ].Bone;
                            if ( !CP.InRange( pmx.BoneList, bi ) ) continue;

                            enabletable[ bi ] = true;
                            max[bi].X = Math.Max( max[bi].X, v.Position.X );
                            max[bi].Y = Math.Max( max[bi].Y, v.Position.Y );
                            max[bi].Z = Math.Max( max[bi].Z, v.Position.Z );
                            min[bi].X = Math.Min( min[bi].X, v.Position.X );
                            min[bi].Y = Math.Min( min[bi].Y, v.Position.Y );
                            min[bi].Z = Math.Min( min[bi].Z, v.Position.Z );
                        }
                    }
                }

                bn = pmx.BoneList.Count;
                for ( int i = 0; i < bn; i++ )
                {
                    m_bSphere[ i ] = new BoundingSphereData();
                    m_bSphere[ i ].Enable = enabletable[ i ];

                    // Disabled bones keep a default center and a size of zero, and the transformed
                    // pass skips them.
                    if ( !enabletable[i] ) continue;
                    CalcBoundingSphere( max[ i ], min[ i ], out m_bSphere[i].Center, out m_bSphere[ i ].Size ); 
                }
            }

            /// <summary>
            /// Center is the midpoint of the box, and the radius is the distance to a corner times
            /// 1.3. Example: max (2,4,6) and min (0,0,0) give center (1,2,3) and radius √14 × 1.3 ≈
            /// 4.86.
            /// </summary>
            public static void CalcBoundingSphere( Vector3 max, Vector3 min, out Vector3 c, out float s )
            {
                c = 0.5f * ( max + min );
                s = (max - c).Length() * 1.3f;
            }

            /// <summary>
            /// Moves each enabled bone sphere by its bone matrix and ViewMatrix, takes the box that
            /// holds every moved sphere, and returns the sphere around that box. Radii are not
            /// scaled by the matrices.
            /// </summary>
            public void CalcTransformedBoundingSphere(out Vector3 c, out float size )
            {
                Vector3 max = new Vector3( float.MinValue, float.MinValue, float.MinValue );
                Vector3 min = new Vector3( float.MaxValue, float.MaxValue, float.MaxValue );

                int bn = Math.Min( m_bSphere.Length, m_mat.Length );
                for ( int i = 0; i < bn; i++ )
                {
                    var s = m_bSphere[ i ];
                    if ( !s.Enable ) continue;

                    // Row-vector convention: the bone matrix acts first and the view second.
                    s.Transform( m_mat[ i ] * ViewMatrix );

                    float maxX = s.TransformedCenter.X + s.Size;
                    float minX = s.TransformedCenter.X - s.Size;
                    float maxY = s.TransformedCenter.Y + s.Size;
                    float minY = s.TransformedCenter.Y - s.Size;
                    float maxZ = s.TransformedCenter.Z + s.Size;
                    float minZ = s.TransformedCenter.Z - s.Size;

                    max.X = Math.Max( max.X, maxX );
                    max.Y = Math.Max( max.Y, maxY );
                    max.Z = Math.Max( max.Z, maxZ );
                    min.X = Math.Min( min.X, minX );
                    min.Y = Math.Min( min.Y, minY );
                    min.Z = Math.Min( min.Z, minZ );
                }

                // The option box is merged in the same space as the spheres. When ViewMatrix is
                // the light view, the box is also read as light-space values.
                if ( EnableOptionRegion )
                {
                    max.X = Math.Max( max.X, OptionRegion_Max.X );
                    max.Y = Math.Max( max.Y, OptionRegion_Max.Y );
                    max.Z = Math.Max( max.Z, OptionRegion_Max.Z );
                    min.X = Math.Min( min.X, OptionRegion_Min.X );
                    min.Y = Math.Min( min.Y, OptionRegion_Min.Y );
                    min.Z = Math.Min( min.Z, OptionRegion_Min.Z );
                }

                // The result sphere encloses the box, and the box encloses the spheres, so the
                // final radius is larger than any single bone's.
                CalcBoundingSphere( max, min, out c, out size );
            }
        }
        BoundingSphereManager m_bsManager;

        #endregion

        #region Transform

        VertexDeclaration m_vertexDecl;

        PmxEffectManager m_efManager;

        /// <summary>
        /// Shading values for one material as vectors the effect can take. MaterialPara holds the
        /// base values and TransformedMaterialPara holds the same values after material morphs are
        /// applied.
        /// </summary>
        public class MaterialParameter : ICloneable
        {
            public Vector4 Diffuse;
            public Vector3 Ambient;
            public Vector3 Specular;
            public float Power;
            public Vector4 EdgeColor;
            public float EdgeSize;
            public Vector4 ToonColor;

            /// <summary>
            /// ToonColor is not set here or in the PmxMaterial overload, so it stays at the zero
            /// vector until LoadToonColor fills it.
            /// </summary>
            public MaterialParameter()
            {
                Diffuse = new Vector4( 0, 0, 0, 1 );
                Ambient = Vector3.Zero;
                Specular = Vector3.Zero;
                Power = 1;
                EdgeColor = new Vector4( 0, 0, 0, 1 );
                EdgeSize = 1;
            }
            /// <summary>
            /// Ambient and Specular go through Color4 to drop the alpha. Diffuse and EdgeColor keep
            /// all four channels.
            /// </summary>
            public MaterialParameter( PmxMaterial m )
            {
                Diffuse = m.Diffuse.ToVector4();
                Ambient = new Color4( m.Ambient ).ToVector3();
                Specular = new Color4( m.Specular ).ToVector3();
                Power = m.Power;
                EdgeColor = m.EdgeColor.ToVector4();
                EdgeSize = m.EdgeSize;
            }
            /// <summary>
            /// Copies every field, including ToonColor, so Clone keeps the toon colour that
            /// LoadToonColor set.
            /// </summary>
            public MaterialParameter( MaterialParameter para )
            {
                Diffuse = para.Diffuse;
                Ambient = para.Ambient;
                Specular = para.Specular;
                Power = para.Power;
                EdgeColor = para.EdgeColor;
                EdgeSize = para.EdgeSize;
                ToonColor = para.ToonColor;
            }

            /// <summary>
            /// Each channel is base × mul + add, read from m and written into this instance. The
            /// base is never changed, so calling it every frame does not compound. Example: diffuse
            /// 0.8 with mul 0.5 and add 0.1 gives 0.5.
            /// </summary>
            public void UpdateColor( MaterialParameter m, ref PmxMaterialMorph.MorphData mul, ref PmxMaterialMorph.MorphData add )
            {
                Diffuse.X = m.Diffuse.X * mul.Diffuse.X + add.Diffuse.X;
                Diffuse.Y = m.Diffuse.Y * mul.Diffuse.Y + add.Diffuse.Y;
                Diffuse.Z = m.Diffuse.Z * mul.Diffuse.Z + add.Diffuse.Z;
                Diffuse.W = m.Diffuse.W * mul.Diffuse.W + add.Diffuse.W;

                Ambient.X = m.Ambient.X * mul.Ambient.X + add.Ambient.X;
                Ambient.Y = m.Ambient.Y * mul.Ambient.Y + add.Ambient.Y;
                Ambient.Z = m.Ambient.Z * mul.Ambient.Z + add.Ambient.Z;

                Specular.X = m.Specular.X * mul.Specular.X + add.Specular.X;
                Specular.Y = m.Specular.Y * mul.Specular.Y + add.Specular.Y;
                Specular.Z = m.Specular.Z * mul.Specular.Z + add.Specular.Z;

                // Power has no channel of its own in the morph data and uses the W component of
                // the specular multiplier and adder.
                Power = m.Power * mul.Specular.W + add.Specular.W;
            }

            /// <summary>
            /// Uses the material's own edge colour and offset fields instead of a base
            /// MaterialParameter, so edge-colour morphs always start from the colour stored in the
            /// PMX material.
            /// </summary>
            public void UpdateEdgeColor( PmxMaterial m )
            {
                EdgeColor.X = m.EdgeColor.Red * m.OffsetMul.EdgeColor.X + m.OffsetAdd.EdgeColor.X;
                EdgeColor.Y = m.EdgeColor.Green * m.OffsetMul.EdgeColor.Y + m.OffsetAdd.EdgeColor.Y;
                EdgeColor.Z = m.EdgeColor.Blue * m.OffsetMul.EdgeColor.Z + m.OffsetAdd.EdgeColor.Z;
                EdgeColor.W = m.EdgeColor.Alpha * m.OffsetMul.EdgeColor.W + m.OffsetAdd.EdgeColor.W;
            }

            object ICloneable.Clone()
            {
                return new MaterialParameter( this );
            }
            public MaterialParameter Clone()
            {
                return new MaterialParameter( this );
            }
        }

        /// <summary>
        /// Both arrays are indexed by material and sized in InitializePMX. Draw loops stop at
        /// min(MaterialPara.Length, MaterialList.Count), so a shorter array leaves later materials
        /// undrawn.
        /// </summary>
        public MaterialParameter[] MaterialPara, TransformedMaterialPara;

        /// <summary>
        /// When on, DrawEffect switches each material to the fixed-colour technique and sends
        /// m_fixedColorProc(materialIndex) as its colour.
        /// </summary>
        bool m_fixedColor = false;
        Func<int, Vector4> m_fixedColorProc = null;

        /// <summary>
        /// Turning transform on rebuilds the vertex buffer, which runs NormalizePmxForTransform and
        /// recreates the data textures. The new buffer is made before the old one is disposed.
        /// Turning it off releases the data textures and keeps the current vertex buffer.
        /// </summary>
        public bool EnableTransform
        {
            get { return m_enableTransform; }
            set
            {
                if ( m_enableTransform != value )
                {
                    m_enableTransform = value;
                    if ( value )
                    {
                        if ( Pmx != null )
                        {
                            var vb = CreateVertexBuffer( Pmx.VertexList );
                            if ( m_vb != null ) m_vb.Dispose();
                            m_vb = vb;
                        }
                    }
                    else ReleaseTransformBuffer();
                }
                m_enableTransform = value;
            }
        }

        /// <summary>
        /// Data textures the transform shader samples: bone matrices, vertex and soft-body offsets,
        /// UV offsets, and SDEF/QDEF data. Each is null when its count is zero.
        /// </summary>
        public MatrixTexture MatrixTex { get; private set; }
        public MorphTexture VertexMorphTex { get; private set; }
        public MorphTexture UVMorphTex { get; private set; }
        public VertexPNTexture SDEFTex { get; private set; }
        public int SDEFCount { get; private set; }
        public int QDEFCount { get; private set; }

        /// <summary>
        /// Order of disposal does not matter. Each property is set to null so that
        /// SetTransformParameter and CreateVertexBuffer see the texture as missing.
        /// </summary>
        void ReleaseTransformBuffer()
        {
            if ( SDEFTex != null ) { SDEFTex.Dispose(); SDEFTex = null; }
            if ( UVMorphTex != null ) { UVMorphTex.Dispose(); UVMorphTex = null; }
            if ( VertexMorphTex != null ) { VertexMorphTex.Dispose(); VertexMorphTex = null; }
            if ( MatrixTex != null ) { MatrixTex.Dispose(); MatrixTex = null; }
        }

        /// <summary>
        /// Gives every vertex its slot in the packed data textures, then recreates those textures
        /// at the needed sizes. The slots are stored on the vertices and copied into the vertex
        /// buffer by CreateVertexBuffer, so this must run before the buffer is built. It reads the
        /// Pmx property, not the argument.
        /// </summary>
        void NormalizePmxForTransform( PmxS pmx )
        {
            // Vertex morph offsets fill the first slots of VertexMorphTex. Each vertex's
            // VertexMorphIndex points into this first block.
            var opsVertices1 = VertexOffsetData.CreateVertexOffsets( Pmx );
            var convVerticesTable = VertexOffsetData.CreateIndexConvertTable( Pmx, opsVertices1 );
            int min = Math.Min( convVerticesTable.Length, Pmx.VertexList.Count );
            for ( int i = 0; i < min; i++ )
                Pmx.VertexList[ i ].VertexMorphIndex = convVerticesTable[ i ];

            // Soft-body positions follow the vertex morphs, and soft-body normals follow the
            // positions. Example: 100 morph offsets and 10 soft-body vertices put soft-body entry
            // 3 at 103 for position and 113 for normal, in a texture of 100 + 2 × 10 = 120
            // entries.
            var opsSoftBodyVertices = VertexOffsetData.CreateSoftBodyVertexOffsets( Pmx );
            var convSoftBodyVerticesTable = VertexOffsetData.CreateIndexConvertTable( Pmx, opsSoftBodyVertices );
            min = Math.Min( convSoftBodyVerticesTable.Length, Pmx.VertexList.Count );
            // Negative table entries stay -1 instead of being shifted, so the shader can tell a
            // vertex with no soft-body data from a real slot.
            for ( int i = 0; i < min; i++ )
                Pmx.VertexList[ i ].SoftBodyPosIndex = ( convSoftBodyVerticesTable[ i ] < 0 )
                    ? -1 : convSoftBodyVerticesTable[ i ] + opsVertices1.Length;
            for ( int i = 0; i < min; i++ )
                Pmx.VertexList[ i ].SoftBodyNormalIndex = ( convSoftBodyVerticesTable[ i ] < 0 )
                    ? -1 : convSoftBodyVerticesTable[ i ] + opsSoftBodyVertices.Length + opsVertices1.Length;


            // UV morphs and the four additional-UV morph kinds share UVMorphTex one after another.
            // uvindex holds the running start. Example: 50 Uv entries and 20 UvA1 entries put UvA1
            // at 50–69 and start UvA2 at 70.
            var opsUV = UVOffsetData.CreateUVOffsets( Pmx, PmxMorph.OffsetKind.Uv );
            var convUVTable = UVOffsetData.CreateIndexConvertTable( Pmx, opsUV );
            min = Math.Min( convUVTable.Length, Pmx.VertexList.Count );

            for ( int i = 0; i < min; i++ )
                Pmx.VertexList[ i ].UVMorphIndex = convUVTable[ i ];

            int uvindex = opsUV.Length;
            opsUV = UVOffsetData.CreateUVOffsets( Pmx, PmxMorph.OffsetKind.UvA1 );
            convUVTable = UVOffsetData.CreateIndexConvertTable( Pmx, opsUV );
            min = Math.Min( convUVTable.Length, Pmx.VertexList.Count );
            for ( int i = 0; i < min; i++ )
                Pmx.VertexList[ i ].UVAMorphIndex[0] = ( convUVTable[ i ] < 0 ) ? -1 : convUVTable[ i ] + uvindex;

            uvindex += opsUV.Length;
            opsUV = UVOffsetData.CreateUVOffsets( Pmx, PmxMorph.OffsetKind.UvA2 );
            convUVTable = UVOffsetData.CreateIndexConvertTable( Pmx, opsUV );
            min = Math.Min( convUVTable.Length, Pmx.VertexList.Count );
            for ( int i = 0; i < min; i++ )
                Pmx.VertexList[ i ].UVAMorphIndex[ 1 ] = ( convUVTable[ i ] < 0 ) ? -1 : convUVTable[ i ] + uvindex;

            uvindex += opsUV.Length;
            opsUV = UVOffsetData.CreateUVOffsets( Pmx, PmxMorph.OffsetKind.UvA3 );
            convUVTable = UVOffsetData.CreateIndexConvertTable( Pmx, opsUV );
            min = Math.Min( convUVTable.Length, Pmx.VertexList.Count );
            for ( int i = 0; i < min; i++ )
                Pmx.VertexList[ i ].UVAMorphIndex[ 2 ] = ( convUVTable[ i ] < 0 ) ? -1 : convUVTable[ i ] + uvindex;

            uvindex += opsUV.Length;
            opsUV = UVOffsetData.CreateUVOffsets( Pmx, PmxMorph.OffsetKind.UvA4 );
            convUVTable = UVOffsetData.CreateIndexConvertTable( Pmx, opsUV );
            min = Math.Min( convUVTable.Length, Pmx.VertexList.Count );
            for ( int i = 0; i < min; i++ )
                Pmx.VertexList[ i ].UVAMorphIndex[ 3 ] = ( convUVTable[ i ] < 0 ) ? -1 : convUVTable[ i ] + uvindex;

            uvindex += opsUV.Length;
            // SDEF and QDEF records share SDEFTex. SDEF entries come first, and QDEF indices are
            // shifted by SDEFCount to follow them.
            var opsSDEF = SDEFVertexData.CreateSDEFVertex( Pmx, PmxVertex.DeformType.SDEF );

            var convSDEFTable = SDEFVertexData.CreateIndexConvertTable( Pmx, opsSDEF );
            min = Math.Min( convSDEFTable.Length, Pmx.VertexList.Count );
            for ( int i = 0; i < min; i++ )
                Pmx.VertexList[ i ].SDEFIndex = convSDEFTable[ i ];
            SDEFCount = opsSDEF.Length;

            var opsQDEF = SDEFVertexData.CreateSDEFVertex( Pmx, PmxVertex.DeformType.QDEF );
            var convQDEFTable = SDEFVertexData.CreateIndexConvertTable( Pmx, opsQDEF );
            for ( int i = 0; i < min; i++ )
                Pmx.VertexList[ i ].QDEFIndex = convQDEFTable[ i ] + SDEFCount;
            QDEFCount = opsQDEF.Length;


            // The old textures are released before the new ones are made, because their sizes may
            // have changed with the counts above.
            ReleaseTransformBuffer();

            // Each texture is made only when it has data. CreateVertexBuffer and
            // SetTransformParameter treat null as absent, using a size of 4 or skipping the bind.
            if ( Pmx.BoneList.Count > 0 )
                MatrixTex = new MatrixTexture( m_manager.Direct3DDevice,
                    MatrixTexture.GetRequireTexSize( Pmx.BoneList.Count ),
                    Pmx.BoneList.Count );

            if ( uvindex > 0 )
                UVMorphTex = new MorphTexture( m_manager.Direct3DDevice,
                    MorphTexture.GetRequireTexSize( uvindex ), uvindex );

            // Capacity counts soft-body entries twice, once for positions and once for normals, to
            // match the index layout above.
            if ( opsVertices1.Length + opsSoftBodyVertices.Length > 0 )
                VertexMorphTex = new MorphTexture( m_manager.Direct3DDevice,
                    MorphTexture.GetRequireTexSize( opsVertices1.Length + opsSoftBodyVertices.Length * 2 ),
                    opsVertices1.Length + opsSoftBodyVertices.Length * 2 );

            if ( opsSDEF.Length != 0 || opsQDEF.Length != 0 )
                SDEFTex = new VertexPNTexture( m_manager.Direct3DDevice,
                    VertexPNTexture.GetRequireTexSize( opsSDEF.Length + opsQDEF.Length ),
                    opsSDEF.Length + opsQDEF.Length );
        }
        #endregion

        #region プロパティ

        public bool ExtEffectDraw { get; set; }

        /// <summary>
        /// Enabling rebuilds the bounding spheres first, because UpdateModel refreshes them only
        /// while shadows are on and they may be stale. Disabling frees the shadow render targets
        /// and the depth textures.
        /// </summary>
        public bool EnableShadow
        {
            get { return m_enableShadow; }
            set
            {
                if ( m_enableShadow == value ) return;

                m_enableShadow = value;

                if ( m_enableShadow )
                {
                    if ( Pmx != null ) m_bsManager.CreateBoundingSpheres( Pmx );
                    CreateShadowBuffer();
                }
                else ReleaseShadowBuffer();
            }
        }
        /// <summary>
        /// The stored flag is used as given. DrawSelfShadow itself returns early when EnableShadow
        /// is off.
        /// </summary>
        public bool ShowSelfShadow
        {
            get { return m_drawSelfShadow; }
            set
            {
                if ( !EnableShadow ) m_drawSelfShadow = false;
                m_drawSelfShadow = value;
            }
        }
        public bool ShowFloorShadow
        {
            get { return m_drawFloorShadow; }
            set
            {
                if ( !EnableShadow ) m_drawFloorShadow = false;
                m_drawFloorShadow = value;
            }
        }
        public float SelfShadowStrength { get { return m_selfShadowStrength; } set { m_selfShadowStrength = value; } }
        public float FloorShadowStrength { get { return m_floorShadowStrength; } set { m_floorShadowStrength = value; } }

        public bool DrawShadowMap { get; set; }
        #endregion

        #region メソッド
        public Texture GetZTexture() { return m_ZTexture; }

        public Size ZTexSize { get { return m_ZTexSize; } }
        public enum ZTexSizeKind { S512, S1024, S2048, S4096 }
        /// <summary>
        /// The getter maps the current square width to a kind. Any other width reads as S2048. The
        /// setter ignores values outside 0–3 and otherwise rebuilds the shadow buffers at once.
        /// Example: S1024 rebuilds at 1024×1024.
        /// </summary>
        public ZTexSizeKind ZTexSizeType
        {
            get
            {
                int s = ZTexSize.Width;
                int n = 2;
                switch ( s )
                {
                    case 512: n = 0; break;
                    case 1024: n = 1; break;
                    case 2048: n = 2; break;
                    case 4096: n = 3; break;
                }
                return (ZTexSizeKind)n;
            }
            set
            {
                int[] ss = new int[] { 512, 1024, 2048, 4096 };
                int n = (int)value;
                if ( 0 <= n && n <= 3 )
                {
                    Size s = new Size( ss[ n ], ss[ n ] );
                    ReconstructShadowBuffer( s );
                }
            }
        }
        #endregion

        #region コンストラクタ・インスタンスメソッド

        #region シャドウ

        /// <summary>
        /// Order matters: the floor quad and the copy effect are made before EnableShadow, whose
        /// setter builds the render targets the passes need. Passing false leaves shadows off, but
        /// the effect bytes stay loaded for later.
        /// </summary>
        public void InitializeShadow( byte[] data, bool enable = true)
        {
            m_floorBuffer = new FloorShadowBuffer( m_manager, new Size( 50, 50 ) );
            DrawShadowMap = false;

            LoadShadowEffect( data );

            EnableShadow = enable;
            ShowSelfShadow = enable;
            ShowFloorShadow = enable;
        }

        /// <summary>
        /// The Offset and Scale handles are used only by the shadow-map preview in Draw.
        /// </summary>
        void LoadShadowEffect( byte[] data )
        {
            m_renderTexEffect = RenderTexture.LoadDefaultEffect( m_manager.Direct3DDevice, data );

            m_renderTexHandle = RenderTexture.GetTextureHandle( m_renderTexEffect );
            m_offsetHandle = m_renderTexEffect.GetParameter( null, "Offset" );
            m_scaleHandle = m_renderTexEffect.GetParameter( null, "Scale" );

            m_fxShadow = data;
        }

        /// <summary>
        /// Does not clear m_fxShadow, so ReloadEffect can load the same bytes again.
        /// </summary>
        void UnloadShadowEffect()
        {
            if ( m_renderTexEffect != null )
            {
                m_renderTexEffect.Dispose();
                m_renderTexEffect = null;
            }
        }

        /// <summary>
        /// The value is pushed only when the loaded effect declares the ShadowBlur parameter.
        /// CreateShadowBuffer assigns the property to itself so that a newly loaded effect gets the
        /// current value.
        /// </summary>
        public bool EnableShadowBlur
        {
            get { return m_enableBlur; }
            set
            {
                m_enableBlur = value;
                
                if ( m_efManager.ShadowBlur != null )
                    m_efManager.Effect.SetValue( m_efManager.ShadowBlur, m_enableBlur );
            }
        }

        public float ShadowBlueCf { get { return m_blueCf; } set { m_blueCf = value; } }

        /// <summary>
        /// Rebuilds every shadow resource from scratch at the current viewport and depth-map size,
        /// then binds the depth map and sample offsets into the main effect. It must run again
        /// whenever the effect manager or the viewport size changes.
        /// </summary>
        void CreateShadowBuffer()
        {
            ReleaseShadowBuffer();

            var device = m_manager.Direct3DDevice;


            // 影深度テクスチャ・サーフェース作成
            m_ZTexture = new Texture( device, m_ZTexSize.Width, m_ZTexSize.Height, 1, Usage.RenderTarget,
                Format.R32F, Pool.Default );
            // The R32F render target and its depth-stencil live in the default pool. Direct3D 9
            // requires these to be freed before a device reset, which is why Event_ResetUnload
            // releases them.
            m_ZTexSurface = m_ZTexture.GetSurfaceLevel( 0 );

            // ステンシルバッファ作成
            m_ZStencil = Surface.CreateDepthStencil( device, m_ZTexSize.Width, m_ZTexSize.Height, Format.D24S8,
                            MultisampleType.None, 0, true );


            // 影テクスチャ・影レンダーターゲット作成
            Size s = new Size( device.Viewport.Width, device.Viewport.Height );
            // Blur chain: each target's output size becomes the next one's source size. Example
            // for a 1280×720 viewport: 1280×720→960×540, 960×540→720×405, 720×405→540×303, and the
            // last step goes 540×303→1408×792.
            int n = m_minTexCount;

            m_renderTex = new RenderTexture[ n ];

            Size srcsize = s;
            for ( int i = 0; i < n - 1; i++ )
            {
                var size = new Size( (int)( srcsize.Width * m_minScale ), (int)( srcsize.Height * m_minScale ) );

                m_renderTex[ i ] = new RenderTexture( m_manager, srcsize, size );
                m_renderTex[ i ].ClearColor = Color.FromArgb( 0, 0, 0, 1 );

                srcsize = size;
            }
            // The final chain target is 1.1 times the viewport, and m_shadowRenderTexture is built
            // from that size back down to the viewport size.
            float hs = 1.1f;
            var last = new Size( (int)( s.Width * hs ), (int)( s.Height * hs ) );
            m_renderTex[ n - 1 ] = new RenderTexture( m_manager, srcsize, last );
            m_shadowRenderTexture = new RenderTexture( m_manager, last, s );
            m_shadowRenderTexture.ClearColor = Color.FromArgb( 0, 0, 0, 1 );
            m_shadowTexture = m_shadowRenderTexture.TargetTexture;

            // The depth map is bound again here because a rebuilt texture is a new object the
            // effect does not yet hold.
            m_efManager.Effect.SetTexture( m_efManager.ZTex, m_ZTexture );
            InitializeShadowOffset();

            // Clearing makes a fresh buffer read as a lit depth map and an empty shadow, instead
            // of undefined memory, until the first ZPlot.
            ClearShadowBuffer();

            EnableShadowBlur = EnableShadowBlur;
        }
        /// <summary>
        /// Every field is set to null after disposal, so the call can repeat, for example from
        /// ReloadEffect right after Event_ResetUnload.
        /// </summary>
        void ReleaseShadowBuffer()
        {
            if ( m_renderTex != null )
                for ( int i = 0, n = m_renderTex.Length; i < n; i++ )
                {
                    if ( m_renderTex[ i ] != null )
                    {
                        m_renderTex[ i ].Dispose();
                        m_renderTex[ i ] = null;
                    }
                }
            if ( m_shadowRenderTexture != null )
            {
                m_shadowRenderTexture.Dispose();
                m_shadowRenderTexture = null;
            }

            if ( m_ZTexSurface != null )
            {
                m_ZTexSurface.Dispose();
                m_ZTexSurface = null;
            }
            if ( m_ZTexture != null )
            {
                m_ZTexture.Dispose();
                m_ZTexture = null;
            }

            if ( m_ZStencil != null )
            {
                m_ZStencil.Dispose();
                m_ZStencil = null;
            }
        }

        /// <summary>
        /// Only the depth map depends on the new size, but the whole set is rebuilt, including the
        /// viewport-sized targets.
        /// </summary>
        public void ReconstructShadowBuffer( Size s )
        {
            m_ZTexSize = s;
            CreateShadowBuffer();
        }

        /// <summary>
        /// Builds a 4×4 grid of sample offsets at ±0.5 and ±1 texel, in texture coordinates. For a
        /// 2048 map, vx = 0.5 / 2048 ≈ 0.000244 and vsx ≈ 0.000488. The grid is sent to SwOffset.
        /// </summary>
        void InitializeShadowOffset()
        {
            float value = 0.5f;
            float vx = value / m_ZTexSize.Width;
            float vy = value / m_ZTexSize.Height;

            float vsx = vx * 2;
            float vsy = vy * 2;
            Vector2[] v = new Vector2[]
                {
                    new Vector2( -vsx, -vsy ), new Vector2( -vx, -vsy ), new Vector2( vx, -vsy ), new Vector2( vsx, -vsy ),
                    new Vector2( -vsx, -vy ),  new Vector2( -vx, -vy ),  new Vector2( vx, -vy ),  new Vector2( vsx, -vy ),
                    new Vector2( -vsx, vy ),   new Vector2( -vx, vy ),   new Vector2( vx, vy ),   new Vector2( vsx, vy ),
                    new Vector2( -vsx, vsy ),  new Vector2( -vx, vsy ),  new Vector2( vx, vsy ),  new Vector2( vsx, vsy ),
                };
            
            m_efManager.Effect.SetValue( m_efManager.SwOffset, v );
        }

        /// <summary>
        /// When true, the light camera is fitted to the animated bounding spheres. When false, the
        /// manual origin and size below are used as they are.
        /// </summary>
        public bool AutoShadowRegion { get; set; }

        public Vector3 ManualShadowRegion_Origin { get; set; }
        public float ManualShadowRegion_Size { get; set; }

        public bool OptionShadowRegion
        {
            get { return m_bsManager.EnableOptionRegion; }
            set { m_bsManager.EnableOptionRegion = value; }
        }
        public Vector3 OptionShadowRegion_Min
        {
            get { return m_bsManager.OptionRegion_Min; }
            set { m_bsManager.OptionRegion_Min = value; }
        }
        public Vector3 OptionShadowRegion_Max
        {
            get { return m_bsManager.OptionRegion_Max; }
            set { m_bsManager.OptionRegion_Max = value; }
        }

        /// <summary>
        /// Returns the light view times an orthographic projection that covers the shadow region.
        /// regionSize gets the half-width, half-height and radius that DrawSelfShadow later uses to
        /// scale its blur.
        /// </summary>
        public Matrix GetLightViewPersMatrix( Vector3 lightDir, out Matrix view, out Matrix proj,
            out Vector3 regionSize )
        {
            Vector3 center;
            float size;
            // Two passes: the first finds the world-space sphere to place the light eye, and the
            // second measures the same spheres in light view space. This makes the center and size
            // below light-space values.
            if ( AutoShadowRegion )
            {
                m_bsManager.ViewMatrix = Matrix.Identity;
                m_bsManager.CalcTransformedBoundingSphere( out center, out size );

                // The eye sits one radius back along the light direction, so the sphere's far edge
                // is about two radii away.
                Vector3 pos = center - size * lightDir;
                view = Matrix.LookAtLH( pos, center, Vector3.UnitY );

                m_bsManager.ViewMatrix = view;
                m_bsManager.CalcTransformedBoundingSphere( out center, out size );
            }
            else
            {
                // The manual center is a world-space value and is not moved into light space, so
                // the width and height below come from its world X and Y.
                center = ManualShadowRegion_Origin;
                size = ManualShadowRegion_Size;

                Vector3 pos = center - size * lightDir;
                view = Matrix.LookAtLH( pos, center, Vector3.UnitY );
            }

            // Width is the larger distance from zero to either edge of the sphere along X.
            // Example: center.X = 1 and size 4 give max(5, 3) = 5.
            float w = Math.Max( Math.Abs( center.X + size ), Math.Abs( center.X - size ) );
            float h = Math.Max( Math.Abs( center.Y + size ), Math.Abs( center.Y - size ) );
            float near = center.Z + size;
            float far = center.Z - size;

            regionSize.X = w;
            regionSize.Y = h;
            regionSize.Z = size;

            // Depth runs from center.Z − size to center.Z + size. The variable named far is passed
            // as the near plane and near as the far plane.
            proj = Matrix.OrthoLH( w, h, far, near );
            return view * proj;
        }

        /// <summary>
        /// The array is stored in the sphere manager, and the shadow region follows these matrices
        /// from the next ZPlot on.
        /// </summary>
        public void SetBoundingMatrix( Matrix[] m )
        {
            m_bsManager.SetMatrix( m );
        }


        /// <summary>
        /// Reads 0 and ignores writes when the effect has no ShadowMargin parameter.
        /// </summary>
        public float ShadowMargin
        {
            get
            {
                float value = 0f;
                if ( m_efManager.ShadowMargin != null )
                    value = m_efManager.Effect.GetValue<float>( m_efManager.ShadowMargin );
                return value;
            }
            set
            {
                if ( m_efManager.ShadowMargin != null )
                    m_efManager.Effect.SetValue( m_efManager.ShadowMargin, value );
            }
        }

        /// <summary>
        /// Each target is cleared only when its surfaces exist, so this can run before
        /// InitializeShadow or after ReleaseShadowBuffer. It always ends by restoring the main
        /// render target.
        /// </summary>
        public void ClearShadowBuffer()
        {
            var device = m_manager.Direct3DDevice;

            if ( m_ZTexSurface != null && m_ZStencil != null )
            {
                ChangeZRenderTarget();
                // White clears the R32F target to 1.0, the same value as the cleared far depth.
                device.Clear( ClearFlags.ZBuffer | ClearFlags.Target, Color.White, 1.0f, 0 );
            }

            if ( m_shadowRenderTexture != null && m_shadowRenderTexture.TargetSurface != null &&
                 m_shadowRenderTexture != null && m_shadowRenderTexture.TargetStencil != null )
            {
                // The shadow target is cleared to the same colour used as ClearColor for the
                // render textures in CreateShadowBuffer.
                device.DepthStencilSurface = m_shadowRenderTexture.TargetStencil;
                device.SetRenderTarget( 0, m_shadowRenderTexture.TargetSurface );

                device.Clear( ClearFlags.ZBuffer | ClearFlags.Target,
                    Color.FromArgb( 0, 0, 0, 1 ), 1.0f, 0 );
            }

            m_manager.ResetRenderTarget();
        }

        public void ChangeZRenderTarget()
        {
            m_manager.ChangeRenderTarget( m_ZTexSurface, m_ZStencil );
        }

        /// <summary>
        /// Renders shadow-casting materials into the depth map from the light. It also writes
        /// m_regionSize, which the next DrawSelfShadow needs. It overwrites the effect's matrices
        /// with light matrices, so DrawEffect calls SetEffectMatrix again afterwards.
        /// </summary>
        public void ZPlot()
        {
            if ( !EnableShadow || m_efManager == null || MaterialPara.Length == 0 || ExtEffectDraw ) return;

            var device = m_manager.Direct3DDevice;
            Effect fx = m_efManager.Effect;

            // The old depth-test and cull states are saved here and restored at the end, so the
            // camera pass is not affected.
            ChangeZRenderTarget();
            bool oldFloorDraw = device.GetRenderState<bool>( RenderState.ZEnable );
            Cull oldCull = device.GetRenderState<Cull>( RenderState.CullMode );

            device.Clear( ClearFlags.ZBuffer | ClearFlags.Target, Color.White, 1.0f, 0 );

            device.SetRenderState( RenderState.ZEnable, true );
            // No culling here, so both sides of thin surfaces write depth.
            device.SetRenderState( RenderState.CullMode, Cull.None );

            Matrix zOldWorld = device.GetTransform( TransformState.World );
            int ps = 0;
            int vn = Pmx.VertexList.Count;


            Matrix view, proj;
            // The light direction comes from the device manager, so a light change moves the
            // shadow on the next ZPlot.
            Matrix wpvMatrix = GetLightViewPersMatrix( m_manager.Light.Direction, out view, out proj, out m_regionSize );
            Matrix wvpMatrix = WorldMatrix * wpvMatrix;

            fx.SetValue( m_efManager.WVPMatrix, wvpMatrix );
            fx.SetValue( m_efManager.WVP_Light, wvpMatrix );
            fx.SetValue( m_efManager.WorldMatrix, WorldMatrix );
            // ViewMatrix gets the full light view-projection, not just a view. Shader code reading
            // it in the Z technique must expect that.
            fx.SetValue( m_efManager.ViewMatrix, wpvMatrix );

            int mn = Math.Min( MaterialPara.Length, Pmx.MaterialList.Count );

            // -1 forces the first material to set a technique. After that, the technique changes
            // only when the vertex-colour flag differs from the previous material.
            int oldvcol = -1;
            m_efManager.SetTec( ref PmxEffectManager.TecZ );

            for ( int i = 0; i < mn; i++ )
            {
                if ( m_ibs[ i ] == null || !EnableParts[ i ] ) continue;

                var m = Pmx.MaterialList[ i ];
                // A material is skipped only when both SelfShadowDraw and Shadow are off, so
                // either flag makes it cast into the depth map.
                if ( !m.GetFlag( PmxMaterial.MaterialFlags.SelfShadowDraw ) && !m.GetFlag( PmxMaterial.MaterialFlags.Shadow ) )
                    continue;

                if ( PrimitiveTypes[ i ] == PrimitiveType.PointList ) continue;
                if ( Pmx.MaterialList[i].GetFlag( PmxMaterial.MaterialFlags.VertexColor ) )
                {
                    if ( oldvcol != 1 )
                    {
                        m_efManager.SetTec( ref PmxEffectManager.TecZ_VCol );
                        oldvcol = 1;
                    }
                }
                else
                {
                    if ( oldvcol != 0 )
                    {
                        m_efManager.SetTec( ref PmxEffectManager.TecZ );
                        oldvcol = 0;
                    }
                }

                // Begin runs for each material because SetMaterialColor and the texture below must
                // be set before the passes start. Every path that skips after Begin calls End
                // first.
                ps = fx.Begin();


                if ( IsNonMaterialDraw ) m_efManager.SetMaterial( GetNonMaterialPara(), true );
                else
                {
                    // Morph colours are refreshed here too, so material morphs that change alpha
                    // affect the depth map.
                    if ( EnableTransform )
                        TransformedMaterialPara[ i ].UpdateColor( MaterialPara[ i ], ref m.OffsetMul, ref m.OffsetAdd );

                    // A false return skips the material, for example one whose colour should not
                    // draw.
                    if ( !m_efManager.SetMaterialColor( TransformedMaterialPara[ i ], true ) ) { fx.End(); continue; }
                    m_efManager.SetMaterialTexOffset( ref m.OffsetMul, ref m.OffsetAdd );
                }

                bool tex = false;
                if ( TexInfos[ i ] != null && TexInfos[ i ].Texture != null )
                {
                    fx.SetTexture( m_efManager.Texture, TexInfos[ i ].Texture );
                    tex = true;
                }
                device.Indices = m_ibs[ i ];

                int ibsize = IndexBufferSize[ i ];
                fx.SetValue( m_efManager.EnableTexture, tex );

                for ( int j = 0; j < ps; j++ )
                {
                    fx.BeginPass( j );

                    // The vertex count is the whole model, and the buffer holds ibsize primitives
                    // for this material.
                    device.DrawIndexedPrimitives( PrimitiveTypes[ i ], 0, 0, vn, 0, ibsize );

                    // BothDraw materials are drawn a second time with reversed culling. The cull
                    // mode is then set back to Culling.
                    if ( m.GetFlag( PmxMaterial.MaterialFlags.BothDraw ) )
                    {
                        device.SetRenderState( RenderState.CullMode, CullingRev );
                        device.DrawIndexedPrimitives( PrimitiveTypes[ i ], 0, 0, vn, 0, ibsize );
                        device.SetRenderState( RenderState.CullMode, Culling );
                    }

                    fx.EndPass();
                }
                fx.End();
            }


            // Restores the saved states and world transform, then rebinds the main render target.
            device.SetRenderState( RenderState.CullMode, oldCull );
            device.SetRenderState( RenderState.ZEnable, oldFloorDraw );
            device.SetTransform( TransformState.World, zOldWorld );

            m_manager.ResetRenderTarget();
        }
        /// <summary>
        /// Renders receiver shading for the camera view into m_shadowRenderTexture by sampling the
        /// depth map. It then optionally blurs that result through the downscale chain and binds
        /// the final texture as ShadowTex for the main pass. It relies on m_regionSize and the
        /// depth map from a ZPlot run earlier in the frame.
        /// </summary>
        public void DrawSelfShadow()
        {
            if ( !EnableShadow || m_efManager == null || MaterialPara.Length == 0 || ExtEffectDraw ) return;

            var device = m_manager.Direct3DDevice;
            Effect fx = m_efManager.Effect;

            int vn = Pmx.VertexList.Count;

            device.SetRenderTarget( 0, m_shadowRenderTexture.TargetSurface );
            device.DepthStencilSurface = m_shadowRenderTexture.TargetStencil;

            bool oldFloorDraw = device.GetRenderState<bool>( RenderState.ZEnable );
            Cull oldCull = device.GetRenderState<Cull>( RenderState.CullMode );

            // Cleared to the same colour as the chain's ClearColor, so untouched pixels mean no
            // shadow in every target.
            device.Clear( ClearFlags.ZBuffer | ClearFlags.Target, Color.FromArgb( 0, 0, 0, 1 ), 1.0f, 0 );

            device.SetRenderState( RenderState.CullMode, Culling );
            device.SetRenderState( RenderState.ZEnable, true );

            // Uses the camera matrices, not the light ones, because shadow receivers are drawn
            // from the camera view.
            SetEffectMatrix();

            // The blur offset shrinks as the region grows. Example: m_blueCf 45 and a region
            // half-width of 5 give an X offset of 9.
            Vector2 blue = new Vector2( m_blueCf / m_regionSize.X, m_blueCf / m_regionSize.Y );
            m_efManager.Effect.SetValue( m_efManager.OffsetCf, blue );
            m_efManager.Effect.SetTexture( m_efManager.ZTex, m_ZTexture );

            int mn = Math.Min( MaterialPara.Length, Pmx.MaterialList.Count );
            m_efManager.SetTec( ref PmxEffectManager.TecSelfShadow );

            // Begin runs once for all materials, so materials skipped in the loop need no End of
            // their own.
            int ps = fx.Begin();

            for ( int i = 0; i < mn; i++ )
            {
                if ( m_ibs[ i ] == null || !EnableParts[ i ] ) continue;

                var m = Pmx.MaterialList[ i ];
                if ( PrimitiveTypes[ i ] == PrimitiveType.PointList ) continue;


                if ( IsNonMaterialDraw ) m_efManager.SetMaterial( GetNonMaterialPara(), true );
                else
                {
                    // The transformed colours are used without being refreshed. They were updated
                    // in the last ZPlot, or they stay at their base clone.
                    if ( !m_efManager.SetMaterialColor( TransformedMaterialPara[ i ], true ) ) continue;
                    m_efManager.SetMaterialTexOffset( ref m.OffsetMul, ref m.OffsetAdd );
                }

                bool tex = false;
                if ( TexInfos[ i ] != null && TexInfos[ i ].Texture != null )
                {
                    fx.SetTexture( m_efManager.Texture, TexInfos[ i ].Texture );
                    tex = true;
                }

                device.Indices = m_ibs[ i ];

                int ibsize = IndexBufferSize[ i ];
                fx.SetValue( m_efManager.EnableTexture, tex );

                for ( int j = 0; j < ps; j++ )
                {
                    fx.BeginPass( j );

                    device.DrawIndexedPrimitives( PrimitiveTypes[ i ], 0, 0, vn, 0, ibsize );

                    if ( m.GetFlag( PmxMaterial.MaterialFlags.BothDraw ) )
                    {
                        device.SetRenderState( RenderState.CullMode, CullingRev );
                        device.DrawIndexedPrimitives( PrimitiveTypes[ i ], 0, 0, vn, 0, ibsize );
                        device.SetRenderState( RenderState.CullMode, Culling );
                    }

                    fx.EndPass();
                }
            }

            // Each chain step copies the previous target into a smaller one, which blurs the
            // shadow. The last target feeds ShadowTex, so the blurred and unblurred results reach
            // the main pass through the same parameter.
            if ( EnableShadowBlur )
            {
                // シャドウを変形
                m_renderTexEffect.Technique = RenderTexture.TecCopy;
                m_renderTexEffect.Begin();

                var startTex = m_shadowTexture;
                for ( int i = 0, n = m_renderTex.Length; i < n; i++ )
                {
                    m_renderTex[i].DrawToTexture( m_renderTexEffect, m_renderTexHandle, startTex );
                    startTex = m_renderTex[i].TargetTexture;
                }

                m_renderTexEffect.End();

                fx.SetTexture( m_efManager.ShadowTex, m_renderTex[ m_renderTex.Length - 1 ].TargetTexture );
            }
            else fx.SetTexture( m_efManager.ShadowTex, m_shadowTexture );

            // End comes after the chain so the main effect's technique closes only once everything
            // bound for the main pass is set.
            fx.End();

            // SelfStrength and ShadowTex are read by the next Begin in DrawEffect's material loop.
            fx.SetValue( m_efManager.SelfStrength, m_selfShadowStrength );

            // Rebinds the model's vertex stream and declaration before control returns to
            // DrawEffect's material loop.
            SetVertexBuffer();

            device.SetRenderState( RenderState.CullMode, oldCull );
            device.SetRenderState( RenderState.ZEnable, oldFloorDraw );

            m_manager.ResetRenderTarget();
        }

        #endregion

        /// <summary>
        /// Used when IsNonMaterialDraw is on. Diffuse comes from NonMaterialColor and ambient is
        /// taken from that diffuse. The other fields keep the defaults of the parameterless
        /// constructor.
        /// </summary>
        private MaterialParameter GetNonMaterialPara()
        {
            var mat = new MaterialParameter { Diffuse = new V4( NonMaterialColor ), };
            mat.Ambient = new V4(mat.Diffuse).ToV3();
            return mat;
        }

        #region sdx

        public bool EnableSphere { get; set; }
        public bool EnableEdge { get; set; }
        public float EdgeValue { get; set; }
        public bool EnableSoftBody { get; set; }
        /// <summary>
        /// Weight0To100 and the aliases in ToonModeType share values with the members they name, so
        /// switches treat them as the same case.
        /// </summary>
        public enum DrawModeType { Normal, Weight, WeightBone, WeightType, UV, UVA, Weight0To100 = Weight }
        public DrawModeType DrawMode { get; set; }
        public enum ToonModeType { None, Type1, Type2, Off = None, Nothing = None, Core = Type1, OwnerToon = Type1, Tool = Type2 }
        public ToonModeType ToonMode = ToonModeType.Type1;
        public enum BillboardType { Disable, Enable, EnableY }
        public BillboardType Billboard { get; set; }
        public bool FixedDrawScale { get; set; }
        /// <summary>
        /// Bone indices go to the effect as floats. -1 is the default for unused slots.
        /// </summary>
        public void SetWeightBone( int bone1 = -1, int bone2 = -1, int bone3 = -1)
        {
            m_efManager.Effect.SetValue( m_efManager.WeightBone1, (float)bone1 );
            m_efManager.Effect.SetValue( m_efManager.WeightBone2, (float)bone2 );
            m_efManager.Effect.SetValue( m_efManager.WeightBone3, (float)bone3 );
        }
        public void SetWeightBaseColor( Color3 col )
        {
            m_efManager.Effect.SetValue( m_efManager.WeightBaseColor, col );
        }
        public void SetWeightColor( Color3 col1, Color3 col2, Color3 col3 )
        {
            m_efManager.Effect.SetValue( m_efManager.WeightColor1, col1 );
            m_efManager.Effect.SetValue( m_efManager.WeightColor2, col2 );
            m_efManager.Effect.SetValue( m_efManager.WeightColor3, col3 );
        }
        /// <summary>
        /// Holds one colour per bone for the WeightBone mode. It is created on first use and freed
        /// in Dispose.
        /// </summary>
        VectorDataTexture m_weightBoneTex;
        void InitializeWeightBoneTex()
        {
            if ( m_weightBoneTex != null ) { m_weightBoneTex.Dispose(); m_weightBoneTex = null; }
            m_weightBoneTex =  new VectorDataTexture( m_manager.Direct3DDevice );
        }
        /// <summary>
        /// Bone colours are rebuilt only when their count differs from the bone count. Edits that
        /// keep the count keep the old colours.
        /// </summary>
        void SetWeightBoneTex()
        {
            if ( m_weightBoneTex == null ) InitializeWeightBoneTex();

            var manager = BoneColorManagerS.Class;
            if ( manager.ColorCount != Pmx.BoneList.Count )
            {
                manager.UpdateColor( Pmx, true );
            }

            Vector4[] col = manager.GetAllBoneColor( );
            m_weightBoneTex.SetData( col, true );

            m_efManager.Effect.SetTexture( m_efManager.BoneColTex, m_weightBoneTex.Tex );
            m_efManager.Effect.SetValue( m_efManager.BoneColTexSize, m_weightBoneTex.TexSize );
        }
        public int UVAObject { get; set; }
        public bool UVAWFix1 { get; set; }
        public bool UVTex { get; set; }
        public bool FixedColorMode { get { return m_fixedColor; } }
        #endregion
        

        #region コンストラクタ
        /// <summary>
        /// The effect manager must exist before InitializeStateEf, which sets the render defaults
        /// and subscribes to device reset events.
        /// </summary>
        public PmxModelEf( SDXLib.D3DManager manager, bool reg, string fx )
            : base( manager, reg )
        {
            InitializeEffect( fx );
            InitializeStateEf();
        }
        #endregion
        
        void InitializeStateEf()
        {
            EnableSphere = true;
            EnableEdge = true;
            EnableSoftBody = false;
            ExtEffectDraw = false;

            // The declaration matches PmxVertexBuf's layout, which every vertex buffer from
            // CreateVertexBuffer uses. SetVertexBuffer binds both together.
            m_vertexDecl = new VertexDeclaration( m_manager.Direct3DDevice, PmxVertexBuf.Elements );

            DrawMode = DrawModeType.Normal;
            MaterialPara = new MaterialParameter[ 0 ];
            TransformedMaterialPara = new MaterialParameter[ 0 ];

            UVAObject = 0;
            UVAWFix1 = true;
            UVTex = true;

            EdgeValue = 1;

            Billboard = BillboardType.Disable;
            FixedDrawScale = false;


            // The two handlers form the reset cycle: Unload frees default-pool effect resources
            // and Load rebuilds them through ReloadEffect. Dispose removes both.
            m_manager.ResetLoad += Event_ResetLoad;
            m_manager.ResetUnload += Event_ResetUnload;


            // Defaults for the manual shadow region take effect only when AutoShadowRegion is
            // turned off.
            AutoShadowRegion = true;
            ManualShadowRegion_Origin = new Vector3( 0, 5, 5 );
            ManualShadowRegion_Size = 20f;
        }

        /// <summary>
        /// Exceptions are swallowed so a failure here does not stop the reset for other listeners.
        /// </summary>
        void Event_ResetUnload( object sender, EventArgs e )
        {
            try
            {
                if ( m_efManager != null ) { m_efManager.Dispose(); m_efManager = null; }

                UnloadShadowEffect();
                ReleaseShadowBuffer();
            }
            catch ( Exception )
            {
            }
        }
        void Event_ResetLoad( object sender, EventArgs e )
        {
            try { ReloadEffect(); }
            catch ( Exception )
            {
            }
        }
        /// <summary>
        /// A null or empty path loads the built-in effect, so the initial "" in m_fxPath and a null
        /// argument behave the same.
        /// </summary>
        PmxEffectManager LoadEffectManager( string path = null )
        {
            var manager = new PmxEffectManager();
            if ( !string.IsNullOrEmpty( path ) )
                manager.InitializeEffect( m_manager.Direct3DDevice, path );
            else manager.InitializeDeafultEffect( m_manager.Direct3DDevice );

            return manager;
        }

        string m_fxPath = "";

        void InitializeEffect( string path = null )
        {
            m_efManager = LoadEffectManager( path );
            m_fxPath = path;
        }
        /// <summary>
        /// The new effect is loaded before anything is torn down. If loading fails, a warning box
        /// appears and the current effect and buffers stay in use. On success everything bound to
        /// the old effect is rebuilt, and the shadow buffers are recreated whether or not shadows
        /// are on.
        /// </summary>
        public void ReloadEffect()
        {
            PmxEffectManager newmanager = null;

            try { newmanager = LoadEffectManager( m_fxPath ); }
            catch { MessageBox.Show( "エフェクト更新に失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning ); return; }

            if ( m_efManager != null ) { m_efManager.Dispose(); m_efManager = null; }
            UnloadShadowEffect();
            ReleaseShadowBuffer();

            m_efManager = newmanager;

            // The copy effect is reloaded only when InitializeShadow has supplied bytes.
            if ( m_fxShadow != null )
                LoadShadowEffect( m_fxShadow );

            CreateShadowBuffer();
        }

        /// <summary>
        /// Transformed parameters start as clones so morphs can write them without touching the
        /// base values. Bounding spheres and cleared shadow buffers are rebuilt for the new model.
        /// </summary>
        public override void InitializePMX( PmxS pmx )
        {
            base.InitializePMX( pmx );

            MaterialPara = new MaterialParameter[ pmx.MaterialList.Count ];
            TransformedMaterialPara = new MaterialParameter[ pmx.MaterialList.Count ];
            for ( int i = 0; i < pmx.MaterialList.Count; i++ )
            {
                MaterialPara[ i ] = new MaterialParameter( pmx.MaterialList[ i ] );
                TransformedMaterialPara[i] = MaterialPara[i].Clone();
            }

            m_bsManager = new BoundingSphereManager();
            m_bsManager.CreateBoundingSpheres( pmx );

            ClearShadowBuffer();
        }
        /// <summary>
        /// Spheres are rebuilt only while shadows are on. EnableShadow rebuilds them when it is
        /// turned on.
        /// </summary>
        public override void UpdateModel( UpdateType update, int index = -1 )
        {
            base.UpdateModel( update, index );

            if (EnableShadow && (Pmx != null) ) m_bsManager.CreateBoundingSpheres( Pmx );
        }
        /// <summary>
        /// Rebuilds one material's parameters from the PMX data and keeps its toon colour, because
        /// the PmxMaterial constructor does not set ToonColor.
        /// </summary>
        public void UpdateMaterialParameter( int mx )
        {
            if ( !CP.InRange( MaterialPara, mx ) ) return;

            var toon = MaterialPara[ mx ].ToonColor;
            MaterialPara[ mx ] = new MaterialParameter( Pmx.MaterialList[ mx ] );
            MaterialPara[ mx ].ToonColor = toon;
            TransformedMaterialPara[ mx ] = MaterialPara[ mx ].Clone();
        }
        protected override void UpdateModel_Material( int index )
        {
            base.UpdateModel_Material( index );
            UpdateMaterialParameter( index );
        }

        /// <summary>
        /// In transform mode each vertex stores its texture slots and the current size of every
        /// data texture, so NormalizePmxForTransform must run first. A missing texture is given a
        /// size of 4. An empty list returns null instead of a buffer.
        /// </summary>
        protected override VertexBuffer CreateVertexBuffer( List<PmxVertex> vertexList )
        {
            int n = vertexList.Count;

            VertexBuffer vb = null;
            PmxVertexBuf[] v = new PmxVertexBuf[n];

            if ( EnableTransform )
            {
                NormalizePmxForTransform( Pmx );

                int matrixSize = ( MatrixTex != null ) ? MatrixTex.TexSize : 4;
                int vertMorphSize = ( VertexMorphTex != null ) ? VertexMorphTex.TexSize : 4;
                int uvMorphSize = ( UVMorphTex != null ) ? UVMorphTex.TexSize : 4;
                int sdefTexSize = ( SDEFTex != null ) ? SDEFTex.TexSize : 4;
                for ( int i = 0; i < n; i++ )
                    v[ i ] = PmxVertexBuf.FromPmxVertex( vertexList[ i ], matrixSize, vertMorphSize, uvMorphSize, sdefTexSize );
            }
            else
            {
                for ( int i = 0; i < n; i++ )
                    v[ i ] = PmxVertexBuf.FromPmxVertex( vertexList[ i ] );
            }

            if ( n > 0 )
            {
                vb = new VertexBuffer( m_manager.Direct3DDevice, PmxVertexBuf.StrideSize * n, Usage.None,
                    VertexFormat.None, Pool.Managed );
                BufferProc.SetVertexData( vb, v as PmxVertexBuf[] );
            }
            return vb;
        }

        /// <summary>
        /// Toon turns flat lighting on and Shade turns it off. Any other type leaves FlatLighting
        /// unchanged.
        /// </summary>
        public override void ChangeMaterialColorType( MaterialColorType colorType )
        {
            switch ( colorType )
            {
                case MaterialColorType.Toon:
                    FlatLighting = true;
                    break;
                case MaterialColorType.Shade:
                    FlatLighting = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Materials without a toon texture get white. The colour of each distinct texture is
        /// computed once and reused for every material that shares it. Both arrays get the same
        /// value.
        /// </summary>
        public void LoadToonColor()
        {
            if ( MaterialPara == null || TransformedMaterialPara == null ) return;

            int n = Math.Min( ToonInfos.Length, MaterialPara.Length );
            var dic = new Dictionary<Texture, Vector4>(n);
            var defToon = new Vector4( 1, 1, 1, 1 );

            for ( int i = 0; i < n; i++ )
            {
                if ( ToonInfos[i] == null || ToonInfos[i].Texture == null )
                {
                    TransformedMaterialPara[i].ToonColor = MaterialPara[i].ToonColor = defToon;
                    continue;
                }

                var tex = ToonInfos[i].Texture;
                if ( dic.ContainsKey( tex ) ) TransformedMaterialPara[i].ToonColor = MaterialPara[i].ToonColor = dic[tex];
                else
                {
                    var col = GetToonColor( tex );
                    TransformedMaterialPara[i].ToonColor = MaterialPara[i].ToonColor = col;
                    dic.Add( tex, col );
                }
            }
        }
        /// <summary>
        /// Turning the mode on needs a callback. Without one, the call turns fixed colour off.
        /// </summary>
        public void SetFixedColorMode( bool enable, Func<int, Vector4> colProc = null )
        {
            if ( enable && colProc != null )
            {
                m_fixedColor = true;
                m_fixedColorProc = colProc;
            }
            else
            {
                m_fixedColor = false;
                m_fixedColorProc = null;
            }
        }

        public void SetTec_NoLight( bool flag )
        {
            if ( flag )
                m_efManager.SetTec( ref PmxEffectManager.TecNoLight );
            else
                m_efManager.SetTec( ref PmxEffectManager.TecModel );
        }

        /// <summary>
        /// Swaps the world rotation for the inverse camera rotation and keeps the world position,
        /// so the model faces the camera. DrawEffect restores WorldMatrix after drawing.
        /// </summary>
        private void UpdateWorldMatrix_Billboard( ref Matrix view )
        {
            switch ( Billboard )
            {
                case BillboardType.Enable:
                case BillboardType.EnableY:
                    {
                        var oldWorld = WorldMatrix;

                        // Clearing the translation row leaves a pure rotation. For a rotation, the
                        // transpose is its inverse.
                        view.M41 = 0.0f;
                        view.M42 = 0.0f;
                        view.M43 = 0.0f;
                        Matrix view_inv;
                        Matrix.Transpose( ref view, out view_inv );

                        // EnableY keeps only the yaw of the inverse view, so the model turns
                        // around Y without tilting. When M22 is negative the view is upside down,
                        // and an extra half turn keeps the model facing the camera.
                        if ( Billboard == BillboardType.EnableY )
                        {
                            bool back = view_inv.M22 < 0;
                            view_inv = Matrix.RotationY( CMath.MatrixToEuler_ZXY( ref view_inv ).Y );
                            if ( back ) view_inv *= Matrix.RotationY( (float)Math.PI );
                        }

                        // Translation is cleared before multiplying so the rotation turns the
                        // model in place. The saved translation is written back after.
                        WorldMatrix.M41 = 0.0f;
                        WorldMatrix.M42 = 0.0f;
                        WorldMatrix.M43 = 0.0f;
                        WorldMatrix = WorldMatrix * view_inv;


                        WorldMatrix.M41 = oldWorld.M41;
                        WorldMatrix.M42 = oldWorld.M42;
                        WorldMatrix.M43 = oldWorld.M43;

                        break;
                    }
            }
        }
        /// <summary>
        /// Sends world, view and world-view-projection to the effect and sets the device world
        /// transform. It is called again after ZPlot because ZPlot overwrites these values with
        /// light matrices.
        /// </summary>
        private void SetEffectMatrix()
        {
            var device = m_manager.Direct3DDevice;
            var fx = m_efManager.Effect;

            Matrix world = WorldMatrix;
            Matrix view = device.GetTransform( DirectTransformState.View );



            // m_oldWorld is the device world transform saved at the start of DrawEffect, so the
            // model is placed relative to it unless FixedWorldTransform is on.
            if ( !FixedWorldTransform ) world *= m_oldWorld;

            // The scale is put in front of the world matrix, so it acts in model space before
            // rotation and translation.
            if ( FixedDrawScale )
            {
                Vector3 pos = new Vector3( world.M41, world.M42, world.M43 );
                float scale = 2.0f * m_manager.Camera.GetNormalizeScale( ref pos ); 
                world = Matrix.Scaling( scale, scale, scale ) * world;
            }

            fx.SetValue( m_efManager.WorldMatrix, world );
            device.SetTransform( TransformState.World, world );
            fx.SetValue( m_efManager.ViewMatrix, view );

            Matrix wvp = world * view * device.GetTransform( TransformState.Projection );
            fx.SetValue( m_efManager.WVPMatrix, wvp );
        }

        private void SetAmbientEffect()
        {
            var fx = m_efManager.Effect;

            Color4 lcol = new Color4( m_manager.Ambient );

            Vector4 col = new Vector4( lcol.Red, lcol.Green, lcol.Blue, lcol.Alpha );
            fx.SetValue( m_efManager.AmbientColor, col );
            m_efManager.SetLightColor( m_manager.GetLightColor() );
            m_efManager.SetLightDirect( m_manager.GetLightDirection() );
        }

        /// <summary>
        /// With noset_A0, an edge whose colour alpha is zero is skipped instead of drawn.
        /// </summary>
        private bool SetEdgeColor( MaterialParameter para, PmxMaterial m, bool noset_A0 = true )
        {
            if ( noset_A0 && para.EdgeColor.W == 0 ) return false;

            m_efManager.Effect.SetValue( m_efManager.EdgeColor, para.EdgeColor );
            return true;
        }
        private bool SetEdgeSize( MaterialParameter para, PmxMaterial m, bool offset = true )
        {
            float size = para.EdgeSize * EdgeValue;
            // In perspective the edge width scales with the camera's FOV relative to its default.
            // A FOV twice the default doubles the width.
            if ( !m_manager.Camera.OrthoProjection )
                size *= m_manager.Camera.FOV / CameraParameter.DefaultFieldOfViewY_Degree;
            m_efManager.Effect.SetValue( m_efManager.EdgeValue, size );

            if ( offset )
            {
                m_efManager.Effect.SetValue( m_efManager.OffsetMul_EdgeSize, m.OffsetMul.EdgeSize );
                m_efManager.Effect.SetValue( m_efManager.OffsetAdd_EdgeSize, m.OffsetAdd.EdgeSize );
            }
            else
            {
                // Without morph offsets, the effect gets a multiplier of 1 and an adder of 0, so
                // the edge size stays unchanged.
                m_efManager.Effect.SetValue( m_efManager.OffsetMul_EdgeSize, (int)1 );
                m_efManager.Effect.SetValue( m_efManager.OffsetAdd_EdgeSize, (int)0 );
            }
            return true;
        }

        public void SetVertexBuffer()
        {
            m_manager.Direct3DDevice.SetStreamSource( 0, m_vb, 0, PmxVertexBuf.StrideSize );
            m_manager.Direct3DDevice.VertexDeclaration = m_vertexDecl;
        }

        /// <summary>
        /// Each data texture and its size are bound only when transform is on and the texture
        /// exists. The two flags are always sent, so the shader can tell which path to use.
        /// </summary>
        public void SetTransformParameter()
        {
            if ( EnableTransform )
            {
                if ( MatrixTex != null )
                {
                    m_efManager.Effect.SetTexture( m_efManager.MatrixTex, MatrixTex.Tex );
                    m_efManager.Effect.SetValue( m_efManager.MatrixTexSize, MatrixTex.TexSize );
                }
                if ( VertexMorphTex != null )
                {
                    m_efManager.Effect.SetTexture( m_efManager.VertexMorphTex, VertexMorphTex.Tex );
                    m_efManager.Effect.SetValue( m_efManager.VertexMorphTexSize, VertexMorphTex.TexSize );
                }

                if ( UVMorphTex != null )
                {
                    m_efManager.Effect.SetTexture( m_efManager.UVMorphTex, UVMorphTex.Tex );
                    m_efManager.Effect.SetValue( m_efManager.UVMorphTexSize, UVMorphTex.TexSize );
                }

                if ( SDEFTex != null )
                {
                    m_efManager.Effect.SetTexture( m_efManager.SDEFTex, SDEFTex.Tex );
                    m_efManager.Effect.SetValue( m_efManager.SDEFTexSize, SDEFTex.TexSize );
                }
            }

            m_efManager.Effect.SetValue( m_efManager.EnableTransform, EnableTransform );
            m_efManager.Effect.SetValue( m_efManager.EnableSoftBody, EnableSoftBody );
        }

        /// <summary>
        /// Applies material morphs to every material's colour and edge colour in one pass, outside
        /// drawing.
        /// </summary>
        public void UpdateAllMaterialMorph()
        {
            for ( int i = 0; i < Pmx.MaterialList.Count; i++ )
            {
                var m = Pmx.MaterialList[ i ];
                TransformedMaterialPara[ i ].UpdateColor( MaterialPara[ i ], ref m.OffsetMul, ref m.OffsetAdd );
                TransformedMaterialPara[ i ].UpdateEdgeColor( m );
            }
        }

        /// <summary>
        /// Each mode picks its technique before DrawEffect. Only Normal sets TecSet, which lets
        /// DrawEffect choose a technique per material. Only Normal asks for shadows and textures.
        /// </summary>
        public override void Draw( object sender, D3DManager.RenderEventArgs e )
        {
            var para = new DrawParameter();
            para.Edge = EnableEdge;
            para.Tex = false;

            switch ( DrawMode)
            {
                case DrawModeType.Normal:
                    // Preview: copies the depth map through the first chain target with scale and
                    // offset of 0.5 each.
                    if ( DrawShadowMap && EnableShadow && m_ZTexture != null && m_renderTex.Length > 0 )
                    {
                        m_renderTexEffect.Technique = RenderTexture.TecCopyOffset;
                        m_renderTexEffect.SetValue( m_scaleHandle, new Vector2( 0.5f, 0.5f ) );
                        m_renderTexEffect.SetValue( m_offsetHandle, new Vector2( 0.5f, 0.5f ) );

                        m_renderTexEffect.Begin();
                        m_renderTex[ 0 ].DrawToTarget( m_renderTexEffect, m_renderTexHandle, m_ZTexture, false, null, null );
                        m_renderTexEffect.End();
                    }

                    para.SelfShadow = ShowSelfShadow; para.FloorSahdow = ShowFloorShadow;
                    // A negative render target value lets DrawEffect run ZPlot for this frame.
                    para.ZPlot = e.Target < 0;
                    para.TecSet = true;
                    para.Tex = true;
                    DrawEffect( para );
                    break;
                case DrawModeType.Weight:
                    m_efManager.SetTec( ref PmxEffectManager.TecWeight );
                    DrawEffect( para );
                    break;
                case DrawModeType.WeightBone:
                    m_efManager.SetTec( ref PmxEffectManager.TecWeightBone );
                    SetWeightBoneTex();
                    DrawEffect( para );
                    break;
                case DrawModeType.WeightType:
                    m_efManager.SetTec( ref PmxEffectManager.TecWeightType );
                    DrawEffect( para );
                    break;
                case DrawModeType.UV:
                    if ( UVTex )
                    {
                        m_efManager.SetTec( ref PmxEffectManager.TecUVTex );
                        para.UVTex = true;
                        DrawEffect( para );
                    }
                    else
                    {
                        m_efManager.SetTec( ref PmxEffectManager.TecUV );
                        DrawEffect( para );
                    }
                    break;
                case DrawModeType.UVA:
                    m_efManager.SetTec( ref PmxEffectManager.TecUVA );

                    m_efManager.Effect.SetValue( m_efManager.UVAObject, this.UVAObject );
                    m_efManager.Effect.SetValue( m_efManager.UVAWFix1, this.UVAWFix1 );
                    DrawEffect( para );
                    break;

            }
        }
        /// <summary>
        /// Options for one DrawEffect call. Tex and EventExec default to true, and all other flags
        /// default to false.
        /// </summary>
        public class DrawParameter
        {
            public bool TecSet { get; set; }
            public string DefaultTec { get; set; }
            public bool ZPlot { get; set; }
            public bool Edge { get; set; }
            public bool SelfShadow { get; set; }
            public bool FloorSahdow { get; set; }
            public bool Tex { get; set; }
            public bool EventExec { get; set; }
            public bool UVTex { get; set; }

            public DrawParameter()
            {
                Tex = true;
                EventExec = true;
                DefaultTec = null;
            }
            /// <summary>
            /// Copies only the edge and floor shadow settings. Self shadow and the depth pass stay
            /// off.
            /// </summary>
            public DrawParameter( PmxModelEf ef ) : this()
            {
                Edge = ef.EnableEdge;
                FloorSahdow = ef.ShowFloorShadow;
            }
        }

        /// <summary>
        /// Draws the model with the current effect in this order: matrices and lighting, the
        /// optional depth pass and self shadow, every enabled material, the edge pass, then the
        /// floor shadow. It restores cull, world transform and billboard changes at the end.
        /// </summary>
        public void DrawEffect( DrawParameter para )
        {
            if ( !Enable || Pmx == null || m_efManager == null ) return;

            if ( para.EventExec ) OnDrawBegin();
            Effect fx = null;

            try
            {
                fx = m_efManager.Effect;

                int ps = 0;
                var device = m_manager.Direct3DDevice;

                var defCull = device.GetRenderState<Cull>(RenderState.CullMode);
                device.SetRenderState( RenderState.CullMode, Culling );

                // Saved before SetEffectMatrix, which multiplies the model world by it, and
                // restored at the end.
                m_oldWorld = device.GetTransform( TransformState.World );

                SetVertexBuffer();

                int vn = Pmx.VertexList.Count;
                Matrix nworld = Matrix.Identity;


                // nworld keeps the unmodified world so it can be put back after the billboard
                // rotation replaces WorldMatrix.
                if ( Billboard != BillboardType.Disable )
                {
                    nworld = WorldMatrix;
                    Matrix view = device.GetTransform( DirectTransformState.View );
                    UpdateWorldMatrix_Billboard( ref view );
                }

                SetEffectMatrix();
                SetAmbientEffect();
                SetTransformParameter();

                // ZPlot leaves light matrices in the effect, so the camera matrices are sent again
                // before any camera pass.
                if ( para.ZPlot )
                {
                    ZPlot();
                    SetEffectMatrix( );
                }

                var cpos = m_manager.Camera.CameraPosition;
                fx.SetValue( m_efManager.CameraPosition, new Vector4( cpos.X, cpos.Y, cpos.Z, 1 ) );

                // Runs before the material loop because it binds ShadowTex and SelfStrength, which
                // the material techniques sample.
                if ( para.SelfShadow ) DrawSelfShadow();
                fx.SetValue( m_efManager.FlatLighting, FlatLighting );

                int mn = Math.Min( MaterialPara.Length, Pmx.MaterialList.Count );
                int oldvcol = -1;
                for ( int i = 0; i < mn; i++ )
                {
                    if ( m_ibs[ i ] == null || !EnableParts[i]) continue;

                    var m = Pmx.MaterialList[ i ];
                    
                    // The technique changes only when the vertex-colour flag changes between
                    // materials. A caller-supplied DefaultTec replaces TecModel for materials
                    // without vertex colour.
                    if ( para.TecSet )
                    {
                        if ( m.GetFlag( PmxMaterial.MaterialFlags.VertexColor ) )
                        {
                            if ( oldvcol != 1 )
                            {
                                m_efManager.SetTec( ref PmxEffectManager.TecVCol );
                                oldvcol = 1;
                            }
                        }
                        else
                        {
                            if ( oldvcol != 0 )
                            {
                                if ( para.DefaultTec == null ) m_efManager.SetTec( ref PmxEffectManager.TecModel );
                                else { string defTec = para.DefaultTec; m_efManager.SetTec( ref defTec ); }
                                oldvcol = 0;
                            }
                        }
                    }
                    // Fixed colour overrides the chosen technique for every material. It is set
                    // back to TecModel after drawing.
                    if ( m_fixedColor ) m_efManager.SetTec( ref PmxEffectManager.TecFixCol );

                    ps = fx.Begin();

                    // Non-material mode turns textures, sphere and toon off and sends one shared
                    // colour for all materials.
                    if ( IsNonMaterialDraw )
                    {
                        m_efManager.SetMaterial( GetNonMaterialPara(), true );

                        fx.SetValue( m_efManager.EnableTexture, false );
                        fx.SetValue( m_efManager.SphereMode, 0 );
                        fx.SetValue( m_efManager.ToonMode, 0 );
                        if (PrimitiveTypes[i] == PrimitiveType.PointList) SetPointSize( device, -1 );
                    }
                    else
                    {
                        // In transform mode the colours are refreshed from morph offsets and the
                        // texture offsets are sent. Otherwise the base parameters are used.
                        if ( EnableTransform )
                        {
                            TransformedMaterialPara[ i ].UpdateColor( MaterialPara[ i ], ref m.OffsetMul, ref m.OffsetAdd );
                            if ( !m_efManager.SetMaterialColor( TransformedMaterialPara[ i ], true ) ) { fx.End(); continue; }
                            m_efManager.SetMaterialTexOffset( ref m.OffsetMul, ref m.OffsetAdd );
                        }
                        else if ( !m_efManager.SetMaterial( MaterialPara[ i ], true ) ) { fx.End(); continue; }

                        if ( para.Tex )
                        {
                            // テクスチャ
                            bool tex = false;
                            // A screen-texture material uses the screen capture when it is
                            // enabled. Otherwise the material's own texture is used.
                            if ( m_screenTexFlags[ i ] && ScreenTexture.Enable )
                            {
                                fx.SetTexture( m_efManager.Texture, ScreenTexture.ScreenTexture );
                                tex = true;
                            }
                            else if ( TexInfos[ i ] != null && TexInfos[ i ].Texture != null )
                            {
                                fx.SetTexture( m_efManager.Texture, TexInfos[ i ].Texture );
                                tex = true;
                            }

                            // スフィアテクスチャ
                            PmxMaterial.SphereModeType sphereMode = PmxMaterial.SphereModeType.Invalid;
                            if ( SphInfos[ i ] != null && SphInfos[ i ].Texture != null && EnableSphere )
                            {
                                fx.SetTexture( m_efManager.Sphere, SphInfos[ i ].Texture );
                                sphereMode = m.SphereMode;
                            }
                            // トゥーンテクスチャ
                            var toonMode = ToonMode;
                            // A material without a toon texture draws with toon off, even when a
                            // toon mode is selected.
                            if ( toonMode != ToonModeType.None )
                            {
                                if ( ToonInfos[ i ] != null && ToonInfos[ i ].Texture != null )
                                {
                                    fx.SetTexture( m_efManager.ToonTex, ToonInfos[ i ].Texture );
                                }
                                else toonMode = ToonModeType.None;
                            }

                            fx.SetValue( m_efManager.EnableTexture, tex );
                            fx.SetValue( m_efManager.SphereMode, (int)sphereMode );
                            fx.SetValue( m_efManager.ToonMode, (int)toonMode );
                        }
                        else if ( para.UVTex )
                        {
                            fx.SetTexture( m_efManager.Texture, UVTexLoader.LoadUVTex( m_manager.TextureManager ) );
                        }
                        else fx.SetValue( m_efManager.EnableTexture, false );
                        SetPointSize( device, i );
                    }

                    // Self shadow needs both the material's flag and this call's SelfShadow
                    // option.
                    bool enableShadow = Pmx.MaterialList[ i ].GetFlag( PmxMaterial.MaterialFlags.SelfShadow );

                    fx.SetValue( m_efManager.EnableSelfShadow, enableShadow && para.SelfShadow );
                    if ( m_fixedColor )
                    {
                        var col = m_fixedColorProc( i );
                        m_efManager.Effect.SetValue( m_efManager.FixedColor, col );
                    }

                    device.Indices = m_ibs[ i ];

                    int ibsize = IndexBufferSize[ i ];
                    for ( int j = 0; j < ps; j++ )
                    {
                        fx.BeginPass( j );

                        device.DrawIndexedPrimitives( PrimitiveTypes[ i ], 0, 0, vn, 0, ibsize );

                        // The reverse-cull second draw is limited to triangle lists.
                        if ( Pmx.MaterialList[ i ].GetFlag( PmxMaterial.MaterialFlags.BothDraw ) &&
                            PrimitiveTypes[ i ] == PrimitiveType.TriangleList )
                        {
                            device.SetRenderState( RenderState.CullMode, CullingRev );
                            device.DrawIndexedPrimitives( PrimitiveTypes[ i ], 0, 0, vn, 0, ibsize );
                            device.SetRenderState( RenderState.CullMode, Culling );
                        }

                        fx.EndPass();
                    }
                    device.SetRenderState( RenderState.CullMode, Culling );
                    fx.End();
                }

                // Edges are drawn with reversed culling. Only edge-flagged triangle-list materials
                // with nonzero edge alpha are drawn.
                if ( para.Edge )
                {
                    m_efManager.SetTec( ref PmxEffectManager.TecEdge );
                    ps = fx.Begin();

                    // エッジ描画
                    device.SetRenderState( RenderState.CullMode, CullingRev );

                    for ( int i = 0; i < mn; i++ )
                    {
                        if ( m_ibs[ i ] == null || !EnableParts[i]) continue;

                        PmxMaterial m = Pmx.MaterialList[ i ];
                        if ( !m.GetFlag( PmxMaterial.MaterialFlags.Edge ) ) continue;

                        // The transformed edge size is reset from the base before use, and the
                        // morph offsets go to the effect. The base path sends neutral offsets.
                        if ( EnableTransform )
                        {
                            TransformedMaterialPara[ i ].EdgeSize = MaterialPara[ i ].EdgeSize;
                            TransformedMaterialPara[ i ].UpdateEdgeColor( m );
                            if ( !SetEdgeColor( TransformedMaterialPara[ i ], m ) ) continue;
                            if ( !SetEdgeSize( TransformedMaterialPara[ i ], m ) ) continue;
                        }
                        else
                        {
                            if ( !SetEdgeColor( MaterialPara[ i ], m ) ) continue;
                            if ( !SetEdgeSize( MaterialPara[ i ], m, false ) ) continue;
                        }

                        if ( PrimitiveTypes[ i ] != PrimitiveType.TriangleList ) continue;

                        device.Indices = m_ibs[ i ];
                        int ibsize = IndexBufferSize[ i ];
                        for ( int j = 0; j < ps; j++ )
                        {
                            fx.BeginPass( j );

                            device.DrawIndexedPrimitives( PrimitiveType.TriangleList, 0, 0, vn, 0, ibsize );

                            fx.EndPass();
                        }
                    }
                    fx.End();
                }
                


                // The floor quad uses its own stream and fixed-function vertex format, replacing
                // the model's buffer binding.
                if ( para.FloorSahdow && m_floorBuffer != null )
                {
                    m_efManager.SetTec( ref PmxEffectManager.TecFloorShadow );
                    ps = fx.Begin();
                    device.SetRenderState( RenderState.CullMode, Cull.None );

                    fx.SetValue( m_efManager.FloorStrength, m_floorShadowStrength );


                    device.SetStreamSource( 0, m_floorBuffer.VB, 0, FloorShadowBuffer.StrideSize );
                    device.VertexFormat = FloorShadowBuffer.FVF;
                    device.Indices = m_floorBuffer.IB;

                    for ( int i = 0; i < ps; i++ )
                    {
                        fx.BeginPass( i );

                        device.DrawIndexedPrimitives( PrimitiveType.TriangleList, 0, 0,
                            FloorShadowBuffer.VertexCount, 0, FloorShadowBuffer.FaceCount );

                        fx.EndPass();
                    }
                    fx.End();
                }

                // Restores the cull mode saved on entry and the device world transform saved in
                // m_oldWorld.
                device.SetRenderState( RenderState.CullMode, defCull );

                device.SetTransform( TransformState.World, m_oldWorld );

                if ( Billboard != BillboardType.Disable ) WorldMatrix = nworld;
                if ( m_fixedColor ) m_efManager.SetTec( ref PmxEffectManager.TecModel );

                if ( para.EventExec ) OnDrawEnd();
            }
            catch ( Exception )
            {
                fx.End();
            }
        }

        /// <summary>
        /// Draws depth with TecZ. DrawZ_View selects view-space depth. TecSet stays false, so TecZ
        /// is used for every material unless fixed colour is on. Begin/end events are not raised,
        /// and the flag is cleared after.
        /// </summary>
        public void DrawEffect_ModelZ(bool view = false)
        {
            m_efManager.SetTec( ref PmxEffectManager.TecZ );
            m_efManager.Effect.SetValue( m_efManager.DrawZ_View, view );
            var para = new DrawParameter()
            {
                EventExec = false
            };
            DrawEffect( para );
            m_efManager.Effect.SetValue( m_efManager.DrawZ_View, false );
        }

        #region IDisposable メンバ

        /// <summary>
        /// Frees owned textures and buffers, then the base model's resources, then runs the reset
        /// unload to free the effect and shadow targets before unsubscribing. Exceptions are
        /// swallowed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                ReleaseTransformBuffer();

                if ( m_weightBoneTex != null ) { m_weightBoneTex.Dispose(); m_weightBoneTex = null; }
                if ( m_floorBuffer != null ) { m_floorBuffer.Dispose(); m_floorBuffer = null; }

                if ( m_vertexDecl != null ) { m_vertexDecl.Dispose(); m_vertexDecl = null; }
                base.Dispose();


                Event_ResetUnload( this, EventArgs.Empty );
                m_manager.ResetLoad -= Event_ResetLoad;
                m_manager.ResetUnload -= Event_ResetUnload;
            }
            catch ( Exception )
            {
            }
        }

        #endregion
    }

    #endregion

}
