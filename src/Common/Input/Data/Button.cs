/*
 * Holds a button's settings for an input screen: operation, text, application name, start method,
 * command arguments, font, colors, image, tooltip and tab order. Most setters raise a
 * property-change notification, but only when the value actually changes. The two colors live only
 * as MLColor objects. ForeColor and BackColor convert to and from them and are excluded from XML,
 * while ForeColorSerialize and BackColorSerialize are written under the element names ForeColor
 * and BackColor. Clone copies the plain values through the setters and clones the nested objects.
 * WindowsFontRecovery replaces a font that IsWindowsFontError rejects, first with a default from
 * the PUDHinban family set, otherwise from the input typeface's family.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Media;
using System.Windows;
using TELRIVIA.MLV5.Common;

namespace TELRIVIA.MLV5.Common.Input.Data
{
	/// <summary>
	/// ボタンクラス
	/// </summary>
	[Serializable()]
	public class Button : InputObject
	{
		#region メンバ変数		
		/// <summary>起動方法</summary>
		private EnumStartMethod m_eStartMethod;

		/// <summary>動作区分</summary>
		private EnumOperation m_eOperation = EnumOperation.Print;

		/// <summary>内容</summary>
		private string m_sContent = String.Empty;

		/// <summary>アプリケーション名</summary>
		private string m_sApplicationName = string.Empty;

		/// <summary>コマンド引数</summary>
		private string m_sCommandArguments = String.Empty;

		/// <summary>フォント設定クラス</summary>
        private InputFontSettings m_oInputFontSettings = new InputFontSettings();

		/// <summary>背景色区分</summary>
		private EnumBackgroundType m_eBackgroundType;

		/// <summary>ボタンイメージ設定クラス</summary>
        private ButtonImageSettings m_oButtonImageSettings = new ButtonImageSettings();

		/// <summary>ツールチップ表示有無区分</summary>
		private bool m_bHasToolTip;

		/// <summary>ツールチップ内容</summary>
		private string m_sToolTipContent = String.Empty;

		/// <summary>入力順序</summary>
		private int m_nInputOrder;

        /// <summary>Tabストップ表示対象表示フラグ</summary>
        private bool m_bCanTabStop = true;

        /// <summary>フォント色(Serialize用)</summary>
        private MLColor m_oForeColorSerialize = new MLColor(System.Windows.Media.Colors.Black);

        /// <summary>背景色(Serialize用)</summary>
        private MLColor m_oBackColorSerialize = new MLColor(System.Windows.Media.Colors.LightGray);
		#endregion

		#region コンストラクタ		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Button()
		{
			// Sets the inherited object-type field so that code treating this object as an
			// InputObject can tell it is a button.
			m_eInputObjectType = InputSetting.EnumInputObjectType.Button;
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// 動作区分プロパティ
		/// </summary>
		public EnumOperation Operation
		{
			get
			{
				return m_eOperation;
			}
			set
			{
				// The guard means that assigning the current value raises no event. The other
				// notifying setters in this class follow the same pattern.
				if (value != m_eOperation)
				{
					m_eOperation = value;
					NotifyPropertyChanged("Operation");
				}
			}
		}

        /// <summary>
		/// 内容プロパティ
		/// </summary>
		public string Content
		{
			get
			{
				return m_sContent;
			}
			set
			{
				if (value != m_sContent)
				{
					m_sContent = value;
					NotifyPropertyChanged("Content");
				}
			}
		}

		/// <summary>
		/// フォント色プロパティ
		/// </summary>
        [XmlIgnore]
        public System.Windows.Media.Color ForeColor
        {
			get
			{
                // The Color is rebuilt from the stored MLColor on every read, because no separate
                // Color field exists.
                return m_oForeColorSerialize.GetColor();
			}
			set
			{
                System.Windows.Media.Color oColor = m_oForeColorSerialize.GetColor();

                // The new value is compared against the converted current color. If it differs, a
                // new MLColor replaces the old one rather than changing it, so an MLColor object
                // obtained earlier from ForeColorSerialize keeps the old color.
                if (value != oColor)
                {
                    m_oForeColorSerialize = new MLColor(value);
                    // Only ForeColor is notified. ForeColorSerialize now returns the new object,
                    // but no notification is raised under that name.
                    NotifyPropertyChanged("ForeColor");
                }
			}
		}

		/// <summary>
		/// アプリケーション名プロパティ
		/// </summary>
		public string ApplicationName
		{
			get
			{
				return m_sApplicationName;
			}
			set
			{
				if (value != m_sApplicationName)
				{
					m_sApplicationName = value;
					NotifyPropertyChanged("ApplicationName");
					// Also notifies BindApplicationName, so that bindings using that name refresh
					// together with ApplicationName.
					NotifyPropertyChanged("BindApplicationName");
				}
			}
		}

		/// <summary>
		/// 起動方法プロパティ
		/// </summary>
		public EnumStartMethod StartMethod
		{
			get
			{
				return m_eStartMethod;
			}
			set
			{
				if (value != m_eStartMethod)
				{
					m_eStartMethod = value;
					NotifyPropertyChanged("StartMethod");
				}
			}
		}

		/// <summary>
		/// コマンド引数プロパティ
		/// </summary>
		public string CommandArguments
		{
			get
			{
				return m_sCommandArguments;
			}
			set
			{
				if (value != m_sCommandArguments)
				{
					m_sCommandArguments = value;
					NotifyPropertyChanged("CommandArguments");
				}
			}
		}

		/// <summary>
		/// フォント設定クラスプロパティ
		/// </summary>
		public InputFontSettings InputFontSettings
		{
			get
			{
				return m_oInputFontSettings;
			}
			set
			{
				// Assigning a different settings object notifies. Changes made inside the current
				// settings object raise nothing from this property.
				if (value != m_oInputFontSettings)
				{
					m_oInputFontSettings = value;
					NotifyPropertyChanged("InputFontSettings");
				}
			}
		}

		/// <summary>
		/// 背景色区分プロパティ
		/// </summary>
		public EnumBackgroundType BackgroundType
		{
			get
			{
				return m_eBackgroundType;
			}
			set
			{
				if (value != m_eBackgroundType)
				{
					m_eBackgroundType = value;
					NotifyPropertyChanged("BackgroundType");
				}
			}
		}

		/// <summary>
		/// 背景色
		/// </summary>
        [XmlIgnore]
		public System.Windows.Media.Color BackColor
		{
			get
			{
                return m_oBackColorSerialize.GetColor();
			}
			set
			{
                System.Windows.Media.Color oColor = m_oBackColorSerialize.GetColor();

                if (value != oColor)
                {
                    m_oBackColorSerialize = new MLColor(value);
                    NotifyPropertyChanged("BackColor");
                }
			}
		}

		/// <summary>
		/// ボタンイメージ設定クラスプロパティ
		/// </summary>
		public ButtonImageSettings ButtonImageSettings
		{
			get
			{
				return m_oButtonImageSettings;
			}
			set
			{
				if (value != m_oButtonImageSettings)
				{
					m_oButtonImageSettings = value;
					NotifyPropertyChanged("ButtonImageSettings");
				}
			}
		}

		/// <summary>
		/// ツールチップ表示有無区分プロパティ
		/// </summary>
		public bool HasToolTip
		{
			get
			{
				return m_bHasToolTip;
			}
			set
			{
				if (value != m_bHasToolTip)
				{
					m_bHasToolTip = value;
					NotifyPropertyChanged("HasToolTip");
				}
			}
		}

		/// <summary>
		/// ツールチップ内容プロパティ
		/// </summary>
		public string ToolTipContent
		{
			get
			{
				return m_sToolTipContent;
			}
			set
			{
				if (value != m_sToolTipContent)
				{
					m_sToolTipContent = value;
					NotifyPropertyChanged("ToolTipContent");
				}
			}
		}

		/// <summary>
		/// 入力順序有無プロパティ
		/// </summary>
        [XmlIgnore]
		public override bool HasInputOrder
		{
			get
			{
				// Always true for buttons, so they take part in input ordering through the stored
				// InputOrder value below.
				return true;
			}
		}

		/// <summary>
		/// 入力順序プロパティ
		/// </summary>
		public override int InputOrder
		{
			get
			{
				return m_nInputOrder;
			}
			set
			{
				if (value != m_nInputOrder)
				{
					m_nInputOrder = value;
					NotifyPropertyChanged("InputOrder");
				}
			}
		}

        /// <summary>
        /// Tabストップ表示対象プロパティ
        /// </summary>
        public bool CanTabStop
        {
            get
            {
                return m_bCanTabStop;
            }
            set
            {
                if (value != m_bCanTabStop)
                {
                    m_bCanTabStop = value;
                    NotifyPropertyChanged("CanTabStop");
                }
            }
        }

        #region Serialize用
        /// <summary>
        /// フォント色プロパティ(Serialize用)
        /// </summary>
        [XmlElement(ElementName = "ForeColor")]
        public MLColor ForeColorSerialize
        {
            get
            {
                return m_oForeColorSerialize;
            }
            set
            {
                // XmlSerializer assigns the deserialized color through this setter. No
                // notification is raised here, so views bound to ForeColor are not told about the
                // change.
                if (value != m_oForeColorSerialize)
                {
                    m_oForeColorSerialize = value;
                }
            }
        }

        /// <summary>
        /// 背景色プロパティ(Serialize用)
        /// </summary>
        [XmlElement(ElementName = "BackColor")]
        public MLColor BackColorSerialize
        {
            get
            {
                return m_oBackColorSerialize;
            }
            set
            {
                // Plays the same serialization role as ForeColorSerialize, for the background
                // color, and likewise raises no notification.
                if (value != m_oBackColorSerialize)
                {
                    m_oBackColorSerialize = value;
                }
            }
        }

        #endregion

        /// <summary>
        /// Windowsフォントエラープロパティ
        /// </summary>
        [XmlIgnore]
        public override bool IsWindowsFontError
        {
            get
            {// フォント名が未設定もしくは正しくないフォント

                // A null or empty font name counts as an error at once, without checking the
                // installed fonts.
                if (string.IsNullOrEmpty(this.InputFontSettings.FontName))
                {
                    return true;
                }
                else if (!App.Data.WindowsFontTypeFaces.GetInstance().IsEnableFont(this.InputFontSettings.FontName,
                                                                                    this.InputFontSettings.Weight,
                                                                                    this.InputFontSettings.Stretch,
                                                                                    this.InputFontSettings.Style))
                {
                    // The name is set, but the installed-font lookup rejects this combination of
                    // name, weight, stretch and style.
                    return true;
                }

                return false;

            }
        }

		#endregion

		#region メソッド
		/// <summary>
		/// クローン作成
		/// </summary>
		/// <returns>クローン</returns>
		public override object Clone()
		{
			// The cast requires base.Clone to return a Button; any other type throws
			// InvalidCastException. This method then adds the fields that Button declares.
			Button oClone = (Button)base.Clone();

			// Values go through the public setters, so each one that differs from the new object's
			// defaults raises a change notification on the clone.
			oClone.Operation = this.Operation;
			oClone.Content = this.Content;
			oClone.ApplicationName = this.ApplicationName;
			oClone.StartMethod = this.StartMethod;
			oClone.CommandArguments = this.CommandArguments;
			oClone.BackgroundType = this.BackgroundType;
			oClone.HasToolTip = this.HasToolTip;
			oClone.ToolTipContent = this.ToolTipContent;
			oClone.InputOrder = this.InputOrder;
			oClone.CanTabStop = this.CanTabStop;

			// フォント設定クラス
			if (this.InputFontSettings != null)
			{
				// Font settings are copied through their own Clone instead of assigning the same
				// reference to both buttons.
				oClone.InputFontSettings = this.InputFontSettings.Clone() as InputFontSettings;
			}
			else
			{
				// A null source keeps null in the clone, replacing the default settings object the
				// clone was created with.
				oClone.InputFontSettings = null;
			}

			oClone.BackgroundType = this.BackgroundType;

			// ボタンイメージ設定クラス
			if (this.ButtonImageSettings != null)
			{
				// The button image settings are handled the same way as the font settings: cloned
				// when present, null otherwise.
				oClone.ButtonImageSettings = this.ButtonImageSettings.Clone() as ButtonImageSettings;
			}
			else
			{
				oClone.ButtonImageSettings = null;
			}

            if (this.ForeColorSerialize != null)
            {
                // Colors are cloned through MLColor.Clone and assigned through the serialization
                // properties, so no ForeColor or BackColor notification is raised on the clone.
                oClone.ForeColorSerialize = ForeColorSerialize.Clone() as MLColor;
            }
            else
            {
                oClone.ForeColorSerialize = null;
            }

            if (this.BackColorSerialize != null)
            {
                oClone.BackColorSerialize = BackColorSerialize.Clone() as MLColor;
            }
            else
            {
                oClone.BackColorSerialize = null;
            }

			return oClone;
		}

        #region Windowsフォント問題対応
        /// <summary>
        /// Windowsフォント復旧処理
        /// </summary>
        public override void WindowsFontRecovery()
        {
            // A font that is already usable is left untouched, so recovery never overwrites a
            // valid font.
            if (!this.IsWindowsFontError)
            {
                return;
            }

            // フォントファミリー変更フラグ
            bool bReset = false;

            // フォント名が設定済みの場合
            if (!string.IsNullOrEmpty(this.InputFontSettings.FontName))
            {
                // フォントファミリーが未設定の場合
                if (string.IsNullOrEmpty(this.InputFontSettings.Win32FamilyName))
                {// 品番フォントのフォントファミリーに含まれるか確認

                    // The default PUDHinban font is tried only when the font name is set, no Win32
                    // family name is stored, and the name appears among the family names returned
                    // by GetPUDHinbanFamilyName.
                    if (App.Data.WindowsFontTypeFaces.GetInstance().GetPUDHinbanFamilyName().Contains(this.InputFontSettings.FontName))
                    {// 既定の品番フォントで整合を図る
                        
                        App.Data.TypeFaceItem oFontProFile = null;

                        // Asks for the default that matches the current bold and italic flags. If
                        // the call returns false, oFontProFile is ignored and the fallback below
                        // runs.
                        if(App.Data.WindowsFontTypeFaces.GetInstance().GetDefaultPUDHinban(this.InputFontSettings.IsBold,
                                                                                this.InputFontSettings.IsItalic,
                                                                                out oFontProFile))
                        {

                            // The final SetFont argument is false here, whereas the fallback reset
                            // passes true.
                            this.InputFontSettings.SetFont(oFontProFile.FontFamilyName, oFontProFile.FontFamilyNameCulture,
                                                           oFontProFile.FontStyle, oFontProFile.FontWeight, oFontProFile.FontStretch,
                                                           oFontProFile.Win32FamilyName, oFontProFile.Win32FamilyNameCulture, false);

                            // Records success so that the input-typeface fallback is skipped.
                            bReset = true;
                        }
                    }
                }
            }

            // フォントファミリー復旧済みの場合
            if (bReset)
            {
                // 処理終了
                return;
            }

            // 入力フォント
            App.Data.WindowsFontTypeFaces oInstance = App.Data.WindowsFontTypeFaces.GetInstance();

            // The fallback is reached when the name is empty, a Win32 family is already stored,
            // the name is outside the PUDHinban list, or no default was found.
            App.Data.TypeFaceItem oInputFontProFile = oInstance.InputTypeface;
            // Picks the typeface in the input typeface's Win32 family that matches the button's
            // bold and italic flags, so those flags carry over to the replacement font.
            App.Data.TypeFaceItem oResetFont = oInstance.GetTypeFaceFromWin32Family(oInputFontProFile.Win32FamilyName,
                                                                                    this.InputFontSettings.IsBold,
                                                                                    this.InputFontSettings.IsItalic,
                                                                                    false);

            // 入力フォント基準にリセットする
            this.InputFontSettings.SetFont(oResetFont.FontFamilyName, oResetFont.FontFamilyNameCulture,
                                            oResetFont.FontStyle, oResetFont.FontWeight, oResetFont.FontStretch,
                                            oResetFont.Win32FamilyName, oResetFont.Win32FamilyNameCulture,
                                            true);
        }
        #endregion

		#endregion
	}
}
