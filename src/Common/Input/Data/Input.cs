/*
 * Holds one input field of an input object. It records which variable the field feeds (local or
 * global reference and number), flags for the kind of input (hex, graphic, path graphic, global
 * graphic, date-time), table, check, display and font settings, and widths and lengths. Every
 * setter stores the value and raises a change notification only when the new value differs, so
 * assigning an equal value is silent. Clone starts from the base clone and copies the properties,
 * cloning each settings object when present.
 */
using System;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.InputSetting;
using TELRIVIA.MLV5.Common.Variable.Data;
using EnumVariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference;

namespace TELRIVIA.MLV5.Common.Input.Data
{
	/// <summary>
	/// 入力項目の入力オブジェクトです。印刷データの1フィールドに対応し、変数に値を渡します。
	/// フォント設定と編集表示設定はレイアウトファイルから読まれたときだけ持ちます。
	/// </summary>
	[Serializable]
	public class Input : InputObject
	{
		/// <summary>
		/// Local by default, so IsGlobalVariable is false until the reference is changed.
		/// </summary>
		private EnumVariableReference m_eVariableReference = EnumVariableReference.Local;
		private VariableNumber m_oVariableNumber = new VariableNumber();
		private bool m_bIsPrintNumber = false;
		private bool m_bIsInputLengthLimit = false;
		private int m_nVariableLength = 0;
		private bool m_bIsHex = false;
		private bool m_bIsGraphic = false;
		private bool m_bIsPathGraphic = false;
		private bool m_bIsGlobalGraphic = false;
		private bool m_bIsInputDateTime = false;
		private string m_sInputDateTimeFormat = string.Empty;
		private bool m_bHasVariableTable = false;
		private bool m_bIsDirectTable = false;
		private TableDisplaySettings m_oTableDisplaySettings = new TableDisplaySettings();
		private InputCheckSettings m_oInputCheckSettings = new InputCheckSettings();
		/// <summary>
		/// Both stay null unless assigned; Clone keeps null as null.
		/// </summary>
		private EditDisplaySettings m_oEditDisplaySettings = null;
		private InputFontSettings m_oInputFontSettings = null;
		private int m_nInputWidth = 0;
		private int m_nEditDisplayWidth = 0;
		private bool m_bIsHistorySave = false;
		private bool m_bIsSortingCutHeaderTailKey = false;
		private bool m_bIsRow = false;
		private int m_nInputOrder = 0;
		private int m_nInputLength = 0;
		private int m_nInputMaxLength = 0;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Input()
		{
			// Sets the base-class type tag so the object identifies itself as an Input.
			this.m_eInputObjectType = EnumInputObjectType.Input;
		}

		/// <summary>
		/// 変数の参照先
		/// </summary>
		public EnumVariableReference VariableReference
		{
			get { return this.m_eVariableReference; }
			set
			{
				// The check-then-notify pattern used by every property here: no event is raised
				// when the same value is assigned.
				if (value != this.m_eVariableReference)
				{
					this.m_eVariableReference = value;
					base.NotifyPropertyChanged("VariableReference");
				}
			}
		}

		/// <summary>
		/// 変数番号
		/// </summary>
		public VariableNumber VariableNumber
		{
			get { return this.m_oVariableNumber; }
			set
			{
				// Assigning the same VariableNumber instance raises no notification; only a
				// different object triggers one.
				if (value != this.m_oVariableNumber)
				{
					this.m_oVariableNumber = value;
					base.NotifyPropertyChanged("VariableNumber");
				}
			}
		}

		/// <summary>
		/// 印刷枚数の入力項目か
		/// </summary>
		public bool IsPrintNumber
		{
			get { return this.m_bIsPrintNumber; }
			set
			{
				if (value != this.m_bIsPrintNumber)
				{
					this.m_bIsPrintNumber = value;
					base.NotifyPropertyChanged("IsPrintNumber");
				}
			}
		}

		/// <summary>
		/// 入力桁数を制限するか
		/// </summary>
		public bool IsInputLengthLimit
		{
			get { return this.m_bIsInputLengthLimit; }
			set
			{
				if (value != this.m_bIsInputLengthLimit)
				{
					this.m_bIsInputLengthLimit = value;
					base.NotifyPropertyChanged("IsInputLengthLimit");
				}
			}
		}

		/// <summary>
		/// 変数の桁数
		/// </summary>
		public int VariableLength
		{
			get { return this.m_nVariableLength; }
			set
			{
				if (value != this.m_nVariableLength)
				{
					this.m_nVariableLength = value;
					base.NotifyPropertyChanged("VariableLength");
				}
			}
		}

		/// <summary>
		/// 16進入力か
		/// </summary>
		public bool IsHex
		{
			get { return this.m_bIsHex; }
			set
			{
				if (value != this.m_bIsHex)
				{
					this.m_bIsHex = value;
					base.NotifyPropertyChanged("IsHex");
				}
			}
		}

