/*
 * Builds and checks the settings that map input items onto fields of external variable-length and
 * fixed-length files, and provides helpers for input data at run time. RefreshExternalFileSettings
 * drives the settings path: it clones the settings, rebuilds the field items from the input
 * objects in input order, computes an automatic layout through the Calculate methods, applies that
 * layout when IsAuto is set, and then refreshes each item's CanExtract and IsExtract flags, which
 * the IsInvalid methods later read. The field-info helpers give each input item a zero-based index
 * within its header or row group, store that map as a three-column CSV, and use it to size page
 * info and to pick judge values. Other helpers put values into an SQL template and parse print
 * quantities.
 */
namespace TELRIVIA.MLV5.Common.Input
{
    using TELRIVIA.MLV5.Common.Sort.Data;
    using TELRIVIA.MLV5.Common.Input.Data;
    using InputData = TELRIVIA.MLV5.Common.Input.Data.InputData;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.IO;
    using System.Text;

    /// <summary>
    /// 入力Data機能Libraryクラスです。
    /// </summary>
    public static class Library
    {
        #region VS2010 標準状態

		/// <summary>
		/// Runs the variable-length half and then the fixed-length half in the same pattern. It
		/// returns OK only when every step succeeds. On the first failing step it returns Error at
		/// once, and oNewSettings may then hold a partly refreshed state.
		/// </summary>
		public static EnumResult RefreshExternalFileSettings(ExternalFileSettings oSettings, ArrayOfInputObject oInputObjects, out ExternalFileSettings oNewSettings)
		{
			// The result starts as Error, so each early return reports failure without setting it
			// again.
			EnumResult nResult = EnumResult.Error;

			oNewSettings = oSettings.Clone() as ExternalFileSettings;

			// This is a left outer join on ObjectID, driven by the input items. Each input keeps
			// the FieldNumber of an existing field item with the same ObjectID, or gets the
			// default of a new item when none matches. Old field items whose ObjectID matches no
			// input drop out, and the rows are ordered by InputOrder. For example, inputs A (order
			// 2) and B (order 1) with an old item A numbered 3 give B with the default number,
			// then A with 3.
			var VariableFieldItems = from Input in oInputObjects.GetInputItems(EnumGetInputItemsMask.All)
										   join OldItem in oNewSettings.VariableFileSettings.VariableFieldSettings.FieldItems on
												Input.ObjectID equals OldItem.ObjectID into JoinGroup
										   from Join in JoinGroup.DefaultIfEmpty(
											  new VariableFieldItem()
											  {
												  ObjectID = Input.ObjectID
											  }
											  )
										   orderby Input.InputOrder
										   select new VariableFieldItem()
										   {
											   ObjectID = Input.ObjectID,
											   IsRow = Input.IsRow,
											   InputItemName = Input.Name,
											   FieldNumber = Join.FieldNumber
										   };

			if (VariableFieldItems == null)
			{
				return nResult;
			}

			// 入力要素順にデータ抽出設定(可変長)を作る。
			oNewSettings.VariableFileSettings.VariableFieldSettings.FieldItems.ToArrayFromList(VariableFieldItems.ToList());

			// These out values receive the counts the automatic calculation would use; they are
			// applied only when IsAuto is set.
			int nAutoHeaderItemCount;
			int nAutoLineItemCount;
			int nAutoLineCount;

			// The automatic numbering is written into a clone of the list. The live list is
			// replaced by that clone only in the IsAuto branch below, so manual settings keep
			// their own field numbers.
			ArrayOfVariableFieldItem oFieldItems = (ArrayOfVariableFieldItem)oNewSettings.VariableFileSettings.VariableFieldSettings.FieldItems.Clone();

			// Both Calculate methods shown here return OK for any list, including an empty one, so
			// these checks fail only through a non-OK result.
			if (CalculateAutoSettingOfVariableFileSettings(oFieldItems, out nAutoHeaderItemCount, out nAutoLineItemCount, out nAutoLineCount) != EnumResult.OK)
			{
				return nResult;
			}

			if (CalculateAutoSettingOfVariableFieldItems(oFieldItems) != EnumResult.OK)
			{
				return nResult;
			}

			// In automatic mode the counts and numbering come from the calculation, and target
			// selection is forced to All. RefreshIsExtractOfVariableFieldItems then sets IsExtract
			// to false for every item.
			if (oNewSettings.IsAuto)
			{
				oNewSettings.VariableFileSettings.HeaderItemCount = nAutoHeaderItemCount;
				oNewSettings.VariableFileSettings.LineItemCount = nAutoLineItemCount;
				oNewSettings.VariableFileSettings.LineCount = nAutoLineCount;
				oNewSettings.VariableFileSettings.VariableFieldSettings.FieldItems = oFieldItems;

				oNewSettings.VariableFileSettings.VariableFieldSettings.TargetSelection = EnumExternalFileTargetSelection.All;
			}

			// InputOrder is renumbered from 1 by list position. CanExtract is checked against
			// whichever counts are now in effect, automatic or manual.
			for (int i = 0; i < oNewSettings.VariableFileSettings.VariableFieldSettings.FieldItems.Count; i++)
			{
				VariableFieldItem oFieldItem = oNewSettings.VariableFileSettings.VariableFieldSettings.FieldItems[i];

				oFieldItem.InputOrder = i + 1;

				if (RefreshCanExtractOfVariableFieldItem(oNewSettings.VariableFileSettings.HeaderItemCount, oNewSettings.VariableFileSettings.LineItemCount, oFieldItem) != EnumResult.OK)
				{
					return nResult;
				}
			}

			// This must follow the loop above, because IsExtract depends on the CanExtract values
			// that loop has just set.
			if (RefreshIsExtractOfVariableFieldItems(oNewSettings.VariableFileSettings.VariableFieldSettings.TargetSelection, oNewSettings.VariableFileSettings.VariableFieldSettings.ConditionItems, oNewSettings.VariableFileSettings.VariableFieldSettings.FieldItems) != EnumResult.OK)
			{
				return nResult;
			}

			// This is the same outer join for the fixed-length layout. It carries over StartPos
			// and EndPos from a matching old item and always takes InputLength from the input item
			// itself.
			var FixedFieldItems = from Input in oInputObjects.GetInputItems(EnumGetInputItemsMask.All)
								   join OldItem in oNewSettings.FixedFileSettings.FixedFieldSettings.FieldItems on
										Input.ObjectID equals OldItem.ObjectID into JoinGroup
								   from Join in JoinGroup.DefaultIfEmpty(
									  new FixedFieldItem()
									  {
										  ObjectID = Input.ObjectID
									  }
									  )
								   orderby Input.InputOrder
								   select new FixedFieldItem()
								   {
									   ObjectID = Input.ObjectID,
									   IsRow = Input.IsRow,
									   InputItemName = Input.Name,
									   InputLength = Input.InputLength,
									   StartPos = Join.StartPos,
									   EndPos = Join.EndPos
								   };

			if (FixedFieldItems == null)
			{
				return nResult;
			}

			// 入力要素順にデータ抽出設定(固定長)を作る。
			oNewSettings.FixedFileSettings.FixedFieldSettings.FieldItems.ToArrayFromList(FixedFieldItems.ToList());

			// nAutoLineCount, declared for the variable-length half, is reused here as the out
			// value for the fixed line count.
			int nAutoHeaderSize;
			int nAutoLineSize;

			// As in the variable half, the automatic positions are written into a clone that
			// replaces the live list only when IsAuto is set.
			ArrayOfFixedFieldItem oFieldItems2 = (ArrayOfFixedFieldItem)oNewSettings.FixedFileSettings.FixedFieldSettings.FieldItems.Clone();

			if (CalculateAutoSettingOfFixedFileSettings(oNewSettings.FixedFileSettings.RecordSize, oNewSettings.FixedFileSettings.IsRangeOverRead, 
                                                        oFieldItems2, out nAutoHeaderSize, out nAutoLineSize, out nAutoLineCount) != EnumResult.OK)
			{
				return nResult;
			}

			if (CalculateAutoSettingOfFixedFieldItems(oFieldItems2) != EnumResult.OK)
			{
				return nResult;
			}

			// In automatic mode the header size, line size, line count and positions come from the
			// calculation, and selection is forced to All.
			if (oNewSettings.IsAuto)
			{
				oNewSettings.FixedFileSettings.HeaderSize = nAutoHeaderSize;
				oNewSettings.FixedFileSettings.LineSize = nAutoLineSize;
				oNewSettings.FixedFileSettings.LineCount = nAutoLineCount;
				oNewSettings.FixedFileSettings.FixedFieldSettings.FieldItems = oFieldItems2;
				oNewSettings.FixedFileSettings.FixedFieldSettings.TargetSelection = EnumExternalFileTargetSelection.All;
			}

			// Each item's CanExtract is checked against the header or line size now in effect.
			for (int i = 0; i < oNewSettings.FixedFileSettings.FixedFieldSettings.FieldItems.Count; i++)
			{
				FixedFieldItem oFieldItem = oNewSettings.FixedFileSettings.FixedFieldSettings.FieldItems[i];

				oFieldItem.InputOrder = i + 1;

				if (RefreshCanExtractOfFixedFieldItem(oNewSettings.FixedFileSettings.HeaderSize, oNewSettings.FixedFileSettings.LineSize, oFieldItem) != EnumResult.OK)
				{
					return nResult;
				}
			}

			// This reads the CanExtract flags set in the loop above, so it must run after it.
			if (RefreshIsExtractOfFixedFieldItems(oNewSettings.FixedFileSettings.FixedFieldSettings.TargetSelection, oNewSettings.FixedFileSettings.FixedFieldSettings.ConditionItems, oNewSettings.FixedFileSettings.FixedFieldSettings.FieldItems) != EnumResult.OK)
			{
				return nResult;
			}

			// OK is reached only after all the variable and fixed steps have passed.
			nResult = EnumResult.OK;

			return nResult;
		}

