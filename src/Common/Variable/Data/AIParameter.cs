/*
 * Defines three settings containers built on MLDataBase: AIParameter with a manual flag, a
 * configuration name and a list of AI edit items; SpecialEditSettings with an enabled flag and
 * library, class and argument strings; and EditParameter, which bundles a SpecialEditSettings with
 * table, character removal, tax, currency symbol, insertion and replacement settings plus flags
 * and enums. Every setter stores and calls NotifyPropertyChanged only when the value differs, by
 * value for strings, bools and enums and by reference for objects. Each Clone builds a new
 * instance, copies scalars through setters and clones nested objects through their own Clone.
 */
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
	/// <summary>
	/// AI編集設定データ
	/// </summary>
	[System.Serializable()]
	public class AIParameter : MLDataBase
	{
		#region メンバ変数
		/// <summary>
		/// 手動調整
		/// </summary>
		private bool m_bIsManual;
		/// <summary>
		/// コンフィグンファイル名
		/// </summary>
		private string m_sConfigurationName = string.Empty;
		/// <summary>
		/// AI編集項目
		/// </summary>
		private ArrayOfEditAIItem m_oItems = new ArrayOfEditAIItem();
		#endregion

		#region プロパティ
		/// <summary>
		/// 手動調整
		/// </summary>
		public bool IsManual
		{
			get
			{
				return m_bIsManual;
			}
			set
			{
				if (value != m_bIsManual)
				{
					m_bIsManual = value;
					this.NotifyPropertyChanged("IsManual");
				}
			}
		}
		/// <summary>
		/// コンフィグンファイル名
		/// </summary>
		public string ConfigurationName
		{
			get
			{
				return m_sConfigurationName;
			}
			set
			{
				if (value != m_sConfigurationName)
				{
					m_sConfigurationName = value;
					this.NotifyPropertyChanged("ConfigurationName");
				}
			}
		}
		/// <summary>
		/// AI編集項目
		/// </summary>
        [XmlIgnore()]
		public ArrayOfEditAIItem Items
		{
			// Marked XmlIgnore, so XML serialization leaves the items out; a deserialized instance
			// keeps the empty list made by the field initializer.
			get
			{
				return m_oItems;
			}
			set
			{
				// Reference comparison: assigning the same list object does nothing, while any
				// other list, even with equal contents, replaces it and notifies.
				if (value != m_oItems)
				{
					m_oItems = value;
					this.NotifyPropertyChanged("Items");
                }
			}
		}
		#endregion

		#region メソッド
		public override object Clone()
		{
            // The initializer goes through the setters, so the new instance notifies for a
            // non-empty name or a true IsManual.
            AIParameter parameterClone = new AIParameter
			{
				ConfigurationName = this.ConfigurationName,
				IsManual = this.IsManual
			};
            // Items is copied by ArrayOfEditAIItem's own Clone, and the as cast gives null if that
            // returns another type; a null source list stays null in the copy, replacing the empty
            // list the new instance started with.
            if (this.Items != null)
                parameterClone.Items = Items.Clone() as ArrayOfEditAIItem;
            else
                parameterClone.Items = null;

            return parameterClone;
		}
		#endregion
	}

	#region 特殊編集設定データ SpecialEditSettings
	/// <summary>
	/// 特殊編集設定データ
	/// </summary>
	[System.Serializable()]
	public class SpecialEditSettings : MLDataBase
	{
		#region メンバ変数
		/// <summary>
		/// 特殊編集設定 ON/OFF
		/// </summary>
		private bool m_bIsEnabled;
		/// <summary>
		/// ライブラリ名
		/// </summary>
		private string m_sLibraryName = string.Empty;
		/// <summary>
		/// クラス名
		/// </summary>
		private string m_sClassName = string.Empty;
		/// <summary>
		/// 引数
		/// </summary>
		private string m_sArgument = string.Empty;
		#endregion

		#region プロパティ
		/// <summary>
		/// 特殊編集設定 ON/OFF
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				return m_bIsEnabled;
			}
			set
			{
				// Only a real change stores and notifies, so setting the current state again is
				// silent.
				if (value != m_bIsEnabled)
				{
					m_bIsEnabled = value;
					this.NotifyPropertyChanged("IsEnabled");
				}
			}
		}
		/// <summary>
		/// ライブラリ名
		/// </summary>
		public string LibraryName
		{
			get
			{
				return m_sLibraryName;
			}
			set
			{
				if (value != m_sLibraryName)
				{
					m_sLibraryName = value;
					this.NotifyPropertyChanged("LibraryName");
				}
			}
		}
		/// <summary>
		/// クラス名
		/// </summary>
		public string ClassName
		{
			get
			{
				return m_sClassName;
			}
			set
			{
				if (value != m_sClassName)
				{
					m_sClassName = value;
					this.NotifyPropertyChanged("ClassName");
				}
			}
		}
		/// <summary>
		/// 引数
		/// </summary>
		public string Argument
		{
			get
			{
				return m_sArgument;
			}
			set
			{
				if (value != m_sArgument)
				{
					m_sArgument = value;
					this.NotifyPropertyChanged("Argument");
				}
			}
		}
		#endregion

		#region クローン
		/// <summary>
		/// クローン作成
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
            // Copies four immutable values through the setters; there is nothing nested to clone,
            // so the copy shares no mutable state with the source.
            SpecialEditSettings special = new SpecialEditSettings();
            special.Argument = this.Argument;
            special.ClassName = this.ClassName;
            special.IsEnabled = this.IsEnabled;
            special.LibraryName = this.LibraryName;
			return special;
		}
		#endregion
	}
	#endregion

	#region 編集設定データ EditParameter
	/// <summary>
	/// 編集設定データ
	/// </summary>
	[System.Serializable()]
	public class EditParameter : MLDataBase
	{
		#region メンバ変数
		/// <summary>
		/// 表組設定
		/// </summary>
		private TableConvertSettings m_oTableConvertSettings = new TableConvertSettings();
		/// <summary>
		/// 改行除去 ON/OFF
		/// </summary>
		private bool m_bRemoveLineFeed;
		/// <summary>
		/// 文字除去設定
		/// </summary>
		private RemoveCharacterSettings m_oRemoveCharacterSettings = new RemoveCharacterSettings();
		/// <summary>
		/// 税計算設定
		/// </summary>
		private Input.Data.TaxEditSettings m_oTaxEditSettings = new Input.Data.TaxEditSettings();
		/// <summary>
		/// カンマ編集 編集フォーマット
		/// </summary>
		private EnumCommaEdit m_eCommaEdit;
		/// <summary>
		/// 通貨記号設定
		/// </summary>
		private Input.Data.PriceSymbolSettings m_oPriceSymbolSettings = new Input.Data.PriceSymbolSettings();
		/// <summary>
		/// 文字挿入設定
		/// </summary>
		private AddCharacterSettings m_oAddCharacterSettings = new AddCharacterSettings();
		/// <summary>
		/// 置換設定
		/// </summary>
		private ReplaceSettings m_oReplaceSettings = new ReplaceSettings();
		/// <summary>
		/// 配置
		/// </summary>
		private EnumAlignmentEdit m_eAlignment;
		/// <summary>
		/// ゼロフィル ON/OFF
		/// </summary>
		private bool m_bZeroFilling;
		/// <summary>
		/// 特殊編集設定
		/// </summary>
		private SpecialEditSettings m_oSpecialEditSettings = new SpecialEditSettings();
		#endregion

		#region プロパティ
		/// <summary>
		/// 表組設定
		/// </summary>
		public TableConvertSettings TableConvertSettings
		{
			// Each nested settings object starts as a new instance from its field initializer, so
			// these getters return non-null unless null is assigned or copied in by Clone.
			get
			{
				return m_oTableConvertSettings;
			}
			set
			{
				// Reference comparison, as in the other object-valued setters here: replacing the
				// object with an equal copy still notifies, while edits made inside the current
				// object raise nothing in this setter.
				if (value != m_oTableConvertSettings)
                {
					m_oTableConvertSettings = value;
                    this.NotifyPropertyChanged("TableConvertSettings");
                }
			}
		}
		/// <summary>
		/// 改行除去 ON/OFF
		/// </summary>
		public bool RemoveLineFeed
		{
			get
			{
				return m_bRemoveLineFeed;
			}
			set
			{
				if (value != m_bRemoveLineFeed)
				{
					m_bRemoveLineFeed = value;
					this.NotifyPropertyChanged("RemoveLineFeed");
				}
			}
		}
		/// <summary>
		/// 文字除去設定
		/// </summary>
		public RemoveCharacterSettings RemoveCharacterSettings
		{
			get
			{
				return m_oRemoveCharacterSettings;
			}
			set
			{
				if (value != m_oRemoveCharacterSettings)
				{
					m_oRemoveCharacterSettings = value;
					this.NotifyPropertyChanged("RemoveCharacterSettings");
                }
			}
		}
		/// <summary>
		/// 税計算設定
		/// </summary>
		public Input.Data.TaxEditSettings TaxEditSettings
		{
			get
			{
				return m_oTaxEditSettings;
			}
			set
			{
				if (value != m_oTaxEditSettings)
				{
					m_oTaxEditSettings = value;
					this.NotifyPropertyChanged("TaxEditSettings");
                }
			}
		}
		/// <summary>
		/// カンマ編集 編集フォーマット
		/// </summary>
		public EnumCommaEdit CommaEdit
		{
			get
			{
				return m_eCommaEdit;
			}
			set
			{
				if (value != m_eCommaEdit)
				{
					m_eCommaEdit = value;
					this.NotifyPropertyChanged("CommaEdit");
				}
			}
		}
		/// <summary>
		/// 通貨記号設定
		/// </summary>
        public Input.Data.PriceSymbolSettings PriceSymbolSettings
		{
			get
			{
				return m_oPriceSymbolSettings;
			}
			set
			{
				if (value != m_oPriceSymbolSettings)
				{
					m_oPriceSymbolSettings = value;
					this.NotifyPropertyChanged("PriceSymbolSettings");
				}
			}
		}
		/// <summary>
		/// 文字挿入設定
		/// </summary>
		public AddCharacterSettings AddCharacterSettings
		{
			get
			{
				return m_oAddCharacterSettings;
			}
			set
			{
				if (value != m_oAddCharacterSettings)
				{
					m_oAddCharacterSettings = value;
					this.NotifyPropertyChanged("AddCharacterSettings");
				}
			}
		}
		/// <summary>
		/// 配置
		/// </summary>
		public EnumAlignmentEdit Alignment
		{
			get
			{
				return m_eAlignment;
			}
			set
			{
				if (value != m_eAlignment)
				{
					m_eAlignment = value;
					this.NotifyPropertyChanged("Alignment");
				}
			}
		}
		/// <summary>
		/// 置換設定
		/// </summary>
		public ReplaceSettings ReplaceSettings
		{
			get
			{
				return m_oReplaceSettings;
			}
			set
			{
				if (value != m_oReplaceSettings)
				{
					m_oReplaceSettings = value;
					this.NotifyPropertyChanged("ReplaceSettings");
				}
			}
		}
		/// <summary>
		/// ゼロフィル ON/OFF
		/// </summary>
		public bool ZeroFilling
		{
			get
			{
				return m_bZeroFilling;
			}
			set
			{
				if (value != m_bZeroFilling)
				{
					m_bZeroFilling = value;
					this.NotifyPropertyChanged("ZeroFilling");
				}
			}
		}
		/// <summary>
		/// 特殊編集設定
		/// </summary>
		public SpecialEditSettings SpecialEditSettings
		{
			get
			{
				return m_oSpecialEditSettings;
			}
			set
			{
				if (value != m_oSpecialEditSettings)
				{
					m_oSpecialEditSettings = value;
					NotifyPropertyChanged("SpecialEditSettings");
				}
			}
		}
		#endregion

		#region クローン
		/// <summary>
		/// クローン作成
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
            // The new instance already owns fresh default sub-settings; the steps below replace
            // each with a clone of the source's, or with null.
            EditParameter parameterClone = new EditParameter();
            // Enums and flags are copied first through setters, notifying only where they differ
            // from the defaults.
            parameterClone.Alignment = this.Alignment;
            parameterClone.CommaEdit = this.CommaEdit;
            parameterClone.RemoveLineFeed = this.RemoveLineFeed;
            parameterClone.ZeroFilling = this.ZeroFilling;

            // Each nested object is copied by its own Clone, so the copy and the source do not
            // share these settings objects; how deep each copy goes depends on that Clone.
            if (this.TableConvertSettings != null)
                parameterClone.TableConvertSettings = this.TableConvertSettings.Clone() as TableConvertSettings;
            else
                parameterClone.TableConvertSettings = null;

            if(this.RemoveCharacterSettings != null)
                parameterClone.RemoveCharacterSettings = this.RemoveCharacterSettings.Clone() as RemoveCharacterSettings;
            else
                parameterClone.RemoveCharacterSettings = null;

            // The as cast yields null if a Clone returns an object of another type, and that null
            // is then stored like any other value.
            if(this.TaxEditSettings != null)
                parameterClone.TaxEditSettings = this.TaxEditSettings.Clone() as Input.Data.TaxEditSettings;
            else
                parameterClone.TaxEditSettings = null;

            if(this.PriceSymbolSettings != null)
                parameterClone.PriceSymbolSettings = this.PriceSymbolSettings.Clone() as Input.Data.PriceSymbolSettings;
            else
                parameterClone.PriceSymbolSettings = null;

            if(this.AddCharacterSettings != null)
                parameterClone.AddCharacterSettings = this.AddCharacterSettings.Clone() as AddCharacterSettings;
            else
                parameterClone.AddCharacterSettings = null;

            if(this.ReplaceSettings != null)
                parameterClone.ReplaceSettings = this.ReplaceSettings.Clone() as ReplaceSettings;
            else
                parameterClone.ReplaceSettings = null;

            // SpecialEditSettings.Clone copies its four values, so this part of the copy is fully
            // separate from the source.
            if (this.SpecialEditSettings != null)
                parameterClone.SpecialEditSettings = this.SpecialEditSettings.Clone() as SpecialEditSettings;
            else
                parameterClone.SpecialEditSettings = null;

			return parameterClone;
		}
		#endregion
	}
	#endregion
}
