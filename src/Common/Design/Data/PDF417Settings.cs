/*
 * Holds the printing settings for a PDF417 barcode: minimum module width and pitch, error
 * correction level, data codeword count and symbol row count with their own auto flags, and a
 * truncated-print flag. The nested Const structs give each numeric setting a Min, a Max and a
 * Default. The constructor seeds every field from those defaults. The setters store whatever int
 * they receive without checking it against the Const ranges. Clone copies all eight fields
 * straight into a new instance.
 */
using System;

namespace TELRIVIA.MLV5.Common.Design.Data
{
    #region PDF417Settings
    /// <summary>
    /// [まとめ]
    /// ・◆PDF417保持クラス
    /// 
    /// ・外部設定ファイルで設定できない場合はInitialize()で初期設定する
    /// </remarks>
    [Serializable]
    public class PDF417Settings : MLDataBase
    {
        #region Constセクション

        /// <summary>
        /// Ranges are width 1–9, pitch 1–24, error level 0–8, data codewords 1–30 and symbol rows
        /// 3–90. Numeric defaults sit at each minimum (1, 1, 0, 1, 3), both auto flags default to
        /// true and truncation to false. Min and Max are public, but Default is internal, so
        /// outside this assembly the defaults are reachable only through an instance such as
        /// GetDefaultData().
        /// </summary>
        public class Const
        {
            #region 最小モジュール幅 (minimum module width)
            /// <summary>
            /// 最小モジュール幅
            /// </summary>
            public struct MinModuleWidth
            {
                /// <summary>最小値</summary>
                public const int Min = 1;
                /// <summary>最大値</summary>
                public const int Max = 9;
                /// <summary>デフォルト値</summary>
                internal const int Default = 1;
            }
            #endregion

            #region 最小モジュール間隔 (minimum module pitch)
            /// <summary>
            /// 最小モジュール間隔
            /// </summary>
            public struct MinModulePitch
            {
                /// <summary>最小値</summary>
                public const int Min = 1;
                /// <summary>最大値</summary>
                public const int Max = 24;
                /// <summary>デフォルト値</summary>
                internal const int Default = 1;
            }
            #endregion

            #region エラー訂正レベル (error correction level)
            /// <summary>
            /// エラー訂正レベル
            /// </summary>
            public struct SecurityLevel
            {
                /// <summary>最小値</summary>
                public const int Min = 0;
                /// <summary>最大値</summary>
                public const int Max = 8;
                /// <summary>デフォルト値</summary>
                internal const int Default = 0;
            }
            #endregion

            #region 自動データコードワード数 (automatic data codeword count)
            /// <summary>
            /// 自動データコードワード数
            /// </summary>
            public struct IsAutoDataCodeWord
            {
                /// <summary>デフォルト値</summary>
                internal const bool Default = true;
            }
            #endregion

            #region データコードワード数 (data codeword count)
            /// <summary>
            /// データコードワード数
            /// </summary>
            public struct DataCodeWord
            {
                /// <summary>最小値</summary>
                public const int Min = 1;
                /// <summary>最大値</summary>
                public const int Max = 30;
                /// <summary>デフォルト値</summary>
                internal const int Default = 1;
            }
            #endregion

            #region 自動シンボル行数 (automatic symbol line count)
            /// <summary>
            /// 自動シンボル行数
            /// </summary>
            public struct IsAutoSymbolLineCount
            {
                /// <summary>デフォルト値</summary>
                internal const bool Default = true;
            }
            #endregion
            
            #region シンボル行数 (symbol line number)
            /// <summary>
            /// シンボル行数
            /// </summary>
            public struct SymbolLineCount
            {
                /// <summary>最小値</summary>
                public const int Min = 3;
                /// <summary>最大値</summary>
                public const int Max = 90;
                /// <summary>デフォルト値</summary>
                internal const int Default = 3;
            }
            #endregion

            #region 切捨て印字 (truncated printing)
            /// <summary>
            /// 切捨て印字
            /// </summary>
            public struct IsTruncationPrint
            {
                /// <summary>デフォルト値</summary>
                internal const bool Default = false;
            }
            #endregion
        }

        #endregion


        #region フィールド

        /// <summary>
        /// These fields have no initializers; the constructor is what gives them the Const defaults
        /// rather than the language's zero and false.
        /// </summary>
        int m_nMinModuleWidth;
        int m_nMinModulePitch;
        int m_nSecurityLevel;
        bool m_bIsAutoDataCodeWord;
        int m_nDataCodeWord;
        bool m_bIsAutoSymbolLineCount;
        int m_nSymbolLineCount;
        bool m_bIsTruncationPrint;

        #endregion

        #region プロパティ

