/*
 * Holds one lookup table's settings and rows and answers lookups against it. SearchTable trims the
 * input, then dispatches on Type to one of four searches: stored rows through SearchTableML or
 * SearchTableCompatible, an ODBC query through SearchTableOdbc, or a delimited text file through
 * SearchTableFile. The matched row's value in the requested cell becomes the output. InputType
 * decides whether matching is by text or by number, and IsMaskCharDisable switches off '?' mask
 * handling. Setters raise change notifications only on real changes, and Clone deep-copies the
 * nested settings.
 */
using System;
using System.IO;
using System.Linq;
using System.Data;
using System.Data.Odbc;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Table.Data
{
    [Serializable]
    public class Table : MLDataBase
    {
        #region Const - 定数

        /// <summary>
        /// Nested constants; ResourceKeys.RecordCount.None holds a resource key string for the
        /// record-count-none text.
        /// </summary>
        private class Const
        {
            public struct ResourceKeys
            {
                public struct RecordCount
                {
                    public const string None = "RecordCount.None.Content";
                }
            }
        }
        #endregion

        /// <summary>
        /// The reference-type fields start as new empty instances, so a fresh Table exposes
        /// non-null DataRows, ColumnSelection, OdbcSettings and FieldSettings until a setter, or
        /// Clone of a null source, assigns null.
        /// </summary>
        private string m_sName = string.Empty;
        private EnumTableType m_eType;
        private ArrayOfTableItem m_oDataRows = new ArrayOfTableItem();
        private EnumInputType m_eInputType;
        private bool m_bIsMaskCharDisable;
        private bool m_bIsEndCharWhiteSpaceTrimmable;
        private ColumnSelection m_oColumnSelection = new ColumnSelection();
        private OdbcSettings m_oOdbcSettings = new OdbcSettings();
        private FieldSettings m_oFieldSettings = new FieldSettings();

        public Table()
        {
        }

        #region プロパティ

        public string Name
        {
            get { return m_sName; }
            set
            {
                // The notification fires only when the value actually differs, so assigning the
                // current value raises no event; every setter in this class follows the same
                // pattern.
                if (value != m_sName)
                {
                    m_sName = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        public EnumTableType Type
        {
            get { return m_eType; }
            set
            {
                if (value != m_eType)
                {
                    m_eType = value;
                    NotifyPropertyChanged("Type");
                }
            }
        }

        public EnumInputType InputType
        {
            get { return m_eInputType; }
            set
            {
                if (value != m_eInputType)
                {
                    m_eInputType = value;
                    NotifyPropertyChanged("InputType");
                }
            }
        }

        public bool IsMaskCharDisable
        {
            get { return m_bIsMaskCharDisable; }
            set
            {
                if (value != m_bIsMaskCharDisable)
                {
                    m_bIsMaskCharDisable = value;
                    NotifyPropertyChanged("IsMaskCharDisable");
                }
            }
        }

        public bool IsEndCharWhiteSpaceTrimmable
        {
            get { return m_bIsEndCharWhiteSpaceTrimmable; }
            set
            {
                if (value != m_bIsEndCharWhiteSpaceTrimmable)
                {
                    m_bIsEndCharWhiteSpaceTrimmable = value;
                    NotifyPropertyChanged("IsEndCharWhiteSpaceTrimmable");
                }
            }
        }

        public ArrayOfTableItem DataRows
        {
            get { return m_oDataRows; }
            set
            {
                // For reference-typed properties the check is reference inequality, so assigning a
                // different collection with equal contents still raises DataRows.
                if (value != m_oDataRows)
                {
                    m_oDataRows = value;
                    NotifyPropertyChanged("DataRows");
                }
            }
        }
        /// <summary>
        /// Derived from DataRows and kept out of XML serialization; returns 0 instead of throwing
        /// when DataRows is null.
        /// </summary>
        [XmlIgnore()]
        public int RecordCount
        {
            get
            {
                int cnt = 0;
                if (this.DataRows != null)
                {
                    cnt = this.DataRows.Count;
                }
                return cnt;
            }
        }

        public ColumnSelection ColumnSelection
        {
            get { return m_oColumnSelection; }
            set
            {
                if (value != m_oColumnSelection)
                {
                    m_oColumnSelection = value;
                    NotifyPropertyChanged("ColumnSelection");
                }
            }
        }

        public OdbcSettings OdbcSettings
        {
            get { return m_oOdbcSettings; }
            set
            {
                if (value != m_oOdbcSettings)
                {
                    m_oOdbcSettings = value;
                    NotifyPropertyChanged("OdbcSettings");
                }
            }
        }

        public FieldSettings FieldSettings
        {
            get { return m_oFieldSettings; }
            set
            {
                if (value != m_oFieldSettings)
                {
                    m_oFieldSettings = value;
                    NotifyPropertyChanged("FieldSettings");
                }
            }
        }


        #endregion

        #region 実装 [ICloneable] - メソッド - Clone

        /// <summary>
        /// <para>ICloneableの実装</para>
        /// </summary>
        /// <returns>クローン</returns>
        /// <history>
        /// <para>(1) 2010.08.19 : 実装 [ICloneable]</para>
        /// <para>　　新規作成</para>
        /// </history>
        public override object Clone()
        {
            // Scalar settings are copied in the initializer, which runs the setters on the new
            // instance. The nested objects are then cloned one by one, so the copy can be edited
            // without touching this table, and a null source member stays null in the clone.
            Table clone = new Table
            {
                IsMaskCharDisable = this.IsMaskCharDisable,
                IsEndCharWhiteSpaceTrimmable = this.IsEndCharWhiteSpaceTrimmable,
                Name = this.Name,
                Type = this.Type,
                InputType = this.InputType,
            };
            if (this.DataRows != null)
            {
                clone.DataRows = this.DataRows.Clone() as ArrayOfTableItem;
            }
            else
            {
                clone.DataRows = null;
            }
            if (this.ColumnSelection != null)
            {
                clone.ColumnSelection = this.ColumnSelection.Clone() as ColumnSelection;
            }
            else
            {
                clone.ColumnSelection = null;
            }
            if (this.OdbcSettings != null)
            {
                clone.OdbcSettings = this.OdbcSettings.Clone() as OdbcSettings;
            }
            else
            {
                clone.OdbcSettings = null;
            }
            if (this.FieldSettings != null)
            {
                clone.FieldSettings = this.FieldSettings.Clone() as FieldSettings;
            }
            else
            {
                clone.FieldSettings = null;
            }
            return clone;
        }
        #endregion

        #region メソッド - 公開 - テーブルの検索

        /// <summary>
        /// <para>テーブルの検索</para>
        /// </summary>
        /// <param name="eTableCell">変換に使用するセル項目</param>
        /// <param name="sCompareValue">対象の文字列</param>
        /// <param name="oMLEncoding">文字エンコード</param>
        /// <param name="sValue">検索した結果値</param>
        /// <returns>検索結果</returns>
        /// <history>
        /// <para>(1) 2010.03.08 : データベース(ODBC,CSV,TXT)から検索できるようにする。</para>
        /// </history>
        public EnumSearchResult SearchTable(string sTableFileFullPath, EnumTableCell eTableCell, string sCompareValue, MLEncoding oMLEncoding, out string sValue)
        {
            // Trimming applies only to non-empty input. With IsEndCharWhiteSpaceTrimmable set,
            // TrimEnd gets an empty character array, which makes it strip all trailing white
            // space; otherwise only trailing spaces go, so a trailing tab survives.
            if (!string.IsNullOrEmpty(sCompareValue))
            {
                if (this.IsEndCharWhiteSpaceTrimmable)
                {
                    sCompareValue = sCompareValue.TrimEnd("".ToCharArray());
                }
                else
                {
                    sCompareValue = sCompareValue.TrimEnd(" ".ToCharArray());
                }
            }
            // The trimmed input is the default output, so for the stored-row and file searches an
            // unmatched value comes back unchanged; the ODBC branch overwrites it.
            sValue = sCompareValue;
            TableItem tableItem;
            // Any table type not handled by a case below returns Error.
            EnumSearchResult result = EnumSearchResult.Error;
            switch (this.Type)
            {
                case EnumTableType.ML:
                    result = this.SearchTableML(sCompareValue, oMLEncoding, out tableItem);
                    if (result == EnumSearchResult.Match)
                    {
                        // The cell enum is cast to an index into the row's Values, so the order of
                        // EnumTableCell has to line up with the order of Values.
                        sValue = tableItem.Values[(int)eTableCell];
                    }
                    return result;
                case EnumTableType.Compatible:
                    result = this.SearchTableCompatible(sCompareValue, oMLEncoding, out tableItem);
                    if (result == EnumSearchResult.Match)
                    {
                        sValue = tableItem.Values[(int)eTableCell];
                    }
                    return result;
                case EnumTableType.Odbc:
                    // The ODBC search sets its own output value, which is an empty string when
                    // nothing is found.
                    return this.SearchTableOdbc(eTableCell, sCompareValue, out sValue);
                case EnumTableType.Comma:
                case EnumTableType.Tab:
                    // Comma and Tab tables share the file search; the delimiter is chosen inside
                    // it from Type.
                    result = this.SearchTableFile(sTableFileFullPath, sCompareValue, oMLEncoding, out tableItem);
                    if (result == EnumSearchResult.Match)
                    {
                        sValue = tableItem.Values[(int)eTableCell];
                    }
                    return result;
                default:
                    return result;
            }
        }

        /// <summary>
        /// <para>テーブルの検索 - ML</para>
        /// </summary>
        /// <param name="sCompareValue">対象の文字列</param>
        /// <param name="oTableItem">検索で見つかった項目</param>
        /// <param name="oByteEncoding">MLEncoding</param>
        /// <returns>検索結果</returns>
        /// <history>
        /// <para>(1) 2010.03.08 : データベース(ODBC,CSV,TXT)から検索できるようにする。</para>
        /// </history>
        public EnumSearchResult SearchTableML(string sCompareValue, MLEncoding oByteEncoding, out TableItem oTableItem)
        {
            // Rows are tried in DataRows order and the first row that SearchTableItem reports as a
            // match wins, so row order decides which of several overlapping rows is used.
            oTableItem = null;

            foreach (TableItem item in this.DataRows)
            {
                //項目の確認
                EnumSearchResult result = SearchTableItem(item, sCompareValue, oByteEncoding);
                if (result == EnumSearchResult.Match)
                {
                    oTableItem = item;
                    return result;
                }
            }
            return EnumSearchResult.Unmatch;
        }

        /// <summary>
        /// <para>テーブルの検索 - 互換</para>
        /// </summary>
        /// <param name="sCompareValue">対象の文字列</param>
        /// <param name="oTableItem">検索で見つかった項目</param>
        /// <param name="oMLEncoding">MLEncoding</param>
        /// <returns>検索結果</returns>
        /// <history>
        /// <para>(1) 2010.03.08 : データベース(ODBC,CSV,TXT)から検索できるようにする。</para>
        /// </history>
        public EnumSearchResult SearchTableCompatible(string sCompareValue, MLEncoding oMLEncoding, out TableItem oTableItem)
        {
            oTableItem = null;

            // sTemp stays empty for any InputType other than Char or Numeric, and such types then
            // never match, because neither inner case in the row loop runs.
            string sTemp = string.Empty;






            double nTempFrom, nTempTo, nTempValue;


            switch (this.InputType)
            {
                case EnumInputType.Char:


                    // An empty character key never matches in this mode, whatever the rows'
                    // conditions.
                    if (string.IsNullOrEmpty(sCompareValue))
                    {
                        return EnumSearchResult.Unmatch;
                    }
                    sTemp = this.GetCompatibleData(sCompareValue, oMLEncoding);
                    break;
                case EnumInputType.Numeric:


                    // Numeric keys are normalized before padding: null becomes empty, spaces are
                    // trimmed from both ends, and the result is passed through
                    // LibString.SpanIncluding with the ten digit characters.
                    string sTemp1 = sCompareValue;
                    if (string.IsNullOrEmpty(sTemp1))
                    {
                        sTemp1 = string.Empty;
                    }
                    sTemp1 = sTemp1.Trim(new char[] { ' ' });
                    sTemp1 = LibString.SpanIncluding(sTemp1, "0123456789");
                    sTemp = this.GetCompatibleData(sTemp1, oMLEncoding);
                    break;
            }


            foreach (TableItem item in this.DataRows)
            {
                // Both bounds of each row are padded the same way as the key, so the comparison
                // below sees values of equal byte width.
                string sTableCheckField1 = this.GetCompatibleData(item.ConversionValue, oMLEncoding);
                string sTableCheckField2 = this.GetCompatibleData(item.ConversionRange, oMLEncoding);
                string sTemp1 = sTableCheckField1.Trim(new char[] { ' ' });
                // A blank bound takes the other bound's value, so a row with only a conversion
                // value tests for that single value, and a row with only a range end does the same
                // with that end.
                if (string.IsNullOrEmpty(sTemp1))
                {
                    sTableCheckField1 = sTableCheckField2;
                }
                sTemp1 = sTableCheckField2.Trim(new char[] { ' ' });
                if (string.IsNullOrEmpty(sTemp1))
                {
                    sTableCheckField2 = sTableCheckField1;
                }
                switch (this.InputType)
                {
                    case EnumInputType.Char:

                        // Unless masking is disabled, each '?' widens the range at its position:
                        // it becomes a space in the lower bound and 'ﾟ' in the upper bound before
                        // the Shift JIS comparison.
                        if (!this.IsMaskCharDisable)
                        {
                            sTableCheckField1 = sTableCheckField1.Replace('?', ' ');
                            sTableCheckField2 = sTableCheckField2.Replace('?', 'ﾟ');
                        }
                        // Equal rows match when the key lies between the bounds inclusive, and
                        // NotEqual rows match when it lies outside; a row whose condition does not
                        // fit the outcome is passed over and the loop continues.
                        if (oMLEncoding.CompareShiftJis(sTemp, sTableCheckField1) >= 0 && oMLEncoding.CompareShiftJis(sTemp, sTableCheckField2) <= 0)
                        {
                            if (item.Condition == EnumTableCondition.Equal)
                            {
                                oTableItem = item;
                                return EnumSearchResult.Match;
                            }
                        }
                        else
                        {
                            if (item.Condition == EnumTableCondition.NotEqual)
                            {
                                oTableItem = item;
                                return EnumSearchResult.Match;
                            }
                        }
                        break;
                    case EnumInputType.Numeric:
                        if (!this.IsMaskCharDisable)
                        {
                            // In numeric mode '?' becomes 0 in the lower bound and 9 in the upper
                            // bound, so a row with conversion value 1? and no range covers 10 to
                            // 19 inclusive.
                            sTableCheckField1 = sTableCheckField1.Replace('?', '0');
                            sTableCheckField2 = sTableCheckField2.Replace('?', '9');
                        }
                        // Any bound or key that does not parse as a double is treated as 0, so a
                        // non-numeric key falls into a row's range only when that range includes
                        // 0.
                        if (!double.TryParse(sTableCheckField1, out nTempFrom))
                        {
                            nTempFrom = 0;
                        }
                        if (!double.TryParse(sTableCheckField2, out nTempTo))
                        {
                            nTempTo = 0;
                        }
                        if (!double.TryParse(sTemp, out nTempValue))
                        {
                            nTempValue = 0;
                        }
                        if (nTempValue >= nTempFrom && nTempValue <= nTempTo)
                        {
                            if (item.Condition == EnumTableCondition.Equal)
                            {
                                oTableItem = item;
                                return EnumSearchResult.Match;
                            }
                        }
                        else
                        {
                            if (item.Condition == EnumTableCondition.NotEqual)
                            {
                                oTableItem = item;
                                return EnumSearchResult.Match;
                            }
                        }
                        break;
                }
            }
            return EnumSearchResult.Unmatch;
        }

        /// <summary>
        /// <para>テーブルの検索 - ODBC</para>
        /// </summary>
        /// <param name="eTableCell">変換に使用するセル項目</param>
        /// <param name="sCompareValue">対象の文字列</param>
        /// <param name="sValue">検索で見つかった値</param>
        /// <returns>検索結果</returns>
        /// <history>
        /// <para>(1) 2010.03.08 : データベース(ODBC,CSV,TXT)から検索できるようにする。</para>
        /// </history>
        public EnumSearchResult SearchTableOdbc(EnumTableCell eTableCell, string sCompareValue, out string sValue)
        {
            sValue = string.Empty;
            // An empty key returns Unmatch without opening a connection.
            if (string.IsNullOrEmpty(sCompareValue))
            {
                return EnumSearchResult.Unmatch;
            }
            using (DataSet ds = new DataSet())
            {


                // The cell is mapped to its configured ODBC field through the field list; that
                // item's FieldName selects the result column below.
                OdbcFieldItem oFieldItem = this.OdbcSettings.OdbcFields.GetFieldItem(eTableCell);


                string sConnectString = LibOdbc.CreateConnectionString(this.OdbcSettings.DataSource, this.OdbcSettings.UserName, this.OdbcSettings.Password);


                // The key replaces every %1 in the configured SQL text, with single quotes
                // doubled, so a key of a'b is inserted as a''b.
                string sSqlCommand = this.OdbcSettings.SqlCommand.Replace("%1", sCompareValue.Replace("'", "''"));


                bool bErrorODBC = false;

                using (OdbcConnection cnn = new OdbcConnection(sConnectString))
                {
                    try
                    {

                        OdbcCommand command = new OdbcCommand(sSqlCommand, cnn);
                        cnn.Open();
                        OdbcDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess);
                        // The rows read go into a DataTable named after the configured table name,
                        // and the table is added to ds so the checks below can run after the
                        // connection is disposed.
                        DataTable dt = LibOdbc.GetRowsDistinctColumns(reader, this.OdbcSettings.TableName, -1);
                        ds.Tables.Add(dt);
                        reader.Close();

                    }
                    catch (OdbcException)
                    {
                        // Only OdbcException is caught and turned into ErrorODBC; any other
                        // exception leaves the method.
                        bErrorODBC = true;
                    }
                }
                // A usable result needs no ODBC error, exactly one table, and a column named like
                // the mapped field.
                if (
                    bErrorODBC != true
                    && ds.Tables.Count == 1
                    && ds.Tables[0].Columns.Contains(oFieldItem.FieldName)
                    )
                {
                    if (ds.Tables[0].Rows.Count >= 1)
                    {
                        // Only the first returned row counts; its value in the mapped column is
                        // converted to text.
                        sValue = ds.Tables[0].Rows[0][oFieldItem.FieldName].ToString();
                        return EnumSearchResult.Match;
                    }
                    else
                    {
                        // An empty result set is reported as ErrorODBC rather than Unmatch.
                        return EnumSearchResult.ErrorODBC;
                    }
                }
                else
                {
                    return EnumSearchResult.ErrorODBC;
                }
            }
        }

        /// <summary>
        /// <para>テーブルの検索 - ファイル</para>
        /// </summary>
        /// <param name="sTableFileFullPath">TXTファイルの絶対パス</param>
        /// <param name="sCompareValue">対象の文字列</param>
        /// <param name="oByteEncoding">MLEncoding</param>
        /// <param name="oTableItem">検索で見つかった項目</param>
        /// <returns>検索結果</returns>
        /// <history>
        /// <para>(1) 2010.03.08 : データベース(ODBC,CSV,TXT)から検索できるようにする。</para>
        /// </history>
        public EnumSearchResult SearchTableFile(string sTableFileFullPath, string sCompareValue, MLEncoding oByteEncoding, out TableItem oTableItem)
        {

            oTableItem = null;

            try
            {
                // A relative FileName is resolved against the passed table path through
                // LibString.GetRootedPathFromBasePath; a rooted name is used as is.
                string fileName = this.FieldSettings.FileName;

                if (!Path.IsPathRooted(fileName))
                {
                    fileName = LibString.GetRootedPathFromBasePath(sTableFileFullPath, fileName);
                }
                // A missing file gives NotExistTable before any reading starts.
                if (System.IO.File.Exists(fileName))
                {


                    // The file is read in the encoding chosen by FieldSettings.EncodingType, with
                    // fields split on the delimiter for this table type, double quotes enclosing
                    // fields, and white space kept as read.
                    using (CustomStreamReader reader = new CustomStreamReader(fileName, LibString.GetEncoding(this.FieldSettings.EncodingType)))
                    {

                        reader.DelimiteredCharacter = FieldSettings.GetDelimiteredCharacter(this.Type);
                        reader.QuotedCharacter = '"';
                        reader.HasFieldsEnclosedInQuotes = true;

                        reader.TrimWhiteSpace = false;

                        int nLineCnt = 0;

                        while (!reader.EndOfData)
                        {
                            nLineCnt++;
                            // When IsHeaderRecord is set, the first record read is consumed and
                            // discarded; nLineCnt counts records, so only that one record is
                            // skipped.
                            if (nLineCnt < 2 && this.FieldSettings.IsHeaderRecord)
                            {
                                reader.ReadFields();
                            }
                            else
                            {
                                // Any exception while parsing or matching a record skips that
                                // record and moves on to the next.
                                try
                                {
                                    TableItem item = TableItem.ParseFileFieldItem(
                                        reader.ReadFields()
                                        ,
                                        this.FieldSettings.ConversionValueField
                                        ,
                                        this.FieldSettings.ConversionRangeField
                                        ,
                                        this.FieldSettings.ConditionField
                                        ,
                                        this.FieldSettings.ValueFields
                                        );

                                    //項目の確認
                                    EnumSearchResult result = SearchTableItem(item, sCompareValue, oByteEncoding);
                                    if (result == EnumSearchResult.Match)
                                    {
                                        oTableItem = item;
                                        return result;
                                    }
                                }
                                catch (Exception)
                                {
                                    continue;
                                }

                            }
                        }
                    }
                }
                else
                {
                    return EnumSearchResult.NotExistTable;
                }
                // Reaching the end of the file without a match gives Unmatch.
                return EnumSearchResult.Unmatch;
            }
            catch (Exception)
            {
                // Failures outside the per-record handler, such as while opening the file, give
                // Error.
                return EnumSearchResult.Error;
            }
        }

        #endregion

        #region メソッド - プライベート - 下請けメソッド

        /// <summary>
        /// <para>compatibleDataの取得</para>
        /// </summary>
        /// <param name="sValue">文字列</param>
        /// <param name="oMLEncoding">MLEncoding</param>
        /// <returns>compatibleData</returns>
        /// <history>
        /// <para>(1) 2010.03.08 : データベース(ODBC,CSV,TXT)から検索できるようにする。</para>
        /// </history>
        private string GetCompatibleData(string sValue, MLEncoding oMLEncoding)
        {

            // LenB gives the value's length in bytes under oMLEncoding. A shorter value is padded
            // with spaces up to 4096 bytes (for example, a 3-byte value gets 4093 spaces), and
            // MidB is then called with start 1 and length 4096.
            int nLen = oMLEncoding.LenB(sValue);
            if (nLen < 4096)
            {
                sValue += new string(' ', 4096 - nLen);
            }
            return oMLEncoding.MidB(sValue, 1, 4096);
        }

        /// <summary>
        /// <para>テーブルの照合</para>
        /// </summary>
        /// <param name="sCompareValue">文字列</param>
        /// <param name="oItem">テーブル項目</param>
        /// <param name="oByteEncoding">文字エンコード</param>
        /// <returns>検索結果</returns>
        /// <history>
        /// <para>(1) 2010.03.08 : データベース(ODBC,CSV,TXT)から検索できるようにする。</para>
        /// </history>
        private EnumSearchResult SearchTableItem(TableItem oItem, string sCompareValue, MLEncoding oByteEncoding)
        {
            // Matches one row against the key according to InputType; any other input type gives
            // Unmatch.
            switch (this.InputType)
            {
                case EnumInputType.Char:
                    // An empty key never matches a character row, even one with a NotEqual
                    // condition.
                    if (string.IsNullOrEmpty(sCompareValue))
                    {
                        return EnumSearchResult.Unmatch;
                    }
                    // With no conversion range the row is an equality test; otherwise it is a
                    // range test between ConversionValue and ConversionRange. Masking is passed as
                    // enabled whenever IsMaskCharDisable is false.
                    if (string.IsNullOrEmpty(oItem.ConversionRange))
                    {
                        bool isEqual = LibString.CompareStringEqual(sCompareValue, oItem.ConversionValue, !this.IsMaskCharDisable, oByteEncoding);
                        // NotEqual inverts the test, so the row matches when the comparison is
                        // false.
                        if (
                                (oItem.Condition == EnumTableCondition.Equal && isEqual == true)
                                ||
                                (oItem.Condition == EnumTableCondition.NotEqual && isEqual == false)
                            )
                        {
                            return EnumSearchResult.Match;
                        }
                    }
                    else
                    {
                        bool isWithinRange = LibString.CompareStringWithinRange(sCompareValue, oItem.ConversionValue, oItem.ConversionRange, !this.IsMaskCharDisable, oByteEncoding);
                        if
                            (
                                (oItem.Condition == EnumTableCondition.Equal && isWithinRange == true)
                                ||
                                (oItem.Condition == EnumTableCondition.NotEqual && isWithinRange == false)
                            )
                        {
                            return EnumSearchResult.Match;
                        }
                    }
                    break;
                case EnumInputType.Numeric:
                    // Numeric rows do not reject an empty key here; how it compares is left to the
                    // LibString number comparisons.
                    if (string.IsNullOrEmpty(oItem.ConversionRange))
                    {
                        bool isEqual = LibString.CompareNumberEqual(sCompareValue, oItem.ConversionValue, oByteEncoding, true, true);
                        if
                            (
                                (oItem.Condition == EnumTableCondition.Equal && isEqual == true)
                                ||
                                (oItem.Condition == EnumTableCondition.NotEqual && isEqual == false)
                            )

                        {
                            return EnumSearchResult.Match;
                        }
                    }
                    else
                    {
                        bool isWithinRange = LibString.CompareNumberWithinRange(sCompareValue, oItem.ConversionValue, oItem.ConversionRange, oByteEncoding, true, true);
                        if
                            (
                                (oItem.Condition == EnumTableCondition.Equal && isWithinRange == true)
                                ||
                                (oItem.Condition == EnumTableCondition.NotEqual && isWithinRange == false)
                            )
                        {
                            return EnumSearchResult.Match;
                        }
                    }
                    break;
            }
            return EnumSearchResult.Unmatch;
        }

        #endregion
    }
}
