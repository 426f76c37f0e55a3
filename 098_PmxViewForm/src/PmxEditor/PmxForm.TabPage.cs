/*
 * Part of the PmxForm class that links the editor to plugins, declaring the enum that callers use
 * to name which tab page to show.
 */
using System.Windows.Forms;
using System.Windows;
using System.Windows.Interop;
using SlimDX.Direct3D9;
using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Vmd;
using PmxLib;
using SDXLib;
using System.Diagnostics.CodeAnalysis;
using SlimDX;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

namespace PmxEditor
{
	/// <summary>
	/// PMXエディタとプラグインとのやりとりを行います
	/// </summary>
	internal partial class PmxForm : Form, IPXPmxConnector, IPEPmdConnector, IPEFormConnector
	{
		#region 公開用

		/// <summary>
		/// 表示するタブページを指定します
		/// </summary>
		public enum TabPage
		{
			Null = -1,
			Info = 0,
			Vertex = 1,
			Face = 2,
			Material = 3,
			Bone = 4,
			Morph = 5,
			Node = 6,
			Body = 7,
			Joint = 8,
			SoftBody = 9,
			/// <summary>
			/// IKLink and MorphOffset lie outside the 0–9 run of pages, and MorphOffset implicitly
			/// takes 105.
			/// </summary>
			IKLink = 104,
			MorphOffset,
		}

		#endregion
    }
}
