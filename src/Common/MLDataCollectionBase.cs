/*
 * ObservableCollection base that adds reordering helpers and a switch for silencing change
 * notifications. Handlers subscribed to CollectionChanged are kept in a lock-free delegate field,
 * and OnCollectionChanged invokes them. That method returns early while m_bCollectionChangedEvent
 * is false, so Sort, Up, Down and any other change made in that window reach no subscriber. The
 * intended order is DisableCollectionChangedEvent, then bulk changes, then
 * EnableCollectionChangedEvent(true), so listeners get a single Reset. The flag is set to true on
 * construction and again before deserialization.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Generic;

using TELRIVIA.MLV5.Common.Sort.Data;
using TELRIVIA.MLV5.Common.Print;

namespace TELRIVIA.MLV5.Common
{
	/// <summary>
	/// 並べ替えと変更通知の抑止が行えるObservableCollection抽象クラスです。
	/// </summary>
	/// <typeparam name="T">格納データの型。</typeparam>
	[Serializable]
	public abstract class MLDataCollectionBase<T> : ObservableCollection<T>
	{
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public MLDataCollectionBase()
		{
			this.Initialize();
		}

		/// <summary>
		/// 変更されたときに発生
		/// </summary>
		[NonSerialized]
		private NotifyCollectionChangedEventHandler m_oCollectionChanged = null;
		/// <summary>
		/// 変更されたときに発生
		/// </summary>
		public override event NotifyCollectionChangedEventHandler CollectionChanged
		{
			add
			{
				NotifyCollectionChangedEventHandler p;
				p = m_oCollectionChanged;	//Get before value.
				NotifyCollectionChangedEventHandler v;
				do
				{
					v = p;
					NotifyCollectionChangedEventHandler n = (NotifyCollectionChangedEventHandler)Delegate.Combine(v, value);
					p = System.Threading.Interlocked.CompareExchange<NotifyCollectionChangedEventHandler>(ref m_oCollectionChanged, n, v);
				}
				while (p != v);
			}
			remove
			{
				NotifyCollectionChangedEventHandler p;
				p = m_oCollectionChanged;	//Get before value.
				NotifyCollectionChangedEventHandler v;
				do
				{
					v = p;
					NotifyCollectionChangedEventHandler n = (NotifyCollectionChangedEventHandler)Delegate.Remove(v, value);
					p = System.Threading.Interlocked.CompareExchange<NotifyCollectionChangedEventHandler>(ref m_oCollectionChanged, n, v);
				}
				while (p != v);
			}
		}

		/// <summary>
		/// 指定のビューにコレクションをソートさせます。
		/// </summary>
		/// <param name="oSorted">ソートして欲しいビュー。</param>
		/// <param name="sError">エラー内容。</param>
		/// <returns>ソートの完了有無。</returns>
		public bool Sort( List<T> oSorted, out string sError )
		{
			// Moves each item of oSorted to index i in turn, so after step i positions 0..i match
			// oSorted. For example, [A,B,C] with oSorted [C,A,B]: step 0 moves C from 2 to 0,
			// giving [C,A,B], and steps 1 and 2 move items onto themselves. An item that is not in
			// the collection gives IndexOf -1, so Move throws and false is returned with the
			// message; earlier moves are kept.
			sError = string.Empty;

			try
			{
				for ( int i=0; i<oSorted.Count(); i++ )
				{
					base.Move( base.IndexOf(oSorted[i]), i );
				}
				return true;
			}
			catch ( Exception e )
			{
				sError = e.Message;
			}

			return false;
		}

		/// <summary>
		/// CollectionChangedイベントを発行します。
		/// </summary>
		/// <param name="e">CollectionChangedEventArgs。</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // While disabled, the base call is skipped as well, so nothing is raised for this
            // change.
            if (!m_bCollectionChangedEvent)
                return;
            base.OnCollectionChanged(e);
            // Handlers added through the overridden event are stored in m_oCollectionChanged, so
            // they are invoked here after the base call.
            NotifyCollectionChangedEventHandler handler = m_oCollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

		/// <summary>
		/// アイテムを1段階上に移動させます。
		/// </summary>
		/// <param name="oItem">移動させるアイテム。</param>
		/// <returns>移動したかどうか。</returns>
		public bool Up(T oItem)
		{
			int nBeforeItemIndex = this.IndexOf(oItem);
			int nAfterItemIndex = nBeforeItemIndex - 1;

			// An item that is not found gives index -1, and the first item gives target -1; both
			// are rejected. For example, an item at 2 moves to 1.
			if (nBeforeItemIndex >= 0 && nBeforeItemIndex < this.Count
				&&
				nAfterItemIndex >= 0 && nAfterItemIndex < this.Count)
			{
				this.Move(nBeforeItemIndex, nAfterItemIndex);
				return true;
			}

			return false;
		}

		/// <summary>
		/// アイテムを1段階下に移動させます。
		/// </summary>
		/// <param name="oItem">移動させるアイテム。</param>
		/// <returns>移動したかどうか。</returns>
		public bool Down(T oItem)
		{
			int nBeforeItemIndex = this.IndexOf(oItem);
			int nAfterItemIndex = nBeforeItemIndex + 1;
			
			// The last item would target Count, so it returns false without moving.
			if (nBeforeItemIndex >= 0 && nBeforeItemIndex < this.Count
				&&
				nAfterItemIndex >= 0 && nAfterItemIndex < this.Count)
			{
				this.Move(nBeforeItemIndex, nAfterItemIndex);
				return true;
			}

			return false;
		}

		private bool m_bCollectionChangedEvent = true;
		public void DisableCollectionChangedEvent()
		{
			m_bCollectionChangedEvent = false;
		}

		public void EnableCollectionChangedEvent(bool bNotifyResetEvent)
		{
			m_bCollectionChangedEvent = true;
			// A Reset tells listeners to reread the whole list, which covers every change made
			// while events were disabled.
			if (bNotifyResetEvent)
			{
				//インデックスを元にざっくり更新
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}
		}

        /// <summary>
        /// 初期化します。
        /// </summary>
        protected void Initialize()
        {
            m_bCollectionChangedEvent = true;
        }

		/// <summary>
		/// デシリアライズ開始時の処理。
		/// </summary>
		/// <param name="context">StreamingContext。詳しくはMSDNを御覧下さい。</param>
		[OnDeserializing()]
		protected void OnDeserializing(StreamingContext context)
		{
			// Sets the flag to true before the stored field values are restored.
			this.Initialize();
		}

        /// <summary>
        /// 変数のコピーを取得します。
        /// </summary>
        /// <returns>変数のコピー。</returns>
        public abstract object Clone();
	}
}
