/*
 * Holds font settings as bindable properties. Each setter except FontStyle stores the value and
 * raises a change notification only when it differs from the current one. SetFont assigns the
 * physical font fields in one call. When the font name is not empty, it then derives IsBold and
 * IsItalic from a shared WindowsFontTypeFaces instance. Clone builds an instance of the runtime
 * type and copies every property declared here through the setters.
 */
using System;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Media;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    ///  フォント情報 多言語対応
    /// </summary>
    /// <remarks>
    ///  MLDataBaseクラスを継承
    /// </remarks>
    public class MultiBindingInputFontSettings : MLDataBase
    {
        private string m_sFontName;
        private string m_sFontNameCulture;
        private int m_nWeight;
        private FontStyle m_sStyle;
        private int m_nStretch;
        private string m_sWin32FamilyName;
        private string m_sWin32FamilyNameCulture;

        /// <summary>
        /// These start null, a third state apart from any value. The lifted != in the setters
        /// treats null and false as different, so changing null to false raises a notification.
        /// </summary>
        private double? m_nFontSize = null;
        private bool? m_bIsBold = null;
        private bool? m_bIsItalic = null;
        private bool? m_bIsUnderLine = null;
        private bool? m_bIsStrikethrough = null;
        private bool? m_bIsVertical = null;

        public MultiBindingInputFontSettings()
        {
        }

        public string FontName
        {
            get
            {
                return m_sFontName;
            }
            set
            {
                // String != compares contents, so assigning an equal string held in a different
                // instance raises no event.
                if (value != m_sFontName)
                {
                    m_sFontName = value;
                    NotifyPropertyChanged("FontName");
                }
            }
        }

        public string FontNameCulture
        {
            get
            {
                return m_sFontNameCulture;
            }
            set
            {
                if (value != m_sFontNameCulture)
                {
                    m_sFontNameCulture = value;
                    NotifyPropertyChanged("FontNameCulture");
                }
            }
        }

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
      
        public FontStyle FontStyle
        {
            get
            {
                return m_sStyle;
            }
            set
            {
                // Assigns without comparing and raises no change notification, unlike the other
                // setters.
                m_sStyle = value;
            }
        }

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

        public string Win32FamilyName
        {
            get
            {
                return m_sWin32FamilyName;
            }
            set
            {
                if (value != m_sWin32FamilyName)
                {
                    m_sWin32FamilyName = value;
                    NotifyPropertyChanged("Win32FamilyName");
                }
            }
        }

        public string Win32FamilyNameCulture
        {
            get
            {
                return m_sWin32FamilyNameCulture;
            }
            set
            {
                if (value != m_sWin32FamilyNameCulture)
                {
                    m_sWin32FamilyNameCulture = value;
                    NotifyPropertyChanged("Win32FamilyNameCulture");
                }
            }
        }

        public double? FontSize
        {
            get
            {
                return m_nFontSize;
            }
            set
            {
                // The comparison is on double?, so null versus 12.0 differs, while setting 12.0
                // over 12.0 raises nothing.
                if (value != m_nFontSize)
                {
                    m_nFontSize = value;
                    NotifyPropertyChanged("FontSize");
                }
            }
        }

        public bool? IsBold
        {
            get
            {
                return m_bIsBold;
            }
            set
            {
                if (value != m_bIsBold)
                {
                    m_bIsBold = value;
                    NotifyPropertyChanged("IsBold");
                }
            }
        }

        public bool? IsItalic
        {
            get
            {
                return m_bIsItalic;
            }
            set
            {
                if (value != m_bIsItalic)
                {
                    m_bIsItalic = value;
                    NotifyPropertyChanged("IsItalic");
                }
            }
        }

        public bool? IsUnderLine
        {
            get
            {
                return m_bIsUnderLine;
            }
            set
            {
                if (value != m_bIsUnderLine)
                {
                    m_bIsUnderLine = value;
                    NotifyPropertyChanged("IsUnderLine");
                }
            }
        }

        public bool? IsStrikethrough
        {
            get
            {
                return m_bIsStrikethrough;
            }
            set
            {
                if (value != m_bIsStrikethrough)
                {
                    m_bIsStrikethrough = value;
                    NotifyPropertyChanged("IsStrikethrough");
                }
            }
        }

        public bool? IsVertical
        {
            get
            {
                return m_bIsVertical;
            }
            set
            {
                if (value != m_bIsVertical)
                {
                    m_bIsVertical = value;
                    NotifyPropertyChanged("IsVertical");
                }
            }
        }

        /// <summary>
        ///  物理フォントを設定する
        /// </summary>
        /// <param name="sFontName"></param>
        /// <param name="sFontNameCulture"></param>
        /// <param name="oStyle"></param>
        /// <param name="nWeight"></param>
        /// <param name="nStretch"></param>
        /// <param name="sWin32FamilyName"></param>
        /// <param name="sWin32FamilyNameCulture"></param>
        public void SetFont(string sFontName
                            , string sFontNameCulture
                            , FontStyle oStyle
                            , int nWeight
                            , int nStretch
                            , string sWin32FamilyName
                            , string sWin32FamilyNameCulture)
        {
            // Going through the properties means only values that actually change raise
            // notifications; FontStyle raises none either way.
            FontName = sFontName;
            FontNameCulture = sFontNameCulture;
            FontStyle = oStyle;
            Weight = nWeight;
            Stretch = nStretch;
            Win32FamilyName = sWin32FamilyName;
            Win32FamilyNameCulture = sWin32FamilyNameCulture;

            // With a null or empty name, the method returns after the assignments and leaves
            // IsBold and IsItalic at their earlier values.
            if (string.IsNullOrEmpty(sFontName)) return;

            // Uses the field just set from sFontName together with the raw style, weight and
            // stretch arguments. Each flag makes its own GetInstance call.
            IsBold = App.Data.WindowsFontTypeFaces.GetInstance().IsBold(m_sFontName, oStyle, nWeight, nStretch);
            IsItalic = App.Data.WindowsFontTypeFaces.GetInstance().IsItalic(m_sFontName, oStyle, nWeight, nStretch);
        }

        /// <summary>
        /// コピー
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // CreateInstance on the runtime type gives a subclass instance of the same kind. This
            // needs a parameterless constructor, and properties declared only in a subclass are
            // not copied here.
            MultiBindingInputFontSettings oClone =  Activator.CreateInstance(GetType()) as MultiBindingInputFontSettings;
            //文字列プロパティのコピー
            oClone.FontName = this.FontName;
            oClone.FontNameCulture = this.FontNameCulture;
            oClone.FontStyle = this.FontStyle;
            oClone.Weight = this.Weight;
            oClone.Stretch = this.Stretch;
            oClone.Win32FamilyName = this.Win32FamilyName;
            oClone.Win32FamilyNameCulture = this.Win32FamilyNameCulture;

            //null許容値プロパティのコピー
            oClone.FontSize = this.FontSize;
            // IsBold and IsItalic are copied as stored, not recomputed through SetFont, so the
            // clone keeps any flags changed after SetFont.
            oClone.IsBold = this.IsBold;
            oClone.IsItalic = this.IsItalic;
            oClone.IsUnderLine = this.IsUnderLine;
            oClone.IsStrikethrough = this.IsStrikethrough;
            oClone.IsVertical = this.IsVertical;
            return oClone;
        }
    }
}
