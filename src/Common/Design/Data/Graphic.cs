/*
 * Holds an image object on the design sheet and turns its settings into print data. The serialized
 * part says where the image comes from (a pasted file, a registered graphic call or an input
 * variable), how it is converted and how large it prints; UpdateGraphicData fills the pasted
 * pixels through ConvertPixels. A separate in-memory print buffer, filled by SetPrintGraphicData,
 * feeds GetGraphicData, which picks the target size with GetPrintImageSize and FitSize and passes
 * a stretched brush to CreateGraphicDataCore. GetGraphicDataBasePos places an aspect-kept image
 * inside its area, and GetPrintHistoryValue resolves the text recorded in the print history.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Variable.Data;
using EnumVariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// グラフィック（画像）
	/// </summary>
	[Serializable]
	public class Graphic : DesignObject
	{
		#region フィールド

		private EnumGraphicType m_eGraphicType;
		private EnumEntryMethod m_eEntryMethod;
		private string m_sFileName = string.Empty;
		/// <summary>
		/// Pixel bytes of the pasted image in the format ConvertPixels produced for the
		/// ConvertMethod in effect when it was loaded; PastePixelWidth and PastePixelHeight give
		/// its dimensions.
		/// </summary>
		private byte[] m_oGraphicData;
		private int m_nPastePixelWidth;
		private int m_nPastePixelHeight;
		private EnumCallType m_eCallType;
		private string m_sCallName = string.Empty;
		private EnumVariableReference m_eVariableReference;
		private VariableNumber m_oVariableNumber = new VariableNumber();
		private EnumConvertMethod m_eConvertMethod = EnumConvertMethod.Simple;
		private EnumPrintMethod m_ePrintMethod;
		private bool m_bIsFinenessRatio;
		private int m_nSizeWidth;
		private int m_nSizeHeight;
		/// <summary>
		/// Both ratios start at 100 %, which in UpdateResizeRatio means the DefaultSize unchanged.
		/// </summary>
		private double m_nRatioWidth = 100;
		private double m_nRatioHeight = 100;
		/// <summary>
		/// Used by UpdateResizeRatio and AdjustImageSize as the base size, and by
		/// GetGraphicDataBasePos when no print data is loaded.
		/// </summary>
		private IntSize m_oDefaultSize;
		private EnumAreaHorizontalAlignment m_eAreaHorizontalAlignment;
		private EnumAreaVerticalAlignment m_eAreaVerticalAlignment;

		/// <summary>
		/// The print buffer fields are NonSerialized and their properties are XmlIgnore, so they
		/// live only in memory and are filled solely through SetPrintGraphicData.
		/// </summary>
		[NonSerialized]
		private byte[] m_oPrintGraphicData;
		[NonSerialized]
		private int m_nPrintPixelWidth;
		[NonSerialized]
		private int m_nPrintPixelHeight;
		[NonSerialized]
		private bool m_bPrintLoaded;
		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Graphic()
			: base(EnumObjectType.Graphic)
		{
		}

		#endregion

		#region プロパティ

		/// <summary>グラフィックの種類</summary>
		public EnumGraphicType GraphicType
		{
			get { return m_eGraphicType; }
			set
			{
				if (value != m_eGraphicType)
				{
					m_eGraphicType = value;
					NotifyPropertyChanged("GraphicType");
				}
			}
		}

		/// <summary>画像の取込方法</summary>
		public EnumEntryMethod EntryMethod
		{
			get { return m_eEntryMethod; }
			set
			{
				if (value != m_eEntryMethod)
				{
					m_eEntryMethod = value;
					NotifyPropertyChanged("EntryMethod");
				}
			}
		}

		/// <summary>画像ファイル名</summary>
		public string FileName
		{
			get { return m_sFileName; }
			set
			{
				if (value != m_sFileName)
				{
					m_sFileName = value;
					NotifyPropertyChanged("FileName");
				}
			}
		}

		/// <summary>シートに貼付けた画像のデータ（変換方法に応じた形式）</summary>
		public byte[] GraphicData
		{
			get { return m_oGraphicData; }
			set
			{
				if (value != m_oGraphicData)
				{
					m_oGraphicData = value;
					NotifyPropertyChanged("GraphicData");
				}
			}
		}

		/// <summary>貼付けた画像の幅[pixel]</summary>
		public int PastePixelWidth
		{
			get { return m_nPastePixelWidth; }
			set
			{
				if (value != m_nPastePixelWidth)
				{
					m_nPastePixelWidth = value;
					NotifyPropertyChanged("PastePixelWidth");
				}
			}
		}

		/// <summary>貼付けた画像の高さ[pixel]</summary>
		public int PastePixelHeight
		{
			get { return m_nPastePixelHeight; }
			set
			{
				if (value != m_nPastePixelHeight)
				{
					m_nPastePixelHeight = value;
					NotifyPropertyChanged("PastePixelHeight");
				}
			}
		}

		/// <summary>呼出し先</summary>
		public EnumCallType CallType
		{
			get { return m_eCallType; }
			set
			{
				if (value != m_eCallType)
				{
					m_eCallType = value;
					NotifyPropertyChanged("CallType");
				}
			}
		}

		/// <summary>呼出すグラフィックの名称</summary>
		public string CallName
		{
			get { return m_sCallName; }
			set
			{
				if (value != m_sCallName)
				{
					m_sCallName = value;
					NotifyPropertyChanged("CallName");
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

		/// <summary>画像の変換方法</summary>
		public EnumConvertMethod ConvertMethod
		{
			get { return m_eConvertMethod; }
			set
			{
				if (value != m_eConvertMethod)
				{
					m_eConvertMethod = value;
					NotifyPropertyChanged("ConvertMethod");
				}
			}
		}

		/// <summary>印字の大きさの指定方法</summary>
		public EnumPrintMethod PrintMethod
		{
			get { return m_ePrintMethod; }
			set
			{
				if (value != m_ePrintMethod)
				{
					m_ePrintMethod = value;
					NotifyPropertyChanged("PrintMethod");
				}
			}
		}

		/// <summary>縦横比を保つ</summary>
		public bool IsFinenessRatio
		{
			get { return m_bIsFinenessRatio; }
			set
			{
				if (value != m_bIsFinenessRatio)
				{
					m_bIsFinenessRatio = value;
					NotifyPropertyChanged("IsFinenessRatio");
				}
			}
		}

		/// <summary>印字する幅[dot]</summary>
		public int SizeWidth
		{
			get { return m_nSizeWidth; }
			set
			{
				if (value != m_nSizeWidth)
				{
					m_nSizeWidth = value;
					NotifyPropertyChanged("SizeWidth");
				}
			}
		}

		/// <summary>印字する高さ[dot]</summary>
		public int SizeHeight
		{
			get { return m_nSizeHeight; }
			set
			{
				if (value != m_nSizeHeight)
				{
					m_nSizeHeight = value;
					NotifyPropertyChanged("SizeHeight");
				}
			}
		}

		/// <summary>横の倍率[%]</summary>
		public double RatioWidth
		{
			get { return m_nRatioWidth; }
			set
			{
				if (value != m_nRatioWidth)
				{
					m_nRatioWidth = value;
					NotifyPropertyChanged("RatioWidth");
				}
			}
		}

		/// <summary>縦の倍率[%]</summary>
		public double RatioHeight
		{
			get { return m_nRatioHeight; }
			set
			{
				if (value != m_nRatioHeight)
				{
					m_nRatioHeight = value;
					NotifyPropertyChanged("RatioHeight");
				}
			}
		}

		/// <summary>画像の元の大きさ[pixel]</summary>
		public IntSize DefaultSize
		{
			get { return m_oDefaultSize; }
			set
			{
				if (!value.Equals(m_oDefaultSize))
				{
					m_oDefaultSize = value;
					NotifyPropertyChanged("DefaultSize");
				}
			}
		}

		/// <summary>縦横比を保つときの横の配置</summary>
		public EnumAreaHorizontalAlignment AreaHorizontalAlignment
		{
			get { return m_eAreaHorizontalAlignment; }
			set
			{
				if (value != m_eAreaHorizontalAlignment)
				{
					m_eAreaHorizontalAlignment = value;
					NotifyPropertyChanged("AreaHorizontalAlignment");
				}
			}
		}

		/// <summary>縦横比を保つときの縦の配置</summary>
		public EnumAreaVerticalAlignment AreaVerticalAlignment
		{
			get { return m_eAreaVerticalAlignment; }
			set
			{
				if (value != m_eAreaVerticalAlignment)
				{
					m_eAreaVerticalAlignment = value;
					NotifyPropertyChanged("AreaVerticalAlignment");
				}
			}
		}


		/// <summary>
		/// 履歴保存の設定を表示するか（印字した画像の履歴を保存できる）
		/// </summary>
		[XmlIgnore]
		public override bool IsVisibleHistorySaveSetting
		{
			get { return true; }
		}

		/// <summary>
		/// 座標の編集が可能か
		/// </summary>
		[XmlIgnore]
		public override bool CanEditPos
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
				// Only an input graphic that reads a global variable with a valid number counts
				// here; every other case defers to the base result.
				return (this.GraphicType == EnumGraphicType.Input && this.VariableReference == EnumVariableReference.Global
					&& this.VariableNumber != null && this.VariableNumber.IsValid) || base.HasGlobalDataReference;
			}
		}

		/// <summary>
		/// 実際の変換方法（登録グラフィックの呼出しは 2 値のデータなので Simple、それ以外は変換方法）
		/// </summary>
		[XmlIgnore]
		public EnumConvertMethod ActualConvertMethod
		{
			get { return (this.GraphicType == EnumGraphicType.Call) ? EnumConvertMethod.Simple : this.ConvertMethod; }
		}

		/// <summary>
		/// 印字する画像のデータ（ActualConvertMethod が None なら 32bpp、それ以外は 1bpp）
		/// </summary>
		[XmlIgnore]
		public byte[] PrintGraphicData
		{
			get { return m_oPrintGraphicData; }
		}

		/// <summary>
		/// 印字する画像の幅[pixel]
		/// </summary>
		[XmlIgnore]
		public int PrintPixelWidth
		{
			get { return m_nPrintPixelWidth; }
		}

		/// <summary>
		/// 印字する画像の高さ[pixel]
		/// </summary>
		[XmlIgnore]
		public int PrintPixelHeight
		{
			get { return m_nPrintPixelHeight; }
		}

		/// <summary>
		/// 印字する画像があるか
		/// </summary>
		[XmlIgnore]
		public bool HasPrintGraphic
		{
			// All four conditions must hold; after InitPrintGraphicData (0, 0, null) this is
			// false, and GetGraphicData then returns null.
			get { return m_oPrintGraphicData != null && m_oPrintGraphicData.Length > 0 && m_nPrintPixelWidth > 0 && m_nPrintPixelHeight > 0; }
		}

		/// <summary>
		/// 印字の実行中に画像を読み込み済みか
		/// </summary>
		[XmlIgnore]
		public bool PrintLoaded
		{
			get { return m_bPrintLoaded; }
			set { m_bPrintLoaded = value; }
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
		/// 帳票マスク（フォームオーバーレイ）に配置できるか（入力グラフィック以外を常に印字する場合のみ）
		/// </summary>
		[XmlIgnore]
		public override bool CanFormOverLay
		{
			get { return this.GraphicType != EnumGraphicType.Input && this.PrintMode == EnumPrintMode.Print; }
		}
		#endregion

		#region メソッド

		/// <summary>
		/// 値が同じコピーを作成します（参照型の設定も複製します）。
		/// </summary>
		public override object Clone()
		{
			// The cast needs base.Clone to return a Graphic instance; the fields are then written
			// directly, so the clone raises no change notifications while it is filled.
			Graphic oClone = (Graphic)base.Clone();
			oClone.m_eGraphicType = this.m_eGraphicType;
			oClone.m_eEntryMethod = this.m_eEntryMethod;
			oClone.m_sFileName = this.m_sFileName;
			// The pasted bytes and the VariableNumber are duplicated, so editing the clone's array
			// or variable number leaves the original untouched.
			oClone.m_oGraphicData = this.m_oGraphicData != null ? this.m_oGraphicData.Clone() as byte[] : null;
			oClone.m_nPastePixelWidth = this.m_nPastePixelWidth;
			oClone.m_nPastePixelHeight = this.m_nPastePixelHeight;
			oClone.m_eCallType = this.m_eCallType;
			oClone.m_sCallName = this.m_sCallName;
			oClone.m_eVariableReference = this.m_eVariableReference;
			oClone.m_oVariableNumber = this.m_oVariableNumber != null ? this.m_oVariableNumber.Clone() as VariableNumber : null;
			oClone.m_eConvertMethod = this.m_eConvertMethod;
			oClone.m_ePrintMethod = this.m_ePrintMethod;
			oClone.m_bIsFinenessRatio = this.m_bIsFinenessRatio;
			oClone.m_nSizeWidth = this.m_nSizeWidth;
			oClone.m_nSizeHeight = this.m_nSizeHeight;
			oClone.m_nRatioWidth = this.m_nRatioWidth;
			oClone.m_nRatioHeight = this.m_nRatioHeight;
			oClone.m_eAreaHorizontalAlignment = this.m_eAreaHorizontalAlignment;
			oClone.m_eAreaVerticalAlignment = this.m_eAreaVerticalAlignment;
			oClone.m_oDefaultSize = this.DefaultSize;
			return oClone;
		}

		/// <summary>
		/// 印字する画像のデータを消去します。
		/// </summary>
		public void InitPrintGraphicData()
		{
			SetPrintGraphicData(0, 0, null);
		}

		/// <summary>
		/// 印字する画像のデータを設定します。
		/// </summary>
		/// <param name="nPixelWidth">幅[pixel]</param>
		/// <param name="nPixelHeight">高さ[pixel]</param>
		/// <param name="oGraphicData">データ（ActualConvertMethod が None なら 32bpp、それ以外は 1bpp）</param>
		public void SetPrintGraphicData(int nPixelWidth, int nPixelHeight, byte[] oGraphicData)
		{
			m_nPrintPixelWidth = nPixelWidth;
			m_nPrintPixelHeight = nPixelHeight;
			m_oPrintGraphicData = oGraphicData;
			// One notification covers the data and both sizes, so set them together through this
			// method; GetGraphicData later reads the bytes with exactly these sizes in the format
			// chosen by ActualConvertMethod.
			NotifyPropertyChanged("PrintGraphicData");
		}

		/// <summary>
		/// 画像ファイルを変換方法で読み込み直します。シートに貼付ける場合はデータと大きさを保持します。
		/// </summary>
		/// <param name="sFileName">画像ファイルのパス</param>
		/// <param name="bIsSheet">シートに貼付けるか</param>
		/// <returns>読み込めた場合は true</returns>
		public bool UpdateGraphicData(string sFileName, bool bIsSheet)
		{
			BitmapSource oImage;
			try
			{
				// Any load exception is caught and reported as false, leaving GraphicData and the
				// paste sizes unchanged.
				oImage = LibImage.GetBitmapSource(sFileName);
			}
			catch (Exception)
			{
				return false;
			}
			if (oImage == null)
			{
				return false;
			}
			// When the image is not pasted onto the sheet, the loaded image is discarded, so the
			// call only checks that the file can be read and raises BitmapUpdated.
			if (bIsSheet)
			{
				// ConvertPixels uses the current ConvertMethod, so ConvertMethod must be set
				// before this call for the stored bytes to match it.
				GraphicData = ConvertPixels(oImage);
				PastePixelWidth = oImage.PixelWidth;
				PastePixelHeight = oImage.PixelHeight;
			}
			NotifyPropertyChanged("BitmapUpdated");
			return true;
		}

		/// <summary>
		/// 印字用のグラフィックデータ（1bpp、幅・高さは 8 の倍数）を取得します。
		/// 大きさは、Printer では画像の大きさ（縦横比を保つ場合は領域に収まる大きさ）、それ以外は印字する幅・高さ。
		/// </summary>
		public override byte[] GetGraphicData(bool bDebugSaveFile, out int nPixelWidth, out int nPixelHeight)
		{
			nPixelWidth = 0;
			nPixelHeight = 0;
			if (!HasPrintGraphic)
			{
				return null;
			}
			// The decoder must match the stored format: None means 32bpp bytes, Simple and
			// HalfTone mean 1bpp, and a Call graphic is always read as 1bpp because
			// ActualConvertMethod maps it to Simple.
			BitmapSource oSource = (ActualConvertMethod == EnumConvertMethod.None)
				? LibImage.GetBitmapSourceFrom32bppPixels(PrintPixelWidth, PrintPixelHeight, PrintGraphicData, true)
				: LibImage.GetBitmapSourceFrom1bppPixels(PrintPixelWidth, PrintPixelHeight, PrintGraphicData);
			IntSize oSize = GetPrintImageSize();
			// A zero SizeWidth or SizeHeight under a non-Printer method ends here with null and
			// zero output sizes.
			if (oSize.Width <= 0 || oSize.Height <= 0)
			{
				return null;
			}
			// Stretch.Fill scales the source to exactly the chosen size with no aspect correction
			// of its own; any kept aspect comes from FitSize in GetPrintImageSize.
			ImageBrush oBrush = new ImageBrush(oSource) { Stretch = Stretch.Fill };
			// Only HalfTone passes through unchanged; None and Simple both go to
			// CreateGraphicDataCore as Simple, so a full-colour source is reduced with the Simple
			// method.
			EnumConvertMethod eMethod = (ActualConvertMethod == EnumConvertMethod.HalfTone) ? EnumConvertMethod.HalfTone : EnumConvertMethod.Simple;
			return CreateGraphicDataCore(oBrush, eMethod, bDebugSaveFile, oSize.Width, oSize.Height, out nPixelWidth, out nPixelHeight);
		}

		/// <summary>
		/// 縦横比を保つ場合に、領域内で画像を置く横の位置[dot]を取得します（印字では回転後の向き）。
		/// </summary>
		/// <param name="bPrint">印字用（回転を反映する）か</param>
		public int GetGraphicDataBasePosX(bool bPrint)
		{
			IntPoint oPos = GetGraphicDataBasePos(bPrint);
			return oPos.X;
		}

		/// <summary>
		/// 縦横比を保つ場合に、領域内で画像を置く縦の位置[dot]を取得します（印字では回転後の向き）。
		/// </summary>
		/// <param name="bPrint">印字用（回転を反映する）か</param>
		public int GetGraphicDataBasePosY(bool bPrint)
		{
			IntPoint oPos = GetGraphicDataBasePos(bPrint);
			return oPos.Y;
		}

		/// <summary>
		/// 大きさを変えずに領域を画像の大きさにします。
		/// </summary>
		public void UpdateNonResizeShapeSize(IntSize oSize)
		{
			// Only the area changes; SizeWidth and SizeHeight keep their values.
			AreaShapeSize = oSize;
		}

		/// <summary>
		/// 印字する大きさと領域を変更します。
		/// </summary>
		public void UpdateResizeShapeSize(IntSize oSize)
		{
			SizeWidth = oSize.Width;
			SizeHeight = oSize.Height;
			AreaShapeSize = oSize;
		}

		/// <summary>
		/// 倍率[%]から印字する大きさと領域を変更します。
		/// </summary>
		public void UpdateResizeRatio(double nRatioWidth, double nRatioHeight)
		{
			// Math.Round here uses the default round-half-to-even rule: a DefaultSize of 200x125
			// at 150 % and 50 % gives 300 and 62.5, and 62.5 rounds to 62.
			int nWidth = (int)Math.Round(DefaultSize.Width * nRatioWidth / 100, 0);
			int nHeight = (int)Math.Round(DefaultSize.Height * nRatioHeight / 100, 0);
			UpdateResizeShapeSize(new IntSize(nWidth, nHeight));
		}

		/// <summary>
		/// 縦横比を保つ場合は、画像の元の大きさを指定の大きさに収まるように縮め、印字する大きさにします。
		/// </summary>
		/// <param name="oSize">大きさ</param>
		/// <param name="eRotation">回転</param>
		public void AdjustImageSize(IntSize oSize, EnumRotation eRotation)
		{
			// Without kept aspect, or while DefaultSize is still zero, the requested size is used
			// as given.
			if (IsFinenessRatio && DefaultSize.Width > 0 && DefaultSize.Height > 0)
			{
				oSize = FitSize(DefaultSize, oSize);
			}
			SizeWidth = oSize.Width;
			SizeHeight = oSize.Height;
		}

		/// <summary>
		/// 横の倍率[%]を範囲内にします。
		/// </summary>
		public double CheckRangeRatioWidth(double nRatio)
		{
			// Clamps to the range Const.Ratio.Min to Const.Ratio.Max: 0.5 becomes 1.0 and 2000
			// becomes 1000.
			return Math.Min(Math.Max(nRatio, Const.Ratio.Min), Const.Ratio.Max);
		}

		/// <summary>
		/// 縦の倍率[%]を範囲内にします。
		/// </summary>
		public double CheckRangeRatioHeight(double nRatio)
		{
			// Applies the same limits as the horizontal ratio.
			return Math.Min(Math.Max(nRatio, Const.Ratio.Min), Const.Ratio.Max);
		}

		/// <summary>
		/// 印字履歴に保存する文字列（画像のファイルのパスかグラフィックの名称）を取得します。
		/// </summary>
		/// <param name="value">印字データ（入力グラフィックは "Path="、"Local="、"Global=" で始まる）</param>
		/// <param name="sBasePath">相対パスの基準フォルダ</param>
		/// <param name="oLayoutFile">レイアウトファイル</param>
		/// <param name="oGlobalFile">グローバルファイル</param>
		public string GetPrintHistoryValue(string value, string sBasePath, MLFile oLayoutFile, MLFile oGlobalFile)
		{
			switch (this.GraphicType)
			{
				case EnumGraphicType.Input:
					// Ordinal comparison matches the prefixes exactly, independent of culture; for
					// example "Local=3" is looked up as graphic 3 in the layout file.
					if (value.StartsWith("Path=", StringComparison.Ordinal))
					{
						return GetRootedPath(sBasePath, value.Substring("Path=".Length));
					}
					if (value.StartsWith("Local=", StringComparison.Ordinal))
					{
						return GetGraphicName(oLayoutFile, value.Substring("Local=".Length));
					}
					if (value.StartsWith("Global=", StringComparison.Ordinal))
					{
						return GetGraphicName(oGlobalFile, value.Substring("Global=".Length));
					}
					// A value with none of the three prefixes is recorded unchanged.
					return value;
				case EnumGraphicType.Call:
					return this.CallName;
				default:
					// Any other graphic type records the file name, made absolute only when it was
					// entered by path.
					return (this.EntryMethod == EnumEntryMethod.Path) ? GetRootedPath(sBasePath, this.FileName) : this.FileName;
			}
		}

		/// <summary>
		/// 画像を変換方法で印字データの形式にします。
		/// </summary>
		private byte[] ConvertPixels(BitmapSource oImage)
		{
			// Pasted data follows ConvertMethod directly, not ActualConvertMethod; Simple and any
			// other value go through the 1bpp conversion with SimpleGraphicAdjust.
			switch (this.ConvertMethod)
			{
				case EnumConvertMethod.None:
					return LibImage.Get32bppPixelsFromBitmapSource(oImage, true);
				case EnumConvertMethod.HalfTone:
					return LibImage.Get1bppPixelsFromHalftonBitmapSource(oImage);
				default:
					return LibImage.Get1bppPixelsFromBitmapSource(oImage, this.SimpleGraphicAdjust);
			}
		}

		/// <summary>
		/// 印字する画像の大きさ[dot]を取得します。
		/// </summary>
		private IntSize GetPrintImageSize()
		{
			// Size, Rate and Area all print at SizeWidth x SizeHeight; for Rate these sizes are
			// the ones UpdateResizeRatio computed.
			if (this.PrintMethod != EnumPrintMethod.Printer)
			{
				return new IntSize(this.SizeWidth, this.SizeHeight);
			}
			IntSize oImageSize = new IntSize(this.PrintPixelWidth, this.PrintPixelHeight);
			// Under Printer, the loaded image prints at its pixel size, scaled to fit the area
			// only when aspect is kept and the area is non-empty.
			if (this.IsFinenessRatio && this.AreaShapeWidth > 0 && this.AreaShapeHeight > 0)
			{
				return FitSize(oImageSize, this.AreaShapeSize);
			}
			return oImageSize;
		}

		/// <summary>
		/// 縦横比を保つ場合に領域内で画像を置く位置を取得します。
		/// </summary>
		private IntPoint GetGraphicDataBasePos(bool bPrint)
		{
			// Offsets apply only to Printer with kept aspect in a non-empty area; every other case
			// places the image at the area origin.
			if (!(this.PrintMethod == EnumPrintMethod.Printer && this.IsFinenessRatio) || this.AreaShapeWidth <= 0 || this.AreaShapeHeight <= 0)
			{
				return new IntPoint(0, 0);
			}
			// Falls back to DefaultSize when no print data is loaded, so a position can be
			// computed in the designer as well.
			IntSize oImageSize = this.HasPrintGraphic ? new IntSize(this.PrintPixelWidth, this.PrintPixelHeight) : this.DefaultSize;
			if (oImageSize.Width <= 0 || oImageSize.Height <= 0)
			{
				return new IntPoint(0, 0);
			}
			IntSize oFit = FitSize(oImageSize, this.AreaShapeSize);
			int nSpaceX = this.AreaShapeWidth - oFit.Width;
			int nSpaceY = this.AreaShapeHeight - oFit.Height;
			// Example: a 160x150 area with a 200x100 image fits to 150x75, leaving 10 and 75
			// spare; Center gives 5, Middle gives 37 by integer division, and Left, Top or Even
			// give 0.
			int nX = (this.AreaHorizontalAlignment == EnumAreaHorizontalAlignment.Right) ? nSpaceX
				: (this.AreaHorizontalAlignment == EnumAreaHorizontalAlignment.Center) ? nSpaceX / 2 : 0;
			int nY = (this.AreaVerticalAlignment == EnumAreaVerticalAlignment.Bottom) ? nSpaceY
				: (this.AreaVerticalAlignment == EnumAreaVerticalAlignment.Middle) ? nSpaceY / 2 : 0;
			if (!bPrint)
			{
				return new IntPoint(nX, nY);
			}
			// The object's own axes turn with the rotation: for Rotation90 the object x axis points
			// up the sheet and its y axis to the right.
			switch (this.Rotation)
			{
				// With the example above, (5, 37) becomes (37, -5).
				case EnumRotation.Rotation90:
					return new IntPoint(nY, -nX);
				case EnumRotation.Rotation180:
					return new IntPoint(-nX, -nY);
				case EnumRotation.Rotation270:
					return new IntPoint(-nY, nX);
				default:
					return new IntPoint(nX, nY);
			}
		}

		/// <summary>
		/// 縦横比を保って領域に収まる大きさを取得します（中間値は 0 から遠い方に丸めます）。
		/// </summary>
		private static IntSize FitSize(IntSize oImage, IntSize oArea)
		{
			// The smaller ratio makes the image touch the tighter side: 200x100 into 150x150 gives
			// min(0.75, 1.5) = 0.75, so 150x75. A zero image side would give an infinite or NaN
			// scale, so the callers check that both sides are positive first.
			double nScale = Math.Min((double)oArea.Width / oImage.Width, (double)oArea.Height / oImage.Height);
			return new IntSize((int)Math.Round(oImage.Width * nScale, 0, MidpointRounding.AwayFromZero),
				(int)Math.Round(oImage.Height * nScale, 0, MidpointRounding.AwayFromZero));
		}

		/// <summary>
		/// 相対パスを基準フォルダからの絶対パスにします。
		/// </summary>
		private static string GetRootedPath(string sBasePath, string sPath)
		{
			// Only relative paths are combined with sBasePath.
			if (string.IsNullOrEmpty(sPath) || System.IO.Path.IsPathRooted(sPath))
			{
				return sPath;
			}
			return LibString.GetRootedPathFromBasePath(sBasePath, sPath);
		}

		/// <summary>
		/// ファイルに登録されたグラフィックの名称を番号から取得します（ない場合は番号のまま）。
		/// </summary>
		private static string GetGraphicName(MLFile oFile, string sNumber)
		{
			int nNumber;
			// A missing file, a missing graphic list, non-numeric text or an unknown number all
			// fall back to returning sNumber itself, so "abc" stays "abc".
			if (oFile != null && oFile.Graphics != null && int.TryParse(sNumber, out nNumber))
			{
				// The full name is needed because this enclosing class is also called Graphic.
				TELRIVIA.MLV5.Common.Graphic.Data.Graphic oGraphic = oFile.Graphics.GetGraphic(nNumber);
				if (oGraphic != null)
				{
					return oGraphic.Name;
				}
			}
			return sNumber;
		}

		/// <summary>
		/// 定数
		/// </summary>
		public class Const
		{
			/// <summary>倍率[%]の範囲</summary>
			public struct Ratio
			{
				/// <summary>
				/// Limits used by CheckRangeRatioWidth and CheckRangeRatioHeight.
				/// </summary>
				public const double Min = 1.0;
				public const double Max = 1000.0;
			}
		}

		#endregion
	}
}