		/// <summary>
		/// 画像入力か
		/// </summary>
		public bool IsGraphic
		{
			get { return this.m_bIsGraphic; }
			set
			{
				if (value != this.m_bIsGraphic)
				{
					this.m_bIsGraphic = value;
					base.NotifyPropertyChanged("IsGraphic");
				}
			}
		}

		/// <summary>
		/// パス指定の画像入力か
		/// </summary>
		public bool IsPathGraphic
		{
			get { return this.m_bIsPathGraphic; }
			set
			{
				if (value != this.m_bIsPathGraphic)
				{
					this.m_bIsPathGraphic = value;
					base.NotifyPropertyChanged("IsPathGraphic");
				}
			}
		}

		/// <summary>
		/// グローバル画像の入力か
		/// </summary>
		public bool IsGlobalGraphic
		{
			get { return this.m_bIsGlobalGraphic; }
			set
			{
				if (value != this.m_bIsGlobalGraphic)
				{
					this.m_bIsGlobalGraphic = value;
					base.NotifyPropertyChanged("IsGlobalGraphic");
				}
			}
		}

		/// <summary>
		/// 日時入力か
		/// </summary>
		public bool IsInputDateTime
		{
			get { return this.m_bIsInputDateTime; }
			set
			{
				if (value != this.m_bIsInputDateTime)
				{
					this.m_bIsInputDateTime = value;
					base.NotifyPropertyChanged("IsInputDateTime");
				}
			}
		}

		/// <summary>
		/// 日時入力の書式
		/// </summary>
		public string InputDateTimeFormat
		{
			get { return this.m_sInputDateTimeFormat; }
			set
			{
				// The default is an empty string; string != compares contents, so assigning equal
				// text raises nothing.
				if (value != this.m_sInputDateTimeFormat)
				{
					this.m_sInputDateTimeFormat = value;
					base.NotifyPropertyChanged("InputDateTimeFormat");
				}
			}
		}

		/// <summary>
		/// 変数にテーブル変換設定があるか
		/// </summary>
		public bool HasVariableTable
		{
			get { return this.m_bHasVariableTable; }
			set
			{
				if (value != this.m_bHasVariableTable)
				{
					this.m_bHasVariableTable = value;
					base.NotifyPropertyChanged("HasVariableTable");
				}
			}
		}

		/// <summary>
		/// テーブルを直接参照するか
		/// </summary>
		public bool IsDirectTable
		{
			get { return this.m_bIsDirectTable; }
			set
			{
				if (value != this.m_bIsDirectTable)
				{
					this.m_bIsDirectTable = value;
					base.NotifyPropertyChanged("IsDirectTable");
				}
			}
		}

		/// <summary>
		/// テーブル表示設定
		/// </summary>
		public TableDisplaySettings TableDisplaySettings
		{
			get { return this.m_oTableDisplaySettings; }
			set
			{
				if (value != this.m_oTableDisplaySettings)
				{
					this.m_oTableDisplaySettings = value;
					base.NotifyPropertyChanged("TableDisplaySettings");
				}
			}
		}

		/// <summary>
		/// 入力チェック設定
		/// </summary>
		public InputCheckSettings InputCheckSettings
		{
			get { return this.m_oInputCheckSettings; }
			set
			{
				if (value != this.m_oInputCheckSettings)
				{
					this.m_oInputCheckSettings = value;
					base.NotifyPropertyChanged("InputCheckSettings");
				}
			}
		}

		/// <summary>
		/// 編集表示設定
		/// </summary>
		public EditDisplaySettings EditDisplaySettings
		{
			get { return this.m_oEditDisplaySettings; }
			set
			{
				if (value != this.m_oEditDisplaySettings)
				{
					this.m_oEditDisplaySettings = value;
					base.NotifyPropertyChanged("EditDisplaySettings");
				}
			}
		}

		/// <summary>
		/// 入力フォント設定
		/// </summary>
		public InputFontSettings InputFontSettings
		{
			get { return this.m_oInputFontSettings; }
			set
			{
				if (value != this.m_oInputFontSettings)
				{
					this.m_oInputFontSettings = value;
					base.NotifyPropertyChanged("InputFontSettings");
				}
			}
		}

		/// <summary>
		/// 入力欄の幅
		/// </summary>
		public int InputWidth
		{
			get { return this.m_nInputWidth; }
			set
			{
				if (value != this.m_nInputWidth)
				{
					this.m_nInputWidth = value;
					base.NotifyPropertyChanged("InputWidth");
				}
			}
		}

		/// <summary>
		/// 編集表示欄の幅
		/// </summary>
		public int EditDisplayWidth
		{
			get { return this.m_nEditDisplayWidth; }
			set
			{
				if (value != this.m_nEditDisplayWidth)
				{
					this.m_nEditDisplayWidth = value;
					base.NotifyPropertyChanged("EditDisplayWidth");
				}
			}
		}

		/// <summary>
		/// 入力履歴を保存するか
		/// </summary>
		public bool IsHistorySave
		{
			get { return this.m_bIsHistorySave; }
			set
			{
				if (value != this.m_bIsHistorySave)
				{
					this.m_bIsHistorySave = value;
					base.NotifyPropertyChanged("IsHistorySave");
				}
			}
		}

