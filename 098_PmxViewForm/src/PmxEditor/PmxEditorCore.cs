/*
 * Runs the editor from start to exit: it shows the splash form, unlocks both libraries, sets the
 * shared paths and can fix the data folder from a settings file. It then runs the PmxForm message
 * loop, and when that loop returns it releases the Direct3D objects and flushes the presets.
 * CheckSlimDX separately tests the hardware device's shader support.
 */
using System;
using System.Resources;
using System.IO;
using SlimDX;
using SlimDX.Direct3D9;
using System.Windows.Forms;
using PmxLib;

namespace PmxEditor
{
	/// <summary>
	/// メインループ
	/// </summary>
	static class PmxEditorCore
	{
		public static void Run(bool x64)
		{
			SplashForm.ShowSplashForm();
			PmxLibClass.Unlock(PmxLibClass.RString(-167698971, "UnlockPmxLibClass_40c1ef0a-f3f4-4a90-b0d5-c49800b5d3a6-8679137546bas"));
			PmxEditorLibClass.Unlock(PmxEditorLibClass.RString(-665399987, "UnlockPmxEditorLibClass_d129670c-dfa0-42c6-9c87-175204440d8b"));
			CommonPath.RootFolder = Application.StartupPath;
			// The x64 flag picks the architecture subfolder, so x64 true gives LibFolder followed
			// by \SlimDX\x64.
			CommonPath.SlimDXAssemblyFolder = CommonPath.LibFolder + "\\SlimDX\\" + (x64 ? "x64" : "x86");
            if (File.Exists(CommonPath.DataFolderSetting))
            {
                string[] lines = File.ReadAllLines( CommonPath.DataFolderSetting );
                if (0 < lines.Length)
                {
                    // Only the first line is used, trimmed. An empty file or a folder that does
                    // not exist leaves the fixed data folder as it was.
                    string folder = lines[ 0 ].Trim();
                    if (System.IO.Directory.Exists( folder ))
                    {
                        CommonPath.FixDataFolder = folder;
                        CommonPath.EnableFixDataFolder = true;
                    }
                }
            }

			Application.Run(new PmxForm());
			Release();
		}

		public static void Release()
		{
			SDXLib.D3DManager.ReleaseDirect3DObject();

            GuidePresetS.Flush();
        }

		/// <summary>
		/// シェーダー3.0を読めるかどうかを判定
		/// </summary>
		public static bool CheckSlimDX()
		{
			Capabilities info = SDXLib.D3DManager.Direct3DObject.GetDeviceCaps(0, DeviceType.Hardware);

			// Both major versions must be 3 or higher, so vertex 3 with pixel 2 still fails and
			// shows the message.
			if (info.VertexShaderVersion.Major < 3 || info.PixelShaderVersion.Major < 3)
			{
				MessageBox.Show("シェーダモデル 3.0 以上に対応したグラフィック機能が必要となります.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			return true;
		}
	}
}
