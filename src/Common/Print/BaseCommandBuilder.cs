/*
 * Builds the byte blocks a printer receives before and after each print. BuildHeaderCommand and
 * BuildFooterCommand ask the printer's header or footer command table for template strings, chosen
 * by a set of flags. Each template has its caret and brace characters turned into control bytes
 * and its bracketed placeholders replaced with values from the layout, the print settings or the
 * component print info. The results are stored in HeaderCommand and FooterCommand, and a template
 * that contains [PreSend] or [PostSend] is split there, with the layout's Command objects of the
 * matching send timing inserted between the two halves. Each build first replaces its own list,
 * and the block counts it reports come from the table (in the header, less any skipped blocks),
 * not from the list length. Every failure is reported through ShowError with a header or footer
 * error code and a false return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TELRIVIA.MLV5.Common.Print;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Input;
using TELRIVIA.MLV5.Common.Input.Data;
using Library = TELRIVIA.MLV5.Common.Design.Library;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// ヘッダーコマンド/フッターコマンドを生成するクラス
    /// </summary>
    public class BaseCommandBuilder : CommandBuilder
    {
        #region 定数
        /// <summary>
        /// 定数
        /// </summary>
        private class Const
        {
            /// <summary>
            /// エラーID
            /// </summary>
            public struct Exception
            {
                /// <summary>
                /// Marker placed in the message of both builder exceptions; the catch blocks look
                /// for it with Contains to choose the specific error code over the generic one, so
                /// any exception that should map to that code must carry this text in its message.
                /// </summary>
                public const string E_GetCommand = "E_GetCommand";
            }
            /// <summary>
            /// ヘッダーパラメータ置換定数
            /// </summary>
            public struct HeaderParameterKey
            {
                /// <summary>速度</summary>
                public const string Speed = "[Speed]";
                /// <summary>濃度</summary>
                public const string Darkness = "[Darkness]";
                /// <summary>濃度調整</summary>
                public const string Range = "[Range]";
                /// <summary>裏面濃度</summary>
                public const string DarknessBackSide = "[DarknessBackSide]";
                /// <summary>裏面濃度調整</summary>
                public const string RangeBackSide = "[RangeBackSide]";
                /// <summary>センサー</summary>
                public const string Sensor = "[Sensor]";
                /// <summary>タグラベル</summary>
                public const string TagLabel = "[TagLabel]";
                /// <summary>印字物サイズ(y、mm単位)</summary>
                public const string SizeYmm = "[SizeYmm]";
                /// <summary>印字物サイズ(x、mm単位)</summary>
                public const string SizeXmm = "[SizeXmm]";
                /// <summary>印字物サイズ(y、dot整数単位)</summary>
                public const string SizeYdot = "[SizeYdot]";
                /// <summary>印字物サイズ(x、dot整数単位)</summary>
                public const string SizeXdot = "[SizeXdot]";
                /// <summary>印字物サイズ(y、dot小数単位)</summary>
                public const string SizeYdotf = "[SizeYdotf]";
                /// <summary>印字物サイズ(x、dot小数単位)</summary>
                public const string SizeXdotf = "[SizeXdotf]";
                /// <summary>印字位置補正(y)</summary>
                public const string OffsetY = "[OffsetY]";
                /// <summary>印字位置補正(x)</summary>
                public const string OffsetX = "[OffsetX]";
                /// <summary>ジョブID</summary>
                public const string JobID = "[JobID]";
                /// <summary>ジョブ名称</summary>
                public const string JobName = "[JobName]";
                /// <summary>ソーティング</summary>
                public const string SortMark = "[SortMark]";
                /// <summary>切断位置</summary>
                public const string CutPos = "[CutPos]";
                /// <summary>事前送り</summary>
                public const string PreSend = "[PreSend]";
            }
            /// <summary>
            /// フッターパラメータ置換定数
            /// </summary>
            public struct FooterParameterKey 
            {
                /// <summary>事後送り</summary>
                public const string PostSend = "[PostSend]";
                /// <summary>シート切断</summary>
                public const string SheetCut = "[SheetCut]";
                /// <summary>数量</summary>
                public const string Qty = "[Qty]";
                /// <summary>印字物印字可能エリアサイズ(y、dot整数単位)</summary>
                public const string MaxYdot = "[MaxYdot]";
                /// <summary>印字物印字可能エリアサイズ(x、dot整数単位)</summary>
                public const string MaxXdot = "[MaxXdot]";
                /// <summary>印字物印字可能エリアサイズ(y、dot小数単位)</summary>
                public const string MaxYdotf = "[MaxYdotf]";
                /// <summary>印字物印字可能エリアサイズ(x、dot小数単位)</summary>
                public const string MaxXdotf = "[MaxXdotf]";
            }

        }
        #endregion
        #region プライベート定数
        /// <summary>ヘッダーパラメータ置換定数リスト</summary>
        private List<string> m_oHeaderParameters = new List<string>();
        /// <summary>フッターパラメータ置換定数リスト</summary>
        private List<string> m_oFooterParameters = new List<string>();
        #endregion

        #region プライベート変数
        /// <summary>ヘッダーコマンド</summary>
        private List<byte[]> m_oHeaderCommand = new List<byte[]>();
        /// <summary>印字フッダーコマンドオブジェクト</summary>
        private List<byte[]> m_oFooterCommand = new List<byte[]>();

        /// <summary>プリンタの文字エンコーディング</summary>
        private MLEdit m_oPrinterEncodingEdit = null;

        /// <summary>オーバーレイ登録クリア</summary>
        private bool m_bFormoverlayClear = false;

        /// <summary>ヘッダーのコマンドブロック数</summary>
        private int m_nHeaderBlockCount = 0;

        /// <summary>フッターのコマンドブロック数</summary>
        private int m_nFooterBlockCount = 0;

        #endregion
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sLayoutName">Layout名</param>
        /// <param name="oPrinter">プリンタクラスオブジェクト</param>
        public BaseCommandBuilder(string sLayoutName, TELRIVIA.MLV5.Common.Printer.Printer oPrinter)
            : base(sLayoutName, oPrinter)
        {
            // m_oPrinter is set by the base constructor, which runs before this body, so the
            // printer's codepage is already available here. This encoder is used later to fit the
            // job name into a fixed byte length and to render print history values.
            this.m_oPrinterEncodingEdit = new MLEdit(this.m_oPrinter.BasicInfo.Codepage);

            // ヘッダーパラメータ置換定数テーブルを作成            
            m_oHeaderParameters.Add(Const.HeaderParameterKey.Speed);
            // The order of this list is the order in which ReplaceHeaderCommand looks for keys.
            // Each lookup runs against the string already rewritten by earlier keys, so text
            // inserted for an earlier key, such as a job name, is also searched for the keys that
            // come after it.
            m_oHeaderParameters.Add(Const.HeaderParameterKey.Darkness);
            m_oHeaderParameters.Add(Const.HeaderParameterKey.Range);
            m_oHeaderParameters.Add(Const.HeaderParameterKey.DarknessBackSide);
            m_oHeaderParameters.Add(Const.HeaderParameterKey.RangeBackSide);
            m_oHeaderParameters.Add(Const.HeaderParameterKey.Sensor);
            m_oHeaderParameters.Add(Const.HeaderParameterKey.TagLabel);
            m_oHeaderParameters.Add(Const.HeaderParameterKey.SizeYmm);
            m_oHeaderParameters.Add(Const.HeaderParameterKey.SizeXmm);
            m_oHeaderParameters.Add(Const.HeaderParameterKey.SizeYdot);
            m_oHeaderParameters.Add(Const.HeaderParameterKey.SizeXdot);
            m_oHeaderParameters.Add(Const.HeaderParameterKey.SizeYdotf);
            m_oHeaderParameters.Add(Const.HeaderParameterKey.SizeXdotf);
            m_oHeaderParameters.Add(Const.HeaderParameterKey.OffsetY);
            m_oHeaderParameters.Add(Const.HeaderParameterKey.OffsetX);
            m_oHeaderParameters.Add(Const.HeaderParameterKey.JobID);
            m_oHeaderParameters.Add(Const.HeaderParameterKey.JobName);
            m_oHeaderParameters.Add(Const.HeaderParameterKey.SortMark);
            m_oHeaderParameters.Add(Const.HeaderParameterKey.CutPos);
            // [PreSend] matches no case in ReplaceHeaderCommand's switch, so it is never replaced
            // and stays in the string for the split that follows the replacement loop.
            m_oHeaderParameters.Add(Const.HeaderParameterKey.PreSend);

            // フッダーパラメータ置換定数テーブルを作成
            m_oFooterParameters.Add(Const.FooterParameterKey.PostSend);
            // The footer table starts with [PostSend], which ReplaceFooterCommand matches with an
            // empty case so that it survives replacement and marks where post-send Command objects
            // go; the remaining keys are replaced in the order added here.
            m_oFooterParameters.Add(Const.FooterParameterKey.SheetCut);
            m_oFooterParameters.Add(Const.FooterParameterKey.Qty);
            m_oFooterParameters.Add(Const.FooterParameterKey.MaxYdot);
            m_oFooterParameters.Add(Const.FooterParameterKey.MaxXdot);
            m_oFooterParameters.Add(Const.FooterParameterKey.MaxYdotf); 
            m_oFooterParameters.Add(Const.FooterParameterKey.MaxXdotf);  
        }
        #endregion
        #region 公開プロパティ
        /// <summary>
        /// ヘッダーコマンドプロパティ
        /// </summary>
        public List<byte[]> HeaderCommand { get { return this.m_oHeaderCommand; } }
        /// <summary>
        /// フッターコマンドプロパティ
        /// </summary>
        public List<byte[]> FooterCommand { get { return this.m_oFooterCommand; } }
        /// <summary>
        /// formoverlay登録クリア　無しのプロパティ
        /// </summary>
        public bool FormoverlayClear { get { return this.m_bFormoverlayClear; } }
        /// <summary>
        /// ヘッダーのコマンドブロック数プロパティ
        /// </summary>
        public int HeaderBlockCount { get { return this.m_nHeaderBlockCount; } }
        /// <summary>
        /// フッターのコマンドブロック数プロパティ
        /// </summary>
        public int FooterBlockCount { get { return this.m_nFooterBlockCount; } }

        #endregion

        #region 公開メソッド
        /// <summary>
        /// ヘッダーに関連するコマンドリストをクリアする
        /// </summary>
        public void ClearHeaderCommand()
        {
            // A new list is assigned instead of clearing the old one, so a list obtained earlier
            // through HeaderCommand keeps its old blocks and is no longer updated; callers must
            // read the property again after each build.
            this.m_oHeaderCommand = new List<byte[]>();
        }
        
        /// <summary>
        /// フッターに関連するコマンドリストをクリアする
        /// </summary>
        public void ClearFooterCommand()
        {
            // Same replacement pattern as the header list: earlier references to FooterCommand
            // keep the previous blocks.
            this.m_oFooterCommand = new List<byte[]>();
        }

        /// <summary>
        /// ヘッダーコマンド要素を作成する
        /// </summary>
        /// <param name="CommandType">作成したOverlayコマンドに関連するObjectCommandの送信位置</param>
        /// <param name="SortType">ソーティング（あり、なし）</param>
        /// <param name="CutType">カット方法（カット指定のタイミングで切る、２連以上の切り方を変える場合、ラベル面と台紙面間で刃を入れない。刃を入れない場合は、ラベルの分だけ送って排紙してしまう）</param>
        /// <param name="DesignSettings">レイアウト情報</param>
        /// <param name="PrintOperationSettings">印刷中の設定情報</param>
        /// <param name="ObjectData">印字データ</param>
        /// <returns>ベース位置から印刷するまでに送るコマンド</returns>
        public bool BuildHeaderCommand(EnumBaseCommandType CommandType, int SortType, int CutType,
            DesignSettings DesignSettings, PrintOperationSettings PrintOperationSettings, string[] ObjectData)
        {
            // Any exception thrown while building is caught below and turned into an error message
            // and a false return. This covers a failed table lookup, unparseable object data, and
            // an unknown sensor or sheet type.
            try
            {
                // ObjectCommandの生成前にクリアする
                this.ClearHeaderCommand();
                // Reset only here, so FormoverlayClear reflects the most recent header build; the
                // footer build never touches it.
                m_bFormoverlayClear = false;

                // 送り速度の設定有無
                bool bSpeed = DesignSettings.PrintDetailSettings.HasSpeed;
                // These overrides only change the flags passed to GetCommand; the values written
                // into [Speed] and [Darkness] are chosen again in ReplaceHeaderCommand from the
                // same component settings.
                if (this.IsMLComponent)
                {
                    // For a component print, None forces speed off and Component forces it
                    // on. Any other speed type keeps the layout's HasSpeed.
                    if (this.MLComponentPrintInfo.SpeedType == MLComponentSpeedTypes.None)
                    {
                        bSpeed = false;
                    }
                    else if (this.MLComponentPrintInfo.SpeedType == MLComponentSpeedTypes.Component)
                    {
                        bSpeed = true;
                    }
				}

                // 印字の濃度の設定有無
                bool bDepth;
                // Only darkness switches to BackPrintDetailSettings for BackSide; speed, mirror
                // rotation and the kanji code used for the SJIS flag always come from the front
                // PrintDetailSettings.
                if (CommandType == EnumBaseCommandType.BackSide)
                {
                    // 裏面印刷時のコマンド作成 背面印刷の条件・表面印刷で濃度が指定されているかで決める
                    bDepth = DesignSettings.BackPrintDetailSettings.HasDepth;
                }
                else
                {
                    bDepth = DesignSettings.PrintDetailSettings.HasDepth;
                }
                // The darkness override follows the same rule as speed: None turns it off,
                // Component turns it on, and otherwise the layout value is kept.
                if (this.IsMLComponent)
                {
                    if (this.MLComponentPrintInfo.DarknessType == MLComponentDarknessTypes.None)
                    {
                        bDepth = false;
                    }
                    else if (this.MLComponentPrintInfo.DarknessType == MLComponentDarknessTypes.Component)
                    {
                        bDepth = true;
                    }
				}

                // シート切断 カット方法なしならシート切断はなし　シートがあるならカットの設定でシート切断あり　
                bool bSheetCutCommand;
                // Sheet cut is on only when sorting-mark cutting is enabled, a cut type other than
                // None is given and the sheet is a label. For example, a tag sheet with a cut type
                // set still gives false here, whereas the footer's IsSheetCutCommand does not look
                // at the sheet type.
                if (PrintOperationSettings.PrintSettings.SortingMarkCutType == EnumSortingMarkCutType.Disable ||
                    CutType == (int)EnumCutType.None ||
                    DesignSettings.SheetSettings.SheetType != EnumSheetType.Label)
                {
                    bSheetCutCommand = false;
                }
                else
                {
                    bSheetCutCommand = true;
                }

                // ミラー回転印字の設定有無
                bool bMillarRotation = DesignSettings.PrintDetailSettings.IsMillarRotation;

                // 排紙カットの設定
                bool bEjectionCut = false;
                // プリンタが排紙カットもしくは刃位置カットを設定可能な機種の場合、印刷設定の排紙カット有無を使用する
                if (this.m_oPrinter.PrinterInfo.Print.EjectCut || this.m_oPrinter.PrinterInfo.Print.PartialCut)
                {
                    // On printers that support neither eject cut nor partial cut the flag stays
                    // false, whatever the print settings say.
                    bEjectionCut = PrintOperationSettings.OtherSettings.IsEjectionCut;
                }
                
                // PreSendオブジェクトの送信有無を取得する
                bool bPreSendObject = false;

                // SJIS変換有無
                bool bSjisConversion = this.m_oPrinter.PrinterInfo.FontCommand.JisToShiftJis
                    && DesignSettings.PrintDetailSettings.PrinterKanjiCode == EnumPrinterKanjiCode.JIS;

                // ヘッダーのコマンド生成
                ArrayOfDesignObject oDesignObjects;
                // This object set is used only to decide whether any Command object is sent before
                // printing. The objects actually emitted are read later, in
                // ReplaceCommandObjectParameter, directly from FrontSettings or BackSettings.
                if (CommandType == EnumBaseCommandType.BackSide)
                {
                    // 背面印刷時のコマンド作成　裏面の条件は背面印刷の条件
                    oDesignObjects = DesignSettings.GetDesignObjects(true);
                }
                else
                {
                    // 背面印刷時以外のコマンド作成 背面印刷設定の反対
                    oDesignObjects = DesignSettings.GetDesignObjects(false);
                }
                // Counts Command objects whose SendTiming is Before; a positive count sets
                // bPreSendObject, which is passed to GetCommand. The objects themselves are
                // inserted only where a returned template contains [PreSend].
                int nCmdCount = oDesignObjects.Where(oItem => oItem.ObjectType == EnumObjectType.Command
                                            && (oItem as Command).SendTiming == EnumSendTiming.Before).Count();
                if (nCmdCount > 0)
                {
                    bPreSendObject = true;
                }
                BaseCommand[] oBaseCommands;
                int nNumOfBlock;
                // The header call passes false in the fifth position, where the footer passes
                // IsSizeReset. It puts bPreSendObject in the eighth position with false in the
                // ninth, the reverse of the footer call. The templates and the block count come
                // back through the out parameters.
                m_oPrinter.PrinterInfo.HeaderCommands.GetCommand(CommandType,
                                                                bSpeed,
                                                                bDepth,
                                                                bSheetCutCommand,
                                                                false,
                                                                bMillarRotation,
                                                                bEjectionCut,
                                                                bPreSendObject,
                                                                false,
                                                                bSjisConversion,
                                                                out oBaseCommands,
                                                                out nNumOfBlock);

                // Templates are processed in the order returned and appended to m_oHeaderCommand,
                // so the block order sent matches the table's order. Outside component printing a
                // null entry makes ReplaceEscateChar throw, which ends the build with the
                // E_GetCommand error.
                foreach (BaseCommand oCommand in oBaseCommands)
                {
                    // プリンターで濃度調整が不可の場合
                    if (this.IsMLComponent)
                    {
                        string sCommand = oCommand.Command;
                        // In component printing the exact sequence {^A^*&^Z} is removed from a
                        // copy of the raw template. The copy is used only for the emptiness test
                        // below; the block passed on is built from the unmodified oCommand.
                        sCommand = sCommand.Replace("{^A^*&^Z}", "");
                        // A template that held nothing but that sequence adds no bytes, lowers the
                        // reported block count by one and sets FormoverlayClear. For example,
                        // three templates of which one is such a block give HeaderBlockCount 2.
                        if (String.IsNullOrEmpty(sCommand))
                        {
                            // 濃度調整しか存在しないコマンドブロック
                            this.m_bFormoverlayClear = true;
                            // ブロック数を一つ減らす
                            nNumOfBlock--;
                            continue;
                        }
                    }

                    // エスケープ文字を置換
                    string sBaseCommand = ReplaceEscateChar(true, oCommand);

                    // ヘッダーパラメータを置換
                    ReplaceHeaderCommand(CommandType, SortType, DesignSettings, PrintOperationSettings, ObjectData, sBaseCommand);

                }
                // ヘッダのブロック数を保存
                this.m_nHeaderBlockCount = nNumOfBlock;

                // HeaderCommand may hold more entries than HeaderBlockCount, because a template
                // split at [PreSend] yields a prefix, one entry per object command and a suffix.
                return true;
            }
            catch (HeaderCommandBuilderException e)
            {
                // Only the message text is checked, so a HeaderCommandBuilderException without the
                // marker falls to the generic code with its message attached. On any failure the
                // list keeps whatever blocks were appended before the throw, and HeaderBlockCount
                // keeps its previous value.
                if (e.Message.Contains(Const.Exception.E_GetCommand))
                {
                    // exception_E_GetCommand
                    this.ShowError("Err09010001");
                   return false;
                }
                else
                {
                    this.ShowError("Err09010099", e.Message);
                    return false;
                }
            }
            catch (Exception e)
            {
                // All other exceptions are reported with the generic header code and the exception
                // message. Examples are an unknown sensor type, a BackSide build without back
                // settings, object data that is not valid Base64, or an index past the end of
                // ObjectData.
                this.ShowError("Err09010099", e.Message);
                return false;
            }
        }


        /// <summary>
        /// フッターコマンド要素を作成する
        /// </summary>
        /// <param name="CommandType">作成したOverlayコマンドに関連するObjectCommandの送信位置</param>
        /// <param name="PrintQty">シートレート面付け数
        /// １：排紙（切り離し）を行わない。
        /// ２以上：面付けした枚数ごとに排紙</param>
        /// <param name="CutType">刃位置カット（カットタイミングで排紙する）、排紙カット（排紙固定位置での排紙カット）、カットなし（台紙の場合ともかく排紙している）</param>
        /// <param name="CutQty">カットタイミングで排紙する</param>
        /// <param name="DesignSettings">レイアウト情報</param>
        /// <param name="PrintOperationSettings">印刷中の設定情報</param>
        /// <param name="ObjectData">印字データ</param>
        /// <param name="IsSizeReset">印字エリアサイズのリセット有無（２連の場合は、面付け数に関係なく刃位置シート切断）</param>
        /// <param name="IsEjectionCut">排紙カットの有無</param>
        /// <returns>印刷後から台紙の切断をしてベース位置に移動するまでのコマンド</returns>
        public bool BuildFooterCommand(EnumBaseCommandType CommandType, int PrintQty, int CutType, int CutQty,
            DesignSettings DesignSettings, PrintOperationSettings PrintOperationSettings, string[] ObjectData, bool IsSizeReset, bool IsEjectionCut)
        {
            // Follows the same steps as BuildHeaderCommand but with the footer table and list, and
            // with Err09030001 and Err09030099 as its error codes. It neither resets nor sets
            // FormoverlayClear, and it drops no template blocks.
            try
            {
                // ObjectCommandの生成前にクリアする
                ClearFooterCommand();

                // 送り速度の設定有無
                bool bSpeed = DesignSettings.PrintDetailSettings.HasSpeed;
                if (this.IsMLComponent)
                {
                    if (this.MLComponentPrintInfo.SpeedType == MLComponentSpeedTypes.None)
                    {
                        bSpeed = false;
                    }
                    else if (this.MLComponentPrintInfo.SpeedType == MLComponentSpeedTypes.Component)
                    {
                        bSpeed = true;
                    }
                }
                // 印字の濃度の設定有無
                bool bDepth;
                // As in the header, only darkness switches to the back settings for BackSide.
                if (CommandType == EnumBaseCommandType.BackSide)
                {
                    // 裏面印刷時のコマンド作成
                    bDepth = DesignSettings.BackPrintDetailSettings.HasDepth;
                }
                else
                {
                    bDepth = DesignSettings.PrintDetailSettings.HasDepth;
                }
                if (this.IsMLComponent)
                {
                    if (this.MLComponentPrintInfo.DarknessType == MLComponentDarknessTypes.None)
                    {
                        bDepth = false;
                    }
                    else if (this.MLComponentPrintInfo.DarknessType == MLComponentDarknessTypes.Component)
                    {
                        bDepth = true;
                    }
                }

                // シート切断
                bool bSheetCutCommand = this.IsSheetCutCommand(CutType, DesignSettings, PrintOperationSettings);

                // ミラー回転印字の設定有無
                bool bMillarRotation = DesignSettings.PrintDetailSettings.IsMillarRotation;

                // 排紙カットの設定
                bool bEjectionCut = IsEjectionCut;

                // NextPrinterSettingの送信有無を取得する
                bool bNextPrinterSettingObject = false;

                // SJIS変換有無
                bool bSjisConversion = this.m_oPrinter.PrinterInfo.FontCommand.JisToShiftJis
                    && DesignSettings.PrintDetailSettings.PrinterKanjiCode == EnumPrinterKanjiCode.JIS;

                // フッターのコマンド生成
                ArrayOfDesignObject oDesignObjects;
                if (CommandType == EnumBaseCommandType.BackSide)
                {   
                    // 背面印刷時のコマンド作成
                    oDesignObjects = DesignSettings.GetDesignObjects(true);
                }
                else
                {
                    // 背面印刷時以外のコマンド作成
                    oDesignObjects = DesignSettings.GetDesignObjects(false);
                }
                // Counts Command objects sent After printing; a positive count sets
                // bNextPrinterSettingObject, passed in the ninth position. The eject-cut flag here
                // comes straight from the caller, without the printer capability check that the
                // header applies.
                int nCmdCount = oDesignObjects.Where(oItem => oItem.ObjectType == EnumObjectType.Command
                        && (oItem as Command).SendTiming == EnumSendTiming.After).Count();
                if (nCmdCount > 0)
                {
                    bNextPrinterSettingObject = true;
                }

                BaseCommand[] oBaseCommands;
                int nNumOfBlock;
                // IsSizeReset is forwarded in the fifth position and the pre-send flag is fixed at
                // false.
                this.m_oPrinter.PrinterInfo.FooterCommands.GetCommand(CommandType,
                                                                      bSpeed,
                                                                      bDepth,
                                                                      bSheetCutCommand,
                                                                      IsSizeReset,
                                                                      bMillarRotation,
                                                                      bEjectionCut,
                                                                      false,
                                                                      bNextPrinterSettingObject,
                                                                      bSjisConversion,
                                                                      out oBaseCommands,
                                                                      out nNumOfBlock);

                // Unlike the header loop there is no component-specific stripping; a null template
                // makes ReplaceEscateChar throw FooterCommandBuilderException with the
                // E_GetCommand marker.
                foreach (BaseCommand oCommand in oBaseCommands)
                {
                    // エスケープ文字を置換
                    string sBaseCommand = ReplaceEscateChar(false, oCommand);

                    // フッターパラメータを置換
                    ReplaceFooterCommand(CommandType, PrintQty, CutType, CutQty, DesignSettings, PrintOperationSettings, ObjectData, sBaseCommand);
                }
                // フッダの個数を保存
                this.m_nFooterBlockCount = nNumOfBlock;

                // FooterBlockCount is the table's count unchanged, while FooterCommand may hold
                // more entries when a template is split at [PostSend].
                return true;
            }
            catch (FooterCommandBuilderException e)
            {
                // Same marker test as the header: only a message containing E_GetCommand maps to
                // Err09030001, and everything else maps to Err09030099 with the message. Blocks
                // appended before a failure stay in FooterCommand.
                if (e.Message.Contains(Const.Exception.E_GetCommand))
                {
                    // exception_E_GetCommand
                    this.ShowError("Err09030001");
                    return false;
                }
                else
                {
                    this.ShowError("Err09030099", e.Message);
                    return false;
                }
            }
            catch (Exception e)
            {
                this.ShowError("Err09030099", e.Message);
                return false;
            }
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// BaseCommand内の特殊文字を変更する。
        /// </summary>
        /// <param name="IsHeaderCommand">ヘッダーコマンドかどうか。</param>
        /// <param name="oCommand">BaseCommand</param>
        /// <returns>特殊文字変換後のBaseCommand。</returns>
        private string ReplaceEscateChar(bool IsHeaderCommand, BaseCommand oCommand)
        {

            // A null template counts as a failed lookup; the exception type follows
            // IsHeaderCommand so that the matching builder's catch maps it to its own E_GetCommand
            // error code.
            if (oCommand == null)
            {
                if (IsHeaderCommand)
                {
                    throw new HeaderCommandBuilderException(Const.Exception.E_GetCommand);
                }
                else
                {
                    throw new FooterCommandBuilderException(Const.Exception.E_GetCommand);
                }
            }

            // Templates are stored as printable text: each caret becomes ESC (0x1B), each opening
            // brace STX (0x02) and each closing brace ETX (0x03). Square brackets are untouched,
            // which keeps the placeholders intact for the replacement step; for example "{^A}"
            // becomes STX, ESC, 'A', ETX.
            string baseCommand = oCommand.Command;

            // 文字列に含まれる特殊文字列を置換
            string replaceData = baseCommand.Replace("^", Encoding.ASCII.GetString(new Byte[1] { 0x1B }));
            replaceData = replaceData.Replace("{", Encoding.ASCII.GetString(new Byte[1] { 0x02 }));
            replaceData = replaceData.Replace("}", Encoding.ASCII.GetString(new Byte[1] { 0x03 }));

            // Every occurrence is converted, so a template cannot carry a literal caret or brace.
            // Placeholder values are inserted after this step, so characters in them are not
            // converted.
            return replaceData;
        }
        /// <summary>
        /// 印字可能エリアの最大Y座標(最大印字長)を取得する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <returns></returns>
        private decimal GetMaxYdotParameter(DesignSettings DesignSettings)
        {
            // 印字可能エリアの最大Y座標(最大印字長)
            decimal nMaxYdot = (decimal)this.m_oPrinter.PrinterInfo.Area.GetAreaSizeMax(DesignSettings.PrintDetailSettings.IsPrintAreaExpansion).Height;

            // The limit comes from the printer's area table for the layout's IsPrintAreaExpansion
            // flag and is returned unrounded; the integer placeholders truncate it themselves.
            return nMaxYdot;
        }

        /// <summary>
        /// 印字物サイズ(y、dot整数単位)を取得する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <returns></returns>
        private decimal GetSizeYdotParameter(DesignSettings DesignSettings)
        {
            // 印字物サイズ(y、dot整数単位)
            decimal nSizeYdot = (decimal)Library.MmToDot(this.m_oPrinter.PrinterInfo.Device.Dpm, DesignSettings.SheetSettings.SheetHeight);

            // ラベルの場合は、ラベル間のギャップを加える
            if (DesignSettings.SheetSettings.SheetType == EnumSheetType.Label)
            {
                // For label sheets the vertical label gap is added to the sheet height in dots, so
                // the result covers one label plus its gap.
                nSizeYdot += (decimal)(DesignSettings.PrintDetailSettings.LabelGapV);
            }

            // 印字物サイズ(y、dot整数単位)が、印字可能エリアの最大Y座標(最大印字長)を超えた場合、最大Y座標にする
            decimal nMaxYdot = this.GetMaxYdotParameter(DesignSettings);
            // The size is capped at the printable maximum but never raised. Example: height 600
            // dots plus gap 24 gives 624; that stays 624 under a maximum of 1000 and becomes 600
            // under a maximum of 600.
            if (nSizeYdot > nMaxYdot)
            {
                nSizeYdot = nMaxYdot;
            }

            return nSizeYdot;
        }

        /// <summary>
        /// 印字可能エリアの最大X座標(最大印字幅)を取得する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <returns></returns>
        private decimal GetMaxXdotParameter(DesignSettings DesignSettings)
        {
            // 印字可能エリアの最大X座標(最大印字幅)
            decimal nMaxXdot = (decimal)this.m_oPrinter.PrinterInfo.Area.GetAreaSizeMax(DesignSettings.PrintDetailSettings.IsPrintAreaExpansion).Width;

            return nMaxXdot;
        }

        /// <summary>
        /// 印字物サイズ(x、dot整数単位)を取得する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <returns></returns>
        private decimal GetSizeXdotParameter(DesignSettings DesignSettings)
        {
            // 印字物サイズ(x、dot整数単位)
            decimal nSizeXdot = (decimal)Library.MmToDot(this.m_oPrinter.PrinterInfo.Device.Dpm, DesignSettings.SheetSettings.SheetWidth);

            // ラベルの場合は、ラベル間のギャップを加える
            if (DesignSettings.SheetSettings.SheetType == EnumSheetType.Label)
            {
                // Labels add both horizontal gaps: width 800 dots plus left 8 and right 8 gives
                // 816.
                nSizeXdot += (decimal)(DesignSettings.PrintDetailSettings.LabelGapL + DesignSettings.PrintDetailSettings.LabelGapR);
            }
            // One invalid margin is then removed, depending on feed and base point. Right-flow
            // layouts on right-feed printers and right-based printers lose InvalidRight,
            // left-based printers lose InvalidLeft, and any other base point keeps the width.
            // Continuing the example, a left-based printer with InvalidLeft 16 gives 800.
            if (DesignSettings.PrintDetailSettings.IsRightFlow
                && this.m_oPrinter.PrinterInfo.Device.RightFeed)
            {
                nSizeXdot -= (decimal)this.m_oPrinter.PrinterInfo.Area.InvalidRight;
            }
            else if (this.m_oPrinter.PrinterInfo.Device.BasePoint == EnumBasePointTypes.Right)
            {
                nSizeXdot -= (decimal)this.m_oPrinter.PrinterInfo.Area.InvalidRight;
            }
            else if (this.m_oPrinter.PrinterInfo.Device.BasePoint == EnumBasePointTypes.Left)
            {
                nSizeXdot -= (decimal)this.m_oPrinter.PrinterInfo.Area.InvalidLeft;
            }

            // 印字物サイズ(x、dot整数単位)が、印字可能エリアの最大X座標(最大印字幅)を超えた場合、最大X座標にする
            decimal nMaxXdot = this.GetMaxXdotParameter(DesignSettings);
            // Capped at the printable width in the same way as the height; with a maximum of 832
            // the example stays 800.
            if (nSizeXdot > nMaxXdot)
            {
                nSizeXdot = nMaxXdot;
            }
            return nSizeXdot;
        }
        #region ヘッダーコマンド生成
        /// <summary>
        /// ObjectCommandの画面遷移前送信有無を判定しコマンドブロックを作成する
        /// </summary>
        /// <param name="CommandType">作成したOverlayコマンドに関連するObjectCommandの送信位置</param>
        /// <param name="IsPreSend">遷移前送信か、遷移後送信か</param>
        /// <param name="DesignSettings">レイアウト情報</param>
        /// <param name="PrintOperationSettings">印刷中の設定情報</param>
        /// <param name="ObjectData">印字データ</param>
        /// <returns>ObjectCommandのコマンドブロック</returns>
        private List<byte[]> ReplaceCommandObjectParameter(EnumBaseCommandType CommandType, bool IsPreSend, DesignSettings DesignSettings, PrintOperationSettings PrintOperationSettings, string[] ObjectData)
        {
            // ObjectCommandの生成情報
            List<byte[]> oReturn = new List<byte[]>();

            // 対象とする送信タイミング
            EnumSendTiming nSendTiming = IsPreSend ? EnumSendTiming.Before : EnumSendTiming.After;

            // 印字データ内のオブジェクトの開始位置
            int nObjectCount = 0;
            // The first StaticConst.PrintVariableData.HeaderItemCount entries of ObjectData are
            // skipped, then there is one entry per design object, front objects before back
            // objects, so the back side starts after every front object. Example: with a
            // HeaderItemCount of 3 and 5 front objects, the first back object reads ObjectData[8].
            if (CommandType != EnumBaseCommandType.BackSide)
            {
                // 表面印刷時
                nObjectCount = StaticConst.PrintVariableData.HeaderItemCount;
            }
            else
            {
                // 裏面印刷時
                if (DesignSettings.BackSettings == null)
                {
                    // A BackSide request without back settings is rejected before any index is
                    // used; the ArgumentNullException ends the build with the generic error code.
                    throw new ArgumentNullException();
                }
                nObjectCount = StaticConst.PrintVariableData.HeaderItemCount + DesignSettings.FrontSettings.DesignObjects.Count;
            }

            ArrayOfDesignObject oDesignObjects = null;
            if (CommandType != EnumBaseCommandType.BackSide)
            {
                oDesignObjects = DesignSettings.FrontSettings.DesignObjects;
            }
            else
            {
                oDesignObjects = DesignSettings.BackSettings.DesignObjects;
            }
            // Layout上の各要素について
            foreach (DesignObject oObject in oDesignObjects)
            {
                // Objectがコマンドの場合
                if (oObject.ObjectType == EnumObjectType.Command)
                {
                    // 送信位置と送信有無を確認
                    Command oCommandObject = oObject as Command;
                    // Objects with the other send timing are skipped but still advance the index,
                    // because every design object, command or not, owns one slot in ObjectData;
                    // dropping this increment would shift the data of every later object.
                    if (oCommandObject.SendTiming != nSendTiming)
                    {
                        nObjectCount++;
                        continue;
                    }

                    // 印字データを取得
                    string[] aValueItem = null;

                    // The slot is parsed as comma-separated text with double-quote quoting, and
                    // only its first field is used as the command data. An index past the end of
                    // ObjectData, or a parse that yields no fields, throws and aborts the build.
                    LibString.AnalyzeDelimitedText(ObjectData[nObjectCount], ',', '"', true, false, out aValueItem);
                    string sObjectData = aValueItem[0];

                    // コマンドの生成とリストへのオブジェクト群の登録
                    BuildCommandObjectCommand(oCommandObject, PrintOperationSettings, sObjectData, ref oReturn);

                    // 印刷履歴Handlerに登録
                    if (this.HasPrintHistoryHandler)
                    {
                        // History is recorded for each Command object with the requested timing
                        // whenever a handler exists, even for items marked @NOT_PRINT_ITEM@,
                        // because that skip happens inside BuildCommandObjectCommand. The value is
                        // rendered with the printer-codepage encoding built in the constructor.
                        PrintHistoryDesignData oHistoryData = new PrintHistoryDesignData();
                        oHistoryData.Value = oCommandObject.GetPrintHistoryValue(sObjectData, m_oPrinterEncodingEdit.MLEncoding);
                        this.PrintHistoryHandler.AddDesginData(oHistoryData);
                    }
                }

                // カウントアップ
                nObjectCount++;
            }

            // Blocks come back in layout order. The list is empty when no object has the requested
            // timing, and then the caller inserts nothing between the two halves.
            return oReturn;
        }

        /// <summary>
        /// ObjectCommanddのコマンドブロックの作成
        /// </summary>
        /// <param name="oCommandObject">コマンドオブジェクト</param>
        /// <param name="PrintOperationSettings">印刷中の設定情報</param>
        /// <param name="sObjectData">印刷データ</param>
        /// <param name="oReturn">ObjectCommandのコマンドブロックのリスト</param>
        private void BuildCommandObjectCommand(Command oCommandObject, PrintOperationSettings PrintOperationSettings, string sObjectData, ref List<byte[]> oReturn)
        {

            // 印刷しないアイテムの場合は、次項目に移動する
            if (sObjectData == "@NOT_PRINT_ITEM@")
            {
                // Items whose data is exactly @NOT_PRINT_ITEM@ add no block; the == comparison is
                // ordinal and case-sensitive.
                return;
            }

            // When IsBuildCommadWithPregeneratedCommand accepts the object, its
            // PregeneratedCommands are emitted and sObjectData is not used at all; otherwise the
            // data string itself is decoded.
            if (IsBuildCommadWithPregeneratedCommand(PrintOperationSettings, oCommandObject))
            {
                foreach (GeneratedCommand oGeneratedCommand in oCommandObject.PregeneratedCommands)
                {
                    String insertString = String.Empty;
                    // Each pregenerated command contributes exactly one block. It starts as the
                    // bytes of an empty string and is filled from BinaryData through
                    // ReplaceByteData when BinaryData is present, so an entry without binary data
                    // still adds the block built from the empty string.
                    Byte[] insertData = this.m_oAscIIEncoding.Encoding.GetBytes(insertString);
                    // insertDataをoCommandObjectで作成したコマンドデータに置き換える
                    if (oGeneratedCommand.BinaryData != null)
                    {
                      insertData = ReplaceByteData(insertData, insertData.Length, 0, oGeneratedCommand.BinaryData);
                    }

                    // ヘッダのObjectCommandのコマンドブロック作成
                    oReturn.Add(insertData);
                }
            }
            else
            {
                Byte[] bCommand;

                // Escape-format data is converted by GetByteData, and any other data is treated as
                // Base64. Convert.FromBase64String throws FormatException on invalid text, which
                // surfaces as the builder's generic error.
                if (oCommandObject.IsEscapeDataFormat)
                {
                    bCommand = this.GetByteData(sObjectData);
                }
                else
                {
                    bCommand = Convert.FromBase64String(sObjectData);
                }
                // ヘッダのObjectCommandのコマンドブロック作成
                if (bCommand != null)
                {
                    // A null result adds nothing, so that object sends no block.
                    oReturn.Add(bCommand);
                }
            }
        }
        /// <summary>
        /// ヘッダーコマンドのパラメータ置換
        /// </summary>
        /// <param name="CommandType">作成したOverlayコマンドに関連するObjectCommandの送信位置</param>
        /// <param name="SortType">ソーティング（あり、なし）</param>
        /// <param name="DesignSettings">レイアウト情報</param>
        /// <param name="PrintOperationSettings">印刷中の設定情報</param>
        /// <param name="ObjectDataList">印刷データリスト</param>
        /// <param name="CommandSet">印刷前プリンター設定コマンドリスト</param>
        private void ReplaceHeaderCommand(EnumBaseCommandType CommandType, int SortType, DesignSettings DesignSettings, 
            PrintOperationSettings PrintOperationSettings, string[] ObjectDataList, string CommandSet)
        {
            // An empty converted template is reported with the E_GetCommand code rather than
            // skipped.
            if (String.IsNullOrEmpty(CommandSet))
            {
                throw new HeaderCommandBuilderException(Const.Exception.E_GetCommand);
            }

            // コマンド内に含まれているパラメータキーを取得
            foreach (string sKey in m_oHeaderParameters)
            {
                // Contains is tested on the current, partly rewritten string, and each helper
                // replaces every occurrence of its key, so a key that appears twice in a template
                // gets the same value in both places.
                if (CommandSet.Contains(sKey))
                {
                    // パラメータ置換
                    switch (sKey)
                    {
                        // In component printing the layout speed is used only for SpeedType
                        // Layout, and SpeedValue for Component. For any other type, such as None,
                        // no branch runs and [Speed] stays in the template unchanged.
                        case Const.HeaderParameterKey.Speed:
                            if (!this.IsMLComponent)
                            {
                                this.ReplaceSpeedParameter(DesignSettings, sKey, ref CommandSet);
                            }
                            else if (this.MLComponentPrintInfo.SpeedType == MLComponentSpeedTypes.Layout)
                            {
                                this.ReplaceSpeedParameter(DesignSettings, sKey, ref CommandSet);
                            }
                            else if (this.MLComponentPrintInfo.SpeedType == MLComponentSpeedTypes.Component)
                            {
                                CommandSet = CommandSet.Replace(sKey, this.MLComponentPrintInfo.SpeedValue);
                            }
                            break;
                        // Darkness, its back-side variant and both range keys all follow
                        // DarknessType; with Component, the front and back darkness keys both
                        // receive DraknessLevel.
                        case Const.HeaderParameterKey.Darkness:
                            if (!this.IsMLComponent)
                            {
                                this.ReplaceDarknessParameter(DesignSettings, sKey, ref CommandSet);
                            }
                            else if (this.MLComponentPrintInfo.DarknessType == MLComponentDarknessTypes.Layout)
                            {
                                this.ReplaceDarknessParameter(DesignSettings, sKey, ref CommandSet);
                            }
                            else if (this.MLComponentPrintInfo.DarknessType == MLComponentDarknessTypes.Component)
                            {
                                CommandSet = CommandSet.Replace(sKey, this.MLComponentPrintInfo.DraknessLevel);
                            }
                            break;
                        case Const.HeaderParameterKey.DarknessBackSide:
                            if (!this.IsMLComponent)
                            {
                                this.ReplaceDarknessBackSideParameter(DesignSettings, sKey, ref CommandSet);
                            }
                            else if (this.MLComponentPrintInfo.DarknessType == MLComponentDarknessTypes.Layout)
                            {
                                this.ReplaceDarknessBackSideParameter(DesignSettings, sKey, ref CommandSet);
                            }
                            else if (this.MLComponentPrintInfo.DarknessType == MLComponentDarknessTypes.Component)
                            {
                                CommandSet = CommandSet.Replace(sKey, this.MLComponentPrintInfo.DraknessLevel);
                            }
                            break;
                        case Const.HeaderParameterKey.Range:
                            if (!this.IsMLComponent)
                            {
                                this.ReplaceRangeParameter(DesignSettings, sKey, ref CommandSet);
                            }
                            else if (this.MLComponentPrintInfo.DarknessType == MLComponentDarknessTypes.Layout)
                            {
                                this.ReplaceRangeParameter(DesignSettings, sKey, ref CommandSet);
                            }
                            else if (this.MLComponentPrintInfo.DarknessType == MLComponentDarknessTypes.Component)
                            {
                                // For Component, a null or empty DraknessRange removes the key and
                                // leaves the surrounding command text in place; otherwise the
                                // range text is inserted.
                                if (String.IsNullOrEmpty(this.MLComponentPrintInfo.DraknessRange))
                                {
                                    CommandSet = CommandSet.Replace(sKey, "");
                                }
                                else
                                {
                                CommandSet = CommandSet.Replace(sKey, this.MLComponentPrintInfo.DraknessRange);
                                }
                            }
                            break;
                        case Const.HeaderParameterKey.RangeBackSide:
                            if (!this.IsMLComponent)
                            {
                                this.ReplaceRangeBackSideParameter(DesignSettings, sKey, ref CommandSet);
                            }
                            else if (this.MLComponentPrintInfo.DarknessType == MLComponentDarknessTypes.Layout)
                            {
                                this.ReplaceRangeBackSideParameter(DesignSettings, sKey, ref CommandSet);
                            }
                            else if (this.MLComponentPrintInfo.DarknessType == MLComponentDarknessTypes.Component)
                            {
                                if (String.IsNullOrEmpty(this.MLComponentPrintInfo.DraknessRange))
                                {
                                    CommandSet = CommandSet.Replace(sKey, "");
                                }
                                else
                                {
                                CommandSet = CommandSet.Replace(sKey, this.MLComponentPrintInfo.DraknessRange);
                                }
                            }
                            break;
                        // Sensor, tag/label and size keys do not depend on component printing. An
                        // unsupported sensor or sheet type throws ArgumentException and fails the
                        // whole build.
                        case Const.HeaderParameterKey.Sensor:
                            this.ReplaceSensorParameter(DesignSettings, sKey, ref CommandSet);
                            break;
                        case Const.HeaderParameterKey.TagLabel:
                            this.ReplaceTagLabelParameter(DesignSettings, sKey, ref CommandSet);
                            break;
                        case Const.HeaderParameterKey.SizeYmm:
                            this.ReplaceSizeYmmParameter(DesignSettings, sKey, ref CommandSet);
                            break;
                        case Const.HeaderParameterKey.SizeXmm:
                            this.ReplaceSizeXmmParameter(DesignSettings, sKey, ref CommandSet);
                            break;
                        case Const.HeaderParameterKey.SizeYdot:
                            this.ReplaceSizeYdotParameter(DesignSettings, sKey, ref CommandSet);
                            break;
                        case Const.HeaderParameterKey.SizeXdot:
                            this.ReplaceSizeXdotParameter(DesignSettings, sKey, ref CommandSet);
                            break;
                        case Const.HeaderParameterKey.SizeYdotf:
                            this.ReplaceSizeYdotfParameter(DesignSettings, sKey, ref CommandSet);
                            break;
                        case Const.HeaderParameterKey.SizeXdotf:
                            this.ReplaceSizeXdotfParameter(DesignSettings, sKey, ref CommandSet);
                            break;
                        case Const.HeaderParameterKey.OffsetY:
                            // Component offsets are used only up to 5000 and are converted from mm
                            // to dots in ReplaceOffsetParameter. A larger value, or non-component
                            // printing, falls back to the layout's OffsetV, which is inserted
                            // without conversion; negative component offsets always pass this
                            // test.
                            if (IsMLComponent && this.MLComponentPrintInfo.OffsetY <= 5000)
                            {
                                this.ReplaceOffsetParameter(this.MLComponentPrintInfo.OffsetY, sKey, ref CommandSet);
                            }
                            else
                            {
                            this.ReplaceOffsetYParameter(DesignSettings, sKey, ref CommandSet);
                            }
                            break;
                        case Const.HeaderParameterKey.OffsetX:
                            // Same rule for the horizontal offset, falling back to the layout's
                            // OffsetH.
                            if (IsMLComponent && this.MLComponentPrintInfo.OffsetX <= 5000)
                            {
                                this.ReplaceOffsetParameter(this.MLComponentPrintInfo.OffsetX, sKey, ref CommandSet);
                            }
                            else
                            {
                            this.ReplaceOffsetXParameter(DesignSettings, sKey, ref CommandSet);
                            }
                            break;
                        case Const.HeaderParameterKey.JobID:
                            // Outside component printing the job ID is always 0, written "00". A
                            // component StatusID of 7 gives "07", and values of 100 or more keep
                            // all their digits.
                            if (!this.IsMLComponent)
                            {
                                this.ReplaceJobIDParameter(0, sKey, ref CommandSet);
                            }
                            else
                            {
                                this.ReplaceJobIDParameter(this.MLComponentPrintInfo.StatusID, sKey, ref CommandSet);
                            }
                            break;
                        case Const.HeaderParameterKey.JobName:
                            // Outside component printing an empty name is passed through the same
                            // 16-byte formatting, so the placeholder is still replaced.
                            if (!this.IsMLComponent)
                            {
                                this.ReplaceJobNameParameter(string.Empty,sKey, ref CommandSet);
                            }
                            else
                            {
                                this.ReplaceJobNameParameter(this.MLComponentPrintInfo.JobName, sKey, ref CommandSet);
                            }
                            break;
                        case Const.HeaderParameterKey.SortMark:
                            this.ReplaceSortMarkParameter(DesignSettings, SortType, sKey, ref CommandSet);
                            break;
                        case Const.HeaderParameterKey.CutPos:
                            this.ReplaceCutPosParameter(DesignSettings, sKey, ref CommandSet);
                            break;
                    }
                }
            }
            // ObjectCommandの配置位置（画面遷移前に送信）のブロックを取得する
            int nPreSendBlockPosition = CommandSet.IndexOf(Const.HeaderParameterKey.PreSend);
            // Only the first [PreSend] is used as the split point; a second occurrence stays as
            // literal text in the suffix block.
            int nPreSendLength = Const.HeaderParameterKey.PreSend.Length;

            // ハードヘッダーにObjectCommandの定義がない場合
            if (nPreSendBlockPosition < 0)
            {
                // Without [PreSend] the whole template becomes one block and no Command objects
                // are sent from the header, whatever bPreSendObject was.
                this.m_oHeaderCommand.Add(this.m_oAscIIEncoding.Encoding.GetBytes(CommandSet));
                return;
            }

            // PreSendの前の文字列をコマンドブロックに分割する
            if (nPreSendBlockPosition > 0)
            {
                // A prefix block is added only when text precedes the key, so a template starting
                // with [PreSend] begins directly with the object blocks.
                this.m_oHeaderCommand.Add(this.m_oAscIIEncoding.Encoding.GetBytes(CommandSet.Substring(0, nPreSendBlockPosition)));
            }
            // ObjectCommandを画面遷移前に送信する   
            List<byte[]> oPreSendObjectList = this.ReplaceCommandObjectParameter(CommandType,true, DesignSettings, PrintOperationSettings, ObjectDataList);
            // This runs once for each template containing [PreSend], so two such templates would
            // each carry the pre-send objects.
            foreach (byte[] oObject in oPreSendObjectList)
            {
                this.m_oHeaderCommand.Add(oObject);
            }

            // PreSendの後の文字列をコマンドブロックに分割する
            if (nPreSendBlockPosition + nPreSendLength < CommandSet.Length)
            {
                // The suffix is added only when text follows the key. Example: "AB[PreSend]C"
                // yields "AB", the object blocks, then "C"; "[PreSend]" alone yields only the
                // object blocks, or nothing when there are none.
                this.m_oHeaderCommand.Add(this.m_oAscIIEncoding.Encoding.GetBytes(
                    CommandSet.Substring(nPreSendBlockPosition + nPreSendLength,CommandSet.Length - (nPreSendBlockPosition + nPreSendLength))));
            }
        }

        /// <summary>
        /// [Speed]を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceSpeedParameter(DesignSettings DesignSettings, string sKey, ref string CommandSet)
        {
            // The layout's Speed text is inserted as stored, with no padding or conversion.
            CommandSet = CommandSet.Replace(sKey, DesignSettings.PrintDetailSettings.Speed);
        }

        /// <summary>
        /// [Darkness]を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceDarknessParameter(DesignSettings DesignSettings, string sKey, ref string CommandSet)
        {
            // The front Depth text is inserted verbatim.
            CommandSet = CommandSet.Replace(sKey, DesignSettings.PrintDetailSettings.Depth);
        }

        /// <summary>
        /// [DarknessBackSide]を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceDarknessBackSideParameter(DesignSettings DesignSettings, string sKey, ref string CommandSet)
        {
            // Takes Depth from BackPrintDetailSettings whatever the command type; whether this key
            // appears is decided by the template.
            CommandSet = CommandSet.Replace(sKey, DesignSettings.BackPrintDetailSettings.Depth);
        }

        /// <summary>
        /// [Range]を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceRangeParameter(DesignSettings DesignSettings, string sKey, ref string CommandSet)
        {
            // The front DepthRange text is inserted verbatim.
            CommandSet = CommandSet.Replace(sKey, DesignSettings.PrintDetailSettings.DepthRange);
        }

        /// <summary>
        /// [RangeBackSide]を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceRangeBackSideParameter(DesignSettings DesignSettings, string sKey, ref string CommandSet)
        {
            // The back DepthRange text is inserted verbatim.
            CommandSet = CommandSet.Replace(sKey, DesignSettings.BackPrintDetailSettings.DepthRange);
        }

        /// <summary>
        /// [Sensor]を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceSensorParameter(DesignSettings DesignSettings, string sKey, ref string CommandSet)
        {
            // 第2引数のU項目
            string sSensor;
            // Maps the layout's sensor type to one of five fixed single-character codes; any other
            // sensor type throws ArgumentException.
            switch (DesignSettings.SheetSettings.SensorType)
            {
                case EnumSensorTypes.CenterHoleTag:
                    sSensor = "0";
                    break;
                case EnumSensorTypes.IMarkTag:
                    sSensor = "1";
                    break;
                case EnumSensorTypes.SideHoleTag:
                    sSensor = "2";
                    break;
                case EnumSensorTypes.GapLabel:
                    sSensor = "4";
                    break;
                case EnumSensorTypes.IMarkLabel:
                    sSensor = "5";
                    break;
                default:
                    throw new ArgumentException();
            }
            CommandSet = CommandSet.Replace(sKey, sSensor);
        }

        /// <summary>
        /// [TagLabel]を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceTagLabelParameter(DesignSettings DesignSettings, string sKey, ref string CommandSet)
        {
            // 第2引数のU項目
            string sTagLabel;
            // Only Tag and Label sheets are accepted; any other sheet type throws, so a template
            // containing [TagLabel] cannot be built for them.
            switch (DesignSettings.SheetSettings.SheetType)
            {
                case EnumSheetType.Tag:
                    sTagLabel = "T";
                    break;
                case EnumSheetType.Label:
                    sTagLabel = "L";
                    break;
                default:
                    throw new ArgumentException();
            }
            CommandSet = CommandSet.Replace(sKey, sTagLabel);
        }

        /// <summary>
        /// [SizeYmm]を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceSizeYmmParameter(DesignSettings DesignSettings, string sKey, ref string CommandSet)
        {
            // 印字物サイズ(y、mm単位)
            decimal nSizeYdot = this.GetSizeYdotParameter(DesignSettings);
            // The mm value is converted back from the clamped, gap-inclusive dot size rather than
            // taken from the sheet height. It is truncated toward zero and zero-padded to at least
            // three digits: 45.9 mm gives "045", and 1234 mm gives "1234".
            decimal nSizeMm = Library.DotToMm(this.m_oPrinter.PrinterInfo.Device.Dpm, nSizeYdot);
            CommandSet = CommandSet.Replace(sKey, ((int)nSizeMm).ToString("D3"));
        }

        /// <summary>
        /// [SizeXmm]を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceSizeXmmParameter(DesignSettings DesignSettings, string sKey, ref string CommandSet)
        {
            // 印字物サイズ(x、mm単位)
            decimal nSizeXdot = this.GetSizeXdotParameter(DesignSettings);
            // Same as the Y case, but starting from the X size after gaps and the invalid margin
            // are applied.
            decimal nSizeMm = Library.DotToMm(this.m_oPrinter.PrinterInfo.Device.Dpm, nSizeXdot);
            CommandSet = CommandSet.Replace(sKey, ((int)nSizeMm).ToString("D3"));
        }

        /// <summary>
        /// [SizeYdot]を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceSizeYdotParameter(DesignSettings DesignSettings, string sKey, ref string CommandSet)
        {
            // 印字物サイズ(y、dot単位)
            decimal nSizeYdot = this.GetSizeYdotParameter(DesignSettings);
            // Truncated and padded to at least four digits: 624.7 dots gives "0624".
            CommandSet = CommandSet.Replace(sKey, ((int)nSizeYdot).ToString("D4"));
        }

        /// <summary>
        /// [SizeYdotf]を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceSizeYdotfParameter(DesignSettings DesignSettings, string sKey, ref string CommandSet)
        {
            // 印字物サイズ(y、dot小数単位)
            decimal nSizeYdot = this.GetSizeYdotParameter(DesignSettings);
            // Unlike [SizeYdot], the decimal is written in full with decimal.ToString, which uses
            // the current culture's decimal separator.
            CommandSet = CommandSet.Replace(sKey, nSizeYdot.ToString());
        }

        /// <summary>
        /// [SizeXdot]を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceSizeXdotParameter(DesignSettings DesignSettings, string sKey, ref string CommandSet)
        {
            // 印字物サイズ(x、dot単位)
            decimal nSizeXdot = this.GetSizeXdotParameter(DesignSettings);
            // Truncated and padded to four digits like [SizeYdot], from the margin-adjusted width.
            CommandSet = CommandSet.Replace(sKey, ((int)nSizeXdot).ToString("D4"));
        }

        /// <summary>
        /// [SizeXdotf]を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceSizeXdotfParameter(DesignSettings DesignSettings, string sKey, ref string CommandSet)
        {
            // 印字物サイズ(x、dot小数単位)
            decimal nSizeXdot = this.GetSizeXdotParameter(DesignSettings);
            // Full decimal text of the margin-adjusted width, formatted with the current culture.
            CommandSet = CommandSet.Replace(sKey, nSizeXdot.ToString());
        }

        /// <summary>
        /// [OffsetY]を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceOffsetYParameter(DesignSettings DesignSettings, string sKey, ref string CommandSet)
        {
            // CommandSetの値生成
            StringBuilder sValue = new StringBuilder();
            // The sign is written explicitly, with zero counted as positive: OffsetV -12 gives
            // "-12" and 0 gives "+0". The magnitude has no padding and is the layout value without
            // unit conversion.
            if (DesignSettings.PrintDetailSettings.OffsetV >= 0)
            {
                sValue.Append("+");
            }
            else
            {
                sValue.Append("-");
            }

            sValue.Append(Math.Abs(DesignSettings.PrintDetailSettings.OffsetV));
            CommandSet = CommandSet.Replace(sKey, sValue.ToString());
        }

        /// <summary>
        /// [OffsetX]を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceOffsetXParameter(DesignSettings DesignSettings, string sKey, ref string CommandSet)
        {
            // CommandSetの値生成
            StringBuilder sValue = new StringBuilder();
            // Same sign and magnitude rule for OffsetH: 7 gives "+7".
            if (DesignSettings.PrintDetailSettings.OffsetH >= 0)
            {
                sValue.Append("+");
            }
            else
            {
                sValue.Append("-");
            }

            sValue.Append(Math.Abs(DesignSettings.PrintDetailSettings.OffsetH));
            CommandSet = CommandSet.Replace(sKey, sValue.ToString());
        }

        /// <summary>
        /// [Offset]を置換する
        /// </summary>
        /// <param name="dOffset">補正値</param>
        /// <param name="sKey">　sKey</param>
        /// <param name="CommandSet">　CommandSet</param>
        private void ReplaceOffsetParameter(double dOffset, string sKey, ref string CommandSet)
        {
            // CommandSetの値生成
            StringBuilder sValue = new StringBuilder();
            // The sign is taken from the mm value, and the magnitude is the absolute value of
            // MmToDot with the printer's Dpm.
            if (dOffset >= 0)
            {
                sValue.Append("+");
            }
            else
            {
                sValue.Append("-");
            }

            sValue.Append(Math.Abs(Library.MmToDot(this.m_oPrinter.PrinterInfo.Device.Dpm, dOffset)));
            CommandSet = CommandSet.Replace(sKey, sValue.ToString());
        }

        /// <summary>
        /// [JobID]置換
        /// </summary>
        /// <param name="nJobId"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceJobIDParameter(int nJobId, string sKey, ref string CommandSet)
        {
            // CommandSetの値生成
            CommandSet = CommandSet.Replace(sKey, nJobId.ToString("D2"));
        }

        /// <summary>
        /// [JobName]置換
        /// </summary>
        /// <param name="JobName"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceJobNameParameter(string JobName, string sKey, ref string CommandSet)
        {
            // ジョブ名称をプリンタのエンコーディングで16バイト長に変換
            CommandSet = CommandSet.Replace(sKey, this.m_oPrinterEncodingEdit.GetLengthString(JobName, 16));
        }

        /// <summary>
        /// [SortMark]を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="SortType"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceSortMarkParameter(DesignSettings DesignSettings, int SortType, string sKey, ref string CommandSet)
        {
            // CommandSetの値生成
            string sValue;

            // Any SortType other than EnumSortingType.Sorting, including undefined values, yields
            // "0".
            if (SortType == (int)EnumSortingType.Sorting)
            {
                sValue = "1";
            }
            else
            {
                sValue = "0";
            }
            CommandSet = CommandSet.Replace(sKey, sValue);
        }

        /// <summary>
        /// [CutPos] を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceCutPosParameter(DesignSettings DesignSettings, string sKey, ref string CommandSet)
        {
            // CommandSetの値生成
            StringBuilder sValue = new StringBuilder();
            // Label sheets always use 0, so only non-label sheets take CutPos from the layout.
            // Backward feed negates the value, and then a sign and a three-digit magnitude are
            // written: 15 forward gives "+015", 15 backward gives "-015", and a label gives "+000"
            // in either direction.
            int nCutPos = 0;
            if (DesignSettings.SheetSettings.SheetType != EnumSheetType.Label)
            {   
                // ラベル以外は設定値を取得
                nCutPos = DesignSettings.PrintDetailSettings.CutPos;
            }

            // 後方送りならば、切断位置を反転する
            if (DesignSettings.PrintDetailSettings.SheetDirection == EnumSheetDirection.Backward)
            {
                nCutPos = -nCutPos;
            }

            // 値の設定
            if (nCutPos >= 0)
            {
                sValue.Append("+");
            }
            else
            {
                sValue.Append("-");
            }
            // D3 pads but does not shorten, so 1234 is written as "+1234".
            sValue.Append(Math.Abs(nCutPos).ToString("D3"));
            CommandSet = CommandSet.Replace(sKey, sValue.ToString());
        }
        #endregion
        #region フッターコマンド作成
        /// <summary>
        /// シートカット印刷かを判断する
        /// </summary>
        /// <param name="CutType">刃位置カット（カットタイミングで排紙する）、排紙カット（排紙固定位置での排紙カット）、カットなし（台紙の場合ともかく排紙している）</param>
        /// <param name="DesignSettings">レイアウト情報</param>
        /// <param name="PrintOperationSettings">印刷中の設定情報</param>
        /// <returns>true or false</returns>
        private bool IsSheetCutCommand(int CutType, DesignSettings DesignSettings, PrintOperationSettings PrintOperationSettings)
        {
            // カット方法なしならシート切断はなし
            if (PrintOperationSettings.PrintSettings.SortingMarkCutType == EnumSortingMarkCutType.Disable)
            {
                return false;
            }

            // カットなしならシート切断はなし
            if (CutType == (int)EnumCutType.None)
            {
                return false;
            }

            // Unlike the header's own test, the sheet type is not checked, so a tag layout with a
            // cut type still reports sheet cut to the footer table.
            return true;
        }

        /// <summary>
        /// フッターコマンドのパラメータ置換
        /// </summary>
        /// <param name="CommandType">作成したOverlayコマンドに関連するObjectCommandの送信位置</param>
        /// <param name="PrintQty">シートレート面付け数
        /// １：排紙（切り離し）を行わない。
        /// ２以上：面付けした枚数ごとに排紙</param>
        /// <param name="CutType">刃位置カット（カットタイミングで排紙する）、排紙カット（排紙固定位置での排紙カット）、カットなし（台紙の場合ともかく排紙している）</param>
        /// <param name="CutQty">カットタイミングで排紙する</param>
        /// <param name="DesignSettings">レイアウト情報</param>
        /// <param name="PrintOperationSettings">印刷中の設定情報</param>
        /// <param name="ObjectData">印字データ</param>
        /// <param name="CommandSet">印刷後プリンター設定コマンドリスト</param>
        private void ReplaceFooterCommand(EnumBaseCommandType CommandType, int PrintQty, int CutType, int CutQty,
            DesignSettings DesignSettings, PrintOperationSettings PrintOperationSettings, string[] ObjectData, string CommandSet)
        {
            // Same rule as in ReplaceHeaderCommand, but reported through
            // FooterCommandBuilderException so that the footer's E_GetCommand code is used.
            if (String.IsNullOrEmpty(CommandSet))
            {
                throw new FooterCommandBuilderException(Const.Exception.E_GetCommand);
            }

            // コマンド内に含まれているパラメータキーを取得
            foreach (string sKey in m_oFooterParameters)
            {
                if (CommandSet.Contains(sKey))
                {
                    // パラメータ置換
                    switch (sKey)
                    {
                        // [PostSend] is deliberately left in place so the split below can find it.
                        case Const.FooterParameterKey.PostSend:
                            break;
                        case Const.FooterParameterKey.SheetCut:
                            // PrintQty serves as the sheet value for both [SheetCut] and [Qty].
                            this.ReplaceSheetCutParameter(DesignSettings, PrintQty, CutType, CutQty, sKey, ref CommandSet);
                            break;
                        case Const.FooterParameterKey.Qty:
                            this.ReplaceQtyParameter(PrintQty, sKey, ref CommandSet);
                            break;
                        case Const.FooterParameterKey.MaxYdot:
                            this.ReplaceMaxYdotParameter(DesignSettings, sKey, ref CommandSet);
                            break;
                        case Const.FooterParameterKey.MaxXdot:
                            this.ReplaceMaxXdotParameter(DesignSettings, sKey, ref CommandSet);
                            break;
                        case Const.FooterParameterKey.MaxYdotf:
                            this.ReplaceMaxYdotfParameter(DesignSettings, sKey, ref CommandSet);
                            break;
                        case Const.FooterParameterKey.MaxXdotf:
                            this.ReplaceMaxXdotfParameter(DesignSettings, sKey, ref CommandSet);
                            break;
                    }
                }
            }
            // ObjectCommandの配置位置（画面遷移後に送信）のブロックを取得する
            int nPostSendBlockPosition = CommandSet.IndexOf(Const.FooterParameterKey.PostSend);
            // Only the first [PostSend] is a split point. Blocks are built as in the header, with
            // Command objects whose SendTiming is After placed between prefix and suffix.
            int nPostSendLength = Const.FooterParameterKey.PostSend.Length;

            // ハードフッターにObjectCommandの定義がない場合
            if (nPostSendBlockPosition < 0)
            {
                // Without [PostSend] the template is one block and no post-send Command objects
                // are emitted, whatever bNextPrinterSettingObject was.
                this.m_oFooterCommand.Add(this.m_oAscIIEncoding.Encoding.GetBytes(CommandSet));
                return;
            }

            // PostSendの前の文字列をコマンドブロックに分割する

            if (nPostSendBlockPosition > 0)
            {
                this.m_oFooterCommand.Add(this.m_oAscIIEncoding.Encoding.GetBytes(CommandSet.Substring(0, nPostSendBlockPosition)));
            }
            // ObjectCommandを画面遷移後に送信する
            List<byte[]> oPostSendObjectList = this.ReplaceCommandObjectParameter(CommandType,false, DesignSettings, PrintOperationSettings, ObjectData);
            // This runs once for each template containing [PostSend].
            foreach (byte[] oObject in oPostSendObjectList)
            {
                this.m_oFooterCommand.Add(oObject);
            }

            // PostSendの後の文字列をコマンドブロックに分割する
            if (nPostSendBlockPosition + nPostSendLength < CommandSet.Length)
            {
                // Example: "X[PostSend]YZ" yields "X", the object blocks, then "YZ"; text after
                // the key is added only when present.
                this.m_oFooterCommand.Add(this.m_oAscIIEncoding.Encoding.GetBytes(CommandSet.Substring(nPostSendBlockPosition + nPostSendLength,CommandSet.Length - (nPostSendBlockPosition + nPostSendLength))));
            }
        }

        /// <summary>
        /// [SheetCut]を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="SheetValue">注文書に設定されているシートレート面付け　無しの場合はV30ではSheetValue＝１にしているが、V50ではSheetValue＝０にしている</param>
        /// <param name="CutType">刃位置カット（カットタイミングで排紙する）、排紙カット（排紙固定位置での排紙カット）、カットなし（台紙の場合ともかく排紙している）</param>
        /// <param name="CutQty">カットタイミングで排紙する</param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceSheetCutParameter(DesignSettings DesignSettings, int SheetValue, int CutType, int CutQty, string sKey, ref string CommandSet)
        {
            int value=0;
            // The value is chosen in this order: None and Eject give 0; a cut quantity of 0 or
            // less gives the sheet value; otherwise the smaller of the two is used. Example: a
            // sheet value of 4 with CutQty 3 gives 3, with CutQty 6 gives 4, and with CutQty 0
            // gives 4.
            if (CutType==(int)EnumCutType.None)
            { // カットなしの場合は切断なし
                value = 0;
            }
            else if (CutType ==(int)EnumCutType.Eject)
            { // 排紙カットの場合は、面付け数を無視して面付け数分印刷する
                value = 0;
            }
            else if (CutQty <= 0)
            { // Wパラメータ値は、印字後に何回排紙を行うかを指定するのでシートレート
                value = SheetValue;
            }
            else
            {   // シートカットの場合は、切断枚数に到達するか、Wパラメータ値の印刷枚数に達した時に切断する
                value = Math.Min(CutQty, SheetValue);
            }
            CommandSet = CommandSet.Replace(sKey, value.ToString());
        }
        
        /// <summary>
        /// [Qty]を置換する
        /// </summary>
        /// <param name="SheetValue">注文書に設定されているシートレート面付け　無しの場合はV30ではSheetValue＝１にしているが、V50ではSheetValue＝０にしている</param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceQtyParameter(int SheetValue, string sKey, ref string CommandSet)
        {
            // The sheet value is written unpadded, so 0 becomes "0" and 12 becomes "12".
            CommandSet = CommandSet.Replace(sKey, (SheetValue).ToString());
        }

        /// <summary>
        /// [MaxYdot]を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceMaxYdotParameter(DesignSettings DesignSettings, string sKey, ref string CommandSet)
        {
            decimal nMaxYdot = this.GetMaxYdotParameter(DesignSettings);
            // The printable height, truncated and padded to four digits: 831.5 gives "0831".
            CommandSet = CommandSet.Replace(sKey, ((int)nMaxYdot).ToString("D4"));
        }

        /// <summary>
        /// [MaxXdot]を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceMaxXdotParameter(DesignSettings DesignSettings, string sKey, ref string CommandSet)
        {
            decimal nMaxXdot = this.GetMaxXdotParameter(DesignSettings);
            // The printable width, truncated and padded to four digits in the same way.
            CommandSet = CommandSet.Replace(sKey, ((int)nMaxXdot).ToString("D4"));
        }

        /// <summary>
        /// [MaxYdotf]を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceMaxYdotfParameter(DesignSettings DesignSettings, string sKey, ref string CommandSet)
        {
            decimal nMaxYdot = this.GetMaxYdotParameter(DesignSettings);
            // The full decimal printable height via decimal.ToString, using the current culture.
            CommandSet = CommandSet.Replace(sKey, nMaxYdot.ToString());
        }

        /// <summary>
        /// [MaxXdotf]を置換する
        /// </summary>
        /// <param name="DesignSettings"></param>
        /// <param name="sKey"></param>
        /// <param name="CommandSet"></param>
        private void ReplaceMaxXdotfParameter(DesignSettings DesignSettings, string sKey, ref string CommandSet)
        {
            decimal nMaxXdot = this.GetMaxXdotParameter(DesignSettings);
            // The full decimal printable width, formatted the same way as [MaxYdotf].
            CommandSet = CommandSet.Replace(sKey, nMaxXdot.ToString());
        }
        #endregion
        #endregion 

        #region 例外定義
        /// <summary>
        /// ヘッダーコマンド作成中に発生する例外
        /// </summary>
        public class HeaderCommandBuilderException : System.Exception
        {
            /// <summary>
            /// 既定のプロパティ値を使用してExceptionクラスの新しいインスタンスを初期化します。
            /// </summary>
            public HeaderCommandBuilderException()
            {
            }

            /// <summary>
            /// エラーメッセージを指定してExceptionクラスの新しいインスタンスを初期化します。
            /// </summary>
            /// <param name="sMessage"></param>
            public HeaderCommandBuilderException(string sMessage)
                : base(sMessage)
            {
            }

            /// <summary>
            /// シリアル化したデータを使用してSystem.Exceptionクラスの、指定したシリアル化情報と
            /// コンテキストを持つ、新しいインスタンスを初期化します。
            /// </summary>
            /// <param name="oInfo"></param>
            /// <param name="oContext"></param>
            protected HeaderCommandBuilderException(System.Runtime.Serialization.SerializationInfo oInfo, System.Runtime.Serialization.StreamingContext oContext)
                : base(oInfo, oContext)
            {
            }

            /// <summary>
            /// エラーメッセージと、このExceptionの原因となった内部Exceptionへの参照を指定して
            /// Exceptionクラスの新しいインスタンスを初期化します。
            /// </summary>
            /// <param name="sMessage"></param>
            /// <param name="oInnerException"></param>
            public HeaderCommandBuilderException(string sMessage, System.Exception oInnerException)
                : base(sMessage, oInnerException)
            {
            }
        }
        /// <summary>
        /// フッターコマンド作成中に発生する例外
        /// </summary>
        public class FooterCommandBuilderException : System.Exception
        {
            /// <summary>
            /// 既定のプロパティ値を使用してExceptionクラスの新しいインスタンスを初期化します。
            /// </summary>
            public FooterCommandBuilderException()
            {
            }

            /// <summary>
            /// エラーメッセージを指定してExceptionクラスの新しいインスタンスを初期化します。
            /// </summary>
            /// <param name="sMessage"></param>
            public FooterCommandBuilderException(string sMessage)
                : base(sMessage)
            {
            }

            /// <summary>
            /// シリアル化したデータを使用してSystem.Exceptionクラスの、指定したシリアル化情報と
            /// コンテキストを持つ、新しいインスタンスを初期化します。
            /// </summary>
            /// <param name="oInfo"></param>
            /// <param name="oContext"></param>
            protected FooterCommandBuilderException(System.Runtime.Serialization.SerializationInfo oInfo, System.Runtime.Serialization.StreamingContext oContext)
                : base(oInfo, oContext)
            {
            }

            /// <summary>
            /// エラーメッセージと、このExceptionの原因となった内部Exceptionへの参照を指定して
            /// Exceptionクラスの新しいインスタンスを初期化します。
            /// </summary>
            /// <param name="sMessage"></param>
            /// <param name="oInnerException"></param>
            public FooterCommandBuilderException(string sMessage, System.Exception oInnerException)
                : base(sMessage, oInnerException)
            {
            }
        }
        #endregion
    }
}
