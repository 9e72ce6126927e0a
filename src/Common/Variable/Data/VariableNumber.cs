using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
	/// <summary>
	/// 変数Noクラス
	/// </summary>
	[Serializable]
	public class VariableNumber : MLDataBase
	{
		private int		m_nNumber		= 0;
		private int		m_nChild		= 0;

		/// <summary>
		/// 変数No
		/// </summary>
		public int Number
		{
			get { return m_nNumber; }
			set 
			{
				if (value != m_nNumber)
				{
					m_nNumber = value;
					NotifyPropertyChanged("Number");
				}
			}
		}

		/// <summary>
		/// 子供使用
		/// </summary>
		public int Child
		{
			get { return m_nChild; }
			set 
			{
				if (value != m_nChild)
				{
					m_nChild = value;
					NotifyPropertyChanged("Child");
				}
			}
		}

		/// <summary>
		/// Number 0 means no variable is assigned. Excluded from XML.
		/// </summary>
		[XmlIgnore]
		public bool IsValid
		{
			get
			{
				if (m_nNumber == 0)
					return false;
				return true;
			}
		}

		/// <summary>
		/// クローンを作成する
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			VariableNumber newVariableNumber = new VariableNumber
			{
				Child	= this.Child,
				Number	= this.Number
			};
			return newVariableNumber;
		}

		/// <summary>
		/// Equal when Number and Child match. GetHashCode is derived from these fields, so
		/// equal instances hash the same.
		/// </summary>
		public override bool Equals(object oObj)
		{
			VariableNumber oNumber = oObj as VariableNumber;
			if (oNumber == null)
				return false;

			if(Number == oNumber.Number && Child == oNumber.Child)
				return true;

			return false;
		}

		public override int GetHashCode()
		{
			return unchecked((m_nNumber * 397) ^ m_nChild);
		}
	}
}
