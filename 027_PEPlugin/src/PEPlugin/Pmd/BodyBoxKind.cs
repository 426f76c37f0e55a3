namespace PEPlugin.Pmd
{
    /// <summary>
    /// Rigid body shape, numbered as in the model file.
    /// </summary>
    public enum BodyBoxKind
    {
        Sphere = 0,
        Box = 1,
        Capsule = 2,
    }
}
