/*
 * Stores an integer X/Y position that notifies each coordinate's change by name, as a serializable
 * data object with a field-by-field Clone.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Controls;

using TELRIVIA.MLV5.Common.File;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	using Serializable = System.SerializableAttribute;
	using NonSerialized = System.NonSerializedAttribute;
	using XmlIgnore = System.Xml.Serialization.XmlIgnoreAttribute;

    [@Serializable()]
	public class SplitPos : MLDataBase
	{
		public int X
		{
			get { return this.m_nX; }
			set
			{
				if (value != this.m_nX)
				{
					this.m_nX = value;
					this.NotifyPropertyChanged("X");
				}
			}
		}
		private int m_nX;
		public int Y
		{
			get { return this.m_nY; }
			set
			{
				if (value != this.m_nY)
				{
					this.m_nY = value;
					this.NotifyPropertyChanged("Y");
				}
			}
		}
		private int m_nY;

		/// <summary>
		/// クローン作成
		/// </summary>
		public override object Clone()
		{
			// Copies both coordinates into the new instance's fields, so the copy raises no change
			// notifications.
			SplitPos oReturn = new SplitPos();
			oReturn.m_nX = this.X;
			oReturn.m_nY = this.Y;
			return oReturn;
		}
		public SplitPos()
        {
        }
	}
}
