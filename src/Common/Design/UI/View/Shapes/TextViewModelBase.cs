/*
 * Wraps a Text design object as a shape view model and exposes virtual validation hooks for it.
 * TryParseDisplayData returns preview text only outside edit mode. Each check method here returns
 * a fixed result with empty error text, so a derived view model overrides the checks that apply to
 * it.
 */
using System.Windows;
using TELRIVIA.MLV5.Common.Design.Data;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    /// <summary>
    /// 文字の画面間制御基底クラス
    /// </summary>
    public class TextViewModelBase : ShapesViewModelBase
    {
        #region プロパティ

        /// <summary>
        /// オブジェクトデータ
        /// </summary>
        public Design.Data.Text MyData
        {
            // Uses an as cast, so the result is null rather than an exception when ObjectData
            // holds some other type.
            get { return (this.ObjectData as Design.Data.Text); }
        }

        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TextViewModelBase(Design.Data.Text oObjectData) : base(oObjectData)
        { }
        #endregion

        #region 文字の変更チェック
        #region パーサー関連
        /// <summary>
        /// パーサーで解析した文字列を取得
        /// </summary>
        /// <returns></returns>
        public virtual bool TryParseDisplayData(out string sData, out string sError)
        {
            // Both out values are set first so every return path leaves them initialized; this
            // base version never fills sError.
            sData = string.Empty;
            sError = string.Empty;
            // In edit mode the method fails with no data. Outside it the method succeeds even when
            // CanPreview is false, and sData then stays empty.
            if (!this.IsEditMode)
            {
                if (this.MyData.CanPreview)
                {
                    sData = this.MyData.GetPreviewDataText(true);
                }
                return true;
            }
            return false;
        }
        #endregion

        #region 印字カウンター
        /// <summary>
        /// 変数・シーケンシャル印字カウンターの確認、カウンター名と設定値の確認
        /// シーケンシャルがレイアウトにあるか
        /// </summary>
        /// <returns></returns>
        public virtual bool CheckPrinterCounter(out string sError)
        {
            sError = string.Empty;
            // Base default: false with no error text; overrides supply the real counter check.
            return false;
        }

        /// <summary>
        /// データタグとして「変数」を使用したかをチェック
        /// </summary>
        /// <param name="sError"></param>
        /// <returns></returns>
        public virtual bool CheckVariableAsDataTag(out string sError)
        {
            sError = string.Empty;
            // Same fixed false-and-empty default as the other data tag checks.
            return false;
        }
        #endregion

        /// <summary>
        /// データタグとして「バーコード文字情報」を使用されているかをチェック
        /// </summary>
        /// <param name="sError"></param>
        /// <returns></returns>
        public virtual bool CheckCdWithDataTag(out string sError)
        {
            sError = string.Empty;
            return false;
        }

        /// <summary>
        /// データタグとして「フォント幅」を使用したかをチェック
        /// </summary>
        /// <param name="sError"></param>
        /// <returns></returns>
        public virtual bool CheckFontWidthDataTag(out string sError)
        {
            sError = string.Empty;
            return false;
        }

        /// <summary>
        /// 文字列の修飾子にシリアルインデックスを使用されているか確認
        /// シリアルインデックスが有効かどうかを確認
        /// </summary>
        /// <param name="sError"></param>
        /// <returns></returns>
        public virtual bool CheckDisableMLPROCompatibility(out string sError)
        {
            sError = string.Empty;
            // Unlike the other checks, this base default returns true.
            return true;
        }
        #endregion
    }
}
