//=====================================================================
//  File Name:   TaxInfo.cs
//  Description: 消費税情報クラス
//=====================================================================

using System;
using System.IO;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.Component;

namespace TELRIVIA.MLV5.Common.App.Data
{
	/// <summary>消費税情報クラスです</summary>
	[Serializable()]
	public class TaxInfo : MLDataBase
	{
		#region Field(s)

		/// <summary>設定有無</summary>
		private bool m_bIsEnabled;
		/// <summary>見出し</summary>
		private string m_sCaption;
		/// <summary>見出し(ローカライズ用)</summary>
		private LocalizeString m_oLocalizeCaption;
		/// <summary>税率</summary>
		private decimal m_nTaxRate;

		#endregion Field(s)

		#region Constructor

		/// <summary>
		/// 消費税情報クラスの新しいインスタンスを初期化します
		/// </summary>
		public TaxInfo()
		{
			// Initialize sets the disabled state, an empty caption and a 0 rate; LocalizeCaption
			// is not touched there, so a new instance starts with it null.
			this.Initialize();
		}

		#endregion Constructor

		#region Property

		/// <summary>
		/// 許可を取得または設定します
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				return this.m_bIsEnabled;
			}
			set
			{
				// The notification is raised only when the value really changes, so assigning the
				// current value is silent.
				if (value != this.m_bIsEnabled)
				{
					this.m_bIsEnabled = value;
					this.NotifyPropertyChanged("IsEnabled");
				}
			}
		}

		/// <summary>
		/// 見出しを取得または設定します
		/// </summary>
		public string Caption
		{
			get
			{
				return this.m_sCaption;
			}
			set
			{
				if (value != this.m_sCaption)
				{
					this.m_sCaption = value;
					this.NotifyPropertyChanged("Caption");
				}
			}
		}

		/// <summary>
		/// 見出し(ローカライズ用)を取得または設定します
		/// </summary>
		public LocalizeString LocalizeCaption
		{
			get
			{
				return this.m_oLocalizeCaption;
			}
			set
			{
				// Unlike the other setters, this one never compares the old and new values and
				// never raises a change notification.
				this.m_oLocalizeCaption = value;
			}
		}

		/// <summary>
		/// 税率を取得または設定します
		/// </summary>
		public decimal TaxRate
		{
			get
			{
				return this.m_nTaxRate;
			}
			set
			{
				// The comparison uses the unrounded value, so assigning 8.05 while 8.0 is stored
				// still raises the notification even though SetTaxRate stores 8.0 again.
				if (value != this.m_nTaxRate)
				{
					this.SetTaxRate(value);
					this.NotifyPropertyChanged("TaxRate");
				}
			}
		}

		#endregion Property

		#region Method

		/// <summary>
		/// デシリアライズ中に呼び出されます
		/// </summary>
		/// <param name="context"></param>
		/// <returns>なし</returns>
		[System.Runtime.Serialization.OnDeserializing]
		protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
		{
			// The fields are reset before the formatter fills them, so any member missing from the
			// stream ends up with the same defaults a new instance gets.
			this.Initialize();
		}

		/// <summary>
		/// デシリアライズ完了時に呼び出されます
		/// </summary>
		/// <param name="context"></param>
		/// <returns>なし</returns>
		[System.Runtime.Serialization.OnDeserialized]
		protected void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
		{
			// The formatter writes m_nTaxRate directly, bypassing the TaxRate setter, so the
			// one-decimal truncation is applied here once the other fields are restored.
			this.SetTaxRate(this.m_nTaxRate);
		}

		/// <summary>
		/// インスタンスを初期化します
		/// </summary>
		/// <returns>なし</returns>
		protected void Initialize()
		{
			this.m_bIsEnabled = false;
			this.m_sCaption = string.Empty;
			this.m_nTaxRate = 0M;
		}

		protected void SetTaxRate(decimal rate)
		{
			// The rate is truncated toward zero to one decimal place: 8.19 gives Floor(81.9)=81,
			// so 8.1; -8.19 gives Ceiling(-81.9)=-81, so -8.1.
			if (rate >= 0M)
			{
				this.m_nTaxRate = Math.Floor(rate * 10M) / 10M;
			}
			else
			{
				this.m_nTaxRate = Math.Ceiling(rate * 10M) / 10M;
			}
		}

		#endregion Method

		#region ICloneable メンバ
		/// <summary>
		/// インスタンスの複製を作成します
		/// </summary>
		/// <returns>クローンの作成に成功した場合はクローンをオブジェクトとして返し、失敗した場合はnullを返します</returns>
		public override object Clone()
		{
			// The copy is built through the property setters, so TaxRate passes through SetTaxRate
			// again, which leaves an already truncated value unchanged; LocalizeCaption is cloned
			// only when it is present.
			TaxInfo oClone = new TaxInfo()
			{
				IsEnabled = this.IsEnabled,
				Caption = this.Caption,
				LocalizeCaption = this.LocalizeCaption == null ? null : this.LocalizeCaption.Clone(),
				TaxRate = this.TaxRate
			};
			return oClone;
		}
		#endregion
		//------------------------------------------------------------------
		//	印刷パラメータファイル出力メソッド (reserved V5.2.4.0)
		//------------------------------------------------------------------
		/// <summary>
		/// 引数で受け取ったStreamに印刷パラメータファイルデータを出力します
		/// </summary>
		/// <param name="stream">印刷パラメータファイルの出力にに使用するstream</param>
		public void OutputParam(System.IO.StreamWriter stream)
		{
			// Each line holds two tab-separated, double-quoted fields: a fixed label and the
			// value; a null LocalizeCaption or Caption is formatted as an empty value.
			stream.WriteLine("\"{0}\"\t\"{1}\"", "設定有無", IsEnabled.ToString());
			stream.WriteLine("\"{0}\"\t\"{1}\"", "表示名", Caption);
			stream.WriteLine("\"{0}\"\t\"{1}\"", "表示名(ローカライズ用)", LocalizeCaption);
			stream.WriteLine("\"{0}\"\t\"{1}\"", "税率", TaxRate);
		}
	}
}
