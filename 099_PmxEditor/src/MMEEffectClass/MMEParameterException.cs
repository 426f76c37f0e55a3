using System;

namespace MMEEffectClass
{
    /// <summary>
    /// Raised when an effect parameter does not have the shape a value needs (for example a
    /// scalar where a vector is written).
    /// </summary>
    internal class MMEParameterException : Exception
    {
        public MMEParameterException(string message)
            : base(message)
        {
        }
    }
}
