/*
 * Holds the application-wide settings: edition, install folder and language file name, plus
 * collections of culture, tax, date preset, function, JAN/EAN template, built-in AI template and
 * AI setting entries, and character data. Load reads them through StreamIO in the given format, by
 * default from CommonSettings\CommonSettings.bin beside the executing assembly, and Save writes
 * them back. After loading, the static Localize loads a LocalizeStrings set for a culture name,
 * and the instance Localize rewrites display texts in place from each item's localizable strings,
 * once per instance. OutputParam and CreateParamFile dump everything as tab-separated text lines.
 */
using System;
using System.IO;
using System.Security;
using System.Runtime.Serialization;
using System.Reflection;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.File;
using CharacterInfo = TELRIVIA.MLV5.Common.Design.Data.CharacterInfo;

namespace TELRIVIA.MLV5.Common.App.Data {
#region CommonSettings 

    #region 共通設定ファイル
    /// <summary>
    /// 共通設定情報。
    /// </summary>
    [Serializable]
    public class CommonSettings : MLDataBase {

        #region Const

        /// <summary>
        /// ApplicationFileVersion here is the version this build reports through the static
        /// property of the same name, independent of the FileVersion value stored in a loaded file.
        /// </summary>
        private class Const {
            //ファイルバージョン
            public const Int32 ApplicationFileVersion = 1;

            //ファイル名
            public const string FileName = "";
        }

        #endregion //Const

        #region メンバ変数

        /// <summary>
        /// ローカライズ済みか
        /// </summary>
        private bool m_bLocalized;

        /// <summary>
        /// ファイルバージョン。
        /// </summary>
        private Int32 m_nFileVersion;

        /// <summary>
        /// エディション。
        /// </summary>
        private EnumEdition m_eEditon;

        /// <summary>
        /// インストール先フォルダ。
        /// </summary>
        private String m_sInstallFolder;

        /// <summary>
        /// ローカライズ言語ファイル名。
        /// </summary>
        private String m_sLanguageFile;

        /// <summary>
        /// 多言語用の情報。
        /// </summary>
        private ArrayOfMLCultureInfo m_oMLCultureInfos;

        /// <summary>
        /// 消費税用情報。
        /// </summary>
        private ArrayOfTaxInfo m_oTaxInfos;

        /// <summary>
        /// 日付用定型文情報。
        /// </summary>
        private ArrayOfDatePresetFormatInfo m_oDatePresetFormatInfos;

        /// <summary>
        /// 関数情報。
        /// </summary>
        private ArrayOfFunctionInfo m_oFunctionInfos;

        /// <summary>
        /// JAN/EAN定型文情報。
        /// </summary>
        private ArrayOfJanEanTemplateInfo m_oJanEanTemplateInfos;

        /// <summary>
        /// 組込みAI用定型文情報。
        /// </summary>
        private ArrayOfAITemplateInfo m_oAITemplateInfos;

        /// <summary>
        /// 組込みAI設定情報。
        /// </summary>
        private ArrayOfAISettingInfo m_oAISettingInfos;

        /// <summary>
        /// 文字情報。
        /// </summary>
        private CharacterInfo m_oCharacterInfo;
        #endregion

        #region プロパティ

        /// <summary>
        /// ファイルバージョン
        /// </summary>
        [XmlElement(IsNullable=false)]
        public Int32 FileVersion {
            get {
                return m_nFileVersion;
            }
            set {
                // Int32 comparison means setting the same number again raises no FileVersion
                // notification.
                if (value != m_nFileVersion) {
                    m_nFileVersion = value;
                    NotifyPropertyChanged("FileVersion");
                }
            }
        }

        /// <summary>
        /// 保存についての処理で使用される。
        /// </summary>
        [XmlIgnore]
        public static Int32 ApplicationFileVersion {
            // Static and constant, so it is the same for every instance; comparing it with a
            // loaded instance's FileVersion tells whether the file was written with the value this
            // build uses (1 here, also Initialize's default).
            get {
                return Const.ApplicationFileVersion;
            }
        }

