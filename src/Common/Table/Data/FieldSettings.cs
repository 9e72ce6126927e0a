/*
 * Holds how a delimited table file is read: its file name, encoding, whether the first row is used
 * as text data, and column indexes for the value, replacement value, replacement range and
 * condition fields. Each setter notifies only on change. A static helper maps the table type to
 * its delimiter character, and nested constants fix the quoting and trimming choices for the file
 * format. Clone copies every setting and gives the copy its own index array.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Table.Data
{
	#region namespace宣言  //====================================
	#endregion //namespace宣言  ---------------------------------

	/// <summary>家変フィールド項目の設定を保持するクラスです。</summary>
	[Serializable]
	public class FieldSettings : MLDataBase
	{
		#region プライベート領域  //++++++++++++++++++++++++++++++++

		/// <summary>家変テーブル表のデータファイル名を示します。</summary>
		private string m_sFileName = string.Empty;

		/// <summary>家変テーブル表のエンコード規則を示します。</summary>
		private EnumEncodingType m_eEncodingType;

		/// <summary>家変テーブル表の1行目文字テーブルに使用するかを示します。</summary>
		/// <example>true:1行目の文字データを使用する、false:1行目の文字データを使用しない</example>
		private bool m_bIsHeaderRecord;

		/// <summary>家変テーブル表の家変値項目の対象フィールドを示します。</summary>
		/// <remarks>[0]は R0 に対応します。</remarks>
		private int[] m_oValueFields = new int[10] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };

		/// <summary>家変テーブル表の家変値代替項目の対象フィールドを示します。</summary>
		private int m_nConversionValueField;

		/// <summary>家変テーブル表の家変値代替範囲項目の対象フィールドを示します。</summary>
		private int m_nConversionRangeField;

		/// <summary>家変テーブル表の家変条件項目の対象フィールドを示します。</summary>
		private int m_nConditionField;

		#endregion ///プライベート領域  -----------------------------

		#region パブリック領域  //++++++++++++++++++++++++++++++++

		/// <summary>家変テーブル表のデータファイル名プロパティ</summary>
		public string FileName
		{
			get { return m_sFileName; }
			set
			{
				if (value != m_sFileName)
				{
					m_sFileName = value;
					this.NotifyPropertyChanged("FileName");
				}
			}
		}

		/// <summary>家変テーブル表のエンコード規則を示します。</summary>
		public EnumEncodingType EncodingType
		{
			get { return m_eEncodingType; }
			set
			{
				if (value != m_eEncodingType)
				{
					m_eEncodingType = value;
					this.NotifyPropertyChanged("EncodingType");
				}
			}
		}

		/// <summary>家変テーブル表の1行目文字テーブルに使用するかプロパティ</summary>
		/// <example>true:1行目の文字データを使用する、false:1行目の文字データを使用しない</example>
		public bool IsHeaderRecord
		{
			get { return m_bIsHeaderRecord; }
			set
			{
				if (value != m_bIsHeaderRecord)
				{
					m_bIsHeaderRecord = value;
					this.NotifyPropertyChanged("IsHeaderRecord");
				}
			}
		}

		/// <summary>家変テーブル表の家変値項目の対象フィールドプロパティ</summary>
		/// <remarks>[0]は R0 に対応します。</remarks>
		public int[] ValueFields
		{
			// ValueFields starts as ten entries, all -1. Writing one element in place raises no
			// notification, because only replacing the whole array passes through the setter.
			get { return m_oValueFields; }
			set
			{
				// Arrays compare by reference, so assigning a different array with equal contents
				// still notifies.
				if (value != m_oValueFields)
				{
					m_oValueFields = value;
					this.NotifyPropertyChanged("ValueFields");
				}
			}
		}

		/// <summary>家変テーブル表の家変値代替項目の対象フィールドプロパティ</summary>
		public int ConversionValueField
		{
			get { return m_nConversionValueField; }
			set
			{
				if (value != m_nConversionValueField)
				{
					m_nConversionValueField = value;
					this.NotifyPropertyChanged("ConversionValueField");
				}
			}
		}

		/// <summary>家変テーブル表の家変値代替範囲項目の対象フィールドプロパティ</summary>
		public int ConversionRangeField
		{
			get { return m_nConversionRangeField; }
			set
			{
				if (value != m_nConversionRangeField)
				{
					m_nConversionRangeField = value;
					this.NotifyPropertyChanged("ConversionRangeField");
				}
			}
		}

		/// <summary>家変テーブル表の家変条件項目の対象フィールドプロパティ</summary>
		public int ConditionField
		{
			get { return m_nConditionField; }
			set
			{
				if (value != m_nConditionField)
				{
					m_nConditionField = value;
					this.NotifyPropertyChanged("ConditionField");
				}
			}
		}
		#endregion ///パブリック領域  -----------------------------

		#region static メソッド  //====================================

		/// <summary>
		/// 家変テーブル表形式を表す文字コード変換器です。
		/// </summary>
		/// <param name="TableType">家変テーブル表形式</param>
		/// <returns>家変テーブル表形式を表す文字。</returns>
		public static char GetDelimiteredCharacter(EnumTableType TableType)
		{
			// Comma gives ',' and Tab gives a tab character. Every other EnumTableType value falls
			// to the default branch.
			switch (TableType)
			{
				case EnumTableType.Comma:
					return ',';

				case EnumTableType.Tab:
					return '\t';

				default:
					// No fallback character exists, so callers must pass Comma or Tab or handle
					// InvalidOperationException.
					throw new InvalidOperationException();
			}
		}

		#endregion ///static メソッド  -----------------------------

		#region 定数定義  //====================================

		/// <summary>家変テーブル表の定数定義</summary>
		public class Const
		{
			/// <summary>ファイル形式の定数定義</summary>
			public struct FileFormat
			{
				/// <summary>囲み文字</summary>
				[XmlIgnore]
				public const char QuotedChar = '"';
				/// <summary>フィールドが囲み文字で囲まれているか</summary>
				[XmlIgnore]
				public const bool HasFieldsEnclosedInQuotes = true;
				/// <summary>全フィールドに囲み文字を付加するか</summary>
				[XmlIgnore]
				public const bool AddQuateMarkAllField = false;
				/// <summary>空白・タブを除去するか</summary>
				[XmlIgnore]
				public const bool IsTrimSpaceTab = false;
			}
		}

		#endregion ///定数定義  -----------------------------

		#region MLDataBase メンバ  //++++++++++++++++++++++++++++++++

		/// <summary>自身のクローンを生成します。</summary>
		/// <returns>自身のクローン</returns>
		public override object Clone()
		{
			// The scalar settings go through the new instance's setters, so they notify only where
			// a value differs from the field defaults, such as a non-empty FileName.
			FieldSettings Obj = new FieldSettings()
				{
					ConditionField = this.ConditionField,
					ConversionRangeField = this.ConversionRangeField,
					ConversionValueField = this.ConversionValueField,
					FileName = this.FileName,
					IsHeaderRecord = this.IsHeaderRecord,
					EncodingType = this.EncodingType,
				};

			if (this.ValueFields != null)
			{
				// Array.Clone makes a shallow copy, which for an int array is a full copy, so the
				// two objects share no index storage. A null array stays null on the copy.
				Obj.ValueFields = this.ValueFields.Clone() as int[];
			}
			else
			{
				Obj.ValueFields = null;
			}

			return Obj;
		}

		#endregion ///MLDataBase メンバ  -----------------------------
	}
}
