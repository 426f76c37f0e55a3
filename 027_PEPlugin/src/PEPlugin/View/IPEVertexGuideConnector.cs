namespace PEPlugin.View
{
    /// <summary>
    /// The host's vertex guide window and its own vertex selection.
    /// </summary>
    public interface IPEVertexGuideConnector : IPEBaseWindowConnector
    {
        int[] GetVertexIndices();
        void SetVertexIndices(int[] indices);
        void GetSelectedCurrentVertex();
        void SelectVertex();
    }
}
