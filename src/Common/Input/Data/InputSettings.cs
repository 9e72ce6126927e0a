using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 入力設定（レイアウトファイルの入力画面の項目と印刷時の設定）
    /// </summary>
    [Serializable]
    public class InputSettings : MLDataBase
    {
        /// <summary>
        /// Every part starts as a new instance, so a fresh object returns no nulls, but the setters
        /// below accept null.
        /// </summary>
        private ArrayOfInputObject m_oInputObjects = new ArrayOfInputObject();
        private PrintOperationSettings m_oPrintOperationSettings = new PrintOperationSettings();
        private DisplaySettings m_oDisplaySettings = new DisplaySettings();
        private ExternalFileSettings m_oExternalFileSettings = new ExternalFileSettings();
        private OdbcSettings m_oOdbcSettings = new OdbcSettings();

        /// <summary>
        /// 入力オブジェクト
        /// </summary>
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Input.Data", Type = typeof(Input))]
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Input.Data", Type = typeof(Button))]
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Input.Data", Type = typeof(Image))]
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Input.Data", Type = typeof(Text))]
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Input.Data", Type = typeof(Line))]
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Input.Data", Type = typeof(Rectangle))]
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Input.Data", Type = typeof(Triangle))]
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Input.Data", Type = typeof(Circle))]
        public ArrayOfInputObject InputObjects
        {
            // The XmlArrayItem attributes above map each list element to one of eight input object
            // classes, naming the XML element after the element's runtime type.
            get { return m_oInputObjects; }
            set
            {
                // Reference comparison: reassigning the same list instance raises no notification,
                // and changes made inside the list are not reported here.
                if (value != m_oInputObjects)
                {
                    m_oInputObjects = value;
                    NotifyPropertyChanged("InputObjects");
                }
            }
        }

        /// <summary>
        /// 印刷時の設定
        /// </summary>
        public PrintOperationSettings PrintOperationSettings
        {
            get { return m_oPrintOperationSettings; }
            set
            {
                if (value != m_oPrintOperationSettings)
                {
                    m_oPrintOperationSettings = value;
                    NotifyPropertyChanged("PrintOperationSettings");
                }
            }
        }

        /// <summary>
        /// 入力画面の表示設定
        /// </summary>
        public DisplaySettings DisplaySettings
        {
            get { return m_oDisplaySettings; }
            set
            {
                if (value != m_oDisplaySettings)
                {
                    m_oDisplaySettings = value;
                    NotifyPropertyChanged("DisplaySettings");
                }
            }
        }

        /// <summary>
        /// 外部ファイルの設定
        /// </summary>
        public ExternalFileSettings ExternalFileSettings
        {
            get { return m_oExternalFileSettings; }
            set
            {
                if (value != m_oExternalFileSettings)
                {
                    m_oExternalFileSettings = value;
                    NotifyPropertyChanged("ExternalFileSettings");
                }
            }
        }

        /// <summary>
        /// ODBC の設定
        /// </summary>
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

        /// <summary>
        /// 各設定も複製したコピーを返します。null の設定は null のまま。
        /// </summary>
        public override object Clone()
        {
            // Builds the copy by setting the private fields directly, so no change notifications
            // fire on the new object. Each part is copied through its own Clone, and a null part
            // stays null. The `as` casts also give null if a part's Clone returns an object of
            // another type.
            return new InputSettings
            {
                m_oInputObjects = this.InputObjects != null ? this.InputObjects.Clone() as ArrayOfInputObject : null,
                m_oPrintOperationSettings = this.PrintOperationSettings != null ? this.PrintOperationSettings.Clone() as PrintOperationSettings : null,
                m_oDisplaySettings = this.DisplaySettings != null ? this.DisplaySettings.Clone() as DisplaySettings : null,
                m_oExternalFileSettings = this.ExternalFileSettings != null ? this.ExternalFileSettings.Clone() as ExternalFileSettings : null,
                m_oOdbcSettings = this.OdbcSettings != null ? this.OdbcSettings.Clone() as OdbcSettings : null
            };
        }
    }
}
