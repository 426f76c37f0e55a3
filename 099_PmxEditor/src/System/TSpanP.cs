using System;
using System.Diagnostics;

namespace System
{
    /// <summary>
    /// 処理時間計測クラス インスタンス生成版
    /// 使用方法は以下のように使用できる
    /// TSpanP.Start();
    /// Process;
    /// double = TSpanP.EndToOut + console out
    /// 使わないならstaticが楽・・・
    /// </summary>
    class TSpanP
    {
        /// <summary>
        /// Each instance owns its own stopwatch, so several timings can run side by side.
        /// </summary>
        private Stopwatch m_sw;
        
        /// <summary>
        /// 生成したインスタンス内にStopwatchオブジェクトを用意
        /// 上記を参照
        /// </summary>
        public Stopwatch SW
        {
            // Exposes the stopwatch itself, so calls on it change what this instance reports.
            get { return this.m_sw; }
        }

        /// <summary>
        /// 詳しくはEndToOut()参照
        /// </summary>
        public int MsgOutType { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TSpanP()
        {
            m_sw = new Stopwatch();
            this.MsgOutType = 0;
        }

        /// <summary>
        /// 上記参照
        /// </summary>
        public void Start()
        {
            m_sw.Stop();
            m_sw.Reset();
            m_sw.Start();
        }
        
        /// <summary>
        /// 上記参照
        /// </summary>
        public void Stop()
        {
            m_sw.Stop();
        }

        /// <summary>
        /// 単純にTicksを数値に置き換えて返す　やりたい計算ができれば良い
        /// </summary>
        /// <returns></returns>
        public long Ticks()
        {
            // These are raw Stopwatch ticks, counted in units of Stopwatch.Frequency, not TimeSpan
            // ticks.
            return m_sw.ElapsedTicks;
        }

        /// <summary>
        /// ミリ秒単位で時間計測して値を返す
        /// </summary>
        /// <returns></returns>
        public double MiliSec()
        {
            // Reads without stopping, so while the stopwatch runs each call returns a larger
            // value.
            return 1000.0 * m_sw.ElapsedTicks / Stopwatch.Frequency;
        }

        /// <summary>
        /// マイクロ秒単位で時間計測して値を返す
        /// </summary>
        /// <returns></returns>
        public double MicroSec()
        {
            return 1000000.0 * m_sw.ElapsedTicks / Stopwatch.Frequency;
        }

        /// <summary>
        /// メッセージ出力用・固定のアウトプットをしたい場合は、MsgOutTypeプロパティを弄ります
        /// 初期状態は0
        /// string型で引数を渡すとconsoleにメッセージを出力。
        /// 0以外ではダミー処理
        /// </summary>
        /// <param name="msg"></param>
        private void MsgOut(string msg)
        {
            // Any MsgOutType other than 0 silences output.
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
        /// 上記参照　マイクロ秒出力
        /// </summary>
        /// <returns></returns>
        public double EndToOut()
        {
            // Passes an empty message, so with MsgOutType 0 it always prints the time in
            // microseconds.
            return EndToOut("", false);
        }

        /// <summary>
        /// 計測を終了して時間をコンソール出力する
        /// </summary>
        /// <param name="msg">メッセージ　nullの場合は出力しない</param>
        /// <param name="msec">trueの場合ミリ秒で出力　初期値はマイクロ秒</param>
        /// <returns></returns>
        public double EndToOut(string msg = null, bool msec = false)
        {
            // Stops but does not reset. Later reads return the same total until Start is called.
            m_sw.Stop();
            double total = 0.0;

            if (msec)
            {
                // Example: 25,000 ticks at a frequency of 10,000,000 gives 2.5 ms, or 2500 us.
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

            return total;
        }
    }
}
