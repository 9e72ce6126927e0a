/*
 * Holds image placement settings: alignment, a fixed aspect ratio flag, size and four margins.
 * Each setter raises a property-changed notification only when the value actually changes. Clone
 * builds a new instance through the same setters.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
	[Serializable]
	public class ImageCustomSettings : MLDataBase
	{
		#region プロパティ

		private EnumImageAlignment m_eImageAlignment;
		/// <summary>
		/// 画像Align
		/// </summary>
		public EnumImageAlignment ImageAlignment
		{
			get { return m_eImageAlignment; }
			set
			{
				// The equality guard stops a repeated assignment of the same value from raising a
				// change notification.
				if (value != m_eImageAlignment)
				{
					m_eImageAlignment = value;
					NotifyPropertyChanged("ImageAlignment");
				}
			}
		}

		/// <summary>
		/// Starts as true, so a new instance keeps the aspect ratio fixed until told otherwise. The
		/// size, margin and alignment fields start at their type defaults.
		/// </summary>
		private bool m_bIsFinenessRatio = true;
        /// <summary>
        /// 縦横比固定する
        /// </summary>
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

		/// <summary>
		/// Height, Width and the four margins follow the same guarded-setter pattern as
		/// ImageAlignment.
		/// </summary>
		private int m_nHeight;
        /// <summary>
        /// 高さ
        /// </summary>
		public int Height
		{
			get { return m_nHeight; }
			set
			{
				if (value != m_nHeight)
				{
					m_nHeight = value;
					NotifyPropertyChanged("Height");
				}
			}
		}

		private int m_nWidth;
        /// <summary>
        /// 幅
        /// </summary>
		public int Width
		{
			get { return m_nWidth; }
			set
			{
				if (value != m_nWidth)
				{
					m_nWidth = value;
					NotifyPropertyChanged("Width");
				}
			}
		}

		private int m_nMarginTop;
        /// <summary>
        /// 上の余白
        /// </summary>
		public int MarginTop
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

		private int m_nMarginBottom;
        /// <summary>
        /// 下の余白
        /// </summary>
		public int MarginBottom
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

		private int m_nMarginLeft;
        /// <summary>
        /// 左の余白
        /// </summary>
		public int MarginLeft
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

		private int m_nMarginRight;
        /// <summary>
        /// 右の余白
        /// </summary>
		public int MarginRight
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
		#endregion

		#region IClone メンバ
		/// <summary>
		/// 複製を作成する
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			// Values pass through the setters in an object initializer. A fresh instance starts at
			// defaults, so only values that differ from those defaults raise notifications; for
			// example, copying IsFinenessRatio as true raises none.
			ImageCustomSettings oNew = new ImageCustomSettings()
			{
				ImageAlignment = this.ImageAlignment,
				IsFinenessRatio = this.IsFinenessRatio,
				Height = this.Height,
				Width = this.Width,
				MarginTop = this.MarginTop,
				MarginLeft = this.MarginLeft,
				MarginRight = this.MarginRight,
				MarginBottom = this.MarginBottom
			};
			return oNew;
		}
		#endregion
	}
}