        /// <summary>
        /// インストール先フォルダ。
        /// </summary>
        public String InstallFolder {
            get {
                return m_sInstallFolder;
            }
            set {
                if (value != m_sInstallFolder) {
                    m_sInstallFolder = value;
                    NotifyPropertyChanged("InstallFolder");
                }
            }
        }

        /// <summary>
        /// エディション
        /// </summary>
        public EnumEdition Edition {
            get {
                return m_eEditon;
            }
            set {
                if (value != m_eEditon) {
                    m_eEditon = value;
                    NotifyPropertyChanged("Edition");
                }
            }
        }

        /// <summary>
        /// ローカライズ言語ファイル名
        /// </summary>
        [XmlElement(IsNullable=false)]
        public String LanguageFile {
            get {
                return m_sLanguageFile;
            }
            set {
                if (value != m_sLanguageFile) {
                    m_sLanguageFile = value;
                    NotifyPropertyChanged("LanguageFile");
                }
            }
        }

        /// <summary>
        /// 多言語用の情報。
        /// </summary>
        [XmlElement(IsNullable=false)]
        public ArrayOfMLCultureInfo MLCultureInfos {
            get {
                return m_oMLCultureInfos;
            }
            set {
                if (value != m_oMLCultureInfos) {
                    m_oMLCultureInfos = value;
                    NotifyPropertyChanged("MLCultureInfos");
                }
            }
        }

        /// <summary>
        /// 消費税用情報
        /// </summary>
        [XmlElement(IsNullable=false)]
        public ArrayOfTaxInfo TaxInfos {
            get {
                return m_oTaxInfos;
            }
            set {
                if (value != m_oTaxInfos) {
                    m_oTaxInfos = value;
                    NotifyPropertyChanged("TaxInfos");
                }
            }
        }

        /// <summary>
        /// 日付用定型文情報
        /// </summary>
        [XmlElement(IsNullable=false)]
        public ArrayOfDatePresetFormatInfo DatePresetFormatInfos {
            get {
                return m_oDatePresetFormatInfos;
            }
            set {
                if (value != m_oDatePresetFormatInfos) {
                    m_oDatePresetFormatInfos = value;
                    NotifyPropertyChanged("DatePresetFormatInfos");
                }
            }
        }

        /// <summary>
        /// 関数情報。
        /// </summary>
        [XmlElement(IsNullable=false)]
        public ArrayOfFunctionInfo FunctionInfos {
            get {
                return m_oFunctionInfos;
            }
            set {
                if (value != m_oFunctionInfos) {
                    m_oFunctionInfos = value;
                    NotifyPropertyChanged("FunctionInfos");
                }
            }
        }

        /// <summary>
        /// JAN/EAN定型文情報。
        /// </summary>
        [XmlElement(IsNullable=false)]
        public ArrayOfJanEanTemplateInfo JanEanTemplateInfos {
            get {
                return m_oJanEanTemplateInfos;
            }
            set {
                if (value != m_oJanEanTemplateInfos) {
                    m_oJanEanTemplateInfos = value;
                    NotifyPropertyChanged("JanEanTemplateInfos");
                }
            }
        }

        /// <summary>
        /// 組込みAI用定型文情報。
        /// </summary>
        [XmlElement(IsNullable=false)]
        public ArrayOfAITemplateInfo AITemplateInfos {
            get {
                return m_oAITemplateInfos;
            }
            set {
                if (value != m_oAITemplateInfos) {
                    m_oAITemplateInfos = value;
                    NotifyPropertyChanged("AITemplateInfos");
                }
            }
        }

        /// <summary>
        /// 組込みAI設定情報。
        /// </summary>
        [XmlElement(IsNullable=false)]
        public ArrayOfAISettingInfo AISettingInfos {
            get {
                return m_oAISettingInfos;
            }
            set {
                if (value != m_oAISettingInfos) {
                    m_oAISettingInfos = value;
                    NotifyPropertyChanged("AISettingInfos");
                }
            }
        }

