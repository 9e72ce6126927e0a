/*
 * A text object on the input screen that carries font settings. Its constructor sets the inherited
 * object type to Text. Clone extends the base copy by giving the clone its own font settings.
 */
using System;
using TELRIVIA.MLV5.Common.InputSetting;

namespace TELRIVIA.MLV5.Common.Input.Data
{
	/// <summary>
	/// 入力画面に置く文字の入力オブジェクトです。
	/// </summary>
	[Serializable]
	public class Text : InputObject
	{
		/// <summary>フォント設定</summary>
		private InputFontSettings m_oInputFontSettings = new InputFontSettings();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Text()
		{
			m_eInputObjectType = EnumInputObjectType.Text;
		}

		/// <summary>
		/// フォント設定
		/// </summary>
		public InputFontSettings InputFontSettings
		{
			get { return m_oInputFontSettings; }
			set
			{
				if (value != m_oInputFontSettings)
				{
					m_oInputFontSettings = value;
					NotifyPropertyChanged("InputFontSettings");
				}
			}
		}

		/// <summary>
		/// クローン作成
		/// </summary>
		public override object Clone()
		{
			// The base Clone must return a Text instance, or this cast throws. The font settings
			// are then replaced so that the copy does not share the original's object.
			Text oClone = (Text)base.Clone();
			oClone.InputFontSettings = this.InputFontSettings == null ? null : this.InputFontSettings.Clone() as InputFontSettings;
			return oClone;
		}
	}
}
