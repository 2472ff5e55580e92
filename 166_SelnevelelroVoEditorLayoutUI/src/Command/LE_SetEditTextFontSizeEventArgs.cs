/*
 * Read-only carrier for a font-size request: page index, target text indexes, the requested size,
 * and a flag marking a single-text selection. With that flag and one index,
 * LE_SetEditTextFontSizeCommand skips a size equal to the current one.
 */
using System;
using System.Collections.Generic;

using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    public class LE_SetEditTextFontSizeEventArgs : EventArgs
    {
        private int pageIndex;
        private IList<int> textIndexes;
        /// <summary>
        /// Passed to the model exactly as given. No range check is made here, so a zero or negative
        /// size reaches SetEditTextFontSize unchanged.
        /// </summary>
        private double fontSize;
        private bool isSingleText;

        public LE_SetEditTextFontSizeEventArgs(int pageIndex, double fontSize, IList<int> textIndexes, bool isSingleText)
        {
            this.pageIndex = pageIndex;
            this.fontSize = fontSize;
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

        public double FontSize
        {
            get { return fontSize; }
        }

        public bool IsSingleText
        {
            get { return isSingleText; }
        }
    }
}
