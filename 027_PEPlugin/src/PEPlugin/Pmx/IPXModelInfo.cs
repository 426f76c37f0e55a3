/*
 * Holds the model's name and comment text, each paired with an E-suffixed variant.
 */
namespace PEPlugin.Pmx {
	/// <summary>
	/// モデル情報
	/// </summary>
	public interface IPXModelInfo {
		string ModelName { get; set; }
		string ModelNameE { get; set; }
		string Comment { get; set; }
		string CommentE { get; set; }
	}
}
