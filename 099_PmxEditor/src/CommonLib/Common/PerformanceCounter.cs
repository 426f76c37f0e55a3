/*
 * Wraps Windows timing calls and uses them for a fixed-rate frame loop. PerformanceCounter exposes
 * the high-resolution counter and its frequency, plus the multimedia timer functions. Run creates
 * a fresh stop flag, seeds the next-frame time from timeGetTime and starts FrameProc through
 * BeginInvoke. FrameProc raises Tick once per frame, or TickSkip when a whole frame is overdue,
 * then sleeps until the next frame. Stop and Dispose clear the current flag, and the loop ends the
 * next time it checks that flag. Tick and TickSkip handlers run on the background thread, not on
 * the caller's thread.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace CommonLib.Common
{
    /// <summary>
    /// 高性能なタイマーカウンタ
    /// </summary>
    class PerformanceCounter
    {
        // 周波数
        static long m_freq = 0;
        /// <summary>
        /// Cached reciprocal of the counter frequency, so conversions multiply instead of divide;
        /// it is set once in the static constructor.
        /// </summary>
        static double m_freqInv;

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        static extern Int16 QueryPerformanceCounter(ref Int64 x);

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        static extern Int16 QueryPerformanceFrequency(ref Int64 x);

        [System.Runtime.InteropServices.DllImport("winmm.dll")]
        static extern int timeBeginPeriod(uint uPeriod);
        [System.Runtime.InteropServices.DllImport("winmm.dll")]
        static extern int timeEndPeriod(uint uPeriod);
        [System.Runtime.InteropServices.DllImport("winmm.dll")]
        static extern uint timeGetTime();

        public static int TimeBeginPeriod(uint uPeriod)
        {
            return timeBeginPeriod(uPeriod);
        }
        public static int TimeEndPeriod(uint uPeriod)
        {
            return timeEndPeriod(uPeriod);
        }
        public static uint TimeGetTime()
        {
            return timeGetTime();
        }

        /// <summary>
        /// Runs once before the class is first used, so Now, ToSeconds and ToMilliSeconds always
        /// see the frequency already read.
        /// </summary>
        static PerformanceCounter()
        {
            m_freq = 0;
            QueryPerformanceFrequency(ref m_freq);
            m_freqInv = 1.0 / m_freq;
        }

        /// <summary>
        /// Raw counter ticks; only the difference between two readings means anything, and
        /// ToSeconds or ToMilliSeconds turns it into time.
        /// </summary>
        public static long Now
        {
            get
            {
                long v = 0;
                QueryPerformanceCounter(ref v);
                return v;
            }
        }

        /// <summary>秒単位に変換する</summary>
        public static double ToSeconds(long count)
        {
            // Example: with a frequency of 10,000,000 ticks per second, 25,000,000 ticks give 2.5
            // seconds.
            return count * m_freqInv;
        }

        public static double ToMilliSeconds(long count)
        {
            return count * 1000 * m_freqInv;
        }
    }

    class FrameThread : IDisposable
    {
        /// <summary>1秒間のフレーム数</summary>
        double m_fps;
        public double FPS
        {
            get
            {
                return m_fps;
            }
            set
            {
                if (m_fps == value) return;
                m_fps = value;
                // Frame length in milliseconds, the unit timeGetTime uses: 60 FPS gives about
                // 16.67 ms.
                m_tickSpan = 1000.0 / m_fps;
            }
        }
        double m_tickSpan = -1;
        double m_nextTick;
        public class LockKey
        {
            public bool IsLock;
        }
        MethodInvoker m_frameProc;
        IAsyncResult m_result;
        /// <summary>
        /// Flag the running loop polls; Run replaces it with a new object each time, and Stop
        /// clears whichever one is current.
        /// </summary>
        LockKey m_runFlag;


        /// <summary>フレームコールバック</summary>
        public event EventHandler Tick;
        /// <summary>フレームスキップコールバック</summary>
        public event EventHandler TickSkip;

        bool m_skip = true;
        /// <summary>フレームスキップのチェックを有効にするか</summary>
        public bool Skip
        {
            get
            {
                return m_skip;
            }
            set
            {
                m_skip = value;
            }
        }

        /// <summary>フレーム機能が有効か</summary>
        public bool Enable { get; set; }

        public FrameThread()
        {
            // Default rate is 60 frames per second; Enable starts false, so a started loop raises
            // no Tick until it is switched on.
            FPS = 60;
            Enable = false;
            m_runFlag = new LockKey();
        }

        /// <summary>
        /// If a loop is marked running, this hands off to Stop, which clears the flag and calls
        /// back here with the flag now false; that second pass drops the delegate reference.
        /// Nothing here blocks on m_result, so the old loop ends at its own next flag check.
        /// </summary>
        void WaitRunFinish()
        {
            if (m_frameProc != null)
            {
                if (m_runFlag.IsLock)
                {
                    Stop();
                }
                else
                {
                    if (m_result != null)
                    {
                        try
                        {
                            m_frameProc = null;
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        public void Run()
        {
            // シーケンス完了待ち
            WaitRunFinish();

            // Each run gets its own flag, so a loop left from an earlier run still sees its own
            // flag cleared and ends instead of running on beside the new one.
            LockKey runFlag = new LockKey();
            m_runFlag = runFlag;
            m_frameProc = () => FrameProc(runFlag);
            // The first frame is due at the current tick, so FrameProc raises Tick straight away
            // and schedules the later frames from there.
            uint tm = GetCurTickCount();
            m_nextTick = tm;
            // Set before BeginInvoke so the loop's first check of the flag sees it true.
            m_runFlag.IsLock = true;
            // BeginInvoke runs FrameProc on a thread-pool thread and returns at once;
            // WaitRunFinish checks the stored result to see that a run was started.
            m_result = m_frameProc.BeginInvoke(null, null);
        }
        public void Stop()
        {
            if (m_frameProc != null)
            {
                // Clearing the flag is the only stop signal; the loop notices it at its next while
                // check, after any sleep in progress.
                m_runFlag.IsLock = false;
            }
            WaitRunFinish();
        }

        void FrameProc(LockKey runFlag)
        {
            try
            {
                while (runFlag.IsLock)
                {
                    lock (runFlag)
                    {
                        uint curTick = GetCurTickCount();

                        if (m_skip)
                        {
                            // A frame is skipped only when the clock is already past the end of
                            // the frame that is due. Example at 60 FPS: m_nextTick 1000 and
                            // curTick 1020 exceeds 1016.67, so TickSkip is raised and m_nextTick
                            // moves to 1016.67. A loop that is further behind skips one frame per
                            // 3 ms pass until it catches up.
                            double rest = m_nextTick + m_tickSpan;
                            if (curTick > rest)
                            {
                                // 次のフレームまでの時間が経過してしまったのでスキップ
                                if (TickSkip != null)
                                {
                                    TickSkip(this, EventArgs.Empty);
                                }
                                m_nextTick += m_tickSpan;
                                HighDivisionSleep(3);
                                continue;
                            }
                        }

                        // フレーム処理
                        if (Enable && Tick != null)
                        {
                            Tick(this, EventArgs.Empty);
                        }

                        // 処理中に遅延が生じたかもしれないので現在時刻を取得
                        curTick = GetCurTickCount();
                        // m_nextTick advances by one span from the schedule, not from the current
                        // time, so small delays do not add up. Example: 1016.67 becomes 1033.33;
                        // if the handlers finished at 1025, the loop sleeps (int)8.33 = 8 ms.
                        m_nextTick += m_tickSpan;
                        int msec = (int)(m_nextTick - curTick);
                        // 次のフレームまでウェイトをかける
                        if (msec > 0)
                        {
                            HighDivisionSleep(msec);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        uint GetCurTickCount()
        {
            // Requests 1 ms resolution from the multimedia timer only for this read; each
            // timeBeginPeriod here is matched by a timeEndPeriod with the same value.
            PerformanceCounter.TimeBeginPeriod(1);
            uint curTick = PerformanceCounter.TimeGetTime();
            PerformanceCounter.TimeEndPeriod(1);
            return curTick;
        }

        void HighDivisionSleep(int msec)
        {
            if (msec > 0)
            {
                PerformanceCounter.TimeBeginPeriod(1);
                // The 1 ms period is held only while sleeping, so the wake-up lands close to the
                // requested time instead of on the default, coarser timer tick.
                Thread.Sleep(msec);
                PerformanceCounter.TimeEndPeriod(1);
            }
            else
            {
                // A wait of zero or less still gives up the rest of the time slice instead of
                // returning at once.
                Thread.Sleep(0);
            }
        }

        public void Dispose()
        {
            // Stops a running loop the same way Stop does.
            WaitRunFinish();
        }
    }
}
