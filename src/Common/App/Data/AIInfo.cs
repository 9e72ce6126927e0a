/*
 * Holds one built-in AI entry: an identifier, a data name with its localizable form, a display
 * format and a check format, plus a variable name that is kept only in memory. The string setters
 * raise a change notification through the base class only when the new value differs, while the
 * localizable name is set silently. Initialize empties every string field, both from the
 * constructor and before binary deserialization fills the fields. As a result, fields absent from
 * the stream and the non-serialized variable name come out as String.Empty rather than null. Clone
 * copies the values through the setters, and OutputParam writes them as tab-separated quoted text
 * lines.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace TELRIVIA.MLV5.Common.App.Data {
#region AIInfo 
    /// <summary>
    /// 組込みAI設定情報。
    /// </summary>
    [Serializable]
    public class AIInfo : MLDataBase {
    #region メンバ変数
        #region 永続性のあるフィールド

        /// <summary>
        /// AI識別番号
        /// </summary>
        private String m_sAINumber;

        /// <summary>
        /// AIデータ名称
        /// </summary>
        private String m_sAIDataName;

        /// <summary>
        /// AIデータ名称(ローカライズ)
        /// </summary>
        private LocalizeString m_oLocalizeAIDataName;

        #endregion

        #region 永続性のないフィールド
        /// <summary>
        /// 変数名。
        /// </summary>
        [NonSerialized]
        private String m_sVariableName;
        #endregion

        /// <summary>
        /// 表示書式
        /// </summary>
        private String m_sDisplayFormat;

        /// <summary>
        /// チェック書式
        /// </summary>
        private String m_sCheckFormat;
    #endregion

    #region プロパティ
        #region 永続性のあるフィールド
        /// <summary>
        /// AI識別番号
        /// </summary>
        public String AINumber {
            get {
                return m_sAINumber;
            }
            set {
                // String != compares contents, so assigning an equal string (for example "A01"
                // again) stores nothing and raises no notification; the same pattern holds for
                // every notifying setter here.
                if (value != m_sAINumber) {
                    m_sAINumber = value;
                    NotifyPropertyChanged("AINumber");
                }
            }
        }

        /// <summary>
        /// AIデータ名称
        /// </summary>
        public String AIDataName {
            get {
                return m_sAIDataName;
            }
            set {
                if (value != m_sAIDataName) {
                    m_sAIDataName = value;
                    NotifyPropertyChanged("AIDataName");
                }
            }
        }

        /// <summary>
        /// ローカライズ用AIデータ名称。
        /// </summary>
        public LocalizeString LocalizeAIDataName {
            get {
                return m_oLocalizeAIDataName;
            }
            // This setter raises no change notification and accepts null; Initialize never assigns
            // this field, so a freshly constructed instance has it null until it is set or
            // deserialized.
            set { m_oLocalizeAIDataName = value; }
        }

        #endregion

        #region 永続性のないフィールド
        /// <summary>
        /// 変数名。
        /// </summary>
        [XmlIgnore]
        public String VariableName {
            get {
                return m_sVariableName;
            }
            set {
                // The variable name carries [NonSerialized] and [XmlIgnore], so it never reaches
                // either file format; after a binary load it holds whatever Initialize gave it.
                if (value != m_sVariableName) {
                    m_sVariableName = value;
                    NotifyPropertyChanged("VariableName");
                }
            }
        }
        #endregion

        /// <summary>
        /// 表示書式
        /// </summary>
        public String DisplayFormat {
            get {
                return m_sDisplayFormat;
            }
            set {
                if (value != m_sDisplayFormat) {
                    m_sDisplayFormat = value;
                    NotifyPropertyChanged("DisplayFormat");
                }
            }
        }

        /// <summary>
        /// チェック書式
        /// </summary>
        public String CheckFormat {
            get {
                return m_sCheckFormat;
            }
            set {
                if (value != m_sCheckFormat) {
                    m_sCheckFormat = value;
                    NotifyPropertyChanged("CheckFormat");
                }
            }
        }
	#endregion
		
    #region コンストラクタ

        /// <summary>
        /// プロパティを初期化。
        /// </summary>
        [OnDeserializing]
        protected void OnDeserializing(StreamingContext context) {
            // With [OnDeserializing] the formatter calls this before it writes the stored fields,
            // so values from the stream overwrite these defaults and only missing or
            // non-serialized fields keep them.
            Initialize();
        }

        /// <summary>
        /// プロパティを初期化。
        /// </summary>
        protected void Initialize() {
            // Only the five plain strings are reset; the localizable name is left untouched, so a
            // deserialized value is never cleared here.
            m_sAINumber = String.Empty;
            m_sAIDataName = String.Empty;
            m_sVariableName = String.Empty;
            m_sDisplayFormat = String.Empty;
            m_sCheckFormat = String.Empty;
        }

        /// <summary>
        /// インスタンスの初期化を行う。
        /// </summary>
        public AIInfo()
            : base() {
            //プロパティを初期化。
            Initialize();
        }
    #endregion
		
    #region DeepCopy
        /// <summary>
        /// クローンを生成。
        /// </summary>
        /// <returns 名前="Object">インスタンス</returns>
        public override object Clone() {
            //コピー元とコピー値が違う情報
            AIInfo clone = new AIInfo() {
                AINumber = this.AINumber,
                AIDataName = this.AIDataName,
                VariableName = this.VariableName,
                DisplayFormat = this.DisplayFormat,
                CheckFormat = this.CheckFormat,
                LocalizeAIDataName = this.LocalizeAIDataName == null ? null : this.LocalizeAIDataName.Clone()
            };

            // LocalizeAIDataName is copied into its own instance. VariableName is copied even though
            // it is marked NonSerialized and XmlIgnore.
            return clone;
        }
    #endregion
		
        #region パラメータファイル出力

        /// <summary>
        /// パラメータファイル出力。
        /// </summary>
        /// <param name="stream">出力先。</param>
        public void OutputParam(StreamWriter stream) {
            //AI識別番号
            stream.WriteLine("\"AI識別番号\"\t\"{0}\"", this.AINumber);

            //AIデータ名
            stream.WriteLine("\"AIデータ名\"\t\"{0}\"", this.AIDataName);

            //AIデータ名(ローカライズ用)
            stream.WriteLine("\"AIデータ名(ローカライズ用)\"\t\"{0}\"", this.LocalizeAIDataName);

            //表示書式
            stream.WriteLine("\"表示書式\"\t\"{0}\"", this.DisplayFormat);

            //チェック書式
            stream.WriteLine("\"チェック書式\"\t\"{0}\"", this.CheckFormat);
        }
        #endregion

    }
    #endregion

}
