/*
 * Holds one variable value entry: a reference kind, a number object, a text value and an input
 * length, each with a setter that notifies only on change. Clone copies the scalars through
 * setters and gives the copy its own cloned number. ArrayOfVariableValueItem.GetItem selects
 * entries by Reference and by the two parts of Number.
 */
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Variable
{
	#region namespace宣言  //====================================
	#endregion //namespace宣言  ---------------------------------

	/// <summary>家変動にて使用する値です。Viewのみで使用するプロパティなどを定義しています。</summary>
	public class VariableValueItem : MLDataBase
	{
		#region プライベート領域  //++++++++++++++++++++++++++++++++

		/// <summary>コピーの参照区分プロパティのプライベートフィールド</summary>
        private EnumVariableReference m_eReference;

		/// <summary>家変モジュール参照番号プロパティのプライベートフィールド</summary>
		private Data.VariableNumber m_oNumber = new Common.Variable.Data.VariableNumber();

		/// <summary>家変値プロパティのプライベートフィールド</summary>
		private string m_sValue = string.Empty;

		/// <summary>家変値入力値プロパティのプライベートフィールド</summary>
		private string m_sInputValue = string.Empty;

		/// <summary>家変値入力バイト数プロパティのプライベートフィールド</summary>
		private int m_nInputLength;

		#endregion ///プライベート領域  -----------------------------

		#region パブリック領域  //++++++++++++++++++++++++++++++++

		/// <summary>コピーの参照区分プロパティ</summary>
		public EnumVariableReference Reference
		{
			get { return m_eReference; }
			set
			{
				if (value != m_eReference)
				{
					m_eReference = value;
					this.NotifyPropertyChanged("Reference");
				}
			}
		}

		/// <summary>家変モジュール参照番号プロパティ</summary>
		public Data.VariableNumber Number
		{
			get { return m_oNumber; }
			set
			{
				// Changing the parts of the current number object passes through no setter, so
				// only assigning a new number object notifies.
				if (value != m_oNumber)
				{
					m_oNumber = value;
					this.NotifyPropertyChanged("Number");
				}
			}
		}

		/// <summary>家変値プロパティ</summary>
		public string Value
		{
			get { return m_sValue; }
			set
			{
				if (value != m_sValue)
				{
					m_sValue = value;
					this.NotifyPropertyChanged("Value");
				}
			}
		}

		/// <summary>家変値入力バイト数</summary>
		public int InputLength
		{
			get { return m_nInputLength; }
			set
			{
				if (value != m_nInputLength)
				{
					m_nInputLength = value;
					this.NotifyPropertyChanged("InputLength");
				}
			}
		}

		#endregion ///パブリック領域  -----------------------------

		#region MLDataBase メンバ  //++++++++++++++++++++++++++++++++

		/// <summary>自身のクローンを生成します。</summary>
		/// <returns>自身のクローン</returns>
		public override object Clone()
		{
			// Setting Value to an empty string or InputLength to 0 on the new instance raises no
			// notification, because those equal the field defaults.
			VariableValueItem oObj = new VariableValueItem()
				{
					Reference = this.Reference,
					Value = this.Value,
					InputLength = this.InputLength,
				};

			if(this.Number != null)
			{
				// The number is cloned, so lookups on the copy do not depend on the original's
				// number instance. A null number stays null, and GetItem throws if it compares
				// such an item.
				oObj.Number = this.Number.Clone() as Data.VariableNumber;
			}
			else
			{
				oObj.Number = null;
			}

			return oObj;
		}
		#endregion ///MLDataBase メンバ  -----------------------------
	}
}
