namespace PEPlugin.Pmx {
	/// <summary>
	/// エディタのPMXデータへの接続
	/// </summary>
	public interface IPXPmxConnector {
		/// <summary>
		/// A copy of the editor's current model.
		/// </summary>
		IPXPmx GetCurrentState();
		string CurrentPath { get; set; }

		/// <summary>
		/// Writes the whole model back into the editor.
		/// </summary>
		void Update(IPXPmx px);
		/// <summary>
		/// Writes one part back; index -1 stands for the whole part.
		/// </summary>
		void Update(IPXPmx px, PmxUpdateObject obj, int index);
		void Update(IPXPmx px, PmxUpdateObject obj, int[] indices);

		/// <summary>
		/// While locked, updates are not recorded for undo.
		/// </summary>
		void LockUndo();
		void UnlockUndo();
	}
}
