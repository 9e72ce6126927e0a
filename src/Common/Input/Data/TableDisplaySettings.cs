/*
 * Describes whether an input item shows a table, and how. The settings cover the table name,
 * whether the table is referenced locally or globally, the global table file, the cell column to
 * display and the popup layout. The defaults are off, empty strings, Local and column A. Each
 * setter notifies only on an actual change. Clone copies the plain values and makes a separate
 * copy of the popup layout.
 */
using System;
using TELRIVIA.MLV5.Common.Table;
using TELRIVIA.MLV5.Common.Variable.Data;

namespace TELRIVIA.MLV5.Common.Input.Data
{
	/// <summary>
	/// 入力項目のテーブル表示設定です。
	/// </summary>
	[Serializable]
	public class TableDisplaySettings : MLDataBase
	{
		private bool m_bIsTableDisplay = false;
		private string m_sTableName = string.Empty;
		private EnumTableReference m_eTableReference = EnumTableReference.Local;
		private string m_sGlobalTableFile = string.Empty;
		private EnumTableCell m_eTableCell = EnumTableCell.A;
		private PopUpLayoutSettings m_oPopUpLayoutSettings = new PopUpLayoutSettings();

		/// <summary>
		/// テーブルを表示するか
		/// </summary>
		public bool IsTableDisplay
		{
			get { return this.m_bIsTableDisplay; }
			set
			{
				if (value != this.m_bIsTableDisplay)
				{
					this.m_bIsTableDisplay = value;
					base.NotifyPropertyChanged("IsTableDisplay");
				}
			}
		}

		/// <summary>
		/// テーブル名称
		/// </summary>
		public string TableName
		{
			get { return this.m_sTableName; }
			set
			{
				// For strings, != compares contents, so assigning equal text raises no
				// notification.
				if (value != this.m_sTableName)
				{
					this.m_sTableName = value;
					base.NotifyPropertyChanged("TableName");
				}
			}
		}

		/// <summary>
		/// テーブルの参照先
		/// </summary>
		public EnumTableReference TableReference
		{
			get { return this.m_eTableReference; }
			set
			{
				if (value != this.m_eTableReference)
				{
					this.m_eTableReference = value;
					base.NotifyPropertyChanged("TableReference");
				}
			}
		}

		/// <summary>
		/// グローバルテーブルファイル
		/// </summary>
		public string GlobalTableFile
		{
			get { return this.m_sGlobalTableFile; }
			set
			{
				if (value != this.m_sGlobalTableFile)
				{
					this.m_sGlobalTableFile = value;
					base.NotifyPropertyChanged("GlobalTableFile");
				}
			}
		}

		/// <summary>
		/// 表示する値の列
		/// </summary>
		public EnumTableCell TableCell
		{
			get { return this.m_eTableCell; }
			set
			{
				if (value != this.m_eTableCell)
				{
					this.m_eTableCell = value;
					base.NotifyPropertyChanged("TableCell");
				}
			}
		}

		/// <summary>
		/// ポップアップのレイアウト設定
		/// </summary>
		public PopUpLayoutSettings PopUpLayoutSettings
		{
			get { return this.m_oPopUpLayoutSettings; }
			set
			{
				if (value != this.m_oPopUpLayoutSettings)
				{
					this.m_oPopUpLayoutSettings = value;
					base.NotifyPropertyChanged("PopUpLayoutSettings");
				}
			}
		}

		/// <summary>
		/// クローン作成
		/// </summary>
		public override object Clone()
		{
			TableDisplaySettings oClone = new TableDisplaySettings();
			// Clone assigns through the setters on a fresh instance, so only values that differ
			// from the defaults raise notifications on the copy.
			oClone.IsTableDisplay = this.IsTableDisplay;
			oClone.TableName = this.TableName;
			oClone.TableReference = this.TableReference;
			oClone.GlobalTableFile = this.GlobalTableFile;
			oClone.TableCell = this.TableCell;
			// The popup layout is copied rather than shared; a null layout stays null.
			oClone.PopUpLayoutSettings = this.PopUpLayoutSettings == null ? null : this.PopUpLayoutSettings.Clone() as PopUpLayoutSettings;
			return oClone;
		}
	}
}
