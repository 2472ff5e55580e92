/*
 * Carries every input of one text replacement to LE_SetEditTextStringCommand: the page, the text,
 * the font name, size and color, the bold and italic flags, the text object indexes and the target
 * group object indexes. The constructor fixes the values, and getter-only properties read them.
 * Both lists are held by reference, so the caller's later changes show through. The command reads
 * only the first entry of TextIndexes and calls ToArray on TargetGroupObjects.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    public class LE_SetEditTextStringEventArgs : EventArgs
    {
        private int pageIndex;
        private IList<int> textIndexes;
        private string text;
        private string fontName;
        private double fontSize;
        private PdfColor fontColor;
        private bool isFontBold;
        private bool isFontItalic;
        private IList<int> targetGroupObjects;

        /// <summary>
        /// The text and style values come before the two index lists, which are the last two
        /// parameters.
        /// </summary>
        public LE_SetEditTextStringEventArgs(int pageIndex, string text, string fontName, double fontSize, PdfColor fontColor, bool isFontBold, bool isFontItalic, IList<int> textIndexes, IList<int> targetGroupObjects)
        {
            this.pageIndex = pageIndex;
            this.text = text;
            this.fontName = fontName;
            this.fontSize = fontSize;
            this.fontColor = fontColor;
            this.isFontBold = isFontBold;
            this.isFontItalic = isFontItalic;
            this.textIndexes = textIndexes;
            this.targetGroupObjects = targetGroupObjects;
        }

        public int PageIndex
        {
            get { return this.pageIndex; }
        }

        public IList<int> TextIndexes
        {
            get { return this.textIndexes; }
        }

        public string Text
        {
            get { return this.text; }
        }

        public string FontName
        {
            get { return this.fontName; }
        }

        public double FontSize
        {
            get { return this.fontSize; }
        }

        public PdfColor FontColor
        {
            get { return this.fontColor; }
        }

        public bool IsFontBold
        {
            get { return this.isFontBold; }
        }

        public bool IsFontItalic
        {
            get { return this.isFontItalic; }
        }

        public IList<int> TargetGroupObjects
        {
            get { return this.targetGroupObjects; }
        }
    }
}
