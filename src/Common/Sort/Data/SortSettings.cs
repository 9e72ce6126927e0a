/*
 * Holds the list of sort layout files and the layout judge settings, each replaceable through a
 * setter that notifies on change. The two constructors build the judge settings with different
 * LayoutJudgeInfo constructors. Clone starts from the parameterless constructor and then replaces
 * both members with clones of this object's members.
 */
using System;

namespace TELRIVIA.MLV5.Common.Sort.Data
{
	#region namespace宣言  //====================================
	#endregion //namespace宣言  ---------------------------------

	/// <summary>対象ソートファイルの設定を保持するクラスです。</summary>
	[Serializable]
	public class SortSettings : MLDataBase
	{
		#region プライベート領域  //++++++++++++++++++++++++++++++++
		/// <summary>ソートレイアウトファイル情報プロパティのプライベートフィールド</summary>
		private ArrayOfLayoutInfo m_oLayoutInfos = new ArrayOfLayoutInfo();

		/// <summary>レイアウトに対する判定設定情報</summary>
		private LayoutJudgeInfo m_oLayoutJudgInfo;

		#endregion ///プライベート領域  -----------------------------

		#region コンストラクタ

		/// <summary>初期値クラスのコンストラクタ。</summary>
		/// <param name="bIsCreateInitData">初期値を作成するかどうか</param>
		public SortSettings(bool bIsCreateInitData)
		{
			// レイアウトに対する判定設定情報初期設定
			m_oLayoutJudgInfo = new LayoutJudgeInfo(true);
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SortSettings()
		{
			// レイアウトに対する判定設定情報初期設定
			m_oLayoutJudgInfo = new LayoutJudgeInfo();
		}

		#endregion //コンストラクタ

		#region パブリック領域  //++++++++++++++++++++++++++++++++
		/// <summary>ソートレイアウトファイル情報プロパティ</summary>
		public ArrayOfLayoutInfo LayoutInfos
		{
			get { return m_oLayoutInfos; }
			set
			{
				// Changing entries inside the current list passes through no setter, so only
				// assigning a list object reaches this notification.
				if (value != m_oLayoutInfos)
				{
					m_oLayoutInfos = value;
					this.NotifyPropertyChanged("LayoutInfos");
				}
			}
		}

		/// <summary>レイアウトに対する判定設定情報プロパティ</summary>
		public LayoutJudgeInfo LayoutJudgeInfo
		{
			get { return m_oLayoutJudgInfo; }
			set
			{
				if (value != m_oLayoutJudgInfo)
				{
					m_oLayoutJudgInfo = value;
					this.NotifyPropertyChanged("LayoutJudgeInfo");
				}
			}
		}
		#endregion ///パブリック領域  -----------------------------

		#region MLDataBase メンバ  //++++++++++++++++++++++++++++++++

		/// <summary>自身のクローンを生成します。</summary>
		/// <returns>自身のクローン</returns>
		public override object Clone()
		{
			// The judge settings created by this constructor are replaced just below, so the
			// copy's LayoutJudgeInfo always comes from this object: either a clone of it or null.
			SortSettings Obj = new SortSettings();

			if (this.LayoutInfos != null)
			{
				Obj.LayoutInfos = this.LayoutInfos.Clone() as ArrayOfLayoutInfo;
			}
			else
			{
				// The constructor already set a new list, so assigning null here goes through the
				// setter and raises a notification on the copy.
				Obj.LayoutInfos = null;
			}

			if (this.LayoutJudgeInfo != null)
			{
				Obj.LayoutJudgeInfo = this.LayoutJudgeInfo.Clone() as LayoutJudgeInfo;
			}
			else
			{
				Obj.LayoutJudgeInfo = null;
			}

			return Obj;
		}
		#endregion ///MLDataBase メンバ  -----------------------------


	}
}
