/*
 * Base view model for barcode shapes, giving typed access to the Barcode data and virtual hooks
 * whose defaults pass every check and report no design data.
 */
using System.Drawing;
using System.Text;
using TELRIVIA.MLV5.Common.Design.Data;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes;

public class BarcodeViewModelBase : ShapesViewModelBase
{
	/// <summary>
	/// Null when ObjectData is not a Barcode, because of the as cast.
	/// </summary>
	public Barcode MyData => ObjectData as Barcode;

	public BarcodeViewModelBase(Barcode oObjectData)
		: base(oObjectData)
	{
	}

	public virtual bool CheckPasteData(Encoding encoding)
	{
		return true;
	}

	public virtual bool ErrorCheckVariable(Size symbolSize, Encoding encoding)
	{
		return true;
	}

	public virtual bool GetDesignBarcodeValue(out byte[] oData)
	{
		// Empty arrays keep the out values non-null even though the method reports no data.
		oData = new byte[0];
		return false;
	}

	public virtual bool GetDesignAnnotationValue(out byte[] oData)
	{
		oData = new byte[0];
		return false;
	}

	public virtual bool IsAIGTINData(out byte[] oData, out string[] sData)
	{
		oData = new byte[0];
		sData = new string[0];
		return false;
	}
}
