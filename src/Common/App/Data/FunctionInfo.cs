/*
 * Holds the definition of one external function that formulas can call: its name, the library and
 * class that run it, display, format, description and guide texts with optional localized
 * variants, and its argument list. Plain properties raise NotifyPropertyChanged only when the
 * value really changes, while the localized properties are set without notification. Initialize
 * supplies the defaults both when the object is constructed and before binary deserialization
 * fills it. Run passes the library and class names to MLFunctions.Run, Clone copies every value,
 * and OutputParam writes each value as a tab-separated row, followed by the argument rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TELRIVIA.MLV5.Common.App.Data
{
	/// <summary>
	/// 関数情報(計算式で使える外部関数の定義)
	/// </summary>
	[Serializable]
	public class FunctionInfo : MLDataBase
	{
		#region メンバ変数

		private string m_sName;
		private string m_sLibraryName;
		private string m_sClassName;
		private string m_sDisplayName;
		/// <summary>
		/// The four LocalizeString fields are not reset by Initialize, so they stay null until a
		/// caller sets them.
		/// </summary>
		private LocalizeString m_oLocalizeDisplayName;
		private string m_sFormat;
		private LocalizeString m_oLocalizeFormat;
		private string m_sDescription;
		private LocalizeString m_oLocalizeDescription;
		private string m_sGuideText;
		private LocalizeString m_oLocalizeGuideText;
		private bool m_bIsArgumentVariable;
		private ArrayOfArgumentInfo m_oArgumentInfos;

		#endregion

		#region プロパティ

		/// <summary>関数名(計算式で書く名前)</summary>
		public string Name
		{
			get { return m_sName; }
			set { if (value != m_sName) { m_sName = value; NotifyPropertyChanged("Name"); } }
		}

		/// <summary>ライブラリ名(DLLのファイル名)</summary>
		public string LibraryName
		{
			get { return m_sLibraryName; }
			set { if (value != m_sLibraryName) { m_sLibraryName = value; NotifyPropertyChanged("LibraryName"); } }
		}

		/// <summary>クラス名(名前空間付き)</summary>
		public string ClassName
		{
			get { return m_sClassName; }
			set { if (value != m_sClassName) { m_sClassName = value; NotifyPropertyChanged("ClassName"); } }
		}

		/// <summary>表示名</summary>
		public string DisplayName
		{
			get { return m_sDisplayName; }
			set { if (value != m_sDisplayName) { m_sDisplayName = value; NotifyPropertyChanged("DisplayName"); } }
		}

		/// <summary>表示名(ローカライズ用)</summary>
		public LocalizeString LocalizeDisplayName
		{
			get { return m_oLocalizeDisplayName; }
			// This setter stores the value without raising a change notification, unlike the plain
			// string properties. The same holds for the other Localize properties.
			set { m_oLocalizeDisplayName = value; }
		}

		/// <summary>書式</summary>
		public string Format
		{
			get { return m_sFormat; }
			set { if (value != m_sFormat) { m_sFormat = value; NotifyPropertyChanged("Format"); } }
		}

		/// <summary>書式(ローカライズ用)</summary>
		public LocalizeString LocalizeFormat
		{
			get { return m_oLocalizeFormat; }
			set { m_oLocalizeFormat = value; }
		}

		/// <summary>説明</summary>
		public string Description
		{
			get { return m_sDescription; }
			set { if (value != m_sDescription) { m_sDescription = value; NotifyPropertyChanged("Description"); } }
		}

		/// <summary>説明(ローカライズ用)</summary>
		public LocalizeString LocalizeDescription
		{
			get { return m_oLocalizeDescription; }
			set { m_oLocalizeDescription = value; }
		}

		/// <summary>ガイド文</summary>
		public string GuideText
		{
			get { return m_sGuideText; }
			set { if (value != m_sGuideText) { m_sGuideText = value; NotifyPropertyChanged("GuideText"); } }
		}

		/// <summary>ガイド文(ローカライズ用)</summary>
		public LocalizeString LocalizeGuideText
		{
			get { return m_oLocalizeGuideText; }
			set { m_oLocalizeGuideText = value; }
		}

		/// <summary>引数の数が可変か</summary>
		public bool IsArgumentVariable
		{
			get { return m_bIsArgumentVariable; }
			set { if (value != m_bIsArgumentVariable) { m_bIsArgumentVariable = value; NotifyPropertyChanged("IsArgumentVariable"); } }
		}

		/// <summary>引数情報</summary>
		public ArrayOfArgumentInfo ArgumentInfos
		{
			get { return m_oArgumentInfos; }
			// The comparison is by reference, so assigning another list with the same contents
			// still replaces the field and notifies.
			set { if (value != m_oArgumentInfos) { m_oArgumentInfos = value; NotifyPropertyChanged("ArgumentInfos"); } }
		}

		/// <summary>引数の数(省略可能な引数を含む)</summary>
		public int ArgumentCount
		{
			// A null argument list counts as zero arguments. Optional arguments are included, so
			// three arguments with one optional give 3 here and 1 from GetOptionalCount.
			get { return m_oArgumentInfos == null ? 0 : m_oArgumentInfos.Count; }
		}

		#endregion

		#region メソッド

		/// <summary>コンストラクタ</summary>
		public FunctionInfo()
		{
			Initialize();
		}

		/// <summary>バイナリのデシリアライズ前に既定値を設定します。</summary>
		[System.Runtime.Serialization.OnDeserializing]
		protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
		{
			// Binary deserialization skips the constructor, so this sets the defaults first. Any
			// field that is missing from the stream then keeps its empty default instead of null.
			Initialize();
		}

		/// <summary>プロパティを初期化します。</summary>
		protected void Initialize()
		{
			m_sName = string.Empty;
			m_sLibraryName = string.Empty;
			m_sClassName = string.Empty;
			m_sDisplayName = string.Empty;
			m_sFormat = string.Empty;
			m_sDescription = string.Empty;
			m_sGuideText = string.Empty;
			m_bIsArgumentVariable = false;
			// A new FunctionInfo starts with an empty argument list, not null.
			m_oArgumentInfos = new ArrayOfArgumentInfo();
		}

		/// <summary>省略可能な引数の数を取得します。</summary>
		public int GetOptionalCount()
		{
			// Counts only the entries whose Optional flag is set. A null list gives 0.
			return m_oArgumentInfos == null ? 0 : m_oArgumentInfos.Count(oItem => oItem.Optional);
		}

		/// <summary>
		/// 関数を実行します(MLFunctions.Initializeで読み込んだライブラリのクラスを呼びます)。
		/// </summary>
		/// <param name="oArguments">引数</param>
		/// <param name="sOutData">結果</param>
		/// <returns>処理結果(True:OK, False:NG)</returns>
		public bool Run(List<string> oArguments, out string sOutData)
		{
			// Only LibraryName and ClassName identify the code to run. Name is not passed, and the
			// return value and sOutData come straight from MLFunctions.Run.
			return MLFunctions.Run(this.LibraryName, this.ClassName, oArguments, out sOutData);
		}

		/// <summary>インスタンスのコピーを生成します。</summary>
		public override object Clone()
		{
			// The initializer goes through the public setters. Values that differ from the
			// defaults Initialize set therefore raise change notifications on the new object. A
			// null ArgumentInfos stays null in the copy, and the argument list is cloned, not
			// shared.
			FunctionInfo oClone = new FunctionInfo()
			{
				Name = this.Name,
				LibraryName = this.LibraryName,
				ClassName = this.ClassName,
				DisplayName = this.DisplayName,
				LocalizeDisplayName = this.LocalizeDisplayName == null ? null : this.LocalizeDisplayName.Clone(),
				Format = this.Format,
				LocalizeFormat = this.LocalizeFormat == null ? null : this.LocalizeFormat.Clone(),
				Description = this.Description,
				LocalizeDescription = this.LocalizeDescription == null ? null : this.LocalizeDescription.Clone(),
				GuideText = this.GuideText,
				LocalizeGuideText = this.LocalizeGuideText == null ? null : this.LocalizeGuideText.Clone(),
				IsArgumentVariable = this.IsArgumentVariable,
				ArgumentInfos = this.ArgumentInfos == null ? null : this.ArgumentInfos.Clone() as ArrayOfArgumentInfo,
			};
			return oClone;
		}

		/// <summary>Excel出力用に、各値をTSVファイルに出します。</summary>
		/// <param name="stream">ストリーム</param>
		public void OutputParam(StreamWriter stream)
		{
			// Each row is a quoted label, a tab, then the quoted value. A null value is formatted
			// as an empty string between the quotes.
			stream.WriteLine("\"関数名\"\t\"{0}\"", this.Name);
			stream.WriteLine("\"ライブラリ名\"\t\"{0}\"", this.LibraryName);
			stream.WriteLine("\"クラス名\"\t\"{0}\"", this.ClassName);
			stream.WriteLine("\"表示名\"\t\"{0}\"", this.DisplayName);
			// The LocalizeString is written through its string formatting, so what appears depends
			// on that type.
			stream.WriteLine("\"表示名(ローカライズ用)\"\t\"{0}\"", this.LocalizeDisplayName);
			stream.WriteLine("\"書式\"\t\"{0}\"", this.Format);
			stream.WriteLine("\"書式(ローカライズ用)\"\t\"{0}\"", this.LocalizeFormat);
			stream.WriteLine("\"説明\"\t\"{0}\"", this.Description);
			stream.WriteLine("\"説明(ローカライズ用)\"\t\"{0}\"", this.LocalizeDescription);
			stream.WriteLine("\"ガイド文\"\t\"{0}\"", this.GuideText);
			stream.WriteLine("\"ガイド文(ローカライズ用)\"\t\"{0}\"", this.LocalizeGuideText);
			// The bool is formatted as True or False.
			stream.WriteLine("\"可変引数\"\t\"{0}\"", this.IsArgumentVariable);
			// Argument rows follow the function rows, so ArgumentInfos must not be null at this
			// point.
			this.ArgumentInfos.OutputParam(stream);
		}

		#endregion
	}
}