		/// <summary>
		/// Counts the header items (IsRow false) and the row items. The line count is 1 when there
		/// is at least one row item, otherwise 0. For example, items [header, row, row] give header
		/// count 1, line count 2 and line count of rows 1. A null or empty list gives all zeros.
		/// The method always returns OK.
		/// </summary>
		public static EnumResult CalculateAutoSettingOfVariableFileSettings(ArrayOfVariableFieldItem oFieldItems, out int nAutoHeaderItemCount, out int nAutoLineItemCount, out int nAutoLineCount)
		{
			EnumResult nResult = EnumResult.Error;

			nAutoHeaderItemCount = 0;
			nAutoLineItemCount = 0;
			nAutoLineCount = 0;

			if (oFieldItems == null || oFieldItems.Count < 1)
			{
				// ヘッダ要素数
				nAutoHeaderItemCount = 0;

				// 行要素数
				nAutoLineItemCount = 0;

				// 行数
				nAutoLineCount = 0;
			}
			else
			{
				// ヘッダ要素数
				nAutoHeaderItemCount = (from oRowItem in oFieldItems
										where oRowItem.IsRow == false
										select oRowItem).Count();

				// 行要素数
				nAutoLineItemCount = (from oLineItem in oFieldItems
									  where oLineItem.IsRow == true
									  select oLineItem).Count();

				// 行数
				if (nAutoLineItemCount != 0)
				{
					nAutoLineCount = 1;
				}
				else
				{
					nAutoLineCount = 0;
				}
			}

			nResult = EnumResult.OK;

			return nResult;
		}

		/// <summary>
		/// Numbers header items and row items in two separate sequences that each start at 1,
		/// following list order. Null entries are skipped and do not use up a number. For example,
		/// [H, R, H, R, R] get 1, 1, 2, 2, 3. A null list is left as it is and the result is still
		/// OK.
		/// </summary>
		public static EnumResult CalculateAutoSettingOfVariableFieldItems(ArrayOfVariableFieldItem oFieldItems)
		{
			EnumResult nResult = EnumResult.Error;

			if (oFieldItems != null)
			{
				int nHeaderNumber = 1;
				int nLineNumber = 1;

				for (int i = 0; i < oFieldItems.Count; i++)
				{
					VariableFieldItem oFieldItem = oFieldItems[i];

					if (oFieldItem != null)
					{
						if (oFieldItem.IsRow == false)
						{
							oFieldItem.FieldNumber = nHeaderNumber;
							nHeaderNumber++;
						}
						else
						{
							oFieldItem.FieldNumber = nLineNumber;
							nLineNumber++;
						}
					}
				}
			}

			nResult = EnumResult.OK;

			return nResult;
		}

