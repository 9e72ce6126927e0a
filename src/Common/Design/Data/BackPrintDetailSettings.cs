/*
 * Stores the detail settings of a back-print object: depth options, and a background image kept
 * either as a file name or as pixel bytes with their pixel width and height. Each simple setter
 * raises a change notification only when the value differs. The image can be set from a bitmap
 * through ImageCaptureBitmap or from a file through SetImage. Both turn the bitmap into a byte
 * array plus its size, and on any failure clear all three. Clone makes an independent copy that
 * has its own pixel buffer.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Xml.Schema;

using TELRIVIA.MLV5.Common.Design.UI.View.Shapes;
using TELRIVIA.MLV5.Common.Variable.Data;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// 背面印字オブジェクトの詳細情報(<see cref="BackPrintSettings.BackPrintDetail"/>)
	/// </summary>
	[Serializable()]
	public class BackPrintDetailSettings : MLDataBase
	{
		#region フィールド

		/// <summary>深度指定有無</summary>
		private bool m_bHasDepth;
		/// <summary>深度値</summary>
		private string m_sDepth = string.Empty;
		/// <summary>深度レンジ(初期値：A)</summary>
		private string m_sDepthRange = "A";
		/// <summary>背景画像有無</summary>
		private bool m_bHasBackgroundImage;
		/// <summary>背景画像指定方法(0:取出し元、1:ファイル読込)</summary>
		private EnumImageEntryMethod m_eImageEntryMethod;
		/// <summary>画像ファイル名</summary>
		private string m_sImageFileName = string.Empty;
		/// <summary>取り出し元の画像データ</summary>
		private byte[] m_oImageData;
		/// <summary>取り出し元の画像データの画像横サイズ</summary>
		private int m_nImagePixelWidth;
		/// <summary>取り出し元の画像データの画像縦サイズ</summary>
		private int m_nImagePixelHeight;

		#endregion
		#region プロパティ

		/// <summary>
		/// 深度指定有無。
		/// trueならば有効、 falseならば無効
		/// </summary>
		public bool HasDepth
		{
			get
			{
				return m_bHasDepth;
			}
			set
			{
				// The comparison guard keeps a repeated assignment from firing PropertyChanged.
				// The simple properties below follow the same pattern.
				if (value != m_bHasDepth)
				{
					m_bHasDepth = value;
					NotifyPropertyChanged("HasDepth");
				}
			}
		}

		/// <summary>深度値</summary>
		public string Depth
		{
			get
			{
				return m_sDepth;
			}
			set
			{
				if (value != m_sDepth)
				{
					m_sDepth = value;
					NotifyPropertyChanged("Depth");
				}
			}
		}

		/// <summary>深度レンジ</summary>
		public string DepthRange
		{
			get
			{
				return m_sDepthRange;
			}
			set
			{
				if (value != m_sDepthRange)
				{
					m_sDepthRange = value;
					NotifyPropertyChanged("DepthRange");
				}
			}
		}

		/// <summary>背景画像指定有無</summary>
		public bool HasBackgroundImage
		{
			get
			{
				return m_bHasBackgroundImage;
			}
			set
			{
				if (value != m_bHasBackgroundImage)
				{
					m_bHasBackgroundImage = value;
					NotifyPropertyChanged("HasBackgroundImage");
				}
			}
		}

		/// <summary>画像指定方法(0:取出し元、1:ファイル読込)</summary>
		public EnumImageEntryMethod ImageEntryMethod
		{
			get
			{
				return m_eImageEntryMethod;
			}
			set
			{
				if (value != m_eImageEntryMethod)
				{
					m_eImageEntryMethod = value;
					NotifyPropertyChanged("ImageEntryMethod");
				}
			}
		}

		/// <summary>画像ファイル</summary>
		public string ImageFileName
		{
			get
			{
				return m_sImageFileName;
			}
			set
			{
				if (value != m_sImageFileName)
				{
					m_sImageFileName = value;
					NotifyPropertyChanged("ImageFileName");
				}
			}
		}

		/// <summary>取出し元の画像データ</summary>
		public byte[] ImageData
		{
			get
			{
				return m_oImageData;
			}
			set
			{
				// This compares array references, not contents, so assigning a new array with the
				// same bytes still notifies.
				if (value != m_oImageData)
				{
					m_oImageData = value;
					NotifyPropertyChanged("ImageData");
				}
			}
		}

		/// <summary>背景画像データの画像横サイズ[ピクセル]</summary>
		public int ImagePixelWidth
		{
			get
			{
				return m_nImagePixelWidth;
			}
			set
			{
				if (m_nImagePixelWidth != value)
				{
					m_nImagePixelWidth = value;
					NotifyPropertyChanged("ImagePixelWidth");
				}
			}
		}

		/// <summary>背景画像データの画像縦サイズ[ピクセル]</summary>
		public int ImagePixelHeight
		{
			get
			{
				return m_nImagePixelHeight;
			}
			set
			{
				if (m_nImagePixelHeight != value)
				{
					m_nImagePixelHeight = value;
					NotifyPropertyChanged("ImagePixelHeight");
				}
			}
		}

		/// <summary>
		/// 画像の取り出し元を指定するビットマップ
		/// </summary>
		[XmlIgnore()]
		public System.Windows.Media.Imaging.BitmapSource ImageCaptureBitmap
		{
			get
			{
				// ビットマップを作成
				if (ImageData == null)
				{
					return null;
				}

				// 例外は抑止し、nullを返す
				try
				{
					// A new bitmap is built on every read from the stored bytes and size. Any
					// exception from the conversion yields null instead of propagating.
					return LibImage.GetBitmapSource(ImagePixelWidth, ImagePixelHeight, ImageData);
				}
				catch (Exception)
				{
					return null;
				}
			}
			set
			{
				try
				{
					// ImageData is assigned before the size, so a handler reacting to the
					// ImageData notification still sees the previous width and height. Assigning
					// null ends in the catch, because value.PixelWidth cannot be read from null,
					// and that clears the image.
					ImageData = LibImage.GetBitmapBgra32Pixels(value);
					ImagePixelWidth = value.PixelWidth;
					ImagePixelHeight = value.PixelHeight;
				}
				catch (Exception)
				{
					// 画像を取得できない場合は画像データをクリアする
					ImageData = null;
					ImagePixelWidth = 0;
					ImagePixelHeight = 0;
				}
			}
		}

		#endregion
		#region メソッド

		#region MLDataBase 継承処理

		/// <summary>
		/// シリアライズ以外で現在のインスタンスのコピーを作成する
		/// </summary>
		/// <returns>値が同じコピー</returns>
		public override object Clone()
		{
			BackPrintDetailSettings oClone = new BackPrintDetailSettings();

			// 値型のコピー
			oClone.m_bHasDepth = HasDepth;
			oClone.m_sDepth = Depth;
			oClone.m_sDepthRange = DepthRange;
			oClone.m_bHasBackgroundImage = HasBackgroundImage;
			oClone.m_eImageEntryMethod = ImageEntryMethod;
			oClone.m_sImageFileName = ImageFileName;
			oClone.m_oImageData = ImageData;
			oClone.m_nImagePixelWidth = ImagePixelWidth;
			oClone.m_nImagePixelHeight = ImagePixelHeight;

			// 参照先のオブジェクトも作ってコピー
			if (ImageData != null)
			{
				oClone.m_oImageData = ImageData.Clone() as byte[];
			}
			else
			{
				oClone.m_oImageData = null;
			}

			return oClone;
		}
		#endregion

		/// <summary>
		/// 画像データを削除する
		/// </summary>
		public void ClearImage()
		{
			// Writes the fields directly, so unlike the property setters it raises no
			// PropertyChanged event for the cleared width, height and data.
			m_nImagePixelWidth = 0;
			m_nImagePixelHeight = 0;
			m_oImageData = null;
		}

		/// <summary>
		/// 画像データを設定する
		/// </summary>
		/// <param name="sFullPath">指定したパス</param>
		/// <param name="sError">エラー内容</param>
		/// <returns>結果/true:成功、false:失敗</returns>
		public bool SetImage(string sFullPath, out string sError)
		{
			// Loading and conversion are separate steps, each with its own catch. A failure in
			// either clears the image, returns false and puts the exception message in sError.
			// Success leaves sError empty.
			sError = string.Empty;
			bool bResult = false;
			BitmapSource target = null;

			try
			{
				// 指定したパスから画像を読み込む
				target = LibImage.GetBitmapSource(sFullPath);
				bResult = true;
			}
			catch (Exception ex)
			{
				// パスが不正だったり、読み込めない画像だったりする場合
				target = null;
				bResult = false;
				sError = ex.Message;
			}

			// If the load returned null without throwing, the image is cleared here while bResult
			// stays true.
			if (target == null)
			{
				ImageData = null;
				ImagePixelWidth = 0;
				ImagePixelHeight = 0;
			}
			else
			{
				try
				{
					ImageData = LibImage.GetBitmapBgra32Pixels(target);
					ImagePixelWidth = target.PixelWidth;
					ImagePixelHeight = target.PixelHeight;
				}
				catch (Exception ex)
				{
					ImageData = null;
					ImagePixelWidth = 0;
					ImagePixelHeight = 0;
					bResult = false;
					sError = ex.Message;
				}
			}

			return bResult;
		}
		#endregion
	}
}
