/*
 * Shared base for drawn figures that adds line type, border thickness, line and fill colors and a
 * quarter-turn rotation to the position and size inherited from InputObject. Colors are kept in
 * MLColor fields so they can be written to XML, while the Color properties are unserialized views
 * that swap in a new MLColor on change. The Rotated* overrides convert between the stored
 * unrotated box (X, Y, Width, Height) and the box as drawn. At Rotation90 and Rotation270 they
 * swap width and height around the same center. Changing Rotation re-announces every rotated
 * value, so bound views refresh together.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.InputSetting;

namespace TELRIVIA.MLV5.Common.Input.Data
{
	[Serializable]
	public abstract class FigureBase : InputObject
	{
		private EnumLineType m_eLineType;

		private EnumRotation m_eRotation;

		/// <summary>
		/// New figures start with a 1-unit border, black line color and transparent fill.
		/// </summary>
		private int m_nBorderThickness = 1;

		private MLColor m_oLineColorSerialize = new MLColor(System.Windows.Media.Colors.Black);

		private MLColor m_oFillColorSerialize = new MLColor(System.Windows.Media.Colors.Transparent);

		public EnumLineType LineType
		{
			get
			{
				return this.m_eLineType;
			}
			set
			{
				if (value != this.m_eLineType)
				{
					this.m_eLineType = value;
					base.NotifyPropertyChanged("LineType");
				}
			}
		}

		[XmlIgnore]
		public System.Windows.Media.Color LineColor
		{
			get
			{
				return this.m_oLineColorSerialize.GetColor();
			}
			set
			{
				// Compares against the current color and then swaps in a new MLColor instead of
				// editing the existing one, so an MLColor obtained earlier through
				// LineColorSerialize is not modified by this setter.
				System.Windows.Media.Color oTemp = this.m_oLineColorSerialize.GetColor();
				if (value != oTemp)
				{
					this.m_oLineColorSerialize = new MLColor(value);
					base.NotifyPropertyChanged("LineColor");
				}
			}
		}

		public int BorderThickness
		{
			get
			{
				return this.m_nBorderThickness;
			}
			set
			{
				if (value != this.m_nBorderThickness)
				{
					this.m_nBorderThickness = value;
					base.NotifyPropertyChanged("BorderThickness");
				}
			}
		}

		[XmlIgnore]
		public System.Windows.Media.Color Fill
		{
			get
			{
				return this.m_oFillColorSerialize.GetColor();
			}
			set
			{
				System.Windows.Media.Color oTemp = this.m_oFillColorSerialize.GetColor();
				if (value != oTemp)
				{
					this.m_oFillColorSerialize = new MLColor(value);
					base.NotifyPropertyChanged("Fill");
				}
			}
		}

		public EnumRotation Rotation
		{
			get
			{
				return this.m_eRotation;
			}
			set
			{
				if (value != this.m_eRotation)
				{
					this.m_eRotation = value;
					base.NotifyPropertyChanged("Rotation");
					// Print points depend on rotation even when the box itself does not move, so
					// they are announced here as well as through NotifyRotatedAll.
					base.NotifyPropertyChanged("RotatedPrintPointTop");
					base.NotifyPropertyChanged("RotatedPrintPointLeft");
					base.NotifyRotatedAll();
				}
			}
		}

		/// <summary>
		/// Serialized form of LineColor, written under the element name LineColor; setting it
		/// raises no change notification, so bindings on LineColor are not told of the new value.
		/// </summary>
		[XmlElement(ElementName = "LineColor")]
		public MLColor LineColorSerialize
		{
			get
			{
				return this.m_oLineColorSerialize;
			}
			set
			{
				if (value != this.m_oLineColorSerialize)
				{
					this.m_oLineColorSerialize = value;
				}
			}
		}

		/// <summary>
		/// Serialized form of Fill; like LineColorSerialize it stores the value without notifying.
		/// </summary>
		[XmlElement(ElementName = "Fill")]
		public MLColor FillColorSerialize
		{
			get
			{
				return this.m_oFillColorSerialize;
			}
			set
			{
				if (value != this.m_oFillColorSerialize)
				{
					this.m_oFillColorSerialize = value;
				}
			}
		}

		[XmlIgnore]
		public override int RotatedTop
		{
			get
			{
				// At Rotation90 and Rotation270 the drawn box is Height wide and Width tall,
				// centered on the stored box. Example: Y=10, Height=40, Width=100 gives 10 + 20 -
				// 50 = -20. Any other rotation value yields 0.
				switch (this.Rotation)
				{
				case EnumRotation.Rotation0:
					return this.Y;
				case EnumRotation.Rotation90:
					return this.Y + this.Height / 2 - this.Width / 2;
				case EnumRotation.Rotation180:
					return this.Y;
				case EnumRotation.Rotation270:
					return this.Y + this.Height / 2 - this.Width / 2;
				default:
					return 0;
				}
			}
			set
			{
				// Inverse of the getter: the same integer halves are added back, so writing back a
				// value that was read restores Y exactly. An unknown rotation leaves Y untouched
				// but still raises both notifications.
				switch (this.Rotation)
				{
				case EnumRotation.Rotation0:
					this.Y = value;
					break;
				case EnumRotation.Rotation90:
					this.Y = value - this.Height / 2 + this.Width / 2;
					break;
				case EnumRotation.Rotation180:
					this.Y = value;
					break;
				case EnumRotation.Rotation270:
					this.Y = value - this.Height / 2 + this.Width / 2;
					break;
				}
				base.NotifyPropertyChanged("RotatedTop");
				base.NotifyPropertyChanged("RotatedPrintPointTop");
			}
		}

		[XmlIgnore]
		public override int RotatedLeft
		{
			get
			{
				// Mirror of RotatedTop on the X axis. Example at Rotation90: X=0, Width=100,
				// Height=40 gives 0 + 50 - 20 = 30, so the 40-wide drawn box spans 30 to 70 around
				// the unchanged center 50.
				switch (this.Rotation)
				{
				case EnumRotation.Rotation0:
					return this.X;
				case EnumRotation.Rotation90:
					return this.X + this.Width / 2 - this.Height / 2;
				case EnumRotation.Rotation180:
					return this.X;
				case EnumRotation.Rotation270:
					return this.X + this.Width / 2 - this.Height / 2;
				default:
					return 0;
				}
			}
			set
			{
				switch (this.Rotation)
				{
				case EnumRotation.Rotation0:
					this.X = value;
					break;
				case EnumRotation.Rotation90:
					this.X = value - this.Width / 2 + this.Height / 2;
					break;
				case EnumRotation.Rotation180:
					this.X = value;
					break;
				case EnumRotation.Rotation270:
					this.X = value - this.Width / 2 + this.Height / 2;
					break;
				}
				base.NotifyPropertyChanged("RotatedLeft");
				base.NotifyPropertyChanged("RotatedPrintPointLeft");
			}
		}

		[XmlIgnore]
		public override int RotatedPrintPointTop
		{
			get
			{
				// Picks the corner of the drawn box used as the print anchor: top-left at
				// Rotation0, bottom-left at Rotation90 (top plus the drawn height, Width),
				// bottom-right at Rotation180 and top-right at Rotation270. RotatedPrintPointLeft
				// supplies the matching horizontal edge.
				switch (this.Rotation)
				{
				case EnumRotation.Rotation0:
					return this.RotatedTop;
				case EnumRotation.Rotation90:
					return this.RotatedTop + this.Width;
				case EnumRotation.Rotation180:
					return this.RotatedTop + this.Height;
				case EnumRotation.Rotation270:
					return this.RotatedTop;
				default:
					return 0;
				}
			}
			set
			{
				// Subtracts the same offset the getter adds and delegates to RotatedTop, which
				// raises the notifications.
				switch (this.Rotation)
				{
				case EnumRotation.Rotation0:
					this.RotatedTop = value;
					break;
				case EnumRotation.Rotation90:
					this.RotatedTop = value - this.Width;
					break;
				case EnumRotation.Rotation180:
					this.RotatedTop = value - this.Height;
					break;
				case EnumRotation.Rotation270:
					this.RotatedTop = value;
					break;
				}
			}
		}

		[XmlIgnore]
		public override int RotatedPrintPointLeft
		{
			get
			{
				// Horizontal half of the anchor corner: the drawn box's left edge at Rotation0 and
				// Rotation90, and its right edge at Rotation180 (plus Width) and Rotation270 (plus
				// Height, the drawn width there).
				switch (this.Rotation)
				{
				case EnumRotation.Rotation0:
					return this.RotatedLeft;
				case EnumRotation.Rotation90:
					return this.RotatedLeft;
				case EnumRotation.Rotation180:
					return this.RotatedLeft + this.Width;
				case EnumRotation.Rotation270:
					return this.RotatedLeft + this.Height;
				default:
					return 0;
				}
			}
			set
			{
				switch (this.Rotation)
				{
				case EnumRotation.Rotation0:
					this.RotatedLeft = value;
					break;
				case EnumRotation.Rotation90:
					this.RotatedLeft = value;
					break;
				case EnumRotation.Rotation180:
					this.RotatedLeft = value - this.Width;
					break;
				case EnumRotation.Rotation270:
					this.RotatedLeft = value - this.Height;
					break;
				}
			}
		}

		[XmlIgnore]
		public override int RotatedWidth
		{
			get
			{
				switch (this.Rotation)
				{
				case EnumRotation.Rotation0:
					return this.Width;
				case EnumRotation.Rotation90:
					return this.Height;
				case EnumRotation.Rotation180:
					return this.Width;
				case EnumRotation.Rotation270:
					return this.Height;
				default:
					return 0;
				}
			}
			set
			{
				// Writes to whichever stored dimension is drawn horizontally at the current
				// rotation.
				switch (this.Rotation)
				{
				case EnumRotation.Rotation0:
					this.Width = value;
					break;
				case EnumRotation.Rotation90:
					this.Height = value;
					break;
				case EnumRotation.Rotation180:
					this.Width = value;
					break;
				case EnumRotation.Rotation270:
					this.Height = value;
					break;
				}
				base.NotifyPropertyChanged("RotatedWidth");
			}
		}

		[XmlIgnore]
		public override int RotatedHeight
		{
			get
			{
				switch (this.Rotation)
				{
				case EnumRotation.Rotation0:
					return this.Height;
				case EnumRotation.Rotation90:
					return this.Width;
				case EnumRotation.Rotation180:
					return this.Height;
				case EnumRotation.Rotation270:
					return this.Width;
				default:
					return 0;
				}
			}
			set
			{
				switch (this.Rotation)
				{
				case EnumRotation.Rotation0:
					this.Height = value;
					break;
				case EnumRotation.Rotation90:
					this.Width = value;
					break;
				case EnumRotation.Rotation180:
					this.Height = value;
					break;
				case EnumRotation.Rotation270:
					this.Width = value;
					break;
				}
				base.NotifyPropertyChanged("RotatedHeight");
			}
		}

		public override object Clone()
		{
			// base.Clone creates the runtime type and copies the shared position and size fields.
			// This override adds the figure settings and gives the copy its own MLColor instances,
			// carrying a null color over as null.
			FigureBase iClone = (FigureBase)base.Clone();
			iClone.LineType = this.LineType;
			iClone.BorderThickness = this.BorderThickness;
			iClone.Rotation = this.Rotation;
			if (this.LineColorSerialize != null)
			{
				iClone.LineColorSerialize = (this.LineColorSerialize.Clone() as MLColor);
			}
			else
			{
				iClone.LineColorSerialize = null;
			}
			if (this.FillColorSerialize != null)
			{
				iClone.FillColorSerialize = (this.FillColorSerialize.Clone() as MLColor);
			}
			else
			{
				iClone.FillColorSerialize = null;
			}
			return iClone;
		}
	}
}
