namespace PEPlugin.View
{
    /// <summary>
    /// What the parts selector shows. The values match the editor's selector states one to one
    /// (All = 0 … Morph = 4), which convert by number.
    /// </summary>
    public enum PartsSelectObject
    {
        All = 0,
        Manual = 1,
        Material = 2,
        WeightBone = 3,
        Morph = 4,
    }
}
