/*
 * Holds the MaxiCode mode together with the service class, country code and postal code used in
 * the delivery mode. Each setter raises a change notification only when the value actually
 * differs, and Clone copies all four fields straight into a new instance.
 */
using System;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// マキシコードの設定
	/// </summary>
	[Serializable]
	public class MAXICodeSettings : MLDataBase
	{
		#region フィールド

		private EnumMAXICodeMode m_eMode = EnumMAXICodeMode.Standard;
		/// <summary>
		/// Defaults are Standard mode, service class 1 and country code 1, both at the bottom of
		/// the 1 to 999 range, and an empty postal code.
		/// </summary>
		private int m_nServiceClass = 1;
		private int m_nCountryCode = 1;
		private string m_sPostCode = string.Empty;

		#endregion

		#region プロパティ

		/// <summary>モード</summary>
		public EnumMAXICodeMode Mode
		{
			get { return m_eMode; }
			set
			{
				if (value != m_eMode)
				{
					m_eMode = value;
					NotifyPropertyChanged("Mode");
				}
			}
		}

		/// <summary>サービスクラス（配送モード、1～999）</summary>
		public int ServiceClass
		{
			get { return m_nServiceClass; }
			set
			{
				if (value != m_nServiceClass)
				{
					m_nServiceClass = value;
					NotifyPropertyChanged("ServiceClass");
				}
			}
		}

		/// <summary>国コード（配送モード、1～999）</summary>
		public int CountryCode
		{
			get { return m_nCountryCode; }
			set
			{
				if (value != m_nCountryCode)
				{
					m_nCountryCode = value;
					NotifyPropertyChanged("CountryCode");
				}
			}
		}

		/// <summary>郵便番号（配送モード）</summary>
		public string PostCode
		{
			get { return m_sPostCode; }
			set
			{
				if (value != m_sPostCode)
				{
					m_sPostCode = value;
					NotifyPropertyChanged("PostCode");
				}
			}
		}

		#endregion

		#region メソッド

		/// <summary>
		/// 値が同じコピーを作成します（変更通知は発生しません）。
		/// </summary>
		public override object Clone()
		{
			MAXICodeSettings oClone = new MAXICodeSettings();
			oClone.m_eMode = this.Mode;
			oClone.m_nServiceClass = this.ServiceClass;
			oClone.m_nCountryCode = this.CountryCode;
			oClone.m_sPostCode = this.PostCode;
			return oClone;
		}

		/// <summary>
		/// 初期値の設定を作成します。
		/// </summary>
		public static MAXICodeSettings GetDefaultData()
		{
			// Gives the same result as the parameterless constructor, because the field
			// initializers supply every default.
			return new MAXICodeSettings();
		}

		#endregion
	}
}
