/*
 * Stores the input mode and optional data encoding for QR-style symbol settings, notifying
 * listeners only when a setter changes the stored value.
 */
using System;

namespace TELRIVIA.MLV5.Common.Design.Data.Base;

[Serializable]
public abstract class BaseQRSettings : MLDataBase
{
	protected EnumInputMode m_eInputMode;

	protected EnumDataEncoding? m_eDataEncoding;

	public EnumInputMode InputMode
	{
		get
		{
			return m_eInputMode;
		}
		set
		{
			if (value != m_eInputMode)
			{
				m_eInputMode = value;
				NotifyPropertyChanged("InputMode");
			}
		}
	}

	public EnumDataEncoding? DataEncoding
	{
		get
		{
			return m_eDataEncoding;
		}
		set
		{
			EnumDataEncoding? eDataEncoding = DataEncoding;
			// Differs if either the underlying values or their presence differ, so switching
			// between null and the enum's default value still notifies.
			if ((eDataEncoding.GetValueOrDefault() != value.GetValueOrDefault()) | (eDataEncoding.HasValue != value.HasValue))
			{
				m_eDataEncoding = value;
				NotifyPropertyChanged("DataEncoding");
			}
		}
	}

	public BaseQRSettings()
	{
		m_eDataEncoding = null;
		m_eInputMode = EnumInputMode.Auto;
	}
}
