/*
 * Assigns a display colour to each bone of a Pmx model and hands them out singly or as a cached
 * Vector4 array. UpdateColor rebuilds the colours for every bone from three sources in priority
 * order: the colour the same bone CID had on the previous call, a name-keyed table read by
 * LoadFixedColor, and otherwise a generated hue. Each call then records the colours by CID and
 * raises ColorUpdated. SetBoneColor and UpdateColor both mark the Vector4 cache stale.
 */
using PmxLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;
using System.IO;

namespace PmxEditor
{
	internal class BoneColorManager
	{
		public event EventHandler ColorUpdated;
		public Color NullColor { get; set; }
		private Color[] m_col;
		public int ColorCount
		{
			get
			{
				if (m_col == null) return 0;
				return m_col.Length;
			}
		}
		/// <summary>
		/// Hue in degrees for the next generated colour, kept across calls so new bones continue
		/// the sequence instead of restarting at 30.
		/// </summary>
		int m_nextH = 30;
		Dictionary<string, Color> m_fixColorTable;
		Dictionary<uint, Color> m_preColorID;
		public BoneColorManager()
		{
			NullColor = Color.Black;
		}
		public void LoadFixedColor()
		{
			LoadFixedColor(CommonPath.BoneColorDefaultPath);
		}
		public void LoadFixedColor(string path)
		{
			// A missing file leaves any existing table untouched, while a read failure leaves it
			// emptied by the Clear above.
			if (!File.Exists(path)) return;
			if (m_fixColorTable == null) m_fixColorTable = new Dictionary<string, Color>();
			m_fixColorTable.Clear();
			string[] lines = null;
			try
			{
				lines = File.ReadAllLines(path, Encoding.UTF8);
			}
			catch (Exception)
			{
				return;
			}
			foreach (string item in lines)
			{
				if (string.IsNullOrEmpty(item.Trim())) continue;
				string[] items = CE.SplitCSV(item);
				// Each line needs a name and three components, for example "Head",255,0,0.
				// Unparsable components stay 0, and only the first line for a name is kept.
				if (items == null || items.Length < 4 || string.IsNullOrEmpty(items[0])) continue;
				string name = (items[0] ?? "").Trim();
				if (string.IsNullOrEmpty(name)) continue;
				int r = 0, g = 0, b = 0;
				int.TryParse(items[1], out r);
				int.TryParse(items[2], out g);
				int.TryParse(items[3], out b);
				if (!m_fixColorTable.ContainsKey(name))
				{
					m_fixColorTable.Add(name, Color.FromArgb(r, g, b));
				}
			}
		}
		public void SaveFixedColor(string path)
		{
			if (m_fixColorTable == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (var key in m_fixColorTable.Keys)
			{
				Color c = m_fixColorTable[key];
				// Writes the same name,R,G,B layout that LoadFixedColor reads. Write errors are
				// swallowed.
				string s = "\"" + key + "\"" + "," + c.R.ToString() + "," + c.G.ToString() + "," + c.B.ToString();
				sb.AppendLine(s);
			}
			try
			{
				File.WriteAllText(path, sb.ToString(), Encoding.UTF8);
			}
			catch (Exception) { }
		}
		public void UpdateColor(Pmx pmx, bool pre = true)
		{
			int length = pmx.BoneList.Count;
			m_col = new Color[length];
			int advance = 67;
			// The fixed seed gives the same brightness sequence on every call.
			var random = new Random(0);
			for (int i = 0; i < length; i++)
			{
				var bone = pmx.BoneList[i];
				if (pre && m_preColorID != null && m_preColorID.ContainsKey(bone.CID))
				{
					m_col[i] = m_preColorID[bone.CID];
				}
				else
				{
					if (m_fixColorTable != null)
					{
						string name = bone.Name;
						if (!string.IsNullOrEmpty(name) && m_fixColorTable.ContainsKey(name))
						{
							m_col[i] = m_fixColorTable[name];
							continue;
						}
					}
					// NextDouble is below 1, so v falls in 70..99.
					int v = (int)(random.NextDouble() * 30 + 70);
					v = (v < 0) ? 0 : v;
					v = (v > 100) ? 100 : v;
					m_col[i] = ColorConvert.HSVtoRGB(m_nextH, 100, v);
					// Stepping 67 degrees spreads neighbouring bones apart: 30, 97, 164, 231, 298,
					// then 365 % 360 = 5.
					m_nextH += advance;
					m_nextH %= 360;
				}
			}
			m_c4CacheFlag = false;

			// 前回の状態保存用に現在の色を保存する
			if (m_preColorID == null) m_preColorID = new Dictionary<uint, Color>();
			else m_preColorID.Clear();
			for (int i = 0; i < length; i++)
			{
				PmxBone jb = pmx.BoneList[i];
				// Add requires each bone's CID to be distinct.
				m_preColorID.Add(jb.CID, m_col[i]);
			}

			if (ColorUpdated != null) ColorUpdated(this, EventArgs.Empty);
		}
		public Color GetBoneColor(int bx)
		{
			if (m_col == null || !CP.InRange(m_col, bx)) return NullColor;
			return m_col[bx];
		}
		public void SetBoneColor(int bx, Color c)
		{
			if (m_col == null || !CP.InRange(m_col, bx)) return;
			m_col[bx] = c;
			m_c4CacheFlag = false;
			if (m_preColorID == null) return;
			var keys = m_preColorID.Keys.ToArray();
			// The bx-th key is taken as this bone's CID, matching the bone order in which
			// UpdateColor added the keys.
			if (CP.InRange(keys, bx)) m_preColorID[keys[bx]] = c;
		}
		SlimDX.Vector4[] m_c4Cache;
		bool m_c4CacheFlag;
		public SlimDX.Vector4[] GetAllBoneColor()
		{
			if (m_col == null) return new SlimDX.Vector4[0];
			int L = m_col.Length;
			if (!m_c4CacheFlag || m_c4Cache == null || m_c4Cache.Length != L)
			{
				m_c4Cache = new SlimDX.Vector4[L];
				for (int i = 0; i < L; i++)
				{
					m_c4Cache[i] = new SlimDX.Color4(m_col[i]).ToVector4();
				}
				m_c4CacheFlag = true;
			}
			return m_c4Cache;
		}
	}
}
