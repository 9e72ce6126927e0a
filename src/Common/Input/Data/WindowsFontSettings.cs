/*
 * Serializable description of the Windows font used for input: family name and its culture,
 * display (UI) names, weight, style, stretch, Win32 family names and size. The constructor seeds
 * the fields from the shared WindowsFontTypeFaces instance's current input typeface and size.
 * Changing the family through FontName or SetFont goes through SetWindowsFontName and
 * SetWindowsTypeFace. These store the given values, then ask WindowsFontTypeFaces for matching UI
 * names, keeping the previous UI names when a lookup fails. Style is persisted as text and exposed
 * as a WPF FontStyle. IsEqual compares names, culture, weight, style, stretch, Win32 family and
 * size, but not the UI names.
 */
using System.Windows;
using TELRIVIA.MLV5.Common.App.Data;
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// Windowsフォント設定
    /// </summary>
    [Serializable]
    public class WindowsFontSettings:MLDataBase
    {
        #region メンバ変数

        /// <summary>
        /// Raw family name as stored. FontName returns a culture-resolved name built from this and
        /// m_sFontNameCaluture.
        /// </summary>
        private string m_sFontNameString;
        private string m_sFontNameCaluture;
        private string m_sFontUIName;
        /// <summary>
        /// The UI names are filled by the lookups in SetWindowsFontName and SetWindowsTypeFace, or
        /// copied from the raw names by ExecuteUICultureBackwardCompatible.
        /// </summary>
        private string m_sFontUINameCulture;
        private int m_nWeight;
        /// <summary>
        /// Kept as FontStyle.ToString() text so that it serializes; the FontStyle property converts
        /// it back.
        /// </summary>
        private string m_sStyle;
        private int m_nStretch;
        private string m_sWin32FamilyName;
        private string m_sWin32FamilyNameCulture;
        private string m_sWin32FamilyUIName;
        private string m_sWin32FamilyUINameCulture;
        /// <summary>
        /// Holds a double point size despite the n prefix.
        /// </summary>
        private double m_nFontSize;

        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WindowsFontSettings()
        {            
            // When no input typeface is available, the name fields stay null and weight and
            // stretch stay 0. Style also stays null, which FontStyle reads as Normal.
            TypeFaceItem oTypeFace = WindowsFontTypeFaces.GetInstance().InputTypeface;
            if (null != oTypeFace)
            {
                m_sFontNameString = oTypeFace.FontFamilyName;
                m_sFontNameCaluture = oTypeFace.FontFamilyNameCulture;
                m_sFontUIName = oTypeFace.FontFamilyUIName;
                m_sFontUINameCulture = oTypeFace.FontFamilyUINameCulture;
                // Goes through the FontStyle setter so the style is stored in its string form.
                this.FontStyle = oTypeFace.Typeface.Style;
                m_nWeight = oTypeFace.FontWeight;
                m_nStretch = oTypeFace.FontStretch;
                m_sWin32FamilyName = oTypeFace.Win32FamilyName;
                m_sWin32FamilyNameCulture = oTypeFace.Win32FamilyNameCulture;
                m_sWin32FamilyUIName = oTypeFace.Win32FamilyUIName;
                m_sWin32FamilyUINameCulture = oTypeFace.Win32FamilyUINameCulture;
            }
            // The size is taken even when the typeface is null.
            m_nFontSize = WindowsFontTypeFaces.GetInstance().InputFontSize;
        }
        #endregion

        #region パブリックプロパティ

        /// <summary>
        /// Windowsフォント名称（表示用）
        /// </summary>
        [XmlIgnore]
        public string FontName
        {
            // Computed on each read and marked XmlIgnore. Only FontNameString and FontNameCaluture
            // persist the family.
            get
            {
                return GetWindowsFontName();
            }
            set
            {
                // Passes a null culture, so the culture resets to "ja-JP" and the UI names are
                // looked up again. FontName is raised on every assignment, equal or not, while
                // FontNameString, which also changes, raises nothing.
                SetWindowsFontName(value, null);
                NotifyPropertyChanged("FontName");
            }
        }

        /// <summary>
        /// Windowsフォント名称
        /// </summary>
        public string FontNameString
        {
            get { return m_sFontNameString; }
            // This setter and the one for FontNameCaluture are plain stores with no notification
            // and no UI-name lookup; Clone depends on that to restore exact values.
            set { m_sFontNameString = value; }
        }


        /// <summary>
        /// Windowsフォント名称カルチャ
        /// </summary>
        public string FontNameCaluture
        {
            get { return m_sFontNameCaluture; }
            set { m_sFontNameCaluture = value; }
        }


        /// <summary>
        /// 表示用Windowsフォント名称
        /// </summary>
        public string FontUIName
        {
            get
            {
                return m_sFontUIName;
            }
            set
            {
                if (value != m_sFontUIName)
                {
                    m_sFontUIName = value;
                    NotifyPropertyChanged("FontUIName");
                }
            }
        }

        /// <summary>
        /// フォントカルチャ
        /// </summary>
        public string FontUINameCulture
        {
            get { return m_sFontUINameCulture; }
            set
            {
                if (value != m_sFontUINameCulture)
                {
                    m_sFontUINameCulture = value;
                    NotifyPropertyChanged("FontUINameCulture");
                }
            }
        }

        /// <summary>
        /// This property specifies the weight, or the degree of blackness or thickness of strokes, of the font.
        /// </summary>
        public int Weight
        {
            get
            {
                return m_nWeight;
            }
            set
            {
                if (value != m_nWeight)
                {
                    m_nWeight = value;
                    NotifyPropertyChanged("Weight");
                }
            }
        }

        /// <summary>
        /// This property identifies the style characteristics,such as italic, of the face.
        /// </summary>
        public string Style
        {
            get
            {
                return m_sStyle;
            }
            set
            {
                if (value != m_sStyle)
                {
                    m_sStyle = value;
                    NotifyPropertyChanged("Style");
                }
            }
        }

        /// <summary>
        /// フォントスタイル
        /// </summary>
        [XmlIgnore]
        public FontStyle FontStyle
        {
            get
            {
                FontStyle oStyle = System.Windows.FontStyles.Normal; ;
                // Compares the stored text with the names of the WPF styles. "Italic" maps to
                // Italic, "Oblique" to Oblique, and anything else, null included, to Normal.
                if (System.Windows.FontStyles.Italic.ToString().Equals(m_sStyle))
                {
                    oStyle = System.Windows.FontStyles.Italic;
                }
                else if (System.Windows.FontStyles.Oblique.ToString().Equals(m_sStyle))
                {
                    oStyle = System.Windows.FontStyles.Oblique;
                }
                return oStyle;
            }
            set
            {
                // Writes the field directly, raising neither Style nor FontStyle.
                m_sStyle = value.ToString();
            }
        }

        /// <summary>
        /// Stretch
        /// </summary>
        public int Stretch
        {
            get
            {
                return m_nStretch;
            }
            set
            {
                if (value != m_nStretch)
                {
                    m_nStretch = value;
                    NotifyPropertyChanged("Stretch");
                }
            }
        }

        /// <summary>
        /// Win32FamilyName
        /// </summary>
        public string Win32FamilyName
        {
            get { return m_sWin32FamilyName; }
            set 
            { 
               if (value != m_sWin32FamilyName)
                { 
                    m_sWin32FamilyName = value;
                    NotifyPropertyChanged("Win32FamilyName");
                }
            }
        }

        /// <summary>
        /// Win32FamilyNameCulture
        /// </summary>
        public string Win32FamilyNameCulture
        {
            get { return m_sWin32FamilyNameCulture; }
            set
            {
                if (value != m_sWin32FamilyNameCulture)
                {
                    m_sWin32FamilyNameCulture = value;
                    NotifyPropertyChanged("Win32FamilyNameCulture");
                }
            }
        }

        /// <summary>
        /// Win32FamilyUIName
        /// </summary>
        public string Win32FamilyUIName
        {
            get { return m_sWin32FamilyUIName; }
            set
            {
                if (value != m_sWin32FamilyUIName)
                {
                    m_sWin32FamilyUIName = value;
                    NotifyPropertyChanged("Win32FamilyUIName");
                }
            }
        }

        /// <summary>
        /// Win32FamilyUINameCulture
        /// </summary>
        public string Win32FamilyUINameCulture
        {
            get { return m_sWin32FamilyUINameCulture; }
            set
            {
                if (value != m_sWin32FamilyUINameCulture)
                {
                    m_sWin32FamilyUINameCulture = value;
                    NotifyPropertyChanged("Win32FamilyUINameCulture");
                }
            }
        }

        /// <summary>
        /// FontSize
        /// </summary>
        public double FontSize
        {
            get { return m_nFontSize; }
            set 
            {
                if (value != m_nFontSize)
                {
                    m_nFontSize = value;
                    NotifyPropertyChanged("FontSize");
                }
            }
        }

        #endregion


        #region パブリックメソッド
        /// <summary>
        /// インスタンス複製
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Creates the runtime type, so a derived class is cloned as itself; this needs a
            // parameterless constructor. That constructor first seeds the new object from the
            // current input typeface, and the lines below overwrite those values.
            WindowsFontSettings oData = Activator.CreateInstance(this.GetType()) as WindowsFontSettings;
            // This must stay first. Setting FontName resets the culture to "ja-JP" and reruns the
            // UI-name lookup, and the next four lines then restore the source's exact name,
            // culture and UI names.
            oData.FontName = FontName;
            oData.FontNameString = FontNameString;
            oData.FontNameCaluture = FontNameCaluture;
            oData.FontUIName = FontUIName;
            oData.FontUINameCulture = FontUINameCulture;
            // Weight, style, stretch and the Win32 family are written straight to fields, so no
            // Win32 UI-name lookup runs.
            oData.m_nWeight = Weight;
            oData.m_sStyle = Style;
            oData.m_nStretch = Stretch;
            oData.m_sWin32FamilyName = Win32FamilyName;
            oData.m_sWin32FamilyNameCulture = Win32FamilyNameCulture;
            oData.Win32FamilyUIName = Win32FamilyUIName;
            oData.Win32FamilyUINameCulture = Win32FamilyUINameCulture;
            oData.FontSize = FontSize;
            return oData;
        }

        /// <summary>
        /// 設定内容比較
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public bool IsEqual(object Data)
        {
            // Null or an object of another type compares as unequal.
            WindowsFontSettings oData = Data as WindowsFontSettings;
            if (null == oData)
            {
                return false;
            }
            // Compares the culture-resolved names, followed by the raw name and culture below.
            if (FontName != oData.FontName)
            {
                return false;
            }
            if (FontNameString != oData.FontNameString)
            {
                return false;
            }
            if (FontNameCaluture != oData.FontNameCaluture)
            {
                return false;
            }
            if (Weight != oData.Weight)
            {
                return false;
            }
            // Compares the mapped styles, so any two unrecognized style strings both read as
            // Normal and count as equal.
            if (FontStyle != oData.FontStyle)
            {
                return false;
            }
            if (Stretch != oData.Stretch)
            {
                return false;
            }
            if (Win32FamilyName != oData.Win32FamilyName)
            {
                return false;
            }
            if (Win32FamilyNameCulture != oData.Win32FamilyNameCulture)
            {
                return false;
            }
            // Exact double comparison: 10.5 and 10.50000001 differ.
            if (FontSize != oData.FontSize)
            {
                return false;
            }
                       
            return true;
        }

        /// <summary>
         /// デフォルトフォントの設定
         /// </summary>
         /// <param name="sFontName"></param>
         /// <param name="sFontNameCulture"></param>
         /// <param name="bUpdateBoldItalic"></param>
        public virtual void SetFont(string sFontName, string sFontNameCulture, FontStyle oStyle, int nWeight, int nStretch , string sWin32FamilyName, string sWin32FamilyNameCulture, bool bUpdateBoldItalic = true)
        {
            // The family name is set first and then the typeface. A null or empty culture becomes
            // "ja-JP". Only FontName and Win32FamilyName are raised, whether or not they changed;
            // changes to weight, stretch, style and the UI names raise nothing.
            SetWindowsFontName(sFontName, sFontNameCulture);
            SetWindowsTypeFace(oStyle, nWeight, nStretch, sWin32FamilyName, sWin32FamilyNameCulture);
            NotifyPropertyChanged("FontName");
            NotifyPropertyChanged("Win32FamilyName");
        }

        /// <summary>
        /// 後方互換性対応
        /// </summary>
        public void ExecuteUICultureBackwardCompatible()
        {
            // Makes each UI name and culture equal to its raw counterpart, overwriting any earlier
            // lookup result; no notifications are raised.
            m_sFontUIName = m_sFontNameString;
            m_sFontUINameCulture = m_sFontNameCaluture;
            m_sWin32FamilyUIName = m_sWin32FamilyName;
            m_sWin32FamilyUINameCulture = m_sWin32FamilyNameCulture;
        }

        #endregion パブリックメソッド



        #region プライベートメソッド

        /// <summary>
        /// 呼び出し側のカルチャに適合するFontFamilyの名前を返す取得します
        /// </summary>
        /// <returns></returns>
        private string GetWindowsFontName()
        {
            // Resolves the display name through LibUI from the stored culture and raw name.
            return LibUI.GetWindowsFontName(m_sFontNameCaluture, m_sFontNameString);
        }

        /// <summary>
        /// Windowsフォント名称を設定します
        /// </summary>
        private void SetWindowsFontName(string sValue, string sCulture)
        {         
            this.m_sFontNameString = sValue;

            // A null or empty culture falls back to "ja-JP".
            if (string.IsNullOrEmpty(sCulture))
            {
                m_sFontNameCaluture = "ja-JP";
            }
            else
            {
                m_sFontNameCaluture = sCulture;
            }

            string sUIName= string.Empty;
            string sUICulture = string.Empty;
            // On failure the UI name and culture keep whatever they held before this call.
            var bSuccess = WindowsFontTypeFaces.GetInstance().TryGetFontFamilyUIName(this.m_sFontNameString, m_sFontNameCaluture, out sUIName, out sUICulture);
            if (bSuccess)
            {
                m_sFontUIName = sUIName;
                m_sFontUINameCulture = sUICulture;
            }
        }

        /// <summary>
        /// Windowsフォントタイプフェイスを設定します
        /// </summary>
        private void SetWindowsTypeFace(FontStyle oStyle, int nWeight, int nStretch, string sWin32FamilyName, string sWin32FamilyNameCulture)
        {
            m_nWeight = nWeight;
            // Stored through the FontStyle setter so the style is kept as text.
            this.FontStyle = oStyle;
            m_nStretch = nStretch;
            m_sWin32FamilyName = sWin32FamilyName;
            m_sWin32FamilyNameCulture = sWin32FamilyNameCulture;

            string sUIName = string.Empty;
            string sUICulture = string.Empty;
            // Looks up the Win32 UI name and culture; on failure the previous values are kept.
            var bSuccess = WindowsFontTypeFaces.GetInstance().TryGetWin32FamilyUIName(m_sWin32FamilyName, m_sWin32FamilyNameCulture, out sUIName, out sUICulture);
            if (bSuccess)
            {
                m_sWin32FamilyUIName = sUIName;
                m_sWin32FamilyUINameCulture = sUICulture;
            }
        }

        #endregion
    }
}
