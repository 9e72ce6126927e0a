/*
 * Groups the print, error, header/tail and other settings used when printing. Each part starts as
 * a new instance, and each setter notifies only when the reference changes. CanMultiple decides
 * from the sorting mark cut type alone whether the settings can be used as-is for multi-up
 * printing. Clone copies each part through its own Clone and assigns the copies through the
 * setters.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 印刷操作設定
    /// </summary>
    [Serializable()]
    public class PrintOperationSettings : MLDataBase
    {
        /// <summary>
        /// 印刷設定
        /// </summary>
        private PrintSettings m_oPrintSettings = new PrintSettings();

        /// <summary>
        /// エラー設定
        /// </summary>
        private ErrorSettings m_oErrorSettings = new ErrorSettings();

        /// <summary>
        /// ヘッダー・テール設定
        /// </summary>
        private HeaderTailSettings m_oHeaderTailSettings = new HeaderTailSettings();

        /// <summary>
        /// その他設定
        /// </summary>
        private OtherSettings m_oOtherSettings = new OtherSettings();

        /// <summary>
        /// 印刷設定を取得または設定する値
        /// </summary>
        public PrintSettings PrintSettings
        {
            get
            {
                return m_oPrintSettings;
            }
            set
            {
                if (value != m_oPrintSettings)
                {
                    m_oPrintSettings = value;
                    NotifyPropertyChanged("PrintSettings");
                }
            }
        }

        /// <summary>
        /// エラー設定を取得または設定する値
        /// </summary>
        public ErrorSettings ErrorSettings
        {
            get
            {
                return m_oErrorSettings;
            }
            set
            {
                if (value != m_oErrorSettings)
                {
                    m_oErrorSettings = value;
                    NotifyPropertyChanged("ErrorSettings");
                }
            }
        }

        /// <summary>
        /// ヘッダー・テール設定を取得または設定する値
        /// </summary>
        public HeaderTailSettings HeaderTailSettings
        {
            get
            {
                return m_oHeaderTailSettings;
            }
            set
            {
                if (value != m_oHeaderTailSettings)
                {
                    m_oHeaderTailSettings = value;
                    NotifyPropertyChanged("HeaderTailSettings");
                }
            }
        }

        /// <summary>
        /// その他設定を取得または設定する値
        /// </summary>
        public OtherSettings OtherSettings
        {
            get
            {
                return m_oOtherSettings;
            }
            set
            {
                if (value != m_oOtherSettings)
                {
                    m_oOtherSettings = value;
                    NotifyPropertyChanged("OtherSettings");
                }
            }
        }

        /// <summary>
        /// 複数面付け（多面）の印刷でそのまま使える設定か。
        /// ソーティングマークの裁断は、なしとプリンター設定の場合だけ使えます。
        /// </summary>
        /// <returns>使える場合はtrue</returns>
        public bool CanMultiple()
        {
            // Returns true only for Disable or Printer; any other timing, such as Row, Page or
            // Job, gives false. PrintSettings must not be null here.
            return m_oPrintSettings.SortingMarkCutType == EnumSortingMarkCutType.Disable
                || m_oPrintSettings.SortingMarkCutType == EnumSortingMarkCutType.Printer;
        }

        /// <summary>
        /// オブジェクトの複製を作成します。
        /// </summary>
        /// <returns>複製したオブジェクト</returns>
        public override object Clone()
        {
            // There are no null checks, so every part must be non-null or a NullReferenceException
            // is thrown. Assigning through the setters replaces the default instances and
            // therefore raises a change notification on the copy for each part.
            PrintOperationSettings oItem = new PrintOperationSettings()
            {
                PrintSettings = this.PrintSettings.Clone() as PrintSettings,
                ErrorSettings = this.ErrorSettings.Clone() as ErrorSettings,
                HeaderTailSettings = this.HeaderTailSettings.Clone() as HeaderTailSettings,
                OtherSettings = this.OtherSettings.Clone() as OtherSettings
            };
            return oItem;
        }
    }
}
