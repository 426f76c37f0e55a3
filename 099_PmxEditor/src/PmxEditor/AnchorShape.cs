namespace PmxEditor
{
    /// <summary>
    /// Shape of a weight anchor. SkeletonData stores it as an int, so the values must stay fixed.
    /// Box is the same shape as Cube (an eight-point box); the skeleton view names it so.
    /// </summary>
    public enum AnchorShape
    {
        None = 0,
        Cube = 1,
        Sphere = 2,
        Cylinder = 3,
        Capsule = 4,
        Box = Cube,
    }
}
