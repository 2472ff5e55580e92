/*
 * Read-only carrier for a font-name request: page index, target text indexes, the requested font
 * name, and a flag marking a single-text selection. The flag makes LE_SetEditTextFontNameCommand
 * compare the request with the current name before applying it.
 */
using System;
using System.Collections.Generic;

using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    public class LE_SetEditTextFontNameEventArgs : EventArgs
    {
        private int pageIndex;
        private IList<int> textIndexes;
        private string fontName;
        private bool isSingleText;

        /// <summary>
        /// The constructor takes the font name before the index list, so callers must pass the
        /// arguments in that order.
        /// </summary>
        public LE_SetEditTextFontNameEventArgs(int pageIndex, string fontName, IList<int> textIndexes, bool isSingleText)
        {
            this.pageIndex = pageIndex;
            this.fontName = fontName;
            this.textIndexes = textIndexes;
            this.isSingleText = isSingleText;
        }

        public int PageIndex
        {
            get { return pageIndex; }
        }

        public IList<int> TextIndexes
        {
            get { return textIndexes; }
        }

        public string FontName
        {
            get { return fontName; }
        }

        public bool IsSingleText
        {
            get { return isSingleText; }
        }
    }
}
