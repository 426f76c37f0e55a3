/*
 * Holds sixteen floats named by row then column, M11 to M44.
 */
namespace PEPlugin.Pmd
{
    /// <summary>
    /// 4x4 row-major matrix; the translation sits in M41..M43.
    /// </summary>
    public interface IPEMatrix
    {
        float M11 { get; set; }
        float M12 { get; set; }
        float M13 { get; set; }
        float M14 { get; set; }
        float M21 { get; set; }
        float M22 { get; set; }
        float M23 { get; set; }
        float M24 { get; set; }
        float M31 { get; set; }
        float M32 { get; set; }
        float M33 { get; set; }
        float M34 { get; set; }
        /// <summary>
        /// With translation in the fourth row, a point is multiplied as a row vector: x' = x*M11 +
        /// y*M21 + z*M31 + M41. A pure move by (1, 2, 3) has M41..M43 = 1, 2, 3.
        /// </summary>
        float M41 { get; set; }
        float M42 { get; set; }
        float M43 { get; set; }
        float M44 { get; set; }
    }
}
