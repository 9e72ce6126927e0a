/*
 * Records whether a field is a row item and its index within the field array, notifying listeners
 * when either changes.
 */
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Input.Data.InputData
{
	/// <summary>FieldInfoクラス</summary>
	public class FieldInfo : MLDataBase
	{
		#region フィールド

		private bool		m_bIsRow			= false;
		/// <summary>
		/// A new object's index starts at 1, not 0.
		/// </summary>
		private int			m_nFieldIndex		= 1;
		#endregion

		#region コンストラクタ
		/// <summary>コンストラクタ</summary>
		public FieldInfo()
		{

		}
		#endregion

		#region プロパティ

		/// <summary>行項目？</summary>
		public bool IsRow
		{
			get { return m_bIsRow; }
			set {
				if (value != m_bIsRow)
				{
					m_bIsRow = value;
					NotifyPropertyChanged("IsRow");
				}
			}
		}
		/// <summary>項目配列に格納されている項目単位のインデックス</summary>
		public int FieldIndex
		{
			get { return m_nFieldIndex; }
			set {
				if (value != m_nFieldIndex)
				{
					m_nFieldIndex = value;
					NotifyPropertyChanged("FieldIndex");
				}
			}
		}
		#endregion

		#region メソッド
		/// <summary>
		/// クローンを作る
		/// </summary>
		/// <returns>
		/// ・戻り値 型：object
		///		クローン
		///      【返却引数】
		///	</returns>
		public override object Clone()
		{
			// Copies through the setters, so the clone raises a notification only for values that
			// differ from the defaults false and 1.
			FieldInfo obj = new FieldInfo
                           {
                               IsRow = IsRow,
                               FieldIndex = FieldIndex
                           };
		    return obj;
		}
		#endregion
	}
}
