/*
 * Holds one image setting: a file path, a pixel size, the raw image bytes and a layout choice.
 * Each setter raises a change notification only when the new value differs from the stored one.
 * The byte array is the stored form of the image. ImageData rebuilds a BitmapSource from those
 * bytes and the stored width and height each time it is read, and it is left out of XML
 * serialization. Clone produces a copy with its own byte array. ClearImage empties the pixel data
 * without raising any notification.
 */
using System;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using TELRIVIA.MLV5.Common.Input;
using TELRIVIA.MLV5.Common.InputSetting;

using Point = System.Windows.Point;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;
using RectangleF = System.Drawing.RectangleF;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 画像データ設定を提供
    /// </summary>
    [Serializable]
    public class DisplayImageSettings : MLDataBase
    {
        private string m_sImageFileName = string.Empty;
        private int m_nImagePixelWidth = 0;
        private int m_nImagePixelHeight = 0;
        private byte[] m_oImageByte = null;
        private EnumCanvasImageLayout m_sImageLayout;

        /// <summary>
        /// フルパスの画像ファイル名を取得・設定する
        /// </summary>
        public string ImageFileName
        {
            get { return m_sImageFileName; }
            set
            {
                if (value != m_sImageFileName)
                {
                    m_sImageFileName = value;
                    NotifyPropertyChanged("ImageFileName");
                    // A second notification is raised so that anything bound to BindFileName also
                    // refreshes whenever the path changes.
                    NotifyPropertyChanged("BindFileName");
                }
            }
        }

        /// <summary>
        /// 画像データの幅Ptを取得・設定する
        /// </summary>
        public int ImagePixelWidth
        {
            get { return m_nImagePixelWidth; }
            set
            {
                if (value != m_nImagePixelWidth)
                {
                    m_nImagePixelWidth = value;
                    NotifyPropertyChanged("ImagePixelWidth");
                }
            }
        }

        /// <summary>
        /// 画像データの高さPtを取得・設定する
        /// </summary>
        public int ImagePixelHeight
        {
            get { return m_nImagePixelHeight; }
            set
            {
                if (value != m_nImagePixelHeight)
                {
                    m_nImagePixelHeight = value;
                    NotifyPropertyChanged("ImagePixelHeight");
                }
            }
        }

        /// <summary>
        /// 画像データを取得・設定する
        /// </summary>
        public byte[] ImageByte
        {
            get { return m_oImageByte; }
            set
            {
                // Arrays are compared by reference. Assigning a different array with identical
                // contents still notifies, while editing the current array in place raises
                // nothing.
                if (value != m_oImageByte)
                {
                    m_oImageByte = value;
                    NotifyPropertyChanged("ImageByte");
                }
            }
        }

        /// <summary>
        /// 表示する画像データを取得する
        /// </summary>
        [XmlIgnore]
        public BitmapSource ImageData
        {
            get
            {
                // The bitmap is not cached: each read decodes the bytes again. With no bytes
                // stored, the result is null.
                if (this.m_oImageByte == null)
                {
                    return null;
                }

                try
                {
                    // Any exception thrown while building the bitmap is swallowed and shows up as
                    // a null image, so a width or height that does not fit the bytes cannot be
                    // told apart from having no image.
                    return LibImage.GetBitmapSource(this.m_nImagePixelWidth, this.m_nImagePixelHeight, this.m_oImageByte);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// 画像の配置を指示する
        /// </summary>
        public EnumCanvasImageLayout ImageLayout
        {
            get { return m_sImageLayout; }
            set
            {
                if (value != m_sImageLayout)
                {
                    m_sImageLayout = value;
                    NotifyPropertyChanged("ImageLayout");
                }
            }
        }

        /// <summary>
        /// コピーを作成する
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            DisplayImageSettings oClone = new DisplayImageSettings();
            oClone.ImageFileName = ImageFileName;
            oClone.ImageLayout = ImageLayout;
            oClone.ImagePixelWidth = ImagePixelWidth;
            oClone.ImagePixelHeight = ImagePixelHeight;
            if (ImageByte != null)
            {
                // The byte array is duplicated, so changing the clone's bytes later leaves this
                // instance's image untouched. The `as` cast cannot fail here because cloning a
                // byte[] returns a byte[].
                oClone.ImageByte = ImageByte.Clone() as byte[];
            }
            else
            {
                oClone.ImageByte = null;
            }
            return oClone;
        }

        /// <summary>
        /// イメージ情報をクリアする
        /// </summary>
        public void ClearImage()
        {
            // The fields are written directly, so no notification is raised for the width, height
            // or bytes, and bound views keep showing the old image until something else notifies.
            // ImageFileName and ImageLayout are left as they are.
            m_nImagePixelWidth = 0;
            m_nImagePixelHeight = 0;
            m_oImageByte = null;
        }
    }
}
