namespace TELRIVIA.MLV5.Common.File
{
	/// <summary>
	/// シリアライズ形式
	/// </summary>
	public enum FileFormat
	{
		/// <summary>XML</summary>
		Xml,

		/// <summary>バイナリ</summary>
		Binary,
	}

	/// <summary>
	/// MLフォーマットファイルのオープンモード
	/// </summary>
	public enum EnumOpenMode
	{
		/// <summary>編集(読み書き、他者は読み取りのみ)</summary>
		Edit,

		/// <summary>参照(読み取りのみ)</summary>
		Refer,
	}

	/// <summary>
	/// パスの種類
	/// </summary>
	public enum EnumPathType
	{
		/// <summary>絶対パス</summary>
		Absolute,

		/// <summary>相対パス</summary>
		Relative,
	}

	/// <summary>
	/// 保存結果
	/// </summary>
	public enum EnumSaveResult
	{
		/// <summary>成功</summary>
		OK,

		/// <summary>作業用ファイルへの保存エラー</summary>
		SaveError,

		/// <summary>作業用ファイルのオープンエラー</summary>
		OpenError,

		/// <summary>元のファイルへのコピーエラー</summary>
		CopyError,
	}

	/// <summary>
	/// ファイルダイアログの種類
	/// </summary>
	public enum EnumFileDialogType
	{
		/// <summary>開く</summary>
		Open,

		/// <summary>保存</summary>
		Save,
	}
}
