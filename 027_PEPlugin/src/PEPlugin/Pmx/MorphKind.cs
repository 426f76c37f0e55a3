namespace PEPlugin.Pmx {
	/// <summary>
	/// モーフ種類 (値はPMXファイルの種類番号)
	/// <para>VERTEX, VertexMorph and BoneMorph are other spellings of Vertex and Bone.</para>
	/// </summary>
	public enum MorphKind {
		Group = 0,
		Vertex = 1,
		Bone = 2,
		UV = 3,
		UVA1 = 4,
		UVA2 = 5,
		UVA3 = 6,
		UVA4 = 7,
		Material = 8,
		Flip = 9,
		Impulse = 10,

		VERTEX = Vertex,
		VertexMorph = Vertex,
		BoneMorph = Bone,
	}
}