        /// <summary>最小モジュール幅</summary>
        public int MinModuleWidth
        {
            get { return m_nMinModuleWidth; }
            set
            {
                // Notifies only on a real change, and the string passed must match the property
                // name exactly or bound views will not refresh.
                if (value != m_nMinModuleWidth)
                {
                    m_nMinModuleWidth = value;

                    NotifyPropertyChanged("MinModuleWidth");
                }
            }
        }

        /// <summary>最小モジュール間隔</summary>
        public int MinModulePitch
        {
            get { return m_nMinModulePitch; }
            set
            {
                if (value != m_nMinModulePitch)
                {
                    m_nMinModulePitch = value;

                    NotifyPropertyChanged("MinModulePitch");
                }
            }
        }

        /// <summary>エラー訂正レベル</summary>
        public int SecurityLevel
        {
            get { return m_nSecurityLevel; }
            set
            {
                if (value != m_nSecurityLevel)
                {
                    m_nSecurityLevel = value;

                    NotifyPropertyChanged("SecurityLevel");
                }
            }
        }

        /// <summary>自動データコードワード数</summary>
        public bool IsAutoDataCodeWord
        {
            get { return m_bIsAutoDataCodeWord; }
            set
            {
                // The auto flags and their counts are independent fields: switching
                // IsAutoDataCodeWord or IsAutoSymbolLineCount leaves DataCodeWord and
                // SymbolLineCount untouched.
                if (value != m_bIsAutoDataCodeWord)
                {
                    m_bIsAutoDataCodeWord = value;

                    NotifyPropertyChanged("IsAutoDataCodeWord");
                }
            }
        }

        /// <summary>データコードワード数</summary>
        public int DataCodeWord
        {
            get { return m_nDataCodeWord; }
            set
            {
                if (value != m_nDataCodeWord)
                {
                    m_nDataCodeWord = value;

                    NotifyPropertyChanged("DataCodeWord");
                }
            }
        }

        /// <summary>自動シンボル行数</summary>
        public bool IsAutoSymbolLineCount
        {
            get { return m_bIsAutoSymbolLineCount; }
            set
            {
                if (value != m_bIsAutoSymbolLineCount)
                {
                    m_bIsAutoSymbolLineCount = value;

                    NotifyPropertyChanged("IsAutoSymbolLineCount");
                }
            }
        }

        /// <summary>シンボル行数</summary>
        public int SymbolLineCount
        {
            get { return m_nSymbolLineCount; }
            set
            {
                if (value != m_nSymbolLineCount)
                {
                    m_nSymbolLineCount = value;

                    NotifyPropertyChanged("SymbolLineCount");
                }
            }
        }

        /// <summary>切捨て印字</summary>
        public bool IsTruncationPrint
        {
            get { return m_bIsTruncationPrint; }
            set
            {
                if (value != m_bIsTruncationPrint)
                {
                    m_bIsTruncationPrint = value;

                    NotifyPropertyChanged("IsTruncationPrint");
                }
            }
        }

        #endregion
        #region コンストラクタ / 初期設定

        /// <summary>
        /// コンストラクタ（デフォルト値で初期化する）
        /// </summary>
        public PDF417Settings()
        {
            // Assigns fields directly, so a new instance starts at the defaults without raising
            // any PropertyChanged notifications.
            m_nMinModuleWidth = Const.MinModuleWidth.Default;
            m_nMinModulePitch = Const.MinModulePitch.Default;
            m_nSecurityLevel = Const.SecurityLevel.Default;
            m_bIsAutoDataCodeWord = Const.IsAutoDataCodeWord.Default;
            m_nDataCodeWord = Const.DataCodeWord.Default;
            m_bIsAutoSymbolLineCount = Const.IsAutoSymbolLineCount.Default;
            m_nSymbolLineCount = Const.SymbolLineCount.Default;
            m_bIsTruncationPrint = Const.IsTruncationPrint.Default;
        }

        /// <summary>
        /// デフォルト設定値を作成する。
        /// </summary>
        public static PDF417Settings GetDefaultData()
        {
            // Returns a fresh instance on every call, so one caller's edits never change another
            // caller's defaults.
            return new PDF417Settings();
        }

        #endregion

        #region Clone

        /// <summary>
        /// オブジェクトのコピー
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The copy is default-constructed and then every one of the eight fields is
            // overwritten. Writing fields rather than properties means the copy raises no
            // notifications.
            PDF417Settings oData = new PDF417Settings();

            oData.m_nMinModuleWidth = MinModuleWidth;
            oData.m_nMinModulePitch = MinModulePitch;
            oData.m_nSecurityLevel = SecurityLevel;
            oData.m_bIsAutoDataCodeWord = IsAutoDataCodeWord;
            oData.m_nDataCodeWord = DataCodeWord;
            oData.m_bIsAutoSymbolLineCount = IsAutoSymbolLineCount;
            oData.m_nSymbolLineCount = SymbolLineCount;
            oData.m_bIsTruncationPrint = IsTruncationPrint;
            return oData;
        }

        #endregion
    }
    #endregion
}
