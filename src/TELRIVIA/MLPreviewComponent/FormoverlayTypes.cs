using System.Runtime.InteropServices;
namespace TELRIVIA.MLPreviewComponent
{
    /// <summary>
    /// ヘッダ、フッタオーバーレイ設定
    /// 
    /// SetPrnDataField()にてPrnDataを作成後の処理を設定します。    
    /// 
    /// @since 5.2.0.0.16
    /// </summary>
    [ComVisible(true)]
    public enum FormoverlayTypes
    {
        //None
        /// <summary>
        /// ヘッダ、フッタのオーバーレイを行わない
        /// </summary>
        None,


        //Save
        /// <summary>
        /// [単体で使用時]指定されたファイルにPrnDataを保存、[複数使用時]保存のみでオーバーレイを行わない
        /// </summary>
        Save,


        //Load
        /// <summary>
        /// PrnDataへ指定されたファイルをオーバーレイする
        /// </summary>
        Load,

        //Auto
        /// <summary>
        /// [単体使用時]PrnDataへ指定されたファイルをオーバーレイしSaveつきタグファイルを出力、[複数使用時]PrnDataへ指定されたファイルをオーバーレイしSaveタグなしファイルを出力
        /// </summary>
        Auto,
    };
}
