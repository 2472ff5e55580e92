/*
 * Static helpers for a WPF rich-text field editor. They copy, read and write formatting on Runs,
 * TextBlocks hosted in InlineUIContainers, Paragraphs and the FlowDocument, and keep a Win32 font
 * name and bold and italic flags as extended attributes next to the WPF properties. Reading goes
 * from a selection into a CDtFieldPropertyTextViewModel through SetRunTextProperty and
 * SetTextBlockProperty, which fold disagreeing values into mixed flags. Writing goes the other way
 * through the Apply methods, which map the Win32 name to a WPF FontFamily and take weight, style
 * and stretch from CDtFontUtility. WriteTag records chosen values as attributes, and the Get
 * readers prefer those attributes over the visible WPF properties. The remaining helpers split
 * runs at caret or selection points, remove selected content, splice serialized inlines and
 * paragraphs into the document, and resize a rotated field from a thumb drag.
 */
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Variable.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Field;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;

using Media = System.Windows.Media;
using Thumb = System.Windows.Controls.Primitives.Thumb;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Common
{
    /// <summary>
    /// Class CDtTextUtility
    /// </summary>
    public static class CDtTextUtility
    {
        /// <summary>
        /// The table Run
        /// </summary>
        private const string TAB_RUN = "<Run ";

        /// <summary>
        /// The table Run end
        /// </summary>
        private const string TAB_RUN_END = "</Run>";

        /// <summary>
        /// The table TextBlock
        /// </summary>
        private const string TAB_TEXTBLOCK = "<TextBlock ";

        /// <summary>
        /// The table Paragraph
        /// </summary>
        private const string TAB_PARAGRAPH = "<Paragraph ";

        #region Create Tag

        /// <summary>
        /// Clone Run Property
        /// </summary>
        /// <param name="i_text"> text for target run</param>
        /// <param name="i_run"> target run for clone</param>
        /// <returns> created run</returns>
        internal static Run CloneRunProperty(string i_text, Run i_run)
        {
            // result is declared outside the try so that the finally block can log the value being
            // returned. If anything throws before the assignment, the end entry shows null and the
            // exception goes on to the caller.
            Run result = null;
            try
            {
                // Like the other logged methods here, the start entry names the method through
                // reflection and lists its arguments. The matching LogFunctionEnd sits in finally,
                // so an end entry is written on a normal return and on an exception.
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_text, i_run);

                // The text comes from i_text rather than from i_run. This lets DivideRunTextInTwo
                // and DivideRunTextInThree give each slice of one run its own text while keeping
                // that run's formatting. i_run is read without a null check, so it must not be
                // null.
                result = new Run(i_text);
                result.FontFamily = i_run.FontFamily;
                result.FontSize = i_run.FontSize;
                // The brush is cloned so that a later change to one run's brush does not show on
                // the other run. A null foreground stays null instead of being cloned.
                result.Foreground = i_run.Foreground != null ? i_run.Foreground.Clone() : null;
                result.FontWeight = i_run.FontWeight;
                result.FontStyle = i_run.FontStyle;
                // TextDecorations and Tag are assigned as the same objects the source holds, not
                // as copies. FontStretch is not among the copied properties, so the new run takes
                // whatever stretch applies where it is inserted.
                result.TextDecorations = i_run.TextDecorations;
                result.Tag = i_run.Tag;
                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// Clone TextBlock Property
        /// </summary>
        /// <param name="i_textBlock"> target textblock for clone</param>
        /// <returns> created InlineUIContainer</returns>
        internal static InlineUIContainer CloneTextBlockProperty(TextBlock i_textBlock)
        {
            InlineUIContainer result = null;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_textBlock);

                // A new TextBlock is built from the source's text and visual properties and
                // wrapped in a new container, because a WPF element can have only one logical
                // parent. Tag and FontStretch are not copied here, and i_textBlock is read without
                // a null check.
                result = new InlineUIContainer(new TextBlock()
                {
                    Text = i_textBlock.Text,
                    FontFamily = i_textBlock.FontFamily,
                    FontSize = i_textBlock.FontSize,
                    Foreground = i_textBlock.Foreground != null ? i_textBlock.Foreground.Clone() : null,
                    FontWeight = i_textBlock.FontWeight,
                    FontStyle = i_textBlock.FontStyle,
                    TextDecorations = i_textBlock.TextDecorations,
                    TextWrapping = i_textBlock.TextWrapping
                });
                // The returned container is not yet in any paragraph, so the caller places it.
                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// Clone Paragraph Property
        /// </summary>
        /// <param name="i_paragraph"> target paragraph for clone</param>
        /// <returns> created Paragraph</returns>
        internal static Paragraph CloneParagraphProperty(Paragraph i_paragraph)
        {
            Paragraph result = null;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_paragraph);

                // Paragraph-level formatting is copied first, and the inline children are copied
                // by the loop below.
                result = new Paragraph();
                result.FontFamily = i_paragraph.FontFamily;
                result.FontSize = i_paragraph.FontSize;
                result.Foreground = i_paragraph.Foreground != null ? i_paragraph.Foreground.Clone() : null;
                result.FontWeight = i_paragraph.FontWeight;
                result.FontStyle = i_paragraph.FontStyle;
                result.TextDecorations = i_paragraph.TextDecorations;
                result.TextAlignment = i_paragraph.TextAlignment;
                result.LineHeight = i_paragraph.LineHeight;
                // The loop walks only the paragraph's direct inlines, in document order, through
                // NextInline. A Run gives a Run copy and an InlineUIContainer gives a container
                // copy. Any other inline type, such as a Span or LineBreak, gives no copy and is
                // left out of the result.
                for (Inline inline = i_paragraph.Inlines.FirstInline; inline != null; inline = inline.NextInline)
                {
                    Inline inlineTmp = null;
                    if (inline is Run)
                    {
                        Run tmpRun = inline as Run;
                        // The run's own text is passed, so the copy holds the whole run and not a
                        // slice.
                        inlineTmp = CloneRunProperty(tmpRun.Text, tmpRun);
                    }
                    else if (inline is InlineUIContainer)
                    {
                        // This step expects the container's child to be a TextBlock. The `as` cast
                        // gives null for any other child, and CloneTextBlockProperty reads its
                        // argument without a null check.
                        inlineTmp = CloneTextBlockProperty((inline as InlineUIContainer).Child as TextBlock);
                    }

                    if (inlineTmp != null)
                    {
                        // Copies are appended in the order they are met, so the new paragraph
                        // keeps the source's inline order.
                        result.Inlines.Add(inlineTmp);
                    }
                }
                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// Whether TextDecoration Collection has TextDecoration
        /// </summary>
        /// <param name="i_collection"> TextDecoration Collection </param>
        /// <param name="i_decoration"> TextDecoration Object </param>
        /// <returns> if has TextDecoration Object, return true. otherwise return false.</returns>
        internal static bool ContainsTextDecoration(TextDecorationCollection i_collection, TextDecoration i_decoration)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_collection, i_decoration);

                bool result = false;
                // Decorations match by TextDecoration.Location alone, so any decoration at the
                // same location (underline, strikethrough, baseline or overline) counts, whatever
                // its pen or offset. Callers pass TextDecorations.Underline[0] or
                // TextDecorations.Strikethrough[0], the single entry of those standard
                // collections. An empty collection gives false.
                foreach (TextDecoration key in i_collection)
                {
                    if (key.Location == i_decoration.Location)
                    {
                        result = true;
                        // The first match ends the search, so duplicate entries in the collection
                        // do not change the answer.
                        break;
                    }
                }
                return result;
            }
            finally
            {
                // Unlike most methods here, the end entry does not log the returned value.
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Clone Run Property
        /// </summary>
        /// <param name="i_text"> text for target run</param>
        /// <param name="i_inline"> target inline for clone</param>
        /// <returns> created run</returns>
        internal static Run CreateRunProperty(string i_text, Inline i_inline)
        {
            Run result = null;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_text, i_inline);

                // Only the text is set at first. Formatting is copied only from a Run or from a
                // TextBlock inside an InlineUIContainer. Any other inline type, or a container
                // whose child is not a TextBlock, gives a run that carries only i_text and takes
                // the rest from where it is placed.
                result = new Run(i_text);
                if (i_inline is Run)
                {
                    Run tmpRun = i_inline as Run;
                    result.FontFamily = tmpRun.FontFamily;
                    result.FontSize = tmpRun.FontSize;
                    result.Foreground = tmpRun.Foreground != null ? tmpRun.Foreground.Clone() : null;
                    result.FontWeight = tmpRun.FontWeight;
                    result.FontStyle = tmpRun.FontStyle;
                    // Unlike CloneRunProperty, this method also copies FontStretch, so a run made
                    // from an embedded TextBlock keeps the stretch chosen for that TextBlock's
                    // face.
                    result.FontStretch = tmpRun.FontStretch;
                    result.TextDecorations = tmpRun.TextDecorations;
                    result.Tag = tmpRun.Tag;
                }
                else if (i_inline is InlineUIContainer)
                {
                    // The `as` cast gives null for a child that is not a TextBlock, and then no
                    // property is copied.
                    TextBlock tmpTextBlock = (i_inline as InlineUIContainer).Child as TextBlock;
                    if (tmpTextBlock != null)
                    {
                        result.FontFamily = tmpTextBlock.FontFamily;
                        result.FontSize = tmpTextBlock.FontSize;
                        result.Foreground = tmpTextBlock.Foreground != null ? tmpTextBlock.Foreground.Clone() : null;
                        result.FontWeight = tmpTextBlock.FontWeight;
                        result.FontStyle = tmpTextBlock.FontStyle;
                        result.FontStretch = tmpTextBlock.FontStretch;
                        result.TextDecorations = tmpTextBlock.TextDecorations;
                        // Tag is taken over unchanged from either kind of source, as the same
                        // object.
                        result.Tag = tmpTextBlock.Tag;
                    }
                }
                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        #endregion

        #region Get Property

        /// <summary>
        /// to get win32 font name.
        /// </summary>
        /// <param name="i_flowDocument"> the document</param>
        /// <returns> win32 font name</returns>
        internal static string GetWin32FontName(FlowDocument i_flowDocument)
        {
            string result = null;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_flowDocument);

                // A non-empty string stored under ExtendAttributes.Win32FontFamily takes
                // precedence. A missing attribute, a value that is not a string, or an empty
                // string falls back to the string form of the document's WPF FontFamily.
                result = i_flowDocument.ReadAttribute(ExtendAttributes.Win32FontFamily) as string;
                if (String.IsNullOrEmpty(result))
                {
                    result = i_flowDocument.FontFamily.ToString();
                }
                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// to get win32 font name.
        /// </summary>
        /// <param name="run"> the run</param>
        /// <param name="i_flowDocument"> the document</param>
        /// <returns> win32 font name</returns>
        internal static string GetWin32FontName(Run run, FlowDocument i_flowDocument)
        {
            string result = null;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", run, i_flowDocument);

                // The run's own Win32FontFamily attribute wins when it is a non-empty string, the
                // same precedence as in the document overload.
                result = run.ReadAttribute(ExtendAttributes.Win32FontFamily) as string;
                if (String.IsNullOrEmpty(result))
                {
                    // Families are compared by their string form, and a match is taken to mean the
                    // run shows the document's font. The document's Win32 name is then used and
                    // written onto the run, so reading a run's font name can change the run.
                    // Example: with document name "X" and an equal family, the result is "X" and
                    // the run now carries "X".
                    if (run.FontFamily.ToString() == i_flowDocument.FontFamily.ToString())
                    {
                        result = CDtTextUtility.GetWin32FontName(i_flowDocument);

                        // If result is nothing by the above process, set tag to run
                        run.WriteAttribute(ExtendAttributes.Win32FontFamily, result);
                    }
                    else
                    {
                        // A run whose family differs from the document's gets the string form of
                        // its WPF family, and no attribute is written in this branch.
                        result = run.FontFamily.ToString();
                    }
                }
                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// to get win32 font name.
        /// </summary>
        /// <param name="textBlock"> the text block</param>
        /// <returns> win32 font name in textblock</returns>
        internal static string GetWin32FontName(TextBlock textBlock)
        {
            string result = null;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", textBlock);

                // This overload has no document to fall back on. An embedded TextBlock gets its
                // own attribute, or else the string form of its own FontFamily.
                result = textBlock.ReadAttribute(ExtendAttributes.Win32FontFamily) as string;
                if (String.IsNullOrEmpty(result))
                {
                    result = textBlock.FontFamily.ToString();
                }
                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        #endregion

        #region Write Content Tag

        /// <summary>
        /// Write tag by textrange.
        /// </summary>
        /// <param name="propertyTextVM">
        /// propertyTextVM
        /// </param>
        /// <param name="textrange">
        /// text range
        /// </param>
        /// <param name="i_propertyName">
        /// property Name
        /// </param>
        internal static void WriteTag(CDtFieldPropertyTextViewModel propertyTextVM, TextRange textrange, string i_propertyName)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    propertyTextVM,
                    textrange,
                    i_propertyName);

                //  When the start and end serve as paragraph, write tag by inline.
                Run pre = new Run(string.Empty, textrange.Start);
                // Inserting an empty Run at the range's start and end makes WPF split any Run that
                // crosses those positions. Removing the empty runs afterwards leaves the split
                // pieces in place. Because of this, tagging a whole Run reached at a boundary does
                // not reach the unselected text on the other side.
                Run post = new Run(string.Empty, textrange.End);
                Paragraph paragraph = textrange.Start.Paragraph;
                if (paragraph != null)
                {
                    paragraph.Inlines.Remove(pre);
                    paragraph.Inlines.Remove(post);
                }

                //  Init run
                Run preinline = null;
                // preinline records the Run that Start sits in when stepping forward once, and
                // once more if that lands on a position whose parent is a Paragraph, reaches a
                // position inside an InlineUIContainer. The loop below does not tag that Run.
                if (textrange.Start.Parent is Run)
                {
                    TextPointer tp = textrange.Start.GetNextContextPosition(LogicalDirection.Forward);
                    if (tp != null && tp.Parent is Paragraph)
                    {
                        tp = tp.GetNextContextPosition(LogicalDirection.Forward);
                    }
                    if (tp != null && tp.Parent is InlineUIContainer)
                    {
                        preinline = textrange.Start.Parent as Run;
                    }
                }
                Run afteroneline = null;
                // This mirrors the check above for End, stepping backward. A Run that End sits in
                // is recorded in afteroneline when an InlineUIContainer is reached just behind it,
                // and the loop does not tag it.
                if (textrange.End.Parent is Run)
                {
                    TextPointer tp = textrange.End.GetNextContextPosition(LogicalDirection.Backward);
                    if (tp != null && tp.Parent is Paragraph)
                    {
                        tp = tp.GetNextContextPosition(LogicalDirection.Backward);
                    }
                    if (tp != null && tp.Parent is InlineUIContainer)
                    {
                        afteroneline = textrange.End.Parent as Run;
                    }
                }

                // The walk visits Start and then each context position up to and including End (<=
                // 0), so an element that opens exactly at End is still visited. It also stops when
                // GetNextContextPosition returns null at the end of the content.
                for (TextPointer text_pointer = textrange.Start; text_pointer != null && text_pointer.CompareTo(textrange.End) <= 0;
                     text_pointer = text_pointer.GetNextContextPosition(LogicalDirection.Forward))
                {
                    // When the parent is inlineuicontainer at the arguments start and whose next is inline run with the arguments start, do not apply change, but with the following condition not.
                    if (text_pointer.GetPointerContext(LogicalDirection.Backward) == TextPointerContext.ElementStart
                        || text_pointer == textrange.Start)
                    {
                        // Because of the condition above, each element is handled once, just after
                        // its opening tag, plus whatever element Start lies in. Positions whose
                        // parent is a Paragraph pass neither type test and change nothing.
                        if (text_pointer.Parent is Run)
                        {
                            Run tmpRun = text_pointer.Parent as Run;

                            // if the arguments start or end exclude oneline start or end, output tag
                            if (tmpRun != preinline && tmpRun != afteroneline)
                            {
                                // The whole Run is tagged, which is why the boundaries were split
                                // first.
                                WriteTag(propertyTextVM, tmpRun, i_propertyName);
                            }
                        }
                        else if (text_pointer.Parent is InlineUIContainer)
                        {
                            // A container is tagged through its TextBlock, and a container with
                            // any other child is skipped.
                            TextBlock tmptextBlock = (text_pointer.Parent as InlineUIContainer).Child as TextBlock;
                            if (tmptextBlock != null)
                            {
                                WriteTag(propertyTextVM, tmptextBlock, i_propertyName);
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Write tag to textblock.
        /// </summary>
        /// <param name="propertyTextVM">
        /// propertyTextVM
        /// </param>
        /// <param name="i_document">
        /// document
        /// </param>
        /// <param name="i_propertyName">
        /// property name
        /// </param>
        internal static void WriteTag(CDtFieldPropertyTextViewModel propertyTextVM, FlowDocument i_document, string i_propertyName)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    propertyTextVM,
                    i_document,
                    i_propertyName);

                // Only FontName, IsBold and IsItalic are recorded on the document. Any other
                // property name, such as FontSize or Foreground, falls to default and writes
                // nothing.
                switch (i_propertyName)
                {
                    case "FontName":
                        // A null FontName leaves the document's attribute as it was. An empty
                        // string, which SetRunTextProperty uses for mixed fonts, is written.
                        if (propertyTextVM.FontName != null)
                        {
                            i_document.WriteAttribute(ExtendAttributes.Win32FontFamily, propertyTextVM.FontName);
                        }

                        break;
                    case "IsBold":
                        // Bold is recorded only when the model says bold can be chosen. Otherwise
                        // the document keeps its earlier IsBold attribute, if it has one.
                        if (propertyTextVM.IsBoldSelectable)
                        {
                            i_document.WriteAttribute(ExtendAttributes.IsBold, propertyTextVM.IsBold);
                        }

                        break;
                    case "IsItalic":
                        // The same rule as for bold: italic is stored only when IsItalicSelectable
                        // is true.
                        if (propertyTextVM.IsItalicSelectable)
                        {
                            i_document.WriteAttribute(ExtendAttributes.IsItalic, propertyTextVM.IsItalic);
                        }

                        break;
                    default:

                        break;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Write tag to run property.
        /// </summary>
        /// <param name="propertyTextVM">
        /// propertyTextVM
        /// </param>
        /// <param name="i_run">
        /// run
        /// </param>
        /// <param name="i_propertyName">
        /// property name
        /// </param>
        internal static void WriteTag(CDtFieldPropertyTextViewModel propertyTextVM, Run i_run, string i_propertyName)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    propertyTextVM,
                    i_run,
                    i_propertyName);

                switch (i_propertyName)
                {
                    // FontName is written here without a null check, so a null name is stored as
                    // it is. GetWin32FontName treats a null or empty stored value the same as no
                    // value and falls back to the run's family.
                    case "FontName":
                        i_run.WriteAttribute(ExtendAttributes.Win32FontFamily, propertyTextVM.FontName);
                        break;
                    case "IsBold":
                        // Bold and italic are gated by the selectable flags, as in the document
                        // overload, so an unselectable style leaves the run's earlier attribute in
                        // place.
                        if (propertyTextVM.IsBoldSelectable)
                        {
                            i_run.WriteAttribute(ExtendAttributes.IsBold, propertyTextVM.IsBold);
                        }

                        break;
                    case "IsItalic":
                        if (propertyTextVM.IsItalicSelectable)
                        {
                            i_run.WriteAttribute(ExtendAttributes.IsItalic, propertyTextVM.IsItalic);
                        }

                        break;
                    default:

                        break;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Write tag to textblock.
        /// </summary>
        /// <param name="propertyTextVM">
        /// propertyTextVM
        /// </param>
        /// <param name="i_textBlock">
        /// text block
        /// </param>
        /// <param name="i_propertyName">
        /// property name
        /// </param>
        internal static void WriteTag(CDtFieldPropertyTextViewModel propertyTextVM, TextBlock i_textBlock, string i_propertyName)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    propertyTextVM,
                    i_textBlock,
                    i_propertyName);

                switch (i_propertyName)
                {
                    case "FontName":
                        // The TextBlock overload follows the same rules as the Run overload: the
                        // name is written unconditionally, and bold and italic only when
                        // selectable.
                        i_textBlock.WriteAttribute(ExtendAttributes.Win32FontFamily, propertyTextVM.FontName);
                        break;
                    case "IsBold":
                        if (propertyTextVM.IsBoldSelectable)
                        {
                            i_textBlock.WriteAttribute(ExtendAttributes.IsBold, propertyTextVM.IsBold);
                        }

                        break;
                    case "IsItalic":
                        if (propertyTextVM.IsItalicSelectable)
                        {
                            i_textBlock.WriteAttribute(ExtendAttributes.IsItalic, propertyTextVM.IsItalic);
                        }

                        break;
                    default:

                        break;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Apply Content Property

        /// <summary>
        /// to get wpf font family name by win32 name.
        /// </summary>
        /// <param name="i_fontName"> the win32 font name</param>
        /// <returns> WPF Fontfamily</returns>
        internal static FontFamily GetWpfFontFamilyFromWin32FontName(string i_fontName)
        {
            FontFamily result = null;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_fontName);

                // CDtFontUtility.GetMatchingFontTable looks up an entry for the given Win32 name,
                // and null means there is no entry.
                CDtFontMatchingTable table = CDtFontUtility.GetMatchingFontTable(i_fontName);
                if (table != null)
                {
                    string target = i_fontName;
                    // When an entry is found, the family is always built from table.WpfFontName.
                    // The comparison only decides whether target is reassigned, and both branches
                    // end at that name.
                    if (i_fontName != table.WpfFontName)
                    {
                        target = table.WpfFontName;
                    }
                    result = new FontFamily(target);
                }
                else
                {
                    // Without an entry, the Win32 name goes straight to the FontFamily
                    // constructor. Callers in this class check for a null or empty name before
                    // calling.
                    result = new FontFamily(i_fontName);
                }
                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// Apply all textblock text property of content
        /// </summary>
        /// <param name="propertyTextVM">
        /// viewmodel
        /// </param>
        /// <param name="textrange">
        /// text range
        /// </param>
        internal static void ApplyAllTextBlockTextProperty(CDtFieldPropertyTextViewModel propertyTextVM, TextRange textrange)
        {
            try
            {
                // Each call below is a separate pass over the whole range for one property.
                // FontName runs first, so the later bold, italic and stretch updates are worked
                // out against the new family.
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", propertyTextVM, textrange);

                // Apply FontName
                ApplyTextBlockTextProperty("FontName", propertyTextVM, textrange);

                // Apply FontSize
                ApplyTextBlockTextProperty("FontSize", propertyTextVM, textrange);

                // Apply Foreground
                ApplyTextBlockTextProperty("Foreground", propertyTextVM, textrange);

                // Apply Bold
                ApplyTextBlockTextProperty("IsBold", propertyTextVM, textrange);

                // Apply Italic
                ApplyTextBlockTextProperty("IsItalic", propertyTextVM, textrange);

                // Apply Underline
                ApplyTextBlockTextProperty("IsUnderLine", propertyTextVM, textrange);

                // Apply Strikethrough
                ApplyTextBlockTextProperty("IsStrikeThrough", propertyTextVM, textrange);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Apply textblock text property of content
        /// </summary>
        /// <param name="i_propertyName">
        /// property name
        /// </param>
        /// <param name="propertyTextVM">
        /// viewmodel
        /// </param>
        /// <param name="textrange">
        /// text range
        /// </param>
        internal static void ApplyTextBlockTextProperty(string i_propertyName, CDtFieldPropertyTextViewModel propertyTextVM, TextRange textrange)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_propertyName,
                    propertyTextVM,
                    textrange);

                // In case Inline UI Container
                for (TextPointer start = textrange.Start; start != null && start.CompareTo(textrange.End) < 0; start = start.GetNextContextPosition(LogicalDirection.Forward))
                {
                    // The walk uses < End, so a container that opens exactly at End is left out,
                    // unlike WriteTag's walk. Only a position just after an InlineUIContainer's
                    // opening tag acts, so each container is handled once. Runs in the range are
                    // not changed here, and ApplyRunTextProperty is the Run counterpart.
                    if (start.GetPointerContext(LogicalDirection.Backward) == TextPointerContext.ElementStart && start.Parent is InlineUIContainer)
                    {
                        InlineUIContainer inlineUIContainer = start.Parent as InlineUIContainer;
                        if (inlineUIContainer != null)
                        {
                            TextBlock textBlock = inlineUIContainer.Child as TextBlock;
                            if (textBlock != null)
                            {
                                switch (i_propertyName)
                                {
                                    case "FontName":
                                        ApplyTextBlockFontName(propertyTextVM, textBlock);
                                        break;
                                    case "FontSize":
                                        if (!string.IsNullOrEmpty(propertyTextVM.FontSize))
                                        {
                                            textBlock.FontSize = System.Convert.ToDouble(propertyTextVM.FontSize, CultureInfo.CurrentCulture);
                                        }

                                        break;
                                    case "Foreground":
                                        // A null model brush, the mixed state, leaves each
                                        // TextBlock's foreground unchanged. A non-null brush is
                                        // assigned as the same instance to every TextBlock in the
                                        // range.
                                        if (propertyTextVM.Foreground != null)
                                        {
                                            textBlock.Foreground = propertyTextVM.Foreground;
                                        }

                                        break;
                                    case "IsBold":
                                    case "IsItalic":
                                        ApplyTextBlockBoldItalic(i_propertyName, propertyTextVM, textBlock);
                                        break;
                                    case "IsUnderLine":
                                    case "IsStrikeThrough":
                                        ApplyTextBlockTextDecoration(i_propertyName, propertyTextVM, textBlock);
                                        break;
                                    default:

                                        break;
                                }

                                // After a change of font, bold or italic, the stretch is worked
                                // out again, because GetFontStrech takes family, name, weight and
                                // style together. For FontName the model's new name is used. For
                                // bold or italic the TextBlock's stored name, or else its family
                                // string, is used.
                                if (i_propertyName == "FontName" || i_propertyName == "IsBold" || i_propertyName == "IsItalic")
                                {
                                    string fontName = null;
                                    if (i_propertyName == "FontName")
                                    {
                                        fontName = propertyTextVM.FontName;
                                    }
                                    else
                                    {
                                        fontName = GetWin32FontName(textBlock);
                                    }

                                    // The family, weight and style are read after the switch above
                                    // has applied the change, so the stretch matches the new face.
                                    textBlock.FontStretch = CDtFontUtility.GetFontStrech(textBlock.FontFamily, fontName, textBlock.FontWeight, textBlock.FontStyle);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Apply textblock font name of content
        /// </summary>
        /// <param name="propertyTextVM">
        /// viewmodel
        /// </param>
        /// <param name="textBlock">
        /// text block
        /// </param>
        internal static void ApplyTextBlockFontName(CDtFieldPropertyTextViewModel propertyTextVM, TextBlock textBlock)
        {
            // A null or empty name changes nothing. Otherwise the family is mapped through
            // GetWpfFontFamilyFromWin32FontName, and the weight is set again for the new family
            // from the model's IsBold, because bold and normal weights come from CDtFontUtility
            // per family and name. FontStyle is not touched here.
            if (!string.IsNullOrEmpty(propertyTextVM.FontName))
            {
                textBlock.FontFamily = GetWpfFontFamilyFromWin32FontName(propertyTextVM.FontName);
                if (propertyTextVM.IsBold)
                {
                    textBlock.FontWeight = CDtFontUtility.GetBoldWeight(textBlock.FontFamily, propertyTextVM.FontName);
                }
                else
                {
                    textBlock.FontWeight = CDtFontUtility.GetNormalWeight(textBlock.FontFamily, propertyTextVM.FontName);
                }
            }
        }

        /// <summary>
        /// Apply textblock Bold Italic of content
        /// </summary>
        /// <param name="i_propertyName">
        /// property name
        /// </param>
        /// <param name="propertyTextVM">
        /// viewmodel
        /// </param>
        /// <param name="textBlock">
        /// text block
        /// </param>
        internal static void ApplyTextBlockBoldItalic(string i_propertyName, CDtFieldPropertyTextViewModel propertyTextVM, TextBlock textBlock)
        {
            // The TextBlock's own Win32 name is used (its attribute, or else its family), not the
            // model's FontName, so each TextBlock gets a face of its own font.
            string win32FontName = GetWin32FontName(textBlock);

            // In case Bold
            if (i_propertyName == "IsBold")
            {
                // IsBold changes only FontWeight. Any other name, which from
                // ApplyTextBlockTextProperty means IsItalic, changes only FontStyle.
                if (propertyTextVM.IsBold)
                {
                    textBlock.FontWeight = CDtFontUtility.GetBoldWeight(textBlock.FontFamily, win32FontName);
                }
                else
                {
                    textBlock.FontWeight = CDtFontUtility.GetNormalWeight(textBlock.FontFamily, win32FontName);
                }
            }
            else
            {
                if (propertyTextVM.IsItalic)
                {
                    textBlock.FontStyle = CDtFontUtility.GetItalicStyle(textBlock.FontFamily, win32FontName);
                }
                else
                {
                    textBlock.FontStyle = CDtFontUtility.GetNormalStyle(textBlock.FontFamily, win32FontName);
                }
            }
        }

        /// <summary>
        /// Apply textblock TextDecoration of content
        /// </summary>
        /// <param name="i_propertyName">
        /// property name
        /// </param>
        /// <param name="propertyTextVM">
        /// viewmodel
        /// </param>
        /// <param name="textBlock">
        /// text block
        /// </param>
        internal static void ApplyTextBlockTextDecoration(string i_propertyName, CDtFieldPropertyTextViewModel propertyTextVM, TextBlock textBlock)
        {
            // The collection is built from scratch instead of being edited, so the result holds at
            // most an underline and a strikethrough. The decoration being set follows the model,
            // and the other one is kept only if the TextBlock had it. Example: underline plus
            // strikethrough, with IsUnderLine false in the model, leaves only strikethrough.
            // Overline and baseline are not carried over.
            TextDecorationCollection updateTextDecoration = new TextDecorationCollection();
            TextDecorationCollection pretextDecoration = null;

            //  Make textdecoration.
            pretextDecoration = textBlock.TextDecorations as TextDecorationCollection;
            if (i_propertyName == "IsUnderLine")
            {
                if (propertyTextVM.IsUnderLine)
                {
                    updateTextDecoration.Add(TextDecorations.Underline);
                }

                // if has strikethrough
                if (pretextDecoration != null && ContainsTextDecoration(pretextDecoration, TextDecorations.Strikethrough[0]))
                {
                    updateTextDecoration.Add(TextDecorations.Strikethrough);
                }
            }
            else
            {
                if (propertyTextVM.IsStrikeThrough)
                {
                    updateTextDecoration.Add(TextDecorations.Strikethrough);
                }

                // if has underline
                if (pretextDecoration != null && ContainsTextDecoration(pretextDecoration, TextDecorations.Underline[0]))
                {
                    updateTextDecoration.Add(TextDecorations.Underline);
                }
            }

            // The new collection replaces the TextBlock's decorations as a whole.
            textBlock.TextDecorations = updateTextDecoration;
        }

        #endregion

        #region Set CurrentContentProperty

        /// <summary>
        /// to get bold information
        /// </summary>
        /// <param name="run"> the run</param>
        /// <param name="i_flowDocument"> the document</param>
        /// <returns> bold(true), not bold(false)</returns>
        internal static bool GetIsBold(Run run, FlowDocument i_flowDocument)
        {
            bool result = false;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", run);

                // The name is read first because the font-based check below needs it. This call
                // can also write the document's font name onto the run, as GetWin32FontName(Run,
                // FlowDocument) does for runs that show the document font.
                string win32FontName = CDtTextUtility.GetWin32FontName(run, i_flowDocument);
                // A bool stored under IsBold is taken as the answer. A missing attribute, or a
                // value of any other type, falls back to comparing the run's actual weight.
                object attribute = run.ReadAttribute(ExtendAttributes.IsBold);

                // If tag existed, source is tag.
                if (attribute is bool)
                {
                    result = (bool)attribute;
                }
                else
                {
                    // If new font in the system, does not cause InvalidFontException.
                    try
                    {
                        // Bold is reported only when the run's weight equals the bold weight
                        // CDtFontUtility gives for this family and name, and CDtFontManager says
                        // bold can be chosen for the invariant-culture name. `&` evaluates both
                        // sides. If CDtInvalidFontException is thrown, the error is logged and the
                        // method returns false.
                        bool selectable = CDtFontManager.IsBoldSelectable(CDtFontManager.GetInvariantCultureFontName(win32FontName));

                        // If boldselectable fails,show as bold
                        result = (run.FontWeight == CDtFontUtility.GetBoldWeight(run.FontFamily, win32FontName)) & selectable;
                    }
                    catch (CDtInvalidFontException)
                    {
                        CDtVariableEditorDefines.Logger.LogError("unexcepted font");
                    }
                }

                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// to get bold information
        /// </summary>
        /// <param name="textBlock"> the text block</param>
        /// <returns> bold(true), not bold(false)</returns>
        internal static bool GetIsBold(TextBlock textBlock)
        {
            bool result = false;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", textBlock);

                string win32FontName = CDtTextUtility.GetWin32FontName(textBlock);
                // This TextBlock overload uses the same precedence, a stored bool first and then
                // the font check, with no document involved.
                object attribute = textBlock.ReadAttribute(ExtendAttributes.IsBold);

                // If tag existed, source is tag.
                if (attribute is bool)
                {
                    result = (bool)attribute;
                }
                else
                {
                    // If new font in the system, does not cause InvalidFontException.
                    try
                    {
                        // As in the Run overload, both operands of `&` are evaluated. A
                        // CDtInvalidFontException leaves result false.
                        bool selectable = CDtFontManager.IsBoldSelectable(CDtFontManager.GetInvariantCultureFontName(win32FontName));
                        result = (textBlock.FontWeight == CDtFontUtility.GetBoldWeight(textBlock.FontFamily, win32FontName)) & selectable;
                    }
                    catch (CDtInvalidFontException)
                    {
                        CDtVariableEditorDefines.Logger.LogError("unexcepted font");
                    }
                }

                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// to get italic information
        /// </summary>
        /// <param name="run"> the run</param>
        /// <param name="i_flowDocument"> the document</param>
        /// <returns> italic(true), not italic(false)</returns>
        internal static bool GetIsItalic(Run run, FlowDocument i_flowDocument)
        {
            bool result = false;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", run);

                string win32FontName = CDtTextUtility.GetWin32FontName(run, i_flowDocument);
                // A bool stored under IsItalic wins, and anything else falls back to comparing the
                // run's FontStyle.
                object attribute = run.ReadAttribute(ExtendAttributes.IsItalic);

                // If tag existed, source is tag.
                if (attribute is bool)
                {
                    result = (bool)attribute;
                }
                else
                {
                    // If new font in the system, does not cause InvalidFontException.
                    try
                    {
                        // Italic is reported only when the run's style equals CDtFontUtility's
                        // italic style for this family and name and the font manager says italic
                        // can be chosen. An invalid-font exception leaves the result false.
                        bool selectable = CDtFontManager.IsItalicSelectable(CDtFontManager.GetInvariantCultureFontName(win32FontName));

                        // If italic selectable fails,show as italic
                        result = (run.FontStyle == CDtFontUtility.GetItalicStyle(run.FontFamily, win32FontName)) & selectable;
                    }
                    catch (CDtInvalidFontException)
                    {
                        CDtVariableEditorDefines.Logger.LogError("unexcepted font");
                    }
                }

                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// to get italic information
        /// </summary>
        /// <param name="textBlock"> the text block</param>
        /// <returns> italic(true), not italic(false)</returns>
        internal static bool GetIsItalic(TextBlock textBlock)
        {
            bool result = false;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", textBlock);

                string win32FontName = CDtTextUtility.GetWin32FontName(textBlock);
                // The TextBlock's stored IsItalic bool wins, and otherwise the TextBlock's own
                // FontStyle is compared.
                object attribute = textBlock.ReadAttribute(ExtendAttributes.IsItalic);

                // If tag existed, source is tag.
                if (attribute is bool)
                {
                    result = (bool)attribute;
                }
                else
                {
                    // If new font in the system, does not cause InvalidFontException.
                    try
                    {
                        bool selectable = CDtFontManager.IsItalicSelectable(CDtFontManager.GetInvariantCultureFontName(win32FontName));
                        result = (textBlock.FontStyle == CDtFontUtility.GetItalicStyle(textBlock.FontFamily, win32FontName)) & selectable;
                    }
                    catch (CDtInvalidFontException)
                    {
                        CDtVariableEditorDefines.Logger.LogError("unexcepted font");
                    }
                }
                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        #endregion

        #region Apply On Selection

        /// <summary>
        /// Set Run Text Property
        /// </summary>
        /// <param name="contentPropertyVM"> viewmodel for content property</param>
        /// <param name="IsMixedFontName"> name is mixed or not</param>
        /// <param name="IsMixedFontSize"> size is mixed or not</param>
        /// <param name="IsMixedForeground"> foreground is mixed or not</param>
        /// <param name="IsMixedBold"> bold is mixed or not</param>
        /// <param name="IsMixedItaric"> italic is mixed or not</param>
        /// <param name="IsMixedUnderLine"> underline is mixed or not</param>
        /// <param name="IsMixedStrikeThrough"> strikethrough is mixed or not</param>
        /// <param name="HasSetBold"> already bold is set or not</param>
        /// <param name="HasSetItaric"> already italic is set or not</param>
        /// <param name="HasSetUnderLine"> already underline is set or not</param>
        /// <param name="HasSetStrikeThrough"> already strikehtough is set or not</param>
        /// <param name="run"> the run</param>
        /// <param name="i_flowDocument"> the document</param>
        internal static void SetRunTextProperty(
            CDtFieldPropertyTextViewModel contentPropertyVM,
            ref bool IsMixedFontName,
            ref bool IsMixedFontSize,
            ref bool IsMixedForeground,
            ref bool IsMixedBold,
            ref bool IsMixedItaric,
            ref bool IsMixedUnderLine,
            ref bool IsMixedStrikeThrough,
            ref bool HasSetBold,
            ref bool HasSetItaric,
            ref bool HasSetUnderLine,
            ref bool HasSetStrikeThrough,
            Run run,
            FlowDocument i_flowDocument)
        {
            // Set font name
            if (!IsMixedFontName)
            {
                // This method is called once per Run with the same model and flags. The first
                // value seen fills the model, and later values are compared with it. The first
                // difference switches the model to its mixed value and sets the flag, so later
                // runs skip that property. Example: fonts "A", "A", "B" leave "A" after two runs,
                // then "" with IsMixedFontName true.
                string win32FontName = GetWin32FontName(run, i_flowDocument);
                // An empty FontName counts as not yet set, so a name already in the model before
                // the first call is compared, not replaced. Once the name is mixed, the
                // IsMixedFontName check above keeps the empty value from being refilled.
                if (string.IsNullOrEmpty(contentPropertyVM.FontName))
                {
                    contentPropertyVM.FontName = win32FontName;
                }
                else if (contentPropertyVM.FontName != win32FontName)
                {
                    contentPropertyVM.FontName = string.Empty;
                    IsMixedFontName = true;
                }
            }

            // Set font size
            if (!IsMixedFontSize)
            {
                // Sizes are compared as current-culture strings: 12 gives "12", and 10.5 gives
                // "10.5" under a culture with a decimal dot. Two sizes that print the same count
                // as equal. The mixed state is null.
                if (string.IsNullOrEmpty(contentPropertyVM.FontSize))
                {
                    contentPropertyVM.FontSize = System.Convert.ToString(run.FontSize, CultureInfo.CurrentCulture);
                }
                else if (contentPropertyVM.FontSize != System.Convert.ToString(run.FontSize, CultureInfo.CurrentCulture))
                {
                    contentPropertyVM.FontSize = null;
                    IsMixedFontSize = true;
                }
            }

            // Set foreground
            if (!IsMixedForeground)
            {
                // A null model brush counts as unset. When the run's foreground is also null, the
                // model stays null and the next run fills it.
                if (contentPropertyVM.Foreground == null)
                {
                    contentPropertyVM.Foreground = run.Foreground;
                }
                else
                {
                    // Brushes are compared by ToString. Two SolidColorBrush instances of the same
                    // color print the same color string and count as equal. A run with a null
                    // foreground against a non-null model counts as different.
                    string preForeground = contentPropertyVM.Foreground.ToString();
                    string forgroundRun = run.Foreground != null ? run.Foreground.ToString() : null;
                    if (preForeground != forgroundRun)
                    {
                        contentPropertyVM.Foreground = null;
                        IsMixedForeground = true;
                    }
                }
            }

            // Set bold
            if (!IsMixedBold)
            {
                // Bold needs HasSetBold because a bool has no unset value. The first run sets the
                // value and HasSetBold. A later run that disagrees sets IsBold to false and marks
                // it mixed.
                bool isBold = GetIsBold(run, i_flowDocument);
                if (HasSetBold)
                {
                    if (contentPropertyVM.IsBold != isBold)
                    {
                        contentPropertyVM.IsBold = false;
                        IsMixedBold = true;
                    }
                }
                else
                {
                    contentPropertyVM.IsBold = isBold;
                    HasSetBold = true;
                }
            }

            // Set italic
            if (!IsMixedItaric)
            {
                // Italic follows the same pattern as bold, with HasSetItaric recording that a
                // first value was taken.
                bool isItalic = GetIsItalic(run, i_flowDocument);
                if (HasSetItaric)
                {
                    if (contentPropertyVM.IsItalic != isItalic)
                    {
                        contentPropertyVM.IsItalic = false;
                        IsMixedItaric = true;
                    }
                }
                else
                {
                    contentPropertyVM.IsItalic = isItalic;
                    HasSetItaric = true;
                }
            }

            // Set Underline
            if (!IsMixedUnderLine)
            {
                if (HasSetUnderLine)
                {
                    // Underline is taken from the run's decorations through
                    // ContainsTextDecoration, so only the decoration's location matters.
                    if (contentPropertyVM.IsUnderLine != ContainsTextDecoration(run.TextDecorations, TextDecorations.Underline[0]))
                    {
                        contentPropertyVM.IsUnderLine = false;
                        IsMixedUnderLine = true;
                    }
                }
                else
                {
                    contentPropertyVM.IsUnderLine = ContainsTextDecoration(run.TextDecorations, TextDecorations.Underline[0]);
                    HasSetUnderLine = true;
                }
            }

            // Set Strikethorugh
            if (!IsMixedStrikeThrough)
            {
                if (HasSetStrikeThrough)
                {
                    // Strikethrough follows the underline pattern, and a mixed state shows as
                    // false.
                    if (contentPropertyVM.IsStrikeThrough != ContainsTextDecoration(run.TextDecorations, TextDecorations.Strikethrough[0]))
                    {
                        contentPropertyVM.IsStrikeThrough = false;
                        IsMixedStrikeThrough = true;
                    }
                }
                else
                {
                    contentPropertyVM.IsStrikeThrough = ContainsTextDecoration(run.TextDecorations, TextDecorations.Strikethrough[0]);
                    HasSetStrikeThrough = true;
                }
            }
        }

        /// <summary>
        /// Set TextBlock Property
        /// </summary>
        /// <param name="contentPropertyVM"> viewmodel for content property</param>
        /// <param name="IsMixedFontName"> name is mixed or not</param>
        /// <param name="IsMixedFontSize"> size is mixed or not</param>
        /// <param name="IsMixedForeground"> foreground is mixed or not</param>
        /// <param name="IsMixedBold"> bold is mixed or not</param>
        /// <param name="IsMixedItaric"> italic is mixed or not</param>
        /// <param name="IsMixedUnderLine"> underline is mixed or not</param>
        /// <param name="IsMixedStrikeThrough"> strikethrough is mixed or not</param>
        /// <param name="HasSetBold"> already bold is set or not</param>
        /// <param name="HasSetItaric"> already italic is set or not</param>
        /// <param name="HasSetUnderLine"> already underline is set or not</param>
        /// <param name="HasSetStrikeThrough"> already strikehtough is set or not</param>
        /// <param name="textBlock"> the text block</param>
        internal static void SetTextBlockProperty(
            CDtFieldPropertyTextViewModel contentPropertyVM,
            ref bool IsMixedFontName,
            ref bool IsMixedFontSize,
            ref bool IsMixedForeground,
            ref bool IsMixedBold,
            ref bool IsMixedItaric,
            ref bool IsMixedUnderLine,
            ref bool IsMixedStrikeThrough,
            ref bool HasSetBold,
            ref bool HasSetItaric,
            ref bool HasSetUnderLine,
            ref bool HasSetStrikeThrough,
            TextBlock textBlock)
        {
            // Set font name
            if (!IsMixedFontName)
            {
                // This method does the same folding as SetRunTextProperty, reading from an
                // embedded TextBlock. Both methods take the same model and flags, so a caller can
                // pass Runs and TextBlocks of one selection in turn and get one combined result.
                string win32FontName = GetWin32FontName(textBlock);
                if (string.IsNullOrEmpty(contentPropertyVM.FontName))
                {
                    contentPropertyVM.FontName = win32FontName;
                }
                else if (contentPropertyVM.FontName != win32FontName)
                {
                    contentPropertyVM.FontName = string.Empty;
                    IsMixedFontName = true;
                }
            }

            // Set font size
            if (!IsMixedFontSize)
            {
                if (string.IsNullOrEmpty(contentPropertyVM.FontSize))
                {
                    // The size is formatted with the current culture, the same way as for runs, so
                    // a Run and a TextBlock with equal sizes match.
                    contentPropertyVM.FontSize = System.Convert.ToString(textBlock.FontSize, CultureInfo.CurrentCulture);
                }
                else if (contentPropertyVM.FontSize != System.Convert.ToString(textBlock.FontSize, CultureInfo.CurrentCulture))
                {
                    contentPropertyVM.FontSize = null;
                    IsMixedFontSize = true;
                }
            }

            // Set foreground
            if (!IsMixedForeground)
            {
                if (contentPropertyVM.Foreground == null)
                {
                    contentPropertyVM.Foreground = textBlock.Foreground;
                }
                else
                {
                    string preForeground = contentPropertyVM.Foreground.ToString();
                    // Foreground is compared by ToString, the same way as for runs, and a null
                    // TextBlock foreground gives null.
                    string forgroundRun = textBlock.Foreground != null ? textBlock.Foreground.ToString() : null;
                    if (preForeground != forgroundRun)
                    {
                        contentPropertyVM.Foreground = null;
                        IsMixedForeground = true;
                    }
                }
            }

            // Set bold
            if (!IsMixedBold)
            {
                // GetIsBold(TextBlock) uses the TextBlock's own attribute or weight, with no
                // document fallback.
                bool isBold = GetIsBold(textBlock);
                if (HasSetBold)
                {
                    if (contentPropertyVM.IsBold != isBold)
                    {
                        contentPropertyVM.IsBold = false;
                        IsMixedBold = true;
                    }
                }
                else
                {
                    contentPropertyVM.IsBold = isBold;
                    HasSetBold = true;
                }
            }

            // Set italic
            if (!IsMixedItaric)
            {
                bool isItalic = GetIsItalic(textBlock);
                if (HasSetItaric)
                {
                    if (contentPropertyVM.IsItalic != isItalic)
                    {
                        contentPropertyVM.IsItalic = false;
                        IsMixedItaric = true;
                    }
                }
                else
                {
                    contentPropertyVM.IsItalic = isItalic;
                    HasSetItaric = true;
                }
            }

            // Set Underline
            if (!IsMixedUnderLine)
            {
                if (HasSetUnderLine)
                {
                    if (contentPropertyVM.IsUnderLine != ContainsTextDecoration(textBlock.TextDecorations, TextDecorations.Underline[0]))
                    {
                        contentPropertyVM.IsUnderLine = false;
                        IsMixedUnderLine = true;
                    }
                }
                else
                {
                    contentPropertyVM.IsUnderLine = ContainsTextDecoration(textBlock.TextDecorations, TextDecorations.Underline[0]);
                    HasSetUnderLine = true;
                }
            }

            // Set Strikethorugh
            if (!IsMixedStrikeThrough)
            {
                if (HasSetStrikeThrough)
                {
                    if (contentPropertyVM.IsStrikeThrough != ContainsTextDecoration(textBlock.TextDecorations, TextDecorations.Strikethrough[0]))
                    {
                        contentPropertyVM.IsStrikeThrough = false;
                        IsMixedStrikeThrough = true;
                    }
                }
                else
                {
                    contentPropertyVM.IsStrikeThrough = ContainsTextDecoration(textBlock.TextDecorations, TextDecorations.Strikethrough[0]);
                    HasSetStrikeThrough = true;
                }
            }
        }

        #endregion

        #region Apply On Content

        /// <summary>
        /// Apply run text property of content
        /// </summary>
        /// <param name="i_propertyName">
        /// property name
        /// </param>
        /// <param name="propertyTextVM">
        /// viewmodel
        /// </param>
        /// <param name="textrange">
        /// text range
        /// </param>
        /// <param name="i_flowDocument">
        /// flow document
        /// </param>
        internal static void ApplyRunTextProperty(string i_propertyName, CDtFieldPropertyTextViewModel propertyTextVM, TextRange textrange, FlowDocument i_flowDocument)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_propertyName,
                    propertyTextVM,
                    textrange);

                // In case Run
                switch (i_propertyName)
                {
                    // TextRange.ApplyPropertyValue sets the family over exactly the range and
                    // splits runs at its ends. The weight and style of each run in the range are
                    // then worked out again for the new name from the run's stored bold and italic
                    // attributes.
                    case "FontName":
                        if (!string.IsNullOrEmpty(propertyTextVM.FontName))
                        {
                            textrange.ApplyPropertyValue(Run.FontFamilyProperty, GetWpfFontFamilyFromWin32FontName(propertyTextVM.FontName));
                            UpdateRunTextBoldItalicProperty(textrange, propertyTextVM.FontName);
                        }

                        break;
                    case "FontSize":
                        if (!string.IsNullOrEmpty(propertyTextVM.FontSize))
                        {
                            // The size string is parsed with the current culture, as in
                            // ApplyTextBlockTextProperty, and an empty string leaves sizes as they
                            // were.
                            textrange.ApplyPropertyValue(Run.FontSizeProperty, System.Convert.ToDouble(propertyTextVM.FontSize, CultureInfo.CurrentCulture));
                        }

                        break;
                    case "Foreground":
                        if (propertyTextVM.Foreground != null)
                        {
                            // A null brush, the mixed state, is skipped. Otherwise the model's
                            // brush is applied over the range.
                            textrange.ApplyPropertyValue(Run.ForegroundProperty, propertyTextVM.Foreground);
                        }

                        break;
                    case "IsBold":
                    case "IsItalic":
                        // Both flags are passed, and i_propertyName tells
                        // ApplyRunTextBoldItalicProperty which one to apply.
                        ApplyRunTextBoldItalicProperty(textrange, propertyTextVM.IsBold, propertyTextVM.IsItalic, i_flowDocument, i_propertyName);
                        break;
                    case "IsUnderLine":
                    case "IsStrikeThrough":
                        ApplyRunTextDecorationProperty(i_propertyName, propertyTextVM, textrange);
                        break;
                    default:

                        break;
                }

                // For FontName, the new name is passed on to UpdateRunTextFontStretchProperty. For
                // IsBold or IsItalic, fontName stays null, and so does an empty model name, so
                // that method looks up each run's own Win32 name.
                if (i_propertyName == "FontName" || i_propertyName == "IsBold" || i_propertyName == "IsItalic")
                {
                    string fontName = null;
                    if (i_propertyName == "FontName")
                    {
                        fontName = propertyTextVM.FontName;
                    }

                    UpdateRunTextFontStretchProperty(textrange, fontName, i_flowDocument);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Apply run TextDecoration of content
        /// </summary>
        /// <param name="i_propertyName">
        /// property name
        /// </param>
        /// <param name="propertyTextVM">
        /// viewmodel
        /// </param>
        /// <param name="textrange">
        /// text range
        /// </param>
        internal static void ApplyRunTextDecorationProperty(string i_propertyName, CDtFieldPropertyTextViewModel propertyTextVM, TextRange textrange)
        {
            // Each step pairs the current position with the next context position, cut at End,
            // into a small range. Only pieces that start inside a Run are changed. Working piece
            // by piece lets each piece keep its own other decoration. Example: with "ab"
            // underlined and "cd" plain, setting strikethrough gives "ab" underline and
            // strikethrough, and "cd" strikethrough only.
            for (TextPointer start = textrange.Start; start != null && start.CompareTo(textrange.End) < 0; start = start.GetNextContextPosition(LogicalDirection.Forward))
            {
                TextPointer next = start.GetNextContextPosition(LogicalDirection.Forward);
                if (next == null)
                {
                    // A null next position means the end of the content, and the walk stops.
                    break;
                }

                if (next.CompareTo(textrange.End) >= 0)
                {
                    // The last piece is cut at End, so decorations are not applied past the range.
                    next = textrange.End;
                }

                TextRange tmptextrange = new TextRange(start, next);

                // Make TextDecoration.
                TextDecorationCollection updateTextDecoration = new TextDecorationCollection();
                TextDecorationCollection pretextDecoration = null;

                if (start.Parent is Run)
                {
                    // GetPropertyValue returns DependencyProperty.UnsetValue when the piece holds
                    // more than one value. pretextDecoration then stays null and the other
                    // decoration is not kept for that piece.
                    object textDecoration = tmptextrange.GetPropertyValue(Run.TextDecorationsProperty);
                    if (textDecoration != DependencyProperty.UnsetValue)
                    {
                        pretextDecoration = textDecoration as TextDecorationCollection;
                    }

                    // The decoration being set follows the model, and the other one is kept only
                    // if the piece had it, as in ApplyTextBlockTextDecoration.
                    if (i_propertyName == "IsUnderLine")
                    {
                        if (propertyTextVM.IsUnderLine)
                        {
                            updateTextDecoration.Add(TextDecorations.Underline);
                        }

                        // if has strikethrough
                        if (pretextDecoration != null && ContainsTextDecoration(pretextDecoration, TextDecorations.Strikethrough[0]))
                        {
                            updateTextDecoration.Add(TextDecorations.Strikethrough);
                        }
                    }
                    else
                    {
                        if (propertyTextVM.IsStrikeThrough)
                        {
                            updateTextDecoration.Add(TextDecorations.Strikethrough);
                        }

                        // if has underline
                        if (pretextDecoration != null && ContainsTextDecoration(pretextDecoration, TextDecorations.Underline[0]))
                        {
                            updateTextDecoration.Add(TextDecorations.Underline);
                        }
                    }

                    // The new collection replaces the piece's decorations. ApplyPropertyValue
                    // splits runs at the piece's ends where needed.
                    tmptextrange.ApplyPropertyValue(Run.TextDecorationsProperty, updateTextDecoration);
                }
            }
        }

        /// <summary>
        /// Apply run bold property of content
        /// </summary>
        /// <param name="i_textrange">
        /// text range
        /// </param>
        /// <param name="i_isBold">
        /// bold flag
        /// </param>
        /// <param name="i_isItalic">
        /// italic flag
        /// </param>
        /// <param name="i_flowDocument">
        /// flow document
        /// </param>
        /// <param name="i_propertyName">
        /// property name
        /// </param>
        internal static void ApplyRunTextBoldItalicProperty(TextRange i_textrange, bool i_isBold, bool i_isItalic, FlowDocument i_flowDocument, string i_propertyName)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_textrange,
                    i_isBold);
                // The loop visits Start and each position just after an opening tag. For each Run
                // found, the part changed runs from Start (for the first run) or from the run's
                // ContentStart, to the earlier of the run's ContentEnd and End. Text outside the
                // range keeps its weight and style.
                for (TextPointer start = i_textrange.Start; start != null && start.CompareTo(i_textrange.End) < 0; start = start.GetNextContextPosition(LogicalDirection.Forward))
                {
                    // When the parent is inlineuicontainer at the arguments start and whose next is inline run with the arguments start, do not apply change, but with the following condition not.
                    if (start.GetPointerContext(LogicalDirection.Backward) == TextPointerContext.ElementStart || start == i_textrange.Start)
                    {
                        if (start.Parent is Run)
                        {
                            Run tmpRun = start.Parent as Run;
                            // The weight or style comes from this run's own family and Win32 name,
                            // so runs in different fonts each get a face of their own font.
                            // Example: a selection over fonts X and Y gets X's bold weight on the
                            // X part and Y's bold weight on the Y part.
                            string win32FontName = CDtTextUtility.GetWin32FontName(tmpRun, i_flowDocument);
                            System.Windows.Media.FontFamily fontFamily = tmpRun.FontFamily;

                            // false in case of in complete chara, too.
                            TextPointer startPointer;
                            if (start == i_textrange.Start)
                            {
                                startPointer = i_textrange.Start;
                            }
                            else
                            {
                                startPointer = tmpRun.ContentStart;
                            }

                            TextPointer endPointer;
                            // The piece ends at End when the run reaches past it. Example: a run
                            // whose content ends after End is changed only up to End.
                            if (tmpRun.ContentEnd.CompareTo(i_textrange.End) > 0)
                            {
                                endPointer = i_textrange.End;
                            }
                            else
                            {
                                endPointer = tmpRun.ContentEnd;
                            }

                            var tmpTextrange = new TextRange(startPointer, endPointer);
                            // i_propertyName picks the property. "IsBold" sets FontWeight from
                            // i_isBold, and any other name sets FontStyle from i_isItalic.
                            if (i_propertyName == "IsBold")
                            {
                                if (i_isBold)
                                {
                                    tmpTextrange.ApplyPropertyValue(Run.FontWeightProperty, CDtFontUtility.GetBoldWeight(fontFamily, win32FontName));
                                }
                                else
                                {
                                    tmpTextrange.ApplyPropertyValue(Run.FontWeightProperty, CDtFontUtility.GetNormalWeight(fontFamily, win32FontName));
                                }
                            }
                            else
                            {
                                if (i_isItalic)
                                {
                                    tmpTextrange.ApplyPropertyValue(Run.FontStyleProperty, CDtFontUtility.GetItalicStyle(fontFamily, win32FontName));
                                }
                                else
                                {
                                    tmpTextrange.ApplyPropertyValue(Run.FontStyleProperty, CDtFontUtility.GetNormalStyle(fontFamily, win32FontName));
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Update run bold property of content
        /// </summary>
        /// <param name="i_textrange">
        /// text range
        /// </param>
        /// <param name="i_win32FontName">
        /// win32 font name
        /// </param>
        internal static void UpdateRunTextBoldItalicProperty(TextRange i_textrange, string i_win32FontName)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_textrange);
                // After a font change, each Run in the range has its weight and style worked out
                // again for i_win32FontName, with its stored IsBold and IsItalic attributes as the
                // wanted state. Only the selected part of each run is changed, using the same
                // start and end cutting as ApplyRunTextBoldItalicProperty.
                for (TextPointer start = i_textrange.Start; start != null && start.CompareTo(i_textrange.End) < 0; start = start.GetNextContextPosition(LogicalDirection.Forward))
                {
                    // When the parent is inlineuicontainer at the arguments start and whose next is inline run with the arguments start, do not apply change, but with the following condition not.
                    if (start.GetPointerContext(LogicalDirection.Backward) == TextPointerContext.ElementStart || start == i_textrange.Start)
                    {
                        if (start.Parent is Run)
                        {
                            Run tmpRun = start.Parent as Run;
                            bool isBold = false;
                            object bold = tmpRun.ReadAttribute(ExtendAttributes.IsBold);

                            // if tag is written, tag is source. otherwise font standard
                            if (bold is bool)
                            {
                                // A stored bool sets the wanted state. A run with no bool
                                // attribute is set to normal weight, whatever it showed before.
                                isBold = (bool)bold;
                            }
                            else
                            {
                                isBold = false;
                            }

                            bool isItalic = false;
                            object italic = tmpRun.ReadAttribute(ExtendAttributes.IsItalic);
                            if (italic is bool)
                            {
                                // The same holds for italic: without a stored bool, the run is set
                                // to the normal style.
                                isItalic = (bool)italic;
                            }
                            else
                            {
                                isItalic = false;
                            }

                            // false in case of in complete chara, too.
                            TextPointer startPointer;
                            if (start == i_textrange.Start)
                            {
                                startPointer = i_textrange.Start;
                            }
                            else
                            {
                                startPointer = tmpRun.ContentStart;
                            }

                            TextPointer endPointer;
                            if (tmpRun.ContentEnd.CompareTo(i_textrange.End) > 0)
                            {
                                endPointer = i_textrange.End;
                            }
                            else
                            {
                                endPointer = tmpRun.ContentEnd;
                            }

                            // The family is read after ApplyRunTextProperty has applied the new
                            // family to the range, so the weight and style are asked for the new
                            // family.
                            System.Windows.Media.FontFamily fontFamily = tmpRun.FontFamily;
                            var tmpTextrange = new TextRange(startPointer, endPointer);
                            if (isBold)
                            {
                                tmpTextrange.ApplyPropertyValue(Run.FontWeightProperty, CDtFontUtility.GetBoldWeight(fontFamily, i_win32FontName));
                            }
                            else
                            {
                                tmpTextrange.ApplyPropertyValue(Run.FontWeightProperty, CDtFontUtility.GetNormalWeight(fontFamily, i_win32FontName));
                            }

                            if (isItalic)
                            {
                                tmpTextrange.ApplyPropertyValue(Run.FontStyleProperty, CDtFontUtility.GetItalicStyle(fontFamily, i_win32FontName));
                            }
                            else
                            {
                                tmpTextrange.ApplyPropertyValue(Run.FontStyleProperty, CDtFontUtility.GetNormalStyle(fontFamily, i_win32FontName));
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Update run FontStretch property of content
        /// </summary>
        /// <param name="i_textrange">
        /// text range
        /// </param>
        /// <param name="i_fontName">
        /// font name
        /// </param>
        /// <param name="i_flowDocument">
        /// flow document
        /// </param>
        internal static void UpdateRunTextFontStretchProperty(TextRange i_textrange, string i_fontName, FlowDocument i_flowDocument)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_textrange);

                // The loop visits runs in the same way as the bold and italic loops and sets
                // FontStretch on the selected part of each. The stretch is worked out from the
                // run's current family, weight and style.
                for (TextPointer start = i_textrange.Start; start != null && start.CompareTo(i_textrange.End) < 0; start = start.GetNextContextPosition(LogicalDirection.Forward))
                {
                    // When the parent is inlineuicontainer at the arguments start and whose next is inline run with the arguments start, do not apply change, but with the following condition not.
                    if (start.GetPointerContext(LogicalDirection.Backward) == TextPointerContext.ElementStart || start == i_textrange.Start)
                    {
                        if (start.Parent is Run)
                        {
                            Run tmpRun = start.Parent as Run;

                            // false in case of in complete chara, too.
                            string fontName;
                            if (string.IsNullOrEmpty(i_fontName))
                            {
                                // With no name given, each run's own Win32 name is used, which can
                                // write the document's name onto a run that shows the document
                                // font.
                                fontName = CDtTextUtility.GetWin32FontName(tmpRun, i_flowDocument);
                            }
                            else
                            {
                                fontName = i_fontName;
                            }

                            TextPointer startPointer;
                            if (start == i_textrange.Start)
                            {
                                startPointer = i_textrange.Start;
                            }
                            else
                            {
                                startPointer = tmpRun.ContentStart;
                            }

                            TextPointer endPointer;
                            if (tmpRun.ContentEnd.CompareTo(i_textrange.End) > 0)
                            {
                                endPointer = i_textrange.End;
                            }
                            else
                            {
                                endPointer = tmpRun.ContentEnd;
                            }

                            TextRange tmpTextRange = new TextRange(startPointer, endPointer);
                            // Weight and style are read from the run after the earlier font and
                            // bold/italic steps, so the stretch fits the final face.
                            tmpTextRange.ApplyPropertyValue(Run.FontStretchProperty, CDtFontUtility.GetFontStrech(tmpRun.FontFamily, fontName, tmpRun.FontWeight, tmpRun.FontStyle));
                        }
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Apply flow document text property of content
        /// </summary>
        /// <param name="i_propertyName">
        /// property name
        /// </param>
        /// <param name="propertyTextVM">
        /// viewmodel
        /// </param>
        /// <param name="i_flowDocument">
        /// flow document
        /// </param>
        internal static void ApplyFlowDocumentTextProperty(string i_propertyName, CDtFieldPropertyTextViewModel propertyTextVM, FlowDocument i_flowDocument)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_propertyName,
                    propertyTextVM);
                // This method sets document-level values, which text without its own settings
                // inherits. Underline and strikethrough are not kept on the document.
                switch (i_propertyName)
                {
                    case "FontName":
                        ApplyFlowDocumentFontName(propertyTextVM, i_flowDocument);
                        break;
                    case "FontSize":
                        ApplyFlowDocumentFontSize(propertyTextVM, i_flowDocument);
                        break;
                    case "Foreground":
                        // The brush is assigned without a null check, so a null (mixed) model
                        // brush sets the document's Foreground to null.
                        i_flowDocument.Foreground = propertyTextVM.Foreground;
                        break;
                    case "IsBold":
                        ApplyFlowDocumentFontWeight(propertyTextVM, i_flowDocument);
                        break;
                    case "IsItalic":
                        ApplyFlowDocumentFontStyle(propertyTextVM, i_flowDocument);
                        break;
                    case "IsUnderLine":
                    case "IsStrikeThrough":

                        // Not applied to the flow document.
                        break;
                    default:

                        break;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Apply flow document fontname property of content
        /// </summary>
        /// <param name="propertyTextVM">
        /// viewmodel
        /// </param>
        /// <param name="i_flowDocument">
        /// flow document
        /// </param>
        internal static void ApplyFlowDocumentFontName(CDtFieldPropertyTextViewModel propertyTextVM, FlowDocument i_flowDocument)
        {
            if (!string.IsNullOrEmpty(propertyTextVM.FontName))
            {
                // An empty name, the mixed state, leaves the document's family unchanged.
                i_flowDocument.FontFamily = GetWpfFontFamilyFromWin32FontName(propertyTextVM.FontName);
            }
        }

        /// <summary>
        /// Apply flow document fontsize property of content
        /// </summary>
        /// <param name="propertyTextVM">
        /// viewmodel
        /// </param>
        /// <param name="i_flowDocument">
        /// flow document
        /// </param>
        internal static void ApplyFlowDocumentFontSize(CDtFieldPropertyTextViewModel propertyTextVM, FlowDocument i_flowDocument)
        {
            if (!string.IsNullOrEmpty(propertyTextVM.FontSize))
            {
                // The size is parsed with the current culture, and an empty string leaves the
                // document size unchanged.
                i_flowDocument.FontSize = System.Convert.ToDouble(propertyTextVM.FontSize, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Apply flow document weight property of content
        /// </summary>
        /// <param name="propertyTextVM">
        /// viewmodel
        /// </param>
        /// <param name="i_flowDocument">
        /// flow document
        /// </param>
        internal static void ApplyFlowDocumentFontWeight(CDtFieldPropertyTextViewModel propertyTextVM, FlowDocument i_flowDocument)
        {
            if (propertyTextVM.IsBold)
            {
                // Bold asks CDtFontUtility for the bold weight of the document's current family
                // and the model's name. Not bold sets FontWeights.Normal directly rather than a
                // font-specific normal weight.
                i_flowDocument.FontWeight = CDtFontUtility.GetBoldWeight(i_flowDocument.FontFamily, propertyTextVM.FontName);
            }
            else
            {
                i_flowDocument.FontWeight = FontWeights.Normal;
            }
        }

        /// <summary>
        /// Apply flow document fontstyle property of content
        /// </summary>
        /// <param name="propertyTextVM">
        /// viewmodel
        /// </param>
        /// <param name="i_flowDocument">
        /// flow document
        /// </param>
        internal static void ApplyFlowDocumentFontStyle(CDtFieldPropertyTextViewModel propertyTextVM, FlowDocument i_flowDocument)
        {
            if (propertyTextVM.IsItalic)
            {
                // Italic asks CDtFontUtility for the italic style of the document's family and the
                // model's name. Otherwise the style is set to FontStyles.Normal.
                i_flowDocument.FontStyle = CDtFontUtility.GetItalicStyle(i_flowDocument.FontFamily, propertyTextVM.FontName);
            }
            else
            {
                i_flowDocument.FontStyle = FontStyles.Normal;
            }
        }
       
        /// <summary>
        /// to apply paragraph arrangement property
        /// </summary>
        /// <param name="e"> the property changed event args</param>
        /// <param name="propertyTextVM"> the view model</param>
        /// <param name="textrange"> the text range</param>
        internal static void ApplyParagraphArrangementProperty(PropertyChangedEventArgs e, CDtFieldPropertyArrangementViewModel propertyTextVM, TextRange textrange)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    e,
                    propertyTextVM,
                    textrange);

                // After a paragraph is handled, start jumps to its ContentEnd, and the next step
                // moves out of it, so each paragraph that touches the range changes once. <= End
                // includes a paragraph that starts exactly at End. Example: a range over three
                // paragraphs updates three paragraphs, one each.
                for (TextPointer start = textrange.Start; start != null && start.CompareTo(textrange.End) <= 0; start = start.GetNextContextPosition(LogicalDirection.Forward))
                {
                    // When the parent is inlineuicontainer at the arguments start and whose next is inline run with the arguments start, do not apply change, but with the following condition not.
                    if (start.GetPointerContext(LogicalDirection.Backward) == TextPointerContext.ElementStart || start == textrange.Start)
                    {
                        Paragraph paragraph = start.Paragraph;
                        if (paragraph == null)
                        {
                            // A visited position with no paragraph ends the whole walk, so
                            // paragraphs after it are not reached.
                            break;
                        }

                        switch (e.PropertyName)
                        {
                            case "TextHorizontalAlignment":
                                if (propertyTextVM.IsAlignmentMixed)
                                {
                                    // This break leaves only the switch, so the walk still jumps
                                    // to the paragraph's end and goes on.
                                    break;
                                }

                                paragraph.TextAlignment = propertyTextVM.TextHorizontalAlignment;
                                break;
                            case "LineHeight":
                                if (propertyTextVM.LineHeight > 0)
                                {
                                    paragraph.LineHeight = System.Convert.ToDouble(propertyTextVM.LineHeight);
                                }

                                break;
                            default:
                                break;
                        }

                        start = paragraph.ContentEnd;
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// to apply the flow document arrangement property
        /// </summary>
        /// <param name="i_propertyName"> the property name</param>
        /// <param name="propertyTextVM"> the viewmodel</param>
        /// <param name="i_flowDocument"> the flow document</param>
        internal static void ApplyFlowDocumentArrangementProperty(string i_propertyName, CDtFieldPropertyArrangementViewModel propertyTextVM, FlowDocument i_flowDocument)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_propertyName,
                    propertyTextVM);
                switch (i_propertyName)
                {
                    case "TextHorizontalAlignment":
                        // A mixed alignment leaves the document's alignment as it is.
                        if (propertyTextVM.IsAlignmentMixed)
                        {
                            break;
                        }

                        i_flowDocument.TextAlignment = propertyTextVM.TextHorizontalAlignment;
                        break;
                    case "LineHeight":
                        // Only a positive LineHeight is applied to the document.
                        if (propertyTextVM.LineHeight > 0)
                        {
                            i_flowDocument.LineHeight = System.Convert.ToDouble(propertyTextVM.LineHeight);
                        }

                        break;
                    default:
                        break;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Apply All FlowDocument's text property
        /// </summary>
        /// <param name="propertyTextVM">
        /// FlowDocument's viewmodel
        /// </param>
        /// <param name="i_flowDocument">
        /// FlowDocument
        /// </param>
        internal static void ApplyAllFlowDocumentTextProperty(CDtFieldPropertyTextViewModel propertyTextVM, FlowDocument i_flowDocument)
        {
            try
            {
                // Font name goes first, so the bold and italic steps ask for weights of the new
                // family. The underline and strikethrough calls do nothing on the document.
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", propertyTextVM);

                // Apply FontName
                ApplyFlowDocumentTextProperty("FontName", propertyTextVM, i_flowDocument);

                // Apply FontSize
                ApplyFlowDocumentTextProperty("FontSize", propertyTextVM, i_flowDocument);

                // Apply Foreground
                ApplyFlowDocumentTextProperty("Foreground", propertyTextVM, i_flowDocument);

                // Apply Bold
                ApplyFlowDocumentTextProperty("IsBold", propertyTextVM, i_flowDocument);

                // Apply Italic
                ApplyFlowDocumentTextProperty("IsItalic", propertyTextVM, i_flowDocument);

                // Apply Underline
                ApplyFlowDocumentTextProperty("IsUnderLine", propertyTextVM, i_flowDocument);

                // Apply Strikethrough
                ApplyFlowDocumentTextProperty("IsStrikeThrough", propertyTextVM, i_flowDocument);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// to apply all arrangement property
        /// </summary>
        /// <param name="propertyArrangementVM"> the view model</param>
        /// <param name="i_flowDocument"> the flow document</param>
        internal static void ApplyAllFlowDocumentArrangementProperty(CDtFieldPropertyArrangementViewModel propertyArrangementVM, FlowDocument i_flowDocument)
        {
            try
            {
                // Alignment and line height are applied one after the other. Each one is skipped
                // under its own mixed or non-positive condition.
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", propertyArrangementVM);

                // Apply TextHorizontalAlignment
                ApplyFlowDocumentArrangementProperty("TextHorizontalAlignment", propertyArrangementVM, i_flowDocument);

                // Apply LineHeight
                ApplyFlowDocumentArrangementProperty("LineHeight", propertyArrangementVM, i_flowDocument);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region DarpDrop

        /// <summary>
        /// to create text block
        /// </summary>
        /// <param name="i_text"> the string value</param>
        /// <param name="i_inline"> the run or inlineuicontainer</param>
        /// <param name="i_flowDocument"> the flow document</param>
        /// <returns> inline ui container</returns>
        internal static InlineUIContainer CreateTextBlockProperty(string i_text, Inline i_inline, FlowDocument i_flowDocument)
        {
            InlineUIContainer result = null;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_text, i_inline);

                var textBlock = new TextBlock();
                textBlock.Text = i_text;
                // New text wraps by default, and a TextBlock source overrides this with its own
                // wrapping.
                textBlock.TextWrapping = TextWrapping.Wrap;
                if (i_inline is Run)
                {
                    Run tmpRun = i_inline as Run;
                    textBlock.FontFamily = tmpRun.FontFamily;
                    textBlock.FontSize = tmpRun.FontSize;
                    textBlock.Foreground = tmpRun.Foreground != null ? tmpRun.Foreground.Clone() : null;
                    textBlock.FontWeight = tmpRun.FontWeight;
                    textBlock.FontStyle = tmpRun.FontStyle;
                    // FontStretch is copied too, so the embedded TextBlock keeps the face chosen
                    // for the run.
                    textBlock.FontStretch = tmpRun.FontStretch;
                    textBlock.TextDecorations = tmpRun.TextDecorations;
                    // An existing Tag is reused as it is. Otherwise the source's Win32 name, bold
                    // and italic are read through the same readers the editor uses, put in a
                    // temporary model and written onto the new TextBlock with WriteTag. Bold and
                    // italic are written only if that temporary model reports them selectable.
                    if (tmpRun.Tag != null)
                    {
                        textBlock.Tag = tmpRun.Tag;
                    }
                    else
                    {
                        // Reading through GetWin32FontName(Run, FlowDocument) can also write the
                        // document's font name onto tmpRun.
                        CDtFieldPropertyTextViewModel tmpViewModel = new CDtFieldPropertyTextViewModel()
                        {
                            FontName = GetWin32FontName(tmpRun, i_flowDocument),
                            IsBold = GetIsBold(tmpRun, i_flowDocument),
                            IsItalic = GetIsItalic(tmpRun, i_flowDocument)
                        };

                        WriteTag(tmpViewModel, textBlock, "FontName");
                        WriteTag(tmpViewModel, textBlock, "IsBold");
                        WriteTag(tmpViewModel, textBlock, "IsItalic");
                    }
                }
                else if (i_inline is InlineUIContainer)
                {
                    TextBlock tmpTextBlock = (i_inline as InlineUIContainer).Child as TextBlock;
                    if (tmpTextBlock != null)
                    {
                        textBlock.FontFamily = tmpTextBlock.FontFamily;
                        textBlock.FontSize = tmpTextBlock.FontSize;
                        textBlock.Foreground = tmpTextBlock.Foreground != null ? tmpTextBlock.Foreground.Clone() : null;
                        textBlock.FontWeight = tmpTextBlock.FontWeight;
                        textBlock.FontStyle = tmpTextBlock.FontStyle;
                        textBlock.FontStretch = tmpTextBlock.FontStretch;
                        textBlock.TextDecorations = tmpTextBlock.TextDecorations;
                        textBlock.TextWrapping = tmpTextBlock.TextWrapping;
                        // A TextBlock source uses the same rule: its Tag is reused, or else
                        // attributes are read from it and written onto the copy.
                        if (tmpTextBlock.Tag != null)
                        {
                            textBlock.Tag = tmpTextBlock.Tag;
                        }
                        else
                        {
                            CDtFieldPropertyTextViewModel tmpViewModel = new CDtFieldPropertyTextViewModel()
                            {
                                FontName = GetWin32FontName(tmpTextBlock),
                                IsBold = GetIsBold(tmpTextBlock),
                                IsItalic = GetIsItalic(tmpTextBlock)
                            };

                            WriteTag(tmpViewModel, textBlock, "FontName");
                            WriteTag(tmpViewModel, textBlock, "IsBold");
                            WriteTag(tmpViewModel, textBlock, "IsItalic");
                        }
                    }
                }

                // The container is returned without a parent, and the caller places it.
                result = new InlineUIContainer(textBlock);
                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// Insert run between point
        /// </summary>
        /// <param name="i_point"> point for run</param>
        /// <param name="i_flowDocument"> flowdocumnet for inserting</param>
        /// <returns> created inline</returns>
        internal static Inline InsertRun(TextPointer i_point, FlowDocument i_flowDocument)
        {
            Inline result = null;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_point);

                // in case of null paragraph
                if (i_point.Paragraph == null)
                {
                    // When the point is not in a paragraph, an empty paragraph is appended and the
                    // point moves to the start of FirstBlock. That block is the new paragraph when
                    // the document had no blocks before.
                    i_flowDocument.Blocks.Add(new Paragraph());
                    i_point = i_flowDocument.Blocks.FirstBlock.ContentStart;
                }

                TextPointer pointer = i_point;
                // InsertTextInRun uses the Run at the pointer, or creates one there. The code then
                // steps back one context position to find that Run, and if the parent there is not
                // a Run, it steps forward twice to get inside the Run after the pointer. The code
                // expects to find a Run by one of these routes.
                pointer.InsertTextInRun(String.Empty);
                pointer = pointer.GetNextContextPosition(LogicalDirection.Backward);
                Run tmpRun = pointer.Parent as Run;
                if (tmpRun == null)
                {
                    pointer = pointer.GetNextContextPosition(LogicalDirection.Forward);
                    pointer = pointer.GetNextContextPosition(LogicalDirection.Forward);
                    tmpRun = pointer.Parent as Run;
                }

                // write tag
                if (tmpRun.Tag == null)
                {
                    // A run without a Tag gets attributes taken from how it looks now, so later
                    // reads of it use stored values.
                    CDtFieldPropertyTextViewModel tmpViewModel = new CDtFieldPropertyTextViewModel()
                    {
                        FontName = GetWin32FontName(tmpRun, i_flowDocument),
                        IsBold = GetIsBold(tmpRun, i_flowDocument),
                        IsItalic = GetIsItalic(tmpRun, i_flowDocument)
                    };

                    WriteTag(tmpViewModel, tmpRun, "FontName");
                    WriteTag(tmpViewModel, tmpRun, "IsBold");
                    WriteTag(tmpViewModel, tmpRun, "IsItalic");
                }

                // The returned Run is an anchor that callers can insert inlines after.
                result = tmpRun;
                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// To divide run in two(the former)
        /// </summary>
        /// <param name="i_point"> inside point of run content</param>
        /// <returns> undivided run</returns>
        internal static Inline DivideRunTextInTwo(TextPointer i_point)
        {
            Inline result = null;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_point);

                // i_point must lie inside a Run that is a direct child of its paragraph's inlines.
                // Example: "Hello" with the point after "He" gives "He" and "llo". Either piece
                // can be empty when the point is at an edge of the run.
                Run tmpRun = i_point.Parent as Run;
                Inline inline1 = CloneRunProperty(new TextRange(tmpRun.ContentStart, i_point).Text, tmpRun);
                Inline inline2 = CloneRunProperty(new TextRange(i_point, tmpRun.ContentEnd).Text, tmpRun);

                // Add to paragraph
                Paragraph paragraph = i_point.Paragraph;
                // Both pieces are inserted after the original run, which is then removed, so the
                // pieces take its place in order.
                paragraph.Inlines.InsertAfter(tmpRun, inline1);
                paragraph.Inlines.InsertAfter(inline1, inline2);
                paragraph.Inlines.Remove(tmpRun);
                // The piece before the point is returned, so a caller can insert new content right
                // after it.
                result = inline1;
                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// To divide run in three
        /// </summary>
        /// <param name="i_startPoint"> inside point of run content(start)</param>
        /// <param name="i_endPoint"> inside point of run content(end)</param>
        /// <returns> undivided run</returns>
        internal static Inline DivideRunTextInThree(TextPointer i_startPoint, TextPointer i_endPoint)
        {
            Inline result = null;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}");

                // Both points must lie inside the same Run, start before end. Example: "Hello"
                // with start after "H" and end after "Hel" gives "H", "el" and "lo".
                Run tmpRun = i_startPoint.Parent as Run;
                Run inline1 = CloneRunProperty(new TextRange(tmpRun.ContentStart, i_startPoint).Text, tmpRun);
                Run inline2 = CloneRunProperty(new TextRange(i_startPoint, i_endPoint).Text, tmpRun);
                Run inline3 = CloneRunProperty(new TextRange(i_endPoint, tmpRun.ContentEnd).Text, tmpRun);

                // Add to paragraph
                Paragraph paragraph = i_startPoint.Paragraph;
                paragraph.Inlines.InsertAfter(tmpRun, inline1);
                paragraph.Inlines.InsertAfter(inline1, inline2);
                paragraph.Inlines.InsertAfter(inline2, inline3);
                paragraph.Inlines.Remove(tmpRun);
                // The first piece is returned, and the middle piece, the text between the points,
                // is its NextInline.
                result = inline1;
                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// To insert inline in paragraph
        /// </summary>
        /// <param name="i_paragraph"> paragraph to insert inline</param>
        /// <param name="i_before"> previous inline</param>
        /// <param name="i_insertList"> inline or html list for insersion</param>
        /// <returns> inserted last inline</returns>
        internal static Inline InsertInlineInParagraph(Paragraph i_paragraph, Inline i_before, Collection<string> i_insertList)
        {
            Inline result = null;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_paragraph, i_before, i_insertList);

                Inline insertAfter = i_before;
                // An entry that starts with "<Run " is Run XAML, and the entry after it is that
                // run's text. An entry that starts with "<TextBlock " is parsed and wrapped in a
                // container. Any other entry is skipped. Example: ["<Run .../>", "abc",
                // "<TextBlock .../>"] adds a run "abc" and then a container.
                for (int index = 0; index < i_insertList.Count; index++)
                {
                    Inline inline = null;

                    // IndexOf at index 0 with an ordinal comparison equal to 0 is an ordinal
                    // starts-with test.
                    if (i_insertList[index].IndexOf(TAB_RUN, 0, StringComparison.Ordinal) == 0)
                    {
                        // part of Run tab, whose text is the next string
                        Run run = XamlReader.Parse(i_insertList[index]) as Run;
                        // The text entry is consumed by index++, so a Run entry needs a following
                        // entry, or the indexer throws ArgumentOutOfRangeException.
                        run.Text = i_insertList[index + 1];
                        index++;
                        inline = run;
                    }
                    else if (i_insertList[index].IndexOf(TAB_TEXTBLOCK, 0, StringComparison.Ordinal) == 0)
                    {
                        // part of TextBlock tab
                        inline = new InlineUIContainer(XamlReader.Parse(i_insertList[index]) as TextBlock);
                    }

                    // When inline is available,insert inline
                    if (inline != null)
                    {
                        // Each new inline goes after the previous one, or is appended when there
                        // is no anchor, so the list order is kept in the paragraph.
                        if (insertAfter != null)
                        {
                            i_paragraph.Inlines.InsertAfter(insertAfter, inline);
                        }
                        else
                        {
                            i_paragraph.Inlines.Add(inline);
                        }

                        insertAfter = inline;
                    }
                }

                // The last inserted inline is returned. When nothing was inserted, this is
                // i_before itself, which may be null.
                result = insertAfter;
                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// To insert paragraph
        /// </summary>
        /// <param name="i_paragraph"> paragraph to move inline</param>
        /// <param name="i_before"> next inline of target inline</param>
        /// <param name="i_insertList"> inline or html list for insersion</param>
        /// <param name="i_flowDocument"> the flow document</param>
        /// <returns> inserted last inline</returns>
        internal static Inline InsertParagraphList(Paragraph i_paragraph, Inline i_before, Collection<string> i_insertList, FlowDocument i_flowDocument)
        {
            Inline result = null;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_before, i_insertList);

                // In some case, need to divide paragraph. so use during writing tag.
                // Paragraph after current paragraph
                Paragraph targetParagraph = XamlReader.Parse(
                    i_insertList[0].Remove(0, "Paragraph_Start".Length)) as Paragraph;
                // The first entry is the marker "Paragraph_Start" followed by paragraph XAML. The
                // marker is cut off before parsing, and the inlines are cleared, so only that
                // paragraph's formatting is used. Example: paragraph "XY" with i_before X and list
                // [Paragraph_Start P1, Run, "a", P2, Paragraph_End P3, Run, "b"] gives P1 "X a",
                // P2, and P3 "b Y", and returns run "b".
                targetParagraph.Inlines.Clear();

                Paragraph currentParagraph = i_paragraph;

                // Head of inlines in current paragraph
                Inline targetBlock = currentParagraph.Inlines.FirstInline;
                Inline nextIndex = null;

                // The current paragraph's inlines, from the first one through i_before, move into
                // targetParagraph. nextIndex becomes the inline after i_before and ends the loop.
                // If i_before is the last inline or is not found, every inline moves and nextIndex
                // stays null.
                while (targetBlock != null && nextIndex == null)
                {
                    if (targetBlock.Equals(i_before))
                    {
                        nextIndex = i_before.NextInline;
                    }

                    Inline tmpTarget = targetBlock;
                    // The next inline is read before the Add because the Add moves tmpTarget into
                    // targetParagraph.
                    targetBlock = tmpTarget.NextInline;
                    targetParagraph.Inlines.Add(tmpTarget);
                }

                Collection<string> tmpSubList = new Collection<string>();
                int insertIndex;
                // Entries after the first are collected up to the next "<Paragraph " or
                // "Paragraph_End". They are the inlines that go on the first paragraph, and
                // insertIndex stays on the entry where collecting stopped.
                for (insertIndex = 1; insertIndex < i_insertList.Count; insertIndex++)
                {
                    if (i_insertList[insertIndex].IndexOf(TAB_PARAGRAPH, StringComparison.Ordinal) == 0
                        || i_insertList[insertIndex].IndexOf("Paragraph_End", StringComparison.Ordinal) == 0)
                    {
                        break;
                    }

                    tmpSubList.Add(i_insertList[insertIndex]);
                }

                // Last Insert inline of target paragraph
                result = InsertInlineInParagraph(targetParagraph, targetParagraph.Inlines.LastInline, tmpSubList);

                // in case of only paragraph without inline
                if (result == null)
                {
                    // result is null only when targetParagraph has no inlines at all. An empty run
                    // at its end then gives a usable anchor.
                    result = new Run(string.Empty, targetParagraph.ContentEnd);
                }

                // Insert new paragraph
                i_flowDocument.Blocks.InsertBefore(currentParagraph, targetParagraph);

                // Next string is paragraph
                for (; insertIndex < i_insertList.Count; insertIndex++)
                {
                    // Each entry before the end marker is parsed as a whole paragraph with its
                    // inlines. Each is placed before the current paragraph, so the paragraphs
                    // follow the earlier inserted ones in list order.
                    if (i_insertList[insertIndex].IndexOf("Paragraph_End", StringComparison.Ordinal) == 0)
                    {
                        break;
                    }

                    Paragraph newParagraph = XamlReader.Parse(i_insertList[insertIndex]) as Paragraph;
                    i_flowDocument.Blocks.InsertBefore(currentParagraph, newParagraph);

                    // result follows the last inline of the newest paragraph, with an empty run
                    // for a paragraph that has none.
                    result = newParagraph.Inlines.LastInline;

                    // in case of only paragraph without inline
                    if (result == null)
                    {
                        result = new Run(string.Empty, newParagraph.ContentEnd);
                    }
                }

                // When contents remain, the end of current paragraph.
                Paragraph tmpParagraph = null;
                // The end marker "Paragraph_End" is followed by XAML for the closing paragraph's
                // formatting. The entries after it become that paragraph's leading inlines.
                if (insertIndex < i_insertList.Count && i_insertList[insertIndex].IndexOf("Paragraph_End", StringComparison.Ordinal) == 0)
                {
                    tmpParagraph = XamlReader.Parse(
                        i_insertList[insertIndex].Remove(0, "Paragraph_End".Length)) as Paragraph;
                    // After Clear, FirstInline is null, so InsertInlineInParagraph appends the
                    // entries in order.
                    tmpParagraph.Inlines.Clear();

                    insertIndex++;
                    Collection<string> tmpEndList = new Collection<string>();
                    for (; insertIndex < i_insertList.Count; insertIndex++)
                    {
                        tmpEndList.Add(i_insertList[insertIndex]);
                    }

                    // Insert inline after ending tab Paragraph_End.
                    result = InsertInlineInParagraph(
                        tmpParagraph, tmpParagraph.Inlines.FirstInline, tmpEndList);
                }
                else
                {
                    // if not exist, make empty paragraph
                    tmpParagraph = new Paragraph();
                    // Without an end marker, a plain new paragraph closes the insert, and result
                    // is reset so that the empty run below marks where the insert ends.
                    result = null;
                }

                // in case of only paragraph without inline
                if (result == null)
                {
                    // The empty run is created inside tmpParagraph before that paragraph joins the
                    // document.
                    result = new Run(string.Empty, tmpParagraph.ContentEnd);
                }

                // Remain inline foward current paragraph to end of inserted one.
                while (nextIndex != null)
                {
                    // The inlines that followed i_before in the original paragraph move to the end
                    // of tmpParagraph, behind the inserted content.
                    Inline tailInline = nextIndex;
                    nextIndex = tailInline.NextInline;
                    tmpParagraph.Inlines.Add(tailInline);
                }

                // Insert end of paragraph to target paragraph.
                i_flowDocument.Blocks.InsertBefore(currentParagraph, tmpParagraph);

                // Remove target paragraph.
                i_flowDocument.Blocks.Remove(currentParagraph);

                // The returned inline is the last inserted inline of the closing paragraph, or an
                // empty run there. It sits just before the original tail.
                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// To get Inline ui of line selected(clicked)
        /// </summary>
        /// <param name="i_richTextBox"> rich text box on focus</param>
        /// <returns> inline selected by click</returns>
        internal static Inline GetCaretPositionInline(RichTextBox i_richTextBox)
        {
            Inline result = null;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_richTextBox);

                // when CaretPosition is inside the Run, divide the run; otherwise insert a new run.
                if (i_richTextBox.CaretPosition.Parent is Run)
                {
                    // Inside a Run, the run is split at the caret and the piece before the caret
                    // is returned. Elsewhere, a run is inserted at the caret. Either way, the
                    // caller gets an inline to insert after.
                    result = DivideRunTextInTwo(i_richTextBox.CaretPosition);
                }
                else
                {
                    result = InsertRun(i_richTextBox.CaretPosition, i_richTextBox.Document);
                }

                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// To remove text selercted(along clicked)
        /// </summary>
        /// <param name="i_richTextBox"> rich text box on focus</param>
        /// <returns> last edited inline</returns>
        internal static Inline RemoveSelectionText(RichTextBox i_richTextBox)
        {
            Inline result = null;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Check position of selection Start
                TextPointer start = i_richTextBox.Selection.Start;
                TextPointer end = i_richTextBox.Selection.End;
                Run startRun = start.Parent as Run;
                Run endRun = end.Parent as Run;

                // When both ends are in one Run, it is split in three and the middle piece, the
                // selected text, is removed. The piece before the selection is returned.
                if (startRun != null && endRun != null && startRun.Equals(endRun))
                {
                    // if start and end inline  are in the same, change direciton of arrow to inline direction
                    result = DivideRunTextInThree(start, end);
                    // The paragraph is reached through the returned piece, because the original
                    // run has left the tree.
                    result.ContentStart.Paragraph.Inlines.Remove(result.NextInline);
                }
                else
                {
                    // In case of oneine
                    Paragraph sourceParagraph = start.Paragraph;
                    Paragraph targetParagraph = i_richTextBox.Selection.End.Paragraph;
                    Inline startInline = null;
                    if (startRun == null)
                    {
                        // A Start outside a Run gets an inserted run, and a Start inside one gets
                        // a split. Either way, startInline is the inline just before Start. End is
                        // handled the same way.
                        startInline = InsertRun(start, i_richTextBox.Document);
                    }
                    else
                    {
                        startInline = DivideRunTextInTwo(start);
                    }

                    Inline endInline = null;
                    if (endRun == null)
                    {
                        endInline = InsertRun(end, i_richTextBox.Document);
                    }
                    else
                    {
                        endInline = DivideRunTextInTwo(end);
                    }

                    if (sourceParagraph.Equals(targetParagraph))
                    {
                        // in case of one line, do not change the direction of arrow
                        Inline lastTmp = startInline.NextInline;
                        // Example: runs "abc" and "def", selected from after "a" to after "de",
                        // give startInline "a" and endInline "de". The loop removes "bc" and "de"
                        // and stops, leaving "a" and "f".
                        while (lastTmp != null)
                        {
                            Inline tmpInline = lastTmp;
                            lastTmp = tmpInline.NextInline;

                            sourceParagraph.Inlines.Remove(tmpInline);
                            if (tmpInline.Equals(endInline))
                            {
                                break;
                            }
                        }

                        result = startInline;
                    }
                    else
                    {
                        // in case of diffrent line.
                        // erase between start and end inline.
                        Inline lastTmp = startInline.NextInline;
                        // Across paragraphs, every inline after startInline in the first paragraph
                        // is removed.
                        while (lastTmp != null)
                        {
                            Inline tmpInline = lastTmp;
                            lastTmp = tmpInline.NextInline;

                            sourceParagraph.Inlines.Remove(tmpInline);
                        }

                        // add end inline after ending tmp
                        lastTmp = endInline.NextInline;
                        // The inlines after endInline in the last paragraph then move into the
                        // first paragraph, behind startInline.
                        while (lastTmp != null)
                        {
                            // add to source paragraph
                            Inline tmpInline = lastTmp;
                            lastTmp = tmpInline.NextInline;

                            sourceParagraph.Inlines.Add(tmpInline);
                        }

                        // remove paragraph of after end target.
                        Block nextTmp = targetParagraph;
                        Block sourceLastTmp = sourceParagraph.NextBlock;
                        // Blocks after the first paragraph are removed one at a time, up to and
                        // including the last paragraph, which joins the two ends. Any blocks
                        // between them are removed too, whatever their type.
                        while (sourceLastTmp != null)
                        {
                            if (sourceLastTmp.Equals(nextTmp))
                            {
                                i_richTextBox.Document.Blocks.Remove(nextTmp);
                                break;
                            }

                            Block tmpBlock = sourceLastTmp;
                            sourceLastTmp = tmpBlock.NextBlock;
                            i_richTextBox.Document.Blocks.Remove(tmpBlock);
                        }

                        result = startInline;
                    }
                }

                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        #endregion

        #region Control

        /// <summary>
        /// to process mainterrain handle event of resizing
        /// </summary>
        /// <param name="args"> the drag delta event args</param>
        internal static void UIFieldDragDeltaResize(System.Windows.Controls.Primitives.DragDeltaEventArgs args)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", args);

                // The chain goes from the thumb, to its TemplatedParent, to that element's
                // CDtFieldAdorner parent, to the adorned element, and then to the nearest
                // CDtUIField found by FindDependencyObjectFromParent. If any link is missing, the
                // method returns without changing anything.
                Thumb thumb = args.Source as Thumb;
                var field = thumb.TemplatedParent as FrameworkElement;
                if (field == null)
                {
                    return;
                }

                //  Get ploper field
                CDtFieldAdorner tmpAdorner = field.Parent as CDtFieldAdorner;
                if (tmpAdorner == null)
                {
                    return;
                }

                //  Get CDtUIField if source in the adorner layar
                CDtUIField tmpCdtUIField = CDtCommonUIControlsUtility.FindDependencyObjectFromParent(tmpAdorner.AdornedElement, typeof(CDtUIField)) as CDtUIField;
                if (tmpCdtUIField == null)
                {
                    return;
                }

                // The view model holds ResizingPoint, the dragged handle, and OppositePoint, the
                // point across the field, in the field's rotated placement. Both are worked out
                // again after each change below.
                CDtUIFieldViewModel tmpViewModel = (CDtUIFieldViewModel)tmpCdtUIField.DataContext;

                // Normalized size
                double angle = (tmpCdtUIField.FindName("FieldRotateTransform") as RotateTransform).Angle;

                // Rotating by -angle undoes the field's rotation. Each point is shifted so the
                // midpoint of ResizingPoint and OppositePoint is the origin, rotated, and shifted
                // back. The rotation is about that midpoint because the midpoint stays in place
                // under the field's rotation, so normalizedResizingPoint and normalizedOppositePoint come out as opposite corners of
                // an axis-aligned box. Comparing the drag with the minimum size or with the aspect
                // ratio only makes sense in that unrotated frame.
                Matrix matrix = Matrix.Identity;
                // Matrix.Rotate takes degrees, so angle is used as stored. The trigonometry below
                // converts it to radians for Math.Cos and Math.Sin.
                matrix.Rotate(-angle);

                //  Calculate normalized resized point by virtual unrotate
                System.Windows.Point normalizedresizingindex = new System.Windows.Point((tmpViewModel.ResizingPoint.X + tmpViewModel.OppositePoint.X) / 2, (tmpViewModel.ResizingPoint.Y + tmpViewModel.OppositePoint.Y) / 2);
                // Example for a field at 0 degrees: the matrix is the identity, so normalizedResizingPoint equals
                // ResizingPoint and normalizedOppositePoint equals OppositePoint. At other angles both points move
                // around the same midpoint, so the distance between them stays the same.
                System.Windows.Point normalizedResizingPoint = new System.Windows.Point(tmpViewModel.ResizingPoint.X - normalizedresizingindex.X, tmpViewModel.ResizingPoint.Y - normalizedresizingindex.Y);
                normalizedResizingPoint = matrix.Transform(normalizedResizingPoint);
                normalizedResizingPoint.X += normalizedresizingindex.X;
                normalizedResizingPoint.Y += normalizedresizingindex.Y;

                //  Calculate normalized opposite point by virtual unrotate
                System.Windows.Point normalizedOppositePoint = new System.Windows.Point(tmpViewModel.OppositePoint.X - normalizedresizingindex.X, tmpViewModel.OppositePoint.Y - normalizedresizingindex.Y);
                normalizedOppositePoint = matrix.Transform(normalizedOppositePoint);
                normalizedOppositePoint.X += normalizedresizingindex.X;
                normalizedOppositePoint.Y += normalizedresizingindex.Y;

                //  Calculate normalized HorizontalChange and Vertical by virtual unrotate
                double modifiedHorizontalChange = args.HorizontalChange;
                // The deltas are treated as lying along the field's own axes, and they are turned
                // into the rotated frame further down.
                double modifiedVerticalChange = args.VerticalChange;

                //  If source includes neither "Left" nor "Right", horizontal change is set to 0.
                if (!thumb.Name.Contains("Left") && !thumb.Name.Contains("Right"))
                {
                    // Names are matched by substring, so corner thumbs, whose names hold two of
                    // the words, keep both deltas, while an edge thumb keeps only one.
                    modifiedHorizontalChange = 0;
                }

                //  If source includes neither "Top" nor "Bottom", vertical change is set to 0.
                if (!thumb.Name.Contains("Top") && !thumb.Name.Contains("Bottom"))
                {
                    modifiedVerticalChange = 0;
                }

                //  Calculate minimum size.
                ReviseMinSize(thumb, angle, ref normalizedResizingPoint, ref normalizedOppositePoint, ref modifiedHorizontalChange, ref modifiedVerticalChange);
                // This rotates (h, v) by angle. cos(90+a) is -sin a and sin(90+a) is cos a, so x =
                // h cos a - v sin a and y = h sin a + v cos a. Example: angle 90, h 10 and v 0
                // give (0, 10), so a drag along the field's width moves the point down the screen.
                double normalizedHorizontalChange = modifiedHorizontalChange * Math.Cos(angle * Math.PI / 180)
                    + modifiedVerticalChange * Math.Cos((90 + angle) * Math.PI / 180);
                double normalizedVerticalChange = modifiedHorizontalChange * Math.Sin(angle * Math.PI / 180)
                    + modifiedVerticalChange * Math.Sin((90 + angle) * Math.PI / 180);

                //  Pre changing process.
                tmpViewModel.ResizingPoint = new System.Windows.Point(tmpViewModel.ResizingPoint.X + normalizedHorizontalChange, tmpViewModel.ResizingPoint.Y + normalizedVerticalChange);

                // In case of shift key on
                if (CDtUIUtility.IsShiftKeyDown())
                {
                    // Holding Shift keeps the aspect ratio from the start of the drag, and only
                    // for corner thumbs, whose names hold both a horizontal and a vertical word.
                    if (thumb.Name.Contains("Left") || thumb.Name.Contains("Right"))
                    {
                        if (thumb.Name.Contains("Top") || thumb.Name.Contains("Bottom"))
                        {
                            //  Recalculate normalized resized point by virtual unrotate
                            normalizedresizingindex = new System.Windows.Point((tmpViewModel.ResizingPoint.X + tmpViewModel.OppositePoint.X) / 2, (tmpViewModel.ResizingPoint.Y + tmpViewModel.OppositePoint.Y) / 2);
                            normalizedResizingPoint = new System.Windows.Point(tmpViewModel.ResizingPoint.X - normalizedresizingindex.X, tmpViewModel.ResizingPoint.Y - normalizedresizingindex.Y);
                            normalizedResizingPoint = matrix.Transform(normalizedResizingPoint);
                            normalizedResizingPoint.X += normalizedresizingindex.X;
                            normalizedResizingPoint.Y += normalizedresizingindex.Y;

                            //  Recalculate normalized opposite point by virtual unrotate
                            normalizedOppositePoint = new System.Windows.Point(tmpViewModel.OppositePoint.X - normalizedresizingindex.X, tmpViewModel.OppositePoint.Y - normalizedresizingindex.Y);
                            normalizedOppositePoint = matrix.Transform(normalizedOppositePoint);
                            normalizedOppositePoint.X += normalizedresizingindex.X;
                            normalizedOppositePoint.Y += normalizedresizingindex.Y;

                            // calculate aspect ratio
                            double tmpAspect = Math.Abs(normalizedResizingPoint.X - normalizedOppositePoint.X) / Math.Abs(normalizedResizingPoint.Y - normalizedOppositePoint.Y);

                            // tmpAspect is width over height of the unrotated box. A height of
                            // zero gives infinity, which takes this branch. 0/0 gives NaN, for
                            // which both comparisons are false and nothing is adjusted.
                            if (tmpAspect > tmpViewModel.DragStartedAspectRatio)
                            {
                                double tmpVertical = 0;
                                if (thumb.Name.Contains("Top"))
                                {
                                    // For a top thumb the resizing corner lies above the opposite
                                    // corner, so the target Y is opposite.Y minus width / ratio.
                                    // tmpVertical is how far normalizedResizingPoint.Y must move to reach it.
                                    // Example with a bottom thumb: ratio 2, width 100, current
                                    // height 40 gives aspect 2.5, which is greater than 2. The
                                    // target height is 50, so with normalizedResizingPoint.Y = normalizedOppositePoint.Y + 40 the
                                    // result is tmpVertical = 50 - 40 = 10.
                                    tmpVertical = normalizedOppositePoint.Y - Math.Abs(normalizedResizingPoint.X - normalizedOppositePoint.X) / tmpViewModel.DragStartedAspectRatio - normalizedResizingPoint.Y;
                                }
                                else
                                {
                                    tmpVertical = normalizedOppositePoint.Y + Math.Abs(normalizedResizingPoint.X - normalizedOppositePoint.X) / tmpViewModel.DragStartedAspectRatio - normalizedResizingPoint.Y;
                                }

                                // The height correction is applied along the field's vertical
                                // axis, the unit vector (-sin a, cos a). At 0 degrees it is (0,
                                // tmpVertical).
                                normalizedHorizontalChange = tmpVertical * Math.Cos((90 + angle) * Math.PI / 180);
                                normalizedVerticalChange = tmpVertical * Math.Sin((90 + angle) * Math.PI / 180);
                            }
                            else if (tmpAspect < tmpViewModel.DragStartedAspectRatio)
                            {
                                double tmpHorizontal = 0;
                                if (thumb.Name.Contains("Left"))
                                {
                                    // The box is too narrow, so the width is set to height times
                                    // the ratio, and a Left thumb's target lies left of the
                                    // opposite point. Example: a Right thumb with ratio 2, height
                                    // 50 and width 80 has aspect 1.6, so the target width is 100
                                    // and tmpHorizontal is 20.
                                    tmpHorizontal = normalizedOppositePoint.X - Math.Abs(normalizedResizingPoint.Y - normalizedOppositePoint.Y) * tmpViewModel.DragStartedAspectRatio - normalizedResizingPoint.X;
                                }
                                else
                                {
                                    tmpHorizontal = normalizedOppositePoint.X + Math.Abs(normalizedResizingPoint.Y - normalizedOppositePoint.Y) * tmpViewModel.DragStartedAspectRatio - normalizedResizingPoint.X;
                                }

                                // The width correction is applied along the field's horizontal
                                // axis, the unit vector (cos a, sin a).
                                normalizedHorizontalChange = tmpHorizontal * Math.Cos(angle * Math.PI / 180);
                                normalizedVerticalChange = tmpHorizontal * Math.Sin(angle * Math.PI / 180);
                            }

                            // The aspect correction is added on top of the drag already applied to
                            // ResizingPoint.
                            tmpViewModel.ResizingPoint = new System.Windows.Point(tmpViewModel.ResizingPoint.X + normalizedHorizontalChange, tmpViewModel.ResizingPoint.Y + normalizedVerticalChange);
                        }
                    }
                }

                //  Recalculate normalized resized point and opposite point by virtual unrotate
                normalizedresizingindex = new System.Windows.Point((tmpViewModel.ResizingPoint.X + tmpViewModel.OppositePoint.X) / 2, (tmpViewModel.ResizingPoint.Y + tmpViewModel.OppositePoint.Y) / 2);
                // The box is worked out again from the final ResizingPoint, because the size that
                // is set must reflect the aspect step.
                normalizedResizingPoint = new System.Windows.Point(tmpViewModel.ResizingPoint.X - normalizedresizingindex.X, tmpViewModel.ResizingPoint.Y - normalizedresizingindex.Y);
                normalizedResizingPoint = matrix.Transform(normalizedResizingPoint);
                normalizedResizingPoint.X += normalizedresizingindex.X;
                normalizedResizingPoint.Y += normalizedresizingindex.Y;

                normalizedOppositePoint = new System.Windows.Point(tmpViewModel.OppositePoint.X - normalizedresizingindex.X, tmpViewModel.OppositePoint.Y - normalizedresizingindex.Y);
                normalizedOppositePoint = matrix.Transform(normalizedOppositePoint);
                normalizedOppositePoint.X += normalizedresizingindex.X;
                normalizedOppositePoint.Y += normalizedresizingindex.Y;

                //  In case of textfield, as width of top and bottom is measured, revise two points to arbitraly point is measured.
                if (thumb.Name == "Top" || thumb.Name == "Bottom")
                {
                    // For an edge thumb both points sit on the centre line of the field, so their
                    // X values can be equal and the box would have no width. Each side is pushed
                    // out by half the current width. Example: normalizedResizingPoint.X = normalizedOppositePoint.X = 100 and
                    // ActualWidth 60 give left 70 and width 60.
                    normalizedResizingPoint.X = normalizedResizingPoint.X - (tmpCdtUIField.ActualWidth / 2);
                    normalizedOppositePoint.X = normalizedOppositePoint.X + (tmpCdtUIField.ActualWidth / 2);
                }
                else if (thumb.Name == "Left" || thumb.Name == "Right")
                {
                    // Left and Right edge thumbs are the mirror case: Y is spread by half the
                    // current height. Example: both Y values at 50 with ActualHeight 30 give top
                    // 35 and height 30.
                    normalizedResizingPoint.Y = normalizedResizingPoint.Y - (tmpCdtUIField.ActualHeight / 2);
                    normalizedOppositePoint.Y = normalizedOppositePoint.Y + (tmpCdtUIField.ActualHeight / 2);
                }

                //  Calculate left, top, width, height.
                double left = Math.Min(normalizedResizingPoint.X, normalizedOppositePoint.X);
                // The minimum and absolute difference let a handle dragged past the opposite side
                // still give a positive box. Example: resizing (150, 80) and opposite (50, 20)
                // give left 50, top 20, width 100 and height 60.
                double top = Math.Min(normalizedResizingPoint.Y, normalizedOppositePoint.Y);
                double width = Math.Abs(normalizedResizingPoint.X - normalizedOppositePoint.X);
                double height = Math.Abs(normalizedResizingPoint.Y - normalizedOppositePoint.Y);

                //  Set position and size.
                tmpCdtUIField.SetPosition(left, top, width, height);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Method to revise thumb call ,Left,Right,Top, Bottom, when size less than minimum called.
        /// </summary>
        /// <param name="thumb"> Thumb</param>
        /// <param name="angle"> rotate angle</param>
        /// <param name="normalizedResizingPoint"> mouse indexed resized point by virtual rotating</param>
        /// <param name="normalizedOppositePoint"> opposite point by virtual rotating</param>
        /// <param name="modifiedHorizontalChange"> revised horizontal change</param>
        /// <param name="modifiedVerticalChange"> revised vertical change</param>
        internal static void ReviseMinSize(System.Windows.Controls.Primitives.Thumb thumb, double angle, ref System.Windows.Point normalizedResizingPoint, ref System.Windows.Point normalizedOppositePoint, ref double modifiedHorizontalChange, ref double modifiedVerticalChange)
        {
            // Horizontal Adjust
            if (!(Math.Abs(normalizedResizingPoint.X + modifiedHorizontalChange - normalizedOppositePoint.X) >= CDtVariableEditorDefines.FIELD_WIDTH_MIN)
                || (!(thumb.Name.Contains("Left") && (normalizedResizingPoint.X + modifiedHorizontalChange < normalizedOppositePoint.X))
                    && !(thumb.Name.Contains("Right") && (normalizedResizingPoint.X + modifiedHorizontalChange > normalizedOppositePoint.X))))
            {
                // The condition above is true when the width after the drag would be under
                // FIELD_WIDTH_MIN, or when the drag would not keep a Left thumb left of the
                // opposite point or a Right thumb right of it. Top and Bottom edge thumbs are
                // skipped here because they have no horizontal share.
                if (!((thumb.Name == "Top") || (thumb.Name == "Bottom")))
                {
                    // Use resized point with rotate
                    Matrix matrix = Matrix.Identity;
                    matrix.Rotate(angle);

                    // setting horizontal change
                    System.Windows.Point revisedResizingPoint;
                    // The target X is FIELD_WIDTH_MIN from the opposite point, on the side where
                    // the resizing point is now. Example: opposite.X 100 and resizing.X 40 give
                    // target 100 - FIELD_WIDTH_MIN and a change of 60 - FIELD_WIDTH_MIN.
                    if (normalizedResizingPoint.X < normalizedOppositePoint.X)
                    {
                        revisedResizingPoint = new System.Windows.Point(normalizedOppositePoint.X - CDtVariableEditorDefines.FIELD_WIDTH_MIN, normalizedResizingPoint.Y);
                    }
                    else
                    {
                        revisedResizingPoint = new System.Windows.Point(normalizedOppositePoint.X + CDtVariableEditorDefines.FIELD_WIDTH_MIN, normalizedResizingPoint.Y);
                    }

                    // This replaces the drag's horizontal change, so the width ends at the
                    // minimum. A Left or Right thumb dragged past the opposite point stays on its
                    // own side.
                    modifiedHorizontalChange = revisedResizingPoint.X - normalizedResizingPoint.X;

                    // set the return value by calculating normalized revised resized point.
                    System.Windows.Point normalizedrevisedindex = new System.Windows.Point((revisedResizingPoint.X + normalizedOppositePoint.X) / 2, (revisedResizingPoint.Y + normalizedOppositePoint.Y) / 2);
                    revisedResizingPoint.X = revisedResizingPoint.X - normalizedrevisedindex.X;
                    revisedResizingPoint.Y = revisedResizingPoint.Y - normalizedrevisedindex.Y;
                    revisedResizingPoint = matrix.Transform(revisedResizingPoint);
                }
            }

            // Vertical Adjust
            if (!(Math.Abs(normalizedResizingPoint.Y + modifiedVerticalChange - normalizedOppositePoint.Y) >= CDtVariableEditorDefines.FIELD_HEIGHT_MIN)
                || (!(thumb.Name.Contains("Top") && (normalizedResizingPoint.Y + modifiedVerticalChange < normalizedOppositePoint.Y))
                    && !(thumb.Name.Contains("Bottom") && (normalizedResizingPoint.Y + modifiedVerticalChange > normalizedOppositePoint.Y))))
            {
                // The vertical check mirrors the horizontal one with FIELD_HEIGHT_MIN and the Top
                // and Bottom names. Left and Right edge thumbs are skipped because they have no
                // vertical share.
                if (!((thumb.Name == "Left") || (thumb.Name == "Right")))
                {
                    // Use resized point with rotate
                    Matrix matrix = Matrix.Identity;
                    matrix.Rotate(angle);

                    // setting vertical change
                    System.Windows.Point revisedResizingPoint;
                    // The target Y is FIELD_HEIGHT_MIN above or below the opposite point, on the
                    // side where the resizing point is now. Example: opposite.Y 80 and resizing.Y
                    // 90 give target 80 + FIELD_HEIGHT_MIN.
                    if (normalizedResizingPoint.Y < normalizedOppositePoint.Y)
                    {
                        revisedResizingPoint = new System.Windows.Point(normalizedResizingPoint.X, normalizedOppositePoint.Y - CDtVariableEditorDefines.FIELD_HEIGHT_MIN);
                    }
                    else
                    {
                        revisedResizingPoint = new System.Windows.Point(normalizedResizingPoint.X, normalizedOppositePoint.Y + CDtVariableEditorDefines.FIELD_HEIGHT_MIN);
                    }

                    // This replaces the drag's vertical change, so the height ends at the minimum
                    // on the handle's own side.
                    modifiedVerticalChange = revisedResizingPoint.Y - normalizedResizingPoint.Y;

                    // set the return value by calculating normalized revised resized point.
                    System.Windows.Point normalizedrevisedindex = new System.Windows.Point((revisedResizingPoint.X + normalizedOppositePoint.X) / 2, (revisedResizingPoint.Y + normalizedOppositePoint.Y) / 2);
                    revisedResizingPoint.X = revisedResizingPoint.X - normalizedrevisedindex.X;
                    revisedResizingPoint.Y = revisedResizingPoint.Y - normalizedrevisedindex.Y;
                    revisedResizingPoint = matrix.Transform(revisedResizingPoint);
                }
            }
        }

        #endregion
    }
}
