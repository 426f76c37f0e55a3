using PEPlugin.Pmx;

/// <summary>
/// Pmxの拡張メソッドがあるクラス
/// </summary>
static class IPXPmxExtensions
{
    /// <summary>
    /// [拡張メソッド] Boneのindexを取得します
    /// </summary>
    /// <param name="Pmx"></param>
    /// <param name="BoneName">もととなるボーン</param>
    /// <returns>Indexまたは-1</returns>
    public static int GetBoneIndex(this IPXPmx Pmx, string BoneName)
    {
        // Returns the first match, so with duplicate names later bones are never found; comparison
        // is exact and case-sensitive.
        for (int i = 0; i < Pmx.Bone.Count; i++)
        {
            if (Pmx.Bone[i].Name == BoneName)
            {
                return i;
            }
        }
        // A null BoneName matches only a bone whose Name is null.
        return -1; // 見つからなかった
    }

    /// <summary>
    /// [拡張メソッド] Morphのindexを取得します
    /// </summary>
    /// <param name="Pmx"></param>
    /// <param name="MorphName">もととなるモーフ</param>
    /// <returns>Indexまたは-1</returns>
    public static int GetMorphIndex(this IPXPmx Pmx, string MorphName)
    {
        // Same first-match, case-sensitive rule as GetBoneIndex; duplicate morph names resolve to
        // the lowest index.
        for (int i = 0; i < Pmx.Morph.Count; i++)
        {
            if (Pmx.Morph[i].Name == MorphName)
            {
                return i;
            }
        }
        return -1; // 見つからなかった
    }
}
