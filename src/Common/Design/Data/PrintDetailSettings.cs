/*
 * Gathers the per-layout printing options: speed and density, print offsets, cut and label-gap
 * corrections, margins, output direction, printer kanji code, display aids and an optional
 * background image. Every property raises a change notification only when the new value differs
 * from the stored one. The background image is stored as raw pixel bytes plus a width and height,
 * and ImageCaptureBitmap rebuilds a bitmap from them on each read. ExchangeDpm rescales the dot
 * fields on a resolution change and leaves the millimetre margins and pixel sizes alone. Clone
 * copies everything, including its own copy of the image bytes.
 */
using System;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// 印字の詳細設定（余白は [mm]、ラベル間隔・オフセット・位置は [dot]）
	/// </summary>
	[Serializable]
	public class PrintDetailSettings : MLDataBase
	{
		#region フィールド

		/// <summary>
		/// Speed and Depth are kept as strings next to the HasSpeed and HasDepth flags. The flags
		/// and values are independent fields, and nothing here clears one when the other changes.
		/// </summary>
		private bool m_bHasSpeed;
		private string m_sSpeed = string.Empty;
		private bool m_bHasDepth;
		private string m_sDepth = string.Empty;
		/// <summary>
		/// DepthRange starts at "A", unlike the other string fields.
		/// </summary>
		private string m_sDepthRange = "A";
		/// <summary>
		/// Offsets, cut position and label gaps are int dots that ExchangeDpm rescales; the offsets
		/// are rescaled only when the caller asks for it.
		/// </summary>
		private int m_nOffsetV;
		private int m_nOffsetH;
		private int m_nCutPos;
		private int m_nLabelGapV;
		private int m_nLabelGapL;
		private int m_nLabelGapR;
		/// <summary>
		/// Margins are decimal millimetres rather than dots, so they do not depend on the printer
		/// resolution and ExchangeDpm never touches them.
		/// </summary>
		private decimal m_nMarginTop;
		private decimal m_nMarginBottom;
		private decimal m_nMarginLeft;
		private decimal m_nMarginRight;
		/// <summary>
		/// SheetDirection and PrinterKanjiCode have no initializers, so they start at their enums'
		/// zero values.
		/// </summary>
		private EnumSheetDirection m_eSheetDirection;
		private EnumPrinterKanjiCode m_ePrinterKanjiCode;
		private bool m_bIsMillarRotation;
		private bool m_bIsRightFlow;
		private bool m_bIsPrintAreaExpansion;
		private bool m_bIsDisabledClearingSheetSize;
		private bool m_bHasAreaFillDisplay;
		/// <summary>
		/// AreaFillTopRange and PerforatedLinePos are dot positions, each stored separately from
		/// its display flag, and ExchangeDpm rescales both.
		/// </summary>
		private int m_nAreaFillTopRange;
		private bool m_bHasPerforatedLineDisplay;
		private int m_nPerforatedLinePos;
		/// <summary>
		/// HasBackgroundImage, ImageEntryMethod and ImageFileName are plain settings. The image
		/// content itself lives only in ImageData and its pixel size.
		/// </summary>
		private bool m_bHasBackgroundImage;
		private EnumImageEntryMethod m_eImageEntryMethod;
		private string m_sImageFileName = string.Empty;
		/// <summary>
		/// Holds the imported background pixels. In BGRA32 each pixel takes 4 bytes, so a 100 × 50
		/// image needs 20,000 bytes. ImageCaptureBitmap uses the pixel width and height fields to
		/// read these bytes.
		/// </summary>
		private byte[] m_oImageData;
		private int m_nImagePixelWidth;
		private int m_nImagePixelHeight;

		#endregion

		#region プロパティ

		/// <summary>印字速度を指定するか</summary>
		public bool HasSpeed
		{
			get { return m_bHasSpeed; }
			set
			{
				if (value != m_bHasSpeed)
				{
					m_bHasSpeed = value;
					NotifyPropertyChanged("HasSpeed");
				}
			}
		}

		/// <summary>印字速度</summary>
		public string Speed
		{
			get { return m_sSpeed; }
			set
			{
				// The string != operator compares content, so assigning an equal string from
				// elsewhere raises no notification.
				if (value != m_sSpeed)
				{
					m_sSpeed = value;
					NotifyPropertyChanged("Speed");
				}
			}
		}

		/// <summary>印字濃度を指定するか</summary>
		public bool HasDepth
		{
			get { return m_bHasDepth; }
			set
			{
				if (value != m_bHasDepth)
				{
					m_bHasDepth = value;
					NotifyPropertyChanged("HasDepth");
				}
			}
		}

		/// <summary>印字濃度</summary>
		public string Depth
		{
			get { return m_sDepth; }
			set
			{
				if (value != m_sDepth)
				{
					m_sDepth = value;
					NotifyPropertyChanged("Depth");
				}
			}
		}

		/// <summary>印字濃度レンジ</summary>
		public string DepthRange
		{
			get { return m_sDepthRange; }
			set
			{
				if (value != m_sDepthRange)
				{
					m_sDepthRange = value;
					NotifyPropertyChanged("DepthRange");
				}
			}
		}

		/// <summary>印字位置の縦オフセット[dot]</summary>
		public int OffsetV
		{
			get { return m_nOffsetV; }
			set
			{
				if (value != m_nOffsetV)
				{
					m_nOffsetV = value;
					NotifyPropertyChanged("OffsetV");
				}
			}
		}

		/// <summary>印字位置の横オフセット[dot]</summary>
		public int OffsetH
		{
			get { return m_nOffsetH; }
			set
			{
				if (value != m_nOffsetH)
				{
					m_nOffsetH = value;
					NotifyPropertyChanged("OffsetH");
				}
			}
		}

		/// <summary>カット位置の補正値[dot]</summary>
		public int CutPos
		{
			get { return m_nCutPos; }
			set
			{
				if (value != m_nCutPos)
				{
					m_nCutPos = value;
					NotifyPropertyChanged("CutPos");
				}
			}
		}

		/// <summary>ラベル間隔（縦）[dot]</summary>
		public int LabelGapV
		{
			get { return m_nLabelGapV; }
			set
			{
				if (value != m_nLabelGapV)
				{
					m_nLabelGapV = value;
					NotifyPropertyChanged("LabelGapV");
				}
			}
		}

		/// <summary>ラベルの左余白[dot]</summary>
		public int LabelGapL
		{
			get { return m_nLabelGapL; }
			set
			{
				if (value != m_nLabelGapL)
				{
					m_nLabelGapL = value;
					NotifyPropertyChanged("LabelGapL");
				}
			}
		}

		/// <summary>ラベルの右余白[dot]</summary>
		public int LabelGapR
		{
			get { return m_nLabelGapR; }
			set
			{
				if (value != m_nLabelGapR)
				{
					m_nLabelGapR = value;
					NotifyPropertyChanged("LabelGapR");
				}
			}
		}

		/// <summary>上余白[mm]</summary>
		public decimal MarginTop
		{
			get { return m_nMarginTop; }
			set
			{
				if (value != m_nMarginTop)
				{
					m_nMarginTop = value;
					NotifyPropertyChanged("MarginTop");
				}
			}
		}

		/// <summary>下余白[mm]</summary>
		public decimal MarginBottom
		{
			get { return m_nMarginBottom; }
			set
			{
				if (value != m_nMarginBottom)
				{
					m_nMarginBottom = value;
					NotifyPropertyChanged("MarginBottom");
				}
			}
		}

		/// <summary>左余白[mm]</summary>
		public decimal MarginLeft
		{
			get { return m_nMarginLeft; }
			set
			{
				if (value != m_nMarginLeft)
				{
					m_nMarginLeft = value;
					NotifyPropertyChanged("MarginLeft");
				}
			}
		}

		/// <summary>右余白[mm]</summary>
		public decimal MarginRight
		{
			get { return m_nMarginRight; }
			set
			{
				if (value != m_nMarginRight)
				{
					m_nMarginRight = value;
					NotifyPropertyChanged("MarginRight");
				}
			}
		}

		/// <summary>排紙方向</summary>
		public EnumSheetDirection SheetDirection
		{
			get { return m_eSheetDirection; }
			set
			{
				if (value != m_eSheetDirection)
				{
					m_eSheetDirection = value;
					NotifyPropertyChanged("SheetDirection");
				}
			}
		}

		/// <summary>プリンタの漢字コード</summary>
		public EnumPrinterKanjiCode PrinterKanjiCode
		{
			get { return m_ePrinterKanjiCode; }
			set
			{
				if (value != m_ePrinterKanjiCode)
				{
					m_ePrinterKanjiCode = value;
					NotifyPropertyChanged("PrinterKanjiCode");
				}
			}
		}

		/// <summary>ミラー反転して印字するか</summary>
		public bool IsMillarRotation
		{
			get { return m_bIsMillarRotation; }
			set
			{
				if (value != m_bIsMillarRotation)
				{
					m_bIsMillarRotation = value;
					NotifyPropertyChanged("IsMillarRotation");
				}
			}
		}

		/// <summary>右流れで印字するか</summary>
		public bool IsRightFlow
		{
			get { return m_bIsRightFlow; }
			set
			{
				if (value != m_bIsRightFlow)
				{
					m_bIsRightFlow = value;
					NotifyPropertyChanged("IsRightFlow");
				}
			}
		}

		/// <summary>印字領域を拡張するか</summary>
		public bool IsPrintAreaExpansion
		{
			get { return m_bIsPrintAreaExpansion; }
			set
			{
				if (value != m_bIsPrintAreaExpansion)
				{
					m_bIsPrintAreaExpansion = value;
					NotifyPropertyChanged("IsPrintAreaExpansion");
				}
			}
		}

		/// <summary>用紙サイズのクリアを無効にするか</summary>
		public bool IsDisabledClearingSheetSize
		{
			get { return m_bIsDisabledClearingSheetSize; }
			set
			{
				if (value != m_bIsDisabledClearingSheetSize)
				{
					m_bIsDisabledClearingSheetSize = value;
					NotifyPropertyChanged("IsDisabledClearingSheetSize");
				}
			}
		}

		/// <summary>塗りつぶし範囲を表示するか</summary>
		public bool HasAreaFillDisplay
		{
			get { return m_bHasAreaFillDisplay; }
			set
			{
				if (value != m_bHasAreaFillDisplay)
				{
					m_bHasAreaFillDisplay = value;
					NotifyPropertyChanged("HasAreaFillDisplay");
				}
			}
		}

		/// <summary>塗りつぶし範囲の上端[dot]</summary>
		public int AreaFillTopRange
		{
			get { return m_nAreaFillTopRange; }
			set
			{
				if (value != m_nAreaFillTopRange)
				{
					m_nAreaFillTopRange = value;
					NotifyPropertyChanged("AreaFillTopRange");
				}
			}
		}

		/// <summary>ミシン目を表示するか</summary>
		public bool HasPerforatedLineDisplay
		{
			get { return m_bHasPerforatedLineDisplay; }
			set
			{
				if (value != m_bHasPerforatedLineDisplay)
				{
					m_bHasPerforatedLineDisplay = value;
					NotifyPropertyChanged("HasPerforatedLineDisplay");
				}
			}
		}

		/// <summary>ミシン目の位置[dot]</summary>
		public int PerforatedLinePos
		{
			get { return m_nPerforatedLinePos; }
			set
			{
				if (value != m_nPerforatedLinePos)
				{
					m_nPerforatedLinePos = value;
					NotifyPropertyChanged("PerforatedLinePos");
				}
			}
		}

		/// <summary>背景画像を表示するか</summary>
		public bool HasBackgroundImage
		{
			get { return m_bHasBackgroundImage; }
			set
			{
				if (value != m_bHasBackgroundImage)
				{
					m_bHasBackgroundImage = value;
					NotifyPropertyChanged("HasBackgroundImage");
				}
			}
		}

		/// <summary>背景画像の指定方法</summary>
		public EnumImageEntryMethod ImageEntryMethod
		{
			get { return m_eImageEntryMethod; }
			set
			{
				if (value != m_eImageEntryMethod)
				{
					m_eImageEntryMethod = value;
					NotifyPropertyChanged("ImageEntryMethod");
				}
			}
		}

		/// <summary>背景画像のファイル名</summary>
		public string ImageFileName
		{
			get { return m_sImageFileName; }
			set
			{
				if (value != m_sImageFileName)
				{
					m_sImageFileName = value;
					NotifyPropertyChanged("ImageFileName");
				}
			}
		}

		/// <summary>取込んだ背景画像のデータ（BGRA32）</summary>
		public byte[] ImageData
		{
			get { return m_oImageData; }
			set
			{
				// Arrays compare by reference. Changing bytes inside the current array and
				// assigning it back raises no notification, while any new array instance does,
				// even with identical contents.
				if (value != m_oImageData)
				{
					m_oImageData = value;
					NotifyPropertyChanged("ImageData");
				}
			}
		}

		/// <summary>取込んだ背景画像の幅[pixel]</summary>
		public int ImagePixelWidth
		{
			get { return m_nImagePixelWidth; }
			set
			{
				if (value != m_nImagePixelWidth)
				{
					m_nImagePixelWidth = value;
					NotifyPropertyChanged("ImagePixelWidth");
				}
			}
		}

		/// <summary>取込んだ背景画像の高さ[pixel]</summary>
		public int ImagePixelHeight
		{
			get { return m_nImagePixelHeight; }
			set
			{
				if (value != m_nImagePixelHeight)
				{
					m_nImagePixelHeight = value;
					NotifyPropertyChanged("ImagePixelHeight");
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
			PrintDetailSettings oClone = new PrintDetailSettings();
			// Fields are set directly, so the copy is built without notifications. Strings can be
			// shared because they are immutable.
			oClone.m_bHasSpeed = this.HasSpeed;
			oClone.m_sSpeed = this.Speed;
			oClone.m_bHasDepth = this.HasDepth;
			oClone.m_sDepth = this.Depth;
			oClone.m_sDepthRange = this.DepthRange;
			oClone.m_nOffsetV = this.OffsetV;
			oClone.m_nOffsetH = this.OffsetH;
			oClone.m_nCutPos = this.CutPos;
			oClone.m_nLabelGapV = this.LabelGapV;
			oClone.m_nLabelGapL = this.LabelGapL;
			oClone.m_nLabelGapR = this.LabelGapR;
			oClone.m_nMarginTop = this.MarginTop;
			oClone.m_nMarginBottom = this.MarginBottom;
			oClone.m_nMarginLeft = this.MarginLeft;
			oClone.m_nMarginRight = this.MarginRight;
			oClone.m_eSheetDirection = this.SheetDirection;
			oClone.m_ePrinterKanjiCode = this.PrinterKanjiCode;
			oClone.m_bIsMillarRotation = this.IsMillarRotation;
			oClone.m_bIsRightFlow = this.IsRightFlow;
			oClone.m_bIsPrintAreaExpansion = this.IsPrintAreaExpansion;
			oClone.m_bIsDisabledClearingSheetSize = this.IsDisabledClearingSheetSize;
			oClone.m_bHasAreaFillDisplay = this.HasAreaFillDisplay;
			oClone.m_nAreaFillTopRange = this.AreaFillTopRange;
			oClone.m_bHasPerforatedLineDisplay = this.HasPerforatedLineDisplay;
			oClone.m_nPerforatedLinePos = this.PerforatedLinePos;
			oClone.m_bHasBackgroundImage = this.HasBackgroundImage;
			oClone.m_eImageEntryMethod = this.ImageEntryMethod;
			oClone.m_sImageFileName = this.ImageFileName;
			oClone.m_nImagePixelWidth = this.ImagePixelWidth;
			oClone.m_nImagePixelHeight = this.ImagePixelHeight;
			// The byte array is duplicated with Array.Clone, so editing the copy's image bytes
			// leaves this object's image unchanged; a null image stays null.
			oClone.m_oImageData = this.ImageData != null ? this.ImageData.Clone() as byte[] : null;
			return oClone;
		}

		/// <summary>
		/// 取込んだ背景画像（保存はデータと大きさで行う）
		/// </summary>
		[XmlIgnore()]
		public BitmapSource ImageCaptureBitmap
		{
			get
			{
				// If no data has been imported there is no bitmap, and callers get null rather
				// than an exception.
				if (ImageData == null)
				{
					return null;
				}
				try
				{
					// A new BitmapSource is built from the stored bytes and pixel size on every
					// read; this getter keeps no cached instance.
					return LibImage.GetBitmapSource(ImagePixelWidth, ImagePixelHeight, ImageData);
				}
				catch (Exception)
				{
					// Any failure while building the bitmap becomes null, so a caller cannot tell
					// bad data from no data.
					return null;
				}
			}
		}

		/// <summary>
		/// [dot] の値を変更後の解像度の値にします。
		/// </summary>
		/// <param name="nOldDpm">変更前の解像度[dot/mm]</param>
		/// <param name="nNewDpm">変更後の解像度[dot/mm]</param>
		/// <param name="bConvertPrintOffset">印字位置のオフセットも変換するか</param>
		public void ExchangeDpm(double nOldDpm, double nNewDpm, bool bConvertPrintOffset)
		{
			// The setters are used, so each converted value that differs raises its own
			// notification.
			LabelGapV = Library.ExchangeDpm(LabelGapV, nOldDpm, nNewDpm);
			LabelGapL = Library.ExchangeDpm(LabelGapL, nOldDpm, nNewDpm);
			LabelGapR = Library.ExchangeDpm(LabelGapR, nOldDpm, nNewDpm);
			CutPos = Library.ExchangeDpm(CutPos, nOldDpm, nNewDpm);
			// AreaFillTopRange and PerforatedLinePos are converted along with the gaps and cut
			// position, whatever the flag says.
			AreaFillTopRange = Library.ExchangeDpm(AreaFillTopRange, nOldDpm, nNewDpm);
			PerforatedLinePos = Library.ExchangeDpm(PerforatedLinePos, nOldDpm, nNewDpm);
			// Offsets are converted only on request. With false, they keep their old dot values
			// under the new resolution.
			if (bConvertPrintOffset)
			{
				OffsetV = Library.ExchangeDpm(OffsetV, nOldDpm, nNewDpm);
				OffsetH = Library.ExchangeDpm(OffsetH, nOldDpm, nNewDpm);
			}
		}

		#endregion
	}
}
