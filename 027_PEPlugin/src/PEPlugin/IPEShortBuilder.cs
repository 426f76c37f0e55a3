/*
 * Its methods take no arguments, and each returns a PMD bone, an expression or a VMD object.
 */
using PEPlugin.Pmd;
using PEPlugin.Vmd;


namespace PEPlugin {
	/// <summary>
	/// IPEBuilder の短縮版
	/// </summary>
	public interface IPEShortBuilder {
		IPEBone Bone();
		IPEExpression Expression();
		IPEVmd Vmd();
		IPEVmdMorphKey VmdMorphKey();
	}
}
