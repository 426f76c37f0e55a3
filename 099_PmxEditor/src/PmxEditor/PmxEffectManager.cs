/*
 * Loads a Direct3D 9 effect and holds it with handles to its shader parameters, so render code can
 * set values and pick techniques by name. Either InitializeEffect (an .fx path) or
 * InitializeDeafultEffect (an embedded resource) creates the effect and then runs
 * InitializeHandle, which fills the public handle fields; the setters write through those handles.
 * The effect and handles are shared state, so an initializer must succeed before any setter,
 * SetTec or the Effect property is used. SetMaterial and SetMaterialColor differ only in whether
 * the texture, sphere and toon offsets are reset to their neutral values.
 */
using System;
using SlimDX;
using SlimDX.Direct3D9;
using PmxEditorLib.Properties;
using PmxEditor;
using PmxLib;

namespace PmxEditor
{
    internal class PmxEffectManager : IDisposable
    {
        /// <summary>
        /// The loaded effect; it stays null until an initializer succeeds and is nulled again by
        /// Dispose.
        /// </summary>
        private Effect m_ef;

        //テクニック
        public static string TecModel = "tec_model";
        public static string TecEdge = "tec_edge";
        public static string TecVCol = "tec_vcol";
        public static string TecFixCol = "tec_fixcol";
        public static string TecNoLight = "tec_nolight";
        public static string TecZ = "tec_z";
        public static string TecZ_VCol = "tec_z_vcol";
        public static string TecSelfShadow = "tec_selfShadow";
        public static string TecFloorShadow = "tec_floorShadow";
        public static string TecWeight = "tec_weight";
        public static string TecWeightBone = "tec_weight_bone";
        public static string TecWeightType = "tec_weight_type";
        public static string TecUV = "tec_uv";
        public static string TecUVTex = "tec_uvTex";
        public static string TecUVA = "tec_uva";

        /// <summary>
        /// Picks the embedded source in InitializeDeafultEffect: true unpacks the fxd resource and
        /// compiles it from a string, false compiles PmxEffect from memory.
        /// </summary>
        public static bool DefaultFxResourcesF { get; set; } = false;

        //エフェクトへのハンドル
        public EffectHandle WVPMatrix;
        public EffectHandle WorldMatrix;
        public EffectHandle ViewMatrix;
        public EffectHandle WVP_Light;
        public EffectHandle MaterialDiffuse;
        public EffectHandle MaterialAmbient;
        public EffectHandle MaterialSpecular;
        public EffectHandle MaterialShininess;
        public EffectHandle FixedColor;
        public EffectHandle LightDirect;
        public EffectHandle LightColor;
        public EffectHandle FlatLighting;
        public EffectHandle Texture;
        public EffectHandle Sphere;
        public EffectHandle MatrixTex;
        public EffectHandle MatrixTexSize;
        public EffectHandle VertexMorphTex;
        public EffectHandle VertexMorphTexSize;
        public EffectHandle UVMorphTex;
        public EffectHandle UVMorphTexSize;
        public EffectHandle SDEFTex;
        public EffectHandle SDEFTexSize;
        public EffectHandle BoneColTex;
        public EffectHandle BoneColTexSize;
        public EffectHandle ToonTex;
        public EffectHandle ZTex;
        public EffectHandle ShadowTex;
        public EffectHandle ShadowBlur;
        public EffectHandle ShadowMargin;
        public EffectHandle SelfStrength;
        public EffectHandle FloorStrength;
        public EffectHandle CameraPosition;
        public EffectHandle AmbientColor;
        public EffectHandle EdgeValue;
        public EffectHandle EdgeColor;
        public EffectHandle EnableTexture;
        public EffectHandle ToonMode;
        public EffectHandle SphereMode;
        public EffectHandle EnableSelfShadow;
        public EffectHandle SwOffset;
        public EffectHandle OffsetCf;
        public EffectHandle DrawZ_View;
        public EffectHandle EnableTransform;
        public EffectHandle EnableSoftBody;
        public EffectHandle WeightBaseColor;
        public EffectHandle WeightBone1;
        public EffectHandle WeightBone2;
        public EffectHandle WeightBone3;
        public EffectHandle WeightColor1;
        public EffectHandle WeightColor2;
        public EffectHandle WeightColor3;
        public EffectHandle UVAObject;
        public EffectHandle UVAWFix1;
        public EffectHandle OffsetMul_EdgeSize;
        public EffectHandle OffsetAdd_EdgeSize;
        public EffectHandle OffsetMul_Tex;
        public EffectHandle OffsetAdd_Tex;
        public EffectHandle OffsetMul_Sph;
        public EffectHandle OffsetAdd_Sph;
        public EffectHandle OffsetMul_Toon;
        public EffectHandle OffsetAdd_Toon;

