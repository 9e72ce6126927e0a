/*
 * Describes how many label faces are laid out on one sheet, their size and gaps in dots, and how
 * sheets are split. Plain properties raise a change notification only on a real change. The
 * AutoCalc methods derive one quantity from the others, using the rule that n faces need n − 1
 * gaps. GetSheetAll uses Arrangement to choose between the stored vertical count and the computed
 * one. ExchangeDpm rescales only the dot values and leaves counts and flags untouched, and Clone
 * copies every field without notifications.
 */
using System;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// 多面付けの設定（大きさ・間隔は [dot]）
	/// </summary>
	[Serializable]
	public class MultipleSettings : MLDataBase
	{
		#region フィールド

		private bool m_bIsMultiple;
		private EnumArrangement m_eArrangement;
		private EnumOrientation m_eOrientation;
		/// <summary>
		/// Counts start at 1, so a fresh setting describes a single face; sizes and gaps start at
		/// 0.
		/// </summary>
		private int m_nHorizontalNumber = 1;
		private int m_nVerticalNumber = 1;
		private int m_nSheetWidth;
		private int m_nSheetHeight;
		private int m_nGapWidth;
		private int m_nGapHeight;
		private bool m_bIsSplitSheetPerItem;
		private bool m_bIsHeaderTailAnotherSheet;

		#endregion

		#region プロパティ

		/// <summary>多面付けするか</summary>
		public bool IsMultiple
		{
			get { return m_bIsMultiple; }
			set
			{
				if (value != m_bIsMultiple)
				{
					m_bIsMultiple = value;
					NotifyPropertyChanged("IsMultiple");
				}
			}
		}

		/// <summary>配置の指定方法</summary>
		public EnumArrangement Arrangement
		{
			get { return m_eArrangement; }
			set
			{
				if (value != m_eArrangement)
				{
					m_eArrangement = value;
					NotifyPropertyChanged("Arrangement");
				}
			}
		}

		/// <summary>並べる向き（Vertical は行を先に埋める）</summary>
		public EnumOrientation Orientation
		{
			get { return m_eOrientation; }
			set
			{
				if (value != m_eOrientation)
				{
					m_eOrientation = value;
					NotifyPropertyChanged("Orientation");
				}
			}
		}

		/// <summary>横方向の個数</summary>
		public int HorizontalNumber
		{
			get { return m_nHorizontalNumber; }
			set
			{
				if (value != m_nHorizontalNumber)
				{
					m_nHorizontalNumber = value;
					NotifyPropertyChanged("HorizontalNumber");
				}
			}
		}

		/// <summary>縦方向の個数</summary>
		public int VerticalNumber
		{
			get { return m_nVerticalNumber; }
			set
			{
				if (value != m_nVerticalNumber)
				{
					m_nVerticalNumber = value;
					NotifyPropertyChanged("VerticalNumber");
				}
			}
		}

		/// <summary>1面の幅[dot]</summary>
		public int SheetWidth
		{
			get { return m_nSheetWidth; }
			set
			{
				if (value != m_nSheetWidth)
				{
					m_nSheetWidth = value;
					NotifyPropertyChanged("SheetWidth");
				}
			}
		}

		/// <summary>1面の高さ[dot]</summary>
		public int SheetHeight
		{
			get { return m_nSheetHeight; }
			set
			{
				if (value != m_nSheetHeight)
				{
					m_nSheetHeight = value;
					NotifyPropertyChanged("SheetHeight");
				}
			}
		}

		/// <summary>横方向の間隔[dot]</summary>
		public int GapWidth
		{
			get { return m_nGapWidth; }
			set
			{
				if (value != m_nGapWidth)
				{
					m_nGapWidth = value;
					NotifyPropertyChanged("GapWidth");
				}
			}
		}

		/// <summary>縦方向の間隔[dot]</summary>
		public int GapHeight
		{
			get { return m_nGapHeight; }
			set
			{
				if (value != m_nGapHeight)
				{
					m_nGapHeight = value;
					NotifyPropertyChanged("GapHeight");
				}
			}
		}

		/// <summary>項目ごとに用紙を分けるか</summary>
		public bool IsSplitSheetPerItem
		{
			get { return m_bIsSplitSheetPerItem; }
			set
			{
				if (value != m_bIsSplitSheetPerItem)
				{
					m_bIsSplitSheetPerItem = value;
					NotifyPropertyChanged("IsSplitSheetPerItem");
				}
			}
		}

		/// <summary>ヘッダー・テイルを別の用紙にするか</summary>
		public bool IsHeaderTailAnotherSheet
		{
			get { return m_bIsHeaderTailAnotherSheet; }
			set
			{
				if (value != m_bIsHeaderTailAnotherSheet)
				{
					m_bIsHeaderTailAnotherSheet = value;
					NotifyPropertyChanged("IsHeaderTailAnotherSheet");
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
			MultipleSettings oClone = new MultipleSettings();
			oClone.m_bIsMultiple = this.IsMultiple;
			oClone.m_eArrangement = this.Arrangement;
			oClone.m_eOrientation = this.Orientation;
			oClone.m_nHorizontalNumber = this.HorizontalNumber;
			oClone.m_nVerticalNumber = this.VerticalNumber;
			oClone.m_nSheetWidth = this.SheetWidth;
			oClone.m_nSheetHeight = this.SheetHeight;
			oClone.m_nGapWidth = this.GapWidth;
			oClone.m_nGapHeight = this.GapHeight;
			oClone.m_bIsSplitSheetPerItem = this.IsSplitSheetPerItem;
			oClone.m_bIsHeaderTailAnotherSheet = this.IsHeaderTailAnotherSheet;
			return oClone;
		}

		/// <summary>
		/// 用紙の高さに収まる縦方向の個数を取得します（間隔は個数より 1 つ少ない）。
		/// </summary>
		/// <param name="nSheetHeight">用紙の高さ[dot]</param>
		public int GetVerticalNumberAutoCalc(int nSheetHeight)
		{
			// If the step (face height plus gap) is not positive, a division by zero or a
			// meaningless count would follow, so 0 is returned instead.
			if (SheetHeight + GapHeight <= 0) return 0;
			// Adding one gap to the sheet height accounts for the last face having no gap after
			// it. Sheet 100, face 30 and gap 5 give (100 + 5) / 35 = 3, and 3 × 30 + 2 × 5 = 100
			// fits exactly. Integer division drops any leftover.
			return (nSheetHeight + GapHeight) / (SheetHeight + GapHeight);
		}

		/// <summary>
		/// 縦方向の個数が用紙の高さに収まる 1 面の高さを取得します。
		/// </summary>
		/// <param name="nSheetHeight">用紙の高さ[dot]</param>
		public int GetSheetHeightAutoCalc(int nSheetHeight)
		{
			if (VerticalNumber <= 0) return 0;
			// The space left after VerticalNumber − 1 gaps is shared equally: sheet 100, 3 faces
			// and gap 5 give (100 − 10) / 3 = 30. Any remainder is truncated.
			return (nSheetHeight - (VerticalNumber - 1) * GapHeight) / VerticalNumber;
		}

		/// <summary>
		/// 横方向の個数が用紙の幅に収まる 1 面の幅を取得します。
		/// </summary>
		/// <param name="nSheetWidth">用紙の幅[dot]</param>
		public int GetSheetWidthAutoCalc(int nSheetWidth)
		{
			if (HorizontalNumber <= 0) return 0;
			// The same rule applies across the width: sheet 200, 4 faces and gap 8 give (200 − 24)
			// / 4 = 44.
			return (nSheetWidth - (HorizontalNumber - 1) * GapWidth) / HorizontalNumber;
		}

		/// <summary>
		/// 1 枚の用紙に配置する面の数を取得します。Fit では縦の個数を用紙の長さから求めます。
		/// </summary>
		/// <param name="nSheetLength">用紙の長さ[dot]</param>
		public int GetSheetAll(int nSheetLength)
		{
			// With Fit, the stored VerticalNumber is ignored and the count comes from the given
			// length. For example, two faces across and a length that fits 3 vertically give 6
			// faces.
			int nVertical = (Arrangement == EnumArrangement.Fit) ? GetVerticalNumberAutoCalc(nSheetLength) : VerticalNumber;
			return HorizontalNumber * nVertical;
		}

		/// <summary>
		/// 大きさと間隔[dot]を変更後の解像度の値にします。
		/// </summary>
		/// <param name="nOldDpm">変更前の解像度[dot/mm]</param>
		/// <param name="nNewDpm">変更後の解像度[dot/mm]</param>
		public void ExchangeDpm(double nOldDpm, double nNewDpm)
		{
			// Each assignment goes through the property setter, so every dot value that changes
			// raises its own notification. HorizontalNumber and VerticalNumber are counts and stay
			// as they are.
			SheetWidth = Library.ExchangeDpm(SheetWidth, nOldDpm, nNewDpm);
			SheetHeight = Library.ExchangeDpm(SheetHeight, nOldDpm, nNewDpm);
			GapWidth = Library.ExchangeDpm(GapWidth, nOldDpm, nNewDpm);
			GapHeight = Library.ExchangeDpm(GapHeight, nOldDpm, nNewDpm);
		}

		#endregion
	}
}
