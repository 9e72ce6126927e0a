/*
 * Extends the shared QR model settings with a version choice, a separator between the encrypted
 * and plain parts of the data, and the encryption key. The constructor sets the version to Auto.
 * Clone adds these three fields to the copy made by the base class.
 */
using TELRIVIA.MLV5.Common.Design.Data.Base;
using System;

namespace TELRIVIA.MLV5.Common.Design.Data
{
    /// <summary>
    /// セキュリティーＱＲの設定。
    /// データは区切り文字の前が暗号化部、後が非暗号化部です。
    /// </summary>
    [Serializable]
    public class SecurityQRSettings : BaseQRModelSettings
    {
        #region Initialize

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SecurityQRSettings()
        {
            // Version is set explicitly to Auto rather than left at the enum's zero value.
            m_eVersion = EnumVersion.Auto;
        }

        private EnumVersion m_eVersion;

        private string m_sSeparatorSymbol = string.Empty;

        private string m_sEncryptionKey = string.Empty;

        #endregion

        #region Properties

        /// <summary>
        /// バージョン
        /// </summary>
        public EnumVersion Version { get { return m_eVersion; } set { if (value != m_eVersion) { m_eVersion = value; NotifyPropertyChanged("Version"); } } }

        /// <summary>
        /// 暗号化部と非暗号化部の区切り文字
        /// </summary>
        public string SeparatorSymbol { get { return m_sSeparatorSymbol; } set { if (value != m_sSeparatorSymbol) { m_sSeparatorSymbol = value; NotifyPropertyChanged("SeparatorSymbol"); } } }

        /// <summary>
        /// 暗号キー（16桁の16進数）
        /// </summary>
        public string EncryptionKey { get { return m_sEncryptionKey; } set { if (value != m_sEncryptionKey) { m_sEncryptionKey = value; NotifyPropertyChanged("EncryptionKey"); } } }

        #endregion

        #region 基本操作

        public override object Clone()
        {
            // The base clone supplies the inherited settings. Only the fields declared here are
            // copied afterwards, directly, so no notifications fire.
            SecurityQRSettings c = base.Clone() as SecurityQRSettings;
            c.m_eVersion = this.Version;
            c.m_sSeparatorSymbol = this.SeparatorSymbol;
            c.m_sEncryptionKey = this.EncryptionKey;
            return c;
        }

        #endregion
    }
}
