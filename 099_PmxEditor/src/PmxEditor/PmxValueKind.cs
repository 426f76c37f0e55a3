namespace PmxEditor
{
    /// <summary>
    /// PmxValueData が保持している値の種類
    /// </summary>
    public enum PmxValueKind
    {
        Int,
        Float,
        Vector2,
        Vector3,
        Vector4,
    }
}
