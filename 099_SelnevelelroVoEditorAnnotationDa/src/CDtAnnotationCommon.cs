/*
 * Static helpers for annotation editing: fitting a WPF TextBox's width to its text, measuring the
 * width of a page-number label, comparing file paths, checking for a PDF extension, expanding a
 * list of use flags, and reading a vertical-stamp switch from an XML settings file. The TextBox
 * path starts in AdjustEditingTextBoxSize, which calls adjustTextBoxSize to estimate a width from
 * the whole text and clamp it between MinWidth and MaxWidth. When that estimate hits MaxWidth,
 * AdjustTextboxWidth measures each line; otherwise considerLastLineSpace may widen the box for the
 * last line. adjustMaxWidth and adjustMaxHeight then apply the new caps. The sizing methods change
 * the passed TextBox in place and call UpdateLayout between steps so that ActualWidth,
 * ViewportWidth and the line data reflect the width just set.
 */
namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Xml;
    using Selnevel.iW.Common.Exception;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

    /// <summary>Common classes for Annotation.
    /// </summary>
    public sealed class CDtAnnotationCommon
    {
        /// <summary>Additional width of TextBox</summary>
        private const double ADDITIONAL_WIDTH = 5.0;

        /// <summary>Default Area Function List filepath.</summary>
        public static readonly string DEFAULT_AREA_FUNCTION_LIST_FILEPATH = Path.Combine(CIwAppEnvironment.GetCommonAppDataPath(@"Common"), @"AreaFunctionList.xml");

        /// <summary>Area root node.</summary>
        private const string ROOT_NODE = "Area";

        /// <summary>Vertical Stamp node</summary>
        private const string VERTICAL_STAMP_NODE = "VerticalStamp";

        /// <summary>Is Enabled node</summary>
        private const string IS_ENABLED_NODE = "IsEnabled";

        /// <summary>Initializes a new instance of the <see cref="CDtAnnotationCommon"/> class (singleton).
        /// </summary>
        private CDtAnnotationCommon()
        {
        }

        /// <summary>Calculate size of a TextBox according to its texts.
        /// </summary>
        /// <param name="i_textBox">TextBox.</param>
        /// <param name="i_isUserEditing">User editing flag</param>
        public static void AdjustTextBoxSize(TextBox i_textBox, bool i_isUserEditing)
        {
            if (i_textBox == null)
            {
                throw new ArgumentNullException(nameof(i_textBox));
            }

            // If there's not setting, the drawing region of UpdateLayout may not be a band.
            const double an_Epsilon = 1.0E-13;
            i_textBox.MaxWidth = i_textBox.Width + an_Epsilon;
            // The flag returned by AdjustTextboxWidth is dropped here; callers see the result only
            // through the TextBox's changed Width, MinWidth and MaxWidth.
            AdjustTextboxWidth(i_textBox, i_isUserEditing);
        }

        /// <summary>Calculate size of a editing TextBox according to its texts.
        /// </summary>
        /// <param name="i_textBox">TextBox.</param>
        /// <param name="i_maxWidth">max width.</param>
        /// <param name="i_maxHeight">max Height.</param>
        /// <param name="i_isUserEditing">indicates whether user is editing textbox or not.</param>
        public static void AdjustEditingTextBoxSize(TextBox i_textBox, double i_maxWidth, double i_maxHeight, bool i_isUserEditing)
        {
            // The order matters: the width is fitted first, and adjustMaxWidth then tests Width
            // and ActualWidth against the new cap, so it reads the width this first call produced.
            adjustTextBoxSize(i_textBox, i_isUserEditing);
            adjustMaxWidth(i_textBox, i_maxWidth);
            adjustMaxHeight(i_textBox, i_maxHeight);
        }

        /// <summary>Calculate size of a TextBox according to its texts.
        /// </summary>
        /// <param name="i_textBox">TextBox.</param>
        /// <param name="i_isEditingTextBox">Editing TextBox flag.</param>
        /// <returns> whether TextBox is long or not.</returns>
        public static bool AdjustTextboxWidth(TextBox i_textBox, bool i_isEditingTextBox)
        {
            if (i_textBox == null)
            {
                throw new ArgumentNullException(nameof(i_textBox));
            }

            // The layout is refreshed before anything is read, so ActualWidth, ViewportWidth,
            // LineCount and the rendered visuals match the TextBox's current properties.
            i_textBox.UpdateLayout();

            // This is the width taken by everything except the text area. For example, an
            // ActualWidth of 120 and a ViewportWidth of 110 give a frame of 10, which is added
            // back when the new width is computed.
            double frameWidth = i_textBox.ActualWidth - i_textBox.ViewportWidth;

            Typeface typeface = new Typeface(i_textBox.FontFamily, i_textBox.FontStyle, i_textBox.FontWeight, i_textBox.FontStretch);
            FormattedText formattedText = null;
            double maxLineWidth = 0.0;
            int traversalIndex = 0;
            int indexMaxLine = 0;

            if (i_textBox.GetFirstVisibleLineIndex() == 0)
            {
                List<DrawingVisual> drawingVisualList = new List<DrawingVisual>(CDtPDFModelCommon.FindDrawingVisualsInTextBox(i_textBox));
                if (i_isEditingTextBox)
                {
                    // In editing mode the visuals are sorted top to bottom, so traversalIndex and
                    // indexMaxLine follow TextBox line order; indexMaxLine is later passed to
                    // GetLineText.
                    drawingVisualList.Sort(compareByVerticalOffset);
                }

                foreach (DrawingVisual dv in drawingVisualList)
                {
                    string lastString = string.Empty;
                    DrawingGroup topDg = dv.Drawing;
                    // The last child of the visual's top DrawingGroup is searched backwards for
                    // the last GlyphRunDrawing that carries characters. Its text becomes
                    // lastString, which is used only to measure trailing overhang; if none is
                    // found, lastString stays empty.
                    if (topDg != null && 0 < topDg.Children.Count)
                    {
                        DrawingGroup staffDg = topDg.Children[topDg.Children.Count - 1] as DrawingGroup;
                        if (staffDg != null && 0 < staffDg.Children.Count)
                        {
                            for (int staffNum = staffDg.Children.Count - 1; 0 <= staffNum; staffNum--)
                            {
                                GlyphRunDrawing gr = staffDg.Children[staffNum] as GlyphRunDrawing;
                                if (gr != null && gr.GlyphRun != null && gr.GlyphRun.Characters != null)
                                {
                                    lastString = new string(gr.GlyphRun.Characters.ToArray());
                                    break;
                                }
                            }
                        }
                    }

                    // The line's right edge comes from its content bounds. A negative Left adds
                    // twice its size, so Left −1.5 and Right 80 give 83.
                    double dvRight = dv.ContentBounds.Right;
                    if (dv.ContentBounds.Left < 0)
                    {
                        dvRight += Math.Abs(dv.ContentBounds.Left) * 2;
                    }

                    formattedText = new FormattedText(lastString, CultureInfo.GetCultureInfo(i_textBox.Language.IetfLanguageTag), i_textBox.FlowDirection, typeface, i_textBox.FontSize, i_textBox.Foreground);
                    formattedText.SetTextDecorations(i_textBox.TextDecorations);
                    // Only a positive trailing overhang of the last glyph run is added here,
                    // whereas the text loop below adds the size of negative overhangs.
                    if (0.0 < formattedText.OverhangTrailing)
                    {
                        dvRight += formattedText.OverhangTrailing;
                    }

                    // The widest visual line and its position are kept; indexMaxLine is used later
                    // only if no text-measured line turns out wider.
                    if (maxLineWidth < dvRight)
                    {
                        maxLineWidth = dvRight;
                        indexMaxLine = traversalIndex;
                    }

                    traversalIndex++;
                }
            }

            int lineCount = i_textBox.LineCount;

            double lengthFirstMaxWidthChar = 0.0;
            string lastLineText = string.Empty;
            // Lines with no visual are measured from GetLineText. Their width is the plain Width
            // plus twice the size of a negative leading overhang plus the size of a negative
            // trailing overhang, so Width 100, leading −2 and trailing −1 give 105.
            if (traversalIndex < lineCount)
            {
                for (int index = traversalIndex; index < lineCount; index++)
                {
                    string lineText = i_textBox.GetLineText(index);

                    formattedText = new FormattedText(lineText, CultureInfo.GetCultureInfo(i_textBox.Language.IetfLanguageTag), i_textBox.FlowDirection, typeface, i_textBox.FontSize, i_textBox.Foreground);
                    formattedText.SetTextDecorations(i_textBox.TextDecorations);

                    double lineWidth = formattedText.Width;
                    if (formattedText.OverhangLeading < 0)
                    {
                        lineWidth += Math.Abs(formattedText.OverhangLeading) * 2;
                    }

                    if (formattedText.OverhangTrailing < 0)
                    {
                        lineWidth += Math.Abs(formattedText.OverhangTrailing);
                    }

                    if (maxLineWidth < lineWidth)
                    {
                        // The plain width without overhangs and the line's text are kept for the
                        // narrowing step below; they are set only when a text-measured line beats
                        // the widest line so far.
                        lengthFirstMaxWidthChar = formattedText.Width;
                        maxLineWidth = lineWidth;
                        lastLineText = lineText;
                    }
                }
            }

            // The requested width is frame plus widest line plus ADDITIONAL_WIDTH; a frame of 10
            // and a line of 105 give 120. The layout pass that follows lets ActualWidth show
            // whether the requested width actually fit.
            double newTextBoxWidth = frameWidth + maxLineWidth + ADDITIONAL_WIDTH;
            i_textBox.Width = newTextBoxWidth;
            i_textBox.UpdateLayout();

            bool result = false;
            // An ActualWidth below the requested width means layout gave the box less room, for
            // example because MaxWidth is lower. Only this case returns true, which tells
            // adjustTextBoxSize to skip its last-line step.
            if (i_textBox.ActualWidth < newTextBoxWidth)
            {
                // When the widest line came from a visual, lastLineText is still empty, so the
                // line at indexMaxLine is measured from its text to get its plain width.
                if (string.IsNullOrEmpty(lastLineText))
                {
                    formattedText = formattedText = new FormattedText(i_textBox.GetLineText(indexMaxLine), CultureInfo.GetCultureInfo(i_textBox.Language.IetfLanguageTag), i_textBox.FlowDirection, typeface, i_textBox.FontSize, i_textBox.Foreground);
                    formattedText.SetTextDecorations(i_textBox.TextDecorations);
                    lastLineText = formattedText.Text;
                    lengthFirstMaxWidthChar = formattedText.Width;
                }

                // Carriage returns and line feeds are removed so the length test counts only the
                // line's visible characters.
                lastLineText = lastLineText.Replace("\r", "");
                lastLineText = lastLineText.Replace("\n", "");
                // With two or more characters, Width becomes frame plus the plain line width minus
                // 1, for example 10 + 100 − 1 = 109, which is below the overhang-inclusive width.
                // A single-character line instead pins MaxWidth to the requested Width.
                if (1 < lastLineText.Length)
                {
                    // lastLineText characters may have already overflow. When the text fill the line, textBox's width may corrupt
                    // It causes the following problem. If the material is Japanese, this method be able to prevent it.
                    // Example1) Material : "0000000000000000000"
                    //           Handle the first 0 as overflow character.
                    // However, this method can not prevent if material is English of number and last character = "s".
                    // Example2) Material : "ssssssssssssssss"
                    //           Last "s" is a overflow. So when the text fill the line, width corrupt. Example = "ssssssssssssssssss"
                    i_textBox.Width = frameWidth + lengthFirstMaxWidthChar - 1.0;
                }
                else
                {
                    // lastLineText characters are not overflow.
                    i_textBox.MaxWidth = i_textBox.Width;
                }

                i_textBox.UpdateLayout();
                result = true;
            }

            // This last guard deals with a width below MinWidth. If the requested width is also
            // below MinWidth, MinWidth is used. Otherwise the requested width becomes both the new
            // MinWidth and the Width, and MaxWidth is raised first when it is lower, so MaxWidth
            // stays at least MinWidth.
            if (i_textBox.Width < i_textBox.MinWidth)
            {
                if (newTextBoxWidth < i_textBox.MinWidth)
                {
                    i_textBox.Width = i_textBox.MinWidth;
                }
                else
                {
                    if (i_textBox.MaxWidth < newTextBoxWidth)
                    {
                        i_textBox.MaxWidth = newTextBoxWidth;
                    }

                    i_textBox.MinWidth = newTextBoxWidth;
                    i_textBox.Width = newTextBoxWidth;
                }
            }

            return result;
        }

        /// <summary>
        /// Get page number width.
        /// </summary>
        /// <param name="i_maxPageNumber">Pages Num of Material</param>
        /// <param name="i_format">Format</param>
        /// <param name="i_targetControl">Target textbox</param>
        /// <param name="i_margin">textbox's margin</param>
        /// <returns>Page number width.</returns>
        public static double GetPageNumberWidth(int i_maxPageNumber, string i_format, Control i_targetControl, double i_margin)
        {
            // The result starts at 0.0, and the end log sits in finally, so a thrown null-argument
            // exception is still logged with a return of 0.
            double result = 0.0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_maxPageNumber, i_format, i_targetControl, i_margin);

                if (i_format == null)
                {
                    ArgumentNullException argNull = new ArgumentNullException("i_format");
                    CDtDefines.LOGGER.LogError("{0}", argNull.Message);
                    throw argNull;
                }

                if (i_targetControl == null)
                {
                    ArgumentNullException argNull = new ArgumentNullException("i_targetControl");
                    CDtDefines.LOGGER.LogError("{0}", argNull.Message);
                    throw argNull;
                }

                // The label is measured as if every digit position were 9. For example, 245 pages
                // gives "999", and a negative count also counts its minus sign, so −5 gives "99".
                int digit = i_maxPageNumber.ToString(CultureInfo.CurrentCulture).Length;
                string pageNumber = string.Empty;
                for (int index = 0; index < digit; index++)
                {
                    pageNumber += "9";
                }

                // The same digit string fills both {0} and {1}, so the format "{0}/{1}" is
                // measured as "999/999" in the control's font. The brush is required by the
                // constructor but has no effect on Width.
                FormattedText formattedText = new FormattedText(
                    string.Format(CultureInfo.CurrentCulture, i_format, pageNumber, pageNumber),
                    CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    new Typeface(i_targetControl.FontFamily, i_targetControl.FontStyle, i_targetControl.FontWeight, i_targetControl.FontStretch),
                    i_targetControl.FontSize,
                    System.Windows.Media.Brushes.White);

                result = formattedText.Width + i_margin;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Check whether file path is same
        /// </summary>
        /// <param name="i_path1">File path 1</param>
        /// <param name="i_path2">File path 2</param>
        /// <returns>result</returns>
        public static bool IsSamePath(string i_path1, string i_path2)
        {
            string path1 = string.Empty;
            string path2 = string.Empty;

            // Change mapped network drive to path
            path1 = NativeMethods.GetRemotePath(i_path1);
            // A null or empty result from GetRemotePath means no remote form was found, and the
            // path is compared as given.
            if (string.IsNullOrEmpty(path1))
            {
                // No mapped network drive
                path1 = i_path1;
            }

            // Change mapped network drive to path
            path2 = NativeMethods.GetRemotePath(i_path2);
            if (string.IsNullOrEmpty(path2))
            {
                // No mapped network drive
                path2 = i_path2;
            }

            // string.Equals here compares ordinally and is case-sensitive, so "C:\a" and "c:\A"
            // differ. No separators or relative segments are normalized.
            return path1.Equals(path2);
        }

        /// <summary>
        /// Is pdf file
        /// </summary>
        /// <param name="i_filePath">file path</param>
        /// <returns>result</returns>
        public static bool IsPdf(string i_filePath)
        {
            bool result = false;
            // Only the name is checked: the suffix ".PDF" is matched without regard to case, and a
            // null or empty path gives false.
            if (!string.IsNullOrEmpty(i_filePath) &&
                i_filePath.EndsWith(".PDF", true, CultureInfo.CurrentCulture))
            {
                result = true;
            }

            return result;
        }

        /// <summary>Execute evaluation of Valid.
        /// </summary>
        /// <param name="i_isUseList">IsUse List.</param>
        /// <returns>Executed Result List.</returns>
        public static Collection<bool> EvaluationIsValid(IEnumerable<bool> i_isUseList)
        {
            // A null input returns null. A single element gives {true} whatever its value. Two or
            // more elements with the second set to true give exactly three trues, whatever the
            // count; otherwise the input is copied. For example, {false, true} becomes {true,
            // true, true}, and {true, false, true} is returned as it is.
            Collection<bool> validations = null;
            if (i_isUseList != null)
            {
                if (i_isUseList.Count() == 1)
                {
                    validations = new Collection<bool>() { true };
                }
                else if (i_isUseList.Count() >= 2 && i_isUseList.ElementAt(1))
                {
                    validations = new Collection<bool>() { true, true, true };
                }
                else
                {
                    validations = new Collection<bool>();
                    foreach (bool isUse in i_isUseList)
                    {
                        validations.Add(isUse);
                    }
                }
            }

            return validations;
        }

        /// <summary>
        /// Is vertical stamp enabled.
        /// </summary>
        /// <returns>result</returns>
        public static bool IsVerticalStampEnabled()
        {
            // Enabled is the default when the file or any node along Area/VerticalStamp/IsEnabled
            // is missing. Text that bool.TryParse rejects disables the stamp. The file is loaded
            // again on each call.
            bool result = true;
            if (File.Exists(DEFAULT_AREA_FUNCTION_LIST_FILEPATH))
            {
                XmlDocument doc = new XmlDocument();
                CIwFile.Load(ref doc, DEFAULT_AREA_FUNCTION_LIST_FILEPATH, false);
                XmlNode root = doc[ROOT_NODE];
                if (root != null)
                {
                    XmlNode verticalStampNode = root[VERTICAL_STAMP_NODE];
                    if (verticalStampNode != null)
                    {
                        XmlNode isEnabledNode = verticalStampNode[IS_ENABLED_NODE];
                        if (isEnabledNode != null)
                        {
                            if (!bool.TryParse(isEnabledNode.InnerText, out result))
                            {
                                result = false;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>Calculate size of a editing TextBox according to its texts.
        /// </summary>
        /// <param name="i_textBox">TextBox.</param>
        /// <param name="i_typeface">Typeface.</param>
        /// <param name="i_frameWidth">Text FrameWidth.</param>
        private static void considerLastLineSpace(TextBox i_textBox, Typeface i_typeface, double i_frameWidth)
        {
            // The last line is measured with WidthIncludingTrailingWhitespace, so trailing spaces
            // just typed still count toward the width; a TextBox with no lines is left unchanged.
            int newIndex = i_textBox.LineCount - 1;
            if (newIndex < 0)
            {
                return;
            }

            FormattedText formattedText = new FormattedText(
                i_textBox.GetLineText(newIndex),
                CultureInfo.GetCultureInfo(i_textBox.Language.IetfLanguageTag),
                i_textBox.FlowDirection,
                i_typeface,
                i_textBox.FontSize,
                i_textBox.Foreground);
            formattedText.SetTextDecorations(i_textBox.TextDecorations);

            double textWidth = formattedText.WidthIncludingTrailingWhitespace;
            if (formattedText.OverhangLeading < 0)
            {
                textWidth += Math.Abs(formattedText.OverhangLeading) * 2;
            }

            if (formattedText.OverhangTrailing < 0)
            {
                textWidth += Math.Abs(formattedText.OverhangTrailing);
            }

            textWidth = i_frameWidth + textWidth + ADDITIONAL_WIDTH;
            // This step can only widen the box, and never beyond MaxWidth. For example, a needed
            // width of 130, a current width of 120 and a MaxWidth of 125 give 125.
            if (i_textBox.Width < textWidth)
            {
                i_textBox.Width = Math.Min(textWidth, i_textBox.MaxWidth);
                i_textBox.UpdateLayout();
            }
        }

        /// <summary>
        /// Adjust MaxWidth.
        /// </summary>
        /// <param name="i_textBox">TextBox</param>
        /// <param name="i_maxWidth">max width</param>
        private static void adjustMaxWidth(TextBox i_textBox, double i_maxWidth)
        {
            // Nothing changes when the cap is already at the requested value, or when the box is
            // currently pinned at its existing MaxWidth.
            if (i_maxWidth == i_textBox.MaxWidth)
            {
                return;
            }

            if (i_textBox.Width == i_textBox.MaxWidth)
            {
                return;
            }

            // With no text there is nothing that could overflow, so the new cap is applied at
            // once.
            if (string.IsNullOrEmpty(i_textBox.Text))
            {
                i_textBox.MaxWidth = i_maxWidth;
                return;
            }

            Typeface typeface = new Typeface(i_textBox.FontFamily, i_textBox.FontStyle, i_textBox.FontWeight, i_textBox.FontStretch);
            FormattedText formattedText = new FormattedText(
                i_textBox.Text,
                CultureInfo.GetCultureInfo(i_textBox.Language.IetfLanguageTag),
                i_textBox.FlowDirection,
                typeface,
                i_textBox.FontSize,
                i_textBox.Foreground);
            formattedText.SetTextDecorations(i_textBox.TextDecorations);
            // The whole text is measured without wrapping. When ExtentHeight is no taller than
            // that measurement, no extra wrapped lines exist; if the current ActualWidth also fits
            // under the new cap, the cap is applied. Otherwise the old MaxWidth is kept.
            if (i_textBox.ExtentHeight <= formattedText.Height && i_textBox.ActualWidth <= i_maxWidth)
            {
                i_textBox.MaxWidth = i_maxWidth;
            }
        }

        /// <summary>
        /// Adjust MaxHeight.
        /// </summary>
        /// <param name="i_textBox">TextBox</param>
        /// <param name="i_maxHeight">max Height</param>
        private static void adjustMaxHeight(TextBox i_textBox, double i_maxHeight)
        {
            // The same rules as adjustMaxWidth apply: skip when unchanged or pinned, apply at once
            // when the text is empty, and otherwise apply only when the current ActualHeight
            // already fits.
            if (i_maxHeight == i_textBox.MaxHeight)
            {
                return;
            }

            if (i_textBox.Height == i_textBox.MaxHeight)
            {
                return;
            }

            if (string.IsNullOrEmpty(i_textBox.Text))
            {
                i_textBox.MaxHeight = i_maxHeight;
                return;
            }

            if (i_textBox.ActualHeight <= i_maxHeight)
            {
                i_textBox.MaxHeight = i_maxHeight;
            }
        }

        /// <summary>Calculate size of a one line TextBox according to its texts.
        /// </summary>
        /// <param name="i_textBox">TextBox.</param>
        /// <param name="i_isUserEditing">indicates whether user is editing textbox or not.</param>
        private static void adjustTextBoxSize(TextBox i_textBox, bool i_isUserEditing)
        {
            // A first estimate measures the whole Text at once, so its Width is that of its widest
            // explicit line, plus frame, ADDITIONAL_WIDTH and overhangs; empty text gives frame
            // plus 5.
            double frameWidth = i_textBox.ActualWidth - i_textBox.ViewportWidth;
            double newWidth = frameWidth + ADDITIONAL_WIDTH;

            // 採寸テキストを作成
            Typeface typeface = new Typeface(i_textBox.FontFamily, i_textBox.FontStyle, i_textBox.FontWeight, i_textBox.FontStretch);
            FormattedText formattedText = null;
            if (!string.IsNullOrEmpty(i_textBox.Text))
            {
                formattedText = new FormattedText(
                    i_textBox.Text,
                    CultureInfo.GetCultureInfo(i_textBox.Language.IetfLanguageTag),
                    i_textBox.FlowDirection,
                    typeface,
                    i_textBox.FontSize,
                    i_textBox.Foreground);
                formattedText.SetTextDecorations(i_textBox.TextDecorations);
                newWidth += formattedText.Width;

                // アンチエイリアスを許容する
                // MEMO:基準となるフォント形状から右側に飛び出ている部分の幅を加算する
                if (formattedText.OverhangLeading < 0)
                {
                    newWidth += Math.Abs(formattedText.OverhangLeading) * 2;
                }

                if (formattedText.OverhangTrailing < 0)
                {
                    newWidth += Math.Abs(formattedText.OverhangTrailing);
                }
            }

            // The estimate is clamped into the range from MinWidth to MaxWidth. MinWidth is
            // applied last, so it wins if the two conflict.
            if (i_textBox.MaxWidth < newWidth)
            {
                newWidth = i_textBox.MaxWidth;
            }

            if (newWidth < i_textBox.MinWidth)
            {
                newWidth = i_textBox.MinWidth;
            }

            // テキストボックスの横幅設定
            i_textBox.Width = newWidth;

            // 改行するかどうかの要因となるテキストボックスの横幅以内に残り文字表示領域を確保できるかどうかを確認
            bool result = false;
            // Only a width clamped to MaxWidth goes through the per-line measure in
            // AdjustTextboxWidth; any other width just gets a layout pass.
            if (newWidth == i_textBox.MaxWidth)
            {
                result = AdjustTextboxWidth(i_textBox, i_isUserEditing);
            }
            else
            {
                i_textBox.UpdateLayout();
            }

            // 最終行の右端に入力した文字が表示されようとしている文字左端のオーバーハングが入力域に収まっていない場合
            // TextBoxの右端が入力域からはみ出て入力中の文字が切れてしまう場合はTextBoxの右辺にオーバーハング分増加させる。
            if (!result)
            {
                considerLastLineSpace(i_textBox, typeface, frameWidth);
            }
        }

        /// <summary>
        /// Compare by vertical offset.
        /// </summary>
        /// <param name="i_drawingVisualX">Drawing visual X.</param>
        /// <param name="i_drawingVisualY">Drawing visual Y.</param>
        /// <returns>Comparison result.</returns>
        private static int compareByVerticalOffset(DrawingVisual i_drawingVisualX, DrawingVisual i_drawingVisualY)
        {
            // Null visuals sort before non-null ones, and equal Y offsets compare as 0. List.Sort
            // is not stable, so visuals at the same height may end up in either order.
            int result = 0;
            if (i_drawingVisualX is null)
            {
                if (i_drawingVisualY is null)
                {
                    result = 0;
                }
                else
                {
                    result = -1;
                }
            }
            else
            {
                if (i_drawingVisualY is null)
                {
                    result = 1;
                }
                else if (i_drawingVisualX.Offset.Y < i_drawingVisualY.Offset.Y)
                {
                    result = -1;
                }
                else if (i_drawingVisualY.Offset.Y < i_drawingVisualX.Offset.Y)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
            }

            return result;
        }
    }
}
