using TELRIVIA.MLV5.Common;
using TELRIVIA.MLV5.Common.Component;

namespace TELRIVIA.MLPreviewComponent.Settings
{
    /// <summary>
    /// MLPreviewComponentの設定を行うクラス
    /// </summary>
    public class MLPreviewComponentSettings : MLComponentSettingsBase
    {
        #region コンストラクタ

        /// <summary>
        /// デフォルトのコンストラクタ
        /// </summary>
        public MLPreviewComponentSettings()
            : base()
        {
        }
        #endregion
    }
}
