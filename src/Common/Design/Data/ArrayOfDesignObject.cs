/*
 * Keeps a sheet's design objects in layer order, with index 0 as the bottom layer and the last
 * index as the top, and builds editing operations on that order. Layer moves take a selection as
 * another ArrayOfDesignObject, turn it into indexes through IndexOf, sort them and call the base
 * Move in an order chosen so that earlier moves leave later targets where they were found. The
 * Can* checks work from the same indexes. Name handling pairs ContainsName with GetPastedName to
 * find a free name, and AddVariableNumbers walks every object to gather the local and global
 * variable numbers it refers to. The remaining members pass each call on to each object in turn.
 */
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;
using EnumVariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference;
using System;
using System.Linq;

namespace TELRIVIA.MLV5.Common.Design.Data
{
    #region ArrayOfDesignObject

    /// <summary>
    /// Design参照のコレクションクラス
    /// </summary>
    [Serializable]
    public class ArrayOfDesignObject : MLDataCollectionBase<DesignObject>
    {
        #region プロパティ

        /// <summary>
        /// 対象物を持っているかを返す
        /// </summary>
        public Boolean HasObject
        {
            get
            {
                // Every layer accessor below checks this first and returns null for an empty
                // collection instead of indexing.
                return this.Count >= 1;
            }
        }

        /// <summary>
        /// メインで編集対象としている物体の取得
        /// </summary>
        public DesignObject MainObject
        {
            get
            {
                // MainObject and BottomObject both return index 0, so they always give the same
                // item.
                if (this.HasObject == false)
                {
                    return null;
                }
                // 一番下のレイヤーにあるもの
                return this[0];
            }
        }

        /// <summary>
        /// 一番下のレイヤーにある物体の取得
        /// </summary>
        public DesignObject BottomObject
        {
            get
            {
                if (this.HasObject == false)
                {
                    return null;
                }
                // 一番下のレイヤーにあるもの
                return this[0];
            }
        }

        /// <summary>
        /// 一番上のレイヤーにある物体の取得
        /// </summary>
        public DesignObject TopObject
        {
            get
            {
                // The top layer is the last index; with a single object, TopObject and
                // BottomObject are the same item.
                if (this.HasObject == false)
                {
                    return null;
                }
                // 一番上のレイヤーにあるもの
                return this[this.Count - 1];
            }
        }

