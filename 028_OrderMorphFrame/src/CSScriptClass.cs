/*
 * Registers a PMX editor plugin whose Run method builds a Lib from the run arguments and passes
 * the result of OrderMorphFrame4Panel into OrderFrame. It then calls Update. Any exception from
 * these steps is shown to the user as a warning box instead of propagating.
 */
using System;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Form;
using PEPlugin.SDX;
using PEPlugin.Vmd;
using PEPlugin.View;

using bool_value = System.Boolean;
using sbyte_value = System.SByte;
using byte_value = System.Byte;
using int_value = System.Int32;
using uint_value = System.UInt32;
using float_value = System.Single;
using double_value = System.Double;
using string_value = System.String;

using object_ref = System.Object;
using UnvisibleMaterialMorph;
using bool_ptr = System.Boolean[];
using sbyte_ptr = System.SByte[];
using byte_ptr = System.Byte[];
using short_ptr = System.Int16[];
using ushort_ptr = System.UInt16[];
using int_ptr = System.Int32[];
using uint_ptr = System.UInt32[];
using long_ptr = System.Int64[];
using ulong_ptr = System.UInt64[];
using float_ptr = System.Single[];
using double_ptr = System.Double[];
using string_ptr = System.String[];

namespace OrderMorphFrame
{
    public class CSScriptClass : PEPlugin.PEPluginClass
    {
        public CSScriptClass() : base()
        {
            // The option flags mark the plugin as not editing-capable but resettable, and the
            // label is the text shown for it.
            this.m_option = new PEPlugin.PEPluginOption(
            /* Support Editing? */false,
            /* Support Reset? */true,
            /* Plugin Label */"[MORPH] モーフ表示枠の並べ替え(眉・目・口・その他の順)"
                );
        }
        public override void Run(IPERunArgs args)
        {
            try
            {
                Lib lib = new Lib(args);

                // OrderMorphFrame4Panel runs first, and its result is handed straight to
                // OrderFrame.
                lib.OrderFrame( lib.OrderMorphFrame4Panel() );
                
                // Update comes last and is skipped if either earlier call throws.
                lib.Update();
            }
            catch(Exception e)
            {
                // Only the exception's message is shown.
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
	}
}
