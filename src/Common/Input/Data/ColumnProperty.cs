/*
 * Holds the name and grid column width of one field of a variable file, and raises a change
 * notification when either changes through its setter.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Input.Data
{
	/// <summary>可変ファイル形式Field(カラム)の所定の属性設定データクラス</summary>
	[Serializable]
	public class ColumnProperty : MLDataBase
	{
		#region フィールド
		private string _name;
		private double _columnWidth;
		#endregion

		#region 構築/消滅

		/// <summary>コンストラクタ</summary>
		public ColumnProperty()
		{
			_name = string.Empty;
			// The name starts empty rather than null, and the width starts at 0.0.
			_columnWidth = 0.0;
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// Field名
		/// </summary>
		public string Name
		{
			get { return _name; }
			set {
				if (_name == value)
				{
					return;
				}
				_name = value;
				NotifyPropertyChanged("Name");
			}
		}
		/// <summary>
		/// データグリッド上での列の幅
		/// </summary>
		public double ColumnWidth
		{
			get { return _columnWidth; }
			set {
				// Uses exact double comparison, so any different value, however small the change,
				// raises a notification.
				if (_columnWidth == value)
				{
					return;
				}
				_columnWidth = value;
				NotifyPropertyChanged("ColumnWidth");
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
			// Writes the private fields directly instead of using the setters, so building the
			// clone raises no change notifications.
			ColumnProperty oClone = new ColumnProperty
                                   {
                                       _name = _name,
                                       _columnWidth = _columnWidth
                                   };
		    return oClone;
		}
		#endregion
	}
}
