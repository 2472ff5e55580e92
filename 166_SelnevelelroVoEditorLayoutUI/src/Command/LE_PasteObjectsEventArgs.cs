/*
 * Read-only carrier for a paste request: the target page index, the path of the file that
 * LE_PasteObjectsCommand pastes from, and the bounds handed unchanged to the model's PasteObjects.
 */
using System;
using System.Windows;

using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    public class LE_PasteObjectsEventArgs : EventArgs
    {
        private int pageIndex;
        private string filePath;
        /// <summary>
        /// Rect is a struct, so the bounds are held as a copy of the value passed in.
        /// </summary>
        private Rect bounds;

        public LE_PasteObjectsEventArgs(int pageIndex, string filePath, Rect bounds)
        {
            this.pageIndex = pageIndex;
            this.filePath = filePath;
            this.bounds = bounds;
        }

        public int PageIndex
        {
            get { return pageIndex; }
        }

        public string FilePath
        {
            get { return filePath; }
        }

        public Rect Bounds
        {
            get { return bounds; }
        }
    }
}
