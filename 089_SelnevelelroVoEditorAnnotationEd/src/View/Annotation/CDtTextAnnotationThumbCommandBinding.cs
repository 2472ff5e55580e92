/*
 * Registers the command and key bindings that a rich text annotation's text box and its thumb
 * need, and turns most of those commands into events for an owner to handle.
 * InitializeTextBoxBindings attaches delete, paste, undo, formatting, alignment and line-break
 * handling to the text box element, and InitializeThumbBindings attaches a separate undo to the
 * thumb. Paste is carried out here with the clipboard data given to the constructor, while undo,
 * can-undo, bold, italic, underline and alignment are only passed on through the
 * UndoTextBoxHandler, UndoThumbHandler, CanUndo and TextPropertyChanged events. Each Initialize
 * call adds a full new set of bindings to the element it is given.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Controls;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    internal class CDtTextAnnotationThumbCommandBinding
    {
        /// <summary>
        /// Set by the constructor and read only by the two paste handlers, which pass it on to
        /// CDtRichTextBoxHelper.
        /// </summary>
        private CDtClipboardData m_clipboardData;


        /// <summary>
        /// Raised instead of applying bold, italic, underline or alignment directly; the args name
        /// the property and, for alignment, also carry the TextAlignment value.
        /// </summary>
        internal event EventHandler<CDtRichTextPropertyChangeEventArgs> TextPropertyChanged;
        /// <summary>
        /// The undo events get a new empty EventArgs, while the CanUndo events get the original
        /// CanExecuteRoutedEventArgs so that subscribers can set CanExecute on it.
        /// </summary>
        internal event EventHandler<EventArgs> UndoTextBoxHandler;
        internal event EventHandler<CanExecuteRoutedEventArgs> CanUndoTextBoxHandler;
        internal event EventHandler<EventArgs> UndoThumbHandler;
        internal event EventHandler<CanExecuteRoutedEventArgs> CanUndoThumbHandler;


        /// <summary>
        /// Private, so other classes can only create an instance through the constructor that takes
        /// clipboard data.
        /// </summary>
        private CDtTextAnnotationThumbCommandBinding()
        {
        }

        /// <summary>
        /// Stores the reference as given; a null here is passed on unchanged to
        /// CDtRichTextBoxHelper on each paste.
        /// </summary>
        public CDtTextAnnotationThumbCommandBinding(CDtClipboardData i_clipboardData)
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,"Argument1 = {0}",
                    i_clipboardData);

                m_clipboardData = i_clipboardData;

            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        public override string ToString()
        {
            return $@"Base: {base.ToString()}";
        }

        /// <summary>
        /// Adds every text-box binding to i_bindUIElement's CommandBindings and InputBindings in
        /// one pass. Nothing is removed first, so calling it again on the same element adds a
        /// second set.
        /// </summary>
        internal void InitializeTextBoxBindings(UIElement i_bindUIElement)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_bindUIElement);

                // CoammndBinding登録
                // delete
                {
                    // Delete is sent on to EditingCommands.Delete on the same element, so both
                    // running the command and whether it is enabled follow that editing command.
                    CommandBinding commandBinding = new CommandBinding(ApplicationCommands.Delete,
                                                                       deleteExecute,
                                                                       canDeleteExecute);
                    i_bindUIElement.CommandBindings.Add(commandBinding);
                }
                // paste
                {
                    // Whether paste is enabled, and the paste itself, are decided by
                    // CDtRichTextBoxHelper using the stored clipboard data.
                    CommandBinding commandBinding = new CommandBinding(ApplicationCommands.Paste,
                                                                       executePaste,
                                                                       canExecutePaste);
                    i_bindUIElement.CommandBindings.Add(commandBinding);
                }
                // ShrinkFont
                {
                    // Font size changes, bullets, numbering, subscript and superscript are all
                    // turned off on this element. Each of these bindings has no Executed handler
                    // and answers CanExecute through cannotExcute.
                    CommandBinding commandBinding = new CommandBinding(EditingCommands.DecreaseFontSize);

                    commandBinding.CanExecute += cannotExcute;
                    i_bindUIElement.CommandBindings.Add(commandBinding);
                }
                // GrowFont
                {
                    CommandBinding commandBinding = new CommandBinding(EditingCommands.IncreaseFontSize);

                    commandBinding.CanExecute += cannotExcute;
                    i_bindUIElement.CommandBindings.Add(commandBinding);
                }
                // Bullets
                {
                    CommandBinding commandBinding = new CommandBinding(EditingCommands.ToggleBullets);

                    commandBinding.CanExecute += cannotExcute;
                    i_bindUIElement.CommandBindings.Add(commandBinding);
                }
                // Numbering
                {
                    CommandBinding commandBinding = new CommandBinding(EditingCommands.ToggleNumbering);

                    commandBinding.CanExecute += cannotExcute;
                    i_bindUIElement.CommandBindings.Add(commandBinding);
                }
                // Subscript
                {
                    CommandBinding commandBinding = new CommandBinding(EditingCommands.ToggleSubscript);

                    commandBinding.CanExecute += cannotExcute;
                    i_bindUIElement.CommandBindings.Add(commandBinding);
                }
                // Superscript
                {
                    CommandBinding commandBinding = new CommandBinding(EditingCommands.ToggleSuperscript);

                    commandBinding.CanExecute += cannotExcute;
                    i_bindUIElement.CommandBindings.Add(commandBinding);
                }

                {
                    // The line-break command (Shift+Enter by default) is mapped to
                    // enterParagraphBreakExecute, so on this element it inserts a paragraph break
                    // instead of a line break.
                    CommandBinding commandBinding = new CommandBinding(
                                                                       EditingCommands.EnterLineBreak,
                                                                       enterParagraphBreakExecute);
                    i_bindUIElement.CommandBindings.Add(commandBinding);
                }

                // Underline
                {
                    // Underline, bold, italic and the four alignments are not applied here. Their
                    // handlers only raise TextPropertyChanged with the matching property and leave
                    // the change to subscribers.
                    CommandBinding commandBinding = new CommandBinding(EditingCommands.ToggleUnderline, toggleUnderLineEvent);
                    i_bindUIElement.CommandBindings.Add(commandBinding);
                }

                // Bold
                {
                    CommandBinding commandBinding = new CommandBinding(EditingCommands.ToggleBold, toggleBoldEvent);
                    i_bindUIElement.CommandBindings.Add(commandBinding);
                }

                // Italic 
                {
                    CommandBinding commandBinding = new CommandBinding(EditingCommands.ToggleItalic, toggleItalicEvent);
                    i_bindUIElement.CommandBindings.Add(commandBinding);
                }

                // AlignLeft 
                {
                    CommandBinding commandBinding = new CommandBinding(EditingCommands.AlignLeft, alignLeftEvent);
                    i_bindUIElement.CommandBindings.Add(commandBinding);
                }

                // AlignCenter
                {
                    CommandBinding commandBinding = new CommandBinding(EditingCommands.AlignCenter, alignCenterEvent);
                    i_bindUIElement.CommandBindings.Add(commandBinding);
                }

                // AlignRight
                {
                    CommandBinding commandBinding = new CommandBinding(EditingCommands.AlignRight, alignRightEvent);
                    i_bindUIElement.CommandBindings.Add(commandBinding);
                }

                // AlignJustify
                {
                    CommandBinding commandBinding = new CommandBinding(EditingCommands.AlignJustify, alignJustifyEvent);
                    i_bindUIElement.CommandBindings.Add(commandBinding);
                }

                // UndoTextBox
                {
                    // Undo on the text box is handed entirely to UndoTextBoxHandler and
                    // CanUndoTextBoxHandler; with no subscribers, Execute does nothing and
                    // CanExecute keeps whatever value the args already had.
                    CommandBinding commandBinding = new CommandBinding(ApplicationCommands.Undo,
                                                                       undoTextBoxExecute,
                                                                       canUndoTextBoxExecute);
                    i_bindUIElement.CommandBindings.Add(commandBinding);
                }


                // 改行
                {
                    // A new RoutedCommand is created on each call and shared by the command
                    // binding and the Alt+Return input binding, so this gesture reaches
                    // changeLineCommandExecute only through the bindings added here.
                    RoutedCommand cmd = new RoutedCommand("ChangeLine", typeof(CDtRichTextBox));

                    CommandBinding comnandBinding = new CommandBinding(cmd);
                    comnandBinding.Executed += changeLineCommandExecute;

                    KeyGesture keyGesture = new KeyGesture(Key.Return, ModifierKeys.Alt);
                    InputBinding inputBinding = new InputBinding(cmd, keyGesture);

                    i_bindUIElement.CommandBindings.Add(comnandBinding);
                    i_bindUIElement.InputBindings.Add(inputBinding);

                }


            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Gives the thumb its own Undo binding, separate from the text box one, so undo on the
        /// thumb goes to UndoThumbHandler and CanUndoThumbHandler.
        /// </summary>
        internal void InitializeThumbBindings(Thumb i_thumb)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_thumb);

                // CommandBinding登録
                // UndoAnnotation
                {
                    CommandBinding commandBinding = new CommandBinding(ApplicationCommands.Undo,
                                                                       undoThumbExecute,
                                                                       canUndoThumbExecute);
                    i_thumb.CommandBindings.Add(commandBinding);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Shared CanExecute handler for the disabled formatting commands: it reports the command
        /// as unavailable and marks the query handled so the query does not route on to ancestor
        /// elements.
        /// </summary>
        private void cannotExcute(object i_sender, CanExecuteRoutedEventArgs i_e)
        {
            i_e.CanExecute = false;
            i_e.Handled = true;
        }

        /// <summary>
        /// Runs EditingCommands.Delete with the sender as target and no parameter; a sender that is
        /// not an IInputElement is ignored.
        /// </summary>
        private void deleteExecute(object i_sender, ExecutedRoutedEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                IInputElement element = i_sender as IInputElement;

                if(element != null)
                {
                    EditingCommands.Delete.Execute(null, element);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Copies EditingCommands.Delete's answer for the same element into the args; for a sender
        /// that is not an IInputElement, CanExecute is left unchanged.
        /// </summary>
        private void canDeleteExecute(object i_sender, CanExecuteRoutedEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                IInputElement element = i_sender as IInputElement;

                if(element != null)
                {
                    i_args.CanExecute = EditingCommands.Delete.CanExecute(i_args, element);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Undo操作イベント(TextBox)
        /// </summary>
        /// <param name="i_sender">Undo操作を提供するオブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void undoTextBoxExecute(object i_sender, ExecutedRoutedEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Only the sender is passed on; the routed args are replaced by an empty
                // EventArgs, so subscribers cannot see the command parameter or mark the command
                // handled through them.
                if(UndoTextBoxHandler != null)
                {
                    UndoTextBoxHandler(i_sender, new EventArgs());
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Hands the live args to the subscriber, who decides CanExecute; with no subscriber
        /// nothing is set on the args.
        /// </summary>
        private void canUndoTextBoxExecute(object i_sender, CanExecuteRoutedEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                if(CanUndoTextBoxHandler != null)
                {
                    CanUndoTextBoxHandler(i_sender, i_args);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///  Undo操作イベント(TextAnnotationThumb)
        /// </summary>
        /// <param name="i_sender">Undo操作を提供するオブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void undoThumbExecute(object i_sender, ExecutedRoutedEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                if(UndoThumbHandler != null)
                {
                    UndoThumbHandler(i_sender, new EventArgs());
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        private void canUndoThumbExecute(object i_sender, CanExecuteRoutedEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                if(CanUndoThumbHandler != null)
                {
                    CanUndoThumbHandler(i_sender, i_args);
                }
                else
                {
                    // Unlike the text box version, thumb undo is explicitly disabled when nobody
                    // subscribes.
                    i_args.CanExecute = false;
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///  Paste操作イベント
        /// </summary>
        /// <param name="i_sender">Paste操作を提供するオブジェクト</param>
        /// <param name="i_e">イベント引数</param>
        private void executePaste(object i_sender, ExecutedRoutedEventArgs i_e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
                // Only a CDtRichTextBox sender receives the paste, and m_clipboardData is passed
                // along to the helper; for any other sender type this handler has no effect.
                CDtRichTextBox richTextBox = i_sender as CDtRichTextBox;
                if(richTextBox != null)
                {
                    // ペーストできるかチェックし、できる場合はペーストを実行
                    CDtRichTextBoxHelper.ExecutePaste(richTextBox, this.m_clipboardData);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Public, unlike the other handlers, but registered above as the Paste CanExecute handler.
        /// The helper sets the answer on i_e from m_clipboardData, and a sender that is not a
        /// CDtRichTextBox leaves i_e unchanged.
        /// </summary>
        public void canExecutePaste(object i_sender, CanExecuteRoutedEventArgs i_e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
                if(i_sender is CDtRichTextBox)
                {
                    CDtRichTextBoxHelper.CanExecutePaste(i_e, this.m_clipboardData);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Runs EnterParagraphBreak on the sender whenever EnterLineBreak is invoked, so both break
        /// commands produce the same paragraph break.
        /// </summary>
        private void enterParagraphBreakExecute(object i_sender, ExecutedRoutedEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                IInputElement element = i_sender as IInputElement;

                if(element != null)
                {
                    EditingCommands.EnterParagraphBreak.Execute(null, element);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Handles Alt+Return. Pressing Alt can bring up ribbon key tips, so these are closed
        /// first, and then the same paragraph break as for the line-break command is inserted.
        /// </summary>
        private void changeLineCommandExecute(object i_sender, ExecutedRoutedEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                IInputElement element = i_sender as IInputElement;

                if(element != null)
                {
                    System.Windows.Controls.KeyTipService.DismissKeyTips();
                    EditingCommands.EnterParagraphBreak.Execute(null, element);
                }

            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Each toggle and alignment handler raises TextPropertyChanged only when something has
        /// subscribed; with no subscriber nothing changes.
        /// </summary>
        private void toggleUnderLineEvent(object i_sender, ExecutedRoutedEventArgs i_e)
        {
            if(TextPropertyChanged != null)
            {
                // Toggle args carry only the property type, so the subscriber has to work out the
                // new on or off state itself.
                CDtRichTextPropertyChangeEventArgs arg = new CDtRichTextPropertyChangeEventArgs(DtAnnotationPropertyTypes.IsUnderline);
                TextPropertyChanged(i_sender, arg);
            }
        }
        private void toggleBoldEvent(object i_sender, ExecutedRoutedEventArgs i_e)
        {
            if(TextPropertyChanged != null)
            {
                CDtRichTextPropertyChangeEventArgs arg = new CDtRichTextPropertyChangeEventArgs(DtAnnotationPropertyTypes.IsBold);
                TextPropertyChanged(i_sender, arg);
            }
        }
        private void toggleItalicEvent(object i_sender, ExecutedRoutedEventArgs i_e)
        {
            if(TextPropertyChanged != null)
            {
                CDtRichTextPropertyChangeEventArgs arg = new CDtRichTextPropertyChangeEventArgs(DtAnnotationPropertyTypes.IsItalic);
                TextPropertyChanged(i_sender, arg);
            }
        }
        private void alignLeftEvent(object i_sender, ExecutedRoutedEventArgs i_e)
        {
            if(TextPropertyChanged != null)
            {
                // Alignment args carry both the property type and the target TextAlignment, here
                // Left; the other three alignment handlers differ only in that value.
                CDtRichTextPropertyChangeEventArgs arg = new CDtRichTextPropertyChangeEventArgs(DtAnnotationPropertyTypes.TextAlignment, TextAlignment.Left);
                TextPropertyChanged(i_sender, arg);
            }
        }
        private void alignCenterEvent(object i_sender, ExecutedRoutedEventArgs i_e)
        {
            if(TextPropertyChanged != null)
            {
                CDtRichTextPropertyChangeEventArgs arg = new CDtRichTextPropertyChangeEventArgs(DtAnnotationPropertyTypes.TextAlignment, TextAlignment.Center);
                TextPropertyChanged(i_sender, arg);
            }
        }
        private void alignRightEvent(object i_sender, ExecutedRoutedEventArgs i_e)
        {
            if(TextPropertyChanged != null)
            {
                CDtRichTextPropertyChangeEventArgs arg = new CDtRichTextPropertyChangeEventArgs(DtAnnotationPropertyTypes.TextAlignment, TextAlignment.Right);
                TextPropertyChanged(i_sender, arg);
            }
        }
        private void alignJustifyEvent(object i_sender, ExecutedRoutedEventArgs i_e)
        {
            if(TextPropertyChanged != null)
            {
                CDtRichTextPropertyChangeEventArgs arg = new CDtRichTextPropertyChangeEventArgs(DtAnnotationPropertyTypes.TextAlignment, TextAlignment.Justify);
                TextPropertyChanged(i_sender, arg);
            }
        }
        /// <summary>
        /// Static logger under the category name ANO, created once and shared by all instances.
        /// </summary>
        static private CIwLogger s_logger = CIwLogManager.GetLogger("ANO");
    }
}
