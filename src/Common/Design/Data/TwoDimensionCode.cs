/*
 * Holds the design settings of a two-dimensional code object: whether its data is pasted text or a
 * variable, which variable to use and what prefix and suffix go around it, and a per-symbol
 * settings object that XML serialization can write as any of ten listed settings types. Every
 * setter stores the new value and calls NotifyPropertyChanged only when it differs from the stored
 * one. The overridden read-only properties work out the data reference state and which setting
 * panels and placements apply, using DataType, VariableReference, VariableNumber and PrintMode.
 * Clone fills the base clone's fields, duplicating the variable number and any cloneable settings
 * object.
 */
using System;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Print;
using TELRIVIA.MLV5.Common.Variable.Data;
using EnumVariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// 2次元コード
	/// </summary>
	[Serializable]
	public class TwoDimensionCode : DesignObject
	{
		#region フィールド

		private EnumSymbolTypes m_eTwoDimensionCodeType;
		private EnumDataType m_eDataType;
		private string m_sPasteData = string.Empty;
		private EnumVariableReference m_eVariableReference;
		/// <summary>
		/// Starts as a new VariableNumber, so DataReferenceType sees null only if a caller assigns
		/// null.
		/// </summary>
		private VariableNumber m_oVariableNumber = new VariableNumber();
		private string m_sVariablePrefix = string.Empty;
		private string m_sVariableSuffix = string.Empty;
		private bool m_bIsRemoveTrailingSpaces;
		/// <summary>
		/// Typed as object so one property can carry any of the settings classes listed on
		/// TwoDimensionCodeSettings; XmlSerializer picks the element type from those XmlElement
		/// attributes.
		/// </summary>
		private object m_oTwoDimensionCodeSettings;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TwoDimensionCode()
			: base(EnumObjectType.TwoDimensionCode)
		{
		}

		#endregion

		#region プロパティ

		/// <summary>2次元コードの種類</summary>
		public EnumSymbolTypes TwoDimensionCodeType
		{
			get { return m_eTwoDimensionCodeType; }
			set
			{
				// Guard used by every setter in this class: assigning the current value raises no
				// notification.
				if (value != m_eTwoDimensionCodeType)
				{
					m_eTwoDimensionCodeType = value;
					NotifyPropertyChanged("TwoDimensionCodeType");
				}
			}
		}

		/// <summary>データの種類</summary>
		public EnumDataType DataType
		{
			get { return m_eDataType; }
			set
			{
				if (value != m_eDataType)
				{
					m_eDataType = value;
					NotifyPropertyChanged("DataType");
				}
			}
		}

		/// <summary>貼付けデータ</summary>
		public string PasteData
		{
			get { return m_sPasteData; }
			set
			{
				if (value != m_sPasteData)
				{
					m_sPasteData = value;
					NotifyPropertyChanged("PasteData");
				}
			}
		}

		/// <summary>変数の参照先</summary>
		public EnumVariableReference VariableReference
		{
			get { return m_eVariableReference; }
			set
			{
				if (value != m_eVariableReference)
				{
					m_eVariableReference = value;
					NotifyPropertyChanged("VariableReference");
				}
			}
		}

		/// <summary>変数番号</summary>
		public VariableNumber VariableNumber
		{
			get { return m_oVariableNumber; }
			set
			{
				if (value != m_oVariableNumber)
				{
					m_oVariableNumber = value;
					NotifyPropertyChanged("VariableNumber");
				}
			}
		}

		/// <summary>変数の前に付ける文字列</summary>
		public string VariablePrefix
		{
			get { return m_sVariablePrefix; }
			set
			{
				if (value != m_sVariablePrefix)
				{
					m_sVariablePrefix = value;
					NotifyPropertyChanged("VariablePrefix");
				}
			}
		}

		/// <summary>変数の後に付ける文字列</summary>
		public string VariableSuffix
		{
			get { return m_sVariableSuffix; }
			set
			{
				if (value != m_sVariableSuffix)
				{
					m_sVariableSuffix = value;
					NotifyPropertyChanged("VariableSuffix");
				}
			}
		}

		/// <summary>可変長のとき末尾の空白を削除する</summary>
		public bool IsRemoveTrailingSpaces
		{
			get { return m_bIsRemoveTrailingSpaces; }
			set
			{
				if (value != m_bIsRemoveTrailingSpaces)
				{
					m_bIsRemoveTrailingSpaces = value;
					NotifyPropertyChanged("IsRemoveTrailingSpaces");
				}
			}
		}

		/// <summary>2次元コードの種類ごとの設定</summary>
		[XmlElement(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(QRModelOneSettings))]
		[XmlElement(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(QRModelTwoSettings))]
		[XmlElement(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(MicroQRSettings))]
		[XmlElement(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(SecurityQRSettings))]
		[XmlElement(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(GS1QRSettings))]
		[XmlElement(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(PDF417Settings))]
		[XmlElement(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(MicroPDFSettings))]
		[XmlElement(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(MAXICodeSettings))]
		[XmlElement(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(DataMatrixECC200Settings))]
		[XmlElement(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(GS1DataMatrixSettings))]
		public object TwoDimensionCodeSettings
		{
			get { return m_oTwoDimensionCodeSettings; }
			set
			{
				// For an object-typed property `!=` compares references, so assigning an equal but
				// distinct settings instance still notifies.
				if (value != m_oTwoDimensionCodeSettings)
				{
					m_oTwoDimensionCodeSettings = value;
					NotifyPropertyChanged("TwoDimensionCodeSettings");
				}
			}
		}


		/// <summary>
		/// 履歴保存の設定を表示するか（印字データの履歴を保存できる）
		/// </summary>
		[XmlIgnore]
		public override bool IsVisibleHistorySaveSetting
		{
			get { return true; }
		}

		/// <summary>
		/// データ参照種別（貼付けは Other、変数は参照先と変数番号の有効性で決まる）
		/// </summary>
		[XmlIgnore]
		public override EnumDataReferenceType DataReferenceType
		{
			get
			{
				// Pasted data never refers to a variable, so VariableReference and VariableNumber
				// are ignored in this case.
				if (this.DataType == EnumDataType.Paste)
				{
					return EnumDataReferenceType.Other;
				}
				// A null or invalid variable number gives an InValid result; e.g. Global with
				// IsValid false gives GlobalInValid, while Local with a valid number gives Local.
				bool bValid = this.VariableNumber != null && this.VariableNumber.IsValid;
				if (this.VariableReference == EnumVariableReference.Global)
				{
					return bValid ? EnumDataReferenceType.Global : EnumDataReferenceType.GlobalInValid;
				}
				// Any reference other than Global falls through to the Local results.
				return bValid ? EnumDataReferenceType.Local : EnumDataReferenceType.LocalInValid;
			}
		}

		/// <summary>
		/// グローバル変数を参照しているか
		/// </summary>
		[XmlIgnore]
		public override bool HasGlobalDataReference
		{
			// Only a valid global reference counts here; GlobalInValid does not, though the base
			// class may still report a global reference of its own.
			get { return this.DataReferenceType == EnumDataReferenceType.Global || base.HasGlobalDataReference; }
		}


		/// <summary>
		/// コンパクト設定が可能か
		/// </summary>
		[XmlIgnore]
		public override bool CanCompactSetting
		{
			get { return true; }
		}

		/// <summary>
		/// 基本設定が可能か
		/// </summary>
		[XmlIgnore]
		public override bool CanBasicSetting
		{
			get { return true; }
		}

		/// <summary>
		/// 帳票マスク（フォームオーバーレイ）に配置できるか（固定データを常に印字する場合のみ）
		/// </summary>
		[XmlIgnore]
		public override bool CanFormOverLay
		{
			// True only for pasted data with PrintMode Print; variable data or any other print
			// mode keeps the object off the form overlay.
			get { return this.DataType == EnumDataType.Paste && this.PrintMode == EnumPrintMode.Print; }
		}
		#endregion

		#region メソッド

		/// <summary>
		/// 値が同じコピーを作成します（参照型の設定も複製します）。
		/// </summary>
		public override object Clone()
		{
			// The base clone supplies the instance; the fields below are then set directly, so the
			// clone raises no change notifications.
			TwoDimensionCode oClone = (TwoDimensionCode)base.Clone();
			oClone.m_eTwoDimensionCodeType = this.m_eTwoDimensionCodeType;
			oClone.m_eDataType = this.m_eDataType;
			oClone.m_sPasteData = this.m_sPasteData;
			oClone.m_eVariableReference = this.m_eVariableReference;
			// The variable number is cloned so edits to the copy do not reach the original; if its
			// Clone does not return a VariableNumber, the `as` cast leaves the field null.
			oClone.m_oVariableNumber = this.m_oVariableNumber != null ? this.m_oVariableNumber.Clone() as VariableNumber : null;
			oClone.m_sVariablePrefix = this.m_sVariablePrefix;
			oClone.m_sVariableSuffix = this.m_sVariableSuffix;
			oClone.m_bIsRemoveTrailingSpaces = this.m_bIsRemoveTrailingSpaces;
			// Settings that implement ICloneable are duplicated; any other settings object is
			// shared by reference between original and clone.
			ICloneable oSettings = this.TwoDimensionCodeSettings as ICloneable;
			oClone.m_oTwoDimensionCodeSettings = oSettings != null ? oSettings.Clone() : this.TwoDimensionCodeSettings;
			return oClone;
		}

		/// <summary>
		/// 印字履歴に保存する文字列（印字データをプリンタのエンコードで表せる文字にしたもの）を取得します。
		/// </summary>
		/// <param name="value">印字データ</param>
		/// <param name="mlEncoding">プリンタのエンコード</param>
		public string GetPrintHistoryValue(string value, MLEncoding mlEncoding)
		{
			// Encodes the value with the printer's Encoding through CommandBuilder and decodes the
			// bytes back, so the history holds the text as those bytes decode in that encoding
			// rather than the raw input; a null mlEncoding throws when its Encoding is read.
			byte[] oBytes = CommandBuilder.GetByteData(value, mlEncoding.Encoding, false);
			return mlEncoding.Encoding.GetString(oBytes);
		}

		#endregion
	}
}
