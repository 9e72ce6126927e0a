/*
 * Adds a Model 1 version setting to the shared QR model settings. The version starts as Auto in
 * both constructors and raises PropertyChanged only when it really changes. Clone lets the base
 * copy the shared fields into an instance of this type, then copies the version.
 */
using System;




using TELRIVIA.MLV5.Common.Design.Data.Base;


namespace TELRIVIA.MLV5.Common.Design.Data
{
    [Serializable]
    public class QRModelOneSettings : BaseQRModelSettings
    {
        /// <summary>
        /// モデル
        /// </summary>
        private EnumModel1Version m_eVersion;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public QRModelOneSettings()
        {
            m_eVersion = ConstQRModelOne.Version.Default;
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nDensity"></param>
        public QRModelOneSettings(Int32 nDensity)
        {
            // Neither constructor uses nDensity to set the version, and both start at Auto.
            m_eVersion = ConstQRModelOne.Version.Default;
        }

        #region プロパティ

        /// <summary>
        /// モデルサイズ
        /// </summary>
        public EnumModel1Version Version
        {
            get { return m_eVersion; }
            set
            {
                if (value != m_eVersion)
                {
                    m_eVersion = value;
                    // The property name passed here must match "Version" so that bound views see
                    // the change.
                    NotifyPropertyChanged("Version");
                }
            }
        }

        #endregion

        #region 定数クラス

        public class ConstQRModelOne
        {
            internal struct Version
            {
                internal const EnumModel1Version Default = EnumModel1Version.Auto;
            }
        }
        #endregion

        #region 静的メソッド

        /// <summary>
        /// Generate default data 
        /// </summary>
        /// <param name="nDensity"></param>
        /// <returns></returns>
        public static QRModelOneSettings GetDefaultData(Int32 nDensity)
        {
            // Gives the same result as calling the density constructor directly.
            return new QRModelOneSettings(nDensity);
        }
        #endregion

        #region オーバーライド/IClonable<BaseData> メンバ

        /// <summary>
        /// 属性の複製
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The cast succeeds because the base Clone creates the instance from GetType(), and
            // that instance has already received the shared QR fields.
            QRModelOneSettings oSettings = base.Clone() as QRModelOneSettings;
            oSettings.m_eVersion = this.Version;
            return oSettings;
        }


        #endregion
    }
}
