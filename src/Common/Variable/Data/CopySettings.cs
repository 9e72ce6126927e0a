/*
 * Settings for a copy variable: which variable to copy, when to copy it, and over what character
 * range. GetReferVariable walks the copied variable from StartPos to the smaller of EndPos and
 * StartPos plus the copying item's length minus one.
 */
using System;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
	/// <summary>
	/// 複写設定
	/// </summary>
	[Serializable]
	public class CopySettings : MLDataBase
	{
		/// <summary>
		/// 複写タイミング
		/// </summary>
		private EnumCopyTiming m_eTiming;
		/// <summary>
		/// 複写タイミング
		/// </summary>
		public EnumCopyTiming Timing
		{
			get { return m_eTiming; }
			set
			{
				if (value != m_eTiming)
				{
					m_eTiming = value;
					NotifyPropertyChanged("Timing");
				}
			}
		}
		/// <summary>
		/// 複写対象変数
		/// </summary>
		private VariableNumber m_oCopyVariable = new VariableNumber();
		/// <summary>
		/// 複写対象変数
		/// </summary>
		public VariableNumber CopyVariable
		{
			get { return m_oCopyVariable; }
			set
			{
				if (value != m_oCopyVariable)
				{
					m_oCopyVariable = value;
					NotifyPropertyChanged("CopyVariable");
				}
			}
		}

		/// <summary>
		/// 開始位置
		/// </summary>
		private int m_nStartPos = 0;
		/// <summary>
		/// 開始位置
		/// </summary>
		public int StartPos
		{
			// Start and end both default to 0; the walk passes them on unchecked.
			get { return m_nStartPos; }
			set
			{
				if (value != m_nStartPos)
				{
					m_nStartPos = value;
					NotifyPropertyChanged("StartPos");
				}
			}
		}

		/// <summary>
		/// 終了位置
		/// </summary>
		private int m_nEndPos = 0;
		/// <summary>
		/// 終了位置
		/// </summary>
		public int EndPos
		{
			get { return m_nEndPos; }
			set
			{
				if (value != m_nEndPos)
				{
					m_nEndPos = value;
					NotifyPropertyChanged("EndPos");
				}
			}
		}

		/// <summary>
		/// 複製する
		/// </summary>
		/// <returns>
		/// 複製したインスタンス
		/// </returns>
		public override object Clone()
		{
			// The new instance starts with a fresh VariableNumber, so a null CopyVariable has to
			// be set explicitly; a non-null one is cloned so the copy does not share it.
			CopySettings result = new CopySettings()
			{
				EndPos = this.EndPos,
				StartPos = this.StartPos,
				Timing = this.Timing,
			};
			if (this.CopyVariable != null)
			{
				result.CopyVariable = this.CopyVariable.Clone() as VariableNumber;
			}
			else
			{
				result.CopyVariable = null;
			}
			return result;
		}
	}
}
