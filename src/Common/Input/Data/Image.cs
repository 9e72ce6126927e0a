/*
 * Holds one image input object: its source file path, how it was registered, a target pixel size,
 * and the encoded bytes of a still image and of an animated GIF. Setters store a value and call
 * NotifyPropertyChanged only when it differs, except AnimatedImageByte, which notifies on every
 * assignment. The byte properties are the serializable data; ImageData and AnimatedImageData are
 * XmlIgnore views that decode the stored bytes again on every read. When EntryMethod is Path, the
 * byte getters report null while the fields keep their contents, and Clone reads through those
 * getters, so a clone of a Path image carries no bytes.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Input.Data
{
	/// <summary>
	/// イメージ
	/// </summary>
	[System.Serializable()]
	public class Image : InputObject
    {
        #region メンバ変数
        /// <summary>
        /// Image登録方式
        /// </summary>
        private EnumEntryMethod m_eEntryMethod;
        /// <summary>
        /// 画像のファイルフルパス
        /// </summary>
        private string m_sFileName = string.Empty;
        /// <summary>
        /// 画像ファイルがGIFの場合、アニメーティングするかどうかのフラグ。
        /// </summary>
        private bool m_bHasAnimatedGif = false;

        /// <summary>
        /// Backs IsFinenessRatio and starts true; unlike the other image fields, ClearImage leaves
        /// it untouched.
        /// </summary>
        private bool m_bIsFinenessRatio = true;
        /// <summary>
        /// 規定サイズのピクセル幅
        /// </summary>
        private int m_nImagePixelWidth = 0;
        /// <summary>
        /// 規定サイズのピクセル高
        /// </summary>
        private int m_nImagePixelHeight = 0;
        /// <summary>
        /// 画像
        /// </summary>
        private byte[] m_oImageByte = null;
        /// <summary>
        /// アニメーションGIF
        /// </summary>
        private byte[] m_oAnimatedImageByte = null;
        #endregion
        #region コンストラクタ
        /// <summary>
        /// イメージクラスを作成します。
        /// </summary>
        public Image() :
            base()
        {
            // Tags the instance with its input object kind in the inherited m_eInputObjectType,
            // set once here and not through any setter.
            this.m_eInputObjectType = TELRIVIA.MLV5.Common.InputSetting.EnumInputObjectType.Image;
        } 
        #endregion
        #region プロパティ
        /// <summary>
        /// 画像のファイルフルパス
        /// </summary>
        public string FileName
        {
            get { return m_sFileName; }
            set
            {
                // Strings compare by value, so assigning the same path again raises nothing; a
                // real change notifies both FileName and BindFileName, so anything bound to the
                // second name refreshes as well.
                if (value != m_sFileName)
                {
                    m_sFileName = value;
                    this.NotifyPropertyChanged("FileName");
                    this.NotifyPropertyChanged("BindFileName");
                }
            }
        }
        /// <summary>
        /// Image登録方式
        /// </summary>
        public EnumEntryMethod EntryMethod
        {
            get { return m_eEntryMethod; }
            set
            {
                if (value != m_eEntryMethod)
                {
                    m_eEntryMethod = value;
                    this.NotifyPropertyChanged("EntryMethod");
                }
            }
        }
        /// <summary>
        /// 画像の縦横比
        /// </summary>
        public bool IsFinenessRatio
        {
            get { return this.m_bIsFinenessRatio; }
            set
            {
                if (value != this.m_bIsFinenessRatio)
                {
                    this.m_bIsFinenessRatio = value;
                    this.NotifyPropertyChanged("IsFinenessRatio");
                }
            }
        }
        /// <summary>
        /// 画像ファイルがGIFの場合、アニメーション画像かどうかのフラグ
        /// </summary>
        public bool HasAnimatedGif
        {
            get { return m_bHasAnimatedGif; }
            set
            {
                if (value != m_bHasAnimatedGif)
                {
                    m_bHasAnimatedGif = value;
                    this.NotifyPropertyChanged("HasAnimatedGif");
                }
            }
        }
        /// <summary>
        /// 規定サイズのピクセル幅
        /// </summary>
        public int ImagePixelWidth
        {
            get { return m_nImagePixelWidth; }
            set
            {
                if (value != m_nImagePixelWidth)
                {
                    m_nImagePixelWidth = value;
                    this.NotifyPropertyChanged("ImagePixelWidth");
                }
            }
        }
        /// <summary>
        /// 規定サイズのピクセル高
        /// </summary>
        public int ImagePixelHeight
        {
            get { return m_nImagePixelHeight; }
            set
            {
                if (value != m_nImagePixelHeight)
                {
                    m_nImagePixelHeight = value;
                    this.NotifyPropertyChanged("ImagePixelHeight");
                }
            }
        }
        /// <summary>
        /// 画像ファイルのブロブイメージ
        /// </summary>
        public byte[] ImageByte
        {
            get
            {
                // Path mode hides the stored bytes: this getter returns null while m_oImageByte
                // still holds them, and ImageData below reads the field directly, so it can still
                // decode an image that this getter reports as absent.
                if (EntryMethod == EnumEntryMethod.Path)
                    return null;
                else
                    return m_oImageByte;
            }
            set
            {
                // This is a reference comparison on arrays, so a new array with identical content
                // still counts as a change and notifies.
                if (value != m_oImageByte)
                {
                    m_oImageByte = value;

                    this.NotifyPropertyChanged("ImageByte");
                }
            }
        }
        /// <summary>
        /// 画像
        /// </summary>
        [XmlIgnore()]
        public BitmapSource ImageData
        {
            get
            {
                if (m_oImageByte == null)
                    return null;
                try
                {
                    // Decodes on every read using the stored pixel width and height; nothing is
                    // cached, so each read repeats the work, and any exception from decoding
                    // becomes a null image instead of reaching the caller.
                    return LibImage.GetBitmapSource(m_nImagePixelWidth, m_nImagePixelHeight, m_oImageByte);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// アニメーションGIF
        /// </summary>
        public byte[] AnimatedImageByte
        {
            get
            {
                if (EntryMethod == EnumEntryMethod.Path)
                    return null;
                else
                    return m_oAnimatedImageByte;
            }
            set
            {
                // No equality check here: every assignment, even of the same array, stores it and
                // notifies.
                m_oAnimatedImageByte = value;
                this.NotifyPropertyChanged("AnimatedImageByte");
            }
        }
        /// <summary>
        /// アニメーションGIF
        /// </summary>
        [XmlIgnore()]
        public System.Drawing.Image AnimatedImageData
        {
            get
            {
                if (m_oAnimatedImageByte == null)
                    return null;

                // Unlike ImageData there is no exception handler, so whatever BytesToImage throws
                // reaches the reader of this property; the result is rebuilt on each read.
                return LibImage.BytesToImage(m_oAnimatedImageByte);
            }
        }
        #endregion
        #region メソッド
        /// <summary>
        /// クローンを作成します。
        /// </summary>
        /// <returns>作成したクローン</returns>
        public override object Clone()
        {
            // クローン作成
            Image image = (Image)base.Clone();

            // 値反映
            image.FileName = this.FileName;
            // Values go through the clone's setters, so the clone raises a notification for each
            // value that differs from what base.Clone left in it.
            image.HasAnimatedGif = this.HasAnimatedGif;
            image.ImagePixelWidth = this.ImagePixelWidth;
            image.ImagePixelHeight = this.ImagePixelHeight;
            image.EntryMethod = this.EntryMethod;
            image.IsFinenessRatio = this.IsFinenessRatio;
            // Reads use the getters, so when EntryMethod is Path both byte arrays come back null
            // and the clone gets none; otherwise Array.Clone gives the clone its own copy, so
            // changing one array's bytes does not touch the other.
            if (this.ImageByte != null)
                image.ImageByte = this.ImageByte.Clone() as byte[];
            else
                image.ImageByte = null;
            if (this.AnimatedImageByte != null)
                image.AnimatedImageByte = this.AnimatedImageByte.Clone() as byte[];
            else
                image.AnimatedImageByte = null;


            return image;
        }

        /// <summary>
        /// 画像を開放します。
        /// </summary>
        public void ClearImage()
        {
            // Writes the fields directly, so no change notifications are raised for the cleared
            // values; FileName, EntryMethod and IsFinenessRatio keep their values.
            m_bHasAnimatedGif = false;
            m_nImagePixelWidth = 0;
            m_nImagePixelHeight = 0;
            m_oImageByte = null;
            m_oAnimatedImageByte = null;
        }
        #endregion
    }
}
