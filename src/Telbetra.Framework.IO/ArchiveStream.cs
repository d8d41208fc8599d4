using System;
using System.IO;
using System.Text;

namespace Telbetra.Framework.IO
{
    /// <summary>
    /// A read-only stream over a byte array, with readers for the little-endian values of a resource archive.
    /// </summary>
    public class ArchiveStream : MemoryStream
    {
        public ArchiveStream(Byte[] data)
            : base(data, false)
        {
        }

        /// <exception cref="EndOfStreamException">The stream ends before the value.</exception>
        public new Byte ReadByte()
        {
            return this.ReadBytes(1)[0];
        }

        public Int32 ReadInt32()
        {
            Byte[] data = this.ReadBytes(4);
            return data[0] | (data[1] << 8) | (data[2] << 16) | (data[3] << 24);
        }

        /// <summary>
        /// Reads an Int32 byte count, then that many bytes of UTF-8 text.
        /// </summary>
        public String ReadString()
        {
            return Encoding.UTF8.GetString(this.ReadBytes(this.ReadInt32()));
        }

        /// <summary>
        /// Reads an Int32 byte count, then that many bytes into a new stream.
        /// </summary>
        public ArchiveStream ReadStream()
        {
            return new ArchiveStream(this.ReadBytes(this.ReadInt32()));
        }

        public Byte[] ReadBytes(Int32 count)
        {
            if (count < 0 || count > this.Length - this.Position)
                throw new EndOfStreamException();

            Byte[] result = new Byte[count];
            this.Read(result, 0, count);
            return result;
        }
    }
}
