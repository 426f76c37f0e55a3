/*
 * Binds the parameters of a loaded Direct3D9 effect, grouped by semantic, to per-object render
 * state, then writes that state into the effect on demand. FromEffect runs base.FromEffect and
 * then resolves each semantic into a private array of parameter objects. Most of these arrays are
 * null when nothing matches. SetFrameParameter copies per-frame state from another instance, and
 * UpdateParameter pushes one group into the effect: Material writes colours, textures, morphs and
 * material flags; Frame writes fixed values, matrices, camera, light, time, mouse and generated or
 * animated textures; ZPlot writes the z-plot map; Draw writes nothing. Small generic helpers apply
 * one value to every parameter in an array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX;
using SlimDX.Direct3D9;
using PEPlugin.Pmd;
using PEPlugin.Pmx;

namespace MMEEffectClass
{
    #region MMEEffectObject
    //========================================
    //　各種オブジェクト
    //========================================
    class MMEEffectObject : MMEEffect
    {
        /// <summary>
        /// Chooses which group of values UpdateParameter writes into the effect; the Draw member
        /// reaches an empty branch there, so it writes nothing.
        /// </summary>
        public enum UpdateType
        {
            Frame,
            Material,
            ZPlot,
            Draw,
        }

        #region クラスメンバ
        //========================================
        //　クラスメンバ
        //========================================
        public Matrix WorldMatrix = Matrix.Identity;

        /// <summary>
        /// Filled by FromEffect from GetSystemParameter; a null result also sets
        /// IsDefaultSystemParameter.
        /// </summary>
        public MMESystemParameter SystemParameter
        {
            get;
            private set;
        }

        /// <summary>
        /// False after construction; FromEffect only ever sets it to true, so it stays true if the
        /// same instance later loads an effect that does declare a system parameter.
        /// </summary>
        public bool IsDefaultSystemParameter
        {
            get;
            private set;
        }

        /// <summary>
        /// Holds the per-frame fixed values that the Frame branch of UpdateParameter writes and
        /// that SetFrameParameter copies; the material flags (spadd, subtex, vcol, use_texture,
        /// use_spheremap, use_subtexture) come from Material instead.
        /// </summary>
        public MMEEffectFixParameterObject FixParameter
        {
            get;
            set;
        }

        /// <summary>
        /// Source for the Material branch of UpdateParameter; UpdateParameter_Shadow ignores its
        /// colours and writes constant ones instead.
        /// </summary>
        public MMEEffectMaterialObject Material
        {
            get;
            set;
        }

        /// <summary>
        /// Read by the Material branch whenever a morph array is non-empty, but only Material is
        /// null-checked there, so this must be non-null whenever the effect declares material morph
        /// semantics.
        /// </summary>
        public MMEEffectMaterialMorphObject MaterialMorph
        {
            get;
            set;
        }

        /// <summary>
        /// Supplies view and projection matrices, position, direction and viewport size; the Frame
        /// branch and UpdateParameter_GeometryMatrix skip camera values entirely when this is null.
        /// </summary>
        public MMEEffectCameraObject Camera
        {
            get;
            set;
        }

        /// <summary>
        /// Supplies light matrices, position, direction and colours for the Frame branch; its
        /// matrices are fields, which is what lets them be passed by ref to the helpers.
        /// </summary>
        public MMEEffectLightObject Light
        {
            get;
            set;
        }

        /// <summary>
        /// Supplies total and elapsed time; the Frame branch writes both only when this object
        /// exists.
        /// </summary>
        public MMEEffectTimeObject Time
        {
            get;
            set;
        }

        /// <summary>
        /// Source of mouse position and button states for the Frame branch.
        /// </summary>
        public MMEEffectMouseObject Mouse
        {
            get;
            set;
        }

        /// <summary>
        /// True when at least one of the four mouse semantics matched any parameter in FromEffect.
        /// </summary>
        public bool EnableMouse
        {
            get;
            private set;
        }

        /// <summary>
        /// Written to the effect in every Frame update, once per entry that has both a texture and
        /// a handle.
        /// </summary>
        public MMEGenerateTexture[] GenerateTextures
        {
            get;
            set;
        }

        /// <summary>
        /// Bound the same way as GenerateTextures in the Frame branch: only entries with both a
        /// texture and a handle are set.
        /// </summary>
        public MMEAnimatedTexture[] AnimatedTextures
        {
            get;
            set;
        }

        /// <summary>
        /// Handed to each technique's script controller at the end of FromEffect together with
        /// DepthStencils, and bound to the effect by UpdateParameter_RenderTarget.
        /// </summary>
        public MMERenderTarget[] RenderTargets
        {
            get;
            set;
        }

        /// <summary>
        /// Bound by UpdateParameter_RenderTarget through GetDepthStencil, and also passed to
        /// technique script controllers in FromEffect.
        /// </summary>
        public MMEDepthStencilTarget[] DepthStencils
        {
            get;
            set;
        }

        /// <summary>
        /// Filled from the OFFSCREENRENDERTARGET semantic; null when the enumeration itself returns
        /// null.
        /// </summary>
        public MMEOffscreenRenderTarget[] OffscreenRenderTargets
        {
            get;
            set;
        }

        /// <summary>
        /// Its Map is written by the ZPlot branch of UpdateParameter without a null check on this
        /// object.
        /// </summary>
        public MMEEffectZPlotObject ZPlot
        {
            get;
            set;
        }

        //========================================
        //　固定値パラメータ★
        //========================================
        private MMEFixParameter m_fix_parthf { get; set; } //! 視線が正面を向いている時（奥向き）の捕捉
        /// <summary>
        /// Written in the Material branch from Material.AddSphere, while the neighbouring parthf,
        /// transp, use_toon and opadd come from FixParameter in the Frame branch.
        /// </summary>
        private MMEFixParameter m_fix_spadd { get; set; } //! スフィアマップ加算合成
        private MMEFixParameter m_fix_transp { get; set; } //! 半透明指定値
        private MMEFixParameter m_fix_use_texture { get; set; } //! テクスチャ使用斑
        private MMEFixParameter m_fix_use_spheremap { get; set; } //! スフィアマップ使用斑
        private MMEFixParameter m_fix_use_toon { get; set; } //! トゥーン使用斑
        private MMEFixParameter m_fix_opadd { get; set; } //! 透過オブジェ白飛び回避彩度//0.0~1.0
        private MMEFixParameter m_fix_VertexCount { get; set; } //! 頂点数
        private MMEFixParameter m_fix_SubsetCount { get; set; } //! 材質数
        private MMEFixParameter m_fix_subtex { get; set; } //! サブテクスチャの有無返還値
        /// <summary>
        /// Receives the same Material.SubTex value as m_fix_subtex, so an effect using either
        /// semantic sees identical data.
        /// </summary>
        private MMEFixParameter m_fix_use_subtexture { get; set; } //! サブテクスチャ有無（旧タグ）
        private MMEFixParameter m_fix_vcol { get; set; } //! 頂点カラーの有無

        //========================================
        //　ジオメトリ系外部パラメータ★
        //========================================
        private MMEGeometryParameter[] m_geo_World { get; set; } //! カメラウエルド行列
        /// <summary>
        /// Each geometry array holds every parameter of one semantic whose GeometryObject is Camera
        /// or Light, or null when none exist; camera entries are written through
        /// SetMatrixToGeometryArray.
        /// </summary>
        private MMEGeometryParameter[] m_geo_View { get; set; } //! ビュー行列
        private MMEGeometryParameter[] m_geo_Proj { get; set; } //! 射影行列
        private MMEGeometryParameter[] m_geo_WorldView { get; set; } //! ワールドビュー行列
        private MMEGeometryParameter[] m_geo_ViewProj { get; set; } //! ビュー射影行列
        private MMEGeometryParameter[] m_geo_WorldViewProj { get; set; } //! ワールドビュー射影行列
        /// <summary>
        /// Receives the same WorldMatrix as the camera-side world array; only view and projection
        /// differ between camera and light.
        /// </summary>
        private MMEGeometryParameter[] m_geo_World_light { get; set; } //! 光源場ウエルド行列
        /// <summary>
        /// Light-side matrices are written in the Frame branch through SetMatrixToArray, which
        /// calls SetMatrix without the extra true argument that the camera-side path passes.
        /// </summary>
        private MMEGeometryParameter[] m_geo_View_light { get; set; } //! 光源場ビュー行列
        private MMEGeometryParameter[] m_geo_Proj_light { get; set; } //! 光源場射影行列
        private MMEGeometryParameter[] m_geo_WorldView_light { get; set; } //! 光源場ワールドビュー行列
        private MMEGeometryParameter[] m_geo_ViewProj_light { get; set; } //! 光源場ビュー射影行列
        private MMEGeometryParameter[] m_geo_WorldViewProj_light { get; set; } //! 光源場ワールドビュー射影行列
        /// <summary>
        /// Position and direction arrays are written as vectors from Camera and Light in the Frame
        /// branch, not as matrices.
        /// </summary>
        private MMEGeometryParameter[] m_cameraPos { get; set; } //! カメラの座標
        private MMEGeometryParameter[] m_cameraDir { get; set; } //! カメラの視線方向ベクトル
        private MMEGeometryParameter[] m_lightPos { get; set; } //! 光源の座標
        private MMEGeometryParameter[] m_lightDir { get; set; } //! 光源の視線方向ベクトル

        //========================================
        //　色情報系外部パラメータ★
        //========================================
        private MMEColorParameter[] m_material_Diffuse { get; set; } //! 拡散色
        /// <summary>
        /// Colour arrays with ColorType.Geometry are filled from Material in the Material branch;
        /// UpdateParameter_Shadow overwrites diffuse, ambient, emissive and specular with
        /// constants.
        /// </summary>
        private MMEColorParameter[] m_material_Ambient { get; set; } //! 環境色
        private MMEColorParameter[] m_material_Emissive { get; set; } //! 自己発光色
        private MMEColorParameter[] m_material_Specular { get; set; } //! スペキュラ色
        /// <summary>
        /// A scalar, so it is written through SetValueToArray rather than a vector helper.
        /// </summary>
        private MMEColorParameter[] m_material_SpecularPower { get; set; } //! スペキュラ強度
        /// <summary>
        /// Toon colour, edge colour and edge size are matched with ColorType.Other, not Geometry,
        /// yet they are still fed from Material.
        /// </summary>
        private MMEColorParameter[] m_material_ToonColor { get; set; } //! トゥーン色
        private MMEColorParameter[] m_material_EdgeColor { get; set; } //! エッジ色
        /// <summary>
        /// Written as a single value from Material.EdgeSize via SetValueToArray.
        /// </summary>
        private MMEColorParameter[] m_material_EdgeSize { get; set; } //! エッジサイズ
        /// <summary>
        /// Light colour arrays are matched with ColorType.Light and written in the Frame branch,
        /// not the Material branch.
        /// </summary>
        private MMEColorParameter[] m_light_Diffuse { get; set; } //! 拡散色
        private MMEColorParameter[] m_light_Ambient { get; set; } //! 環境色
        private MMEColorParameter[] m_light_Specular { get; set; } //! スペキュラ色
        /// <summary>
        /// Matched with ColorType.Other but written from Light.GroundShadow in the Frame branch.
        /// </summary>
        private MMEColorParameter[] m_light_GroundShadow { get; set; } //! 地面影の色

        /// <summary>
        /// Material textures are pushed in the Material branch, each array through
        /// SetTextureToArray.
        /// </summary>
        private MMEMaterialTexture[] m_tex_material { get; set; } //! テクスチャパラメータ
        private MMEMaterialTexture[] m_tex_sphere { get; set; } //! スフィアパラメータ
        private MMEMaterialTexture[] m_tex_toon { get; set; } //! トゥーンテクスチャ
        /// <summary>
        /// Both toon arrays receive Material.ToonMap, so an effect may use either semantic and get
        /// the same texture.
        /// </summary>
        private MMEMaterialTexture[] m_tex_toon2 { get; set; } //! トゥーンパラメータ（セマンティック違い）

        /// <summary>
        /// Morph arrays take every parameter of their semantic without any type filter, and are
        /// written from MaterialMorph.
        /// </summary>
        private MMEMaterialMorph[] m_material_morph_tex_add { get; set; } //! テクスチャ加算モーフ値
        private MMEMaterialMorph[] m_material_morph_tex_mul { get; set; } //! テクスチャ乗算モーフ値
        private MMEMaterialMorph[] m_material_morph_sphere_add { get; set; } //! スフィアマップ加算値
        private MMEMaterialMorph[] m_material_morph_sphere_mul { get; set; } //! スフィアマップ乗算値

        /// <summary>
        /// Written from Camera.ViewportSize through UpdateParameter_Viewport.
        /// </summary>
        private MMEScreenParameter[] m_viewport { get; set; } //! ビューポートピクセルサイズ
        private MMETimeParameter[] m_time { get; set; } //! アニメーション開始からの経過時間(秒)
        private MMETimeParameter[] m_elapsedTime { get; set; } //! 前回の描画からの経過時間(秒)
        /// <summary>
        /// Unlike the other arrays this one is never turned into null when empty;
        /// UpdateParameter_CtrlObject tests both null and zero length.
        /// </summary>
        private MMECtrlObject[] m_ctrl { get; set; }  //! 操作物パラメータ
        /// <summary>
        /// Mouse position is written as a vector; the three button arrays are written through
        /// SetMouseStateToArray.
        /// </summary>
        private MMEMouseParameter[] m_mousePos { get; set; }  //! マウスの座標
        private MMEMouseParameter[] m_mouseLeft { get; set; }  //! マウスの左ボタン
        private MMEMouseParameter[] m_mouseRight { get; set; }  //! マウスの右ボタン
        private MMEMouseParameter[] m_mouseMiddle { get; set; }  //! マウスの中央ボタン

        /// <summary>
        /// Filled from the ZPLOT semantic and bound to ZPlot.Map in the ZPlot branch.
        /// </summary>
        private MMEZPlotTexture[] m_tex_zplot { get; set; }
        #endregion

        #region 初期生成処理
        //========================================
        //　初期生成処理
        //========================================
        public MMEEffectObject()
        {
            // Starts false; FromEffect can only raise it.
            this.IsDefaultSystemParameter = false;

            // Every state object is created up front, so the null checks in UpdateParameter pass
            // unless a caller replaces one with null through its public setter.
            this.FixParameter = new MMEEffectFixParameterObject();
            this.Material = new MMEEffectMaterialObject();
            this.MaterialMorph = new MMEEffectMaterialMorphObject();
            this.Camera = new MMEEffectCameraObject();
            this.Light = new MMEEffectLightObject();
            this.Time = new MMEEffectTimeObject();
            this.Mouse = new MMEEffectMouseObject();
            this.ZPlot = new MMEEffectZPlotObject();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the state objects exist before
        /// FromEffect resolves the parameters.
        /// </summary>
        public MMEEffectObject(Effect ef)
            : this()
        {
            this.FromEffect(ef);
        }

        /// <summary>
        /// base.FromEffect runs before any lookup here. The rest of the method rebuilds every
        /// parameter array from the new effect, so calling it again replaces all earlier handles.
        /// </summary>
        public override void FromEffect(Effect ef)
        {
            base.FromEffect(ef);
            this.SystemParameter = this.GetSystemParameter();
            // A null system parameter is recorded only as a flag; SystemParameter itself stays
            // null.
            if (this.SystemParameter == null)
            {
                this.IsDefaultSystemParameter = true;
            }

            // Each fixed parameter is a single object that may be null; every later write checks
            // for null before calling SetValue.
            this.m_fix_parthf = this.GetFixParameter(MMEFixParameter.FixParameterType.parthf);
            this.m_fix_spadd = this.GetFixParameter(MMEFixParameter.FixParameterType.spadd);
            this.m_fix_transp = this.GetFixParameter(MMEFixParameter.FixParameterType.transp);
            this.m_fix_use_texture = this.GetFixParameter(MMEFixParameter.FixParameterType.use_texture);
            this.m_fix_use_spheremap = this.GetFixParameter(MMEFixParameter.FixParameterType.use_spheremap);
            this.m_fix_use_toon = this.GetFixParameter(MMEFixParameter.FixParameterType.use_toon);
            this.m_fix_opadd = this.GetFixParameter(MMEFixParameter.FixParameterType.opadd);
            this.m_fix_VertexCount = this.GetFixParameter(MMEFixParameter.FixParameterType.VertexCount);
            this.m_fix_SubsetCount = this.GetFixParameter(MMEFixParameter.FixParameterType.SubsetCount);
            this.m_fix_subtex = this.GetFixParameter(MMEFixParameter.FixParameterType.subtex);
            this.m_fix_vcol = this.GetFixParameter(MMEFixParameter.FixParameterType.vcol);
            this.m_fix_use_subtexture = this.GetFixParameter(MMEFixParameter.FixParameterType.use_subtexture);

            // Filters one semantic down to a camera or light subset. It returns null both when the
            // enumeration is null and when nothing matches. For example, an effect with one camera
            // and one light WORLDVIEWPROJECTION parameter gives a one-element array for each call.
            Func<MMEGeometryParameter.Semantics, MMEGeometryParameter.GeometryType, MMEGeometryParameter[]> gg = 
                (MMEGeometryParameter.Semantics sem, MMEGeometryParameter.GeometryType gt) =>
            {
                List<MMEGeometryParameter> list = null;
                IEnumerable<MMEGeometryParameter> ls = this.EnumGeometryParameter(sem);
                if (ls != null)
                {
                    list = new List<MMEGeometryParameter>();
                    foreach(MMEGeometryParameter geo in ls)
                    {
                        if(geo.GeometryObject == gt)
                        {
                            list.Add(geo);
                        }
                    }
                    // Collapsing an empty list to null means an absent semantic and a present but
                    // non-matching one look the same to callers.
                    if(list.Count <= 0) list = null;
                }
                if (list != null) return list.ToArray();
                return null;
            };
            // One call per semantic and object type; the camera and light variants of each
            // semantic end up in separate arrays.
            this.m_geo_World = gg(MMEGeometryParameter.Semantics.WORLD, MMEGeometryParameter.GeometryType.Camera);
            this.m_geo_World_light = gg(MMEGeometryParameter.Semantics.WORLD, MMEGeometryParameter.GeometryType.Light);
            this.m_geo_View = gg(MMEGeometryParameter.Semantics.VIEW, MMEGeometryParameter.GeometryType.Camera);
            this.m_geo_View_light = gg(MMEGeometryParameter.Semantics.VIEW, MMEGeometryParameter.GeometryType.Light);
            this.m_geo_Proj = gg(MMEGeometryParameter.Semantics.PROJECTION, MMEGeometryParameter.GeometryType.Camera);
            this.m_geo_Proj_light = gg(MMEGeometryParameter.Semantics.PROJECTION, MMEGeometryParameter.GeometryType.Light);
            this.m_geo_WorldView = gg(MMEGeometryParameter.Semantics.WORLDVIEW, MMEGeometryParameter.GeometryType.Camera);
            this.m_geo_WorldView_light = gg(MMEGeometryParameter.Semantics.WORLDVIEW, MMEGeometryParameter.GeometryType.Light);
            this.m_geo_ViewProj = gg(MMEGeometryParameter.Semantics.VIEWPROJECTION, MMEGeometryParameter.GeometryType.Camera);
            this.m_geo_ViewProj_light = gg(MMEGeometryParameter.Semantics.VIEWPROJECTION, MMEGeometryParameter.GeometryType.Light);
            this.m_geo_WorldViewProj = gg(MMEGeometryParameter.Semantics.WORLDVIEWPROJECTION, MMEGeometryParameter.GeometryType.Camera);
            this.m_geo_WorldViewProj_light = gg(MMEGeometryParameter.Semantics.WORLDVIEWPROJECTION, MMEGeometryParameter.GeometryType.Light);
            this.m_cameraPos = gg(MMEGeometryParameter.Semantics.POSITION, MMEGeometryParameter.GeometryType.Camera);
            this.m_lightPos = gg(MMEGeometryParameter.Semantics.POSITION, MMEGeometryParameter.GeometryType.Light);
            this.m_cameraDir = gg(MMEGeometryParameter.Semantics.DIRECTION, MMEGeometryParameter.GeometryType.Camera);
            this.m_lightDir = gg(MMEGeometryParameter.Semantics.DIRECTION, MMEGeometryParameter.GeometryType.Light);

            // Same pattern as gg, keyed on ColorObject; it returns null for both a missing
            // semantic and a match count of zero.
            Func<MMEColorParameter.Semantics, MMEColorParameter.ColorType, MMEColorParameter[]> cc =
                (MMEColorParameter.Semantics sem, MMEColorParameter.ColorType ct) =>
                {
                    List<MMEColorParameter> list = null;
                    IEnumerable<MMEColorParameter> ls = this.EnumColorParameter(sem);
                    if (ls != null)
                    {
                        list = new List<MMEColorParameter>();
                        foreach (MMEColorParameter c in ls)
                        {
                            if (c.ColorObject == ct)
                            {
                                list.Add(c);
                            }
                        }
                        if (list.Count <= 0) list = null;
                    }
                    if (list != null) return list.ToArray();
                    return null;
                };
            // Material colours use ColorType.Geometry, light colours use Light, and ground shadow,
            // toon and edge values use Other, which is what routes each to its update branch.
            this.m_material_Diffuse = cc(MMEColorParameter.Semantics.DIFFUSE, MMEColorParameter.ColorType.Geometry);
            this.m_material_Ambient = cc(MMEColorParameter.Semantics.AMBIENT, MMEColorParameter.ColorType.Geometry);
            this.m_material_Emissive = cc(MMEColorParameter.Semantics.EMISSIVE, MMEColorParameter.ColorType.Geometry);
            this.m_material_Specular = cc(MMEColorParameter.Semantics.SPECULAR, MMEColorParameter.ColorType.Geometry);
            this.m_material_SpecularPower = cc(MMEColorParameter.Semantics.SPECULARPOWER, MMEColorParameter.ColorType.Geometry);
            this.m_light_Diffuse = cc(MMEColorParameter.Semantics.DIFFUSE, MMEColorParameter.ColorType.Light);
            this.m_light_Ambient = cc(MMEColorParameter.Semantics.AMBIENT, MMEColorParameter.ColorType.Light);
            this.m_light_Specular = cc(MMEColorParameter.Semantics.SPECULAR, MMEColorParameter.ColorType.Light);
            this.m_light_GroundShadow = cc(MMEColorParameter.Semantics.GROUNDSHADOWCOLOR, MMEColorParameter.ColorType.Other);
            this.m_material_ToonColor = cc(MMEColorParameter.Semantics.TOONCOLOR, MMEColorParameter.ColorType.Other);
            this.m_material_EdgeColor = cc(MMEColorParameter.Semantics.EDGECOLOR, MMEColorParameter.ColorType.Other);
            this.m_material_EdgeSize = cc(MMEColorParameter.Semantics.EDGESIZE, MMEColorParameter.ColorType.Other);

            // Copies the whole enumeration with no filter, returning null instead of an empty
            // array.
            Func<MMEMaterialMorph.Semantics, MMEMaterialMorph[]> mm =
                (MMEMaterialMorph.Semantics sem) =>
                {
                    List<MMEMaterialMorph> list = null;
                    IEnumerable<MMEMaterialMorph> ls = this.EnumMaterialMorph(sem);
                    if (ls != null)
                    {
                        list = new List<MMEMaterialMorph>();
                        foreach (MMEMaterialMorph m in ls)
                        {
                            list.Add(m);
                        }
                        if (list.Count <= 0) list = null;
                    }
                    if (list != null) return list.ToArray();
                    return null;
                };
            this.m_material_morph_tex_add = mm(MMEMaterialMorph.Semantics.ADDINGTEXTURE);
            this.m_material_morph_tex_mul = mm(MMEMaterialMorph.Semantics.MULTIPLYINGTEXTURE);
            this.m_material_morph_sphere_add = mm(MMEMaterialMorph.Semantics.ADDINGSPHERETEXTURE);
            this.m_material_morph_sphere_mul = mm(MMEMaterialMorph.Semantics.MULTIPLYINGSPHERETEXTURE);

            // Same null-for-empty pattern for material texture semantics.
            Func<MMEMaterialTexture.Semantics, MMEMaterialTexture[]> tt =
                (MMEMaterialTexture.Semantics sem) =>
                {
                    List<MMEMaterialTexture> list = null;
                    IEnumerable<MMEMaterialTexture> ls = this.EnumMaterialTexture(sem);
                    if (ls != null)
                    {
                        list = new List<MMEMaterialTexture>();
                        foreach (MMEMaterialTexture t in ls)
                        {
                            list.Add(t);
                        }
                        if (list.Count <= 0) list = null;
                    }
                    if (list != null) return list.ToArray();
                    return null;
                };
            this.m_tex_material = tt(MMEMaterialTexture.Semantics.MATERIALTEXTURE);
            this.m_tex_sphere = tt(MMEMaterialTexture.Semantics.MATERIALSPHEREMAP);
            this.m_tex_toon = tt(MMEMaterialTexture.Semantics.MATERIALTOONMAP);
            this.m_tex_toon2 = tt(MMEMaterialTexture.Semantics.MATERIALTOONTEXTURE);

            // Written inline rather than through a lambda, but with the same outcome: null when
            // the enumeration is null or empty.
            IEnumerable<MMEScreenParameter> v = this.EnumScreenParameter(MMEScreenParameter.Semantics.VIEWPORTPIXELSIZE);
            this.m_viewport = null;
            if (v != null)
            {
                List<MMEScreenParameter> list = new List<MMEScreenParameter>();
                foreach (MMEScreenParameter p in v)
                {
                    list.Add(p);
                }
                if (list.Count <= 0)
                {
                    this.m_viewport = null;
                }
                else
                {
                    this.m_viewport = list.ToArray();
                }
            }

            // Same null-for-empty pattern for time semantics; TIME and ELAPSEDTIME get separate
            // arrays.
            Func<MMETimeParameter.Semantics, MMETimeParameter[]> tm =
                (MMETimeParameter.Semantics sem) =>
                {
                    List<MMETimeParameter> list = null;
                    IEnumerable<MMETimeParameter> ls = this.EnumTimeParameter(sem);
                    if (ls != null)
                    {
                        list = new List<MMETimeParameter>();
                        foreach(MMETimeParameter t in ls)
                        {
                            list.Add(t);
                        }
                        if (list.Count <= 0) list = null;
                    }
                    if (list != null) return list.ToArray();
                    return null;
                };
            this.m_time = tm(MMETimeParameter.Semantics.TIME);
            this.m_elapsedTime = tm(MMETimeParameter.Semantics.ELAPSEDTIME);

            // Takes ToArray directly with no null test, so an effect without control objects gives
            // an empty array rather than null.
            this.m_ctrl = this.EnumCtrlObject(MMECtrlObject.Semantics.CONTROLOBJECT).ToArray();

            // Captured by the lambda below and set to true inside it; the four calls then leave it
            // true if any one semantic matched.
            bool enableMouse = false;
            Func<MMEMouseParameter.Semantics, MMEMouseParameter[]> ms =
                (MMEMouseParameter.Semantics sem) =>
                {
                    List<MMEMouseParameter> list = null;
                    IEnumerable<MMEMouseParameter> ls = this.EnumMouseParameter(sem);
                    if (ls != null)
                    {
                        list = new List<MMEMouseParameter>();
                        foreach (MMEMouseParameter t in ls)
                        {
                            list.Add(t);
                        }
                        // The flag is raised only when at least one parameter was collected, so a
                        // semantic whose enumeration is non-null but empty does not enable mouse
                        // input.
                        if (list.Count <= 0) list = null;
                        else enableMouse = true;
                    }
                    if (list != null) return list.ToArray();
                    return null;
                };
            this.m_mousePos = ms(MMEMouseParameter.Semantics.MOUSEPOSITION);
            this.m_mouseLeft = ms(MMEMouseParameter.Semantics.LEFTMOUSEDOWN);
            this.m_mouseRight = ms(MMEMouseParameter.Semantics.RIGHTMOUSEDOWN);
            this.m_mouseMiddle = ms(MMEMouseParameter.Semantics.MIDDLEMOUSEDOWN);
            // Stored only after all four mouse lookups so it reflects all of them together.
            this.EnableMouse = enableMouse;

            // ToArray may give an empty array here, which the Frame loop simply iterates zero
            // times.
            IEnumerable<MMEGenerateTexture> g = this.EnumGenerateTexture();
            this.GenerateTextures = null;
            if (g != null)
            {
                this.GenerateTextures = g.ToArray();
            }

            IEnumerable<MMEAnimatedTexture> a = this.EnumAnimatedTexture(MMEAnimatedTexture.Semantics.ANIMATEDTEXTURE);
            this.AnimatedTextures = null;
            if (a != null)
            {
                this.AnimatedTextures = a.ToArray();
            }

            // RenderTargets and DepthStencils must be assigned before the technique loop at the
            // end of this method, which hands them on.
            IEnumerable<MMERenderTarget> r = this.EnumRenderTarget(MMERenderTarget.Semantics.RENDERCOLORTARGET);
            this.RenderTargets = null;
            if (r != null)
            {
                this.RenderTargets  = r.ToArray();
            }

            IEnumerable<MMEDepthStencilTarget> d = this.EnumDepthStencilTarget(MMEDepthStencilTarget.Semantics.RENDERDEPTHSTENCILTARGET);
            this.DepthStencils = null;
            if (d != null)
            {
                this.DepthStencils = d.ToArray();
            }

            IEnumerable<MMEOffscreenRenderTarget> o = this.EnumOffscreenRenderTarget(MMEOffscreenRenderTarget.Semantics.OFFSCREENRENDERTARGET);
            this.OffscreenRenderTargets = null;
            if (o != null)
            {
                this.OffscreenRenderTargets = o.ToArray();
            }

            // Same null-for-empty pattern for z-plot texture semantics.
            Func<MMEZPlotTexture.Semantics, MMEZPlotTexture[]> zt =
                (MMEZPlotTexture.Semantics sem) =>
                {
                    List<MMEZPlotTexture> list = null;
                    IEnumerable<MMEZPlotTexture> ls = this.EnumZPlotTexture(sem);
                    if (ls != null)
                    {
                        list = new List<MMEZPlotTexture>();
                        foreach (MMEZPlotTexture t in ls)
                        {
                            list.Add(t);
                        }
                        if (list.Count <= 0) list = null;
                    }
                    if (list != null) return list.ToArray();
                    return null;
                };
            this.m_tex_zplot = zt(MMEZPlotTexture.Semantics.ZPLOT);

            // Runs last so each technique's script controller gets the arrays just built from this
            // effect; techniques without a script controller are skipped.
            foreach (MMETechnique tech in this.TecList)
            {
                if (tech.ScriptCtrl != null)
                {
                    tech.ScriptCtrl.SetRenderTargetObject(this.RenderTargets, this.DepthStencils);
                }
            }
        }
        #endregion

        /// <summary>
        /// Copies only the per-frame fields listed below from obj and writes nothing to the effect;
        /// a later UpdateParameter(UpdateType.Frame) is what pushes them. Material, morph and
        /// texture state are not copied.
        /// </summary>
        public void SetFrameParameter(MMEEffectObject obj)
        {
            // FixParameter fields are copied individually, so this instance keeps its own
            // FixParameter object; material flags such as spadd are left untouched.
            if (this.FixParameter != null && obj.FixParameter != null)
            {
                this.FixParameter.parthf = obj.FixParameter.parthf;
                this.FixParameter.transp = obj.FixParameter.transp;
                this.FixParameter.use_toon = obj.FixParameter.use_toon;
                this.FixParameter.opadd = obj.FixParameter.opadd;
                this.FixParameter.VertexCount = obj.FixParameter.VertexCount;
                this.FixParameter.SubsetCount = obj.FixParameter.SubsetCount;
            }

            // Copied without any null check on obj, so obj must be non-null.
            this.WorldMatrix = obj.WorldMatrix;

            // Each group is copied only when both sides have the state object; otherwise this
            // instance keeps its previous values for that group.
            if (this.Camera != null && obj.Camera != null)
            {
                this.Camera.ViewMatrix = obj.Camera.ViewMatrix;
                this.Camera.ProjMatrix = obj.Camera.ProjMatrix;
                this.Camera.CameraPosition = obj.Camera.CameraPosition;
                this.Camera.CameraDirection = obj.Camera.CameraDirection;
                this.Camera.ViewportSize = obj.Camera.ViewportSize;
            }

            // Copies both matrices and colours, so a light change on obj fully reaches this
            // instance after the next Frame update.
            if (this.Light != null && obj.Light != null)
            {
                this.Light.LightViewMatrix = obj.Light.LightViewMatrix;
                this.Light.LightProjMatrix = obj.Light.LightProjMatrix;
                this.Light.LightPosition = obj.Light.LightPosition;
                this.Light.LightDirection = obj.Light.LightDirection;
                this.Light.Diffuse = obj.Light.Diffuse;
                this.Light.Ambient = obj.Light.Ambient;
                this.Light.Specular = obj.Light.Specular;
                this.Light.GroundShadow = obj.Light.GroundShadow;
            }

            if (this.Time != null && obj.Time != null)
            {
                this.Time.Time = obj.Time.Time;
                this.Time.ElapsedTime = obj.Time.ElapsedTime;
            }

            if (this.Mouse != null && obj.Mouse != null)
            {
                this.Mouse.Position = obj.Mouse.Position;
                this.Mouse.LeftButtonState = obj.Mouse.LeftButtonState;
                this.Mouse.RightButtonState = obj.Mouse.RightButtonState;
                this.Mouse.MiddleButtonState = obj.Mouse.MiddleButtonState;
            }
        }

        /// <summary>
        /// Writes one group of state into the effect, chosen by type. Each array is tested with
        /// IsNotNullArray first, because the Set helpers iterate without checking for null.
        /// </summary>
        public void UpdateParameter(UpdateType type)
        {
            // Material branch: colours, textures, morph vectors and material flags, all read from
            // Material and MaterialMorph.
            if(type == UpdateType.Material)
            {
                if(this.Material != null)
                {
                    // Material.Diffuse is written through whichever SetVectorToArray overload
                    // matches its declared vector width.
                    if(this.IsNotNullArray<MMEColorParameter>(this.m_material_Diffuse))
                    {
                        this.SetVectorToArray(this.m_material_Diffuse, this.Material.Diffuse);
                    }
                    if (this.IsNotNullArray<MMEColorParameter>(this.m_material_Ambient))
                    {
                        this.SetVectorToArray(this.m_material_Ambient, this.Material.Ambient);
                    }
                    if (this.IsNotNullArray<MMEColorParameter>(this.m_material_Emissive))
                    {
                        this.SetVectorToArray(this.m_material_Emissive, this.Material.Emissive);
                    }
                    if (this.IsNotNullArray<MMEColorParameter>(this.m_material_Specular))
                    {
                        this.SetVectorToArray(this.m_material_Specular, this.Material.Specular);
                    }
                    if (this.IsNotNullArray<MMEColorParameter>(this.m_material_SpecularPower))
                    {
                        // Specular power and edge size are scalar values, so they go through
                        // SetValueToArray.
                        this.SetValueToArray(this.m_material_SpecularPower, this.Material.SpecularPower);
                    }
                    if (this.IsNotNullArray<MMEColorParameter>(this.m_material_ToonColor))
                    {
                        this.SetVectorToArray(this.m_material_ToonColor, this.Material.ToonColor);
                    }
                    if (this.IsNotNullArray<MMEColorParameter>(this.m_material_EdgeColor))
                    {
                        this.SetVectorToArray(this.m_material_EdgeColor, this.Material.EdgeColor);
                    }
                    if (this.IsNotNullArray<MMEColorParameter>(this.m_material_EdgeSize))
                    {
                        this.SetValueToArray(this.m_material_EdgeSize, this.Material.EdgeSize);
                    }

                    if (this.IsNotNullArray<MMEMaterialTexture>(this.m_tex_material))
                    {
                        this.SetTextureToArray(this.m_tex_material, this.Material.Tex);
                    }
                    if (this.IsNotNullArray<MMEMaterialTexture>(this.m_tex_sphere))
                    {
                        this.SetTextureToArray(this.m_tex_sphere, this.Material.SphereMap);
                    }
                    if (this.IsNotNullArray<MMEMaterialTexture>(this.m_tex_toon))
                    {
                        this.SetTextureToArray(this.m_tex_toon, this.Material.ToonMap);
                    }
                    // The second toon semantic receives the same ToonMap as m_tex_toon.
                    if (this.IsNotNullArray<MMEMaterialTexture>(this.m_tex_toon2))
                    {
                        this.SetTextureToArray(this.m_tex_toon2, this.Material.ToonMap);
                    }

                    // MaterialMorph is dereferenced here without its own null check; only Material
                    // was checked above.
                    if (this.IsNotNullArray<MMEMaterialMorph>(this.m_material_morph_tex_add))
                    {
                        this.SetVectorToArray(this.m_material_morph_tex_add, this.MaterialMorph.AddTex);
                    }
                    if (this.IsNotNullArray<MMEMaterialMorph>(this.m_material_morph_tex_mul))
                    {
                        this.SetVectorToArray(this.m_material_morph_tex_mul, this.MaterialMorph.MulTex);
                    }
                    if (this.IsNotNullArray<MMEMaterialMorph>(this.m_material_morph_sphere_add))
                    {
                        this.SetVectorToArray(this.m_material_morph_sphere_add, this.MaterialMorph.AddSphere);
                    }
                    if (this.IsNotNullArray<MMEMaterialMorph>(this.m_material_morph_sphere_mul))
                    {
                        this.SetVectorToArray(this.m_material_morph_sphere_mul, this.MaterialMorph.MulSphere);
                    }

                    // Material flags are single fixed parameters, so they are null-checked
                    // directly rather than through IsNotNullArray.
                    if (this.m_fix_spadd != null)
                    {
                        this.m_fix_spadd.SetValue(this.Material.AddSphere);
                    }
                    if (this.m_fix_subtex != null)
                    {
                        this.m_fix_subtex.SetValue(this.Material.SubTex);
                    }
                    if (this.m_fix_vcol != null)
                    {
                        this.m_fix_vcol.SetValue(this.Material.VertexColor);
                    }

                    if (this.m_fix_use_texture != null)
                    {
                        this.m_fix_use_texture.SetValue(this.Material.EnableTex);
                    }
                    if (this.m_fix_use_spheremap != null)
                    {
                        this.m_fix_use_spheremap.SetValue(this.Material.EnableSphere);
                    }
                    if (this.m_fix_use_subtexture != null)
                    {
                        // Receives the same SubTex value written to m_fix_subtex above.
                        this.m_fix_use_subtexture.SetValue(this.Material.SubTex);
                    }
                }
            }
            else if(type == UpdateType.Frame)
            {
                // Frame branch: fixed values, matrices, camera, light, time, mouse and per-frame
                // textures, each guarded by its own null checks.
                if (this.FixParameter != null)
                {
                    if (this.m_fix_parthf != null)
                    {
                        this.m_fix_parthf.SetValue(this.FixParameter.parthf);
                    }
                    if (this.m_fix_transp != null)
                    {
                        this.m_fix_transp.SetValue(this.FixParameter.transp);
                    }
                    if (this.m_fix_use_toon != null)
                    {
                        this.m_fix_use_toon.SetValue(this.FixParameter.use_toon);
                    }
                    if (this.m_fix_opadd != null)
                    {
                        this.m_fix_opadd.SetValue(this.FixParameter.opadd);
                    }

                    if (this.m_fix_VertexCount != null)
                    {
                        this.m_fix_VertexCount.SetValue(this.FixParameter.VertexCount);
                    }
                    if(this.m_fix_SubsetCount != null)
                    {
                        this.m_fix_SubsetCount.SetValue(this.FixParameter.SubsetCount);
                    }
                }

                // Writes world, camera view, camera projection and their camera products first;
                // the light-side view and projection products are written further down.
                this.UpdateParameter_GeometryMatrix();

                if (this.Camera != null)
                {
                    if(this.IsNotNullArray<MMEGeometryParameter>(this.m_cameraPos))
                    {
                        this.SetVectorToArray(this.m_cameraPos, this.Camera.CameraPosition);
                    }
                    if (this.IsNotNullArray<MMEGeometryParameter>(this.m_cameraDir))
                    {
                        this.SetVectorToArray(this.m_cameraDir, this.Camera.CameraDirection);
                    }

                    // Viewport size is written only when Camera exists, since it is read from
                    // Camera.ViewportSize.
                    this.UpdateParameter_Viewport(this.Camera.ViewportSize);
                }

                // Light block: matrices go through SetMatrixToArray, vectors and colours through
                // SetVectorToArray.
                if (this.Light != null)
                {
                    if (this.IsNotNullArray<MMEGeometryParameter>(this.m_geo_View_light))
                    {
                        this.SetMatrixToArray(this.m_geo_View_light, ref this.Light.LightViewMatrix);
                    }
                    if (this.IsNotNullArray<MMEGeometryParameter>(this.m_geo_Proj_light))
                    {
                        this.SetMatrixToArray(this.m_geo_Proj_light, ref this.Light.LightProjMatrix);
                    }
                    if (this.IsNotNullArray<MMEGeometryParameter>(this.m_geo_WorldView_light))
                    {
                        // SlimDX multiplies left to right for row vectors, so world comes first.
                        // For example, a world translation of (1,0,0) with an identity light view
                        // maps the origin to (1,0,0).
                        Matrix m = this.WorldMatrix * this.Light.LightViewMatrix;
                        this.SetMatrixToArray(this.m_geo_WorldView_light, ref m);
                    }
                    if (this.IsNotNullArray<MMEGeometryParameter>(this.m_geo_ViewProj_light))
                    {
                        // View then projection, matching the camera-side ViewProj order.
                        Matrix m = this.Light.LightViewMatrix * this.Light.LightProjMatrix;
                        this.SetMatrixToArray(this.m_geo_ViewProj_light, ref m);
                    }
                    if (this.IsNotNullArray<MMEGeometryParameter>(this.m_geo_WorldViewProj_light))
                    {
                        // World, then light view, then light projection, in the same order used
                        // for the camera product.
                        Matrix m = this.WorldMatrix * this.Light.LightViewMatrix * this.Light.LightProjMatrix;
                        this.SetMatrixToArray(this.m_geo_WorldViewProj_light, ref m);
                    }
                    if (this.IsNotNullArray<MMEGeometryParameter>(this.m_lightPos))
                    {
                        this.SetVectorToArray(this.m_lightPos, this.Light.LightPosition);
                    }
                    if (this.IsNotNullArray<MMEGeometryParameter>(this.m_lightDir))
                    {
                        this.SetVectorToArray(this.m_lightDir, this.Light.LightDirection);
                    }
                    
                    // Light colours are written every Frame update from the Light object, not from
                    // Material.
                    if(this.IsNotNullArray<MMEColorParameter>(this.m_light_Diffuse))
                    {
                        this.SetVectorToArray(this.m_light_Diffuse, this.Light.Diffuse);
                    }
                    if(this.IsNotNullArray<MMEColorParameter>(this.m_light_Ambient))
                    {
                        this.SetVectorToArray(this.m_light_Ambient, this.Light.Ambient);
                    }
                    if(this.IsNotNullArray<MMEColorParameter>(this.m_light_Specular))
                    {
                        this.SetVectorToArray(this.m_light_Specular, this.Light.Specular);
                    }
                    if(this.IsNotNullArray<MMEColorParameter>(this.m_light_GroundShadow))
                    {
                        this.SetVectorToArray(this.m_light_GroundShadow, this.Light.GroundShadow);
                    }
                }

                // Both time values are scalars, so they use SetValueToArray.
                if(this.Time != null)
                {
                    if (this.IsNotNullArray<MMETimeParameter>(this.m_time))
                    {
                        this.SetValueToArray(this.m_time, this.Time.Time);
                    }
                    if (this.IsNotNullArray<MMETimeParameter>(this.m_elapsedTime))
                    {
                        this.SetValueToArray(this.m_elapsedTime, this.Time.ElapsedTime);
                    }
                }

                // Position goes through the Vector2 overload of SetVectorToArray; buttons go
                // through SetMouseStateToArray.
                if (this.Mouse != null)
                {
                    if (this.IsNotNullArray<MMEMouseParameter>(this.m_mousePos))
                    {
                        this.SetVectorToArray(this.m_mousePos, this.Mouse.Position);
                    }
                    if (this.IsNotNullArray<MMEMouseParameter>(this.m_mouseLeft))
                    {
                        this.SetMouseStateToArray(this.m_mouseLeft, this.Mouse.LeftButtonState);
                    }
                    if (this.IsNotNullArray<MMEMouseParameter>(this.m_mouseRight))
                    {
                        this.SetMouseStateToArray(this.m_mouseRight, this.Mouse.RightButtonState);
                    }
                    if (this.IsNotNullArray<MMEMouseParameter>(this.m_mouseMiddle))
                    {
                        this.SetMouseStateToArray(this.m_mouseMiddle, this.Mouse.MiddleButtonState);
                    }
                }

                // Each texture is set through its own Effect and Handle; entries lacking either
                // are skipped.
                if(this.GenerateTextures != null)
                {
                    foreach(MMEGenerateTexture g in this.GenerateTextures)
                    {
                        if (g.Texture != null && g.Handle != null)
                        {
                            g.Effect.SetTexture(g.Handle, g.Texture);
                        }
                    }
                }
                // Same binding rule as generated textures: both texture and handle must be
                // non-null.
                if (this.AnimatedTextures != null)
                {
                    foreach (MMEAnimatedTexture g in this.AnimatedTextures)
                    {
                        if (g.Texture != null && g.Handle != null)
                        {
                            g.Effect.SetTexture(g.Handle, g.Texture);
                        }
                    }
                }
            }
            else if(type == UpdateType.Draw)
            {
            }
            else if (type == UpdateType.ZPlot)
            {
                // Only the array is tested; ZPlot itself must be non-null when the effect declares
                // a ZPLOT texture.
                if (this.IsNotNullArray<MMEZPlotTexture>(this.m_tex_zplot))
                {
                    this.SetTextureToArray(this.m_tex_zplot, this.ZPlot.Map);
                }
            }
        }

        /// <summary>
        /// Public so the viewport can be refreshed on its own; the Frame branch also calls it with
        /// Camera.ViewportSize.
        /// </summary>
        public void UpdateParameter_Viewport(Vector2 size)
        {
            if (this.IsNotNullArray<MMEScreenParameter>(this.m_viewport))
            {
                this.SetVectorToArray(this.m_viewport, size);
            }
        }

        /// <summary>
        /// For each target with both texture and handle, asks the target for its texture and
        /// surface and binds only the texture; the surface is received but not used here. The two
        /// out variables are reused across both loops.
        /// </summary>
        public void UpdateParameter_RenderTarget(SDXLib.D3DManager manager)
        {
            Surface surface;
            BaseTexture texture;

            if(this.RenderTargets != null)
            {
                foreach(MMERenderTarget r in this.RenderTargets)
                {
                    if (r.Texture != null && r.Handle != null)
                    {
                        r.GetRenderTarget(manager, out texture, out surface);
                        r.Effect.SetTexture(r.Handle, texture);
                    }
                }
            }

            // Depth stencils follow the same rule as colour targets: skipped unless both texture
            // and handle are present.
            if (this.DepthStencils != null)
            {
                foreach (MMEDepthStencilTarget d in this.DepthStencils)
                {
                    if (d.Texture != null && d.Handle != null)
                    {
                        d.GetDepthStencil(manager, out texture, out surface);
                        d.Effect.SetTexture(d.Handle, texture);
                    }
                }
            }
        }

        /// <summary>
        /// Writes world, view, projection and their camera products through
        /// SetMatrixToGeometryArray. Called from the Frame branch and from UpdateParameter_Shadow.
        /// </summary>
        public void UpdateParameter_GeometryMatrix()
        {
            if (this.IsNotNullArray<MMEGeometryParameter>(this.m_geo_World))
            {
                this.SetMatrixToGeometryArray(this.m_geo_World, ref this.WorldMatrix);
            }
            // The light-side WORLD array gets the same WorldMatrix as the camera side.
            if (this.IsNotNullArray<MMEGeometryParameter>(this.m_geo_World_light))
            {
                this.SetMatrixToGeometryArray(this.m_geo_World_light, ref this.WorldMatrix);
            }
            // Without a Camera only the world matrices are written; every view and projection
            // product is skipped.
            if (this.Camera != null)
            {
                if (this.IsNotNullArray<MMEGeometryParameter>(this.m_geo_View))
                {
                    this.SetMatrixToGeometryArray(this.m_geo_View, ref this.Camera.ViewMatrix);
                }
                if (this.IsNotNullArray<MMEGeometryParameter>(this.m_geo_Proj))
                {
                    this.SetMatrixToGeometryArray(this.m_geo_Proj, ref this.Camera.ProjMatrix);
                }
                if (this.IsNotNullArray<MMEGeometryParameter>(this.m_geo_WorldView))
                {
                    // World then view, e.g. a world translation of (0,2,0) with an identity view
                    // leaves WorldView equal to that translation.
                    Matrix m = this.WorldMatrix * this.Camera.ViewMatrix;
                    this.SetMatrixToGeometryArray(this.m_geo_WorldView, ref m);
                }
                if (this.IsNotNullArray<MMEGeometryParameter>(this.m_geo_ViewProj))
                {
                    Matrix m = this.Camera.ViewMatrix * this.Camera.ProjMatrix;
                    this.SetMatrixToGeometryArray(this.m_geo_ViewProj, ref m);
                }
                if (this.IsNotNullArray<MMEGeometryParameter>(this.m_geo_WorldViewProj))
                {
                    // Full camera transform in world, view, projection order, recomputed on each
                    // call rather than cached.
                    Matrix m = this.WorldMatrix * this.Camera.ViewMatrix * this.Camera.ProjMatrix;
                    this.SetMatrixToGeometryArray(this.m_geo_WorldViewProj, ref m);
                }
            }
        }

        /// <summary>
        /// Rewrites the matrices, then replaces material colours with constants: diffuse becomes a
        /// zero Vector4, ambient (1,1,1), emissive and specular zero. Textures, light and time are
        /// untouched, and a later Material update overwrites these colours.
        /// </summary>
        public void UpdateParameter_Shadow()
        {
            this.UpdateParameter_GeometryMatrix();

            if (this.Material != null)
            {
                if (this.IsNotNullArray<MMEColorParameter>(this.m_material_Diffuse))
                {
                    // Vector4.Zero selects the four-component overload, so alpha is also written
                    // as zero.
                    this.SetVectorToArray(this.m_material_Diffuse, Vector4.Zero);
                }
                if (this.IsNotNullArray<MMEColorParameter>(this.m_material_Ambient))
                {
                    this.SetVectorToArray(this.m_material_Ambient, new Vector3(1.0f, 1.0f, 1.0f));
                }
                if (this.IsNotNullArray<MMEColorParameter>(this.m_material_Emissive))
                {
                    this.SetVectorToArray(this.m_material_Emissive, Vector3.Zero);
                }
                if (this.IsNotNullArray<MMEColorParameter>(this.m_material_Specular))
                {
                    this.SetVectorToArray(this.m_material_Specular, Vector3.Zero);
                }
            }
        }

        /// <summary>
        /// Fills each control-object parameter by its item type. Bone queries use the two callbacks
        /// keyed by c.Item; a null callback leaves a zero vector or identity matrix. Every other
        /// handled type is written as a constant.
        /// </summary>
        public void UpdateParameter_CtrlObject(Func<string, Vector3> getBonePos, Func<string, Matrix> getBoneMatrix)
        {
            // Returns early on both null and empty, since m_ctrl can be empty but not null after
            // FromEffect.
            if (this.m_ctrl == null || this.m_ctrl.Length == 0) return;
            foreach (MMECtrlObject c in this.m_ctrl)
            {
                // Item types without a case here fall through the switch and leave the parameter
                // unwritten.
                MMECtrlObject.CtrlItemType type = c.CtrlItem;
                switch (type)
                {
                    case MMECtrlObject.CtrlItemType.Other:
                        break;

                    // Both vector widths receive the same Vector3 from getBonePos; the parameter
                    // object decides how it is stored.
                    case MMECtrlObject.CtrlItemType.BonePos_V3:
                    case MMECtrlObject.CtrlItemType.BonePos_V4:
                        Vector3 v = Vector3.Zero;
                        if (getBonePos != null)
                        {
                            v = getBonePos(c.Item);
                        }
                        c.SetVector(v);
                        break;
                    // Starts from identity, so a missing callback writes an identity transform
                    // instead of a zero matrix.
                    case MMECtrlObject.CtrlItemType.BoneMatrix:
                        Matrix m = Matrix.Identity;
                        if (getBoneMatrix != null)
                        {
                            m = getBoneMatrix(c.Item);
                        }
                        c.SetMatrix(ref m);
                        break;

                    // Morph values are always written as 0 here.
                    case MMECtrlObject.CtrlItemType.Morph:
                        c.SetValue(0);
                        break;

                    // 座標フラットな値(X, Y, Z)
                    case MMECtrlObject.CtrlItemType.X:
                    case MMECtrlObject.CtrlItemType.Y:
                    case MMECtrlObject.CtrlItemType.Z:
                        c.SetValue(0);
                        break;

                    // XYZ and Rxyz are both written as a zero Vector3; the single-axis cases write
                    // 0 as a scalar.
                    case MMECtrlObject.CtrlItemType.XYZ:
                        c.SetVector(Vector3.Zero);
                        break;

                    // 回転
                    case MMECtrlObject.CtrlItemType.Rxyz:
                        c.SetVector(Vector3.Zero);
                        break;

                    case MMECtrlObject.CtrlItemType.Rx:
                    case MMECtrlObject.CtrlItemType.Ry:
                    case MMECtrlObject.CtrlItemType.Rz:
                        c.SetValue(0);
                        break;

                    // 1，ただし、配下のオブジェクトの表示がOFFの場合は0
                    case MMECtrlObject.CtrlItemType.Si:
                    case MMECtrlObject.CtrlItemType.Tr:
                        c.SetValue(1);
                        break;
                }
            }
        }

        #region サブルーチン
        //========================================
        //　局所関数
        //========================================
        private bool IsNotNullArray<T>(T[] list)
        {
            // Returns false for both null and zero length; every Set helper below relies on this
            // test being done first, because iterating a null array throws.
            if (list == null || list.Length == 0) return false;
            return true;
        }

        /// <summary>
        /// Passes the matrix by ref to each parameter; used for the light-side matrices.
        /// </summary>
        private void SetMatrixToArray<T>(T[] list, ref Matrix m) where T : MMEParameter
        {
            foreach(T p in list)
            {
                p.SetMatrix(ref m);
            }
        }

        /// <summary>
        /// Same loop as SetMatrixToArray but passes true as the second argument to SetMatrix; used
        /// for all camera-side matrices and both world arrays.
        /// </summary>
        private void SetMatrixToGeometryArray(MMEGeometryParameter[] list, ref Matrix m)
        {
            foreach (MMEGeometryParameter p in list)
            {
                p.SetMatrix(ref m, true);
            }
        }

        /// <summary>
        /// One overload per vector width, so each call site binds to the matching SetVector
        /// overload at compile time.
        /// </summary>
        private void SetVectorToArray<T>(T[] list, Vector4 v) where T : MMEParameter
        {
            foreach (T p in list)
            {
                p.SetVector(v);
            }
        }


        private void SetVectorToArray<T>(T[] list, Vector3 v) where T : MMEParameter
        {
            foreach (T p in list)
            {
                p.SetVector(v);
            }
        }

        private void SetVectorToArray<T>(T[] list, Vector2 v) where T : MMEParameter
        {
            foreach (T p in list)
            {
                p.SetVector(v);
            }
        }

        /// <summary>
        /// The struct constraint limits this to value types such as float, int and bool, as used
        /// for specular power, edge size and time.
        /// </summary>
        private void SetValueToArray<T, V>(T[] list, V val) where T : MMEParameter where V : struct
        {
            foreach (T p in list)
            {
                p.SetValue(val);
            }
        }

        /// <summary>
        /// Applies one texture to every parameter of the array, so every semantic alias gets the
        /// same texture.
        /// </summary>
        private void SetTextureToArray<T>(T[] list, Texture v) where T : MMETexture
        {
            foreach (T p in list)
            {
                p.SetTexture(v);
            }
        }
        /// <summary>
        /// Applies one button state to every mouse parameter of a semantic.
        /// </summary>
        private void SetMouseStateToArray<T>(T[] list, MMEMouseParameter.MouseState state) where T : MMEMouseParameter
        {
            foreach (T p in list)
            {
                p.SetMouseState(state);
            }
        }
        #endregion
    }
    #endregion
}
