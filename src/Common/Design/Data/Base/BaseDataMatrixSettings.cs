/*
 * Stores Data Matrix layout settings: the cell width and height in dots, cells per line, line
 * count and a count of automatically added NULLs, each with a notify-on-change setter. Clone
 * builds an instance of the runtime type and copies the five fields into it, so a subclass without
 * fields of its own is cloned correctly by this method.
 */
using System;

namespace TELRIVIA.MLV5.Common.Design.Data.Base
{
	/// <summary>
	/// データマトリックスの設定（セルの大きさは [dot]、セル数・行数 0 は自動）
	/// </summary>
	[Serializable]
	public class BaseDataMatrixSettings : MLDataBase
	{
		#region フィールド

		/// <summary>
		/// Cell sizes default to 1 dot; cells per line, line count and NULL count default to 0.
		/// </summary>
		private int m_nCellSizeH = 1;
		private int m_nCellSizeV = 1;
		private int m_nCellParLine;
		private int m_nLineCount;
		private int m_nAutoNullCount;

		#endregion

		#region プロパティ

		/// <summary>セルの横の大きさ[dot]</summary>
		public int CellSizeH
		{
			get { return m_nCellSizeH; }
			set
			{
				// A notification is raised only when the value actually changes; Clone writes the
				// fields directly and raises none.
				if (value != m_nCellSizeH)
				{
					m_nCellSizeH = value;
					NotifyPropertyChanged("CellSizeH");
				}
			}
		}

		/// <summary>セルの縦の大きさ[dot]</summary>
		public int CellSizeV
		{
			get { return m_nCellSizeV; }
			set
			{
				if (value != m_nCellSizeV)
				{
					m_nCellSizeV = value;
					NotifyPropertyChanged("CellSizeV");
				}
			}
		}

		/// <summary>1行のセル数（0 は自動）</summary>
		public int CellParLine
		{
			get { return m_nCellParLine; }
			set
			{
				if (value != m_nCellParLine)
				{
					m_nCellParLine = value;
					NotifyPropertyChanged("CellParLine");
				}
			}
		}

		/// <summary>行数（0 は自動）</summary>
		public int LineCount
		{
			get { return m_nLineCount; }
			set
			{
				if (value != m_nLineCount)
				{
					m_nLineCount = value;
					NotifyPropertyChanged("LineCount");
				}
			}
		}

		/// <summary>自動で付加する NULL の数</summary>
		public int AutoNullCount
		{
			get { return m_nAutoNullCount; }
			set
			{
				if (value != m_nAutoNullCount)
				{
					m_nAutoNullCount = value;
					NotifyPropertyChanged("AutoNullCount");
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
			// The copy is created from the runtime type, so a subclass's Clone can cast the result to its
			// own type.
			BaseDataMatrixSettings oClone = (BaseDataMatrixSettings)Activator.CreateInstance(this.GetType());
			oClone.m_nCellSizeH = this.CellSizeH;
			oClone.m_nCellSizeV = this.CellSizeV;
			oClone.m_nCellParLine = this.CellParLine;
			oClone.m_nLineCount = this.LineCount;
			oClone.m_nAutoNullCount = this.AutoNullCount;
			return oClone;
		}

		/// <summary>
		/// 初期値の設定を作成します。
		/// </summary>
		public static BaseDataMatrixSettings GetDefaultData()
		{
			// Returns the base type, not a subclass, with the field defaults above.
			return new BaseDataMatrixSettings();
		}

		#endregion
	}
}
