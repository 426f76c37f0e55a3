// boolに関数を追加する
static class BoolExtensions
{
    /// <summary>
    /// [拡張メソッド] Boolをintに変換
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static int Bool2Int(this bool value)
    {
        // Gives the 0/1 form that CheckBool accepts.
        return value ? 1 : 0;
    }
}
