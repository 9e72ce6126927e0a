/*
 * Stores the settings of one sequence variable. SequenceType picks which of the layout, printer or
 * char settings objects applies, and the same instance also carries values saved from input: a
 * string, a temporary string, a date and two index arrays. The date and the arrays are marked
 * XmlIgnore and reach XML through string twins: SaveValueDateString in round-trip "O" format and
 * comma-joined index strings converted by the two private GetIndexes overloads. GetBase turns the
 * active settings' BaseType into a number, which GetMinValueString and GetMaxValueString pass with
 * the layout range to LibString.IntToN. Clone copies each nested settings object and array.
 */
using System;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
	/// <summary>
	/// 系列変数の共通データ。
	/// </summary>
	[Serializable]
	public class SequenceSettings : MLDataBase
	{
        /// <summary>
        /// 系列変数のタイプ。(設定)
        /// </summary>
        private SequenceLayoutSettings m_oSequenceLayoutSettings = new SequenceLayoutSettings();

        /// <summary>
        /// 系列変数のタイプ。(詳細設定)
        /// </summary>
        private SequenceDetailSettings m_oSequenceDetailSettings = new SequenceDetailSettings();

        /// <summary>
        /// 系列変数のタイプ。
        /// </summary>
        private EnumSequenceType m_eSequenceType;

        /// <summary>
        /// 入力モード。
        /// </summary>
        private bool m_bIsInput = false;

        /// <summary>
        /// 系列変数のタイプ。(プリンタ)
        /// </summary>
        private SequencePrinterSettings m_oSequencePrinterSettings;

        /// <summary>
        /// 系列変数のタイプ。(文字)
        /// </summary>
        private SequenceCharSettings m_oSequenceCharSettings;

        /// <summary>
        /// 入力保存用の値。(値)
        /// </summary>
        private string m_sSaveValue = string.Empty;

        /// <summary>
        /// 入力保存用の値。(一時)
        /// </summary>
        private string m_sSaveValueTemp = string.Empty;

        /// <summary>
        /// 入力保存用の値。(日付)
        /// </summary>
        private DateTime? m_dtSaveValueDate = null;

        /// <summary>
        /// 入力保存用の値。(文字単位の値変更回数)
        /// </summary>
        private int[] m_nSaveValueLastCharIndexes = null;

        /// <summary>
        /// 入力保存用の値。(文字単位の値変更回数)（一時）
        /// </summary>
        private int[] m_nSaveValueTempLastCharIndexes = null;

        /// <summary>
        /// 系列変数のタイプ。
        /// </summary>
        public EnumSequenceType SequenceType
        {
            get
            {
                return this.m_eSequenceType;
            }
            set
            {
                // Like every plain setter in this class, it stores the value and raises
                // PropertyChanged only when the value differs.
                if (value != this.m_eSequenceType)
                {
                    this.m_eSequenceType = value;
                    this.NotifyPropertyChanged("SequenceType");
                }
            }
        }

        /// <summary>
        /// 入力モードを取得または設定します。
        /// </summary>
        public bool IsInput
        {
            get
            {
                return this.m_bIsInput;
            }
            set
            {
                if (value != this.m_bIsInput)
                {
                    this.m_bIsInput = value;
                    this.NotifyPropertyChanged("IsInput");
                }
            }
        }

        /// <summary>
        /// 系列変数のタイプ。(設定)
        /// </summary>
        public SequenceLayoutSettings SequenceLayoutSettings
        {
            // Starts as a new instance from the field initializer, whereas the printer and char
            // settings start null.
            get
            {
                return this.m_oSequenceLayoutSettings;
            }
            set
            {
                if (value != m_oSequenceLayoutSettings)
                {
                    m_oSequenceLayoutSettings = value;
                    this.NotifyPropertyChanged("SequenceLayoutSettings");
                }
            }
        }

        /// <summary>
        /// 系列変数のタイプ。(プリンタ)
        /// </summary>
        public SequencePrinterSettings SequencePrinterSettings
        {
            get
            {
                return this.m_oSequencePrinterSettings;
            }
            set
            {
                if (value != this.m_oSequencePrinterSettings)
                {
                    this.m_oSequencePrinterSettings = value;
                    this.NotifyPropertyChanged("SequencePrinterSettings");
                }
            }
        }

        /// <summary>
        /// 系列変数のタイプ。(文字)
        /// </summary>
        public SequenceCharSettings SequenceCharSettings
        {
            get
            {
                return this.m_oSequenceCharSettings;
            }
            set
            {
                if (value != this.m_oSequenceCharSettings)
                {
                    this.m_oSequenceCharSettings = value;
                    this.NotifyPropertyChanged("SequenceCharSettings");
                }
            }
        }

        /// <summary>
        /// 系列変数のタイプ。(詳細設定)
        /// </summary>
        public SequenceDetailSettings SequenceDetailSettings
        {
            get
            {
                return this.m_oSequenceDetailSettings;
            }
            set
            {
                if (value != this.m_oSequenceDetailSettings)
                {
                    this.m_oSequenceDetailSettings = value;
                    this.NotifyPropertyChanged("SequenceDetailSettings");
                }
            }
        }

        /// <summary>
        /// 入力保存用の値を取得または設定します。
        /// </summary>
        public string SaveValue
        {
            get
            {
                return this.m_sSaveValue;
            }
            set
            {
                if (value != this.m_sSaveValue)
                {
                    this.m_sSaveValue = value;
                    this.NotifyPropertyChanged("SaveValue");
                }
            }
        }

        /// <summary>
        /// 入力保存用の値を取得または設定します。（一時）
        /// </summary>
        public string SaveValueTemp
        {
            get
            {
                return this.m_sSaveValueTemp;
            }
            set
            {
                if (value != this.m_sSaveValueTemp)
                {
                    this.m_sSaveValueTemp = value;
                    this.NotifyPropertyChanged("SaveValueTemp");
                }
            }
        }

        /// <summary>
        /// 入力保存用の値を取得または設定します。
        /// </summary>
        [XmlIgnore]
        public DateTime? SaveValueDate
        {
            get
            {
                return this.m_dtSaveValueDate;
            }
            set
            {
                // Compared as nullable values: going from null to a date counts as a change, while
                // two equal dates do not.
                if (value != this.m_dtSaveValueDate)
                {
                    this.m_dtSaveValueDate = value;
                    this.NotifyPropertyChanged("SaveValueDate");
                }
            }
        }

        
        /// <summary>
        /// 入力保存用の値を取得または設定します。
        /// </summary>
        [XmlIgnore]
        public int[] SaveValueLastCharIndexes
        {
            get
            {
                return this.m_nSaveValueLastCharIndexes;
            }
            set
            {
                // Arrays compare by reference, so a new array with the same numbers still raises
                // the event.
                if (value != this.m_nSaveValueLastCharIndexes)
                {
                    this.m_nSaveValueLastCharIndexes = value;
                    this.NotifyPropertyChanged("SaveValueLastCharIndexes");
                }
            }
        }

        /// <summary>
        /// 入力保存用の値を取得または設定します。（一時）
        /// </summary>
        [XmlIgnore]
        public int[] SaveValueTempLastCharIndexes
        {
            get
            {
                return this.m_nSaveValueTempLastCharIndexes;
            }
            set
            {
                if (value != this.m_nSaveValueTempLastCharIndexes)
                {
                    this.m_nSaveValueTempLastCharIndexes = value;
                    this.NotifyPropertyChanged("SaveValueTempLastCharIndexes");
                }
            }
        }
        
        /// <summary>
        /// 入力保存用の値(日付)を取得または設定します。
        /// </summary>
        public string SaveValueDateString
        {
            get
            {
                // No date gives an empty string. Otherwise the round-trip "O" format writes the
                // full value, including fractional seconds, so no precision is lost in the string.
                if (!this.m_dtSaveValueDate.HasValue)
                {
                    return String.Empty;
                }

                return this.m_dtSaveValueDate.Value.ToString("O");
            }
            set
            {
                // Writes the field directly and raises no PropertyChanged; any text DateTime.Parse
                // rejects leaves the date null.
                try
                {
                    // A null or empty string ends as null: the field is set to null, then Parse
                    // throws and the catch sets null again.
                    if (String.IsNullOrEmpty(value))
                        this.m_dtSaveValueDate = null;
                    this.m_dtSaveValueDate = DateTime.Parse(value);
                }
                catch 
                {
                    this.m_dtSaveValueDate = null;
                }
            }
        }

        /// <summary>
        /// 入力保存用の値(文字単位の値変更回数)を取得または設定します。
        /// </summary>
        public String SaveValueLastCharIndexesString
        { 
            get
            {
                // Joins the array with commas, for example {3,0,12} becomes "3,0,12"; null or
                // empty gives an empty string.
                return GetIndexes(m_nSaveValueLastCharIndexes);
            }
            set
            {
                // Writes the field without PropertyChanged. An empty string gives null, and any
                // part that is not an integer makes the whole array null.
                this.m_nSaveValueLastCharIndexes = GetIndexes(value);
            }
        }

        /// <summary>
        /// 入力保存用の値(文字単位の値変更回数）（一時）を取得または設定します。
        /// </summary>
        public String SaveValueTempLastCharIndexesString
        {
            get
            {
                // Same conversions as the non-temporary pair, applied to the temporary array.
                return GetIndexes(m_nSaveValueTempLastCharIndexes);
            }
            set
            {
                this.m_nSaveValueTempLastCharIndexes = GetIndexes(value);
            }
        }

        /// <summary>
        /// 変数のコピーを取得します。
        /// </summary>
        /// <returns>変数のコピー。</returns>
        public override object Clone()
        {
            // Plain values are copied through the setters. The fresh copy has no subscribers, so
            // those notifications go nowhere.
            SequenceSettings newData = new SequenceSettings();
            newData.SequenceType = this.SequenceType;
            newData.IsInput = this.IsInput;
            newData.SaveValue = this.SaveValue;
            newData.SaveValueTemp = this.SaveValueTemp;
            // DateTime? is a value type, so the copy holds its own date.
            newData.SaveValueDate = this.SaveValueDate;

            // A null source object gives null in the copy and replaces the new
            // SequenceLayoutSettings the field initializer created.
            if (this.SequenceLayoutSettings != null)
            {
                newData.SequenceLayoutSettings = this.SequenceLayoutSettings.Clone() as SequenceLayoutSettings;
            }
            else
            {
                newData.SequenceLayoutSettings = null;
            }

            if (this.SequencePrinterSettings != null)
            {
                newData.SequencePrinterSettings = this.SequencePrinterSettings.Clone() as SequencePrinterSettings;
            }
            else
            {
                newData.SequencePrinterSettings = null;
            }

            if (this.SequenceCharSettings != null)
            {
                newData.SequenceCharSettings = this.SequenceCharSettings.Clone() as SequenceCharSettings;
            }
            else
            {
                newData.SequenceCharSettings = null;
            }

            if (this.SequenceDetailSettings != null)
            {
                newData.SequenceDetailSettings = this.SequenceDetailSettings.Clone() as SequenceDetailSettings;
            }
            else
            {
                newData.SequenceDetailSettings = null;
            }
            
            // Array.Clone gives the copy its own int array with the same values.
            if (this.SaveValueLastCharIndexes != null)
            {
                newData.SaveValueLastCharIndexes = this.SaveValueLastCharIndexes.Clone() as int[];
            }
            else
            {
                newData.SaveValueLastCharIndexes = null;
            }
            if (this.SaveValueTempLastCharIndexes != null)
            {
                newData.SaveValueTempLastCharIndexes = this.SaveValueTempLastCharIndexes.Clone() as int[];
            }
            else
            {
                newData.SaveValueTempLastCharIndexes = null;
            }

            return newData;
        }

		/// <summary>
		/// データの基数を取得します。
		/// </summary>
		/// <returns>基数。</returns>
		public int GetBase()
		{
			// Maps the base type of the active settings to a radix: Base10, Base16 and Base36 give
			// 10, 16 and 36. Only layout settings accept Other, which returns OtherBaseType as
			// stored. Printer settings with Other, the Char type, or any unlisted value throw
			// InvalidOperationException.
			switch ( this.SequenceType )
			{
				case EnumSequenceType.Layout:
                    EnumSequenceBaseType eSequenceBaseType = this.SequenceLayoutSettings.BaseType;
                    switch (eSequenceBaseType)
                    {
                        case EnumSequenceBaseType.Base10:
                            return 10;
                        case EnumSequenceBaseType.Base16:
                            return 16;
                        case EnumSequenceBaseType.Base36:
                            return 36;
                        case EnumSequenceBaseType.Other:
                            return this.SequenceLayoutSettings.OtherBaseType;
                        default:
                            throw new InvalidOperationException();
                    }
				case EnumSequenceType.Printer:
                    switch (this.SequencePrinterSettings.BaseType)
                    {
                        case EnumSequenceBaseType.Base10:
                            return 10;
                        case EnumSequenceBaseType.Base16:
                            return 16;
                        case EnumSequenceBaseType.Base36:
                            return 36;
                        default:
                            throw new InvalidOperationException();
                    }
				default:
					throw new InvalidOperationException();
			}
		}

		public string GetMinValueString()
		{
			// Only Layout sequences have a minimum string: StartRange is passed with the base from
			// GetBase, so a Base16 layout passes 16. Printer, Char and any other type throw
			// InvalidOperationException.
			switch ( this.SequenceType )
			{
				case EnumSequenceType.Layout:
                    return LibString.IntToN(this.SequenceLayoutSettings.StartRange, GetBase());
				case EnumSequenceType.Printer:
					throw new InvalidOperationException();
				case EnumSequenceType.Char:
					throw new InvalidOperationException();
				default:
					throw new InvalidOperationException();
			}
		}

		public string GetMaxValueString()
		{
			// Mirror of GetMinValueString using EndRange, with the same types rejected.
			switch ( this.SequenceType )
			{
				case EnumSequenceType.Layout:
                    return LibString.IntToN(this.SequenceLayoutSettings.EndRange, GetBase());
				case EnumSequenceType.Printer:
					throw new InvalidOperationException();
				case EnumSequenceType.Char:
					throw new InvalidOperationException();
				default:
					throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// インデックス群を区切り記号付き文字列に変換
		/// </summary>
		private static string GetIndexes( int[] nIndexes)
		{
			// A comma is added before every element except the first, judged by the string being
			// non-empty; each number's ToString is non-empty, so this starts exactly at the second
			// element.
			try
			{
				string sIndex = string.Empty;
				if ( nIndexes == null || nIndexes.Length == 0 ) return sIndex;
				for ( int i=0; i<nIndexes.Length; i++ )
				{
					//区切り文字を付加
					if ( !string.IsNullOrEmpty(sIndex) )
					{
						sIndex += ",";
					}
					sIndex += nIndexes[i].ToString();
				}
				return sIndex;
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// 区切り記号付き文字列を整数値の配列に変換
		/// </summary>
		private static int[] GetIndexes( string sIndexes)
		{
			// Splits on commas and parses each piece with int.Parse, so "3,0,12" gives {3,0,12}.
			// Any bad piece, including the empty piece from "3,,12" or a trailing comma, throws,
			// and the catch returns null for the whole string.
			try
			{
				int[] nIndexes = null;
				// Null or empty input gives null, not an empty array, so an empty array saved as
				// "" comes back as null.
				if ( string.IsNullOrEmpty(sIndexes) ) return nIndexes;
				string[] sIndexParts = sIndexes.Split(new char[] { ',' });
				nIndexes = new int[sIndexParts.Length];
				for ( int i=0; i<sIndexParts.Length; i++ )
				{
					nIndexes[i] = int.Parse(sIndexParts[i]);
				}


				return nIndexes;
			}
			catch
			{
				return null;
			}
		}
	}
}
