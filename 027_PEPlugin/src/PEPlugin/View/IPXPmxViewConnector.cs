using PEPlugin.SDX;

namespace PEPlugin.View
{
    /// <summary>
    /// The main model view as seen from the PMX side. It adds the camera position and a way to
    /// set target, position and up vector at once.
    /// </summary>
    public interface IPXPmxViewConnector : IPEPMDViewConnector
    {
        V3 CameraPosition { get; }
        void SetCameraView(V3 target, V3 position, V3 up);
    }
}