        public Effect Effect => m_ef;

        /// <summary>
        /// エフェクトを初期化します。
        /// </summary>
        public void InitializeEffect(Device d, string fxPath)
        {
            // The exception is caught and only a warning box is shown, so the caller gets no
            // error; if FromFile throws, m_ef keeps its earlier value and the handles stay as they
            // were.
            try
            {
                m_ef = Effect.FromFile(d, fxPath, ShaderFlags.None);
                // Handles are looked up only after the new effect is in m_ef, because they belong
                // to that effect instance.
                InitializeHandle();
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("シェーダの初期化に失敗しました...", "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// デフォルトのエフェクトファイルを初期化します
        /// </summary>
        public void InitializeDeafultEffect(Device d)
        {
            try
            {
                if (DefaultFxResourcesF)
                {
                    // The fxd resource goes through EArcLib with these fixed arguments and yields
                    // shader source text, which is why FromString is used here rather than
                    // FromMemory.
                    var x = CommonLib.Data.EArcLib.FromEArcData(Resources.fxd, true, 53372901, 100);
                    m_ef = Effect.FromString(d, x, ShaderFlags.None);
                }
                else
                {
                    // The PmxEffect resource is passed directly as compiled-from-memory input with
                    // validation skipped.
                    m_ef = Effect.FromMemory(d, Resources.PmxEffect, ShaderFlags.SkipValidation);
                }

                InitializeHandle();
            }
            catch (Exception)
            {
                // Same handling as InitializeEffect: a failure shows a warning, and m_ef may be
                // either the old effect or a newly created one whose handles were not all fetched.
                System.Windows.Forms.MessageBox.Show("シェーダの初期化に失敗しました...", "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Sets the active technique by name, for example TecEdge, and relies on the string
        /// converting to an effect handle; m_ef must already be loaded.
        /// </summary>
        public void SetTec(ref string tec)
        {
            m_ef.Technique = tec;
        }

        /// <summary>
        /// エフェクトへのハンドルを取得します
        /// </summary>
        private void InitializeHandle()
        {
            // Each handle is looked up by its shader-side name at top level (null parent); some
            // fields use different names in the shader, such as OffsetCf for g_offsetSizeCf and
            // ShadowBlur for g_enableBlur.
            WVPMatrix = m_ef.GetParameter(null, "WorldViewProj");
            WorldMatrix = m_ef.GetParameter(null, "World");
            ViewMatrix = m_ef.GetParameter(null, "View");
            MaterialDiffuse = m_ef.GetParameter(null, "Material_Diffuse");
            MaterialAmbient = m_ef.GetParameter(null, "Material_Ambient");
            MaterialSpecular = m_ef.GetParameter(null, "Material_Specular");
            MaterialShininess = m_ef.GetParameter(null, "Material_Shininess");
            FixedColor = m_ef.GetParameter(null, "FixedColor");
            LightDirect = m_ef.GetParameter(null, "LightDirect");
            LightColor = m_ef.GetParameter(null, "LightColor");
            FlatLighting = m_ef.GetParameter(null, "FlatLighting");
            CameraPosition = m_ef.GetParameter(null, "CameraPosition");
            AmbientColor = m_ef.GetParameter(null, "AmbientColor");
            Texture = m_ef.GetParameter(null, "Tex1");
            Sphere = m_ef.GetParameter(null, "Sphere");
            ToonTex = m_ef.GetParameter(null, "ToonTex");
            EnableSelfShadow = m_ef.GetParameter(null, "EnableSelfShadow");
            EdgeValue = m_ef.GetParameter(null, "EdgeValue");
            EdgeColor = m_ef.GetParameter(null, "EdgeColor");
            EnableTexture = m_ef.GetParameter(null, "EnableTexture");
            ToonMode = m_ef.GetParameter(null, "ToonMode");
            SphereMode = m_ef.GetParameter(null, "SphereMode");
            OffsetMul_EdgeSize = m_ef.GetParameter(null, "OffsetMul_EdgeSize");
            OffsetAdd_EdgeSize = m_ef.GetParameter(null, "OffsetAdd_EdgeSize");
            OffsetMul_Tex = m_ef.GetParameter(null, "OffsetMul_Tex");
            OffsetAdd_Tex = m_ef.GetParameter(null, "OffsetAdd_Tex");
            OffsetMul_Sph = m_ef.GetParameter(null, "OffsetMul_Sph");
            OffsetAdd_Sph = m_ef.GetParameter(null, "OffsetAdd_Sph");
            OffsetMul_Toon = m_ef.GetParameter(null, "OffsetMul_Toon");
            OffsetAdd_Toon = m_ef.GetParameter(null, "OffsetAdd_Toon");
            EnableTransform = m_ef.GetParameter(null, "EnableTransform");
            EnableSoftBody = m_ef.GetParameter(null, "EnableSoftBody");
            MatrixTex = m_ef.GetParameter(null, "MatrixTex");
            MatrixTexSize = m_ef.GetParameter(null, "MatrixTexSize");
            VertexMorphTex = m_ef.GetParameter(null, "VertexMorphTex");
            VertexMorphTexSize = m_ef.GetParameter(null, "VertexMorphTexSize");
            UVMorphTex = m_ef.GetParameter(null, "UVMorphTex");
            UVMorphTexSize = m_ef.GetParameter(null, "UVMorphTexSize");
            SDEFTex = m_ef.GetParameter(null, "SDEFTex");
            SDEFTexSize = m_ef.GetParameter(null, "SDEFTexSize");
            BoneColTex = m_ef.GetParameter(null, "BoneColTex");
            BoneColTexSize = m_ef.GetParameter(null, "BoneColTexSize");
            WVP_Light = m_ef.GetParameter(null, "WVP_Light");
            SwOffset = m_ef.GetParameter(null, "SwOffset");
            OffsetCf = m_ef.GetParameter(null, "g_offsetSizeCf");
            ShadowBlur = m_ef.GetParameter(null, "g_enableBlur");
            ShadowMargin = m_ef.GetParameter(null, "g_shadowMargin");
            SelfStrength = m_ef.GetParameter(null, "g_selfStrength");
            FloorStrength = m_ef.GetParameter(null, "g_floorStrength");
            DrawZ_View = m_ef.GetParameter(null, "DrawZ_View");
            ZTex = m_ef.GetParameter(null, "ZTex");
            ShadowTex = m_ef.GetParameter(null, "ShadowTex");
            WeightBaseColor = m_ef.GetParameter(null, "WeightBaseColor");
            WeightBone1 = m_ef.GetParameter(null, "WeightBone1");
            WeightBone2 = m_ef.GetParameter(null, "WeightBone2");
            WeightBone3 = m_ef.GetParameter(null, "WeightBone3");
            WeightColor1 = m_ef.GetParameter(null, "WeightColor1");
            WeightColor2 = m_ef.GetParameter(null, "WeightColor2");
            WeightColor3 = m_ef.GetParameter(null, "WeightColor3");
            UVAObject = m_ef.GetParameter(null, "UVAObject");
            UVAWFix1 = m_ef.GetParameter(null, "UVAWFix1");
        }

        /// <summary>
        /// エフェクトに材質を設定する
        /// </summary>
        /// <param name="noset_A0">trueでA値0は設定されない</param>
        public bool SetMaterial(PmxModelEf.MaterialParameter md, bool noset_A0 = true)
        {
            // Fully transparent materials are skipped when noset_A0 is true; for example a Diffuse
            // of (1, 0.5, 0.5, 0) returns false and writes nothing, so the effect still holds the
            // previous material's values, and the caller can use the result to skip drawing.
            if (noset_A0 && md.Diffuse.W == 0)
            {
                return false;
            }
            m_ef.SetValue(MaterialDiffuse, md.Diffuse);
            // Ambient and specular are colour vectors without alpha, so they are widened to
            // Vector4 with w set to 1.
            m_ef.SetValue(MaterialAmbient, new Vector4(md.Ambient, 1));
            m_ef.SetValue(MaterialSpecular, new Vector4(md.Specular, 1));
            m_ef.SetValue(MaterialShininess, md.Power);

            // Multiply by 1 and add 0 leaves texture, sphere and toon colours unchanged (c * 1 + 0
            // = c), which clears any offsets left from an earlier SetMaterialTexOffset.
            var v4 = new SlimDX.Vector4(1.0f, 1.0f, 1.0f, 1.0f);
            m_ef.SetValue(OffsetMul_Tex, v4);
            m_ef.SetValue(OffsetAdd_Tex, Vector4.Zero);
            m_ef.SetValue(OffsetMul_Sph, v4);
            m_ef.SetValue(OffsetAdd_Sph, Vector4.Zero);
            m_ef.SetValue(OffsetMul_Toon, v4);
            m_ef.SetValue(OffsetAdd_Toon, Vector4.Zero);
            return true;
        }

        /// <summary>
        /// Same material write and alpha-zero rule as SetMaterial, but the texture, sphere and toon
        /// offsets are left as they are. Call SetMaterialTexOffset after it to apply a material
        /// morph, or the offsets from the last material remain.
        /// </summary>
        public bool SetMaterialColor(PmxModelEf.MaterialParameter md, bool noset_A0 = true)
        {
            if (noset_A0 && md.Diffuse.W == 0)
            {
                return false;
            }
            m_ef.SetValue(MaterialDiffuse, md.Diffuse);
            m_ef.SetValue(MaterialAmbient, new Vector4(md.Ambient, 1));
            m_ef.SetValue(MaterialSpecular, new Vector4(md.Specular, 1));
            m_ef.SetValue(MaterialShininess, md.Power);
            return true;
        }


        /// <summary>
        /// Writes the morph multiply and add values for texture, sphere and toon. SetMaterial
        /// resets these, so calling it afterwards overwrites them; the edge size offsets are not
        /// touched here.
        /// </summary>
        public void SetMaterialTexOffset(ref PmxMaterialMorph.MorphData mul, ref PmxMaterialMorph.MorphData add)
        {
            m_ef.SetValue(OffsetMul_Tex, mul.Tex);
            m_ef.SetValue(OffsetAdd_Tex, add.Tex);
            m_ef.SetValue(OffsetMul_Sph, mul.Sphere);
            m_ef.SetValue(OffsetAdd_Sph, add.Sphere);
            m_ef.SetValue(OffsetMul_Toon, mul.Toon);
            m_ef.SetValue(OffsetAdd_Toon, add.Toon);
        }

        public void SetLightDirect(Vector3 dir)
        {
            // The direction is stored with w = 1 in the four-component LightDirect parameter.
            m_ef.SetValue(LightDirect, new Vector4(dir.X, dir.Y, dir.Z, 1.0f));
        }

        public void SetLightColor(Color4 col)
        {
            // Color4 is copied in red, green, blue, alpha order into the Vector4 parameter.
            m_ef.SetValue(LightColor, new Vector4(col.Red, col.Green, col.Blue, col.Alpha));
        }

        public void Dispose()
        {
            // Clearing m_ef makes a second Dispose do nothing; afterwards the setters need a new
            // initialize call before use.
            if (m_ef != null)
            {
                m_ef.Dispose();
                m_ef = null;
            }
        }
    }
}
