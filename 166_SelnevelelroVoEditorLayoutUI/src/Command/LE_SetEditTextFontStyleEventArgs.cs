/*
 * Carries the inputs of one font style change to LE_SetEditTextFontStyleCommand: the page, the
 * text indexes, and two flags that the command passes unchanged to SetEditTextFontStyle. The
 * constructor sets the values once, and read-only properties expose them. The index list is kept
 * by reference, so later changes to the caller's list show through TextIndexes.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    public class LE_SetEditTextFontStyleEventArgs : EventArgs
    {
        private int pageIndex;
        private IList<int> textIndexes;
        private bool isFontBoldChanged;
        private bool changedFontStyleState;

        public LE_SetEditTextFontStyleEventArgs(int pageIndex, bool isFontBoldChanged, bool changedFontStyleState, IList<int> textIndexes)
        {
            this.pageIndex = pageIndex;
            this.isFontBoldChanged = isFontBoldChanged;
            this.changedFontStyleState = changedFontStyleState;
            this.textIndexes = textIndexes;
        }

        public int PageIndex
        {
            get { return this.pageIndex; }
        }

        public IList<int> TextIndexes
        {
            get { return this.textIndexes; }
        }

        public bool IsFontBoldChanged
        {
            get { return this.isFontBoldChanged; }
        }

        public bool ChangedFontStyleState
        {
            get { return this.changedFontStyleState; }
        }

    }
}
