/*
 * Static helpers for ODBC data sources built on System.Data.Odbc, with no shared state; each
 * method that talks to the source opens its own connection in a using block.
 * AnalyzeConnectionString strips uid and pwd from a connection string and returns them as Base64
 * of their UTF-16 bytes. CreateConnectionString decodes them and puts them back only where the
 * string lacks them. Table listing, schema reading and row counting share
 * ConvertTableNameForQuery, which backquotes Excel names. Other helpers map CLR column types to
 * EnumSqlDataType and copy reader rows into a DataTable, dropping repeated column names.
 */
namespace TELRIVIA.MLV5
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.Odbc;
  using System.IO;
  using System.Linq;
  using System.Text;
  using System.Windows.Forms;
  using TELRIVIA.MLV5.Common.Table;

  /// <summary>
  /// Every member is static and the class keeps no fields.
  /// </summary>
  public class LibOdbc
  {

    /// <summary>
    /// ラベル保存（dlwファイル）のデータソース情報の分析を行う
    /// </summary>
    /// <param name="sRawConnectionString">動的データソースのConnectionString</param>
    /// <param name="SecureConnectionString">強化されたConnectionString情報</param>
    /// <param name="sSecureUserId">動的データソースの接続情報に設定されたユーザーIDを強化したもの</param>
    /// <param name="sSecurePassword">動的データソースの接続情報に設定されたパスワードを強化したもの</param>
    public static void AnalyzeConnectionString(string sRawConnectionString, out string SecureConnectionString, out string sSecureUserId, out string sSecurePassword)
    {
      // Outputs are cleared first, so a null or empty input returns three empty strings.
      SecureConnectionString = string.Empty;
      sSecureUserId = string.Empty;
      sSecurePassword = string.Empty;

      if (!string.IsNullOrEmpty(sRawConnectionString))
      {
        // The builder parses the string into key-value pairs and looks keys up without regard to
        // case, so Uid or UID is found as uid.
        OdbcConnectionStringBuilder oStringBuilder = new OdbcConnectionStringBuilder(sRawConnectionString);

        // ユーザー情報
        if (oStringBuilder.ContainsKey("uid"))
        {
          // Convert.ToBase64Stringは安全な文字列のみを返却するため、ReplaceによるUid=****** が不要になった。
          sSecureUserId = Convert.ToBase64String(Encoding.Unicode.GetBytes(oStringBuilder["uid"].ToString()));

          // Example: a uid of ab becomes the UTF-16 bytes 61 00 62 00 and the text YQBiAA==;
          // removing the key keeps the credential out of the returned connection string.
          oStringBuilder.Remove("uid");
        }

        // パスワード
        if (oStringBuilder.ContainsKey("pwd"))
        {
          // Convert.ToBase64Stringは安全な文字列のみを返却するため、ReplaceによるPwd=****** が不要になった。
          sSecurePassword = Convert.ToBase64String(Encoding.Unicode.GetBytes(oStringBuilder["pwd"].ToString()));

          oStringBuilder.Remove("pwd");
        }

        // The string is rebuilt by the builder from the remaining pairs, so its formatting can
        // differ from the input text.
        SecureConnectionString = oStringBuilder.ConnectionString;
      }
    }

    /// <summary>
    /// データソースに接続する為の情報に、ラベル等に保存されているユーザー情報とパスワード情報をConnectionStringに付属させて、
    /// ODBC接続用のConnectionStringを作成する。
    ///
    /// ユーザーID、パスワードは「Data Source」と違いUnicodeをサポートしていないので、Base64Stringにして送信する
    /// </summary>
    /// <param name="SecureConnectionString">強化されたConnectionString情報</param>
    /// <param name="sSecureUserId">動的データソースの接続情報に設定されたユーザーIDを強化したもの</param>
    /// <param name="sSecurePassword">動的データソースの接続情報に設定されたパスワードを強化したもの</param>
    /// <returns>接続サーバーのConnectionString</returns>
    public static string CreateConnectionString(string SecureConnectionString, string sSecureUserId, string sSecurePassword)
    {
      // Values already in the connection string win: a stored uid or pwd is decoded and added only
      // when that key is missing, and text that is not valid Base64 makes Convert.FromBase64String
      // throw FormatException.
      OdbcConnectionStringBuilder oStringBuilder = new OdbcConnectionStringBuilder(SecureConnectionString);

      // 動的データソースにIDとPWの記述がない、かつ保存されているものがある場合は追記する
      if (!oStringBuilder.ContainsKey("uid"))
      {
        oStringBuilder["uid"] = Encoding.Unicode.GetString(Convert.FromBase64String(sSecureUserId));
      }

      if (!oStringBuilder.ContainsKey("pwd"))
      {
        oStringBuilder["pwd"] = Encoding.Unicode.GetString(Convert.FromBase64String(sSecurePassword));
      }

      return oStringBuilder.ToString();
    }

    /// <summary>
    /// データソースのConnectionStringを指定して指定したデータソースにアクセスができるか確認する
    /// </summary>
    /// <param name="sDataSourceConnetString">確認したいConnectionString</param>
    /// <param name="bIsExcel">ExcelファイルかどうかのOUT値</param>
    /// <param name="sError">例外時のメッセージ</param>
    /// <returns>接続可否</returns>
    public static bool CanConnect(string sDataSourceConnetString, out bool bIsExcel, out string sError)
    {
      sError = string.Empty;
      bIsExcel = false;

      try
      {
        using (OdbcConnection oConnection = new OdbcConnection(sDataSourceConnetString))
        {
          //  Excel判定用に先にOpenしておく
          oConnection.Open();
          // DataSource is read only after Open succeeds and is compared to EXCEL exactly and
          // case-sensitively, whereas GetTableNameListFromDataSource looks for EXCEL anywhere in
          // it, ignoring case.
          if (oConnection.DataSource == "EXCEL")
          {
            bIsExcel = true;
          }

          oConnection.Close();
        }
        // True is returned only after Open and Close both complete.
        return true;
      }
      catch (Exception oException)
      {
        // Any failure, from parsing the connection string to opening it, ends here with the
        // exception message, and bIsExcel stays false.
        sError = oException.Message;
      }
      return false;
    }

    /// <summary>
    /// データソース名を取得します。
    /// </summary>
    /// <param name="sDataSourceConnetString"></param>
    /// <returns></returns>
    public static string GetDataSourceName(string sDataSourceConnetString)
    {
      string sDataSourceName = string.Empty;

      OdbcConnectionStringBuilder oStringBuilder = new OdbcConnectionStringBuilder(sDataSourceConnetString);
      // dsn is tried first, and filedsn only when dsn is absent or empty.
      if (oStringBuilder.ContainsKey("dsn"))
      {
        sDataSourceName = oStringBuilder["dsn"].ToString();
      }

      //  ユーザDNS使ってない奴もあります
      if (string.IsNullOrEmpty(sDataSourceName) == true && oStringBuilder.ContainsKey("filedsn"))
      {
        sDataSourceName = oStringBuilder["filedsn"].ToString();
      }

      if (string.IsNullOrEmpty(sDataSourceName) == false)
      {
        // Only the last path part is kept, so a filedsn of dir\sales.dsn gives sales.dsn.
        sDataSourceName = Path.GetFileName(sDataSourceName);
      }

      return sDataSourceName;
    }

    /// <summary>
    /// データベース名を取得します。
    /// </summary>
    /// <param name="sDataSourceConnetString"></param>
    /// <returns></returns>
    public static string GetDataBaseName(string sDataSourceConnetString)
    {
      string sDataBaseName = string.Empty;

      using (OdbcConnection oConnection = new OdbcConnection(sDataSourceConnetString))
      {
        // Unlike CanConnect, open failures are not caught and reach the caller.
        oConnection.Open();
        sDataBaseName = oConnection.Database;
      }

      return sDataBaseName;
    }

    /// <summary>
    /// 指定したConnectionStringのデータソースに紐づくデータ一覧の名称一覧を取得する。
    ///
    /// Memo ：Excelは特別処理(　別処理で取得したコレクションの数が多いので要注意)
    /// </summary>
    /// <param name="sConnectionString">対象のConnectionString</param>
    /// <param name="bIsExcel">Excelかどうか(取得したコレクションが多コレクションは、ここで排除する)</param>
    /// <param name="oNameList">名称一覧</param>
    public static void GetTableNameListFromDataSource(string sConnectionString, bool bIsExcel, out List<string> oNameList)
    {
      // The list is created before connecting, so it is empty rather than null when no table
      // passes the filters.
      oNameList = new List<string>();

      bool bIsExcel2007 = false;
      DataSet oResult = new DataSet();

      using (OdbcConnection oConnection = new OdbcConnection(sConnectionString))
      {
        oConnection.Open();

        // ODBC触った直後であれば、Excel判定が出来ません　>　Excelか判定ODBCなので
        if (oConnection.DataSource.IndexOf("EXCEL", StringComparison.CurrentCultureIgnoreCase) != -1)
        {
          bIsExcel2007 = true;
        }

        DataTable oTableInfo = oConnection.GetSchema("Tables", null);

        // The schema rows, which carry TABLE_NAME and TABLE_TYPE, are copied into a DataSet so
        // they can be filtered after the connection is disposed.
        oResult.Tables.Add(oTableInfo.Copy());
      }

      // Excelは特殊処理
      foreach (DataRow oTableRow in oResult.Tables[0].Rows)
      {
        string sTableName = oTableRow["TABLE_NAME"].ToString();
        string sTableType = oTableRow["TABLE_TYPE"].ToString();

        if (string.IsNullOrEmpty(sTableName) == false)
        {
          if (bIsExcel == true)
          {
            if (bIsExcel2007 == true)
            {
              // 特殊処理　Excel2007(仮テーブル出力阻止)　strTableName高速変換
              string sConvertCheckName = sTableName;

              if (sConvertCheckName.StartsWith("'", StringComparison.InvariantCultureIgnoreCase) &&
                  sConvertCheckName.EndsWith("'", StringComparison.InvariantCultureIgnoreCase))
              {
                // Example: 'Sheet 1$' loses only its trailing quote, ends in $ and is added with
                // its quotes intact; a name made only of quotes trims to empty and is skipped.
                sConvertCheckName = sConvertCheckName.TrimEnd('\'');       // '  trim
              }

              if (string.IsNullOrEmpty(sConvertCheckName))
              {
                continue;
              }

              // On this path only names ending in $ are kept, whatever their TABLE_TYPE, so a name
              // such as MyRange is dropped.
              if (sConvertCheckName[sConvertCheckName.Length - 1] == '$')
              {
                oNameList.Add(sTableName);
              }
            }
            else
            {
              // excel2003までのnameはinternal権限が読めるが触れない状態なので弾く
              if (string.Equals(sTableType, "TABLE", StringComparison.InvariantCultureIgnoreCase))
              {
                // Without the driver match, Excel names are filtered by TABLE_TYPE like any other
                // database.
                oNameList.Add(sTableName);
              }
            }
          }
          else
          {
            // 一般DB
            if (string.Equals(sTableType, "TABLE", StringComparison.InvariantCultureIgnoreCase))
            {
              // Only rows of type TABLE are listed, so views and system tables are left out.
              oNameList.Add(sTableName);
            }
          }
        }
      }
    }

    /// <summary>
    /// データソースのConnectionString及び選択テーブル名を指定してSchameTableを取得する
    /// </summary>
    /// <param name="sDataSourceConnetString">データソースのConnectionString</param>
    /// <param name="sSelectedTableName">選択テーブル名</param>
    /// <param name="bIsExcel">Excelかどうか</param>
    /// <param name="oSchemaTable">SchameTableのデータ</param>
    public static void GetSchemaTableFromDataSource(string sDataSourceConnetString, string sSelectedTableName, bool bIsExcel, out DataTable oSchemaTable)
    {
      oSchemaTable = new DataTable();

      using (OdbcConnection oConnection = new OdbcConnection(sDataSourceConnetString))
      {
        oConnection.Open();

        // The SELECT * query is run with KeyInfo so the schema carries key and base-table details;
        // only the reader's schema is read, never its rows.
        string sQueryString = CreateQueryStringForAllField(sSelectedTableName, bIsExcel);

        OdbcCommand oOdbcCommand = new OdbcCommand(sQueryString, oConnection);
        //  SchemaTableを取得する為にCommandBehavior.KeyInfoを使用する
        using (OdbcDataReader oReader = oOdbcCommand.ExecuteReader(System.Data.CommandBehavior.KeyInfo))
        {
          // The result is the reader's schema table, one row per result column, not the table's
          // data.
          oSchemaTable = oReader.GetSchemaTable();
        }
      }
    }

    /// <summary>
    /// 指定テーブルのデータの数を確認する
    /// </summary>
    /// <param name="sConnectionString">データソースのConnectString</param>
    /// <param name="sTableName">テーブル名</param>
    /// <param name="bIsExcel">Excelテーブルかどうか</param>
    /// <returns>Count</returns>
    public static int GetTableDataRowCount(string sConnectionString, string sTableName, bool bIsExcel)
    {
      object oCount = null;

      using (OdbcConnection oConnection = new OdbcConnection(sConnectionString))
      {
        //  テーブル取得前に明示的にOpenして置かないと、
        //  「1.」を「HPM」などが開始し、”Microsoft Text Driver”で例外が発生する。
        oConnection.Open();

        StringBuilder oTableQueryBuilder = new StringBuilder();
        oTableQueryBuilder.Append("SELECT COUNT(*) FROM ");
        oTableQueryBuilder.Append(ConvertTableNameForQuery(sTableName, bIsExcel));
        OdbcCommand oTableCommand = new OdbcCommand(oTableQueryBuilder.ToString(), oConnection);
        // Example: an Excel table Sheet1$ runs SELECT COUNT(*) FROM `Sheet1$`.
        oCount = oTableCommand.ExecuteScalar();

        oConnection.Close();
      }

      int nCount = 0;
      if (oCount != null)
      {
        // The scalar is parsed from its text, so null, DBNull or a count beyond int range all
        // leave 0.
        int.TryParse(oCount.ToString(), out nCount);
      }

      return nCount;
    }

    /// <summary>
    /// クエリ文字列には'AND','SUM'等のキーワードが使える為、
    /// 抜き出し処理自体は考慮しますが、クエリ文字列の生成は未考慮としていただけると幸いです。
    /// </summary>
    /// <param name="sTableName">対象テーブル</param>
    /// <param name="bIsExcel">Excelファイルかどうかのフラグ</param>
    /// <returns></returns>
    public static string CreateQueryStringForAllField(string sTableName, bool bIsExcel)
    {
      StringBuilder oQueryBuilder = new StringBuilder();
      oQueryBuilder.Append("SELECT * FROM ");
      // A null or empty table name adds nothing, leaving the query ending after FROM.
      oQueryBuilder.Append(ConvertTableNameForQuery(sTableName, bIsExcel));

      return oQueryBuilder.ToString();
    }

    /// <summary>
    /// 引数のテーブル名をクエリに使用できるテーブル名に変換して返却する。
    /// </summary>
    /// <param name="sTableName">テーブル名</param>
    /// <param name="bIsExcel">Excelファイルかどうかのフラグ</param>
    /// <returns>クエリのテーブル名</returns>
    public static string ConvertTableNameForQuery(string sTableName, bool bIsExcel)
    {
      StringBuilder oBuilder = new StringBuilder();

      if (!string.IsNullOrEmpty(sTableName))
      {
        // 特別処理
        if (bIsExcel)
        {
          // Excel names are wrapped in backquotes, so Sheet1$ becomes `Sheet1$`; other names pass
          // through unchanged.
          oBuilder.Append("`");
          oBuilder.Append(sTableName);
          oBuilder.Append("`");
        }
        else
        {
          oBuilder.Append(sTableName);
        }
      }

      return oBuilder.ToString();
    }

    /// <summary>
    /// 引数のフィールド名をクエリに使用できるフィールド名に変換して返却する。
    /// </summary>
    /// <param name="sFieldName">フィールド名</param>
    /// <param name="sTableName">テーブル名</param>
    /// <param name="bIsExcel">Excelファイルかどうかのフラグ</param>
    /// <param name="sQuoteText">引用符：テーブル名での引用符ではない</param>
    /// <returns>クエリのフィールド名</returns>
    public static string ConvertFieldNameForQuery(string sFieldName, string sTableName, bool bIsExcel, string sQuoteText)
    {
      StringBuilder oBuilder = new StringBuilder();

      if (!string.IsNullOrEmpty(sFieldName))
      {
        // 特別処理
        if (bIsExcel)
        {
          // For Excel the field is qualified with the quoted table name, as in `Sheet1$`.`Price`,
          // and sQuoteText is ignored; with no table name the result is empty even when a field
          // name is given.
          if (!string.IsNullOrEmpty(sTableName))
          {
            oBuilder.Append(ConvertTableNameForQuery(sTableName, bIsExcel));
            oBuilder.Append(".");
            oBuilder.Append("`");
            oBuilder.Append(sFieldName);
            oBuilder.Append("`");
          }
        }
        else
        {
          string sRightQuote = sQuoteText;
          {
            // Only [ has a different closing quote; any other quote text is repeated on both
            // sides, so a double quote gives "Price", and a null or empty quote leaves the name
            // bare.
            if (sQuoteText == "[")
            {
              //  カッコの反対カッコ
              sRightQuote = "]";
            }
          }

          oBuilder.Append(sQuoteText);
          oBuilder.Append(sFieldName);
          oBuilder.Append(sRightQuote);
        }
      }

      return oBuilder.ToString();
    }

    /// <summary>
    /// DBのカラムのタイプを、SqlDbTypeに変換する
    /// </summary>
    /// <param name="oDataType">ＤＢのカラムのタイプ</param>
    /// <returns>SqlDbType</returns>
    public static EnumSqlDataType GetOdbcColumnDataType(Type oDataType)
    {
      // Type equality is exact, so nullable types such as int?, types such as Boolean or byte[],
      // and null all fall through to Other.
      if (oDataType == typeof(SByte))
      {
        return EnumSqlDataType.Numeric;
      }
      if (oDataType == typeof(Int16))
      {
        return EnumSqlDataType.Numeric;
      }
      if (oDataType == typeof(Int32))
      {
        return EnumSqlDataType.Numeric;
      }
      if (oDataType == typeof(Int64))
      {
        return EnumSqlDataType.Numeric;
      }
      if (oDataType == typeof(Byte))
      {
        return EnumSqlDataType.Numeric;
      }
      if (oDataType == typeof(UInt16))
      {
        return EnumSqlDataType.Numeric;
      }
      if (oDataType == typeof(UInt32))
      {
        return EnumSqlDataType.Numeric;
      }
      if (oDataType == typeof(UInt64))
      {
        return EnumSqlDataType.Numeric;
      }
      if (oDataType == typeof(Single))
      {
        return EnumSqlDataType.Numeric;
      }
      if (oDataType == typeof(System.Double))
      {
        return EnumSqlDataType.Numeric;
      }
      if (oDataType == typeof(Decimal))
      {
        return EnumSqlDataType.Numeric;
      }
      if (oDataType == typeof(String))
      {
        return EnumSqlDataType.String;
      }
      if (oDataType == typeof(DateTime))
      {
        return EnumSqlDataType.DateTime;
      }
      return EnumSqlDataType.Other;
    }

    /// <summary>
    /// DBのカラムのタイプを、SqlDbTypeに変換する
    /// </summary>
    /// <param name="oDataType">ＤＢのカラムのタイプ</param>
    /// <returns>SqlDbType</returns>
    public static EnumSqlDataType GetOdbcColumnDataType(object oDataType)
    {
      // Accepts any object, but only a Type instance is mapped, using the same table as the Type
      // overload; null or anything else, such as a type name string, gives Other.
      if (oDataType != null)
      {
        if (oDataType is Type)
        {
          Type oType = (Type)oDataType;
          if (oType == typeof(SByte))
          {
            return EnumSqlDataType.Numeric;
          }
          if (oType == typeof(Int16))
          {
            return EnumSqlDataType.Numeric;
          }
          if (oType == typeof(Int32))
          {
            return EnumSqlDataType.Numeric;
          }
          if (oType == typeof(Int64))
          {
            return EnumSqlDataType.Numeric;
          }
          if (oType == typeof(Byte))
          {
            return EnumSqlDataType.Numeric;
          }
          if (oType == typeof(UInt16))
          {
            return EnumSqlDataType.Numeric;
          }
          if (oType == typeof(UInt32))
          {
            return EnumSqlDataType.Numeric;
          }
          if (oType == typeof(UInt64))
          {
            return EnumSqlDataType.Numeric;
          }
          if (oType == typeof(Single))
          {
            return EnumSqlDataType.Numeric;
          }
          if (oType == typeof(System.Double))
          {
            return EnumSqlDataType.Numeric;
          }
          if (oType == typeof(Decimal))
          {
            return EnumSqlDataType.Numeric;
          }
          if (oType == typeof(String))
          {
            return EnumSqlDataType.String;
          }
          if (oType == typeof(DateTime))
          {
            return EnumSqlDataType.DateTime;
          }
        }
      }
      return EnumSqlDataType.Other;
    }

    /// <summary>
    /// 対象のOdbcDataReaderから、重複のない列を持ったDataTableを返却する
    /// </summary>
    /// <param name="oReader">リーダ</param>
    /// <param name="sTableName">テーブル名</param>
    /// <param name="nRowCount">行数 0以下の場合は全行を対象</param>
    /// <returns>DataTable</returns>
    public static DataTable GetRowsDistinctColumns(OdbcDataReader oReader, string sTableName, int nRowCount)
    {
      // 本テーブル　＞　出力用
      DataTable oViewTable = new DataTable(sTableName);

      // 重複削除用　Key:順番　Value:列名
      Dictionary<int, string> oColumnKeyValueList = new Dictionary<int, string>();

      // The first column with a given ColumnName is kept and later ones with the same name are
      // skipped, so SELECT a AS x, b AS x keeps only ordinal 0.
      foreach (DataRow oColumnInfoRow in oReader.GetSchemaTable().Rows)
      {
        // エイリアスで重複したタグ名を作る事ができる為
        if (oColumnKeyValueList.Values.Contains(oColumnInfoRow["ColumnName"].ToString()) == false)
        {
          string sOrdinal = oColumnInfoRow["ColumnOrdinal"].ToString();
          int nOrdinal;
          int.TryParse(sOrdinal, out nOrdinal);
          oColumnKeyValueList.Add(nOrdinal, oColumnInfoRow["ColumnName"].ToString());
          // The column type is resolved with Type.GetType from the DataType text, such as
          // System.Int32.
          oViewTable.Columns.Add(new System.Data.DataColumn(oColumnInfoRow["ColumnName"].ToString(), System.Type.GetType(oColumnInfoRow["DataType"].ToString())));
        }
      }

      // With no kept columns or no rows, the table is returned with its columns but no data.
      if (oColumnKeyValueList.Count > 0 && oReader.HasRows == true)
      {
        int nRowIndex = 0;

        while (oReader.Read())
        {
          List<object> oRow = new List<object>();

          foreach (int nIndex in oColumnKeyValueList.Keys)
          {
            // Values are read by the kept ordinals only, so a skipped duplicate column's data
            // never enters the row.
            object oValue = oReader.GetValue(nIndex);

            oRow.Add(oValue);
          }
          oViewTable.Rows.Add(oRow.ToArray());

          // A positive nRowCount stops reading after that many rows, so 3 stops after the third; 0
          // or less reads to the end.
          if (nRowCount > 0)
          {
            nRowIndex++;
            if (nRowIndex >= nRowCount)
            {
              break;
            }
          }
        }
      }

      return oViewTable;
    }
  }
}
