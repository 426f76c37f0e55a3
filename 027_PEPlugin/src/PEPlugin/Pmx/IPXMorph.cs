using System;
using System.Collections.Generic;


namespace PEPlugin.Pmx {
	/// <summary>
	/// モーフ
	/// <para>Offsets hold offsets of the type that matches Kind; the Is* flags tell the
	/// kind apart.</para>
	/// </summary>
	public interface IPXMorph : ICloneable {
		string Name { get; set; }
		string NameE { get; set; }
		/// <summary>
		/// Operation panel.
		/// </summary>
		int Panel { get; set; }
		MorphKind Kind { get; set; }

		bool IsVertex { get; }
		bool IsUV { get; }
		bool IsBone { get; }
		bool IsMaterial { get; }
		bool IsGroup { get; }
		bool IsFlip { get; }
		bool IsImpulse { get; }

		IList<IPXMorphOffset> Offsets { get; }
	}
}
