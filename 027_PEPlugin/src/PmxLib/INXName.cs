namespace PmxLib
{
    /// <summary>
    /// A named model element; NXName is the name shown in lists and used to refer to the element
    /// by name.
    /// </summary>
    public interface INXName
    {
        string NXName { get; }
    }
}
