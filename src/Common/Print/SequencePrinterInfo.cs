/*
 * Bundles what is needed for one printer-counter sequence variable. It holds the variable's number
 * and reference area, the counter's digit count, the uncounted digits to its right and the printer
 * sequence settings. Values are set only in the constructor, because every property has a private
 * setter.
 */
using TELRIVIA.MLV5.Common.Variable.Data;
using EnumVariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// プリンター連番（プリンターのカウンターで採番する連番変数）の情報
    /// </summary>
    public class SequencePrinterInfo
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="oItemNumber">連番変数の番号</param>
        /// <param name="eReference">連番変数の参照区分</param>
        /// <param name="nValidateLength">カウンターの桁数（連番変数の長さ）</param>
        /// <param name="nInValidateLength">カウンターの右側の、カウントしない桁数</param>
        /// <param name="oSettings">プリンター連番設定</param>
        public SequencePrinterInfo(VariableNumber oItemNumber, EnumVariableReference eReference, int nValidateLength, int nInValidateLength, SequencePrinterSettings oSettings)
        {
            // The arguments are stored as given, without range or null checks. Callers must supply
            // consistent lengths, such as a non-negative InValidateLength.
            this.ItemNumber = oItemNumber;
            this.Reference = eReference;
            this.ValidateLength = nValidateLength;
            this.InValidateLength = nInValidateLength;
            this.Settings = oSettings;
        }

        /// <summary>
        /// 連番変数の番号
        /// </summary>
        public VariableNumber ItemNumber { get; private set; }

        /// <summary>
        /// 連番変数の参照区分
        /// </summary>
        public EnumVariableReference Reference { get; private set; }

        /// <summary>
        /// カウンターの桁数
        /// </summary>
        public int ValidateLength { get; private set; }

        /// <summary>
        /// カウンターの右側の、カウントしない桁数
        /// </summary>
        public int InValidateLength { get; private set; }

        /// <summary>
        /// プリンター連番設定
        /// </summary>
        public SequencePrinterSettings Settings { get; private set; }
    }
}