		/// <summary>
		/// 仕分けカット・ヘッダー・テールのキー項目か
		/// </summary>
		public bool IsSortingCutHeaderTailKey
		{
			get { return this.m_bIsSortingCutHeaderTailKey; }
			set
			{
				if (value != this.m_bIsSortingCutHeaderTailKey)
				{
					this.m_bIsSortingCutHeaderTailKey = value;
					base.NotifyPropertyChanged("IsSortingCutHeaderTailKey");
				}
			}
		}

		/// <summary>
		/// 明細行の項目か
		/// </summary>
		public override bool IsRow
		{
			// Overrides the base property but keeps its own backing field and notification.
			get { return this.m_bIsRow; }
			set
			{
				if (value != this.m_bIsRow)
				{
					this.m_bIsRow = value;
					base.NotifyPropertyChanged("IsRow");
				}
			}
		}

		/// <summary>
		/// 入力順序
		/// </summary>
		public override int InputOrder
		{
			// InputOrder is meaningful here because HasInputOrder is true for this type.
			get { return this.m_nInputOrder; }
			set
			{
				if (value != this.m_nInputOrder)
				{
					this.m_nInputOrder = value;
					base.NotifyPropertyChanged("InputOrder");
				}
			}
		}

		/// <summary>
		/// 入力桁数
		/// </summary>
		public override int InputLength
		{
			get { return this.m_nInputLength; }
			set
			{
				if (value != this.m_nInputLength)
				{
					this.m_nInputLength = value;
					base.NotifyPropertyChanged("InputLength");
				}
			}
		}

		/// <summary>
		/// 最大入力桁数
		/// </summary>
		public override int InputMaxLength
		{
			get { return this.m_nInputMaxLength; }
			set
			{
				// The maximum is stored as given, with no check against InputLength.
				if (value != this.m_nInputMaxLength)
				{
					this.m_nInputMaxLength = value;
					base.NotifyPropertyChanged("InputMaxLength");
				}
			}
		}

		/// <summary>
		/// 入力項目は入力順序を持ちます。
		/// </summary>
		[XmlIgnore]
		public override bool HasInputOrder
		{
			// Always true for this type; XmlIgnore keeps it out of serialized output.
			get { return true; }
		}

		/// <summary>
		/// グローバル変数を参照しているか
		/// </summary>
		public override bool IsGlobalVariable()
		{
			// Only the Global reference counts; the default Local returns false.
			return this.VariableReference == EnumVariableReference.Global;
		}

		/// <summary>
		/// クローン作成
		/// </summary>
		public override object Clone()
		{
			// The cast throws InvalidCastException if base.Clone returns an object that is not an
			// Input.
			Input oClone = (Input)base.Clone();
			// Values go through the setters, so the clone raises notifications for each one that
			// differs from what base.Clone produced.
			oClone.VariableReference = this.VariableReference;
			// Reference-typed settings are cloned rather than shared; a Clone result of another
			// type becomes null through the as cast.
			oClone.VariableNumber = this.VariableNumber == null ? null : this.VariableNumber.Clone() as VariableNumber;
			oClone.IsPrintNumber = this.IsPrintNumber;
			oClone.IsInputLengthLimit = this.IsInputLengthLimit;
			oClone.VariableLength = this.VariableLength;
			oClone.IsHex = this.IsHex;
			oClone.IsGraphic = this.IsGraphic;
			oClone.IsPathGraphic = this.IsPathGraphic;
			oClone.IsGlobalGraphic = this.IsGlobalGraphic;
			oClone.IsInputDateTime = this.IsInputDateTime;
			oClone.InputDateTimeFormat = this.InputDateTimeFormat;
			oClone.HasVariableTable = this.HasVariableTable;
			oClone.IsDirectTable = this.IsDirectTable;
			oClone.TableDisplaySettings = this.TableDisplaySettings == null ? null : this.TableDisplaySettings.Clone() as TableDisplaySettings;
			oClone.InputCheckSettings = this.InputCheckSettings == null ? null : this.InputCheckSettings.Clone() as InputCheckSettings;
			// These two are often null, since they are set only for fields read from a layout
			// file; the null check keeps Clone from failing.
			oClone.EditDisplaySettings = this.EditDisplaySettings == null ? null : this.EditDisplaySettings.Clone() as EditDisplaySettings;
			oClone.InputFontSettings = this.InputFontSettings == null ? null : this.InputFontSettings.Clone() as InputFontSettings;
			oClone.InputWidth = this.InputWidth;
			oClone.EditDisplayWidth = this.EditDisplayWidth;
			oClone.IsHistorySave = this.IsHistorySave;
			oClone.IsSortingCutHeaderTailKey = this.IsSortingCutHeaderTailKey;
			// The lengths are copied last, after all flags and settings.
			oClone.InputLength = this.InputLength;
			oClone.InputMaxLength = this.InputMaxLength;
			return oClone;
		}
	}
}