		/// <summary>
		/// Sets CanExtract only when FieldNumber lies in 1 through the header item count (for
		/// header items) or the line item count (for row items). For example, a row item numbered 3
		/// with LineItemCount 2 becomes false, and a number of 0 or less is always false. The
		/// method returns Error only for a null item.
		/// </summary>
		public static EnumResult RefreshCanExtractOfVariableFieldItem(int nHeaderItemCount, int nLineItemCount, VariableFieldItem oFieldItem)
		{
			EnumResult nResult = EnumResult.Error;

			bool bCanExtract = false;
			int nMaxNumber = 0;

			if (oFieldItem != null)
			{
				if (oFieldItem.IsRow == false)
				{
					nMaxNumber = nHeaderItemCount;
				}
				else
				{
					nMaxNumber = nLineItemCount;
				}

				if (1 <= oFieldItem.FieldNumber && oFieldItem.FieldNumber <= nMaxNumber)
				{
					bCanExtract = true;
				}

				oFieldItem.CanExtract = bCanExtract;

				nResult = EnumResult.OK;
			}

			return nResult;
		}

		/// <summary>
		/// Sets IsExtract to true only when the selection is Condition, the item has CanExtract,
		/// and its ObjectID appears among the non-empty condition ObjectIDs. Under any other
		/// selection every flag is cleared. A null list returns Error. A null entry returns Error
		/// at once, leaving earlier items already updated.
		/// </summary>
		public static EnumResult RefreshIsExtractOfVariableFieldItems(EnumExternalFileTargetSelection eTargetSelection, ArrayOfConditionItem oConditionItems, ArrayOfVariableFieldItem oFieldItems)
		{
			EnumResult nResult = EnumResult.Error;

			bool bIsExtract = false;

			// Distinct is deferred, so this query runs again on every Contains call in the loop
			// below.
			var ConditionIds = (from oConditionItem in oConditionItems
								  where !String.IsNullOrEmpty(oConditionItem.ObjectID)
								  select oConditionItem.ObjectID).Distinct();

			if (ConditionIds == null)
			{
				return nResult;
			}

			if (oFieldItems != null)
			{
				for (int i = 0; i < oFieldItems.Count; i++)
				{
					// The flag is reset for each item, so an item that fails the test is set to
					// false instead of keeping its old value.
					bIsExtract = false;

					VariableFieldItem oFieldItem = oFieldItems[i];

					if (oFieldItem == null)
					{
						return nResult;
					}

					if (eTargetSelection == EnumExternalFileTargetSelection.Condition)
					{
						if (oFieldItem.CanExtract == true && ConditionIds.Contains(oFieldItem.ObjectID) == true)
						{
							bIsExtract = true;
						}
					}

					oFieldItem.IsExtract = bIsExtract;
				}

				nResult = EnumResult.OK;
			}

			return nResult;
		}

