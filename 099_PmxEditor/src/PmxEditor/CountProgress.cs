/*
 * Mutable progress record made of public fields: a cancel flag, status text, and a current count
 * against a maximum.
 */
namespace PmxEditor
{
    class CountProgress
    {
        public bool Cancel; // キャンセルフラグ
        public string State = "";   // 動作メッセージ
        public int MaxCount;    // 最大値
        public int Count;       // 現在値

        public CountProgress()
        {
        }
    }
}
