/*
 * Settings for a QR model-two code that add a version choice, defaulting to Auto, on top of the
 * shared QR settings base. The density constructor hands its value to the base, and GetDefaultData
 * is a thin factory around it. Clone extends the base copy with the version.
 */
using TELRIVIA.MLV5.Common.Design.Data.Base;
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Design.Data
{
    [Serializable]
    public class QRModelTwoSettings : BaseQRModelSettings
    {
        public class ConstQRModelTwo
        {
            /// <summary>
            /// Version
            /// </summary>
            internal struct Version { internal const EnumVersion Default = EnumVersion.Auto; }
        }

        #region Initialize

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public QRModelTwoSettings()
        {
            m_eVersion = EnumVersion.Auto;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public QRModelTwoSettings(int nDensity) : base(nDensity)
        {
            m_eVersion = EnumVersion.Auto;
        }

        private EnumVersion m_eVersion;

        #endregion

        #region Properties

        /// <summary>
        /// Unlike the setters in GeneratedCommand, this one notifies only when the version actually
        /// changes.
        /// </summary>
        public EnumVersion Version { get { return m_eVersion; } set { if (value != m_eVersion) { m_eVersion = value; NotifyPropertyChanged("Version"); } } }

        #endregion

        #region 基本操作

        public static QRModelTwoSettings GetDefaultData(int nDensity)
        {
            QRModelTwoSettings oData = new QRModelTwoSettings(nDensity);
            return oData;
        }

        public override object Clone()
        {
            QRModelTwoSettings c = base.Clone() as QRModelTwoSettings;
            // Writes the field directly, so the copy raises no Version notification; every other
            // value comes from the base clone.
            c.m_eVersion = this.Version;
            return c;
        }


        #endregion
    }
}
