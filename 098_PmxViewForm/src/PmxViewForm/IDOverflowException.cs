using System;

namespace PmxViewForm
{
    /// <summary>
    /// IDObject に割り当てられるIDが残っていない
    /// </summary>
    class IDOverflowException : Exception
    {
    }
}
