/*
 * Holds a cut quantity string for each input record, the multi-sheet settings and a global
 * sequence share flag, and turns a record's cut string into a cut mode and count.
 * GetSortingMarkCutType returns Printer with 0 for color printers, and for multi-sheet output
 * without per-item splitting. Otherwise it parses the record's text. CanExecuteMultipleSheetCut
 * scans every record and returns true as soon as one yields PrintNumber.
 */
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// クラス
    /// </summary>
    public class PrintPresetData
    {

        #region メンバ変数

        /// <summary>
        /// InputRecordCutQuantity
        /// </summary>
        private List<string> m_oInputRecordCutQuantity = null;

        /// <summary>
        /// MultipleSettings
        /// </summary>
        private MultipleSettings m_oMultipleSettings = null;

        /// <summary>
        /// IsGlobalSequenceShare
        /// </summary>
        private bool m_bIsGlobalSequenceShare = false;

        #endregion

        /// <summary>コンストラクタ</summary>
        public PrintPresetData(List<string> InputRecordCutQuantity, MultipleSettings MultipleSettings, bool IsGlobalSequenceShare)
        {
            m_oInputRecordCutQuantity = InputRecordCutQuantity;
            m_oMultipleSettings = MultipleSettings;
            m_bIsGlobalSequenceShare = IsGlobalSequenceShare;
        }

        /// <summary>
        /// IsGlobalSequenceShareを取得する
        /// </summary>
        public bool IsGlobalSequenceShare { get { return m_bIsGlobalSequenceShare; } }
        
        /// <summary>
        /// カット指示の情報を収集
        /// </summary>
        public void GetSortingMarkCutType(EnumDeviceType DeviceType, int InputRecordIndex, out EnumSortingMarkCutType SortingMarkCutType, out int CutQuantiry)
        {
            // The defaults are assigned first because out parameters must be set on every return
            // path, the early returns included.
            SortingMarkCutType = EnumSortingMarkCutType.Printer;
            CutQuantiry = 0;
            if (DeviceType == EnumDeviceType.ColorPrinter)
            {
                //ColorPrintの場合
                return;
            }

            // m_oMultipleSettings must not be null for any device other than a color printer,
            // because it is read without a check.
            if (m_oMultipleSettings.IsMultiple && !m_oMultipleSettings.IsSplitSheetPerItem)
            {
                //多面の場合(カットが1条件）※実験新事実として、アイテム毎多面有りから考えるとカット条件は全無視が正しいです
                return;
            }
            //多面でアイテム毎カットの場合はここにくる

            //レコードCSV情報を元に、指定条件を展開していく
            string sSortingMarkCutType = m_oInputRecordCutQuantity[InputRecordIndex];
            // InputRecordIndex must be a valid index into the list. A null entry is treated as
            // empty, which fails to parse and ends as Printer with 0.
            if (sSortingMarkCutType == null)
            {
                sSortingMarkCutType = string.Empty;
            }
            sSortingMarkCutType = sSortingMarkCutType.Trim();

            // After filtering, one leading + or - is split off, the rest is filtered again to
            // digits only, and the sign is put back. For example, "+12" ends as "+12".
            string sTempText = LibString.SpanIncluding(sSortingMarkCutType.Trim(), "0123456789+-");
            string sSign = string.Empty;
            if (sTempText.StartsWith("+") || sTempText.StartsWith("-"))
            {
                sSign = sTempText.Substring(0, 1);
                sTempText = sTempText.Substring(1);
            }
            sTempText = LibString.SpanIncluding(sTempText, "0123456789");
            StringBuilder oSb = new StringBuilder();
            oSb.Append(sSign);
            oSb.Append(sTempText);

            // レコードのカット数を取得する
            if (!int.TryParse(oSb.ToString(), out CutQuantiry))
            {
                // Parsing fails on an empty result or on overflow, such as "99999999999". That
                // gives -1, which the next test turns into Printer with 0. A negative value such
                // as "-3" ends the same way.
                CutQuantiry = -1;
            }
            if (CutQuantiry < 0)
            {
                //指定値が不正な場合
                CutQuantiry = 0;
                SortingMarkCutType = EnumSortingMarkCutType.Printer;
                return;
            }

            //レコード情報からカット数/カットしないが取得できた場合
            if (CutQuantiry == 0)
            {
                // An explicit 0 means no cut (Disable). A positive count such as 12 selects
                // PrintNumber with that count.
                SortingMarkCutType = EnumSortingMarkCutType.Disable;
            }
            else
            {
                SortingMarkCutType = EnumSortingMarkCutType.PrintNumber;
            }

        }
        
        /// <summary>
        /// 多面印刷ができる情報が設定されているか確認
        /// </summary>
        public bool CanExecuteMultipleSheetCut(EnumDeviceType DeviceType)
        {
            // The list must not be null. An empty list returns false. For a color printer the
            // result is always false, because every record then reports Printer.
            int nCount = m_oInputRecordCutQuantity.Count;
            for (int index = 0; index < nCount; index++)
            {
                EnumSortingMarkCutType nSortingMarkCutType = EnumSortingMarkCutType.Printer;
                int nCutQuantiry = 0;

                GetSortingMarkCutType(DeviceType,index,out nSortingMarkCutType,out nCutQuantiry);

                if (nSortingMarkCutType == EnumSortingMarkCutType.PrintNumber)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
