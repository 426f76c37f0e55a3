namespace PmxLib
{
    /// <summary>
    /// The version a model file is saved in. Auto takes the lowest version that holds everything
    /// the model uses (Pmx.RequireVersion). p2 and Ver20 are 2.0, p2_1 and Ver21 are 2.1.
    /// </summary>
    public enum PmxSaveVersion
    {
        Auto = 0,
        p2 = 1,
        p2_1 = 2,

        Ver20 = p2,
        Ver21 = p2_1,
    }
}
