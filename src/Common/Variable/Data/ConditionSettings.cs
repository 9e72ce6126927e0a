/*
 * Describes how a conditional-output variable is produced: the condition expression and, for each
 * outcome, whether the output is fixed text or another variable. GetReferVariable treats
 * VariableOfTrue and VariableOfFalse as sources only when IsValue is true, and then only for a
 * branch whose value type is Variable. Every setter raises NotifyPropertyChanged only when the new
 * value differs by !=.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
	/// <summary>
	/// 条件出力設定
	/// </summary>
	[Serializable]
	public class ConditionSettings : MLDataBase
	{
		/// <summary>
		/// 条件
		/// </summary>
		private TELRIVIA.MLV5.Common.Input.Data.ConditionSettings m_oCondition = new Common.Input.Data.ConditionSettings();
		/// <summary>
		/// 条件
		/// </summary>
		[XmlElement(Type = typeof(TELRIVIA.MLV5.Common.Input.Data.ConditionSettings), Namespace = "TELRIVIA.MLV5.Common.Input.Data")]
		public TELRIVIA.MLV5.Common.Input.Data.ConditionSettings Condition
		{
			get { return m_oCondition; }
			set
			{
				if (value != m_oCondition)
				{
					m_oCondition = value;
					NotifyPropertyChanged("Condition");
				}
			}
		}
		/// <summary>
		/// 計算する
		/// </summary>
		private bool m_bIsValue = false;
		/// <summary>
		/// 計算する/文字を出力する
		/// </summary>
		public bool IsValue
		{
			// Switches between the value-output mode, in which the branch variables can be
			// sources, and the text mode, in which they are never followed.
			get { return m_bIsValue; }
			set
			{
				if (value != m_bIsValue)
				{
					m_bIsValue = value;
					NotifyPropertyChanged("IsValue");
				}
			}
		}
		/// <summary>
		/// 出力するTRUEの文字の種類
		/// </summary>
		private EnumConditionValueType m_eValueTypeOfTrue;
		/// <summary>
		/// 出力するTRUEの文字の種類
		/// </summary>
		public EnumConditionValueType ValueTypeOfTrue
		{
			get { return m_eValueTypeOfTrue; }
			set
			{
				if (value != m_eValueTypeOfTrue)
				{
					m_eValueTypeOfTrue = value;
					NotifyPropertyChanged("ValueTypeOfTrue");
				}
			}
		}
		/// <summary>
		/// TRUEの場合の固定文字
		/// </summary>
		private string m_sFixedValueOfTrue = string.Empty;
		/// <summary>
		/// TRUEの場合の固定文字
		/// </summary>
		public string FixedValueOfTrue
		{
			// Fixed text for the true branch; GetReferVariable never follows it, whatever it
			// contains.
			get { return m_sFixedValueOfTrue; }
			set
			{
				if (value != m_sFixedValueOfTrue)
				{
					m_sFixedValueOfTrue = value;
					NotifyPropertyChanged("FixedValueOfTrue");
				}
			}
		}
		/// <summary>
		/// TRUEの場合の文字変数
		/// </summary>
		private VariableNumber m_oVariableOfTrue = new VariableNumber();
		/// <summary>
		/// TRUEの場合の文字変数
		/// </summary>
		public VariableNumber VariableOfTrue
		{
			// Starts as a fresh VariableNumber rather than null; it is followed only under IsValue
			// with ValueTypeOfTrue set to Variable.
			get { return m_oVariableOfTrue; }
			set
			{
				if (value != m_oVariableOfTrue)
				{
					m_oVariableOfTrue = value;
					NotifyPropertyChanged("VariableOfTrue");
				}
			}
		}
		/// <summary>
		/// 出力するFALSEの文字の種類
		/// </summary>
		private EnumConditionValueType m_eValueTypeOfFalse;
		/// <summary>
		/// 出力するFALSEの文字の種類
		/// </summary>
		public EnumConditionValueType ValueTypeOfFalse
		{
			get { return m_eValueTypeOfFalse; }
			set
			{
				if (value != m_eValueTypeOfFalse)
				{
					m_eValueTypeOfFalse = value;
					NotifyPropertyChanged("ValueTypeOfFalse");
				}
			}
		}
		/// <summary>
		/// FALSEの場合の固定文字
		/// </summary>
		private string m_sFixedValueOfFalse = string.Empty;
		/// <summary>
		/// FALSEの場合の固定文字
		/// </summary>
		public string FixedValueOfFalse
		{
			get { return m_sFixedValueOfFalse; }
			set
			{
				if (value != m_sFixedValueOfFalse)
				{
					m_sFixedValueOfFalse = value;
					NotifyPropertyChanged("FixedValueOfFalse");
				}
			}
		}
		/// <summary>
		/// FALSEの場合の文字変数
		/// </summary>
		private VariableNumber m_oVariableOfFalse = new VariableNumber();
		/// <summary>
		/// FALSEの場合の文字変数
		/// </summary>
		public VariableNumber VariableOfFalse
		{
			// Mirrors VariableOfTrue for the false branch, under ValueTypeOfFalse.
			get { return m_oVariableOfFalse; }
			set
			{
				if (value != m_oVariableOfFalse)
				{
					m_oVariableOfFalse = value;
					NotifyPropertyChanged("VariableOfFalse");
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
			// Value fields are copied through the setters, which can raise change notifications on
			// the new instance; reference members are handled below.
			ConditionSettings result = new ConditionSettings()
			{
				IsValue = this.IsValue,
				ValueTypeOfTrue = this.ValueTypeOfTrue,
				FixedValueOfTrue = this.FixedValueOfTrue,
				ValueTypeOfFalse = this.ValueTypeOfFalse,
				FixedValueOfFalse = this.FixedValueOfFalse,
			};
			// The condition and both variable numbers are cloned rather than shared. A null member
			// is set to null explicitly because the new instance starts with non-null defaults.
			if (this.Condition != null)
			{
				result.Condition = this.Condition.Clone() as TELRIVIA.MLV5.Common.Input.Data.ConditionSettings;
			}
			else
			{
				result.Condition = null;
			}
			if (this.VariableOfTrue != null)
			{
				result.VariableOfTrue = this.VariableOfTrue.Clone() as VariableNumber;
			}
			else
			{
				result.VariableOfTrue = null;
			}
			if (this.VariableOfFalse != null)
			{
				result.VariableOfFalse = this.VariableOfFalse.Clone() as VariableNumber;
			}
			else
			{
				result.VariableOfFalse = null;
			}

			return result;
		}
	}
}
