using System;

namespace TELRIVIA.MLV5.Common.Printer
{
	/// <summary>
	/// プリンタ情報を利用するコンポーネントの種類
	/// </summary>
	public enum EnumComponentType
	{
		/// <summary>MLWatch(プリンタ情報はファイルから読む)</summary>
		MLWatch,
		/// <summary>MLコンポーネント</summary>
		MLComponent,
		/// <summary>MLWebコンポーネント</summary>
		MLWebComponent,
		/// <summary>MLプレビューコンポーネント</summary>
		MLPreviewComponent,
	}

	/// <summary>
	/// 基本コマンドタイプ(ヘッダ/フッタコマンドの選択条件)
	/// </summary>
	/// <remarks>表面と裏面は組み合わせて渡されるため、各値は別のビット</remarks>
	[Flags]
	public enum EnumBaseCommandType
	{
		/// <summary>通常使用</summary>
		Standard = 0x01,
		/// <summary>帳票登録ロード</summary>
		FormoverlayLoad = 0x02,
		/// <summary>帳票登録セーブ</summary>
		FormoverlaySave = 0x04,
		/// <summary>特殊使用(拡張印字領域)</summary>
		Expanded = 0x08,
		/// <summary>特殊使用ロード</summary>
		ExpandedLoad = 0x10,
		/// <summary>特殊使用セーブ</summary>
		ExpandedSave = 0x20,
		/// <summary>表面</summary>
		FrontSide = 0x40,
		/// <summary>裏面</summary>
		BackSide = 0x80,
	}

	/// <summary>
	/// 基本コマンドの条件名
	/// </summary>
	public enum EnumCaseCommands
	{
		/// <summary>必須</summary>
		Required,
		/// <summary>印字速度指定時</summary>
		Speed,
		/// <summary>印字濃度指定時</summary>
		Darkness,
		/// <summary>シート切断時</summary>
		SheetCut,
		/// <summary>サイズリセット時</summary>
		SizeReset,
		/// <summary>ミラー回転時</summary>
		Miller,
		/// <summary>排紙カット時</summary>
		Eject,
		/// <summary>事前送信コマンドあり</summary>
		PreSend,
		/// <summary>事後送信コマンドあり</summary>
		PostSend,
		/// <summary>JIS→シフトJIS変換時</summary>
		JisToSJis,
	}

	/// <summary>
	/// 基点
	/// </summary>
	public enum EnumBasePointTypes
	{
		/// <summary>左</summary>
		Left,
		/// <summary>中央</summary>
		Center,
		/// <summary>右</summary>
		Right,
	}

	/// <summary>
	/// アイマークセンサー位置
	/// </summary>
	public enum EnumIMarkSensorPosTypes
	{
		/// <summary>上</summary>
		Top,
		/// <summary>下</summary>
		Bottom,
	}

	/// <summary>
	/// センサー種類(値はヘッダコマンドのセンサー指定値)
	/// </summary>
	public enum EnumSensorTypes
	{
		/// <summary>センターホールタグ</summary>
		CenterHoleTag = 0,
		/// <summary>アイマークタグ</summary>
		IMarkTag = 1,
		/// <summary>横ホールタグ</summary>
		SideHoleTag = 2,
		/// <summary>四角丸タグ</summary>
		RoundRectTag = 3,
		/// <summary>ギャップラベル</summary>
		GapLabel = 4,
		/// <summary>アイマークラベル</summary>
		IMarkLabel = 5,
	}

	/// <summary>
	/// ガードバー高さの扱い
	/// </summary>
	public enum EnumGuardbarHeightTypes
	{
		/// <summary>バーコード高さにガードバーを含まない</summary>
		Exclude,
		/// <summary>バーコード高さにガードバーを含む</summary>
		Include,
	}

	/// <summary>
	/// フォントタイプ
	/// </summary>
	public enum EnumFontTypes
	{
		/// <summary>ANK</summary>
		Ank,
		/// <summary>漢字</summary>
		Kanji,
		/// <summary>OCR-A</summary>
		OcrA,
		/// <summary>OCR-B</summary>
		OcrB,
		/// <summary>アウトライン</summary>
		Outline,
		/// <summary>アウトライン漢字</summary>
		OutlineKanji,
		/// <summary>UMP</summary>
		Ump,
	}

	/// <summary>
	/// シンボルグループ
	/// </summary>
	public enum EnumSymbolGroup
	{
		/// <summary>不明</summary>
		Unknown,
		/// <summary>バーコード</summary>
		Barcode,
		/// <summary>合成シンボル</summary>
		Composition,
		/// <summary>二次元コード</summary>
		Dimension,
	}

	/// <summary>
	/// シンボルタイプ(名前は本文コマンドのキー)
	/// </summary>
	public enum EnumSymbolTypes
	{
		Unknown,
		JanEan13,
		JanEan8,
		Codabar,
		Code39,
		Itf,
		Industrial2of5,
		Matrix2of5,
		ShortCodabar,
		SatocCodabar,
		Code93,
		Code128,
		CustomerBarcode,
		UpcE,
		UpcAddon,
		StdCartonId_Gs1_128,
		UpcA_Printer,
		UpcA,
		Gs1_128,
		Gs1DataBar_Omnidirectional,
		Gs1DataBar_Truncated,
		Gs1DataBar_Stacked,
		Gs1DataBar_StackedOmnidirectional,
		Gs1DataBar_Limited,
		Gs1DataBar_Expanded,
		Gs1DataBar_ExpandedStacked,
		Gs1DataBar_OmnidirectionalComposite,
		Gs1DataBar_TruncatedComposite,
		Gs1DataBar_StackedComposite,
		Gs1DataBar_StackedOmnidirectionalComposite,
		Gs1DataBar_LimitedComposite,
		Gs1DataBar_ExpandedComposite,
		Gs1DataBar_ExpandedStackedComposite,
		UpcA_Composite,
		UpcE_Composite,
		Ean13_Composite,
		Ean8_Composite,
		Gs1_128_CompositeCCAB,
		Gs1_128_CompositeCCC,
		Pdf417,
		MicroPdf,
		DataMatrix,
		Gs1_DataMatrix,
		QrCode_Model1,
		QrCode_Model2,
		Gs1_QrCode,
		SecurityQr,
		MicroQr,
		MaxiCode,
	}

	/// <summary>
	/// CODE128のコードセット
	/// </summary>
	public enum EnumCode128Types
	{
		/// <summary>コードセットA</summary>
		CodeA,
		/// <summary>コードセットB</summary>
		CodeB,
		/// <summary>コードセットC</summary>
		CodeC,
	}
}
