using System;
using System.IO;
using System.Text;

namespace DalleTro.FontInfo
{
    /// <summary>
    /// Reads byte data for different data layouts.
    /// 
    /// The font data uses big-endian order, meaning that the most significant byte
    /// comes first. On Intel chips, the least significant byte comes first, because
    /// they use little-endian. This class converts all data to the correct "endianness"
    /// on-the-fly according to the BitConverter.IsLittleEndian property.
    /// </summary>
    class FontDataReader
    {
        #region Fields

        /// <summary>
        /// Owns the BinaryReader; the class has no Dispose, so the stream's lifetime is left to
        /// whoever passed it in.
        /// </summary>
        BinaryReader mReader;

        #endregion

        #region Constructor

        /// <summary>Sets the reader to use the specifed stream.</summary>
        public FontDataReader(Stream input)
        {
            this.mReader = new BinaryReader(input);
        }

        #endregion

        #region Properties

        /// <summary>Gets the underlying stream for the reader.</summary>
        public Stream BaseStream
        {
            get { return this.mReader.BaseStream; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Bytes are decoded as given; no reordering applies to strings, only to the numeric reads.
        /// </summary>
        public string ReadString(int byteCount, Encoding encoding)
        {
            // Near end of stream ReadBytes can return fewer than byteCount bytes without throwing.
            byte[] bytes = this.mReader.ReadBytes(byteCount);
            string result = encoding.GetString(bytes);
            return result;
        }

        /// <summary>Reads a single byte.</summary>
        public byte ReadByte()
        {
            return this.mReader.ReadByte();
        }

        /// <summary>Reads a 16 bit unsigned integer.</summary>
        public UInt16 ReadUInt16()
        {
            return BitConverter.ToUInt16(this.ReadBytesInternal(2), 0);
        }

        /// <summary>Reads a 16 bit signed integer.</summary>
        public Int16 ReadInt16()
        {
            return BitConverter.ToInt16(this.ReadBytesInternal(2), 0);
        }

        /// <summary>Reads a 32 bit unsigned integer.</summary>
        public UInt32 ReadUInt32()
        {
            return BitConverter.ToUInt32(this.ReadBytesInternal(4), 0);
        }

        /// <summary>Reads a 32 bit signed integer.</summary>
        public Int32 ReadInt32()
        {
            return BitConverter.ToInt32(this.ReadBytesInternal(4), 0);
        }

        /// <summary>Reads a 64 bit unsigned integer.</summary>
        public UInt64 ReadUInt64()
        {
            return BitConverter.ToUInt64(this.ReadBytesInternal(8), 0);
        }

        /// <summary>Reads a 64 bit signed integer.</summary>
        public Int64 ReadInt64()
        {
            return BitConverter.ToInt64(this.ReadBytesInternal(8), 0);
        }

        /// <summary>Reads an arbitrary number of bytes.</summary>
        /// <param name="count">The number of bytes to read.</param>
        /// <returns>The array of bytes that were read.</returns>
        private byte[] ReadBytesInternal(int count)
        {
            // Near end of stream fewer bytes may return; BitConverter then throws
            // ArgumentException for the short array.
            byte[] result = this.mReader.ReadBytes(count);

            // The file is big-endian, e.g. bytes 01 02 must read as 0x0102; on a little-endian
            // host the array is reversed before conversion.
            if (BitConverter.IsLittleEndian)
            {
                // Flip the order of the bytes so that they are little-endian.
                Array.Reverse(result);
            }

            return result;
        }

        #endregion
    }
}