        /// <summary>
        /// 文字情報。
        /// </summary>
        [XmlElement(IsNullable = false)]
        public CharacterInfo CharacterInfo {
            get {
                return m_oCharacterInfo;
            }
            set {
                if (value != m_oCharacterInfo) {
                    m_oCharacterInfo = value;
                    NotifyPropertyChanged("CharacterInfo");
                }
            }
        }

        /// <summary>
        /// 設定ファイルパス。
        /// </summary>
        private static String FilePath {
            get {
                var currentPath = System.IO.Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().EscapedCodeBase).LocalPath);
                return System.IO.Path.Combine(currentPath, @"CommonSettings\CommonSettings.bin");
            }
        }

        #endregion //プロパティ

        #region コンストラクタ

        /// <summary>
        /// インスタンスの初期化を行う。
        /// </summary>
        public CommonSettings() {
            //プロパティを初期化。
            Initialize();
        }

        /// <summary>
        /// プロパティを初期化。
        /// </summary>
        [OnDeserializing]
        protected void OnDeserializing(StreamingContext context) {
            // Runs before the formatter sets stored fields, so every collection starts as a new
            // empty instance and Edition starts as Enterprise; fields present in the stream then
            // replace these.
            Initialize();
        }

        /// <summary>
        /// 列挙値を検証する。
        /// </summary>
        [OnDeserialized]
        protected void OnDeserialized(StreamingContext context) {
            // [OnDeserialized] runs after all fields are set, so the edition checked here is the
            // one read from the file, not the Enterprise default from Initialize.
            EnumValidation.DoValidateDefinedEnumValue(m_eEditon);
        }

        /// <summary>
        /// プロパティを初期化。
        /// </summary>
        protected void Initialize() {
            //ローカライズ済みか。
            m_bLocalized = false;

            //ファイルバージョン
            m_nFileVersion = 1;

            //エディション
            m_eEditon = EnumEdition.Enterprise;

            //インストール先フォルダ。
            m_sInstallFolder = "";

            //ローカライズ言語ファイル名。
            m_sLanguageFile = @"CommonSettingsLanguage.xml";

            //多言語用の情報。
            m_oMLCultureInfos = new ArrayOfMLCultureInfo();

            //消費税用情報
            m_oTaxInfos = new ArrayOfTaxInfo();

            //日付用定型文情報
            m_oDatePresetFormatInfos = new ArrayOfDatePresetFormatInfo();

            //関数情報
            m_oFunctionInfos = new ArrayOfFunctionInfo();

            //JAN/EAN定型文情報
            m_oJanEanTemplateInfos = new ArrayOfJanEanTemplateInfo();

            //組込みAI用定型文情報
            m_oAITemplateInfos = new ArrayOfAITemplateInfo();

            //組込みAI設定情報
            m_oAISettingInfos = new ArrayOfAISettingInfo();

            //文字情報
            m_oCharacterInfo = new CharacterInfo();
        }

        #endregion //コンストラクタ

        #region ファイル操作

        /// <summary>
        /// ファイルから読み込む。
        /// </summary>
        /// <param name="path">ファイルパス。</param>
        /// <param name="format">ファイルフォーマット。</param>
        public static CommonSettings Load(String path, FileFormat format) {
            //共通設定情報。
            Object deserializeObj = null;
            // Stays null if deserialization yields an object of another type, because the cast
            // below uses as.
            CommonSettings oCommonSettings = null;

            // FileMode.Open requires the file to exist; FileShare.Read lets other readers open it
            // during the load but blocks writers.
            using (Stream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read)) {
                //XML/Bin共通クラスを作成する
                StreamIO streamIO = new StreamIO(fileStream, typeof(CommonSettings), format);

                //ファイルから共通設定ファイル情報を取得する
                deserializeObj = streamIO.Deserialize();

                // A failed cast gives null rather than an exception, so callers must check the
                // result before use.
                oCommonSettings = deserializeObj as CommonSettings;
            }

            // The stream is closed by the using block before the settings are returned; a failure
            // inside Deserialize propagates after the stream is disposed.
            return oCommonSettings;
        }

        /// <summary>
        /// 共通設定情報を読み込む。
        /// </summary>
        /// <param name="format">ファイルフォーマット。</param>
        public static CommonSettings Load(FileFormat format) {
            // Uses the fixed path next to the executing assembly, see FilePath.
            return Load(FilePath, format);
        }


        /// <summary>
        /// 多言語対応した共通設定情報を読み込む。
        /// </summary>
        /// <param name="oSettings">共通設定情報。</param>
        /// <param name="LanguageName">言語名(CultureInfo.Name)。</param>
        /// <returns>共通設定情報。</returns>
        public static CommonSettings Localize(CommonSettings oSettings, string LanguageName) {
         
            //ローカライズ文字列情報。
            string localizeStringFile;
            // The strings are looked up in the folder that holds the settings file (the
            // CommonSettings subfolder), using the culture name and the LanguageFile name stored
            // in these settings; the out value receives the file that was resolved.
            LocalizeStrings oLocalize = LocalizeStrings.Load(Path.GetDirectoryName(FilePath), LanguageName, oSettings.LanguageFile, out localizeStringFile);
            // When no localized strings are found the settings are returned unchanged, still in
            // their stored language.
            if (oLocalize != null) {
                //ローカライズを行う。
                oSettings.Localize(oLocalize);
            }
            // Returns the same instance it was given, modified in place, not a copy.
            return oSettings;
        }

        /// <summary>
        /// ファイルに保存する。
        /// </summary>
        /// <param name="path">ファイルパス。</param>
        /// <param name="format">ファイルフォーマット。</param>
        public void Save(String path, FileFormat format, Boolean overwrite = true) {
            // With overwrite true, FileMode.Create truncates an existing file; with false,
            // FileMode.CreateNew throws an IOException if the file already exists.
            FileMode fileMode = overwrite ? FileMode.Create : FileMode.CreateNew;
            //書き込みストリームを作成
            using (Stream fileStream = new FileStream(path, fileMode, FileAccess.Write, FileShare.None)) {
                //XML/Bin共通クラスを作成する
                StreamIO streamIO = new StreamIO(fileStream, this.GetType(), format);
                // FileShare.None keeps other processes from opening the file until the using block
                // closes it after serialization.
                streamIO.Serialize(this);
            }
        }
        #endregion //ファイル操作

        #region DeepCopy

        /// <summary>
        /// クローンを行う
        /// </summary>
        /// <returns name="CommonSettings">クローン(共通設定情報)</returns>
        public override object Clone() {
            //コピー元とコピー値が違う情報
            CommonSettings clone = new CommonSettings() {
                FileVersion = this.FileVersion,
                InstallFolder = this.InstallFolder,
                Edition = this.Edition,
                LanguageFile = this.LanguageFile
            };
            // Each collection is replaced by its own clone, so editing the copy does not change
            // the source. A null source collection stays null rather than the empty default that
            // the clone's constructor created. m_bLocalized is not copied, so the clone starts
            // unlocalized.
            if (this.MLCultureInfos != null) {
                clone.MLCultureInfos = this.MLCultureInfos.Clone() as ArrayOfMLCultureInfo;
            } else {
                clone.MLCultureInfos = null;
            }
            if (this.TaxInfos != null) {
                clone.TaxInfos = this.TaxInfos.Clone() as ArrayOfTaxInfo;
            } else {
                clone.TaxInfos = null;
            }
            if (this.DatePresetFormatInfos != null) {
                clone.DatePresetFormatInfos = this.DatePresetFormatInfos.Clone() as ArrayOfDatePresetFormatInfo;
            } else {
                clone.DatePresetFormatInfos = null;
            }
            if (this.FunctionInfos != null) {
                clone.FunctionInfos = this.FunctionInfos.Clone() as ArrayOfFunctionInfo;
            } else {
                clone.FunctionInfos = null;
            }
            if (this.JanEanTemplateInfos != null) {
                clone.JanEanTemplateInfos = this.JanEanTemplateInfos.Clone() as ArrayOfJanEanTemplateInfo;
            } else {
                clone.JanEanTemplateInfos = null;
            }
            if (this.AITemplateInfos != null) {
                clone.AITemplateInfos = this.AITemplateInfos.Clone() as ArrayOfAITemplateInfo;
            } else {
                clone.AITemplateInfos = null;
            }
            if (this.AISettingInfos != null) {
                clone.AISettingInfos = this.AISettingInfos.Clone() as ArrayOfAISettingInfo;
            } else {
                clone.AISettingInfos = null;
            }
            if (this.CharacterInfo != null) {
                clone.CharacterInfo = this.CharacterInfo.Clone() as CharacterInfo;
            } else {
                clone.CharacterInfo = null;
            }

            // The clone has gone through the property setters, so change notifications may have
            // fired on it during copying.
            return clone;
        }

        #endregion //DeepCopy

        /// <summary>
        /// ローカライズ用メソッド。
        /// </summary>
        /// <param name="localizeStrings">ローカライズ文字列</param>
        /// <returns>ローカライズに問題がないか。</returns>
        public bool Localize(LocalizeStrings localizeStrings) {
            //ローカライズ済みだったら
            if (m_bLocalized) {
                // The flag makes repeated calls cheap and prevents translating texts a second
                // time; it is only reset by Initialize, i.e. in a new or freshly deserialized
                // instance.
                return true;
            }
            //ローカライズ文字列がないと何もしない。
            if (localizeStrings == null) {
                // Returns false without setting the flag, so a later call with real strings can
                // still localize.
                return false;
            }

            //消費税用情報
            if (this.TaxInfos != null) {
                foreach (var item in this.TaxInfos) {
                    // Each item follows the same two steps: LocalizeStrings.Localize fills the
                    // localizable object, then its Value is copied into the plain property that
                    // the rest of the program shows. Reversing them would copy the untranslated
                    // value.
                    localizeStrings.Localize(item.LocalizeCaption);
                    // The plain Caption is overwritten, so after this the original stored caption
                    // is only available from the localizable object.
                    item.Caption = item.LocalizeCaption.Value;
                }
            }

            //関数情報。
            if (this.FunctionInfos != null) {
                foreach (var item in this.FunctionInfos) {
                    localizeStrings.Localize(item.LocalizeDisplayName);
                    item.DisplayName = item.LocalizeDisplayName.Value;

                    localizeStrings.Localize(item.LocalizeFormat);
                    item.Format = item.LocalizeFormat.Value;

                    localizeStrings.Localize(item.LocalizeDescription);
                    item.Description = item.LocalizeDescription.Value;

                    localizeStrings.Localize(item.LocalizeGuideText);
                    item.GuideText = item.LocalizeGuideText.Value;

                    //引数情報。
                    foreach (var itemArgument in item.ArgumentInfos) {
                        // Argument entries are localized inside their function, so every
                        // function's argument descriptions change along with its display name.
                        localizeStrings.Localize(itemArgument.LocalizeContent);
                        itemArgument.Content = itemArgument.LocalizeContent.Value;
                    }
                }
            }
            //JAN/EAN定型文情報。
            if (this.JanEanTemplateInfos != null) {
                foreach (var item in this.JanEanTemplateInfos) {
                    localizeStrings.Localize(item.LocalizeDisplayName);
                    item.DisplayName = item.LocalizeDisplayName.Value;

                    foreach (var itemJanEan in item.JanEanItemInfos) {
                        localizeStrings.Localize(itemJanEan.LocalizeItemName);
                        // Template item names are rewritten per JAN/EAN template, nested under the
                        // template's own display name.
                        itemJanEan.ItemName = itemJanEan.LocalizeItemName.Value;
                    }
                }
            }
            //組込みAI用定型文情報。
            if (this.AITemplateInfos != null) {
                foreach (var item in this.AITemplateInfos) {
                    localizeStrings.Localize(item.LocalizeDisplayName);
                    item.DisplayName = item.LocalizeDisplayName.Value;

                    localizeStrings.Localize(item.LocalizeDescription);
                    item.Description = item.LocalizeDescription.Value;

                    // AIInfos are localized here, through each AIInfo's LocalizeAIDataName, which
                    // overwrites AIDataName.
                    foreach (var itemAI in item.AIInfos) {
                        localizeStrings.Localize(itemAI.LocalizeAIDataName);
                        itemAI.AIDataName = itemAI.LocalizeAIDataName.Value;
                    }
                }
            }
            //組込みAI設定情報。
            if (this.AISettingInfos != null) {
                foreach (var item in this.AISettingInfos) {
                    localizeStrings.Localize(item.LocalizeClass);
                    item.Class = item.LocalizeClass.Value;

                    localizeStrings.Localize(item.LocalizeDescription);
                    item.Description = item.LocalizeDescription.Value;
                }
            }
            //文字情報。
            if (this.CharacterInfo != null) {
                //文字種類2(半角カナ)。
                foreach (var item in this.CharacterInfo.CharacterAscii) {
                    // The loop over CharacterAscii (commented as half-width kana) only rewrites
                    // the note text, while symbol entries below also rewrite their class and
                    // character.
                    localizeStrings.Localize(item.LocalizeNote);
                    item.Note = item.LocalizeNote.Value;
                }

                //文字種類3(記号)。
                foreach (var item in this.CharacterInfo.CharacterSymbol) {
                    localizeStrings.Localize(item.LocalizeClass);
                    item.Class = item.LocalizeClass.Value;

                    localizeStrings.Localize(item.LocalizeChar);
                    item.Char = item.LocalizeChar.Value;

                    localizeStrings.Localize(item.LocalizeNote);
                    item.Note = item.LocalizeNote.Value;
                }
            }
 
            // Set only after every collection has been processed; an exception partway through
            // leaves the flag false with some texts already translated.
            m_bLocalized = true;

            // True means either localization ran here or it had already run.
            return true;

        }



        #region パラメータファイル出力
        /// <summary>
        /// パラメータファイル出力。
        /// </summary>
        /// <param name="stream">出力先。</param>
        public void OutputParam(StreamWriter stream) {
            //ファイルバージョン
            stream.WriteLine("\"ファイルバージョン\"\t\"{0}\"", this.FileVersion);

            //エディション
            stream.WriteLine("\"エディション\"\t\"{0}\"", this.Edition);

            //インストール先フォルダ
            stream.WriteLine("\"インストール先フォルダ\"\t\"{0}\"", this.InstallFolder);

            //ローカライズ言語ファイル名
            stream.WriteLine("\"ローカライズ言語ファイル名\"\t\"{0}\"", this.LanguageFile);

            //多言語用の情報
            this.MLCultureInfos.OutputParam(stream);

            //消費税用情報
            this.TaxInfos.OutputParam(stream);

            //日付用定型文情報
            this.DatePresetFormatInfos.OutputParam(stream);

            //関数情報
            this.FunctionInfos.OutputParam(stream);

            //JAN/EAN定型文情報
            this.JanEanTemplateInfos.OutputParam(stream);

            //組込みAI用定型文情報
            this.AITemplateInfos.OutputParam(stream);

            //組込みAI設定情報
            this.AISettingInfos.OutputParam(stream);

            //文字情報
            this.CharacterInfo.OutputParam(stream);
        }

        /// <summary>
        /// パラメータファイル生成。
        /// </summary>
        /// <param name="sParamFile">設定ファイル正式パス。</param>
        /// <param name="Encoding">文字コード</param>
        public void CreateParamFile(string sParamFile, System.Text.Encoding Encoding) {
            // append=false means an existing parameter file is replaced, written in the caller's
            // encoding; disposing the writer flushes all lines.
            using (StreamWriter stream = new StreamWriter(sParamFile, false, Encoding)) {
                // OutputParam dereferences every collection without null checks, so all of them
                // must be non-null here, as they are after Initialize or a normal load.
                OutputParam(stream);
            }
        }
        #endregion

    }
    #endregion //共通設定ファイル

#endregion CommonSettings
}
