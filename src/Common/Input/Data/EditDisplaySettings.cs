/*
 * Serializable edit and display options for an input field: two flags, a display side, font
 * settings, an edit type, and a settings object whose class depends on the kind of edit. Each
 * setter raises a change notification only when the value changes. The settings object is typed as
 * Object, so XML serialization is told the five classes it may hold, and Clone checks those same
 * classes one by one to make a deep copy.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Input.Data
{
	/// <summary>
	/// 編集と表示設定 : EditDisplaySettings
	/// </summary>
	/// <remarks>
	/// @class      EditDisplaySettings
	/// @brief      編集と表示設定
	/// 
	/// @date        2014/04/04
	/// </remarks>
	[Serializable]
	public class EditDisplaySettings : MLDataBase
	{
		private Boolean m_bIsEditDisplay;
		/// <summary>
		/// 制御を行う
		/// </summary>
		public Boolean IsEditDisplay
		{
			get
			{
				return m_bIsEditDisplay;
			}
			set
			{
				if (value != m_bIsEditDisplay)
				{
					m_bIsEditDisplay = value;
					NotifyPropertyChanged("IsEditDisplay");
				}
			}
		}

		/// <summary>
		/// Starts true, unlike the other flag, so it is on for a new instance and for a
		/// deserialized one whose XML lacks this element.
		/// </summary>
		private Boolean m_bIsFieldInsideDisplay = true;
		/// <summary>
		/// フィールド内に表示を行う
		/// </summary>
		public Boolean IsFieldInsideDisplay
		{
			get
			{
				return m_bIsFieldInsideDisplay;
			}
			set
			{
				if (value != m_bIsFieldInsideDisplay)
				{
					m_bIsFieldInsideDisplay = value;
					NotifyPropertyChanged("IsFieldInsideDisplay");
				}
			}
		}

		/// <summary>
		/// Defaults to Right; Library.IsOverlapDisplayPositionOfNameAndEdit compares this value
		/// with a name display position.
		/// </summary>
		private EnumDisplayPos m_eDisplayPos = EnumDisplayPos.Right;
		/// <summary>
		/// 表示の方向
		/// </summary>
		public EnumDisplayPos DisplayPos
		{
			get
			{
				return m_eDisplayPos;
			}
			set
			{
				if (value != m_eDisplayPos)
				{
					m_eDisplayPos = value;
					NotifyPropertyChanged("DisplayPos");
				}
			}
		}

		/// <summary>
		/// Created eagerly so a new instance has font settings without a separate assignment; it
		/// can still be set to null, and Clone keeps that null.
		/// </summary>
		private InputFontSettings m_oInputFontSettings = new InputFontSettings();
		/// <summary>
		/// 入力項目のフォント設定
		/// </summary>
		public InputFontSettings InputFontSettings
		{
			get
			{
				return m_oInputFontSettings;
			}
			set
			{
				if (value != m_oInputFontSettings)
				{
					m_oInputFontSettings = value;
					NotifyPropertyChanged("InputFontSettings");
				}
			}
		}


		private EnumEditType m_eEditType;
		/// <summary>
		/// 入力値の編集形態
		/// </summary>
		public EnumEditType EditType
		{
			get
			{
				return m_eEditType;
			}
			set
			{
				if (value != m_eEditType)
				{
					m_eEditType = value;
					NotifyPropertyChanged("EditType");
				}
			}
		}


		/// <summary>
		/// A new instance starts with PriceSettings here while EditType keeps its enum default; the
		/// setters do not check that this object matches EditType.
		/// </summary>
		private Object m_oEditTypeSettings = new PriceSettings();
		/// <summary>
		/// 入力値の編集形態の設定値
		/// </summary>
		[XmlElement(typeof(CheckDigitSettingsInput), Namespace = "TELRIVIA.MLV5.Common.Input.Data")]
		[XmlElement(typeof(DateSettings), Namespace = "TELRIVIA.MLV5.Common.Input.Data")]
		[XmlElement(typeof(PriceSettings), Namespace = "TELRIVIA.MLV5.Common.Input.Data")]
		[XmlElement(typeof(PriceRoundSettings), Namespace = "TELRIVIA.MLV5.Common.Input.Data")]
		[XmlElement(typeof(ExpressionSettings), Namespace = "TELRIVIA.MLV5.Common.Input.Data")]
		public Object EditTypeSettings
		{
			get
			{
				return m_oEditTypeSettings;
			}
			set
			{
				// Object != compares references, so assigning an equal but separate settings
				// object still raises a notification.
				if (value != m_oEditTypeSettings)
				{
					m_oEditTypeSettings = value;
					NotifyPropertyChanged("EditTypeSettings");
				}
			}
		}


		/// <summary>
		/// コピー
		/// </summary>
		/// <returns>設定</returns>
		public override object Clone()
		{
			// Value-typed options are copied through the setters; the two reference-typed settings
			// are cloned below, so the copy receives new settings objects rather than these
			// instances.
			EditDisplaySettings sett = new EditDisplaySettings()
			{
				IsEditDisplay = this.IsEditDisplay,
				IsFieldInsideDisplay = this.IsFieldInsideDisplay,
				DisplayPos = this.DisplayPos,
				EditType = this.EditType,
			};
			if(this.InputFontSettings != null)
			{
				sett.InputFontSettings = this.InputFontSettings.Clone() as InputFontSettings;
			}
			else
			{
				sett.InputFontSettings = null;
			}
			// Only the five classes listed for XML serialization are recognized; any other object,
			// and null, leaves EditTypeSettings null on the copy. For example, a DateSettings
			// value reaches the third branch and is replaced by its own Clone.
			if (this.EditTypeSettings is PriceSettings)
			{
				sett.EditTypeSettings = (this.EditTypeSettings as PriceSettings).Clone() as PriceSettings;
			}
			else if (this.EditTypeSettings is CheckDigitSettingsInput)
			{
				sett.EditTypeSettings = (this.EditTypeSettings as CheckDigitSettingsInput).Clone() as CheckDigitSettingsInput;
			}
			else if (this.EditTypeSettings is DateSettings)
			{
				sett.EditTypeSettings = (this.EditTypeSettings as DateSettings).Clone() as DateSettings;
			}
			else if(this.EditTypeSettings is ExpressionSettings)
			{
				sett.EditTypeSettings = (this.EditTypeSettings as ExpressionSettings).Clone() as ExpressionSettings;
			}
			else if (this.EditTypeSettings is PriceRoundSettings)
			{
				sett.EditTypeSettings = (this.EditTypeSettings as PriceRoundSettings).Clone() as PriceRoundSettings;
			}
			else
			{
				sett.EditTypeSettings = null;
			}
			return sett;
		}
	}
}
