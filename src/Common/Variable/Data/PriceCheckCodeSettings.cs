/*
 * Holds the settings for a price check: the variable number to show, start and end positions for
 * the printed data to extract, an error string, and a flag for adding that string after tax is
 * applied. Every setter notifies only when the value changes. Clone copies the scalars through
 * setters and gives the copy its own cloned number.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
	#region namespace宣言  //====================================
	#endregion //namespace宣言  ---------------------------------

	/// <summary>価格チェック情報設定クラスです。</summary>
	[Serializable]
	public class PriceCheckCodeSettings : MLDataBase
	{
		#region プライベート領域  //++++++++++++++++++++++++++++++++

		/// <summary>価格チェックに表示する家変番号プロパティのプライベートフィールド</summary>
		private VariableNumber m_oVariableNumber = new VariableNumber();

		/// <summary>チェック対象印字データ抽出開始位置プロパティのプライベートフィールド</summary>
		private int m_nStartPos = 1;

		/// <summary>チェック対象印字データ抽出終了位置プロパティのプライベートフィールド</summary>
		private int m_nEndPos = 1;

		/// <summary>エラー文字プロパティのプライベートフィールド</summary>
		private string m_sErrorChar = string.Empty;

		/// <summary>税額を加算した後に価格にエラー文字付加するかプロパティのプライベートフィールド</summary>
		private bool m_bIsAfterEditTax;

		#endregion ///プライベート領域  -----------------------------

		#region パブリック領域  //++++++++++++++++++++++++++++++++

		/// <summary>価格チェックに表示する家変番号プロパティ</summary>
		public VariableNumber VariableNumber
		{
			get { return m_oVariableNumber; }
			set
			{
				// Editing the parts of the current number object passes through no setter, so only
				// assigning a number object reaches this notification.
				if (value != m_oVariableNumber)
				{
					m_oVariableNumber = value;
					this.NotifyPropertyChanged("VariableNumber");
				}
			}
		}

		/// <summary>チェック対象印字データ抽出開始位置プロパティ</summary>
		public int StartPos
		{
			get { return m_nStartPos; }
			set
			{
				// Both positions start at 1, and the setter stores any int it is given.
				if (value != m_nStartPos)
				{
					m_nStartPos = value;
					this.NotifyPropertyChanged("StartPos");
				}
			}
		}

		/// <summary>チェック対象印字データ抽出終了位置プロパティ</summary>
		public int EndPos
		{
			get { return m_nEndPos; }
			set
			{
				if (value != m_nEndPos)
				{
					m_nEndPos = value;
					this.NotifyPropertyChanged("EndPos");
				}
			}
		}

		/// <summary>エラー文字プロパティ</summary>
		public string ErrorChar
		{
			get { return m_sErrorChar; }
			set
			{
				if (value != m_sErrorChar)
				{
					m_sErrorChar = value;
					this.NotifyPropertyChanged("ErrorChar");
				}
			}
		}

		/// <summary>税額を加算した後に価格にエラー文字付加するかプロパティ</summary>
		public bool IsAfterEditTax
		{
			get { return m_bIsAfterEditTax; }
			set
			{
				if (value != m_bIsAfterEditTax)
				{
					m_bIsAfterEditTax = value;
					this.NotifyPropertyChanged("IsAfterEditTax");
				}
			}
		}
		#endregion ///パブリック領域  -----------------------------

		#region MLDataBase メンバ  //++++++++++++++++++++++++++++++++

		/// <summary>自身のクローンを生成します。</summary>
		/// <returns>自身のクローン</returns>
		public override object Clone()
		{
			// These values go through the new instance's setters and notify only where they differ
			// from the field defaults. StartPos 1 and EndPos 1 copy silently, while an ErrorChar
			// of "*" raises a notification.
			PriceCheckCodeSettings Obj = new PriceCheckCodeSettings()
			{
				EndPos = this.EndPos,
				ErrorChar = this.ErrorChar,
				IsAfterEditTax = this.IsAfterEditTax,
				StartPos = this.StartPos,
			};

			if (this.VariableNumber != null)
			{
				// The number is cloned, so the copy does not hold the original instance. A null
				// number is assigned as null on the copy.
				Obj.VariableNumber = this.VariableNumber.Clone() as Data.VariableNumber;
			}
			else
			{
				Obj.VariableNumber = null;
			}

			return Obj;
		}
		#endregion ///MLDataBase メンバ  -----------------------------

	}
}
