namespace PmxEditor
{
    /// <summary>
    /// An anchor whose size is a radius (sphere, cylinder, capsule). With FixR set the radius
    /// handle is placed from R instead of R being measured from the handle.
    /// </summary>
    internal interface IRAnchor
    {
        float R { get; }
        bool FixR { get; set; }
        void SetR(float r);
    }
}
