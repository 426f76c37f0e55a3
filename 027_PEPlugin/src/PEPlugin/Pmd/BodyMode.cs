namespace PEPlugin.Pmd
{
    /// <summary>
    /// Rigid body physics mode, numbered as in the model file. DonotCalc is a second name some
    /// plugins use for the third mode.
    /// </summary>
    public enum BodyMode
    {
        Static = 0,
        Dynamic = 1,
        DynamicWithBone = 2,
        DonotCalc = DynamicWithBone,
    }
}
