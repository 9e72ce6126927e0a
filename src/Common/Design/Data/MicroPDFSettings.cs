/*
 * Holds the MicroPDF417 symbol options as change-notifying properties, and each setter raises a
 * notification only when the stored value actually differs. Clone copies the backing fields
 * directly, so the copy is built silently. GetDefaultData simply returns a fresh instance, which
 * makes the field initializers the defaults.
 */
using System;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// マイクロPDF417 の設定
	/// </summary>
	[Serializable]
	public class MicroPDFSettings : MLDataBase
	{
		#region フィールド

		private int m_nMinModuleWidth = 1;
		private int m_nMinModulePitch = 1;
		private int m_nDataCodeWord = 1;
		/// <summary>
		/// Defaults are module width and pitch 1, one data codeword and 4 rows. Mode has no
		/// initializer, so it starts at the enum's zero value.
		/// </summary>
		private int m_nSymbolLineCount = 4;
		private EnumMicroPDFMode m_eMode;

		#endregion

		#region プロパティ

		/// <summary>最小モジュール幅[dot]</summary>
		public int MinModuleWidth
		{
			get { return m_nMinModuleWidth; }
			set
			{
				if (value != m_nMinModuleWidth)
				{
					m_nMinModuleWidth = value;
					NotifyPropertyChanged("MinModuleWidth");
				}
			}
		}

		/// <summary>最小モジュールピッチ[dot]</summary>
		public int MinModulePitch
		{
			get { return m_nMinModulePitch; }
			set
			{
				if (value != m_nMinModulePitch)
				{
					m_nMinModulePitch = value;
					NotifyPropertyChanged("MinModulePitch");
				}
			}
		}

		/// <summary>データコード語数（列数）</summary>
		public int DataCodeWord
		{
			get { return m_nDataCodeWord; }
			set
			{
				if (value != m_nDataCodeWord)
				{
					m_nDataCodeWord = value;
					NotifyPropertyChanged("DataCodeWord");
				}
			}
		}

		/// <summary>行数</summary>
		public int SymbolLineCount
		{
			get { return m_nSymbolLineCount; }
			set
			{
				if (value != m_nSymbolLineCount)
				{
					m_nSymbolLineCount = value;
					NotifyPropertyChanged("SymbolLineCount");
				}
			}
		}

		/// <summary>データモード</summary>
		public EnumMicroPDFMode Mode
		{
			get { return m_eMode; }
			set
			{
				if (value != m_eMode)
				{
					m_eMode = value;
					NotifyPropertyChanged("Mode");
				}
			}
		}

		#endregion

		#region メソッド

		/// <summary>
		/// 値が同じコピーを作成します（変更通知は発生しません）。
		/// </summary>
		public override object Clone()
		{
			MicroPDFSettings oClone = new MicroPDFSettings();
			// Writing fields rather than properties keeps the new object's setters, and their
			// notifications, out of the copy.
			oClone.m_nMinModuleWidth = this.MinModuleWidth;
			oClone.m_nMinModulePitch = this.MinModulePitch;
			oClone.m_nDataCodeWord = this.DataCodeWord;
			oClone.m_nSymbolLineCount = this.SymbolLineCount;
			oClone.m_eMode = this.Mode;
			return oClone;
		}

		/// <summary>
		/// 初期値の設定を作成します。
		/// </summary>
		public static MicroPDFSettings GetDefaultData()
		{
			// No extra setup happens here, so changing a field initializer changes the default
			// data.
			return new MicroPDFSettings();
		}

		#endregion
	}
}
