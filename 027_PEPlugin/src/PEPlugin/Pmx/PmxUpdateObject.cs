namespace PEPlugin.Pmx {
	/// <summary>
	/// IPXPmxConnector.Update で書き戻す対象
	/// <para>The plural names are other spellings of the same parts.</para>
	/// </summary>
	public enum PmxUpdateObject {
		None,
		All,
		Header,
		ModelInfo,
		Vertex,
		Face,
		Material,
		Bone,
		Morph,
		Nodes,
		Body,
		Joint,
		SoftBody,

		Vertices = Vertex,
		Faces = Face,
		Materials = Material,
		Bones = Bone,
		Morphs = Morph,
		Bodies = Body,
		Joints = Joint,
		SoftBodies = SoftBody,
	}
}
