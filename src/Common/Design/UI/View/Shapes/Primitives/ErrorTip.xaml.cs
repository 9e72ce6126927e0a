/*
 * Builds a small error display that shows a warning icon, an object name and a message. The icon
 * is read from an embedded resource in the executing assembly and frozen before it is shown.
 */
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes.Primitives
{
	/// <summary>UserControl から派生したエラー表示用コントロールです。</summary>
	public partial class ErrorTip : UserControl
	{
		// 排他に使用するオブジェクト
		static private object m_oLockObject;

		/// <summary>静的コンストラクタです。</summary>
		static ErrorTip()
		{
			m_oLockObject = new object();
		}
		/// <summary>コンストラクタ</summary>
		/// <param name="sName">エラーアイコンの隣に表示するオブジェクト名</param>
		/// <param name="sMessage">表示メッセージ</param>
		public ErrorTip(string sName, string sMessage)
		{

			// The static lock lets only one ErrorTip run InitializeComponent at a time, across all
			// instances.
			lock (m_oLockObject)
			{
				InitializeComponent();
			}
			string sNamespace = string.Empty;
			sNamespace = "TELRIVIA.MLPreviewComponent";
			string sFileName = "{0}.Common.Images.Warning_24.png";
			string sResourceName = string.Format(sFileName, sNamespace);
			BitmapImage oBitMap = new BitmapImage();
			oBitMap.BeginInit();
			// The resource name is the format string filled with the namespace; a name not present
			// in the assembly gives a null stream.
			oBitMap.StreamSource = Assembly.GetExecutingAssembly().GetManifestResourceStream(sResourceName);
			oBitMap.EndInit();
			// A frozen bitmap cannot change and can be used from threads other than the one that
			// created it.
			if (oBitMap.CanFreeze)
			{
				oBitMap.Freeze();
			}
			this.imgIcon.Source = oBitMap;
			this.lblName.Text = sName;
			this.lblMessage.Text = sMessage;
		}
	}
}
