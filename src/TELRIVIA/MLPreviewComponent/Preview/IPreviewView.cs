/*
 * Internal view contract that holds data, toggles the front and back previews, reports the display
 * size and refreshes the view.
 */
namespace TELRIVIA.MLPreviewComponent.Preview
{
    interface IPreviewView
    {
        object MyData { get; set; }

        void UpdatePreviewVisible(bool bShowFront, bool bShowBack);
        System.Windows.Size GetDisplaySize();
        string GetDataURL(int nType, System.Windows.Media.Imaging.BitmapSource oSource);

        void UpdateView();
    }
}
