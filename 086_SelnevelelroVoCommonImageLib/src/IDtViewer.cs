namespace Selnevel.elroVo.Common.ImageLib
{
    using System.Windows.Media.Imaging;
    using System.IO;
    using System;

    /// <summary>
    /// Image Format Viewer Interface.
    /// </summary>
    public interface IDtViewer
    {
        /// <summary>
        /// Initialize the viewer object.
        /// </summary>
        /// <param name="i_path">The image Path</param>
        void InitializeOperation(String i_path);

        /// <summary>
        /// Finally stage of the viewer.
        /// </summary>
        void FinalizeOperation();

        /// <summary>
        /// Gets the number of file pages.
        /// </summary>
        /// <returns>The page amount as int</returns>
        int GetFilePageNum();

        /// <summary>
        /// Gets the bitmap with the set value.
        /// </summary>
        /// <param name="i_pageNum">The file page number (first page = 1)</param>
        /// <param name="i_value">The image zoom percentage as integer</param>
        /// <returns>The bitmap image for display</returns>
        BitmapSource GetFrame(int i_pageNum, int i_value);
    }
}
