/*
 * Holds a line design object defined by a start point (X, Y) and an end point (EndX, EndY), plus
 * its length, thickness, style and color. Horizontal and Vertical lines derive the end point from
 * X/Y and LineLength, and their area size from length and thickness. Free lines take their area
 * from the box spanned by the two points. Moving X or Y shifts the end point by the same amount
 * unless IsEnableUpdateEndPoint is cleared; ExchangeDpm and the free-line rotations clear it
 * around their absolute updates. The class also chooses the print mode, renders bitmaps, converts
 * DPM and remaps the color variable.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Media;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.Design.UI.View.Shapes;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// Lineオブジェクトデータを表すクラスです。
	/// </summary>
	[System.Serializable]
	public class Line
		: DesignObject
	{
		/// <summary>
		/// Last X recorded by FitToEndX, used to work out how far X moved. The value -1 means
		/// nothing is recorded yet, so the first assignment of X does not shift EndX.
		/// </summary>
		private int m_nBeforeX = -1;
		/// <summary>
		/// Last Y recorded by FitToEndY; -1 means nothing is recorded yet, matching m_nBeforeX.
		/// </summary>
		private int m_nBeforeY = -1;

		/// <summary>
		/// When false, the X/Y setters still record the new position but leave the end point where
		/// it is.
		/// </summary>
		private bool m_bIsEnableUpdateEndPoint = true;

		private EnumDirection m_eDirection;
		private int m_nLineLength;
		private EnumLineType m_eLineType;
		private int m_nStrokeThickness;
		private int m_nEndX;
		private int m_nEndY;
		private EnumStartPointType m_eStartPointType;
		private EnumEndPointType m_eEndPointType;
		private ObjectColorSettings m_oLineColor;

		/// <summary>
		/// 定数クラスです。
		/// </summary>
		public class Const
		{
			/// <summary>
			/// Directionの値を表す定数です。
			/// </summary>
			internal struct Direction
			{
				/// <summary>
				/// Directionの初期値です。
				/// </summary>
				internal const EnumDirection Default = EnumDirection.Horizontal;
			}

			/// <summary>
			/// LineLengthの値を表す定数です。
			/// </summary>
			public struct LineLength
			{
				/// <summary>
				/// LineLengthの初期値です。
				/// </summary>
				internal const double Default = 10.0;

				/// <summary>
				/// 最小値です（8dot・12dotプリンタ時）
				/// </summary>
				public const int Min_8or12dot = 2;

				/// <summary>
				/// 最小値です（24dotプリンタ時）
				/// </summary>
				public const int Min_24dot = 4;

				/// <summary>
				/// LineLengthに設定できる最大の値（印字物理サイズ）（mm）
				/// </summary>
				public const double Max = 1456;
			}

			/// <summary>
			/// LineTypeの値を表す定数です。
			/// </summary>
			internal struct LineType
			{
				/// <summary>
				/// LineTypeの初期値です。
				/// </summary>
				internal const EnumLineType Default = EnumLineType.Solid;
			}

			/// <summary>
			/// StrokeThicknessの値を表す定数です。
			/// </summary>
			public struct StrokeThickness
			{
				/// <summary>
				/// StrokeThicknessの初期値です。（mm）
				/// </summary>
				internal const double Default = 1f;

				/// <summary>
				/// StrokeThicknessに設定できる最大の値です。(dot)
				/// </summary>
				public const int Max = 99;

				/// <summary>
				/// StrokeThicknessに設定できる最大の値(mm)です。
				/// </summary>
				public const double MmMax = 100;

				/// <summary>
				/// StrokeThicknessに設定できる最小の値です。
				/// </summary>
				public const int Min = 1;
			}

			/// <summary>
			/// StartPointTypeの値を表す定数です。
			/// </summary>
			public struct StartPointType
			{
				/// <summary>
				/// StartPointTypeの初期値です。
				/// </summary>
				internal const EnumStartPointType Default = EnumStartPointType.None;
			}

			/// <summary>
			/// EndPointTypeの値を表す定数です。
			/// </summary>
			public struct EndPointType
			{
				/// <summary>
				/// EndPointTypeの初期値です。
				/// </summary>
				internal const EnumEndPointType Default = EnumEndPointType.None;
			}

			/// <summary>
			/// DataTypeの値を表す定数です。
			/// </summary>
			public struct DataType
			{
				/// <summary>
				/// DataTypeの初期値です。
				/// </summary>
				public const EnumDataType Default = EnumDataType.Variable;
			}

			/// <summary>
			/// IsVariableの値を表す定数です。
			/// </summary>
			public struct IsVariable
			{
				/// <summary>
				/// IsVariableの初期値です。
				/// </summary>
				public const bool Default = false;
			}

			/// <summary>
			/// CreateLineの値を表す定数です。
			/// </summary>
			public struct CreateLine
			{
				/// <summary>
				/// X座標以外がドラッグ操作の場合の最小値です(dot)。
				/// </summary>
				internal const int AcceptRangeMin = -20;

				/// <summary>
				/// X座標以外がドラッグ操作の場合の最大値です(dot)。
				/// </summary>
				internal const int AcceptRangeMax = 20;
			}
		}

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public Line()
			: base(EnumObjectType.Line)
		{
		}

		/// <summary>
		/// 文字ブロックX座標を取得します。
		/// </summary>
		public override int X
		{
			get
			{
				return base.X;
			}

			// FitToEndX must run after base.X is stored, because it reads the new X. Example: with
			// X 10 to 15 and EndX 50, EndX becomes 55. There is no equality check, so every
			// assignment notifies and recomputes the area.
			set
			{
				base.X = value;

				FitToEndX();

				NotifyPropertyChanged("X");

				UpdateAreaShapeRect();
			}
		}

		/// <summary>
		/// 文字ブロックY座標を取得します。
		/// </summary>
		public override int Y
		{
			get
			{
				return base.Y;
			}

			// Same as X: with Y 20 to 12 and EndY 60, EndY becomes 52, provided end-point updating
			// is enabled.
			set
			{
				base.Y = value;

				FitToEndY();

				NotifyPropertyChanged("Y");

				UpdateAreaShapeRect();
			}
		}

		/// <summary>
		/// オブジェクトの位置を編集可能な状態にするかどうか
		/// </summary>
		[XmlIgnore]
		public override bool CanEditPos { get { return true; } }

		/// <summary>
		/// データ参照先の種類を取得します。
		/// </summary>
		[XmlIgnore]
		public override EnumDataReferenceType DataReferenceType
		{
			get
			{
				return EnumDataReferenceType.Other;
			}
		}

		/// <summary>
		/// 一行全体のデータを取得します。
		/// </summary>
		[XmlIgnore]
		public override string DataString
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Directionを取得、設定します。
		/// </summary>
		public EnumDirection Direction
		{
			get
			{
				return m_eDirection;
			}

			// PrintingMode is also notified because GetPrintingMode depends on the direction. The
			// area is recomputed because width and height swap between Horizontal and Vertical.
			set
			{
				if (value != m_eDirection)
				{
					m_eDirection = value;

					NotifyPropertyChanged("Direction");
					NotifyPropertyChanged("PrintingMode");

					UpdateAreaShapeRect();
				}
			}
		}

		/// <summary>
		/// LineLengthを取得、設定します(dot)。
		/// </summary>
		public int LineLength
		{
			get
			{
				return m_nLineLength;
			}

			// For straight lines the end point follows the length. Example: Horizontal with X =
			// 100 and length 40 gives EndX = 140. A Free line's end point is left unchanged. This
			// setter is not gated by IsEnableUpdateEndPoint.
			set
			{
				if (value != m_nLineLength)
				{
					m_nLineLength = value;

					NotifyPropertyChanged("LineLength");
					NotifyPropertyChanged("PrintingMode");

					UpdateAreaShapeRect();

					switch (Direction)
					{
					case EnumDirection.Horizontal:
						this.EndX = this.X + this.LineLength;
						break;

					case EnumDirection.Vertical:
						this.EndY = this.Y + this.LineLength;
						break;
					}
				}
			}
		}

		/// <summary>
		/// LineTypeを取得、設定します。
		/// </summary>
		public EnumLineType LineType
		{
			get
			{
				return m_eLineType;
			}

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

		/// <summary>
		/// StrokeThicknessを取得、設定します(dot)。
		/// </summary>
		public int StrokeThickness
		{
			get
			{
				return m_nStrokeThickness;
			}

			// Thickness is the area height of a horizontal line and the area width of a vertical
			// one, hence the area update.
			set
			{
				if (value != m_nStrokeThickness)
				{
					m_nStrokeThickness = value;

					NotifyPropertyChanged("StrokeThickness");
					NotifyPropertyChanged("PrintingMode");

					UpdateAreaShapeRect();
				}
			}
		}

		/// <summary>
		/// Endxを取得、設定します。
		/// </summary>
		public int EndX
		{
			get
			{
				return m_nEndX;
			}

			// The area update here only changes anything for Free lines, whose area is spanned by
			// the two points.
			set
			{
				if (value != m_nEndX)
				{
					m_nEndX = value;

					NotifyPropertyChanged("EndX");

					UpdateAreaShapeRect();
				}
			}
		}

		/// <summary>
		/// EndYを取得、設定します。
		/// </summary>
		public int EndY
		{
			get
			{
				return m_nEndY;
			}

			set
			{
				if (value != m_nEndY)
				{
					m_nEndY = value;

					NotifyPropertyChanged("EndY");

					UpdateAreaShapeRect();
				}
			}
		}

		/// <summary>
		/// 始点タイプを取得、設定します。
		/// </summary>
		public EnumStartPointType StartPointType
		{
			get
			{
				return m_eStartPointType;
			}

			set
			{
				if (value != m_eStartPointType)
				{
					m_eStartPointType = value;

					NotifyPropertyChanged("StartPointType");
				}
			}
		}

		/// <summary>
		/// 終点タイプを取得、設定します。
		/// </summary>
		public EnumEndPointType EndPointType
		{
			get
			{
				return m_eEndPointType;
			}

			set
			{
				if (value != m_eEndPointType)
				{
					m_eEndPointType = value;

					NotifyPropertyChanged("EndPointType");
				}
			}
		}

		/// <summary>
		/// 線の色を取得、設定します。
		/// </summary>
		public ObjectColorSettings LineColor
		{
			get
			{
				return m_oLineColor;
			}

			// This compares references, so assigning a different settings object with equal
			// contents still notifies.
			set
			{
				if (value != m_oLineColor)
				{
					m_oLineColor = value;
					NotifyPropertyChanged("LineColor");
				}
			}
		}

		/// <summary>
		/// おおまかな設定ができるかどうかを取得します。
		/// </summary>
		[XmlIgnore]
		public override bool CanCompactSetting
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// 基本設定項目のタブを表示状態にできるかの状態を取得します。
		/// </summary>
		[XmlIgnore]
		public override bool CanBasicSetting
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// オブジェクトエリアの幅を取得、設定します。
		/// </summary>
		[XmlIgnore]
		public override int AreaShapeWidth
		{
			get
			{
				return base.AreaShapeWidth;
			}

			// Area size changes are turned into direction, length and thickness by
			// FitToAreaShapeSize rather than being stored directly. Free lines ignore them.
			set
			{
				this.FitToAreaShapeSize(value, this.AreaShapeHeight);
			}
		}

		/// <summary>
		/// オブジェクトエリアの高さを取得、設定します。
		/// </summary>
		[XmlIgnore]
		public override int AreaShapeHeight
		{
			get
			{
				return base.AreaShapeHeight;
			}

			set
			{
				this.FitToAreaShapeSize(this.AreaShapeWidth, value);
			}
		}

		/// <summary>
		/// オブジェクトエリアのサイズを取得、設定します。
		/// </summary>
		[XmlIgnore]
		public override IntSize AreaShapeSize
		{
			get
			{
				return base.AreaShapeSize;
			}

			set
			{
				this.FitToAreaShapeSize(value.Width, value.Height);
			}
		}

		/// <summary>
		/// オブジェクトエリア全体を取得、設定します。
		/// </summary>
		[XmlIgnore]
		public override IntRect AreaShapeRect
		{
			get
			{
				return base.AreaShapeRect;
			}

			// Location is set first, then both ends are shifted by the move. If Location already
			// went through the X/Y overrides, the recorded previous position already matches, so
			// these calls add zero. Only after that is the size applied.
			set
			{
				this.Location = value.Location;
				this.FitToEndX();
				this.FitToEndY();
				this.FitToAreaShapeSize(value.Width, value.Height);
			}
		}

		/// <summary>
		/// オーバーレイ（レイヤー）機能で表示できるかどうかを取得します。
		/// </summary>
		[XmlIgnore]
		public override bool CanFormOverLay
		{
			get
			{
				// Only lines in Print mode can be shown as an overlay.
				if (this.PrintMode != EnumPrintMode.Print)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}


		/// <summary>
		/// 始点の方向角度を取得します。
		/// </summary>
		[XmlIgnore]
		public double StartPointAngle
		{
			get
			{
				// Atan2 gives the start-to-end direction in degrees within (-180, 180]. Negative
				// results are moved into [0, 360). Example: start (0,0) and end (10,-10) gives
				// -45, which becomes 315.
				double nAngle = System.Math.Atan2(this.EndY - this.Y, this.EndX - this.X) * 180.0 / System.Math.PI % 360;

				if (nAngle < 0.0)
				{
					nAngle = 360 + nAngle;
				}

				// The rotation offset is added without wrapping, so results reach up to but not
				// including 630. For example, 315 with Rotation90 gives 405.
				switch (this.Rotation)
				{
					case EnumRotation.Rotation90:
						nAngle += 90;
						break;
					case EnumRotation.Rotation180:
						nAngle += 180;
						break;
					case EnumRotation.Rotation270:
						nAngle += 270;
						break;
				}

				return nAngle;
			}
		}
		/// <summary>
		/// 終点の方向角度を取得します。
		/// </summary>
		[XmlIgnore]
		public double EndPointAngle
		{
			get
			{
				// Points the opposite way, wrapped into [0, 360). Example: a StartPointAngle of
				// 405 gives 585 % 360 = 225.
				return (StartPointAngle + 180.0) % 360;
			}
		}

		/// <summary>
		/// ラインの垂直方向を取得します。
		/// </summary>
		[XmlIgnore]
		public EnumLineVerticalDirection LineVerticalDirection
		{
			get
			{
				if (this.Y < this.EndY)
				{
					return EnumLineVerticalDirection.TopToBottom;
				}
				else if (this.Y > this.EndY)
				{
					return EnumLineVerticalDirection.BottomToTop;
				}
				else
				{
					return EnumLineVerticalDirection.None;
				}
			}
		}

		/// <summary>
		/// ラインの水平方向を取得します。
		/// </summary>
		[XmlIgnore]
		public EnumLineHorizontalDirection LineHorizontalDirection
		{
			get
			{
				if (this.X < this.EndX)
				{
					return EnumLineHorizontalDirection.LeftToRight;
				}
				else if (this.X > this.EndX)
				{
					return EnumLineHorizontalDirection.RightToLeft;
				}
				else
				{
					return EnumLineHorizontalDirection.None;
				}
			}
		}

		/// <summary>
		/// 終点の座標計算を行うか
		/// </summary>
		[XmlIgnore]
		public bool IsEnableUpdateEndPoint
		{
			get { return m_bIsEnableUpdateEndPoint; }
			set { m_bIsEnableUpdateEndPoint = value; }
		}

		/// <summary>
		/// フリーラインの方向を取得する。
		/// </summary>
		[XmlIgnore]
		public EnumFreeDirection FreeLineDirection
		{
			get
			{
				EnumFreeDirection oDirection;
				// Ties fall into the <= branches, so a line whose ends coincide reports NWSE. A
				// line with equal X values but a rising Y reports SWNE.
				if (this.X <= this.EndX)
				{
					if (this.Y <= this.EndY)
					{
						oDirection = EnumFreeDirection.NWSE;
					}
					else
					{
						oDirection = EnumFreeDirection.SWNE;
					}
				}
				else
				{
					if (this.Y <= this.EndY)
					{
						oDirection = EnumFreeDirection.NESW;
					}
					else
					{
						oDirection = EnumFreeDirection.SENW;
					}
				}
				return oDirection;
			}
		}

		/// <summary>
		/// Xロケーションオフセットを取得
		/// </summary>
		[XmlIgnore]
		public int LocationOffsetX
		{
			get
			{
				int nOffsetX = 0;

				// Gives the distance from the left edge of the area to the start point. It is the
				// full width when the start lies right of the end (SENW, NESW). Straight lines
				// always get 0.
				if (this.Direction == EnumDirection.Free)
				{
					switch (this.FreeLineDirection)
					{
						case EnumFreeDirection.NWSE:
							break;
						case EnumFreeDirection.SENW:
							nOffsetX = AreaShapeWidth;
							break;
						case EnumFreeDirection.NESW:
							nOffsetX = AreaShapeWidth;
							break;
						case EnumFreeDirection.SWNE:
							break;
					}
				}
				return nOffsetX;
			}
		}

		/// <summary>
		/// Yロケーションオフセットを取得
		/// </summary>
		[XmlIgnore]
		public int LocationOffsetY
		{
			get
			{
				int nOffsetY = 0;

				// Gives the distance from the top of the area to the start point. It is the full
				// height when the start lies below the end (SWNE, SENW). Straight lines always get
				// 0.
				if (this.Direction == EnumDirection.Free)
				{
					switch (this.FreeLineDirection)
					{
						case EnumFreeDirection.NWSE:
							break;
						case EnumFreeDirection.SWNE:
							nOffsetY = AreaShapeHeight;
							break;
						case EnumFreeDirection.SENW:
							nOffsetY = AreaShapeHeight;
							break;
						case EnumFreeDirection.NESW:
							break;
					}
				}
				return nOffsetY;
			}
		}

		/// <summary>
		/// クローンを生成して返します。
		/// </summary>
		/// <returns>生成したオブジェクト</returns>
		public override object Clone()
		{
			// Direction is copied before LineLength so that the length setter derives the matching
			// end coordinate. EndX and EndY are assigned afterwards, so the source's exact end
			// point wins over the derived one.
			Line oClone = (Line)base.Clone();

			oClone.Direction = this.Direction;
			oClone.LineLength = this.LineLength;
			oClone.LineType = this.LineType;
			oClone.StrokeThickness = this.StrokeThickness;
			oClone.EndX = this.EndX;
			oClone.EndY = this.EndY;
			oClone.StartPointType = this.StartPointType;
			oClone.EndPointType = this.EndPointType;
			// Records the source position as the clone's previous X/Y, so a later move of the
			// clone shifts its end point by the real difference.
			oClone.m_nBeforeX = this.X;
			oClone.m_nBeforeY = this.Y;

			if (this.LineColor != null)
			{
				// The color is cloned, not shared, and is written to the field, so no LineColor
				// notification is raised.
				oClone.m_oLineColor = this.LineColor.Clone() as ObjectColorSettings;
			}
			else
			{
				oClone.m_oLineColor = null;
			}

			return oClone;
		}

		/// <summary>
		/// 旧プリンタのDPM設定から新プリンタのDPM設定に値をコンバートします。
		/// </summary>
		/// <param name="nOldDpm">変更前のプリンタ設定のDPM値</param>
		/// <param name="nNewDpm">変更を行う対象のプリンタのDPM値</param>
		/// <param name="oNewPrinterInfo">変更を行う対象のプリンタの情報</param>
		/// <param name="oDeviceType">更新を行う基準のデバイスタイプ</param>
		public override void ExchangeDpm(double nOldDpm, double nNewDpm, TELRIVIA.MLV5.Common.Printer.PrinterInfo oNewPrinterInfo, EnumDeviceType oDeviceType)
		{
			// Stops base.ExchangeDpm's change of X/Y from shifting the end point by the move,
			// since the end point is converted on its own below.
			this.m_bIsEnableUpdateEndPoint = false;

			base.ExchangeDpm(nOldDpm, nNewDpm, oNewPrinterInfo, oDeviceType);

			// The end points are converted before LineLength, whose setter then derives the end point
			// of a straight line from the converted X/Y and length.
			this.EndX = Library.ExchangeDpm(this.EndX, nOldDpm, nNewDpm);
			this.EndY = Library.ExchangeDpm(this.EndY, nOldDpm, nNewDpm);

			// 変更前のプリンタ設定のDPMから変更するプリンタ設定のDPMに値を転換
			this.LineLength = Library.ExchangeDpm(this.LineLength, nOldDpm, nNewDpm);
			// The minimum length is 4 dots when the new resolution is 24 DPM, and 2 dots for any
			// other resolution. For example, a 1-dot line converted to a 24 DPM printer becomes at
			// least 4 dots. Each clamped length passes through the LineLength setter again, which
			// re-derives the end point of a straight line.
			int nMin = (nNewDpm == 24.0) ? Const.LineLength.Min_24dot : Const.LineLength.Min_8or12dot;
			if (oDeviceType == EnumDeviceType.TelriviaPrinter)
			{
				// A Telrivia printer clamps the length to the printer's printable area height. Other
				// device types clamp it to 1456 mm converted to dots.
				this.LineLength = Library.RoundRange(this.LineLength, nMin, oNewPrinterInfo.Area.Height);
			}
			else
			{
				int nMax = Library.MmToDot(nNewDpm, Const.LineLength.Max);
				this.LineLength = Library.RoundRange(this.LineLength, nMin, nMax);
			}
			this.StrokeThickness = Library.ExchangeDpm(this.StrokeThickness, nOldDpm, nNewDpm);
			if (oDeviceType == EnumDeviceType.TelriviaPrinter)
			{
				// A Telrivia printer limits thickness to 1..99 dots. Other device types allow 1 dot up
				// to 100 mm converted to dots.
				this.StrokeThickness = Library.RoundRange(this.StrokeThickness, Const.StrokeThickness.Min, Const.StrokeThickness.Max);
			}
			else
			{
				int nMax = Library.MmToDot(nNewDpm, Const.StrokeThickness.MmMax);
				this.StrokeThickness = Library.RoundRange(this.StrokeThickness, Const.StrokeThickness.Min, nMax);
			}
			
			// End-point updating is turned back on only after every converted value has been
			// assigned.
			this.m_bIsEnableUpdateEndPoint = true;
		}

		/// <summary>
		/// 印刷モードの情報を取得して返します。
		/// </summary>
		/// <param name="oPrinterInfo">プリンタ情報</param>
		/// <returns>印刷モードの情報</returns>
		public override EnumPrintingMode GetPrintingMode(TELRIVIA.MLV5.Common.Printer.PrinterInfo oPrinterInfo)
		{
			if (this.m_eLineType == EnumLineType.Solid)
			{
				// Because && binds tighter than ||, this reads as (horizontal and InHorizontal) or
				// (vertical and InVertical). Free lines and non-solid lines therefore always fall
				// through to Graphic.
				if ((this.m_eDirection == EnumDirection.Horizontal)
					&& oPrinterInfo.LineCommand.InHorizontal(this.LineLength, this.StrokeThickness) || (this.m_eDirection == EnumDirection.Vertical)
					&& oPrinterInfo.LineCommand.InVertical(this.LineLength, this.StrokeThickness))
				{
					// Even a line that fits the printer's line command is printed as graphic
					// unless its print color also allows command mode.
					if (this.GetPrintingModeByPrintColor() == EnumPrintingMode.Command)
					{
						return EnumPrintingMode.Command;
					}
				}
			}

			return EnumPrintingMode.Graphic;
		}

		/// <summary>
		/// 印刷データをビットパーピクセルのバイト配列にコンバートして返します。
		/// </summary>
		/// <param name="bDebugSaveFile">デバッグ用ファイルを出力するかどうかのフラグ</param>
		/// <param name="nPixelWidth">印刷データのbyte数（横）</param>
		/// <param name="nPixelHeight">印刷データのbyte数（縦）</param>
		/// <returns>ビットパーピクセルのデータ</returns>
		public override byte[] GetGraphicData(bool bDebugSaveFile, out int nPixelWidth, out int nPixelHeight)
		{
			Color stFrontColor = GetOnColor(); // 前景色（印字）
			// Opaque white marks the pixels that are not printed.
			Color stBackColor = Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF); // 背景色（非印字）

			// Maps dots one to one onto drawing coordinates, so the brush is built at print
			// resolution.
			System.Func<int, double> oDotToCoordinate = (nDot) =>
			{
				return (double)nDot;
			};

			int nWidth, nHeight;
			// The bitmap size is length by thickness, swapped for vertical lines. A Free line gets
			// 0 x 0 here; GetGraphicDataFree measures free lines from their drawing bounds
			// instead.
			if (this.Direction == EnumDirection.Horizontal)
			{
				nWidth = this.LineLength;
				nHeight = this.StrokeThickness;
			}
			else if (this.Direction == EnumDirection.Vertical)
			{
				nWidth = this.StrokeThickness;
				nHeight = this.LineLength;
			}
			else
			{
				nWidth = 0;
				nHeight = 0;
			}

			Geometry oGeometry;
			Brush oBrush = LineShapeContent.GetBrush(this, new System.Windows.Size(nWidth, nHeight), stFrontColor, stBackColor, true, oDotToCoordinate, true, out oGeometry);

			return this.CreateGraphicDataCore(oBrush, EnumConvertMethod.HalfTone, bDebugSaveFile, nWidth, nHeight, out nPixelWidth, out nPixelHeight);
		}
		/// <summary>
		/// 印刷データをビットパーピクセルのバイト配列にコンバートして返します。
		/// </summary>
		/// <param name="bDebugSaveFile">デバッグ用ファイルを出力するかどうかのフラグ</param>
		/// <param name="nLocationX">印刷データの描画位置X座標</param>
		/// <param name="nLocationY">印刷データの描画位置Y座標</param>
		/// <param name="nPixelWidth">印刷データのbyte数（横）</param>
		/// <param name="nPixelHeight">印刷データのbyte数（縦）</param>
		/// <returns>ビットパーピクセルのデータ</returns>
		public byte[] GetGraphicDataFree(bool bDebugSaveFile, out int nLocationX, out int nLocationY, out int nPixelWidth, out int nPixelHeight)
		{
			// The output position starts at the start point and is moved only if the drawing
			// reaches into negative coordinates.
			nLocationX = this.X;
			nLocationY = this.Y;

			Color stFrontColor = GetOnColor(); // 前景色（印字）
			Color stBackColor = Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF); // 背景色（非印字）

			System.Func<int, double> oDotToCoordinate = (nDot) =>
			{
				return (double)nDot;
			};

			Geometry oGeometry;
			DrawingGroup oGroup = new DrawingGroup();
			Brush oBrush = LineShapeContent.GetBrush(this, new System.Windows.Size(0,0), stFrontColor, stBackColor, true, oDotToCoordinate, true, out oGeometry, oGroup);
			System.Windows.Rect oRect = oGroup.Bounds;

			// A negative bounds origin, such as a thick stroke or end cap reaching past the start
			// point, moves the output position by that amount, rounded away from zero. Example: a
			// bounds X of -2.5 gives nLocationX = X - 3.
			if (oRect.Location.X < 0)
			{
				nLocationX = this.X + (int)System.Math.Round(oRect.Location.X, System.MidpointRounding.AwayFromZero);
			}
			if (oRect.Location.Y < 0)
			{
				nLocationY = this.Y + (int)System.Math.Round(oRect.Location.Y, System.MidpointRounding.AwayFromZero);
			}

			int nWidth = (int)System.Math.Round(oRect.Size.Width, System.MidpointRounding.AwayFromZero);
			int nHeight = (int)System.Math.Round(oRect.Size.Height, System.MidpointRounding.AwayFromZero);

			//ドローイングオブジェクトが原点ではない位置に描画されているのを原点配置にする
			oRect.Location = new System.Windows.Point(0, 0);
			// A DrawingBrush maps its drawing's own bounds into the output area, so the drawing is
			// rendered from the top-left of its bounds rather than from the coordinate origin.
			oBrush = new DrawingBrush(oGroup);

			return this.CreateGraphicDataCore(oBrush, EnumConvertMethod.HalfTone, bDebugSaveFile, nWidth, nHeight, out nPixelWidth, out nPixelHeight);
		}

		/// <summary>
		/// FreeLineを右90度回転させる
		/// </summary>
		public void FreeLineRotateRight90()
		{
			// Rotating the normalized rectangle by 90 or 270 degrees about its center gives the
			// same bounds: width and height swap around the same center. The direction of turn
			// therefore comes only from the corner chosen for each FreeLineDirection. Example:
			// (0,0) to (40,20) has center (20,10) and bounds X=10, Y=-10, 20 x 40, so the new
			// start is TopRight (30,-10) and the new end is BottomLeft (10,30).
			IntRect oLineRect = this.GetFreeLineRect();
			System.Windows.Point oStartPoint = new System.Windows.Point();
			System.Windows.Point oEndPoint = new System.Windows.Point();
			System.Windows.Media.RotateTransform oRotateTransform = new System.Windows.Media.RotateTransform();
			oRotateTransform.Angle = 270;
			oRotateTransform.CenterX = oLineRect.X + (oLineRect.Width / 2.0);
			oRotateTransform.CenterY = oLineRect.Y + (oLineRect.Height / 2.0);
			RectangleGeometry oRectangleGeometry = new RectangleGeometry(oLineRect.ToRect(), 0, 0, oRotateTransform);
			switch (this.FreeLineDirection)
			{
				case EnumFreeDirection.NWSE:
					oStartPoint = oRectangleGeometry.Bounds.TopRight;
					oEndPoint = oRectangleGeometry.Bounds.BottomLeft;
					break;
				case EnumFreeDirection.SWNE:
					oStartPoint = oRectangleGeometry.Bounds.TopLeft;
					oEndPoint = oRectangleGeometry.Bounds.BottomRight;
					break;
				case EnumFreeDirection.SENW:
					oStartPoint = oRectangleGeometry.Bounds.BottomLeft;
					oEndPoint = oRectangleGeometry.Bounds.TopRight;
					break;
				case EnumFreeDirection.NESW:
					oStartPoint = oRectangleGeometry.Bounds.BottomRight;
					oEndPoint = oRectangleGeometry.Bounds.TopLeft;
					break;
			}
			IntPoint oStart = new IntPoint(oStartPoint);
			IntPoint oEnd = new IntPoint(oEndPoint);

			// Both ends are assigned absolutely here, so the X/Y setters must not shift the end
			// point by the move in between.
			this.IsEnableUpdateEndPoint = false;
			this.X = oStart.X;
			this.Y = oStart.Y;
			this.EndX = oEnd.X;
			this.EndY = oEnd.Y;
			this.IsEnableUpdateEndPoint = true;

		}

		/// <summary>
		/// FreeLineを左90度回転させる
		/// </summary>
		public void FreeLineRotateLeft90()
		{
			// Uses the same bounds as the right turn; this corner table turns the other way.
			// Example: for NWSE, the start moves to BottomLeft and the end to TopRight.
			IntRect oLineRect = this.GetFreeLineRect();
			System.Windows.Point oStartPoint = new System.Windows.Point();
			System.Windows.Point oEndPoint = new System.Windows.Point();
			System.Windows.Media.RotateTransform oRotateTransform = new System.Windows.Media.RotateTransform();
			oRotateTransform.Angle = 90;
			oRotateTransform.CenterX = oLineRect.X + (oLineRect.Width / 2.0);
			oRotateTransform.CenterY = oLineRect.Y + (oLineRect.Height / 2.0);
			RectangleGeometry oRectangleGeometry = new RectangleGeometry(oLineRect.ToRect(), 0, 0, oRotateTransform);
			switch (this.FreeLineDirection)
			{
				case EnumFreeDirection.NWSE:
					oStartPoint = oRectangleGeometry.Bounds.BottomLeft;
					oEndPoint = oRectangleGeometry.Bounds.TopRight;
					break;
				case EnumFreeDirection.SWNE:
					oStartPoint = oRectangleGeometry.Bounds.BottomRight;
					oEndPoint = oRectangleGeometry.Bounds.TopLeft;
					break;
				case EnumFreeDirection.SENW:
					oStartPoint = oRectangleGeometry.Bounds.TopRight;
					oEndPoint = oRectangleGeometry.Bounds.BottomLeft;
					break;
				case EnumFreeDirection.NESW:
					oStartPoint = oRectangleGeometry.Bounds.TopLeft;
					oEndPoint = oRectangleGeometry.Bounds.BottomRight;
					break;
			}
			IntPoint oStart = new IntPoint(oStartPoint);
			IntPoint oEnd = new IntPoint(oEndPoint);

			// As in the right rotation, end-point shifting is suspended so both ends land exactly
			// on the chosen corners.
			this.IsEnableUpdateEndPoint = false;
			this.X = oStart.X;
			this.Y = oStart.Y;
			this.EndX = oEnd.X;
			this.EndY = oEnd.Y;
			this.IsEnableUpdateEndPoint = true;
		}

		/// <summary>
		/// FreeLineを180度回転させる
		/// </summary>
		public void FreeLineRotate180()
		{
			// A half turn leaves the bounds equal to the rectangle itself. Each case takes the
			// opposite corner, so the effect is that start and end swap places.
			IntRect oLineRect = this.GetFreeLineRect();
			System.Windows.Point oStartPoint = new System.Windows.Point();
			System.Windows.Point oEndPoint = new System.Windows.Point();
			System.Windows.Media.RotateTransform oRotateTransform = new System.Windows.Media.RotateTransform();
			oRotateTransform.Angle = 180;
			oRotateTransform.CenterX = oLineRect.X + (oLineRect.Width / 2.0);
			oRotateTransform.CenterY = oLineRect.Y + (oLineRect.Height / 2.0);
			RectangleGeometry oRectangleGeometry = new RectangleGeometry(oLineRect.ToRect(), 0, 0, oRotateTransform);
			switch (this.FreeLineDirection)
			{
				case EnumFreeDirection.NWSE:
					oStartPoint = oRectangleGeometry.Bounds.BottomRight;
					oEndPoint = oRectangleGeometry.Bounds.TopLeft;
					break;
				case EnumFreeDirection.SWNE:
					oStartPoint = oRectangleGeometry.Bounds.TopRight;
					oEndPoint = oRectangleGeometry.Bounds.BottomLeft;
					break;
				case EnumFreeDirection.SENW:
					oStartPoint = oRectangleGeometry.Bounds.TopLeft;
					oEndPoint = oRectangleGeometry.Bounds.BottomRight;
					break;
				case EnumFreeDirection.NESW:
					oStartPoint = oRectangleGeometry.Bounds.BottomLeft;
					oEndPoint = oRectangleGeometry.Bounds.TopRight;
					break;
			}
			IntPoint oStart = new IntPoint(oStartPoint);
			IntPoint oEnd = new IntPoint(oEndPoint);

			// Suspends end-point shifting while the swapped points are written.
			this.IsEnableUpdateEndPoint = false;
			this.X = oStart.X;
			this.Y = oStart.Y;
			this.EndX = oEnd.X;
			this.EndY = oEnd.Y;
			this.IsEnableUpdateEndPoint = true;
		}

		/// <summary>
		/// フリーラインの矩形を取得する
		/// </summary>
		public IntRect GetFreeLineRect()
		{
			IntRect oLineRect = new IntRect();
			// Builds the box with non-negative width and height whichever way the line runs.
			// Example: start (50,10) and end (20,40) is NESW, giving X=20, Y=10, width 30, height
			// 30.
			switch (this.FreeLineDirection)
			{
				case EnumFreeDirection.NWSE:
					oLineRect.X = this.X;
					oLineRect.Y = this.Y;
					oLineRect.Width = this.EndX - this.X;
					oLineRect.Height = this.EndY - this.Y;
					break;
				case EnumFreeDirection.SWNE:
					oLineRect.X = this.X;
					oLineRect.Y = this.EndY;
					oLineRect.Width = this.EndX - this.X;
					oLineRect.Height = this.Y - this.EndY;
					break;
				case EnumFreeDirection.SENW:
					oLineRect.X = this.EndX;
					oLineRect.Y = this.EndY;
					oLineRect.Width = this.X - this.EndX;
					oLineRect.Height = this.Y - this.EndY;
					break;
				case EnumFreeDirection.NESW:
					oLineRect.X = this.EndX;
					oLineRect.Y = this.Y;
					oLineRect.Width = this.X - this.EndX;
					oLineRect.Height = this.EndY - this.Y;
					break;
			}
			return oLineRect;
		}

		/// <summary>
		/// 指定されたファイル参照（プロジェクトグローバル）変数番号と差し替えファイル参照変数番号を指定し、項目で使用しているファイル参照（プロジェクトグローバル）変数番号を差し替えます。
		/// </summary>
		/// <param name="oGlobalVariableNumber">検索するファイル参照（プロジェクトグローバル）変数番号</param>
		/// <param name="oLocalVariableNumber">差し替えるファイル参照変数番号</param>
		public override void ImportVariable(TELRIVIA.MLV5.Common.Variable.Data.VariableNumber oGlobalVariableNumber, TELRIVIA.MLV5.Common.Variable.Data.VariableNumber oLocalVariableNumber)
		{
			// 親を実行
			base.ImportVariable(oGlobalVariableNumber, oLocalVariableNumber);
			// テンプレート固有のデータを実行

			if (m_oLineColor != null)
			{
				// The color reference is switched only when it is a variable that points at the
				// given global number. The stored local number is a clone of the argument.
				if (m_oLineColor.DataType == EnumDataType.Variable)
				{
					if (m_oLineColor.VariableReference == TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Global)
					{
						if (m_oLineColor.VariableNumber != null)
						{
							if (m_oLineColor.VariableNumber.Equals(oGlobalVariableNumber))
							{
								m_oLineColor.VariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Local;
								m_oLineColor.VariableNumber = oLocalVariableNumber.Clone() as TELRIVIA.MLV5.Common.Variable.Data.VariableNumber;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// 指定されたファイル参照（テンプレートローカル）変数番号と差し替えファイル参照変数番号を指定し、項目で使用しているファイル参照（テンプレートローカル）変数番号を差し替えます。
		/// </summary>
		/// <param name="oLocalVariableNumber">検索するファイル参照（テンプレートローカル）変数番号</param>
		/// <param name="oGlobalVariableNumber">差し替えるファイル参照変数番号</param>
		public override void ExportVariable(TELRIVIA.MLV5.Common.Variable.Data.VariableNumber oLocalVariableNumber, TELRIVIA.MLV5.Common.Variable.Data.VariableNumber oGlobalVariableNumber)
		{
			// 親を実行
			base.ExportVariable(oLocalVariableNumber, oGlobalVariableNumber);
			// テンプレート固有のデータを実行

			if (m_oLineColor != null)
			{
				// The mirror of ImportVariable: a matching local reference becomes global. Here
				// the argument instance itself is stored, not a clone.
				if (m_oLineColor.DataType == EnumDataType.Variable)
				{
					if (m_oLineColor.VariableReference == TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Local)
					{
						if (m_oLineColor.VariableNumber != null)
						{
							if (m_oLineColor.VariableNumber.Equals(oLocalVariableNumber))
							{
								m_oLineColor.VariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Global;
								m_oLineColor.VariableNumber = oGlobalVariableNumber;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// ファイル参照（プロジェクトグローバル）で使用される変数番号一覧を取得します。
		/// </summary>
		/// <returns>ファイル参照（プロジェクトグローバル）で使用される変数番号一覧</returns>
        public override List<TELRIVIA.MLV5.Common.Variable.Data.VariableNumber> GetGlobalVariableNumbers()
		{
			// Adds the color's global variable to the base list, but only when that number is
			// present and valid.
			List<TELRIVIA.MLV5.Common.Variable.Data.VariableNumber> oUsedVariableNumbers = base.GetGlobalVariableNumbers();

			if (m_oLineColor != null)
			{
				if (m_oLineColor.DataType == EnumDataType.Variable)
				{
					if (m_oLineColor.VariableReference == TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Global)
					{
						if (m_oLineColor.VariableNumber != null)
						{
							if (m_oLineColor.VariableNumber.IsValid)
							{
								oUsedVariableNumbers.Add(m_oLineColor.VariableNumber);
							}
						}
					}
				}
			}

			return oUsedVariableNumbers;
		}

		/// <summary>
		/// ファイル参照（テンプレートローカル）で使用される変数番号一覧を取得します。
		/// </summary>
		/// <returns>ファイル参照（テンプレートローカル）で使用される変数番号一覧</returns>
		public override List<TELRIVIA.MLV5.Common.Variable.Data.VariableNumber> GetLocalVariableNumbers()
		{
			// Same as the global list, but for the color's local variable reference.
			List<TELRIVIA.MLV5.Common.Variable.Data.VariableNumber> oUsedVariableNumbers = base.GetLocalVariableNumbers();

			if (m_oLineColor != null)
			{
				if (m_oLineColor.DataType == EnumDataType.Variable)
				{
					if (m_oLineColor.VariableReference == TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Local)
					{
						if (m_oLineColor.VariableNumber != null)
						{
							if (m_oLineColor.VariableNumber.IsValid)
							{
								oUsedVariableNumbers.Add(m_oLineColor.VariableNumber);
							}
						}
					}
				}
			}

			return oUsedVariableNumbers;
		}
		#region メソッド

		/// <summary>
		/// オブジェクトエリアのサイズを更新します。
		/// </summary>
		private void UpdateAreaShapeRect()
		{
			// Writes the base members directly. Going through this class's overrides would call
			// FitToAreaShapeSize, which would reset the direction, length and thickness. For Free
			// lines the size is the absolute span: start (50,10) and end (20,40) give 30 x 30.
			switch (this.Direction)
			{
				case EnumDirection.Horizontal:
					base.AreaShapeWidth = this.LineLength;
					base.AreaShapeHeight = this.StrokeThickness;
					break;
				case EnumDirection.Vertical:
					base.AreaShapeWidth = this.StrokeThickness;
					base.AreaShapeHeight = this.LineLength;
					break;
				default:
					int nWidth = System.Math.Abs(this.EndX - this.X);
					int nHeight = System.Math.Abs(this.EndY - this.Y);
					base.AreaShapeWidth = nWidth;
					base.AreaShapeHeight = nHeight;
					break;
			}
		}

		/// <summary>
		/// 指定したサイズがオブジェクトエリアに適合するように、オブジェクト固有の値を設定します。
		/// </summary>
		/// <param name="nNewWidth">新しいサイズの幅(dot)。</param>
		/// <param name="nNewHeight">新しいサイズの高さ(dot)。</param>
		private void FitToAreaShapeSize(int nNewWidth, int nNewHeight)
		{
			// The longer side becomes the length and the shorter side the thickness; a tie counts
			// as Horizontal. Example: 30 x 5 gives Horizontal with length 30 and thickness 5.
			if (this.Direction != EnumDirection.Free)
			{
				if (nNewWidth >= nNewHeight)
				{
					this.Direction = EnumDirection.Horizontal;
					this.LineLength = nNewWidth;
					this.StrokeThickness = nNewHeight;
				}
				else
				{
					this.Direction = EnumDirection.Vertical;
					this.LineLength = nNewHeight;
					this.StrokeThickness = nNewWidth;
				}
			}
		}

		/// <summary>
		/// X座標の変化に合わせ終点X座標を更新
		/// </summary>
		private void FitToEndX()
		{
			// Shifts EndX by how far X moved since the last call. The new X is recorded in every
			// case, so after updating is re-enabled later moves are measured from the current
			// position.
			if (m_bIsEnableUpdateEndPoint)
			{
				if (m_nBeforeX != -1)
				{
					this.EndX += (this.X - m_nBeforeX);
				}
			}
			m_nBeforeX = this.X;
		}

		/// <summary>
		/// Y座標の変化に合わせ終点Y座標を更新
		/// </summary>
		private void FitToEndY()
		{
			// Shifts EndY by how far Y moved since the last call and always records the new Y,
			// mirroring FitToEndX.
			if (m_bIsEnableUpdateEndPoint)
			{
				if (m_nBeforeY != -1)
				{
					this.EndY += (this.Y - m_nBeforeY);
				}
			}
			m_nBeforeY = this.Y;
		}
		#endregion
	}
}
