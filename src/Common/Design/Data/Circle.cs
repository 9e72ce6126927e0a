/*
 * Models a circle or arc on a label design, sized in dots, with a line type, thickness, fill and
 * colours. The Width and Height setters keep the base area size in step and raise PrintingMode
 * notifications, and the area setters route back through them so the two stay in agreement.
 * GetPrintingMode chooses between the printer's arc command and rendered graphics. GetGraphicData
 * does the rendering, and ExchangeDpm rescales the sizes when the resolution changes.
 */
using System;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Media;
using TELRIVIA.MLV5.Common.Design.UI.View.Shapes;
using TELRIVIA.MLV5.Common.Print;
using TELRIVIA.MLV5.Common.Printer;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// 円（大きさは [dot]。円弧はオブジェクトの矩形に内接する円の一部）
	/// </summary>
	[Serializable]
	public class Circle : DesignObject
	{
		#region フィールド

		private int m_nWidth;
		private int m_nHeight;
		private EnumArc m_eArc;
		private EnumLineType m_eLineType = EnumLineType.Solid;
		private int m_nBorderThickness = 1;
		private bool m_bIsBackground;
		/// <summary>
		/// Both colour settings start null; Clone keeps a null as null.
		/// </summary>
		private ObjectColorSettings m_oLineColor;
		private ObjectColorSettings m_oBackGroundColor;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Circle()
			: base(EnumObjectType.Circle)
		{
		}

		#endregion

		#region プロパティ

		/// <summary>幅[dot]</summary>
		public int Width
		{
			get { return m_nWidth; }
			set
			{
				if (value != m_nWidth)
				{
					m_nWidth = value;
					NotifyPropertyChanged("Width");
					// GetPrintingMode depends on width, height, line type, thickness and fill, so
					// each of those setters also announces PrintingMode.
					NotifyPropertyChanged("PrintingMode");
					// Keeps base.AreaShapeWidth and base.AreaShapeHeight equal to Width and Height
					// after each change.
					UpdateAreaShapeSize();
				}
			}
		}

		/// <summary>高さ[dot]</summary>
		public int Height
		{
			get { return m_nHeight; }
			set
			{
				if (value != m_nHeight)
				{
					m_nHeight = value;
					NotifyPropertyChanged("Height");
					NotifyPropertyChanged("PrintingMode");
					UpdateAreaShapeSize();
				}
			}
		}

		/// <summary>描く円弧</summary>
		public EnumArc Arc
		{
			get { return m_eArc; }
			set
			{
				if (value != m_eArc)
				{
					m_eArc = value;
					NotifyPropertyChanged("Arc");
				}
			}
		}

		/// <summary>線の種類</summary>
		public EnumLineType LineType
		{
			get { return m_eLineType; }
			set
			{
				if (value != m_eLineType)
				{
					m_eLineType = value;
					NotifyPropertyChanged("LineType");
					NotifyPropertyChanged("PrintingMode");
				}
			}
		}

		/// <summary>線の太さ[dot]</summary>
		public int BorderThickness
		{
			get { return m_nBorderThickness; }
			set
			{
				if (value != m_nBorderThickness)
				{
					m_nBorderThickness = value;
					NotifyPropertyChanged("BorderThickness");
					NotifyPropertyChanged("PrintingMode");
				}
			}
		}

		/// <summary>塗りつぶす</summary>
		public bool IsBackground
		{
			get { return m_bIsBackground; }
			set
			{
				if (value != m_bIsBackground)
				{
					m_bIsBackground = value;
					NotifyPropertyChanged("IsBackground");
					NotifyPropertyChanged("PrintingMode");
				}
			}
		}

		/// <summary>線の色</summary>
		public ObjectColorSettings LineColor
		{
			get { return m_oLineColor; }
			set
			{
				if (value != m_oLineColor)
				{
					m_oLineColor = value;
					NotifyPropertyChanged("LineColor");
				}
			}
		}

		/// <summary>背景の色</summary>
		public ObjectColorSettings BackGroundColor
		{
			get { return m_oBackGroundColor; }
			set
			{
				if (value != m_oBackGroundColor)
				{
					m_oBackGroundColor = value;
					NotifyPropertyChanged("BackGroundColor");
				}
			}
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
		/// 領域の幅（幅と同じ）
		/// </summary>
		[XmlIgnore]
		public override int AreaShapeWidth
		{
			get { return base.AreaShapeWidth; }
			// Routes the value through Width, so the change is notified and reaches the base area
			// through UpdateAreaShapeSize.
			set { Width = value; }
		}

		/// <summary>
		/// 領域の高さ（高さと同じ）
		/// </summary>
		[XmlIgnore]
		public override int AreaShapeHeight
		{
			get { return base.AreaShapeHeight; }
			set { Height = value; }
		}

		/// <summary>
		/// 領域の大きさ（幅と高さと同じ）
		/// </summary>
		[XmlIgnore]
		public override IntSize AreaShapeSize
		{
			get { return base.AreaShapeSize; }
			// Width is set before Height, each through its own setter, so two separate rounds of
			// notifications fire.
			set { Width = value.Width; Height = value.Height; }
		}

		/// <summary>
		/// 領域（位置と、幅・高さ）
		/// </summary>
		[XmlIgnore]
		public override IntRect AreaShapeRect
		{
			get { return base.AreaShapeRect; }
			set { Location = value.Location; Width = value.Width; Height = value.Height; }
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
		/// 帳票マスク（フォームオーバーレイ）に配置できるか（常に印字する場合のみ）
		/// </summary>
		[XmlIgnore]
		public override bool CanFormOverLay
		{
			get { return this.PrintMode == EnumPrintMode.Print; }
		}
		#endregion

		#region メソッド

		/// <summary>
		/// 値が同じコピーを作成します（参照型の設定も複製します）。
		/// </summary>
		public override object Clone()
		{
			Circle oClone = (Circle)base.Clone();
			oClone.m_nWidth = this.m_nWidth;
			oClone.m_nHeight = this.m_nHeight;
			oClone.m_eArc = this.m_eArc;
			oClone.m_eLineType = this.m_eLineType;
			oClone.m_nBorderThickness = this.m_nBorderThickness;
			oClone.m_bIsBackground = this.m_bIsBackground;
			oClone.m_oLineColor = this.m_oLineColor != null ? this.m_oLineColor.Clone() as ObjectColorSettings : null;
			oClone.m_oBackGroundColor = this.m_oBackGroundColor != null ? this.m_oBackGroundColor.Clone() as ObjectColorSettings : null;
			return oClone;
		}

		/// <summary>
		/// 円の半径[dot]（幅の半分）を取得します。
		/// </summary>
		public int GetRadius()
		{
			// Uses integer division on Width alone; for example, a width of 41 gives a radius of
			// 20. Height is ignored, which is why GetPrintingMode requires Width == Height before
			// using the arc command.
			return Width / 2;
		}

		/// <summary>
		/// 円弧コマンドの位置（円の中心を印字の回転に合わせて置いた位置）を取得します。
		/// </summary>
		public IntPoint GetCommandLocate()
		{
			int nRadius = GetRadius();
			// The centre is offset from X and Y by the radius; for example, X 10, Y 20 and Width
			// 40 give (30, 40), which is passed with (X, Y) and Rotation to TransformPoint.
			return BodyCommandBuilder.TransformPoint(Rotation, new IntPoint(X, Y), new IntPoint(X + nRadius, Y + nRadius));
		}

		/// <summary>
		/// 実線・塗りつぶしなしで、プリンタの円弧コマンドで描ける大きさのときはコマンド、それ以外はグラフィックで印字します。
		/// </summary>
		public override EnumPrintingMode GetPrintingMode(PrinterInfo oPrinterInfo)
		{
			// The arc command is used only for a solid, unfilled, round shape whose radius and
			// thickness the printer's arc command accepts. For example, a 60 x 60 solid circle
			// with thickness 2 is checked with radius 30; anything else is printed as a graphic.
			if (LineType == EnumLineType.Solid && !IsBackground && Width == Height &&
				oPrinterInfo.ArcCommand.InBounds(GetRadius(), BorderThickness))
			{
				return GetPrintingModeByPrintColor();
			}
			return EnumPrintingMode.Graphic;
		}

		/// <summary>
		/// グラフィック印字用に円を描画したデータを取得します。
		/// </summary>
		public override byte[] GetGraphicData(bool bDebugSaveFile, out int nPixelWidth, out int nPixelHeight)
		{
			Geometry oGeometry;
			// Identity conversion: the sizes are already in dots and are passed through unchanged
			// as doubles.
			Func<int, double> f = (v) => { return v; };
			// Draws at Width x Height using the on colour and opaque white; the result is then
			// converted to printer data by halftoning.
			Brush oBrush = CircleShapeContent.GetBrush(this, new Size(Width, Height), GetOnColor(), Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF),
				f, true, out oGeometry, EnumDeviceType.TelriviaPrinter);
			return CreateGraphicDataCore(oBrush, EnumConvertMethod.HalfTone, bDebugSaveFile, Width, Height, out nPixelWidth, out nPixelHeight);
		}

		/// <summary>
		/// 幅・高さ・線の太さ[dot] を変更後の解像度の値にします。
		/// </summary>
		public override void ExchangeDpm(double nOldDpm, double nNewDpm, PrinterInfo oNewPrinterInfo, EnumDeviceType oDeviceType)
		{
			// The base conversion runs first; the three assignments then go through the setters,
			// so the area size and PrintingMode notifications follow the new values.
			base.ExchangeDpm(nOldDpm, nNewDpm, oNewPrinterInfo, oDeviceType);
			Width = Library.ExchangeDpm(Width, nOldDpm, nNewDpm);
			Height = Library.ExchangeDpm(Height, nOldDpm, nNewDpm);
			BorderThickness = Library.ExchangeDpm(BorderThickness, nOldDpm, nNewDpm);
		}

		/// <summary>
		/// 幅と高さを領域の大きさにします。
		/// </summary>
		private void UpdateAreaShapeSize()
		{
			// Writes to the base properties so the values reach the stored area rather than this
			// class's overrides, which redirect to Width and Height.
			base.AreaShapeWidth = Width;
			base.AreaShapeHeight = Height;
		}

		#endregion
	}
}
