/*
 * Base view model for a two-dimension code shape. It keeps a TwoDimensionCode data object through
 * the shapes base and offers virtual hooks that subclasses can override. GetDataByteCount measures
 * pasted data in an encoding the caller chooses. The paste check and the variable-data accessor
 * here return fixed defaults: true and an empty array.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using TELRIVIA.MLV5.Common.Design.UI.View.Shapes;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    /// <summary>
    /// 二次元コード ViewModel基底クラス
    /// </summary>
    public class TwoDimensionCodeViewModelBase : ShapesViewModelBase
    {

        /// <summary>
        /// 二次元コード基本情報を取得する
        /// </summary>
        public TELRIVIA.MLV5.Common.Design.Data.TwoDimensionCode MyData
        {
            get { return ObjectData as TELRIVIA.MLV5.Common.Design.Data.TwoDimensionCode; }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="oObjectData">二次元コード基本情報</param>
        public TwoDimensionCodeViewModelBase(TELRIVIA.MLV5.Common.Design.Data.TwoDimensionCode oObjectData)
            : base(oObjectData)
        {
        }

        /// <summary>
        /// データバイト数の取得
        /// </summary>
        /// <param name="oEncoding">エンコード</param>
        /// <returns>データバイト数</returns>
        public virtual int GetDataByteCount(System.Text.Encoding oEncoding)
        {
            int returnCount = 0;

            // Reading DataType dereferences MyData, so it relies on ObjectData being a
            // TwoDimensionCode.
            switch (MyData.DataType)
            {
                // Only pasted data is measured here; Variable and any unknown type fall through to
                // a count of 0.
                case EnumDataType.Paste:
                    string sPasteData = MyData.PasteData;

                    // Null and empty both give 0 and never reach GetByteCount, which throws on a
                    // null string.
                    if (sPasteData == null || sPasteData == string.Empty)
                    {
                        returnCount = 0;
                    }
                    else
                    {
                        // The result depends on the encoding: the two-character string "AB" counts
                        // 2 bytes in UTF-8 but 4 in UTF-16.
                        returnCount = oEncoding.GetByteCount(sPasteData);
                    }
                    break;

                case EnumDataType.Variable:
                default:
                    returnCount = 0;
                    break;
            }

            return returnCount;
        }

        /// <summary>
        /// 貼り付けデータチェック
        /// </summary>
        /// <param name="encoding">文字コード</param>
        /// <returns></returns>
        public virtual bool CheckPasteData(System.Text.Encoding encoding)
        {
            //エラーなし
            return true;
        }

        /// <summary>
        /// 可変データ(一括取り込みファイルから取得したデータ)を取得する。
        /// </summary>
        /// <param name="oEncoding"></param>
        /// <returns></returns>
        public virtual byte[] GetVariableData(System.Text.Encoding oEncoding)
        {
            // Returns an empty array rather than null, so callers can read Length without a null
            // check.
            return new byte[0];
        }
    }
}
