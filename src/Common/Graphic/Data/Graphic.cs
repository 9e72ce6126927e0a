/*
 * Holds one 1-bpp graphic: a number that also encodes a group, a name, pixel dimensions, raw pixel
 * bytes and a display form. Setters raise change notifications only when the value differs. Group,
 * ShortNumber, BitmapSource and Size are derived, read-only and kept out of XML. Clone gives the
 * copy its own pixel buffer.
 */
using System;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;

using TELRIVIA.MLV5.Common.Variable;

namespace TELRIVIA.MLV5.Common.Graphic.Data
{
    //入出力基本データ
    [Serializable]
	public class Graphic : MLDataBase
	{
		#region ---------- POD定義 ----------

        //Public Override バリュー...
		private int m_nNumber = 1;

		//■インスタンス...Public Get Set
		[XmlIgnore]
		public int Group
		{
			// Integer division: Number 2015 gives group 2. C# truncates toward zero, so -1234
			// gives -1.
			get { return this.m_nNumber / 1000; }
		}
		
		//Public Override バリュー...
		[XmlIgnore]
		public int ShortNumber
		{
			// Remainder of the same split: 2015 gives 15, and -1234 gives -234.
			get { return this.m_nNumber % 1000; }
		}

		//Public Override バリュー...
        private string m_sName = string.Empty;

		//■インスタンス...Public Get Set
		public int Number
		{
			get { return this.m_nNumber; }
			set 
			{ 
				// A change also notifies Group and ShortNumber, because both are computed from the
				// same field.
				if ( value != this.m_nNumber ) 
				{ 
					this.m_nNumber = value;
					NotifyPropertyChanged("Group");
					NotifyPropertyChanged("ShortNumber");
					NotifyPropertyChanged("Number"); 
				}
			}
		}

		//Public Override バリュー...
		public string Name
		{
			get { return this.m_sName; }
			set 
			{ 
				if ( value != this.m_sName ) 
				{ 
					this.m_sName = value;
					NotifyPropertyChanged("Name"); 
				}
			}
		}

		//Public Override バリュー...
		private int  m_nPixelWidth = 0;

		//■インスタンス...Public Get Set
		public int PixelWidth
		{
			get { return this.m_nPixelWidth; }
			set 
			{ 
				if ( value != this.m_nPixelWidth ) 
				{ 
					this.m_nPixelWidth = value; 
					NotifyPropertyChanged("PixelWidth");
				}
			}
		}
		
		//Public Override バリュー...
		private int m_nPixelHeight = 0;
		
		//■インスタンス...Public Get Set
		public int PixelHeight
		{
			get { return this.m_nPixelHeight; }
			set 
			{ 
				if ( value != this.m_nPixelHeight ) 
				{ 
					this.m_nPixelHeight = value; 
					NotifyPropertyChanged("PixelHeight");
				}
			}
		}

		//Public Override バリュー...
		private byte[] m_oGraphicData = null;
		
		//■インスタンス...Public Get Set
		public byte[] GraphicData
		{
			get { return this.m_oGraphicData; }
			set 
			{ 
				// Arrays are compared by reference, so assigning the same array again after
				// editing its bytes raises no notification.
				if ( value != this.m_oGraphicData) 
				{ 
					this.m_oGraphicData = value;
					NotifyPropertyChanged("GraphicData");
				}
			}
		}
		//Public Override バリュー...
		[XmlIgnore]
		public BitmapSource BitmapSource
		{
			get 
			{ 
				// Missing data gives null. Decoding errors are caught and also give null, so
				// callers cannot tell the two cases apart.
				if ( this.GraphicData == null ) 
				{
					return null;
				}
				try
				{
					// The bytes are always read as 1 bpp, using PixelWidth and PixelHeight.
					return LibImage.GetBitmapSourceFrom1bppPixels(this.PixelWidth, this.PixelHeight, this.GraphicData );
				}
				catch( Exception )
				{
					return null;
				}
			}
		}

		//Public Override バリュー...
		[XmlIgnore]
		public IntSize Size
		{
			get 
			{
				IntSize oRet;
				// A new IntSize is built on each read, so it always reflects the current pixel
				// dimensions.
				oRet = new IntSize( this.PixelWidth, this.PixelHeight );
				return oRet;
			}
		}

        //Public Override バリュー...
        private EnumGraphicDisplayForm m_eGraphicDisplayForm = EnumGraphicDisplayForm.None;

        //■インスタンス...Public Get Set
        public EnumGraphicDisplayForm GraphicDisplayForm
        {
            get { return this.m_eGraphicDisplayForm; }
            set
            {
                if (value != this.m_eGraphicDisplayForm)
                {
                    this.m_eGraphicDisplayForm = value;
                    NotifyPropertyChanged("GraphicDisplayForm");
                }
            }
        }
		#endregion

		#region ---------- Local Func ----------
		//----------------------------------------
		// ■実装: IMLData
		public override object Clone() 
		{
			Graphic oRet = new Graphic 
			{
				Number = this.Number,
				Name = this.Name,
				PixelWidth = this.PixelWidth,
				PixelHeight = this.PixelHeight,
				GraphicDisplayForm = this.GraphicDisplayForm
			};

			if ( this.GraphicData != null ) 
			{
				// Cloning the array gives the copy a separate buffer, so editing one graphic's
				// pixels leaves the other unchanged.
				oRet.GraphicData = this.GraphicData.Clone() as byte[];
			} 
			else 
			{
				oRet.GraphicData = null;
			}

			return oRet;
		}
		#endregion
	}
}
