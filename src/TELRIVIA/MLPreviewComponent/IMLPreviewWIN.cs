using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using TELRIVIA.MLPreviewComponent.Preview;


namespace TELRIVIA.MLPreviewComponent
{
    /// <summary>
    /// IMLPreviewCOMコンポーネントのインターフェースがCOM登録された際の定義です。
    /// 主にスクリプト言語を使って操作するためのインターフェースです。
    /// </summary>
    [ComVisible(true)]
    [Guid("A209F458-33CA-4C59-9751-ABF697060729")]
    public interface IMLPreviewWIN
    {
        /// <summary>
        /// PrnDataに対してレイアウトを行う場合、レイアウト設定のプロジェクトファイルを指定します。
        /// 詳しくは操作ガイドを参照してください。
        ///
        /// @return レイアウトのプロジェクトファイル
        /// @since MLPreviewCOM5.2.0.0.2
        /// </summary>
        [DispId(1)]
        string Setting { get; set; }


        /// <summary>
        /// 物理レイアウトを利用する場合、使用する物理レイアウトファイルを指定します。
        /// 詳しくは操作ガイドを参照してください。
        ///
        /// @return 物理レイアウトファイル
        /// @since MLPreviewCOM5.2.0.0.2
        /// </summary>
        [DispId(2)]
        string LayoutFile { get; set; }

        /// <summary>
        /// 使用するPrn印字データ
        /// 詳しくは操作ガイドを参照してください。
        ///
        /// @return Prnデータ
        /// @since MLPreviewCOM5.2.0.0.2
        /// </summary>
        [DispId(3)]
        string PrnData { get; set; }


        /// <summary>
        /// 印字データのタイプ指定
        /// 詳しくは操作ガイドを参照してください。
        /// TSV：タブ区切り文字
        /// CSV：カンマ区切り文字
        /// PRN：改行区切り文字
        ///
        /// @return 印字データのタイプ指定
        /// @since MLPreviewCOM5.2.0.0.2
        /// </summary>
        [DispId(4)]
        PrnDataTypes PrnDataType { get; set; }


        /// <summary>
        /// ヘッダ/フッタの表示/非表示の制御
        /// 詳しくは操作ガイドを参照してください。
        /// TRUE：表示
        /// FALSE：非表示
        ///
        /// @return ヘッダ/フッタの表示/非表示の制御
        /// @since MLPreviewCOM5.2.0.0.2
        /// </summary>
        [DispId(5)]
        bool HeaderTailSetting { get; set; }


        /// <summary>
        /// プリンター名
        /// 詳しくは操作ガイドを参照してください。
        ///
        /// @return プリンター名
        /// @since MLPreviewCOM5.2.0.0.2
        /// </summary>
        [DispId(6)]
        string PrinterCaption { get; set; }


        /// <summary>
        /// 台紙の枠線の色
        /// 詳しくは操作ガイドを参照してください。
        ///
        /// @return 台紙の枠線の色
        /// @since MLPreviewCOM5.2.0.0.2
        /// </summary>
        [DispId(10)]
        System.Drawing.Color MountColor { get; set; }



        /// <summary>
        /// 印字面枠の色
        /// 詳しくは操作ガイドを参照してください。
        ///
        /// @return 印字面枠の色
        /// @since MLPreviewCOM5.2.0.0.2
        /// </summary>
        [DispId(11)]
        System.Drawing.Color MountBorderColor { get; set; }


        /// <summary>
        /// ロールマージン線の表示/非表示の制御
        /// 詳しくは操作ガイドを参照してください。
        /// TRUE：表示
        /// FALSE：非表示
        ///
        /// @return ロールマージンの表示/非表示の制御
        /// @since MLPreviewCOM5.2.0.0.2
        /// </summary>
        [DispId(12)]
        bool PrintAreaBorder { get; set; }



        /// <summary>
        /// 表示中の印字面の高さ(ドット) 
        /// </summary>
        [DispId(17)]
        int DisplayHeight { get; }



        /// <summary>
        /// 表示中の印字面の幅(ドット) 
        /// </summary>
        [DispId(18)]
        int DisplayWidth { get; }


        //印字ページ
        /// <summary>
        /// 印字ページ
        ///
        /// @return 印字ページ
        /// @since MLPreviewCOM5.2.0.0.2
        /// </summary>
        [DispId(19)]
        int Page { get; set; }


        /// <summary>
        /// ページ数
        ///
        /// @return ページ数
        /// @since MLPreviewCOM5.2.0.0.2
        /// </summary>
        [DispId(20)]
        int PageCount { get; }


        /// <summary>
        /// 物理レイアウトの配置先を設定
        /// 詳しくは操作ガイドを参照してください。
        ///
        /// @return 物理レイアウトの配置先を設定
        /// @since MLPreviewCOM5.2.0.0.2
        /// </summary>
        [DispId(21)]
        AlignmentSettings Alignment { get; set; }


        //倍率確認
        /// <summary>
        /// 倍率確認
        ///
        /// @return 倍率確認
        /// @since MLPreviewCOM5.2.0.0.4
        /// </summary>
        [DispId(22)]
        double Zoom { get; set; }


        //レイアウト倍率優先
        /// <summary>
        /// 倍率確認
        ///
        /// @return レイアウト倍率優先/レイアウトファイル優先
        /// @since MLPreviewCOM5.2.0.0.4
        /// </summary>
        [DispId(23)]
        bool Stretch { get; set; }


        /// <summary>
        /// 画面回転
        /// 詳しくは操作ガイドを参照してください。
        ///
        /// @return 画面回転
        /// @since MLPreviewCOM5.2.0.0.16
        /// </summary>
        [DispId(24)]
        RotationSettings Rotation { get; set; }



        /// <summary>
        /// レイアウト名称
        /// </summary>
        [DispId(30)]
        string LayoutNameCaption { get; set; }



        /// <summary>
        /// 総印字枚数
        /// </summary>
        [DispId(31)]
        int TotalQtyCaption { get; set; }


        /// <summary>
        /// 税込み設定
        /// </summary>
        [DispId(32)]
        string TaxRate { get; set; }


        /// <summary>
        /// バージョン
        /// </summary>
        [DispId(33)]
        string Version { get; }


        //OutPut
        /// <summary>
        /// OutPut
        /// </summary>
        [DispId(101)]
        int Output();


        //OutPutHeader
        /// <summary>
        /// OutPutHeader
        /// </summary>
        [DispId(102)]
        int OutputHeader();


        //OutPutTail
        /// <summary>
        /// OutPutTail
        /// </summary>
        [DispId(103)]
        int OutputTail();


        //ToDataURL
        /// <summary>
        /// プレビュー画像のbase64文字列を取得(JPEG専用)
        /// OutPut/OutPutHeader/OutPutTailが成功していることが必要
        /// </summary>
        [DispId(104)]
        string ToDataURL(int Format);


        //Clear
        /// <summary>
        /// Clear
        /// </summary>
        [DispId(105)]
        void Clear();


        //Refresh
        /// <summary>
        /// Refresh
        /// </summary>
        [DispId(106)]
        void Refresh();


        //SetPrnDataField
        /// <summary>
        /// SetPrnDataField
        /// </summary>
        [DispId(107)]
        int SetPrnDataField(string Name, string Data);


        //IsColorPrinter
        /// <summary>
        /// カラーか白黒か判定
        /// </summary>
        [DispId(111)]
        bool IsColorPrinter();
    }
}
