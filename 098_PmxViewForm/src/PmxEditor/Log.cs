/*
 * Writes a caught exception's full text to standard error.
 */
using System;

namespace PmxEditor
{
    /// <summary>
    /// メニュー処理で捕まえた例外の記録
    /// </summary>
    internal static class Log
    {
        public static void HandleException(Exception ex)
        {
            Console.Error.WriteLine(ex);
        }
    }
}
