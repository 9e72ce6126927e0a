/*
 * Settings for a price symbol: whether it is enabled, which kind is chosen, the symbol text, and
 * whether a zero shows as blank. Each is a property that raises a change notification only when
 * its value actually changes. Const holds the yen and dollar symbol strings plus a nested set of
 * description labels. SetPriceSymbol maps the chosen type to one of the yen strings, and Clone
 * copies the four properties into a new instance.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    ///  価格記号設定
    /// </summary>
    [Serializable()]
    public class PriceSymbolSettings : MLDataBase
    {
        /// <summary>
        /// 定義クラス
        /// </summary>
        public static class Const
        {
            /// <summary>
            /// 円の半角記号(バックスラッシュ)
            /// </summary>
            [NonSerialized]
            public const string YenSingleByteSymbol = "\\";

            /// <summary>
            /// 円のUnicode半角記号
            /// </summary>
            [NonSerialized]
            public const string YenUnicodeSingleByteSymbol = "¥";

            /// <summary>
            /// 円の全角記号
            /// </summary>
            [NonSerialized]
            public const string YenMultiByteSymbol = "￥";

            /// <summary>
            /// ドルの半角記号
            /// </summary>
            [NonSerialized]
            public const string DollarSingleByteSymbol = "$";
            /// <summary>
            /// 記号文字データの名称
            /// </summary>
            /// <remarks>記号キーボードの定義で使用</remarks>
            public static class SymbolDescriptions
            {
                /// <summary>
                /// 円の半角記号(バックスラッシュ)記号説明
                /// </summary>
                [NonSerialized]
                public const string YenSingleByteSymbol = "\\";

                /// <summary>
                /// 円のUnicode半角記号 記号説明
                /// </summary>
                [NonSerialized]
                public const string YenUnicodeSingleByteSymbol = "￥(U+00A5)";
            }
        }

        /// <summary>
        /// IsEnabled and IsZeroToEmpty start false until set.
        /// </summary>
        private bool m_bIsEnabled;
        private EnumPriceSymbolType m_ePriceSymbolType;
        /// <summary>
        /// The symbol starts as the backslash form before any SetPriceSymbol call, independent of
        /// the starting PriceSymbolType.
        /// </summary>
        private string m_sPriceSymbol = Const.YenSingleByteSymbol;
        private bool m_bIsZeroToEmpty;

        /// <summary>
        /// 価格記号有効(True)
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return m_bIsEnabled;
            }
            set
            {
                // Same pattern as every setter here: store and notify only on a real change, so
                // reassigning the current value is silent.
                if (value != m_bIsEnabled)
                {
                    m_bIsEnabled = value;
                    NotifyPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// 記号種類
        /// </summary>
        public EnumPriceSymbolType PriceSymbolType
        {
            get
            {
                return m_ePriceSymbolType;
            }
            set
            {
                if (value != m_ePriceSymbolType)
                {
                    m_ePriceSymbolType = value;
                    NotifyPropertyChanged("PriceSymbolType");
                }
            }
        }

        /// <summary>
        /// 記号
        /// </summary>
        public string PriceSymbol
        {
            get
            {
                return m_sPriceSymbol;
            }
            set
            {
                // Plain string comparison, so replacing the backslash with the full-width yen
                // notifies, but setting it again does not.
                if (value != m_sPriceSymbol)
                {
                    m_sPriceSymbol = value;
                    NotifyPropertyChanged("PriceSymbol");
                }
            }
        }

        /// <summary>
        /// 0の場合ブランクにする
        /// </summary>
        public bool IsZeroToEmpty
        {
            get
            {
                return m_bIsZeroToEmpty;
            }
            set
            {
                if (value != m_bIsZeroToEmpty)
                {
                    m_bIsZeroToEmpty = value;
                    NotifyPropertyChanged("IsZeroToEmpty");
                }
            }
        }

        /// <summary>
        /// コピー
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Built with new on this type, so cloning a subclass instance yields this base type.
            PriceSymbolSettings oClone = new PriceSymbolSettings();

            oClone.IsEnabled = IsEnabled;
            oClone.PriceSymbolType = PriceSymbolType;
            // PriceSymbol is copied after PriceSymbolType and is not recomputed from it, so a
            // symbol set by hand survives the copy.
            oClone.PriceSymbol = PriceSymbol;
            oClone.IsZeroToEmpty = IsZeroToEmpty;
            return oClone;
        }

        /// <summary>
        /// 価格記号を設定
        /// </summary>
        public void SetPriceSymbol()
        {
            // Only SingleByte and MultiByte set a symbol; any other type leaves PriceSymbol as it
            // was. The dollar and Unicode yen constants are never chosen here. Example: with
            // MultiByte over a backslash symbol, PriceSymbol becomes the full-width yen and one
            // change notification is raised.
            switch (PriceSymbolType)
            {
                case EnumPriceSymbolType.SingleByte:
                    PriceSymbol = Const.YenSingleByteSymbol;
                    break;
                case EnumPriceSymbolType.MultiByte:
                    PriceSymbol = Const.YenMultiByteSymbol;
                    break;
            }
        }
    }
}
