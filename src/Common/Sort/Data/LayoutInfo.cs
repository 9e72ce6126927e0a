/*
 * Holds a layout file name and its list of assignment items, both with change notifications. It
 * also holds a print ticket and a numeric layout value, which are excluded from XML and set
 * without any notification. Clone builds a new instance from the file name and a cloned assignment
 * list.
 */
using System;
using System.Xml.Serialization;
using System.Printing;

namespace TELRIVIA.MLV5.Common.Sort.Data
{
	#region namespace宣言  //====================================
	#endregion //namespace宣言  ---------------------------------

	/// <summary>対象ソートファイルの設定を保持するクラスです。</summary>
	[Serializable]
	public class LayoutInfo : MLDataBase
	{
		#region プライベート領域  //++++++++++++++++++++++++++++++++

		/// <summary>対応するレイアウトファイル名プロパティのプライベートフィールド</summary>
		private string m_sFileName = string.Empty;

		/// <summary>プリンタの設定情報プロパティのプライベートフィールド</summary>
		private ArrayOfAssignmentItem m_oAssignmentItems = new ArrayOfAssignmentItem();

		/// <summary>プリントチケット</summary>
		private PrintTicket m_oPrintTicket;

		/// <summary>レイアウトの設定値</summary>
		private double m_nLayoutOriginalDpm;

		#endregion ///プライベート領域  -----------------------------

		#region パブリック領域  //++++++++++++++++++++++++++++++++

		/// <summary>対応する印刷文字項目情報ファイル名プロパティ</summary>
		public string FileName
		{
			get { return m_sFileName; }
			set
			{
				if (value != m_sFileName)
				{
					m_sFileName = value;
					this.NotifyPropertyChanged("FileName");
				}
			}
		}

		/// <summary>プリンタの設定情報プロパティ</summary>
		public ArrayOfAssignmentItem AssignmentItems
		{
			get { return m_oAssignmentItems; }
			set
			{
				// Editing items inside the current list passes through no setter here, so only
				// assigning a list object can raise this notification.
				if (value != m_oAssignmentItems)
				{
					m_oAssignmentItems = value;
					this.NotifyPropertyChanged("AssignmentItems");
				}
			}
		}

		/// <summary>プリントチケットプロパティ</summary>
		[XmlIgnore]
		public PrintTicket PrintTicket
		{
			get { return m_oPrintTicket; }
			set { m_oPrintTicket = value; }
		}

		/// <summary>レイアウトの情報プロパティ</summary>
		[XmlIgnore]
		public double LayoutOriginalDpm
		{
			get { return m_nLayoutOriginalDpm; }
			set { m_nLayoutOriginalDpm = value; }
		}
		#endregion ///パブリック領域  -----------------------------

		#region MLDataBase メンバ  //++++++++++++++++++++++++++++++++

		/// <summary>自身のクローンを生成します。</summary>
		/// <returns>自身のクローン</returns>
		public override object Clone()
		{
			LayoutInfo Obj = new LayoutInfo()
			{
				FileName = this.FileName,
			};

			if (this.AssignmentItems != null)
			{
				// The list is cloned rather than assigned, so the copy does not hold the original
				// list instance. A null list is set to null on the copy through the setter.
				Obj.AssignmentItems = this.AssignmentItems.Clone() as ArrayOfAssignmentItem;
			}
			else
			{
				Obj.AssignmentItems = null;
			}

			return Obj;
		}
		#endregion ///MLDataBase メンバ  -----------------------------

	}
}
