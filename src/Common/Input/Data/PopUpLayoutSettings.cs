/*
 * Records a popup form's height, width and column widths, and keeps three flags telling whether
 * any of them changed after first being set. Height and width count a change only when the
 * previous value was above zero; a new column list is compared by name and width with the list it
 * replaces. DidFieldValuesChange combines the three flags, ClearDidFieldValuesChange resets them,
 * and Clone carries the flags and a copy of the columns into a new instance.
 */
using System.Linq;
namespace TELRIVIA.MLV5.Common.Input.Data
{
	/// <summary>
	/// ポップアップレイアウト設定
	/// </summary>
	[System.Serializable()]
	public class PopUpLayoutSettings : MLDataBase
	{
        #region メンバ変数
        /// <summary>
        /// InputFormのHeight
        /// </summary>
        private double _popupHeight;
        /// <summary>
        /// InputFormのHeightの有無
        /// </summary>
        private bool _didPopUpHeightChange;
        /// <summary>
        /// InputFormのWidth
        /// </summary>
        private double _popupWidth;
        /// <summary>
        /// InputFormのWidthの有無
        /// </summary>
        private bool _didPopUpWidthChange;
        /// <summary>
        /// 列の幅
        /// </summary>
        private System.Collections.Generic.List<ColumnProperty> _columns;
        /// <summary>
        /// 列の有無
        /// </summary>
        private bool _didAnyColumnChange;
        #endregion
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PopUpLayoutSettings()
        {
            _popupHeight = 0;
            _didPopUpHeightChange = false;
            _popupWidth = 0;
            _didPopUpWidthChange = false;
            // Starts as an empty list, not null; Clone relies on this, adding entries to the new
            // instance's list without creating one.
            _columns = new System.Collections.Generic.List<ColumnProperty>();
            _didAnyColumnChange = false;
        }
        #endregion
        #region プロパティ
        /// <summary>
        /// 値の有無
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool DidFieldValuesChange
        {
            get
            {
                // True once any one of the three flags is set; it also gates the column comparison
                // in the Columns setter.
                return _didPopUpHeightChange || _didPopUpWidthChange || _didAnyColumnChange;
            }
        }
        /// <summary>
        /// 有のHeight
        /// </summary>
        public double PopUpHeight
        {
            get { return _popupHeight; }
            set
            {
                if (_popupHeight == value) { return; }
                // A previous value of zero marks the first assignment, which is not counted: 0 to
                // 300 leaves the flag false, while 300 to 400 sets it. Setting a value back to 0
                // clears no flag.
                if (0 < _popupHeight) { _didPopUpHeightChange = true; }
                _popupHeight = value;
                NotifyPropertyChanged("PopUpHeight");
            }
        }
        /// <summary>
        /// 有のWidth
        /// </summary>
        public double PopUpWidth
        {
            get { return _popupWidth; }
            set
            {
                if (_popupWidth == value) { return; }
                if (0 < _popupWidth) { _didPopUpWidthChange = true; }
                _popupWidth = value;
                NotifyPropertyChanged("PopUpWidth");
            }
        }
        /// <summary>
        /// 有の列割合
        /// </summary>
        public System.Collections.Generic.List<ColumnProperty> Columns
        {
            get { return _columns; }
            set
            {
                // Null or empty lists, and any assignment made after some change is already
                // recorded, skip the comparison and just replace the list.
                if (value != null && 0 < value.Count && DidFieldValuesChange == false)
                {
                    foreach (var existingColumnItem in _columns ?? new System.Collections.Generic.List<ColumnProperty>())
                    {
                        // Each existing column is looked up in the new list by Name, taking the
                        // first match if names repeat; a missing name or a different ColumnWidth
                        // sets the flag and stops the scan.
                        var newColumnItem = value.FirstOrDefault(item => item.Name == existingColumnItem.Name);
                        if (newColumnItem != null)
                        {
                            if (newColumnItem.ColumnWidth != existingColumnItem.ColumnWidth)
                            {
                                _didAnyColumnChange = true;
                                break;
                            }
                        }
                        else
                        {
                            _didAnyColumnChange = true;
                            break;
                        }
                    }
                    // Catches additions the name scan cannot see: with A=50, B=80 replaced by
                    // A=50, B=80, C=20, every existing column matches, but the counts 3 and 2
                    // differ, so the flag is set.
                    if (value.Count != (_columns == null ? 0 : _columns.Count)) { _didAnyColumnChange = true; }
                }

                _columns = value;
            }
        }
        #endregion
        #region メソッド
        /// <summary>
        /// クローンを作成します。
        /// </summary>
        /// <returns>作成したクローン</returns>
        public override object Clone()
        {
            // The initializer writes private fields, so the setters' comparison logic does not run
            // and the flags are copied exactly.
            PopUpLayoutSettings settings = new PopUpLayoutSettings()
            {
                _popupHeight = this._popupHeight,
                _didPopUpHeightChange = this._didPopUpHeightChange,
                _popupWidth = this._popupWidth,
                _didPopUpWidthChange = this._didPopUpWidthChange,
                _didAnyColumnChange = this._didAnyColumnChange,
            };
            if (this._columns != null)
                foreach (var item in this._columns)
                {
                    // Each column is cloned on its own, null entries stay null, and a null source
                    // list gives a null list in the copy.
                    if (item == null) { settings._columns.Add(null); }
                    else { settings._columns.Add(item.Clone() as ColumnProperty); }
                }
            else
                settings._columns = null;
            return settings;
        }
        /// <summary>
        /// 変更フラグのクリア
        /// </summary>
        public void ClearDidFieldValuesChange()
        {
            // After this, the next counted change is measured against the values held at this
            // point.
            _didAnyColumnChange = false;
            _didPopUpHeightChange = false;
            _didPopUpWidthChange = false;
        }
        #endregion
    }
}
