using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
    using CDtCompleteEditArgs = Selnevel.elroVo.Editor.Binder.Editor.CustomControl.CDtCompleteEditArgs;
    using Style = System.Windows.Style;
    /// <summary>
    /// the edit textblock
    /// </summary>
    internal class CDtEditableTextBlock : TextBlock
    {
        #region Fields

        /// <summary>
        /// Created once in the constructor and reused for every edit session; it is added to and
        /// removed from the adorner layer each time IsEditing flips.
        /// </summary>
        private CDtEditableTextBlockAdorner m_adorner;

        #endregion Fields

        #region Events

        /// <summary>
        /// handle the complete edit event
        /// </summary>
        public event EventHandler <CDtCompleteEditArgs> CompleteEditHandler;

        /// <summary>
        /// handle the cancel edit event
        /// </summary>
        public event EventHandler<CDtCompleteEditArgs> CancelEditHandler;

        /// <summary>
        /// handle the stard edit event
        /// </summary>
        public event EventHandler<EventArgs> StartEditHandler;

        #endregion Events

        #region DependencyProperty

        #region IsEditing

        /// <summary>
        /// the dependencyProperty IsEditing
        /// </summary>
        public static readonly DependencyProperty IsEditingProperty =
            DependencyProperty.Register(
                "IsEditing", typeof(bool), typeof(CDtEditableTextBlock), new FrameworkPropertyMetadata(false, onIsEditingChanged));

        /// <summary>
        /// get or set the isEditing
        /// </summary>
        public bool IsEditing
        {
            get { return (bool)this.GetValue(IsEditingProperty); }
            set { this.SetValue(IsEditingProperty, value); }
        }
        #endregion IsEditing

        #region MaxLength

        /// <summary>
        /// the dependencyProperty MaxLength
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.Register(
                "MaxLength", typeof(int), typeof(CDtEditableTextBlock), new FrameworkPropertyMetadata(default(int), onMaxLengthChanged));

        /// <summary>
        /// get or set the MaxLength
        /// </summary>
        public int MaxLength
        {
            get { return (int)this.GetValue(MaxLengthProperty); }
            set { this.SetValue(MaxLengthProperty, value); }
        }

        #endregion MaxLength

        #region ScrollViewer

        /// <summary>
        /// the dependencyProperty ScrollViewer
        /// </summary>
        public static readonly DependencyProperty ScrollViewerProperty =
            DependencyProperty.Register(
                "ScrollViewer", typeof(ScrollViewer), typeof(CDtEditableTextBlock), new FrameworkPropertyMetadata(null, onScrollViewerChanged));

        /// <summary>
        /// get or set the ScrollViewer
        /// </summary>
        public ScrollViewer ScrollViewer
        {
            get { return (ScrollViewer)this.GetValue(ScrollViewerProperty); }
            set { this.SetValue(ScrollViewerProperty, value); }
        }
        #endregion ScrollViewer

        #region EditBoxStyle

        /// <summary>
        /// the dependencyProperty EditBoxStyle
        /// </summary>
        public static readonly DependencyProperty EditBoxStyleProperty =
            DependencyProperty.Register(
                "EditBoxStyle", typeof(Style), typeof(CDtEditableTextBlock), new FrameworkPropertyMetadata(null, onEditBoxStyleChanged));

        /// <summary>
        /// get or set the EditBoxStyle
        /// </summary>
        public Style EditBoxStyle
        {
            get { return (Style)this.GetValue(EditBoxStyleProperty); }
            set { this.SetValue(EditBoxStyleProperty, value); }
        }
        #endregion EditBoxStyle
        #endregion DependencyProperty

        #region Construct & Destruct methodes

        /// <summary>
        /// Initializes static members of the <see cref="CDtEditableTextBlock"/> class.
        /// </summary>
        static CDtEditableTextBlock()
        {
            // Makes a theme style keyed to this type apply, instead of the plain TextBlock style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CDtEditableTextBlock), new FrameworkPropertyMetadata(typeof(CDtEditableTextBlock)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtEditableTextBlock"/> class.
        /// </summary>
        public CDtEditableTextBlock()
            : base()
        {
            // The edit box lives inside the adorner, not in this element's tree, so its events are
            // hooked once here for the life of the block.
            this.m_adorner = new CDtEditableTextBlockAdorner(this);
            this.m_adorner.EditBox.KeyDown += this.onTextBoxKeyDown;
            this.m_adorner.EditBox.LostFocus += this.onTextBoxLostFocus;
            this.m_adorner.EditBox.LostKeyboardFocus += this.onTextBoxLostKeyboardFocus;
            this.m_adorner.EditBox.IsVisibleChanged += this.onTextBoxIsVisibleChanged;
        }

        /// <summary>
        /// finalize the CDtEditableTextBlock
        /// </summary>
        ~CDtEditableTextBlock()
        {
            // Unhooks the edit box handlers and drops the scroll viewer reference held by the
            // adorner.
            this.m_adorner.Scrollviewer = null;
            this.m_adorner.EditBox.KeyDown -= this.onTextBoxKeyDown;
            this.m_adorner.EditBox.LostFocus -= this.onTextBoxLostFocus;
            this.m_adorner.EditBox.LostKeyboardFocus -= this.onTextBoxLostKeyboardFocus;
            this.m_adorner.EditBox.IsVisibleChanged -= this.onTextBoxIsVisibleChanged;

            this.m_adorner = null;
        }
        #endregion Construct & Destruct methodes

        #region Eventhanler

        /// <summary>
        /// the keydown events method handler for editTextbox
        /// </summary>
        /// <param name="i_sender">the call object </param>
        /// <param name="i_e">the argement of event </param>
        private void onTextBoxKeyDown(object i_sender, KeyEventArgs i_e)
        {
            if (i_sender == null)
            {
                return;
            }

            if (i_e == null)
            {
                return;
            }

            // Return commits and Escape cancels; marking the key handled stops it from bubbling on
            // to ancestors that might also act on it.
            if (i_e.Key == Key.Return)
            {
                this.onCompleteEdit(i_e.Key);
                i_e.Handled = true;
            }
            else if (i_e.Key == Key.Escape)
            {
                this.onCancelEdit(i_e.Key);
                i_e.Handled = true;
            }
        }

        /// <summary>
        /// the LostFocus event handler for editTextbox
        /// </summary>
        /// <param name="i_sender">the call object </param>
        /// <param name="i_e">the argement of event </param>
        private void onTextBoxLostFocus(object i_sender, RoutedEventArgs i_e)
        {
            if (i_sender == null)
            {
                return;
            }

            if (i_e == null)
            {
                return;
            }

            // After a commit or cancel, IsEditing is already false, so a later focus loss does not
            // fire CompleteEditHandler a second time.
            if (this.IsEditing)
            {
                this.onCompleteEdit(Key.None);
            }
        }

        /// <summary>
        /// Handles the onTextBoxLostKeyboardFocus event of the EditBox control.
        /// </summary>
        /// <param name="i_sender">The source of the event.</param>
        /// <param name="i_e">The <see cref="KeyboardFocusChangedEventArgs"/> instance containing the event data.</param>
        private void onTextBoxLostKeyboardFocus(object i_sender, KeyboardFocusChangedEventArgs i_e)
        {
            if (i_sender == null)
            {
                return;
            }

            if (i_e == null)
            {
                return;
            }

            if (this.IsEditing)
            {
                // Moving focus into an "EditorContextMenu" (matched by type name) keeps the edit
                // open, so right-click copy or paste does not end the rename. A null new focus
                // still commits.
                if (i_e.NewFocus == null || !i_e.NewFocus.GetType().Name.Equals("EditorContextMenu"))
                {
                    this.onCompleteEdit(Key.None);
                }
            }
        }

        /// <summary>
        /// Handles the onTextBoxIsVisibleChanged event of the EditBox control.
        /// </summary>
        /// <param name="i_sender">The source of the event.</param>
        /// <param name="i_e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private void onTextBoxIsVisibleChanged(object i_sender, DependencyPropertyChangedEventArgs i_e)
        {
            if (i_sender == null)
            {
                return;
            }

            // The binding updates only on request, so text typed in a cancelled session would
            // still be in the box; UpdateTarget reloads the block's current Text before the user
            // sees it.
            if ((bool)i_e.NewValue == true)
            {
                this.m_adorner.EditBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                this.m_adorner.EditBox.CaretIndex = 0;
                this.m_adorner.EditBox.SelectAll();
                // Taking focus here is what lets a later LostKeyboardFocus or LostFocus commit the
                // edit.
                this.m_adorner.EditBox.Focus();
            }
        }

        /// <summary>
        /// the complete events method handler for editTextbox
        /// </summary>
        /// <param name="i_key">the input key string</param>
        private void onCompleteEdit(Key i_key)
        {
            try
            {
                CDtDialogConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name,
                    null);
                // The push to Text passes through the name validation rule. If the box is cleared
                // and Enter pressed, the rule fails, Text keeps its old value, and the handler
                // below receives the old name.
                this.m_adorner.EditBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                // The scroll viewer hooks are removed before edit mode ends, so scrolling or
                // resizing after the commit cannot also raise a cancel.
                this.detachEventToScrollViewer();
                this.IsEditing = false;

                if (this.CompleteEditHandler != null)
                {
                    // The args carry Text as it stands after the source update, plus Key.Return or
                    // Key.None for a focus loss.
                    var args = new CDtCompleteEditArgs(this.Text, i_key);
                    this.CompleteEditHandler(this, args);
                }
            }
            finally
            {
                CDtDialogConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// the cancel events handler for editTextbox
        /// </summary>
        /// <param name="i_key">the input key string</param>
        private void onCancelEdit(Key i_key)
        {
            try
            {
                CDtDialogConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name,
                    null);

                // The guard makes cancel fire at most once per session, even if Escape, the wheel
                // and a resize arrive together. Cancel never updates the source, so Text is left
                // unchanged and the args carry null.
                if (this.IsEditing == true)
                {
                    this.detachEventToScrollViewer();
                    this.IsEditing = false;

                    if (this.CancelEditHandler != null)
                    {
                        var args = new CDtCompleteEditArgs(null, i_key);
                        this.CancelEditHandler(this, args);
                    }
                }
            }
            finally
            {
                CDtDialogConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// the start events method handler for editTextbox
        /// </summary>
        private void onStartEdit()
        {
            try
            {
                CDtDialogConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name,
                    null);

                // Only reached from onIsEditingChanged when an adorner layer exists, so without a
                // layer no scroll hooks are attached and StartEditHandler is not raised.
                if (this.IsEditing == true)
                {
                    this.attachEventToScrollViewer();

                    if (this.StartEditHandler != null)
                    {
                        EventArgs args = new EventArgs();
                        this.StartEditHandler(this, args);
                    }
                }
            }
            finally
            {
                CDtDialogConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        ///  Handles the IsEditingChanged event of the  CDtEditableTextBlock
        /// </summary>
        /// <param name="i_element">the call object</param>
        /// <param name="io_args">the argement of event</param>
        private static void onIsEditingChanged(DependencyObject i_element, DependencyPropertyChangedEventArgs io_args)
        {
            try
            {
                if (i_element == null)
                {
                    return;
                }

                var textBox = (CDtEditableTextBlock)i_element;

                if (textBox == null)
                {
                    return;
                }

                var newValue = (bool)io_args.NewValue; 
                // Before the block is in a visual tree there is no adorner layer; the editor is
                // then not shown, and the block stays visible.
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(textBox);

                if (layer != null)
                {
                    if (newValue)
                    {
                        // Entering edit mode needs ScrollViewer to be set. Without it this line
                        // throws, the catch below only logs it, and the block stays visible.
                        textBox.ScrollViewer.ScrollToLeftEnd();
                        layer.Add(textBox.m_adorner);
                        // Hidden rather than Collapsed keeps the block's layout slot, so the
                        // editor drawn over it does not shift neighbouring items.
                        textBox.Visibility = Visibility.Hidden;
                        textBox.onStartEdit();
                    }
                    else
                    {
                        layer.Remove(textBox.m_adorner);
                        textBox.Visibility = Visibility.Visible;
                    }
                }

                // Runs even when no layer was found, so the adorner's own visibility always
                // follows IsEditing.
                textBox.m_adorner.UpdateVisibilty(newValue);
            }
            catch (Exception e)
            {
                // Exceptions raised in property-change callbacks are logged and not rethrown.
                CDtDialogConstants.Logger.LogErrorException(e);
            }
        }

        /// <summary>
        ///  Handles the onMaxLengthChanged event of the  CDtEditableTextBlock
        /// </summary>
        /// <param name="i_element">the call object</param>
        /// <param name="io_args">the argement of event</param>
        private static void onMaxLengthChanged(DependencyObject i_element, DependencyPropertyChangedEventArgs io_args)
        {
            try
            {
                if (i_element == null)
                {
                    return;
                }

                var textBox = (CDtEditableTextBlock)i_element;

                if (textBox != null)
                {
                    var newValue = (int)io_args.NewValue;
                    // The default of 0 is passed through, and TextBox treats a MaxLength of 0 as
                    // no limit.
                    textBox.m_adorner.EditBox.MaxLength = newValue;
                }
            }
            catch (Exception e)
            {
                CDtDialogConstants.Logger.LogErrorException(e);
            }
        }

        /// <summary>
        ///  Handles the onScrollViewerChanged event of the  CDtEditableTextBlock
        /// </summary>
        /// <param name="i_element">the call object</param>
        /// <param name="io_args">the argement of event</param>
        private static void onScrollViewerChanged(DependencyObject i_element, DependencyPropertyChangedEventArgs io_args)
        {
            try
            {
                if (i_element == null)
                {
                    return;
                }

                var textBox = (CDtEditableTextBlock)i_element;

                if (textBox != null)
                {
                    var scrollViewer = (ScrollViewer)io_args.NewValue;
                    // Only the adorner's copy is used, for the scroll hooks attached at the next
                    // edit start and for sizing the editor.
                    textBox.m_adorner.Scrollviewer = scrollViewer;
                }
            }
            catch (Exception e)
            {
                CDtDialogConstants.Logger.LogErrorException(e);
            }
        }

        /// <summary>
        /// Handles the scrollViewer change event.
        /// </summary>
        /// <param name="i_sender">The sender.</param>
        /// <param name="i_args">The <see cref="ScrollChangedEventArgs"/> instance containing the event data.</param>
        private void onScrollViewerChanged(object i_sender, ScrollChangedEventArgs i_args)
        {
            try
            {
                if (i_sender == null)
                {
                    return;
                }

                if (i_args == null)
                {
                    return;
                }

                // Cancels only when the user is dragging with the left button and this viewer's
                // own offset actually moves. ScrollChanged bubbles from nested viewers and also
                // fires for extent or viewport changes with zero offset change; both are ignored.
                if (this.IsEditing && Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed && i_args.Source == this.ScrollViewer)
                {
                    if (i_args.HorizontalChange != 0 || i_args.VerticalChange != 0)
                    {
                        this.onCancelEdit(Key.None);
                    }
                }
            }
            catch (Exception e)
            {
                CDtDialogConstants.Logger.LogErrorException(e);
            }
        }

        /// <summary>
        ///  Handles the onEditBoxStyleChanged event of the  CDtEditableTextBlock
        /// </summary>
        /// <param name="i_element">the call object</param>
        /// <param name="io_args">the argement of event</param>
        private static void onEditBoxStyleChanged(DependencyObject i_element, DependencyPropertyChangedEventArgs io_args)
        {
            try
            {
                if (i_element == null)
                {
                    return;
                }

                var textBox = (CDtEditableTextBlock)i_element;

                // A null style is ignored, so clearing EditBoxStyle leaves the previous style on
                // the edit box.
                if (io_args.NewValue != null && textBox != null)
                {
                    textBox.m_adorner.EditBox.Style = (Style)io_args.NewValue;
                }
            }
            catch (Exception e)
            {
                CDtDialogConstants.Logger.LogErrorException(e);
            }
        }

        /// <summary>
        /// Handles the event of Couldable excape from editmode to normal mode.
        /// </summary>
        /// <param name="i_sender">The sender.</param>
        /// <param name="i_e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void onCouldSwitchToNormalMode(object i_sender, RoutedEventArgs i_e)
        {
            // Any resize of the scroll viewer, or a mouse wheel over it, cancels the edit; the
            // editor is positioned over the block and would otherwise be left in the wrong place.
            this.onCancelEdit(Key.None);
        }

        #endregion Eventhanler

        #region Privatemethod

        /// <summary>
        /// attache events to the scroll viewer
        /// </summary>
        private void attachEventToScrollViewer()
        {
            if (this.m_adorner.Scrollviewer != null)
            {
                // These hooks exist only between edit start and commit or cancel, and each
                // subscription must be matched in detachEventToScrollViewer. With no viewer set,
                // scrolling never cancels an edit.
                this.m_adorner.Scrollviewer.SizeChanged += this.onCouldSwitchToNormalMode;
                this.m_adorner.Scrollviewer.ScrollChanged += this.onScrollViewerChanged;
                this.m_adorner.Scrollviewer.PreviewMouseWheel += this.onCouldSwitchToNormalMode;
            }
        }

        /// <summary>
        /// detach the events from the scroll viewer
        /// </summary>
        private void detachEventToScrollViewer()
        {
            if (this.m_adorner.Scrollviewer != null)
            {
                this.m_adorner.Scrollviewer.SizeChanged -= this.onCouldSwitchToNormalMode;
                this.m_adorner.Scrollviewer.ScrollChanged -= this.onScrollViewerChanged;
                this.m_adorner.Scrollviewer.PreviewMouseWheel -= this.onCouldSwitchToNormalMode;
            }
        }
        #endregion Privatemethod
    }
}
