/*
 * Holds the designer's display options: grid on or off, the horizontal and vertical grid spacing,
 * the sheet centre line and the out-palette state. Each setter raises a change notification only
 * when the value actually differs, Clone copies the fields directly, and ShowGrid switches the
 * grid on with one spacing for both axes.
 */
using System;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// デザイン画面の表示項目の設定
	/// </summary>
	[Serializable]
	public class DisplayItemSettings : MLDataBase
	{
		#region フィールド

		private bool m_bGridVisibility;
		private int m_nGridIntervalHorizontal;
		private int m_nGridIntervalVertical;
		private bool m_bCenterPositionVisibility;
		/// <summary>
		/// Visible is the only non-default start value; the other fields start at false or 0, so a
		/// new instance shows no grid and has zero spacing until ShowGrid or the setters run.
		/// </summary>
		private EnumOutsidePaletteVisibility m_eOutsidePalleteVisibility = EnumOutsidePaletteVisibility.Visible;

		#endregion

		#region プロパティ

		/// <summary>グリッドを表示するか</summary>
		public bool GridVisibility
		{
			get { return m_bGridVisibility; }
			set
			{
				if (value != m_bGridVisibility)
				{
					m_bGridVisibility = value;
					NotifyPropertyChanged("GridVisibility");
				}
			}
		}

		/// <summary>グリッドの横方向の間隔[dot]</summary>
		public int GridIntervalHorizontal
		{
			get { return m_nGridIntervalHorizontal; }
			set
			{
				if (value != m_nGridIntervalHorizontal)
				{
					m_nGridIntervalHorizontal = value;
					NotifyPropertyChanged("GridIntervalHorizontal");
				}
			}
		}

		/// <summary>グリッドの縦方向の間隔[dot]</summary>
		public int GridIntervalVertical
		{
			get { return m_nGridIntervalVertical; }
			set
			{
				if (value != m_nGridIntervalVertical)
				{
					m_nGridIntervalVertical = value;
					NotifyPropertyChanged("GridIntervalVertical");
				}
			}
		}

		/// <summary>用紙の中心線を表示するか</summary>
		public bool CenterPositionVisibility
		{
			get { return m_bCenterPositionVisibility; }
			set
			{
				if (value != m_bCenterPositionVisibility)
				{
					m_bCenterPositionVisibility = value;
					NotifyPropertyChanged("CenterPositionVisibility");
				}
			}
		}

		/// <summary>アウトパレットの表示状態</summary>
		public EnumOutsidePaletteVisibility OutsidePalleteVisibility
		{
			get { return m_eOutsidePalleteVisibility; }
			set
			{
				if (value != m_eOutsidePalleteVisibility)
				{
					m_eOutsidePalleteVisibility = value;
					NotifyPropertyChanged("OutsidePalleteVisibility");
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
			// All five fields are copied, so a later change to either object does not affect the
			// other.
			DisplayItemSettings oClone = new DisplayItemSettings();
			oClone.m_bGridVisibility = this.GridVisibility;
			oClone.m_nGridIntervalHorizontal = this.GridIntervalHorizontal;
			oClone.m_nGridIntervalVertical = this.GridIntervalVertical;
			oClone.m_bCenterPositionVisibility = this.CenterPositionVisibility;
			oClone.m_eOutsidePalleteVisibility = this.OutsidePalleteVisibility;
			return oClone;
		}

		/// <summary>
		/// グリッドを指定の間隔[dot]で表示します。
		/// </summary>
		/// <param name="nGridInterval">グリッドの間隔[dot]</param>
		/// <param name="nDpm">解像度[dot/mm]</param>
		public void ShowGrid(int nGridInterval, double nDpm)
		{
			// Both spacings are set before GridVisibility, so handlers that react to the grid
			// appearing already see the new spacing.
			GridIntervalHorizontal = nGridInterval;
			GridIntervalVertical = nGridInterval;
			// Each assignment notifies only if its value changes, so calling again with the same
			// spacing on a visible grid raises no notifications at all.
			GridVisibility = true;
		}

		#endregion
	}
}
