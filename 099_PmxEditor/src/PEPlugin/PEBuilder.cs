/*
 * Hands plugins new model, motion and motion-event objects behind the plugin interfaces, each
 * Create call returning a fresh instance of the editor's own class. Models always end up as PMX
 * data: a .pmx file is read directly, and any other file is read as PMD and converted to PMX
 * before PEPmd wraps it. Motions built from a model take their bone and expression name tables
 * from it, and a motion read from a file gets those tables before the file is read. The only state
 * is the two sub-builders made in the constructor.
 */
using System;
using System.Linq;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PEPlugin.Vmd;
using PEPlugin.Vme;

namespace PEPlugin
{
    /// <summary>
    /// Creates the parts of PMD models, motions and motion events for plugins (args.Host.Builder).
    /// Bones, expressions and expression offsets are PMX parts, which are also PMD parts, as in SC.
    /// SC and Pmx are the short builder and the PMX builder.
    /// </summary>
    internal class PEBuilder : IPEBuilder
    {
        /// <summary>
        /// Both sub-builders are created once here and have private setters, so SC and Pmx return
        /// the same instances for the builder's whole life.
        /// </summary>
        public PEBuilder()
        {
            SC = new PEShortBuilder();
            Pmx = new PXPmxBuilder();
        }

        public IPEShortBuilder SC { get; private set; }
        public IPXPmxBuilder Pmx { get; private set; }

        public IPEVector4 CreateVector4() { return new V4(); }
        public IPEVector4 CreateVector4(float x, float y, float z, float w) { return new V4(x, y, z, w); }
        public IPEVector3 CreateVector3() { return new V3(); }
        public IPEVector3 CreateVector3(float x, float y, float z) { return new V3(x, y, z); }
        public IPEVector2 CreateVector2() { return new V2(); }
        public IPEVector2 CreateVector2(float x, float y) { return new V2(x, y); }

        public IPEPmd CreatePmd() { return new PEPmd(); }

        /// <summary>
        /// Reads a PMD file, or a PMX file when the extension is .pmx.
        /// </summary>
        public IPEPmd CreatePmd(string path)
        {
            // GetExtension keeps the dot and ToLower lets ".PMX" match; "a.Pmx" takes the PMX
            // branch, while "a.pmd" or a path with no extension falls through to the PMD reader.
            if (System.IO.Path.GetExtension(path).ToLower() == ".pmx")
            {
                return new PEPmd(new PmxEditor.PmxS(path));
            }
            // The PMD file is converted to PMX first, so PEPmd is built from PMX data on both
            // branches.
            return new PEPmd(PmxEditor.PmxConvert.PmdToPmx(new PmxEditor.MMD_Pmd(path)));
        }

        public IPEHeader CreateHeader() { return new PEHeader(); }
        public IPEVertex CreateVertex() { return new PEVertex(); }
        public IPEMaterial CreateMaterial() { return new PEMaterial(); }
        /// <summary>
        /// The bone, expression and expression-offset creators return PMX classes (PXBone, PXMorph,
        /// PXVertexMorphOffset), which also serve as the PMD interfaces.
        /// </summary>
        public IPEBone CreateBone() { return new PXBone(); }
        public IPEIK CreateIK() { return new PEIK(); }
        public IPEExpression CreateExpression() { return new PXMorph(); }
        public IPEExpressionOffset CreateExpressionOffset() { return new PXVertexMorphOffset(); }
        public IPEFrameBone CreateFrameBone() { return new PEFrameNode(); }
        public IPEBody CreateBody() { return new PEBody(); }
        public IPEJoint CreateJoint() { return new PEJoint(); }

        public IPEXPmd CreateXPmd() { return new PEXPmd(); }
        /// <summary>
        /// The cast needs a model made by this builder; any other IPEPmd implementation throws
        /// InvalidCastException.
        /// </summary>
        public IPEXPmd CreateXPmd(IPEPmd pmd) { return new PEXPmd((PEPmd)pmd); }
        public IPEXVertex CreateXVertex() { return new PEXVertex(); }
        public IPEXFace CreateXFace() { return new PEXFace(); }
        public IPEXMaterial CreateXMaterial() { return new PEXMaterial(); }
        public IPEXBone CreateXBone() { return new PEXBone(); }
        public IPEXIK CreateXIK() { return new PEXIK(); }
        public IPEXExpression CreateXExpression() { return new PEXExpression(); }
        public IPEXExpressionOffset CreateXExpressionOffset() { return new PEXExpressionOffset(); }
        public IPEXFrameBone CreateXFrameBone() { return new PEXFrameBone(); }
        public IPEXBody CreateXBody() { return new PEXBody(); }
        public IPEXJoint CreateXJoint() { return new PEXJoint(); }

        public IPEVmd CreateVmd() { return new PEVmdClass(); }

        /// <summary>
        /// An empty motion whose name tables are the bones and expressions of pmd.
        /// </summary>
        public IPEVmd CreateVmd(IPEPmd pmd)
        {
            // The names are taken in the model's order, one entry per bone and one per expression.
            return new PEVmdClass(pmd.Bone.Select(b => b.Name).ToArray(), pmd.Expression.Select(e => e.Name).ToArray());
        }

        public IPEVmd CreateVmd(string[] boneNames, string[] morphNames) { return new PEVmdClass(boneNames, morphNames); }

        /// <summary>
        /// The motion file at vmdPath, with the name tables of pmd.
        /// </summary>
        public IPEVmd CreateVmd(IPEPmd pmd, string vmdPath)
        {
            // The cast holds because CreateVmd(pmd) always returns a PEVmdClass, and the name
            // tables are set before FromFile reads the motion.
            var vmd = (PEVmdClass)CreateVmd(pmd);
            vmd.FromFile(vmdPath);
            return vmd;
        }

        public IPEVmdIPL CreateVmdIPL() { return new PEVmdIPL(); }
        public IPEVmdBoneKey CreateVmdBoneKey() { return new PEVmdBoneKey(); }
        public IPEVmdMorphKey CreateVmdMorphKey() { return new PEVmdMorphKey(); }
        public IPEVmdCameraKey CreateVmdBasCameraKey() { return new PEVmdCameraKey(); }
        public IPEVmdLightKey CreateVmdLightKey() { return new PEVmdLightKey(); }
        public IPEVmdSelfShadowKey CreateVmdSelfShadowKey() { return new PEVmdSelfShadowKey(); }
        public IPEVmdBonePoseState CreateVmdBonePoseState() { return new PEVmdBonePoseState(); }
        public IPEVmdBonePoseState CreateVmdBonePoseState(IPEVmd vmd, int boneIndex) { return new PEVmdBonePoseState(vmd, boneIndex); }
        /// <summary>
        /// The params overload makes one pose state for each given bone index through
        /// PEVmdBonePoseState's static helper.
        /// </summary>
        public IPEVmdBonePoseState[] CreateVmdBonePoseState(IPEVmd vmd, params int[] boneIndices) { return PEVmdBonePoseState.CreateVmdBonePoseState(vmd, boneIndices); }

        public IPEVme CreateVme() { return new PEVme(); }

        /// <summary>
        /// Motion events on the bones and morphs of pmd.
        /// </summary>
        public IPEVme CreateVme(IPEPmd pmd)
        {
            // Init fills the events from the model; the parameterless CreateVme skips this and
            // returns an empty PEVme.
            var vme = new PEVme();
            vme.Init(pmd);
            return vme;
        }

        public IPEVmeGroup CreateVmeGroup() { return new PEVmeGroup(); }
        public IPEVmePath CreateVmePath() { return new PEVmePath(); }
    }
}
