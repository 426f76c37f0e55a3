// Stand-in for the outside library SlimDX (Direct3D: plain stand-in, nothing is rendered).
// Buffers are real memory: what is written through a lock stays and can be read back.
using System;

namespace SlimDX.Direct3D9
{
    public abstract class Resource : IDisposable
    {
        public bool Disposed { get; private set; }

        public void Dispose()
        {
            // Only sets the flag; SlimDX releases the Direct3D object, while here nothing checks
            // the flag and the memory can still be locked after disposal.
            Disposed = true;
        }

        // A DataStream on bytes [offset, offset + size) of memory; size 0 means up to the end.
        internal static DataStream LockBytes(byte[] memory, int offset, int size, LockFlags flags)
        {
            if (size == 0)
                size = memory.Length - offset;
            return new DataStream(memory, offset, size, true, (flags & LockFlags.ReadOnly) == 0);
        }
    }

    public class VertexBuffer : Resource
    {
        internal readonly byte[] Memory;

        public VertexBuffer(Device device, int sizeInBytes, Usage usage, VertexFormat format, Pool pool)
        {
            Memory = new byte[sizeInBytes];
            Description = new VertexBufferDescription(format);
        }

        public VertexBufferDescription Description { get; private set; }

        public DataStream Lock(int offset, int size, LockFlags flags) { return LockBytes(Memory, offset, size, flags); }
        public void Unlock() { }
    }

    public struct VertexBufferDescription
    {
        internal VertexBufferDescription(VertexFormat fvf) : this()
        {
            FVF = fvf;
        }

        public VertexFormat FVF { get; private set; }
    }

    public class IndexBuffer : Resource
    {
        internal readonly byte[] Memory;

        public IndexBuffer(Device device, int sizeInBytes, Usage usage, Pool pool, bool sixteenBit)
        {
            // The sixteenBit argument is not kept: the buffer is plain bytes, and readers such as
            // BaseMesh take the index width from their own flags.
            Memory = new byte[sizeInBytes];
        }

        public DataStream Lock(int offset, int size, LockFlags flags) { return LockBytes(Memory, offset, size, flags); }
        public void Unlock() { }
    }

    public class VertexDeclaration : IDisposable
    {
        private readonly VertexElement[] m_elements;

        public VertexDeclaration(Device device, VertexElement[] elements)
        {
            m_elements = (VertexElement[])elements.Clone();
        }

        public void Dispose() { }
    }

    public struct VertexElement
    {
        private readonly short m_stream;
        private readonly short m_offset;
        private readonly DeclarationType m_type;
        private readonly DeclarationMethod m_method;
        private readonly DeclarationUsage m_usage;
        private readonly byte m_usageIndex;

        public VertexElement(short stream, short offset, DeclarationType declarationType, DeclarationMethod declarationMethod, DeclarationUsage declarationUsage, byte usageIndex)
        {
            m_stream = stream;
            m_offset = offset;
            m_type = declarationType;
            m_method = declarationMethod;
            m_usage = declarationUsage;
            m_usageIndex = usageIndex;
        }

        // Marks the end of a declaration: stream 0xFF, type "unused" (17).
        public static VertexElement VertexDeclarationEnd
        {
            get { return new VertexElement(0xFF, 0, (DeclarationType)17, DeclarationMethod.Default, DeclarationUsage.Position, 0); }
        }
    }
}
