/*
 * Holds a collection of ODBC field mappings, each pairing a table field number with a field name.
 * Besides element-wise cloning, it builds the standard list of field numbers and looks items up by
 * field number or by table cell. The cell lookup converts the cell letter to the matching Value
 * field number and then reuses the field-number lookup, so cells A to J resolve to ValueA to
 * ValueJ.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Table.Data
{
    [Serializable]
    public class ArrayOfOdbcFieldItem : MLDataCollectionBase<OdbcFieldItem>
    {
        #region 実装 [ICloneable] - メソッド - Clone

        /// <summary>
        /// <para>ICloneableの実装</para>
        /// </summary>
        /// <returns>クローン</returns>
        /// <history>
        /// <para>(1) 2010.08.19 : 実装 [ICloneable]</para>
        /// <para>　　新規作成</para>
        /// </history>
        public override object Clone()
        {
            ArrayOfOdbcFieldItem clone = new ArrayOfOdbcFieldItem();
            foreach (OdbcFieldItem item in this)
            {
                clone.Add(item.Clone() as OdbcFieldItem);
            }
            return clone;
        }
        #endregion

		#region メソッド - 公開 - テーブルフィールド番号リストアイテムの生成
		
		/// <summary>
		/// <para>テーブルフィールド番号リストアイテムの生成</para>
		/// </summary>
		/// <returns>テーブルフィールド番号リストアイテム</returns>
		/// <history>
		/// <para>(1) 2010.03.05 : [連携動作] - OdbcSettingsDlgの列選択連携で違うテーブル</para>
		/// </history>
		public static ArrayOfOdbcFieldItem CreateItemsOfTableFieldNumbers()
		{
			// Builds twelve items in a fixed order: the conversion value and conversion range
			// first, then ValueA through ValueJ. Only Number is set on each, so every other member
			// keeps whatever default OdbcFieldItem gives it.
			return new ArrayOfOdbcFieldItem { 
                new OdbcFieldItem(){ Number = EnumTableFieldNumber.ConversionValue },

                new OdbcFieldItem(){ Number = EnumTableFieldNumber.ConversionRange },

                new OdbcFieldItem(){ Number = EnumTableFieldNumber.ValueA },

                new OdbcFieldItem(){ Number = EnumTableFieldNumber.ValueB },

                new OdbcFieldItem(){ Number = EnumTableFieldNumber.ValueC },

                new OdbcFieldItem(){ Number = EnumTableFieldNumber.ValueD },

                new OdbcFieldItem(){ Number = EnumTableFieldNumber.ValueE },

                new OdbcFieldItem(){ Number = EnumTableFieldNumber.ValueF },

                new OdbcFieldItem(){ Number = EnumTableFieldNumber.ValueG },

                new OdbcFieldItem(){ Number = EnumTableFieldNumber.ValueH },

                new OdbcFieldItem(){ Number = EnumTableFieldNumber.ValueI },

                new OdbcFieldItem(){ Number = EnumTableFieldNumber.ValueJ }
            };
		}

		/// <summary>
		/// <para>テーブルフィールド番号リストアイテムの取得</para>
		/// </summary>
		/// <param name="eTableFieldNumber">テーブルフィールド番号リストアイテム</param>
		/// <returns>テーブルフィールド番号リストアイテム</returns>
		/// <history>
		/// <para>(1) 2010.03.05 : [連携動作] - OdbcSettingsDlgの列選択連携で違うテーブル</para>
		/// </history>
		public OdbcFieldItem GetFieldItem(EnumTableFieldNumber eTableFieldNumber)
		{
			// Returns the first item whose Number equals the argument, or null when the list has
			// no such entry, for example when the collection is empty.
			return this.Where(oItem => oItem.Number.Equals(eTableFieldNumber)).FirstOrDefault();
		}

        public OdbcFieldItem GetFieldItem(EnumTableCell eTableCell)
        {
            // ValueA is the fallback: any cell value not listed in the switch below resolves to
            // the ValueA item instead of to null.
            EnumTableFieldNumber eTemp = EnumTableFieldNumber.ValueA;
            switch (eTableCell)
            {
                case EnumTableCell.A:
                    eTemp = EnumTableFieldNumber.ValueA;
                    break;
                case EnumTableCell.B:
                    eTemp = EnumTableFieldNumber.ValueB;
                    break;
                case EnumTableCell.C:
                    eTemp = EnumTableFieldNumber.ValueC;
                    break;
                case EnumTableCell.D:
                    eTemp = EnumTableFieldNumber.ValueD;
                    break;
                case EnumTableCell.E:
                    eTemp = EnumTableFieldNumber.ValueE;
                    break;
                case EnumTableCell.F:
                    eTemp = EnumTableFieldNumber.ValueF;
                    break;
                case EnumTableCell.G:
                    eTemp = EnumTableFieldNumber.ValueG;
                    break;
                case EnumTableCell.H:
                    eTemp = EnumTableFieldNumber.ValueH;
                    break;
                case EnumTableCell.I:
                    eTemp = EnumTableFieldNumber.ValueI;
                    break;
                case EnumTableCell.J:
                    eTemp = EnumTableFieldNumber.ValueJ;
                    break;
            }
            // Example: EnumTableCell.C maps to ValueC, and the result is whatever the field-number
            // lookup finds for ValueC, or null if that item is absent.
            return this.GetFieldItem(eTemp);
        }
		#endregion
	}
}
