/*
 * Holds the input objects of a layout and answers queries over them with LINQ scans: lookups by
 * ID, name or variable number, and counts split into header (IsRow false) and row objects. It
 * keeps two numberings contiguous. InputOrder covers objects with HasInputOrder, header objects
 * first, and ZOrder covers header objects only. The renumber methods rewrite these as 1..n after
 * removals or moves, and their tie-break variants place one chosen object before or after the
 * others that share its value. UpdateVariableSetting copies name, format, table and length
 * settings from local or global variable definitions onto each input item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;
using EnumVariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference;
using TELRIVIA.MLV5.Common.InputSetting;
using System.IO;
using System.Xml.Schema;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// LBLの入力オブジェクトをListに持ったクラスです。
    /// </summary>
    [Serializable]
    public class ArrayOfInputObject : MLDataCollectionBase<InputObject>
    {
        /// <summary>
        /// 複製を作成します。
        /// </summary>
        /// <returns>複製された配列</returns>
        public override object Clone()
        {
            // Each element is replaced by the result of its own Clone, cast with as, so a Clone
            // result that is not an InputObject would be added as null.
            ArrayOfInputObject oCloneObject = new ArrayOfInputObject();

            foreach (InputObject item in this)
            {
                oCloneObject.Add(item.Clone() as InputObject);
            }

            return oCloneObject;
        }

        /// <summary>
        /// グローバル変数を含むか
        /// </summary>
        public bool HasGlocal()
        {
            // The type check runs first, and && short-circuits, so the cast to Input is only
            // reached for objects whose type is Input.
            int i = this.Where(oObject => oObject.InputObjectType == EnumInputObjectType.Input
                && ((Input)oObject).VariableReference == EnumVariableReference.Global).Count();
            return i > 0;
        }

        /// <summary>
        /// 新しいオブジェクトのIDを取得します。
        /// 配列に存在しないIDを返します。
        /// </summary>
        /// <returns>取得されたオブジェクトのID</returns>
        public string GetNewObjectID()
        {
            // なくなるまで
            string sRet;
            // Retries until the new GUID is not already used as an ID here; each attempt is a
            // linear scan of the collection.
            while (true)
            {
                sRet = Guid.NewGuid().ToString();

                if (ContainsObjectID(sRet))
                {
                    continue;
                }
                break;
            }

            return sRet;
        }

        /// <summary>
        /// 入力オブジェクトのIDの値が一致する入力オブジェクトを取得します。
        /// </summary>
        /// <param name="sObjectID">取得するオブジェクトのID</param>
        /// <returns>取得した入力オブジェクト</returns>
        public InputObject GetObject(string sObjectID)
        {
            // Returns the first object in collection order with the given ID, or null when none
            // matches.
            return this.Where(oObject => oObject.ObjectID.Equals(sObjectID))
                  .FirstOrDefault();
        }

        /// <summary>
        /// 入力オブジェクトのIDの値が一致する入力オブジェクトの名前を取得します。
        /// </summary>
        /// <param name="sObjectID">取得するオブジェクトのID</param>
        /// <returns>取得した入力オブジェクトの名前</returns>
        public string GetName(string sObjectID)
        {
            // A null result means either that no object matched or that the matching object's Name
            // is null.
            return this.Where(oObject => oObject.ObjectID.Equals(sObjectID))
                  .Select(oObject => oObject.Name)
                .FirstOrDefault();
        }

        /// <summary>
        /// 入力オブジェクトが一致するかを判定します。
        /// 現在のオブジェクトIDから一致するかを判定します。
        /// </summary>
        /// <param name="sObjectID">一致するかを判定するID</param>
        /// <returns>一致するか</returns>
        public bool ContainsObjectID(string sObjectID)
        {
            int i = this.Where(oObject => oObject.ObjectID.Equals(sObjectID))
                  .Count();
            return i > 0;
        }

        /// <summary>
        /// ヘッダのみの入力オブジェクト数を取得
        /// </summary>
        /// <returns>ヘッダのみの入力オブジェクト数</returns>
        public int GetHeaderObjectCount()
        {
            // Header objects are those with IsRow false, so this count and GetRowObjectCount
            // always add up to Count.
            int iCount = this.Where(oObject => !oObject.IsRow).Count();

            return iCount;
        }


        /// <summary>
        /// データ部のみの入力オブジェクト数を取得
        /// </summary>
        /// <returns>データ部のみの入力オブジェクト数</returns>
        public int GetRowObjectCount()
        {
            int iCount = this.Where(oObject => oObject.IsRow).Count();

            return iCount;
        }

        /// <summary>
        /// 入力オブジェクトの入力項目数を取得
        /// </summary>
        /// <returns>入力項目数</returns>
        public int GetInputItemCount()
        {
            // This count and GetExceptInputItemCount also add up to Count.
            int iCount = this.Where(oObject => oObject.InputObjectType == EnumInputObjectType.Input).Count();
            return iCount;
        }

        /// <summary>
        /// 入力オブジェクトの入力項目数以外の数を取得します。
        /// </summary>
        /// <returns>入力項目以外の入力オブジェクト数</returns>
        public int GetExceptInputItemCount()
        {
            return this.Where(oObject => oObject.InputObjectType != EnumInputObjectType.Input).Count();
        }

        /// <summary>
        /// 入力項目の名前を含んでいるか
        /// </summary>
        /// <param name="sName">名前</param>
        /// <returns></returns>
        public bool ContainsName(string sName)
        {
            var q = this.Where(oObject => oObject.Name.Equals(sName)).Count();
            return q > 0;
        }

        /// <summary>
        /// 入力項目の名前を格納したリストを取得します。
        /// </summary>
        public List<string> GetNames()
        {
            // Names come out in collection order and may include duplicates.
            var q = this.Select(oObject => oObject.Name).ToList();
            return q;
        }

        /// <summary>
        /// 入力オブジェクトの変数方式が一致する変数番号のIDを取得します。
        /// </summary>
        /// <param name="eVariableReference">一致する変数方式</param>
        /// <param name="oVariableNumber">一致する変数番号</param>
        /// <returns>取得した入力オブジェクトのID</returns>
        public string GetObjectID(EnumVariableReference eVariableReference, VariableNumber oVariableNumber)
        {
            // Only Input objects can match; returns the ID of the first one with both the given
            // reference kind and an equal variable number, or null.
            var q = this.Where(oObject => oObject.InputObjectType == EnumInputObjectType.Input
                    && ((Input)oObject).VariableReference == eVariableReference
                    && ((Input)oObject).VariableNumber.Equals(oVariableNumber))
                  .Select(oObject => oObject.ObjectID)
                  .FirstOrDefault();

            return q;
        }

        /// <summary>
        /// 入力オブジェクトの入力項目を取得します。
        /// </summary>
        /// <param name="eMask">取得マスク</param>
        /// <returns>取得した入力オブジェクトの入力項目のリスト</returns>
        public List<Input> GetInputItems(EnumGetInputItemsMask eMask)
        {
            List<Input> oInputItems = new List<Input>();
            // This filters by runtime type rather than by InputObjectType. Header keeps IsRow
            // false and Row keeps IsRow true; any other mask value returns every Input item. The
            // result is always a new list and is never null.
            IEnumerable<Input> q = this.Where(oObject => oObject is Input).Cast<Input>();

            // ヘッダ部のみ
            if (eMask == EnumGetInputItemsMask.Header)
            {
                var q1 = q.Where(oItem => !oItem.IsRow);
                foreach (Input oInput in q1)
                {
                    oInputItems.Add(oInput);
                }
                return oInputItems;
            }
            // データ部のみ
            else if (eMask == EnumGetInputItemsMask.Row)
            {
                var q1 = q.Where(oItem => oItem.IsRow);
                foreach (Input oInput in q1)
                {
                    oInputItems.Add(oInput);
                }
                return oInputItems;
            }

            foreach (Input oInput in q)
            {
                oInputItems.Add(oInput);
            }
            return oInputItems;
        }

        /// <summary>
        /// 入力オブジェクトの入力項目を取得します。
        /// </summary>
        /// <param name="eReference">入力オブジェクト変数方式</param>
        /// <param name="oNumber">入力オブジェクトの変数番号</param>
        /// <returns>取得した入力オブジェクトの入力項目</returns>
        public Input GetInputItem(EnumVariableReference eReference, VariableNumber oNumber)
        {
            var q = this.Where(oItem => oItem is Input).Cast<Input>();
            // The first match in collection order wins; null when nothing has that reference kind
            // and number.
            var qq = q.Where(oObject => oObject.VariableReference == eReference && oObject.VariableNumber.Equals(oNumber));
            foreach (var item in qq)
            {
                return item;
            }

            return null;
        }

        /// <summary>
        /// 入力オブジェクトの入力項目を取得します。
        /// </summary>
        /// <param name="sObjectID">取得する入力オブジェクトのID</param>
        /// <returns>取得した入力オブジェクトの入力項目</returns>
        public Input GetInputItem(string sObjectID)
        {
            var q = this.Where(oObject => oObject.InputObjectType == EnumInputObjectType.Input
                && oObject.ObjectID == sObjectID).Cast<Input>();

            foreach (Input item in q)
            {
                return item;
            }

            return null;
        }

        /// <summary>
        /// 印刷通番の入力項目を取得します。
        /// </summary>
        /// <returns></returns>
        public Input GetPrintNumberObject()
        {
            // If more than one item is flagged IsPrintNumber, the first in collection order is
            // returned.
            var q = this.Where(oObject => oObject.InputObjectType == EnumInputObjectType.Input
                && ((Input)oObject).IsPrintNumber).Cast<Input>();

            foreach (Input item in q)
            {
                return item;
            }

            return null;
        }

        /// <summary>
        /// 入力オブジェクトの最大入力順序を取得します。
        /// </summary>
        /// <returns>最大入力順序</returns>
        public int GetInputOrderMaximun()
        {
            // Row objects with HasInputOrder count here, unlike GetInputOrderHeaderMaximun; header
            // orders 1 and 2 plus a row order 3 give 3 here and 2 there.
            var q = this.Where(oObject => oObject.HasInputOrder)
                  .Select(oObject => oObject.InputOrder);

            // 入力順序を持つオブジェクトが存在しない場合は、最大値は、0とします。
            if (q.Count() == 0)
            {
                return 0;
            }
            return q.Max();
        }

        /// <summary>
        /// ヘッダ部の入力オブジェクトの最大入力順序を取得します。
        /// </summary>
        /// <returns>最大入力順序</returns>
        public int GetInputOrderHeaderMaximun()
        {
            var q = this.Where(oObject => oObject.HasInputOrder && !oObject.IsRow)
                .Select(oObject => oObject.InputOrder);

            // ヘッダ部一つ以上存在しない場合は、最大値は、0とします。
            if (q.Count() == 0)
            {
                return 0;
            }
            return q.Max();
        }

        /// <summary>
        /// 指定された入力オブジェクトリスト分、削除し、
        /// 入力オブジェクトの入力順序を振り直します。
        /// 入力オブジェクトのZオーダを振り直します。
        /// </summary>
        /// <param name="oInputObjects">削除する入力オブジェクトのリスト</param>
        public void RemoveInputObjects(List<Input> oInputObjects)
        {
            // Removing items leaves gaps in both numberings, and the two renumbering calls below
            // close them.
            foreach (Input input in oInputObjects)
            {
                this.Remove(input);
            }

            // 最後に入力項目に対して、Zオーダの振り直しを行います。
            RenumberZOrder();
            // 入力順序の振り直し
            RenumberInputOrder();
        }

        /// <summary>
        /// 入力項目オブジェクトの入力順序を振りなおします。
        /// 入力順序は、データ部ではない入力項目オブジェクトに規定され、
        /// 改ページなどの入力以外の入力項目オブジェクトも入力順序はもちます。
        /// </summary>
        public void RenumberInputOrder()
        {
            // OrderBy on a bool sorts false before true, so header objects get the lowest numbers.
            // OrderBy reads every key before it yields anything, so rewriting InputOrder inside
            // the loop does not disturb the sort. Example: header orders 2 and 5 and row order 1
            // become 1, 2 and 3.
            var q = this.Where(oObject => oObject.HasInputOrder)
                    .OrderBy(oObject => oObject.IsRow)
                    .ThenBy(oObject => oObject.InputOrder);

            int i = 1;
            foreach (var item in q)
            {
                item.InputOrder = i;
                i++;
            }
        }

        /// <summary>
        /// 入力項目オブジェクトの入力順序を振りなおします。
        /// 入力順序は、データ部ではない入力項目オブジェクトに規定され、
        /// 改ページなどの入力以外の入力項目オブジェクトも入力順序はもちます。
        /// 引数　oInputObject　は入力順序の一番末尾になります。
        /// </summary>
        public void RenumberInputOrderAsc(InputObject oInputObject)
        {
            // ORDER BY [IsRow] ASC, [InputOrder] ASC thenby 入力項目 ASC
            var q = this.Where(oObject => oObject.HasInputOrder)
                    .OrderBy(oObject => oObject.IsRow)
                    .ThenBy(oObject => oObject.InputOrder)
                    .ThenBy(oObject => oInputObject.Equals(oObject));

            // The last key is true only for oInputObject, so it sorts after the others that share
            // its InputOrder. Example: C at 1, A and the target at 2, B at 3 become C 1, A 2,
            // target 3, B 4.
            int i = 1;
            foreach (var item in q)
            {
                item.InputOrder = i;
                i++;
            }
        }

        /// <summary>
        /// 入力項目オブジェクトの入力順序を振りなおします。
        /// 入力順序は、データ部ではない入力項目オブジェクトに規定され、
        /// 改ページなどの入力以外の入力項目オブジェクトも入力順序はもちます。
        /// 引数　oInputObject　は入力順序の一番先頭になります。
        /// </summary>
        public void RenumberInputOrderDsc(InputObject oInputObject)
        {
            // ORDER BY [IsRow] ASC, [InputOrder] ASC thenby 入力項目 DSC
            var q = this.Where(oObject => oObject.HasInputOrder)
                    .OrderBy(oObject => oObject.IsRow)
                    .ThenBy(oObject => oObject.InputOrder)
                    .ThenByDescending(oObject => oInputObject.Equals(oObject));

            // ThenByDescending puts oInputObject first among ties; the same example gives C 1,
            // target 2, A 3, B 4.
            int i = 1;
            foreach (var item in q)
            {
                item.InputOrder = i;
                i++;
            }
        }

        /// <summary>
        /// 入力項目オブジェクトのZオーダを振りなおします。
        /// 改ページなどのデータ部の入力項目オブジェクトは含めずに
        /// 最大値で振りなおすようにします。
        /// 
        /// Zオーダの計算は、データ部以外の入力オブジェクトを検索し、ZOrderで振りなおす。
        /// </summary>
        public void RenumberZOrder()
        {
            // 入力項目は含めず、ZOrderによりソートする
            var q = this.Where(oObject => !oObject.IsRow)
                .OrderBy(oObject => oObject.ZOrder);

            // Row objects keep their ZOrder untouched. Equal ZOrders keep collection order,
            // because OrderBy is stable.
            int i = 1;
            foreach (var item in q)
            {
                item.ZOrder = i;
                i++;
            }
        }

        /// <summary>
        /// 入力項目オブジェクトのZオーダを振りなおします。
        /// </summary>
        /// <param name="oInputObject">振りなおしの起点</param>
        /// <param name="bBack">前面にもってくるか</param>
        public void RenumberZOrder(InputObject oInputObject, bool bBack)
        {
            // 入力項目は含めず、ZOrderによりソートする
            // もっと前面にもってくるために、現在Zオーダが一番高い指定された
            // 入力項目オブジェクトを一番後ろに重なるようにしていく
            if (!bBack)
            {
                // The target sorts after objects that share its ZOrder, so it takes the higher
                // number and comes in front of them; A and the target both at 4 become A 4 and
                // target 5.
                var q = this.Where(oObject => !oObject.IsRow)
                    .OrderBy(oObject => oObject.ZOrder).ThenBy(oObject => oInputObject.Equals(oObject));

                int i = 1;
                foreach (var item in q)
                {
                    item.ZOrder = i;
                    i++;
                }
            }
            // もっと後ろにもってくるために、現在Zオーダが一番高い指定された
            // 入力項目オブジェクトを一番後ろに重なるようにしていく
            else
            {
                // The target sorts first among ties, so it takes the lower number and goes behind
                // the objects that shared its value.
                var q = this.Where(oObject => !oObject.IsRow)
                    .OrderBy(oObject => oObject.ZOrder).ThenByDescending(oObject => oInputObject.Equals(oObject));

                int i = 1;
                foreach (var item in q)
                {
                    item.ZOrder = i;
                    i++;
                }
            }
        }

        /// <summary>
        /// 指定された入力オブジェクトと重なる入力オブジェクトの中から最前面の入力オブジェクトを取得する。
        /// </summary>
        /// <param name="oTarget">対象となる入力オブジェクト</param>
        /// <param name="oSelectedObjects">選択しているオブジェクト</param>
        /// <returns>選択対象入力オブジェクトと重なる入力オブジェクトの中から最前面の入力オブジェクト</returns>
        public InputObject GetSendToFrontLayerObject(InputObject oTarget, List<InputObject> oSelectedObjects)
        {
            // Returns the header object with the smallest ZOrder above the target's, skipping
            // selected objects, or null when there is none.
            var q = this.Where(oObject => !oObject.IsRow && oObject.ZOrder > oTarget.ZOrder && !oSelectedObjects.Contains(oObject))
                .OrderBy(oObject => oObject.ZOrder);

            foreach (var item in q)
            {
                return item;
            }

            return null;
        }

        /// <summary>
        /// 指定された入力オブジェクトと重なる入力オブジェクトの中から最背面の入力オブジェクトを取得する。
        /// </summary>
        /// <param name="oTarget">対象となる入力オブジェクト</param>
        /// <param name="oSelectedObjects">選択しているオブジェクト</param>
        /// <returns>選択対象入力オブジェクトと重なる入力オブジェクトの中から最背面の入力オブジェクト</returns>
        public InputObject GetSendToBackLayerObject(InputObject oTarget, List<InputObject> oSelectedObjects)
        {
            // Mirror of GetSendToFrontLayerObject: returns the largest ZOrder below the target's.
            var q = this.Where(oObject => !oObject.IsRow && oObject.ZOrder < oTarget.ZOrder && !oSelectedObjects.Contains(oObject))
                .OrderByDescending(oObject => oObject.ZOrder);

            foreach (var item in q)
            {
                return item;
            }

            return null;
        }

        /// <summary>
        /// グローバル変数が含まれているか
        /// </summary>
        /// <returns></returns>
        public bool HasGlobalVariable()
        {
            // Unlike HasGlocal, this is not limited to Input objects and relies on each object's
            // IsGlobalVariable.
            var q = this.Where(oItem => oItem.IsGlobalVariable());
            return q.Count() > 0;
        }

        /// <summary>
        /// 入力オブジェクトの変数情報を更新する
        /// </summary>
        public void UpdateVariableSetting(ArrayOfVariable oLocal, string sGlobalFilePath, ArrayOfVariable oGlobal)
        {
            List<Input> oInputItems = GetInputItems(EnumGetInputItemsMask.All);
            if (oInputItems == null)
            {
                return;
            }
            // Print-number items are skipped. An item keeps its current settings when its variable
            // isn't found, or when the list for its reference kind is null.
            foreach (Input oInput in oInputItems)
            {
                // 印検通番は処理しない
                if (oInput.IsPrintNumber)
                {
                    continue;
                }

                VariableItem oVariable = null;
                if (oInput.VariableReference == EnumVariableReference.Local)
                {
                    if (oLocal != null)
                    {
                        oVariable = oLocal.GetVariable(oInput.VariableNumber);
                    }
                }
                else
                {
                    // Every reference other than Local is looked up in the global list.
                    if (oGlobal != null)
                    {
                        oVariable = oGlobal.GetVariable(oInput.VariableNumber);
                    }
                }

                if (oVariable == null)
                {
                    continue;
                }

                // 設定が変わらない入力項目を除くもの
                oInput.Name = oVariable.Name;
                oInput.IsHex = oVariable.IsHex;
                oInput.IsGraphic = oVariable.IsGraphic;
                oInput.IsPathGraphic = oVariable.IsPathGraphic();
                // 画像選択時にCore.EditParameter.IsGlobalが変更されていない場合への対応
                oInput.IsGlobalGraphic = oVariable.IsGlobalGraphic();
                oInput.IsInputDateTime = oVariable.IsInputDateTime;
                oInput.InputDateTimeFormat = oVariable.InputDateTimeFormat;

                oInput.HasVariableTable = oVariable.HasTableSettings;
                // Table settings are copied only when the variable has them; otherwise the item's
                // earlier TableDisplaySettings values stay.
                if (oInput.HasVariableTable)
                {
                    oInput.TableDisplaySettings.TableName = oVariable.EditParameter.TableConvertSettings.TableName;
                    oInput.TableDisplaySettings.TableReference = oVariable.EditParameter.TableConvertSettings.TableReference;
                    string sPath = oVariable.EditParameter.TableConvertSettings.GlobalTableFile;
                    // Only global references get a relative table path resolved against
                    // sGlobalFilePath; local references and rooted paths are stored as given.
                    if (oInput.VariableReference == EnumVariableReference.Global && !string.IsNullOrEmpty(sPath)
                        && !Path.IsPathRooted(sPath)) // もし相対パスだったら、絶対パスに変換
                    {
                        sPath = LibString.GetRootedPathFromBasePath(sGlobalFilePath, sPath);
                    }
                    oInput.TableDisplaySettings.GlobalTableFile = sPath;
                    oInput.TableDisplaySettings.TableCell = oVariable.EditParameter.TableConvertSettings.TableCell;
                }

                // An item with its own length limit keeps its InputLength, while InputMaxLength
                // and VariableLength always follow the variable.
                if (!oInput.IsInputLengthLimit)
                {
                    oInput.InputLength = oVariable.InputLength;
                }
                oInput.InputMaxLength = oVariable.InputLength;
                oInput.VariableLength = oVariable.Length;
            }
        }
    }
}
