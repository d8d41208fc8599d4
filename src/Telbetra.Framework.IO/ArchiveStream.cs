using System;
using System.IO;
using System.Text;

namespace Telbetra.Framework.IO
{
    /// <summary>
    /// A read-only, forward-only stream over a byte array, with readers for the little-endian values of a
    /// resource archive. It cannot seek, so Image.FromStream reads the rest of it from where it stands.
    /// </summary>
    public class ArchiveStream : Stream
    {
        private readonly Byte[] m_Data;
        private Int32 m_Position;

        public ArchiveStream(Byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            this.m_Data = data;
        }

        public override Boolean CanRead
        {
            get { return true; }
        }

        public override Boolean CanSeek
        {
            get { return false; }
        }

        public override Boolean CanWrite
        {
            get { return false; }
        }

        public override Int64 Length
        {
            get { throw new NotSupportedException(); }
        }

        public override Int64 Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override Int32 Read(Byte[] buffer, Int32 offset, Int32 count)
        {
            count = Math.Min(count, this.m_Data.Length - this.m_Position);
            Array.Copy(this.m_Data, this.m_Position, buffer, offset, count);
            this.m_Position += count;
            return count;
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
            if (count < 0 || count > this.m_Data.Length - this.m_Position)
                throw new EndOfStreamException();

            Byte[] result = new Byte[count];
            this.Read(result, 0, count);
            return result;
        }

        public override void Flush()
        {
        }

        public override Int64 Seek(Int64 offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(Int64 value)
        {
            throw new NotSupportedException();
        }

        public override void Write(Byte[] buffer, Int32 offset, Int32 count)
        {
            throw new NotSupportedException();
        }
    }
}
