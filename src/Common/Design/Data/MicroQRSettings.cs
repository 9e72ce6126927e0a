/*
 * Holds micro QR code settings (error correction level, cell size and version) on top of the
 * shared QR base, raising a change notification whenever a value actually changes. Defaults come
 * from the nested Const class. The density-based constructor, also reached through GetDefaultData,
 * picks a starting cell size for the known barcode densities, and Clone copies values directly
 * into a fresh instance.
 */
using System.Xml.Serialization;
using Serializable = System.SerializableAttribute;

using TELRIVIA.MLV5.Common.Design.Data.Base;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// 微小QRコード設定情報
	/// </summary>
    [Serializable()]
	public class MicroQRSettings : BaseQRSettings
	{
		/// <summary>
		/// 定数
		/// </summary>
		public class Const
		{
			/// <summary>
			/// バーコード密度
			/// </summary>
			internal const int Density8 = 8;
			internal const int Density12 = 12;
			internal const int Density24 = 24;

			public struct CellSize
			{
				/// <summary>
				/// Declared range for CellSize; the setter itself does not enforce it.
				/// </summary>
				public const int Min = 1;
				public const int Max = 99;
				internal const int Default = 1;
			}
			/// <summary>
			/// 微小QRコード誤り訂正レベル
			/// </summary>
			internal struct MicroQRErrorCorrectionLevel
			{
				/// <summary>
				/// デフォルト値
				/// </summary>
				internal const EnumMicroQRErrorCorrectionLevel Default = EnumMicroQRErrorCorrectionLevel.L_7;
			}
			internal struct Version
			{
				/// <summary>
				/// デフォルト値
				/// </summary>
				internal const EnumMicroVersion Default = EnumMicroVersion.Auto;
			} 
		}

		/// <summary>
		/// 微小QRコード誤り訂正レベル
		/// </summary>
		public EnumMicroQRErrorCorrectionLevel ErrorCorrectionLevel
		{
			get { return this.m_eErrorCorrectionLevel; }
			set
			{
				if (value != this.m_eErrorCorrectionLevel)
				{
					this.m_eErrorCorrectionLevel = value;
					NotifyPropertyChanged("ErrorCorrectionLevel");
				}
			}
		}
		private EnumMicroQRErrorCorrectionLevel m_eErrorCorrectionLevel;

		/// <summary>
		/// セルサイズ
		/// </summary>
		public int CellSize
		{
			get { return this.m_nCellSize; }
			set
			{
				if (value != this.m_nCellSize)
				{
					this.m_nCellSize = value;
					NotifyPropertyChanged("CellSize");
				}
			}
		}
		private int m_nCellSize;

		/// <summary>
		/// バージョン
		/// </summary>
		public EnumMicroVersion Version
		{
			get { return this.m_eVersion; }
			set
			{
				if (value != this.m_eVersion)
				{
					this.m_eVersion = value;
					NotifyPropertyChanged("Version");
				}
			}
		}
		private EnumMicroVersion m_eVersion;

		/// <summary>
		/// デフォルト値を取得
		/// </summary>
		/// <param name="nDensity">バーコード密度</param>
		/// <returns>微小QRコード設定情報</returns>
		public static MicroQRSettings GetDefaultData(int nDensity)
		{
			return new MicroQRSettings(nDensity);
		}

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public MicroQRSettings()
		{
			this.m_eErrorCorrectionLevel = Const.MicroQRErrorCorrectionLevel.Default;
			this.m_eVersion = Const.Version.Default;
            this.m_nCellSize = 1;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="nDensity">バーコード密度</param>
		public MicroQRSettings(int nDensity)
		{
            this.m_eErrorCorrectionLevel = Const.MicroQRErrorCorrectionLevel.Default;
			this.m_eVersion = Const.Version.Default;
			// Densities 8 and 12 start with cell size 2, and 24 starts with 4. Any other density
			// matches no case, leaving m_nCellSize at the int default 0 rather than the 1 set by
			// the parameterless constructor.
			switch (nDensity)
			{
				case Const.Density8:
                    {
                        this.m_nCellSize = 2;
                        break;
                    }
				case Const.Density12:
                    {
                        this.m_nCellSize = 2;
                        break;
                    }
				case Const.Density24:
                    {
                        this.m_nCellSize = 4;
                        break;
                    }
			}
		}
		public override object Clone()
		{
			// Builds from the parameterless constructor and writes the five values, including the
			// inherited input mode and data encoding, straight into fields, so the copy raises no
			// notifications; base Clone is not called.
			MicroQRSettings oReturn = new MicroQRSettings();
			oReturn.m_eErrorCorrectionLevel = this.ErrorCorrectionLevel;
			oReturn.m_nCellSize = this.CellSize;
			oReturn.m_eInputMode = this.InputMode;
			oReturn.m_eDataEncoding = this.DataEncoding;
			oReturn.m_eVersion = this.Version;
			return oReturn;
		}
    }
}
