/*
 * Adds vertex morphs with a single zero offset to the model open in the host, one for each check
 * box ticked in Form1. Run shows the dialog modally and reads the current model state. It appends
 * each selected morph that is not already present to both the morph list and the expression
 * display node. It then writes the whole state back and refreshes the host's lists. Nothing
 * changes unless the dialog returns OK and the model has at least one vertex.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using PEPlugin;

namespace ALMorphMaker
{
    public class ALMorphMaker : IPEPlugin
    {
        /// <summary>
        /// Recreated on every Run, so check box selections do not carry over from one invocation to
        /// the next.
        /// </summary>
        private Form1 frm = null;
        public void Run(IPERunArgs args)
        {
            frm = new Form1();

            if (frm.ShowDialog() == DialogResult.OK)
            {

                PEPlugin.Pmx.IPXPmx pmx = args.Host.Connector.Pmx.GetCurrentState();

                // The offset built below points at Vertex[0], so a model with no vertices is
                // skipped entirely, including the Update call.
                if (pmx.Vertex.Count > 0)
                {
                    foreach (CheckBox cb in frm.CheckBoxs)
                    {
                        if (cb.Checked)
                        {
                            // Names are matched exactly and case-sensitively against every morph,
                            // including ones added earlier in this loop, so a name is never added
                            // twice in one run.
                            bool exists = false;

                            foreach (PEPlugin.Pmx.IPXMorph m in pmx.Morph)
                            {
                                if (m.Name == cb.Text)
                                {
                                    exists = true;
                                    break;
                                }
                            }

                            if (!exists)
                            {
                                PEPlugin.Pmx.IPXMorph morph = args.Host.Builder.Pmx.Morph();
                                morph.Kind = PEPlugin.Pmx.MorphKind.Vertex;
                                // The morph is named after the check box's visible Text, not its
                                // Tag.
                                morph.Name = cb.Text;
                                morph.Panel = 4;
                                // One offset of (0,0,0) on the first vertex gives the morph an
                                // entry that moves nothing.
                                PEPlugin.Pmx.IPXVertexMorphOffset offset = args.Host.Builder.Pmx.VertexMorphOffset();
                                offset.Offset = new PEPlugin.SDX.V3(0, 0, 0);
                                offset.Vertex = pmx.Vertex[0];
                                morph.Offsets.Add(offset);
                                pmx.Morph.Add(morph);
                                pmx.ExpressionNode.Items.Add(args.Host.Builder.Pmx.MorphNodeItem(morph));                            
                            }
                        }
                    }

                    // The modified state is pushed back to the host in one call after all morphs
                    // are added, and then every list in the host's form is refreshed.
                    args.Host.Connector.Pmx.Update(pmx);
                    args.Host.Connector.Form.UpdateList(PEPlugin.Pmd.UpdateObject.All);

                }
            }

        }

        public string Name
        {
            get { return "ALMorphMaker"; }
        }

        public string Description
        {
            get { return ""; }
        }

        public string Version
        {
            get
            {
                // The reported version comes from this assembly's metadata rather than a fixed
                // string.
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                System.Version ver = assembly.GetName().Version;
                return ver.ToString();
            }
        }

        public IPEPluginOption Option
        {
            get { return new option(); }
        }

        /// <summary>
        /// The plugin is not started automatically at host startup; it is registered as a menu
        /// entry with the given text.
        /// </summary>
        class option : IPEPluginOption
        {

            public bool Bootup
            {
                get { return false; }
            }

            public bool RegisterMenu
            {
                get { return true; }
            }

            public string RegisterMenuText
            {
                get { return "AL用Morph追加"; }
            }
        }

        public void Dispose() { }

    }
}
