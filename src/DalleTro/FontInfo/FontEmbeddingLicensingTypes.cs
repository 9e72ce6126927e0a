using System;

namespace DalleTro.FontInfo
{
    /// <summary>
    ///フォント埋め込み許諾
    /// </summary>
    [Flags]
    public enum FontEmbeddingLicensingTypes
    {
        /// <summary>
        /// インストール可能
        /// </summary>
        Installable = 0x00000000,
        /// <summary>
        /// 制限付属
        /// </summary>
        RestrictedLicense = 0x00000002,
        /// <summary>
        /// プレビュー＆印刷
        /// </summary>
        PreviewPrint = 0x00000004,
        /// <summary>
        /// 編集可能
        /// </summary>
        Editable = 0x00000008,
        /// <summary>
        /// サブセットオフ
        /// </summary>
        NoSubsetting = 0x00000100,
        /// <summary>
        /// システム以外への埋め込み不可
        /// </summary>
        BitmapEnbeddingOnly = 0x00000200,
    }
}
