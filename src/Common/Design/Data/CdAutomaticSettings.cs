/*
 * Holds six check-digit calculation values and a check digit type that names a preset of them. A
 * static table maps each preset type to its six values. Setting CheckDigitType copies that
 * preset's values in through the property setters. Reading it compares the current values back
 * against the table: when the stored type is CUSTOM any entry can match, otherwise only the stored
 * type's entry can, and CUSTOM is reported when nothing matches. Clone writes fields directly, so
 * the copy keeps its values without passing through the preset logic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	#region namespace宣言  //====================================

	#endregion //namespace宣言  ---------------------------------

	/// <summary>	CD自動設定クラスです。
	/// 	<br><b>Note	:</b></br>
	/// 	<br>Note		:	CD自動設定クラスです。</br>
	/// </summary>	
	[Serializable]
	public class CdAutomaticSettings : MLDataBase
	{
        #region プライベート領域  //++++++++++++++++++++++++++++++++

        /// <summary>	
        /// 	追加項目：試算回数による置換指定のプライベートフィールド。
		/// 	Replace指定。
        /// </summary>	
		private EnumReplace m_eReplace;

        /// <summary>	
        /// 	CD自動設定クラスの初期値として設定されたデータを管理する変数。
        /// </summary>
		/// <remarks>
		/// <para><b>Note	:</b>	バーコードの値管理方法を参考。ペアになる行に初期値が設定されてないと、Nullになるため、
		/// 回避機能を設けています。</para>
		/// <para>Note			:	 CD自動設定クラスのIsRepeat、Replace等の設定抱負が変更された場合情報リストアップディスクリプション中の、</para>
		/// <para>					 デフォルト値を取得しているフィールドの値もあわせて変更する必要があります。</para>
		/// </remarks>
		private static readonly Dictionary<EnumCheckDigitType, CdAutomaticSettings> m_oDefaultValues = new Dictionary<EnumCheckDigitType, CdAutomaticSettings>()
		{
			{ EnumCheckDigitType.JAN_EAN_MOD10 , new CdAutomaticSettings { AddType = EnumAddType.Batch, Modulus = 10, IsComplement = true, Replace = EnumReplace.TenAndElevenToZero, Weight = "13", IsRepeat = true } },
			{ EnumCheckDigitType.JAN_EAN_MOD11 , new CdAutomaticSettings { AddType = EnumAddType.Batch, Modulus = 11, IsComplement = true, Replace = EnumReplace.TenAndElevenToZero, Weight = "13", IsRepeat = true } },
			{ EnumCheckDigitType.UPC_E_MOD10 , new CdAutomaticSettings { AddType = EnumAddType.Batch, Modulus = 10, IsComplement = true, Replace = EnumReplace.TenAndElevenToZero, Weight = "13", IsRepeat = true } },
			{ EnumCheckDigitType.CODABAR_NW7_MOD16 , new CdAutomaticSettings { AddType = EnumAddType.Batch, Modulus = 16, IsComplement = true, Replace = EnumReplace.TenAndElevenToZero, Weight = "1", IsRepeat = true } },
			{ EnumCheckDigitType.CODABAR_NW7_7DR , new CdAutomaticSettings { AddType = EnumAddType.Numeric, Modulus = 7, IsComplement = false, Replace = EnumReplace.TenAndElevenToZero, Weight = string.Empty, IsRepeat = false } },
			{ EnumCheckDigitType.CODABAR_NW7_7DSR , new CdAutomaticSettings { AddType = EnumAddType.Numeric, Modulus = 7, IsComplement = true, Replace = EnumReplace.TenAndElevenToZero, Weight = string.Empty, IsRepeat = false } },
			{ EnumCheckDigitType.CODABAR_NW7_9DR , new CdAutomaticSettings { AddType = EnumAddType.Numeric, Modulus = 9, IsComplement = false, Replace = EnumReplace.TenAndElevenToZero, Weight = string.Empty, IsRepeat = false } },
			{ EnumCheckDigitType.CODABAR_NW7_9DSR , new CdAutomaticSettings { AddType = EnumAddType.Numeric, Modulus = 9, IsComplement = true, Replace = EnumReplace.TenAndElevenToZero, Weight = string.Empty, IsRepeat = false } },
			{ EnumCheckDigitType.CODE39_MOD43 , new CdAutomaticSettings { AddType = EnumAddType.Batch, Modulus = 43, IsComplement = false, Replace = EnumReplace.TenAndElevenToZero, Weight = "1", IsRepeat = true } }
		};

        /// <summary>
        /// 	加算方式のプライベートフィールド
        /// </summary>
		private EnumAddType m_eAddType		= EnumAddType.Batch;

        /// <summary>
        /// 	追加項目：モジュラスのプライベートフィールド(Defaultで「10」を渡しておきます)
        /// </summary>
		private int m_nModulus				= 10;

        /// <summary>
        /// 	追加項目：補数型の有無のプライベートフィールド
        /// </summary>
		private bool m_bIsComplement		= true;

        /// <summary>
        /// 	追加項目：ウエイトI指定のプライベートフィールド
        /// </summary>
		private string m_nWeight			= "13";

		/// <summary>
		/// 	追加項目：試算の有無のプライベートフィールド
		/// </summary>
		private bool m_bIsRepeat		= true;

		/// <summary>
		/// 	管理Noのプライベートフィールド
		/// </summary>
		private EnumCheckDigitType m_eCheckDigitType = EnumCheckDigitType.JAN_EAN_MOD10;

        #endregion ///プライベート領域  -----------------------------
		
        #region パブリック領域  //++++++++++++++++++++++++++++++++
        /// <summary>
        /// CD自動設定クラスのデフォルトコンストラクタ
        /// </summary>
        public CdAutomaticSettings() { }

		/// <summary>	
		/// 	加算方式のプロパティ
        /// </summary>	
		public EnumAddType AddType
		{
			get { return m_eAddType; }
			set
			{
				// Comparing first stops NotifyPropertyChanged from firing when the same value is
				// assigned again. Every setter in this class follows the same pattern, so the
				// preset copy in the CheckDigitType setter only notifies for values that actually
				// differ.
				if (value != m_eAddType)
				{
					m_eAddType = value;
					this.NotifyPropertyChanged("AddType");
				}
			}
		}

		/// <summary>	
		/// 	追加項目：モジュラスのプロパティ
        /// </summary>	
		public int Modulus
		{
			get { return m_nModulus; }
			set
			{
				if (value != m_nModulus)
				{
					m_nModulus = value;
					this.NotifyPropertyChanged("Modulus");
				}
			}
		}

		/// <summary>	
		/// 	追加項目：補数型の有無のプロパティ
        /// </summary>	
		public bool IsComplement
		{
			get { return m_bIsComplement; }
			set
			{
				if (value != m_bIsComplement)
				{
					m_bIsComplement = value;
					this.NotifyPropertyChanged("IsComplement");
				}
			}
		}

		/// <summary>	
		/// 	追加項目：試算回数による置換指定のプロパティ
		/// 	Replace指定。
        /// </summary>	
		public EnumReplace Replace
		{
			get { return m_eReplace; }
			set
			{
				if (value != m_eReplace)
				{
					m_eReplace = value;
					this.NotifyPropertyChanged("Replace");
				}
			}
		}

		/// <summary>	
		/// 	追加項目：ウエイトI指定のプロパティ
        /// </summary>	
		public string Weight
		{
			get { return m_nWeight; }
			set
			{
				// The string != operator compares text, not instances, so an equal string held in
				// a different object raises no notification.
				if (value != m_nWeight)
				{
					m_nWeight = value;
					this.NotifyPropertyChanged("Weight");
				}
			}
		}

		/// <summary>	
		/// 	追加項目：試算の有無のプロパティ
        /// </summary>	
		public bool IsRepeat
		{
			get { return m_bIsRepeat; }
			set
			{
				if (value != m_bIsRepeat)
				{
					m_bIsRepeat = value;
					this.NotifyPropertyChanged("IsRepeat");
				}
			}
		}

		/// <summary>
		/// 管理No EnumCheckDigitTypeの追加
		/// </summary>
		[XmlIgnore]
		public EnumCheckDigitType CheckDigitType
		{
			// CheckDigitType is left out of XML, so an instance read back by XmlSerializer keeps
			// the field default JAN_EAN_MOD10. This getter then reports JAN_EAN_MOD10 only when
			// the loaded values equal that entry, and CUSTOM otherwise.
			get
			{
				// A stored CUSTOM lets the values match any preset. For example, with CUSTOM
				// stored and the values Numeric, 9, false, TenAndElevenToZero, empty weight and
				// false, the search finds CODABAR_NW7_9DR and reports it.
				if (this.m_eCheckDigitType == EnumCheckDigitType.CUSTOM)
				{
					// JAN_EAN_MOD10 and UPC_E_MOD10 hold identical values, so a match on those
					// values reports whichever of the two the dictionary enumerates first.
					var pair = m_oDefaultValues.FirstOrDefault(n =>
						{
							return 		n.Value.AddType == this.AddType
									&&	n.Value.Modulus == this.Modulus
									&&	n.Value.IsComplement == this.IsComplement
									&&	n.Value.Replace == this.Replace
									&& n.Value.Weight == this.Weight
									&& n.Value.IsRepeat == this.IsRepeat;
						});
					// On a miss, FirstOrDefault returns a default KeyValuePair whose Value is
					// null, which is how a miss is told apart from a hit.
					if(pair.Value != null)
						return pair.Key;
					return EnumCheckDigitType.CUSTOM;
				}
				else
				{
					// A stored preset only matches its own entry. With JAN_EAN_MOD10 stored and
					// Modulus changed to 11, the values equal the JAN_EAN_MOD11 entry, but the key
					// test rejects it. CUSTOM is reported while the field still holds
					// JAN_EAN_MOD10.
					var pair = m_oDefaultValues.FirstOrDefault(n =>
						{
							return 		n.Key == this.m_eCheckDigitType
									&& 	n.Value.AddType == this.AddType
									&&	n.Value.Modulus == this.Modulus
									&&	n.Value.IsComplement == this.IsComplement
									&&	n.Value.Replace == this.Replace
									&& n.Value.Weight == this.Weight
									&& n.Value.IsRepeat == this.IsRepeat;
						});
					if(pair.Value != null)
						return pair.Key;
					return EnumCheckDigitType.CUSTOM;
				}
			}
			set
			{
				// The six values are copied when the stored or reported type differs, so setting
				// the same type again after editing values by hand restores that type's values.
				if (value != m_eCheckDigitType || value != this.CheckDigitType)
				{
					m_eCheckDigitType = value;
					// The notification fires before the six values are copied, so a handler
					// reading CheckDigitType at that moment compares the new type with the old
					// values.
					this.NotifyPropertyChanged("CheckDigitType");
					// CUSTOM has no table entry, so setting it only changes the stored type and
					// leaves the six values as they are. This lookup also keeps the indexer below
					// from throwing KeyNotFoundException.
					if(m_oDefaultValues.ContainsKey(value))
					{
						AddType = m_oDefaultValues[value].AddType;
						Modulus = m_oDefaultValues[value].Modulus;
						IsComplement = m_oDefaultValues[value].IsComplement;
						Replace = m_oDefaultValues[value].Replace;
						Weight = m_oDefaultValues[value].Weight;
						IsRepeat = m_oDefaultValues[value].IsRepeat;
					}
				}
			}
		}
        #endregion ///パブリック領域  -----------------------------
    	#region MLDataBase メンバ  //++++++++++++++++++++++++++++++++

		/// <summary>
		/// 自身のクローンを生成します。
		/// </summary>
		/// <returns>自身のクローン</returns>
		public override object Clone()
		{
			// Writing fields directly skips every setter, so no notifications fire and the
			// CheckDigitType setter never overwrites the copied values. The copy stores the type
			// the getter reports: a CUSTOM original whose values equal the CODE39_MOD43 entry
			// yields a copy that stores CODE39_MOD43.
			return new CdAutomaticSettings() { m_eAddType = this.AddType,
											m_nModulus = this.Modulus,
											m_bIsComplement = this.IsComplement,
											m_eReplace = this.Replace,
											m_nWeight = this.Weight,
											m_bIsRepeat = this.IsRepeat,
											m_eCheckDigitType = this.CheckDigitType };
		}

		#endregion ///MLDataBase メンバ  -----------------------------
	}
}
