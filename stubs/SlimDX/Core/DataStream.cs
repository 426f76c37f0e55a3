// Stand-in for the outside library SlimDX (Direct3D: plain stand-in, nothing is rendered).
// A DataStream is a view on real memory (a locked buffer, texture or surface): what is
// written through it stays there and can be read back.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace SlimDX
{
    /// <summary>
    /// Here the stream is backed by a managed byte array; the SlimDX DataStream wraps native
    /// memory.
    /// </summary>
    public class DataStream : Stream
    {
        private readonly byte[] m_buffer;
        private readonly int m_offset;
        private readonly int m_size;
        private readonly bool m_canRead;
        private readonly bool m_canWrite;
        private long m_position;

        // A view of size bytes of buffer, starting at offset.
        internal DataStream(byte[] buffer, int offset, int size, bool canRead, bool canWrite)
        {
            m_buffer = buffer;
            m_offset = offset;
            m_size = size;
            m_canRead = canRead;
            m_canWrite = canWrite;
        }

        public override bool CanRead { get { return m_canRead; } }
        public override bool CanSeek { get { return true; } }
        public override bool CanWrite { get { return m_canWrite; } }
        public override long Length { get { return m_size; } }

        public override long Position
        {
            get { return m_position; }
            set { Seek(value, SeekOrigin.Begin); }
        }

        public override void Flush() { }

        public override long Seek(long offset, SeekOrigin origin)
        {
            long target;
            switch (origin)
            {
                case SeekOrigin.Begin: target = offset; break;
                case SeekOrigin.Current: target = m_position + offset; break;
                default: target = m_size - offset; break;
            }
            if (target < 0 || target > m_size)
                throw new InvalidOperationException("Cannot seek beyond the end of the stream.");
            m_position = target;
            return m_position;
        }

        public override void SetLength(long value) { throw new NotSupportedException(); }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (!m_canRead)
                throw new NotSupportedException();
            int n = (int)Math.Min(m_size - m_position, count);
            Buffer.BlockCopy(m_buffer, m_offset + (int)m_position, buffer, offset, n);
            m_position += n;
            return n;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (!m_canWrite)
                throw new NotSupportedException();
            if (m_position + count > m_size)
                throw new EndOfStreamException();
            Buffer.BlockCopy(buffer, offset, m_buffer, m_offset + (int)m_position, count);
            m_position += count;
        }

        public T[] ReadRange<T>(int count) where T : struct
        {
            T[] result = new T[count];
            ReadRange(result, 0, count);
            return result;
        }

        // Reads as many whole elements as the stream still holds, at most count; returns how many.
        public int ReadRange<T>(T[] buffer, int offset, int count) where T : struct
        {
            if (!m_canRead)
                throw new NotSupportedException();
            int elementSize = Marshal.SizeOf(typeof(T));
            int n = (int)Math.Min((m_size - m_position) / elementSize, count);
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                IntPtr target = Marshal.UnsafeAddrOfPinnedArrayElement(buffer, offset);
                Marshal.Copy(m_buffer, m_offset + (int)m_position, target, n * elementSize);
            }
            finally
            {
                handle.Free();
            }
            m_position += n * elementSize;
            return n;
        }

        public void WriteRange<T>(T[] data) where T : struct
        {
            WriteRange(data, 0, data.Length);
        }

        public void WriteRange<T>(T[] data, int offset, int count) where T : struct
        {
            if (!m_canWrite)
                throw new NotSupportedException();
            int bytes = count * Marshal.SizeOf(typeof(T));
            if (m_position + bytes > m_size)
                throw new EndOfStreamException();
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                IntPtr source = Marshal.UnsafeAddrOfPinnedArrayElement(data, offset);
                Marshal.Copy(source, m_buffer, m_offset + (int)m_position, bytes);
            }
            finally
            {
                handle.Free();
            }
            m_position += bytes;
        }
    }
}
