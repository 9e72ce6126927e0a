/*
 * Manages design groups that form a tree through IDs: each group has a GroupID, member item names
 * in Items and child group IDs in Groups. Copy clones a group set and gives every group a fresh
 * ID, rewriting child references to match. CreateGroup builds a new group from item names and
 * makes it the parent of the top-level group of any item already grouped. GetRootGroupId walks up
 * through the groups that list an ID as a child, while GetSubGroupIDs and GetSubGroupItems walk
 * down recursively. CreateGroupId issues the smallest positive ID not already in use and not
 * excluded.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// GroupItemオブジェクトの配列クラス
	/// </summary>
	[Serializable]
	public class ArrayOfDesignGroup : MLDataCollectionBase<DesignGroupItem>
	{
		#region IldDataCollectionBaseの実装
		public override object Clone()
		{
			var oGroups = new ArrayOfDesignGroup();
			foreach (var oGroup in this)
				oGroups.Add(oGroup.Clone() as DesignGroupItem);
			return oGroups;
		}
		#endregion

		#region コピー
		/// <summary>
		/// グループをコピーして新しいグループ情報を作成する
		/// </summary>
		/// <param name="oTargetGroup"></param>
		/// <returns></returns>
		public ArrayOfDesignGroup Copy(ArrayOfDesignGroup oTargetGroup)
		{
			// Only the clone is renumbered, so oTargetGroup keeps its original IDs.
			ArrayOfDesignGroup oDuplicatedGroup = oTargetGroup.Clone() as ArrayOfDesignGroup;
			if (oDuplicatedGroup.Count > 0)
			{
				// グループの書き換え処理

				// 全グループIDを保持しておく
				List<int> oGroupIds = new List<int>();
				// All old IDs are excluded from new numbering, so a new ID never equals an old ID
				// still waiting to be renumbered, and the reference rewrite below cannot mix the
				// two up.
				foreach (var oGroupItem in oTargetGroup)
					oGroupIds.Add(oGroupItem.GroupID);

				// コピー後のグループ情報のグループIDを全て再設定する。
				foreach (var oGroup in oDuplicatedGroup)
				{
					// New IDs avoid the IDs already in this collection as well as the excluded
					// ones; e.g. this holding {1,2,3} and a target with {1,2} yields 4, then 5.
					var nOldGroupId = oGroup.GroupID;
					// グループID = 既存のグループID＋１の値を取得し、メモリ上のグループID設定を置き換える
					var nGroupId = CreateGroupId(oGroupIds);
					oGroupIds.Add(nGroupId);//コピー時に生成したグループIDを保持（次回発行時に最小の値で発行できるようにする）
					oGroup.GroupID = nGroupId;

					// サブグループ情報の置き換え
					var children = oDuplicatedGroup.Where(grp => grp.Groups.Contains(nOldGroupId));
					// Only groups in the copy that list the old ID as a child are rewritten, so
					// parent links keep pointing at the renumbered group.
					if (children != null && children.Count() > 0)
						foreach (var oTarget in children)
							for (int i = 0; i < oTarget.Groups.Count; i++)
								if (oTarget.Groups[i] == nOldGroupId)
									oTarget.Groups[i] = nGroupId;
				}
			}

			return oDuplicatedGroup;
		}
		#endregion


		#region 登録

		/// <summary>
		/// グループの追加
		/// </summary>
		/// <param name="oGroups"></param>
		/// <param name="bCollectionChangedEvent"></param>
		public void Add(ArrayOfDesignGroup oGroups, bool bCollectionChangedEvent)
		{
			// Notifications are suspended only for more than one group and only when the flag asks
			// for it; finally re-enables them even if an Add throws.
			if (oGroups == null)
				return;

			// グループ数が２以上の場合、Collection変更通知を一時的に無効にする。
			bool bCount2Over = oGroups.Count > 1;

			try
			{
				if (bCount2Over)
				{
					if (bCollectionChangedEvent)
						this.DisableCollectionChangedEvent();
				}

				// グループの追加
				foreach (var item in oGroups)
					this.Add(item);
			}
			finally
			{
				// Collection変更通知を無効だった場合は有効にする。
				if (bCount2Over)
				{
					if (bCollectionChangedEvent)
						this.EnableCollectionChangedEvent(true);
				}
			}
		}

		/// <summary>
		/// グループの削除
		/// </summary>
		public void Remove(ArrayOfDesignGroup oGroups)
		{
			if (oGroups == null)
				return;

			int nCount = oGroups.Count;
			bool bCount2Over = nCount > 1;
			bCount2Over = false;

			try
			{
				if (bCount2Over)
					this.DisableCollectionChangedEvent();

				// グループの削除
				for (int n = nCount - 1; n >= 0; n--)
				{
					if (oGroups.Count >= n + 1)
						this.Remove(oGroups[n]);
				}
			}
			finally
			{
				// Collection変更通知を無効だった場合は有効にする。
				if (bCount2Over)
					this.EnableCollectionChangedEvent(true);
			}
		}
		#endregion

		#region グループ検索
		/// <summary>
		/// 指定された項目がいずれかのグループに属しているか
		/// </summary>
		/// <param name="sName"></param>
		/// <returns></returns>
		public bool ContainsGroup(string sName)
		{
			// Linear search that stops at the first group whose Items contains the name.
			foreach (var grp in this)
			{
				if (grp.Items.Contains(sName))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 指定された項目がいずれかのグループに属しているかを判定し、所属するグループを返す
		/// </summary>
		/// <param name="sName"></param>
		/// <param name="oItem"></param>
		/// <returns></returns>
		public bool ContainsGroup(string sName, out DesignGroupItem oItem)
		{
			// oItem stays null when no group contains the name.
			oItem = null;
			foreach (var grp in this)
			{
				if (grp.Items.Contains(sName))
				{
					oItem = grp;
					return true;
				}
			}
			return false;
		}
		#endregion

		#region グループ作成
		/// <summary>
		/// グループを新規作成
		/// </summary>
		/// <param name="oItems"></param>
		/// <returns></returns>
		public int CreateGroup(ArrayOfDesignItem oItems)
		{
			// グループIDを生成
			var nNewGroupId = CreateGroupId(null);

			// Ungrouped names go into Items once each; a name that is already grouped adds its
			// group's top-level ID once instead, so the new group becomes the parent of that whole
			// tree. E.g. "A" in group 3, whose parent is 1, adds child 1.
			ArrayOfDesignItem oNewItems = new ArrayOfDesignItem();
			ArrayOfGroupItem oNewGroups = new ArrayOfGroupItem();
			foreach (string sName in oItems)
			{
				DesignGroupItem oItem = null;
				// 未所属項目
				if (!this.ContainsGroup(sName, out oItem))
				{
					if (!oNewItems.Contains(sName))
						oNewItems.Add(sName);
				}

				// グループに所属している場合
				else
				{
					var nRootId = GetRootGroupId(oItem.GroupID);
					if (!oNewGroups.Contains(nRootId))
						oNewGroups.Add(nRootId);
				}
			}

			// グループ登録
			this.Add(new DesignGroupItem() { GroupID = nNewGroupId, Items = oNewItems, Groups = oNewGroups });

			return nNewGroupId;
		}

		#region カスケード対応
		/// <summary>
		/// 指定したグループに属しているすべてのサブグループＩＤを取得
		/// </summary>
		/// <param name="nGroupId"></param>
		public List<int> GetGroupAllIDs(int nGroupId)
		{
			// The list holds the top-level ID first, then every descendant in depth-first order.
			var oList = new List<int>();

			// 上位グループまで遡る
			var nRootId = GetRootGroupId(nGroupId);

			// グループID追加
			oList.Add(nRootId);

			// サブグループID追加
			var oSubGroups = GetSubGroupIDs(nRootId);
			foreach (var nSubGroupId in oSubGroups)
				oList.Add(nSubGroupId);

			return oList;
		}

		/// <summary>
		/// 指定したグループに属しているすべて削除項目を対象とする
		/// </summary>
		/// <param name="nGroupId"></param>
		public ArrayOfDesignItem GetGroupAllItems(int nGroupId)
		{
			// 上位グループまで遡る
			var nRootId = GetRootGroupId(nGroupId);

			var oItems = GetSubGroupItems(nRootId);
			return oItems;
		}
		#endregion

		/// <summary>
		/// 指定したグループの上位グループのグループＩＤを取得する（０は存在しない）
		/// </summary>
		/// <param name="nGroupId"></param>
		public int GetRootGroupId(int nGroupId)
		{
			var nRootId = nGroupId;

			// The first group listing this ID as a child is treated as its parent, and the walk
			// continues upward from it. E.g. 5 under 3 and 3 under 1 gives 1; an ID with no parent
			// returns itself. A parent ID of 0 or less is not returned, so the walk stops at the
			// child.
			var oGroup = this.FirstOrDefault(grp => grp.Groups.Contains(nGroupId));
			if (oGroup != null)
			{
				var nParentId = GetRootGroupId(oGroup.GroupID);
				if (nParentId > 0)
				{
					nRootId = nParentId;
				}
			}
			return nRootId;
		}

		/// <summary>
		/// 指定したグループに所属する項目一覧を取得する
		/// </summary>
		/// <param name="nGroupId"></param>
		/// <returns></returns>
		private ArrayOfDesignItem GetSubGroupItems(int nGroupId)
		{
			// Collects the group's own items first, then each child group's items recursively; no
			// duplicate check is made at this level.
			var oItems = new ArrayOfDesignItem();

			// ルートグループ取得
			var oRootGroup = this.FirstOrDefault(grp => grp.GroupID == nGroupId);

			if (oRootGroup != null)
			{
				// 項目が存在する場合
				if (oRootGroup.Items != null)
				{
					foreach (var sItem in oRootGroup.Items)
						oItems.Add(sItem);
				}

				// サブグループが存在する場合
				if (oRootGroup.Groups != null)
				{
					foreach (var nSubGroupId in oRootGroup.Groups)
					{
						var oSubItems = GetSubGroupItems(nSubGroupId);
						foreach (var sItem in oSubItems)
							oItems.Add(sItem);
					}
				}
			}

			return oItems;
		}

		/// <summary>
		/// サブグループのグループＩＤを取得する
		/// </summary>
		/// <param name="nGroupId"></param>
		/// <returns></returns>
		private List<int> GetSubGroupIDs(int nGroupId)
		{
			// Pre-order: each child ID is added before its own descendants.
			var oIds = new List<int>();

			var oRootGroup = this.FirstOrDefault(grp => grp.GroupID == nGroupId);
			if (oRootGroup != null)
			{
				if (oRootGroup.Groups != null)
				{
					foreach (var nSubGroupId in oRootGroup.Groups)
					{
						oIds.Add(nSubGroupId);
						// 再帰
						var oSubIds = GetSubGroupIDs(nSubGroupId);
						foreach (var sId in oSubIds)
							oIds.Add(sId);
					}
				}
			}
			return oIds;
		}

		/// <summary>
		/// グループＩＤの発番
		/// </summary>
		/// <param name="oExcludeList"></param>
		/// <returns></returns>
		private int CreateGroupId(System.Collections.Generic.List<int> oExcludeList = null)
		{
			// Only positive IDs in this collection count as used, plus any excluded IDs; 1 is
			// returned when none exist. E.g. used {1,2,4} gives 3.
			var nNewId = 1;
			// グループＩＤを配列に格納する
			var oExistIds = this.Where(oGroup => oGroup.GroupID > 0).OrderBy(oGroup => oGroup.GroupID).Select(oGroup => oGroup.GroupID).ToList();

			// グループＩＤ発行の抑止リストの値をマージ
			if (oExcludeList != null)
				foreach (var nId in oExcludeList)
					oExistIds.Add(nId);

			if (oExistIds.Count() > 0)
			{
				// 未使用の最小の番号を取得する
				for (int i = 1; i <= int.MaxValue; i++)
				{
					if (!oExistIds.Contains(i))
					{
						nNewId = i;
						break;
					}
				}
			}
			return nNewId;
		}
		#endregion
	}

}
