/*
 * Holds a composite symbol whose data has a one-dimensional part and a two-dimensional part, each
 * either paste text or its own variable reference, together with magnification, height and segment
 * count. Setters notify only on real changes. The preview text and bytes are split at the first
 * '|' into the two parts, and the global-reference check looks at both variable references when
 * DataType is Variable. Clone duplicates both variable numbers so that copies can be edited
 * independently.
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
	/// 合成シンボル（1次元部と2次元部。印字データは "1次元部|2次元部"）
	/// </summary>
	[Serializable]
	public class CompositeSymbol : DesignObject
	{
		#region フィールド

		private EnumSymbolTypes m_eCompositeType;
		private EnumDataType m_eDataType;
		private string m_sPasteData1 = string.Empty;
		private string m_sPasteData2 = string.Empty;
		private EnumVariableReference m_eVariableReference1;
		/// <summary>
		/// Both variable numbers start non-null, one per part; the setters accept null, which
		/// HasGlobalDataReference and Clone allow for.
		/// </summary>
		private VariableNumber m_oVariableNumber1 = new VariableNumber();
		private EnumVariableReference m_eVariableReference2;
		private VariableNumber m_oVariableNumber2 = new VariableNumber();
		private bool m_bIsRemoveTrailingSpaces;
		/// <summary>
		/// Magnification defaults to 1; the height and segment count start at 0.
		/// </summary>
		private int m_nMagnification = 1;
		private int m_nCompositeHeight;
		private int m_nSegment;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CompositeSymbol()
			: base(EnumObjectType.CompositeSymbol)
		{
		}

		#endregion

		#region プロパティ

		/// <summary>合成シンボルの種類</summary>
		public EnumSymbolTypes CompositeType
		{
			get { return m_eCompositeType; }
			set
			{
				// Assigning the current value does nothing; every setter below notifies only on a
				// real change.
				if (value != m_eCompositeType)
				{
					m_eCompositeType = value;
					NotifyPropertyChanged("CompositeType");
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

		/// <summary>貼付けデータ（1次元部）</summary>
		public string PasteData1
		{
			get { return m_sPasteData1; }
			set
			{
				if (value != m_sPasteData1)
				{
					m_sPasteData1 = value;
					NotifyPropertyChanged("PasteData1");
				}
			}
		}

		/// <summary>貼付けデータ（2次元部）</summary>
		public string PasteData2
		{
			get { return m_sPasteData2; }
			set
			{
				if (value != m_sPasteData2)
				{
					m_sPasteData2 = value;
					NotifyPropertyChanged("PasteData2");
				}
			}
		}

		/// <summary>1次元部の変数の参照先</summary>
		public EnumVariableReference VariableReference1
		{
			get { return m_eVariableReference1; }
			set
			{
				if (value != m_eVariableReference1)
				{
					m_eVariableReference1 = value;
					NotifyPropertyChanged("VariableReference1");
				}
			}
		}

		/// <summary>1次元部の変数番号</summary>
		public VariableNumber VariableNumber1
		{
			get { return m_oVariableNumber1; }
			set
			{
				if (value != m_oVariableNumber1)
				{
					m_oVariableNumber1 = value;
					NotifyPropertyChanged("VariableNumber1");
				}
			}
		}

		/// <summary>2次元部の変数の参照先</summary>
		public EnumVariableReference VariableReference2
		{
			get { return m_eVariableReference2; }
			set
			{
				if (value != m_eVariableReference2)
				{
					m_eVariableReference2 = value;
					NotifyPropertyChanged("VariableReference2");
				}
			}
		}

		/// <summary>2次元部の変数番号</summary>
		public VariableNumber VariableNumber2
		{
			get { return m_oVariableNumber2; }
			set
			{
				if (value != m_oVariableNumber2)
				{
					m_oVariableNumber2 = value;
					NotifyPropertyChanged("VariableNumber2");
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

		/// <summary>1次元部のバーの高さ[dot]</summary>
		public int CompositeHeight
		{
			get { return m_nCompositeHeight; }
			set
			{
				if (value != m_nCompositeHeight)
				{
					m_nCompositeHeight = value;
					NotifyPropertyChanged("CompositeHeight");
				}
			}
		}

		/// <summary>セグメント数</summary>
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


		/// <summary>
		/// 履歴保存の設定を表示するか（印字データの履歴を保存できる）
		/// </summary>
		[XmlIgnore]
		public override bool IsVisibleHistorySaveSetting
		{
			get { return true; }
		}

		/// <summary>
		/// グローバル変数を参照しているか
		/// </summary>
		[XmlIgnore]
		public override bool HasGlobalDataReference
		{
			get
			{
				// Variable references count only in Variable mode; in paste mode, only the base
				// class can report a global reference.
				if (this.DataType == EnumDataType.Variable)
				{
					// Either part alone is enough: a valid global first part returns true without
					// checking the second, and a global reference with an invalid number does not
					// count.
					if (this.VariableReference1 == EnumVariableReference.Global && this.VariableNumber1 != null && this.VariableNumber1.IsValid) return true;
					if (this.VariableReference2 == EnumVariableReference.Global && this.VariableNumber2 != null && this.VariableNumber2.IsValid) return true;
				}
				return base.HasGlobalDataReference;
			}
		}

		/// <summary>
		/// プレビュー文字列の 1次元部（最初の "|" より前）
		/// </summary>
		[XmlIgnore]
		public string PreviewDataText1
		{
			get
			{
				string sText = this.GetPreviewDataText();
				int nIndex = sText.IndexOf('|');
				// Splits at the first '|' only: "0123|AB|C" gives "0123" here and "AB|C" in
				// PreviewDataText2, and text with no '|' is returned whole as the first part.
				return nIndex < 0 ? sText : sText.Substring(0, nIndex);
			}
		}

		/// <summary>
		/// プレビュー文字列の 2次元部（最初の "|" より後。ない場合は空）
		/// </summary>
		[XmlIgnore]
		public string PreviewDataText2
		{
			get
			{
				string sText = this.GetPreviewDataText();
				int nIndex = sText.IndexOf('|');
				// With no separator there is no two-dimensional part, so an empty string is
				// returned.
				return nIndex < 0 ? string.Empty : sText.Substring(nIndex + 1);
			}
		}

		/// <summary>
		/// プレビューデータの 1次元部のバイト列（データがない場合は null）
		/// </summary>
		[XmlIgnore]
		public byte[] PreviewDataByte1
		{
			get { return SplitPreviewDataByte(true); }
		}

		/// <summary>
		/// プレビューデータの 2次元部のバイト列（データがない場合は null）
		/// </summary>
		[XmlIgnore]
		public byte[] PreviewDataByte2
		{
			get { return SplitPreviewDataByte(false); }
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
			// Only paste data printed with PrintMode Print qualifies; variable data or any other
			// print mode returns false.
			get { return this.DataType == EnumDataType.Paste && this.PrintMode == EnumPrintMode.Print; }
		}
		#endregion

		#region メソッド

		/// <summary>
		/// 値が同じコピーを作成します（参照型の設定も複製します）。
		/// </summary>
		public override object Clone()
		{
			// base.Clone supplies the DesignObject state; the fields below are then assigned
			// directly, so the copy raises no notifications.
			CompositeSymbol oClone = (CompositeSymbol)base.Clone();
			oClone.m_eCompositeType = this.m_eCompositeType;
			oClone.m_eDataType = this.m_eDataType;
			oClone.m_sPasteData1 = this.m_sPasteData1;
			oClone.m_sPasteData2 = this.m_sPasteData2;
			oClone.m_eVariableReference1 = this.m_eVariableReference1;
			// Each variable number is cloned, with null kept as null, so editing the copy's
			// references leaves the original unchanged.
			oClone.m_oVariableNumber1 = this.m_oVariableNumber1 != null ? this.m_oVariableNumber1.Clone() as VariableNumber : null;
			oClone.m_eVariableReference2 = this.m_eVariableReference2;
			oClone.m_oVariableNumber2 = this.m_oVariableNumber2 != null ? this.m_oVariableNumber2.Clone() as VariableNumber : null;
			oClone.m_bIsRemoveTrailingSpaces = this.m_bIsRemoveTrailingSpaces;
			oClone.m_nMagnification = this.m_nMagnification;
			oClone.m_nCompositeHeight = this.m_nCompositeHeight;
			oClone.m_nSegment = this.m_nSegment;
			return oClone;
		}

		/// <summary>
		/// 印字履歴に保存する文字列（印字データをプリンタのエンコードで表せる文字にしたもの）を取得します。
		/// </summary>
		/// <param name="value">印字データ</param>
		/// <param name="mlEncoding">プリンタのエンコード</param>
		public string GetPrintHistoryValue(string value, MLEncoding mlEncoding)
		{
			// The text is converted to bytes by the printer command routine and decoded with the
			// printer encoding, so the history holds the text as read back from those bytes.
			byte[] oBytes = CommandBuilder.GetByteData(value, mlEncoding.Encoding, false);
			return mlEncoding.Encoding.GetString(oBytes);
		}

		/// <summary>
		/// プレビューデータのバイト列を最初の "|" で分け、1次元部か2次元部を返します。
		/// </summary>
		private byte[] SplitPreviewDataByte(bool bFirst)
		{
			// When the preview bytes are null, both parts are null.
			byte[] oBytes = this.GetPreviewDataByte();
			if (oBytes == null)
			{
				return null;
			}
			// Searches the raw bytes for the byte value of '|', so the split follows byte
			// positions rather than characters.
			int nIndex = Array.IndexOf(oBytes, (byte)'|');
			if (nIndex < 0)
			{
				// Without a separator, the whole array is the first part and the second part is
				// null.
				return bFirst ? oBytes : null;
			}
			// For example, 8 bytes with '|' at index 3 give a 3-byte first part (indices 0 to 2)
			// and an 8 - 3 - 1 = 4-byte second part (indices 4 to 7). A trailing '|' gives an
			// empty but non-null second part.
			byte[] oPart = bFirst ? new byte[nIndex] : new byte[oBytes.Length - nIndex - 1];
			Array.Copy(oBytes, bFirst ? 0 : nIndex + 1, oPart, 0, oPart.Length);
			return oPart;
		}

		#endregion
	}
}
