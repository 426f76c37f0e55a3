/*
 * Connector for reading and replacing the selection as int index arrays for vertices, faces,
 * bones, bodies and joints; visible materials can only be read.
 */
namespace PXCPlugin
{
    public interface IPXCPluginConnector : IPXConnector
    {
        int[] GetSelectedVertexIndices();
        void SetSelectedVertexIndices(int[] indices);

        int[] GetSelectedFaceIndices();
        void SetSelectedFaceIndices(int[] indices);

        int[] GetSelectedBoneIndices();
        void SetSelectedBoneIndices(int[] indices);

        int[] GetSelectedBodyIndices();
        void SetSelectedBodyIndices(int[] indices);

        int[] GetSelectedJointIndices();
        void SetSelectedJointIndices(int[] indices);

        int[] GetVisibleMaterialIndices();
    }
}
