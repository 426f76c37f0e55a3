/*
 * The open, import and append methods return a bool for success, while the save methods return
 * nothing. The item counts and selected indices refer to rows of the form's per-page lists.
 */
using System.Drawing;
using PEPlugin.Pmd;


namespace PEPlugin.Form {
	/// <summary>
	/// メインフォームへの接続
	/// <para>File commands, the list boxes of the main form (item counts and selection),
	/// undo/redo and the colours the form uses for its lists.</para>
	/// </summary>
	public interface IPEFormConnector {
		void Close();

		/// <summary>
		/// InitializePMD and InitializePMX pair with the open and save methods of the same format.
		/// </summary>
		void InitializePMD();
		bool OpenPMDFile(string path);
		bool ImportXFile(string path);
		bool AppendPMDFile(string path);
		bool AppendXFile(string path);
		void SavePMDFile(string path);
		void SaveMaterialName(string path);
		void InitializePMX();
		bool OpenPMXFile(string path);
		void SavePMXFile(string path);

		/// <summary>
		/// Rebuilds the list of the given page from the current model.
		/// </summary>
		void UpdateList(UpdateObject page);

		/// <summary>
		/// Each count is the number of rows in one list of the form.
		/// </summary>
		int VertexItemsCount { get; }
		int FaceItemsCount { get; }
		int MaterialItemsCount { get; }
		int BoneItemsCount { get; }
		int IKItemsCount { get; }
		int IKLinkItemsCount { get; }
		int ExpressionItemsCount { get; }
		int ExpressionOffsetItemsCount { get; }
		int FrameExpressionItemsCount { get; }
		int FrameBoneItemsCount { get; }
		int FrameBone_BoneItemsCount { get; }
		int BodyItemsCount { get; }
		int JointItemsCount { get; }
		int MorphItemsCount { get; }
		int NodeItemsCount { get; }
		int NodeElementItemsCount { get; }

		/// <summary>
		/// Setters move the form's selection; getters report the current row.
		/// </summary>
		int SelectedTabPage { get; set; }
		int SelectedVertexIndex { get; set; }
		int SelectedFaceIndex { get; set; }
		int SelectedMaterialIndex { get; set; }
		/// <summary>
		/// Materials also allow selecting several rows at once, hence the array get and set beside
		/// SelectedMaterialIndex.
		/// </summary>
		int[] GetSelectedMaterialIndices();
		void SetSelectedMaterialIndices(int[] indices);
		int SelectedBoneIndex { get; set; }
		int SelectedIKIndex { get; set; }
		int SelectedIKLinkIndex { get; set; }
		int SelectedExpressionIndex { get; set; }
		int SelectedExpressionOffsetIndex { get; set; }
		int SelectedFrameExpressionIndex { get; set; }
		int SelectedFrameBoneIndex { get; set; }
		int SelectedFrameBone_BoneIndex { get; set; }
		int SelectedBodyIndex { get; set; }
		int SelectedJointIndex { get; set; }

		void Undo();
		/// <summary>
		/// UndoCount and RedoCount give how many steps Undo and Redo can still take.
		/// </summary>
		int UndoCount { get; }
		void Redo();
		int RedoCount { get; }

		Point Location { get; set; }
		bool TopMost { get; set; }
		bool EnableFacePage { get; set; }

		Color[] GetBoneKindColors();
		Color[] GetExpressionCategoryColors();
		Color[] GetBodyModeColors();
		Color[] GetBodyGroupColors();

		bool EnableTexUpdateWatch { get; set; }
		bool PmxFormActivate { get; set; }
	}
}
