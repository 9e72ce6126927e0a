/*
 * Holds the options of a price rounding setting as properties that raise change notifications, and
 * can copy itself. Each setter stores the value and raises NotifyPropertyChanged only when it
 * differs from the current one. Clone builds a new instance through those setters and clones the
 * VariableNumber member separately; no rounding is computed here, the values are only stored.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
	/// <summary>
	/// 価格丸め設定
	/// </summary>
	[Serializable]
	public class PriceRoundSettings : MLDataBase
	{
		#region 定数

		#endregion

		#region 変数
		/// <summary>
		/// Length, StartPos and EndPos start at 1 rather than 0. A new instance, and any clone of
		/// an untouched one, therefore reports 1 for each.
		/// </summary>
		Int32 m_nLength = 1;
		Boolean m_bIsReverse;
		EnumExponentPos m_eExponentPos;
		EnumRoundType m_eRoundType;
		/// <summary>
		/// Each object gets its own instance. Clone keeps null if this member has been set to null.
		/// </summary>
		VariableNumber m_oVariableNumber = new VariableNumber();
		Int32 m_nStartPos = 1;
		Int32 m_nEndPos = 1;
		/// <summary>
		/// Starts as an empty string rather than null, though null can still be assigned through
		/// ErrorChar.
		/// </summary>
		String m_sErrorChar = string.Empty;
		Boolean m_bIsAfterEditTax;

		#endregion

		#region プロパティ
		/// <summary>
		/// 桁
		/// </summary>
		public Int32 Length
		{
			get { return m_nLength; }
			set
			{
				if (value != m_nLength)
				{
					m_nLength = value;
					NotifyPropertyChanged("Length");
				}
			}
		}

		/// <summary>
		/// 逆順
		/// </summary>
		public Boolean IsReverse
		{
			get { return m_bIsReverse; }
			set
			{
				if (value != m_bIsReverse)
				{
					m_bIsReverse = value;
					NotifyPropertyChanged("IsReverse");
				}
			}
		}
		/// <summary>
		/// 桁の位置
		/// </summary>
		public EnumExponentPos ExponentPos
		{
			get { return m_eExponentPos; }
			set
			{
				if (value != m_eExponentPos)
				{
					m_eExponentPos = value;
					NotifyPropertyChanged("ExponentPos");
				}
			}
		}

		/// <summary>
		/// 丸め種別
		/// </summary>
		public EnumRoundType RoundType
		{
			get { return m_eRoundType; }
			set
			{
				if (value != m_eRoundType)
				{
					m_eRoundType = value;
					NotifyPropertyChanged("RoundType");
				}
			}
		}

		/// <summary>
		/// 桁
		/// </summary>
		public VariableNumber VariableNumber
		{
			get { return m_oVariableNumber; }
			set
			{
				if (value != m_oVariableNumber)
				{
					m_oVariableNumber = value;
					NotifyPropertyChanged("VariableNumber");
				}
			}
		}
		/// <summary>
		/// 開始
		/// </summary>
		public Int32 StartPos
		{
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
		/// 終了
		/// </summary>
		public Int32 EndPos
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
		/// エラー文字
		/// </summary>
		public String ErrorChar
		{
			get { return m_sErrorChar; }
			set
			{
				if (value != m_sErrorChar)
				{
					m_sErrorChar = value;
					NotifyPropertyChanged("ErrorChar");
				}
			}
		}

		/// <summary>
		/// 税処理後
		/// </summary>
		public Boolean IsAfterEditTax
		{
			get { return m_bIsAfterEditTax; }
			set
			{
				if (value != m_bIsAfterEditTax)
				{
					m_bIsAfterEditTax = value;
					NotifyPropertyChanged("IsAfterEditTax");
				}
			}
		}
		#endregion

		#region 関数

		/// <summary>
		/// 複製する
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			// Scalars are copied through the new object's setters, so a notification fires for
			// each value that differs from the defaults, such as a Length other than 1.
			PriceRoundSettings oItem = new PriceRoundSettings()
			{
				Length = this.Length,
				EndPos = this.EndPos,
				ErrorChar = this.ErrorChar,
				ExponentPos = this.ExponentPos,
				IsAfterEditTax = this.IsAfterEditTax,
				IsReverse = this.IsReverse,
				RoundType = this.RoundType,
				StartPos = this.StartPos
			};

			// The VariableNumber is cloned so the copy does not share it with the original. The as
			// cast yields null if that Clone returns some other type.
			if (this.VariableNumber != null)
				oItem.VariableNumber = this.VariableNumber.Clone() as VariableNumber;
			else
				oItem.VariableNumber = null;

			return oItem;
		}

		#endregion
	}



}
