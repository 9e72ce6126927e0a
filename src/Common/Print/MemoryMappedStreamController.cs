/*
 * Stores strings as length-prefixed UTF-8 records in a memory-mapped view stream and reads them
 * back. Each record is a 4-byte big-endian length followed by that many bytes. WriteLine grows the
 * storage when needed by replacing both the mapped file and the stream passed by ref. ReadLine and
 * ReadFields each consume one record. EndOfData peeks at the next length prefix and rewinds when
 * another record follows, so it belongs before each read.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.IO.MemoryMappedFiles;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// クラス
    /// </summary>
    public class MemoryMappedStreamController
    {

        /// <summary>１ブロック＝約1MB</summary>
        public const long BlockSize = 1024000;


        /// <summary>
        /// 行追加メソッド
        /// </summary>
        /// <param name="oMappedFile"></param>
        /// <param name="oStream"></param>
        /// <param name="sLine"></param>
        /// <returns></returns>
        public static bool WriteLine(ref MemoryMappedFile oMappedFile,ref MemoryMappedViewStream oStream,string sLine)
        {
            byte[] oBuffer = Encoding.UTF8.GetBytes(sLine);

            // A record needs 4 prefix bytes plus its payload. For example, with a capacity of 100,
            // a position of 90 and an 8-byte line, 4+8+90=102 exceeds 100, so a new map of
            // 100+8+4+1,024,000 bytes is created.
            if (4 + oBuffer.Length + oStream.Position > oStream.Capacity)
            {
                long nPos = oStream.Position;
                // The new map gets a random name. After the old contents are copied, the old
                // stream and map are disposed, so any other reference to them becomes unusable and
                // only the ref parameters hold the live objects.
                MemoryMappedFile oNewMappedFile = MemoryMappedFile.CreateNew(Path.GetRandomFileName(), oStream.Capacity + oBuffer.Length + 4+BlockSize);
                MemoryMappedViewStream oNewStream = oNewMappedFile.CreateViewStream();

                oStream.Position = 0;
                // The whole old capacity is copied from position 0. The position is then restored,
                // so writing continues right after the last record.
                oStream.CopyTo(oNewStream);
                oStream.Dispose();
                oMappedFile.Dispose();

                oMappedFile = oNewMappedFile;
                oStream = oNewStream;
                oStream.Position = nPos;
            }
            // The length is written most significant byte first. For example, a 300-byte line is
            // written as 0, 0, 1, 44.
            oStream.WriteByte((byte)(oBuffer.Length >> 24));
            oStream.WriteByte((byte)(oBuffer.Length >> 16));
            oStream.WriteByte((byte)(oBuffer.Length >> 8));
            oStream.WriteByte((byte)(oBuffer.Length));

            oStream.Write(oBuffer, 0, oBuffer.Length);
            return true;
        }

        /// <summary>
        /// 行取得メソッド
        /// </summary>
        /// <param name="oStream"></param>
        /// <param name="sLine"></param>
        /// <returns></returns>
        public static bool ReadLine(MemoryMappedViewStream oStream,out string sLine)
        {

            int nLength = 0;

            // The bytes are reassembled in the same order, so 0, 0, 1, 44 gives 300. The end of
            // the stream is not tested here, so EndOfData should confirm that a record exists
            // before this is called.
            nLength |= (oStream.ReadByte() << 24);
            nLength |= (oStream.ReadByte() << 16);
            nLength |= (oStream.ReadByte() << 8);
            nLength |= (oStream.ReadByte());


            byte[] oBuffer = new byte[nLength];
            oStream.Read(oBuffer, 0, oBuffer.Length);
            // The result is always true, so callers such as ReadFields can only fail through the
            // field analysis.
            sLine = Encoding.UTF8.GetString(oBuffer);
            return true;
        }

        /// <summary>
        /// 行の配列取得メソッド
        /// </summary>
        /// <param name="oStream"></param>
        /// <returns></returns>
        public static string[] ReadFields(MemoryMappedViewStream oStream)
        {
            string sLine;
            if (!ReadLine(oStream, out sLine))
            {
                return null;
            }

            string[] oArray;
            // A line that the delimited-text analysis (comma separator, double-quote quoting)
            // cannot split makes the method return null instead of an array.
            if ( !LibString.AnalyzeDelimitedText(sLine, ',', '"', true, false, out oArray))
            {
                return null;
            }

            return oArray;
        }

        /// <summary>
        /// 行終端判断メソッド
        /// </summary>
        /// <param name="oStream"></param>
        /// <returns></returns>
        public static bool EndOfData(MemoryMappedViewStream oStream)
        {

            int nLength = 0;
            // If the stream ends within the 4 prefix bytes, the method reports the end without
            // rewinding.
            for (int i = 0; i < 4; i++)
            {
                int nData = oStream.ReadByte();
                if (nData == -1)
                {
                    return true;

                }
                else
                {
                    nLength = (nLength << 8) | nData;
                }
            }

            // A zero length counts as the end. The unused tail of a freshly created map is
            // zero-filled, so it reads as a zero prefix. An empty string written by WriteLine also
            // has a zero prefix and is seen as the end of the data, and a prefix with the top bit
            // set reads as negative and ends the data as well.
            if (nLength > 0)
            {
                // Rewinding the 4 peeked bytes lets the following ReadLine see the prefix again.
                oStream.Position -= 4;
                return false;
            }

            return true;
        }
    }
}
