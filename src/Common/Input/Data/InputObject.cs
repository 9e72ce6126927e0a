/*
 * Base for every object placed on the layout. It stores position, size, z-order, an ID and a name,
 * and raises a change notification only when a stored value actually changes. InputLength, IsRow,
 * InputOrder and the font checks are virtual stubs that return fixed defaults until a subclass
 * overrides them. The Rotated* properties return unrotated values here, and FigureBase overrides
 * them to apply rotation; NotifyRotatedAll refreshes all of them at once. Clone copies the shared
 * state into a fresh instance of the runtime type.
 */
namespace TELRIVIA.MLV5.Common.Input.Data
{
	using TELRIVIA.MLV5.Common.InputSetting;
using System;
using System.Windows;
using System.Xml.Serialization;

  [Serializable]
	public abstract class InputObject : MLDataBase
	{
		/// <summary>
		/// Protected so subclass constructors can set the type directly, without a notification;
		/// InputObjectType itself is not written to XML.
		/// </summary>
		protected EnumInputObjectType m_eInputObjectType;

		private int m_nX;

		private int m_nY;

		private int m_nWidth;

		private int m_nHeight;

		private int m_nZOrder;

		private string m_sObjectID = string.Empty;

		private string m_sName = string.Empty;

		private bool m_bCanMouseOperation = true;

		[XmlIgnore]
		public EnumInputObjectType InputObjectType
		{
			get
			{
				return this.m_eInputObjectType;
			}
			set
			{
				if (value != this.m_eInputObjectType)
				{
					this.m_eInputObjectType = value;
					base.NotifyPropertyChanged("InputObjectType");
				}
			}
		}

		public string ObjectID
		{
			get
			{
				return this.m_sObjectID;
			}
			set
			{
				if (value != this.m_sObjectID)
				{
					this.m_sObjectID = value;
					base.NotifyPropertyChanged("ObjectID");
				}
			}
		}

		public string Name
		{
			get
			{
				return this.m_sName;
			}
			set
			{
				if (value != this.m_sName)
				{
					this.m_sName = value;
					base.NotifyPropertyChanged("Name");
				}
			}
		}

		public virtual int X
		{
			get
			{
				return this.m_nX;
			}
			set
			{
				if (value != this.m_nX)
				{
					this.m_nX = value;
					base.NotifyPropertyChanged("X");
				}
			}
		}

		public virtual int Y
		{
			get
			{
				return this.m_nY;
			}
			set
			{
				if (value != this.m_nY)
				{
					this.m_nY = value;
					base.NotifyPropertyChanged("Y");
				}
			}
		}

		public virtual int Width
		{
			get
			{
				return this.m_nWidth;
			}
			set
			{
				if (value != this.m_nWidth)
				{
					this.m_nWidth = value;
					base.NotifyPropertyChanged("Width");
				}
			}
		}

		public virtual int Height
		{
			get
			{
				return this.m_nHeight;
			}
			set
			{
				if (value != this.m_nHeight)
				{
					this.m_nHeight = value;
					base.NotifyPropertyChanged("Height");
				}
			}
		}

		public bool CanMouseOperation
		{
			get
			{
				return this.m_bCanMouseOperation;
			}
			set
			{
				if (value != this.m_bCanMouseOperation)
				{
					this.m_bCanMouseOperation = value;
					base.NotifyPropertyChanged("CanMouseOperation");
				}
			}
		}

		public int ZOrder
		{
			get
			{
				return this.m_nZOrder;
			}
			set
			{
				if (value != this.m_nZOrder)
				{
					this.m_nZOrder = value;
					base.NotifyPropertyChanged("ZOrder");
				}
			}
		}

		/// <summary>
		/// Returns 0 and ignores writes unless a subclass overrides it.
		/// </summary>
		[XmlIgnore]
		public virtual int InputLength
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		[XmlIgnore]
		public virtual int InputMaxLength
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		/// <summary>
		/// False by default; when a subclass returns true, every Rotated* getter in this class
		/// returns 0.
		/// </summary>
		[XmlIgnore]
		public virtual bool IsRow
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		[XmlIgnore]
		public virtual bool HasInputOrder
		{
			get
			{
				return false;
			}
		}

		[XmlIgnore]
		public virtual int InputOrder
		{
			// The default of -1 pairs with HasInputOrder being false; writes are ignored unless
			// overridden.
			get
			{
				return -1;
			}
			set
			{
			}
		}

