namespace PEPlugin.Pmd
{
    /// <summary>
    /// PMD expression (skin) category, numbered as in the PMD file.
    /// </summary>
    public enum ExpressionCategory
    {
        Base = 0,
        Eyebrow = 1,
        Eye = 2,
        Lip = 3,
        Other = 4,
    }
}
