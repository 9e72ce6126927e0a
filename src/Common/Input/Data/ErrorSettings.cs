/*
 * Holds sixteen on/off flags, one for each kind of check or conversion, and every flag starts as
 * true. Each property setter stores the new value and raises a change notification under the
 * property's own name, but only when the value differs. Clone copies every flag into a new
 * instance. AllDisabled sets every flag to false through the setters, so bound views hear about
 * each flag that actually changed.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// エラーフラグ情報
    /// </summary>
    [Serializable]
    public class ErrorSettings : MLDataBase
    {
        #region -- プロパティ --.

        /// <summary>
        /// テーブル変換設定
        /// </summary>
        public Boolean IsTableConvert
        {
            // Like every flag in this class, this one starts true, so a new object has all checks
            // and conversions enabled until something sets them to false.
            get
            {
                return m_bIsTableConvert;
            }
            set
            {
                if (value != this.m_bIsTableConvert)
                {
                    // The field is written before the notification is raised, so a handler that
                    // reads IsTableConvert sees the new value. Setting the same value raises
                    // nothing.
                    this.m_bIsTableConvert = value;
                    NotifyPropertyChanged("IsTableConvert");
                }
            }
        }

        /// <summary>
        /// グラフィック文字列存在変換設定
        /// </summary>
        public Boolean IsGraphicConvert
        {
            get
            {
                // IsGraphicConvert is independent of the table flags, and changing it touches no
                // other property.
                return m_bIsGraphicConvert;
            }
            set
            {
                if (value != this.m_bIsGraphicConvert)
                {
                    this.m_bIsGraphicConvert = value;
                    NotifyPropertyChanged("IsGraphicConvert");
                }
            }
        }

        /// <summary>
        /// 金額端数処理 数値変更
        /// </summary>
        public Boolean IsPriceRound
        {
            get
            {
                // IsPriceRound and IsPriceCheck are separate flags, so turning off rounding leaves
                // the amount check as it was, and the other way round.
                return m_bIsPriceRound;
            }
            set
            {
                if (value != this.m_bIsPriceRound)
                {
                    this.m_bIsPriceRound = value;
                    NotifyPropertyChanged("IsPriceRound");
                }
            }
        }

        /// <summary>
        /// 金額端数チェック 数値チェック
        /// </summary>
        public Boolean IsPriceCheck
        {
            get
            {
                return m_bIsPriceCheck;
            }
            set
            {
                if (value != this.m_bIsPriceCheck)
                {
                    this.m_bIsPriceCheck = value;
                    NotifyPropertyChanged("IsPriceCheck");
                }
            }
        }

        /// <summary>
        /// 数式 計算値算出
        /// </summary>
        public Boolean IsNumericalExpression
        {
            get
            {
                // IsNumericalExpression and IsConditonJudgment are both plain flags, and switching
                // one off does not affect the other.
                return m_bIsNumericalExpression;
            }
            set
            {
                if (value != this.m_bIsNumericalExpression)
                {
                    this.m_bIsNumericalExpression = value;
                    NotifyPropertyChanged("IsNumericalExpression");
                }
            }
        }

        /// <summary>
        /// 条件判定(If文)
        /// </summary>
        public Boolean IsConditonJudgment
        {
            get
            {
                // The notification name is spelled exactly like the property, IsConditonJudgment,
                // so bindings must use that same spelling.
                return m_bIsConditonJudgment;
            }
            set
            {
                if (value != this.m_bIsConditonJudgment)
                {
                    this.m_bIsConditonJudgment = value;
                    NotifyPropertyChanged("IsConditonJudgment");
                }
            }
        }

        /// <summary>
        /// チェックデジット
        /// </summary>
        public Boolean IsCheckDigit
        {
            get
            {
                // IsCheckDigit follows the same pattern: it defaults to true and notifies only on
                // a real change.
                return m_bIsCheckDigit;
            }
            set
            {
                if (value != this.m_bIsCheckDigit)
                {
                    this.m_bIsCheckDigit = value;
                    NotifyPropertyChanged("IsCheckDigit");
                }
            }
        }

        /// <summary>
        /// 税通貨編集
        /// </summary>
        public Boolean IsTaxEdit
        {
            get
            {
                // IsTaxEdit is separate from IsYenCommaEdit, and each is cloned and cleared on its
                // own.
                return m_bIsTaxEdit;
            }
            set
            {
                if (value != this.m_bIsTaxEdit)
                {
                    this.m_bIsTaxEdit = value;
                    NotifyPropertyChanged("IsTaxEdit");
                }
            }
        }

        /// <summary>
        /// 比較演算子
        /// </summary>
        public Boolean IsYenCommaEdit
        {
            get
            {
                // Notifications, Clone and AllDisabled all use the name IsYenCommaEdit for this
                // flag.
                return m_bIsYenCommaEdit;
            }
            set
            {
                if (value != this.m_bIsYenCommaEdit)
                {
                    this.m_bIsYenCommaEdit = value;
                    NotifyPropertyChanged("IsYenCommaEdit");
                }
            }
        }

        /// <summary>
        /// 文字連結
        /// </summary>
        public Boolean IsAddChar
        {
            get
            {
                return m_bIsAddChar;
            }
            set
            {
                if (value != this.m_bIsAddChar)
                {
                    // IsAddChar comes first in Clone and AllDisabled. The order there makes no
                    // difference, because each flag is set independently.
                    this.m_bIsAddChar = value;
                    NotifyPropertyChanged("IsAddChar");
                }
            }
        }

        /// <summary>
        /// ODBCテーブル変換設定
        /// </summary>
        public Boolean IsOdbcTableConvert
        {
            get
            {
                // IsOdbcTableConvert and IsTableConvert are stored apart, so one can be on while
                // the other is off.
                return m_bIsOdbcTableConvert;
            }
            set
            {
                if (value != this.m_bIsOdbcTableConvert)
                {
                    this.m_bIsOdbcTableConvert = value;
                    NotifyPropertyChanged("IsOdbcTableConvert");
                }
            }
        }

        /// <summary>
        /// システム日付、時刻取得
        /// </summary>
        public Boolean IsGetDateTimeEdit
        {
            get
            {
                // IsGetDateTimeEdit, like the other flags, is only stored here, and nothing in
                // this class reads it.
                return m_bIsGetDateTimeEdit;
            }
            set
            {
                if (value != this.m_bIsGetDateTimeEdit)
                {
                    this.m_bIsGetDateTimeEdit = value;
                    NotifyPropertyChanged("IsGetDateTimeEdit");
                }
            }
        }

        /// <summary>
        /// 印字幅チェック
        /// </summary>
        public Boolean IsOutsidePaper
        {
            get
            {
                // IsOutsidePaper and IsPrintPosition are two distinct flags and are copied and
                // cleared separately.
                return m_bIsOutsidePaper;
            }
            set
            {
                if (value != this.m_bIsOutsidePaper)
                {
                    this.m_bIsOutsidePaper = value;
                    NotifyPropertyChanged("IsOutsidePaper");
                }
            }
        }

        /// <summary>
        /// 印字位置チェック
        /// </summary>
        public Boolean IsPrintPosition
        {
            get
            {
                return m_bIsPrintPosition;
            }
            set
            {
                if (value != this.m_bIsPrintPosition)
                {
                    // IsPrintPosition starts true like the rest. Setting it to its current value
                    // raises no notification.
                    this.m_bIsPrintPosition = value;
                    NotifyPropertyChanged("IsPrintPosition");
                }
            }
        }
        /// <summary>
        /// マルチバイト文字チェック
        /// </summary>
        public bool IsMultiByte
        {
            get
            {
                // Changing IsMultiByte does not touch IsExChar, and nothing in this class links
                // the two.
                return m_bIsMultiByte;
            }
            set
            {
                if (value != this.m_bIsMultiByte)
                {
                    this.m_bIsMultiByte = value;
                    NotifyPropertyChanged("IsMultiByte");
                }
            }
        }
        /// <summary>
        /// マルチバイト文字の有効/無効が切り替わったかどうか
        /// </summary>
        public bool IsExChar
        {
            get
            {
                // IsExChar also starts true and is cleared by AllDisabled. Code that wants it to
                // follow IsMultiByte must set it itself.
                return m_bIsExChar;
            }
            set
            {
                if (value != this.m_bIsExChar)
                {
                    this.m_bIsExChar = value;
                    NotifyPropertyChanged("IsExChar");
                }
            }
        }

        #endregion -- プロパティ --.

        #region -- private変数 --.
        /// <summary>
        /// ①テーブル変換設定
        /// </summary>
        private bool m_bIsTableConvert = true;

        /// <summary>
        /// ③グラフィック文字列存在変換設定
        /// </summary>
        private bool m_bIsGraphicConvert = true;

        /// <summary>
        /// ⑩端数処理
        /// </summary>
        private bool m_bIsPriceRound = true;

        /// <summary>
        /// ⑨金額端数チェック
        /// </summary>
        private bool m_bIsPriceCheck = true;

        /// <summary>
        /// ⑬数式 計算値算出
        /// </summary>
        private bool m_bIsNumericalExpression = true;

        /// <summary>
        /// ⑬条件判定
        /// </summary>
        private bool m_bIsConditonJudgment = true;

        /// <summary>
        /// チェックデジット
        /// </summary>
        private bool m_bIsCheckDigit = true;

        /// <summary>
        /// ⑦税通貨編集
        /// </summary>
        private bool m_bIsTaxEdit = true;

        /// <summary>
        /// ⑥比較演算子,Yen編集
        /// </summary>
        private bool m_bIsYenCommaEdit = true;

        /// <summary>
        /// ⑬文字連結
        /// </summary>
        private bool m_bIsAddChar = true;

        /// <summary>
        /// ⑮ODBCテーブル変換設定
        /// </summary>
        private bool m_bIsOdbcTableConvert = true;

        /// <summary>
        /// ⑰システム日付、時刻取得
        /// </summary>
        private bool m_bIsGetDateTimeEdit = true;

        /// <summary>
        /// ⑯印字領域外チェック
        /// </summary>
        private bool m_bIsOutsidePaper = true;

        /// <summary>
        /// ⑱印字位置チェック
        /// </summary>
        private bool m_bIsPrintPosition = true;

        /// <summary>
        /// マルチバイト文字チェック
        /// </summary>
        private bool m_bIsMultiByte = true;

        /// <summary>
        /// なんらかの理由でマルチバイト文字の有効/無効を切り替えた場合true
        /// </summary>
        private bool m_bIsExChar = true;

        #endregion
        
        #region -- Public メソッド --

        /// <summary>
        /// クローン作成
        /// </summary>
        public override object Clone()
        {
            // Every one of the sixteen flags goes through the new object's setters. Since each
            // flag starts true there, only the flags that are false in the source change and
            // notify on the copy. The class holds only booleans, so this copy is complete.
            ErrorSettings oObject = new ErrorSettings() 
            { 
                IsAddChar = this.IsAddChar, 
	            IsCheckDigit = this.IsCheckDigit, 
	            IsConditonJudgment = this.IsConditonJudgment, 
	            IsExChar = this.IsExChar, 
	            IsGetDateTimeEdit = this.IsGetDateTimeEdit, 
	            IsGraphicConvert = this.IsGraphicConvert,
                IsMultiByte = this.IsMultiByte,
	            IsNumericalExpression = this.IsNumericalExpression, 
                IsOdbcTableConvert = this.IsOdbcTableConvert,
	            IsOutsidePaper = this.IsOutsidePaper, 
	            IsPriceCheck = this.IsPriceCheck, 
	            IsPriceRound = this.IsPriceRound, 
	            IsPrintPosition = this.IsPrintPosition, 
	            IsTableConvert = this.IsTableConvert, 
	            IsTaxEdit = this.IsTaxEdit, 
	            IsYenCommaEdit = this.IsYenCommaEdit, 
            };
            // Returned as object, so callers cast it back to ErrorSettings.
            return oObject;
        }

        /// <summary>
        /// 全部無効にする
        /// </summary>
        public void AllDisabled()
        {
            // Each setter notifies only when its flag was true, so a second call raises no
            // notifications at all.
            IsAddChar = false;
            IsCheckDigit = false;
            IsConditonJudgment = false;
            IsExChar = false;
            IsGetDateTimeEdit = false;
            IsGraphicConvert = false;
            IsMultiByte = false;
            IsNumericalExpression = false;
            IsOdbcTableConvert = false;
            IsOutsidePaper = false;
            IsPriceCheck = false;
            IsPriceRound = false;
            IsPrintPosition = false;
            IsTableConvert = false;
            IsTaxEdit = false;
            IsYenCommaEdit = false;
        }
        #endregion --- Public メソッド共通 ---.

    }
}
