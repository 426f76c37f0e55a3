/*
 * Connector that creates view event listeners and takes them back through a release method.
 */
namespace PXCPlugin.Event
{
    public interface IPXEventConnector : IPXConnector
    {
        IPXViewEventListener CreateViewEventListener();
        void ReleaseViewEventListener(IPXViewEventListener l);
    }
}
