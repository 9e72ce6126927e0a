/*
 * Holds shared component settings as plain read/write properties, each backed by a protected field
 * that derived settings classes can also use directly. None of the setters validate a value or
 * react to it. The constructor alone fixes the defaults: the sheet-count and
 * forward-compatible-file error flags start on, every other flag starts off, both strings start
 * empty and both numbers start at zero.
 */
using TELRIVIA.MLV5.Common;
using System;

namespace TELRIVIA.MLV5.Common.Component
{
    /// <summary>
    /// ComponentSettingsBaseのクラス
    /// </summary>
    public class MLComponentSettingsBase
    {
        #region プロパティ

        #region IsSheetCountError

        /// <summary>
        /// シート数不正エラー
        /// </summary>
        protected Boolean m_bIsSheetCountError;

        /// <summary>
        /// シート数不正エラー
        /// </summary>
        public Boolean IsSheetCountError
        {
            // Reads the protected field as it is; a derived class that writes m_bIsSheetCountError
            // directly skips this setter, which does nothing beyond storing anyway.
            get
            {
                return this.m_bIsSheetCountError;
            }
            set
            {
                this.m_bIsSheetCountError = value;
            }
        }

        #endregion
        #region TaxRate

        /// <summary>
        /// 消費税率
        /// </summary>
        protected String m_sTaxRate;

        /// <summary>
        /// 消費税率
        /// </summary>
        public String TaxRate
        {
            // Kept as text rather than a number, so any parsing, and any handling of text that
            // does not parse, is left to whoever reads this property.
            get
            {
                return this.m_sTaxRate;
            }
            set
            {
                this.m_sTaxRate = value;
            }
        }

        #endregion
        #region AlternativeFont

        /// <summary>
        /// テキストオブジェクト変更時の代替フォント
        /// </summary>
        protected Boolean m_bAlternativeFont;

        /// <summary>
        /// テキストオブジェクト変更時の代替フォント
        /// </summary>
        public Boolean AlternativeFont
        {
            get
            {
                return this.m_bAlternativeFont;
            }
            set
            {
                this.m_bAlternativeFont = value;
            }
        }

        #endregion
        #region DesignDefaultWindowsFontName

        /// <summary>
        /// WindowsFont
        /// </summary>
        protected String m_sDesignDefaultWindowsFontName;

        /// <summary>
        /// WindowsFont
        /// </summary>
        public String DesignDefaultWindowsFontName
        {
            get
            {
                // Nothing here checks that the stored name refers to an installed font.
                return this.m_sDesignDefaultWindowsFontName;
            }
            set
            {
                this.m_sDesignDefaultWindowsFontName = value;
            }
        }

        #endregion
        #region DesignDefaultWindowsFontSize

        /// <summary>
        /// WindowsFont
        /// </summary>
        protected Double m_nDesignDefaultWindowsFontSize;

        /// <summary>
        /// WindowsFont
        /// </summary>
        public Double DesignDefaultWindowsFontSize
        {
            // A Double with no range check, so zero or negative sizes are stored as given.
            get
            {
                return this.m_nDesignDefaultWindowsFontSize;
            }
            set
            {
                this.m_nDesignDefaultWindowsFontSize = value;
            }
        }

        #endregion

        #region IsFileForwardCompatibleError

        /// <summary>
        /// 上位互換ファイルエラーが出たかどうかのフラグ
        /// </summary>
        protected Boolean m_bIsFileForwardCompatibleError;

        /// <summary>
        /// 上位互換ファイルエラーが出たかどうかのフラグ
        /// </summary>
        public Boolean IsFileForwardCompatibleError
        {
            // Writable from outside and never reset by this class after construction.
            get
            {
                return this.m_bIsFileForwardCompatibleError;
            }
            set
            {
                this.m_bIsFileForwardCompatibleError = value;
            }
        }

        #endregion

        #region IsEnableGcCollectForced

        /// <summary>
        /// IsEnableGcCollectForced
        /// </summary>
        protected Boolean m_bIsEnableGcCollectForced;

        /// <summary>
        /// IsEnableGcCollectForced
        /// </summary>
        public Boolean IsEnableGcCollectForced
        {
            // Only a stored flag; nothing in this class performs a garbage collection or links
            // this flag to GcCollectForcedThreshold.
            get
            {
                return this.m_bIsEnableGcCollectForced;
            }
            set
            {
                this.m_bIsEnableGcCollectForced = value;
            }
        }

        #endregion
        #region GcCollectForcedThreshold

        /// <summary>
        /// GcCollectForcedThreshold
        /// </summary>
        protected Int32 m_nGcCollectForcedThreshold;

        /// <summary>
        /// GcCollectForcedThreshold
        /// </summary>
        public Int32 GcCollectForcedThreshold
        {
            // Int32 with no lower bound, so the default 0 and negative values are accepted as they
            // are.
            get
            {
                return this.m_nGcCollectForcedThreshold;
            }
            set
            {
                this.m_nGcCollectForcedThreshold = value;
            }
        }

        #endregion
        #region IsEnableFallBackFont

        /// <summary>
        /// IsEnableFallBackFont
        /// </summary>
        protected Boolean m_bIsEnableFallBackFont;

        /// <summary>
        /// IsEnableFallBackFont
        /// </summary>
        public Boolean IsEnableFallBackFont
        {
            get
            {
                return this.m_bIsEnableFallBackFont;
            }
            set
            {
                this.m_bIsEnableFallBackFont = value;
            }
        }

        #endregion
        #region IsEnableOnlyOnceGcCollect

        /// <summary>
        /// IsEnableOnlyOnceGcCollect
        /// </summary>
        protected Boolean m_bIsEnableOnlyOnceGcCollect;

        /// <summary>
        /// IsEnableOnlyOnceGcCollect
        /// </summary>
        public Boolean IsEnableOnlyOnceGcCollect
        {
            // Stored independently of IsEnableGcCollectForced; neither setter changes the other
            // flag.
            get
            {
                return this.m_bIsEnableOnlyOnceGcCollect;
            }
            set
            {
                this.m_bIsEnableOnlyOnceGcCollect = value;
            }
        }

        #endregion
        #endregion

        #region コンストラクタ

        /// <summary>
        /// デフォルトのコンストラクタ
        /// </summary>
        public MLComponentSettingsBase()
        {
            // 初期値の設定
            this.IsSheetCountError = true; // シート数不正エラー
            // Empty string, not null, so reads start out non-null; the setter accepts null, so a
            // null appears only if a caller assigns one.
            this.TaxRate = String.Empty; // 消費税率
            this.AlternativeFont = false; // 代替フォント
            // Empty until a caller assigns a font name, with the same non-null start as TaxRate.
            this.DesignDefaultWindowsFontName = String.Empty; // WindowsFont
            this.DesignDefaultWindowsFontSize = 0d; // WindowsFont
            // On by default, like IsSheetCountError, so every derived settings object starts with
            // both error flags raised unless it changes them.
            this.IsFileForwardCompatibleError = true; // 上位互換ファイルエラーが出たかどうかのフラグ
            // The forced-collection flags all start off, and the threshold starts at 0 alongside
            // them.
            this.IsEnableGcCollectForced = false;// IsEnableGcCollectForced
            this.GcCollectForcedThreshold = 0;// GcCollectForcedThreshold
            this.IsEnableFallBackFont = false;// IsEnableFallBackFont
            this.IsEnableOnlyOnceGcCollect = false;// IsEnableOnlyOnceGcCollect
        }
        #endregion
    }
}
