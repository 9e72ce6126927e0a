/*
 * Holds whether an input item is checked, which kind of check applies, and a settings object for
 * that kind. Each setter raises a change notification through the base class only when the new
 * value differs from the stored one. The settings are typed as object so that XML serialization
 * can write any of four settings classes, with the element chosen by the runtime type. Clone
 * copies the flag and the kind, and copies the settings only when they can be cloned.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Input.Data
{
	/// <summary>
	/// 入力項目の入力チェック設定です。
	/// </summary>
	[Serializable]
	public class InputCheckSettings : MLDataBase
	{
		private bool m_bIsInputCheck = false;
		/// <summary>
		/// Starts as CheckTable while the settings start as null, so the kind and the settings can
		/// disagree until both are assigned.
		/// </summary>
		private EnumOtherCheckType m_eOtherCheckType = EnumOtherCheckType.CheckTable;
		private object m_oOtherCheckTypeSettings = null;

		/// <summary>
		/// 入力チェックをするか
		/// </summary>
		public bool IsInputCheck
		{
			get { return this.m_bIsInputCheck; }
			set
			{
				if (value != this.m_bIsInputCheck)
				{
					this.m_bIsInputCheck = value;
					base.NotifyPropertyChanged("IsInputCheck");
				}
			}
		}

		/// <summary>
		/// チェックの種類
		/// </summary>
		public EnumOtherCheckType OtherCheckType
		{
			get { return this.m_eOtherCheckType; }
			set
			{
				if (value != this.m_eOtherCheckType)
				{
					this.m_eOtherCheckType = value;
					base.NotifyPropertyChanged("OtherCheckType");
				}
			}
		}

		/// <summary>
		/// チェックの種類ごとの設定
		/// </summary>
		[XmlElement(typeof(CheckTableSettings), Namespace = "TELRIVIA.MLV5.Common.Input.Data")]
		[XmlElement(typeof(DateRangeSettings), Namespace = "TELRIVIA.MLV5.Common.Input.Data")]
		[XmlElement(typeof(SpecialCheckSettings), Namespace = "TELRIVIA.MLV5.Common.Input.Data")]
		[XmlElement(typeof(PriceRoundCheckSettings), Namespace = "TELRIVIA.MLV5.Common.Input.Data")]
		public object OtherCheckTypeSettings
		{
			get { return this.m_oOtherCheckTypeSettings; }
			set
			{
				// Because the declared type is object, this is a reference comparison: assigning
				// an equal but distinct object still raises the notification.
				if (value != this.m_oOtherCheckTypeSettings)
				{
					this.m_oOtherCheckTypeSettings = value;
					base.NotifyPropertyChanged("OtherCheckTypeSettings");
				}
			}
		}

		/// <summary>
		/// クローン作成
		/// </summary>
		public override object Clone()
		{
			InputCheckSettings oClone = new InputCheckSettings();
			oClone.IsInputCheck = this.IsInputCheck;
			oClone.OtherCheckType = this.OtherCheckType;
			// Settings that do not implement ICloneable, including null, become null in the clone
			// rather than sharing the original reference.
			oClone.OtherCheckTypeSettings = this.OtherCheckTypeSettings is ICloneable ? ((ICloneable)this.OtherCheckTypeSettings).Clone() : null;
			return oClone;
		}
	}
}
