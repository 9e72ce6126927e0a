/*
 * View-model base for command shapes: MyData casts the shared ObjectData to Command with as, and
 * CheckFileData by default reports success with an empty error.
 */
using System.Windows;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    public class CommandViewModelBase : ShapesViewModelBase
    {
        public CommandViewModelBase(Design.Data.Command oObjectData)
            : base(oObjectData)
        {
        }

        public Design.Data.Command MyData
        {
            get { return (ObjectData as Design.Data.Command); }
        }

        public virtual bool CheckFileData(out string sError)
        {
            sError = string.Empty;
            return (true);
        }
    }
}
