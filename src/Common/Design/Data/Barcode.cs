/*
 * Holds the settings of a barcode object on a label design: its symbology, whether its data is
 * fixed text or a variable reference, the check digit and start/stop codes, the bar geometry in
 * dots and the human-readable text options. Each public setter stores a value and raises a change
 * notification only when the new value differs, so bound views refresh only on real edits. The
 * read-only overrides derive the data reference kind from DataType, VariableReference and
 * VariableNumber, and the global-reference and form overlay flags are built on that result. Clone
 * copies every field and duplicates the nested settings objects, while GetCdStartStopLength counts
 * the extra bytes that the check digit and start/stop codes add.
 */
using System;
using System.Xml.Serialization;
using System.Text;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Print;
using TELRIVIA.MLV5.Common.Variable.Data;
using EnumVariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// バーコード
	/// </summary>
	[Serializable]
	public class Barcode : DesignObject
	{
		#region フィールド

		private EnumSymbolTypes m_eBarcodeType;
		private EnumDataType m_eDataType;
		/// <summary>
		/// Fixed data text; starts as an empty string rather than null.
		/// </summary>
		private string m_sPasteData = string.Empty;
		private EnumVariableReference m_eVariableReference;
		/// <summary>
		/// Created up front so a new barcode already has a VariableNumber; DataReferenceType and
		/// Clone still check for null because the setter accepts null.
		/// </summary>
		private VariableNumber m_oVariableNumber = new VariableNumber();
		private string m_sVariablePrefix = string.Empty;
		private string m_sVariableSuffix = string.Empty;
		private bool m_bIsRemoveTrailingSpaces;
		private EnumCheckDigitType m_eCheckDigitType;
		/// <summary>
		/// Has no initializer and stays null until assigned, and while it is null
		/// GetCdStartStopLength returns 0 even when a check digit type is chosen.
		/// </summary>
		private CdAutomaticSettings m_oCdAutomaticSettings;
		private string m_sStartChar = string.Empty;
		private string m_sStopChar = string.Empty;
		private EnumCharSet m_eCharSet;
		/// <summary>
		/// Defaults to 1, while the bar height and the bar and space widths start at 0.
		/// </summary>
		private int m_nMagnification = 1;
		private int m_nBarHeight;
		private EnumBarRatio m_eBarRatio;
		private int m_nNarrowBar;
		private int m_nNarrowSpace;
		private int m_nWideBar;
		private int m_nWideSpace;
		private int m_nSegment;
		private EnumAddCharDescription m_eAddCharDescription;
		/// <summary>
		/// Both description settings objects start non-null, and Clone gives the copy its own
		/// instances of them.
		/// </summary>
		private CharDescriptionFontSettings m_oCharDescriptionFontSettings = new CharDescriptionFontSettings();
		private CharDescriptionTypeSettings m_oCharDescriptionTypeSettings = new CharDescriptionTypeSettings();
		private bool m_bIsAddAnnotationWithProgram;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Barcode()
			: base(EnumObjectType.Barcode)
		{
		}

		#endregion

		#region プロパティ

		/// <summary>バーコードの種類</summary>
		public EnumSymbolTypes BarcodeType
		{
			get { return m_eBarcodeType; }
			set
			{
				// Assigning the current value does nothing and raises no PropertyChanged event;
				// every property below follows the same pattern.
				if (value != m_eBarcodeType)
				{
					m_eBarcodeType = value;
					NotifyPropertyChanged("BarcodeType");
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
				// String comparison is by value, so assigning equal text held in a different
				// string instance raises no notification.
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

		/// <summary>チェックデジットの種類</summary>
		public EnumCheckDigitType CheckDigitType
		{
			get { return m_eCheckDigitType; }
			set
			{
				if (value != m_eCheckDigitType)
				{
					m_eCheckDigitType = value;
					NotifyPropertyChanged("CheckDigitType");
				}
			}
		}

		/// <summary>チェックデジット自動計算の設定</summary>
		public CdAutomaticSettings CdAutomaticSettings
		{
			get { return m_oCdAutomaticSettings; }
			set
			{
				if (value != m_oCdAutomaticSettings)
				{
					m_oCdAutomaticSettings = value;
					NotifyPropertyChanged("CdAutomaticSettings");
				}
			}
		}

		/// <summary>スタートコード</summary>
		public string StartChar
		{
			get { return m_sStartChar; }
			set
			{
				if (value != m_sStartChar)
				{
					m_sStartChar = value;
					NotifyPropertyChanged("StartChar");
				}
			}
		}

		/// <summary>ストップコード</summary>
		public string StopChar
		{
			get { return m_sStopChar; }
			set
			{
				if (value != m_sStopChar)
				{
					m_sStopChar = value;
					NotifyPropertyChanged("StopChar");
				}
			}
		}

		/// <summary>コード128 の開始キャラクタセット</summary>
		public EnumCharSet CharSet
		{
			get { return m_eCharSet; }
			set
			{
				if (value != m_eCharSet)
				{
					m_eCharSet = value;
					NotifyPropertyChanged("CharSet");
				}
			}
		}

		/// <summary>細バー幅の倍率[dot]</summary>
		public int Magnification
		{
			get { return m_nMagnification; }
			set
			{
				if (value != m_nMagnification)
				{
					m_nMagnification = value;
					NotifyPropertyChanged("Magnification");
				}
			}
		}

		/// <summary>バーの高さ[dot]</summary>
		public int BarHeight
		{
			get { return m_nBarHeight; }
			set
			{
				if (value != m_nBarHeight)
				{
					m_nBarHeight = value;
					NotifyPropertyChanged("BarHeight");
				}
			}
		}

		/// <summary>細バーと太バーの比</summary>
		public EnumBarRatio BarRatio
		{
			get { return m_eBarRatio; }
			set
			{
				if (value != m_eBarRatio)
				{
					m_eBarRatio = value;
					NotifyPropertyChanged("BarRatio");
				}
			}
		}

		/// <summary>細バー幅[dot]</summary>
		public int NarrowBar
		{
			get { return m_nNarrowBar; }
			set
			{
				if (value != m_nNarrowBar)
				{
					m_nNarrowBar = value;
					NotifyPropertyChanged("NarrowBar");
				}
			}
		}

		/// <summary>細スペース幅[dot]</summary>
		public int NarrowSpace
		{
			get { return m_nNarrowSpace; }
			set
			{
				if (value != m_nNarrowSpace)
				{
					m_nNarrowSpace = value;
					NotifyPropertyChanged("NarrowSpace");
				}
			}
		}

		/// <summary>太バー幅[dot]</summary>
		public int WideBar
		{
			get { return m_nWideBar; }
			set
			{
				if (value != m_nWideBar)
				{
					m_nWideBar = value;
					NotifyPropertyChanged("WideBar");
				}
			}
		}

		/// <summary>太スペース幅[dot]</summary>
		public int WideSpace
		{
			get { return m_nWideSpace; }
			set
			{
				if (value != m_nWideSpace)
				{
					m_nWideSpace = value;
					NotifyPropertyChanged("WideSpace");
				}
			}
		}

		/// <summary>セグメント数（GS1 DataBar Expanded Stacked）</summary>
		public int Segment
		{
			get { return m_nSegment; }
			set
			{
				if (value != m_nSegment)
				{
					m_nSegment = value;
					NotifyPropertyChanged("Segment");
				}
			}
		}

		/// <summary>解説文字の付け方</summary>
		public EnumAddCharDescription AddCharDescription
		{
			get { return m_eAddCharDescription; }
			set
			{
				if (value != m_eAddCharDescription)
				{
					m_eAddCharDescription = value;
					NotifyPropertyChanged("AddCharDescription");
				}
			}
		}

		/// <summary>解説文字のフォント設定</summary>
		public CharDescriptionFontSettings CharDescriptionFontSettings
		{
			get { return m_oCharDescriptionFontSettings; }
			set
			{
				if (value != m_oCharDescriptionFontSettings)
				{
					m_oCharDescriptionFontSettings = value;
					NotifyPropertyChanged("CharDescriptionFontSettings");
				}
			}
		}

		/// <summary>解説文字（プリンタの解説文字）の設定</summary>
		public CharDescriptionTypeSettings CharDescriptionTypeSettings
		{
			get { return m_oCharDescriptionTypeSettings; }
			set
			{
				if (value != m_oCharDescriptionTypeSettings)
				{
					m_oCharDescriptionTypeSettings = value;
					NotifyPropertyChanged("CharDescriptionTypeSettings");
				}
			}
		}

		/// <summary>解説文字をプログラムで付ける</summary>
		public bool IsAddAnnotationWithProgram
		{
			get { return m_bIsAddAnnotationWithProgram; }
			set
			{
				if (value != m_bIsAddAnnotationWithProgram)
				{
					m_bIsAddAnnotationWithProgram = value;
					NotifyPropertyChanged("IsAddAnnotationWithProgram");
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
				// Fixed paste data needs no variable, so it maps to Other before VariableNumber is
				// examined.
				if (this.DataType == EnumDataType.Paste)
				{
					return EnumDataReferenceType.Other;
				}
				// A variable reference counts as valid only when a VariableNumber exists and
				// reports IsValid; for example, Global with a null number yields GlobalInValid.
				bool bValid = this.VariableNumber != null && this.VariableNumber.IsValid;
				if (this.VariableReference == EnumVariableReference.Global)
				{
					return bValid ? EnumDataReferenceType.Global : EnumDataReferenceType.GlobalInValid;
				}
				// Any reference other than Global, valid or not, falls into the two local kinds.
				return bValid ? EnumDataReferenceType.Local : EnumDataReferenceType.LocalInValid;
			}
		}

		/// <summary>
		/// グローバル変数を参照しているか
		/// </summary>
		[XmlIgnore]
		public override bool HasGlobalDataReference
		{
			// Only a valid global reference counts here, not GlobalInValid; a global reference
			// reported by the base class also makes this true.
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
			// Only paste data printed with PrintMode Print qualifies; a variable barcode, or one
			// in any other print mode, returns false.
			get { return this.DataType == EnumDataType.Paste && this.PrintMode == EnumPrintMode.Print; }
		}
		#endregion

		#region メソッド

		/// <summary>
		/// 値が同じコピーを作成します（参照型の設定も複製します）。
		/// </summary>
		public override object Clone()
		{
			// base.Clone supplies the DesignObject state; the lines below assign this class's
			// fields directly, bypassing the setters, so the copy raises no notifications.
			Barcode oClone = (Barcode)base.Clone();
			oClone.m_eBarcodeType = this.m_eBarcodeType;
			oClone.m_eDataType = this.m_eDataType;
			oClone.m_sPasteData = this.m_sPasteData;
			oClone.m_eVariableReference = this.m_eVariableReference;
			// Nested settings are cloned so that the copy and the original can be edited
			// independently; a null stays null.
			oClone.m_oVariableNumber = this.m_oVariableNumber != null ? this.m_oVariableNumber.Clone() as VariableNumber : null;
			oClone.m_sVariablePrefix = this.m_sVariablePrefix;
			oClone.m_sVariableSuffix = this.m_sVariableSuffix;
			oClone.m_bIsRemoveTrailingSpaces = this.m_bIsRemoveTrailingSpaces;
			oClone.m_eCheckDigitType = this.m_eCheckDigitType;
			oClone.m_oCdAutomaticSettings = this.m_oCdAutomaticSettings != null ? this.m_oCdAutomaticSettings.Clone() as CdAutomaticSettings : null;
			oClone.m_sStartChar = this.m_sStartChar;
			oClone.m_sStopChar = this.m_sStopChar;
			oClone.m_eCharSet = this.m_eCharSet;
			oClone.m_nMagnification = this.m_nMagnification;
			oClone.m_nBarHeight = this.m_nBarHeight;
			oClone.m_eBarRatio = this.m_eBarRatio;
			oClone.m_nNarrowBar = this.m_nNarrowBar;
			oClone.m_nNarrowSpace = this.m_nNarrowSpace;
			oClone.m_nWideBar = this.m_nWideBar;
			oClone.m_nWideSpace = this.m_nWideSpace;
			oClone.m_nSegment = this.m_nSegment;
			oClone.m_eAddCharDescription = this.m_eAddCharDescription;
			oClone.m_oCharDescriptionFontSettings = this.m_oCharDescriptionFontSettings != null ? this.m_oCharDescriptionFontSettings.Clone() as CharDescriptionFontSettings : null;
			oClone.m_oCharDescriptionTypeSettings = this.m_oCharDescriptionTypeSettings != null ? this.m_oCharDescriptionTypeSettings.Clone() as CharDescriptionTypeSettings : null;
			oClone.m_bIsAddAnnotationWithProgram = this.m_bIsAddAnnotationWithProgram;
			return oClone;
		}

		/// <summary>
		/// 印字履歴に保存する文字列（印字データをプリンタのエンコードで表せる文字にしたもの）を取得します。
		/// </summary>
		/// <param name="value">印字データ</param>
		/// <param name="mlEncoding">プリンタのエンコード</param>
		public string GetPrintHistoryValue(string value, MLEncoding mlEncoding)
		{
			// The text is converted to bytes by the same routine used for printer commands and
			// then decoded with the printer encoding. The history therefore holds the text as read
			// back from those bytes, not the raw input.
			byte[] oBytes = CommandBuilder.GetByteData(value, mlEncoding.Encoding, false);
			return mlEncoding.Encoding.GetString(oBytes);
		}

		/// <summary>
		/// スタート・ストップコードを付けられるチェックデジットの種類か調べます。
		/// </summary>
		public bool CanStartStop()
		{
			// Start/stop codes are allowed only for the five CODABAR_NW7 types and CODE39_MOD43;
			// every other type, including None, returns false.
			switch (this.CheckDigitType)
			{
				case EnumCheckDigitType.CODABAR_NW7_7DR:
				case EnumCheckDigitType.CODABAR_NW7_7DSR:
				case EnumCheckDigitType.CODABAR_NW7_9DR:
				case EnumCheckDigitType.CODABAR_NW7_9DSR:
				case EnumCheckDigitType.CODABAR_NW7_MOD16:
				case EnumCheckDigitType.CODE39_MOD43:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// チェックデジット（1 桁）とスタート・ストップコードのバイト数の合計を取得します。
		/// </summary>
		/// <param name="oEncoding">文字列のエンコード</param>
		public int GetCdStartStopLength(Encoding oEncoding)
		{
			// With no check digit type, or with no CdAutomaticSettings object, nothing is added,
			// even when start and stop characters are set.
			if (this.CheckDigitType == EnumCheckDigitType.None || this.CdAutomaticSettings == null)
			{
				return 0;
			}
			// The check digit itself counts as one byte.
			int nLength = 1;
			// Start and stop characters are counted only for types that CanStartStop accepts; for
			// any other type they are ignored and the result stays 1.
			if (this.CanStartStop())
			{
				if (!string.IsNullOrEmpty(this.StartChar))
				{
					// The count is in bytes of the given encoding, not in characters, and an empty
					// code adds nothing. For example, CODE39_MOD43 with StartChar "*" and StopChar
					// "*" in a one-byte-per-character encoding gives 1 + 1 + 1 = 3.
					nLength += oEncoding.GetByteCount(this.StartChar);
				}
				if (!string.IsNullOrEmpty(this.StopChar))
				{
					nLength += oEncoding.GetByteCount(this.StopChar);
				}
			}
			return nLength;
		}

		#endregion
	}
}
