namespace PXCPlugin
{
    /// <summary>
    /// PluginのIDの連番処理を行うクラス
    /// </summary>
    static class CPluginID
    {
        /// <summary>
        /// Plugin有効範囲内で、連番で値を返し続ける
        /// </summary>
        private static int m_id = 0;

        /// <summary>
        /// 現在のIdの次のIdを返す
        /// </summary>
        /// <returns></returns>
        public static int GetID()
        {
            // Pre-increment means the first ID after start or reset is 1.
            return ++m_id;
        }

        /// <summary>
        /// プラグイン終了時判定に使用して字数繰り返している作業IDを初期化する
        /// </summary>
        public static void ResetID()
        {
            // After this, the next GetID returns 1 again.
            m_id = 0;
        }
    }
}
