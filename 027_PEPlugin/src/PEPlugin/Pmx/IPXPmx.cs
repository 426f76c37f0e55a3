using System;
using System.Collections.Generic;
using System.IO;


namespace PEPlugin.Pmx {
	/// <summary>
	/// PMXモデル
	/// <para>Parts refer to each other by object, not by index; an object's place in its
	/// list becomes its index when the model is written.</para>
	/// </summary>
	public interface IPXPmx : ICloneable {
		IPXHeader Header { get; }
		IPXModelInfo ModelInfo { get; }

		IList<IPXVertex> Vertex { get; }
		IList<IPXMaterial> Material { get; }
		IList<IPXBone> Bone { get; }
		IList<IPXMorph> Morph { get; }
		/// <summary>
		/// Root frame (system node).
		/// </summary>
		IPXNode RootNode { get; }
		/// <summary>
		/// Expression frame (system node).
		/// </summary>
		IPXNode ExpressionNode { get; }
		/// <summary>
		/// User frames, without the two system nodes.
		/// </summary>
		IList<IPXNode> Node { get; }
		IList<IPXBody> Body { get; }
		IList<IPXJoint> Joint { get; }
		IList<IPXSoftBody> SoftBody { get; }

		IPXPrimitiveBuilder Primitive { get; }

		/// <summary>
		/// Removes references to parts that are not in this model.
		/// </summary>
		void Normalize();
		void Clear();

		string FilePath { get; set; }
		void FromFile(string path);
		void ToFile(string path);
		void FromStream(Stream s);
		void ToStream(Stream s);
	}
}
