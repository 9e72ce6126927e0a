/*
 * Stores how a button image is supplied, either as a file path or as raw pixel bytes with their
 * width and height, together with a placement mode and custom image settings. Each settable
 * property raises a change notification only when the new value differs from the old one.
 * Read-only helpers get the original pixel size from the file on disk and a BitmapSource from the
 * stored bytes, and they return 0 or null instead of throwing. Clone copies the scalar values and
 * deep-copies the byte array and the custom settings.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// ボタン画像情報
    /// </summary>
    [Serializable]
    public class ButtonImageSettings : MLDataBase
    {

        #region -- 外部公開 --

        /// <summary>
        /// ファイルパス
        /// </summary>
        private string m_sFileName = string.Empty;

        /// <summary>
        /// 画像入力方式
        /// </summary>
        private EnumEntryMethod m_eEntryMethod;

        /// <summary>
        /// 画像横Pixel
        /// </summary>
        private int m_nImagePixelWidth;

        /// <summary>
        /// 画像縦Pixel
        /// </summary>
        private int m_nImagePixelHeight;

        /// <summary>
        /// 画像バイナリ配列
        /// </summary>
        private byte[] m_oImageByte;

        /// <summary>
        /// 座標とサイズ指定情報
        /// </summary>
        private EnumPosAndSizeType m_ePosAndSizeType;

        /// <summary>
        /// イメージカスタム設定
        /// </summary>
        private ImageCustomSettings m_oImageCustomSettings = new ImageCustomSettings();

        /// <summary>
        /// ファイルパス
        /// </summary>
        public string FileName
        {
            get
            {
                return m_sFileName;
            }
            set
            {
                // Changing the path also raises a notification for BindFileName, so bindings on
                // that name refresh along with FileName. Setting the same string again raises
                // nothing.
                if (value != this.m_sFileName)
                {
                    this.m_sFileName = value;
                    NotifyPropertyChanged("FileName");
                    NotifyPropertyChanged("BindFileName");
                }
            }
        }

        /// <summary>
        /// 画像原寸縦Pixel
        /// </summary>
        [XmlIgnore]
        public int OriginalImageHeight
        {
            get
            {
                // Returns 0 when no path is set, when the file does not exist, or when reading its
                // pixel size throws, so callers can treat 0 as no usable image.
                if (string.IsNullOrEmpty(FileName))
                {
                    return 0;
                }

                if (!System.IO.File.Exists(FileName))
                {
                    return 0;
                }

                try
                {
                    return LibImage.GetImagePixelSize(FileName).Height;
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// 画像原寸横Pixel
        /// </summary>
        [XmlIgnore]
        public int OriginalImageWidth
        {
            get
            {
                // Uses the same checks as OriginalImageHeight. The file is read again on every get
                // and nothing is cached.
                if (string.IsNullOrEmpty(FileName))
                {
                    return 0;
                }

                if (!System.IO.File.Exists(FileName))
                {
                    return 0;
                }

                try
                {
                    return LibImage.GetImagePixelSize(FileName).Width;
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// 画像入力方式
        /// </summary>
        public EnumEntryMethod EntryMethod
        {
            get
            {
                return m_eEntryMethod;
            }
            set
            {
                if (value != this.m_eEntryMethod)
                {
                    this.m_eEntryMethod = value;
                    NotifyPropertyChanged("EntryMethod");
                }
            }
        }

        /// <summary>
        /// 画像横Pixel
        /// </summary>
        public int ImagePixelWidth
        {
            get
            {
                return m_nImagePixelWidth;
            }
            set
            {
                if (value != this.m_nImagePixelWidth)
                {
                    this.m_nImagePixelWidth = value;
                    NotifyPropertyChanged("ImagePixelWidth");
                }
            }
        }

        /// <summary>
        /// 画像縦Pixel
        /// </summary>
        public int ImagePixelHeight
        {
            get
            {
                return m_nImagePixelHeight;
            }
            set
            {
                if (value != this.m_nImagePixelHeight)
                {
                    this.m_nImagePixelHeight = value;
                    NotifyPropertyChanged("ImagePixelHeight");
                }
            }
        }

        /// <summary>
        /// 画像バイナリ配列
        /// </summary>
        public byte[] ImageByte
        {
            get
            {
                // ファイル指定の場合は情報を持たない
                if (m_eEntryMethod == EnumEntryMethod.Path)
                {
                    // When EntryMethod is Path, this getter returns null even if bytes are held in
                    // the field, so Clone and anything else reading ImageByte see no bytes for a
                    // file-based image.
                    return null;
                }

                return m_oImageByte;
            }
            set
            {
                // The comparison is by array reference. Assigning a different array with the same
                // contents still notifies, while changing bytes inside the current array raises
                // nothing.
                if (value != this.m_oImageByte)
                {
                    this.m_oImageByte = value;
                    NotifyPropertyChanged("ImageByte");
                }
            }
        }

        /// <summary>
        /// 画像データ
        /// </summary>
        [XmlIgnore]
        public System.Windows.Media.Imaging.BitmapSource ImageData
        {
            get
            {
                // Reads the field directly rather than ImageByte, so a bitmap is built from any
                // stored bytes whatever EntryMethod says.
                if (m_oImageByte == null)
                {
                    return null;
                }

                try
                {
                    // The stored width and height are passed along with the bytes, so they must
                    // match the data. Any exception while building the bitmap yields null.
                    return LibImage.GetBitmapSource(m_nImagePixelWidth, m_nImagePixelHeight, m_oImageByte);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// 座標とサイズ指定情報
        /// </summary>
        public EnumPosAndSizeType PosAndSizeType
        {
            get
            {
                return m_ePosAndSizeType;
            }
            set
            {
                if (value != this.m_ePosAndSizeType)
                {
                    this.m_ePosAndSizeType = value;
                    NotifyPropertyChanged("PosAndSizeType");
                }
            }
        }

        /// <summary>
        /// カスタム値
        /// </summary>
        public ImageCustomSettings ImageCustomSettings
        {
            get
            {
                return m_oImageCustomSettings;
            }
            set
            {
                if (value != this.m_oImageCustomSettings)
                {
                    this.m_oImageCustomSettings = value;
                    NotifyPropertyChanged("ImageCustomSettings");
                }
            }
        }

        #endregion -- 外部公開 --


        #region -- 複製 --

        /// <summary>
        /// 複製
        /// </summary>
        public override object Clone()
        {
            // The new object is filled through its property setters. ImageCustomSettings is left
            // out here and replaced below, so the default instance from the field initializer is
            // discarded.
            ButtonImageSettings oObject = new ButtonImageSettings() 
            { 
                FileName = this.FileName, 
                ImagePixelWidth = this.ImagePixelWidth, 
                ImagePixelHeight = this.ImagePixelHeight, 
                EntryMethod=this.EntryMethod, 
    	        PosAndSizeType = this.PosAndSizeType
            };

            // Reads through the ImageByte getter, so a source whose EntryMethod is Path gives a
            // clone with null bytes. Otherwise the array is copied and the clone owns its own
            // buffer.
            if (this.ImageByte != null)
            {
                oObject.ImageByte = this.ImageByte.Clone() as byte[];
            }
            else
            {
                oObject.ImageByte = null;
            }

            // A null custom settings object stays null in the clone instead of being replaced by a
            // new default instance.
            if (this.ImageCustomSettings != null)
            {
                oObject.ImageCustomSettings = this.ImageCustomSettings.Clone() as ImageCustomSettings;
            }
            else
            {
                oObject.ImageCustomSettings = null;
            }

            return oObject;
        }

        #endregion -- 複製 --

        #region -- 内部処理 --

        /// <summary>
        /// 画像をクリアする
        /// </summary>
        public void ClearImage()
        {
            // Writes the fields directly, so no change notifications are raised. FileName,
            // EntryMethod and the other settings keep their values.
            m_nImagePixelWidth = 0;
            m_nImagePixelHeight = 0;
            m_oImageByte = null;
        }

        #endregion -- 内部処理 --

    }
}
