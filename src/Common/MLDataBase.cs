/*
 * Base for data objects that report property changes and can be copied. Subclass setters call
 * NotifyPropertyChanged with the property name after storing a new value. Handlers live in one
 * delegate field that is updated without locks and is skipped by serialization, so a deserialized
 * object starts with no subscribers. Every subclass must supply its own Clone.
 */
using System;
using System.ComponentModel;

namespace TELRIVIA.MLV5.Common
{
	/// <summary>
	/// プロパティの変更通知と複製の機能を持つデータの抽象基底クラスです。
	/// </summary>
	[Serializable]
	public abstract class MLDataBase : INotifyPropertyChanged, ICloneable
	{
		/// <summary>
		/// プロパティが変更された時に発生(プロパティの名前を伝えられるINotifyPropertyChanged準拠)
		/// </summary>
		[NonSerialized]
		private PropertyChangedEventHandler m_oPropertyChanged = null;
		/// <summary>
		/// プロパティが変更された時に発生(プロパティの名前を伝えられるINotifyPropertyChanged準拠)
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			// Retries until CompareExchange installs the combined delegate with no other thread
			// having changed the field since it was read; a plain assignment could lose a
			// subscription added at the same moment.
			add
			{
				PropertyChangedEventHandler p;
				p = m_oPropertyChanged;	//Get before value.
				PropertyChangedEventHandler v;
				do
				{
					v = p;
					PropertyChangedEventHandler n = (PropertyChangedEventHandler)Delegate.Combine(v, value);
					p = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref m_oPropertyChanged, n, v);
				}
				while (p != v);
			}
			// Same retry loop as add; removing a handler that was never added leaves the delegate
			// unchanged.
			remove
			{
				PropertyChangedEventHandler p;
				p = m_oPropertyChanged;	//Get before value.
				PropertyChangedEventHandler v;
				do
				{
					v = p;
					PropertyChangedEventHandler n = (PropertyChangedEventHandler)Delegate.Remove(v, value);
					p = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref m_oPropertyChanged, n, v);
				}
				while (p != v);
			}
		}

		/// <summary>
		/// 任意のプロパティが変更された際に発生するイベントを元に、外部へイベントを発行。
		/// </summary>
		/// <param name="sPropertyName">プロパティ名。</param>
		protected void NotifyPropertyChanged(string sPropertyName)
		{
			// Copies the field to a local first, so a concurrent removal cannot turn it null
			// between the check and the call.
			PropertyChangedEventHandler oPropertyChanged = m_oPropertyChanged;
			if (oPropertyChanged != null)
			{
				oPropertyChanged(this, new PropertyChangedEventArgs(sPropertyName));
			}
		}

		/// <summary>
		/// データのコピーを取得します。
		/// </summary>
		public abstract object Clone();
	}
}
