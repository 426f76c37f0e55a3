// Stand-in for the outside library SlimDX (Direct3D: plain stand-in, nothing is rendered).
using System;

namespace SlimDX
{
    // The outcome of a Direct3D call: an HRESULT code (0 = success, negative = failure).
    public struct Result : IEquatable<Result>
    {
        private readonly int m_code;

        internal Result(int code) { m_code = code; }

        public static bool operator ==(Result left, Result right) { return left.m_code == right.m_code; }
        public static bool operator !=(Result left, Result right) { return left.m_code != right.m_code; }

        public bool Equals(Result other) { return m_code == other.m_code; }
        public override bool Equals(object obj) { return obj is Result && Equals((Result)obj); }
        public override int GetHashCode() { return m_code; }
    }
}
