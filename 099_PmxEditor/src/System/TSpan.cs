/*
 * Times a block of code with one shared static Stopwatch. Start restarts it from zero, and
 * EndToOut stops it, converts the elapsed ticks to microseconds or milliseconds, optionally prints
 * that value and returns it. Because the stopwatch is static, overlapping measurements overwrite
 * each other.
 */
using System;
using System.Diagnostics;

namespace System
{
    /// <summary>
    /// 処理時間計測クラス staticクラス版
    /// 使用方法は以下のように使用できる
    /// TSpan.Start();
    /// Process;
    /// double = TSpan.EndToOut + console out
    /// </summary>
    class TSpan
    {
        private static Stopwatch m_sw;

        /// <summary>
        /// 詳しくはMsgOut()参照
        /// </summary>
        public static int MsgOutType { get; set; }

        /// <summary>
        /// staticコンストラクタ
        /// </summary>
        static TSpan()
        {
            m_sw = new Stopwatch();
            MsgOutType = 0;
        }

        /// <summary>
        /// 時間計測を開始する
        /// </summary>
        public static void Start()
        {
            // Stop and Reset before Start make repeated calls restart at zero instead of adding to
            // the earlier time.
            m_sw.Stop();
            m_sw.Reset();
            m_sw.Start();
        }

        /// <summary>
        /// 計測を終了して時間をコンソール出力する
        /// </summary>
        public static double EndToOut(bool msec = false)
        {
            // Passes an empty message, which is not null, so the value and unit are still printed.
            return EndToOut("", msec);
        }

        /// <summary>
        /// メッセージ出力用・固定のアウトプットをしたい場合は、MsgOutTypeプロパティを弄ります
        /// 初期状態は0
        /// string型で引数を渡すとconsoleにメッセージを出力。
        /// 0以外ではダミー処理
        /// </summary>
        /// <param name="msg"></param>
        private static void MsgOut(string msg)
        {
            // Only 0 writes to the console; any other MsgOutType silences all output.
            switch (MsgOutType)
            {
                case 0:
                    Console.WriteLine(msg);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 計測を終了して時間をコンソール出力する
        /// </summary>
        /// <param name="msg">メッセージ　nullの場合は出力しない</param>
        /// <param name="msec">trueの場合ミリ秒で出力　初期値はマイクロ秒</param>
        /// <returns></returns>
        public static double EndToOut(string msg = null, bool msec = false)
        {
            m_sw.Stop();
            double total = 0.0;

            if (msec)
            {
                // Ticks divided by Stopwatch.Frequency gives seconds. For example, 25,000 ticks at
                // 10,000,000 per second is 2.5 ms here, or 2500 us in the branch below.
                total = 1000.0 * m_sw.ElapsedTicks / Stopwatch.Frequency;

                if (msg != null)
                {
                    MsgOut(msg + total + " [ms]");
                }
            }
            else
            {
                total = 1000000.0 * m_sw.ElapsedTicks / Stopwatch.Frequency;
                if (msg != null)
                {
                    MsgOut(msg + total + " [us]");
                }
            }

            // The stopwatch stays stopped, so calling EndToOut again without Start returns the
            // same value.
            return total;
        }
    }
}
