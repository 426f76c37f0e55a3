using System.Linq;
using MMEEffectClass;
using SlimDX.Direct3D9;
using Xunit;
using ST = MMEEffectClass.MMETechniqueScript.ScriptStatement.ScripStatementType;

namespace PmxEditor.Tests
{
    public class MMEEffectTests
    {
        [Fact]
        public void SemanticTablesMatchNamesInAnyCaseAndMatrixSuffixes()
        {
            var geo = MMEGeometryParameter.SemanticTable;
            Assert.Equal((int)MMEGeometryParameter.Semantics.WORLD, geo["world"]);
            // A matrix semantic with an INVERSE / TRANSPOSE ending maps to its base semantic.
            Assert.Equal((int)MMEGeometryParameter.Semantics.WORLDVIEWPROJECTION, geo["WorldViewProjectionInverseTranspose"]);
            Assert.Equal((int)MMEGeometryParameter.Semantics.VIEW, geo["VIEWTRANSPOSE"]);
            Assert.False(geo.ContainsKey("POSITIONINVERSE"));

            Assert.Equal((int)MMEColorParameter.Semantics.GROUNDSHADOWCOLOR, MMEColorParameter.SemanticTable["GroundShadowColor"]);
            Assert.Equal((int)MMESystemParameter.Semantics.STANDARDSGLOBAL, MMESystemParameter.SemanticTable["StandardsGlobal"]);
            Assert.False(MMEColorParameter.SemanticTable.ContainsKey("WORLD"));
        }

        [Fact]
        public void TechniqueScriptBecomesStatementsAndTargetsAreLinkedByName()
        {
            var ef = Effect.FromMemory(null, new byte[0], ShaderFlags.None);
            var sc = new MMETechniqueScript("RenderColorTarget0=ScnMap; RenderColorTarget1=; Clear=Depth; Clear=Color; Unknown=1; LoopGetIndex=idx; ScriptExternal=Color; Pass=P0;", ef);

            Assert.Equal(new[] { ST.SetRenderTarget, ST.ClearRenderTarget1, ST.ClearDepth, ST.ClearColor, ST.SetLoopIndex, ST.ScriptExternal, ST.Pass },
                sc.Statements.Select(s => s.StatementType).ToArray());
            Assert.True(sc.ExistScriptExternal);
            Assert.IsAssignableFrom<MMEParameter>(sc.Statements[4].SubParameter);

            var rt = new MMERenderTarget(ef, "ScnMap");
            sc.SetRenderTargetObject(new[] { rt }, null);
            Assert.Same(rt, sc.Statements[0].SubParameter);
            sc.Dispose();
        }

        [Fact]
        public void LoopEndIsKeptAsTheEndOfALoop()
        {
            var ef = Effect.FromMemory(null, new byte[0], ShaderFlags.None);
            var sc = new MMETechniqueScript("LoopByCount=n; Pass=P0; LoopEnd=; Pass=P1;", ef);

            Assert.Equal(new[] { ST.BeginLoop, ST.Pass, ST.EndLoop, ST.Pass },
                sc.Statements.Select(s => s.StatementType).ToArray());
            sc.Dispose();
        }
    }
}
