using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog
{
    /// <summary>
    /// Class indicating the Output of Vertical Text Stamp Image Generation.
    /// </summary>
    internal class CDtVerticalStampPreviewImageResult : CDtStampPreviewImageResult
    {
        /// <summary>
        /// Returned for vertical stamps. On success BitmapImage holds the rendered image; on
        /// failure it stays null and Exception is set.
        /// </summary>
        internal CDtVerticalStampPreviewImageResult()
        { }
        /// <summary>
        /// Gets or sets the Bitmap image holding the Text Stamp Image.
        /// </summary>
        internal BitmapImage BitmapImage { get; set; }
    }
}
