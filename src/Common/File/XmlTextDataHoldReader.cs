/*
 * Extends XmlTextReader so that, as a caller steps through nodes with Read, it remembers three
 * things: the name of the element most recently opened, the text read inside it, and the names of
 * the elements that enclose it. Each Read first lets the base reader advance, then updates these
 * fields from NodeType and Depth. The parent list grows on a start tag deeper than its length and
 * shrinks on an end tag shallower than it, so its length follows the nesting. The properties only
 * report this state, so they reflect the node last read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;


namespace TELRIVIA.MLV5.Common.File
{
    /// <summary>
    /// 要素に対応付けされたテキストデータを保持する Xml テキストリーダ。 
    /// </summary>
    public class XmlTextDataHoldReader : XmlTextReader
    {
        /// <summary>
        /// Read メソッドで読み込んだ最後の親要素の要素名を不変リストとして返します。 
        /// </summary>
        public IList<string> LastParentElementNames
        {
            get
            {
                // Returns the same list the reader keeps updating, so a caller holding it sees it
                // change on later Read calls.
                return mLastParentElementNames;
            }
        }

        /// <summary>
        /// Read メソッドで読み込んだ最後の要素の要素名を返します。 
        /// </summary>
        public string LastElementName
        {
            get
            {
                return mLastElementName;
            }
        }

        /// <summary>
        /// Read メソッドで読み込んだ最後の要素に対応付けされたテキストデータを返します。 
        /// </summary>
        public string LastElementValue
        {
            get
            {
                return mLastElementValue;
            }
        }

        /// <summary>
        ///  コンストラクタ。
        /// </summary>
        /// <param name="input">
        /// Xml データを読み取るストリーム。
        /// </param>
        public XmlTextDataHoldReader(Stream input)
            : base(input)
        {
            // With no resolver, external resources such as a referenced DTD are not fetched while
            // reading.
            XmlResolver = null;
            mLastParentElementNames = new List<string>();
            mLastElementName = null;
            mLastElementValue = null;
        }

        /// <summary>
        /// データストリームから次のノードを読み込みます。 
        /// </summary>
        /// <returns>
        /// 読み取る次のノードが存在する場合は true。ストリームの最後に達した場合は false。
        /// </returns>
        public override bool Read()
        {
            bool bRead = base.Read();

            if (bRead)
            {
                switch (NodeType)
                {
                    case XmlNodeType.Element:
                        {
                            // 開始要素で下３つのメンバを更新
                            if (Depth > mLastParentElementNames.Count)
                            {
                                // 親
                                mLastParentElementNames.Add(mLastElementName);
                            }

                            // 現在の要素
                            mLastElementName = Name;
                            // Reset to empty, not null, so an element with no text, such as
                            // <a></a>, still reports "" after its end tag.
                            mLastElementValue = string.Empty;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        {
                            // 終了要素で親要素名を更新
                            int nDepth = mLastParentElementNames.Count;

                            // Only an end tag shallower than the list length pops. Closing a leaf
                            // leaves its name and text readable: after </b> in <a><b>x</b></a> the
                            // name is still b and the value x. After </a> (depth 0 < 1) "a" is
                            // popped and both are cleared to null.
                            if (Depth < nDepth)
                            {
                                mLastParentElementNames.RemoveAt(nDepth - 1);

                                mLastElementName = null;
                                mLastElementValue = null;
                            }
                        }
                        break;

                    case XmlNodeType.CDATA:
                    case XmlNodeType.Text:
                        {
                            // テキスト
                            mLastElementValue = Value;
                        }
                        break;

                    // Significant whitespace leaves the current value untouched.
                    case XmlNodeType.SignificantWhitespace:
                        {
                            // 空白
                        }
                        break;

                    case XmlNodeType.Attribute:
                    // Every other node, including comments, processing instructions and plain
                    // Whitespace nodes, clears the value to null. That means whitespace after </b>
                    // erases b's text.
                    default:
                        mLastElementValue = null;
                        break;
                }
            }

            // The base result is passed through unchanged; at end of stream the fields keep
            // whatever the last node set.
            return bRead;
        }

        #region private メンバ

        /// <summary>
        /// 最後に読み込んだ親要素名のリスト
        /// </summary>
        private List<string> mLastParentElementNames;

        /// <summary>
        /// 最後に開始要素を探した要素名
        /// </summary>
        private string mLastElementName;

        /// <summary>
        /// 開始要素に対応したデータ
        /// </summary>
        private string mLastElementValue;

        #endregion
    }
}
