using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace CommonLib.Serialize
{
    /// <summary>
    /// Object ↔ XML file and object ↔ binary stream, with the .NET serializers. XML needs a
    /// public type with a parameterless constructor; binary needs [Serializable].
    /// </summary>
    static class SerializeHelper
    {
        /// <summary>
        /// Writes obj to the file at path as XML (UTF-8), replacing the file.
        /// </summary>
        public static void Serialize<T>(string path, T obj)
        {
            var xs = new XmlSerializer(typeof(T));
            using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                xs.Serialize(fs, obj);
            }
        }

        /// <summary>
        /// Reads an object from the XML file at path. A missing or unreadable file gives the
        /// default of T (null for classes).
        /// </summary>
        public static T DeSerialize<T>(string path)
        {
            try
            {
                var xs = new XmlSerializer(typeof(T));
                using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    return (T)xs.Deserialize(fs);
                }
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Writes obj to ms at its position in the binary format.
        /// </summary>
        public static void BinSerialize<T>(MemoryStream ms, T obj)
        {
            new BinaryFormatter().Serialize(ms, obj);
        }

        /// <summary>
        /// Reads one object written by BinSerialize from ms at its position.
        /// </summary>
        public static T BinDeserialize<T>(MemoryStream ms)
        {
            return (T)new BinaryFormatter().Deserialize(ms);
        }

        /// <summary>
        /// Writes obj as a block: its byte count (4 bytes, little-endian) and then the binary
        /// data, so a reader knows where the block ends.
        /// </summary>
        public static void BinSerializeBlock<T>(MemoryStream ms, T obj)
        {
            using (var block = new MemoryStream())
            {
                BinSerialize<T>(block, obj);
                int len = (int)block.Length;
                ms.Write(BitConverter.GetBytes(len), 0, 4);
                ms.Write(block.GetBuffer(), 0, len);
            }
        }

        /// <summary>
        /// Reads a block written by BinSerializeBlock; ms is left just after the block.
        /// </summary>
        public static T BinDeserializeBlock<T>(MemoryStream ms)
        {
            var head = new byte[4];
            if (ms.Read(head, 0, 4) != 4) throw new EndOfStreamException();
            int len = BitConverter.ToInt32(head, 0);
            var data = new byte[len];
            if (ms.Read(data, 0, len) != len) throw new EndOfStreamException();
            using (var block = new MemoryStream(data))
            {
                return BinDeserialize<T>(block);
            }
        }
    }
}
