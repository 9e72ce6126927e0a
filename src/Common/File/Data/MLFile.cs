/*
 * Models one saved MLV5 document as an XML-serialisable object, with its root element name and
 * namespace fixed by the attributes, and holds the operations that act on the whole document. The
 * file-type constructor decides which optional sections exist: design, input, variables, tables,
 * check tables, graphics and sort. Properties expose these sections and call NotifyPropertyChanged
 * only when a value differs. The methods walk the sections to deep-copy them, to strip a layout
 * down to a head/tail file, to gather or rewrite referenced file paths through ExchangePath, to
 * repair Windows fonts, and to keep an update history with the newest entry first and at most 100
 * entries. Many of them catch every exception and report it as false, null or an unchanged value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.CheckTable;
using TELRIVIA.MLV5.Common.CheckTable.Data;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Graphic.Data;
using TELRIVIA.MLV5.Common.Input;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Sort.Data;
using TELRIVIA.MLV5.Common.Table;
using TELRIVIA.MLV5.Common.Table.Data;
using TELRIVIA.MLV5.Common.Variable.Data;
using InputSettings = TELRIVIA.MLV5.Common.Input.Data.InputSettings;
using EnumEntryMethod = TELRIVIA.MLV5.Common.Design.EnumEntryMethod;
using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace TELRIVIA.MLV5.Common.File.Data
{
    /*
     *  1.0.0 ver  新規作成
     */

    /// <summary>
    /// MLV5ファイルです。
    /// </summary>
    [Serializable()]
    [XmlRoot(Namespace = "http://www.telrivia.co.jp/MLV5/MLFile", ElementName = "MLFile")]
    public class MLFile : MLDataBase
    {
        #region 定義

        /// <summary>
        /// Constants private to this class; ApplicationFileVersion is also exposed read-only
        /// through the static ApplicationFileVersion property.
        /// </summary>
        private class Const
        {
            /// <summary>
            /// Written into FileVersion of every newly constructed MLFile through the
            /// m_nFileVersion initializer, so a loaded file's FileVersion can be compared against
            /// it.
            /// </summary>
            public const int ApplicationFileVersion = 30;            //バージョン番号
            /// <summary>
            /// Cap applied by SetUpdateHistory: once Logs grows past this count, the oldest entries
            /// at the end of the list are dropped.
            /// </summary>
            public const int HistoryMax = 100;  //バージョンアップ履歴の最大数
        }

        #endregion 定義

        #region フィールド

        /// <summary>
        /// Always set to "MLV5" by the file-type constructor; the parameterless constructor leaves
        /// it null until set or deserialised.
        /// </summary>
        private string m_sCreatorProductName;                                   //作成者製品名
        private string m_sCreatorProductVersion;                                //作成者製品バージョン
        /// <summary>
        /// Starts as Layout; the file-type constructor overwrites it for every type except
        /// V4Layout.
        /// </summary>
        private EnumFileType m_eFileType = EnumFileType.Layout;                  //ファイル種別
        /// <summary>
        /// New objects start at the application's current file version; deserialisation replaces it
        /// with the value stored in the file.
        /// </summary>
        private int m_nFileVersion = Const.ApplicationFileVersion;              //ファイルバージョン
        private string m_sDefaultPrinter = string.Empty;                        //デフォルトプリンタ
        /// <summary>
        /// Name of the code page used for export; both the initializer and the file-type
        /// constructor set "Shift_JIS".
        /// </summary>
        private string m_sCodePageName = "Shift_JIS";                           //エクスポート時のコードページ名称
        /// <summary>
        /// Read and written only through LastVariableNumber in this class, and copied as-is by
        /// Clone.
        /// </summary>
        private int m_nLastVariableNumber = 0;                                  //最終変数番号

        /// <summary>
        /// Unlike the section fields below, this is created for every instance, including ones
        /// built by the parameterless constructor; UpdatePathSetting and ExchangePath callers read
        /// its PathType.
        /// </summary>
        private FileInfoSettings m_oFileInfoSettings = new FileInfoSettings();  //印刷設計ファイル情報
        /// <summary>
        /// This and the other section fields stay null unless the file-type constructor, a setter
        /// or deserialisation fills them; every method that reads them checks for null first or
        /// relies on the file type.
        /// </summary>
        private DesignSettings m_oDesignSettings = null;                        //印刷設定
        private InputSettings m_oInputSettings = null;                          //入力設定
        private ArrayOfVariable m_oVariables = null;                            //変数
        private ArrayOfTable m_oTables = null;                                  //テーブル設定
        private ArrayOfCheckTable m_oCheckTables = null;                        //チェックテーブル設定
        private ArrayOfGraphic m_oGraphics = null;                              //図形
        private TELRIVIA.MLV5.Common.Sort.Data.SortSettings m_oSortSettings = null; //ソート設定
        /// <summary>
        /// Created for every instance so that SetUpdateHistory can append to it immediately;
        /// ConvertHeadTailFromLayout replaces it with a fresh, empty history.
        /// </summary>
        private UpdateHistory m_oUpdateHistory = new UpdateHistory();           //更新履歴

        /// <summary>
        /// 空白の保持指定です。
        /// </summary>
        [XmlAttribute(AttributeName = "xml:space")]
        public string xmlspace = "preserve";

        #endregion フィールド

        #region コンストラクタ

        /// <summary>
        /// new MLFile()は使用不可です。new MLFile(EnumFileType)を使用してください。
        /// </summary>
        public MLFile()
            : base()
        {
        }

        /// <summary>
        /// MLFileクラスのコンストラクタです。
        /// </summary>
        /// <param name="eFileType">ファイル種別</param>
        public MLFile(EnumFileType eFileType)
            : base()
        {
            // The remaining fields take their initial values from the field initializers; this
            // constructor sets the creator name and version and then creates only the sections the
            // chosen file type uses.
            this.m_sCreatorProductName = "MLV5";
            try
            {
                // Resolves the on-disk path of the assembly holding this class by turning its
                // escaped code base URI into a local path, so the product version can be read from
                // that file's version resource.
                string sExecutingPath = new Uri(Assembly.GetExecutingAssembly().EscapedCodeBase).LocalPath;
                FileVersionInfo fViInfo = FileVersionInfo.GetVersionInfo(sExecutingPath);
                this.m_sCreatorProductVersion = fViInfo.ProductVersion;
            }
            catch
            {
                // Any failure while locating the assembly or reading its version info leaves the
                // version empty instead of failing construction.
                this.m_sCreatorProductVersion = string.Empty;
            }
            this.m_sCodePageName = "Shift_JIS";

            // Each case creates only the sections that file type carries, so code that receives,
            // for example, a GlobalTable file will find DesignSettings, InputSettings and
            // Variables null.
            switch (eFileType)
            {
                // A layout file is the only type that gets design, input, variable, table,
                // check-table and graphic sections together; sort settings stay null.
                case EnumFileType.Layout:
                    {
                        this.m_eFileType = eFileType;
                        this.m_oDesignSettings = new DesignSettings();
                        this.m_oInputSettings = new InputSettings();
                        this.m_oVariables = new ArrayOfVariable();
                        this.m_oTables = new ArrayOfTable();
                        this.m_oCheckTables = new ArrayOfCheckTable();
                        this.m_oGraphics = new ArrayOfGraphic();
                        break;
                    }
                // A head/tail file has design settings and variables but no input section, which
                // HasGlobalObject relies on when it skips the input check for this type.
                case EnumFileType.HeadTail:
                    {
                        this.m_eFileType = eFileType;
                        this.m_oDesignSettings = new DesignSettings();
                        this.m_oVariables = new ArrayOfVariable();
                        break;
                    }
                // V4Layout creates no sections and leaves m_eFileType at its initializer value,
                // Layout.
                case EnumFileType.V4Layout:
                    break;
                // A global file carries only shared variables and graphics; SetGraphicDefaultSize
                // reads the Graphics of such a file when its global list is passed in.
                case EnumFileType.Global:
                    {
                        this.m_eFileType = eFileType;
                        this.m_oVariables = new ArrayOfVariable();
                        this.m_oGraphics = new ArrayOfGraphic();
                        break;
                    }
                // A global table file holds only the table list.
                case EnumFileType.GlobalTable:
                    {
                        this.m_eFileType = eFileType;
                        this.m_oTables = new ArrayOfTable();
                        break;
                    }
                // A global check-table file holds only the check-table list.
                case EnumFileType.GlobalCheckTable:
                    {
                        this.m_eFileType = eFileType;
                        this.m_oCheckTables = new ArrayOfCheckTable();
                        break;
                    }
                // A sort file pairs input settings with sort settings; SortSettings is built
                // through its bool constructor with true.
                case EnumFileType.Sort:
                    {
                        this.m_eFileType = eFileType;
                        this.m_oInputSettings = new InputSettings();
                        this.m_oSortSettings = new SortSettings(true);
                        break;
                    }
            }





        }


        #endregion コンストラクタ

        #region プロパティ

        /// <summary>
        /// 作成者製品名プロパティです。
        /// </summary>
        [XmlElement(IsNullable = false)]
        public string CreatorProductName
        {
            get { return this.m_sCreatorProductName; }
            // Strings compare by content here, so assigning an equal string raises no
            // notification; the same guard pattern is used by every settable property in this
            // class.
            set { if (value != this.m_sCreatorProductName) { this.m_sCreatorProductName = value; NotifyPropertyChanged("CreatorProductName"); } }
        }

        /// <summary>
        /// 作成者製品バージョンプロパティです。
        /// </summary>
        [XmlElement(IsNullable = false)]
        public string CreatorProductVersion
        {
            get { return this.m_sCreatorProductVersion; }
            set { if (value != this.m_sCreatorProductVersion) { this.m_sCreatorProductVersion = value; NotifyPropertyChanged("CreatorProductVersion"); } }
        }

        /// <summary>
        /// ファイル種別プロパティです。
        /// </summary>
        [XmlElement(IsNullable = false)]
        public EnumFileType FileType
        {
            get { return this.m_eFileType; }
            set { if (value != this.m_eFileType) { this.m_eFileType = value; NotifyPropertyChanged("FileType"); } }
        }

        /// <summary>
        /// ファイルバージョンプロパティです。
        /// </summary>
        [XmlElement(IsNullable = false)]
        public int FileVersion
        {
            get { return this.m_nFileVersion; }
            set { if (value != this.m_nFileVersion) { this.m_nFileVersion = value; NotifyPropertyChanged("FileVersion"); } }
        }

        /// <summary>
        /// アプリケーションのファイルバージョンプロパティです。
        /// </summary>
        [XmlIgnore()]
        public static int ApplicationFileVersion
        {
            // Static and marked XmlIgnore, so it is never written to the file; it reports the
            // version this build writes, while FileVersion reports what a given file holds.
            get { return Const.ApplicationFileVersion; }
        }

        /// <summary>
        /// デフォルトプリンタプロパティです。
        /// </summary>
        [XmlElement(IsNullable = false)]
        public string DefaultPrinter
        {
            get { return this.m_sDefaultPrinter; }
            set { if (value != this.m_sDefaultPrinter) { this.m_sDefaultPrinter = value; NotifyPropertyChanged("DefaultPrinter"); } }
        }

        /// <summary>
        /// コードページ名称プロパティです。
        /// </summary>
        [XmlElement(IsNullable = false)]
        public string CodePageName
        {
            get { return this.m_sCodePageName; }
            set { if (value != this.m_sCodePageName) { this.m_sCodePageName = value; NotifyPropertyChanged("CodePageName"); } }
        }

        /// <summary>
        /// 印刷設計ファイル情報プロパティです。
        /// </summary>
        [XmlElement(IsNullable = false)]
        public FileInfoSettings FileInfoSettings
        {
            get { return this.m_oFileInfoSettings; }
            // XmlElement with IsNullable false means a null FileInfoSettings is simply omitted
            // from the XML rather than written as a nil element.
            set { if (value != this.m_oFileInfoSettings) { this.m_oFileInfoSettings = value; NotifyPropertyChanged("FileInfoSettings"); } }
        }

        /// <summary>
        /// 印刷設定プロパティです。
        /// </summary>
        [XmlElement(Namespace = "TELRIVIA.MLV5.Common.Design.Data", IsNullable = true, Type = typeof(DesignSettings))]
        public DesignSettings DesignSettings
        {
            get { return this.m_oDesignSettings; }
            // IsNullable true makes the serializer write a null section as an element marked
            // xsi:nil, so absent sections of non-layout file types still appear in the XML.
            set { if (value != this.m_oDesignSettings) { this.m_oDesignSettings = value; NotifyPropertyChanged("DesignSettings"); } }
        }

        /// <summary>
        /// 入力設定プロパティです。
        /// </summary>
        [XmlElement(Namespace = "TELRIVIA.MLV5.Common.Input.Data", IsNullable = true, Type = typeof(InputSettings))]
        public InputSettings InputSettings
        {
            get { return this.m_oInputSettings; }
            set { if (value != this.m_oInputSettings) { this.m_oInputSettings = value; NotifyPropertyChanged("InputSettings"); } }
        }

        /// <summary>
        /// 最終変数番号プロパティです。
        /// </summary>
        [XmlElement(IsNullable = false)]
        public int LastVariableNumber
        {
            get { return this.m_nLastVariableNumber; }
            set { if (value != this.m_nLastVariableNumber) { this.m_nLastVariableNumber = value; NotifyPropertyChanged("LastVariableNumber"); } }
        }

        /// <summary>
        /// 変数プロパティです。
        /// </summary>
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Variable.Data", IsNullable = true, Type = typeof(VariableItem))]
        public ArrayOfVariable Variables
        {
            get { return this.m_oVariables; }
            // Items are serialised in the Variable.Data namespace as VariableItem elements; a null
            // list from a file type without variables stays null after Clone as well.
            set { if (value != this.m_oVariables) { this.m_oVariables = value; NotifyPropertyChanged("Variables"); } }
        }

        /// <summary>
        /// テーブル設定プロパティです。
        /// </summary>
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Table.Data", Type = typeof(TELRIVIA.MLV5.Common.Table.Data.Table))]
        public ArrayOfTable Tables
        {
            get { return this.m_oTables; }
            set { if (value != this.m_oTables) { this.m_oTables = value; NotifyPropertyChanged("Tables"); } }
        }

        /// <summary>
        /// チェックテーブル設定プロパティです。
        /// </summary>
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.CheckTable.Data", Type = typeof(TELRIVIA.MLV5.Common.CheckTable.Data.CheckTable))]
        public ArrayOfCheckTable CheckTables
        {
            get { return this.m_oCheckTables; }
            set { if (value != this.m_oCheckTables) { this.m_oCheckTables = value; NotifyPropertyChanged("CheckTables"); } }
        }

        /// <summary>
        /// 図形プロパティです。
        /// </summary>
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Graphic.Data", IsNullable = false, Type = typeof(TELRIVIA.MLV5.Common.Graphic.Data.Graphic))]
        public ArrayOfGraphic Graphics
        {
            get { return this.m_oGraphics; }
            set { if (value != this.m_oGraphics) { this.m_oGraphics = value; NotifyPropertyChanged("Graphics"); } }
        }

        /// <summary>
        /// ソート設定プロパティです。
        /// </summary>
        [XmlElement(Namespace = "TELRIVIA.MLV5.Common.Sort.Data", IsNullable = true, Type = typeof(SortSettings))]
        public SortSettings SortSettings
        {
            get { return this.m_oSortSettings; }
            set { if (value != this.m_oSortSettings) { this.m_oSortSettings = value; NotifyPropertyChanged("SortSettings"); } }
        }

        /// <summary>
        /// 更新履歴プロパティです。
        /// </summary>
        [XmlElement(Namespace = "TELRIVIA.MLV5.Common.File.Data", IsNullable = false, Type = typeof(UpdateHistory))]
        public UpdateHistory UpdateHistory
        {
            get { return this.m_oUpdateHistory; }
            set { if (value != this.m_oUpdateHistory) { this.m_oUpdateHistory = value; NotifyPropertyChanged("UpdateHistory"); } }
        }

        /// <summary>
        /// 図形特別設定プロパティです。
        /// </summary>
        [XmlIgnore()]
        public bool CanCompactSettings
        {
            get
            {
                // Evaluated in this order: global information file, multiple-sheet setting, front
                // and back design objects, variables, then header/tail output; the first blocker
                // found returns false, and only a document that passes all checks returns true.
                try
                {
                    //印刷設定
                    if (this.DesignSettings != null)
                    {
                        //グローバル情報ファイル名
                        string sFileName = this.DesignSettings.GlobalInformationFile;
                        // A design that names a global information file cannot use compact
                        // settings, whatever its objects look like.
                        if (!string.IsNullOrEmpty(sFileName))
                        {
                            return false;
                        }

                        //複数面
                        if (this.DesignSettings.MultipleSettings != null && this.DesignSettings.MultipleSettings.IsMultiple)
                        {
                            // Multiple-sheet layouts are excluded; a null MultipleSettings counts
                            // as not multiple.
                            return false;
                        }

                        //印刷データ（表）
                        if (this.DesignSettings.FrontSettings != null)
                        {
                            //図形特別設定
                            int nCount = this.DesignSettings.FrontSettings.DesignObjects.Where(oItem => !oItem.CanCompactSetting).Count();
                            // Any single front-side object that refuses compact settings is enough
                            // to reject the whole document.
                            if (nCount > 0)
                            {
                                return false;
                            }
                            //印刷モード ＝ 印刷条件
                            nCount = this.DesignSettings.FrontSettings.DesignObjects.Where(oItem => oItem.PrintMode == EnumPrintMode.Condition).Count();
                            if (nCount > 0)
                            {
                                // Objects printed under a condition also block compact settings,
                                // even when every object reports CanCompactSetting as true.
                                return false;
                            }
                        }

                        //印刷データ（裏）
                        if (this.DesignSettings.BackSettings != null)
                        {
                            //図形特別設定
                            int nCount = this.DesignSettings.BackSettings.DesignObjects.Where(oItem => !oItem.CanCompactSetting).Count();
                            if (nCount > 0)
                            {
                                return false;
                            }
                            //印刷モード ＝ 印刷条件
                            nCount = this.DesignSettings.BackSettings.DesignObjects.Where(oItem => oItem.PrintMode == EnumPrintMode.Condition).Count();
                            if (nCount > 0)
                            {
                                return false;
                            }
                        }
                    }

                    //変数
                    if (this.Variables != null)
                    {
                        //図形特別設定
                        int nCount = this.Variables.Where(oItem => !oItem.CanCompactSetting).Count();
                        if (nCount > 0)
                        {
                            // Variables are checked with the same per-item CanCompactSetting flag
                            // as design objects; a null variable list is skipped.
                            return false;
                        }
                    }

                    //入力設定
                    if (this.InputSettings != null)
                    {
                        //ヘッダー出力
                        if (this.InputSettings.PrintOperationSettings.HeaderTailSettings.HasHeaderOutput)
                        {
                            // InputSettings.PrintOperationSettings and its HeaderTailSettings are
                            // read without null checks; if any of them is null the exception lands
                            // in the catch below and the result is false.
                            return false;
                        }
                        //テール出力
                        if (this.InputSettings.PrintOperationSettings.HeaderTailSettings.HasTailOutput)
                        {
                            return false;
                        }
                    }

                    // Reached only when no section produced a blocker, so a document whose
                    // sections are all null yields true.
                    return true;
                }
                catch
                { }
                // Any exception while walking the sections is treated as not compactable.
                return false;
            }
        }

        /// <summary>
        /// 図形共通設定プロパティです。
        /// </summary>
        [XmlIgnore()]
        public bool CanBasicSetting
        {
            get
            {
                // Same walk as CanCompactSettings but with only the per-item CanBasicSetting flag,
                // over the front objects, back objects and variables; there is no global-file,
                // multiple-sheet, print-condition or header/tail check.
                try
                {
                    //印刷設定
                    if (this.DesignSettings != null)
                    {
                        //印刷データ（表）
                        if (this.DesignSettings.FrontSettings != null)
                        {
                            //図形共通設定
                            int nCount = this.DesignSettings.FrontSettings.DesignObjects.Where(oItem => !oItem.CanBasicSetting).Count();
                            if (nCount > 0)
                            {
                                return false;
                            }
                        }

                        //印刷データ（裏）
                        if (this.DesignSettings.BackSettings != null)
                        {
                            //図形共通設定
                            int nCount = this.DesignSettings.BackSettings.DesignObjects.Where(oItem => !oItem.CanBasicSetting).Count();
                            if (nCount > 0)
                            {
                                return false;
                            }
                        }
                    }

                    //変数
                    if (this.Variables != null)
                    {
                        //図形共通設定
                        int nCount = this.Variables.Where(oItem => !oItem.CanBasicSetting).Count();
                        if (nCount > 0)
                        {
                            return false;
                        }
                    }

                    // True when every present section passes, including the case where
                    // DesignSettings and Variables are both null.
                    return true;
                }
                catch
                { }
                // An exception during the scan counts as false.
                return false;
            }
        }

        #region 試用版のみ使用
        /// <summary>
        /// 試用版のアップデートの場合はtrueを返却します。
        /// </summary>
        [XmlIgnore()]
        public bool IsTrialLastUpdate
        {
            get
            {
                try
                {
                    // Missing history or a missing Create entry both answer false.
                    if (this.UpdateHistory == null)
                    {
                        return false;
                    }
                    if (this.UpdateHistory.Create == null)
                    {
                        return false;
                    }
                    // Uses the final element of Logs when the list is non-empty and that element
                    // is not null; otherwise it falls back to the IsTrial flag of the Create
                    // entry.
                    if (this.UpdateHistory.Logs != null && this.UpdateHistory.Logs.Count > 0 && this.UpdateHistory.Logs.Last() != null)
                    {
                        return this.UpdateHistory.Logs.Last().IsTrial;
                    }
                    else
                    {
                        return this.UpdateHistory.Create.IsTrial;
                    }
                }
                catch
                { }
                // Unlike the other checks in this class, a failure here answers true.
                return true;
            }
        }
        #endregion
        #endregion

        #region メソッド

        #region public
        /// <summary>
        /// ディープコピーを行います。
        /// </summary>
        public override object Clone()
        {
            // Uses the parameterless constructor so no sections are pre-created; each section is
            // then assigned from the source, and xmlspace keeps its "preserve" initializer because
            // it is not copied.
            MLFile oMLFile = new MLFile();
            oMLFile.CreatorProductName = this.CreatorProductName;
            oMLFile.CreatorProductVersion = this.CreatorProductVersion;
            oMLFile.FileType = this.FileType;
            oMLFile.FileVersion = this.FileVersion;
            oMLFile.DefaultPrinter = this.DefaultPrinter;
            oMLFile.LastVariableNumber = this.LastVariableNumber;
            oMLFile.CodePageName = this.CodePageName;
            // Each reference section goes through its own Clone and a cast with as, so the copy
            // shares no section object with the source; a null source section is copied as null.
            if (this.FileInfoSettings != null)
            {
                oMLFile.FileInfoSettings = this.FileInfoSettings.Clone() as FileInfoSettings;
            }
            else
            {
                oMLFile.FileInfoSettings = null;
            }
            if (this.DesignSettings != null)
            {
                oMLFile.DesignSettings = this.DesignSettings.Clone() as DesignSettings;
            }
            else
            {
                oMLFile.DesignSettings = null;
            }
            if (this.InputSettings != null)
            {
                oMLFile.InputSettings = this.InputSettings.Clone() as InputSettings;
            }
            else
            {
                oMLFile.InputSettings = null;
            }
            if (this.Variables != null)
            {
                oMLFile.Variables = this.Variables.Clone() as ArrayOfVariable;
            }
            else
            {
                oMLFile.Variables = null;
            }
            if (this.Tables != null)
            {
                oMLFile.Tables = this.Tables.Clone() as ArrayOfTable;
            }
            else
            {
                oMLFile.Tables = null;
            }
            if (this.CheckTables != null)
            {
                oMLFile.CheckTables = this.CheckTables.Clone() as ArrayOfCheckTable;
            }
            else
            {
                oMLFile.CheckTables = null;
            }
            if (this.Graphics != null)
            {
                oMLFile.Graphics = this.Graphics.Clone() as ArrayOfGraphic;
            }
            else
            {
                oMLFile.Graphics = null;
            }
            if (this.SortSettings != null)
            {
                oMLFile.SortSettings = this.SortSettings.Clone() as SortSettings;
            }
            else
            {
                oMLFile.SortSettings = null;
            }
            // The history is cloned along with everything else, so a later SetUpdateHistory on the
            // copy does not change the source's history list.
            if (this.UpdateHistory != null)
            {
                oMLFile.UpdateHistory = this.UpdateHistory.Clone() as UpdateHistory;
            }
            else
            {
                oMLFile.UpdateHistory = null;
            }
            // Because the setters compare against the new object's fresh fields, the copy raises
            // change notifications for every value that differs from those defaults.
            return oMLFile;
        }

        /// <summary>
        /// 『印刷設計データファイル』の設定を『ヘッド・テールデータファイル』に変換します。
        /// </summary>
        public bool ConvertHeadTailFromLayout()
        {
            try
            {
                // Only Layout and V4Layout are converted; any other type falls through and returns
                // false without changing anything.
                if (this.FileType == EnumFileType.Layout || this.FileType == EnumFileType.V4Layout)
                {
                    this.FileType = EnumFileType.HeadTail;
                    // The front and back page settings are kept; only their design objects and
                    // groups are replaced with empty collections.
                    if (this.DesignSettings.FrontSettings != null)
                    {
                        this.DesignSettings.FrontSettings.DesignObjects = new ArrayOfDesignObject();
                        this.DesignSettings.FrontSettings.DesignGroups = new ArrayOfDesignGroup();
                    }
                    if (this.DesignSettings.BackSettings != null)
                    {
                        this.DesignSettings.BackSettings.DesignObjects = new ArrayOfDesignObject();
                        this.DesignSettings.BackSettings.DesignGroups = new ArrayOfDesignGroup();
                    }
                    // A head/tail file has no input, table, check-table, graphic or sort section,
                    // so these are cleared; the variable list is replaced with a new empty list
                    // rather than nulled, matching what the HeadTail constructor creates.
                    this.InputSettings = null;
                    this.Variables = new ArrayOfVariable();
                    this.Tables = null;
                    this.CheckTables = null;
                    this.Graphics = null;
                    this.SortSettings = null;
                    // The converted document starts a fresh update history; FileInfoSettings,
                    // DefaultPrinter, CodePageName and LastVariableNumber are left as they were.
                    this.UpdateHistory = new UpdateHistory();
                    return true;
                }
            }
            catch
            { }
            // Reached for non-layout types and for any exception; FileType is assigned before the
            // section changes, so an exception after that assignment returns false with the type
            // already switched.
            return false;
        }

        /// <summary>
        /// ファイル参照されているファイル一覧を返却します。
        /// </summary>
        public List<string> GetReferFileNames()
        {
            try
            {
                // Collects referenced file names in the order they are found, skipping an exact
                // string duplicate; string comparison is case-sensitive, so names differing only
                // in case are both kept.
                List<string> referFileNames = new List<string>();

                #region 印刷データ

                // Front-side design objects are read without a null check on FrontSettings, while
                // the back side is checked.
                if (this.DesignSettings != null)
                {
                    #region 表面
                    //印刷条件のグローバルチェックテーブル参照
                    IEnumerable<string> frontCheckTableFiles = this.DesignSettings.FrontSettings.DesignObjects.Where(oItem => oItem.PrintMode.Equals(EnumPrintMode.Condition) && oItem.PrintConditionSettings.ConditionType == EnumConditionType.GlobalCheckTable).Select(oItem => oItem.PrintConditionSettings.GlobalCheckFileName);
                    // Only objects whose print mode is Condition with a GlobalCheckTable condition
                    // type contribute their global check file name.
                    foreach (string itm in frontCheckTableFiles)
                    {
                        if (!referFileNames.Contains(itm))
                        {
                            referFileNames.Add(itm);
                        }
                    }
                    #endregion 表面

                    #region 裏面
                    // The back side goes through the same condition filter as the front.
                    if (this.DesignSettings.BackSettings != null)
                    {
                        //印刷条件のグローバルチェックテーブル参照
                        IEnumerable<string> backCheckTableFiles = this.DesignSettings.BackSettings.DesignObjects.Where(oItem => oItem.PrintMode.Equals(EnumPrintMode.Condition) && oItem.PrintConditionSettings.ConditionType == EnumConditionType.GlobalCheckTable).Select(oItem => oItem.PrintConditionSettings.GlobalCheckFileName);
                        foreach (string itm in backCheckTableFiles)
                        {
                            if (!referFileNames.Contains(itm))
                            {
                                referFileNames.Add(itm);
                            }
                        }
                    }
                    #endregion 裏面
                }

                #endregion 印刷データ

                #region 入力データ

                // InputSettings.PrintOperationSettings and its HeaderTailSettings are read
                // directly; a null anywhere below this point is caught and the method returns
                // null.
                if (this.InputSettings != null)
                {
                    #region ヘッダー出力
                    if (this.InputSettings.PrintOperationSettings.HeaderTailSettings.HasHeaderOutput)
                    {
                        string sFileName = this.InputSettings.PrintOperationSettings.HeaderTailSettings.HeaderFileName;
                        if (!referFileNames.Contains(sFileName))
                        {
                            referFileNames.Add(sFileName);
                        }
                    }
                    #endregion ヘッダー出力

                    #region テール出力
                    if (this.InputSettings.PrintOperationSettings.HeaderTailSettings.HasTailOutput)
                    {
                        string sFileName = this.InputSettings.PrintOperationSettings.HeaderTailSettings.TailFileName;
                        if (!referFileNames.Contains(sFileName))
                        {
                            referFileNames.Add(sFileName);
                        }
                    }
                    #endregion テール出力

                    // All input items are fetched once through EnumGetInputItemsMask.All and
                    // reused for both the table-display and the input-check scans below.
                    List<TELRIVIA.MLV5.Common.Input.Data.Input> inputItems = this.InputSettings.InputObjects.GetInputItems(EnumGetInputItemsMask.All);
                    if (inputItems != null)
                    {
                        #region データ表示
                        // An input item contributes its global table file only when table display
                        // is on and the table reference is Global.
                        IEnumerable<string> inputTableFiles = inputItems.Where(oItem => oItem.TableDisplaySettings.IsTableDisplay && oItem.TableDisplaySettings.TableReference == EnumTableReference.Global).Select(oItem => oItem.TableDisplaySettings.GlobalTableFile);
                        foreach (string itm in inputTableFiles)
                        {
                            if (!referFileNames.Contains(itm))
                            {
                                referFileNames.Add(itm);
                            }
                        }
                        #endregion

                        #region 入力チェック
                        // Items with input checking on and the CheckTable check type have their
                        // OtherCheckTypeSettings cast to CheckTableSettings; only those whose
                        // check-table reference is Global then give a file name.
                        IEnumerable<CheckTableSettings> checkTableSettings = inputItems.Where(oItem => oItem.InputCheckSettings.IsInputCheck && oItem.InputCheckSettings.OtherCheckType == EnumOtherCheckType.CheckTable).Select(oItem => oItem.InputCheckSettings.OtherCheckTypeSettings).Cast<CheckTableSettings>();
                        IEnumerable<string> inputCheckTableFiles = checkTableSettings.Where(oItem => oItem.CheckTableReference == EnumCheckTableReference.Global).Select(oItem => oItem.GlobalCheckTableFile);
                        foreach (string itm in inputCheckTableFiles)
                        {
                            if (!referFileNames.Contains(itm))
                            {
                                referFileNames.Add(itm);
                            }
                        }
                        #endregion
                    }
                }

                #endregion 入力データ

                #region 変数データ

                // Variables contribute the global table file of an enabled table conversion that
                // refers to a Global table.
                if (this.Variables != null)
                {
                    #region 表参照
                    IEnumerable<string> variableTableFiles = Variables.Where(oItem => oItem.EditParameter.TableConvertSettings.IsEnabled && oItem.EditParameter.TableConvertSettings.TableReference == EnumTableReference.Global).Select(oItem => oItem.EditParameter.TableConvertSettings.GlobalTableFile);
                    foreach (string itm in variableTableFiles)
                    {
                        if (!referFileNames.Contains(itm))
                        {
                            referFileNames.Add(itm);
                        }
                    }
                    #endregion
                }

                #endregion

                // The list can be empty but is not null on success; callers distinguish failure by
                // a null result.
                return referFileNames;
            }
            catch
            { }
            // Any exception while scanning returns null instead of a partial list.
            return null;
        }

        /// <summary>
        /// 印刷設計ファイルに存在する各種パス設定部分を新しい印刷設計ファイルフォルダパスに更新します。
        /// </summary>
        /// <param name="sPreviousFolder">元の印刷設計ファイルフォルダ</param>
        /// <param name="sAfterFolder">新しい印刷設計ファイルフォルダ</param>
        /// <returns>true….成功/false….失敗</returns>
        public bool UpdatePathSetting(string sPreviousFolder, string sAfterFolder)
        {
            try
            {
                // Design paths are handed to DesignSettings.UpdateFilePathSetting with both the
                // old and the new folder; every other section below uses only the new folder as
                // the base for ExchangePath.
                if (this.DesignSettings != null)
                {
                    // FileInfoSettings is dereferenced here and below without a null check; a null
                    // value ends in the catch and a false result.
                    EnumPathType ePathType = this.FileInfoSettings.PathType;
                    this.DesignSettings.UpdateFilePathSetting(ePathType, sPreviousFolder, sAfterFolder);
                }
                if (this.InputSettings != null)
                {
                    // The display image path is only converted when set, so an empty name stays
                    // empty.
                    if (!string.IsNullOrEmpty(this.InputSettings.DisplaySettings.DisplayImageSettings.ImageFileName))
                    {
                        this.InputSettings.DisplaySettings.DisplayImageSettings.ImageFileName = ExchangePath(this.InputSettings.DisplaySettings.DisplayImageSettings.ImageFileName, sAfterFolder, this.FileInfoSettings.PathType);
                    }
                    // Each input object is matched by type; one object can fall into only one of
                    // the Input, Image and Button branches.
                    foreach (InputObject oItem in this.InputSettings.InputObjects)
                    {
                        if (oItem.InputObjectType == TELRIVIA.MLV5.Common.InputSetting.EnumInputObjectType.Input)
                        {
                            TELRIVIA.MLV5.Common.Input.Data.Input oInput = (TELRIVIA.MLV5.Common.Input.Data.Input)oItem;
                            // The global table path is rewritten only for inputs that use a
                            // variable table or a direct table and refer to a Global table.
                            if (oInput.HasVariableTable || oInput.IsDirectTable)
                            {
                                if (oInput.TableDisplaySettings.TableReference == EnumTableReference.Global)
                                {
                                    oInput.TableDisplaySettings.GlobalTableFile = ExchangePath(oInput.TableDisplaySettings.GlobalTableFile, sAfterFolder, this.FileInfoSettings.PathType);
                                }
                            }
                            // Same filter as GetReferFileNames uses for input check tables, so the
                            // rewritten paths are the ones that method reports.
                            if (oInput.InputCheckSettings.IsInputCheck && oInput.InputCheckSettings.OtherCheckType == EnumOtherCheckType.CheckTable)
                            {
                                CheckTableSettings oCheckTableSettings = (CheckTableSettings)oInput.InputCheckSettings.OtherCheckTypeSettings;
                                if (oCheckTableSettings.CheckTableReference == EnumCheckTableReference.Global)
                                {
                                    oCheckTableSettings.GlobalCheckTableFile = ExchangePath(oCheckTableSettings.GlobalCheckTableFile, sAfterFolder, this.FileInfoSettings.PathType);
                                }
                            }
                        }
                        // Image file names are rewritten even when empty; ExchangePath returns its
                        // input unchanged when the conversion fails.
                        if (oItem.InputObjectType == TELRIVIA.MLV5.Common.InputSetting.EnumInputObjectType.Image)
                        {
                            TELRIVIA.MLV5.Common.Input.Data.Image oImage = (TELRIVIA.MLV5.Common.Input.Data.Image)oItem;
                            oImage.FileName = ExchangePath(oImage.FileName, sAfterFolder, this.FileInfoSettings.PathType);
                        }
                        if (oItem.InputObjectType == TELRIVIA.MLV5.Common.InputSetting.EnumInputObjectType.Button)
                        {
                            TELRIVIA.MLV5.Common.Input.Data.Button oButton = (TELRIVIA.MLV5.Common.Input.Data.Button)oItem;
                            // The application path's target form comes from the button's
                            // StartMethod instead of the document's PathType, while the button
                            // image still follows the document's PathType.
                            oButton.ApplicationName = ExchangePath(oButton.ApplicationName, sAfterFolder, TELRIVIA.MLV5.Common.Input.Library.ChangeStartMethodToPathType(oButton.StartMethod));
                            oButton.ButtonImageSettings.FileName = ExchangePath(oButton.ButtonImageSettings.FileName, sAfterFolder, this.FileInfoSettings.PathType);
                        }
                    }
                }
                if (this.Variables != null)
                {
                    // Selects the TableConvertSettings objects themselves, so assigning
                    // GlobalTableFile in the loop updates the variables in place.
                    IEnumerable<TableConvertSettings> tableConvertSettings = this.Variables.Where(oItem => oItem.EditParameter.TableConvertSettings.IsEnabled && oItem.EditParameter.TableConvertSettings.TableReference == EnumTableReference.Global).Select(oItem => oItem.EditParameter.TableConvertSettings);
                    foreach (TableConvertSettings itm in tableConvertSettings)
                    {
                        itm.GlobalTableFile = ExchangePath(itm.GlobalTableFile, sAfterFolder, this.FileInfoSettings.PathType);
                    }
                }
                // Table field file names are rewritten only when the field settings exist and hold
                // a non-empty name.
                if (this.Tables != null)
                {
                    foreach (TELRIVIA.MLV5.Common.Table.Data.Table oTable in this.Tables)
                    {
                        if (oTable.FieldSettings != null && !string.IsNullOrEmpty(oTable.FieldSettings.FileName))
                        {
                            oTable.FieldSettings.FileName = ExchangePath(oTable.FieldSettings.FileName, sAfterFolder, this.FileInfoSettings.PathType);
                        }
                    }
                }
                // Both the layout list and the judge values of the sort settings carry file names
                // and are rewritten; LayoutJudgeInfo is read without a null check.
                if (this.SortSettings != null)
                {
                    foreach (LayoutInfo oLayoutInfo in this.SortSettings.LayoutInfos)
                    {
                        oLayoutInfo.FileName = ExchangePath(oLayoutInfo.FileName, sAfterFolder, this.FileInfoSettings.PathType);
                    }
                    foreach (LayoutJudgeValue oLayoutJudgeValue in this.SortSettings.LayoutJudgeInfo.JudgeValues)
                    {
                        oLayoutJudgeValue.FileName = ExchangePath(oLayoutJudgeValue.FileName, sAfterFolder, this.FileInfoSettings.PathType);
                    }
                }

                //印刷実行時にのみ編集可能なファイルパス設定部分を相対パス⇔絶対パス変換します
                UpdatePathSettingOnPrint(sAfterFolder);

                // Success means every section was processed without an exception.
                return true;
            }
            catch
            { }
            // A failure partway leaves the paths converted before the exception in their new form
            // and returns false.
            return false;
        }
        /// <summary>
        /// 印刷実行時にのみ編集が可能なファイルパス設定部分を新しい印刷設計ファイルフォルダパスに更新します。
        /// </summary>
        /// <param name="sAfterFolder">新しい印刷設計ファイルフォルダ</param>
        public void UpdatePathSettingOnPrint(string sAfterFolder)
        {
            // Has no try/catch, so an exception propagates to the caller; inside UpdatePathSetting
            // it is caught there and turned into false.
            if (this.InputSettings != null)
            {
                // The external file name is converted only when non-empty, using the document's
                // PathType and the new folder.
                if (!string.IsNullOrEmpty(this.InputSettings.ExternalFileSettings.FileName))
                {
                    this.InputSettings.ExternalFileSettings.FileName = ExchangePath(this.InputSettings.ExternalFileSettings.FileName, sAfterFolder, this.FileInfoSettings.PathType);
                }
                // Header and tail names are converted only when the matching output is enabled,
                // mirroring which names GetReferFileNames reports.
                if (this.InputSettings.PrintOperationSettings.HeaderTailSettings.HasHeaderOutput)
                {
                    this.InputSettings.PrintOperationSettings.HeaderTailSettings.HeaderFileName = ExchangePath(this.InputSettings.PrintOperationSettings.HeaderTailSettings.HeaderFileName, sAfterFolder, this.FileInfoSettings.PathType);
                }
                if (this.InputSettings.PrintOperationSettings.HeaderTailSettings.HasTailOutput)
                {
                    this.InputSettings.PrintOperationSettings.HeaderTailSettings.TailFileName = ExchangePath(this.InputSettings.PrintOperationSettings.HeaderTailSettings.TailFileName, sAfterFolder, this.FileInfoSettings.PathType);
                }
            }
        }

        /// <summary>
        /// Windowsフォントを復旧します。
        /// </summary>
        /// <param name="verifyForFontErrorsOnly">trueの場合は検証のみ</param>
        /// <param name="designObjectHasFontError">印刷設計要素の中で、Windowsフォントエラーが発生した正しくない印刷設計オブジェクトを返却します。</param>
        /// <param name="inputObjectHasFontError">入力設計要素の中で、Windowsフォントエラーが発生した正しくない入力設計オブジェクトを返却します。</param>
        public bool WindowsFontRecovery(bool verifyForFontErrorsOnly, out bool designObjectHasFontError, out bool inputObjectHasFontError, out IEnumerable<DesignObject> designItemsWithFontErrors, out IEnumerable<InputObject> inputItemsWithFontErrors)
        {
            // All four outputs are reset first, so a section that is null leaves its error flag
            // false and its item list null.
            designObjectHasFontError = false;
            inputObjectHasFontError = false;
            designItemsWithFontErrors = null;
            inputItemsWithFontErrors = null;

            // Front and back results are merged into one list; it is only published to the caller
            // when DesignSettings exists.
            List<DesignObject> lstDesignItemsWithFontErrors = new List<DesignObject>();

            // With verifyForFontErrorsOnly true, each side stops at its first error without
            // repairing, but its out list still holds every item found in error on that side.
            if (this.DesignSettings != null)
            {
                IEnumerable<DesignObject> tmpDesignItemsWithFontErrors;
                if (this.DesignSettings.FrontSettings != null)
                {
                    designObjectHasFontError = DesignFontRecoveryProcessor(verifyForFontErrorsOnly, this.DesignSettings.FrontSettings, out tmpDesignItemsWithFontErrors);
                    // The out list from DesignFontRecoveryProcessor is a snapshot taken before
                    // recovery ran, so it holds the items found in error.
                    lstDesignItemsWithFontErrors.AddRange(tmpDesignItemsWithFontErrors);
                }

                if (this.DesignSettings.BackSettings != null)
                {
                    // The OR keeps a front-side error flag set even when the back side is clean.
                    designObjectHasFontError |= DesignFontRecoveryProcessor(verifyForFontErrorsOnly, this.DesignSettings.BackSettings, out tmpDesignItemsWithFontErrors);
                    lstDesignItemsWithFontErrors.AddRange(tmpDesignItemsWithFontErrors);
                }

                // Set even when both sides are null, in which case the caller receives an empty
                // list rather than null.
                designItemsWithFontErrors = lstDesignItemsWithFontErrors;
            }

            if (this.InputSettings != null)
            {
                // Input objects are handled by one call because InputSettings has a single object
                // collection, not front and back parts.
                inputObjectHasFontError = InputFontRecoveryProcessor(verifyForFontErrorsOnly, this.InputSettings, out inputItemsWithFontErrors);
            }

            // True only when neither the design nor the input side found an error; in repair mode
            // false still means errors were found and repaired.
            return !designObjectHasFontError && !inputObjectHasFontError;
        }

        /// <summary>
        /// バージョンアップ履歴情報を追加を行います。
        /// </summary>
        /// <param name="oItem">UpdateHistoryItem</param>
        /// <returns>true….成功/false….失敗</returns>
        public bool SetUpdateHistory(UpdateHistoryItem oItem)
        {
            try
            {
                // Without a history container nothing can be recorded, so the call reports
                // failure.
                if (this.UpdateHistory == null)
                {
                    return false;
                }
                // The first item ever added also becomes the Create entry, and is inserted into
                // Logs as well.
                if (this.UpdateHistory.Create == null)
                {
                    this.UpdateHistory.Create = oItem;
                }
                // Inserting at index 0 keeps Logs newest-first, which GetLastUpdateHistory relies
                // on when it reads Logs[0].
                this.UpdateHistory.Logs.Insert(0, oItem);
                // Drops entries from the end until at most HistoryMax remain; for example, with
                // 100 entries an insert makes 101 and one pass removes the oldest, leaving 100.
                while (this.UpdateHistory.Logs.Count > Const.HistoryMax)
                {
                    this.UpdateHistory.Logs.RemoveAt(this.UpdateHistory.Logs.Count - 1);
                }
                return true;
            }
            catch
            { }
            // Any exception, such as a null Logs list, is reported as false.
            return false;
        }

        /// <summary>
        /// 更新履歴の最新情報を取得します。
        /// </summary>
        public UpdateHistoryItem GetLastUpdateHistory()
        {
            try
            {
                if (this.UpdateHistory == null)
                {
                    return null;
                }
                // An empty log means no update was recorded yet, so there is no latest item.
                if (this.UpdateHistory.Logs.Count <= 0)
                {
                    return null;
                }
                // Index 0 is the most recent entry because SetUpdateHistory inserts new items at
                // the front.
                return this.UpdateHistory.Logs[0];
            }
            catch
            { }
            return null;
        }

        /// <summary>
        /// 前回更新したアプリケーションのバージョン情報を取得します。
        /// </summary>
        public string GetLastUpdateApplicationVersion()
        {
            // Falls back to the creator product version read when this object was constructed; for
            // a deserialised file that is the value stored in the file.
            string sVersion = this.m_sCreatorProductVersion;
            UpdateHistoryItem oItem = this.GetLastUpdateHistory();
            if (oItem != null)
            {
                // The newest history item's application version wins over the creator version when
                // a history entry exists.
                sVersion = oItem.ApplicationVersion;
            }
            return sVersion;
        }

        /// <summary>
        /// グローバルオブジェクトが存在するかを判断します。
        /// </summary>
        public bool HasGlobalObject()
        {
            // Only layout and head/tail files are examined; every other type returns false at
            // once, and DesignSettings is used without a null check for these two types.
            if (this.FileType == EnumFileType.Layout || this.FileType == EnumFileType.HeadTail)
            {
                if (this.DesignSettings.FrontSettings != null)
                {
                    if (this.DesignSettings.FrontSettings.DesignObjects.HasGlobalVariable())
                    {
                        return true;
                    }
                    if (this.DesignSettings.FrontSettings.DesignObjects.HasGlobalGraphic())
                    {
                        return true;
                    }
                }
                if (this.DesignSettings.BackSettings != null)
                {
                    if (this.DesignSettings.BackSettings.DesignObjects.HasGlobalVariable())
                    {
                        return true;
                    }
                    if (this.DesignSettings.BackSettings.DesignObjects.HasGlobalGraphic())
                    {
                        return true;
                    }
                }

                // Input objects are checked only for Layout, since the HeadTail constructor
                // creates no InputSettings.
                if (this.FileType == EnumFileType.Layout)
                {
                    if (this.InputSettings.InputObjects.HasGlobalVariable())
                    {
                        return true;
                    }
                }
                // Variables are checked both for references to global graphics and for global
                // external characters; any one hit returns true.
                if (this.Variables.HasGlobalGraphic())
                {
                    return true;
                }
                if (this.Variables.HasGlobalExternalChar())
                {
                    return true;
                }
            }
            // No global reference was found in any examined section, or the file type is not one
            // that can hold them.
            return false;
        }
        
        /// <summary>
        /// 図形共通設定の『デフォルトサイズ』を更新します。
        /// </summary>
        /// <returns>true…成功 / false…失敗</returns>
        public static bool SetGraphicDefaultSize(MLFile oLayoutFile, MLFile oGlobalFile)
        {
            // Without a layout file there is nothing to update, so the result is false.
            if (oLayoutFile == null)
            {
                return false;
            }
            // Only layout and head/tail files carry design objects whose default size can be
            // refreshed.
            if (oLayoutFile.FileType != EnumFileType.Layout && oLayoutFile.FileType != EnumFileType.HeadTail)
            {
                return false;
            }

            // bRt means at least one design graphic had its DefaultSize changed, not that the call
            // succeeded.
            bool bRt = false;

            if (oLayoutFile.DesignSettings.FrontSettings != null && oLayoutFile.DesignSettings.FrontSettings.DesignObjects != null)
            {
                // The back-side result is OR-combined below, so a change on either side is
                // reported.
                bRt = SetGraphicDefaultSize(oLayoutFile.DesignSettings.FrontSettings.DesignObjects, oLayoutFile.Graphics, oGlobalFile == null ? null : oGlobalFile.Graphics);
            }
            if (oLayoutFile.DesignSettings.BackSettings != null && oLayoutFile.DesignSettings.BackSettings.DesignObjects != null)
            {
                bRt |= SetGraphicDefaultSize(oLayoutFile.DesignSettings.BackSettings.DesignObjects, oLayoutFile.Graphics, oGlobalFile == null ? null : oGlobalFile.Graphics);
            }
            // False when no size changed on either side, including when both sides are null.
            return bRt;
        }

        /// <summary>
        /// パスをいずれかのパスタイプへ変換します。
        /// </summary>
        /// <param name="sSettingPath">変換対象とするパス情報</param>
        /// <param name="sBasePath">パス変換で基準とするパス情報</param>
        /// <param name="ePathType">変換先パスの種類</param>
        public static string ExchangePath(string sSettingPath, string sBasePath, EnumPathType ePathType)
        {
            try
            {
                // Four cases: a rooted path converted to Relative, a rooted path kept for other
                // types, a relative path kept as Relative, and a relative path made rooted against
                // sBasePath.
                if (Path.IsPathRooted(sSettingPath))
                {
                    if (ePathType == EnumPathType.Relative)
                    {
                        // A rooted path on a different root than the base cannot be expressed
                        // relative to it, so it is kept; for example, base C:\Work and path
                        // D:\img\a.bmp have roots C:\ and D:\ and the path is returned as-is.
                        if (Path.GetPathRoot(sBasePath) != Path.GetPathRoot(sSettingPath))
                        {
                            return sSettingPath;
                        }
                        // Same root as the base, so the path is rewritten relative to the base
                        // folder.
                        return LibString.GetRelativePathFromBaseFolder(sBasePath, sSettingPath);
                    }
                    else
                    {
                        return sSettingPath;
                    }
                }
                else
                {
                    // An already relative path needs no change when a relative result is wanted.
                    if (ePathType == EnumPathType.Relative)
                    {
                        return sSettingPath;
                    }
                    else
                    {
                        // A relative path is resolved against sBasePath to give a rooted path for
                        // any non-Relative path type.
                        return LibString.GetRootedPathFromBaseFolder(sBasePath, sSettingPath);
                    }
                }
            }
            catch
            { }
            // Any exception, for example from an invalid path string, returns the input unchanged
            // so callers can assign the result without checking.
            return sSettingPath;
        }
        #endregion

        #region private

        /// <summary>
        /// ローカルグラフィック変数から、デフォルトサイズを更新します。
        /// </summary>
        /// <returns>true…成功 / false…失敗</returns>
        private static bool SetGraphicDefaultSize(ArrayOfDesignObject DesignObjects, ArrayOfGraphic LocalGraphics, ArrayOfGraphic GlobalGraphics)
        {
            // A null object list means this side has nothing to update.
            if (DesignObjects == null)
            {
                return false;
            }
            // Keeps only objects whose ObjectType is Graphic and that are actually instances of
            // the design Graphic class, so the cast in Select cannot yield null.
            IEnumerable<TELRIVIA.MLV5.Common.Design.Data.Graphic> designGraphics = DesignObjects.Where(oItem => oItem.ObjectType == EnumObjectType.Graphic && oItem is TELRIVIA.MLV5.Common.Design.Data.Graphic).Select(oItem => oItem as TELRIVIA.MLV5.Common.Design.Data.Graphic);
            // An empty selection returns false before any loop work; Count() enumerates the query
            // once here and the loop enumerates it again.
            if (designGraphics == null || designGraphics.Count() < 1)
            {
                return false;
            }

            bool bRt = false;
            foreach (TELRIVIA.MLV5.Common.Design.Data.Graphic itm in designGraphics)
            {
                // Sheet-entered bitmaps and preset calls take their default size from the pasted
                // pixel size; other call types look the size up from a named graphic.
                if ((itm.GraphicType == EnumGraphicType.BitMap && itm.EntryMethod == EnumEntryMethod.Sheet) || (itm.GraphicType == EnumGraphicType.Call && itm.CallType == EnumCallType.Preset))
                {
                    // Skips objects already at the right size so that bRt only reports real
                    // changes.
                    if (itm.DefaultSize.Width == itm.PastePixelWidth && itm.DefaultSize.Height == itm.PastePixelHeight)
                    {
                        continue;
                    }
                    bRt = true;
                    // For example, a DefaultSize of 100x50 with a paste size of 120x50 is replaced
                    // by 120x50 and bRt becomes true.
                    itm.DefaultSize = new IntSize(itm.PastePixelWidth, itm.PastePixelHeight);
                }
                else if (itm.GraphicType == EnumGraphicType.Call)
                {
                    TELRIVIA.MLV5.Common.Graphic.Data.Graphic oGraphic = null;
                    // The graphic is looked up by CallName in the local list for Local calls and
                    // in the global list for Global calls; a missing list or name leaves oGraphic
                    // null and the size unchanged.
                    switch (itm.CallType)
                    {
                        case EnumCallType.Preset:
                            {
                                continue;
                            }
                        // Local calls resolve against the graphics stored in the layout file
                        // itself.
                        case EnumCallType.Local:
                            {
                                if (LocalGraphics != null)
                                {
                                    oGraphic = LocalGraphics.GetGraphic(itm.CallName);
                                }
                                break;
                            }
                        // Global calls resolve against the global file's graphics, which are null
                        // when no global file was passed.
                        case EnumCallType.Global:
                            {
                                if (GlobalGraphics != null)
                                {
                                    oGraphic = GlobalGraphics.GetGraphic(itm.CallName);
                                }
                                break;
                            }
                    }
                    // The default size is set to the referenced graphic's pixel size only when it
                    // differs.
                    if (oGraphic != null)
                    {
                        if (itm.DefaultSize.Width == oGraphic.PixelWidth && itm.DefaultSize.Height == oGraphic.PixelHeight)
                        {
                            continue;
                        }
                        bRt = true;
                        itm.DefaultSize = new IntSize(oGraphic.PixelWidth, oGraphic.PixelHeight);
                    }
                }
            }

            // True when at least one graphic on this side got a new default size.
            return bRt;
        }

        /// <summary>
        /// Fontプロパティが印刷設計要素の対象のWindowsフォントエラーが発生しているかチェックを行います。
        /// また、オプションにより、修正を行います。
        /// </summary>
        /// <param name="verificationOnly">trueの場合は検証のみ</param>
        /// <param name="designObjectSettings">DesignSettingsのフロント設定、バック設定</param>
        /// <param name="itemsWithFontErrors">印刷設計要素の中で親フォントプロパティの参照しているフォント情報に起因した設計要素のみを対象とした、エラー検出された正しくないオブジェクトを格納するコレクション</param>
        /// <returns>1個以上のエラーが検出された場合はtrueを返却します。</returns>
        private bool DesignFontRecoveryProcessor(bool verificationOnly, DesignObjectSettings designObjectSettings, out IEnumerable<DesignObject> itemsWithFontErrors)
        {
            // In repair mode two passes run: first objects with IsWindowsFontError, then objects
            // with IsWindowsFontErrorOnNotUse; only the first pass decides the return value.
            bool bRt = false;

            //親フォントプロパティから利用しているオブジェクト見つかった場合は、対象フォントプロパティのフォントを更新
            //---------------------------------------------------
            itemsWithFontErrors = designObjectSettings.DesignObjects.Where(oItem => oItem.IsWindowsFontError).ToList();
            // itemsWithFontErrors is a snapshot taken before repair, so the returned collection
            // holds the objects whose errors were found here.
            foreach (DesignObject oItem in itemsWithFontErrors)
            {
                bRt = true;
                // In verification mode the first error found ends the scan with true, and nothing
                // is repaired.
                if (verificationOnly)
                {
                    return bRt; //フォントエラーを検出
                }
                // Each errored object repairs itself through its own WindowsFontRecovery.
                oItem.WindowsFontRecovery();
            }

            //ここに来た以外はWindows以外のフォントが設定されている
            if (verificationOnly)
            {
                // Verification with no errors found returns false without running the second pass.
                return bRt;
            }

            //親フォントプロパティの参照が無使用のオブジェクトに親フォント自体が参照できないため、親フォントにWindows以外のフォントを設定した場合そのまま戻してしまうので
            //ベースフォントに設定されているフォントをそのまま親フォントに戻す
            //---------------------------------------------------
            IEnumerable<DesignObject> itemsWithFontErrorsOnNotUse = designObjectSettings.DesignObjects.Where(oItem => oItem.IsWindowsFontErrorOnNotUse);
            // This query is lazy, so it is evaluated after the first pass has repaired objects and
            // sees their updated state.
            foreach (DesignObject oItem in itemsWithFontErrorsOnNotUse)
            {
                oItem.WindowsFontRecovery();
            }

            // Reflects only the first pass; objects repaired by the second pass do not make the
            // result true.
            return bRt;
        }

        /// <summary>
        /// Fontプロパティが入力設計要素の対象のWindowsフォントエラーが発生しているかチェックを行います。
        /// また、オプションにより、修正を行います。
        /// </summary>
        /// <param name="verificationOnly">trueの場合は検証のみ</param>
        /// <param name="inputSettings">入力設計要素</param>
        /// <param name="inputWindowsFontErrorItems">入力設計要素の中で1個以上のエラーが検出された正しくない入力設計オブジェクトを格納するコレクション</param>
        /// <returns>1個以上のエラーが検出された場合はtrueを返却します。</returns>
        private bool InputFontRecoveryProcessor(bool verificationOnly, InputSettings inputSettings, out IEnumerable<InputObject> inputWindowsFontErrorItems)
        {
            // Same two-pass scheme as DesignFontRecoveryProcessor, applied to the single input
            // object collection.
            bool bRt = false;

            //入力データ
            //---------------------------------------------------
            inputWindowsFontErrorItems = inputSettings.InputObjects.Where(oItem => oItem.IsWindowsFontError).ToList();
            // inputWindowsFontErrorItems is a snapshot taken before repair, so the returned
            // collection holds the objects whose errors were found here.
            foreach (InputObject oItem in inputWindowsFontErrorItems)
            {
                bRt = true;
                // Verification stops at the first input error without repairing it.
                if (verificationOnly)
                {
                    return bRt; //フォントエラーを検出
                }
                oItem.WindowsFontRecovery();
            }
            if (verificationOnly)
            {
                return bRt;
            }
            // Evaluated lazily after the first pass, so it sees the repaired objects; this pass
            // does not change the return value.
            IEnumerable<InputObject> inputItemsWithFontErrorsOnNotUse = inputSettings.InputObjects.Where(oItem => oItem.IsWindowsFontErrorOnNotUse);
            foreach (InputObject oItem in inputItemsWithFontErrorsOnNotUse)
            {
                oItem.WindowsFontRecovery();
            }
            // True when at least one input object was in font error during the first pass.
            return bRt;
        }



        #endregion

        #endregion メソッド
    }
}
