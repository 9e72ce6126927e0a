/*
 * Defines the output kinds and the preset modes for darkness, speed and form overlay, along with
 * MLComponentPrintInfo, which turns raw preset values passed to its constructor into typed
 * properties for one print job. The constructor maps an int print type to an output kind, reads
 * the darkness and speed strings (empty for none, "S" to follow the layout, anything else as
 * explicit values), picks a form overlay mode, cuts a layout path down to its file name and parses
 * a comma-separated tax rate list into a fixed 20-slot array. GetUserTax reads that array back by
 * index. Result starts at 0, and CommandInfos starts as an empty list.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

using TELRIVIA.MLV5.Common.App.Data;


namespace TELRIVIA.MLV5.Common.Print
{
    #region フラグ群

    /// <summary>
    /// 出力指示種別
    /// </summary>
    public enum MLComponentOutputTypes
    {
        /// <summary>
        /// レイアウトファイル　先頭ヘッダー
        /// </summary>
        Head = 1,
        /// <summary>
        /// レイアウトファイル　レイアウトファイル
        /// </summary>
        Layout = 0,
        /// <summary>
        /// レイアウトファイル　末尾テール
        /// </summary>
        Tail = 2
        ,
    }

    /// <summary>
    /// プリセット情報　濃度指示種別
    /// </summary>
    public enum MLComponentDarknessTypes
    {
        /// <summary>
        /// プリセットアイテムの濃度リンク
        /// </summary>
        Layout,
        /// <summary>
        /// LBLファイルの濃度、濃度範囲
        /// </summary>
        Component,
        /// <summary>
        /// 濃度指定無し
        /// </summary>
        None,

    }

    /// <summary>
    /// プリセット情報　速度指示種別
    /// </summary>
    public enum MLComponentSpeedTypes
    {
        /// <summary>
        /// プリセットアイテムの速度リンク
        /// </summary>
        Layout,
        /// <summary>
        /// LBLファイルの速度
        /// </summary>
        Component,
        /// <summary>
        /// 速度指定無し
        /// </summary>
        None,
    }

    /// <summary>
    /// プリセット情報　用紙抑止指示の有無
    /// </summary>
    public enum MLComponentFormoverlayTypes
    {
        /// <summary>
        /// 用紙抑止無しコマンドを設定する
        /// </summary>
        None = -1,
        
        /// <summary>
        /// 用紙抑止消去コマンドを設定する
        /// </summary>
        Save = 0,

        /// <summary>
        /// 用紙抑止保存コマンドを設定する
        /// </summary>
        Load,


        /// <summary>
        ///自動判定
        /// </summary>
        Auto,
    }

    #endregion

    #region 出力指示情報

    /// <summary>
    /// 出力指示情報
    /// </summary>
    public class MLComponentPrintInfo
    {

        /// <summary>
        /// Each of the 20 slots holds either -1, meaning no rate, or a rate from 0 to 99.9 with at
        /// most one decimal place. Only the constructor writes the slots, and only GetUserTax reads
        /// them.
        /// </summary>
        decimal[]       m_nTaxRate;

        #region コンストラクタ※出力中に変更する内容になるので、通常はProperty取得をする事！

        /// <summary>
        /// 出力指示情報
        /// </summary>
        /// <param name="nPrintType">レイアウトファイルの出力種別、サイズ=4</param>
        /// <param name="nStatusID">印刷ジョブ番号</param>
        /// <param name="sJobName">印刷ジョブ名*キャプション文言機能が調整されるまではNG</param>
        /// <param name="sDarkness">濃度調整の指定種別</param>
        /// <param name="sSpeed">印刷速度の指定種別</param>
        /// <param name="nOffsetX">水平オフセットの指定値</param>
        /// <param name="nOffsetY">垂直オフセットの指定値</param>
        /// <param name="nMultiCut">印刷アイテムの裁断枚数</param>
        /// <param name="bSortMark">ソーティングマークの印刷指示</param>
        /// <param name="bEjectCut">カット時イジェクトの指示</param>
        /// <param name="bHeaderTailSetting">ヘッダーテール印刷指示</param>
        /// <param name="nFormoverlay">サプレス（用紙抑止）指定値</param>
        /// <param name="sLayoutNameCaption">レイアウトファイルの名称*キャプション文言機能が調整されるまではNG</param>
        /// <param name="nTotalQtyCaption">印刷総枚数*キャプション文言機能が調整されるまではNG</param>
        /// <param name="sTaxRate">外税値のパラメータ。「*」はプリセットの初期値を使用、「10」は10%を使用</param>
        /// <param name="nOutCut">優先するアイテムの枚数計数値</param>
        /// <param name="oCommonSettings">印刷連動を設定した値</param>
        /// <param name="sPortType">ポート種別</param>
        /// <param name="bCanAlternativeFont">代替フォントを使用するか</param>
        /// <param name="bIsFileForwardCompatibleError">プリセットファイル内の未来バージョンのファイルが無視されたか</param>
        /// <param name="oGlobalHeadTailFileInfos">プリセットより取得した、ヘッダー・テール変数フィールドのデータ参照先</param>
        /// <param name="oGlobalTableFileInfos">プリセットより取得した、テーブル変数フィールドのデータ参照先</param>
        /// <param name="oGlobalCheckTableFileInfos">プリセットより取得した、チェック用テーブル変数フィールドのデータ参照先</param>
        /// <param name="bIsGraphicCommandConvert">Www用添付線画情報にグラフィックコマンドをC文字して埋め込みます。</param>
        public MLComponentPrintInfo(int nPrintType, int nStatusID, string sJobName, string sDarkness, string sSpeed, double nOffsetX, double nOffsetY, int nMultiCut,bool bSortMark,bool bEjectCut,bool bHeaderTailSetting,int nFormoverlay,
                                                  string sLayoutNameCaption, int nTotalQtyCaption, string sTaxRate, int nOutCut, CommonSettings oCommonSettings, string sPortType, bool bCanAlternativeFont, bool bIsFileForwardCompatibleError, bool bIsGraphicCommandConvert,
                                                  ArrayOfMLFileInfo oGlobalHeadTailFileInfos, ArrayOfMLFileInfo oGlobalTableFileInfos, ArrayOfMLFileInfo oGlobalCheckTableFileInfos)
        {

            // sAnalyzeArray is used twice: first for the darkness parts and later for the tax
            // entries.
            string[]    sAnalyzeArray = null;
            string[]    sAnalyzeArray2 = null;
            string      sTmpTaxRate = string.Empty;
            int         nStart =0;
            decimal     nAnalyzeTaxRate;



            //レイアウトファイルの種別
            switch (nPrintType)
            {
                // Any value other than 1 or 2, including negative numbers, falls to Layout through
                // the shared default label. The numbers line up with the enum values, so Head=1
                // and Tail=2 map straight across.
                case 0:
                default:
                    PrintType = MLComponentOutputTypes.Layout;
                    break;
                case 1:
                    PrintType = MLComponentOutputTypes.Head;
                    break;
                case 2:
                    PrintType = MLComponentOutputTypes.Tail;
                    break;

            }
            
            //印刷ジョブ番号
            StatusID = nStatusID;

            //印刷ジョブ名
            JobName = sJobName;

            //プリセットより濃度指示を取得
            //プリセット設定が空現の場合はプリセット濃度オフ
            //プリセット設定が「S」の場合はプリセット設定紐づき
            //プリセット設定がその他の場合は、[,]カンマ分割条件下、[2n+1]を濃度、[2n+2]濃度範囲として設定
            //※継子受けの条件を超えるかは未定、あくまでもロジック上で取得した場合の動作保証
            if (string.IsNullOrEmpty(sDarkness))
            {

                // In the None case, and in the Layout case below, DraknessLevel and DraknessRange
                // are never assigned and stay null, so readers must not expect an empty string
                // there.
                DarknessType = MLComponentDarknessTypes.None;

            }
            else if (sDarkness == "S")
            {

                DarknessType = MLComponentDarknessTypes.Layout;

            }
            else
            {

                DarknessType = MLComponentDarknessTypes.Component;
                // Only the first two comma parts are used. For example, "5,2,9" gives a level of
                // "5" and a range of "2", and the "9" is ignored. Split always returns at least
                // one element, so the level is always set. An input of "5" alone leaves the range
                // as an empty string.
                sAnalyzeArray = sDarkness.Split(',');

                DraknessLevel = (sAnalyzeArray.Length >= 1) ? sAnalyzeArray[0] : string.Empty;
                DraknessRange = (sAnalyzeArray.Length >= 2) ? sAnalyzeArray[1] : string.Empty;

            }

            //プリセットより速度指示を取得
            //プリセット設定が空現の場合はプリセット速度オフ
            //プリセット設定が「S」の場合はプリセット設定紐づき
            //プリセット設定がその他の場合は、プリセット設定 を速度として認識
            //※継子受けの前提が変更される場合は再設計の可能性あり
            if (string.IsNullOrEmpty(sSpeed))
            {

                SpeedType = MLComponentSpeedTypes.None;

            }
            else if (sSpeed == "S")
            {

                SpeedType = MLComponentSpeedTypes.Layout;

            }
            else
            {

                SpeedType = MLComponentSpeedTypes.Component;
                // The raw string is stored without trimming or numeric checks, so " 3" stays " 3".
                // In the None and Layout cases SpeedValue stays null.
                SpeedValue = sSpeed;

            }

            //プリセットより印刷オフセットの水平、垂直取得
            OffsetX = nOffsetX;
            OffsetY = nOffsetY;

            //プリセットより印刷アイテムの多面枚数取得
            MultiCut = nMultiCut;

            //プリセットよりソーティングマークの印刷有無取得
            SortMark = bSortMark;

            //プリセットよりイジェクトの指定有無指定を取得
            EjectCut = bEjectCut;

            //プリセットよりヘッダーテールの印刷有無を取得
            HeaderTailSetting = bHeaderTailSetting;

            //プリセットよりサプレス設定取得
            if (PrintType != MLComponentOutputTypes.Layout)
            {

                // Head and tail files use no form overlay.
                FormoverlayType = MLComponentFormoverlayTypes.None;

            }
            else if (nFormoverlay == 1)
            {

                // The parameter values are one higher than the enum values: 1 gives Save (0), 2
                // gives Load (1), 3 gives Auto (2), and any other number gives None (-1).
                FormoverlayType = MLComponentFormoverlayTypes.Save;

            }
            else if (nFormoverlay == 2)
            {

                FormoverlayType = MLComponentFormoverlayTypes.Load;
            
            }
            else if (nFormoverlay == 3)
            {

                FormoverlayType = MLComponentFormoverlayTypes.Auto;

            }
            else
            {

                FormoverlayType = MLComponentFormoverlayTypes.None;

            }


            //レイアウトファイルの名前名称取得※レイアウトファイルパスである想定で、取得に失敗したら直渡しを行う
            if(!string.IsNullOrEmpty(sLayoutNameCaption))
            {
                try
                {
                    // Only the file name without its extension is kept, so a value such as
                    // "forms\\invoice.xml" becomes "invoice". If the path call rejects the text
                    // with ArgumentException, which .NET Framework does for invalid path
                    // characters, the raw text is used instead.
                    LayoutNameCaption = System.IO.Path.GetFileNameWithoutExtension(sLayoutNameCaption);
                }
                catch(ArgumentException)
                {
                    LayoutNameCaption = sLayoutNameCaption;
                }
            }
            else
            {
                LayoutNameCaption = string.Empty;
            }

            //印刷総枚数取得
            TotalQtyCaption = nTotalQtyCaption;

            //TAX取得・補正（ここで前後の無い文字列ベースで別名配列に格納＝string型は前つめです！）
            m_nTaxRate = new decimal[20];

            //TAXの配列情報をデータ無しを表す-1で初期化する
            for(int i=0;i<m_nTaxRate.Length;i++)
            {
                // Filling every slot with -1 first means that any slot without a valid entry later
                // reads as missing in GetUserTax.
                m_nTaxRate[i] = -1M;
            }

            if (!string.IsNullOrEmpty(sTaxRate))
            {

                // Entry i of the comma list fills slot i. For example, "8,10" fills slot 0 with 8
                // and slot 1 with 10, and leaves the rest at -1. Entries beyond the twentieth are
                // ignored.
                sAnalyzeArray = sTaxRate.Split(',');

                //プリセット毎に繰り返し
                for (int i = 0; i < m_nTaxRate.Length; i++)
                {

                    //将来分割数が1を超えた際のコードです。
                    if ((i < sAnalyzeArray.Length))
                    {

                    // An empty entry, as in "8,,10", leaves its slot at -1 and does not shift the
                    // later entries.
                    sTmpTaxRate = sAnalyzeArray[i];

                        if(!string.IsNullOrEmpty(sTmpTaxRate))
                        {

                            //Investigate範囲の数値、小数第一位以下の文字列を抽出
                            sTmpTaxRate = TELRIVIA.MLV5.LibString.SpanIncluding(sTmpTaxRate, "0123456789.");
                            

                            // When filtering to digits and dots leaves nothing, as with "*" or a
                            // word, the slot stays -1.
                            if(!string.IsNullOrEmpty(sTmpTaxRate))
                            {

                                // Only the first dot is located. The value passes on when it has
                                // no dot, or at most one character after that dot. For example,
                                // "12.5" and "12." pass, while "12.55" and "1.2.3" are rejected
                                // and leave the slot at -1.
                                nStart = sTmpTaxRate.IndexOf(".");

                                //小数点以降が文字列の少なくとも1桁目から存在する（または小数点がのこの一）場合
                                //nStart == -1 は"111"などの小数点なし数値
                                //小数が3桁以上で1桁以上の場合は無視される
                                if ((nStart <= -1) || ((sTmpTaxRate.Length - (nStart + 1)) <= 1))
                                {

                                    //抽出数値をdecimal型で取得
                                    if (decimal.TryParse(sTmpTaxRate, out nAnalyzeTaxRate))
                                    {

                                        //decimal型の小数点第1位を抽出（切捨て）※toStringでは10による圧迫を使用
                                        nAnalyzeTaxRate = Math.Floor(nAnalyzeTaxRate * 10) / 10;

                                        //pick-upした数値が許容範囲内の場合のみ登録
                                        if ((nAnalyzeTaxRate >= 0.0M) && (nAnalyzeTaxRate <= 99.9M))
                                        {
                                            // After the one-decimal check, the floor step leaves
                                            // the value unchanged. A value such as "12.5" becomes
                                            // 12.5. Values above 99.9, such as "100", fail the
                                            // range test and keep the slot at -1.
                                            m_nTaxRate[i] = nAnalyzeTaxRate;
                                        }
                                    }

                                }
                            }



                        }
                    }
                    else
                    {
                        // The loop stops at the first slot past the end of the entries, because
                        // all later slots would also have no entry.
                        break;//値が無い場合はbreakして終了する

                    }
                    
                }
            }

            //優先指定のカウント　＝　1以上でのカウント対象、「0」なしを認めない！（アイテム毎優先機能・カットと一緒設定時のみ有効）
            OutCut = nOutCut;


            //共通設定連動機能の取得
            CommonSettings = oCommonSettings;


            //ポート種別情報（Lpt,COM,USB,LAN）取得
            PortType = sPortType;

            //代替フォントの採用を行うか取得
            CanAlternativeFont = bCanAlternativeFont;

            //未来バージョン考慮済みのエラーフラグ付きのプリセットファイルを読み込んだか
            IsFileForwardCompatibleError = bIsFileForwardCompatibleError;

            // The remaining arguments are stored as given, without checks. Result and CommandInfos
            // are then set to fixed start values.
            IsGraphicCommandConvert = bIsGraphicCommandConvert;

            //ヘッダー・テールのテーブル参照値を参照
            GlobalHeadTailFileInfos = oGlobalHeadTailFileInfos;

            //変数フィールドのテーブル参照値を参照
            GlobalTableFileInfos = oGlobalTableFileInfos;

            //変数フィールドのチェックデゴジット用のテーブル参照値を参照
            GlobalCheckTableFileInfos = oGlobalCheckTableFileInfos;


            //出力結果を初期化
            Result = 0;

            //レイアウトファイルのパースコマンド保持
            CommandInfos = new List<MLComponentCommandInfo>();
        }

        #endregion

        #region 取得用Property

        /// <summary>
        /// 出力指示種別　取得、印刷で設定は無いので取得専用
        /// </summary>
        public MLComponentOutputTypes PrintType { get; set; }

        /// <summary>
        /// 印刷ジョブID
        /// </summary>
        public int StatusID { get; set; }

        /// <summary>
        /// 印刷ジョブ名
        /// </summary>
        public string JobName { get; set; }

        /// <summary>
        /// 印刷濃度種別を取得する
        /// </summary>
        public MLComponentDarknessTypes DarknessType { get; set; }

        /// <summary>
        /// 印刷濃度を取得する
        /// </summary>
        public string DraknessLevel { get; set; }

        /// <summary>
        /// 印刷濃度範囲を取得する
        /// </summary>
        public string DraknessRange { get; set; }

        /// <summary>
        /// 印刷速度種別を取得する
        /// </summary>
        public MLComponentSpeedTypes SpeedType { get; set; }

        /// <summary>
        /// 印刷速度を取得する
        /// </summary>
        public string SpeedValue { get; set; }

        /// <summary>
        /// 印刷オフセット（水平）
        /// </summary>
        public double OffsetX { get; set; }

        /// <summary>
        /// 印刷オフセット（垂直）
        /// </summary>
        public double OffsetY { get; set; }

        /// <summary>
        /// 印刷アイテムの多面枚数
        /// </summary>
        public int MultiCut { get; set; }

        /// <summary>
        /// ソーティングマークの印刷有無
        /// </summary>
        public bool SortMark { get; set; }

        /// <summary>
        /// カット前のイジェクトの有無
        /// </summary>
        public bool EjectCut { get; set; }

        /// <summary>
        /// ヘッダーテールの印刷有無
        /// </summary>
        public bool HeaderTailSetting { get; set; }

        /// <summary>
        /// 用紙抑止（サプレス）設定
        /// </summary>
        public MLComponentFormoverlayTypes FormoverlayType { get; set; }

        /// <summary>
        /// レイアウトファイル名（パス含まず）
        /// </summary>
        public string LayoutNameCaption  { get; set; }

        /// <summary>
        /// 印刷総数
        /// </summary>
        public int TotalQtyCaption { get; set; }

        /// <summary>
        /// 優先するアイテムの枚数計数値
        /// </summary>
        public int OutCut { get; set; }

        /// <summary>
        /// 共通設定値
        /// </summary>
        public CommonSettings CommonSettings { get; set; }

        /// <summary>
        /// ポート種別(Lpt,Com,LAN,USB)
        /// </summary>
        public string PortType { get; set; }

        /// <summary>
        /// 代替フォントを使用するか(Code128,Code39)
        /// </summary>
        public bool CanAlternativeFont { get; set; }


        /// <summary>
        /// プリセットファイル内の未来バージョンのファイルが無視されたか
        /// </summary>
        public bool IsFileForwardCompatibleError { get; set; }

        /// <summary>
        /// Www用添付線画情報にグラフィックコマンドをC文字して埋め込みます。
        /// </summary>
        public bool IsGraphicCommandConvert { get; set; }


        /// <summary>
        /// プリセットより取得した、ヘッダー・テール変数フィールドのデータ参照先
        /// </summary>
        public ArrayOfMLFileInfo GlobalHeadTailFileInfos{ get; set; }

        /// <summary>
        /// プリセットより取得した、テーブル変数フィールドのデータ参照先
        /// </summary>
        public ArrayOfMLFileInfo GlobalTableFileInfos { get; set; }

        /// <summary>
        /// プリセットより取得した、チェックデゴジット用のデータ参照先
        /// </summary>
        public ArrayOfMLFileInfo GlobalCheckTableFileInfos { get; set; }

        /// <summary>
        /// 出力結果
        /// </summary>
        public int Result { get; set; }

        /// <summary>
        /// レイアウトファイルのコマンド情報
        /// </summary>
        public List<MLComponentCommandInfo> CommandInfos { get; set; }


 
        #endregion

        /// <summary>
        /// 外税取得完了
        /// </summary>
        /// <param name="nIndex">外税値の取得希望項番（*0から開始）</param>
        /// <param name="nTaxRate">外税値</param>
        /// <returns>取得真偽　ture・・取得完了/false・・取得失敗/その他　未定</returns>
        public bool GetUserTax(int nIndex, out decimal nTaxRate)
        {

            //初期値を設定
            nTaxRate = 0.0M;

            //配分の範囲外チェック
            if (nIndex < 0 || nIndex >= m_nTaxRate.Length)
            {
                // An index outside 0 to 19 gives false and leaves the out value at 0.
                return false;
            }

            //tax情報に有効な情報があるか確認
            if (m_nTaxRate[nIndex] < 0.0M)
            {
                // A slot of -1 gives false. A stored rate of 0 is valid and gives true with 0. For
                // example, after "8,,abc", index 0 returns 8 while indexes 1 and 2 return false.
                return false;
            }
            else
            {
                //ここに到達したら入力は正しく行われているはず（0 - 99.9）
                nTaxRate = m_nTaxRate[nIndex];
            
            }


            return true;
        }


    }
}

#endregion
