namespace PmxEditor
{
    /// <summary>
    /// How an anchor measures the weight guide value. The first three values are the items of the
    /// skeleton view's guide combo box (none, axis, distance) and SkeletonData stores the value
    /// as an int. Off is the same as None.
    /// </summary>
    public enum AnchorGuideType
    {
        None = 0,
        Axis = 1,
        Distance = 2,
        Line = 3,
        Off = None,
    }
}
