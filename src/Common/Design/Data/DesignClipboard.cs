/*
 * Captures a printer model together with copies of design objects so they can be pasted later. It
 * can also hold group definitions and the objects that were selected when those groups were
 * defined. Each array is cloned once, at construction. The read-only properties return those
 * stored clones rather than fresh copies, so a caller that changes them changes the clipboard
 * contents. The two-argument constructor leaves both group members null.
 */
using TELRIVIA.MLV5.Common.Variable;

namespace TELRIVIA.MLV5.Common.Design.Data
{
   /// <summary>
    /// プリンタモデルとデザインオブジェクトを保持するクラスです。
    /// </summary>
    [System.Serializable]
    public class DesignClipboard
    {
        #region メンバ変数

        /// <summary>
        /// プリンタモデルを示す文字列。
        /// </summary>
        private string m_sPrinterModel;

		/// <summary>
		/// デザインオブジェクトの配列。
		/// </summary>
		private ArrayOfDesignObject m_oDesignObjects;

        /// <summary>
        /// グループ化情報
        /// </summary>
        private ArrayOfDesignGroup m_oDesignGroups;

        /// <summary>
        /// グループに定義当時に選択されていたデザインオブジェクトの配列
        /// </summary>
        private ArrayOfDesignObject m_oGroupingDesignObjects;
        #endregion

        #region コンストラクタ

        /// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="sPrinterModel">プリンタモデル</param>
		/// <param name="oDesignObjects">デザインオブジェクトの配列</param>
		public DesignClipboard(string sPrinterModel, ArrayOfDesignObject oDesignObjects)
		{
			m_sPrinterModel = sPrinterModel;
			// oDesignObjects must not be null, because Clone is called on it. The clone is cast
			// with as, so a clone of any other type would be stored as null.
			m_oDesignObjects = oDesignObjects.Clone() as ArrayOfDesignObject;
		}

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="sPrinterModel">プリンタモデル</param>
        /// <param name="oDesignObjects">デザインオブジェクトの配列</param>
        /// <param name="oDesignGroups">グループオブジェクトの配列</param>
        /// <param name="oGroupingDesignObjects">グループを表示していたデザインオブジェクトの配列</param>
        public DesignClipboard(string sPrinterModel, ArrayOfDesignObject oDesignObjects, ArrayOfDesignGroup oDesignGroups, ArrayOfDesignObject oGroupingDesignObjects)
        {
            m_sPrinterModel = sPrinterModel;
            m_oDesignObjects = oDesignObjects.Clone() as ArrayOfDesignObject;
            // Group data is optional. A null argument leaves the matching member null, so readers
            // of DesignGroups and GroupingDesignObjects must allow for null.
            if (oDesignGroups != null)
            {
                m_oDesignGroups = oDesignGroups.Clone() as ArrayOfDesignGroup;
            }
            if (oGroupingDesignObjects != null)
            {
                m_oGroupingDesignObjects = oGroupingDesignObjects.Clone() as ArrayOfDesignObject;
            }
        }

		#endregion

		#region パブリックプロパティ

		/// <summary>
		/// プリンタモデルを示す文字列を取得します。
		/// </summary>
		public string PrinterModel
		{
			get
			{
				return m_sPrinterModel;
			}
		}

		/// <summary>
		/// デザインオブジェクトの配列を取得します。
		/// </summary>
		public ArrayOfDesignObject DesignObjects
		{
			get
			{
				return m_oDesignObjects;
			}
		}
        
        /// <summary>
        /// グループオブジェクトを取得します
        /// </summary>
        public ArrayOfDesignGroup DesignGroups
        {
            get
            {
                return m_oDesignGroups;
            }
        }

        /// <summary>
        /// グループを表示していたデザインオブジェクトの配列を取得します。
        /// </summary>
        public ArrayOfDesignObject GroupingDesignObjects
        {
            get
            {
                return m_oGroupingDesignObjects;
            }
        }

		#endregion

    }
}
