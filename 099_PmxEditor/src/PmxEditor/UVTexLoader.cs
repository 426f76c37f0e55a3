/*
 * Finds the UV texture file named in a text settings file and loads it through a TextureManager.
 * The path is cached, but a null result is looked up again on the next access. Only the first
 * non-empty line that does not start with ';' and names an existing file is used.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using PmxLib;
using SDXLib;
using SlimDX.Direct3D9;

namespace PmxEditor
{
	static class UVTexLoader
	{
		static string m_path = null;
		public static string UVTexPath
		{
			get
			{
				if (string.IsNullOrEmpty(m_path))
				{
					m_path = LoadPath();
				}
				return m_path;
			}
		}
		static string LoadPath()
		{
			if (!File.Exists(CommonPath.UVTexTextPath)) return null;
			foreach (string item in File.ReadLines(CommonPath.UVTexTextPath, Encoding.UTF8))
			{
				string trim = item.Trim();
				if (trim.Length > 0 && trim[0] != ';')
				{
					if (!Path.IsPathRooted(trim))
					{
						// Relative entries are resolved under DataFolder.
						trim = CommonPath.DataFolder + "\\" + trim;
					}
					if (File.Exists(trim))
					{
						return trim;
					}
				}
			}
			return null;
		}
		public static void ReloadPath()
		{
			m_path = LoadPath();
		}
		public static Texture LoadUVTex(TextureManager texManager)
		{
			var texInfo = texManager.LoadTexture(UVTexPath);
			if (texInfo == null) return null;
			return texInfo.Texture;
		}
	}
}
