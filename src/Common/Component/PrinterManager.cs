using TELRIVIA.MLV5.Common.Printer;

namespace TELRIVIA.MLV5.Common.Component
{
	/// <summary>
	/// コンポーネントのプリンタ管理クラス
	/// </summary>
	/// <remarks>
	/// ComponentControllerBase.LoadPrinterManager が ManagerBase の共通設定(コンポーネント種類とアセンブリ)を
	/// 設定してから生成し、Initialize で埋め込みリソースのプリンタ情報を読み込みます。
	/// </remarks>
	public class PrinterManager : ManagerBase
	{
	}
}
