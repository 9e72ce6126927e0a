/*
 * WPF-side contract for the preview component that matches the COM-visible IMLPreviewWIN member
 * for member, but without dispatch IDs. It uses System.Windows.Media.Color for the two frame
 * colors and double for the display height and width, where the COM interface uses
 * System.Drawing.Color and int. As its comment states, ToDataURL needs an earlier successful call
 * to Output, OutputHeader or OutputTail.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using TELRIVIA.MLPreviewComponent.Preview;

namespace TELRIVIA.MLPreviewComponent
{
    /// <summary>
    /// The three output methods and SetPrnDataField return an int status; this contract itself
    /// gives those numbers no meaning, so callers depend on the implementing class.
    /// </summary>
    public interface IMLPreviewWPF
    {
        //プロジット
        string Setting { get; set; }


        //物理レイアウト
        string LayoutFile { get; set; }


        //印字データ
        string PrnData { get; set; }


        //印字データ
        PrnDataTypes PrnDataType { get; set; }


        //ヘッダ/フッタの表示/非表示の制御
        bool HeaderTailSetting { get; set; }


        //プリンター名
        string PrinterCaption { get; set; }


        //台紙の枠線の色
        System.Windows.Media.Color MountColor { get; set; }



        //印字面枠の色
        System.Windows.Media.Color MountBorderColor { get; set; }


        //ロールマージンの表示/非表示の制御
        bool PrintAreaBorder { get; set; }



        //高さ
        double DisplayHeight { get; }



        //幅
        double DisplayWidth { get; }


        //印字ページ
        int Page { get; set; }


        //ページ数
        int PageCount { get; }


        //物理レイアウトの配置先を設定
        AlignmentSettings Alignment { get; set; }


        //倍率確認
        double Zoom { get; set; }


        //倍率確認
        bool Stretch { get; set; }


        //回転
        RotationSettings Rotation { get; set; }


        //レイアウト名称
        string LayoutNameCaption { get; set; }


        //総印字枚数
        int TotalQtyCaption { get; set; }


        //税込み設定
        string TaxRate { get; set; }


        //バージョン
        string Version { get; }


        //OutPut
        int Output();


        //OutPutHeader
        int OutputHeader();


        //OutPutTail
        int OutputTail();


        //ToDataURL
        //プレビュー画像のbase64文字列を取得(JPEG専用)OutPut/OutPutHeader/OutPutTailが成功していることが必要
        string ToDataURL(int Format);


        //Clear
        void Clear();


        //Refresh
        void Refresh();


        //SetPrnDataField
        int SetPrnDataField(string Name, string Data);


        //IsColorPrinter
        //カラーか白黒か判定
        bool IsColorPrinter();
    }
}
