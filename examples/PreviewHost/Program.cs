using System;
using System.Windows.Forms;
using TELRIVIA.MLPreviewComponent;

namespace PreviewHost
{
    /// <summary>
    /// The host's part: puts the control on a form, gives it a layout and print data, and prints
    /// what it shows. Usage: PreviewHost.exe LAYOUT.mllayx "PRN DATA"
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: PreviewHost LAYOUT.mllayx \"PRN DATA\"");
                return 2;
            }

            using (Form form = new Form())
            using (MLPreviewComponentWIN preview = new MLPreviewComponentWIN())
            {
                preview.Dock = DockStyle.Fill;
                form.Controls.Add(preview);

                preview.LayoutFile = args[0];
                preview.PrnData = args[1];
                int result = preview.Output();
                Console.WriteLine("Output: " + result);
                Console.WriteLine("PageCount: " + preview.PageCount);
                string dataUrl = preview.ToDataURL(1) ?? string.Empty;
                Console.WriteLine("ToDataURL(1): " + dataUrl.Substring(0, Math.Min(60, dataUrl.Length)));
                return result;
            }
        }
    }
}
