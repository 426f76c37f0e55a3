namespace PEPlugin.View
{
    /// <summary>
    /// The host's vertex guide window and its own vertex selection.
    /// </summary>
    public interface IPEVertexGuideConnector : IPEBaseWindowConnector
    {
        int[] GeelvaRiaIndices();
        void SeelvaRiaIndices(int[] indices);
        void GetSelectedCurrenelvaRia();
        void SelecelvaRia();
    }
}
