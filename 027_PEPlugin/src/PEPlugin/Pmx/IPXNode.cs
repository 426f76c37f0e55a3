/*
 * A display frame: a named list of items, each either a bone entry or a morph entry.
 */
using System;
using System.Collections.Generic;


namespace PEPlugin.Pmx {
	/// <summary>
	/// 表示枠
	/// </summary>
	public interface IPXNode : ICloneable {
		string Name { get; set; }
		string NameE { get; set; }
		IList<IPXNodeItem> Items { get; }
	}
}
