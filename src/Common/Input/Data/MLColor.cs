/*
 * Serializable ARGB color holder: four byte channels with change notification, conversion to a WPF
 * Color through GetColor, and a Clone that copies all four channels into a new instance.
 */
using System;
using System.Windows;

namespace TELRIVIA.MLV5.Common.Input.Data
{
	[Serializable]
	public class MLColor : MLDataBase
	{
		private byte m_nA;

		private byte m_nR;

		private byte m_nG;

		private byte m_nB;

		/// <summary>
		/// Parameterless constructor, which XML deserialization needs; it leaves all four channels
		/// at 0 until the properties are set.
		/// </summary>
		public MLColor()
		{
		}

		public MLColor(System.Windows.Media.Color oColor)
		{
			this.m_nA = oColor.A;
			this.m_nR = oColor.R;
			this.m_nG = oColor.G;
			this.m_nB = oColor.B;
		}

		public byte A
		{
			get
			{
				return this.m_nA;
			}
			set
			{
				if (value != this.m_nA)
				{
					this.m_nA = value;
					base.NotifyPropertyChanged("A");
				}
			}
		}

		public byte R
		{
			get
			{
				return this.m_nR;
			}
			set
			{
				if (value != this.m_nR)
				{
					this.m_nR = value;
					base.NotifyPropertyChanged("R");
				}
			}
		}

		public byte G
		{
			get
			{
				return this.m_nG;
			}
			set
			{
				if (value != this.m_nG)
				{
					this.m_nG = value;
					base.NotifyPropertyChanged("G");
				}
			}
		}

		public byte B
		{
			get
			{
				return this.m_nB;
			}
			set
			{
				if (value != this.m_nB)
				{
					this.m_nB = value;
					base.NotifyPropertyChanged("B");
				}
			}
		}

		public override object Clone()
		{
			MLColor oMLColor = new MLColor
			{
				A = this.A,
				R = this.R,
				G = this.G,
				B = this.B
			};
			return oMLColor;
		}

		public System.Windows.Media.Color GetColor()
		{
			// Builds a new Color value on each call, so editing the returned Color does not alter
			// this object.
			return System.Windows.Media.Color.FromArgb(this.A, this.R, this.G, this.B);
		}
	}
}
