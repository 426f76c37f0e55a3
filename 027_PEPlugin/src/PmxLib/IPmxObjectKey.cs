namespace PmxLib
{
    /// <summary>
    /// Tells which kind of model object an object stands for.
    /// </summary>
    public interface IPmxObjectKey
    {
        PmxObjectType ObjectKey { get; }
    }
}
