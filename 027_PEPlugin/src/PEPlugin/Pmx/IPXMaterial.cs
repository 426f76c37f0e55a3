/*
 * Describes a PMX material: colours, draw flags, edge settings, texture, sphere and toon names, a
 * memo, and the faces it draws.
 */
using System;
using System.Collections.Generic;
using PEPlugin.SDX;


namespace PEPlugin.Pmx {
	/// <summary>
	/// 材質
	/// <para>Faces are the triangles drawn with this material, in drawing order.</para>
	/// </summary>
	public interface IPXMaterial : ICloneable {
		string Name { get; set; }
		string NameE { get; set; }

		V4 Diffuse { get; set; }
		V3 Specular { get; set; }
		float Power { get; set; }
		V3 Ambient { get; set; }

		/// <summary>
		/// BothDraw through VertexColor are separate on/off switches, so any combination of them
		/// can be set.
		/// </summary>
		bool BothDraw { get; set; }
		bool Shadow { get; set; }
		bool SelfShadowMap { get; set; }
		bool SelfShadow { get; set; }
		bool VertexColor { get; set; }
		/// <summary>
		/// PrimitiveType selects whether Faces are drawn as triangles, points or lines.
		/// </summary>
		PrimitiveType PrimitiveType { get; set; }

		bool Edge { get; set; }
		V4 EdgeColor { get; set; }
		float EdgeSize { get; set; }

		string Tex { get; set; }
		string Sphere { get; set; }
		SphereType SphereMode { get; set; }
		string Toon { get; set; }

		string Memo { get; set; }

		/// <summary>
		/// Faces has only a getter, so triangles are added to or removed from this list rather than
		/// replaced as a whole.
		/// </summary>
		IList<IPXFace> Faces { get; }
	}
}
