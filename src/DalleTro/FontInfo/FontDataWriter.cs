/*
 * Writes binary font data to a stream in big-endian byte order. Multi-byte integers are converted
 * with BitConverter and reversed on little-endian hosts before going out through a BinaryWriter,
 * while single bytes and encoded strings are written as they are.
 */
using System;
using System.IO;
using System.Text;

namespace DalleTro.FontInfo
{

    internal class FontDataWriter
    {
        private BinaryWriter mWriter;

        public FontDataWriter(Stream output) {
            mWriter = new BinaryWriter(output);
        }

        public Stream BaseStream {
            get { return mWriter.BaseStream; }
        }

        /// <summary>
        /// The string's encoded bytes are written with no length prefix or terminator, so nothing
        /// in the output marks where the string ends.
        /// </summary>
        public void Write(string data, Encoding encoding) {
            byte[] d = encoding.GetBytes(data);
            mWriter.Write(d);
        }

        public void Write(byte data) {
            // A single byte has no byte order, so it skips the reversal path.
            mWriter.Write(data);
        }

        public void Write(ushort data) {
            byte[] tempData = BitConverter.GetBytes(data);
            WriteBytesInternal(tempData);
        }

        public void Write(short data) {
            byte[] tempData = BitConverter.GetBytes(data);
            WriteBytesInternal(tempData);
        }

        public void Write(uint data) {
            byte[] tempData = BitConverter.GetBytes(data);
            WriteBytesInternal(tempData);
        }

        public void Write(int data) {
            byte[] tempData = BitConverter.GetBytes(data);
            WriteBytesInternal(tempData);
        }

        public void Write(ulong data) {
            byte[] tempData = BitConverter.GetBytes(data);
            WriteBytesInternal(tempData);
        }

        public void Write(long data) {
            byte[] tempData = BitConverter.GetBytes(data);
            WriteBytesInternal(tempData);
        }

        void WriteBytesInternal(byte[] data) {
            byte[] d;
            // On little-endian hosts the bytes are reversed in a copy, so the ushort 0x1234 goes
            // out as 12 34 instead of 34 12; on big-endian hosts BitConverter already yields that
            // order.
            if (BitConverter.IsLittleEndian) {
                d = new byte[data.Length];
                Array.Copy(data, d, data.Length);
                Array.Reverse(d);
            } else {
                d = data;
            }
            mWriter.Write(d);
        }
    }

}
