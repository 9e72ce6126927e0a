/*
 * Describes a command data element on a layout. Its data comes from one of three sources chosen by
 * CommandDataType: pasted command text, a local or global variable reference with an optional
 * prefix and suffix, or an embedded file. The older DataType is kept in step: the CommandDataType
 * setter rewrites DataType through SetDataTypeForwardCompatible, and
 * SetCommandDataTypeBackwardComatible derives CommandDataType back from DataType. IsDesignArea
 * drives PlaceOnSheet and CanEditPos. The variable overrides extend the base results and switch
 * the command's own reference between local and global numbers. The area-size setters discard the
 * incoming value, so the size is changed only through the base members.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using TELRIVIA.MLV5.Common.Variable.Data;
using TELRIVIA.MLV5.Common.File;
using TELRIVIA.MLV5.Common.Variable;
using EnumVariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference;
using TELRIVIA.MLV5.Common.Print;
using TELRIVIA.MLV5.Common.Print.Data;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using System.Windows;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// データ情報
	/// </summary>
	[Serializable]
	public class Command : DesignObject
	{
		#region 定数
		/// <summary>
		/// Default values for new commands; Width and Height are the only public ones and size both
		/// the constructor's shape and SetInitialParameter's rectangle.
		/// </summary>
		public class Const
		{
			internal struct DataType
			{
				public const EnumDataType Default = EnumDataType.Paste;
			}
			public struct Width
			{
				public const Int32 Default = 128;
			}
			public struct Height
			{
				public const Int32 Default = 64;
			}
			internal struct IsDesignArea
			{
				public const bool Default = false;
			}
			internal struct SendTiming
			{
				public const EnumSendTiming Default = EnumSendTiming.Data;
			}
			internal struct VariableReference
			{
				public const EnumVariableReference Default = EnumVariableReference.Local;
			}
		}
		#endregion

		#region 変数
		/// <summary>
		/// Derived value kept in step with m_eCommandDataType; File has no DataType of its own and
		/// maps to Paste.
		/// </summary>
		private EnumDataType m_eDataType;
		private EnumCommandDataType m_eCommandDataType;
		private string m_sPasteCommand;
		private EnumVariableReference m_eVariableReference;
		private VariableNumber m_oVariableNumber;
		private string m_sVariablePrefix;
		private string m_sVariableSuffix;
		private string m_sFileName;
		/// <summary>
		/// Raw bytes of an embedded file; null means no file, and Clone and GetFileDataBase64String
		/// both handle that case.
		/// </summary>
		private Byte[] m_oFileData;
		private bool m_bIsDesignArea;
		private EnumSendTiming m_eSendTiming;
		#endregion

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Command()
			: base(EnumObjectType.Command)
		{
			// Both constructors let the base record the object type, then share the same field
			// initialization.
			Constructor();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="sName">名前</param>
		public Command(string sName)
			: base(EnumObjectType.Command, sName)
		{
			Constructor();
		}

		/// <summary>
		/// コンストラクタ共通処理
		/// </summary>
		private void Constructor()
		{
			m_eDataType = EnumDataType.Paste;
			m_eCommandDataType = EnumCommandDataType.Paste;
			m_sPasteCommand = string.Empty;

			// 可変情報用
			m_eVariableReference = EnumVariableReference.Local;
			m_oVariableNumber = new VariableNumber();
			m_sVariablePrefix = string.Empty;
			m_sVariableSuffix = string.Empty;

            // データファイル用
			m_sFileName = string.Empty;
			m_oFileData = null;

			// PlaceOnSheet is set from this false flag, so a new command is not placed on the
			// sheet until IsDesignArea is turned on.
			m_bIsDesignArea = false;
			// 送信のタイミング
			m_eSendTiming = EnumSendTiming.Data;
			// 初期サイズの設定
			base.AreaShapeWidth = Command.Const.Width.Default;
			// The base setters are used because this class's own size overrides ignore the
			// assigned value.
			base.AreaShapeHeight = Command.Const.Height.Default;
			// シートに貼り付ける
			this.PlaceOnSheet = m_bIsDesignArea;
		}
		#endregion

		#region 製版設定
		/// <summary>
		/// 製版可能かどうかを取得する
		/// </summary>
		[XmlIgnore]
		public override bool IsVisibleHistorySaveSetting
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// 製版設定から、移動可能かどうかを取得する
		/// </summary>
		[XmlIgnore]
		public override bool CanEditPos
		{
			get
			{
				// Position can be edited only for commands placed as a design area.
				if (this.m_bIsDesignArea == true)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		#endregion

		#region 参照情報
		/// <summary>
		/// データの参照情報を取得する
		/// </summary>
		[XmlIgnore]
		public override EnumDataReferenceType DataReferenceType
		{
			get
			{
				// Only variable data has a reference type. A non-Local reference takes the global
				// branch, and an invalid number gives the InValid variant; for example, Variable
				// with Global and a valid number gives Global, while with an invalid number it
				// gives GlobalInValid.
				if (this.IsDataVariable == true)
				{
					if (this.VariableReference == EnumVariableReference.Local)
					{
						if (this.VariableNumber.IsValid == true)
						{
							return EnumDataReferenceType.Local;
						}
						else
						{
							// ローカル不正
							return EnumDataReferenceType.LocalInValid;
						}
					}
					else
					{
						if (this.VariableNumber.IsValid == true)
						{
							return EnumDataReferenceType.Global;
						}
						else
						{
							// グローバル不正
							return EnumDataReferenceType.GlobalInValid;
						}
					}
				}
				return EnumDataReferenceType.Other;
			}
		}

		/// <summary>
		/// グローバル変数を参照しているか
		/// </summary>
		[XmlIgnore]
		public override bool HasGlobalDataReference
		{
			get
			{
				// An invalid global number does not count here, because only the exact Global
				// result qualifies; the base can still report a reference of its own.
				if (this.DataReferenceType == EnumDataReferenceType.Global || base.HasGlobalDataReference == true)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// グローバル情報を参照しているか
		/// </summary>
		[XmlIgnore]
		public override bool HasGlobalInfoReference
		{
			get
			{
				// Uses the same rule as HasGlobalDataReference, but combines it with the base's
				// info-reference result.
				if (this.DataReferenceType == EnumDataReferenceType.Global || base.HasGlobalInfoReference == true)
				{
					return true;
				}
				return false;
			}
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// データの型
		/// </summary>
		public EnumDataType DataType
		{
			get { return m_eDataType; }
			set
			{
				if (value != m_eDataType)
				{
					m_eDataType = value;
					this.NotifyPropertyChanged("DataType");
				}
			}
		}

		/// <summary>
		/// データの型
		/// </summary>
		public EnumCommandDataType CommandDataType
		{
			get { return m_eCommandDataType; }
			set
			{
				if (value != m_eCommandDataType)
				{
					m_eCommandDataType = value;
					// Notification order matters for listeners: CommandDataType is announced
					// first, then DataType is rewritten from it and announces its own change if it
					// differs.
					this.NotifyPropertyChanged("CommandDataType");
					// BackwardComatibleのため、DataTypeの再定義を追加
					this.SetDataTypeForwardCompatible();
				}
			}
		}

		/// <summary>
		/// データが貼り付けであるか
		/// </summary>
		[XmlIgnore]
		public bool IsDataPaste
		{
			get { return (this.CommandDataType == EnumCommandDataType.Paste); }
		}

		/// <summary>
		/// データが可変情報であるか
		/// </summary>
		[XmlIgnore]
		public bool IsDataVariable
		{
			get { return (this.CommandDataType == EnumCommandDataType.Variable); }
		}

		/// <summary>
		/// データがデータファイルであるか
		/// </summary>
		[XmlIgnore]
		public bool IsDataFile
		{
			get { return (this.CommandDataType == EnumCommandDataType.File); }
		}

		/// <summary>
		/// 貼り付けコマンド
		/// </summary>
		public string PasteCommand
		{
			get { return m_sPasteCommand; }
			set { if (value != m_sPasteCommand) { m_sPasteCommand = value; this.NotifyPropertyChanged("PasteCommand"); } }
		}

		/// <summary>
		/// 可変参照情報
		/// </summary>
		public EnumVariableReference VariableReference
		{
			get { return m_eVariableReference; }
			set
			{
				if (value != m_eVariableReference)
				{
					m_eVariableReference = value;
					this.NotifyPropertyChanged("VariableReference");
				}
			}
		}

		/// <summary>
		/// 可変番号
		/// </summary>
		public VariableNumber VariableNumber
		{
			get { return m_oVariableNumber; }
			// VariableName is notified as well, because it is shown from the number.
			set { if (value != m_oVariableNumber) { m_oVariableNumber = value; this.NotifyPropertyChanged("VariableNumber"); this.NotifyPropertyChanged("VariableName"); } }
		}

		/// <summary>
		/// 可変付き文字列があるか
		/// </summary>
		[XmlIgnore]
		public bool HasVariableWithText
		{
			// True only for variable data whose prefix or suffix is non-empty according to
			// LibString.IsEmpty; paste and file data never qualify.
			get { return (this.IsDataVariable == true && (LibString.IsEmpty(this.VariablePrefix) == false || LibString.IsEmpty(this.VariableSuffix) == false)); }
		}

		/// <summary>
		/// 可変（前）文字列
		/// </summary>
		public string VariablePrefix
		{
			get { return m_sVariablePrefix; }
			set { if (value != m_sVariablePrefix) { m_sVariablePrefix = value; this.NotifyPropertyChanged("VariablePrefix"); } }
		}

		/// <summary>
		/// 可変（後）文字列
		/// </summary>
		public string VariableSuffix
		{
			get { return m_sVariableSuffix; }
			set { if (value != m_sVariableSuffix) { m_sVariableSuffix = value; this.NotifyPropertyChanged("VariableSuffix"); } }
		}

		/// <summary>
		/// ファイル名
		/// </summary>
		public string FileName
		{
			get { return m_sFileName; }
			set { if (value != m_sFileName) { m_sFileName = value; this.NotifyPropertyChanged("FileName"); } }
		}

		/// <summary>
		/// Fileデータ
		/// </summary>
		public Byte[] FileData
		{
			get { return m_oFileData; }
			set { if (value != m_oFileData) { m_oFileData = value; this.NotifyPropertyChanged("FileData"); } }
		}

		/// <summary>
		/// エスケープ展開するFormatか
		/// </summary>
		[XmlIgnore]
		public bool IsEscapeDataFormat
		{
			// Everything except file data goes through escape expansion; GetPrintHistoryValue
			// relies on this to choose between escape decoding and Base64.
			get { return (this.IsDataFile == false); }
		}

		/// <summary>
		/// ラインファイルにデザイン領域として配置するかを取得します。
		/// </summary>
		public bool IsDesignArea
		{
			get
			{
				return m_bIsDesignArea;
			}
			set
			{
				if (value != m_bIsDesignArea)
				{
					// 貼付け判定を変更する
					this.PlaceOnSheet = value;
					m_bIsDesignArea = value;
					this.NotifyPropertyChanged("IsDesignArea");
				}
			}
		}

		/// <summary>
		/// IsDesignArea：データ送信のタイミング
		/// </summary>
		public EnumSendTiming SendTiming
		{
			get { return m_eSendTiming; }
			set
			{
				if (value != m_eSendTiming)
				{
					m_eSendTiming = value;
					this.NotifyPropertyChanged("SendTiming");
				}
			}
		}
		#endregion

		#region 製版設定
		/// <summary>
		/// 設定ウィンドウにて：詳細設定モードが有効（True）か
		/// </summary>
		[XmlIgnore]
		public override bool CanCompactSetting
		{
			// Both the compact and the basic setting modes are turned off for commands.
			get { return (false); }
		}

		/// <summary>
		/// 設定ウィンドウにて：基本設定モードが有効（True）か
		/// </summary>
		[XmlIgnore]
		public override bool CanBasicSetting
		{
			get { return (false); }
		}
		#endregion

		#region 外形サイズ
		/// <summary>
		/// 指定領域の幅
		/// </summary>
		[XmlIgnore]
		public override int AreaShapeWidth
		{
			get { return base.AreaShapeWidth; }
			set
			{
				// The assigned value is discarded and the current base size is applied again, so
				// assigning through this property leaves the size unchanged.
				this.FitToAreaShapeSize(base.AreaShapeWidth, base.AreaShapeHeight);
			}
		}

		/// <summary>
		/// 指定領域の高さ
		/// </summary>
		[XmlIgnore]
		public override int AreaShapeHeight
		{
			get { return base.AreaShapeHeight; }
			set
			{
				this.FitToAreaShapeSize(base.AreaShapeWidth, base.AreaShapeHeight);
			}
		}

		/// <summary>
		/// 指定領域のサイズ
		/// </summary>
		[XmlIgnore]
		public override IntSize AreaShapeSize
		{
			get { return base.AreaShapeSize; }
			set
			{
				this.FitToAreaShapeSize(base.AreaShapeWidth, base.AreaShapeHeight);
			}
		}
		#endregion

		#region オーバーレイ領域対応可能か
		/// <summary>
		/// オーバーレイ領域対応可能か
		/// </summary>
		[XmlIgnore]
		public override bool CanFormOverLay
		{
			get { return (false); }
		}
		#endregion

		#region メソッド
		/// <summary>
		/// Clone
		/// </summary>
		/// <returns>クローンオブジェクト</returns>
		public override object Clone()
		{
			// The base clone carries the DesignObject state; the members below copy the command's
			// own settings onto it.
			Command cloneCommand = (Command)base.Clone();

			// コマンド
			cloneCommand.DataType = this.DataType;
			// If this differs from the clone's current value, the setter also rewrites DataType
			// from it, overriding the line above.
			cloneCommand.CommandDataType = this.CommandDataType;
			cloneCommand.PasteCommand = this.PasteCommand;

			// 可変
			cloneCommand.VariableReference = this.VariableReference;
			// Assigned to the field directly, so no notification is raised; the clone gets its own
			// VariableNumber instance.
			if (this.VariableNumber != null) cloneCommand.m_oVariableNumber = this.VariableNumber.Clone() as VariableNumber; else cloneCommand.m_oVariableNumber = null;
			cloneCommand.VariablePrefix = this.VariablePrefix;
			cloneCommand.VariableSuffix = this.VariableSuffix;
            cloneCommand.FileName = this.FileName;
			// The byte array is copied, so the clone and the source never share one file buffer.
			if (this.FileData != null) cloneCommand.FileData = this.FileData.Clone() as Byte[]; else cloneCommand.FileData = null;

			// Through the setter, so the clone's PlaceOnSheet follows whenever the flag differs.
			cloneCommand.IsDesignArea = this.IsDesignArea;
			// 送信のタイミング
			cloneCommand.SendTiming = this.SendTiming;

			return cloneCommand;
		}

		/// <summary>
		/// データパスの変更
		/// </summary>
		/// <param name="ePathType">ファイルパスの変更区分</param>
		/// <param name="sPreviousFolder">変更前フォルダ</param>
		/// <param name="sAfterFolder">変更後フォルダ</param>
		public override void UpdatePathSetting(EnumPathType ePathType, string sPreviousFolder, string sAfterFolder)
		{
			// The base paths are updated first; then the file path is rewritten from the old
			// folder to the new one by ExchangePath.
			base.UpdatePathSetting(ePathType, sPreviousFolder, sAfterFolder);
			
			// パスの変更
			// ファイル
			this.FileName = TELRIVIA.MLV5.Common.File.Library.ExchangePath(ePathType, this.FileName, sPreviousFolder, sAfterFolder);
		}

		/// <summary>
		/// ローカル変数からグローバル変数へ切り替える
		/// </summary>
		/// <param name="oGlobalVariableNumber">対象のグローバル変数番号</param>
		/// <param name="oLocalVariableNumber">対象のローカル変数番号</param>
		public override void ImportVariable(VariableNumber oGlobalVariableNumber, VariableNumber oLocalVariableNumber)
		{
			base.ImportVariable(oGlobalVariableNumber, oLocalVariableNumber);
			// 自分のオブジェクトの切り替えを行う
			if (this.VariableReference == EnumVariableReference.Global)
			{
				// Only a global reference equal to the given global number is switched; local
				// references and other numbers are left alone.
				if (this.VariableNumber.Equals(oGlobalVariableNumber) == true)
				{
					// グローバル変数参照かつ同じ場合
					// ローカル変数に変更する
					this.VariableReference = EnumVariableReference.Local;
					// The local number is cloned, so this command does not share the caller's
					// instance.
					this.VariableNumber = oLocalVariableNumber.Clone() as VariableNumber;
				}
			}
		}

		/// <summary>
		/// グローバル変数からローカル変数へ切り替える
		/// </summary>
		/// <param name="oLocalVariableNumber">対象のローカル変数番号</param>
		/// <param name="oGlobalVariableNumber">対象のグローバル変数番号</param>
		public override void ExportVariable(VariableNumber oLocalVariableNumber, VariableNumber oGlobalVariableNumber)
		{
			base.ExportVariable(oLocalVariableNumber, oGlobalVariableNumber);
			// 自分のオブジェクトの切り替えを行う
			if (this.VariableReference == EnumVariableReference.Local)
			{
				if (this.VariableNumber.Equals(oLocalVariableNumber) == true)
				{
					// ローカル変数参照かつ同じ場合
					// グローバル変数に変更する
					this.VariableReference = EnumVariableReference.Global;
					// Unlike ImportVariable, the given global number is stored as is, without
					// cloning.
					this.VariableNumber = oGlobalVariableNumber;
				}
			}
		}

		/// <summary>
		/// グローバル変数を取得する
		/// </summary>
		/// <returns>グローバル変数番号Arr</returns>
		public override List<TELRIVIA.MLV5.Common.Variable.Data.VariableNumber> GetGlobalVariableNumbers()
		{
			// Starts from the base list and adds this command's number only for variable data with
			// a global reference whose number is non-null and valid.
			List<VariableNumber> oGlobalVariableNumbers = base.GetGlobalVariableNumbers();

			if (this.IsDataVariable == true)
			{
				if (this.VariableReference == EnumVariableReference.Global)
				{
					if (this.VariableNumber != null && this.VariableNumber.IsValid == true)
                    {
                        oGlobalVariableNumbers.Add(this.VariableNumber);
                    }
				}
			}

			return oGlobalVariableNumbers;
		}

		/// <summary>
		/// ローカル変数を取得する
		/// </summary>
		/// <returns>ローカル変数番号Arr</returns>
		public override List<TELRIVIA.MLV5.Common.Variable.Data.VariableNumber> GetLocalVariableNumbers()
		{
			// Mirrors GetGlobalVariableNumbers for local references.
			List<VariableNumber> oLocalVariableNumbers = base.GetLocalVariableNumbers();

			if (this.IsDataVariable == true)
			{
				if (this.VariableReference == EnumVariableReference.Local)
				{
					if (this.VariableNumber != null && this.VariableNumber.IsValid == true)
					{
						oLocalVariableNumbers.Add(this.VariableNumber);
					}
				}
			}

			return oLocalVariableNumbers;
		}

        public override bool GetVariableWithText(out string sVariablePrefix, out string sVariableSuffix)
		{
			// The base sets the out values first; they are replaced only when this command has
			// prefix or suffix text, and otherwise the base values remain while the result is
			// false regardless of what the base returned.
			base.GetVariableWithText(out sVariablePrefix, out sVariableSuffix);

			if (this.HasVariableWithText == true)
			{
				sVariablePrefix = this.VariablePrefix;
				sVariableSuffix = this.VariableSuffix;
				return true;
			}
			return false;
		}

		/// <summary>
		/// 変数拡張情報が変更されたときに呼び出され、画面に表示するプロパティの更新通知をする
		/// </summary>
		public override void VariableChanged()
		{
			// DataString is refreshed along with the variable properties, because it is shown from
			// the variable.
			base.VariableChanged();
			this.NotifyPropertyChanged("VariableNumber");
			this.NotifyPropertyChanged("VariableName");
			this.NotifyPropertyChanged("VariableReference");
			this.NotifyPropertyChanged("DataString");
		}

		/// <summary>
		/// 初期化情報設定
		/// </summary>
		/// <param name="sName">名前</param>
		/// <param name="oRect">外形サイズ</param>
		public void SetInitialParameter(string sName, IntRect oRect, EnumRotation eRotation)
		{
			// 名前
			this.Name = sName;
			// 外形サイズ
			IntPoint oLocation = oRect.Location;

			// 使用サイズ
			IntSize oSize = new IntSize();
			// The size is always the 128 by 64 default; only the location of oRect is used.
			oSize.Width = Const.Width.Default;
			oSize.Height = Const.Height.Default;

			// 回転
			EnumRotation eActRotate = eRotation;
			// The location is moved so that the default box sits on the other side of the given
			// point for the rotation; for example, with Rotation180 the point (500,300) becomes
			// (372,236).
			switch (eActRotate)
			{
				case EnumRotation.Rotation270:
					oLocation.X = (oRect.Location.X - oSize.Width);
					break;
				case EnumRotation.Rotation0:
					// 指定位置にそのまま配置
					break;
				case EnumRotation.Rotation90:
					oLocation.Y = (oRect.Location.Y - oSize.Height);
					break;
				case EnumRotation.Rotation180:
					oLocation.X = (oRect.Location.X - oSize.Width);
					oLocation.Y = (oRect.Location.Y - oSize.Height);
					break;
				default:
					// Nothing
					break;
			}

			// The rectangle is set before the rotation.
			this.AreaShapeRect = new IntRect(oLocation, oSize);
			this.Rotation = eRotation;
		}

		/// <summary>
		/// FileDataをBase64文字に変換
		/// </summary>
		/// <returns>変換した文字列</returns>
		public string GetFileDataBase64String()
		{
			// Without file data the result is an empty string rather than an exception.
			if (this.FileData == null) return string.Empty;
			return (Convert.ToBase64String(this.FileData));
		}
		#endregion

		#region BackwardCompatible
		/// <summary>
		/// 互換性のための処理CommandDataType変更
		/// 設定→印字の最新モデル(LT6x0以降)で作ったライブラリ(日本語CS5.9PRO1リリース版かつ3716Mで作成したライブラリ)を、5.9PRO1以前のCSで読み込んだとき、再設定されるDataTypeをCommandDataTypeに反映する。
		/// </summary>
		public void SetCommandDataTypeBackwardComatible()
		{
			// Paste and Variable are derived again from DataType: Variable stays Variable and any
			// other DataType gives Paste. File is left as is. The setter then writes DataType back
			// in step.
			switch(this.CommandDataType)
			{
				case EnumCommandDataType.Paste:
				case EnumCommandDataType.Variable:
					this.CommandDataType = this.DataType == EnumDataType.Variable
						? EnumCommandDataType.Variable
						: EnumCommandDataType.Paste;
					break;
				default:
                    // Fileは既に{Foward:Data,Backward:Paste}だったので置換不要
					break;
			}
		}
		#endregion

		#region 印刷データ用
        public string GetPrintHistoryValue(string value, MLEncoding mlEncoding)
        {
            byte[] byte_Data;
            // Escaped formats are turned into bytes by CommandBuilder; file data is expected as
            // Base64, and Convert.FromBase64String throws FormatException on malformed input.
            if (IsEscapeDataFormat == true)
            {
                byte_Data = TELRIVIA.MLV5.Common.Print.CommandBuilder.GetByteData(value, mlEncoding.Encoding, false);
            }
            else
            {
                byte_Data = Convert.FromBase64String(value);
            }
            // Both paths are decoded to text with the same encoding that was used to build the
            // bytes.
            string sEncoding = mlEncoding.Encoding.GetString(byte_Data);

            return sEncoding;
        }
        #endregion

		#region 汎用処理
		/// <summary>
		/// 外形サイズ変更処理
		/// </summary>
		/// <param name="nNewWidth">変更後の幅</param>
		/// <param name="nNewHeight">変更後の高さ</param>
		private void FitToAreaShapeSize(int nNewWidth, int nNewHeight)
		{
			// Base
			base.AreaShapeWidth = nNewWidth;
			// Written straight to the base members, so the discarding overrides in this class are
			// bypassed.
			base.AreaShapeHeight = nNewHeight;
		}

		/// <summary>
		/// 互換性のため、データファイル対応前(<=Rev 1.4.8107.3 TELRIVIA Version=3.15.1.7)印字仕様のLMLを貼付に対応処理
		/// </summary>
		private void SetDataTypeForwardCompatible()
		{
			// Starts from Paste, so any value not listed below also ends up as Paste.
			EnumDataType eDataType = EnumDataType.Paste;
			switch(this.CommandDataType)
			{
				case EnumCommandDataType.Paste:
					eDataType = EnumDataType.Paste;
					break;
				case EnumCommandDataType.Variable:
					eDataType = EnumDataType.Variable;
					break;
				// File maps to Paste, which is how file data is stored for the older DataType.
				case EnumCommandDataType.File:
					// No Problem
					eDataType = EnumDataType.Paste;
					break;
				default:
					// Not supported
					eDataType = EnumDataType.Paste;
					break;
			}
			// The DataType setter notifies only when the derived value actually changes.
			this.DataType = eDataType;
		}
		#endregion
	}
}
