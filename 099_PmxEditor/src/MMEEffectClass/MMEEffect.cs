using System;
using System.Linq;
using SlimDX;
using SlimDX.Direct3D9;

namespace MMEEffectClass
{
        /// <summary>
        /// Common base for every group of values passed to the shader effects; it holds no state
        /// itself.
        /// </summary>
        class MMEEffectShareObject
    {
        public MMEEffectShareObject()
        {
        }
    }

    class MMEEffectFixParameterObject : MMEEffectShareObject
    {
        public bool parthf = false;
        public bool transp = false;
        public bool use_toon=false;
        public bool opadd=false;
        public int VertexCount = 0;
        public int SubsetCount = 0;
        public MMEEffectFixParameterObject()
        {
        }
    }

    class MMEEffectCameraObject : MMEEffectShareObject
    {
        /// <summary>
        /// View and projection start as identity so an unset camera still gives a valid transform.
        /// </summary>
        public Matrix ViewMatrix = Matrix.Identity;
        public Matrix ProjMatrix = Matrix.Identity;
        public Vector3 CameraPosition = Vector3.Zero;
        public Vector3 CameraDirection = Vector3.Zero;
        public Vector2 ViewportSize = Vector2.Zero;
        public MMEEffectCameraObject()
        {
        }
    }

    class MMEEffectMaterialObject : MMEEffectShareObject
    {
        /// <summary>
        /// Tex
        /// </summary>
        public SlimDX.Direct3D9.Texture Tex { get; set; }
        public SlimDX.Direct3D9.Texture SphereMap { get; set; }
        public SlimDX.Direct3D9.Texture ToonMap { get; set; }

        public bool EnableTex { get; set; }
        public bool EnableSphere { get; set; }
        public bool EnableToon { get; set; }
        public bool AddSphere { get; set; }
        public bool SubTex { get; set; }
        public bool VertexColor { get; set; }

        public Vector4 Diffuse = Vector4.Zero;
        public Vector3 Ambient = Vector3.Zero;
        public Vector3 Emissive = Vector3.Zero;
        public Vector3 Specular = Vector3.Zero;
        public float SpecularPower = 0;
        public Vector4 ToonColor = Vector4.Zero;
        public Vector4 EdgeColor = Vector4.Zero;
        /// <summary>
        /// Edge width starts at 1 while every colour starts at zero.
        /// </summary>
        public float EdgeSize = 1.0f;

        public MMEEffectMaterialObject()
        {
        }
    }

    class MMEEffectMaterialMorphObject : MMEEffectShareObject
    {
        public MMEEffectMaterialMorphObject()
        {
            AddTex = Vector4.Zero;
            // Multiplicative factors start at 1 so an untouched morph leaves texture colour
            // unchanged; the field initializers below set 0 first and are overwritten here, so
            // removing these lines would zero the multipliers.
            MulTex = new Vector4(1, 1, 1, 1);
            AddSphere = Vector4.Zero;
            MulSphere = new Vector4(1, 1, 1, 1);
        }

        /// <summary>
        /// Additive factors start at 0, so adding them changes nothing until a morph sets them.
        /// </summary>
        public Vector4 AddTex = Vector4.Zero;
        public Vector4 MulTex = Vector4.Zero;
        public Vector4 AddSphere = Vector4.Zero;
        public Vector4 MulSphere = Vector4.Zero;
    }

    class MMEEffectLightObject : MMEEffectShareObject
    {
        public Vector3 Diffuse = Vector3.Zero;
        public Vector3 Ambient = Vector3.Zero;
        public Vector3 Specular = Vector3.Zero;

        public Matrix LightViewMatrix = Matrix.Identity;
        public Matrix LightProjMatrix = Matrix.Identity;
        public Vector3 LightPosition = Vector3.Zero;
        public Vector3 LightDirection = Vector3.Zero;
        public Vector4 GroundShadow = Vector4.Zero;
        public MMEEffectLightObject()
        {
        }
    }

