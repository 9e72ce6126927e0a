/*
 * Holds one application identifier definition and turns raw field text into an AI code and data
 * string that fit it. The CheckFormat text is parsed into three derived, non-serialized values
 * (character class, minimum length and maximum length) whenever it is assigned or after
 * deserialization, and those values drive CheckType, DoVaridateLength and CheckData. ConvData is
 * the main path: it trims the input, applies the transforms selected by the SpacialTypeAI flags
 * (check digit, date padding, zero suppression), may extend the AI code with a length or decimal
 * count, and finally validates length and characters.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using TELRIVIA.MLV5.Common.File;
using TELRIVIA.MLV5.Common.App.Data;
using TELRIVIA.MLV5.Common;
using LanbeVo.Barcode.Data;
using System.Globalization;
using System.Threading;

namespace TELRIVIA.MLV5.Common.App.Data
{
	/// <summary>
	/// AISetting.xmlでかかれたAIについて、規格や変換などの情報を保持するクラス
	/// </summary>
	[Serializable]
	public class AISettingInfo: MLDataBase
	{
        /// <summary>
        /// Digits of the AI code; IsAI8010 compares against it and ConvertEx builds suffixed AI
        /// codes from it.
        /// </summary>
        private string m_sAINumber;
		private int m_nAILength;
        private string m_sDisplayFormat;
        private string m_sClass;
		private LocalizeString m_oLocalizeClass;
        private string m_sDescription;
		private LocalizeString m_oLocalizeDescription;
		/// <summary>
		/// Bit flags tested with &amp; and HasFlag, so several special behaviours can be combined;
		/// None makes Convert skip every transform.
		/// </summary>
		private EnumSpecialTypeAI m_eSpacialTypeAI;
		/// <summary>
		/// Source text for m_eAICheckType, m_nMinLength and m_nMaxLength, e.g. "n6" or "an...20";
		/// see AnalyzeAICheckFormat.
		/// </summary>
		private string m_sCheckFormat;

		/// <summary>
		/// Derived from m_sCheckFormat and not serialized; OnDeserialized rebuilds these three
		/// fields from the restored CheckFormat.
		/// </summary>
		[NonSerialized]
		private EnumAICheckType m_eAICheckType;
		[NonSerialized]
		private int m_nMinLength;
		[NonSerialized]
		private int m_nMaxLength;
		
		//AI番号
		public string AINumber
		{
			get { return this.m_sAINumber; }
			set
			{
				if (value == this.m_sAINumber) return;
				this.m_sAINumber = value;
				this.NotifyPropertyChanged("AINumber");
			}
		}
		//AI桁数
		public int AILength
		{
			get { return this.m_nAILength; }
			set
			{
				if (value == this.m_nAILength) return;
				this.m_nAILength = value;
				this.NotifyPropertyChanged("AILength");
			}
		}
		//書式
		public string DisplayFormat
		{
			get { return this.m_sDisplayFormat; }
			set
			{
				if (value == this.m_sDisplayFormat) return;
				this.m_sDisplayFormat = value;
				this.NotifyPropertyChanged("DisplayFormat");
			}
		}
		//分類
		public string Class
		{
			get { return this.m_sClass; }
			set
			{
				if (value == this.m_sClass) return;
				this.m_sClass = value;
				this.NotifyPropertyChanged("Class");
			}
		}
		//分類（ローカライズ用）
		public LocalizeString LocalizeClass
		{
			get { return this.m_oLocalizeClass; }
			set
			{
				// Assigned without an equality check or change notification, unlike the string
				// properties.
				this.m_oLocalizeClass = value;
			}
		}
		//説明
		public string Description
		{
			get { return this.m_sDescription; }
			set
			{
				if (value == this.m_sDescription) return;
				this.m_sDescription = value;
				this.NotifyPropertyChanged("Description");
			}
		}
		//説明(ローカライズ用)
		public LocalizeString LocalizeDescription
		{
			get { return this.m_oLocalizeDescription; }
			set
			{
				this.m_oLocalizeDescription = value;
			}
		}
		//特殊AI種別の有無
		public EnumSpecialTypeAI SpacialTypeAI
		{
			get { return this.m_eSpacialTypeAI; }
			set
			{
				if (value == this.m_eSpacialTypeAI) return;
				this.m_eSpacialTypeAI = value;
				this.NotifyPropertyChanged("SpacialTypeAI");
			}
		}
		//AI文字種書式
		public string CheckFormat
		{
			get { return this.m_sCheckFormat; }
			set
			{
				if (value != this.m_sCheckFormat)
				{
					this.m_sCheckFormat = value;
					this.NotifyPropertyChanged("CheckFormat");
				}
				// Runs even when the value is unchanged, so assigning CheckFormat always refreshes
				// AICheckType, MinLength and MaxLength; Clone relies on this to set up the copy.
				AnalyzeAICheckFormat();
			}
		}


		[XmlIgnore]
		public EnumAICheckType AICheckType
		{
			get { return this.m_eAICheckType; }
		}
		[XmlIgnore]
		public int MinLength
		{
			get { return this.m_nMinLength; }
		}
		[XmlIgnore]
		public int MaxLength
		{
			get { return this.m_nMaxLength; }
		}

		[XmlIgnore]
		public bool IsAI8010
		{
			get 
			{
				// A null AI number counts as not 8010; when true, CheckType uses its narrower
				// NumericAlpha character set.
				if (this.m_sAINumber == null) return false;
				return this.m_sAINumber.Equals("8010") ;
			}
		}
		

		[System.Runtime.Serialization.OnDeserializing]
		protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
		{
			// Formatter deserialization does not run the constructor, so defaults are set here
			// before the stored fields are written over them.
			Initialize();
		}

		/// <summary>
		/// 逆シリアル化後に行われる処理
		/// </summary>
		/// <param name="context"></param>
		[System.Runtime.Serialization.OnDeserialized]
		protected void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
		{
			// Both enum fields are passed to EnumValidation, then the non-serialized check type
			// and lengths are recomputed from the restored CheckFormat.
			TELRIVIA.MLV5.Common.File.EnumValidation.DoValidateDefinedEnumValue(this.m_eSpacialTypeAI);
			TELRIVIA.MLV5.Common.File.EnumValidation.DoValidateDefinedEnumValue(this.m_eAICheckType);

			AnalyzeAICheckFormat();
		}

		protected void Initialize()
		{
			this.m_sAINumber				= string.Empty;
			this.m_nAILength				= 0;
			this.m_sDisplayFormat			= string.Empty;
			this.m_sClass					= string.Empty;
			this.m_sDescription				= string.Empty;
			this.m_eSpacialTypeAI			= EnumSpecialTypeAI.None;
			this.m_sCheckFormat 			= string.Empty;

			// Numeric with a 0 to 0 length range is the state used until a CheckFormat has been
			// analyzed.
			this.m_eAICheckType				= EnumAICheckType.Numeric;
			this.m_nMinLength				= 0;
			this.m_nMaxLength 				= 0;
		}

		/// <summary>
		/// Text up to and including the first "+" is dropped, a leading "an", "n" or "a" picks the
		/// type (no prefix means Numeric), and the rest is either one length or "min...max".
		/// Example: "n2+an...20" keeps "an...20", giving NumericAlpha, a minimum from the empty
		/// text before "..." and a maximum from "20".
		/// </summary>
		private void AnalyzeAICheckFormat()
		{
			// Any exception, such as from a null CheckFormat, is swallowed and leaves whatever
			// derived values were already assigned.
			try
			{
				string sCheckFormat = this.m_sCheckFormat;
				int nIndx = sCheckFormat.IndexOf("+");
				if(nIndx >= 0)
				{
					sCheckFormat = sCheckFormat.Substring(nIndx+1);
				}

				if(sCheckFormat.Length > 2 && sCheckFormat.Substring(0, 2) == "an")
				{
					this.m_eAICheckType = EnumAICheckType.NumericAlpha;
					sCheckFormat = sCheckFormat.Substring(2);
				}
				else if(sCheckFormat.Length > 1 && sCheckFormat.Substring(0, 1) == "n")
				{
					this.m_eAICheckType = EnumAICheckType.Numeric;
					sCheckFormat = sCheckFormat.Substring(1);
				}
				else if(sCheckFormat.Length > 1 && sCheckFormat.Substring(0, 1) == "a")
				{
					this.m_eAICheckType = EnumAICheckType.Alpha;
					sCheckFormat = sCheckFormat.Substring(1);
				}
				else
				{
					this.m_eAICheckType = EnumAICheckType.Numeric;
				}

				nIndx = sCheckFormat.IndexOf("...");
				if(nIndx < 0)
				{
					// Fixed length: minimum and maximum are parsed from the same text, so "n6"
					// gives 6 and 6.
					this.m_nMinLength = LibString.ToInt(sCheckFormat, 0);
					this.m_nMaxLength = LibString.ToInt(sCheckFormat, 0);
				}
				else
				{
					// Variable length: "1...20" is split around the dots, and the +3 skips all
					// three of them.
					this.m_nMinLength = LibString.ToInt(sCheckFormat.Substring(0, nIndx), 0);
					this.m_nMaxLength = LibString.ToInt(sCheckFormat.Substring(nIndx+3), 0);
				}
			}
			catch(Exception)
			{
			}
		}

		public AISettingInfo()
		{
			Initialize();
		}

		/// <summary>
		/// Properties go through their setters, so the CheckFormat setter recomputes the derived
		/// fields on the copy; LocalizeString values are cloned and null stays null.
		/// </summary>
		public override object Clone()
		{
			AISettingInfo cloneData = new AISettingInfo()
			{
				AINumber = this.AINumber,
				AILength = this.AILength,
				DisplayFormat = this.DisplayFormat,
				Class = this.Class,
				LocalizeClass = this.LocalizeClass == null ? null : this.LocalizeClass.Clone(),
				Description = this.Description,
				LocalizeDescription = this.LocalizeDescription == null ? null : this.LocalizeDescription.Clone(),
				SpacialTypeAI = this.SpacialTypeAI,
				CheckFormat = this.CheckFormat,
			};
			//
			return cloneData;
		}

		/// <summary>
		/// 文字式に適している文字データかチェックする
		/// </summary>
		public bool CheckType(string sData, string sCodePageName)
		{
			//全角文字の検出
			MLEncoding oMLEncoding = new MLEncoding(sCodePageName);
			// Builds an MLEncoding for the named code page and delegates to the overload below.
			return this.CheckType(sData, oMLEncoding);
		}


		/// <summary>
		/// 文字式に適している文字データかチェックする
		/// </summary>
		public bool CheckType(string sData, MLEncoding oMLEncoding)
		{
			//半角のみ許可
			if(!oMLEncoding.IsHalf(sData))
			{
				return false;
			}

			// Decimal special types accept the current culture's currency decimal separator as an
			// extra character in Numeric data, e.g. "12.5" where that separator is ".".
			bool bAllowDot = false;	//小数点ありか
			string sAllowString = string.Empty;
			if(this.SpacialTypeAI.HasFlag(EnumSpecialTypeAI.DecimalLen) || this.SpacialTypeAI.HasFlag(EnumSpecialTypeAI.DecimaVariablelLen))
			{//小数点を可能にする
				bAllowDot = true;
				sAllowString = Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
			}

			switch(this.AICheckType)
			{
				// Numeric: each character must be a digit or, for decimal types, the separator.
				case EnumAICheckType.Numeric:

					//数字のチェック
					for(int nCnt=0; nCnt<sData.Length; nCnt++)
					{
						if(!char.IsDigit(sData, nCnt))
						{
							if(bAllowDot)
							{//数値以外はすべて拒否する
								if(sAllowString == sData[nCnt].ToString())
								{//ドットがつかわれていた
									continue;
								}

							}
							return false;
						}
					}
					break;
					
				case EnumAICheckType.Alpha:

					//アルファベットのチェック
					for(int nCnt=0; nCnt<sData.Length; nCnt++)
					{
						if(!char.IsUpper(sData, nCnt) && !char.IsLower(sData, nCnt))
						{
							int nCharCode = sData[nCnt];
							// Besides letters, Alpha accepts ASCII space through '/', ':' through
							// '=', '?' and '@', and '[' through '_'.
							if(nCharCode >= 0x20 && nCharCode <= 0x2F
								|| nCharCode >= 0x3A && nCharCode <= 0x3D
								|| nCharCode >= 0x3F && nCharCode <= 0x40
								|| nCharCode >= 0x5B && nCharCode <= 0x5F)
								{
						
							}
							else
							{
								return false;
							}
						}
					}
					break;

				case EnumAICheckType.NumericAlpha:

					//数値とアルファベットのチェック
					for(int nCnt=0; nCnt<sData.Length; nCnt++)
					{
						// Digits and uppercase letters always pass; which other characters pass
						// depends on IsAI8010.
						if(!char.IsDigit(sData, nCnt) && !char.IsUpper(sData, nCnt))
						{
							if(!this.IsAI8010)
							{
								if(!char.IsLower(sData, nCnt))
								{
									int nCharCode = sData[nCnt];
									// Outside 8010, lowercase letters and ASCII '!', '"', '%'
									// through '/', ':' through '?' and '_' are also accepted.
									if(nCharCode >= 0x21 && nCharCode <= 0x22
										|| nCharCode >= 0x25 && nCharCode <= 0x2F
										|| nCharCode >= 0x3A && nCharCode <= 0x3F
										|| nCharCode == 0x5F)
									{
						
									}
									else
									{
										return false;
									}
								}
							}
							else
							{
								// For 8010, lowercase is rejected and only '#', '-' and '/' are
								// accepted as symbols.
								if(char.IsLower(sData, nCnt))
								{
									return false;
								}

								int nCharCode = sData[nCnt];
								switch(nCharCode)
								{
									case 0x23://'#'
									case 0x2D://'-'
									case 0x2F://'/'
										continue;
								}
								return false;
							}
						}
					}
					break;
			}

			// Reached when no character was rejected, which includes empty data.
			return true;
		}

		/// <summary>
		/// AI、データの変換を行う
		/// </summary>
		/// <param name="oMLEncoding"></param>
		/// <param name="sInData"></param>
		/// <param name="sAI"></param>
		/// <param name="sOutData"></param>
		/// <returns></returns>
		public bool ConvData(MLEncoding oMLEncoding, string sInData, out string sAI, out string sOutData)
		{
			// Outputs start as the plain AI code and the input with trailing white space removed
			// (an empty char array makes TrimEnd trim white space); they are assigned even when
			// false is returned.
			sAI = this.m_sAINumber;
			sOutData = sInData.TrimEnd(new char[]{});
			if(string.IsNullOrEmpty(sOutData))
			{
				return false;
			}

			//データの変換
			if(!Convert(oMLEncoding, ref sOutData))
			{
				return false;
			}

			//AI、データの判定
			if(!ConvertEx(oMLEncoding, ref sAI, ref sOutData))
			{
				return false;
			}


			//チェック
			if(!CheckData(oMLEncoding,sOutData))
			{
				return false;
			}

			// True only when the transforms, the AI adjustment and the final checks all succeeded,
			// in that order, so the rebuilt data rather than the raw input is what gets validated.
			return true;
		}

		/// <summary>
		/// AIで可変桁数かどうかを判定する
		/// </summary>
		/// <returns></returns>
		public bool IsVariable()
		{
			// True for the "min...max" form of CheckFormat.
			if(this.m_sCheckFormat.IndexOf("...") < 0)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// データ長が最小桁数、最大桁数の範囲内かチェックする（小数点ありは小数点分の1桁を許可）
		/// </summary>
		/// <param name="nDataLength"></param>
		/// <returns></returns>
		public bool DoVaridateLength(int nDataLength)
		{
			// With decimal types the minimum is not enforced and one extra character is allowed
			// for the separator: with MaxLength 6, length 7 passes and 8 fails.
			bool bAllowDot = false;	//小数点ありか
			if(this.SpacialTypeAI.HasFlag(EnumSpecialTypeAI.DecimalLen) || this.SpacialTypeAI.HasFlag(EnumSpecialTypeAI.DecimaVariablelLen))
			{
				bAllowDot = true;
			}

			if(nDataLength < this.MinLength && !bAllowDot)
			{
				return false;
			}
			if(this.MaxLength < nDataLength)
			{
				if(bAllowDot)
				{
					if(this.MaxLength + 1 < nDataLength)
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 全角ＣＤチェック付加、年月日補正処理
		/// </summary>
		/// <param name="oMLEncoding"></param>
		/// <param name="sData"></param>
		/// <returns></returns>
		private bool Convert(MLEncoding oMLEncoding, ref string sData)
		{

			// With no flags set, data is returned untouched; otherwise flags are applied in the
			// order check digit, date, zero suppression.
			if(this.m_eSpacialTypeAI == EnumSpecialTypeAI.None)
			{//何もしない
				return true;
			}

			//全角ＣＤチェック付加
			if((this.m_eSpacialTypeAI & EnumSpecialTypeAI.CdReplace) == EnumSpecialTypeAI.CdReplace)
			{
				if(!ConvertCD(oMLEncoding, ref sData))
				{
					return false;
				}
			}

			//年月日補正処理
			if((this.m_eSpacialTypeAI & EnumSpecialTypeAI.Date) == EnumSpecialTypeAI.Date)
			{
				if(!ConvertDate(oMLEncoding, ref sData))
				{
					return false;
				}
			}
			//ゼロ抑制
			if((this.m_eSpacialTypeAI & EnumSpecialTypeAI.ZeroSuppression) == EnumSpecialTypeAI.ZeroSuppression)
			{
				// Only variable-length AIs are zero-suppressed: the text is parsed as a decimal in
				// the current culture and written back without decimals, so "000120" becomes "120"
				// and unparsable text becomes "0".
				if(IsVariable())
				{
					decimal iVal = 0;
					decimal.TryParse(sData, out iVal);
					sData = iVal.ToString("F0",CultureInfo.InvariantCulture);
				}
			}
			return true;
		}

		/// <summary>
		/// 全角ＣＤチェック付加、年月日補正処理
		/// </summary>
		/// <param name="oMLEncoding"></param>
		/// <param name="sData"></param>
		/// <returns></returns>
		private bool ConvertCD(MLEncoding oMLEncoding, ref string sData)
		{
			// Lengths are in bytes as counted by MLEncoding; at least one data byte plus the check
			// position are required.
			int nLen = oMLEncoding.LenB(sData);
			if(nLen < 2)
			{//2桁以上にしか付けられない
				return false;
			}

			// The last character is dropped and replaced by a freshly computed check digit.
			string sSrc = oMLEncoding.LeftB(sData, nLen-1);
			bool bChetckWeight1 = true;	//式の1が1桁目か
			// Weights alternate 1 and 3, and the starting weight is chosen so the final entry is
			// always 1 and the one before it 3; 4 bytes give 3,1,3,1 and 5 bytes give 1,3,1,3,1.
			if(nLen % 2 == 0)
			{
				bChetckWeight1 = false;
			}

			//重み処理をするため、num1、num3の配列の作成
			int [] nCheckWeight = new int[nLen];
			for(int nCnt=0; nCnt<nLen; nCnt++)
			{

				if(bChetckWeight1)
				{
					nCheckWeight[nCnt] = 1;;
				}
				else
				{
					nCheckWeight[nCnt] = 3;
				}
				bChetckWeight1 = !bChetckWeight1;
			}

			string sCheck = string.Empty;
			try
			{
				// An exception or an empty result from CheckDigit makes the conversion fail.
				sCheck = CheckDigit.Calculate(sSrc, nCheckWeight, CheckDigit.AdditionMethodTypes.All, 10, true, CheckDigit.OverflowBehaviorTypes.Zero);
			}
			catch
			{
				return false;
			}

			if(string.IsNullOrEmpty(sCheck))
			{
				return false;
			}

			sData = sSrc + sCheck;

			return true;
		}

		/// <summary>
		/// 全角ＣＤチェック付加、年月日補正処理
		/// </summary>
		/// <param name="oMLEncoding"></param>
		/// <param name="sData"></param>
		/// <returns></returns>
		private bool ConvertDate(MLEncoding oMLEncoding, ref string sData)
		{
			// Accepts 4 to 6 digit bytes as YYMM plus an optional day and pads each part to two
			// digits: "2403" becomes "240300" and "24035" becomes "240305".
			int nLen = oMLEncoding.LenB(sData);
			if(nLen < 4 || nLen > 6)
			{
				return false;
			}
			if(!oMLEncoding.IsDigit(sData, false))
			{//数値以外はエラー
				return false;
			}
			int iYear = 0;
			int iMonth = 0;
			int iDay = 0;

			//値の取得
			int.TryParse(oMLEncoding.LeftB(sData, 2), out iYear);
			int.TryParse(oMLEncoding.MidB(sData, 3, 2), out iMonth);
			if(nLen > 4)
			{
				int.TryParse(oMLEncoding.MidB(sData, 5, nLen - 4), out iDay);
			}

			//値の範囲チェック
			if(iYear < 0 || iYear > 99)
			{
				return false;
			}
			if(iMonth < 0 || iMonth > 99)
			{
				return false;
			}
			if(iDay < 0 || iDay > 99)
			{
				return false;
			}


			//パディングして補正
			sData = string.Format(CultureInfo.InvariantCulture, "{0:D2}{1:D2}{2:D2}", iYear, iMonth, iDay);
			return true;
		}





		/// <summary>
		/// AI、データの判定
		/// </summary>
		/// <param name="sAI"></param>
		/// <param name="sData"></param>
		/// <returns></returns>
		private bool ConvertEx(MLEncoding oMLEncoding, ref string sAI, ref string sData)
		{

			// Len: the AI code gets the byte length of the data appended, so 5 bytes of data give
			// the AI number followed by "5".
			if((this.m_eSpacialTypeAI & EnumSpecialTypeAI.Len) == EnumSpecialTypeAI.Len)
			{//バイト数を取得し、AIに付加する
				sAI = string.Format("{0}{1:D}", this.m_sAINumber, oMLEncoding.LenB(sData));
			}
			// Decimal types: the separator is removed and the AI gets the number of fractional
			// digits appended, which replaces any Len suffix because it starts again from
			// m_sAINumber. Example: "0012.50" gives integer "12", fraction "5", AI suffix "1" and
			// data "125".
			if((this.m_eSpacialTypeAI & EnumSpecialTypeAI.DecimalLen) == EnumSpecialTypeAI.DecimalLen
				|| (this.m_eSpacialTypeAI & EnumSpecialTypeAI.DecimaVariablelLen) == EnumSpecialTypeAI.DecimaVariablelLen)
			{//小数点分離
				string sNumber = string.Empty;
				string sDecimal = string.Empty;
				this.DevideNumberDecimal(oMLEncoding, sData, out sNumber, out sDecimal);
				sAI = string.Format("{0}{1:D}", this.m_sAINumber, oMLEncoding.LenB(sDecimal));
				sData = sNumber + sDecimal;

				//固定小数点はパディング
				if((this.m_eSpacialTypeAI & EnumSpecialTypeAI.DecimalLen) == EnumSpecialTypeAI.DecimalLen)
				{
					// Fixed decimal length (MinLength equals MaxLength) left-pads with zeros, so
					// "125" with MaxLength 6 becomes "000125".
					if(this.m_nMinLength == this.m_nMaxLength)
					{
						int nLen = oMLEncoding.LenB(sData);
						if(nLen < this.m_nMaxLength)
						{
							sData = new string('0', this.m_nMaxLength - nLen) + sData;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// 小数点以下を分離する
		/// </summary>
		private void DevideNumberDecimal(MLEncoding oMLEncoding, string sData, out string sNumber, out string sDecimal)
		{
			// The split uses a literal '.': leading white space is trimmed, the leading run of
			// digits and dots is taken, the integer part is its leading digits, and the fraction
			// is read after skipping the integer part and the one character after it.
			sNumber = string.Empty;
			sDecimal = string.Empty;
			string str = sData;
			str = str.TrimStart(new char[]{});

			//数値と記号のみ取り出す
			string sDigitsAndDots = LibString.SpanIncluding(str, "0123456789.");

			//結果文字列から、数値のみ取り出し
			sNumber = LibString.SpanIncluding(sDigitsAndDots, "0123456789");

			//フル文字列から、抜き取り文字列を抜く
			if(sDigitsAndDots.Length == sNumber.Length)
			{
				str = string.Empty;
			}
			else
			{
				str = oMLEncoding.MidB(sDigitsAndDots, oMLEncoding.LenB(sNumber)+2);
			}

			//前ゼロ除去
			sNumber = sNumber.TrimStart(new char[]{'0'});

			//小数点以下		
			sDecimal = LibString.SpanIncluding(str, "0123456789");
			//後ゼロ除去
			sDecimal = sDecimal.TrimEnd(new char[]{'0'});
			return ;
		}

		/// <summary>
		/// データとAIが一致しているか調べる(指定文字より大きい場合はエラー、満たない場合は何もしない）
		/// </summary>
		private bool CheckData(MLEncoding oMLEncoding, string sData)
		{
			// Uses the strict MinLength to MaxLength byte range without the decimal allowance of
			// DoVaridateLength, since ConvertEx has already removed any separator.
			int nLen = oMLEncoding.LenB(sData);
			if(nLen < this.m_nMinLength || nLen > this.m_nMaxLength)
			{
				return false;
			}
			if(!CheckType(sData, oMLEncoding))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Writes one tab-separated line per property, with the label and value each in double
		/// quotes; LocalizeString values are written through their string formatting.
		/// </summary>
		public void OutputParam(System.IO.StreamWriter stream)
		{
			stream.WriteLine("\"AI識別番号\"\t\"{0}\"", this.AINumber);
			stream.WriteLine("\"AI桁数\"\t\"{0}\"", this.AILength);
			stream.WriteLine("\"表示書式\"\t\"{0}\"", this.DisplayFormat);
			stream.WriteLine("\"分類\"\t\"{0}\"", this.Class);
			stream.WriteLine("\"分類(ローカライズ用)\"\t\"{0}\"", this.LocalizeClass);
			stream.WriteLine("\"説明\"\t\"{0}\"", this.Description);
			stream.WriteLine("\"説明(ローカライズ用)\"\t\"{0}\"", this.LocalizeDescription);
			stream.WriteLine("\"特殊AI種別\"\t\"{0}\"", this.SpacialTypeAI);
			stream.WriteLine("\"チェック書式\"\t\"{0}\"", this.CheckFormat);
		}
	}
}
