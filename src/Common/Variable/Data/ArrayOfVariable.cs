/*
 * Holds the variable list and answers queries over it by linear LINQ scans. A parent and its
 * children share Number.Number; children are flagged by IsChild and told apart by Number.Child, so
 * most lookups filter on those two fields. The static GetReferVariable starts from one item and
 * reads every setting that can name another variable. It resolves each one through GetVariable,
 * recurses into it, and gathers every item reached into a list the caller owns.
 * GetPassTimeSettingsReferVariable feeds the elapsed-time part of a date-time item back into that
 * same walk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TELRIVIA.MLV5.Common.Input;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
	/// <summary>
	/// 変数リスト
	/// </summary>
	[Serializable]
	public class ArrayOfVariable : MLDataCollectionBase<VariableItem>
	{
		/// <summary>
		/// 複製を行う
		/// </summary>
		/// <returns>
		/// 複製結果
		/// </returns>
		public override object Clone()
		{
			// Deep copy: each item is cloned through its own Clone, so later edits to the copy's
			// items leave this list untouched.
			ArrayOfVariable result = new ArrayOfVariable();

			foreach (VariableItem item in this)
			{
				result.Add(item.Clone() as VariableItem);
			}

			return result;
		}

		/// <summary>
		/// 変数番号から変数を取得する
		/// </summary>
		/// <param name="oVariableNumber">変数番号</param>
		/// <returns>変数</returns>
		public VariableItem GetVariable(VariableNumber oVariableNumber)
		{
			// Matches with VariableNumber.Equals and returns the first match in list order, or
			// null when nothing matches.
			return this.Where(oItem => oItem.Number.Equals(oVariableNumber)).FirstOrDefault();
		}
		/// <summary>
		/// 変数タイプから変数を取得する
		/// </summary>
		/// <param name="eVariableType">変数タイプ</param>
		/// <returns>変数リスト</returns>
		public List<VariableItem> GetVariable(EnumVariableType eVariableType)
		{
			// Always returns a new list, which is empty when no item has the requested type.
			return this.Where(oItem => oItem.Type.Equals(eVariableType)).ToList();
		}
		/// <summary>
		/// 最上位親の変数の数を返す
		/// </summary>
		/// <returns>最上位親の変数の数</returns>
		public int GetParentVariableCount()
		{
			// Counts only top-level entries; children sharing a parent's Number.Number are left
			// out.
			return this.Where(oItem => oItem.IsChild == false).Count();
		}
		/// <summary>
		/// 変数番号から変数を取得する(親のみ)
		/// </summary>
		/// <param name="oVariableNumber">変数番号</param>
		/// <returns>変数</returns>
		public VariableItem GetParentVariables(VariableNumber oVariableNumber)
		{
			// Only the Number.Number part of the argument is compared, so its Child part is
			// ignored; the IsChild test then picks the family's parent entry, the first one if
			// several match.
			return this.Where(oItem => oItem.Number.Number == oVariableNumber.Number && oItem.IsChild == false).FirstOrDefault();
		}
		/// <summary>
		/// 変数番号から変数を取得する(子供のみ)
		/// </summary>
		/// <param name="oVariableNumber">変数番号</param>
		/// <returns>変数</returns>
		public List<VariableItem> GetChildVariables(VariableNumber oVariableNumber)
		{
			// Every child of the family in list order, or an empty list. The Join and Symbol
			// branches of GetReferVariable lay children out by position in this order.
			return this.Where(oItem => oItem.Number.Number == oVariableNumber.Number && oItem.IsChild).ToList();
		}
		/// <summary>
		/// 変数番号から関連変数を取得する
		/// </summary>
		/// <param name="oVariableNumber">変数番号</param>
		/// <returns>変数</returns>
		public List<VariableItem> GetRelationVariables(VariableNumber oVariableNumber)
		{
			// Parent and children together, because only Number.Number is compared.
			return this.Where(oItem => oItem.Number.Number == oVariableNumber.Number).ToList();
		}

		/// <summary>
		/// 変数参照元親を取得する
		/// </summary>
		/// <param name="oVariableNumber">変数番号</param>
		/// <returns>変数</returns>
		public List<VariableItem> GetReferParentVariables(VariableNumber oVariableNumber)
		{
			// Finds the children whose OriginalVariableNumber equals the argument and maps each to
			// the parent of its own family. The Contains check lists a parent once, even when
			// several of its children point at the same variable.
			List<VariableItem> result = new List<VariableItem>();
			var oChildVariables = this.Where(oItem => oItem.IsChild && oVariableNumber.Equals(oItem.OriginalVariableNumber));
			foreach (VariableItem oChild in oChildVariables)
			{
				// The child's own Number is passed, so only its Number.Number decides which parent
				// is found.
				VariableItem oParent = GetParentVariables(oChild.Number);
				if (oParent != null && result.Contains(oParent) == false)
				{
					result.Add(oParent);
				}
			}
			return result;
		}
		/// <summary>
		/// 親の変数番号リストを返す
		/// </summary>
		/// <returns>変数番号リスト</returns>
		public List<int> GetVariableParentNumbers()
		{
			// Parent numbers in list order; if two parents share a number, it appears twice.
			return this.Where(oItem => oItem.IsChild == false).Select(oItem => oItem.Number.Number).ToList();
		}
		/// <summary>
		/// 子の変数の番号リストを返す
		/// </summary>
		/// <param name="oVariableNumber">変数番号</param>
		/// <returns>変数番号リスト</returns>
		public List<int> GetVariableChildNumbers(VariableNumber oVariableNumber)
		{
			// Only the Child part is returned; for example, children with Number 5 and Child 1 and
			// 2 give [1, 2].
			return this.Where(oItem => oItem.Number.Number == oVariableNumber.Number && oItem.IsChild).Select(oItem => oItem.Number.Child).ToList();
		}
		/// <summary>
		/// Nameのリストを返す
		/// </summary>
		/// <returns>Nameリスト</returns>
		public List<string> GetNames()
		{
			// Names of parents only; children's names are not included.
			return this.Where(oItem => oItem.IsChild == false).Select(oItem => oItem.Name).ToList();
		}
		/// <summary>
		/// 変数番号がコンバートキーに使われているかどうかを返す
		/// </summary>
		/// <param name="oVariableNumber">変数番号</param>
		/// <returns>使われているかどうか</returns>
		public bool IsConverKey(VariableNumber oVariableNumber)
		{
			// Because && stops at a false HasConvertKey, the table-convert key is read only on
			// items that report having one.
			int iCount = this.Where(oItem => oItem.HasConvertKey && oVariableNumber.Equals(oItem.EditParameter.TableConvertSettings.ConvertKey)).Count();
			return (iCount > 0);
		}

		/// <summary>
		/// フィルター用文字列を取得する
		/// </summary>
		/// <returns>フィルター用文字列</returns>
		public string GetFilterString()
		{
			// Builds a filter that rejects the child rows of every parent whose IsExpanded is
			// true. For example, expanded parents 3 and 7 give "(!([Number.Number] = 3 and
			// [Number.Child] <> 0)) and (!([Number.Number] = 7 and [Number.Child] <> 0))". With no
			// expanded parent the result is an empty string.
			StringBuilder oBuilder = new StringBuilder();
			var oParents = this.Where(oItem => oItem.IsChild == false && (oItem.IsExpanded));
			foreach (VariableItem oVariableItem in oParents)
			{
				// The separator goes before every clause except the first.
				if (oBuilder.Length > 0)
				{
					oBuilder.Append(" and ");
				}
				oBuilder.Append(string.Format("(!([Number.Number] = {0} and [Number.Child] <> 0))", oVariableItem.Number.Number.ToString()));
			}

			return oBuilder.ToString();
		}

		/// <summary>
		/// グローバル変数グラフィック判定
		/// </summary>
		/// <returns>true:有り、false:無し</returns>
		public bool HasGlobalGraphic()
		{
			// True as soon as at least one item reports a global graphic; the same pattern serves
			// the external-character check below.
			int count = this.Where(oItem => oItem.IsGlobalGraphic()).Count();
			return (count > 0);
		}

		/// <summary>
		/// グローバル変数外字判定
		/// </summary>
		/// <returns>true:有り、false:無し</returns>
		public bool HasGlobalExternalChar()
		{
			int count = this.Where(oItem => oItem.IsGlobalExternalChar()).Count();
			return (count > 0);
		}

		/// <summary>
		/// インデックスを評価最終番号から取得
		/// </summary>
		/// <param name="oNumber">変数番号</param>
		/// <returns>変数アイテムのインデックス</returns>
		public int GetIndex(VariableNumber oNumber)
		{
			// When no item matches, IndexOf is handed null.
			VariableItem iEndItem = GetVariable(oNumber);
			return this.IndexOf(iEndItem);
		}

		/// <summary>
		/// 保存連番のアイテムがあるか返します
		/// </summary>
		/// <returns>有無</returns>
		public bool HasSaveSequenceItem()
		{
			return this.Where(oItem => oItem.IsSaveSequenceItem(true)).Count() > 0;
		}

		/// <summary>
		/// 印字連番のアイテムがあるか返します
		/// </summary>
		/// <returns>有無</returns>
		public bool HasPrintNumberSequenceItem()
		{
			return this.Where(oItem => oItem.IsPrintNumberSequenceItem()).Count() > 0;
		}

		/// <summary>
		/// アイテム連番のアイテムがあるか返します
		/// </summary>
		/// <returns>有無</returns>
		public bool HasItemSequenceItem()
		{
			return this.Where(oItem => oItem.IsItemSequenceItem()).Count() > 0;
		}

		/// <summary>
		/// 自分をリンク変数に持つ連番変数を取得
		/// </summary>
		/// <param name="oVariableNumber">変数番号</param>
		/// <returns>変数アイテム（自分をリンク変数に持つ連番無ければnull）</returns>
		public VariableItem GetSequenceLinkTarget(VariableNumber oVariableNumber)
		{
			// Only parent sequence items whose link variable equals the argument qualify.
			var oTargets = this.Where(oItem => oItem.IsLinkSequenceItem() && oItem.IsChild == false && oVariableNumber.Equals(oItem.SequenceSettings.SequenceDetailSettings.LinkVariable));
			// Exactly one match is required; two or more linked sequence items give null, the same
			// as none. The query is enumerated once by Count and again by FirstOrDefault.
			if (oTargets.Count() == 1)
			{
				return oTargets.FirstOrDefault();
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// 全要素に判定連番の初期値設定
		/// </summary>
		/// <param name="bSave">
		/// True：保存する、False：保存しない
		/// </param>
		public void InitJudgeSequenceValue(bool bSave=true)
		{
			// Forwards bSave to every item, children included.
			foreach (VariableItem oItem in this)
			{
				oItem.InitJudgeSequenceValue(bSave);
			}
		}

		/// <summary>
		/// 参照元変数を取得する
		/// </summary>
		/// <param name="nLevel">参照深さ（0：市販参照している状態で始める）</param>
		/// <param name="oItem">評価する変数アイテム</param>
		/// <param name="oVariables">変数リスト</param>
		/// <param name="oReferVariables">参照元変数</param>
		/// <param name="nSPos">絞込み開始位置</param>
		/// <param name="nEPos">絞込み終了位置</param>
		public static void GetReferVariable(int nLevel, VariableItem oItem, ArrayOfVariable oVariables, List<VariableItem> oReferVariables, int nSPos = -1, int nEPos = -1)
		{
			// Level is the depth passed to nested calls. Join and Symbol items are added once but
			// expanded on every visit, since a later visit may carry another nSPos..nEPos range
			// that reaches other children. Any other item already in the list ends the walk, which
			// breaks cycles. The Level >= 999 check bounds the rest: the item whose Level reaches
			// 999 is still added but not expanded.
			int Level = nLevel + 1;

			// アイテム無し
			if (oItem == null)
			{
				// A null item ends this branch without touching the list.
				return;
			}

			// 結合・シンボル
			if (oItem.Type == EnumVariableType.Join || oItem.Type == EnumVariableType.Symbol)
			{
				// 配列に無し
				if (!oReferVariables.Contains(oItem))
				{
					// 配列に追加
					oReferVariables.Add(oItem);
				}
			}
			// その他
			else
			{
				// 配列に含んでいる
				if (oReferVariables.Contains(oItem))
				{
					// これ以上再帰しない
					return;
				}

				// 配列に追加
				oReferVariables.Add(oItem);
			}

			// 再帰回数が999回を超えたら処理を行わない
			if (Level >= 999)
			{
				// 終了
				return;
			}

			// 課税設定の課税率
			if (oItem.EditParameter.TaxEditSettings.IsEnabled == true)
			{
				// 参照先変数は課税確定となっている変数か
				if (oItem.EditParameter.TaxEditSettings.TaxSelectionType == EnumTaxSelectionType.Variable)
				{
					// The tax rate variable is followed before the type switch, so it is collected
					// for any type whose tax editing selects a variable.
					VariableItem oTaxRateVariablItem = oVariables.GetVariable(oItem.EditParameter.TaxEditSettings.TaxVariableSelectionNumber);
					if (oTaxRateVariablItem != null)
					{
						GetReferVariable(Level, oTaxRateVariablItem, oVariables, oReferVariables, -1, -1);
					}
				}
			}

			// 各変数タイプの参照元変数を取得
			switch (oItem.Type)
			{
				// 複写
				case EnumVariableType.Copy:
					VariableItem oCopyChild = oVariables.GetVariable(oItem.CopySettings.CopyVariable);
					if (oCopyChild != null)
					{
						// The copied variable is walked only over the slice this item takes: from
						// StartPos to the smaller of EndPos and StartPos + Length - 1. For
						// example, StartPos 3, EndPos 20 and Length 5 give 3..7.
						GetReferVariable(Level, oCopyChild, oVariables, oReferVariables, oItem.CopySettings.StartPos, Math.Min(oItem.CopySettings.EndPos, oItem.CopySettings.StartPos + oItem.Length - 1));
					}
					break;
				// 結合
				case EnumVariableType.Join:
					// Children are laid end to end from position 1 in GetChildVariables order,
					// each spanning iJointPos..iJointPos+Length-1.
					int iJointPos = 1;
					foreach (VariableItem oChild in oVariables.GetChildVariables(oItem.Number))
					{
						// A child is followed when no range was given (either bound -1) or when
						// its span overlaps nSPos..nEPos. For example, lengths 4, 3 and 5 give
						// spans 1-4, 5-7 and 8-12, and range 6..9 selects the second and third.
						if (nSPos == -1 || nEPos == -1 || ((iJointPos + oChild.Length - 1) >= nSPos && iJointPos <= nEPos))
						{
							GetReferVariable(Level, oChild, oVariables, oReferVariables, -1, -1);
							#region パレット区分変数のアイテム変数の参照元も加える
							// A child with a valid OriginalVariableNumber also brings in the
							// variable it derives from, which is walked with no range.
							if (oChild.OriginalVariableNumber != null && oChild.OriginalVariableNumber.IsValid == true)
							{
								VariableItem oPalletOriginalVariable = oVariables.GetVariable(oChild.OriginalVariableNumber);
								if (oPalletOriginalVariable != null)
								{
									GetReferVariable(Level, oPalletOriginalVariable, oVariables, oReferVariables);
								}
							}
							#endregion パレット区分変数のアイテム変数の参照元も加える
						}
						// The position advances for every child, followed or not, so later spans
						// stay correct.
						iJointPos += oChild.Length;
					}
					// クロスチェック
					if (oItem.JoinSettings.CrossCheckSettings.IsEnabled)
					{
						// 比較対象変数
						VariableItem oCompareVariable = oVariables.GetVariable(oItem.JoinSettings.CrossCheckSettings.CompareVariable);
						// With cross-check enabled, the comparison variable is collected too, with
						// no range.
						if (oCompareVariable != null)
						{
							GetReferVariable(Level, oCompareVariable, oVariables, oReferVariables);
						}
					}
					break;
				// 連番
				case EnumVariableType.Sequence:
					// Only the Layout and Char sequence types reference other variables; any other
					// SequenceType adds nothing.
					switch (oItem.SequenceSettings.SequenceType)
					{
						// 帳票連番
						case EnumSequenceType.Layout:
							// インクリメント条件
							switch (oItem.SequenceSettings.SequenceDetailSettings.IncrementsCondition)
							{
								// リンク変数の変更
								case EnumIncrementsCondition.Link:
									// When the increment condition is a link-variable change, the
									// link variable becomes a source.
									VariableItem oIncrementVariable = oVariables.GetVariable(oItem.SequenceSettings.SequenceDetailSettings.LinkVariable);
									if (oIncrementVariable != null)
									{
										GetReferVariable(Level, oIncrementVariable, oVariables, oReferVariables, -1, -1);
									}
									break;
							}
							// 保存方法
							switch (oItem.SequenceSettings.SequenceDetailSettings.SaveMethod)
							{
								// 条件アイテム
								case EnumSequenceSaveMethod.CondtionItem:
									// With condition-item saving, the variable of each enabled
									// judge item is a source; disabled judge items are skipped.
									foreach (JudgeItem oJudgeItem in oItem.SequenceSettings.SequenceDetailSettings.JudgeValueSettings.JudgeItems)
									{
										if (oJudgeItem.IsEnabled == true)
										{
											VariableItem oJudgeVariable = oVariables.GetVariable(oJudgeItem.Variable);
											if (oJudgeVariable != null)
											{
												GetReferVariable(Level, oJudgeVariable, oVariables, oReferVariables, -1, -1);
											}
										}
									}
									break;
							}

							break;
						// 書式付き文字列
						case EnumSequenceType.Char:
							// インクリメント条件
							switch (oItem.SequenceSettings.SequenceDetailSettings.IncrementsCondition)
							{
								// リンク変数の変更
								case EnumIncrementsCondition.Link:
									// Char sequences follow only the link variable; their save
									// method is not examined.
									VariableItem oIncrementVariable2 = oVariables.GetVariable(oItem.SequenceSettings.SequenceDetailSettings.LinkVariable);
									if (oIncrementVariable2 != null)
									{
										GetReferVariable(Level, oIncrementVariable2, oVariables, oReferVariables, -1, -1);
									}
									break;
							}
							break;
					}
					break;
				// 日時変数
				case EnumVariableType.DateTime:
					// カウントダウン日付変数
					if(oItem.DateTimeSettings.IsInput == true && oItem.DateTimeSettings.IncreaseVariable!=null && oItem.DateTimeSettings.IncreaseVariable.IsValid)
					{
						// The increase variable counts only for input date-times whose number is
						// non-null and valid; the elapsed-time variables are gathered next in
						// either case.
						VariableItem oIncreaseVariable = oVariables.GetVariable(oItem.DateTimeSettings.IncreaseVariable);
						if (oIncreaseVariable != null)
						{
							GetReferVariable(Level, oIncreaseVariable, oVariables, oReferVariables, -1, -1);
						}
					}
					// 経過日数設定
					GetPassTimeSettingsReferVariable(oItem.DateTimeSettings.PassTimeSettings, Level, oVariables, oReferVariables);
					break;
				// 演算変数
				case EnumVariableType.Calculate:
					// Only these four calculate types reference variables; any other CalculateType
					// adds nothing.
					switch (oItem.CalculateSettings.CalculateType)
					{
						// 数式
						case EnumCalculateType.Expression:
							// 演算子のうち、変数であるものから参照元を取得する
							foreach (TELRIVIA.MLV5.Common.Input.Data.MLCalculateOperator oOperator in oItem.CalculateSettings.ExpressionSettings.Operators)
							{
								// Only operators of token class VARIABLE name a variable. Their
								// Key is cast to VariableNumber, and their SPos..EPos range is
								// passed on, so a Join or Symbol source is followed only where
								// that range overlaps its children.
								if (oOperator.TokenClass == EnumTokenClass.VARIABLE)
								{
									VariableItem oChild = oVariables.GetVariable((VariableNumber)oOperator.Key);
									if (oChild != null)
									{
										GetReferVariable(Level, oChild, oVariables, oReferVariables, oOperator.SPos, oOperator.EPos);
									}
								}
							}
							break;
						// チェックディジット
						case EnumCalculateType.CheckDigit:
							// チェックデジット要素が変数の場合、参照元変数を取得
							foreach (CheckDigitItemVariable oItemVar in oItem.CalculateSettings.CheckDigitSettings.Items)
							{
								// Constant check-digit elements are skipped; each variable element
								// passes its own StartPos..EndPos range.
								if (oItemVar.ItemType == EnumCheckDigitItemType.Variable)
								{
									VariableItem oChild = oVariables.GetVariable(oItemVar.Number);
									if (oChild != null)
									{
										GetReferVariable(Level, oChild, oVariables, oReferVariables, oItemVar.StartPos, oItemVar.EndPos);
									}
								}
							}
							break;
						// 単価丸め
						case EnumCalculateType.PriceRound:
							// Price rounding reads one source over its configured range; the price
							// check code case below does the same.
							VariableItem oPriceRoundVariable = oVariables.GetVariable(oItem.CalculateSettings.PriceRoundSettings.VariableNumber);
							if (oPriceRoundVariable != null)
							{
								GetReferVariable(Level, oPriceRoundVariable, oVariables, oReferVariables, oItem.CalculateSettings.PriceRoundSettings.StartPos, oItem.CalculateSettings.PriceRoundSettings.EndPos);
							}
							break;
						// 単価チェックコード
						case EnumCalculateType.PriceCheckCode:
							VariableItem oPriceCheckCodeVariable = oVariables.GetVariable(oItem.CalculateSettings.PriceCheckCodeSettings.VariableNumber);
							if (oPriceCheckCodeVariable != null)
							{
								GetReferVariable(Level, oPriceCheckCodeVariable, oVariables, oReferVariables, oItem.CalculateSettings.PriceCheckCodeSettings.StartPos, oItem.CalculateSettings.PriceCheckCodeSettings.EndPos);
							}
							break;
					}
					break;
				// 条件出力
				case EnumVariableType.Condition:
					// 演算子のうち、変数であるものから参照元を取得する
					foreach (TELRIVIA.MLV5.Common.Input.Data.MLCalculateOperator oOperator in oItem.ConditionSettings.Condition.Operators)
					{
						// The same operator scan as the Expression case, applied to the condition.
						if (oOperator.TokenClass == EnumTokenClass.VARIABLE)
						{
							VariableItem oChild = oVariables.GetVariable((VariableNumber)oOperator.Key);
							if (oChild != null)
							{
								GetReferVariable(Level, oChild, oVariables, oReferVariables, oOperator.SPos, oOperator.EPos);
							}
						}
					}
					// 計算する場合
					if (oItem.ConditionSettings.IsValue)
					{
						// TRUEの場合の値が変数の場合
						if (oItem.ConditionSettings.ValueTypeOfTrue == EnumConditionValueType.Variable)
						{
							// When IsValue is set, each branch whose value type is Variable adds
							// that variable as a source; fixed-text branches add nothing.
							VariableItem oWithTaxTrueVariable = oVariables.GetVariable(oItem.ConditionSettings.VariableOfTrue);
							if (oWithTaxTrueVariable != null)
							{
								GetReferVariable(Level, oWithTaxTrueVariable, oVariables, oReferVariables);
							}
						}
						// FALSEの場合の値が変数の場合
						if (oItem.ConditionSettings.ValueTypeOfFalse == EnumConditionValueType.Variable)
						{
							VariableItem oWithTaxFalseVariable = oVariables.GetVariable(oItem.ConditionSettings.VariableOfFalse);
							if (oWithTaxFalseVariable != null)
							{
								GetReferVariable(Level, oWithTaxFalseVariable, oVariables, oReferVariables);
							}
						}
					}
					break;
				// シンボル
				case EnumVariableType.Symbol:
					// Uses the same position layout and overlap test as the Join case.
					int iSymbolPos = 1;
					foreach (VariableItem oChild in oVariables.GetChildVariables(oItem.Number))
					{
						if (nSPos == -1 || nEPos == -1 || ((iSymbolPos + oChild.Length - 1) >= nSPos && iSymbolPos <= nEPos))
						{
							GetReferVariable(Level, oChild, oVariables, oReferVariables, -1, -1);
							#region パレット区分変数のアイテム変数の参照元も加える
							if (oChild.OriginalVariableNumber != null && oChild.OriginalVariableNumber.IsValid == true)
							{
								VariableItem oPalletOriginalVariable = oVariables.GetVariable(oChild.OriginalVariableNumber);
								if (oPalletOriginalVariable != null)
								{
									GetReferVariable(Level, oPalletOriginalVariable, oVariables, oReferVariables, -1, -1);
								}
							}
							#endregion パレット区分変数のアイテム変数の参照元も加える
						}
						iSymbolPos += oChild.Length;
					}
					break;
				// 入力
				case EnumVariableType.Input:
					// Input, Fix, System, Character and AI items name no other variable here; they
					// only reach the table-convert check after the switch.
					break;
				// 固定
				case EnumVariableType.Fix:
					break;
				// システム変数
				case EnumVariableType.System:
					break;
				// レイアウト文字
				case EnumVariableType.Character:
					break;
				case EnumVariableType.AI:
					break;
			}

			#region 参照元判定を行うのは 生成する変数が文字列の種類のもの
			// Runs for every type after the switch: when table conversion uses a key item, the
			// convert key variable is a source too.
			if (oItem.EditParameter.TableConvertSettings.IsEnabled && oItem.EditParameter.TableConvertSettings.IsKeyItemEnabled)
			{
				VariableItem oConvertKeyVar = oVariables.GetVariable(oItem.EditParameter.TableConvertSettings.ConvertKey);
				if (oConvertKeyVar != null)
				{
					GetReferVariable(Level, oConvertKeyVar, oVariables, oReferVariables, -1, -1);
				}
			}
			#endregion 参照元判定を行うのは 生成する変数が文字列の種類のもの

		}
		/// <summary>
		/// 日付変数の経過日数の設定の参照元変数を取得する
		/// </summary>
		/// <param name="oPassTimeSettings">経過日数設定</param>
		/// <param name="nLevel">参照深さ（0：市販参照している状態で始める）</param>
		/// <param name="oVariables">変数リスト</param>
		/// <param name="oReferVariables">参照元変数</param>
		private static void GetPassTimeSettingsReferVariable(PassTimeSettings oPassTimeSettings, int nLevel, ArrayOfVariable oVariables, List<VariableItem> oReferVariables)
		{
			// 経過日数設定を行わない場合には中断
			if (oPassTimeSettings.IsPassTime == false)
			{
				// Nothing is collected when elapsed-time settings are off.
				return;
			}
			// 経過日数設定で指定している変数のリスト
			List<VariableNumber> oPassTimeVariables = new List<VariableNumber>();

			// The year, month, day, hour and minute variables are tried in turn; a number that
			// matches no item is skipped.
			oPassTimeVariables.Add(oPassTimeSettings.VariableYear);
			oPassTimeVariables.Add(oPassTimeSettings.VariableMonth);
			oPassTimeVariables.Add(oPassTimeSettings.VariableDay);
			oPassTimeVariables.Add(oPassTimeSettings.VariableHour);
			oPassTimeVariables.Add(oPassTimeSettings.VariableMin);
			foreach (VariableNumber oPassTimeVariableNumber in oPassTimeVariables)
			{
				VariableItem oPassTimeVariableItem = oVariables.GetVariable(oPassTimeVariableNumber);
				if (oPassTimeVariableItem != null)
				{
					// nLevel is passed on as received, because the caller already added one and
					// GetReferVariable adds its own.
					GetReferVariable(nLevel, oPassTimeVariableItem, oVariables, oReferVariables, -1, -1);
				}
			}
		}

	}
}
