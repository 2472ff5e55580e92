using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// Arguments for setting the font color of edit texts.
    /// </summary>
    public class LE_SetEditTextFontColorEventArgs : System.EventArgs
    {
        /// <summary>
        /// Page Index
        /// </summary>
        private int pageIndex;

        /// <summary>
        /// Text Indexes
        /// </summary>
        IList<int> textIndexes;

        /// <summary>
        /// Font Color
        /// </summary>
        private PdfColor fontColor;

        /// <summary>
        /// Initializes a new instance of the <see cref="LE_SetEditTextFontColorEventArgs"/> class.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="fontColor">The font color.</param>
        /// <param name="textIndexes">The text indexes.</param>
        public LE_SetEditTextFontColorEventArgs(int pageIndex, PdfColor fontColor, IList<int> textIndexes)
        {
            // The page index is stored without a range check.
            this.pageIndex = pageIndex;
            this.fontColor = fontColor;
            // The list is kept by reference. Changes the caller makes to it before the task runs
            // are seen by the command, which copies it only inside the task.
            this.textIndexes = textIndexes;
        }

        /// <summary>
        /// Gets the index of the page.
        /// </summary>
        /// <value>
        /// The index of the page.
        /// </value>
        public int PageIndex
        {
            get { return pageIndex; }
        }

        /// <summary>
        /// Gets the text indexes.
        /// </summary>
        /// <value>
        /// The text indexes.
        /// </value>
        public IList<int> TextIndexes
        {
            get { return textIndexes; }
        }

        /// <summary>
        /// Gets the font color.
        /// </summary>
        /// <value>
        /// The font color.
        /// </value>
        public PdfColor FontColor
        {
            // The colour is passed unchanged to SetEditTextFontColor.
            get { return fontColor; }
        }
    }
}
