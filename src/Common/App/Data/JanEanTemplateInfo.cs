/*
 * Describes one JAN/EAN code print configuration: a configuration name, a display name, a
 * localized display name, a symbol type and a nested collection of item definitions. Most setters
 * raise change notification only when the value differs. Initialize sets the defaults both in the
 * constructor and just before deserialization. After deserialization the symbol type is passed to
 * an enum validation helper. Clone deep-copies the nested objects, and OutputParam writes the
 * fields as tab-separated quoted lines, followed by the items' own output.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Resources;
using System.Windows;
using System.Runtime.Serialization;

using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.File;

namespace TELRIVIA.MLV5.Common.App.Data
{
    /// <summary>
    /// ＪＡＮ／ＥＡＮコード印字定義クラス
    /// </summary>
    [Serializable]
    public class JanEanTemplateInfo : MLDataBase
    {
        string m_sConfigurationName;
        string m_sDisplayName;
        /// <summary>
        /// Initialize does not set this field, so it stays null until it is assigned.
        /// </summary>
        LocalizeString m_oLocalizeDisplayName;
        EnumSymbolTypes m_eSymbolTypes;
        ArrayOfJanEanItemInfo m_oJanEanItemInfos;

        /// <summary>
        /// 構成名
        /// </summary>
        public string ConfigurationName
        {
            get { return m_sConfigurationName; }
            set
            {
                if (value != m_sConfigurationName)
                {
                    m_sConfigurationName = value;
                    NotifyPropertyChanged("ConfigurationName");
                }
            }
        }

        /// <summary>
        /// 表示名
        /// </summary>
        public string DisplayName
        {
            get { return m_sDisplayName; }
            set
            {
                if (value != m_sDisplayName)
                {
                    m_sDisplayName = value;
                    NotifyPropertyChanged("DisplayName");
                }
            }
        }

        /// <summary>
        /// 表示名（ローカライズ用）
        /// </summary>
        public LocalizeString LocalizeDisplayName
        {
            get { return m_oLocalizeDisplayName; }
            // Unlike the other setters, this one stores the value without raising change
            // notification.
            set { m_oLocalizeDisplayName = value; }
        }

        /// <summary>
        /// シンボルタイプ
        /// </summary>
        public EnumSymbolTypes SymbolTypes
        {
            get { return m_eSymbolTypes; }
            set
            {
                if (value != m_eSymbolTypes)
                {
                    m_eSymbolTypes = value;
                    NotifyPropertyChanged("SymbolTypes");
                }
            }
        }

        /// <summary>
        /// 項目情報
        /// </summary>
        public ArrayOfJanEanItemInfo JanEanItemInfos
        {
            get { return m_oJanEanItemInfos; }
            set
            {
                // Replacing the collection with another instance notifies, but adding or removing
                // items inside the current collection does not pass through this setter.
                if (value != m_oJanEanItemInfos)
                {
                    m_oJanEanItemInfos = value;
                    NotifyPropertyChanged("JanEanItemInfos");
                }
            }
        }

        /// <summary>
        /// インスタンスを初期化するコード。
        /// </summary>
        [OnDeserializing]
        protected void OnDeserializing(StreamingContext context)
        {
            // Formatter-based deserialization does not run the constructor, so the defaults are
            // set here; values read from the stream then overwrite them.
            Initialize();
        }

        /// <summary>
        /// インスタンスが逆シリアル化された後に実行される処理。
        /// </summary>
        [OnDeserialized()]
        protected void OnDeserialized(StreamingContext context)
        {
            // 有効な範囲外の値が入ったら補正
            EnumValidation.DoValidateDefinedEnumValue(m_eSymbolTypes);
        }

        /// <summary>
        /// 初期化を行う
        /// </summary>
        protected void Initialize()
        {
            m_sConfigurationName = string.Empty;
            m_sDisplayName = string.Empty;
            // A new or deserialized instance starts as JanEan13 with an empty item collection, so
            // JanEanItemInfos is non-null unless it is later set to null.
            m_eSymbolTypes = EnumSymbolTypes.JanEan13;
            m_oJanEanItemInfos = new ArrayOfJanEanItemInfo();
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        public JanEanTemplateInfo()
        {
            Initialize();
        }

        /// <summary>
        /// インスタンスのコピーを生成する
        /// </summary>
        /// <returns>生成されたコピー</returns>
        public override object Clone()
        {
            JanEanTemplateInfo oNewObject = new JanEanTemplateInfo();

            oNewObject.ConfigurationName = this.ConfigurationName;
            oNewObject.DisplayName = this.DisplayName;
            // A null localized name stays null in the copy; otherwise the copy gets its own clone.
            oNewObject.LocalizeDisplayName = this.LocalizeDisplayName == null ? null : this.LocalizeDisplayName.Clone();

            oNewObject.SymbolTypes = this.SymbolTypes;

            // If the source collection is null, the copy's collection is set to null as well,
            // replacing the empty one the constructor created.
            if (this.JanEanItemInfos != null)
            {
                oNewObject.JanEanItemInfos = this.JanEanItemInfos.Clone() as ArrayOfJanEanItemInfo;
            }
            else
            {
                oNewObject.JanEanItemInfos = null;
            }

            return oNewObject;
        }

        /// <summary>
        /// Excel出力用に、各値をTSVファイルに出すメソッド
        /// </summary>
        /// <param name="stream">ストリーム</param>
        public void OutputParam(StreamWriter stream)
        {
            // Each line is a quoted label, a tab, then the value in quotes, formatted through
            // WriteLine's composite formatting. A null value prints as empty quotes, and
            // SymbolTypes prints as its enum member name.
            stream.WriteLine("\"構成名\"\t\"{0}\"", this.ConfigurationName);
            stream.WriteLine("\"構成名(表示用)\"\t\"{0}\"", this.DisplayName);
            stream.WriteLine("\"構成名(表示用)(ローカライズ用)\"\t\"{0}\"", this.LocalizeDisplayName);
            stream.WriteLine("\"シンボルタイプ\"\t\"{0}\"", this.SymbolTypes);
            // The item lines follow these four header lines in the same stream. JanEanItemInfos
            // must not be null here, or this call throws.
            this.JanEanItemInfos.OutputParam(stream);
        }

    }
}
