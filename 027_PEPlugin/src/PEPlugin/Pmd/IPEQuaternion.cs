namespace PEPlugin.Pmd
{
    /// <summary>
    /// Rotation quaternion as the motion keys pass it.
    /// </summary>
    public interface IPEQuaternion
    {
        float X { get; set; }
        float Y { get; set; }
        float Z { get; set; }
        float W { get; set; }
    }
}
