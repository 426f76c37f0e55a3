/*
 * Reads a Direct3D9 effect through SlimDX into technique and parameter objects, and declares plain
 * holder classes for shared values plus a grouping of techniques by type. FromEffect first
 * disposes anything read before, copies the effect's techniques, then walks every parameter index
 * and asks CreateParameter for an object, which picks a class by semantic, then by fixed name,
 * then by texture type. The semantic lookup table is built once on first use and shared by all
 * instances. The Enum and Get methods filter the stored list by exact class and semantic and
 * return array snapshots. MMEEffectTechniques splits a technique list by type and keeps the first
 * of each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX;
using SlimDX.Direct3D9;

namespace MMEEffectClass
{
    /// <summary>
    /// An effect read into objects: its techniques, and its parameters sorted into classes by
    /// semantic (case-insensitive). A parameter with no known semantic is a fixed parameter when
    /// its name is one of the fixed names, a generated texture when it is a texture, and is
    /// otherwise left to the effect.
    /// </summary>
    class MMEEffect : IDisposable
    {
        /// <summary>
        /// The effect read; it belongs to the caller, who disposes it after this object.
        /// </summary>
        public Effect Effect { get; private set; }

        /// <summary>
        /// Every technique, in the effect's order.
        /// </summary>
        public List<MMETechnique> TecList { get; private set; }

        /// <summary>
        /// Parameter objects in the effect's parameter index order, with parameters no class
        /// handles left out; filled by FromEffect and emptied by Release.
        /// </summary>
        private List<MMEParameter> m_paraList;

        /// <summary>
        /// Cache behind SemanticKinds; it stays null until the first lookup.
        /// </summary>
        private static Dictionary<string, Func<Effect, EffectHandle, MMEParameter>> s_semanticKinds;

        /// <summary>
        /// Semantic name -> the parameter class that handles it, built from each class's
        /// SemanticTable.
        /// </summary>
        private static Dictionary<string, Func<Effect, EffectHandle, MMEParameter>> SemanticKinds
        {
            get
            {
                // Built lazily and then reused by every instance, since the tables it reads do not
                // depend on any one effect.
                if (s_semanticKinds == null)
                {
                    Dictionary<string, Func<Effect, EffectHandle, MMEParameter>> t =
                        new Dictionary<string, Func<Effect, EffectHandle, MMEParameter>>(StringComparer.OrdinalIgnoreCase);
                    // Only the keys of each table are used; its int values are ignored here.
                    // Assigning with the indexer instead of Add means a name found in two tables
                    // does not throw: the table added later wins.
                    Action<Dictionary<string, int>, Func<Effect, EffectHandle, MMEParameter>> add = (table, make) =>
                    {
                        foreach (string name in table.Keys)
                        {
                            t[name] = make;
                        }
                    };
                    // The order of these calls decides that tie-break: a semantic listed both in
                    // MMEGeometryParameter's table and in MMESystemParameter's table would map to
                    // MMESystemParameter, the last one added.
                    add(MMEGeometryParameter.SemanticTable, (e, h) => new MMEGeometryParameter(e, h));
                    add(MMEColorParameter.SemanticTable, (e, h) => new MMEColorParameter(e, h));
                    add(MMEMaterialTexture.SemanticTable, (e, h) => new MMEMaterialTexture(e, h));
                    add(MMEMaterialMorph.SemanticTable, (e, h) => new MMEMaterialMorph(e, h));
                    add(MMEScreenParameter.SemanticTable, (e, h) => new MMEScreenParameter(e, h));
                    add(MMETimeParameter.SemanticTable, (e, h) => new MMETimeParameter(e, h));
                    add(MMECtrlObject.SemanticTable, (e, h) => new MMECtrlObject(e, h));
                    add(MMEMouseParameter.SemanticTable, (e, h) => new MMEMouseParameter(e, h));
                    add(MMEAnimatedTexture.SemanticTable, (e, h) => new MMEAnimatedTexture(e, h));
                    add(MMERenderTarget.SemanticTable, (e, h) => new MMERenderTarget(e, h));
                    add(MMEDepthStencilTarget.SemanticTable, (e, h) => new MMEDepthStencilTarget(e, h));
                    add(MMEOffscreenRenderTarget.SemanticTable, (e, h) => new MMEOffscreenRenderTarget(e, h));
                    add(MMEZPlotTexture.SemanticTable, (e, h) => new MMEZPlotTexture(e, h));
                    add(MMESystemParameter.SemanticTable, (e, h) => new MMESystemParameter(e, h));
                    // The field is assigned only after every entry is in, so it is non-null only
                    // once the table is complete.
                    s_semanticKinds = t;
                }
                return s_semanticKinds;
            }
        }

        public MMEEffect()
        {
            this.Effect = null;
            // Both lists exist from construction, so enumerations on an instance that never read
            // an effect return empty results rather than failing.
            this.TecList = new List<MMETechnique>();
            this.m_paraList = new List<MMEParameter>();
        }

        /// <summary>
        /// Reads the techniques and parameters of ef, dropping whatever was read before.
        /// </summary>
        public virtual void FromEffect(Effect ef)
        {
            // Disposes and clears earlier techniques and parameters first, so calling FromEffect
            // again replaces the contents rather than appending to them.
            this.Release();
            this.Effect = ef;
            // A null effect leaves the object empty with Effect null, the same state as a fresh
            // instance.
            if (ef == null)
            {
                return;
            }
            this.TecList.AddRange(MMETechnique.GetTechniquesFromEffect(ef));
            // Indices run from 0 to count-1; passing null as the parent handle to GetParameter
            // asks for top-level parameters.
            int count = ef.Description.Parameters;
            for (int i = 0; i < count; i++)
            {
                EffectHandle h = ef.GetParameter(null, i);
                if (h == null)
                {
                    continue;
                }
                MMEParameter p = CreateParameter(ef, h);
                if (p == null)
                {
                    // A handle that went into a parameter object is not disposed here; only
                    // handles no class took are released at once.
                    h.Dispose();
                    continue;
                }
                this.m_paraList.Add(p);
            }
        }

        /// <summary>
        /// The object for parameter h, or null when no class handles it.
        /// </summary>
        private static MMEParameter CreateParameter(Effect ef, EffectHandle h)
        {
            // Three checks in priority order: a known semantic wins even if the name is a fixed
            // name or the type is a texture; then a fixed name; then any texture type. For
            // example, a texture with a semantic from MMERenderTarget's table becomes an
            // MMERenderTarget, while a texture with no listed semantic and no fixed name becomes
            // an MMEGenerateTexture.
            ParameterDescription desc = ef.GetParameterDescription(h);
            Func<Effect, EffectHandle, MMEParameter> make;
            // Dictionary lookup with a null key throws, so a missing semantic is replaced before
            // the lookup.
            if (SemanticKinds.TryGetValue(desc.Semantic ?? "", out make))
            {
                return make(ef, h);
            }
            // fix is needed only as the out argument; MMEFixParameter is built from the effect and
            // handle, not from this value.
            MMEFixParameter.FixParameterType fix;
            if (MMEFixParameter.IsFixName(desc.Name, out fix))
            {
                return new MMEFixParameter(ef, h);
            }
            switch (desc.Type)
            {
                case ParameterType.Texture:
                case ParameterType.Texture1D:
                case ParameterType.Texture2D:
                case ParameterType.Texture3D:
                case ParameterType.TextureCube:
                    return new MMEGenerateTexture(ef, h);
            }
            // Any other parameter, such as a float with no listed semantic and no fixed name,
            // yields null and is left out of m_paraList.
            return null;
        }

        /// <summary>
        /// Parameters of exactly class T (a derived class, e.g. an offscreen target under render
        /// targets, is not included).
        /// </summary>
        private T[] EnumParameter<T>(Func<T, bool> match) where T : MMEParameter
        {
            // The exact type test keeps derived classes out: EnumRenderTarget returns only objects
            // whose class is MMERenderTarget itself. ToArray returns a snapshot, so a later
            // FromEffect or Dispose does not change an array already handed out, though the
            // objects in it get disposed.
            return this.m_paraList.Where(p => p.GetType() == typeof(T)).Cast<T>().Where(match).ToArray();
        }

        public IEnumerable<MMETechnique> EnumTechnique(MMETechnique.TecType type)
        {
            // Array copy filtered on Tec, keeping the effect's technique order.
            return this.TecList.Where(p => p.Tec == type).ToArray();
        }

        /// <summary>
        /// The first fixed parameter of that type, or null when the effect declares none.
        /// </summary>
        public MMEFixParameter GetFixParameter(MMEFixParameter.FixParameterType type)
        {
            // When several parameters share that fixed type, only the first in parameter order is
            // returned.
            return this.EnumParameter<MMEFixParameter>(p => p.FixType == type).FirstOrDefault();
        }

        /// <summary>
        /// The global settings parameter, or null when the effect has none.
        /// </summary>
        public MMESystemParameter GetSystemParameter()
        {
            // Accepts every MMESystemParameter, so with more than one, the first in parameter
            // order is used.
            return this.EnumParameter<MMESystemParameter>(p => true).FirstOrDefault();
        }

        public IEnumerable<MMEGeometryParameter> EnumGeometryParameter(MMEGeometryParameter.Semantics sem)
        {
            return this.EnumParameter<MMEGeometryParameter>(p => p.SemanticType == sem);
        }

        public IEnumerable<MMEColorParameter> EnumColorParameter(MMEColorParameter.Semantics sem)
        {
            return this.EnumParameter<MMEColorParameter>(p => p.SemanticType == sem);
        }

        public IEnumerable<MMEMaterialMorph> EnumMaterialMorph(MMEMaterialMorph.Semantics sem)
        {
            return this.EnumParameter<MMEMaterialMorph>(p => p.SemanticType == sem);
        }

        public IEnumerable<MMEMaterialTexture> EnumMaterialTexture(MMEMaterialTexture.Semantics sem)
        {
            return this.EnumParameter<MMEMaterialTexture>(p => p.SemanticType == sem);
        }

        public IEnumerable<MMEScreenParameter> EnumScreenParameter(MMEScreenParameter.Semantics sem)
        {
            return this.EnumParameter<MMEScreenParameter>(p => p.SemanticType == sem);
        }

        public IEnumerable<MMETimeParameter> EnumTimeParameter(MMETimeParameter.Semantics sem)
        {
            return this.EnumParameter<MMETimeParameter>(p => p.SemanticType == sem);
        }

        public IEnumerable<MMECtrlObject> EnumCtrlObject(MMECtrlObject.Semantics sem)
        {
            return this.EnumParameter<MMECtrlObject>(p => p.SemanticType == sem);
        }

        public IEnumerable<MMEMouseParameter> EnumMouseParameter(MMEMouseParameter.Semantics sem)
        {
            return this.EnumParameter<MMEMouseParameter>(p => p.SemanticType == sem);
        }

        public IEnumerable<MMEGenerateTexture> EnumGenerateTexture()
        {
            // No semantic filter: every parameter that reached the texture fallback in
            // CreateParameter is returned.
            return this.EnumParameter<MMEGenerateTexture>(p => true);
        }

        public IEnumerable<MMEAnimatedTexture> EnumAnimatedTexture(MMEAnimatedTexture.Semantics sem)
        {
            return this.EnumParameter<MMEAnimatedTexture>(p => p.SemanticType == sem);
        }

        public IEnumerable<MMERenderTarget> EnumRenderTarget(MMERenderTarget.Semantics sem)
        {
            return this.EnumParameter<MMERenderTarget>(p => p.SemanticType == sem);
        }

        public IEnumerable<MMEDepthStencilTarget> EnumDepthStencilTarget(MMEDepthStencilTarget.Semantics sem)
        {
            return this.EnumParameter<MMEDepthStencilTarget>(p => p.SemanticType == sem);
        }

        public IEnumerable<MMEOffscreenRenderTarget> EnumOffscreenRenderTarget(MMEOffscreenRenderTarget.Semantics sem)
        {
            return this.EnumParameter<MMEOffscreenRenderTarget>(p => p.SemanticType == sem);
        }

        public IEnumerable<MMEZPlotTexture> EnumZPlotTexture(MMEZPlotTexture.Semantics sem)
        {
            return this.EnumParameter<MMEZPlotTexture>(p => p.SemanticType == sem);
        }

        /// <summary>
        /// Disposes every technique and parameter read; the effect itself is left to its owner.
        /// </summary>
        private void Release()
        {
            // Parameters are disposed before techniques; both lists are cleared so a second
            // Release or Dispose does not dispose the same objects again.
            foreach (MMEParameter p in this.m_paraList)
            {
                p.Dispose();
            }
            this.m_paraList.Clear();
            foreach (MMETechnique t in this.TecList)
            {
                t.Dispose();
            }
            this.TecList.Clear();
        }

        public void Dispose()
        {
            this.Release();
            // Only the reference is dropped; the Effect object itself is not disposed here.
            this.Effect = null;
        }
    }

        /// <summary>
        /// Empty base type for the holder classes below; it has no members of its own.
        /// </summary>
        class MMEEffectShareObject
    {
        public MMEEffectShareObject()
        {
        }
    }

    class MMEEffectFixParameterObject : MMEEffectShareObject
    {
        /// <summary>
        /// Plain values that stay false or zero until a caller sets them.
        /// </summary>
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
        /// Matrices start as identity and vectors as zero, so an unset camera yields an identity
        /// transform rather than an all-zero matrix.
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
        /// EdgeSize defaults to 1, while the colour and power values default to zero.
        /// </summary>
        public float EdgeSize = 1.0f;

        public MMEEffectMaterialObject()
        {
        }
    }

    class MMEEffectMaterialMorphObject : MMEEffectShareObject
    {
        /// <summary>
        /// Field initializers run before this body, so MulTex and MulSphere end at (1,1,1,1) and
        /// the Add fields at zero; multiplying by one and adding zero leave a value unchanged.
        /// </summary>
        public MMEEffectMaterialMorphObject()
        {
            AddTex = Vector4.Zero;
            MulTex = new Vector4(1, 1, 1, 1);
            AddSphere = Vector4.Zero;
            MulSphere = new Vector4(1, 1, 1, 1);
        }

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

        /// <summary>
        /// Light matrices start as identity, the colours and vectors as zero.
        /// </summary>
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
        /// Each button state holds the enum's default value until set.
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
        /// Null until a caller assigns a texture.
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
        /// A null ef gives empty arrays and null first-techniques, so callers can test lengths or
        /// nulls without checking the effect separately.
        /// </summary>
        public MMEEffectTechniques(MMEEffectObject ef)
        {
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
            Object = ef.EnumTechnique(MMETechnique.TecType.Object).ToArray<MMETechnique>();
            ObjectSS = ef.EnumTechnique(MMETechnique.TecType.ObjectSS).ToArray<MMETechnique>();
            ZPlot = ef.EnumTechnique(MMETechnique.TecType.ZPlot).ToArray<MMETechnique>();
            Shadow = ef.EnumTechnique(MMETechnique.TecType.Shadow).ToArray<MMETechnique>();
            Edge = ef.EnumTechnique(MMETechnique.TecType.Edge).ToArray<MMETechnique>();
            Other = ef.EnumTechnique(MMETechnique.TecType.Other).ToArray<MMETechnique>();
            // Empty is selected by the IsEmptyTecType flag instead of by Tec.
            Empty = ef.TecList.Where(p => p.IsEmptyTecType).ToArray<MMETechnique>();
            // Each Tec property keeps the first technique of its type in effect order, and stays
            // at its default of null when that type has none.
            if (Object.Length != 0) TecObject = Object[0];
            if (ObjectSS.Length != 0) TecObjectSS = ObjectSS[0];
            if (ZPlot.Length != 0) TecZPlot = ZPlot[0];
            if (Shadow.Length != 0) TecShadow = Shadow[0];
            if (Edge.Length != 0) TecEdge = Edge[0];
        }
    }
}