        /// <summary>
        /// Sheet内の対象物を持っているかを返す
        /// </summary>
        public Boolean HasInsideObject
        {
            get
            {
                // Stops at the first object placed on the sheet; an empty collection gives false
                // here and in HasOutsideObject, so both can be false at once.
                foreach (DesignObject oDesignObject in this)
                {
                    if (oDesignObject.PlaceOnSheet == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Sheet外の対象物を持っているかを返す
        /// </summary>
        public Boolean HasOutsideObject
        {
            get
            {
                foreach (DesignObject oDesignObject in this)
                {
                    if (oDesignObject.PlaceOnSheet == false)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion

        #region ICloneable メンバ

        /// <summary>
        /// 複製を頼む
        /// </summary>
        /// <returns>複製結果</returns>
        public override object Clone()
        {
            // 複製先を確保する
            ArrayOfDesignObject oClone = new ArrayOfDesignObject();

            // 複製する
            foreach (DesignObject oDesignObject in this)
            {
                // Order is kept, so layer positions in the copy match the source; the as-cast
                // turns a Clone result of another type into a null entry.
                oClone.Add(oDesignObject.Clone() as DesignObject);
            }

            // 複製先を返す
            return oClone;
        }

        #endregion

        #region IsExistsPregeneratedCommands

        /// <summary>
        /// 事前発生コマンドを持っているか
        /// </summary>
        /// <returns>結果</returns>
        public Boolean IsExistsPregeneratedCommands()
        {
            // True as soon as one object reports pregenerated commands; the objects after it are
            // not asked.
            foreach (DesignObject oDesignObject in this)
            {
                if (oDesignObject.IsExistsPregeneratedCommands())
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region ClearPregeneratedCommand

        /// <summary>
        /// 事前発生コマンドをクリアする（空配列にする）
        /// </summary>
        public void ClearPregeneratedCommand()
        {
            // Asks every object to clear its own commands, with no early exit.
            foreach (DesignObject oDesignObject in this)
            {
                oDesignObject.ClearPregeneratedCommand();
            }
        }

        #endregion

        #region Add(ArrayOfDesignObject oObjects, Boolean bCollectionChangedEvent)

        /// <summary>
        /// 配列を追加する
        /// </summary>
        /// <param name="oObjects">配列</param>
        /// <param name="bCollectionChangedEvent">配列変更イベント</param>
        /// <remarks>Base を private にできないので Add(DesignObject oObject) が
        /// Add(DesignObject oObject) と思われてしまうので、それを回避する</remarks>
        public void Add(ArrayOfDesignObject oObjects, Boolean bCollectionChangedEvent)
        {
            // 対象無い場合は何もしない
            if (oObjects == null)
            {
                // A null source adds nothing and leaves the event state untouched.
                return;
            }

            // サイズチェック
            Boolean bStop = oObjects.Count > 1;

            // 抑止値を取得
            try
            {
                // イベント抑止が必要だったら抑止にする
                if (bStop == true)
                {
                    // 高速化のため配列変更イベントを抑止
                    if (bCollectionChangedEvent == true)
                    {
                        // Events are held back only when more than one object is added and the
                        // caller asks for it; a single object goes through the base Add with its
                        // normal event.
                        this.DisableCollectionChangedEvent();
                    }
                }

                // 追加する
                foreach (DesignObject oDesignObject in oObjects)
                {
                    // The argument is a DesignObject, so this call resolves to the base
                    // single-item Add, not back into this overload.
                    this.Add(oDesignObject);
                }
            }
            finally
            {
                // イベント抑止が必要だったら抑止解除にする
                if (bStop == true)
                {
                    if (bCollectionChangedEvent == true)
                    {
                        // In the finally block so the event is turned back on even when an Add
                        // throws midway; the same two conditions guard this as guarded the
                        // disable, so enabling happens only after a matching disable.
                        this.EnableCollectionChangedEvent(true);
                    }
                }
            }
        }
        #endregion

        #region Remove(ArrayOfDesignObject oObjects)

        /// <summary>
        /// 削除する
        /// </summary>
        /// <remarks>Base を private にできないので RemoveAt(Int32 nIndex) が
        /// Remove(Int32 nIndex) と思われてしまうので、それを回避する</remarks>
        /// <param name="oObjects">リスト</param>
        public void Remove(ArrayOfDesignObject oObjects)
        {
            if (oObjects == null)
            {
                // A null list removes nothing, and an empty one runs no loop pass.
                return;
            }

            // サイズチェック
            Int32 nCount = oObjects.Count;
            Boolean bStop = nCount > 1;

            // サイズが大きいと異常に遅くなるため、イベント抑止はしない
            bStop = false;
            // 抑止値を取得
            try
            {
                // イベント抑止が必要だったら抑止にする
                if (bStop == true)
                {
                    this.DisableCollectionChangedEvent();
                }

                // 最後から消す
                for (Int32 i = nCount - 1; i >= 0; i--)
                {
                    // The index is checked against oObjects on each pass because oObjects can
                    // shrink during removal, as it does when it is this same collection; walking
                    // from the end keeps the remaining indexes in range in that case.
                    if (oObjects.Count >= (i + 1))
                    {
                        // Removes by item rather than by position, so positions in this collection
                        // don't need to match those in oObjects.
                        this.Remove(oObjects[i]);
                    }
                }
            }
            finally
            {
                // イベント抑止が必要だったら抑止解除にする
                if (bStop == true)
                {
                    this.EnableCollectionChangedEvent(true);
                }
            }
        }

        #endregion

        #region IndexOf(ArrayOfDesignObject oObjects)

        /// <summary>
        /// 格納場所の配列を返す(対象が無い場合は格納しない)
        /// </summary>
        /// <param name="oObjects">参照確認するオブジェクト</param>
        /// <returns>Indexの配列を返す</returns>
        /// <remarks>Base を private にできないので IndexOf(Int32 nIndex) が
        /// IndexOf(Int32 nIndex) と思われてしまうので、それを回避する</remarks>
        public System.Collections.Generic.List<Int32> IndexOf(ArrayOfDesignObject oObjects)
        {
            // Indexes follow the order of oObjects, not layer order, and objects that are not
            // found are dropped, so callers that need order sort the result. A null list or no
            // matches gives an empty list, and an object listed twice gives its index twice.
            System.Collections.Generic.List<Int32> oIndexs = new System.Collections.Generic.List<Int32>();
            if (oObjects != null)
            {
                Int32 nIndex;
                foreach (DesignObject oDesignObject in oObjects)
                {
                    // Resolves to the base single-item IndexOf, whose -1 marks an object that is
                    // not in this collection.
                    nIndex = this.IndexOf(oDesignObject);
                    if (nIndex != -1)
                    {
                        oIndexs.Add(nIndex);
                    }
                }
            }
            return oIndexs;
        }
        #endregion

        #region GetPastedName(String sOriginalName)

        /// <summary>
        /// 貼り付け時の名称を取得する
        /// </summary>
        /// <param name="sOriginalName">貼り付け元の名称</param>
        /// <returns>貼り付けた時の名称</returns>
        public String GetPastedName(String sOriginalName)
        {
            // 名称が重複していなかったら、そのまま
            if (!this.ContainsName(sOriginalName))
            {
                // Returned unchanged when no object already reports this name through EqualsName.
                return sOriginalName;
            }

            // カウンターを作る
            Int32 nLength = sOriginalName.Length;
            // Example: if "Label" is taken and "Label 2" is free, the result is "Label 2"; if
            // "Label 2" is also taken, "Label 3" is tried next, and so on.
            String sNewName;

            // 元の長さから1文字ずつ短くしていく
            for (Int32 trimLength = nLength; trimLength > 0; trimLength--)
            {
                // 先頭から指定長を取得する
                String sTrim = sOriginalName.Substring(0, trimLength);

                // (2-2147483647)までを試す
                for (Int32 i = 2; i <= Int32.MaxValue; i++)
                {
                    // 後ろにスペースと数値をつける
                    sNewName = sTrim + " " + i.ToString();

                    // 128文字を超えたら抜ける
                    if (sNewName.Length > 128)
                    {
                        // A candidate over 128 characters ends the counter loop for this prefix,
                        // since larger numbers only make it longer, and the outer loop drops one
                        // more character. Example: a 127-character name gives 129 characters with
                        // " 2", so the prefix is cut to 126 and " 2" makes exactly 128.
                        break;
                    }

                    // 重複していなかったら、返す
                    if (!this.ContainsName(sNewName))
                    {
                        // The first free candidate wins, so the longest prefix and the lowest
                        // number are preferred; String.Empty is returned only when every prefix
                        // down to one character has no free candidate within 128 characters.
                        return sNewName;
                    }
                }
            }

            // ここまで来たらダメ
            return String.Empty;
        }

        #endregion

        #region ContainsName(String sName)

        /// <summary>
        /// Name "sName" を持つか
        /// </summary>
        /// <param name="sName">名称</param>
        /// <returns>確認</returns>
        public Boolean ContainsName(String sName)
        {
            // The matching rules come from DesignObject.EqualsName; true as soon as one object
            // matches.
            foreach (DesignObject oDesignObject in this)
            {
                if (oDesignObject.EqualsName(sName))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region GetCount(EnumObjectType eObjectType)

        /// <summary>数を取得する</summary>
        /// <param name="eObjectType">対象型</param>
        /// <returns>結果</returns>
        public Int32 GetCount(EnumObjectType eObjectType)
        {
            // Counts exact ObjectType matches; an empty collection or a type that is not present
            // gives 0.
            Int32 nCount = 0;
            foreach (DesignObject oItem in this)
            {
                if (oItem.ObjectType == eObjectType)
                {
                    nCount++;
                }
            }
            return nCount;
        }

        #endregion

        #region CanBringToTop(ArrayOfDesignObject oObjects)

        /// <summary>
        /// 指定配列が最前面へ移動可能か
        /// </summary>
        /// <param name="oObjects">指定配列</param>
        /// <returns>結果</returns>
        public Boolean CanBringToTop(ArrayOfDesignObject oObjects)
        {
            // True only when the highest selected index is below the top layer, so a selection
            // that includes the top object gives false even if other selected objects sit lower.
            return this.CanBringTo(oObjects);
        }

        #endregion

        #region BringToTop(ArrayOfDesignObject oObjects, out String sError)

        /// <summary>
        /// 指定配列を最前面へ
        /// </summary>
        /// <param name="oObjects">指定配列</param>
        /// <param name="sError">out エラーの内容</param>
        /// <returns>結果</returns>
        public Boolean BringToTop(ArrayOfDesignObject oObjects, out String sError)
        {
            // sError stays empty on success and is set only from a caught exception.
            sError = String.Empty;
            try
            {
                // 場所の取得
                System.Collections.Generic.List<Int32> oIndexs = this.IndexOf(oObjects);
                // Sorted ascending and then read from the end, so the highest index is moved first
                // and the lower selected indexes stay where IndexOf found them.
                oIndexs.Sort();

                for (Int32 i = 0; i < oIndexs.Count; i++)
                {
                    // 大きいものから最前面へ移動していく
                    Int32 nIndex = oIndexs[oIndexs.Count - 1 - i];
                    if (nIndex < this.Count - 1)
                    {
                        // The i-th highest index goes to slot Count-1-i. Example: with Count 5 and
                        // indexes [1, 3], index 3 goes to 4, then index 1 goes to 3.
                        Move(nIndex, this.Count - i - 1);
                    }
                }
                // Also true when nothing moved, such as for an empty or unmatched selection.
                return true;
            }
            catch (Exception ex)
            {
                // Any exception from a move becomes false, with its message in sError; moves made
                // before it stay applied.
                sError = ex.Message;
                return false;
            }
        }

        #endregion

        #region CanBringToFront(ArrayOfDesignObject oObjects)

        /// <summary>
        /// 指定配列が前面へ移動可能か
        /// </summary>
        /// <param name="oObjects">指定配列</param>
        /// <returns>結果</returns>
        public Boolean CanBringToFront(ArrayOfDesignObject oObjects)
        {
            try
            {
                this.IndexOf(oObjects);
                // Same test as CanBringToTop, and any exception is reported as false.
                return this.CanBringTo(oObjects);
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region BringToFront(ArrayOfDesignObject oObjects, out String sError)

        /// <summary>
        /// 指定配列を前面へ
        /// </summary>
        /// <param name="oObjects">指定配列</param>
        /// <param name="sError">out エラーの内容</param>
        /// <returns>結果</returns>
        public Boolean BringToFront(ArrayOfDesignObject oObjects, out String sError)
        {
            sError = String.Empty;
            try
            {
                // 場所の取得
                System.Collections.Generic.List<Int32> oIndexs = this.IndexOf(oObjects);
                // Same index preparation as BringToTop: sorted, then read from the highest.
                oIndexs.Sort();

                for (Int32 i = 0; i < oIndexs.Count; i++)
                {
                    // 大きいものから前面へ移動していく
                    Int32 nIndex = oIndexs[oIndexs.Count - 1 - i];
                    // An object already on the top layer stays where it is.
                    if (nIndex < this.Count - 1)
                    {
                        // Each selected object steps up one layer. Example: with Count 5 and
                        // indexes [2, 3], 3 moves to 4 first, then 2 moves to 3, so the upper
                        // object has already left the slot the lower one steps into.
                        this.Move(nIndex, nIndex + 1);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                return false;
            }
        }

        #endregion

        #region CanSendToBottom(ArrayOfDesignObject oObjects)

        /// <summary>
        /// 指定配列が最背面へ移動可能か
        /// </summary>
        /// <param name="oObjects">指定配列</param>
        /// <returns>結果</returns>
        public Boolean CanSendToBottom(ArrayOfDesignObject oObjects)
        {
            // True only when the lowest selected index is above 0, so a selection that includes
            // the bottom object gives false.
            return this.CanSendTo(oObjects);
        }

        #endregion

        #region SendToBottom(ArrayOfDesignObject oObjects, out String sError)

        /// <summary>
        /// 指定配列を最背面へ
        /// </summary>
        /// <param name="oObjects">指定配列</param>
        /// <param name="sError">out エラーの内容</param>
        /// <returns>結果</returns>
        public Boolean SendToBottom(ArrayOfDesignObject oObjects, out String sError)
        {
            sError = String.Empty;
            try
            {
                // 場所の取得
                System.Collections.Generic.List<Int32> oIndexs = this.IndexOf(oObjects);
                oIndexs.Sort();

                for (Int32 i = 0; i < oIndexs.Count; i++)
                {
                    // 小さいものから後ろへ移動していく
                    Int32 nIndex = oIndexs[i];
                    // Indexes are taken in ascending order; nIndex equal to i means the object
                    // already sits in its packed slot at the bottom.
                    if (nIndex > i)
                    {
                        // The i-th lowest index goes to slot i. Example: for indexes [2, 4], 2
                        // goes to 0 and then 4 goes to 1; moving an object from 2 down to 0 only
                        // shifts positions 0 to 2, so index 4 is still valid.
                        Move(nIndex, i);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                return false;
            }
        }

        #endregion

        #region CanSendToBack(ArrayOfDesignObject oObjects)

        /// <summary>
        /// 指定配列が背面へ移動可能か
        /// </summary>
        /// <param name="oObjects">指定配列</param>
        /// <returns>結果</returns>
        public Boolean CanSendToBack(ArrayOfDesignObject oObjects)
        {
            // Uses the same lowest-index test as CanSendToBottom, since a one-step move down is
            // possible exactly when a move to the bottom is.
            return this.CanSendTo(oObjects);
        }

        #endregion

        #region SendToBack(ArrayOfDesignObject oObjects, out String sError)

        /// <summary>
        /// 指定配列を背面へ
        /// </summary>
        /// <param name="oObjects">指定配列</param>
        /// <param name="sError">out エラーの内容</param>
        /// <returns>結果</returns>
        public Boolean SendToBack(ArrayOfDesignObject oObjects, out String sError)
        {
            sError = String.Empty;
            try
            {
                // 場所の取得
                System.Collections.Generic.List<Int32> oIndexs = this.IndexOf(oObjects);
                // Sorted ascending and read from the front for backward moves, the mirror of the
                // bring-forward methods.
                oIndexs.Sort();

                for (Int32 i = 0; i < oIndexs.Count; i++)
                {
                    // 小さいものから背面へ移動していく
                    Int32 nIndex = oIndexs[i];
                    // Skips objects already packed at the bottom: with indexes [0, 3], index 0
                    // stays and 3 moves to 2.
                    if (nIndex > i)
                    {
                        // Steps one layer down; lower indexes go first, so each move leaves the
                        // higher selected indexes unchanged.
                        this.Move(nIndex, nIndex - 1);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                return false;
            }
        }

        #endregion

        #region CanBringTo / CanSendTo

        /// <summary>
        /// 指定配列が前面側へ移動可能か
        /// </summary>
        /// <param name="oObjects">指定配列</param>
        /// <returns>結果</returns>
        private Boolean CanBringTo(ArrayOfDesignObject oObjects)
        {
            try
            {
                // 場所の取得
                System.Collections.Generic.List<Int32> oIndexs = this.IndexOf(oObjects);
                // Max throws on an empty list, and the catch turns that into false, so a null,
                // empty or fully unmatched selection can never be brought forward.
                Int32 nMax = oIndexs.Max();

                // 一番上でなければ移動可能
                Boolean bResult = false;
                // Example: with Count 4, indexes [0, 2] give a max of 2, which is below 3, so
                // true; indexes [1, 3] give 3 and false.
                if (nMax < this.Count - 1)
                {
                    bResult = true;
                }
                return bResult;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 指定配列が背面側へ移動可能か
        /// </summary>
        /// <param name="oObjects">指定配列</param>
        /// <returns>結果</returns>
        private Boolean CanSendTo(ArrayOfDesignObject oObjects)
        {
            try
            {
                // 場所の取得
                System.Collections.Generic.List<Int32> oIndexs = this.IndexOf(oObjects);
                // As in CanBringTo, Min on an empty list throws and yields false.
                Int32 nMin = oIndexs.Min();

                // 一番下でなければ移動可能
                Boolean bResult = false;
                // Example: indexes [1, 3] give a min of 1, so true; [0, 2] give 0 and false.
                if (nMin > 0)
                {
                    bResult = true;
                }
                return bResult;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region AddVariableNumbers

        /// <summary>
        /// 変数番号一覧を追加する
        /// </summary>
        /// <param name="oLocalNumbers">編集用配列(ローカル)</param>
        /// <param name="oGlobalNumbers">編集用配列(グローパル)</param>
        public void AddVariableNumbers(System.Collections.Generic.List<VariableNumber> oLocalNumbers, System.Collections.Generic.List<VariableNumber> oGlobalNumbers)
        {
            //-----------------------------
            // オブジェクト一覧
            //-----------------------------
            foreach (DesignObject oDesignObject in this)
            {
                // Each object's type decides which of its properties can hold a variable. The
                // as-cast result is used without a null check, so ObjectType must match the
                // object's actual class. Types with no case here add only a print-condition
                // variable below.
                switch (oDesignObject.ObjectType)
                {
                    // 文字列
                    case EnumObjectType.Text:
                        // Text checks up to four sources: its data and its foreground, background
                        // and line colours, each only when that part is set to a variable and its
                        // number passes IsValid.
                        Text oText = oDesignObject as Text;

                        // 変数
                        if (oText.DataType == EnumDataType.Variable && ArrayOfDesignObject.IsValid(oText.VariableNumber) == true)
                        {
                            // 変数
                            ArrayOfDesignObject.AddVariableNumber(oText.VariableReference, oText.VariableNumber, oLocalNumbers, oGlobalNumbers);
                        }

                        // 前景色
                        if (oText.ForeGroundColor != null && oText.ForeGroundColor.IsVariable && ArrayOfDesignObject.IsValid(oText.ForeGroundColor.VariableNumber) == true)
                        {
                            // 変数
                            ArrayOfDesignObject.AddVariableNumber(oText.ForeGroundColor.VariableReference, oText.ForeGroundColor.VariableNumber, oLocalNumbers, oGlobalNumbers);
                        }

                        // 背景色
                        if (oText.BackGroundColor != null && oText.BackGroundColor.IsVariable && ArrayOfDesignObject.IsValid(oText.BackGroundColor.VariableNumber) == true)
                        {
                            // 変数
                            ArrayOfDesignObject.AddVariableNumber(oText.BackGroundColor.VariableReference, oText.BackGroundColor.VariableNumber, oLocalNumbers, oGlobalNumbers);
                        }

                        // 文字色
                        if (oText.LineColor != null && oText.LineColor.IsVariable && ArrayOfDesignObject.IsValid(oText.LineColor.VariableNumber) == true)
                        {
                            // 変数
                            ArrayOfDesignObject.AddVariableNumber(oText.LineColor.VariableReference, oText.LineColor.VariableNumber, oLocalNumbers, oGlobalNumbers);
                        }
                        break;

                    // バーコード
                    case EnumObjectType.Barcode:
                        // Barcode, two-dimension code and RFID each check only their data, when
                        // DataType is Variable.
                        Barcode oBarcode = oDesignObject as Barcode;

                        // 変数
                        if (oBarcode.DataType == EnumDataType.Variable && ArrayOfDesignObject.IsValid(oBarcode.VariableNumber) == true)
                        {
                            // 変数
                            ArrayOfDesignObject.AddVariableNumber(oBarcode.VariableReference, oBarcode.VariableNumber, oLocalNumbers, oGlobalNumbers);
                        }
                        break;

                    // 二次元コード
                    case EnumObjectType.TwoDimensionCode:
                        TwoDimensionCode oTwoDimensionCode = oDesignObject as TwoDimensionCode;

                        // 変数
                        if (oTwoDimensionCode.DataType == EnumDataType.Variable && ArrayOfDesignObject.IsValid(oTwoDimensionCode.VariableNumber) == true)
                        {
                            // 変数
                            ArrayOfDesignObject.AddVariableNumber(oTwoDimensionCode.VariableReference, oTwoDimensionCode.VariableNumber, oLocalNumbers, oGlobalNumbers);
                        }
                        break;

                    // 2次元コンポジットシンボル
                    case EnumObjectType.CompositeSymbol:
                        // Both numbers depend on the same DataType, so a variable composite symbol
                        // can add one, both or neither, depending on which numbers are valid.
                        CompositeSymbol oCompositeSymbol = oDesignObject as CompositeSymbol;

                        // 変数
                        if (oCompositeSymbol.DataType == EnumDataType.Variable && ArrayOfDesignObject.IsValid(oCompositeSymbol.VariableNumber1) == true)
                        {
                            // 変数
                            ArrayOfDesignObject.AddVariableNumber(oCompositeSymbol.VariableReference1, oCompositeSymbol.VariableNumber1, oLocalNumbers, oGlobalNumbers);
                        }

                        // 変数
                        if (oCompositeSymbol.DataType == EnumDataType.Variable && ArrayOfDesignObject.IsValid(oCompositeSymbol.VariableNumber2) == true)
                        {
                            // 変数
                            ArrayOfDesignObject.AddVariableNumber(oCompositeSymbol.VariableReference2, oCompositeSymbol.VariableNumber2, oLocalNumbers, oGlobalNumbers);
                        }
                        break;

                    // 画像
                    case EnumObjectType.Graphic:
                        // A graphic depends on GraphicType being Input rather than on a DataType.
                        Graphic oGraphic = oDesignObject as Graphic;

                        // 入力用画像
                        if (oGraphic.GraphicType == EnumGraphicType.Input && ArrayOfDesignObject.IsValid(oGraphic.VariableNumber) == true)
                        {
                            // 変数
                            ArrayOfDesignObject.AddVariableNumber(oGraphic.VariableReference, oGraphic.VariableNumber, oLocalNumbers, oGlobalNumbers);
                        }
                        break;

                    // 直線
                    case EnumObjectType.Line:
                        // A line has only a line colour to check; the shapes and table below add a
                        // fill colour too.
                        Line oLine = oDesignObject as Line;

                        // 線色
                        if (oLine.LineColor != null && oLine.LineColor.IsVariable && ArrayOfDesignObject.IsValid(oLine.LineColor.VariableNumber) == true)
                        {
                            // 変数
                            ArrayOfDesignObject.AddVariableNumber(oLine.LineColor.VariableReference, oLine.LineColor.VariableNumber, oLocalNumbers, oGlobalNumbers);
                        }
                        break;

                    // 矩形
                    case EnumObjectType.Rectangle:
                        // Rectangle, Triangle, Circle and Table each check a line colour and a
                        // fill colour in the same way; a colour object that is null is skipped.
                        Rectangle oRectangle = oDesignObject as Rectangle;

                        // 線色
                        if (oRectangle.LineColor != null && oRectangle.LineColor.IsVariable && ArrayOfDesignObject.IsValid(oRectangle.LineColor.VariableNumber) == true)
                        {
                            // 変数
                            ArrayOfDesignObject.AddVariableNumber(oRectangle.LineColor.VariableReference, oRectangle.LineColor.VariableNumber, oLocalNumbers, oGlobalNumbers);
                        }

                        // 塗りつぶし色
                        if (oRectangle.BackGroundColor != null && oRectangle.BackGroundColor.IsVariable && ArrayOfDesignObject.IsValid(oRectangle.BackGroundColor.VariableNumber) == true)
                        {
                            // 変数
                            ArrayOfDesignObject.AddVariableNumber(oRectangle.BackGroundColor.VariableReference, oRectangle.BackGroundColor.VariableNumber, oLocalNumbers, oGlobalNumbers);
                        }
                        break;

                    // 三角形
                    case EnumObjectType.Triangle:
                        Triangle oTriangle = oDesignObject as Triangle;

                        // 線色
                        if (oTriangle.LineColor != null && oTriangle.LineColor.IsVariable && ArrayOfDesignObject.IsValid(oTriangle.LineColor.VariableNumber) == true)
                        {
                            // 変数
                            ArrayOfDesignObject.AddVariableNumber(oTriangle.LineColor.VariableReference, oTriangle.LineColor.VariableNumber, oLocalNumbers, oGlobalNumbers);
                        }

                        // 塗りつぶし色
                        if (oTriangle.BackGroundColor != null && oTriangle.BackGroundColor.IsVariable && ArrayOfDesignObject.IsValid(oTriangle.BackGroundColor.VariableNumber) == true)
                        {
                            // 変数
                            ArrayOfDesignObject.AddVariableNumber(oTriangle.BackGroundColor.VariableReference, oTriangle.BackGroundColor.VariableNumber, oLocalNumbers, oGlobalNumbers);
                        }
                        break;

                    // 円
                    case EnumObjectType.Circle:
                        Circle oCircle = oDesignObject as Circle;

                        // 線色
                        if (oCircle.LineColor != null && oCircle.LineColor.IsVariable && ArrayOfDesignObject.IsValid(oCircle.LineColor.VariableNumber) == true)
                        {
                            // 変数
                            ArrayOfDesignObject.AddVariableNumber(oCircle.LineColor.VariableReference, oCircle.LineColor.VariableNumber, oLocalNumbers, oGlobalNumbers);
                        }

                        // 塗りつぶし色
                        if (oCircle.BackGroundColor != null && oCircle.BackGroundColor.IsVariable && ArrayOfDesignObject.IsValid(oCircle.BackGroundColor.VariableNumber) == true)
                        {
                            // 変数
                            ArrayOfDesignObject.AddVariableNumber(oCircle.BackGroundColor.VariableReference, oCircle.BackGroundColor.VariableNumber, oLocalNumbers, oGlobalNumbers);
                        }
                        break;

                    // 表
                    case EnumObjectType.Table:
                        Table oTable = oDesignObject as Table;

                        // 線色
                        if (oTable.LineColor != null && oTable.LineColor.IsVariable && ArrayOfDesignObject.IsValid(oTable.LineColor.VariableNumber) == true)
                        {
                            // 変数
                            ArrayOfDesignObject.AddVariableNumber(oTable.LineColor.VariableReference, oTable.LineColor.VariableNumber, oLocalNumbers, oGlobalNumbers);
                        }

                        // 塗りつぶし色
                        if (oTable.BackGroundColor != null && oTable.BackGroundColor.IsVariable && ArrayOfDesignObject.IsValid(oTable.BackGroundColor.VariableNumber) == true)
                        {
                            // 変数
                            ArrayOfDesignObject.AddVariableNumber(oTable.BackGroundColor.VariableReference, oTable.BackGroundColor.VariableNumber, oLocalNumbers, oGlobalNumbers);
                        }
                        break;

                    // コマンド
                    case EnumObjectType.Command:
                        // A command depends on IsDataVariable instead of DataType.
                        Command oCommand = oDesignObject as Command;

                        // 動的データ
                        if (oCommand.IsDataVariable && ArrayOfDesignObject.IsValid(oCommand.VariableNumber) == true)
                        {
                            // 変数
                            ArrayOfDesignObject.AddVariableNumber(oCommand.VariableReference, oCommand.VariableNumber, oLocalNumbers, oGlobalNumbers);
                        }
                        break;

                    // RFID
                    case EnumObjectType.Rfid:
                        Rfid oRfidRomSettings = oDesignObject as Rfid;

                        // 変数
                        if (oRfidRomSettings.DataType == EnumDataType.Variable && ArrayOfDesignObject.IsValid(oRfidRomSettings.VariableNumber) == true)
                        {
                            // 変数
                            ArrayOfDesignObject.AddVariableNumber(oRfidRomSettings.VariableReference, oRfidRomSettings.VariableNumber, oLocalNumbers, oGlobalNumbers);
                        }
                        break;

                }

                // 印字条件
                PrintConditionSettings oPrintConditionSettings = oDesignObject.PrintConditionSettings;
                // Runs for every object, whatever its type; the && means the settings' number is
                // read only when PrintMode is Condition.
                if (oDesignObject.PrintMode == EnumPrintMode.Condition && ArrayOfDesignObject.IsValid(oPrintConditionSettings.VariableNumber) == true)
                {
                    // 変数
                    ArrayOfDesignObject.AddVariableNumber(oPrintConditionSettings.VariableReference, oPrintConditionSettings.VariableNumber, oLocalNumbers, oGlobalNumbers);
                }
            }
        }

        /// <summary>
        /// 有効な値
        /// </summary>
        /// <param name="oVariableNumber">参照変数番号一覧</param>
        /// <returns>結果</returns>
        private static Boolean IsValid(VariableNumber oVariableNumber)
        {
            // Null counts as invalid, so callers can pass a number that was never set.
            if (oVariableNumber != null && oVariableNumber.IsValid == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 配列に追加する
        /// </summary>
        /// <param name="eVariableReference">変数参照</param>
        /// <param name="oVariableNumber">変数</param>
        /// <param name="oLocalNumbers">編集用配列(ローカル)</param>
        /// <param name="oGlobalNumbers">編集用配列(グローパル)</param>
        private static void AddVariableNumber(EnumVariableReference eVariableReference, VariableNumber oVariableNumber, System.Collections.Generic.List<VariableNumber> oLocalNumbers, System.Collections.Generic.List<VariableNumber> oGlobalNumbers)
        {
            // ローカルの場合
            if (eVariableReference == EnumVariableReference.Local)
            {
                // Contains uses VariableNumber equality, so a number that several objects share is
                // listed once; the lists belong to the caller, and entries already in them are
                // kept.
                if (oLocalNumbers.Contains(oVariableNumber) == false)
                {
                    oLocalNumbers.Add(oVariableNumber);
                }
            }
            // グローパルの場合
            else
            {
                // Every reference other than Local lands in the global list.
                if (oGlobalNumbers.Contains(oVariableNumber) == false)
                {
                    oGlobalNumbers.Add(oVariableNumber);
                }
            }
        }

        #endregion

        #region HasGlobalVariable

        /// <summary>
        /// Globalを使用しているか
        /// </summary>
        /// <remarks>
        /// 変更した場合は ArrayOfConvertObject.HasGlobalVariable()も修正をすること
        /// </remarks>
        /// <returns>結果</returns>
        public Boolean HasGlobalVariable()
        {
            // True when any object reports at least one global variable number; an empty
            // collection gives false.
            var oBodys = this.Where(oItem => oItem.GetGlobalVariableNumbers().Count() > 0);
            return oBodys.Count() > 0;
        }

        #endregion

        #region HasGlobalGraphic

        /// <summary>
        /// グローバル画像を使用しているか
        /// </summary>
        /// <returns>結果</returns>
        public Boolean HasGlobalGraphic()
        {
            // Same test as HasGlobalVariable, using each object's global graphic call names.
            var oBodys = this.Where(oItem => oItem.GetGlobalGraphicCallNames().Count() > 0);
            return oBodys.Count() > 0;
        }

        #endregion

        #region UpdateVariableSetting

        /// <summary>
        /// 変数設定を更新する
        /// </summary>
        /// <param name="oLocal">ローカル変数設定</param>
        /// <param name="oGlobal">グローバル変数設定</param>
        public void UpdateVariableSetting(ArrayOfVariable oLocal, ArrayOfVariable oGlobal)
        {
            // オブジェクト一覧
            foreach (DesignObject oDesignObject in this)
            {
                // Null entries are skipped; every other object updates itself against both
                // variable lists.
                if (oDesignObject != null)
                {
                    oDesignObject.UpdateVariableSetting(oLocal, oGlobal);
                }
            }
        }

        #endregion

    }
    #endregion

}
