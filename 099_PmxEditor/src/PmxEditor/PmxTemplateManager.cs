/*
 * Loads soft-body presets from a Shift-JIS text file, one CSV line per preset, and keeps them as a
 * list of named templates. Blank lines, lines starting with ';' after trimming, and lines that
 * fail to parse are skipped. A static wrapper holds one manager and loads the list lazily the
 * first time it is read. Reload re-reads the file on demand. Each template pairs a name with a
 * soft body, can copy its settings onto another soft body, and can be turned back into CSV text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using PmxLib;

namespace PmxEditor
{
	class PmxTemplateManager
	{
		public static string SoftBodyTemplateHeader = ";[SoftBodyプリセット] : SoftBodyのCSV出力と同形式(プリセット名はSoftBody名)";

		#region properties
		public List<SoftBodyTemplate> SoftBody { get; private set; }

		#endregion

		public PmxTemplateManager()
		{
			SoftBody = null;
		}

		public void InitializeSoftBodyTemplate(string path)
		{
			// The list is assigned before the file check, so a missing or empty file yields an
			// empty list rather than null, and lazy loading will not try again until Reload.
			SoftBody = new List<SoftBodyTemplate>();

			if (!File.Exists(path)) return;
			string[] lines = File.ReadAllLines(path, Encoding.GetEncoding("shift_jis"));
			if (lines == null) return;
			for (int i = 0; i < lines.Length; i++)
			{
				if (String.IsNullOrEmpty(lines[i])) continue;
				var line = lines[i].Trim();
				// Trimming first means indented ';' lines are also treated as comments.
				if (line.Length == 0 || line[0] == ';') continue;

				try
				{
					var at = SoftBodyTemplate.FromText(line);
					if (at == null) continue;
					at.Near = false;
					SoftBody.Add(at);
				}
				catch (Exception)
				{
					// A line that throws while parsing is dropped so the remaining presets still
					// load.
					continue;
				}
			}
		}
	}

	/// <summary>
	/// PmxTemplateManagerのstatic版
	/// </summary>
	static class PmxTemplateManagerS
	{
		public static PmxTemplateManager Manager { get; private set; }

		public static List<SoftBodyTemplate> SoftBody
		{
			get
			{
				// SoftBody is null only before the first load, because InitializeSoftBodyTemplate
				// always assigns a list.
				if (Manager.SoftBody == null) Manager.InitializeSoftBodyTemplate(CommonPath.TemplatePath_SoftBody);
				return Manager.SoftBody;
			}
		}

		static PmxTemplateManagerS()
		{
			Manager = new PmxTemplateManager();
		}

		public static void Reload()
		{
			Manager.InitializeSoftBodyTemplate(CommonPath.TemplatePath_SoftBody);
		}
	}

	class SoftBodyTemplate
	{
		#region properties
		public string Name { get; set; }
		public PmxSoftBody Value { get; set; }
		#endregion

		public bool Near;


		public SoftBodyTemplate(string name, PmxSoftBody value)
		{
			Name = name;
			Value = value;
			Near = false;
		}

		public void SetValue(PmxSoftBody dst)
		{
			SetValue(dst, this);
		}

		/// <summary>
		/// The preset name comes from the parsed soft body's own Name field, and an empty
		/// dictionary is passed for the second argument.
		/// </summary>
		public static SoftBodyTemplate FromText(string text)
		{
			var sb = PmxTextConvert.ToSoftBody(CE.SplitCSV(text), new Dictionary<string,int>());
			return new SoftBodyTemplate(sb.Name, sb);
		}
		/// <summary>
		/// A fresh soft body receives only the template's settings plus its name, and an empty
		/// material list is passed, so the text carries no material data from a model.
		/// </summary>
		public static string ToText(SoftBodyTemplate t)
		{
			var sb = new PmxSoftBody();
			t.SetValue(sb);
			sb.Name = t.Name;
			return PmxTextConvert.SoftBodyToText(sb, new List<PmxMaterial>());
		}
		/// <summary>
		/// The template stores a clone of the given soft body rather than the object itself.
		/// </summary>
		public static SoftBodyTemplate Create(string name, PmxSoftBody sbody)
		{
			return new SoftBodyTemplate(name, sbody.Clone());
		}

		/// <summary>
		/// Only the generation flags, bending distance, cluster count, Config and MaterialConfig
		/// are assigned, so the name and any other members of dst keep their values.
		/// </summary>
		public static void SetValue(PmxSoftBody dst, SoftBodyTemplate t)
		{
			dst.IsGenerateBendingLinks = t.Value.IsGenerateBendingLinks;
			dst.IsGenerateClusters = t.Value.IsGenerateClusters;
			dst.IsRandomizeConstraints = t.Value.IsRandomizeConstraints;
			dst.BendingLinkDistance = t.Value.BendingLinkDistance;
			dst.ClusterCount = t.Value.ClusterCount;
			dst.Config = t.Value.Config;
			dst.MaterialConfig = t.Value.MaterialConfig;
		}
	}
}