		[XmlIgnore]
		public virtual int RotatedTop
		{
			get
			{
				int result;
				// Row objects report 0 here, while the setter below still stores Y regardless of
				// IsRow.
				if (this.IsRow)
				{
					result = 0;
				}
				else
				{
					result = this.Y;
				}
				return result;
			}
			// Y raises its own notification only when the value changes, so the two rotated names
			// are raised here on every write to keep bindings current.
			set
			{
				this.Y = value;
				base.NotifyPropertyChanged("RotatedTop");
				base.NotifyPropertyChanged("RotatedPrintPointTop");
			}
		}

		[XmlIgnore]
		public virtual int RotatedLeft
		{
			get
			{
				int result;
				if (this.IsRow)
				{
					result = 0;
				}
				else
				{
					result = this.X;
				}
				return result;
			}
			set
			{
				this.X = value;
				base.NotifyPropertyChanged("RotatedLeft");
				base.NotifyPropertyChanged("RotatedPrintPointLeft");
			}
		}

		[XmlIgnore]
		public virtual int RotatedPrintPointTop
		{
			get
			{
				int result;
				if (this.IsRow)
				{
					result = 0;
				}
				else
				{
					result = this.Y;
				}
				return result;
			}
			// Unlike RotatedTop, this setter raises only the notification that Y itself raises.
			set
			{
				this.Y = value;
			}
		}

		[XmlIgnore]
		public virtual int RotatedPrintPointLeft
		{
			get
			{
				int result;
				if (this.IsRow)
				{
					result = 0;
				}
				else
				{
					result = this.X;
				}
				return result;
			}
			set
			{
				this.X = value;
			}
		}

		[XmlIgnore]
		public virtual int RotatedWidth
		{
			get
			{
				int result;
				if (this.IsRow)
				{
					result = 0;
				}
				else
				{
					result = this.Width;
				}
				return result;
			}
			set
			{
				this.Width = value;
				base.NotifyPropertyChanged("RotatedWidth");
			}
		}

		[XmlIgnore]
		public virtual int RotatedHeight
		{
			get
			{
				int result;
				if (this.IsRow)
				{
					result = 0;
				}
				else
				{
					result = this.Height;
				}
				return result;
			}
			set
			{
				this.Height = value;
				base.NotifyPropertyChanged("RotatedHeight");
			}
		}

		[XmlIgnore]
		public virtual bool IsWindowsFontError
		{
			get
			{
				return false;
			}
		}

		[XmlIgnore]
		public virtual bool IsWindowsFontErrorOnNotUse
		{
			get
			{
				return false;
			}
		}

		public override object Clone()
		{
			// Activator.CreateInstance needs a public parameterless constructor on the concrete
			// subclass. That constructor runs first, so any values it sets, such as the object
			// type, are then overwritten by the copied ones.
			InputObject iClone = Activator.CreateInstance(base.GetType()) as InputObject;
			iClone.Name = this.Name;
			iClone.ObjectID = this.ObjectID;
			iClone.InputObjectType = this.InputObjectType;
			iClone.X = this.X;
			iClone.Y = this.Y;
			iClone.Height = this.Height;
			iClone.Width = this.Width;
			iClone.CanMouseOperation = this.CanMouseOperation;
			iClone.ZOrder = this.ZOrder;
			// These go through virtual setters, so they copy anything only when the subclass
			// overrides them.
			iClone.IsRow = this.IsRow;
			iClone.InputOrder = this.InputOrder;
			return iClone;
		}

		/// <summary>
		/// Raises a change for all six rotated properties; FigureBase calls it when Rotation
		/// changes because each of them depends on it.
		/// </summary>
		public void NotifyRotatedAll()
		{
			base.NotifyPropertyChanged("RotatedLeft");
			base.NotifyPropertyChanged("RotatedTop");
			base.NotifyPropertyChanged("RotatedPrintPointLeft");
			base.NotifyPropertyChanged("RotatedPrintPointTop");
			base.NotifyPropertyChanged("RotatedWidth");
			base.NotifyPropertyChanged("RotatedHeight");
		}

		public virtual void WindowsFontRecovery()
		{
		}

		public virtual bool IsGlobalVariable()
		{
			return false;
		}
	}
}
