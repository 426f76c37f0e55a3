namespace PEPlugin.Pmx {
	/// <summary>
	/// ジョイント種類 (値はPMXファイルの種類番号)
	/// <para>SPRING6DOF and SpringDof are other spellings of Sp6DOF, SixDof of G6DOF.</para>
	/// </summary>
	public enum JointKind {
		/// <summary>
		/// バネ付き6DOF (PMX 2.0 ではこれのみ)
		/// </summary>
		Sp6DOF = 0,
		G6DOF = 1,
		P2P = 2,
		ConeTwist = 3,
		Slider = 4,
		Hinge = 5,

		SPRING6DOF = Sp6DOF,
		SpringDof = Sp6DOF,
		SixDof = G6DOF,
	}
}
