using System.Collections.Generic;
using PEPlugin.Pmx;


namespace PEPlugin {
	/// <summary>
	/// チェックプラグイン I/F
	/// </summary>
	/// <example>
	///   public IEnumerable&lt;PECheckResult&gt; CheckPmx(IPXPmx pmx) {
	///   　　return CheckResultGenerator(pmx)
	///   }
	///
	///   IEnumerable&lt;PECheckResult&gt; CheckResultGenerator(IPXPmx pmx) {
	///   　　yield return new PECheckResult("何かのエラー: " + ccc)
	///   　　if (...) yield return new PECheckResult("何かのエラー1: " + ccc)
	///   　　if (...) yield return new PECheckResult("何かのエラー2: " + ccc)
	///   　　if (...) yield return new PECheckResult("何かのエラー3: " + ccc)
	///   　　# yieldの代わりに returnで直接コレクションを返してもOK
	///   }
	/// </example>
	public interface IPECheckerPlugin
	{
	  IEnumerable<PECheckResult> CheckPmx(IPXPmx pmx);
	}
}
