using System;


namespace PEPlugin.Pmx {
	/// <summary>
	/// モーフオフセット (基底)
	/// </summary>
	public interface IPXMorphOffset : ICloneable {
	}
}
