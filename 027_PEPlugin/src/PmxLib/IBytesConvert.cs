namespace PmxLib
{
    /// <summary>
    /// An object that turns itself into a byte block of ByteCount bytes and back.
    /// </summary>
    public interface IBytesConvert
    {
        int ByteCount { get; }
        byte[] ToBytes();
        void FromBytes(byte[] bytes, int startIndex);
    }
}
