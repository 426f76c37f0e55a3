using PEPlugin.SDX;


namespace PEPlugin.Pmx {
	/// <summary>
	/// プリミティブ作成
	/// <para>Adds primitive meshes to its model with the given material, at pos, bound to
	/// bone.</para>
	/// </summary>
	public interface IPXPrimitiveBuilder {
		/// <summary>
		/// uc and vc are segment counts; dir and uv control orientation and texture
		/// coordinates.
		/// </summary>
		void AddPlane(int material, V3 pos, float width, float height, int uc, int vc, int dir, bool uv, IPXBone bone);
	}
}
