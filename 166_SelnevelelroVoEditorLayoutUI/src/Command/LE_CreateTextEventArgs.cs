using System;
using System.Windows.Controls;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System.Windows;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// Arguments for creating a text object.
    /// </summary>
    public class LE_CreateTextEventArgs : System.EventArgs
    {
        /// <summary>
        /// Page Index
        /// </summary>
        private int pageIndex;

        /// <summary>
        /// text
        /// </summary>
        private string text;

        /// <summary>
        /// font name
        /// </summary>
        private string fontName;

        /// <summary>
        /// font size
        /// </summary>
        private double fontSize;

        /// <summary>
        /// is bold
        /// </summary>
        private bool isBold;

        /// <summary>
        /// is italic
        /// </summary>
        private bool isItalic;

        /// <summary>
        /// The text position
        /// </summary>
        private Point textPos;
        
        /// <summary>
        /// The Text color
        /// </summary>
        private int textColor;

        /// <summary>
        /// Initializes a new instance of the <see cref="LE_CreateTextEventArgs" /> class.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="text">The text.</param>
        /// <param name="fontName">Name of the font.</param>
        /// <param name="fontSize">Size of the font.</param>
        /// <param name="isBold">if set to <c>true</c> [is bold].</param>
        /// <param name="isItalic">if set to <c>true</c> [is italic].</param>
        /// <param name="textPos">The text pos.</param>
        /// <param name="textColor">The text color.</param>
        public LE_CreateTextEventArgs(int pageIndex, string text, string fontName, 
            double fontSize, bool isBold, bool isItalic, Point textPos, int textColor)
        {
            // All values are stored without checks. Text, font, size, style, colour and position
            // reach CreateText exactly as given.
            this.pageIndex = pageIndex;
            this.text = text;
            this.fontName = fontName;
            this.fontSize = fontSize;
            this.isBold = isBold;
            this.isItalic = isItalic;
            // Unlike the font colour arguments, the colour here is a plain int, passed unchanged
            // as CreateText's colour argument.
            this.textColor = textColor;
            // The position is a WPF Point with double coordinates, kept as given.
            this.textPos = textPos;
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
        /// get Text
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            // Null or empty text is not rejected here.
            get { return text; }
        }

        /// <summary>
        /// get FontName
        /// </summary>
        /// <value>The name of the font.</value>
        public string FontName
        {
            // The name is the requested font. The command reads the font actually used back from
            // the model.
            get { return fontName; }
        }

        /// <summary>
        /// get FontSize
        /// </summary>
        /// <value>The size of the font.</value>
        public double FontSize
        {
            // The size is not checked, so zero or negative values are passed on unchanged.
            get { return fontSize; }
        }

        /// <summary>
        /// get IsBold
        /// </summary>
        /// <value><c>true</c> if this instance is bold; otherwise, <c>false</c>.</value>
        public bool IsBold
        {
            get { return isBold; }
        }

        /// <summary>
        /// get IsItalic
        /// </summary>
        /// <value><c>true</c> if this instance is italic; otherwise, <c>false</c>.</value>
        public bool IsItalic
        {
            get { return isItalic; }
        }

        /// <summary>
        /// Gets the text pos.
        /// </summary>
        /// <value>The text pos.</value>
        public Point TextPos
        {
            // Point is a struct, so this returns a copy, and changing it does not alter the stored
            // position.
            get { return textPos; }
        }

        /// <summary>
        /// Gets the color of the text.
        /// </summary>
        /// <value>The color of the text.</value>
        public int TextColor
        {
            get { return textColor; }
        }
    }
}
