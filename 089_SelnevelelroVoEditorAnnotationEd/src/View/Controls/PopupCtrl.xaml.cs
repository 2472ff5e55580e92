/*
 * Implements the code-behind of an annotation note popup that combines a rich text box, a move
 * thumb, four corner resize handles and a hide button. Most handlers wrap a WPF input event in
 * start/end logging and raise a matching public event with this popup as sender; none of these
 * handlers change the popup's position or size themselves. Three dependency properties track
 * whether text is being edited, whether the text is empty and whether the selection is empty, and
 * each change raises PopupTextOperationPropertyChanged. Keyboard focus entering the text box turns
 * editing on and losing focus turns it off; when editing ends, when text changes outside editing,
 * or when the popup is hidden, CDtPopupCtrlHelper.UpdataRichTextBoxProperty is called with this
 * popup. A one-step snapshot taken before an undo lets UndoNewestPopupCtrl write the newest text
 * back, and Terminate shuts the text box down once.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Controls
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;

    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common;
    using Selnevel.elroVo.Editor.Annotation.Editor.Controls;
    using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
    using System.Collections.Generic;

    /// CDtPopupCtrl class.
    public partial class CDtPopupCtrl : CDtPopupCtrlBase, IDtTerminatableAnnotationView
    {
        /// Private data ///
        /// Logger
        private static CIwLogger s_logger = CIwLogManager.GetLogger("ANO");

        /////////// DependencyProperty ///////////
        /// IsTextEditingProperty
        public static readonly DependencyProperty IsTextEditingProperty = DependencyProperty.Register("IsTextEditing", typeof(bool), typeof(CDtPopupCtrl), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsArrange, new PropertyChangedCallback(onIsTextEditingChanged)));

        /// IsSelectionEmptyProperty
        internal static readonly DependencyProperty IsSelectionEmptyProperty = DependencyProperty.Register("IsSelectionEmpty", typeof(bool), typeof(CDtPopupCtrl), new FrameworkPropertyMetadata(true, new PropertyChangedCallback(isTextOperationChangedCallback)));

        /// IsTextEmptyProperty
        internal static readonly DependencyProperty IsTextEmptyProperty = DependencyProperty.Register("IsTextEmpty", typeof(bool), typeof(CDtPopupCtrl), new FrameworkPropertyMetadata(true, new PropertyChangedCallback(isTextOperationChangedCallback)));

        /// Termination state
        private bool m_terminated = false;

        /// Holds clipboard data
        private CDtClipboardData m_clipboardData;

        /// Newest undo paragraph data list.
        private IList<CDtRichTextParagraphData> m_newestUndoParagraphDataList;


        /// public event ///
        /// MoveStartedEvent
        public event DragStartedEventHandler MoveStartedEvent;

        /// MovingEvent
        public event DragDeltaEventHandler MovingEvent;

        /// MoveCompletedEvent
        public event DragCompletedEventHandler MoveCompletedEvent;

        /// ResizeStartedEvent
        public event DragStartedEventHandler ResizeStartedEvent;

        /// ResizingEvent
        public event EventHandler<CDtPopupResizeEventArgs> ResizingEvent;

        /// ResizeCompletedEvent
        public event DragCompletedEventHandler ResizeCompletedEvent;

        /// LostFocusEvent
        public event RoutedEventHandler PopupLostFocusEvent;

        /// HideEvent
        public event EventHandler PopupHideEvent;

        /// MouseEnterEvent
        public event MouseEventHandler PopupMouseEnterEvent;

        /// MouseLeaveEvent
        public event MouseEventHandler PopupMouseLeaveEvent;

        /// TextChangedEvent
        public event TextChangedEventHandler PopupTextChangedEvent;

        /// SelectionChangedEvent
        public event RoutedEventHandler PopupSelectionChangedEvent;

        /// MouseMoveEvent
        public event MouseEventHandler PopupMouseMoveEvent;

        /// RTB_DocumentFontPropertyChanged
        public event EventHandler PopupTextDocumentFontPropertyChanged;

        /// TextFontPropertyChangeRequest
        public event EventHandler PopupTextFontPropertyChangeRequest;

        /// TextOperationPropertyChanged.
        public event EventHandler PopupTextOperationPropertyChanged;

        /// TextEditStarted
        public event EventHandler PopupTextEditStartedEvent;


        /// public property ///
        /// IsTextEditing
        public bool IsTextEditing
        {
            // Writing through the dependency property runs onIsTextEditingChanged only when the
            // value really changes. Setting true raises PopupTextEditStartedEvent; setting false
            // runs the helper update and may move focus from the text box to the popup itself.
            set
            {
                this.SetValue(CDtPopupCtrl.IsTextEditingProperty, value);
            }

            // The default is false, from the property metadata; the AffectsArrange option means
            // every change of value also invalidates the arrange pass of the popup.
            get
            {
                return (bool)this.GetValue(CDtPopupCtrl.IsTextEditingProperty);
            }
        }

        /// IsSelectionEmpty
        public bool IsSelectionEmpty
        {
            // Recomputed by updateTextStatePropety after every text and selection change. The
            // default is true, and each real change of value raises
            // PopupTextOperationPropertyChanged through isTextOperationChangedCallback.
            set
            {
                this.SetValue(CDtPopupCtrl.IsSelectionEmptyProperty, value);
            }

            get
            {
                return (bool)this.GetValue(CDtPopupCtrl.IsSelectionEmptyProperty);
            }
        }

        /// IsTextEmpty
        public bool IsTextEmpty
        {
            // True by default; updateTextStatePropety sets it false as soon as the document has
            // more than one block or the first run of the first paragraph holds text.
            set
            {
                this.SetValue(CDtPopupCtrl.IsTextEmptyProperty, value);
            }

            get
            {
                return (bool)this.GetValue(CDtPopupCtrl.IsTextEmptyProperty);
            }
        }

        /// IsSettingInnerTextBoxText
        internal bool IsSettingInnerTextBoxText
        {
            // A plain auto-property, not a dependency property, so setting it raises no callback.
            // It is true while code writes text into a text box, and
            // noteTextBox_TextChangedEventHandler skips the helper update for changes made during
            // that window.
            set;
            get;
        }


        /// Private

        /// Flag that means whether need focusing
        private bool m_isFocus = true;

        /// <summary>
        /// constructor
        /// </summary>
      /// <returns>Nothing</returns>
        public CDtPopupCtrl()
        {
            // Start and end of the constructor are logged inside try/finally, so the end entry is
            // written even if loading the markup throws.
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Empty);

                // Loads the control's markup; it must run before anything else here touches
                // NoteTextBox, MoveThumb or the resize handles.
                this.InitializeComponent();
                // The parameterless constructor always requests focus on the first load of the
                // text box; noteTextBox_LoadedEventHandler reads this flag.
                this.m_isFocus = true;
                // The popup starts outside any programmatic text write, so the first user-visible
                // text change is handled normally.
                this.IsSettingInnerTextBoxText = false;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Empty);
            }
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="i_isFocus">focus</param>
        /// <returns>Nothing</returns>
        internal CDtPopupCtrl(bool i_isFocus, CDtClipboardData i_clipboardData)
        {
            try
            {
                // Logs the requested focus flag as the argument so the log shows whether this
                // popup was created to take focus.
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}",
                    i_isFocus);

                this.InitializeComponent();
                // Passing false creates a popup that does not grab keyboard focus when its text
                // box first loads; the loaded handler resets the flag to true afterwards, so the
                // request covers one load only.
                this.m_isFocus = i_isFocus;
                this.IsSettingInnerTextBoxText = false;
                // Kept for the paste handlers, which hand it to CDtRichTextBoxHelper; the
                // parameterless constructor leaves this field unset.
                m_clipboardData = i_clipboardData;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Empty);
            }
        }

        /// <summary>
        /// get string
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            // Appends the three text-state flags to the base description, formatted with the
            // current culture, giving a one-line summary of the popup's editing state.
            return string.Format(
                CultureInfo.CurrentCulture,
                @"Base: {0} IsSelectionEmpty: {1} IsTextEditing: {2} IsTextEmpty: {3}",
                base.ToString(),
                this.IsSelectionEmpty,
                this.IsTextEditing,
                this.IsTextEmpty);
        }

        /// <summary>
        /// get VisualBrush
        /// </summary>
        /// <returns>VisualBrush</returns>
        public VisualBrush GetVisual()
        {
            // Stays null if an exception escapes before the brush is built; the finally block then
            // logs the null result and the exception propagates, so the return below is reached
            // only on success.
            VisualBrush result = null;

            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Empty);

                // Builds a separate popup and brushes that copy instead of this instance, so the
                // snapshot does not change with later edits, focus or drag state of the live
                // popup.
                CDtPopupCtrl createFromCurrentPopupCtrl = new CDtPopupCtrl();

                // Clears the style on the copy's text box, so the copy is drawn without the style
                // applied to the live box.
                createFromCurrentPopupCtrl.NoteTextBox.Style = null; 
                // Size, author and update date are copied one by one; any property not copied here
                // keeps the new popup's defaults in the picture.
                createFromCurrentPopupCtrl.Height = this.Height;
                createFromCurrentPopupCtrl.Width = this.Width;
                createFromCurrentPopupCtrl.Author = this.Author;
                createFromCurrentPopupCtrl.UpdateDate = this.UpdateDate;
                
                // The live text is read as a list of paragraph data by executing the text box's
                // get command with this empty list for it to fill.
                List<CDtRichTextParagraphData> _paragraphDataList = new List<CDtRichTextParagraphData>();
                // Reads from this popup's own text box, not the copy's; the copy's text box is
                // still empty at this point.
                NoteTextBox.GetRichTextAction.Execute(_paragraphDataList);

                // The flag brackets the write into the copy, so the copy's TextChanged handler
                // does not treat this programmatic change as a normal edit and skips the helper
                // update.
                createFromCurrentPopupCtrl.IsSettingInnerTextBoxText = true;
                createFromCurrentPopupCtrl.NoteTextBox.SetRichTextAction.Execute(_paragraphDataList);
                // Reset right after the write, so later changes to the copy are handled normally.
                createFromCurrentPopupCtrl.IsSettingInnerTextBoxText = false;

                // CloneCurrentValue gives the copy its own brush, so the snapshot does not share a
                // brush instance with the live popup.
                createFromCurrentPopupCtrl.MoveThumb.Background = this.BackgroundColor.CloneCurrentValue();
                // A frozen copy of the icon is used so the snapshot does not depend on the live
                // popup's icon object; the as-cast gives null if the frozen value is not an
                // ImageSource.
                createFromCurrentPopupCtrl.IconSource = this.IconSource.GetCurrentValueAsFrozen() as ImageSource;

                // The brush paints the copy, which is not placed in any visual tree here.
                result = new VisualBrush(createFromCurrentPopupCtrl);
            }
            finally
            {
                // The result is logged in finally, so a failed call still writes an end entry,
                // with a null result.
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    result);
            }
            return result;
        }

        /// <summary>
        /// Get RichTextBoxElement
        /// </summary>
        /// <returns>FrameworkElement</returns>
        public FrameworkElement GetTextBoxControlElement()
        {
            // Returns the live rich text box itself, not a copy, so callers work directly on the
            // editing element.
            return this.NoteTextBox;
        }

        /// <summary>
        /// Terminates this annotation view.
        /// </summary>
        /// <returns>Nothing.</returns>
        public void Terminate()
        {
            // Safe to call repeatedly: the m_terminated flag makes every call after the first
            // successful one return at once, so the text box is terminated only once.
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + ".Terminate", null);

                // The early return still passes through finally, so the end of the call is logged
                // either way.
                if (this.m_terminated)
                {
                    return;
                }

                if (this.NoteTextBox != null)
                {
                    this.NoteTextBox.Terminate();
                }

                // The flag is set only after the text box has been terminated; if that call
                // throws, the flag stays false and a later call tries again.
                this.m_terminated = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + ".Terminate", null);
            }
        }

        /// <summary>
        /// Sets the is text editing.
        /// </summary>
        /// <param name="_isTextEditing">if set to <c>true</c> [is text editing].</param>
        /// <returns>Nothing.</returns>
        internal void SetIsTextEditing(bool _isTextEditing)
        {
            // Detaches all PopupLostFocusEvent subscribers while IsTextEditing changes. The change
            // callback may move focus from the text box to the popup, and the lost-focus
            // notification caused by that move then reaches no subscriber.
            RoutedEventHandler origianl = this.PopupLostFocusEvent;
            try
            {
                // Clearing the delegate field removes every subscriber at once; the local copy
                // keeps the whole list for restoring.
                this.PopupLostFocusEvent = null;
                this.IsTextEditing = _isTextEditing;
            }
            finally
            {
                // Restored in finally, so the subscribers come back even if a change callback
                // throws.
                this.PopupLostFocusEvent = origianl;
            }
        }

        /// <summary>
        /// Undo the newest popupctrl
        /// </summary>
        /// <returns>Nothing.</returns>
        internal void UndoNewestPopupCtrl()
        {
            // Writes the snapshot taken just before the latest undo back into the text box, which
            // reverses that undo. With no text box or no snapshot, nothing happens.
            if (this.NoteTextBox != null && m_newestUndoParagraphDataList != null)
            {
                this.NoteTextBox.SetRichTextAction.Execute(m_newestUndoParagraphDataList);
            }
        }

        /// <summary>
        /// Can undo newest popupctrl.
        /// </summary>
        /// <returns>True if undo is available.</returns>
        internal bool CanUndoNewestPopupCtrl()
        {
            // True exactly while a snapshot stored by noteTextBox_UndoCommandExecute has not yet
            // been dropped by a fresh edit in noteTextBox_TextChangedEventHandler.
            return m_newestUndoParagraphDataList != null;
        }

        /// <summary>
        /// Event handler of Popup Control for Loaded event
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="io_args">Arguments for event</param>
        /// <returns>Nothing.</returns>
        private void popupControl_LoadedEventHandler(object i_sender, RoutedEventArgs io_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    i_sender,
                    io_args);

                // The command is created on each Loaded event rather than in the constructor, so
                // every load replaces it with a new command bound to this popup.
                this.UpdateRichTextDrawDataAction = new CDtRelayCommand(updateRichTextBoxProperty);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    io_args);
            }

        }

        /// <summary>
        /// update PopUp RichTextBox properties
        /// </summary>
        /// <param name="i_parameter">Event source</param>
        /// <returns>Nothing.</returns>
        private void updateRichTextBoxProperty(object i_parameter)
        {
            // The command parameter is ignored; every execution runs the same helper update on
            // this popup.
            CDtPopupCtrlHelper.UpdataRichTextBoxProperty(this);
        }

        /// <summary>
        /// Event handler for drag started within the Thumb for moving within the popup.
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="io_args">Arguments for event</param>
        /// <returns>Nothing.</returns>
        private void moveThumbDragStartedEventHandler(object i_sender, DragStartedEventArgs io_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    i_sender,
                    io_args);

                // Forwards the thumb's drag start with this popup as sender, not the thumb; with
                // no subscriber the drag start is only logged.
                if (this.MoveStartedEvent != null)
                {
                    this.MoveStartedEvent(this, io_args);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    io_args);
            }
        }

        /// <summary>
        /// Event handler for dragging within the Thumb for moving within the popup.
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="io_args">Arguments for event</param>
        /// <returns>Nothing.</returns>
        private void moveThumDragDeltaEventHandler(object i_sender, DragDeltaEventArgs io_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    i_sender,
                    io_args);

                // Each drag delta is forwarded unchanged; subscribers read the horizontal and
                // vertical change from the arguments and decide how the popup moves.
                if (this.MovingEvent != null)
                {
                    this.MovingEvent(this, io_args);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    io_args);
            }
        }

        /// <summary>
        /// Event handler for drag completed within the Thumb for moving within the popup.
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="io_args">Arguments for event</param>
        /// <returns>Nothing.</returns>
        private void moveThumbDragCompletedEventHandler(object i_sender, DragCompletedEventArgs io_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    i_sender,
                    io_args);

                // Completion also arrives after CancelDrag is called from the Escape handler;
                // subscribers can tell the two apart by the Canceled flag of the arguments.
                if (this.MoveCompletedEvent != null)
                {
                    this.MoveCompletedEvent(this, io_args);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    io_args);
            }
        }

        /// <summary>
        /// Event handler of Popup Control for DragStarted event of the resize Thumbs
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="io_args">Arguments for event</param>
        /// <returns>Nothing.</returns>
        private void resizeHandleDragStartedEventHandler(object i_sender, DragStartedEventArgs io_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    i_sender,
                    io_args);

                // One start handler serves all four corner handles and forwards this popup as
                // sender; the corner is tagged only in the delta handlers below.
                if (this.ResizeStartedEvent != null)
                {
                    this.ResizeStartedEvent(this, io_args);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    io_args);
            }
        }

        /// <summary>
        /// Event handler of Popup Control for DragDelta event of the Left Top Thumb
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="io_args">Arguments for event</param>
        /// <returns>Nothing.</returns>
        private void leftTopResizeHandleDragDeltaEventHandler(object i_sender, DragDeltaEventArgs io_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    i_sender,
                    io_args);

                // The resize arguments are created only when someone listens; SetProperty tags the
                // delta with its corner, so one ResizingEvent serves all four handles.
                if (this.ResizingEvent != null)
                {
                    CDtPopupResizeEventArgs e = new CDtPopupResizeEventArgs();
                    // Tags the delta as coming from the left-top corner.
                    e.SetProperty(DtPopupResizeHandleType.LeftTop, io_args);
                    this.ResizingEvent(this, e);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    io_args);
            }
        }

        /// <summary>
        /// Event handler of Popup Control for DragDelta event of the Left Bottom Thumb
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="io_args">Arguments for event</param>
        /// <returns>Nothing.</returns>
        private void leftBottomResizeHandleDragDeltaEventHandler(object i_sender, DragDeltaEventArgs io_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    i_sender,
                    io_args);

                if (this.ResizingEvent != null)
                {
                    CDtPopupResizeEventArgs e = new CDtPopupResizeEventArgs();
                    // Tags the delta as coming from the left-bottom corner.
                    e.SetProperty(DtPopupResizeHandleType.LeftBottom, io_args);
                    this.ResizingEvent(this, e);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    io_args);
            }
        }

        /// <summary>
        /// Event handler of Popup Control for DragDelta event of the Right Top Thumb
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="io_args">Arguments for event</param>
        /// <returns>Nothing.</returns>
        private void rightTopResizeHandleDragDeltaEventHandler(object i_sender, DragDeltaEventArgs io_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    i_sender,
                    io_args);

                if (this.ResizingEvent != null)
                {
                    CDtPopupResizeEventArgs e = new CDtPopupResizeEventArgs();
                    // Tags the delta as coming from the right-top corner.
                    e.SetProperty(DtPopupResizeHandleType.RightTop, io_args);
                    this.ResizingEvent(this, e);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    io_args);
            }
        }

        /// <summary>
        /// Event handler of Popup Control for DragDelta event of the Right Bottom Thumb
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="io_args">Arguments for event</param>
        /// <returns>Nothing.</returns>
        private void rightBottomResizeHandleDragDeltaEventHandler(object i_sender, DragDeltaEventArgs io_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    i_sender,
                    io_args);

                if (this.ResizingEvent != null)
                {
                    CDtPopupResizeEventArgs e = new CDtPopupResizeEventArgs();
                    // Tags the delta as coming from the right-bottom corner.
                    e.SetProperty(DtPopupResizeHandleType.RightBottom, io_args);
                    this.ResizingEvent(this, e);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    io_args);
            }
        }

        /// <summary>
        /// Event handler of Popup Control for DragCompleted event of the Thumbs
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="io_args">Arguments for event</param>
        /// <returns>Nothing.</returns>
        private void resizeHandleDragCompletedEventHandler(object i_sender, DragCompletedEventArgs io_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    i_sender,
                    io_args);

                // Shared by all resize handles like the start handler, so subscribers cannot tell
                // the corner from this event's sender.
                if (this.ResizeCompletedEvent != null)
                {
                    this.ResizeCompletedEvent(this, io_args);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    io_args);
            }
        }

        /// <summary>
        /// Event handler of Popup Control for Clicking the Hide Button
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="io_args">Arguments for event</param>
        /// <returns>Nothing.</returns>
        private void hideButtonClickEventHandler(object i_sender, RoutedEventArgs io_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    i_sender,
                    io_args);

                // The helper update runs only when a hide subscriber exists, and it finishes
                // before the event is raised; with no subscriber, clicking hide is only logged.
                if (this.PopupHideEvent != null)
                {
                    // Update richtext properties.
                    CDtPopupCtrlHelper.UpdataRichTextBoxProperty(this);

                    // The routed event arguments are passed on as plain EventArgs, with this popup
                    // as sender.
                    this.PopupHideEvent(this, io_args);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    io_args);
            }
        }

        /// <summary>
        /// Event handler of Popup Control for MouseEnter event
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="io_args">Arguments for event</param>
        /// <returns>Nothing.</returns>
        private void popupControlMouseEnterEventHandler(object i_sender, MouseEventArgs io_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    i_sender,
                    io_args);

                // Forwarded with this popup as sender, whichever child the pointer entered
                // through.
                if (this.PopupMouseEnterEvent != null)
                {
                    this.PopupMouseEnterEvent(this, io_args);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    io_args);
            }
        }

        /// <summary>
        /// Event handler of Popup Control for MouseLeave event
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="io_args">Arguments for event</param>
        /// <returns>Nothing.</returns>
        private void popupControlMouseLeaveEventHandler(object i_sender, MouseEventArgs io_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    i_sender,
                    io_args);

                // Forwarded with this popup as sender; subscribers decide what leaving the popup
                // means.
                if (this.PopupMouseLeaveEvent != null)
                {
                    this.PopupMouseLeaveEvent(this, io_args);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    io_args);
            }
        }

        /// <summary>
        /// Event handler of Popup Control for KeyDown event
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="io_args">Arguments for event</param>
        /// <returns>Nothing.</returns>
        private void popupControl_KeyDownEventHandler(object i_sender, KeyEventArgs io_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    i_sender,
                    io_args);

                // Escape has two meanings, checked in order: first it cancels whichever thumb drag
                // is running and marks the key handled; only when no drag is running does it hide
                // the popup. Example: Escape during a right-bottom resize cancels that resize and
                // returns; a second Escape then hides.
                if (io_args.Key == Key.Escape)
                {
                    CDtPopupCtrl popupCtrl = i_sender as CDtPopupCtrl;

                    // The move thumb is checked before the four resize handles, and each branch
                    // returns, so at most one drag is cancelled per key press.
                    if (popupCtrl.MoveThumb.IsDragging)
                    {
                        popupCtrl.MoveThumb.CancelDrag();
                        io_args.Handled = true;
                        return;
                    }

                    if (popupCtrl.LeftTopResizeHandle.IsDragging)
                    {
                        popupCtrl.LeftTopResizeHandle.CancelDrag();
                        io_args.Handled = true;
                        return;
                    }

                    if (popupCtrl.LeftBottomResizeHandle.IsDragging)
                    {
                        popupCtrl.LeftBottomResizeHandle.CancelDrag();
                        io_args.Handled = true;
                        return;
                    }

                    if (popupCtrl.RightTopResizeHandle.IsDragging)
                    {
                        popupCtrl.RightTopResizeHandle.CancelDrag();
                        io_args.Handled = true;
                        return;
                    }

                    if (popupCtrl.RightBottomResizeHandle.IsDragging)
                    {
                        popupCtrl.RightBottomResizeHandle.CancelDrag();
                        io_args.Handled = true;
                        return;
                    }

                    // Unlike the click path, the hide event here receives the original sender and
                    // empty arguments, and the key is not marked handled.
                    if (this.PopupHideEvent != null)
                    {
                        // Update richtext properties.
                        CDtPopupCtrlHelper.UpdataRichTextBoxProperty(this);

                        this.PopupHideEvent(i_sender, EventArgs.Empty);
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    io_args);
            }
        }

        /// <summary>
        /// Event registered to the Popup when the Left Mouse Button is pressed Up.
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="io_args">Arguments for event</param>
        /// <returns>Nothing.</returns>
        private void popupControl_PreviewMouseUpEventHandler(object i_sender, MouseButtonEventArgs io_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    i_sender,
                    io_args);

                // This runs in the tunneling phase, before child handlers, so releasing a mouse
                // button anywhere in the popup sends keyboard focus to the text box; if the box
                // accepts it, the got-focus handler switches editing on.
                this.NoteTextBox.Focus();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    io_args);
            }
        }

        /// <summary>
        /// Event handler of Popup Control for LostFocus event
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="io_args">Arguments for event</param>
        /// <returns>Nothing.</returns>
        private void popupControl_LostFocusEventHandler(object i_sender, RoutedEventArgs io_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    i_sender,
                    io_args);

                // When lost focus, terminate the editing mode.
                this.IsTextEditing = false;

                // Editing was switched off just above, so subscribers are told after the change
                // callbacks have run; while SetIsTextEditing is running, this event has no
                // subscribers.
                if (this.PopupLostFocusEvent != null)
                {
                    this.PopupLostFocusEvent(i_sender, io_args);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    io_args);
            }
        }

        /// <summary>
        /// Event handler of the Text Box within the Popup for TextChanged event
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="io_args">Arguments for event</param>
        /// <returns>Nothing.</returns>
        private void noteTextBox_TextChangedEventHandler(object i_sender, TextChangedEventArgs io_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    i_sender,
                    io_args);
                // A change made while editing, with nothing left to redo, counts as a fresh edit
                // and drops the snapshot kept for UndoNewestPopupCtrl; the check on CanRedo keeps
                // the snapshot while redo steps exist.
                var rtb = i_sender as CDtRichTextBox;
                if (this.IsTextEditing && !rtb.CanRedo)
                {
                    this.m_newestUndoParagraphDataList = null;
                }

                // Only changes that are neither programmatic writes nor part of an editing session
                // trigger the helper update at once; during editing the update waits until editing
                // ends in onIsTextEditingChanged.
                if (this.IsSettingInnerTextBoxText == false && this.IsTextEditing == false)
                {
                    CDtPopupCtrlHelper.UpdataRichTextBoxProperty(this);
                }

                // Forwarded before the empty flags are recomputed, so subscribers still see the
                // previous IsTextEmpty and IsSelectionEmpty values.
                if (this.PopupTextChangedEvent != null)
                {
                    this.PopupTextChangedEvent(this, io_args);
                }

                // Update state.
                updateTextStatePropety();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    io_args);
            }
        }

        /// <summary>
        /// Event registered to the Text Box within the Popup when the Text selection is changed.
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="io_args">Arguments for event</param>
        /// <returns>Nothing.</returns>
        private void noteTextBox_SelectionChangedEventHandler(object i_sender, RoutedEventArgs io_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    i_sender,
                    io_args);

                // Update state.
                updateTextStatePropety();

                // Here the flags are recomputed first, the reverse of the text-changed order, and
                // the original text box is passed as sender.
                if (this.PopupSelectionChangedEvent != null)
                {
                    this.PopupSelectionChangedEvent(i_sender, io_args);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    io_args);
            }
        }

        /// <summary>
        /// Event registered to the Text Box within the Popup when the control gets the focus.
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="io_args">Arguments for event</param>
        /// <returns>Nothing.</returns>
        private void noteTextBox_GotKeyboardFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs io_args)
        {
            // Keyboard focus arriving in the text box starts an editing session; setting the
            // property raises PopupTextEditStartedEvent only when it changes from false.
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    i_sender,
                    io_args);

                // As the focus is recevied, so
                // the editing mode is set true.
                this.IsTextEditing = true;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    io_args);
            }
        }

        /// <summary>
        /// Event handler of the Text Box within the Popup for Loaded event
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="i_e">Arguments for event</param>
        /// <returns>nothing</returns>
        private void noteTextBox_LoadedEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            // On load the text box is filled from ParagraphList and the caret is placed at the
            // document end before focus is requested; the order matters so that the caret lands
            // after the loaded text.
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    i_sender,
                    i_e);

                // Do not remove : It will update RichTextBox content to match ParagraphList.
                this.NoteTextBox.SetRichTextAction.Execute(this.ParagraphList);

                // Set the focus position to the end of the document,
                // because The date stamp is written at the end of the document in the Note (text paragraph).
                this.NoteTextBox.CaretPosition = this.NoteTextBox.Document.ContentEnd;

                // Set the focus 
                if (this.m_isFocus == true &&
                    this.NoteTextBox.Focus() == false)
                {
                    // If the text box refuses focus, the popup takes it instead, so key presses
                    // such as Escape still reach the popup's key handler.
                    this.Focus();
                }
            }
            finally
            {   // Restore value by initial value
                // Resetting in finally makes a no-focus request from the second constructor apply
                // to the first load only; every later load tries to focus again.
                this.m_isFocus = true;

                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    i_e);
            }
        }

        /// <summary>
        /// Event handler of Popup Control for MouseMove event
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="i_eventArgs">Arguments for event</param>
        /// <returns>nothing</returns>
        private void popupControlMouseMoveEventHandler(object i_sender, MouseEventArgs i_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    i_sender,
                    i_eventArgs);

                // Forwarded with this popup as sender so subscribers get coordinates relative to
                // whatever element they choose.
                if (this.PopupMouseMoveEvent != null)
                {
                    this.PopupMouseMoveEvent(this, i_eventArgs);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Empty);
            }
        }

        /// <summary>
        ///  The handles document font property changed.
        /// </summary>
        /// <param name="i_sender">The sender.</param>
        /// <param name="i_e">The i_e.</param>
        /// <returns>Nothing</returns>
        private void noteTextBox_DocumentFontPropertyChangedEventHandler(object i_sender, System.EventArgs i_e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender,
                    i_e);

                // While editing, the helper update waits for the end of the session, the same rule
                // as for text changes; the font-change event is forwarded whenever it has
                // subscribers, with the original sender.
                if (!this.IsTextEditing)
                {
                    CDtPopupCtrlHelper.UpdataRichTextBoxProperty(this);
                }
                
                if (this.PopupTextDocumentFontPropertyChanged != null)
                {
                    this.PopupTextDocumentFontPropertyChanged(i_sender, i_e);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// receives paste commands.
        /// </summary>
        /// <param name="i_sender">The i_sender.</param>
        /// <param name="i_e">The i_e.</param>
        /// <returns>Nothing</returns>
        private void noteTextBox_CanPasteCommandExecute(object i_sender, System.Windows.Input.CanExecuteRoutedEventArgs i_e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender,
                    i_e);

                // Only a rich text box sender is handled; for any other sender the CanExecute
                // arguments are left as they are.
                if (i_sender is CDtRichTextBox)
                {
                    // The decision whether paste is allowed goes to the helper together with the
                    // clipboard data given at construction.
                    CDtRichTextBoxHelper.CanExecutePaste(i_e, m_clipboardData);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The NoteTextBox_PasteCommandExecute occurs when the Paste command is executed by this control.
        /// </summary>
        /// <param name="i_sender">The i_sender.</param>
        /// <param name="i_e">The i_e.</param>
        /// <returns>Nothing</returns>
        private void noteTextBox_PasteCommandExecute(object i_sender, System.Windows.Input.ExecutedRoutedEventArgs i_e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender,
                    i_e);

                // The as-cast leaves any sender that is not the rich text box untouched, so no
                // paste happens for it here.
                CDtRichTextBox rtbSender = i_sender as CDtRichTextBox;
                if(rtbSender!=null)
                {
                    // The helper performs the paste on the sending text box, using the same
                    // clipboard data as the CanExecute check.
                    CDtRichTextBoxHelper.ExecutePaste(rtbSender, m_clipboardData);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///  ToggleItalicCommand is run when the italic toolbar button is clicked or ctrl+i is pressed.
        /// </summary>
        /// <param name="i_sender">The sender.</param>
        /// <param name="i_e">The i_e.</param>
        /// <returns>Nothing</returns>
        private void noteTextBox_ToggleItalicCommandExecute(object i_sender, ExecutedRoutedEventArgs i_e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender,
                    i_e);

                // The handler itself only raises a change request naming IsPopupItalic for
                // subscribers to act on; with no subscriber it does nothing further here.
                if (this.PopupTextFontPropertyChangeRequest != null)
                {
                    var propertyChangedEventArg = new CDtRichTextPropertyChangeEventArgs(DtAnnotationPropertyTypes.IsPopupItalic);
                    this.PopupTextFontPropertyChangeRequest(i_sender, propertyChangedEventArg);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ToggleBoldCommand is run when the bold toolbar button is clicked or ctrl+b is pressed.
        /// </summary>
        /// <param name="i_sender">The i_sender.</param>
        /// <param name="i_e">The i_e.</param>
        /// <returns>Nothing</returns>
        private void noteTextBox_ToggleBoldCommandExecute(object i_sender, ExecutedRoutedEventArgs i_e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender,
                    i_e);

                // Same pattern as italic: a change request naming IsPopupBold is raised with the
                // text box as sender.
                if (this.PopupTextFontPropertyChangeRequest != null)
                {
                    CDtRichTextPropertyChangeEventArgs propertyChangedEventArg = new CDtRichTextPropertyChangeEventArgs(DtAnnotationPropertyTypes.IsPopupBold);
                    this.PopupTextFontPropertyChangeRequest(i_sender, propertyChangedEventArg);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// command execute to enter line breaks.
        /// </summary>
        /// <param name="i_sender">The i_sender.</param>
        /// <param name="i_e">The i_e.</param>
        /// <returns>Nothing</returns>
        private void noteTextBox_EnterLineBreakCommandExecute(object i_sender, ExecutedRoutedEventArgs i_e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender,
                    i_e);
                
                // The line-break command is served by running the standard paragraph-break command
                // on the same element, so the text box receives a new paragraph rather than an
                // inline line break.
                IInputElement inputElement = i_sender as IInputElement;
                if (inputElement != null)
                {
                    EditingCommands.EnterParagraphBreak.Execute(null, inputElement);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region Text operation
        /// <summary>
        /// Occurs when control property changed.
        /// </summary>
        /// <param name="io_element">Where the property changed.</param>
        /// <param name="io_args">Parameter changed.</param>
        /// <returns>Nothing</returns>
        private static void onIsTextEditingChanged(DependencyObject io_element, DependencyPropertyChangedEventArgs io_args)
        {
            // Static callback from the property metadata; it runs after every real change of
            // IsTextEditing, including the change made through SetIsTextEditing.
            CDtPopupCtrl sender = io_element as CDtPopupCtrl;

            // Listeners hear of the text-operation change first, with null arguments, before the
            // start or end of the session is handled.
            if (sender.PopupTextOperationPropertyChanged != null)
            {
                sender.PopupTextOperationPropertyChanged(sender, null);
            }

            // Editing ended: the delayed helper update runs now, then focus moves from the text
            // box to the popup if the box still has it, which raises a lost-focus notification
            // unless SetIsTextEditing has detached its subscribers.
            if (!(bool)io_args.NewValue)
            {   // if editing ended
                // Update richtext properties.
                CDtPopupCtrlHelper.UpdataRichTextBoxProperty(sender);

                if (sender.NoteTextBox.IsFocused)
                {
                    sender.Focus();
                }
            }
            else
            {
                // Editing started: the start event is raised with null arguments.
                if (sender.PopupTextEditStartedEvent != null)
                {
                    sender.PopupTextEditStartedEvent(sender,null);
                }
            }
        }

        /// <summary>
        /// Occurs when control property changed.
        /// </summary>
        /// <param name="i_object">Where the property changed.</param>
        /// <param name="i_eventArgs">Parameter changed.</param>
        /// <returns>Nothing</returns>
        private static void isTextOperationChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs i_eventArgs)
        {
            // Shared by IsSelectionEmpty and IsTextEmpty, so one event covers both and does not
            // say which of them changed.
            CDtPopupCtrl sender = i_object as CDtPopupCtrl;

            if (sender.PopupTextOperationPropertyChanged != null)
            {
                sender.PopupTextOperationPropertyChanged(sender, null);
            }
        }

        #endregion Text operation

        #region CommandBinding
        /// <summary>
        /// This CommandBinding's Executed will send PopupTextFontPropertyChangeRequest event.
        /// </summary>
        /// <param name="i_sender">Executed command sender.</param>
        /// <param name="i_e">ExecutedRoutedEventArgs</param>
        /// <returns>Nothing.</returns>
        private void noteTextBox_AlighLeftExecute(object i_sender, ExecutedRoutedEventArgs i_e)
        {
            // Alignment commands all map to one property type, PopupTextAlignment, with the
            // requested alignment as value; as with bold and italic, only a request is raised for
            // subscribers.
            if (this.PopupTextFontPropertyChangeRequest != null)
            {
                var propertyChangedEventArg = new CDtRichTextPropertyChangeEventArgs(DtAnnotationPropertyTypes.PopupTextAlignment, TextAlignment.Left);
                this.PopupTextFontPropertyChangeRequest(i_sender, propertyChangedEventArg);
            }
        }

        /// <summary>
        /// This CommandBinding's Executed will send PopupTextFontPropertyChangeRequest event.
        /// </summary>
        /// <param name="i_sender">Executed command sender.</param>
        /// <param name="i_e">ExecutedRoutedEventArgs</param>
        /// <returns>Nothing.</returns>
        private void noteTextBox_AlighCenterExecute(object i_sender, ExecutedRoutedEventArgs i_e)
        {
            // Same request as the left alignment, with Center as value.
            if (this.PopupTextFontPropertyChangeRequest != null)
            {
                var propertyChangedEventArg = new CDtRichTextPropertyChangeEventArgs(DtAnnotationPropertyTypes.PopupTextAlignment, TextAlignment.Center);
                this.PopupTextFontPropertyChangeRequest(i_sender, propertyChangedEventArg);
            }
        }
        /// <summary>
        /// This CommandBinding's Executed will send PopupTextFontPropertyChangeRequest event.
        /// </summary>
        /// <param name="i_sender">Executed command sender.</param>
        /// <param name="i_e">ExecutedRoutedEventArgs</param>
        /// <returns>Nothing.</returns>
        private void noteTextBox_AlighRightExecute(object i_sender, ExecutedRoutedEventArgs i_e)
        {
            // Same request as the left alignment, with Right as value.
            if (this.PopupTextFontPropertyChangeRequest != null)
            {
                var propertyChangedEventArg = new CDtRichTextPropertyChangeEventArgs(DtAnnotationPropertyTypes.PopupTextAlignment, TextAlignment.Right);
                this.PopupTextFontPropertyChangeRequest(i_sender, propertyChangedEventArg);
            }
        }

        /// <summary>
        /// This CommandBinding's Executed will send PopupTextFontPropertyChangeRequest event.
        /// </summary>
        /// <param name="i_sender">Executed command sender.</param>
        /// <param name="i_e">ExecutedRoutedEventArgs</param>
        /// <returns>Nothing.</returns>
        private void noteTextBox_AlighJustifyExecute(object i_sender, ExecutedRoutedEventArgs i_e)
        {
            // Same request as the left alignment, with Justify as value.
            if (this.PopupTextFontPropertyChangeRequest != null)
            {
                var propertyChangedEventArg = new CDtRichTextPropertyChangeEventArgs(DtAnnotationPropertyTypes.PopupTextAlignment, TextAlignment.Justify);
                this.PopupTextFontPropertyChangeRequest(i_sender, propertyChangedEventArg);
            }
        }

        /// <summary>
        /// This is CanExcuteRoutedEvent for CommandBinding. This will always return false to make the toolbar control disabled.
        /// </summary>
        /// <param name="i_sender">Event sender.</param>
        /// <param name="i_e">Event arg.</param>
        /// <returns>Nothing.</returns>
        private void cannotExcute(object i_sender, CanExecuteRoutedEventArgs i_e)
        {
            // Both flags are set, so the command reports itself unavailable and CanExecute routing
            // stops at this binding; controls bound to the command show as disabled.
            i_e.CanExecute = false;
            i_e.Handled = true;
        }
        #endregion CommandBinding

        /// <summary>
        /// Emptiness is judged from structure: more than one block means not empty; otherwise only
        /// the first inline of the first paragraph is inspected. Example: one paragraph whose first
        /// inline is a Run with text abc gives false; a paragraph whose first inline is not a Run
        /// counts as empty even if text follows.
        /// </summary>
        private void updateTextStatePropety()
        {
            // Check IsEmpty and IsSelectionEmpty.
            bool isSelectionEmpty;
            // Two or more blocks always count as text, even if every block is blank.
            if (this.NoteTextBox.Document.Blocks.Count > 1)
            {
                this.IsTextEmpty = false;
            }
            else
            {
                // The as-cast gives null when the document has no blocks or the first block is not
                // a paragraph, and both cases count as empty.
                Paragraph paragraph = this.NoteTextBox.Document.Blocks.FirstBlock as Paragraph;
                if (paragraph != null)
                {
                    Run run = paragraph.Inlines.FirstInline as Run;
                    if (run != null)
                    {
                        // A null or empty text in the first Run means empty; later runs of the
                        // same paragraph are not examined.
                        this.IsTextEmpty = string.IsNullOrEmpty(run.Text);
                    }
                    else
                    {
                        this.IsTextEmpty = true;
                    }
                }
                else
                {
                    this.IsTextEmpty = true;
                }
            }

            // Starts from the box's own notion of an empty selection before the line-break case
            // below is applied.
            isSelectionEmpty = this.NoteTextBox.Selection.IsEmpty;

            // A selection that is exactly one line break and does not start at a line start is
            // treated as empty. Example: with the caret at the end of a line and the selection
            // extended over the break, Selection.Text equals Environment.NewLine and the start is
            // mid-line, so IsSelectionEmpty becomes true.
            if (!isSelectionEmpty && string.Equals(this.NoteTextBox.Selection.Text, Environment.NewLine, StringComparison.OrdinalIgnoreCase)
                && !this.NoteTextBox.Selection.Start.IsAtLineStartPosition)
            {
                isSelectionEmpty = true;
            }

            this.IsSelectionEmpty = isSelectionEmpty;

        }

        /// <summary>
        /// Undo acts only while editing. The snapshot is taken only when nothing is redoable, that
        /// is before the first undo in a row, so it holds the newest text. Example: type A, then B,
        /// then Undo twice; the first Undo stores AB, the second finds CanRedo true and keeps AB.
        /// </summary>
        private void noteTextBox_UndoCommandExecute(object i_sender, ExecutedRoutedEventArgs i_args)
        {
            CDtRichTextBox rtb = i_sender as CDtRichTextBox;

            // Outside editing, or for a sender that is not the rich text box, nothing is undone
            // here.
            if (rtb != null && this.IsTextEditing)
            {
                if (!rtb.CanRedo)
                {
                    List<CDtRichTextParagraphData> _paragraphDataList = new List<CDtRichTextParagraphData>();
                    rtb.GetRichTextAction.Execute(_paragraphDataList);
                    this.m_newestUndoParagraphDataList = _paragraphDataList;

                }
                // Undo runs after the snapshot, so the stored list is the state before this undo.
                rtb.Undo();
            }
        }

        /// <summary>
        /// CanExecute follows only the box's undo stack and does not look at IsTextEditing; any
        /// sender that is not the rich text box gives false.
        /// </summary>
        private void noteTextBox_CanUndoCommandExecute(object i_sender, CanExecuteRoutedEventArgs i_args)
        {
            bool canExecute = false;
            CDtRichTextBox rtb = i_sender as CDtRichTextBox;
            if (rtb != null)
            {
                canExecute = rtb.CanUndo;
            }
            i_args.CanExecute = canExecute;
        }
    }
}
