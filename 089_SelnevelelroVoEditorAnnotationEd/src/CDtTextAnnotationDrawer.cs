/*
 * Builds annotation view models and rich-text drawings by briefly hosting real text controls on a
 * canvas supplied by the resident window manager, letting WPF lay them out, and then tearing them
 * down. The three view-model factories create the view model first, attach a throwaway thumb
 * control bound to it, run layout so the view model can pick up values produced during layout, and
 * terminate the thumb in a finally block. DrawPopupText does the same with a temporary rich text
 * box to turn a popup's paragraphs into drawing visuals with their placement.
 * GetAllLineDrawingVisual copies one rich text box's content into another at a given width, and
 * two recursive helpers read width and text back out of a line's drawing group.
 */
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter;
using Selnevel.elroVo.Editor.Annotation.Editor.Controls;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Controls;
using System.IO;

namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    /// <summary>
    /// Input text annotation
    /// </summary>
    internal static class CDtTextAnnotationDrawer
    {
        /// <summary>
        /// Type name.
        /// </summary>
        private const string TYPE_NAME = "CDtTextAnnotationDrawer";

        #region Get ViewModel
        /// <summary>
        /// Create the viewmodel of the text annotation.
        /// </summary>
        /// <param name="i_textDrawingInfo">Drawing info of the text annotation</param>
        /// <param name="i_residentWindowManger">Resident window manager.</param>
        /// <param name="i_restrictRect">Maximum expandable rect.</param>
        /// <returns>Text annotation viewmodel</returns>
        internal static CDtTextAnnotationViewModel GetTextAnnotationViewModel(CDtTextAnnotationDrawingInfo i_textDrawingInfo, CDtResidentWindowManager i_residentWindowManger, Rect i_restrictRect)
        {
            // Both arguments are checked and logged before any control is created, because the
            // view model constructor and the Action call use them.
            if (i_textDrawingInfo == null)
            {
                CDtDefines.LOGGER.LogError("i_textDrawingInfoにnullは渡せません", new object[] { i_textDrawingInfo });
                throw new ArgumentNullException(nameof(i_textDrawingInfo));
            }
            if (i_residentWindowManger == null)
            {
                CDtDefines.LOGGER.LogError("i_residentWindowMangerにnullは渡せません", new object[] { i_residentWindowManger });
                throw new ArgumentNullException(nameof(i_residentWindowManger));
            }

            // Created outside the delegate so the instance configured on the canvas is the same
            // one returned.
            CDtTextAnnotationViewModel textViewModel
                = new CDtTextAnnotationViewModel(i_textDrawingInfo);

            // All control work runs inside the manager's Action, which supplies the canvas;
            // results reach the view model through its binding and the size-change handler.
            i_residentWindowManger.Action(
                delegate (Canvas i_canvas)
                {
                    // The limit is set before the thumb is attached, so any size the thumb
                    // requests during layout is computed against the restrict rectangle.
                    textViewModel.SetMaxExpandableRect(i_restrictRect);
                    CDtTextAnnotationThumb textAnnotationThumb = null;
                    try
                    {
                        // Create a thumb for refresh.
                        textAnnotationThumb = new CDtTextAnnotationThumb(null);
                        textAnnotationThumb.DataContext = textViewModel;
                        // This subscription is the path by which a size change requested by the
                        // thumb reaches the view model.
                        textAnnotationThumb.ThumbSizeChangeRequest += textViewModel.ChangeAnnotationSize;
                        // FindResource throws when the style key is missing, and the as cast
                        // yields null if the resource is not a Style.
                        textAnnotationThumb.Style = Application.Current.FindResource("TextAnnotationThumbBindingStyle") as Style;
                        textAnnotationThumb.InitializeTextEditFixCommand(CDtPageObjectCommands.TextEditFixCommand);
                        i_canvas.Children.Add(textAnnotationThumb);

                        // Forces a synchronous layout pass so the thumb measures its text now
                        // rather than on a later pass.
                        i_canvas.UpdateLayout();

                        // Recalculate the Thumb
                        textAnnotationThumb.IsResizing = true;
                        // The two assignments run back to back and leave IsResizing false; only
                        // the effect of setting the property is wanted.
                        textAnnotationThumb.IsResizing = false;
                    }
                    finally
                    {
                        // Terminate runs even if setup or layout throws; the null check covers a
                        // failure inside the thumb constructor itself.
                        if (textAnnotationThumb != null)
                        {
                            textAnnotationThumb.Terminate();
                            textAnnotationThumb = null;
                        }
                    }
                }
            );
            return textViewModel;
        }

        /// <summary>
        /// Create the viewmodel of the text box annotation.
        /// </summary>
        /// <param name="i_textDrawingInfo">Drawing info of the text box</param>
        /// <param name="i_residentWindowManger">Resident window manager.</param>
        /// <param name="i_restrictRect">Maximum expandable rect.</param>
        /// <returns>Text annotation viewmodel</returns>
        internal static CDtTextAnnotationViewModel GetTextBoxAnnotationViewModel(CDtTextAnnotationDrawingInfo i_textDrawingInfo, CDtResidentWindowManager i_residentWindowManger, Rect i_restrictRect)
        {
            // This variant sets no expandable limit and subscribes no size handler; its results
            // come from the rich-text draw-data action instead.
            CDtTextAnnotationViewModel textViewModel
                = new CDtTextAnnotationViewModel(i_textDrawingInfo);

            i_residentWindowManger.Action(
                delegate (Canvas i_canvas)
                {
                    CDtTextBoxAnnotationThumb textBoxAnnotationThumb = null;
                    try
                    {
                        // Create a thumb for refresh.
                        textBoxAnnotationThumb = new CDtTextBoxAnnotationThumb(null);
                        textBoxAnnotationThumb.DataContext = textViewModel;

                        textBoxAnnotationThumb.Style = Application.Current.FindResource("TextBoxAnnotationThumbBindingStyle") as Style;

                        textBoxAnnotationThumb.InitializeTextEditFixCommand(CDtPageObjectCommands.TextEditFixCommand);

                        // Made visible explicitly before being added, so it takes part in the
                        // layout pass.
                        textBoxAnnotationThumb.Visibility = Visibility.Visible;
                        i_canvas.Children.Add(textBoxAnnotationThumb);
                        i_canvas.UpdateLayout();
                        // The action is optional; when present it runs after layout so the draw
                        // data reflect the measured text.
                        if (textBoxAnnotationThumb.UpdateRichTextDrawDataAction != null)
                        {
                            textBoxAnnotationThumb.UpdateRichTextDrawDataAction.Execute(null);
                        }
                    }
                    finally
                    {
                        if (textBoxAnnotationThumb != null)
                        {
                            textBoxAnnotationThumb.Terminate();
                            textBoxAnnotationThumb = null;
                        }
                    }
                }
            );
            return textViewModel;
        }

        /// <summary>
        /// GetTextMemoAnnotationViewModel
        /// </summary>
        /// <param name="i_textDrawingInfo"></param>
        /// <param name="i_residentWindowManger"></param>
        /// <returns></returns>
        internal static CDtTextMemoAnnotationViewModel GetTextMemoAnnotationViewModel(CDtTextMemoAnnotationDrawingInfo i_textDrawingInfo, CDtResidentWindowManager i_residentWindowManger)
        {
            CDtTextMemoAnnotationViewModel textMemoViewModel
                = new CDtTextMemoAnnotationViewModel(i_textDrawingInfo);

            // Same sequence as the text box variant, but with the memo view model and memo style
            // while still using the text box thumb type.
            i_residentWindowManger.Action(
                delegate (Canvas i_canvas)
                {
                    CDtTextBoxAnnotationThumb textMemoAnnotationThumb = null;
                    try
                    {
                        // Create a thumb for refresh.
                        textMemoAnnotationThumb = new CDtTextBoxAnnotationThumb(null);
                        textMemoAnnotationThumb.DataContext = textMemoViewModel;
                        textMemoAnnotationThumb.Style = Application.Current.FindResource("TextMemoTextBoxAnnotationThumbBindingStyle") as Style; 
                        textMemoAnnotationThumb.InitializeTextEditFixCommand(CDtPageObjectCommands.TextEditFixCommand);
                        textMemoAnnotationThumb.Visibility = Visibility.Visible;
                        i_canvas.Children.Add(textMemoAnnotationThumb);
                        i_canvas.UpdateLayout();
                        if (textMemoAnnotationThumb.UpdateRichTextDrawDataAction != null)
                        {
                            textMemoAnnotationThumb.UpdateRichTextDrawDataAction.Execute(null);
                        }
                    }
                    finally
                    {
                        if (textMemoAnnotationThumb != null)
                        {
                            textMemoAnnotationThumb.Terminate();
                            textMemoAnnotationThumb = null;
                        }
                    }
                }
            );
            return textMemoViewModel;
        }
        #endregion

        #region Popup
        /// <summary>
        /// Pop up text
        /// </summary>
        /// <param name="i_drawingInfo">Drawing info of the annotation</param>
        /// <param name="i_residentWindowManger">Resident window manager.</param>
        /// <returns>Rich Text Data.</returns>
        internal static CDtRichTextData DrawPopupText(CDtAbstractAnnotationDrawingInfo i_drawingInfo, CDtResidentWindowManager i_residentWindowManger)
        {
            // Stays null, and is returned as null, when there is no popup or the popup carries no
            // rich text.
            CDtRichTextData popupTextData = null;

            if (i_drawingInfo == null)
            {
                throw new ArgumentNullException(nameof(i_drawingInfo));
            }

            if (i_drawingInfo.PopupInfo != null && i_drawingInfo.PopupInfo.RichTextInfo != null)
            {
                CDtRichTextDrawData popupRichTextDrawData = null;

                List<DrawingVisual> drawingVisualList = new List<DrawingVisual>();
                IList<CDtRichTextParagraphData> paragraphDataList = null;
                // Paragraphs are converted before entering the canvas delegate, outside its
                // try/finally.
                paragraphDataList = CDtParagraphConverter.Convert(i_drawingInfo.PopupInfo.RichTextInfo.ParagraphList);

                i_residentWindowManger.Action(
                    delegate (Canvas i_canvas)
                    {
                        CDtRichTextBox dummyRichTextBox = null;
                        try
                        {
                            dummyRichTextBox = new CDtRichTextBox();
                            FlowDocument dummyFlowDocument = new FlowDocument();
                            // A flexible single-column document, the same setup
                            // GetAllLineDrawingVisual uses for its temporary document.
                            dummyFlowDocument.IsColumnWidthFlexible = true;

                            dummyRichTextBox.Document = dummyFlowDocument;
                            // Width is fixed to the annotation width so lines wrap as they would
                            // in the annotation; height is left to layout.
                            dummyRichTextBox.Width = i_drawingInfo.Width;

                            // Set the paragraph data.
                            dummyRichTextBox.SetRichTextAction.Execute(paragraphDataList);
                            // The paragraph data is set before the box is added and laid out, so
                            // the first layout pass already sees the text.
                            i_canvas.Children.Add(dummyRichTextBox);
                            i_canvas.UpdateLayout();

                            // Get the drawing information.
                            dummyRichTextBox.GetRichTextDrawingInfoAction.Execute(drawingVisualList);
                        }
                        finally
                        {
                            if (dummyRichTextBox != null)
                            {
                                dummyRichTextBox.Terminate();
                                dummyRichTextBox = null;
                            }
                        }
                    }
                );

                // Placement comes from the drawing info, not from the laid-out box; e.g. X=10,
                // Y=20, Width=100, Height=40 gives a rect from (10,20) to (110,60).
                Rect drawObjectRect = new Rect(i_drawingInfo.X, i_drawingInfo.Y, i_drawingInfo.Width, i_drawingInfo.Height);
                popupRichTextDrawData = new CDtRichTextDrawData(
                    drawingVisualList,
                    i_drawingInfo.RotateAngle,
                    i_drawingInfo.Opacity,
                    drawObjectRect);

                popupTextData = new CDtRichTextData();
                popupTextData.RichTextDrawData = popupRichTextDrawData;
                // The reported size is the drawing info's size, not the measured size of the
                // temporary box.
                popupTextData.TextboxActualHeight = i_drawingInfo.Height;
                popupTextData.TextboxActualWidth = i_drawingInfo.Width;
            }

            return popupTextData;
        }
        #endregion

        #region DrawingVisual 取得処理(仮確定)

        /// <summary>
        /// Get of all line for the drawingVisual.
        /// </summary>
        /// <param name="i_originalRichTextBox">RichTextBox control instance target of the drawingVisual resources.</param>
        /// <param name="i_dummyRichTextBox">RichTextBox control instance for rendering.</param>
        /// <param name="i_width">The document width of RichTextBox control.</param>
        /// <returns>Line list of drawingVisual.</returns>
        internal static List<DrawingVisual> GetAllLineDrawingVisual(
            CDtRichTextBox i_originalRichTextBox, CDtRichTextBox i_dummyRichTextBox, double i_width)
        {
            // Remains null if an exception is thrown before allocation, which is what the end log
            // then records.
            List<DrawingVisual> drawingVisualList = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtTextAnnotationDrawerGetAllLineDrawingVisual",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_originalRichTextBox, i_dummyRichTextBox, i_width);

                // RichTextBox instance of the target resources is specified.
                if (i_originalRichTextBox == null)
                {
                    ArgumentNullException ex = new ArgumentNullException(nameof(i_originalRichTextBox));
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw ex;
                }

                if (i_dummyRichTextBox == null)
                {
                    ArgumentNullException ex = new ArgumentNullException(nameof(i_dummyRichTextBox));
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw ex;
                }

                // Remembered so the caller's document is put back in the finally block whatever
                // happens.
                FlowDocument preDummyFlowDocument = i_dummyRichTextBox.Document;

                try
                {
                    // Switching of display (hidden)
                    i_dummyRichTextBox.Visibility = Visibility.Hidden;

                    // create new document.
                    var dummyFlowDocument = new FlowDocument { IsColumnWidthFlexible = true };
                    // A fresh empty document keeps the copied content from mixing with whatever
                    // the dummy box held before.
                    i_dummyRichTextBox.Document = dummyFlowDocument;

                    // initialize
                    i_dummyRichTextBox.InitializeFlowDocument(i_dummyRichTextBox.Document);

                    // Copy of RichTextBox target of acquisition.
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        // Save RichTextBox for the DummyRichTextBox for acquisition.
                        TextRange tempTextRange = new TextRange(i_originalRichTextBox.Document.ContentStart, i_originalRichTextBox.Document.ContentEnd);
                        // Serializes the whole original document range as XAML into the memory
                        // stream.
                        tempTextRange.Save(memoryStream, DataFormats.Xaml);
                        // Rewinds to the start; after Save the position is at the end and Load
                        // would read nothing.
                        memoryStream.Seek(0, SeekOrigin.Begin);

                        // Paste RichTextBox for the DummyRichTextBox for acquisition.
                        if (i_dummyRichTextBox.Selection != null)
                        {
                            // Loading into the selection of the new empty document fills it with
                            // the copied content; without a selection the document stays empty.
                            i_dummyRichTextBox.Selection.Load(memoryStream, DataFormats.Xaml);
                        }
                    }

                    // draw
                    i_dummyRichTextBox.Document.PageWidth = i_width;
                    i_dummyRichTextBox.UpdateLayout();

                    // drawingVisualList to be allocated in advance in order to return a drawingVisual
                    drawingVisualList = new List<DrawingVisual>();
                    // The caller-visible list is allocated here and filled by the action, so it is
                    // non-null whenever this point is reached.
                    i_dummyRichTextBox.GetRichTextDrawingInfoAction.Execute(drawingVisualList);
                }
                finally
                {   
                    // Runs even when copying or layout throws, before the previous document is
                    // restored.
                    i_dummyRichTextBox.FinalizeFlowDocument(i_dummyRichTextBox.Document);

                    // return	
                    i_dummyRichTextBox.Visibility = Visibility.Collapsed;
                    // Collapsed rather than hidden, so the dummy box takes no layout space once
                    // its original document is back.
                    i_dummyRichTextBox.Document = preDummyFlowDocument;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtTextAnnotationDrawerGetAllLineDrawingVisual",
                    "Return = {0}", drawingVisualList);
            }

            return drawingVisualList;
        }

        /// <summary>
        /// Get the line width for the DrawingVisual.
        /// </summary>
        /// <param name="i_lineVisual">Line</param>
        /// <returns>Line width</returns>
        internal static double GetWidthIncludingTrailingWhitespaceForDrawingGroup(DrawingGroup i_lineVisual)
        {
            // Null input yields 0 rather than an exception.
            double width = 0;
            if (i_lineVisual == null)
            {
                return width;
            }

            foreach (Drawing drawing in i_lineVisual.Children)
            {
                DrawingGroup drawGroup = drawing as DrawingGroup;
                if (drawGroup != null)
                {
                    // Nested groups are summed recursively, so glyph runs at any depth count;
                    // drawings that are neither groups nor glyph runs add nothing.
                    width += GetWidthIncludingTrailingWhitespaceForDrawingGroup(drawGroup);
                }
                else
                {
                    GlyphRunDrawing glyphRunDrawing = drawing as GlyphRunDrawing;
                    if (glyphRunDrawing != null)
                    {
                        // The alignment box is based on glyph advance widths, so trailing spaces
                        // add width. Example: runs of width 12 and 30 plus a nested run of 8 give
                        // 50.
                        Rect rect = glyphRunDrawing.GlyphRun.ComputeAlignmentBox();
                        width += rect.Width;
                    }
                }
            }

            return width;
        }

        /// <summary>
        /// Get the line text for the DrawingVisual.
        /// </summary>
        /// <param name="i_drawingGroup">The line of the object the acquisition target.</param>
        /// <returns>Line text.</returns>
        internal static string GetLineText(DrawingGroup i_drawingGroup)
        {
            string lineText = string.Empty;
            // Null input yields an empty string rather than an exception.
            if (i_drawingGroup == null)
            {
                return lineText;
            }

            foreach (Drawing drawing in i_drawingGroup.Children)
            {
                DrawingGroup drawGroup = drawing as DrawingGroup;
                if (drawGroup != null)
                {
                    // Children are visited in order and nested groups depth-first, so text comes
                    // out in drawing order.
                    lineText += GetLineText(drawGroup);
                }
                else
                {
                    GlyphRunDrawing glyphRunDrawing = drawing as GlyphRunDrawing;
                    if (glyphRunDrawing != null)
                    {
                        IList<char> charList = glyphRunDrawing.GlyphRun.Characters;
                        // Aggregate joins the characters onto an empty seed, so an empty run adds
                        // nothing; e.g. runs 'a','b' then nested 'c' give "abc".
                        lineText += charList.Aggregate("", (n, m) => n + m);
                    }
                }
            }

            return lineText;
        }

        #endregion
    }
}
