/*
 * Models a rectangle design object. Its size, thicknesses, corner radius, line type and background
 * flag decide whether it prints through printer commands or as a graphic. Setting Height or Width
 * trims the radius and copies the size into the base edit-area frame, and the frame setters route
 * back through Width and Height, so the frame follows the size. ExchangeDpm rescales and clamps
 * every dimension for a new resolution. GetRectangleRects splits the outline by corner shape, and
 * the variable methods keep the colors' variable references in step with local and global moves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using TELRIVIA.MLV5.Common.Design.UI.View.Shapes;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Variable.Data;

using MW = System.Windows;
using MWMed = System.Windows.Media;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// 四角形クラス
	/// </summary>
	[Serializable()]
	public class Rectangle : DesignObject
	{
		#region 定数

		/// <summary>
		/// 定数値を持つクラス
		/// </summary>
		public new class Const
		{
			/// <summary>四角形の高さの規定値、最小値、最大値</summary>
			public struct Height
			{
				/// <summary>四角形の高さの規定値</summary>
				internal const double Default = 10;
				/// <summary>四角形の高さの最小値（8,12dotプリンタ）</summary>
				public const int Min_8or12dot = 2;
				/// <summary>四角形の高さの最小値（24dotプリンタ）</summary>
				public const int Min_24dot = 4;

				/// <summary>四角形の高さの最大値</summary>
				public static readonly decimal Max = 1456;
			}

			/// <summary>四角形の幅の規定値、最小値、最大値</summary>
			public struct Width
			{
				/// <summary>四角形の幅の規定値</summary>
				internal const double Default = 10;
				/// <summary>四角形の幅の最小値（8,12dotプリンタ）</summary>
				public const int Min_8or12dot = 2;
				/// <summary>四角形の幅の最小値（24dotプリンタ）</summary>
				public const int Min_24dot = 4;

				/// <summary>四角形の幅の最大値</summary>
				public static readonly decimal Max = 1456;
			}

			/// <summary>四角形の線の種類の規定値</summary>
			internal struct LineType
			{
				/// <summary>四角形の線の種類の規定値</summary>
				internal const EnumLineType Default = EnumLineType.Solid;
			}

			/// <summary>四角形の線の太さ（上下）の規定値、最小値、最大値</summary>
			public struct BorderThicknessV
			{
				/// <summary>
				/// Default, Max and Min are in dots. MmMax is converted to dots at the new dpm by
				/// ExchangeDpm for devices outside the fixed-range branch.
				/// </summary>
				internal const int Default = 2;
				public const int Max = 99;
				/// <summary>1[mm]ドット変換最大値</summary>
				public const double MmMax = 100;
				public const int Min = 1;
			}

			/// <summary>四角形の線の太さ（左右）の規定値、最小値、最大値</summary>
			public struct BorderThicknessH
			{
				/// <summary>
				/// The same limits as the vertical thickness, applied separately whenever the two
				/// pairs can differ.
				/// </summary>
				internal const int Default = 2;
				public const int Max = 99;
				/// <summary>1[mm]ドット変換最大値</summary>
				public const double MmMax = 100;
				public const int Min = 1;
			}

			/// <summary>四角形の角の丸み半径の規定値、最小値</summary>
			public struct CornerRadius
			{
				/// <summary>
				/// A radius of 0 means square corners, which GetRectangleRects and GetPrintingMode
				/// treat as the plain rectangle case.
				/// </summary>
				internal const int Default = 0;
				public const int Min = 0;
			}

			/// <summary>
			/// 文字列の出力形式の規定値
			/// </summary>
			public struct DataType
			{
				/// <summary>文字列の出力形式の規定値</summary>
				public const EnumDataType Default = EnumDataType.Variable;
			}

			/// <summary>背景黒</summary>
			internal struct IsBackground
			{
				/// <summary>背景黒</summary>
				internal const bool Default = false;
			}

			/// <summary>
			/// 変数指定の規定値
			/// </summary>
			public struct IsVariable
			{
				/// <summary>変数指定の規定値</summary>
				public const bool Default = false;
			}
		}

		#endregion

		#region フィールド

		/// <summary>
		/// Line type, corner radius and background flag start at their Const defaults. Both
		/// thicknesses and both sizes start at 0 until set.
		/// </summary>
		private EnumLineType m_eLineType = Const.LineType.Default;
		private int m_nBorderThicknessV;
		private int m_nBorderThicknessH;
		private int m_nCornerRadius = Const.CornerRadius.Default;
		private bool m_bIsBackground = Const.IsBackground.Default;

		private int m_nHeight = 0;
		private int m_nWidth = 0;

		/// <summary>
		/// Both colors may stay null. Every method here that reads them checks for null first.
		/// </summary>
		private ObjectColorSettings m_oLineColor = null;
		private ObjectColorSettings m_oBackGroundColor = null;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Rectangle()
			: base(EnumObjectType.Rectangle)
		{
		}
		#endregion

		#region プロパティ

		#region public readonly

		/* public readonly のプロパティは、destの設定に使用されないデータ */

		/// <summary>
		/// 座標の編集が可能か判定します。
		/// </summary>
		[XmlIgnore()]
		public override bool CanEditPos
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// 文字列属性に格納されているデータへの参照
		/// </summary>
		[XmlIgnore()]
		public override string DataString
		{
			get
			{
				// A rectangle carries no text, so the string attribute is always empty.
				return string.Empty;
			}
		}

		#endregion

		#region プロパティ
		/// <summary>
		/// 線の種類
		/// </summary>
		public new EnumLineType LineType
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
					// PrintingMode is raised too because GetPrintingMode depends on line type,
					// corner radius, background flag, size and thicknesses. Each of those setters
					// does the same.
					NotifyPropertyChanged("LineType");
					NotifyPropertyChanged("PrintingMode");
				}
			}
		}

		/// <summary>
		/// 線の太さ（上下）[ドット]
		/// </summary>
		public new int BorderThicknessV
		{
			get
			{
				return m_nBorderThicknessV;
			}
			set
			{
                // With square corners and a solid line, the two thickness pairs are independent.
                // Otherwise the rectangle keeps one thickness for all four sides, so setting
                // either pair writes both.
                EnumUpdateBorderThickness updateType;
                if (CornerRadius == 0 && LineType == EnumLineType.Solid)
                {
                    updateType = EnumUpdateBorderThickness.EnumVertical;
                }
                else
                {
                    updateType = EnumUpdateBorderThickness.EnumBoth;
                }


				// Nothing happens when the value equals the current vertical thickness.
				if (value != m_nBorderThicknessV)
				{
					UpdateBorderThickness(value, updateType);
				}				
			}
		}

		/// <summary>
		/// 線の太さ（左右）[ドット]
		/// </summary>
		public new int BorderThicknessH
		{
			get
			{
				return m_nBorderThicknessH;
			}
			set
			{
                EnumUpdateBorderThickness updateType;

				if(CornerRadius == 0 && LineType == EnumLineType.Solid)
				{
                    updateType = EnumUpdateBorderThickness.EnumHorizontal;
				}
				else
				{
                    updateType = EnumUpdateBorderThickness.EnumBoth;
				}

				// Here the comparison is against the current horizontal thickness.
				if (value != m_nBorderThicknessH)
				{
                    UpdateBorderThickness(value, updateType);
				}				
			}
		}

		/// <summary>
		/// 丸み半径[ドット]
		/// </summary>
		public int CornerRadius
		{
			get
			{
				return m_nCornerRadius;
			}
			set
			{
				// There is no range check here. UpdateCornerRadius and ExchangeDpm are where the
				// radius is brought back within half the shorter side.
				if (value != m_nCornerRadius)
				{
					m_nCornerRadius = value;
					NotifyPropertyChanged("CornerRadius");
					NotifyPropertyChanged("PrintingMode");
				}
			}
		}

		/// <summary>
		/// 背景黒
		/// </summary>
		public bool IsBackground
		{
			get
			{
				return m_bIsBackground;
			}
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

		/// <summary>
		/// 高さ
		/// </summary>
		public int Height
		{
			get
			{
				return m_nHeight;
			}
			set
			{
				if (value != m_nHeight)
				{
					m_nHeight = value;
					NotifyPropertyChanged("Height");
					NotifyPropertyChanged("PrintingMode");
					// The radius is trimmed to the new size before the base frame is updated.
					// UpdateAreaShapeRect writes through base, so it does not loop back into the
					// overridden AreaShape setters.
					UpdateCornerRadius();
					UpdateAreaShapeRect();
				}
			}
		}

		/// <summary>
		/// 幅
		/// </summary>
		public int Width
		{
			get
			{
				return m_nWidth;
			}
			set
			{
				if (value != m_nWidth)
				{
					m_nWidth = value;
					NotifyPropertyChanged("Width");
					NotifyPropertyChanged("PrintingMode");
					UpdateCornerRadius();
					UpdateAreaShapeRect();
				}
			}
		}

		/// <summary>
		/// 線色.
		/// </summary>
		public ObjectColorSettings LineColor
		{
			get
			{
				return m_oLineColor;
			}
			set
			{
				// Compares references only, so changing the assigned ObjectColorSettings in place
				// raises no notification from here.
				if (value != m_oLineColor)
				{
					m_oLineColor = value;
					NotifyPropertyChanged("LineColor");
				}
			}
		}

		/// <summary>
		/// 背景色.
		/// </summary>
		public ObjectColorSettings BackGroundColor
		{
			get
			{
				return m_oBackGroundColor;
			}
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
		/// XmlIgnore対応のためOverrideする。
		/// そのオブジェクトが共通設定ダイアログの操作をサポートしているか判定します。
		/// </summary>
		[XmlIgnore()]
		public override bool CanCompactSetting
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// XmlIgnore対応のためOverrideする。
		/// そのオブジェクトが標準設定ダイアログの操作をサポートしているか判定します。
		/// </summary>
		[XmlIgnore()]
		public override bool CanBasicSetting
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// XmlIgnore対応のためOverrideする。
		/// 編集エリアにおける操作表示枠の幅を取得、設定します。
		/// </summary>
		[XmlIgnore()]
		public override int AreaShapeWidth
		{
			get
			{
				return base.AreaShapeWidth;
			}
			// Resizing the edit-area frame resizes the rectangle through FitToAreaShapeSize. The
			// Width and Height setters then write the base frame back.
			set
			{
                // 幅の倍率が維持されなかったファイルは、編集時に強制的に最適な幅の倍率に変更
                FitToAreaShapeSize(value, AreaShapeHeight);
			}
		}

		/// <summary>
		/// XmlIgnore対応のためOverrideする。
		/// 編集エリアにおける操作表示枠の高さを取得、設定します。
		/// </summary>
		[XmlIgnore()]
		public override int AreaShapeHeight
		{
			get
			{
				return base.AreaShapeHeight;
			}
			// The current width is passed along, so only the height changes.
			set
			{
                // 高さの倍率が維持されなかったファイルは、編集時に強制的に最適な高さの倍率に変更
                FitToAreaShapeSize(AreaShapeWidth, value);
			}
		}

		/// <summary>
		/// XmlIgnore対応のためOverrideする。
		/// 編集エリアにおける操作表示枠を取得、設定します。
		/// </summary>
		[XmlIgnore()]
		public override IntSize AreaShapeSize
		{
			get
			{
				return base.AreaShapeSize;
			}
			// Width is applied before height, as FitToAreaShapeSize does for every frame setter.
			set
			{
                // 高さ、幅の倍率が維持されなかったファイルは、編集時に強制的に最適な高さ、幅の倍率に変更
                FitToAreaShapeSize(value.Width, value.Height);
			}
		}

		/// <summary>
		/// XmlIgnore対応のためOverrideする。
		/// 編集エリアにおける操作表示枠を取得、設定します。
		/// </summary>
		[XmlIgnore()]
		public override IntRect AreaShapeRect
		{
			get
			{
				return base.AreaShapeRect;
			}
			set
			{
				// Location is set first, then the size takes the same path as AreaShapeSize.
				Location = value.Location;
                // 高さ、幅の倍率が維持されなかったファイルは、編集時に強制的に最適な高さ、幅の倍率に変更
                FitToAreaShapeSize(value.Width, value.Height);
			}
		}

		/// <summary>
		/// XmlIgnore対応のためOverrideする。
		/// グループ化が可能か判定します。
		/// </summary>
		[XmlIgnore()]
		public override bool CanFormOverLay
		{
			// Only the Print mode allows grouping. Every other mode returns false.
			get
			{
				// スケーラブルにしかグループ化できない
				if (PrintMode != EnumPrintMode.Print)
				{
					return false;
				}

				return true;
			}
		}
		#endregion

		#endregion
		#region メソッド

		/// <summary>
		/// 四角形の線の太さを更新する
		/// </summary>
		/// <param name="nValue">線の太さ</param>
		/// <param name="eUpdateType">線の太さを更新する方向</param>
		private void UpdateBorderThickness(int nValue, EnumUpdateBorderThickness eUpdateType)
		{
			// Writes the fields directly rather than through the public setters, which would
			// choose the direction again from corner radius and line type. No change check is
			// made, and PrintingMode is raised for every direction.
			switch (eUpdateType)
			{
				case EnumUpdateBorderThickness.EnumVertical:							// 上下の線の太さを更新する
					m_nBorderThicknessV = nValue;
					NotifyPropertyChanged("BorderThicknessV");
					break;
				case EnumUpdateBorderThickness.EnumHorizontal:							// 左右の線の太さを更新する
					m_nBorderThicknessH = nValue;
					NotifyPropertyChanged("BorderThicknessH");
					break;
				case EnumUpdateBorderThickness.EnumBoth:								// 上下左右両方の線の太さを更新する
					m_nBorderThicknessV = nValue;
					m_nBorderThicknessH = nValue;
					NotifyPropertyChanged("BorderThicknessV");
					NotifyPropertyChanged("BorderThicknessH");
					break;
			}
			
			NotifyPropertyChanged("PrintingMode");
		}
		#region IClonable メンバ
		/// <summary>
		/// このインスタンスのコピーを作成する
		/// </summary>
		/// <returns>指定された Object と同じ型で値が同じコピー</returns>
		public override object Clone()
		{
			// 各プロパティのコピーを生成
			Rectangle oClone = (Rectangle)base.Clone();

			// 四角形内の各プロパティのコピーを生成
			oClone.m_eLineType = LineType;
			// Fields are assigned directly, so the copy raises no change events and skips the
			// radius trimming and frame update that the Height and Width setters would run.
			oClone.m_nBorderThicknessV = BorderThicknessV;
			oClone.m_nBorderThicknessH = BorderThicknessH;
			oClone.m_nCornerRadius = CornerRadius;
			oClone.m_bIsBackground = IsBackground;

			oClone.m_nHeight = Height;
			oClone.m_nWidth = Width;

			// The colors are cloned, so the copy shares no ObjectColorSettings instance with this
			// rectangle.
			if (LineColor != null)
			{
				oClone.m_oLineColor = LineColor.Clone() as ObjectColorSettings;
			}
			else
			{
				oClone.m_oLineColor = null;
			}
			if (BackGroundColor != null)
			{
				oClone.m_oBackGroundColor = BackGroundColor.Clone() as ObjectColorSettings;
			}
			else
			{
				oClone.m_oBackGroundColor = null;
			}

			// 生成したオブジェクトのコピーを戻す
			return oClone;
		}
		#endregion

		/// <summary>
		/// dpmを更新する。
		/// </summary>
		/// <param name="nOldDpm">オブジェクトを扱っている画面（プレビューのみが表示されている場合はプレビュー）のdpm（Dot per mm）</param>
		/// <param name="nNewDpm">オブジェクトを扱っている画面（プレビューのみが表示されている場合はプレビュー）のdpm（Dot per mm）</param>
		/// <param name="oNewPrinterInfo">編集しているdpmに対応しているプリンタ情報</param>
		/// <param name="oDeviceType">デバイス種別</param>
		public override void ExchangeDpm(double nOldDpm, double nNewDpm, Printer.PrinterInfo oNewPrinterInfo, EnumDeviceType oDeviceType)
		{
			// Base handling runs first. The rectangle's own values are then rescaled in order:
			// thicknesses, corner radius, height, width, and a final radius trim.
			base.ExchangeDpm(nOldDpm, nNewDpm, oNewPrinterInfo, oDeviceType);

			int nNewValue;
			// 四角形オブジェクトの「線の太さ（上下左右）」の値について現在のdpm倍率から、
			// 新たなdpm倍率に変更した際の値の妥当性をチェックして有効な値に変換する。
			if(CornerRadius == 0 && LineType == EnumLineType.Solid)
			{
				// Square solid rectangles rescale each thickness pair on its own. Otherwise only
				// the vertical value is rescaled and written to both pairs, matching the single
				// shared thickness that the setters keep in that case.
				int nValueV = 0;
				int nValueH = 0;

				// 四角形オブジェクトの「線の太さ（上下）」の値について現在のdpm倍率から、
				// 新たなdpm倍率に変更した際の値の妥当性をチェックして有効な値に変換する。
				nValueV = Library.ExchangeDpm(BorderThicknessV, nOldDpm, nNewDpm);

                // Telrivia printers clamp to the fixed range 1 to 99 dots. Other devices clamp to
                // 100 mm expressed in dots at the new resolution.
                if (oDeviceType == EnumDeviceType.TelriviaPrinter)
                {
                    nValueV = Library.RoundRange(nValueV, Const.BorderThicknessV.Min, Const.BorderThicknessV.Max);
                }
                else
                {
                    nNewValue = Library.MmToDot(nNewDpm, Const.BorderThicknessV.MmMax);

                    nValueV = Library.RoundRange(nValueV, Const.BorderThicknessV.Min, nNewValue);
                }

				// The vertical direction is forced here instead of going through the setter, so
				// the horizontal value is not overwritten before it is rescaled next.
				UpdateBorderThickness(nValueV, EnumUpdateBorderThickness.EnumVertical);


				// 四角形オブジェクトの「線の太さ（左右）」の値について現在のdpm倍率から、
				// 新たなdpm倍率に変更した際の値の妥当性をチェックして有効な値に変換する。
				nValueH = Library.ExchangeDpm(BorderThicknessH, nOldDpm, nNewDpm);

                if (oDeviceType == EnumDeviceType.TelriviaPrinter)
                {
                    nValueH = Library.RoundRange(nValueH, Const.BorderThicknessH.Min, Const.BorderThicknessH.Max);
                }
                else
                {
                    nNewValue = Library.MmToDot(nNewDpm, Const.BorderThicknessH.MmMax);
                    nValueH = Library.RoundRange(nValueH, Const.BorderThicknessH.Min, nNewValue);
                }

				UpdateBorderThickness(nValueH, EnumUpdateBorderThickness.EnumHorizontal);
			}
			else
			{
				int nValue = 0;

				// 四角形オブジェクトの「線の太さ（上下左右）」の値について現在のdpm倍率から、
				// 新たなdpm倍率に変更した際の値の妥当性をチェックして有効な値に変換する。
				nValue = Library.ExchangeDpm(BorderThicknessV, nOldDpm, nNewDpm);

                if (oDeviceType == EnumDeviceType.TelriviaPrinter)
                {
                    nValue = Library.RoundRange(nValue, Const.BorderThicknessV.Min, Const.BorderThicknessV.Max);
                }
                else
                {
                    nNewValue = Library.MmToDot(nNewDpm, Const.BorderThicknessV.MmMax);
                    nValue = Library.RoundRange(nValue, Const.BorderThicknessV.Min, nNewValue);
                }

				// Both pairs receive the rescaled vertical value.
				UpdateBorderThickness(nValue, EnumUpdateBorderThickness.EnumBoth);
			}

			// 四角形オブジェクトの「丸み半径」の値について現在のdpm倍率から、
			// 新たなdpm倍率に変更した際の値の妥当性をチェックして有効な値に変換する。
			CornerRadius = Library.ExchangeDpm(CornerRadius, nOldDpm, nNewDpm);

			// 四角形オブジェクトの「高さ」の値について現在のdpm倍率から、
			// 新たなdpm倍率に変更した際の値の妥当性をチェックして有効な値に変換する。
			Height = Library.ExchangeDpm(Height, nOldDpm, nNewDpm);

            // The radius was rescaled before the size. Each size setter trims the radius when it
            // exceeds half the shorter side, and the end of this method trims it again after
            // clamping.
            int nHeightMin;
            // A new dpm of exactly 24 selects the larger minimum, and every other dpm uses the
            // 8/12-dot minimum. Example: at 24 dpm, a height that rescales to 3 is raised to 4.
            if (nNewDpm == 24)
            {
                nHeightMin = Const.Height.Min_24dot;
            }
            else
            {
                nHeightMin = Const.Height.Min_8or12dot;
            }

            if (oDeviceType == EnumDeviceType.TelriviaPrinter)
            {
                // Telrivia printers cap the height at the height of the printable area.
                Height = Library.RoundRange(Height, nHeightMin, oNewPrinterInfo.Area.Height);
            }
            else
            {
                // Height.Max goes through MmToDot like the thickness MmMax, giving the ceiling in
                // dots at the new dpm.
                nNewValue = Library.MmToDot(nNewDpm, Const.Height.Max);
                Height = Library.RoundRange(Height, nHeightMin, nNewValue);
            }

			// 四角形オブジェクトの「幅」の値について現在のdpm倍率から、
			// 新たなdpm倍率に変更した際の値の妥当性をチェックして有効な値に変換する。
			Width = Library.ExchangeDpm(Width, nOldDpm, nNewDpm);

            // Same minimum selection as for the height.
            int nWidthMin;
            if (nNewDpm == 24)
            {
                nWidthMin = Const.Width.Min_24dot;
            }
            else
            {
                nWidthMin = Const.Width.Min_8or12dot;
            }


            if (oDeviceType == EnumDeviceType.TelriviaPrinter)
            {
                // The width is capped by Area.Width, the width of the printable area.
                Width = Library.RoundRange(Width, nWidthMin, oNewPrinterInfo.Area.Width);
            }
            else
            {
                nNewValue = Library.MmToDot(nNewDpm, Const.Width.Max);
                Width = Library.RoundRange(Width, nWidthMin, nNewValue);
            }

			// 丸み半径を調整
			int nMin = Math.Min(Height, Width) / 2;
			// The limit uses integer division. For Height 7 and Width 10 it is 7 / 2 = 3, so a
			// radius of 5 becomes 3.
			CornerRadius = Library.RoundRange(CornerRadius, Const.CornerRadius.Min, nMin);
		}

		/// <summary>
		/// オブジェクトの印字対象のグループを指定したプリンタ情報で判定し、印字モードを返却する。
		/// </summary>
		/// <param name="oPrinterInfo">プリンタ情報</param>
		/// <returns>印字モード</returns>
		public override EnumPrintingMode GetPrintingMode(Printer.PrinterInfo oPrinterInfo)
		{
			// 背景印字の場合はGraphic
			// 点線、一点鎖線、二点鎖線の場合は、Graphicック
			// 角丸の場合は、コマンドのサイズ
			// コマンドで印字できる線の太さでない場合はGraphic
			// 上記をみたさない場合は、印刷色に応じて返却する。
			if (m_eLineType == EnumLineType.Solid &&
				!m_bIsBackground &&
				oPrinterInfo.LineCommand.InRectangle(m_nHeight, m_nBorderThicknessV, m_nWidth, m_nBorderThicknessH))
			{
				if (m_nCornerRadius == 0 || oPrinterInfo.ArcCommand.InBounds(m_nCornerRadius, m_nBorderThicknessV))	// 真円か楕円かで処理を分岐する
				{
					// 印刷色で判定する
					if (this.GetPrintingModeByPrintColor() == EnumPrintingMode.Command)
					{
						return EnumPrintingMode.Command;
					}
				}
			}
			// All checks must pass for Command: solid line, no black background, size and
			// thicknesses accepted by the line command, square corners or an arc the arc command
			// accepts, and a print color that maps to Command. Any failed check ends here.
			return EnumPrintingMode.Graphic;
		}

		/// <summary>
		/// グラフィック印字用にオブジェクトを描画します。
		/// </summary>
		/// <param name="bDebugSaveFile">印字データファイルへの書き出しを行うかどうか</param>
		/// <param name="nPixelWidth">印字データのピクセルサイズの幅(WPF dip)（Out）</param>
		/// <param name="nPixelHeight">印字データのピクセルサイズの高さ(WPF dip)（Out）</param>
		/// <returns>印字データのBGRA32形式ピクセル値byte配列</returns>
		public override byte[] GetGraphicData(bool bDebugSaveFile, out int nPixelWidth, out int nPixelHeight)
		{
			// 表示色（印刷色とは別）
			// オンはフォーム上でこの四角形を表示するための色
			// オフはフォーム上での背景部分
			// NOTE: 印字データ生成後のCanvasの表示が、オン黒オフ白で使われているため、四角形も合わせてオン黒オフ白
			var onColor = GetOnColor();
			var offColor = MWMed.Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);

			// 奥行きはなし、編集用のオブジェクトから描画を作る
			Func<int, double> f = (v) => { return v; };
			// The same identity function f is passed three times, so each int value is handed on
			// unchanged as a double.
			MW.Media.Geometry geometry;
			// The brush is built with the Telrivia printer device type, whatever the current device
			// is.
			var brush = RectangleShapeContent.GetBrush(
				this, new MW.Size(Width, Height), Height, Width, onColor, offColor, f, f, f, true, out geometry,
				EnumDeviceType.TelriviaPrinter, null);

			// 選択状態でないグラフィックの色は、コマンドで印字できる色であるアルゴリズム
			return CreateGraphicDataCore(
				brush, EnumConvertMethod.HalfTone,
				bDebugSaveFile, Width, Height, out nPixelWidth, out nPixelHeight);
		}

		/// <summary>
		/// 矩型の分割情報
		/// </summary>
		/// <param name="oFrameRect">（矩型枠）左上隅から時計回りで分割する矩型リストを返す（分割矩型リストの要素数は四角枠の四本の線が分割された数）</param>
		/// <returns>矩型のタイプ</returns>
		public RoundRectType GetRectangleRects(out IntRect[] oFrameRect)
		{
			// Cases are tested in this order: radius 0 gives Square; twice the radius equal to
			// both width and height gives Circle; twice the radius at least the height gives
			// HorizontalOval; twice the radius equal to the width gives VerticalOval; anything
			// else gives RoundRct. The first two return the whole frame as one rect.
			RoundRectType eRectType;

			// 分割矩型リスト
			List<IntRect> oRectList = new List<IntRect>();

			// 四角形の角丸モード
			int nCornerRadiusLength = CornerRadius * 2;

			// 四角形
			IntRect oFrameArea = new IntRect(this.X, this.Y, this.Width, this.Height);

			if (CornerRadius == 0)											// 通常の四角形
			{
				eRectType = RoundRectType.Square;
				oFrameRect = new [] { oFrameArea };
			}
			else if (nCornerRadiusLength == Width && nCornerRadiusLength == Height)	// 縦横同じサイズの場合で
			{
				eRectType = RoundRectType.Circle;
				oFrameRect = new [] { oFrameArea };
			}
			else if (nCornerRadiusLength >= Height)											// 縦長（ラウンド矩形をS字型の図形で二分割したときの分割している縦棒部分が、ラウンド矩型の高さを覆う場合、ラウンド矩形を縦棒で接合していないので 『縦棒＝横棒』 のとき成立しない）
			{
				// Example: Width 30, Height 10, radius 5 gives length 10. That is not Circle since
				// 10 differs from 30, so this branch makes two end pieces 5 wide and 10 tall, plus
				// top and bottom bars spanning Right - Left - 10 and BorderThicknessH tall.
				eRectType = RoundRectType.HorizontalOval;
				oRectList.Add(new IntRect(oFrameArea.Left, oFrameArea.Top, CornerRadius, nCornerRadiusLength)); //左の縦
				oRectList.Add(new IntRect(oFrameArea.Right - CornerRadius, oFrameArea.Top, CornerRadius, nCornerRadiusLength)); //右の縦
				oRectList.Add(new IntRect(oFrameArea.Left + CornerRadius, oFrameArea.Top, oFrameArea.Right - oFrameArea.Left - 2 * CornerRadius, this.BorderThicknessH)); //横上
				// The bottom bar starts at Bottom - thickness + 1, so its last row is the Bottom
				// row.
				oRectList.Add(new IntRect(oFrameArea.Left + CornerRadius, oFrameArea.Bottom - this.BorderThicknessH + 1, oFrameArea.Right - oFrameArea.Left - 2 * CornerRadius, this.BorderThicknessH)); //横下

				oFrameRect = oRectList.ToArray();
			}
			else if (nCornerRadiusLength == Width)											// 横長（ラウンド矩形をS字型の図形で二分割したときの分割している横棒部分が、ラウンド矩型の幅を覆う場合、ラウンド矩形を横棒で接合していないので 『縦棒＝横棒』 のとき成立しない）
			{
				// Reached only when twice the radius is below the height and equal to the width.
				// The ends become horizontal caps and the sides vertical bars, whose width is
				// BorderThicknessH.
				eRectType = RoundRectType.VerticalOval;
				oRectList.Add(new IntRect(oFrameArea.Left, oFrameArea.Top, nCornerRadiusLength, CornerRadius)); //上の横
				oRectList.Add(new IntRect(oFrameArea.Left, oFrameArea.Bottom - CornerRadius, nCornerRadiusLength, CornerRadius)); //下の横
				oRectList.Add(new IntRect(oFrameArea.Left, oFrameArea.Top + CornerRadius, this.BorderThicknessH, oFrameArea.Bottom - oFrameArea.Top - 2 * CornerRadius)); //縦左
				oRectList.Add(new IntRect(oFrameArea.Right - this.BorderThicknessH + 1, oFrameArea.Top + CornerRadius, this.BorderThicknessH, oFrameArea.Bottom - oFrameArea.Top - 2 * CornerRadius)); //縦右

				oFrameRect = oRectList.ToArray();
			}
			else														//普通の四角形（ラウンド矩形が縦長、横長の場合は、ラウンド矩形の高さ(nCornerRadiusLength)が6[dot]のとき、枠線(1[dot])×2のときに下記の条件が成り立たない）
			{
				// Eight rects: four CornerRadius squares (top-left, top-right, bottom-left,
				// bottom-right), then the top, bottom, left and right edge bars between the
				// corners.
				eRectType = RoundRectType.RoundRct;
				oRectList.Add(new IntRect(oFrameArea.Left , oFrameArea.Top , CornerRadius, CornerRadius));							//左上
				oRectList.Add(new IntRect(oFrameArea.Right - CornerRadius, oFrameArea.Top , CornerRadius, CornerRadius));			//右上
				oRectList.Add(new IntRect(oFrameArea.Left , oFrameArea.Bottom - CornerRadius, CornerRadius, CornerRadius));			//左下
				oRectList.Add(new IntRect(oFrameArea.Right - CornerRadius, oFrameArea.Bottom - CornerRadius, CornerRadius, CornerRadius));		//右下

				oRectList.Add(new IntRect(oFrameArea.Left + CornerRadius, oFrameArea.Top, oFrameArea.Right - oFrameArea.Left - 2 * CornerRadius, this.BorderThicknessH));//横短上
				oRectList.Add(new IntRect(oFrameArea.Left + CornerRadius, oFrameArea.Bottom - this.BorderThicknessH + 1, oFrameArea.Right - oFrameArea.Left - 2 * CornerRadius, this.BorderThicknessH));//横短下
				oRectList.Add(new IntRect(oFrameArea.Left, oFrameArea.Top + CornerRadius, this.BorderThicknessH, oFrameArea.Bottom - oFrameArea.Top - 2 * CornerRadius));	//縦短左
				oRectList.Add(new IntRect(oFrameArea.Right - this.BorderThicknessH + 1, oFrameArea.Top + CornerRadius, this.BorderThicknessH, oFrameArea.Bottom - oFrameArea.Top - 2 * CornerRadius));	//縦短右

				oFrameRect = oRectList.ToArray();
			}
			return eRectType;
		}

		/// <summary>
		/// 変数をインポートを行い、変数参照を見直す。
		///
		/// 四角形の場合、<see cref="DesignObject.ImportVariable"/>で見直す変数のほかに、
		/// 線色、背景色の見直しを行う。
		/// </summary>
		/// <param name="oGlobalVariableNumber">インポート元の変数</param>
		/// <param name="oLocalVariableNumber">インポート先のローカル変数</param>
		public override void ImportVariable(VariableNumber oGlobalVariableNumber, VariableNumber oLocalVariableNumber)
		{
			// Base references are reassigned first. Then each color that reads a variable switches
			// from global to local only when its number equals oGlobalVariableNumber. The local
			// number is cloned so each color owns its own instance.
			base.ImportVariable(oGlobalVariableNumber, oLocalVariableNumber);

			// 線色が範囲チェック対象
			if (m_oLineColor != null && m_oLineColor.DataType == EnumDataType.Variable)
			{
				if (m_oLineColor.VariableReference == Variable.EnumVariableReference.Global
					&& m_oLineColor.VariableNumber != null && m_oLineColor.VariableNumber.Equals(oGlobalVariableNumber))
				{
					// 線色をローカル変数参照にする
					m_oLineColor.VariableReference = Variable.EnumVariableReference.Local;
					// このオブジェクトが保持する変数番号を設定する
					m_oLineColor.VariableNumber = oLocalVariableNumber.Clone() as VariableNumber;
				}
			}

			// 背景色が範囲チェック対象
			if (m_oBackGroundColor != null && m_oBackGroundColor.DataType == EnumDataType.Variable)
			{
				if (m_oBackGroundColor.VariableReference == Variable.EnumVariableReference.Global
					&& m_oBackGroundColor.VariableNumber != null && m_oBackGroundColor.VariableNumber.Equals(oGlobalVariableNumber))
				{
					// 背景色をローカル変数参照にする
					m_oBackGroundColor.VariableReference = Variable.EnumVariableReference.Local;
					// このオブジェクトが保持する変数番号を設定する
					m_oBackGroundColor.VariableNumber = oLocalVariableNumber.Clone() as VariableNumber;
				}
			}
		}

		/// <summary>
		/// 変数をエクスポートを行い、変数参照を見直す。
		///
		/// 四角形の場合、<see cref="DesignObject.ExportVariable"/>で見直す変数のほかに、
		/// 線色、背景色の見直しを行う。
		/// </summary>
		/// <param name="oLocalVariableNumber">エクスポート元のローカル変数</param>
		/// <param name="oGlobalVariableNumber">エクスポート先の変数</param>
		public override void ExportVariable(VariableNumber oLocalVariableNumber, VariableNumber oGlobalVariableNumber)
		{
			// This mirrors ImportVariable: a color holding a local reference equal to
			// oLocalVariableNumber becomes global. Here oGlobalVariableNumber is assigned without
			// Clone, so the color keeps the caller's instance.
			base.ExportVariable(oLocalVariableNumber, oGlobalVariableNumber);

			// 線色が範囲チェック対象
			if (m_oLineColor != null && m_oLineColor.DataType == EnumDataType.Variable)
			{
				if (m_oLineColor.VariableReference == Variable.EnumVariableReference.Local
					&& m_oLineColor.VariableNumber != null && m_oLineColor.VariableNumber.Equals(oLocalVariableNumber))
				{
					// 線色をグローバル変数参照にする
					m_oLineColor.VariableReference = Variable.EnumVariableReference.Global;
					// このオブジェクトが保持する変数番号を設定する
					m_oLineColor.VariableNumber = oGlobalVariableNumber;
				}
			}

			// 背景色が範囲チェック対象
			if (m_oBackGroundColor != null && m_oBackGroundColor.DataType == EnumDataType.Variable)
			{
				if (m_oBackGroundColor.VariableReference == Variable.EnumVariableReference.Local
					&& m_oBackGroundColor.VariableNumber != null && m_oBackGroundColor.VariableNumber.Equals(oLocalVariableNumber))
				{
					// 背景色をグローバル変数参照にする
					m_oBackGroundColor.VariableReference = Variable.EnumVariableReference.Global;
					// このオブジェクトが保持する変数番号を設定する
					m_oBackGroundColor.VariableNumber = oGlobalVariableNumber;
				}
			}
		}

		/// <summary>
		/// 帳票に保持されるグローバル変数の参照を返す
		/// 
		/// 四角形の場合、<see cref="DesignObject.GetGlobalVariableNumbers"/>で取得する参照のほかに、
		/// 線色、背景色の見直しを行う。
		/// </summary>
		/// <returns>グローバル変数の参照</returns>
		public override List<VariableNumber> GetGlobalVariableNumbers()
		{
			// A color's number is added only when the color reads a variable, refers globally, and
			// the number is non-null and IsValid. Entries are appended after the base list, and
			// duplicates are not removed.
			List<VariableNumber> listVariableNumber = base.GetGlobalVariableNumbers();

			// 線色が範囲チェック対象
			if (m_oLineColor != null && m_oLineColor.DataType == EnumDataType.Variable)
			{
				if (m_oLineColor.VariableReference == Variable.EnumVariableReference.Global
					&& m_oLineColor.VariableNumber != null && m_oLineColor.VariableNumber.IsValid)
				{
					listVariableNumber.Add(m_oLineColor.VariableNumber);
				}
			}

			// 背景色が範囲チェック対象
			if (m_oBackGroundColor != null && m_oBackGroundColor.DataType == EnumDataType.Variable)
			{
				if (m_oBackGroundColor.VariableReference == Variable.EnumVariableReference.Global
					&& m_oBackGroundColor.VariableNumber != null && m_oBackGroundColor.VariableNumber.IsValid)
				{
					listVariableNumber.Add(m_oBackGroundColor.VariableNumber);
				}
			}
			return listVariableNumber;
		}

		/// <summary>
		/// 帳票に保持されるローカル変数の参照を返す
		/// 
		/// 四角形の場合、<see cref="DesignObject.GetLocalVariableNumbers"/>で取得する参照のほかに、
		/// 線色、背景色の見直しを行う。
		/// </summary>
		/// <returns>ローカル変数の参照</returns>
		public override List<VariableNumber> GetLocalVariableNumbers()
		{
			// Same filter as GetGlobalVariableNumbers, applied to local references.
			List<VariableNumber> listVariableNumber = base.GetLocalVariableNumbers();

			// 線色が範囲チェック対象
			if (m_oLineColor != null && m_oLineColor.DataType == EnumDataType.Variable)
			{
				if (m_oLineColor.VariableReference == Variable.EnumVariableReference.Local
					&& m_oLineColor.VariableNumber != null && m_oLineColor.VariableNumber.IsValid)
				{
					listVariableNumber.Add(m_oLineColor.VariableNumber);
				}
			}

			// 背景色が範囲チェック対象
			if (m_oBackGroundColor != null && m_oBackGroundColor.DataType == EnumDataType.Variable)
			{
				if (m_oBackGroundColor.VariableReference == Variable.EnumVariableReference.Local
					&& m_oBackGroundColor.VariableNumber != null && m_oBackGroundColor.VariableNumber.IsValid)
				{
					listVariableNumber.Add(m_oBackGroundColor.VariableNumber);
				}
			}
			return listVariableNumber;
		}

		/// <summary>
		/// 操作表示枠の縦横サイズの比率を考慮してオブジェクトの高さ、幅を補正（再計算）する。
		/// </summary>
		private void UpdateAreaShapeRect()
		{
			// 操作枠と、描画エリアで、寸法（dotで表した長さ・幅）は等しい
			base.AreaShapeWidth = Width;
			base.AreaShapeHeight = Height;
		}

		/// <summary>
		/// 四角形オブジェクトの「丸み半径」の健全性をチェックして補正する。
		/// （四角形オブジェクトの「高さ」「幅」どちらの「半分」の値を上回っている場合
		///   四角形オブジェクトの「高さ」「幅」どちらか短い方の「半分」の値に補正する）
		/// 最小値は、<see cref="Const.CornerRadius.Min"/>。
		/// </summary>
		private void UpdateCornerRadius()
		{
			// Skipped while either side is 0 or below, so a rectangle whose size is not yet set
			// keeps its radius.
			if (Height > 0 &&
				Width > 0)
			{
				// Example: Height 10, Width 20, radius 8 exceeds 10 / 2 = 5, so it becomes
				// Ceiling(10 / 2.0) = 5. With Height 7 the result is Ceiling(3.5) = 4.
				if (this.CornerRadius > this.Height / 2 ||
					this.CornerRadius > this.Width / 2)
				{
					//小数点切り上げ （10.0の半分が5.0を超えて 5.0001 のとき　5.0001を判定するのではなく、 6.0001 を判定するため小数点切り上げ）
					CornerRadius = (int)Math.Ceiling((Math.Min(Height, Width)) / 2.0);
				}
			}
		}

        /// <summary>
        /// 編集エリアにおける操作表示枠の高さ、幅を取得、設定します。
        /// </summary>
        /// <param name="nNewWidth">幅</param>
        /// <param name="nNewHeight">高さ</param>
        private void FitToAreaShapeSize(int nNewWidth, int nNewHeight)
        {
            // Width is set before Height. Each setter acts only on a real change, and then trims
            // the radius and rewrites the base frame.
            Width = nNewWidth;
            Height = nNewHeight;
        }

		#endregion

        /// <summary>
        /// Selects which thickness fields UpdateBorderThickness writes and which change
        /// notifications it raises.
        /// </summary>
        private enum EnumUpdateBorderThickness
        {
            /// <summary>上下の線の太さ</summary>
            EnumVertical,
            /// <summary>左右の線の太さ</summary>
            EnumHorizontal,
            /// <summary>上下左右の線の太さ</summary>
            EnumBoth
        }
	}
}