    class MMEEffectTimeObject : MMEEffectShareObject
    {
        public MMEEffectTimeObject()
        {
        }
        public float Time = 0f;
        public float ElapsedTime = 0f;
    }

    class MMEEffectMouseObject : MMEEffectShareObject
    {
        public MMEEffectMouseObject()
        {
        }
        public Vector2 Position = Vector2.Zero;
        /// <summary>
        /// Button states have no initializer and so take the default value of MouseState.
        /// </summary>
        public MMEMouseParameter.MouseState LeftButtonState;
        public MMEMouseParameter.MouseState RightButtonState;
        public MMEMouseParameter.MouseState MiddleButtonState;
    }

    class MMEEffectZPlotObject : MMEEffectShareObject
    {
        public MMEEffectZPlotObject()
        {
        }
        /// <summary>
        /// Shadow depth map texture; it stays null until it is assigned.
        /// </summary>
        public SlimDX.Direct3D9.Texture Map { get; set; }
    }

    class MMEEffectTechniques
    {
        public MMETechnique[] Object { get; private set; }
        public MMETechnique[] ObjectSS { get; private set; }
        public MMETechnique[] ZPlot { get; private set; }
        public MMETechnique[] Shadow { get; private set; }
        public MMETechnique[] Edge { get; private set; }
        public MMETechnique[] Other { get; private set; }
        public MMETechnique[] Empty { get; private set; }
        public MMETechnique TecObject { get; private set; }
        public MMETechnique TecObjectSS { get; private set; }
        public MMETechnique TecZPlot { get; private set; }
        public MMETechnique TecShadow { get; private set; }
        public MMETechnique TecEdge { get; private set; }

        /// <summary>
        /// Sorts an effect's techniques by drawing purpose and keeps the first of each purpose for
        /// quick lookup.
        /// </summary>
        public MMEEffectTechniques(MMEEffectObject ef)
        {
            // With no effect every list is empty rather than null and every Tec property is null,
            // so callers can test Length or null without checking the effect itself.
            if (ef == null)
            {
                Object = new MMETechnique[0];
                ObjectSS = new MMETechnique[0];
                ZPlot = new MMETechnique[0];
                Shadow = new MMETechnique[0];
                Edge = new MMETechnique[0];
                Other = new MMETechnique[0];
                Empty = new MMETechnique[0];
                TecObject = null;
                TecObjectSS = null;
                TecZPlot = null;
                TecShadow = null;
                TecEdge = null;
                return;
            }
            // Each kind is copied into an array once here, so later changes to the effect's list
            // are not seen by this object.
            Object = ef.EnumTechnique(MMETechnique.TecType.Object).ToArray<MMETechnique>();
            ObjectSS = ef.EnumTechnique(MMETechnique.TecType.ObjectSS).ToArray<MMETechnique>();
            ZPlot = ef.EnumTechnique(MMETechnique.TecType.ZPlot).ToArray<MMETechnique>();
            Shadow = ef.EnumTechnique(MMETechnique.TecType.Shadow).ToArray<MMETechnique>();
            Edge = ef.EnumTechnique(MMETechnique.TecType.Edge).ToArray<MMETechnique>();
            Other = ef.EnumTechnique(MMETechnique.TecType.Other).ToArray<MMETechnique>();
            // Empty is filtered by IsEmptyTecType on TecList, not by a TecType, so a technique may
            // show up both here and in one of the typed arrays.
            Empty = ef.TecList.Where(p => p.IsEmptyTecType).ToArray<MMETechnique>();
            // Only the first technique of each kind is picked; later ones stay reachable through
            // the arrays. An empty kind leaves its Tec property null.
            if (Object.Length != 0) TecObject = Object[0];
            if (ObjectSS.Length != 0) TecObjectSS = ObjectSS[0];
            if (ZPlot.Length != 0) TecZPlot = ZPlot[0];
            if (Shadow.Length != 0) TecShadow = Shadow[0];
            if (Edge.Length != 0) TecEdge = Edge[0];
        }
    }
}
