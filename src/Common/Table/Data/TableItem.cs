/*
 * Represents one row of a conversion table: an equal or not-equal condition, a conversion value, a
 * conversion range and ten replacement value cells. ParseFileFieldItem builds rows from the fields
 * of a split file line using one-based field numbers. GetStringValue and SetStringValue read and
 * write columns as strings, turning the condition to and from its text form and mapping value
 * columns to array cells. Property setters raise change notifications only when the value actually
 * changes.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Table.Data
{
    /// <summary>
    /// テーブル値を表す値クラス
    /// </summary>
    [Serializable]
    public class TableItem : MLDataBase
    {
        /// <summary>
        /// 条件
        /// </summary>
        private EnumTableCondition m_eCondition;
        /// <summary>
        /// 変換値
        /// </summary>
        private string m_sConversionValue = string.Empty;
        /// <summary>
        /// 変換範囲
        /// </summary>
        private string m_sConversionRange = string.Empty;
        /// <summary>
        /// 置換語句
        /// </summary>
        private string[] m_oValues = new string[] 
        { 
            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty
        };

        #region ◇ 公開プロパティ(C#3.0自動プロパティ対応版)

        /// <summary>
        /// 変換値
        /// </summary>
        public string ConversionValue
        {
            get { return this.m_sConversionValue; }
            set
            {
                // Strings compare by value here, so assigning equal text raises no notification.
                if (value != this.m_sConversionValue)
                {
                    this.m_sConversionValue = value;
                    this.NotifyPropertyChanged("ConversionValue");
                }
            }
        }

        /// <summary>
        /// 変換範囲
        /// </summary>
        public string ConversionRange
        {
            get { return this.m_sConversionRange; }
            set
            {
                if (value != this.m_sConversionRange)
                {
                    this.m_sConversionRange = value;
                    this.NotifyPropertyChanged("ConversionRange");
                }
            }
        }

        /// <summary>
        /// 数値に変換した変換範囲
        /// </summary>
        [XmlIgnore()]
        public int NumericConversionRange
        {
            // Derived from ConversionRange on every read; XmlIgnore keeps it out of XML
            // serialization.
            get
            {
                int number;
                // int.TryParse sets the result to 0 on failure, so text such as abc or an empty
                // range reads as 0, while 12 reads as 12.
                int.TryParse(this.ConversionRange, out number);
                return number;
            }
        }

        /// <summary>
        /// 条件
        /// </summary>
        public EnumTableCondition Condition
        {
            get { return this.m_eCondition; }
            set
            {
                if (value != this.m_eCondition)
                {
                    this.m_eCondition = value;
                    this.NotifyPropertyChanged("Condition");
                }
            }
        }

        /// <summary>
        /// 値
        /// </summary>
        public string[] Values
        {
            // Returns the live array, so callers that edit its elements change this row directly.
            get { return this.m_oValues; }
            set
            {
                // Compares by reference: a new array with the same contents still notifies, while
                // a change to one element in place does not.
                if (value != this.m_oValues)
                {
                    this.m_oValues = value;
                    this.NotifyPropertyChanged("Values");
                }
            }
        }

        #endregion

        /// <summary>
        /// コピーを作成します。
        /// </summary>
        /// <returns>インスタンスのコピー</returns>
        public override object Clone()
        {
            // Scalar properties go through their setters, and the Values array is copied with
            // Array.Clone, so editing a cell of the copy leaves the original untouched.
            TableItem oMLDataBase = new TableItem()
            {
                Condition = this.Condition,
                ConversionRange = this.ConversionRange,
                ConversionValue = this.ConversionValue
            };

            if (this.Values != null)
            {
                // Array.Clone returns object, hence the cast; strings are immutable, so the
                // shallow copy behaves as an independent one.
                oMLDataBase.Values = this.Values.Clone() as string[];
            }
            else
            {
                // A null array stays null in the copy, which then makes GetStringValue and
                // SetStringValue throw for value columns.
                oMLDataBase.Values = null;
            }

            return oMLDataBase;
        }

        /// <summary>
        /// 最大バイト数取得
        /// </summary>
        /// <returns>最大バイト数</returns>
        public static int GetMaxByteLength()
        {
            return 9999;
        }

        /// <summary>
        /// ファイルの行から、現在のインスタンスを設定します。
        /// </summary>
        /// <param name="FileFields">ファイル行</param>
        /// <param name="ConversionValueField">変換値の項目番号</param>
        /// <param name="ConversionRangeField">変換範囲の項目番号</param>
        /// <param name="ConditionField">条件の項目番号</param>
        /// <param name="ValueFields">値の項目番号</param>
        /// <returns>ファイル行データを保持するインスタンス</returns>
        public static TableItem ParseFileFieldItem(string[] FileFields,
                                                    int ConversionValueField, int ConversionRangeField,
                                                    int ConditionField, int[] ValueFields)
        {
            // Every field is optional: a field number below 1 or beyond the end of the line leaves
            // that property at its default.
            TableItem oTableItem = new TableItem();

            try
            {
                // Field numbers are one-based; with a four-field line and ConversionValueField 2,
                // the value comes from FileFields[1].
                if (oTableItem.CanGetFieldData(FileFields, ConversionValueField))
                {
                    // ConversionValue and ConversionRange are stored as raw text, with no trimming
                    // or parsing here.
                    oTableItem.ConversionValue = oTableItem.GetFieldData(FileFields, ConversionValueField);
                }

                if (oTableItem.CanGetFieldData(FileFields, ConversionRangeField))
                {
                    oTableItem.ConversionRange = oTableItem.GetFieldData(FileFields, ConversionRangeField);
                }

                if (oTableItem.CanGetFieldData(FileFields, ConditionField))
                {
                    // Condition text other than = or <> throws inside GetCondition, and the catch
                    // below turns that into FileFormatException.
                    oTableItem.Condition = oTableItem.GetCondition(oTableItem.GetFieldData(FileFields, ConditionField));
                }

                // ValueFields must hold at least ten numbers, one per value cell; a shorter array
                // throws IndexOutOfRangeException, which is also reported as FileFormatException.
                if (oTableItem.CanGetFieldData(FileFields, ValueFields[0]))
                {
                    oTableItem.Values[0] = oTableItem.GetFieldData(FileFields, ValueFields[0]);
                }

                if (oTableItem.CanGetFieldData(FileFields, ValueFields[1]))
                {
                    oTableItem.Values[1] = oTableItem.GetFieldData(FileFields, ValueFields[1]);
                }

                if (oTableItem.CanGetFieldData(FileFields, ValueFields[2]))
                {
                    oTableItem.Values[2] = oTableItem.GetFieldData(FileFields, ValueFields[2]);
                }

                if (oTableItem.CanGetFieldData(FileFields, ValueFields[3]))
                {
                    oTableItem.Values[3] = oTableItem.GetFieldData(FileFields, ValueFields[3]);
                }

                if (oTableItem.CanGetFieldData(FileFields, ValueFields[4]))
                {
                    oTableItem.Values[4] = oTableItem.GetFieldData(FileFields, ValueFields[4]);
                }

                if (oTableItem.CanGetFieldData(FileFields, ValueFields[5]))
                {
                    oTableItem.Values[5] = oTableItem.GetFieldData(FileFields, ValueFields[5]);
                }

                if (oTableItem.CanGetFieldData(FileFields, ValueFields[6]))
                {
                    oTableItem.Values[6] = oTableItem.GetFieldData(FileFields, ValueFields[6]);
                }

                if (oTableItem.CanGetFieldData(FileFields, ValueFields[7]))
                {
                    oTableItem.Values[7] = oTableItem.GetFieldData(FileFields, ValueFields[7]);
                }

                if (oTableItem.CanGetFieldData(FileFields, ValueFields[8]))
                {
                    oTableItem.Values[8] = oTableItem.GetFieldData(FileFields, ValueFields[8]);
                }

                if (oTableItem.CanGetFieldData(FileFields, ValueFields[9]))
                {
                    oTableItem.Values[9] = oTableItem.GetFieldData(FileFields, ValueFields[9]);
                }

                // Cells that were not filled keep their empty-string defaults.
                return oTableItem;
            }
            catch
            {
                // Every failure while reading the line, of any kind, is rethrown as
                // FileFormatException without the original exception.
                throw new System.IO.FileFormatException();
            }
        }

        #region ◇ メソッド

        /// <summary>
        /// 文字列値を取得します。
        /// </summary>
        /// <param name="Column">テーブル列</param>
        /// <returns>文字列値</returns>
        public string GetStringValue(EnumTableDataColumn Column)
        {
            // The initial value is overwritten on every path that reaches the array access; the
            // first three columns return before that access.
            EnumTableCell eTableCell = EnumTableCell.A;
            switch (Column)
            {
                case EnumTableDataColumn.ConversionValue:
                    return this.ConversionValue;

                case EnumTableDataColumn.ConversionRange:
                    return this.ConversionRange;

                case EnumTableDataColumn.Condition:
                    // Returns the condition in its text form, = or <>.
                    return this.GetCondition(this.Condition);

                case EnumTableDataColumn.ValueA:
                    eTableCell = EnumTableCell.A;
                    break;
                case EnumTableDataColumn.ValueB:
                    eTableCell = EnumTableCell.B;
                    break;
                case EnumTableDataColumn.ValueC:
                    eTableCell = EnumTableCell.C;
                    break;
                case EnumTableDataColumn.ValueD:
                    eTableCell = EnumTableCell.D;
                    break;
                case EnumTableDataColumn.ValueE:
                    eTableCell = EnumTableCell.E;
                    break;
                case EnumTableDataColumn.ValueF:
                    eTableCell = EnumTableCell.F;
                    break;
                case EnumTableDataColumn.ValueG:
                    eTableCell = EnumTableCell.G;
                    break;
                
                case EnumTableDataColumn.ValueH:
                    eTableCell = EnumTableCell.H;
                    break;
                case EnumTableDataColumn.ValueI:
                    eTableCell = EnumTableCell.I;
                    break;
                case EnumTableDataColumn.ValueJ:
                    eTableCell = EnumTableCell.J;
                    break;

                default:
                    throw new InvalidOperationException();
            }

            // The numeric value of the cell enum is used as the array index; a null or too short
            // Values array throws instead of giving a default.
            if (this.Values == null || this.Values.Length <= (int)eTableCell)
            {
                throw new InvalidOperationException();
            }

            // Example: ValueC maps to EnumTableCell.C and reads the cell at that enum member's
            // numeric value.
            return this.Values[(int)eTableCell];
        }

        /// <summary>
        /// 文字列値を設定します。
        /// </summary>
        /// <param name="Column">テーブル列</param>
        /// <param name="Value">文字列値</param>
        public void SetStringValue(EnumTableDataColumn Column, string Value)
        {
            EnumTableCell eTableCell = EnumTableCell.A;
            switch (Column)
            {
                // The columns that are not cells go through their property setters, so they raise
                // change notifications.
                case EnumTableDataColumn.ConversionValue:
                    this.ConversionValue = Value;
                    return;

                case EnumTableDataColumn.ConversionRange:
                    this.ConversionRange = Value;
                    return;

                case EnumTableDataColumn.Condition:
                    // Parses = or <> back into the enum; any other text throws
                    // InvalidOperationException.
                    this.Condition = this.GetCondition(Value);
                    return;

                case EnumTableDataColumn.ValueA:
                    eTableCell = EnumTableCell.A;
                    break;
                case EnumTableDataColumn.ValueB:
                    eTableCell = EnumTableCell.B;
                    break;
                case EnumTableDataColumn.ValueC:
                    eTableCell = EnumTableCell.C;
                    break;
                case EnumTableDataColumn.ValueD:
                    eTableCell = EnumTableCell.D;
                    break;
                case EnumTableDataColumn.ValueE:
                    eTableCell = EnumTableCell.E;
                    break;
                case EnumTableDataColumn.ValueF:
                    eTableCell = EnumTableCell.F;
                    break;
                case EnumTableDataColumn.ValueG:
                    eTableCell = EnumTableCell.G;
                    break;

                case EnumTableDataColumn.ValueH:
                    eTableCell = EnumTableCell.H;
                    break;
                case EnumTableDataColumn.ValueI:
                    eTableCell = EnumTableCell.I;
                    break;
                case EnumTableDataColumn.ValueJ:
                    eTableCell = EnumTableCell.J;
                    break;

                default:
                    throw new InvalidOperationException();
            }

            // Same bounds rule as GetStringValue: a null or too short array throws rather than
            // growing.
            if (this.Values == null || this.Values.Length <= (int)eTableCell)
            {
                throw new InvalidOperationException();
            }

            // Writes the cell in place, so the Values setter and its change notification are not
            // involved.
            this.Values[(int)eTableCell] = Value;
        }

        /// <summary>
        /// ファイルの行データを取得できるか判定します。
        /// </summary>
        /// <param name="FileFields">ファイル行</param>
        /// <param name="FieldNumber">項目番号</param>
        /// <returns>取得できる場合はtrue。それ以外はfalse</returns>
        private bool CanGetFieldData(string[] FileFields, int FieldNumber)
        {
            // 前提条件
            if(FileFields == null || FileFields.Length < 1)
            {
                // A null or empty line has no readable fields.
                return false;
            }
            // Field numbers start at 1, so 0 and negative numbers are rejected.
            if(FieldNumber < 1)
            {
                return false;
            }

            // 判定
            if ((FileFields.Length < 1) || (FileFields.Length < FieldNumber))
            {
                return false;
            }

            // Example: a three-field line accepts numbers 1 to 3, and number 3 reads FileFields[2]
            // in GetFieldData.
            return true;
        }

        /// <summary>
        /// ファイルの行データを取得します。
        /// </summary>
        /// <param name="FileFields">ファイル行</param>
        /// <param name="FieldNumber">項目番号</param>
        /// <returns>ファイルの行データ</returns>
        private string GetFieldData(string[] FileFields, int FieldNumber)
        {
            // Converts the one-based field number to a zero-based index; callers check the range
            // first with CanGetFieldData.
            return FileFields[FieldNumber - 1];
        }

        /// <summary>
        /// 条件出力用文字列を取得します。
        /// </summary>
        /// <param name="Value">条件列挙型</param>
        /// <returns>条件文字列</returns>
        private string GetCondition(EnumTableCondition Value)
        {
            // Only Equal and NotEqual have a text form; any other enum value throws
            // InvalidOperationException, so GetStringValue fails for a row whose condition is
            // neither.
            switch (Value)
            {
                case EnumTableCondition.Equal:
                    return "=";

                case EnumTableCondition.NotEqual:
                    return "<>";

                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// 条件文字列を取得します。
        /// </summary>
        /// <param name="Value">条件文字列</param>
        /// <returns>条件列挙型</returns>
        private EnumTableCondition GetCondition(string Value)
        {
            // Matching is exact and case sensitive; text with surrounding spaces, or null, falls
            // through to the exception.
            switch (Value)
            {
                case "=":
                    return EnumTableCondition.Equal;

                case "<>":
                    return EnumTableCondition.NotEqual;
            }

            // Reached for any text that is neither = nor <>.
            throw new InvalidOperationException();
        }
        #endregion
    }
}
