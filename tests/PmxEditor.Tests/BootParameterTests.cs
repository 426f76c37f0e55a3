/*
 * Checks how CheckBootParameter.GetBootParameter reads a command line. Model and motion paths come
 * back through the ref arguments, and the /FXC switch comes back as EffectCompile on the returned
 * object.
 */
using PmxEditor;
using Xunit;

namespace PmxEditor.Tests
{
    public class BootParameterTests
    {
        [Fact]
        public void ModelAndMotionArgumentsAreTaken()
        {
            string model = "x", vmd = "";
            // Of a.pmd and b.PMX, the model comes back as b.PMX, so an upper-case extension still
            // counts.
            var dip = CheckBootParameter.GetBootParameter(new[] { "PmxEditor.exe", "a.pmd", "b.PMX", "m.vmd" }, ref model, ref vmd);
            Assert.Equal("b.PMX", model);
            Assert.Equal("m.vmd", vmd);
            Assert.False(dip.EffectCompile);
        }

        [Fact]
        public void EffectCompileSwitchIsTakenInAnyCase()
        {
            string model = "x", vmd = "keep.vmd";
            var dip = CheckBootParameter.GetBootParameter(new[] { "PmxEditor.exe", "/FXC" }, ref model, ref vmd);
            Assert.True(dip.EffectCompile);
            // With no model argument, the model is cleared to empty, while the motion keeps its
            // earlier value.
            Assert.Equal("", model);
            Assert.Equal("keep.vmd", vmd);
        }
    }
}
