/*
 * Base UserControl subclass with only an empty constructor; ShapeBase derives from it.
 */
using WPF = System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
namespace TELRIVIA.MLV5.Controls
{
    public class LingualUserControl : UserControl
    {
        public LingualUserControl()
        {
        }
    }
}
