using PmxLib;
using Xunit;

// The program keeps settings in statics (the library locks, Pmx.SaveVersion …) that some tests
// set for a while: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PmxEditor.Tests
{
    /// <summary>
    /// The first step of the program's start (PmxEditorCore.Run): the two library unlocks, taken
    /// once for all tests, since each Unlock call locks again before it checks its key.
    /// </summary>
    static class ProgramStart
    {
        static readonly object s_sync = new object();
        static bool s_done;

        public static void Unlock()
        {
            lock (s_sync)
            {
                if (s_done) return;
                PmxLibClass.Unlock(PmxLibClass.RString(-167698971, "UnlockPmxLibClass_40c1ef0a-f3f4-4a90-b0d5-c49800b5d3a6-8679137546bas"));
                PmxEditorLibClass.Unlock(PmxEditorLibClass.RString(-665399987, "UnlockPmxEditorLibClass_d129670c-dfa0-42c6-9c87-175204440d8b"));
                s_done = true;
            }
        }
    }
}
