/*
 * Reads the data files of the install folder through the program's own loaders and checks what
 * each gives: the toon folder, the soft body preset, list and bone colors, IK limits, the UV image
 * path, the axis model and the English name table. The constructor points the static
 * CommonPath.RootFolder at the nearest bin folder that holds _data, and Dispose puts the old value
 * back. xUnit builds a new instance for each test, so every test reads that folder and leaves the
 * shared setting as it found it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PmxLib;
using PmxViewForm;
using SDXLib;
using Xunit;

namespace PmxEditor.Tests
{
    /// <summary>
    /// The data files of the install folder (bin/_data), read where CommonPath finds them by the
    /// program's own readers: the install folder stands as the program's folder (RootFolder) for
    /// each test.
    /// </summary>
    public class DataFileTests : IDisposable
    {
        /// <summary>
        /// A static constructor runs once, before the first instance of the class is built, so
        /// Unlock comes before every test.
        /// </summary>
        static DataFileTests()
        {
            ProgramStart.Unlock();
        }

        /// <summary>
        /// RootFolder as it was before this test, so Dispose can restore it.
        /// </summary>
        readonly string m_root;

        public DataFileTests()
        {
            m_root = CommonPath.RootFolder;
            // Walks up from the test's base folder until a parent holds bin\_data.
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "bin", "_data")))
                dir = dir.Parent;
            CommonPath.RootFolder = Path.Combine(dir.FullName, "bin");
        }

        public void Dispose()
        {
            CommonPath.RootFolder = m_root;
        }

        [Fact]
        public void ToonFolderOfToonTxt_HoldsTheEffectsNullToon()
        {
            // GetToonPath is built from Application.StartupPath, not from RootFolder.
            Assert.Equal(Application.StartupPath + @"\_data\toon", CheckBootParameter.GetToonPath());

            string toon = CommonParameterS.ToonPath;
            // ToonPath is a shared static, so it is pointed at the install toon folder only for
            // this test and restored in finally.
            CommonParameterS.ToonPath = CommonPath.RootFolder + @"\_data\toon";
            try
            {
                var manager = new D3DManager();
                // The device needs a control with a client size; 64 by 64 is enough here.
                Assert.True(manager.InitializeDevice(new Control { ClientSize = new Size(64, 64) }, D3DManager.DefaultParameter));
                var effects = new MMEEffectClass.MMEEffectDrawManager(manager, false);
                Assert.NotNull(effects.ShareObject.NullToonTex);
            }
            finally
            {
                CommonParameterS.ToonPath = toon;
            }
        }

        [Fact]
        public void SoftBodyPresetFile_GivesThePresetItWasWrittenFrom()
        {
            // Reload makes the static manager read again, from the files under the RootFolder set
            // by the constructor.
            PmxTemplateManagerS.Reload();

            var preset = PmxTemplateManagerS.SoftBody.Single();
            Assert.Equal("標準", preset.Name);
            // The file is Shift_JIS. Its last line must round-trip: ToText of the parsed preset
            // gives the same text exactly.
            string line = File.ReadAllLines(CommonPath.TemplatePath_SoftBody, System.Text.Encoding.GetEncoding("shift_jis")).Last();
            Assert.Equal(line, SoftBodyTemplate.ToText(preset));
        }

        [Fact]
        public void SoftBodyPresetFile_WithABlankLine_StillGivesThePreset()
        {
            var enc = System.Text.Encoding.GetEncoding("shift_jis");
            string line = File.ReadAllLines(CommonPath.TemplatePath_SoftBody, enc).Last();
            // The "N" format gives 32 hex digits with no dashes, so the temp file name is unique.
            string path = Path.Combine(Path.GetTempPath(), "DataFileTests_" + Guid.NewGuid().ToString("N") + ".txt");
            // A line of only spaces and a tab comes first. Single then checks that it is skipped
            // and gives exactly one preset, no more and no fewer.
            File.WriteAllLines(path, new[] { " \t ", line }, enc);
            try
            {
                var manager = new PmxTemplateManager();
                manager.InitializeSoftBodyTemplate(path);
                Assert.Equal("標準", manager.SoftBody.Single().Name);
            }
            finally
            {
                // Runs even when an assertion fails, so no temp file is left behind.
                File.Delete(path);
            }
        }

        [Fact]
        public void ListColorFiles_HoldEveryColorOfTheirList()
        {
            // Each pair joins a color file with the built-in colors of its list.
            var lists = new[]
            {
                Tuple.Create(CommonPath.ListItemColorPath_Bone, ListItemColor_Bone.Col),
                Tuple.Create(CommonPath.ListItemColorPath_MorphPanel, ListItemColor_MorphPanel.Col),
                Tuple.Create(CommonPath.ListItemColorPath_MorphKind, ListItemColor_MorphKind.Col),
                Tuple.Create(CommonPath.ListItemColorPath_BodyMode, ListItemColor_BodyMode.Col),
                Tuple.Create(CommonPath.ListItemColorPath_BodyGroup, ListItemColor_BodyGroup.Col),
                Tuple.Create(CommonPath.ListItemColorPath_JointKind, ListItemColor_JointKind.Col),
                Tuple.Create(CommonPath.ItemColorPath_Anchor, ItemColor_Anchor.Col),
            };
            foreach (var list in lists)
            {
                // The count comes from the built-in list and the default array is empty, so every
                // color checked must come from the file.
                var fromFile = new BaseListItemColor(list.Item2.Length, new Color[0], list.Item1);
                // Colors are compared by ToArgb, since Color equality also weighs names, not only
                // the channel values.
                Assert.Equal(list.Item2.Select(c => c.ToArgb()), fromFile.Col.Select(c => c.ToArgb()));
            }
        }

        [Fact]
        public void BoneColorFile_ColorsTheBonesItNames()
        {
            var pmx = new PmxS();
            pmx.Initialize();
            var colors = new BoneColorManager();
            colors.LoadFixedColor();
            colors.UpdateColor(pmx);

            // FromArgb with three arguments has alpha 255.
            Assert.Equal(Color.FromArgb(255, 212, 127).ToArgb(), colors.GetBoneColor(0).ToArgb());
        }

        [Fact]
        public void IKLimitFile_LimitsTheKneeLinks()
        {
            PmxIKAngleLimit.LoadFromFile(CommonPath.IKLimitPath);
            var link = new PmxIK.IKLink();
            // Applies the loaded limit for the knee bone name to the link.
            PmxConvert.SetPmxIKAngleFromName(link, "左ひざ");

            Assert.True(link.IsLimit);
            Assert.Equal(-Math.PI, link.Low.X, 4);
            // -0.5 degrees is about -0.0087 radians, compared to 4 decimal places.
            Assert.Equal(-0.5 * Math.PI / 180, link.High.X, 4);
        }

        [Fact]
        public void UVTexFile_NamesTheUVImageUnderTheDataFolder()
        {
            UVTexLoader.ReloadPath();

            Assert.Equal(CommonPath.DataFolder + @"\img\uvTex.png", UVTexLoader.UVTexPath);
        }

        [Fact]
        public void VFrameAxisModel_HasTheAxesAndTheMorphOfTheSecondView()
        {
            PEPlugin.Pmx.IPXPmx vax = new PEPlugin.Pmx.PXPmx();
            vax.FromFile(CommonPath.VFrameAxisPmxPath);

            Assert.Equal(3, vax.Material.Count);
            Assert.True(vax.Morph[0].IsVertex);
        }

        [Fact]
        public void NameTable_GivesTheNameViewTheEnglishNames()
        {
            var pmx = PluginHostTests.BuildModel();
            // Clearing bone 0's English name leaves the table to supply "center".
            pmx.BoneList[0].NameE = "";
            using (var view = new NameEditView(() => pmx, new LegacyUndoManager(pmx)))
            {
                view.SetObjectType(NameEditView.ObjectType.Bone);
                // Every dialog raised by the clicks is answered Yes.
                PluginHostTests.AnswerDialogs(() =>
                {
                    // The menu item and the button are private fields, reached by reflection.
                    // PerformClick runs their handlers: the table fills the English names first,
                    // then the update applies them.
                    Field<ToolStripMenuItem>(view, "MenuItem_TableCreateNameE").PerformClick();
                    Field<ToolStripButton>(view, "btnUpdateName").PerformClick();
                }, DialogResult.Yes);
            }

            Assert.Equal(new[] { "center", "A_e", "B_e", "C_e" }, pmx.BoneList.Select(b => b.NameE));
        }

        /// <summary>
        /// Reads a private instance field by name. GetField returns null for an unknown name, so
        /// GetValue then throws NullReferenceException.
        /// </summary>
        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);
        }
    }
}
