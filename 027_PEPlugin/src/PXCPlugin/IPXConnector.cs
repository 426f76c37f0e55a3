/*
 * Untyped gateway: Connect takes an int and an object and returns an object.
 */
namespace PXCPlugin
{
    public interface IPXConnector
    {
        object Connect(int n, object d);
    }
}
