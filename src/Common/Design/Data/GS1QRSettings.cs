/*
 * Adds the QR model 2 version choice, Auto by default, to the shared QR settings for GS1 QR codes;
 * Clone lets the base build the copy and then copies the version on top.
 */
using System;
using TELRIVIA.MLV5.Common.Design.Data.Base;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// GS1 QRコードの設定
	/// </summary>
	[Serializable]
	public class GS1QRSettings : BaseQRModelSettings
	{
		private EnumVersion m_eVersion = EnumVersion.Auto;

		/// <summary>
		/// 型番
		/// </summary>
		public EnumVersion Version
		{
			get { return m_eVersion; }
			set
			{
				if (value != m_eVersion)
				{
					m_eVersion = value;
					NotifyPropertyChanged("Version");
				}
			}
		}

		/// <summary>
		/// 型番も複製したコピーを返します（基本部分は BaseQRModelSettings が実行時の型で作成）。
		/// </summary>
		public override object Clone()
		{
			GS1QRSettings oClone = base.Clone() as GS1QRSettings;
			oClone.m_eVersion = this.Version;
			return oClone;
		}
	}
}