		/// <summary>
		/// Returns true at the first bad item and reports its kind and the item itself. A null
		/// entry reports NullObject with a null item. A FieldNumber from 0 up to the header or line
		/// item count passes. Zero is accepted here even though
		/// RefreshCanExtractOfVariableFieldItem treats it as not extractable.
		/// </summary>
		public static bool IsInvalidSettingOfVariableFieldItems(VariableFileSettings oVariableFileSettings, out EnumInvalidVariableFieldItem eEnumInvalidVariableFieldItem, out VariableFieldItem oInvalidItem)
		{
			oInvalidItem = null;
			eEnumInvalidVariableFieldItem = EnumInvalidVariableFieldItem.NullObject;

			if (oVariableFileSettings.VariableFieldSettings.FieldItems.Count > 0)
			{
				for (int i = 0; i < oVariableFileSettings.VariableFieldSettings.FieldItems.Count; i++)
				{
					VariableFieldItem oFieldItem = oVariableFileSettings.VariableFieldSettings.FieldItems[i];

					if (oFieldItem == null)
					{
						return true;
					}

					int nMaxNumber = 0;

					if (oFieldItem.IsRow == false)
					{
						nMaxNumber = oVariableFileSettings.HeaderItemCount;
					}
					else
					{
						nMaxNumber = oVariableFileSettings.LineItemCount;
					}

					// For example, with LineItemCount 2 a row item numbered 3 is out of range,
					// while a row item numbered 0 passes.
					if (oFieldItem.FieldNumber < 0 || nMaxNumber < oFieldItem.FieldNumber)
					{	// 不正な設定
						oInvalidItem = oFieldItem;

						eEnumInvalidVariableFieldItem = EnumInvalidVariableFieldItem.OutOfRangeOnFieldNumber;

						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Condition items are checked only when the selection is not All. Each condition with a
		/// non-empty ObjectID must point to at least one field item whose CanExtract is true, so
		/// this relies on CanExtract having been refreshed first. Conditions with an empty ObjectID
		/// are skipped. A null condition returns true with NullObject and a null item.
		/// </summary>
		public static bool IsInvalidSettingOfVariableConditionItems(VariableFileSettings oVariableFileSettings, out EnumInvalidConditionItem eEnumInvalidConditionItem, out ConditionItem oInvalidItem)
		{
			oInvalidItem = null;
			eEnumInvalidConditionItem = EnumInvalidConditionItem.NullObject;

			if (oVariableFileSettings.VariableFieldSettings.TargetSelection != EnumExternalFileTargetSelection.All)
			{
				if (oVariableFileSettings.VariableFieldSettings.ConditionItems.Count > 0)
				{
					for (int i = 0; i < oVariableFileSettings.VariableFieldSettings.ConditionItems.Count; i++)
					{
						ConditionItem oConditionItem = oVariableFileSettings.VariableFieldSettings.ConditionItems[i];

						if (oConditionItem == null)
						{
							return true;
						}

						if (!String.IsNullOrEmpty(oConditionItem.ObjectID))
						{
							var FindItems = from oFieldItem in oVariableFileSettings.VariableFieldSettings.FieldItems
											where oFieldItem.ObjectID == oConditionItem.ObjectID && oFieldItem.CanExtract == true
											select oFieldItem;

							// Zero matches means the condition refers to an input item that is
							// missing from the field items or cannot be extracted.
							List<VariableFieldItem> oFindItemList = FindItems.ToList();

							if (oFindItemList == null || oFindItemList.Count < 1)
							{	// 不正な設定
								oInvalidItem = oConditionItem;

								eEnumInvalidConditionItem = EnumInvalidConditionItem.InvalidInputItem;

								return true;
							}

							// 数値の場合
							if (oConditionItem.DataType == EnumCompareDataType.Decimal)
							{
								if (LibString.IsMaskedDecimal(oConditionItem.CompareData) == false)
								{
									oInvalidItem = oConditionItem;

									eEnumInvalidConditionItem = EnumInvalidConditionItem.INvalidCompareData;

									return true;
								}
							}
						}
					}
				}
			}

			return false;
		}

        /// <summary>
        /// 自動算出設定に基づいて、固定長ファイル読込設定を取得します。
        /// </summary>
        /// <param name="nRecordSize">レコードサイズ</param>
        /// <param name="bIsRangeOverRead">読込設定をレコードサイズを超えて行うことができるか否か</param>
        /// <param name="oFieldItems">固定長データ抽出設定</param>
        /// <param name="nAutoHeaderSize">抽出するヘッダのサイズ</param>
        /// <param name="nAutoLineSize">抽出する明細行のサイズ</param>
        /// <param name="nAutoLineCount">抽出する明細行の行数</param>
        /// <returns>処理結果</returns>
        public static EnumResult CalculateAutoSettingOfFixedFileSettings(int nRecordSize, bool bIsRangeOverRead,
                                                                         ArrayOfFixedFieldItem oFieldItems, 
                                                                         out int nAutoHeaderSize, out int nAutoLineSize, out int nAutoLineCount)
		{
			// The record size and the range-over-read flag are passed in, but this calculation
			// reads only the field items.
			EnumResult nResult = EnumResult.Error;

			nAutoHeaderSize = 0;
			nAutoLineSize = 0;
			nAutoLineCount = 0;

			if (oFieldItems == null || oFieldItems.Count < 1)
			{
				// ヘッダサイズ
				nAutoHeaderSize = 0;

				// 行サイズ
				nAutoLineSize = 0;

				// 行数
				nAutoLineCount = 0;
			}
			else
			{
				// ヘッダサイズ

				var HeaderItems = from oRowItem in oFieldItems
								 where oRowItem.IsRow == false
								 select oRowItem;

				// The header size is the sum of InputLength over the non-row items, skipping null
				// entries. For example, header lengths 4 and 6 give a header size of 10.
				List<FixedFieldItem> HeaderItemList = HeaderItems.ToList();

				if (HeaderItemList != null && 0 < HeaderItemList.Count)
				{
					for (int i = 0; i < HeaderItemList.Count; i++)
					{
						FixedFieldItem oFieldItem = HeaderItemList[i];

						if (oFieldItem != null)
						{
							nAutoHeaderSize += oFieldItem.InputLength;
						}
					}
				}

				// 行サイズ

				var LineItems = from oLineItem in oFieldItems
								 where oLineItem.IsRow == true
								 select oLineItem;

				// The line size is the same sum over the row items. For example, row lengths 3 and
				// 0 give a line size of 3.
				List<FixedFieldItem> LineItemList = LineItems.ToList();

				if (LineItemList != null && 0 < LineItemList.Count)
				{
					for (int i = 0; i < LineItemList.Count; i++)
					{
						FixedFieldItem oFieldItem = LineItemList[i];

						if (oFieldItem != null)
						{
							nAutoLineSize += oFieldItem.InputLength;
						}
					}
				}

				// The line count depends on the size, not on the number of items. Row items whose
				// lengths are all 0 give a line count of 0, while the variable-length version
				// counts the items themselves.
				if (nAutoLineSize <= 0)
				{
					nAutoLineCount = 0;
				}
				else
				{
					nAutoLineCount = 1;
				}
			}

			nResult = EnumResult.OK;

			return nResult;
		}

		/// <summary>
		/// Lays the items out end to end with 1-based inclusive positions, using one running
		/// position for header items and another for row items, in list order. Items with
		/// InputLength below 1 get (0, 0) and do not move the position forward. For example, header
		/// lengths 4, 0, 6 give (1,4), (0,0), (5,10). The last EndPos therefore equals the size
		/// CalculateAutoSettingOfFixedFileSettings computes, so every laid-out item fits.
		/// </summary>
		public static EnumResult CalculateAutoSettingOfFixedFieldItems(ArrayOfFixedFieldItem oFieldItems)
		{
			EnumResult nResult = EnumResult.Error;

			if (oFieldItems != null)
			{
				int nHeaderPos = 0;
				int nLinePos = 0;

				// 入力要素順にデータ抽出設定(固定長)を取り出す。
				for (int i = 0; i < oFieldItems.Count; i++)
				{
					FixedFieldItem oFieldItem = oFieldItems[i];

					if (oFieldItem != null)
					{
						if (oFieldItem.IsRow == false)
						{
							if (oFieldItem.InputLength < 1)
							{
								// 抽出しない場合はゼロ
								oFieldItem.StartPos = 0;
								oFieldItem.EndPos = 0;
							}
							else
							{
								oFieldItem.StartPos = nHeaderPos + 1;
								// EndPos is inclusive: a length of 4 starting at 5 ends at 8.
								oFieldItem.EndPos = oFieldItem.StartPos + oFieldItem.InputLength - 1;

								nHeaderPos = oFieldItem.EndPos;
							}
						}
						else
						{
							if (oFieldItem.InputLength < 1)
							{
								// 抽出しない場合はゼロ
								oFieldItem.StartPos = 0;
								oFieldItem.EndPos = 0;
							}
							else
							{
								oFieldItem.StartPos = nLinePos + 1;
								oFieldItem.EndPos = oFieldItem.StartPos + oFieldItem.InputLength - 1;

								nLinePos = oFieldItem.EndPos;
							}
						}
					}
				}
			}

			nResult = EnumResult.OK;

			return nResult;
		}

		/// <summary>
		/// Sets CanExtract only when 1 &lt;= StartPos &lt;= EndPos &lt;= the header or line size.
		/// For example, with a header size of 10, (5,10) is true, (5,11) is false, and the (0,0)
		/// given to zero-length items is false. The method returns Error only for a null item.
		/// </summary>
		public static EnumResult RefreshCanExtractOfFixedFieldItem(long nHeaderSize, long nLineSize, FixedFieldItem oFieldItem)
		{
			EnumResult nResult = EnumResult.Error;

			bool bCanExtract = false;
			long nMaxSize = 0;

			if (oFieldItem != null)
			{
				if (oFieldItem.IsRow == false)
				{
					nMaxSize = nHeaderSize;
				}
				else
				{
					nMaxSize = nLineSize;
				}

				if (1 <= oFieldItem.StartPos && oFieldItem.StartPos <= oFieldItem.EndPos &&
					oFieldItem.StartPos <= oFieldItem.EndPos && oFieldItem.EndPos <= nMaxSize)
				{
					bCanExtract = true;
				}

				oFieldItem.CanExtract = bCanExtract;

				nResult = EnumResult.OK;
			}

			return nResult;
		}

		/// <summary>
		/// Same rule as the variable version. IsExtract is true only under Condition selection, for
		/// items that have CanExtract and whose ObjectID is named by a condition.
		/// </summary>
		public static EnumResult RefreshIsExtractOfFixedFieldItems(EnumExternalFileTargetSelection eTargetSelection, ArrayOfConditionItem oConditionItems, ArrayOfFixedFieldItem oFieldItems)
		{
			EnumResult nResult = EnumResult.Error;

			bool bIsExtract = false;

			var ConditionIds = (from oConditionItem in oConditionItems
								where !String.IsNullOrEmpty(oConditionItem.ObjectID)
								select oConditionItem.ObjectID).Distinct();

			if (ConditionIds == null)
			{
				return nResult;
			}

			if (oFieldItems != null)
			{
				for (int i = 0; i < oFieldItems.Count; i++)
				{
					bIsExtract = false;

					FixedFieldItem oFieldItem = oFieldItems[i];

					if (oFieldItem == null)
					{
						return nResult;
					}

					if (eTargetSelection == EnumExternalFileTargetSelection.Condition)
					{
						if (oFieldItem.CanExtract == true && ConditionIds.Contains(oFieldItem.ObjectID) == true)
						{
							bIsExtract = true;
						}
					}

					oFieldItem.IsExtract = bIsExtract;
				}

				nResult = EnumResult.OK;
			}

			return nResult;
		}

		/// <summary>
		/// Returns true at the first bad item. (0,0) is accepted as a field that is not extracted.
		/// A StartPos of 0 with any other EndPos gives InvalidValueOnEndPos. A non-zero StartPos
		/// must lie in 1 through the header or line size, and EndPos must not be smaller than
		/// StartPos. Every item must also end within that size. For example, with a header size of
		/// 10, (3,12) passes the start checks and then fails as OutOfRangeOnEndPos.
		/// </summary>
		public static bool IsInvalidSettingOfFixedFieldItems(FixedFileSettings oFixedFileSettings, out EnumInvalidFixedFieldItem eEnumInvalidFixedFieldItem, out FixedFieldItem oInvalidItem)
		{
			oInvalidItem = null;
			eEnumInvalidFixedFieldItem = EnumInvalidFixedFieldItem.NullObject;

			if (oFixedFileSettings.FixedFieldSettings.FieldItems.Count > 0)
			{
				for (int i = 0; i < oFixedFileSettings.FixedFieldSettings.FieldItems.Count; i++)
				{
					FixedFieldItem oFieldItem = oFixedFileSettings.FixedFieldSettings.FieldItems[i];

					if (oFieldItem == null)
					{
						return true;
					}

					long nMaxSize = 0;

					if (oFieldItem.IsRow == false)
					{
						nMaxSize = oFixedFileSettings.HeaderSize;
					}
					else
					{
						nMaxSize = oFixedFileSettings.LineSize;
					}

					if (oFieldItem.StartPos == 0 && oFieldItem.EndPos != 0)
					{	// 不正な設定#1
						oInvalidItem = oFieldItem;

						eEnumInvalidFixedFieldItem = EnumInvalidFixedFieldItem.InvalidValueOnEndPos;

						return true;
					}
					else if (oFieldItem.StartPos != 0)
					{
						// A negative StartPos reaches this branch and fails the lower bound.
						if (oFieldItem.StartPos < 1 || nMaxSize < oFieldItem.StartPos)
						{	// 不正な設定#2
							oInvalidItem = oFieldItem;

							eEnumInvalidFixedFieldItem = EnumInvalidFixedFieldItem.OutOfRangeOnStartPos;

							return true;
						}
						else if (oFieldItem.EndPos < oFieldItem.StartPos)
						{	// 開始位置の方が終了位置よりも大きい。
							oInvalidItem = oFieldItem;

							eEnumInvalidFixedFieldItem = EnumInvalidFixedFieldItem.StartPosOverEndPos;

							return true;
						}
					}

					// Items with StartPos 0 arrive here only with EndPos 0, so for them this fails
					// only if the size is negative.
					if (oFieldItem.EndPos < oFieldItem.StartPos || nMaxSize < oFieldItem.EndPos)
					{	// 不正な設定#3
						oInvalidItem = oFieldItem;

						eEnumInvalidFixedFieldItem = EnumInvalidFixedFieldItem.OutOfRangeOnEndPos;

						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Same checks as IsInvalidSettingOfVariableConditionItems, applied to the fixed-length
		/// field items and their CanExtract flags.
		/// </summary>
		public static bool IsInvalidSettingOfFixedConditionItems(FixedFileSettings oFixedFileSettings, out EnumInvalidConditionItem eEnumInvalidConditionItem, out ConditionItem oInvalidItem)
		{
			oInvalidItem = null;
			eEnumInvalidConditionItem = EnumInvalidConditionItem.NullObject;

			if (oFixedFileSettings.FixedFieldSettings.TargetSelection != EnumExternalFileTargetSelection.All)
			{
				if (oFixedFileSettings.FixedFieldSettings.ConditionItems.Count > 0)
				{
					for (int i = 0; i < oFixedFileSettings.FixedFieldSettings.ConditionItems.Count; i++)
					{
						ConditionItem oConditionItem = oFixedFileSettings.FixedFieldSettings.ConditionItems[i];

						if (oConditionItem == null)
						{
							return true;
						}

						if (!String.IsNullOrEmpty(oConditionItem.ObjectID))
						{
							var FindItems = from oFieldItem in oFixedFileSettings.FixedFieldSettings.FieldItems
											where oFieldItem.ObjectID == oConditionItem.ObjectID && oFieldItem.CanExtract == true
											select oFieldItem;

							List<FixedFieldItem> oFindItemList = FindItems.ToList();

							if (oFindItemList == null || oFindItemList.Count < 1)
							{	// 不正な設定
								oInvalidItem = oConditionItem;

								eEnumInvalidConditionItem = EnumInvalidConditionItem.InvalidInputItem;

								return true;
							}

							// 数値の場合
							if (oConditionItem.DataType == EnumCompareDataType.Decimal)
							{
								if (LibString.IsMaskedDecimal(oConditionItem.CompareData) == false)
								{
									oInvalidItem = oConditionItem;

									eEnumInvalidConditionItem = EnumInvalidConditionItem.INvalidCompareData;

									return true;
								}
							}
						}
					}
				}
			}

			return false;
		}

		#endregion

        /// <summary>
        /// データ抽出値からSQLを作成します。
        /// </summary>
        /// <param name="sBaseSQL">SQL雛形</param>
        /// <param name="oExtractionItems">データ抽出項目情報</param>
        /// <param name="oValues">入力値</param>
        /// <returns>SQL</returns>
        public static string CreateInputDataSQL(string sBaseSQL, ArrayOfExtractionItem oExtractionItems, SortedList<string, string> oValues)
        {
            // SQL雛形はそのままではSQLにならない。
            // SQLにするための置き換え文字列を、データ抽出値から作る。

            string sSQL = sBaseSQL;

            #region パラメータ置換

            // Each span is replaced from the highest StartPos down. Replacing a later span first
            // leaves the earlier offsets still valid. For example, with spans at 10 and 30, the
            // span at 30 is replaced first and the one at 10 is still found at 10.
            var oOrderedExtractionItems = oExtractionItems.OrderByDescending(oItem => oItem.StartPos);

            foreach (ExtractionItem oExtractionItem in oOrderedExtractionItems)
            {
                // An empty SQL string literal is used when the value is missing or empty. It also
                // stays in place for a Decimal field whose value does not parse as a number.
                string sParameter = "''";

                if (oExtractionItem.FieldType == EnumOdbcFieldType.Char)
                {
                    if (oValues.ContainsKey(oExtractionItem.ObjectID) && !String.IsNullOrEmpty(oValues[oExtractionItem.ObjectID]))
                    {
                        // Char values are always quoted, with inner single quotes doubled. For
                        // example, ab'c becomes 'ab''c'.
                        sParameter = String.Format("'{0}'", oValues[oExtractionItem.ObjectID].Replace("'", "''"));
                    }
                }
                else
                {
                    if (oValues.ContainsKey(oExtractionItem.ObjectID) && !String.IsNullOrEmpty(oValues[oExtractionItem.ObjectID]))
                    {
                        // The value is parsed with the invariant culture and the Float style,
                        // which allows a sign, a decimal point, an exponent and surrounding white
                        // space, but no thousands separators. A value that parses is embedded
                        // unquoted as the original text. For example, 1.5e3 is embedded as 1.5e3.
                        // A value such as 12,5 fails to parse, so it is quoted for non-Decimal
                        // fields and left as '' for Decimal fields.
                        string sValue = oValues[oExtractionItem.ObjectID];
                        decimal dValue;

                        // 数値として解釈できる値はそのまま埋め込む
                        // 数値項目以外で数値として解釈できない値は文字列として埋め込む
                        if (Decimal.TryParse(sValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue))
                        {
                            sParameter = String.Format("{0}", sValue);
                        }
                        else if (oExtractionItem.FieldType != EnumOdbcFieldType.Decimal)
                        {
                            sParameter = String.Format("'{0}'", sValue.Replace("'", "''"));
                        }
                    }
                }

                // 置き換え       
                sSQL = sSQL.Remove(oExtractionItem.StartPos, oExtractionItem.EndPos - oExtractionItem.StartPos);
                // StartPos is a 0-based index and EndPos is exclusive, because EndPos minus
                // StartPos characters are removed. For example, StartPos 26 and EndPos 29 replace
                // the three characters at 26 through 28.
                sSQL = sSQL.Insert(oExtractionItem.StartPos, sParameter);
            }

            #endregion

            return sSQL;
        }

        /// <summary>
        /// 開始方法をパスタイプに変換します。
        /// </summary>
        /// <param name="eType">開始方法</param>
        /// <returns>処理結果</returns>
        public static TELRIVIA.MLV5.Common.File.EnumPathType ChangeStartMethodToPathType(EnumStartMethod eType)
        {
            // Only Absolute and Relative have a path type. Any other start method throws
            // ArgumentException.
            switch (eType)
            {
                case EnumStartMethod.Absolute:
                    return TELRIVIA.MLV5.Common.File.EnumPathType.Absolute;

                case EnumStartMethod.Relative:
                    return TELRIVIA.MLV5.Common.File.EnumPathType.Relative;

                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// フィールド情報を解析します。
        /// </summary>
        /// <param name="oFieldInfos">フィールド情報</param>
        /// <param name="nCountH">ヘッダ項目数</param>
        /// <param name="nCountR">行項目数</param>
        public static void ParseFieldInfos(SortedList<string, InputData.FieldInfo> oFieldInfos, out int nCountH, out int nCountR)
        {
            // Counts the entries whose IsRow is true and those whose IsRow is false.
            // CreatePageInfo uses these counts to size its value lists.
            nCountH = 0;
            nCountR = 0;

            foreach (string sObjectID in oFieldInfos.Keys)
            {
                if (oFieldInfos[sObjectID].IsRow)
                {
                    nCountR++;
                }
                else
                {
                    nCountH++;
                }
            }
        }

        /// <summary>
        /// フィールド情報を読み込みます。
        /// </summary>
        /// <param name="sFolder">フォルダ名称</param>
        /// <param name="oFieldInfos">フィールド情報</param>
        /// <returns>処理結果</returns>
        public static bool LoadFieldInfos(string sFolder, SortedList<string, InputData.FieldInfo> oFieldInfos)
		{
			// The caller's list is cleared before reading. After a failure it may therefore be
			// empty or hold only the lines read before the error.
			if (oFieldInfos == null)
			{
				oFieldInfos = new SortedList<string, InputData.FieldInfo>();
			}
			else
			{
				oFieldInfos.Clear();
			}

			try
			{
				string sFilePath = System.IO.Path.Combine(sFolder, "FieldInfos.csv");

				using (CustomStreamReader oStreamReader = new CustomStreamReader(sFilePath, Encoding.UTF8))
				{
					// Fields are separated by commas, may be enclosed in double quotes, and are
					// not trimmed.
					oStreamReader.DelimiteredCharacter = ',';
					oStreamReader.QuotedCharacter = '"';
					oStreamReader.HasFieldsEnclosedInQuotes = true;
					oStreamReader.TrimWhiteSpace = false;
					oStreamReader.IsUseCrCodeNewLineOnReadFields = false;

					while (!oStreamReader.EndOfData)
					{
						string[] sWork = oStreamReader.ReadFields();

						// Each record must have exactly three fields: ObjectID, IsRow and
						// FieldIndex, matching the columns SaveFieldInfos writes.
						if (sWork.Length != 3)
						{
							return false;
						}

						string sObjectID = sWork[0];
						// Boolean.Parse accepts True or False in any letter case, and Int32.Parse
						// accepts an integer. Any other text throws, and the catch below turns
						// that into false.
						bool bIsRow = Boolean.Parse(sWork[1]);
						int nFieldIndex = Int32.Parse(sWork[2]);

						InputData.FieldInfo oFieldInfo = new InputData.FieldInfo
						{
							IsRow = bIsRow,
							FieldIndex = nFieldIndex
						};

						// A repeated ObjectID makes Add throw, which also ends the load with
						// false.
						oFieldInfos.Add(sObjectID, oFieldInfo);
					}
				}

				return true;
			}
			catch
			{
			}

			// Reached after any exception, such as a missing file, a malformed value or a
			// duplicate key.
			return false;
		}

        /// <summary>
        /// フィールド情報を保存します。
        /// </summary>
        /// <param name="sFolder">フォルダ名称</param>
        /// <param name="oFieldInfos">フィールド情報</param>
        /// <returns>処理結果</returns>
        public static bool SaveFieldInfos(string sFolder, SortedList<string, InputData.FieldInfo> oFieldInfos)
		{
			// Overwrites FieldInfos.csv in UTF-8 with one line per entry, in key order. Boolean
			// ToString writes True or False, which Boolean.Parse in LoadFieldInfos reads back.
			try
			{
				string sFilePath = System.IO.Path.Combine(sFolder, "FieldInfos.csv");

				using (StreamWriter oStreamWriter = new StreamWriter(sFilePath, false, Encoding.UTF8))
				{
					foreach (string sObjectId in oFieldInfos.Keys)
					{
						List<string> oWork = new List<string>();

						oWork.Add(sObjectId);
						oWork.Add(oFieldInfos[sObjectId].IsRow.ToString());
						oWork.Add(oFieldInfos[sObjectId].FieldIndex.ToString());

						string sLine = LibString.MakeSeparatorText(oWork, ',', '"', true, true);

						oStreamWriter.WriteLine(sLine);
					}
				}

				// true means every entry was written. Any exception returns false instead, and the
				// file may then be incomplete.
				return true;
			}
			catch (Exception)
			{
			}

			return false;
		}

        /// <summary>
        /// 判定値情報を生成します。
        /// </summary>
        /// <param name="oInputObjects">入力項目情報</param>
        /// <returns>判定値情報</returns>
        public static SortedList<string, int> CreateJudgeInputInfos(ArrayOfInputObject oInputObjects)
		{
			// Maps each ObjectID to its InputLength for objects that are Data.Input; other object
			// types are skipped. A repeated ObjectID makes SortedList.Add throw.
			SortedList<string, int> oJudgeValueInfos = new SortedList<string, int>();

			foreach (var oInputObject in oInputObjects)
			{
				if (oInputObject is Data.Input)
				{
					Data.Input oInput = oInputObject as Data.Input;
					oJudgeValueInfos.Add(oInput.ObjectID, oInput.InputLength);
				}
			}

			return oJudgeValueInfos;
		}

        /// <summary>
        /// 判定値を作ります。
        /// </summary>
        /// <param name="oJudgeItems">判定情報一覧</param>
        /// <param name="oFieldInfos">フィールド情報一覧</param>
        /// <param name="oPageInfo">ページ情報</param>
        /// <param name="nRow">行番号</param>
        /// <param name="oJudgeValue">判定値</param>
        /// <returns>処理結果</returns>
        public static bool CreateJudgeValues(ArrayOfJudgeItem oJudgeItems, SortedList<string, InputData.FieldInfo> oFieldInfos, InputData.PageInfo oPageInfo, int nRow, out SortedList<string, string> oJudgeValue)
		{
			#region /// 判定値取得
			// Collects one value for each valid judge item, keyed by SortObjectID. Only the first
			// valid item with a given key is used. The method always returns true.
			oJudgeValue = new SortedList<string, string>();

			foreach (JudgeItem oItem in oJudgeItems)
			{
				if (oItem.IsValid && (!oJudgeValue.ContainsKey(oItem.SortObjectID)))
				{
					string sValue = string.Empty;

					// A SortObjectID with no field info still gets an entry, with an empty value.
					if (oFieldInfos.ContainsKey(oItem.SortObjectID))
					{
						if (oFieldInfos[oItem.SortObjectID].IsRow == false)
						{
							int nIndex = oFieldInfos[oItem.SortObjectID].FieldIndex;
							// A header value is looked up by its FieldIndex in the page's single
							// header list.
							sValue = oPageInfo.HeaderValues.Values[nIndex];
						}
						else
						{
							// When nRow is past the last row, the row-based item is skipped and
							// gets no key at all. For example, with one row and nRow 1, only
							// header and unknown items appear in the result.
							if (nRow >= oPageInfo.RowValues.Count)
							{
								continue;
							}

							int nIndex = oFieldInfos[oItem.SortObjectID].FieldIndex;
							sValue = oPageInfo.RowValues[nRow].Values[nIndex];
						}
					}

					oJudgeValue.Add(oItem.SortObjectID, sValue);
				}
			}
			#endregion

			return true;
		}

        /// <summary>
        /// ページ情報を作成します。
        /// </summary>
        /// <param name="oFieldInfos">フィールド情報</param>
        /// <returns>ページ情報</returns>
        public static InputData.PageInfo CreatePageInfo(SortedList<string, InputData.FieldInfo> oFieldInfos)
        {
            // Builds a blank page: one header list of empty strings, one per header field, and one
            // row of empty strings, one per row field. For example, 2 header fields and 3 row
            // fields give a header of 2 empties and one row of 3. Every FieldIndex assigned by
            // CreateInputDataFieldInfos then points inside these lists.
            InputData.PageInfo oPageInfo = new InputData.PageInfo();

            int nCountH;
            int nCountR;

            ParseFieldInfos(oFieldInfos, out nCountH, out nCountR);
            
            InputData.HeaderValues oHeaderValues = new InputData.HeaderValues();
            InputData.RowValueItem oRowValue = new InputData.RowValueItem();
            
            for (int i = 0; i < nCountH; i++)
            {
                oHeaderValues.Values.Add(string.Empty);
            }
            
            for (int i = 0; i < nCountR; i++)
            {
                oRowValue.Values.Add(string.Empty);
            }

            oPageInfo.HeaderValues = oHeaderValues;
            oPageInfo.RowValues.Add(oRowValue);

            return oPageInfo;
        }

        /// <summary>
        /// フィールド情報を作成します。
        /// </summary>
        /// <param name="oInputObjects">入力項目一覧</param>
        /// <returns>フィールド情報</returns>
        public static SortedList<string, InputData.FieldInfo> CreateInputDataFieldInfos(ArrayOfInputObject oInputObjects)
		{
			// Gives each Data.Input a zero-based FieldIndex, counting header and row items
			// separately in the enumeration order of oInputObjects, not by InputOrder. For
			// example, [header a, row b, header c] give a:0, b:0 and c:1. A repeated ObjectID
			// makes Add throw.
			int nCountH = 0;
			int nCountR = 0;

			SortedList<string, InputData.FieldInfo> oFieldInfos = new SortedList<string, InputData.FieldInfo>();

			foreach (var oInputObject in oInputObjects)
			{
				if (oInputObject is Data.Input)
				{
					Data.Input oInput = oInputObject as Data.Input;

					if (oInput.IsRow)
					{
						oFieldInfos.Add(oInput.ObjectID, new InputData.FieldInfo
						{
							IsRow = oInput.IsRow,
							FieldIndex = nCountR
						});

						nCountR++;
					}
					else
					{
						oFieldInfos.Add(oInput.ObjectID, new InputData.FieldInfo
						{
							IsRow = oInput.IsRow,
							FieldIndex = nCountH
						});

						nCountH++;
					}
				}
			}

			return oFieldInfos;
		}

        /// <summary>
        /// 入力項目IDの一覧を作成します。
        /// </summary>
        /// <param name="oInputObjects">入力項目一覧</param>
        /// <param name="bIsRow">true:明細行項目 false:ヘッダ項目</param>
        /// <returns>入力項目IDの一覧</returns>
        public static SortedList<int, string> CreateSortedInputObjectIds(ArrayOfInputObject oInputObjects, bool? bIsRow)
		{
			// Returns ObjectIDs keyed and sorted by InputOrder. A null list gives an empty result.
			// bIsRow true selects row items, false selects header items, and null selects all. A
			// repeated InputOrder makes Add throw.
			SortedList<int, string> oResult = new SortedList<int, string>();

			if (oInputObjects == null)
			{
				return oResult;
			}

			EnumGetInputItemsMask eGetInputItemsMask;

			if (bIsRow == true)
			{
				eGetInputItemsMask = EnumGetInputItemsMask.Row;
			}
			else if (bIsRow == false)
			{
				eGetInputItemsMask = EnumGetInputItemsMask.Header;
			}
			else
			{
				eGetInputItemsMask = EnumGetInputItemsMask.All;
			}

			foreach (Input oInput in oInputObjects.GetInputItems(eGetInputItemsMask))
			{
				oResult.Add(oInput.InputOrder, oInput.ObjectID);
			}

			return oResult;
		}

        /// <summary>
        /// 履歴保存する入力項目IDの一覧を作成します。
        /// </summary>
        /// <param name="oInputObjects">入力項目一覧</param>
        /// <param name="bIsRow">true:明細行項目 false:ヘッダ項目</param>
        /// <returns>入力項目IDの一覧</returns>
        public static SortedList<int, string> CreateSortedPrintHistoryInputObjectIds(ArrayOfInputObject oInputObjects, bool? bIsRow)
        {
            // Same selection as CreateSortedInputObjectIds, but keeps only the inputs whose
            // IsHistorySave is true.
            SortedList<int, string> oResult = new SortedList<int, string>();

            if (oInputObjects == null)
            {
                return oResult;
            }

            EnumGetInputItemsMask eGetInputItemsMask;

            if (bIsRow == true)
            {
                eGetInputItemsMask = EnumGetInputItemsMask.Row;
            }
            else if (bIsRow == false)
            {
                eGetInputItemsMask = EnumGetInputItemsMask.Header;
            }
            else
            {
                eGetInputItemsMask = EnumGetInputItemsMask.All;
            }

            foreach (Input oInput in oInputObjects.GetInputItems(eGetInputItemsMask))
            {
                if (oInput.IsHistorySave == true)
                {
                    oResult.Add(oInput.InputOrder, oInput.ObjectID);
                }
            }

            return oResult;
        }

        /// <summary>
        /// 印刷部数を解析します。
        /// </summary>
        /// <param name="InputValue">入力値</param>
        /// <param name="PrintQuantity">印刷部数</param>
        /// <returns>処理結果</returns>
        public static bool TryParsePrintQuantity(string InputValue, out int PrintQuantity)
        {
            // 任意の文字列が渡ってきました。
            // この文字列を解析し、正しい値でないかを判別します。
            // (+)a(b):
            //   a = (+|0|[1-9][0-9]*)
            //   b = (0|[1-9][0-9]*)
            //   ただし、aがゼロ以上の場合は、+を付けることも、付けないことも可能。

            // スペースは前後に付いているものは無視することとします。
            string sWorkInputValue = InputValue??string.Empty;

            // A null input is treated as empty, and surrounding white space is removed before any
            // character is inspected.
            sWorkInputValue = sWorkInputValue.Trim();

            // 0,1,2,3,4,5,6,7,8,9,+の何れの文字で始まるか取得。
            string sDigits = LibString.SpanIncluding(sWorkInputValue, "0123456789+");

            // The leading part made of digits and '+' is taken first. Only one leading '+' is kept
            // as the sign, and the digits after it are cut down to the digit span. A minus sign is
            // never kept, so negative text yields no digits, and the parse fails with a quantity
            // of 0.
            string sWorkSign = string.Empty;

            if (sDigits.StartsWith("+"))
            {
                // 先頭の+とその後ろだけを解析対象とします。
                sWorkSign = sDigits.Substring(0, 1);
                // If SpanIncluding returns the leading run of the listed characters, then 12+3abc
                // gives 12+3, then 12, and the result is 12. Input of ++5 leaves only the sign and
                // fails to parse.
                sDigits = sDigits.Substring(1);
            }

            // 0,1,2,3,4,5,6,7,8,9の何れの文字が何文字連続しているか取得
            sDigits = LibString.SpanIncluding(sDigits, "0123456789");

            // 文字列連結
            StringBuilder oSb = new StringBuilder();
            // The sign and the digits are parsed together. Text of + alone, empty text, or a value
            // above Int32.MaxValue all fail, while leading zeros such as 007 give 7.
            oSb.Append(sWorkSign);
            oSb.Append(sDigits);

            // 整数値への変換
            return int.TryParse(oSb.ToString(), out PrintQuantity);
        }

        /// <summary>
        /// 印刷部数を解析します。
        /// </summary>
        /// <param name="InputValue">入力値</param>
        /// <param name="PrintQuantity">印刷部数</param>
        /// <returns>処理結果</returns>
        public static bool TryParsePrintQuantity(string InputValue, out string PrintQuantity)
        {
            // On failure the text is empty. On success it holds the parsed number in plain form,
            // so +007 becomes 7.
            PrintQuantity = string.Empty;

            int nPrintQuantity;
            
            if (!TryParsePrintQuantity(InputValue, out nPrintQuantity))
            {
                return false;
            }

            PrintQuantity = nPrintQuantity.ToString();

            return true;
        }
    }
}
