/*
 * Rewrites variable values inside the shared oVariableData array through a series of passes:
 * expression calculation, price check codes, string editing, cross checks with join splitting,
 * check digits and copies after editing. Each pass has a wrapper that runs the Layout variables
 * first and then the Global, Head and Tail variables only when the matching file field is set,
 * stopping at the first false result. Each per-reference pass gets that reference's variable list
 * and picks non-child targets, skipping those that m_oTargetVariableInfos marks as not editable.
 * It reads values with GetDataFromVariableRecord and writes results with SetDataToVariableRecord.
 * Most passes then refresh dependent child data through SetReferencedChildData. Because every
 * write lands in the same array that later reads use, the order of passes and of targets decides
 * which values each calculation sees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using TELRIVIA.MLV5.Common.File;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;
using TELRIVIA.MLV5.Common.Input;
using TELRIVIA.MLV5.Common.Input.Data;
using EnumVariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference;



namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// プリンタコマンド作成プロセスクラス
    /// </summary>
    public partial class CreatePrinterCommandProc
    {
        /// <summary>
        /// 式計算処理
        /// </summary>
        /// <param name="eReference">参照区分</param>
        /// <param name="oVariableData">変数データ</param>
        /// <returns>実行結果</returns>
        private bool SetExpressionData( EnumPrintVariableReference eReference, ref string[] oVariableData )
        {
            //-------------------------------------
            // 対象区分(参照区分)の変数のリストを取得
            //-------------------------------------

            // 参照区分に該当する変数のリストを取得。
            ArrayOfVariable oVariableList;
            // GetVariables returns the list for Layout, Global, Head or Tail. The same list is
            // used both to choose the targets and as the source of every operand value below.
            oVariableList = this.GetVariables( eReference );

            //-------------------------------------
            // 対象変数の抽出
            //-------------------------------------

            // 「計算」かつ「式計算」かつ「子でない」変数を抽出する。
            IEnumerable<VariableItem> oTargetVariableList;
            // Child variables are left out here; their data is refreshed by SetReferencedChildData
            // after their parent has been written. The query is lazy, so it is evaluated only as
            // the foreach below enumerates it.
            oTargetVariableList = oVariableList.Where( ( oItem ) => { return ( oItem.Type == EnumVariableType.Calculate )
                                                                          && ( oItem.CalculateSettings.CalculateType == EnumCalculateType.Calculate )
                                                                          && ( oItem.IsChild == false ); } );

            //-------------------------------------
            // 対象変数データ取得・式計算・書き戻し
            //-------------------------------------

            // 変数データ取得用の変数番号群リストを作成する。（現在の参照区分分）
            ArrayOfVariableValueItem oVariableValueItemList;

            // 対象変数リストの要素分処理を行う。
            foreach ( VariableItem oTargetVariable in oTargetVariableList )
            {
                // 対象変数が参照出来ない場合
                if ( this.m_oTargetVariableInfos.CanEdit( eReference, oTargetVariable.Number ) == false )
                {
                    // A variable that m_oTargetVariableInfos does not allow editing for this
                    // reference keeps its current data, and no message is shown.
                    continue;
                }

                // 新規に変数データ取得用の変数番号群リストを作成する。
                oVariableValueItemList = new ArrayOfVariableValueItem();
                // The operand list is rebuilt for every target and holds every variable of the
                // reference, not only those the expression names. A value written by an earlier
                // target in this loop is therefore read back from the current array.
                foreach ( VariableItem oVariable in oVariableList )
                {
                    // Only Global maps to the Global reference. Layout, Head and Tail all map to
                    // Local, so the calculator sees those lists as local variables.
                    oVariableValueItemList.Add( new VariableValueItem()
                    {
                        Number = oVariable.Number,
                        InputLength = oVariable.Length,
                        Reference = ( eReference == EnumPrintVariableReference.Global ) ? EnumVariableReference.Global : EnumVariableReference.Local,
                        Value = this.GetDataFromVariableRecord( eReference, oVariable, oVariableList, oVariableData )
                    } );
                }

                // 変数の中から計算用のエンコードを使用して式計算を実行。
                MLCalculateVariable oMLCalculateVariable;
                // The calculator receives the expression text, the full variable definition list
                // and the web name of the encoding held by m_oMLEncoding. It is created anew for
                // each target.
                oMLCalculateVariable = new MLCalculateVariable( oTargetVariable.CalculateSettings.ExpressionSettings.Expression, oVariableList.ToList<VariableItem>(), this.m_oMLEncoding.Encoding.WebName );

                // 式計算を実行
                String sMessageID;
                String sResult;
                // On failure sMessageID is not consulted, and only IsNumericalExpression decides
                // the outcome. With the flag off, a warning is shown and the result becomes zeros
                // of the target's length, for example "00000" for Length 5. That value is then
                // written exactly like a normal result.
                if ( oMLCalculateVariable.Run( oVariableValueItemList, out sResult, out sMessageID ) == false )
                {
                    // 「数値演算エラーの発生」オプションが「エラーにする」かどうか？
                    if ( this.m_oPrintOperationSettings.ErrorSettings.IsNumericalExpression == true )
                    {
                        // 「式計算(数値演算)エラー」(Err06040201)
                        ShowError( "Err06040201", oTargetVariable.Name );
                        // Returning here leaves the targets already processed written into
                        // oVariableData. Later targets in this reference, and any later
                        // references, are not calculated.
                        return ( false );
                    }
                    // 「数値演算エラーの発生」オプションが「警告にして継続実行」の場合
                    else
                    {
                        // 「式計算(数値演算)エラーで警告にして継続実行をします。」(Wrn06040202)
                        ShowError( "Wrn06040202", oTargetVariable.Name );
                        // 変数長分０を取得する（fill用）
                        sResult = new String( '0', oTargetVariable.Length );
                    }
                }

                // 式計算結果を対象変数に設定し、右にトリムして、サイズ分右にパディングする。バイナリデータ指定はしない。
                this.SetDataToVariableRecord( sResult, EnumVariableEditDataModify.TrimAndPadding, false, eReference, oTargetVariable, oVariableList, ref oVariableData );

                // 子変数の前後変数データを対象区分と同じで、変数番号が1から連番に存在する場合は、編集処理済みかを再調査して格納する
                if ( this.SetReferencedChildData( eReference, oTargetVariable, oVariableList, ref oVariableData ) == false )
                {
                    // A failed child refresh ends the pass even though this target's own value has
                    // already been stored.
                    return ( false );
                }
            }

            // Also true when no variable matched the filter or when every target was skipped.
            return ( true );
        }

        /// <summary>
        /// プライスチェックコード処理
        /// </summary>
        /// <param name="bIsTaxAfter">税編集後かどうか？</param>
        /// <param name="oVariableData">変数データ</param>
        /// <returns>実行結果</returns>
        private bool SetPriceCDData( bool bIsTaxAfter, ref string[] oVariableData )
        {
            // レイアウト
            if ( this.SetPriceCDData( EnumPrintVariableReference.Layout, bIsTaxAfter, ref oVariableData ) == false )
            {
                // Layout is always processed. The other references run only when their file field
                // is set, and each one returns at the first false, so later references are left
                // untouched. bIsTaxAfter is passed through unchanged, so the same wrapper serves
                // both the before-tax run and the after-tax run.
                return ( false );
            }

            // グローバル
            if ( this.m_oGlobalFile != null )
            {
                // Global runs second and is skipped entirely when m_oGlobalFile is null.
                if ( this.SetPriceCDData( EnumPrintVariableReference.Global, bIsTaxAfter, ref oVariableData ) == false )
                {
                    return ( false );
                }
            }

            // ヘッド
            if ( this.m_oHeadFile != null )
            {
                // Head runs third and only when m_oHeadFile is set.
                if ( this.SetPriceCDData( EnumPrintVariableReference.Head, bIsTaxAfter, ref oVariableData ) == false )
                {
                    return ( false );
                }
            }


            // テール
            if ( this.m_oTailFile != null )
            {
                // Tail runs last and only when m_oTailFile is set.
                if ( this.SetPriceCDData( EnumPrintVariableReference.Tail, bIsTaxAfter, ref oVariableData ) == false )
                {
                    return ( false );
                }
            }

            // True when every reference that was run succeeded.
            return ( true );
        }

        /// <summary>
        /// プライスチェックコード処理
        /// </summary>
        /// <param name="eReference">参照区分</param>
        /// <param name="bIsTaxAfter">税編集後かどうか？</param>
        /// <param name="oVariableData">変数データ</param>
        /// <returns>実行結果</returns>
        private bool SetPriceCDData( EnumPrintVariableReference eReference, bool bIsTaxAfter, ref string[] oVariableData )
        {
            //-------------------------------------
            // 対象区分(参照区分)の変数のリストを取得
            //-------------------------------------

            // 参照区分に該当する変数のリストを取得。
            ArrayOfVariable oVariableList;
            // The targets and every variable they read come from this one reference's list.
            oVariableList = this.GetVariables( eReference );

            //-------------------------------------
            // 対象変数の抽出
            //-------------------------------------

            // 「計算」かつ「プライスチェック」かつ「子でない」変数を抽出する。
            IEnumerable<VariableItem> oTargetVariableList;
            // IsExecutePriceCD checks the variable type, the calculation type and whether the
            // variable's timing matches bIsTaxAfter. Only price check variables meant for this
            // run, and not children, become targets.
            oTargetVariableList = oVariableList.Where( ( oItem ) => { return ( this.IsExecutePriceCD( bIsTaxAfter, oItem ) == true )
                                                                          && ( oItem.IsChild == false ); } );

            //-------------------------------------
            // 対象変数データ取得・プライスチェック・書き戻し
            //-------------------------------------

            // 対象変数リストの要素分処理を行う。
            foreach ( VariableItem oTargetVariable in oTargetVariableList )
            {
                // 対象変数が参照出来ない場合
                if ( this.m_oTargetVariableInfos.CanEdit( eReference, oTargetVariable.Number ) == false )
                {
                    // Variables not editable for this reference keep their data silently.
                    continue;
                }

                // 計算対象区分は下の処理をスキップ
                if ( oTargetVariable.CalculateSettings.PriceCheckCodeSettings.IsAfterEditTax == true && bIsTaxAfter == false )
                {
                    // A target marked for after-tax editing is skipped in the before-tax run.
                    continue;
                }

                // 計算対象区分は下の処理をスキップ
                if ( oTargetVariable.CalculateSettings.PriceCheckCodeSettings.IsAfterEditTax == false && bIsTaxAfter == true )
                {
                    // A target marked for before-tax editing is skipped in the after-tax run.
                    continue;
                }

                // プライスチェック対象変数から変数データを取得
                VariableItem oCalcTargetVariable;
                // The source variable is looked up by number in this reference's list only. A
                // number that does not resolve there ends the whole pass with an error, whatever
                // ErrorSettings says.
                oCalcTargetVariable = oVariableList.GetVariable( oTargetVariable.CalculateSettings.PriceCheckCodeSettings.VariableNumber );
                if ( oCalcTargetVariable == null )
                {
                    // 「プライスチェックコードの計算対象に指定している変数が存在しません。」(Err06040301)
                    ShowError( "Err06040301", oTargetVariable.Name );
                    return ( false );
                }

                // プライスチェックコードは変数情報を使用して取得するように変更
                String sVariableWholeData;
                // The source's current value is read from oVariableData, so any result that an
                // earlier pass or target has already written there is what gets checked.
                sVariableWholeData = this.GetDataFromVariableRecord( eReference, oCalcTargetVariable, oVariableList, oVariableData );

                // 指定可能桁数からカットデータに変更
                String sTargetCalcData;
                // StartPos and EndPos are inclusive byte positions. For StartPos 3 and EndPos 7,
                // MidB takes 7 - 3 + 1 = 5 bytes starting at the third byte.
                sTargetCalcData = this.m_oMLEncoding.MidB(
                    sVariableWholeData,
                    oTargetVariable.CalculateSettings.PriceCheckCodeSettings.StartPos,
                    oTargetVariable.CalculateSettings.PriceCheckCodeSettings.EndPos - oTargetVariable.CalculateSettings.PriceCheckCodeSettings.StartPos + 1
                );

                // プライスチェック
                String sCalcedData;
                // CalculatePriceCd works only on the cut substring. When it fails, IsPriceCheck
                // chooses between stopping the pass and continuing with a warning. On the warning
                // path, the configured ErrorChar is stored in place of the code.
                if ( this.m_oMLEdit.CalculatePriceCd( sTargetCalcData, out sCalcedData ) == false )
                {
                    // 「数値演算エラーの発生」オプションが「エラーにする」かどうか？
                    if ( this.m_oPrintOperationSettings.ErrorSettings.IsPriceCheck == true )
                    {
                        // 「プライスチェックコードの計算に失敗しました。」(Err06040302)
                        ShowError( "Err06040302", oTargetVariable.Name );
                        // Stopping here leaves earlier targets' codes already written.
                        return ( false );
                    }
                    // 「数値演算エラーの発生」オプションが「警告にして継続実行」の場合
                    else
                    {
                        // 「プライスチェックコードの計算に失敗し警告にして継続実行をします。」(Wrn06040302)
                        ShowError( "Wrn06040302", oTargetVariable.Name );
                        // エラー文字を計算文字変数にセット
                        sCalcedData = oTargetVariable.CalculateSettings.PriceCheckCodeSettings.ErrorChar;
                    }
                }

                // プライスチェック結果を対象変数に設定し、パディングして、サイズ分トリム＆パディングする。バイナリデータ指定はしない。
                // プライスチェック
                this.SetDataToVariableRecord( sCalcedData, EnumVariableEditDataModify.TrimAndPadding, false, eReference, oTargetVariable, oVariableList, ref oVariableData );

                // 子変数の前後変数データを対象区分と同じで、変数番号が1から連番に存在する場合は、編集処理済みかを再調査して格納する
                if ( this.SetReferencedChildData( eReference, oTargetVariable, oVariableList, ref oVariableData ) == false )
                {
                    // A failed child refresh stops the pass after this target's code has been
                    // stored.
                    return ( false );
                }
            }

            // True when no target failed, including when there were no targets.
            return ( true );
        }

        /// <summary>
        /// プライスチェックコードを実行するか？
        /// </summary>
        /// <param name="bIsTaxAfter">税編集後かどうか？</param>
        /// <param name="oVariable">調査対象変数</param>
        /// <returns>実行結果</returns>
        private bool IsExecutePriceCD( bool bIsTaxAfter, VariableItem oVariable )
        {
            // 変数種別が計算項目でない場合
            if ( oVariable.Type != EnumVariableType.Calculate )
            {
                // All three conditions must hold. A variable that is not of the calculated type is
                // rejected before its CalculateSettings are read.
                return ( false );
            }

            // 計算変数区分がプライスチェックコードでない場合
            if ( oVariable.CalculateSettings.CalculateType != EnumCalculateType.PriceCheckCode )
            {
                // Expression and check-digit variables are handled by their own passes and are
                // rejected here.
                return ( false );
            }

            // プライスチェックコードの実行タイミングが、編集処理と一致するか
            if ( oVariable.CalculateSettings.PriceCheckCodeSettings.IsAfterEditTax != bIsTaxAfter )
            {
                // The timing must equal the run: IsAfterEditTax true matches only bIsTaxAfter
                // true, and false matches only false.
                return ( false );
            }

            // Reached only for price check variables whose timing matches this run.
            return ( true );
        }


        /// <summary>
        /// 編集処理
        /// </summary>
        /// <param name="oVariableData">変数データ</param>
        /// <returns>実行結果</returns>
        private bool SetEditStringData( ref string[] oVariableData )
        {
            // レイアウト
            if ( this.SetEditStringData( EnumPrintVariableReference.Layout, ref oVariableData ) == false )
            {
                // Same order as the other wrappers: Layout first, then Global, Head and Tail when
                // their files are set, stopping at the first failure.
                return ( false );
            }

            // グローバル
            if ( this.m_oGlobalFile != null )
            {
                // Global editing runs only when m_oGlobalFile is set.
                if ( this.SetEditStringData( EnumPrintVariableReference.Global, ref oVariableData ) == false )
                {
                    return ( false );
                }
            }

            // ヘッド
            if ( this.m_oHeadFile != null )
            {
                // Head editing runs only when m_oHeadFile is set.
                if ( this.SetEditStringData( EnumPrintVariableReference.Head, ref oVariableData ) == false )
                {
                    return ( false );
                }
            }


            // テール
            if ( this.m_oTailFile != null )
            {
                // Tail editing runs only when m_oTailFile is set.
                if ( this.SetEditStringData( EnumPrintVariableReference.Tail, ref oVariableData ) == false )
                {
                    return ( false );
                }
            }

            // True when every reference that was run edited without a stopping error.
            return ( true );
        }

        /// <summary>
        /// 編集処理
        /// </summary>
        /// <param name="eReference">参照区分</param>
        /// <param name="oVariableData">変数データ</param>
        /// <returns>実行結果</returns>
        private bool SetEditStringData( EnumPrintVariableReference eReference, ref string[] oVariableData )
        {
            //-------------------------------------
            // 対象区分(参照区分)の変数のリストを取得
            //-------------------------------------

            // 参照区分に該当する変数のリストを取得。
            ArrayOfVariable oVariableList;
            // Edit targets, rate variables for local tax rates and the variables read for the
            // child refresh all come from this list.
            oVariableList = this.GetVariables( eReference );

            //-------------------------------------
            // 対象変数の抽出
            //-------------------------------------

            // 「編集」もしくは「編集＋制限」かつ「子でない」変数を抽出する。
            IEnumerable<VariableItem> oTargetVariableList;
            // EditParameterType is stored as an int, so it is compared against the two enum values
            // cast to int. Variables with any other edit type, and children, are left unedited.
            oTargetVariableList = oVariableList.Where( ( oItem ) => { return ( ( oItem.EditParameterType == (int)EnumVariableEditParameterType.Edit ) || ( oItem.EditParameterType == (int)EnumVariableEditParameterType.EditValidate ) )
                                                                          && ( oItem.IsChild == false ); } );

            //-------------------------------------
            // 対象変数データ取得・編集・書き戻し
            //-------------------------------------

            // 対象変数リストの要素分処理を行う。
            foreach ( VariableItem oTargetVariable in oTargetVariableList )
            {
                // 対象変数が参照出来ない場合
                if ( this.m_oTargetVariableInfos.CanEdit( eReference, oTargetVariable.Number ) == false )
                {
                    // Non-editable targets keep their data, and no message is shown.
                    continue;
                }


                // 編集で使用する文字列群に飛ばす。
                // 複数データとして処理する都合上、配列型でする必要がある。
                // 改行単依配列データの取得か？
                String[] oTargetVariableStringArray;
                // Sequence items can hold several entries joined by the 0x06 character. Splitting
                // them lets each entry go through the whole edit chain and be cut to the variable
                // length on its own, while any other variable is wrapped in a one-element array.
                // After the loop, more than one entry is rejoined with 0x06 and written with
                // Padding only. A single entry is written with TrimAndPadding and the variable's
                // binary flag.
                if ( oTargetVariable.IsItemSequenceItem() )
                {
                    // 「<その他の文字：006h(半角インターバル)>」を区切り文字として改行単依配列データを取得
                    oTargetVariableStringArray = this.GetDataFromVariableRecord( eReference, oTargetVariable, oVariableList, oVariableData ).Split( new Char[] { '\x0006' } );
                }

                // 改行単依配列データ以外の場合
                else
                {
                    // 改行単依配列データ比較用
                    oTargetVariableStringArray = new String[] { this.GetDataFromVariableRecord( eReference, oTargetVariable, oVariableList, oVariableData ) };
                }


                // 配列分処理を回す
                for ( int nStringArrayCounter = 0; nStringArrayCounter < oTargetVariableStringArray.Length; nStringArrayCounter++ )
                {

                    // 編集実行可否フラグ
                    bool bIsExecuteEditFunction;
                    // Turned off by a warning in the tax, comma, price symbol or add-character
                    // step. Every later step then passes its input through, so the entry ends as
                    // an empty string padded to the variable length.
                    bIsExecuteEditFunction = true;

                    // 編集後の文字群を取得用変数
                    String sEditedCharacters;
                    // Overwritten at the end of each iteration with the cut and padded result.
                    sEditedCharacters = String.Empty;

                    // 現在比較中の文字列
                    String sTargetString;
                    // Each stage below reads the previous stage's output and writes its own, so
                    // the order is fixed. It runs line feed cut, character cut, tax, comma, price
                    // symbol, add character, alignment, replacement, space-to-zero and finally the
                    // length cut.
                    sTargetString = oTargetVariableStringArray[ nStringArrayCounter ];

                    //-------------------------------------
                    // 改行カット
                    //-------------------------------------
                    String sLineFeedCutString;

                    // 「改行カット」オプションが「有効」か？
                    if ( oTargetVariable.EditParameter.RemoveLineFeed == false )
                    {
                        // 新しい文字列を格納
                        sLineFeedCutString = sTargetString;
                    }
                    // 「改行カット」オプションが「有効」の場合
                    else
                    {
                        // 改行カット
                        sLineFeedCutString = this.m_oMLEdit.PackNewLine( sTargetString, false );
                    }


                    //-------------------------------------
                    // 指定文字カット
                    //-------------------------------------
                    String sCutCharacterString;

                    // 「指定文字カット」オプションが「有効」か？
                    if ( oTargetVariable.EditParameter.RemoveCharacterSettings.IsEnabled == false )
                    {
                        // 新しい文字列を格納
                        sCutCharacterString = sLineFeedCutString;
                    }
                    // 「指定文字カット」オプションが「有効」の場合
                    else
                    {
                        // 指定文字カット
                        if ( this.m_oMLEdit.PackString( sLineFeedCutString, oTargetVariable.EditParameter.RemoveCharacterSettings.RemoveChar, false, out sCutCharacterString ) == false )
                        {
                            // 「変数「%1」の指定文字カットに失敗しました。」(Err06010301)
                            ShowError( "Err06010301", oTargetVariable.Name );
                            // A character cut failure always ends the pass; unlike the tax, comma,
                            // price symbol and add-character steps, it has no warning option.
                            // Targets already edited keep their new values.
                            return ( false );
                        }
                    }



                    //-------------------------------------
                    // 税編集
                    //-------------------------------------
                    String sTaxString;
                    // With tax editing off, the cut string goes straight on to comma editing.
                    if ( oTargetVariable.EditParameter.TaxEditSettings.IsEnabled == false )
                    {
                        // 新しい文字列を格納
                        sTaxString = sCutCharacterString;
                    }
                    else
                    {
                        // Ver3.0 変数による税率の指定の時は設定したVARIABLE項目から取得
                        VariableItem sTaxVariableSelectionNumber;
                        // This holds the VariableItem that supplies the tax rate. It stays null
                        // unless the rate comes from a variable and that variable is found.
                        sTaxVariableSelectionNumber = null;

                        // オプション計算変数の「計算対象データ」、「それぞれの編集項目」が「税計算」かどうか調べる
                        // 「部分切り出し」、「税計算」、「日付計算」、「経過日数計算」は参照時に割り当ての変更あり
                        if ( oTargetVariable.Type == EnumVariableType.Standard ||
                            oTargetVariable.Type == EnumVariableType.Calculate ||
                            oTargetVariable.Type == EnumVariableType.Sequence ||
                            oTargetVariable.Type == EnumVariableType.Copy )
                        {
                            // 税編集
                            if ( oTargetVariable.EditParameter.TaxEditSettings.TaxSelectionType == EnumTaxSelectionType.Variable )
                            {
                                // A rate variable is looked up only for Standard, Calculate,
                                // Sequence and Copy targets using the Variable selection type.
                                // Both the reference and the selection number must be set,
                                // otherwise no rate variable is chosen.
                                if ( oTargetVariable.EditParameter.TaxEditSettings.TaxVariableReference != null
                                     && oTargetVariable.EditParameter.TaxEditSettings.TaxVariableSelectionNumber != null )
                                {
                                    // A Global reference searches the Global file's variables, and
                                    // the search is skipped when no Global file or variable list
                                    // is loaded.
                                    if ( ( EnumVariableReference )oTargetVariable.EditParameter.TaxEditSettings.TaxVariableReference == EnumVariableReference.Global )
                                    {
                                        // グローバルファイルがあるかチェック
                                        if ( m_oGlobalFile != null
                                             && m_oGlobalFile.Variables != null )
                                        {
                                            foreach ( VariableItem oItem in m_oGlobalFile.Variables )
                                            {
                                                // Matching uses the numeric part of the variable
                                                // number, and the loop stops at the first match.
                                                if ( oItem.Number.Number == oTargetVariable.EditParameter.TaxEditSettings.TaxVariableSelectionNumber.Number )
                                                {
                                                    // The found item's own TaxVariableReference is set
                                                    // to Global so that the read below picks the Global
                                                    // list and the Global reference.
                                                    sTaxVariableSelectionNumber = oItem;
                                                    // グローバルを参照しているか確認したいので
                                                    sTaxVariableSelectionNumber.EditParameter.TaxEditSettings.TaxVariableReference = EnumVariableReference.Global;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A reference other than Global is used only when it is
                                        // Local. It then searches the current reference's list,
                                        // whichever of Layout, Head or Tail that is.
                                        if ( ( EnumVariableReference )oTargetVariable.EditParameter.TaxEditSettings.TaxVariableReference == EnumVariableReference.Local )
                                        {
                                            foreach ( VariableItem oItem in oVariableList )
                                            {
                                                // Same match on the numeric part of the number, and
                                                // the first hit is used.
                                                if ( oItem.Number.Number == oTargetVariable.EditParameter.TaxEditSettings.TaxVariableSelectionNumber.Number )
                                                {
                                                    // Marked Local so the read below uses the current
                                                    // reference and list.
                                                    sTaxVariableSelectionNumber = oItem;
                                                    // ローカルを参照しているか確認したいので
                                                    sTaxVariableSelectionNumber.EditParameter.TaxEditSettings.TaxVariableReference = EnumVariableReference.Local;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // 税率に代入する値を求める
                        decimal sTaxVariableValue;
                        // Stays 0 unless sTemp parses as a decimal; "10" gives 10, while empty,
                        // blank or non-numeric text leaves 0. The parsed value is applied only
                        // when a rate variable was found.
                        sTaxVariableValue = 0;

                        String sTemp;
                        sTemp = String.Empty;

                        // オプション計算変数の「計算対象データ」、「それぞれの編集項目」が「税計算」の一部
                        try
                        {
                            // A rate variable marked Global is read from the Global list with the
                            // Global reference. Every other case reads with the current reference
                            // and list, and any exception from either read is caught and leaves
                            // sTemp empty.
                            if ( sTaxVariableSelectionNumber != null && sTaxVariableSelectionNumber.EditParameter.TaxEditSettings.TaxVariableReference != null
                                 && sTaxVariableSelectionNumber.EditParameter.TaxEditSettings.TaxVariableReference == EnumVariableReference.Global )
                            {
                                sTemp = GetDataFromVariableRecord( EnumPrintVariableReference.Global, sTaxVariableSelectionNumber, m_oGlobalFile.Variables, oVariableData );
                            }
                            else
                            {
                                sTemp = GetDataFromVariableRecord( eReference, sTaxVariableSelectionNumber, oVariableList, oVariableData );
                            }
                        }
                        catch ( Exception )
                        {
                            sTemp = String.Empty;
                        }

                        //指定された変数が百分率最小値記号項目の場合
                        if ( sTemp.Length > 0 && !String.IsNullOrWhiteSpace( sTemp ) )
                        {
                            // 半角の百分率最小値記号項目をdecimalに変換
                            decimal.TryParse( sTemp, out sTaxVariableValue );
                        }

                        // 代入する値を求める
                        TaxEditSettings sTaxEditSettings;
                        // The settings passed to the tax step are taken from the target's
                        // EditParameter.
                        sTaxEditSettings = oTargetVariable.EditParameter.TaxEditSettings;
                        // Only a found rate variable replaces TaxRate. Otherwise the configured
                        // settings go to the tax step as they stand.
                        if ( sTaxVariableSelectionNumber != null )
                        {
                            sTaxEditSettings.TaxRate = sTaxVariableValue;
                        }

                        // 税編集
                        Int32 nReturnValue;
                        // GetTaxStringForMLComponent returns -1 when no rate could be determined,
                        // 1 when the tax calculation itself failed, and 0 on success. Only a
                        // calculation failure is subject to the IsTaxEdit option.
                        nReturnValue = this.GetTaxStringForMLComponent( sCutCharacterString, sTaxEditSettings, out sTaxString );
                        if ( nReturnValue == -1 )
                        {
                            // 「税計算に失敗しました。」(Err06010401)
                            ShowError( "Err06010401" );
                            // A missing or unusable rate always stops the pass, and this message
                            // carries no variable name.
                            return ( false );
                        }
                        else if ( nReturnValue == 1 )
                        {
                            // 「数値演算エラーの発生」オプションが「エラーにする」かどうか？
                            if ( this.m_oPrintOperationSettings.ErrorSettings.IsTaxEdit == true )
                            {
                                // 「税計算に失敗しました。」(Err06010401)
                                ShowError( "Err06010401" );
                                // With IsTaxEdit on, a calculation failure also stops the pass.
                                return ( false );
                            }
                            // 「数値演算エラーの発生」オプションが「警告にして継続実行」の場合
                            else
                            {
                                // 「税計算に失敗し警告にして継続実行をします。」(Wrn06010401)
                                ShowError( "Wrn06010401" );
                                // The warning path leaves the tax result empty and turns off every
                                // later edit step for this entry.
                                sTaxString = String.Empty;
                                // 以後の編集処理をスキップ
                                bIsExecuteEditFunction = false;
                            }
                        }
                    }


                    //-------------------------------------
                    // カンマ編集
                    //-------------------------------------
                    Boolean bIsZeroEditToYen;
                    // Set by comma editing and passed on to price symbol editing. It stays false
                    // when comma editing is skipped or turned off.
                    bIsZeroEditToYen = false;

                    String sCommaEditedString;
                    // Skipped when an earlier warning stopped editing or when CommaEdit is None.
                    // Half passes true to SupplyStringComma, and any other value that is not None
                    // passes false.
                    if ( ( bIsExecuteEditFunction == false ) || ( oTargetVariable.EditParameter.CommaEdit == EnumCommaEdit.None ) )
                    {
                        // 新しい文字列を格納
                        sCommaEditedString = sTaxString;
                    }
                    else
                    {
                        Boolean bIsHalf;
                        if ( oTargetVariable.EditParameter.CommaEdit == EnumCommaEdit.Half )
                        {
                            bIsHalf = true;
                        }
                        else
                        {
                            bIsHalf = false;
                        }

                        // カンマ編集
                        if ( this.m_oMLEdit.SupplyStringComma( sTaxString, bIsHalf, out sCommaEditedString, out bIsZeroEditToYen ) == false )
                        {
                            // 「数値演算エラーの発生」オプションが「エラーにする」かどうか？
                            if ( this.m_oPrintOperationSettings.ErrorSettings.IsYenCommaEdit == true )
                            {
                                // 「変数「%1」のカンマ編集に失敗しました。」(Err06010501)
                                ShowError( "Err06010501", oTargetVariable.Name );
                                // Comma failures are governed by IsYenCommaEdit, the same flag
                                // used by the price symbol step below.
                                return ( false );
                            }
                            // 「数値演算エラーの発生」オプションが「警告にして継続実行」の場合
                            else
                            {
                                // 「変数「%1」のカンマ編集に失敗し警告にして継続実行をします。」(Wrn06010501)
                                ShowError( "Wrn06010501", oTargetVariable.Name );
                                // The warning leaves an empty comma result and turns off the
                                // remaining steps.
                                sCommaEditedString = String.Empty;
                                // 以後の編集処理をスキップ
                                bIsExecuteEditFunction = false;
                            }
                        }
                    }


                    //-------------------------------------
                    // 金額記号編集
                    //-------------------------------------
                    String sPriceSymbolEditedString;
                    // Price symbol editing receives the zero flag from comma editing together with
                    // the configured symbol and IsZeroToEmpty.
                    if ( ( bIsExecuteEditFunction == false ) || ( oTargetVariable.EditParameter.PriceSymbolSettings.IsEnabled == false ) )
                    {
                        // 新しい文字列を格納
                        sPriceSymbolEditedString = sCommaEditedString;
                    }
                    else
                    {
                        // 金額記号編集
                        if ( this.m_oMLEdit.SupplyStringPriceSymbol( bIsZeroEditToYen, sCommaEditedString, oTargetVariable.EditParameter.PriceSymbolSettings.PriceSymbol, oTargetVariable.EditParameter.PriceSymbolSettings.IsZeroToEmpty, out sPriceSymbolEditedString ) == false )
                        {
                            // 「数値演算エラーの発生」オプションが「エラーにする」かどうか？
                            if ( this.m_oPrintOperationSettings.ErrorSettings.IsYenCommaEdit == true )
                            {
                                // 「変数「%1」の金額記号編集に失敗しました。」(Err06010601)
                                ShowError( "Err06010601", oTargetVariable.Name );
                                // With IsYenCommaEdit on, a price symbol failure stops the pass.
                                return ( false );
                            }
                            // 「数値演算エラーの発生」オプションが「警告にして継続実行」の場合
                            else
                            {
                                // 「変数「%1」の金額記号編集に失敗し警告にして継続実行をします。」(Wrn06010601)
                                ShowError( "Wrn06010601", oTargetVariable.Name );
                                // The warning leaves an empty result and turns off the remaining
                                // steps.
                                sPriceSymbolEditedString = String.Empty;
                                // 以後の編集処理をスキップ
                                bIsExecuteEditFunction = false;
                            }
                        }
                    }

                    //-------------------------------------
                    // 文字付加
                    //-------------------------------------
                    String sAddedCharacters;
                    // Adds AddChar at the configured Position. A failure is governed by IsAddChar.
                    if ( ( bIsExecuteEditFunction == false ) || ( oTargetVariable.EditParameter.AddCharacterSettings.IsEnabled == false ) )
                    {
                        // 新しい文字列を格納
                        sAddedCharacters = sPriceSymbolEditedString;
                    }
                    else
                    {
                        // 文字付加
                        if ( this.m_oMLEdit.SupplyString( sPriceSymbolEditedString, oTargetVariable.EditParameter.AddCharacterSettings.AddChar, oTargetVariable.EditParameter.AddCharacterSettings.Position, out sAddedCharacters ) == false )
                        {
                            // 「数値演算エラーの発生」オプションが「エラーにする」かどうか？
                            if ( this.m_oPrintOperationSettings.ErrorSettings.IsAddChar == true )
                            {
                                // 「変数「%1」の文字付加に失敗しました。」(Err06010701)
                                ShowError( "Err06010701", oTargetVariable.Name );
                                // With IsAddChar on, an add-character failure stops the pass.
                                return ( false );
                            }
                            // 「数値演算エラーの発生」オプションが「警告にして継続実行」の場合
                            else
                            {
                                // 「変数「%1」の文字付加に失敗し警告にして継続実行をします。」(Wrn06010701)
                                ShowError( "Wrn06010701", oTargetVariable.Name );
                                // The warning leaves an empty result and turns off the remaining
                                // steps.
                                sAddedCharacters = String.Empty;
                                // 以後の編集処理をスキップ
                                bIsExecuteEditFunction = false;
                            }
                        }
                    }


                    //-------------------------------------
                    // 位置調整
                    //-------------------------------------
                    String sJustifyStringEditString;
                    // Alignment, replacement and space-to-zero are skipped after any earlier
                    // warning. Their own failures always stop the pass, with no warning option.
                    if ( ( bIsExecuteEditFunction == false ) || ( oTargetVariable.EditParameter.Alignment == EnumAlignmentEdit.None ) )
                    {
                        // 新しい文字列を格納
                        sJustifyStringEditString = sAddedCharacters;
                    }
                    else
                    {
                        // 位置調整
                        if ( this.m_oMLEdit.JustifyString( sAddedCharacters, oTargetVariable.EditParameter.Alignment, out sJustifyStringEditString ) == false )
                        {
                            // 「変数「%1」の位置調整に失敗しました。」(Err06010801)
                            ShowError( "Err06010801", oTargetVariable.Name );
                            // The message names the target variable, and earlier targets stay
                            // written.
                            return ( false );
                        }
                    }

                    //-------------------------------------
                    // 置き換え
                    //-------------------------------------
                    String sReplaceString;
                    // Replacement uses the whole ReplaceSettings object and runs on the aligned
                    // string.
                    if ( ( bIsExecuteEditFunction == false ) || ( oTargetVariable.EditParameter.ReplaceSettings.IsEnabled == false ) )
                    {
                        // 新しい文字列を格納
                        sReplaceString = sJustifyStringEditString;
                    }
                    else
                    {
                        // 置き換え
                        if ( this.m_oMLEdit.ReplaceString( sJustifyStringEditString, oTargetVariable.EditParameter.ReplaceSettings, out sReplaceString ) == false )
                        {
                            // 「変数「%1」の置き換えに失敗しました。」(Err06010901)
                            ShowError( "Err06010901", oTargetVariable.Name );
                            // A replacement failure always stops the pass.
                            return ( false );
                        }
                    }

                    //-------------------------------------
                    // 空白ゼロ埋め
                    //-------------------------------------
                    String sSpaceToZeroString;
                    // Space-to-zero runs last, so it also acts on padding added by alignment.
                    if ( ( bIsExecuteEditFunction == false ) || ( oTargetVariable.EditParameter.ZeroFilling == false ) )
                    {
                        // 新しい文字列を格納
                        sSpaceToZeroString = sReplaceString;
                    }
                    else
                    {
                        // 空白ゼロ埋め
                        if ( this.m_oMLEdit.SpaceToZero( sReplaceString, out sSpaceToZeroString ) == false )
                        {
                            // 「変数「%1」の空白ゼロ埋めに失敗しました。」(Err06011001)
                            ShowError( "Err06011001", oTargetVariable.Name );
                            // A space-to-zero failure always stops the pass.
                            return ( false );
                        }
                    }

                    //-------------------------------------
                    // 変数長サイズにする
                    //-------------------------------------
                    // バイナリモードの場合、データ長は半分になる

                    Int32 nTargetStringLength;

                    // The target length doubles for binary data, so for a Length of 4 the entry is
                    // cut and padded to 8.
                    if ( oTargetVariable.IsBinaryData == true )
                    {
                        // Used for both LeftB and GetLengthString below.
                        nTargetStringLength = oTargetVariable.Length * 2;
                    }
                    else
                    {
                        // Non-binary data is cut and padded to the variable's own length.
                        nTargetStringLength = oTargetVariable.Length;
                    }

                    // LeftB cuts by bytes in the current encoding, and GetLengthString then pads
                    // any shorter result. With single-byte characters and Length 6, "12,345,678"
                    // becomes "12,345", and "1,234" gains one pad character.
                    sEditedCharacters = this.m_oMLEncoding.LeftB( sSpaceToZeroString, nTargetStringLength ); // 変数の長さ分で絞込み
                    sEditedCharacters = this.m_oMLEdit.GetLengthString( sEditedCharacters, nTargetStringLength ); //左詰で指定桁数未満は空白パディング


                    // 比較用配列変数に編集後の値を格納
                    oTargetVariableStringArray[ nStringArrayCounter ] = sEditedCharacters;
                }


                // 改行単依配列のSequence項目か？
                if ( ( oTargetVariableStringArray.Length > 1 ) )
                {
                    // 改行単依配列の場合
                    this.SetDataToVariableRecord( LibString.MakeSeparatorText( oTargetVariableStringArray, new String( '\x0006', 1 ) ), EnumVariableEditDataModify.Padding, false, eReference, oTargetVariable, oVariableList, ref oVariableData );
                }
                else
                {
                    // 改行単依配列のSequence項目でない場合
                    this.SetDataToVariableRecord( oTargetVariableStringArray[ 0 ], EnumVariableEditDataModify.TrimAndPadding, oTargetVariable.IsBinaryData, eReference, oTargetVariable, oVariableList, ref oVariableData );
                }

                // 子変数の前後変数データを対象区分と同じで、変数番号が1から連番に存在する場合は、編集処理済みかを再調査して格納する
                if ( this.SetReferencedChildData( eReference, oTargetVariable, oVariableList, ref oVariableData ) == false )
                {
                    // As in the other passes, a failed child refresh stops editing after this
                    // target's value has been stored.
                    return ( false );
                }
            }

            // True when every target was edited or skipped without a stopping error.
            return ( true );
        }

        /// <summary>
        /// 税コードに基づいて編集文字を取得
        /// </summary>
        /// <param name="sTarget">編集対象文字</param>
        /// <param name="oTaxEditSettings">消費税編集設定</param>
        /// <param name="sEditValue">消費税編集された文字列</param>
        /// <returns>取得結果(-1:消費税率計算失敗 0:正常終了 1:編集に失敗した)</returns>
        private int GetTaxStringForMLComponent( String sTarget, TaxEditSettings oTaxEditSettings, out String sEditValue )
        {
            // 編集後の値
            sEditValue = String.Empty;

            // 適用するレート
            decimal dcUseRate;

            // 固定指定？
            if ( oTaxEditSettings.IsFixed == true )
            {
                // IsFixed takes priority over TaxSelectionType, so the stored TaxRate is used
                // whatever the selection type is.
                dcUseRate = oTaxEditSettings.TaxRate;
            }

            // ユーザレート？
            else if ( oTaxEditSettings.TaxSelectionType == EnumTaxSelectionType.User )
            {
                // USERTAX#○から消費税率を取得
                if ( this.m_oMLComponentPrintInfo.GetUserTax( oTaxEditSettings.TaxSelectionNumber - 1, out dcUseRate ) == false )
                {
                    // User rates are numbered from 1 in the settings but from 0 in GetUserTax, so
                    // TaxSelectionNumber 2 asks for index 1. A failed lookup gives -1.
                    return ( -1 );
                }
            }

            // 変数によるレート
            else if ( oTaxEditSettings.TaxSelectionType == EnumTaxSelectionType.Variable )
            {
                // For variable rates, TaxRate is whatever the caller placed there.
                // SetEditStringData overwrites it with the rate variable's parsed value when such
                // a variable was found.
                dcUseRate = oTaxEditSettings.TaxRate;
            }

            // CSVレート
            else
            {
                // 記憶域外？
                if ( ( oTaxEditSettings.TaxSelectionNumber < 1 )
                    || ( this.m_oMLComponentPrintInfo.CommonSettings.TaxInfos.Count < oTaxEditSettings.TaxSelectionNumber ) )
                {
                    // Any other selection type indexes CommonSettings.TaxInfos from 1. With 2
                    // entries, numbers 1 and 2 are valid, while 0 or 3 return -1 before the list
                    // is indexed.
                    return ( -1 );
                }

                // 無効な設定のレートか？
                if ( this.m_oMLComponentPrintInfo.CommonSettings.TaxInfos[ oTaxEditSettings.TaxSelectionNumber - 1 ].IsEnabled == false )
                {
                    // A disabled entry also gives -1, rather than a zero rate.
                    return ( -1 );
                }

                // 記憶
                dcUseRate = this.m_oMLComponentPrintInfo.CommonSettings.TaxInfos[ oTaxEditSettings.TaxSelectionNumber - 1 ].TaxRate;
            }


            // 消費税率計算実行
            Boolean bResult;
            // The chosen rate is applied together with the settings' tax type, rounding type and
            // rounding point, and sEditValue receives the output.
            bResult = this.m_oMLEdit.GetTaxString( sTarget, dcUseRate, oTaxEditSettings.Type, oTaxEditSettings.RoundType, oTaxEditSettings.RoundPoint, out sEditValue );

            if ( bResult == false )
            {
                // 1 tells the caller that a rate was found but the edit failed, which the caller
                // may turn into a warning.
                return ( 1 );
            }

            // 0 means sEditValue holds the tax-edited string.
            return ( 0 );
        }


        /// <summary>
        /// 相関チェック処理
        /// </summary>
        /// <param name="oVariableData">変数データ</param>
        /// <returns>実行結果</returns>
        private bool SetCrossCheckData( ref string[] oVariableData )
        {
            // レイアウト
            if ( this.SetCrossCheckData( EnumPrintVariableReference.Layout, ref oVariableData ) == false )
            {
                // Same reference order as the other wrappers, stopping at the first failure.
                return ( false );
            }

            // グローバル
            if ( this.m_oGlobalFile != null )
            {
                // Global is checked only when m_oGlobalFile is set.
                if ( this.SetCrossCheckData( EnumPrintVariableReference.Global, ref oVariableData ) == false )
                {
                    return ( false );
                }
            }

            // ヘッド
            if ( this.m_oHeadFile != null )
            {
                // Head is checked only when m_oHeadFile is set.
                if ( this.SetCrossCheckData( EnumPrintVariableReference.Head, ref oVariableData ) == false )
                {
                    return ( false );
                }
            }


            // テール
            if ( this.m_oTailFile != null )
            {
                // Tail is checked only when m_oTailFile is set.
                if ( this.SetCrossCheckData( EnumPrintVariableReference.Tail, ref oVariableData ) == false )
                {
                    return ( false );
                }
            }

            return ( true );
        }

        /// <summary>
        /// 相関チェック処理
        /// </summary>
        /// <param name="eReference">参照区分</param>
        /// <param name="oVariableData">変数データ</param>
        /// <returns>実行結果</returns>
        private bool SetCrossCheckData( EnumPrintVariableReference eReference, ref string[] oVariableData )
        {
            //-------------------------------------
            // 対象区分(参照区分)の変数のリストを取得
            //-------------------------------------

            // 参照区分に該当する変数のリストを取得。
            ArrayOfVariable oVariableList;
            // The join variable, its children and the compare variable are all resolved from this
            // one list.
            oVariableList = this.GetVariables( eReference );

            //-------------------------------------
            // 対象変数の抽出
            //-------------------------------------

            // 「結合」かつ「相関チェック有効」かつ「子でない」変数を抽出する。
            IEnumerable<VariableItem> oTargetVariableList;
            // Targets are non-child join variables with cross checking turned on.
            oTargetVariableList = oVariableList.Where( ( oItem ) =>
            {
                return ( oItem.Type == EnumVariableType.Join )
                        && ( oItem.JoinSettings.CrossCheckSettings.IsEnabled == true )
                        && ( oItem.IsChild == false );
            }
            );

            //-------------------------------------
            // 対象変数データ取得・相関チェック・書き戻し
            //-------------------------------------

            // 対象変数リストの要素分処理を行う。
            foreach ( VariableItem oTargetVariable in oTargetVariableList )
            {
                // 対象変数が参照出来ない場合
                if ( this.m_oTargetVariableInfos.CanEdit( eReference, oTargetVariable.Number ) == false )
                {
                    continue;
                }

                // 分割対象の変数リストを取得
                List<VariableItem> oDivertChildList;
                // The join's children are the pieces its data is split back into after a rewrite.
                oDivertChildList = oVariableList.GetChildVariables( oTargetVariable.Number );

                // 分割対象の変数リストはあるか？
                if ( ( oDivertChildList == null ) || ( oDivertChildList.Count < 1 ) )
                {
                    // 「変数「%1」の相関チェックに失敗しました。分割子変数がありません。」(Err06050201)
                    ShowError( "Err06050201", oTargetVariable.Name );
                    // A join with no children cannot be split back, so it stops the whole pass.
                    return ( false );
                }

                // 分割対象の変数リストがバイナリデータになってないか調査
                IEnumerable<VariableItem> isBinaryNumberList;
                // DevideJoinVariableData writes every child with the binary flag off, so a join
                // with any binary child stops the pass here.
                isBinaryNumberList = oDivertChildList.Where( ( oItem ) =>
                {
                    return ( oItem.IsBinaryData == true );
                } );
                if ( isBinaryNumberList != null && isBinaryNumberList.Count() > 0 )
                {
                    // 「変数「%1」の相関チェックに失敗しました。バイナリデータの子変数が含まれています。」(Err06050202)
                    ShowError( "Err06050202", oTargetVariable.Name );
                    return ( false );
                }

                // 変更有フラグを変更無に戻す
                oTargetVariable.JoinSettings.CrossCheckSettings.IsChangedExecuted = false;

                // 相関チェック対象の変数リストを取得
                VariableItem oCrossTargetVariable;
                // IsChangedExecuted was cleared just above, so it stays false for this run unless
                // the rewrite below completes. The compare variable must be in the same list;
                // otherwise the pass stops.
                oCrossTargetVariable = oVariableList.GetVariable( oTargetVariable.JoinSettings.CrossCheckSettings.CompareVariable );
                if ( oCrossTargetVariable == null )
                {
                    // 「変数「%1」の相関チェックに失敗しました。相関チェック対象の変数番号が不正です。」(Err06050203)
                    ShowError( "Err06050203", oTargetVariable.Name );
                    return ( false );
                }

                // 基準データを取得
                String sBaseVariableData;
                // Both values are read from oVariableData as they stand after the earlier passes.
                sBaseVariableData = this.GetDataFromVariableRecord( eReference, oTargetVariable, oVariableList, oVariableData );

                // 比較用データを取得
                String sCompVariableData;
                sCompVariableData = this.GetDataFromVariableRecord( eReference, oCrossTargetVariable, oVariableList, oVariableData );


                // 桁数チェック
                try
                {
                    // When ExecuteCrossCheck returns false or throws, the join keeps its data, its
                    // flag stays false and the loop moves to the next target without an error.
                    if ( this.m_oMLCheck.ExecuteCrossCheck( sBaseVariableData, sCompVariableData ) == false )
                    {
                        continue;
                    }
                }
                catch
                {
                    continue;
                }

                // 文字列結合の編集文字作成
                // ターゲットで記号を割り当てられた文字の次の文字で文字列を分割するため
                // 分割対象の文字よりも自動占有文字数が1少なくなる
                // 文字列が逆転しないように注意
                this.m_oStringBuilder.Clear();

                // 文字列結合の項目を書き換えるところと分割する場所の割り当てを調整
                // 元文字列から編集開始文字の個数分取得
                this.m_oStringBuilder.Append( this.m_oMLEncoding.LeftB( sBaseVariableData, oTargetVariable.JoinSettings.CrossCheckSettings.ConvertPos - 1 ) );
                // 変更文字列を挿入して順序で連結
                this.m_oStringBuilder.Append( oTargetVariable.JoinSettings.CrossCheckSettings.ConvertChar );

                // 編集開始位置を2バイト前提で取得
                String sTest;
                // The new value is the first ConvertPos - 1 bytes, then ConvertChar, then the base
                // from byte ConvertPos + 1 onward. For ConvertPos 4 and base "ABCDEFG", "ABC" is
                // kept, ConvertChar follows and "EFG" is appended, so the fourth byte is replaced.
                // m_oStringBuilder is a shared field, cleared before and after this use.
                sTest = this.m_oMLEncoding.MidB( sBaseVariableData, ( oTargetVariable.JoinSettings.CrossCheckSettings.ConvertPos + 1 ) );
                // 文字列の末尾まで結合
                this.m_oStringBuilder.Append( sTest );

                // 文字列を編集
                this.SetDataToVariableRecord( this.m_oStringBuilder.ToString(), EnumVariableEditDataModify.Padding, false, eReference, oTargetVariable, oVariableList, ref oVariableData );

                // 編集対象○作成用に文字列を格納
                this.m_oStringBuilder.Clear();

                // 変更有フラグを「変更有」に設定
                oTargetVariable.JoinSettings.CrossCheckSettings.IsChangedExecuted = true;

                // 分割対象の変数リストを元に書き戻し
                if ( this.DevideJoinVariableData( eReference, oTargetVariable, oVariableList, ref oVariableData ) == false )
                {
                    // Once the join is written and flagged, its new data is divided back into its
                    // children. A failure there stops the pass.
                    return ( false );
                }
            }
            // Targets whose check failed do not make this false.
            return ( true );
        }

        /// <summary>
        /// 分割変数を分割して書き戻し
        /// </summary>
        /// <param name="eReference">参照区分</param>
        /// <param name="oJoinVariable">分割対象の結合変数</param>
        /// <param name="oVariableList">変数のリスト</param>
        /// <param name="oVariableData">変数データ</param>
        /// <returns>実行結果</returns>
        private bool DevideJoinVariableData( EnumPrintVariableReference eReference, VariableItem oJoinVariable, ArrayOfVariable oVariableList, ref string[] oVariableData )
        {
            // 分割対象の変数リストを取得
            List<VariableItem> oDivertChildList;
            String sTempString;

            // 実データの取得部分を関数化で共通化
            sTempString = this.GetDataFromVariableRecord( eReference, oJoinVariable, oVariableList, oVariableData );

            // The join's stored value is read first, so the split uses whatever SetCrossCheckData
            // just wrote. The children are then fetched again and checked the same way the caller
            // checked them.
            oDivertChildList = oVariableList.GetChildVariables( oJoinVariable.Number );

            // 分割対象の変数リストはあるか？
            if ( ( oDivertChildList == null ) || ( oDivertChildList.Count < 1 ) )
            {
                // 「変数「%1」の相関チェックに失敗しました。分割子変数がありません。」(Err06050201)
                ShowError( "Err06050201", oJoinVariable.Name );
                return ( false );
            }

            // カウンタ
            Int32 nCalcPos;
            // Byte positions start at 1 and advance by each child's length in list order. Children
            // of lengths 3 and 5 take bytes 1-3 and 4-8.
            nCalcPos = 1;

            // 分割を行いながら書き戻し
            String sDividedData;

            foreach ( VariableItem oTargetVariable in oDivertChildList )
            {
                //-------------------------------------
                // 対象変数データ取得・書き戻し
                //-------------------------------------
                sDividedData = this.m_oMLEncoding.MidB( sTempString, nCalcPos, oTargetVariable.Length );
                // Each piece is trimmed and padded to the child's length and never marked binary.
                // No child refresh is called here.
                this.SetDataToVariableRecord( sDividedData, EnumVariableEditDataModify.TrimAndPadding, false, eReference, oTargetVariable, oVariableList, ref oVariableData );

                // カウンタを書き戻した分の変数長加算
                nCalcPos += oTargetVariable.Length;
            }

            // True once every child has been written.
            return ( true );
        }


        /// <summary>
        /// Check Digit処理(2.3以前)
        /// </summary>
        /// <param name="oVariableData">変数データ</param>
        /// <returns>実行結果</returns>
        private bool SetCDData( ref string[] oVariableData )
        {
            // レイアウト
            if ( this.SetCDData( EnumPrintVariableReference.Layout, ref oVariableData ) == false )
            {
                // Same reference order as the other wrappers, stopping at the first failure.
                return ( false );
            }

            // グローバル
            if ( this.m_oGlobalFile != null )
            {
                // Global check digits run only when m_oGlobalFile is set.
                if ( this.SetCDData( EnumPrintVariableReference.Global, ref oVariableData ) == false )
                {
                    return ( false );
                }
            }

            // ヘッド
            if ( this.m_oHeadFile != null )
            {
                // Head check digits run only when m_oHeadFile is set.
                if ( this.SetCDData( EnumPrintVariableReference.Head, ref oVariableData ) == false )
                {
                    return ( false );
                }
            }

            // テール
            if ( this.m_oTailFile != null )
            {
                // Tail check digits run only when m_oTailFile is set.
                if ( this.SetCDData( EnumPrintVariableReference.Tail, ref oVariableData ) == false )
                {
                    return ( false );
                }
            }

            return ( true );
        }

        /// <summary>
        /// Check Digit処理(2.3以前)
        /// </summary>
        /// <param name="eReference">参照区分</param>
        /// <param name="oVariableData">変数データ</param>
        /// <returns>実行結果</returns>
        private bool SetCDData( EnumPrintVariableReference eReference, ref string[] oVariableData )
        {
            //-------------------------------------
            // 対象区分(参照区分)の変数のリストを取得
            //-------------------------------------

            // 参照区分に該当する変数のリストを取得。
            ArrayOfVariable oVariableList;
            // Operand variables named by the check digit items are looked up in this list only.
            oVariableList = this.GetVariables( eReference );

            //-------------------------------------
            // 対象変数の抽出
            //-------------------------------------

            // 「計算」かつ「チェックデジット」かつ「子でない」変数を抽出する。
            IEnumerable<VariableItem> oTargetVariableList;
            // Targets are non-child calculated variables whose calculation type is CheckDigit.
            oTargetVariableList = oVariableList.Where( ( oItem ) =>
            {
                return ( oItem.Type == EnumVariableType.Calculate )
                        && ( oItem.CalculateSettings.CalculateType == EnumCalculateType.CheckDigit )
                        && ( oItem.IsChild == false );
            }
            );

            //-------------------------------------
            // 対象変数データ取得・CheckDigit・書き戻し
            //-------------------------------------

            // 対象変数リストの要素分処理を行う。
            foreach ( VariableItem oTargetVariable in oTargetVariableList )
            {
                // 対象変数が参照出来ない場合
                if ( this.m_oTargetVariableInfos.CanEdit( eReference, oTargetVariable.Number ) == false )
                {
                    // Non-editable targets keep their data silently.
                    continue;
                }

                // CheckDigit項目群毎に比較を行うため、
                // 演算結果文字結合オブジェクトをクリアしておく。
                this.m_oStringBuilder.Clear();

                // CheckDigit対象区分に基づきデータを取得してくる
                foreach ( CheckDigitItemVariable oItem in oTargetVariable.CalculateSettings.CheckDigitSettings.Items )
                {
                    // Each item adds one cut piece, and the pieces are appended in item order into
                    // m_oStringBuilder. The builder is cleared before each target, so pieces never
                    // carry over between targets.
                    String sTargetCalcData;
                    sTargetCalcData = String.Empty;

                    // Fixed items use their literal FixedData, and Variable items read the current
                    // value of the numbered variable. Any other item type leaves the piece empty,
                    // though StartPos and EndPos are still applied to it.
                    switch ( oItem.ItemType )
                    {
                        case EnumCheckDigitItemType.Fixed:
                            sTargetCalcData = oItem.FixedData;
                            break;

                        case EnumCheckDigitItemType.Variable:
                            // 対象変数番号から変数名を取得
                            VariableItem oCalcTargetVariable;
                            oCalcTargetVariable = oVariableList.GetVariable( oItem.Number );
                            if ( oCalcTargetVariable == null )
                            {
                                // 「CheckDigit演算対象に指定している変数が存在しません。」(Err06040401)
                                ShowError( "Err06040401", oTargetVariable.Name );
                                // A missing operand variable always stops the pass, whatever
                                // ErrorSettings says.
                                return ( false );
                            }
                            sTargetCalcData = this.GetDataFromVariableRecord( eReference, oCalcTargetVariable, oVariableList, oVariableData );
                            break;
                    }

                    // 指定開始位置、終了位置に基づきカットする
                    this.m_oStringBuilder.Append( this.m_oMLEncoding.MidB( sTargetCalcData, oItem.StartPos, oItem.EndPos - oItem.StartPos + 1 ) );
                }

                // CheckDigit
                String sCalcedData;
                // An empty result counts as a failure just like a false return. On the warning
                // path, the target is stored as an empty value padded to its length.
                if ( this.m_oMLEdit.CalculateCheckDigit( this.m_oStringBuilder.ToString(), oTargetVariable.CalculateSettings.CheckDigitSettings, out sCalcedData ) == false || String.IsNullOrEmpty( sCalcedData ) )
                {
                    // 「数値演算エラーの発生」オプションが「エラーにする」かどうか？
                    if ( this.m_oPrintOperationSettings.ErrorSettings.IsCheckDigit == true )
                    {
                        // 「CheckDigitの計算に失敗しました。」(Err06040402)
                        ShowError( "Err06040402", oTargetVariable.Name );
                        // With IsCheckDigit on, the pass stops and targets already done stay
                        // written.
                        return ( false );
                    }
                    // 「数値演算エラーの発生」オプションが「警告にして継続実行」の場合
                    else
                    {
                        // 「CheckDigitの計算に失敗し警告にして継続実行をします。」(Wrn06040402)
                        ShowError( "Wrn06040402", oTargetVariable.Name );
                        sCalcedData = String.Empty;
                    }
                }

                // CheckDigit結果を対象変数に設定し、右にトリムして、サイズ分右にパディングする。バイナリデータ指定はしない。
                this.SetDataToVariableRecord( sCalcedData, EnumVariableEditDataModify.TrimAndPadding, false, eReference, oTargetVariable, oVariableList, ref oVariableData );

                // 子変数の前後変数データを対象区分と同じで、変数番号が1から連番に存在する場合は、編集処理済みかを再調査して格納する
                if ( this.SetReferencedChildData( eReference, oTargetVariable, oVariableList, ref oVariableData ) == false )
                {
                    // A failed child refresh stops the pass after this target's digit has been
                    // stored.
                    return ( false );
                }
            }

            // True when no target stopped the pass.
            return ( true );
        }

        /// <summary>
        /// 編集後コピー処理
        /// </summary>
        /// <param name="oVariableData">変数データ</param>
        /// <returns>実行結果</returns>
        private bool SetCopyDataAfterEdit( ref string[] oVariableData )
        {
            // レイアウト
            if ( this.SetCopyDataAfterEdit( EnumPrintVariableReference.Layout, ref oVariableData ) == false )
            {
                // Same reference order as the other wrappers, stopping at the first failure.
                return ( false );
            }

            // グローバル
            if ( this.m_oGlobalFile != null )
            {
                // Global copies run only when m_oGlobalFile is set.
                if ( this.SetCopyDataAfterEdit( EnumPrintVariableReference.Global, ref oVariableData ) == false )
                {
                    return ( false );
                }
            }

            // ヘッド
            if ( this.m_oHeadFile != null )
            {
                // Head copies run only when m_oHeadFile is set.
                if ( this.SetCopyDataAfterEdit( EnumPrintVariableReference.Head, ref oVariableData ) == false )
                {
                    return ( false );
                }
            }


            // テール
            if ( this.m_oTailFile != null )
            {
                // Tail copies run only when m_oTailFile is set.
                if ( this.SetCopyDataAfterEdit( EnumPrintVariableReference.Tail, ref oVariableData ) == false )
                {
                    return ( false );
                }
            }

            return ( true );
        }

        /// <summary>
        /// 編集後コピー処理
        /// </summary>
        /// <param name="eReference">参照区分</param>
        /// <param name="oVariableData">変数データ</param>
        /// <returns>実行結果</returns>
        private bool SetCopyDataAfterEdit( EnumPrintVariableReference eReference, ref string[] oVariableData )
        {
            //-------------------------------------
            // 対象区分(参照区分)の変数のリストを取得
            //-------------------------------------

            // 参照区分に該当する変数のリストを取得。
            ArrayOfVariable oVariableList;
            // Copy targets and their sources come from this one list.
            oVariableList = this.GetVariables( eReference );

            //-------------------------------------
            // 対象変数の抽出
            //-------------------------------------

            // 「コピー」で「実行タイミング区分」が「編集後」かつ「子でない」変数を抽出する。
            IEnumerable<VariableItem> oTargetVariableList;
            // Only non-child copy variables whose timing is After are handled in this pass.
            oTargetVariableList = oVariableList.Where( ( oItem ) =>
            {
                return ( oItem.Type == EnumVariableType.Copy )
                        && ( oItem.CopySettings.Timing == EnumCopyTiming.After )
                        && ( oItem.IsChild == false );
            }
            );

            //-------------------------------------
            // 対象変数データ取得・書き戻し
            //-------------------------------------

            // 対象変数リストの要素分処理を行う。
            foreach ( VariableItem oTargetVariable in oTargetVariableList )
            {
                // 対象変数が参照出来ない場合
                if ( this.m_oTargetVariableInfos.CanEdit( eReference, oTargetVariable.Number ) == false )
                {
                    // Non-editable targets keep their data silently.
                    continue;
                }

                // コピー対象の変数リストを取得
                VariableItem oCopyTargetVariable;
                // The source must be in the same reference's list, and a missing source stops the
                // pass.
                oCopyTargetVariable = oVariableList.GetVariable( oTargetVariable.CopySettings.CopyVariable );
                if ( oCopyTargetVariable == null )
                {
                    // 「変数「%1」のコピー処理に失敗しました。コピー指定対象の変数が存在しません。」(Err06030201)
                    ShowError( "Err06030201", oTargetVariable.Name );
                    return ( false );
                }

                // 変数データを取得
                String sGetVariableFullData;
                // The source's current value is read, including any edits already written to
                // oVariableData.
                sGetVariableFullData = this.GetDataFromVariableRecord( eReference, oCopyTargetVariable, oVariableList, oVariableData );

                // 対象の変数データを取得
                String sCopyTargetVariableData;
                // StartPos and EndPos are inclusive. StartPos 2 and EndPos 4 copy 3 bytes starting
                // at the source's second byte.
                sCopyTargetVariableData = this.m_oMLEncoding.MidB( sGetVariableFullData, oTargetVariable.CopySettings.StartPos, oTargetVariable.CopySettings.EndPos - oTargetVariable.CopySettings.StartPos + 1 );

                // 対象変数に設定し、右にトリムして、サイズ分右にパディングする。バイナリデータ指定はしない。
                this.SetDataToVariableRecord( sCopyTargetVariableData, EnumVariableEditDataModify.TrimAndPadding, false, eReference, oTargetVariable, oVariableList, ref oVariableData );

                // 子変数の前後変数データを対象区分と同じで、変数番号が1から連番に存在する場合は、編集処理済みかを再調査して格納する
                if ( this.SetReferencedChildData( eReference, oTargetVariable, oVariableList, ref oVariableData ) == false )
                {
                    // A failed child refresh stops the pass after the copy has been stored.
                    return ( false );
                }
            }

            // True when every target was copied or skipped.
            return ( true );
        }

        /// <summary>
        /// OCR分割結合変数データをマージする
        /// </summary>
        /// <param name="oVariableData">変数データ</param>
        /// <returns>実行結果</returns>
        private bool MargeJoinItemData( ref string[] oVariableData )
        {
            // レイアウト
            if ( this.MargeJoinItemData( EnumPrintVariableReference.Layout, ref oVariableData ) == false )
            {
                // Same dispatch as the other wrappers: the per-reference overload runs for Layout,
                // then for Global, Head and Tail when their files are set.
                return ( false );
            }

            // グローバル
            if ( this.m_oGlobalFile != null )
            {
                // Global is merged only when m_oGlobalFile is set.
                if ( this.MargeJoinItemData( EnumPrintVariableReference.Global, ref oVariableData ) == false )
                {
                    return ( false );
                }
            }

            // ヘッド
            if ( this.m_oHeadFile != null )
            {
                // Head is merged only when m_oHeadFile is set.
                if ( this.MargeJoinItemData( EnumPrintVariableReference.Head, ref oVariableData ) == false )
                {
                    return ( false );
                }
            }

            // テール
            if ( this.m_oTailFile != null )
            {
                // Tail is merged only when m_oTailFile is set.
                if ( this.MargeJoinItemData( EnumPrintVariableReference.Tail, ref oVariableData ) == false )
                {
                    return ( false );
                }
            }

            // True when every reference that was run succeeded.
            return ( true );
        }
    }
}
