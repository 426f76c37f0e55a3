/*
 * Reads and sets the state of the host's parts selector window through properties and index
 * arrays; as a base window connector, it can also be moved, shown and focused.
 */
namespace PEPlugin.View
{
    /// <summary>
    /// The host's parts selector: which materials, bones or expressions are checked, and the
    /// index range shown.
    /// </summary>
    public interface IPEPartsSelectConnector : IPEBaseWindowConnector
    {
        /// <summary>
        /// Takes one of the PartsSelectObject values All, Manual, Material, WeightBone or Morph.
        /// </summary>
        PartsSelectObject SelectObject { get; set; }
        bool SelectedPartsVisible { get; set; }
        bool BoneSelected { get; set; }
        int RangeBegin { get; set; }
        int RangeEnd { get; set; }

        /// <summary>
        /// Materials, bones and expressions each have the same four members: an item count, the
        /// current index, and checked indices read and written as int arrays.
        /// </summary>
        int MaterialItemsCount { get; }
        int SelectedMaterialIndex { get; set; }
        int[] GetCheckedMaterialIndices();
        void SetCheckedMaterialIndices(int[] indices);

        int BoneItemsCount { get; }
        int SelectedBoneIndex { get; set; }
        int[] GetCheckedBoneIndices();
        void SetCheckedBoneIndices(int[] indices);

        int ExpressionItemsCount { get; }
        int SelectedExpressionIndex { get; set; }
        int[] GetCheckedExpressionIndices();
        void SetCheckedExpressionIndices(int[] indices);
    }
}
