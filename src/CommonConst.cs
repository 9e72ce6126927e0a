/*
 * Gathers constants shared by the applications: relative folder names, file names and file-name
 * patterns for settings, shared documents, trial files, history logs and local data, plus integer
 * result codes for a conversion run. Every value is a const with no drive or root, and several
 * groups repeat the same relative folder string. Each history log has a retention name format,
 * whose {0:yyyyMMdd} slot turns a DateTime into eight digits, and a pattern of eight ? wildcards
 * that matches those names. The result codes use 0 to 3 for outcomes, 10 to 14 for errors, and -1
 * for Fail.
 */
using System.Resources;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace TELRIVIA.MLV5
{
	#region namespace宣言  //====================================
	#endregion //namespace宣言  ---------------------------------

	///	<summary>
	///	MLDesign共通リソースクラス
	/// </summary>
	public sealed class CommonConst
	{
		//// アプリケーションフォルダ下のファイルパスを指定した定数定義
		public struct FilePath
		{
			/// <summary>
			/// The nested structs here and below only group const fields and have no instance
			/// members, so none of them is ever created. A const value is fixed into each assembly
			/// that reads it when that assembly is built, so changing one here requires rebuilding
			/// every assembly that uses it. This group's one file uses the .bin extension, while
			/// the local-data settings files in this class use .xml.
			/// </summary>
			public struct ApplicationFolder
			{
				/// <summary>
				/// A single path segment with no separator at either end. The path constant below
				/// repeats the same literal instead of using this one, so renaming the folder means
				/// editing both lines.
				/// </summary>
				public const string CommonSettingsFolder = @"CommonSettings";
				/// <summary>
				/// The two literals are joined at build time into one relative path,
				/// CommonSettings\CommonSettings.bin, with a backslash separator and no root. It
				/// resolves against whatever folder it is combined with, or against the current
				/// directory when used alone.
				/// </summary>
				public const string CommonSettingsFilePath = @"CommonSettings" + @"\CommonSettings.bin";
			}

			/// <summary>CommonDataフォルダのパスを指定した定数定義</summary>
			public struct CommonData
			{
				/// <summary>CommonDataフォルダ</summary>
				public const string Folder = @"TELRIVIA\MLV5";
				/// <summary>メンテナンス設定ファイル</summary>
				public const string MaintenanceSettings = "MaintenanceSettings.xml";
				/// <summary>ライセンス認証キャッシュファイル</summary>
				public const string LicenseActivationCache = "LicenseActivationCache.xml";
			}

			/// <summary>CommonDocumentsフォルダのパスを指定した定数定義</summary>
			public struct CommonDocuments
			{
				/// <summary>CommonDocumentsフォルダ</summary>
				public const string Folder = @"TELRIVIA\MLV5";


				/// <summary>
				/// Each path is CommonDocuments.Folder, a backslash and a file name, joined at
				/// build time, so changing Folder moves every trial path with it. The first six
				/// names use extensions ending in x. The V4_ group repeats five of the same base
				/// names with the extension minus that trailing x, and HeadTail has no V4_ entry.
				/// All eleven paths stay relative, with the folder string as their first segment.
				/// </summary>
				public struct TrialFile
				{
					/// <summary>レイアウト体験版ファイルのパス</summary>
					public const string Layout = CommonDocuments.Folder + @"\Layout.mllayx";
					/// <summary>ヘッドテール体験版ファイルのパス</summary>
					public const string HeadTail = CommonDocuments.Folder + @"\HeadTail.mlhtlx";
					/// <summary>グローバル体験版ファイルのパス</summary>
					public const string Global = CommonDocuments.Folder + @"\Global.mlglex";
					/// <summary>グローバルテーブル表体験版ファイルのパス</summary>
					public const string GlobalTable = CommonDocuments.Folder + @"\Table.mltblx";
					/// <summary>グローバルチェックテーブル表体験版ファイルのパス</summary>
					public const string GlobalCheckTable = CommonDocuments.Folder + @"\Check.mlchkx";
					/// <summary>ソート体験版ファイルのパス</summary>
					public const string Sort = CommonDocuments.Folder + @"\Sort.mldenx";

					/// <summary>レイアウト体験版ファイルのパス</summary>
					public const string V4_Layout = CommonDocuments.Folder + @"\Layout.mllay";
					/// <summary>グローバル体験版ファイルのパス</summary>
					public const string V4_Global = CommonDocuments.Folder + @"\Global.mlgle";
					/// <summary>グローバルテーブル表体験版ファイルのパス</summary>
					public const string V4_GlobalTable = CommonDocuments.Folder + @"\Table.mltbl";
					/// <summary>グローバルチェックテーブル表体験版ファイルのパス</summary>
					public const string V4_GlobalCheckTable = CommonDocuments.Folder + @"\Check.mlchk";
					/// <summary>ソート体験版ファイルのパス</summary>
					public const string V4_Sort = CommonDocuments.Folder + @"\Sort.mlden";
				}
			}

			/// <summary>ProgramFilesフォルダのパスを指定した定数定義</summary>
			public struct ProgramFiles
			{
				/// <summary>ProgramFilesフォルダ</summary>
				public const string Folder = @"TELRIVIA\MLV5";
			}

			/// <summary>履歴ファイルのパスを指定した定数定義</summary>
			public struct History
			{
				/// <summary>Document\TELRIVIA\MLVx\HisroryFilesフォルダ</summary>
				public const string Folder = @"TELRIVIA\MLV5\HistoryFiles";
				/// <summary>レイアウト履歴ファイル</summary>
				public const string Layout = "LayoutHistory.txt";
				/// <summary>レイアウト退避履歴ファイル名フォーマット</summary>
				public const string LayoutRetentionNameFormat = @"LayoutHistory_{0:yyyyMMdd}.txt";
				/// <summary>レイアウト退避履歴ファイル名パターン</summary>
				public const string LayoutRetentionNamePattern = @"LayoutHistory_????????.txt";
				/// <summary>ソート履歴ファイル</summary>
				public const string Sort = "SortHistory.txt";
				/// <summary>ソート退避履歴ファイル名フォーマット</summary>
				public const string SortRetentionNameFormat = @"SortHistory_{0:yyyyMMdd}.txt";
				/// <summary>ソート退避履歴ファイル名パターン</summary>
				public const string SortRetentionNamePattern = @"SortHistory_????????.txt";
				/// <summary>シーケンス履歴ファイル</summary>
				public const string Sequence = "SequenceHistory.txt";
				/// <summary>シーケンス退避履歴ファイル名フォーマット</summary>
				public const string SequenceRetentionNameFormat = @"SequenceHistory_{0:yyyyMMdd}.txt";
				/// <summary>シーケンス退避履歴ファイル名パターン</summary>
				public const string SequenceRetentionNamePattern = @"SequenceHistory_????????.txt";
			}

			/// <summary>LocalDataフォルダのパスを指定した定数定義</summary>
			public struct LocalData
			{
				/// <summary>LocalDataフォルダ</summary>
				public const string FolderName = @"TELRIVIA\MLV5";
				/// <summary>Tempフォルダ</summary>
				public const string TempFolderName = "Temp";
				/// <summary>初商GS1アプリケーション識別子設定ファイル</summary>
				public const string EanUccSettingFileName = "EanUccSetting.xml";
				/// <summary>ユーザプロファイルファイル</summary>
				public const string UserProfileSettingsFileName = "UserProfileSettings.xml";

				/// <summary>Option設定ファイルのパスを指定した定数定義</summary>
				public struct MLConvert
				{
					/// <summary>Option設定ファイル</summary>
					public const string OptionFileName = "MLConvert.Option.xml";
					/// <summary>初期フォルダ設定ファイル</summary>
					public const string InitialFolderFileName = "MLConvert.InitialFolder.xml";
					/// <summary>各ダイアログの前回サイズ・位置設定ファイル</summary>
					public const string DialogSettingsFileName = "MLConvert.DialogSettings.xml";
				}
				/// <summary>Option設定ファイルのパスを指定した定数定義</summary>
				public struct MLDesign
				{
					/// <summary>Option設定ファイル</summary>
					public const string OptionFileName = "MLDesign.Option.xml";
					/// <summary>アプリケーション履歴ファイル</summary>
					public const string RecentFileName = "MLDesign.RecentFiles.xml";
					/// <summary>初期フォルダ設定ファイル</summary>
					public const string InitialFolderFileName = "MLDesign.InitialFolder.xml";
					/// <summary>アプリケーション設定ファイル</summary>
					public const string ApplicationSettingsFileName = "MLDesign.AplicationSettings.xml";

					/// <summary>レイアウト初期ウィンドウレイアウト設定ファイル</summary>
					public const string WindowLayout = "MLDesign.Window.Layout.xml";
					/// <summary>ヘッドテール初期ウィンドウレイアウト設定ファイル</summary>
					public const string WindowHeadTail = "MLDesign.Window.HeadTail.xml";
					/// <summary>グローバル情報初期ウィンドウレイアウト設定ファイル</summary>
					public const string WindowGlobalInfo = "MLDesign.Window.GlobalInfo.xml";
					/// <summary>グローバルテーブル表初期ウィンドウレイアウト設定ファイル</summary>
					public const string WindowGlobalTable = "MLDesign.Window.GlobalTable.xml";
					/// <summary>グローバルチェックテーブル表初期ウィンドウレイアウト設定ファイル</summary>
					public const string WindowGlobalCheckTable = "MLDesign.Window.GlobalCheckTable.xml";
					/// <summary>上位互換印刷設定ファイルの初期設定</summary>
					public const string ProCompatibleSettingsFileName = "MLDesign.ProCompatibleSettings.xml";
				}
				/// <summary>Option設定ファイルのパスを指定した定数定義</summary>
				public struct MLMaintenance
				{
					/// <summary>初期フォルダ設定ファイル</summary>
					public const string InitialFolderFileName = "MLMaintenance.InitialFolder.xml";
				}
				/// <summary>Option設定ファイルのパスを指定した定数定義</summary>
				public struct MLPresetMaintenanceManager
				{
					/// <summary>Option設定ファイル</summary>
					public const string OptionFileName = "MLPresetMaintenance.Option.xml";
					/// <summary>アプリケーション履歴ファイル</summary>
					public const string RecentFileName = "MLPresetMaintenance.RecentFiles.xml";
					/// <summary>初期フォルダ設定ファイル</summary>
					public const string InitialFolderFileName = "MLPresetMaintenance.InitialFolder.xml";
					/// <summary>アプリケーション設定ファイル</summary>
					public const string ApplicationSettingsFileName = "MLPresetMaintenance.AplicationSettings.xml";
					/// <summary>初期ウィンドウレイアウト設定ファイル</summary>
					public const string Window = "MLPresetMaintenance.Window.xml";
				}
				/// <summary>Option設定ファイルのパスを指定した定数定義</summary>
				public struct MLPresetPrintManager
				{
					/// <summary>Option設定ファイル</summary>
					public const string OptionFileName = "MLPresetPrint.Option.xml";
					/// <summary>アプリケーション履歴ファイル</summary>
					public const string RecentFileName = "MLPresetPrint.RecentFiles.xml";
					/// <summary>初期フォルダ設定ファイル</summary>
					public const string InitialFolderFileName = "MLPresetPrint.InitialFolder.xml";
					/// <summary>アプリケーション設定ファイル</summary>
					public const string ApplicationSettingsFileName = "MLPresetPrint.AplicationSettings.xml";
					/// <summary>初期ウィンドウレイアウト設定ファイル</summary>
					public const string Window = "MLPresetPrint.Window.xml";
					/// <summary>印刷設定ファイル</summary>
					public const string WindowSettingsFileName = "MLPresetPrint.WindowSettings.xml";
				}
				/// <summary>Option設定ファイルのパスを指定した定数定義</summary>
				public struct MLPrintManager
				{
					/// <summary>Option設定ファイル</summary>
					public const string OptionFileName = "MLPrint.Option.xml";
					/// <summary>アプリケーション履歴ファイル</summary>
					public const string RecentFileName = "MLPrint.RecentFiles.xml";
					/// <summary>初期フォルダ設定ファイル</summary>
					public const string InitialFolderFileName = "MLPrint.InitialFolder.xml";
					/// <summary>アプリケーション設定ファイル</summary>
					public const string ApplicationSettingsFileName = "MLPrint.AplicationSettings.xml";
					/// <summary>レイアウト初期ウィンドウレイアウト設定ファイル</summary>
					public const string WindowLayout = "MLPrint.Window.Layout.xml";
					/// <summary>ソート初期ウィンドウレイアウト設定ファイル</summary>
					public const string WindowSort = "MLPrint.Window.Sort.xml";
					/// <summary>印刷設定ファイル</summary>
					public const string WindowSettingsFileName = "MLPrint.WindowSettings.xml";
				}
				/// <summary>Option設定ファイルのパスを指定した定数定義</summary>
				public struct MLSort
				{
					/// <summary>Option設定ファイル</summary>
					public const string OptionFileName = "MLSort.Option.xml";
					/// <summary>アプリケーション履歴ファイル</summary>
					public const string RecentFileName = "MLSort.RecentFiles.xml";
					/// <summary>初期フォルダ設定ファイル</summary>
					public const string InitialFolderFileName = "MLSort.InitialFolder.xml";
					/// <summary>アプリケーション設定ファイル</summary>
					public const string ApplicationSettingsFileName = "MLSort.AplicationSettings.xml";
					/// <summary>ソート初期ウィンドウレイアウト設定ファイル</summary>
					public const string WindowSort = "MLSort.Window.Sort.xml";
				}
				/// <summary>Option設定ファイルのパスを指定した定数定義</summary>
				public struct PrinterConvert
				{
					/// <summary>Option設定ファイル</summary>
					public const string OptionFileName = "PrinterConvert.Option.xml";
					/// <summary>初期フォルダ設定ファイル</summary>
					public const string InitialFolderFileName = "PrinterConvert.InitialFolder.xml";
				}
			}
		}

		/// <summary>MLConvert結果を指定した定数定義</summary>
		public struct MLConvertResult
		{
			/// <summary>Office系ファイルからのMLコンバートに成功した場合の値です。</summary>
			public const int Success = 0;
			/// <summary>Office系ファイルからのMLコンバートに一部の項目で失敗した場合の値です。</summary>
			public const int Warning = 1;
			/// <summary>Office系ファイルからのMLコンバートに失敗した場合の値です。</summary>
			public const int ConvertError = 2;
			/// <summary>Office系ファイルからのMLコンバート実行時にユーザがキャンセルした場合の値です。</summary>
			public const int UserCancel = 3;
			/// <summary>ファイルロードエラー</summary>
			public const int ErrorLoadFile = 10;
			/// <summary>ファイル形式エラー</summary>
			public const int ErrorFileType = 11;
			/// <summary>起動エラー</summary>
			public const int ErrorStartup = 12;
			/// <summary>オプションエラー</summary>
			public const int OptionError = 13;
			/// <summary>ユーザ消費税エラー</summary>
			public const int UserTaxRateError = 14;
			/// <summary>Office系ファイルからのMLコンバートに大幅に失敗した場合の値です。</summary>
			public const int Fail = -1;
		}
	}
}
