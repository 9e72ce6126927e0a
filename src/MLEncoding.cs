/*
 * Wraps one text encoding chosen by name and gives byte-based string helpers on top of it. These
 * measure byte length, classify single-byte strings as digits, letters or spaces, cut and pad by
 * byte counts with 1-based start positions, and compare two strings byte by byte. They also
 * convert half-width digits, letters and spaces to full-width ones. The constructor sets the two
 * fields every method depends on: the Encoding used for all byte counts, and the conversion table
 * read by ConvertWideString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TELRIVIA.MLV5
{
    public class MLEncoding
    {
        /// <summary>
        /// Set once in the constructor. Every byte count, byte cut and byte comparison in this
        /// class goes through it, so results depend on the code page chosen.
        /// </summary>
        private Encoding m_oEncoding = null;

        /// <summary>
        /// ワイド文字化テーブル
        /// </summary>
        private SortedList<char, char> m_oWideConversionItems = null;

        #region "基本"

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sCodePageName">プログラム基本設定のプロファイルで設定された文字コード名</param>
        public MLEncoding(string sCodePageName)
        {
            // Encoding.GetEncoding throws for a name it does not know, so construction fails
            // before the conversion table is built.
            this.m_oEncoding = Encoding.GetEncoding(sCodePageName);

            // The table must exist before ConvertWideString runs. Building it here means every
            // constructed instance has it.
            this.CreateWideConversionItems();
        }

        /// <summary>
        /// エンコーディングを取得する
        /// </summary>
        public Encoding Encoding
        {
            get
            {
                // The same instance used internally, so callers encoding with it count bytes the
                // same way as LenB.
                return m_oEncoding;
            }
        }

        /// <summary>
        /// 文字列のバイト列数を返す
        /// </summary>
        /// <param name="sTarget">文字列</param>
        /// <returns>文字列のバイト数</returns>
        public int LenB(string sTarget)
        {
            if (sTarget == null)
            {
                // A null string counts as 0 bytes instead of throwing. The classification methods
                // below still read sText.Length, so they need a non-null string.
                return 0;
            }
            // The count depends on the encoding. A character outside the single-byte range counts
            // more than one byte, which is how the checks below spot full-width text.
            return m_oEncoding.GetByteCount(sTarget);
        }

        /// <summary>
        /// 半角の文字列かを返す
        /// </summary>
        /// <param name="sText">文字列</param>
        /// <returns>true:半角の文字列/false:半角以外の文字列</returns>
        public bool IsHalf(string sText)
        {
            if (string.IsNullOrEmpty(sText))
            {
                // Null or empty is neither half-width nor full-width.
                return false;
            }

            //文字数と長さが等しいかを返す
            return (this.LenB(sText).Equals(sText.Length));
        }

        /// <summary>
        /// 全角の文字列かを返す
        /// </summary>
        /// <param name="sText">文字列</param>
        /// <returns>true:全角の文字列/false:全角以外の文字列</returns>
        public bool IsWide(string sText)
        {
            if (string.IsNullOrEmpty(sText))
            {
                // Only the totals are compared. For example, two characters of two bytes each give
                // 4 bytes, which equals 2 × 2.
                return false;
            }

            //文字列の長さが文字数*2と等しいかを返す
            return (this.LenB(sText).Equals(sText.Length * 2));
        }

        /// <summary>
        /// 文字列が数値かを返す
        /// バックエンド部(C#)が1文字ずつ処理の為。(VBAは文字列をループし1文字ずつ処理)
        /// </summary>
        /// <param name="sText">文字列</param>
        /// <param name="bAllowHalfSpace">半角スペースを許すか(Trueで許す)</param>
        /// <returns>true:数値文字列/false:それ以外の文字列</returns>
        /// <remarks>引数にchar型を渡す為 "上位ビットは0のみ" という制限あり。</remarks>
        public bool IsDigit(string sText, bool bAllowHalfSpace = false)
        {
            // バイト数の取得
            int iLen = this.LenB(sText);
            // 全角文字の判定
            if (iLen != sText.Length)
            {
                // Any character wider than one byte makes the byte count exceed the character
                // count. This single check rejects the whole string before any per-character test.
                return false;
            }

            // 文字列のループ
            for (int i = 0; i < sText.Length; i++)
            {
                // 文字の取得
                char oChar = sText[i];

                // 数値ではない場合
                if (!char.IsDigit(oChar))
                {
                    // 半角スペースを許可するかの判定
                    if (oChar != ' ' || !bAllowHalfSpace)
                    {
                        // 数値以外が含まれているので、falseで終了。
                        return false;
                    }
                    // bAllowHalfSpaceオプションがあり、半角スペースのみだった場合のみ数値扱いする。
                }
            }
            // An empty string skips the loop and counts as numeric. So does a string of only
            // half-width spaces when bAllowHalfSpace is true.
            return true;
        }

        /// <summary>
        /// 文字列がアルファ文字かを返す
        /// バックエンド部(C#)が1文字ずつ処理の為。(VBAは文字列をループし1文字ずつ処理)
        /// </summary>
        /// <param name="sText">文字列</param>
        /// <returns>true:アルファ文字列/false:それ以外の文字列</returns>
        /// <remarks>引数にchar型を渡す為 "上位ビットは0のみ" という制限あり。</remarks>
        public bool IsAlpha(string sText)
        {
            // バイト数の取得
            int iLen = this.LenB(sText);
            // 全角文字の判定
            if (iLen != sText.Length)
            {
                return false;
            }

            // After the check above, iLen equals sText.Length, so using it as the loop bound keeps
            // every index in range.
            for (int i = 0; i < iLen; i++)
            {
                //英字ではない場合、falseで終了。
                if(!char.IsUpper(sText, i) && !char.IsLower(sText, i))
                {
                    // A character passes only if it is an upper- or lower-case letter. Digits,
                    // symbols and spaces fail, and an empty string returns true.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 文字列がアルファ文字かスペースかを返す
        /// バックエンド部(C#)が1文字ずつ処理の為。(VBAは文字列をループし1文字ずつ処理)
        /// </summary>
        /// <param name="sText">文字列</param>
        /// <returns>true:アルファ文字列/false:それ以外の文字列</returns>
        /// <remarks>引数にchar型を渡す為 "上位ビットは0のみ" という制限あり。</remarks>
        public bool IsAlphaOrWhiteSpace(string sText)
        {
            // バイト数の取得
            int iLen = this.LenB(sText);
            // 全角文字の判定
            if (iLen != sText.Length)
            {
                return false;
            }

            for (int i = 0; i < iLen; i++)
            {
                //英字でもスペースでも無い場合、falseで終了。
                if ((sText.Substring(i, 1) != " " ) && !char.IsUpper(sText, i) && !char.IsLower(sText, i))
                {
                    // Only the half-width space " " is accepted besides letters. Tabs and other
                    // whitespace fail.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 文字列が英数字かを返す
        /// バックエンド部(C#)が1文字ずつ処理の為。(VBAは文字列をループし1文字ずつ処理)
        /// </summary>
        /// <param name="sText">文字列</param>
        /// <returns>true:英数字文字列/false:それ以外の文字列</returns>
        /// <remarks>引数にchar型を渡す為 "上位ビットは0のみ" という制限あり。</remarks>
        public bool IsNumericAlpha(string sText)
        {
            // バイト数の取得
            int iLen = this.LenB(sText);
            // 全角文字の判定
            if (iLen != sText.Length)
            {
                return false;
            }

            for (int i = 0; i < iLen; i++)
            {
                //英数字ではない場合、falseで終了。
                if (!char.IsUpper(sText, i) && !char.IsLower(sText, i) && !char.IsDigit(sText, i))
                {
                    // Letters of either case and digits pass. Spaces and symbols fail.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 文字列が英数字かスペースなら返す
        /// バックエンド部(C#)が1文字ずつ処理の為。(VBAは文字列をループし1文字ずつ処理)
        /// </summary>
        /// <param name="sText">文字列</param>
        /// <returns>true:英数字文字列/false:それ以外の文字列</returns>
        /// <remarks>引数にchar型を渡す為 "上位ビットは0のみ" という制限あり。</remarks>
        public bool IsNumericAlphaOrWhiteSpace(string sText)
        {
            // バイト数の取得
            int iLen = this.LenB(sText);
            // 全角文字の判定
            if (iLen != sText.Length)
            {
                return false;
            }

            for (int i = 0; i < iLen; i++)
            {
                //英数字でもスペースでも無い場合、falseで終了。
                if ((sText.Substring(i, 1) != " ") && !char.IsUpper(sText, i) && !char.IsLower(sText, i) && !char.IsDigit(sText, i))
                {
                    // The same test as IsNumericAlpha, except a half-width space is also allowed.
                    // For example, "AB 12" passes and "AB-12" fails.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 文字列がシーケンス対象文字かを返す
        /// バックエンド部(C#)が1文字ずつ処理の為。(VBAは文字列をループし1文字ずつ処理)
        /// </summary>
        /// <param name="sText">文字列</param>
        /// <returns>true:シーケンス文字列/false:それ以外の文字列</returns>
        /// <remarks>
        /// 引数にchar型を渡す為 "上位ビットは0のみ" という制限あり。
        /// </remarks>
        public bool IsSequenceChar(string sText)
        {
            // バイト数の取得
            int iLen = this.LenB(sText);
            // 全角文字の判定
            if (iLen != sText.Length)
            {
                // A sequence string must be all single-byte characters with no half-width space.
                // Symbols are allowed, so "AB-1" passes and "A B" fails.
                return false;
            }

            for (int i = 0; i < iLen; i++)
            {
                //スペースの場合、falseで終了。
                if (sText.Substring(i, 1) == " ")
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 左の方から文字列を取り出す
        /// </summary>
        /// <param name="sTarget">文字列</param>
        /// <param name="iByteSize">バイト数</param>
        /// <returns>左の方から文字列を指定のバイト数分取得した文字列</returns>
        public string LeftB(string sTarget, int iByteSize)
        {
            // Byte offset 0 with a byte length. How a multi-byte character at the cut is handled
            // is left to LibString.SubString.
            return LibString.SubString(sTarget, 0, iByteSize, this.m_oEncoding);
        }

        /// <summary>
        /// 指定した文字数内の文字列における左詰めの値(右側の空白は切り捨て)
        /// </summary>
        /// <param name="sTarget">文字列</param>
        /// <param name="iByteSize">バイト数</param>
        /// <returns>指定した文字数内の文字列における左詰めの値</returns>
        public string PadRightB(string sTarget, int iByteSize)
        {
            // Cuts to at most iByteSize bytes, then pads with half-width spaces up to exactly
            // iByteSize bytes.
            string sLeft = this.LeftB(sTarget, iByteSize);
            // Greater-or-equal covers a cut that already fills or exceeds the requested size,
            // which is returned unpadded.
            if (this.m_oEncoding.GetByteCount(sLeft) >= iByteSize)
            {
                return sLeft;
            }
            else
            {
                // One space is added per missing byte. For example, with iByteSize 5 and sLeft
                // "AB" (2 bytes), 3 spaces are added and the result is "AB   ".
                return sLeft.PadRight(sLeft.Length + (iByteSize - this.m_oEncoding.GetByteCount(sLeft)));
            }
        }

        /// <summary>
        /// 真ん中から文字列を取り出す
        /// </summary>
        /// <param name="sTarget">文字列</param>
        /// <param name="iStart">文字列を取り始める文字</param>
        /// <returns>真ん中から文字列を指定のバイト数分取得した文字列</returns>
        public string MidB(string sTarget, int iStart)
        {
            // 文字列を取り始める位置が1バイト目未満の場合、1で切り直す。
            if (iStart < 1)
            {
                // Positions are 1-based like VBA's MidB. Zero or negative starts are treated as
                // the first byte.
                iStart = 1;
            }

            // Subtracting 1 turns the 1-based start into a 0-based byte offset. For example,
            // MidB("ABCDE", 3) reads from offset 2 to the end and gives "CDE".
            return LibString.SubString(sTarget, iStart - 1, this.m_oEncoding);
        }

        /// <summary>
        /// 真ん中(begin)の両脇に同じ文字が出てくる文字の最初の方から指定のバイト数までの文字列を取り出す。
        /// </summary>
        /// <param name="sTarget">文字列</param>
        /// <param name="iStart">文字列を取り始める文字</param>
        /// <param name="iByteSize">バイト数</param>
        /// <returns>真ん中(begin)の両脇に同じ文字が出てくる文字の最初の方からバイト数分切り取った文字列</returns>
        public string MidB(string sTarget, int iStart, int iByteSize)
        {
            // 文字列を取り始める位置が1バイト目未満の場合、1で切り直す。
            if (iStart < 1)
            {
                iStart = 1;
            }

            // ターゲットのバイト数
            int iTargetLenB = string.IsNullOrEmpty(sTarget) ? 0 : this.m_oEncoding.GetByteCount(sTarget);
            // 文字列を開始する位置に対してバイト数が大きい場合にも、文字列は同じになるのでバイト数を補正する。
            if (iTargetLenB - iStart + 1 < iByteSize)
            {
                // バイト数を0から始まる位置と、指定バイト数で上書き
                iByteSize = iTargetLenB - iStart + 1;
            }
            else if (iByteSize < 0)
            {
                // A negative size is only reset to 0 when the cap above did not apply.
                iByteSize = 0;
            }

            // The size is capped to the bytes from the start to the end. For example, for "ABCDE"
            // (5 bytes) with iStart 4 and iByteSize 10, 5 - 4 + 1 = 2, so offset 3 with length 2
            // gives "DE".
            return LibString.SubString(sTarget, iStart - 1, iByteSize, this.m_oEncoding);
        }

        /// <summary>
        /// 右の方から文字列を取り出す
        /// </summary>
        /// <param name="sTarget">文字列</param>
        /// <param name="iByteSize">バイト数</param>
        /// <returns>右の方から文字列を指定のバイト数分取得した文字列</returns>
        public string RightB(string sTarget, int iByteSize)
        {
            // 0から始める
            int iPosition = 0;

            // ターゲットのバイト数
            int iTargetLenB = string.IsNullOrEmpty(sTarget) ? 0 : this.m_oEncoding.GetByteCount(sTarget);
            // 指定のバイト数が0未満なら空文字を返す
            if (iByteSize < 0)
            {
                // A negative size returns an empty string before any cutting.
                return "";
            }

            // ターゲットのバイト数-取得するバイト数をループ位置とする。
            // ただし、負の値やループ位置を変なことにするとエラーになるので、上の0から始める
            if (iTargetLenB - iByteSize > iPosition)
            {
                // The start offset is the total bytes minus the bytes wanted, floored at 0. For
                // example, "ABCDE" with 2 starts at offset 3, and with 9 it stays at 0.
                iPosition = iTargetLenB - iByteSize;
            }

            // ターゲットのバイト数-ループ位置が、ターゲットのバイト数未満の場合
            if (iTargetLenB - iPosition < iByteSize)
            {
                // バイト数を上書き
                iByteSize = iTargetLenB - iPosition;
            }

            // The size has been capped to the bytes remaining after iPosition. For example, a
            // request of 9 on "ABCDE" becomes 5 from offset 0, which is the whole string.
            return LibString.SubString(sTarget, iPosition, iByteSize, this.m_oEncoding);
        }

        /// <summary>
        /// VBAとC#の違い用関数
        /// VBAの戻り値は文字列比較の結果を ２つの文字コードの差。(並び順)
        /// 同じ場合は 0    終端まで同じ場合はどちらかがn文字長い。(差を返す)
        /// </summary>
        /// <param name="sBuffer1">文字列１</param>
        /// <param name="sBuffer2">文字列２</param>
        /// <returns>2つの文字列の大小関係</returns>
        public int CompareShiftJis(string sBuffer1, string sBuffer2)
        {
            // 両方の文字列をバイト配列に変換して比較する。
            byte[] aList = this.m_oEncoding.GetBytes(sBuffer1);
            // Compares the two encoded byte arrays. The sign gives the order, and the size is the
            // 1-based position of the first differing byte. For example, "ABC" vs "ABD" differs at
            // index 2 with 'C' < 'D', giving -3. "ABC" vs "AB" runs out of bList at index 2,
            // giving 3. "AB" vs "ABC" ends the loop with lengths unequal, giving -(2 + 1) = -3.
            // Equal arrays give 0. Null strings throw in GetBytes.
            byte[] bList = this.m_oEncoding.GetBytes(sBuffer2);

            // 1つ目のバイト配列をループして
            for (int i = 0; i < aList.Length; i++)
            {
                // 位置が2つ目のバイト配列長さ以上なら、1つ目の配列の方が後にある。
                if (i >= bList.Length)
                {
                    // (引数のi)とわざわざ+1しているのは、VBAがLBound0ではない点。
                    return i + 1;
                }

                // 1つ目の配列要素 と 2つ目の配列要素が違う場合
                if (aList[i] != bList[i])
                {
                    // 1つ目の配列の方が大きい場合
                    if (aList[i] > bList[i])
                    {
                        // (引数のi)とわざわざ+1しているのは、VBAがLBound0ではない点。
                        return i + 1;
                    }
                    else // 2つ目の配列の方が大きい場合
                    {
                        // (引数のi)とわざわざ+1しているのは、VBAがLBound0ではない点。 + マイナスの数で返す
                        return (i + 1) * -1;
                    }
                }
            }

            // 1つ目のバイト配列長さ と 2つ目のバイト配列長さが違う場合
            if (aList.Length != bList.Length)
            {
                // 配列の最後に達した場合は後で終わる2つ目の配列が大きいことにする。
                return (aList.Length + 1) * -1;
            }

            // 同じ場合は0を返す
            return 0;
        }

        #endregion

        #region "ワイド文字"

        /// <summary>
        /// ワイド文字へ変換
        /// </summary>
        /// <param name="sValue">文字列</param>
        /// <returns>ワイド文字</returns>
        public string ConvertWideString(string sValue)
        {
            if (string.IsNullOrEmpty(sValue))
            {
                // Null or empty input is returned unchanged.
                return sValue;
            }

            StringBuilder oBuilder = new StringBuilder();
            // Only an out target for TryGetValue; its initial value is never appended.
            char oValue = '\0';
            foreach (char oChar in sValue)
            {
                // ワイド文字化項目にヒットしているか
                if (this.m_oWideConversionItems.TryGetValue(oChar, out oValue))
                {
                    oBuilder.Append(oValue);
                }
                else
                {
                    oBuilder.Append(oChar);
                }
            }

            return oBuilder.ToString();
        }

        /// <summary>
        /// ワイド文字化項目を作成
        /// </summary>
        private void CreateWideConversionItems()
        {
            // A new list replaces any earlier one, so duplicate keys from a second build cannot
            // make Add throw. The finished table holds 63 pairs: 10 digits, 26 lowercase letters,
            // 26 uppercase letters and the space.
            this.m_oWideConversionItems = new SortedList<char, char>();

            // 0～9
            this.m_oWideConversionItems.Add('0', '０');
            this.m_oWideConversionItems.Add('1', '１');
            this.m_oWideConversionItems.Add('2', '２');
            this.m_oWideConversionItems.Add('3', '３');
            this.m_oWideConversionItems.Add('4', '４');
            this.m_oWideConversionItems.Add('5', '５');
            this.m_oWideConversionItems.Add('6', '６');
            this.m_oWideConversionItems.Add('7', '７');
            this.m_oWideConversionItems.Add('8', '８');
            this.m_oWideConversionItems.Add('9', '９');

            // a～z
            char oHalf = 'a';
            char oWide = 'ａ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            // char.ToUpper on both members gives the uppercase pair from each lowercase pair. For
            // example, 'a' → 'ａ' also yields 'A' → 'Ａ'.
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'b';
            oWide = 'ｂ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'c';
            oWide = 'ｃ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'd';
            oWide = 'ｄ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'e';
            oWide = 'ｅ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'f';
            oWide = 'ｆ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'g';
            oWide = 'ｇ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'h';
            oWide = 'ｈ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'i';
            oWide = 'ｉ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'j';
            oWide = 'ｊ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'k';
            oWide = 'ｋ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'l';
            oWide = 'ｌ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'm';
            oWide = 'ｍ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'n';
            oWide = 'ｎ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'o';
            oWide = 'ｏ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'p';
            oWide = 'ｐ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'q';
            oWide = 'ｑ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'r';
            oWide = 'ｒ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 's';
            oWide = 'ｓ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 't';
            oWide = 'ｔ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'u';
            oWide = 'ｕ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'v';
            oWide = 'ｖ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'w';
            oWide = 'ｗ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'x';
            oWide = 'ｘ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'y';
            oWide = 'ｙ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));
            oHalf = 'z';
            oWide = 'ｚ';
            this.m_oWideConversionItems.Add(oHalf, oWide);
            // With 'z' the letter pairs are complete. The space pair follows so that
            // ConvertWideString also widens half-width spaces.
            this.m_oWideConversionItems.Add(char.ToUpper(oHalf), char.ToUpper(oWide));

            // 半角スペースと全角スペース
            this.m_oWideConversionItems.Add(' ', '　');
        }

        #endregion
    }
}
