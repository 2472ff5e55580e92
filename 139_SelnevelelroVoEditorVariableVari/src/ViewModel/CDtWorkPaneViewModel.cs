/*
 * Hosts the interactive work pane of the variable editor. It turns pointer, keyboard and
 * drag-and-drop events from the page's scroll viewer into field operations on the current page:
 * rubber-band selection, drawing new text or image fields, dropping database fields, z-order
 * changes, alignment, delete, cut, copy, paste and select-all. The class keeps one observable
 * collection of UI elements and hands it to a status helper, which answers queries, and an
 * operation helper, which performs the changes. Selection and drag state lives in
 * MouseLeftDownPoint and in the operation helper's SelectField and IsDragging. TerminateMouseUp
 * resets that state after every gesture. Clipboard copy and paste are paired: the clipboard
 * carries an editor ID, and the field data itself is held in the status view model's copy store.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Resources;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    /// <summary>
    /// View model bound to the work pane. Each public ICommand is created lazily on first read and
    /// then reused. The private *Execute methods do the work, and most of them pass it on to
    /// m_fieldOperation. The constructor subscribes to events on the document, edit-status and
    /// common-status view models, and the Loaded handler subscribes to the database setting dialog.
    /// Dispose removes all four subscriptions, so Dispose must be called once the pane is
    /// discarded.
    /// </summary>
    public class CDtWorkPaneViewModel : CDtViewModelBase, IDisposable
    {
        #region Constant values

        /// <summary>clipboard data namevalue collection EditorID</summary>
        private const String CLIPDATA_NAMEVALUE_EDITOR_ID = "EditorID";

        #endregion Constant values

        #region Public Values

        /// <summary>default point value</summary>
        public static readonly Point DEFAULT_POINT = new Point(-10000, -10000);

        #endregion Public Values

        #region Inner Members

        /// <summary>mouse left down point</summary>
        private Point _mouseLeftDownPoint = DEFAULT_POINT;

        /// <summary>dispose flag</summary>
        private Boolean m_disposed;

        /// <summary>work pane field status management</summary>
        private CDtWorkPaneFieldStatus m_fieldStatus;

        /// <summary>work pane field operation</summary>
        private CDtWorkPaneFieldOperation m_fieldOperation;

        /// <summary>variable status view model</summary>
        private CDtVariableStatusViewModel _variableStatusViewModel;

        /// <summary>field collection</summary>
        private ObservableCollection<UIElement> _fieldCollection;

        /// <summary>
        /// Backing fields for the lazily built commands. Each stays null until its property is
        /// first read; after that the same instance is returned on every read.
        /// </summary>
        private CDtIntegrateRelayCommand _loadedCommand;
        private CDtIntegrateRelayCommand _contextMenuOpeningCommand;
        private CDtIntegrateRelayCommand _mouseEnterCommand;
        private CDtIntegrateRelayCommand _mouseLeaveCommand;
        private CDtIntegrateRelayCommand _mouseLeftButtonDownCommand;
        private CDtIntegrateRelayCommand _mouseLeftButtonUpCommand;
        private CDtIntegrateRelayCommand _mouseRightButtonDownCommand;
        private CDtIntegrateRelayCommand _mouseMoveCommand;
        private CDtIntegrateRelayCommand _dragEnterCommand;
        private CDtIntegrateRelayCommand _dragOverCommand;
        private CDtIntegrateRelayCommand _dragLeaveCommand;
        private CDtIntegrateRelayCommand _dropCommand;
        private CDtIntegrateRelayCommand _keyDownCommand;
        private CDtIntegrateRelayCommand _addFieldFromDBPaneCommand;
        private CDtIntegrateRelayCommand _goOrderMostFrontFieldCommand;
        private CDtIntegrateRelayCommand _goOrderMostBackFieldCommand;
        private CDtIntegrateRelayCommand _goOrderFrontFieldCommand;
        private CDtIntegrateRelayCommand _goOrderBackFieldCommand;
        private CDtIntegrateRelayCommand _lostKeyboardFocusCommand;
        private CDtIntegrateRelayCommand _fieldAlignCommand;
        private CDtIntegrateRelayCommand _deleteFieldComand;
        private CDtIntegrateRelayCommand _cutFieldComand;
        private CDtIntegrateRelayCommand _copyFieldComand;
        private CDtIntegrateRelayCommand _selectAllFieldCommand;
        private CDtIntegrateRelayCommand _reloadFieldsCommand;

        #endregion Inner Members

        #region Public Values

        /// <summary>
        /// Variable status view model
        /// </summary>
        public CDtVariableStatusViewModel VariableStatusViewModel
        {
            // The instance behind this property is the one the constructor subscribed to.
            // Replacing it later does not move the event subscriptions. Dispose still unhooks from
            // whatever instance is current at that time.
            get { return _variableStatusViewModel; }
            // Raises PropertyChanged so that bindings which go through this property are
            // refreshed.
            set { _variableStatusViewModel = value; NotifyPropertyChanged("VariableStatusViewModel"); }
        }

        /// <summary>
        /// Mouse left down point
        /// </summary>
        public Point MouseLeftDownPoint
        {
            // Holds the page-canvas position of the last left press inside the pane, or
            // DEFAULT_POINT when no press is being tracked. The mouse-move and mouse-up handlers
            // act only when this differs from DEFAULT_POINT. A press that lands on an existing
            // field in select mode returns before setting it, so such a press starts no rubber
            // band.
            get { return _mouseLeftDownPoint; }
            set { _mouseLeftDownPoint = value; }
        }

        /// <summary>field collection</summary>
        public ObservableCollection<UIElement> FieldCollection
        {
            // Read-only reference. The same collection object is shared with m_fieldStatus and
            // m_fieldOperation from construction onward, so it must never be swapped out. Besides
            // the field controls it can temporarily contain the rubber-band rectangle, and loops
            // over it filter with `as CDtUIField`.
            get { return _fieldCollection; }
        }

        /// <summary>
        /// Loaded command
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                // Built once on first access; the same pattern is used by every command property
                // in this class.
                if (_loadedCommand == null)
                {
                    _loadedCommand = new CDtIntegrateRelayCommand(loadedExecute, false);
                }
                return _loadedCommand;
            }
        }

        /// <summary>
        /// Loaded execute
        /// </summary>
        /// <param name="parameter">NotUsed</param>
        private void loadedExecute(object parameter)
        {
            // Reflect the init register db setting status
            VariableStatusViewModel.ReflectRegisterDBSettingStatus();

            // This subscription is made on Loaded, not in the constructor. It is removed in
            // Dispose together with the three handlers that the constructor adds.
            VariableStatusViewModel.DBSettingDialogViewModel.PropertyChanged += new PropertyChangedEventHandler(dBSettingDialogViewModelPropertyChanged);

            // focus setting
            CDtUIUtility.SetFocusPane(DtPane.WorkPane);

            //load fields
            LoadFields();
        }

        /// <summary>
        /// Context menu opening command
        /// </summary>
        public ICommand ContextMenuOpeningCommand
        {
            get
            {
                if (_contextMenuOpeningCommand == null)
                {
                    _contextMenuOpeningCommand = new CDtIntegrateRelayCommand(ContextMenuOpeningExecute);
                }
                return _contextMenuOpeningCommand;
            }
        }

        /// <summary>
        /// Context menu opening exerute
        /// </summary>
        /// <param name="i_parameter">Trigger action command args</param>
        private void ContextMenuOpeningExecute(Object i_parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                        i_parameter);

                // get contents
                DependencyObject viewScrollViewer = ((i_parameter as CDtTriggerActionCommandArgs).AssociatedObject as ScrollViewer);
                // The canvas is found by its element name inside the scroll viewer's visual tree.
                // Both context menus are resources looked up from that canvas.
                Canvas viewPageCanvas = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Canvas>(viewScrollViewer, "PageCanvas");

                // With no field selected the non-selection menu is used; with one or more
                // selected, the selection menu is used. For example, if SelectedFieldCount is 3,
                // the "ContextMenuSelectedField" resource is chosen.
                ContextMenu delContextMenu = null;
                //Context menu selection
                if (VariableStatusViewModel.EditStatusViewModel.SelectedFieldCount == 0)
                {
                    delContextMenu = viewPageCanvas.TryFindResource("ContextMenuNonSelectField") as ContextMenu;
                }
                else
                {
                    delContextMenu = viewPageCanvas.TryFindResource("ContextMenuSelectedField") as ContextMenu;
                }

                // Opening the menu ends any rubber-band or drawing gesture in progress. The
                // temporary rectangle is removed and the down point is reset, so a later mouse
                // move does not resume the drag.
                TerminateMouseUp();

                // set the Manuscript workpane for context menu
                VariableStatusViewModel.CommonStatusViewModel.ManuscriptWorkPaneViewModel.SetContextMenu(delContextMenu);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Mouse enter command
        /// </summary>
        public ICommand MouseEnterCommand
        {
            get
            {
                if (_mouseEnterCommand == null)
                {
                    // The event argument is ignored; mouseEnterExecute only needs the current
                    // operation mode.
                    _mouseEnterCommand = new CDtIntegrateRelayCommand((param) => 
                    { mouseEnterExecute(); }
                    , false);
                }
                return _mouseEnterCommand;
            }
        }

        /// <summary>
        /// Mouse enter execute
        /// </summary>
        private void mouseEnterExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                // In the two add modes the pointer becomes a crosshair while over the pane. In
                // select mode any override is cleared. Other modes leave the cursor as it is.
                switch (VariableStatusViewModel.EditStatusViewModel.OperationMode)
                {
                    case DtOperationModes.SelectObject:
                        // custom cursor reset
                        Mouse.OverrideCursor = null;
                        break;
                    case DtOperationModes.AddTextField:
                    case DtOperationModes.AddImageField:
                        // custom cursor different
                        Mouse.OverrideCursor = CDtBitmapUriSources.CROSS_SHAPE_CURSOR;
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Mouse leave command
        /// </summary>
        public ICommand MouseLeaveCommand
        {
            get
            {
                if (_mouseLeaveCommand == null)
                {
                    _mouseLeaveCommand = new CDtIntegrateRelayCommand((param) =>
                    { mouseLeaveExecute(); }
                    , false);
                }
                return _mouseLeaveCommand;
            }
        }

        /// <summary>
        /// Mouse leave execute
        /// </summary>
        private void mouseLeaveExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                // The cursor override is kept while the pointer is still over the work pane as
                // reported by the manuscript view model. This is why leaving an inner element does
                // not reset the crosshair.
                if (!CDtManuscriptWorkPaneViewModel.IsMouseOverWorkPane())
                {
                    // custom cursor reset
                    Mouse.OverrideCursor = null;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Mouse left button down command
        /// </summary>
        public ICommand MouseLeftButtonDownCommand
        {
            get
            {
                if (_mouseLeftButtonDownCommand == null)
                {
                    _mouseLeftButtonDownCommand = new CDtIntegrateRelayCommand(mouseLeftButtonDownExecute, false);
                }
                return _mouseLeftButtonDownCommand;
            }
        }

        /// <summary>
        /// Mouse left button down execute command
        /// </summary>
        /// <param name="parameter">Trigger action command args</param>
        private void mouseLeftButtonDownExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                        parameter);

                // The left and right button handlers share mouseButtonDown. Only the left button
                // records a down point there, because that method checks Mouse.LeftButton.
                ScrollViewer viewScrollViewer = (parameter as CDtTriggerActionCommandArgs).AssociatedObject as ScrollViewer;
                mouseButtonDown(viewScrollViewer);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Mouse left button up command
        /// </summary>
        public ICommand MouseLeftButtonUpCommand
        {
            get
            {
                if (_mouseLeftButtonUpCommand == null)
                {
                    _mouseLeftButtonUpCommand = new CDtIntegrateRelayCommand(mouseLeftButtonUpExecute, false);
                }
                return _mouseLeftButtonUpCommand;
            }
        }

        /// <summary>
        /// Mouse left button up execute command
        /// </summary>
        /// <param name="parameter">Trigger action command args</param>
        private void mouseLeftButtonUpExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                        parameter);

                // Releases the capture that mouseMoveExecute takes on the page canvas during a
                // drag.
                Mouse.Capture(null);

                // Releases that were not preceded by a tracked press, such as a press on an
                // existing field in select mode or one on a scroll bar, skip the selection and add
                // logic and go straight to cleanup.
                if (MouseLeftDownPoint != DEFAULT_POINT)
                {
                    // get contents
                    ScrollViewer viewScrollViewer = (parameter as CDtTriggerActionCommandArgs).AssociatedObject as ScrollViewer;
                    Canvas viewPageCanvas = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Canvas>(viewScrollViewer, "PageCanvas");

                    // when operation field
                    switch (VariableStatusViewModel.EditStatusViewModel.OperationMode)
                    {
                        // when mouse cursor selection
                        case DtOperationModes.SelectObject:
                            {
                                // In select mode the rubber-band rectangle still exists at this
                                // point. This is because TerminateMouseUp, which removes it, runs
                                // only after this switch.
                                m_fieldOperation.SelectFields();
                            }
                            break;
                        case DtOperationModes.AddTextField:
                        case DtOperationModes.AddImageField:
                            {
                                // In the add modes the new field is created from the drawn
                                // rectangle on the given canvas. It is created before
                                // TerminateMouseUp clears the rectangle and the down point.
                                m_fieldOperation.AddFieldOperateMouse(viewPageCanvas);
                            }
                            break;
                        default:
                            break;
                    }
                }

                // Reached whether or not a press was tracked. It removes the rectangle, resets
                // MouseLeftDownPoint and IsDragging, and in select mode makes fields focusable
                // again.
                TerminateMouseUp();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Mouse right button down command
        /// </summary>
        public ICommand MouseRightButtonDownCommand
        {
            get
            {
                if (_mouseRightButtonDownCommand == null)
                {
                    _mouseRightButtonDownCommand = new CDtIntegrateRelayCommand(mouseRightButtonDownExecute, false);
                }
                return _mouseRightButtonDownCommand;
            }
        }

        /// <summary>
        /// Mouse right button down execute command
        /// </summary>
        /// <param name="parameter">Trigger action command args</param>
        private void mouseRightButtonDownExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                        parameter);

                ScrollViewer viewScrollViewer = (parameter as CDtTriggerActionCommandArgs).AssociatedObject as ScrollViewer;
                mouseButtonDown(viewScrollViewer);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Mouse move command
        /// </summary>
        public ICommand MouseMoveCommand
        {
            get
            {
                if (_mouseMoveCommand == null)
                {
                    _mouseMoveCommand = new CDtIntegrateRelayCommand(mouseMoveExecute, false);
                }
                return _mouseMoveCommand;
            }
        }

        /// <summary>
        /// Mouse move execute
        /// </summary>
        /// <param name="i_parameter">Trigger action command args</param>
        private void mouseMoveExecute(object i_parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                        i_parameter);

                // get contents
                ScrollViewer viewScrollViewer = (i_parameter as CDtTriggerActionCommandArgs).AssociatedObject as ScrollViewer;
                Canvas viewPageCanvas = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Canvas>(viewScrollViewer, "PageCanvas");

                //Drag through from left mouse is pressed determining
                if (Mouse.LeftButton == MouseButtonState.Pressed && MouseLeftDownPoint != DEFAULT_POINT)   //In case of pressing the left mouse button
                {
                    //Whether to determine whether Dragging
                    m_fieldOperation.IsDragging = true;

                    // If there is no selection
                    if (m_fieldOperation.SelectField == null)
                    {
                        // The first move with the button held creates the rubber-band rectangle
                        // and adds it to the shared collection. Later moves only resize it. ZIndex
                        // 2 places it above canvas children with a lower z-index.
                        m_fieldOperation.SelectField = new CDtSelectField();
                        FieldCollection.Add(m_fieldOperation.SelectField);
                        Canvas.SetZIndex(m_fieldOperation.SelectField, 2);
                    }

                    // Pasted to the cursor
                    Mouse.Capture(viewPageCanvas);
                    // Capturing the canvas keeps move and up events arriving here while the
                    // pointer is dragged outside the pane.
                    Point nowMouseGetPosition = Mouse.GetPosition(viewPageCanvas);

                    //Size calculation according to movement
                    double selectX = (nowMouseGetPosition.X < MouseLeftDownPoint.X) ? nowMouseGetPosition.X : MouseLeftDownPoint.X;
                    // The rectangle's top-left corner is the smaller of the two coordinates on
                    // each axis, and its size is the absolute difference. For example, down
                    // (100,100) and now (40,80) give left 40, top 80, width 60, height 20.
                    double selectY = (nowMouseGetPosition.Y < MouseLeftDownPoint.Y) ? nowMouseGetPosition.Y : MouseLeftDownPoint.Y;
                    double width = Math.Abs(nowMouseGetPosition.X - MouseLeftDownPoint.X);
                    double height = Math.Abs(nowMouseGetPosition.Y - MouseLeftDownPoint.Y);

                    // Shiftkeep the ratio when pushing
                    if (VariableStatusViewModel.EditStatusViewModel.OperationMode != DtOperationModes.SelectObject)
                    {
                        // While drawing a new field with Shift held, the rectangle becomes a
                        // square whose side is the longer of the two sizes. Continuing the
                        // example, width 60 is greater than height 20, and the pointer is above
                        // the down point. So top becomes 80 − 40 = 40 and height becomes 60, which
                        // keeps the square's far corner on the down point at (100,100). Select
                        // mode never squares the rectangle.
                        if (CDtUIUtility.IsShiftKeyDown())
                        {
                            if (width > height)
                            {
                                if (nowMouseGetPosition.Y < MouseLeftDownPoint.Y) selectY -= width - height;
                                height = width;
                            }
                            else
                            {
                                if (nowMouseGetPosition.X < MouseLeftDownPoint.X) selectX -= height - width;
                                width = height;
                            }
                        }
                    }

                    // These values are in page-canvas coordinates, the same space as
                    // MouseLeftDownPoint.
                    m_fieldOperation.SelectField.Width = width;
                    m_fieldOperation.SelectField.Height = height;
                    Canvas.SetLeft(m_fieldOperation.SelectField, selectX);
                    Canvas.SetTop(m_fieldOperation.SelectField, selectY);
                }

                //Dragging In case of
                if (m_fieldOperation.IsDragging)
                {
                    // Auto-scroll while dragging. When the pointer is within 30 pixels of an edge
                    // of the scroll viewer, the offset shifts by one unit toward that edge on each
                    // move event. Scrolling therefore continues only while move events keep
                    // arriving.
                    Point pos = Mouse.GetPosition(viewScrollViewer);
                    // Horizontal and vertical scrolling are checked separately, so a pointer in a
                    // corner scrolls both axes at once.
                    if (pos.X >= viewScrollViewer.ActualWidth - 30)
                    {
                        viewScrollViewer.ScrollToHorizontalOffset(viewScrollViewer.HorizontalOffset + 1);
                    }
                    else if (pos.X <= 30)
                    {
                        viewScrollViewer.ScrollToHorizontalOffset(viewScrollViewer.HorizontalOffset - 1);
                    }
                    if (pos.Y >= viewScrollViewer.ActualHeight - 30)
                    {
                        viewScrollViewer.ScrollToVerticalOffset(viewScrollViewer.VerticalOffset + 1);
                    }
                    else if (pos.Y <= 30)
                    {
                        viewScrollViewer.ScrollToVerticalOffset(viewScrollViewer.VerticalOffset - 1);
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                        MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                        null);
            }
        }

        /// <summary>
        /// A drop is accepted only when the data object carries a CDtDBField under the "DragSource"
        /// key and also a non-empty string in the string format. Null data, or either part missing,
        /// gives false.
        /// </summary>
        private static bool canDropData(IDataObject i_dataObject)
        {
            Boolean bCanDrop = false;
            if (i_dataObject != null)
            {
                String strData = i_dataObject.GetData(DataFormats.StringFormat) as String;
                // Both conditions are needed. A drag that carries only text, or a field without
                // its string payload, is refused.
                if (i_dataObject.GetData("DragSource") is CDtDBField &&  !String.IsNullOrEmpty(strData))
                {
                    bCanDrop = true;
                }
                else
                {
                    bCanDrop = false;
                }
            }
            return bCanDrop;
        }
        /// <summary>
        /// Drag enter command handler.
        /// </summary>
        public ICommand DragEnterCommand
        {
            get
            {
                if (_dragEnterCommand == null)
                {
                    _dragEnterCommand = new CDtIntegrateRelayCommand(dragEnterExecute, false);
                }
                return _dragEnterCommand;
            }
        }

        /// <summary>
        /// Drag enter execute command.
        /// </summary>
        /// <param name="i_parameter">Parameter command.</param>
        private void dragEnterExecute(Object i_parameter)
        {
            try 
	        {	        
                // Log
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",i_parameter);

                // A null parameter throws here, inside the try, so the finally block still logs
                // the end of the call.
                if (i_parameter == null)
                {
                    throw new ArgumentNullException(nameof(i_parameter));
                }

                CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;
                FrameworkElement viewScrollViewer = args.AssociatedObject;
                DragEventArgs eventArgs = args.EventArgs as DragEventArgs;

                // The result sets both the cursor effect (Copy or None) and Handled. Unaccepted
                // drags stay unhandled, so other elements can still process the event.
                Boolean bCanDrop = canDropData(eventArgs.Data);

                if (bCanDrop)
                {
                    eventArgs.Effects = DragDropEffects.Copy;
                }
                else
                {
                    eventArgs.Effects = DragDropEffects.None;
                }
                eventArgs.Handled = bCanDrop;
            }
	        finally
	        {
                // Log
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
	        }

        }
        
        /// <summary>
        /// Drag over command handler.
        /// </summary>
        public ICommand DragOverCommand
        {
            get
            {
                if (_dragOverCommand == null)
                {
                    _dragOverCommand = new CDtIntegrateRelayCommand(dragOverExecute, false);
                }
                return _dragOverCommand;
            }
        }

        /// <summary>
        /// Drag over execute command.
        /// </summary>
        /// <param name="i_parameter">Parameter command.</param>
        private void dragOverExecute(Object i_parameter)
        {
            try
            {
                // Log
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                        i_parameter);

                if (i_parameter == null)
                {
                    throw new ArgumentNullException(nameof(i_parameter));
                }

                // Runs the same acceptance test as drag enter on every drag-over event. This keeps
                // the Copy effect in place while the pointer moves across the pane.
                CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;
                FrameworkElement viewScrollViewer = args.AssociatedObject;
                DragEventArgs eventArgs = args.EventArgs as DragEventArgs;

                Boolean bCanDrop = canDropData(eventArgs.Data);

                if (bCanDrop)
                {
                    eventArgs.Effects = DragDropEffects.Copy;
                }
                else
                {
                    eventArgs.Effects = DragDropEffects.None;
                }
                eventArgs.Handled = bCanDrop;
            }
            finally
            {
                // Log
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Drag leave command handler.
        /// </summary>
        public ICommand DragLeaveCommand
        {
            get
            {
                if (_dragLeaveCommand == null)
                {
                    _dragLeaveCommand = new CDtIntegrateRelayCommand(dragLeaveExecute, false);
                }
                return _dragLeaveCommand;
            }
        }

        private void dragLeaveExecute(Object i_parameter)
        {
            try
            {
                // Log
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_parameter);

                if (i_parameter == null)
                {
                    throw new ArgumentNullException(nameof(i_parameter));
                }

                // Uses the same acceptance logic as enter and over, so Effects and Handled are set
                // in the same way when the drag leaves the pane.
                CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;
                FrameworkElement viewScrollViewer = args.AssociatedObject;
                DragEventArgs eventArgs = args.EventArgs as DragEventArgs;

                Boolean bCanDrop = canDropData(eventArgs.Data);

                if (bCanDrop)
                {
                    eventArgs.Effects = DragDropEffects.Copy;
                }
                else
                {
                    eventArgs.Effects = DragDropEffects.None;
                }
                eventArgs.Handled = bCanDrop;
            }
            finally
            {
                // Log
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Drop command handler.
        /// </summary>
        public ICommand DropCommand
        {
            get
            {
                if (_dropCommand == null)
                {
                    _dropCommand = new CDtIntegrateRelayCommand(dropExecute, false);
                }
                return _dropCommand;
            }

        }

        private void dropExecute(Object i_parameter)
        {
            try
            {
                //Log
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                        i_parameter);

                CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;
                FrameworkElement viewScrollViewer = args.AssociatedObject;
                DragEventArgs eventArgs = args.EventArgs as DragEventArgs;
                Canvas viewPageCanvas = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Canvas>(viewScrollViewer, "PageCanvas");

                // The drop position is taken relative to the page canvas, so it is directly usable
                // as the new field's top-left in page coordinates.
                Point dropPoint = eventArgs.GetPosition(viewPageCanvas);
                CDtDBField field = eventArgs.Data.GetData("DragSource") as CDtDBField;

                // Drops that carry no CDtDBField under "DragSource" are ignored and left
                // unhandled.
                if (field == null)
                {
                    return;
                }

                // The new text field's top-left corner is at the drop point, and its size comes
                // from the editor's default text field width and height. The database field's name
                // is inserted into the new field.
                Rect rect = new Rect(dropPoint.X, dropPoint.Y, CDtVariableEditorDefines.TEXT_FIELD_WIDTH_DEFAULT, CDtVariableEditorDefines.TEXT_FIELD_HEIGHT_DEFAULT);
                m_fieldOperation.AddTextFieldInsertDBField(rect, field.Name);
                eventArgs.Handled = true;
            }
            finally
            {
                // Log
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }

        }

        /// <summary>
        /// key down command
        /// </summary>
        public ICommand KeyDownCommand
        {
            get
            {
                if (_keyDownCommand == null)
                {
                    _keyDownCommand = new CDtIntegrateRelayCommand(keyDownExecute, false);
                }
                return _keyDownCommand;
            }
        }

        /// <summary>
        /// key down execute
        /// </summary>
        /// <param name="i_parameter">Trigger action command args</param>
        private void keyDownExecute(object i_parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                        i_parameter);

                // Key state is read from Keyboard.IsKeyDown, not from the event's key. The
                // branches below therefore depend on which keys are held when the event is
                // handled. A Tab press without Ctrl is marked handled so that it does not move
                // focus away from the pane.
                CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;
                ScrollViewer viewScrollViewer = args.AssociatedObject as ScrollViewer;
                KeyEventArgs eventArgs = args.EventArgs as KeyEventArgs;

                if (eventArgs == null || viewScrollViewer == null)
                {
                    return;
                }

                //Esc key was pressed, the problem from a case of field was not selected in case of finish operation a field
                if (Keyboard.IsKeyDown(Key.Escape))
                {
                    // Escape cancels a drawing or rubber-band gesture only when no field is
                    // selected. When a field is selected, the event is left unhandled for other
                    // handlers to process.
                    if (VariableStatusViewModel.EditStatusViewModel.SelectedFieldCount == 0)
                    {
                        TerminateMouseUp();

                        eventArgs.Handled = true;
                        return;
                    }
                }

                //Tab key
                if (Keyboard.IsKeyDown(Key.Tab) && !CDtUIUtility.IsCtrlKeyDown())
                {
                    //do nothing for handled keyevent by upper layer.
                    eventArgs.Handled = true;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Add field from DBPane command
        /// </summary>
        public ICommand AddFieldFromDBPane
        {
            get
            {
                if (_addFieldFromDBPaneCommand == null)
                {
                    // Both callbacks receive the database pane's ListView as the command
                    // parameter. The common status view model is read at first access, so
                    // VariableStatusViewModel must be set before this property is bound.
                    _addFieldFromDBPaneCommand = new CDtEditPageRelayCommand(addFieldFromDBPaneExecute, canAddFieldFromDBPaneExecute, VariableStatusViewModel.CommonStatusViewModel);
                }
                return _addFieldFromDBPaneCommand;
            }
        }

        /// <summary>
        /// Add field from DBPane execute
        /// </summary>
        /// <param name="i_parameter">List view</param>
        private void addFieldFromDBPaneExecute(object i_parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                        i_parameter);

                ListView listView = i_parameter as ListView;
                if (listView == null) return;

                // Only the ListView's single SelectedItem is used, even if several rows are
                // selected.
                CDtDBField field = listView.SelectedItem as CDtDBField;

                // With exactly one field selected, the database field is appended to that field,
                // and the loop stops at the first selected field view model it finds. The
                // can-execute test rules out two or more selected fields, so the path below
                // handles the case of no selection.
                if (VariableStatusViewModel.EditStatusViewModel.SelectedFieldCount == 1)
                {
                    // When one field is selected, add in the field

                    foreach (var item in FieldCollection)
                    {
                        CDtUIField dtField = (item as CDtUIField);
                        if (dtField != null)
                        {
                            CDtUIFieldViewModel dtFieldViewModel = dtField.DataContext as CDtUIFieldViewModel;
                            if (dtFieldViewModel != null)
                            {
                                if (dtFieldViewModel.IsSelected)
                                {
                                    dtFieldViewModel.AppendDBField(field);
                                    break;
                                }
                            }
                        }
                    }
                    // The early return keeps the append path from also creating a new field.
                    return;
                }

                //Add a new field at the center of the screen.
                double viewportWidth  = VariableStatusViewModel.CommonStatusViewModel.ManuscriptWorkPaneViewModel.ScrollViewerViewportWidth;
                double viewportHeight = VariableStatusViewModel.CommonStatusViewModel.ManuscriptWorkPaneViewModel.ScrollViewerViewportHeight;
                // The viewport's center is converted to a page position at full scale, so the new
                // field lands at the visible center whatever the zoom level.
                Point centerPoint = VariableStatusViewModel.CommonStatusViewModel.ManuscriptWorkPaneViewModel.GetFullScalePositionToPage(
                                                                                            new Point(viewportWidth / 2, viewportHeight / 2));
                // The rectangle's top-left is offset 100 left and 25 up from the center point,
                // with the default text field size. For example, center (400,300) gives top-left
                // (300,275).
                Rect rect = new Rect(centerPoint.X - 100, centerPoint.Y - 25, CDtVariableEditorDefines.TEXT_FIELD_WIDTH_DEFAULT, CDtVariableEditorDefines.TEXT_FIELD_HEIGHT_DEFAULT);

                m_fieldOperation.AddTextFieldInsertDBField(rect, field.Name);
            }

            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Can add field from DBPane execute
        /// </summary>
        /// <param name="i_parameter">List view</param>
        /// <returns>Can command</returns>
        private bool canAddFieldFromDBPaneExecute(object i_parameter)
        {
            Boolean bCanCommand = false;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                        i_parameter);

                ListView listView = i_parameter as ListView;
                // Enabled only when the ListView exists and has a selected row, and no more than
                // one field is selected. Zero selected fields leads to creating a new field; one
                // leads to appending to it.
                if (listView == null || listView.SelectedItems.Count == 0||
                    VariableStatusViewModel.EditStatusViewModel.SelectedFieldCount > 1)
                {
                    bCanCommand = false;
                }
                else
                {
                    bCanCommand = true;
                }

                return bCanCommand;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", 
                        bCanCommand);
            }
        }

        /// <summary>
        /// Go order most front field command
        /// </summary>
        public ICommand GoOrderMostFrontFieldCommand
        {
            get
            {
                if (_goOrderMostFrontFieldCommand == null)
                {
                    // The four z-order commands have the same shape. They ignore the parameter and
                    // are enabled while at least one field is selected. The order change itself is
                    // done by m_fieldOperation.
                    _goOrderMostFrontFieldCommand = new CDtEditPageRelayCommand(param =>
                    { goOrderMostFrontFieldExecute(); },
                    param => 
                    { return canGoOrderMostFrontFieldExecute(); },
                    VariableStatusViewModel.CommonStatusViewModel);
                }
                return _goOrderMostFrontFieldCommand;
            }

        }
        private void goOrderMostFrontFieldExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
                
                m_fieldOperation.GoOrderMostFrontField();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }
        private bool canGoOrderMostFrontFieldExecute()
        {
            // A count of zero or less disables the command; any positive count enables it.
            if (_variableStatusViewModel.EditStatusViewModel.SelectedFieldCount <= 0)
                return false;
            return true;
        }

        /// <summary>
        /// Go order most back field command
        /// </summary>
        public ICommand GoOrderMostBackFieldCommand
        {
            get
            {
                if (_goOrderMostBackFieldCommand == null)
                {
                    _goOrderMostBackFieldCommand = new CDtEditPageRelayCommand(param =>
                    { goOrderMostBackFieldExecute(); },
                    param =>
                    { return canGoOrderMostBackFieldExecute(); },
                    VariableStatusViewModel.CommonStatusViewModel);
                }
                return _goOrderMostBackFieldCommand;
            }

        }
        private void goOrderMostBackFieldExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                m_fieldOperation.GoOrderMostBackField();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }
        private bool canGoOrderMostBackFieldExecute()
        {
            if (_variableStatusViewModel.EditStatusViewModel.SelectedFieldCount <= 0)
                return false;
            return true;
        }

        /// <summary>
        /// Go order front field command
        /// </summary>
        public ICommand GoOrderFrontFieldCommand
        {
            get
            {
                if (_goOrderFrontFieldCommand == null)
                {
                    _goOrderFrontFieldCommand = new CDtEditPageRelayCommand(param =>
                    { goOrderFrontFieldExecute(); },
                    param =>
                    { return canGoOrderFrontFieldExecute(); },
                    VariableStatusViewModel.CommonStatusViewModel);
                }
                return _goOrderFrontFieldCommand;
            }

        }
        private void goOrderFrontFieldExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                m_fieldOperation.GoOrderFrontField();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }
        private bool canGoOrderFrontFieldExecute()
        {
            if (_variableStatusViewModel.EditStatusViewModel.SelectedFieldCount <= 0)
                return false;
            return true;
        }

        /// <summary>
        /// Go order back field command
        /// </summary>
        public ICommand GoOrderBackFieldCommand
        {
            get
            {
                if (_goOrderBackFieldCommand == null)
                {
                    _goOrderBackFieldCommand = new CDtEditPageRelayCommand(param =>
                    { goOrderBackFieldExecute(); },
                    param =>
                    { return canGoOrderBackFieldExecute(); },
                    VariableStatusViewModel.CommonStatusViewModel);
                }
                return _goOrderBackFieldCommand;
            }

        }
        private void goOrderBackFieldExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                m_fieldOperation.GoOrderBackField();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }
        private bool canGoOrderBackFieldExecute()
        {
            if (_variableStatusViewModel.EditStatusViewModel.SelectedFieldCount <= 0)
                return false;
            return true;
        }

        /// <summary>
        /// Lost keyboard focus command
        /// </summary>
        public ICommand LostKeyboardFocusCommand
        {
            get
            {
                if (_lostKeyboardFocusCommand == null)
                {
                    _lostKeyboardFocusCommand = new CDtIntegrateRelayCommand(lostKeyboardFocusExecute, false);
                }
                return _lostKeyboardFocusCommand;
            }
        }

        /// <summary>
        /// Lost keyboard focus execute
        /// </summary>
        /// <param name="i_parameter">Trigger action command args</param>
        private void lostKeyboardFocusExecute(object i_parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                        i_parameter);

                if (m_fieldOperation.SelectField != null)
                {
                    FieldCollection.Remove(m_fieldOperation.SelectField);
                    m_fieldOperation.SelectField = null;
                    MouseLeftDownPoint = DEFAULT_POINT;
                    m_fieldOperation.IsDragging = false;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Field align command
        /// </summary>
        public ICommand FieldAlignCommand
        {
            get
            {
                if (_fieldAlignCommand == null)
                {
                    // Unlike the z-order commands, the parameter is passed through to
                    // FieldAlignSet, which receives the alignment kind from the binding.
                    _fieldAlignCommand = new CDtEditPageRelayCommand(fieldAlignExecute, param =>
                    { return canFieldAlignExecute(); },
                    VariableStatusViewModel.CommonStatusViewModel, false);
                }
                return _fieldAlignCommand;
            }
        }

        /// <summary>
        /// Field align execute
        /// </summary>
        /// <param name="parameter">Field align parameter</param>
        private void fieldAlignExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                        parameter);

                m_fieldOperation.FieldAlignSet(parameter);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Can field align execute
        /// </summary>
        /// <returns>Can command</returns>
        private bool canFieldAlignExecute()
        {
            // Alignment needs at least two selected fields. A count of 0 or 1 disables it, and for
            // example 2 enables it.
            if (_variableStatusViewModel.EditStatusViewModel.SelectedFieldCount <= 1)
              return false;
            return true;
        }

        /// <summary>
        /// Delete field command
        /// </summary>
        public ICommand DeleteFieldComand
        {
            get
            {
                if (_deleteFieldComand == null)
                {
                    _deleteFieldComand = new CDtEditPageRelayCommand(param =>
                    { deleteFieldExecute(); },
                    param => 
                    { return canDeleteFieldExecute(); }, 
                    VariableStatusViewModel.CommonStatusViewModel);
                }
                return _deleteFieldComand;
            }

        }
        private void deleteFieldExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                // Deletion and the follow-up updates are wrapped in one undo/redo bracket. This
                // makes the removal a single undoable step.
                VariableStatusViewModel.EditStatusViewModel.StartUndoRedoFieldProperty();

                // Removes the selected fields from the library. EditingField is then cleared and
                // the selected count recalculated, so that can-execute checks and the context menu
                // choice see the new state.
                m_fieldOperation.DeleteFieldToLibrary();

                VariableStatusViewModel.EditStatusViewModel.EditingField = null;
                m_fieldOperation.CountSelectedField();

                VariableStatusViewModel.EditStatusViewModel.EndUndoRedoFieldProperty();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }
        private bool canDeleteFieldExecute()
        {
            // Delete, cut and copy share this test, which is answered by m_fieldStatus from the
            // shared field collection.
            return m_fieldStatus.ExistsSelectedAndNoEditingField();
        }

        /// <summary>
        /// Cut field command
        /// </summary>
        public ICommand CutFieldComand
        {
            get
            {
                if (_cutFieldComand == null)
                {
                    _cutFieldComand = new CDtEditPageRelayCommand(param =>
                    { cutFieldExecute(); },
                    param => 
                    { return canCutFieldExecute(); }, 
                    VariableStatusViewModel.CommonStatusViewModel);
                }
                return _cutFieldComand;
            }
        }
        private void cutFieldExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                VariableStatusViewModel.EditStatusViewModel.StartUndoRedoFieldProperty();

                // Passing true makes setFieldDataClipboard delete the selected fields once the
                // clipboard has been written. This all happens inside the same undo bracket as the
                // state reset that follows.
                setFieldDataClipboard(true);

                VariableStatusViewModel.EditStatusViewModel.EditingField = null;
                m_fieldOperation.CountSelectedField();

                VariableStatusViewModel.EditStatusViewModel.EndUndoRedoFieldProperty();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }
        private bool canCutFieldExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                return m_fieldStatus.ExistsSelectedAndNoEditingField();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Copy field command
        /// </summary>
        public ICommand CopyFieldComand
        {
            get
            {
                if (_copyFieldComand == null)
                {
                    _copyFieldComand = new CDtEditPageRelayCommand(param =>
                    { copyFieldExecute(); },
                    param =>
                    { return canCopyFieldExecute(); },
                    VariableStatusViewModel.CommonStatusViewModel);
                }
                return _copyFieldComand;
            }
        }
        private void copyFieldExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                // Copy writes the same clipboard data as cut, but without deleting and without an
                // undo bracket, because no field changes.
                setFieldDataClipboard(false);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }
        private bool canCopyFieldExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                return m_fieldStatus.ExistsSelectedAndNoEditingField();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }


        /// <summary>
        /// 'Select All' Command
        /// </summary>
        public ICommand SelectAllFieldCommand
        {
            get
            {
                if (_selectAllFieldCommand == null)
                {
                    _selectAllFieldCommand = new CDtEditPageRelayCommand(param =>
                    { selectAllFieldExecute(); },
                    param =>
                    { return canSelectAllFieldExecute(); },
                    VariableStatusViewModel.CommonStatusViewModel);
                }
                return _selectAllFieldCommand;
            }
        }
        private void selectAllFieldExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                // Get the target ID list
                List<String> fieldIDList = new List<String>();
                // Gathers the IDs of every field whose DataContext is a CDtUIFieldViewModel. Other
                // elements, such as the rubber-band rectangle, are skipped.
                foreach (var item in FieldCollection)
                {
                    CDtUIField dtField = (item as CDtUIField);

                    if (dtField != null)
                    {
                        CDtUIFieldViewModel dtFieldViewModel = dtField.DataContext as CDtUIFieldViewModel;

                        if (dtFieldViewModel != null)
                        {
                            fieldIDList.Add(dtFieldViewModel.FieldID);
                        }
                    }
                }
                //Setting the state of the field selection
                m_fieldOperation.SelectFieldCollection(fieldIDList, true);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }
        private bool canSelectAllFieldExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                // Enabled whenever the collection holds any element at all.
                return (FieldCollection.Count == 0) ? false : true;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Reload fields command
        /// </summary>
        public ICommand ReloadFieldsCommand
        {
            get
            {
                if (_reloadFieldsCommand == null)
                {
                    _reloadFieldsCommand = new CDtIntegrateRelayCommand(reloadFieldsExecute, false);
                }
                return _reloadFieldsCommand;
            }
        }

        /// <summary>
        /// Reload fields execute
        /// </summary>
        /// <param name="parameter">NotUsd</param>
        private void reloadFieldsExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                // Reloading is skipped while the database setting dialog is open.
                if (!VariableStatusViewModel.DBSettingDialogViewModel.IsOpened)
                {
                    // The property panel's view model reference is saved before LoadFields and put
                    // back afterwards. The panel therefore shows the same view model it showed
                    // before the reload.
                    CDtFieldPropertyViewModel currntFieldPropertyViewModel = VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel;
                    LoadFields();
                    VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel = currntFieldPropertyViewModel;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        #endregion Public Values

        #region Inner Methods

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="i_VariableStatusViewModel">Variable status view model</param>
        public CDtWorkPaneViewModel(CDtVariableStatusViewModel i_VariableStatusViewModel)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                        i_VariableStatusViewModel);

                // The field collection must exist before the two helpers are built, because both
                // receive this same instance and work on it directly.
                _variableStatusViewModel = i_VariableStatusViewModel;
                _fieldCollection = new ObservableCollection<UIElement>();
                // m_fieldStatus only answers questions about the collection (selection,
                // overlapping positions). m_fieldOperation adds, removes, selects and reorders the
                // fields in it.
                m_fieldStatus = new CDtWorkPaneFieldStatus(_fieldCollection);
                m_fieldOperation = new CDtWorkPaneFieldOperation(_variableStatusViewModel, _fieldCollection);
                // Every add or remove on the collection, including the rubber-band rectangle, is
                // reported to the operation helper. Dispose removes this handler.
                _fieldCollection.CollectionChanged += new NotifyCollectionChangedEventHandler(m_fieldOperation.FieldCollectionChanged);

                //Dragging whether to determine
                m_fieldOperation.IsDragging = false;
                m_disposed = false;

                //Eventhandler Additions
                ((CDtViewModelBase)VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel).PropertyChanged += new PropertyChangedEventHandler(documentViewModelPropertyChanged);
                // Three subscriptions are made here. Page changes reload the fields, edit-status
                // changes push edits to the library or react to mode changes, and zoom changes
                // re-center the focused field.
                VariableStatusViewModel.EditStatusViewModel.PropertyChanged += new PropertyChangedEventHandler(editStatusViewModelPropertyChanged);
                ((CDtViewModelBase)VariableStatusViewModel.CommonStatusViewModel).PropertyChanged += new PropertyChangedEventHandler(commonStatusViewModelPropertyChanged);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Load fields
        /// </summary>
        internal void LoadFields()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                // Called from the Loaded handler, from the reload command and whenever
                // CurrentPageIndex changes. The work is done by the operation helper.
                m_fieldOperation.LoadFields();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// DBSettingDialogViewModel property changed
        /// </summary>
        /// <param name="i_sender">Object</param>
        /// <param name="i_event">Property changed event args</param>
        private void dBSettingDialogViewModelPropertyChanged(object i_sender, PropertyChangedEventArgs i_event)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                        i_sender, i_event);

                // Settings dialog changes are only logged here and then forwarded to the operation
                // helper.
                m_fieldOperation.DBSettingDialogViewModelPropertyChanged(i_sender, i_event);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// call from CDtUndoToolHandler.(for recovery of variable column)
        /// </summary>
        /// <param name="undoObjectCollection">undo object collection</param>
        internal void UndoRedoVMUpdate(Collection<object> undoObjectCollection)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                        undoObjectCollection);

                // The undo flag is set before the restore and is not cleared in this method.
                m_fieldOperation.IsUndo = true;

                // Selection is cleared and the mode forced back to select before the fields are
                // restored. This way no stale selection or add-mode cursor survives an undo or
                // redo.
                ClearSelectedField();

                VariableStatusViewModel.EditStatusViewModel.OperationMode = DtOperationModes.SelectObject;

                Mouse.OverrideCursor = null;

                // The collection comes from the undo tool handler, as the summary above notes, and
                // holds the objects to restore.
                m_fieldOperation.RestoreFields(undoObjectCollection);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Cancel the selection of the field.
        /// </summary>
        internal void ClearSelectedField()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                m_fieldOperation.ClearSelectedField();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Paste the field.
        /// </summary>
        internal void PasteField()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                try
                {
                    // The custom clipboard format acts only as a marker. If it is absent, nothing
                    // is pasted. The fields themselves come from FieldCopyData.
                    if (Clipboard.ContainsData("Selnevel-elroVo-Variable-V301") == false) return;
                }
                catch (ExternalException ex)
                {
                    CDtVariableEditorDefines.Logger.LogErrorException(ex);

                    // An ExternalException from the clipboard is logged and the check is tried
                    // once more after yielding the thread with Sleep(0).
                    System.Threading.Thread.Sleep(0);
                    try
                    {
                        if (Clipboard.ContainsData("Selnevel-elroVo-Variable-V301") == false) return;
                    }
                    catch (ExternalException exx)
                    {
                        CDtVariableEditorDefines.Logger.LogErrorException(exx);
                        // If the second attempt also fails, the exception is rethrown to the
                        // caller after the finally block logs the end.
                        throw;
                    }
                }

                NameValueCollection nvclipData = null;
                try
                {
                    // Reading the data uses the same single retry. Unlike the presence check, a
                    // second failure is only logged, which leaves nvclipData null.
                    nvclipData = Clipboard.GetData("Selnevel-elroVo-Variable-V301") as NameValueCollection;
                }
                catch (ExternalException ex)
                {
                    CDtVariableEditorDefines.Logger.LogErrorException(ex);

                    System.Threading.Thread.Sleep(0);
                    try
                    {
                        nvclipData = Clipboard.GetData("Selnevel-elroVo-Variable-V301") as NameValueCollection;
                    }
                    catch (ExternalException exx)
                    {
                        CDtVariableEditorDefines.Logger.LogErrorException(exx);
                    }
                }

                // A null or non-NameValueCollection payload ends the paste before any selection or
                // undo state is touched.
                if (nvclipData == null) return;

                // The existing selection is cleared first, so only the pasted fields end up
                // selected.
                ClearSelectedField();
                // Every pasted field is created inside this single undo/redo bracket, which is
                // closed at the end of the method.
                VariableStatusViewModel.EditStatusViewModel.StartUndoRedoFieldProperty();

                List<string> pasteFieldIDs = new List<String>();
                // The drawing area is the full original page rectangle starting at the origin. It
                // is used to decide whether a copied position still fits on the page.
                Rect drawingArea = new Rect(0, 0,
                                            VariableStatusViewModel.CommonStatusViewModel.ManuscriptWorkPaneViewModel.OriginalPageWidth,
                                            VariableStatusViewModel.CommonStatusViewModel.ManuscriptWorkPaneViewModel.OriginalPageHeight);

                //Pasting fields from the copy data
                foreach (CDtFieldProperty copyData in VariableStatusViewModel.FieldCopyData.GetCopyData())
                {
                    // create viewmodel
                    CDtFieldPropertyViewModel fieldPropertyViewModel = new CDtFieldPropertyViewModel();
                    // A fresh property view model is filled from each copied library property. The
                    // copy store's objects are then not changed by the paste.
                    fieldPropertyViewModel.SetFieldPropertyFromLibrary(copyData);

                    //Get the field drawing position
                    Rect fieldRect = fieldPropertyViewModel.FieldPropertySizePositionViewModel.GetFieldPositionRect();

                    //similar to the stick is something outside the drawing region of the center position of outdoor
                    if ((drawingArea.Contains(fieldRect)) == false)
                    {
                        // A field whose rectangle does not lie wholly inside the page moves to the
                        // top-left corner (0,0) and keeps its size.
                        fieldRect.X = 0;
                        fieldRect.Y = 0;
                    }

                    //In case of where the field exists in the same position until empty to move every time move 15px in the vertical and horizontal directions
                    while (m_fieldStatus.ExistsSamePositionField(fieldRect))
                    {
                        // Each step shifts the field 15 down and 15 right until no other field
                        // sits at the same position. For example, a field copied from (20,30),
                        // pasted where (20,30) and (35,45) are both occupied, ends at (50,60).
                        fieldRect.X += 15;
                        fieldRect.Y += 15;
                    }

                    // Determine the type of field
                    DtFieldKind fieldKind = DtFieldKind.None;
                    String strRTBXaml = null;
                    // Text copies also carry their rich-text XAML. Image copies pass null for it.
                    // A property of any other type keeps DtFieldKind.None.
                    if (copyData is CDtTextFieldProperty)
                    {
                        fieldKind = DtFieldKind.Text;
                        strRTBXaml = ((CDtTextFieldProperty)copyData).RTBXamlString;
                    }
                    else if (copyData is CDtImageFieldProperty)
                    {
                        fieldKind = DtFieldKind.Image;
                    }

                    // paste the field
                    string Id = m_fieldOperation.CopyFieldToLibrary(fieldRect, fieldKind, fieldPropertyViewModel, strRTBXaml);
                    pasteFieldIDs.Add(Id);
                }

                // If any fields were created, the pane switches to select mode, drops the cursor
                // override and selects exactly the pasted fields by their returned IDs.
                if (pasteFieldIDs.Count > 0)
                {
                    //Setting paste the field to be selected state
                    VariableStatusViewModel.EditStatusViewModel.OperationMode = DtOperationModes.SelectObject;
                    Mouse.OverrideCursor = null;
                    m_fieldOperation.SelectFieldCollection(pasteFieldIDs, true);
                }
                VariableStatusViewModel.EditStatusViewModel.EndUndoRedoFieldProperty();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Determines whether the paste destination field
        /// </summary>
        /// <returns>Return value: read/write approval information (true: authorize, false: not authorize)</returns>
        internal bool CanPasteField()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                Boolean blnRet = false;

                NameValueCollection nvclipData = null;
                try
                {
                    // Uses the same single retry after Sleep(0). A second failure is only logged
                    // and leads to a false result.
                    nvclipData = Clipboard.GetData("Selnevel-elroVo-Variable-V301") as NameValueCollection;
                }
                catch (ExternalException ex)
                {
                    CDtVariableEditorDefines.Logger.LogErrorException(ex);

                    System.Threading.Thread.Sleep(0);
                    try
                    {
                        nvclipData = Clipboard.GetData("Selnevel-elroVo-Variable-V301") as NameValueCollection;
                    }
                    catch (ExternalException exx)
                    {
                        CDtVariableEditorDefines.Logger.LogErrorException(exx);
                    }
                }

                // Pasting is allowed only when the marker is present, the copy store holds data,
                // and the editor ID in the marker equals this editor's ID. Data placed by an
                // editor with a different ID is therefore refused even though the format matches.
                if (nvclipData != null && VariableStatusViewModel.FieldCopyData.HasCopyData() &&
                    nvclipData[CLIPDATA_NAMEVALUE_EDITOR_ID] == VariableStatusViewModel.GetEditorID())
                {
                    blnRet = true;
                }
                return blnRet;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose()
        {
            // GC.SuppressFinalize is called even though the class declares no finalizer; it has no
            // further effect here.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// </summary>
        /// <param name="disposing">true:disposing, false:not disposing</param>
        private void Dispose(bool disposing)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                        disposing);

                // The flag makes a second Dispose call a no-op. It is also set after a run that
                // threw and was logged by the catch block.
                if (!m_disposed)
                {
                    if (disposing)
                    {
                        // Clean up managed resources
                        if (_fieldCollection != null)
                        {
                            foreach (var item in _fieldCollection)
                            {
                                CDtUIField dtField = (item as CDtUIField);

                                if (dtField != null)
                                {
                                    CDtUIFieldViewModel dtFieldViewModel = dtField.DataContext as CDtUIFieldViewModel;

                                    if (dtFieldViewModel != null)
                                    {
                                        // Each field control's DataContext is detached. Text
                                        // fields also have their preview text cleared.
                                        dtField.DataContext = null;

                                        //Preview release of text area while closing
                                        if (dtFieldViewModel.FieldKind == DtFieldKind.Text)
                                        {
                                            ((CDtUITextFieldViewModel)dtFieldViewModel).ClearPreviewText();
                                        }
                                    }
                                }
                            }

                            // Removing a freshly built delegate works because delegates to the
                            // same method on the same target compare equal.
                            _fieldCollection.CollectionChanged -= new NotifyCollectionChangedEventHandler(m_fieldOperation.FieldCollectionChanged);
                        }

                        // Eventhandler removal
                        if (_variableStatusViewModel != null)
                        {
                            // All four subscriptions are removed, including the settings dialog
                            // one added on Loaded. Removing a handler that was never added, for
                            // example when the pane never loaded, has no effect.
                            _variableStatusViewModel.EditStatusViewModel.PropertyChanged -= new PropertyChangedEventHandler(editStatusViewModelPropertyChanged);
                            ((CDtViewModelBase)_variableStatusViewModel.CommonStatusViewModel.DocumentViewModel).PropertyChanged -= new PropertyChangedEventHandler(documentViewModelPropertyChanged);
                            _variableStatusViewModel.DBSettingDialogViewModel.PropertyChanged -= new PropertyChangedEventHandler(dBSettingDialogViewModelPropertyChanged);
                            ((CDtViewModelBase)_variableStatusViewModel.CommonStatusViewModel).PropertyChanged -= new PropertyChangedEventHandler(commonStatusViewModelPropertyChanged);
                        }
                    }
                    // There are no unmanaged resources to release, but
                    // if we add them, they need to be released here.
                }

                // Mark as disposed
                m_disposed = true;
            }
            catch (Exception ex)
            {
                // Errors during disposal are logged and not rethrown, so disposal never throws to
                // the caller.
                CDtVariableEditorDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogLocalFunctionEnd(
                        GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Jump to the selected field on the pane.
        /// </summary>
        /// <param name="i_field">Field data.</param>
        internal void JumpToCheckdField(CDtField i_field)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                        i_field);

                // is null?
                if (i_field == null)
                {
                    // A null field leaves page, selection and scroll state unchanged.
                    return;
                }

                // Page search and jump
                int changePageIndex = -1;
                // The page search runs through the document model's task scheduler. It scans pages
                // in order and records the index of the first page whose field collection contains
                // the given field.
                Action showFieldPage = () =>
                    {
                        for (var pageIndex = 0; pageIndex < _variableStatusViewModel.VariableLib.VariableDocument.VariablePageCollection.Count; pageIndex++)
                        {
                            if (_variableStatusViewModel.VariableLib.VariableDocument.VariablePageCollection[pageIndex].GetFieldCollection().Contains(i_field))
                            {
                                changePageIndex = pageIndex;
                                break;
                            }
                        }
                    };

                // changePageIndex is written by the lambda through the captured local and read
                // just below.
                CDtModelTaskFactory.RunNew(((CDtOutputDocumentViewModel)VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel).DocumentModel.TaskScheduler, showFieldPage);

                // The page is switched only when the field was found on a page other than the
                // current one. A value of -1 leaves the page as it is.
                if (changePageIndex != -1 && VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex != changePageIndex)
                {
                    VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.SetCurrentPageWithSelectPage(changePageIndex);
                }

                // Cancel the selection
                ClearSelectedField();

                //Field showing search a field with the same ID
                List<string> fieldIDList = new List<String>();
                foreach (var item in FieldCollection)
                {
                    if (item is CDtUIField)
                    {
                        var field = item as CDtUIField;

                        // Matching is by FieldID against each field control's view model. Every
                        // non-null element of type CDtUIField is expected to have a
                        // CDtUIFieldViewModel as its DataContext.
                        if (i_field.FieldID == ((CDtUIFieldViewModel)field.DataContext).FieldID)
                        {
                            fieldIDList.Add(((CDtUIFieldViewModel)field.DataContext).FieldID);
                        }
                    }
                }

                //Setting the state of the field selection
                m_fieldOperation.SelectFieldCollection(fieldIDList, true);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                        MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Terminate mouse up
        /// </summary>
        internal void TerminateMouseUp()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                //Selection is deleted in the rule
                if (m_fieldOperation.SelectField != null)
                {
                    // Removing the rubber-band rectangle from the shared collection also raises
                    // the collection-changed notification handled by the operation helper.
                    FieldCollection.Remove(m_fieldOperation.SelectField);
                    m_fieldOperation.SelectField = null;
                }

                //Position of the mouse
                MouseLeftDownPoint = DEFAULT_POINT;

                //Whether the Drag
                m_fieldOperation.IsDragging = false;

                // Freeing the focus of the field
                if (VariableStatusViewModel.EditStatusViewModel.OperationMode == DtOperationModes.SelectObject)
                {
                    // Fields are made focusable again only in select mode. In the add modes they
                    // stay non-focusable, as mouseButtonDown set them.
                    m_fieldOperation.FocusableFieldCollection(true);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Update the UI field adorner
        /// </summary>
        internal void UpdateUIFieldAdorner()
        {
            // Passed straight to the operation helper without logging.
            m_fieldOperation.UpdateUIFieldAdorner();
        }

        /// <summary>
        /// Fix editing
        /// </summary>
        internal void FixEditing()
        {
            // Any edit in progress is ended before the focus check. While a save is in progress,
            // focus then returns to the work pane.
            m_fieldOperation.FixEditing();
            // Each link of the chain is checked for null so that this can run even when the status
            // view models are not available.
            if ((VariableStatusViewModel != null) && (VariableStatusViewModel.CommonStatusViewModel != null) && VariableStatusViewModel.CommonStatusViewModel.IsSaving)
            {
                CDtUIUtility.SetFocusPane(DtPane.WorkPane);
            }
        }

        /// <summary>
        /// Document view model property changed
        /// </summary>
        /// <param name="sender">Document view model</param>
        /// <param name="e">Property changed event args</param>
        private void documentViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                        sender, e);

                // Only a change of CurrentPageIndex reloads the fields. All other document
                // property changes are ignored.
                if (e.PropertyName == "CurrentPageIndex")
                {
                    LoadFields();
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Edit status view model property changed
        /// </summary>
        /// <param name="sender">Document view model</param>
        /// <param name="e">Property changed event args</param>
        private void editStatusViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                        sender, e);

                //Library Update
                if (e.PropertyName == "UpdateLib")
                {
                    //Library to reflect the status of the innovation
                    foreach (var item in FieldCollection)
                    {
                        CDtUIField dtField = (item as CDtUIField);

                        // On "UpdateLib", each selected field takes the name currently shown in
                        // the property panel, both in the library and in its own view model. A
                        // change of "OperationMode" is instead passed to the operation helper.
                        // Other property names are ignored.
                        if (dtField != null && ((CDtUIFieldViewModel)dtField.DataContext).IsSelected)
                        {
                            _variableStatusViewModel.VariableEditIFManager.SetFieldName(
                                ((CDtUIFieldViewModel)dtField.DataContext).LibField,
                                VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel.FieldName);

                            ((CDtUIFieldViewModel)dtField.DataContext).FieldName =
                                VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel.FieldName;

                            // Text fields also store their text position, their rich text and
                            // their decoration settings in the library.
                            if (((CDtUIFieldViewModel)dtField.DataContext).FieldKind == DtFieldKind.Text)
                            {
                                var textFieldViewModel = dtField.DataContext as CDtUITextFieldViewModel;
                                VariableStatusViewModel.UpdateTextPosition(textFieldViewModel.LibTextField,
                                    VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyArrangementViewModel.
                                    IsKerningEmptyDBField);
                                // The field's text box is serialized with XamlWriter.Save. The
                                // resulting XAML string is the rich-text form stored in the
                                // library and later carried by copies.
                                string text = XamlWriter.Save(textFieldViewModel.FieldTextBox);
                                _variableStatusViewModel.VariableEditIFManager.SetStringRTBXaml(textFieldViewModel.LibTextField, text);
                                _variableStatusViewModel.VariableEditIFManager.SetFieldDecorationSetting(textFieldViewModel.LibTextField,
                                    textFieldViewModel.FieldPropertyDecorationViewModel.GetFieldDecorationSetting());
                            }
                        }
                    }
                }
                else if (e.PropertyName == "OperationMode")
                {
                    //Handling dependent on the mode change

                    m_fieldOperation.EditStatusChangedOperationMode();
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Common status view model property changed
        /// Managing the movement of the field
        /// </summary>
        /// <param name="sender">Common status view model</param>
        /// <param name="e">Property changed event args</param>
        private void commonStatusViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                        sender, e);

                //Update of the current cursor
                if (e.PropertyName == "Zoom")
                {
                    // After a zoom change the view scrolls so that the focused field is centered.
                    // With no focused field nothing scrolls.
                    FrameworkElement viewFocusField = m_fieldOperation.GetFocusedUIField();
                    if (viewFocusField != null)
                    {
                        // Centering uses the manuscript pane's scroll logic, so it applies the new
                        // zoom level.
                        VariableStatusViewModel.CommonStatusViewModel.ManuscriptWorkPaneViewModel.ScrollForCenteringObject(viewFocusField);
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Mouse button down
        /// </summary>
        /// <param name="i_scrollViewer">Scroll viewer</param>
        private void mouseButtonDown(ScrollViewer i_scrollViewer)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_scrollViewer);

                // The position is taken relative to the scroll viewer. Presses beyond the viewport
                // width or height fall on the scroll bars and are ignored entirely, without
                // clearing the selection.
                Point point = Mouse.GetPosition(i_scrollViewer);

                //Do not hit in the case of an outer edge of the outer Scroll
                if (point.X > i_scrollViewer.ViewportWidth || point.Y > i_scrollViewer.ViewportHeight)
                {
                    return;
                }

                //No selection in the mode and if there is anything in the mouse position selected tag is on
                if (VariableStatusViewModel.EditStatusViewModel.OperationMode == DtOperationModes.SelectObject)
                {
                    // In select mode, a press that hits any field or its adorner returns at once,
                    // so the field's own handling takes over and no down point is recorded. In the
                    // other modes, fields are made non-focusable so that a new field can be drawn
                    // over them.
                    foreach (var item in FieldCollection)
                    {
                        //Determining effective field

                        CDtUIField dtField = (item as CDtUIField);
                        if (dtField != null)
                        {
                            //A point in the field
                            Point insidePoint = Mouse.GetPosition(dtField);

                            // Performing a hit test on the field
                            HitTestResult hitFieldResult = VisualTreeHelper.HitTest(dtField, insidePoint);

                            // Perform a hit test on the control of the field adorner
                            HitTestResult hitAdornerResult = null;

                            // The adorner is hit-tested with the same field-relative point, so
                            // presses on its handles count as hits on the field.
                            var fieldAdornerControl = UIUtility.GetFieldAdornerControl(dtField);

                            if (fieldAdornerControl != null)
                            {
                                hitAdornerResult = VisualTreeHelper.HitTest(fieldAdornerControl, insidePoint);
                            }

                            if (hitFieldResult != null || hitAdornerResult != null)
                            {
                                return;
                            }
                        }
                    }
                }
                else
                {
                    //Field Setting the mode to make that does not include the focus will be added to the Canvas
                    m_fieldOperation.FocusableFieldCollection(false);
                }

                //Left Mouse Button Pressed from the state to be recognized as pressing the button if you already remember the
                if (MouseButtonState.Pressed == Mouse.LeftButton)
                {
                    // Get the Mouse location
                    Point nowMouseGetPosition = Mouse.GetPosition(CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Canvas>(i_scrollViewer, "PageCanvas"));
                    // The position is recorded relative to the page canvas, the coordinate space
                    // that the move and up handlers use for the rubber band.
                    MouseLeftDownPoint = nowMouseGetPosition;
                }

                // With Ctrl held, the existing selection is kept. Without Ctrl, the selection is
                // cleared and any editing field is released.
                if (CDtUIUtility.IsCtrlKeyDown() == false)
                {
                    // Focus goes to the object palette tab first (when it is found in the window)
                    // and then back to the scroll viewer. A field that held keyboard focus
                    // therefore loses it before its selection is cleared.
                    TabControl tabObjectPallet = CDtCommonUIControlsUtility.FindDependencyObjectFromChild(CDtCommonUIControlsUtility.FindDependencyObjectFromParent(i_scrollViewer, typeof(Window)) as Window, "ObjectpalletTab") as TabControl;
                    if (tabObjectPallet != null)
                    {
                        tabObjectPallet.Focus();
                    }
                    //Cancel the selection
                    ClearSelectedField();
                    i_scrollViewer.Focus();

                    // EditingField is assigned only when it is not already null, which avoids a
                    // change notification when nothing was being edited.
                    if (VariableStatusViewModel.EditStatusViewModel.EditingField != null)
                        VariableStatusViewModel.EditStatusViewModel.EditingField = null;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Set field data to clipboard
        /// </summary>
        /// <param name="i_bFieldDelete">Field delete flag</param>
        /// <remarks>
        ///    1.For the data object necessary for the Clipboard, use NameValueCollection.
        ///    2.Attach the EditorID to the Clipboard as the data that identifies the instance.
        ///    3.Field information is acquired from the Library and save it temporarily in the form of a list.
        ///    4.If the "Reservation cancellation" field setting has been changed, the list also needs to be converted.
        /// </remarks>
        private void setFieldDataClipboard(bool i_bFieldDelete)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                        i_bFieldDelete);

                //Clipboard data list creation
                List<CDtFieldProperty> fieldList = new List<CDtFieldProperty>();
                // Collects the raw image paths of the selected image fields, one per line, for
                // example "a.png" and "b.png" become "a.png" + NewLine + "b.png" + NewLine.
                String strImagePathes = "";
                //Cycle of the Selected field
                for (int i = 0; i < this.FieldCollection.Count; i++)
                {
                    //Determining effective field
                    CDtUIField dtField = (this.FieldCollection[i] as CDtUIField);
                    if (dtField != null)
                    {
                        CDtUIFieldViewModel viewModel = dtField.DataContext as CDtUIFieldViewModel;
                        // Only selected fields are copied, in collection order. Each library
                        // property is added before its image path is looked up.
                        if (viewModel != null && viewModel.IsSelected)
                        {
                            //Incorporated into the list
                            fieldList.Add(viewModel.LibField.GetProperty());
                            // For a field that is not a CDtImageField the cast throws. The empty
                            // catch means that field adds no path, while its property stays in the
                            // list.
                            try
                            {
                                //in case of the image field will set a link destination image path
                                string strPath = ((CDtImageField)viewModel.LibField).GetImageRawPath(
                                    VariableStatusViewModel.VariableLib.VariableDataBase);
                                // Empty or null paths are skipped, so strImagePathes stays empty
                                // when no image field has a path.
                                if (!String.IsNullOrEmpty(strPath))
                                {
                                    strImagePathes += strPath + Environment.NewLine;
                                }
                            }
                            catch (Exception)
                            {

                            }
                        }
                    }    
                }

                //Set clipboard data(Field data)
                VariableStatusViewModel.FieldCopyData.SetCopyData(fieldList);
 
                //Issue editor ID
                string i_editorID = VariableStatusViewModel.GetEditorID();
                //Issue the namevalue collection
                NameValueCollection nvclipData = new NameValueCollection { { CLIPDATA_NAMEVALUE_EDITOR_ID, i_editorID } };

                //Set clip board data(editor ID)
                try
                {

                    // Errors from clearing the clipboard are ignored. Writing the new data is
                    // attempted either way.
                    try
                    {
                        //It will be cleared somehow.
                        Clipboard.Clear();
                    }
                    catch (System.Exception)
                    {
                    }

                    DataObject dataObject = null;
                    // When there are image paths they go in as plain text, so other programs can
                    // paste the paths. The editor ID marker is always added in the custom format.
                    if (String.IsNullOrEmpty(strImagePathes))
                    {
                        dataObject = new DataObject();
                    }
                    else
                    {
                        dataObject = new DataObject(DataFormats.Text, strImagePathes);
                    }
                    dataObject.SetData("Selnevel-elroVo-Variable-V301", nvclipData);
                    // Passing true asks for the data to stay on the clipboard after the
                    // application exits.
                    Clipboard.SetDataObject(dataObject, true);
                }
                catch (ExternalException ex)
                {
                    CDtVariableEditorDefines.Logger.LogErrorException(ex);

                    //This is very rare that the failure has happened so try retrying in case of the cause is for a clipboard.
                    try
                    {
                        // A failed write is logged and retried once after Sleep(0) with a newly
                        // built data object.
                        System.Threading.Thread.Sleep(0);
                        DataObject dataObject = null;
                        if (String.IsNullOrEmpty(strImagePathes))
                        {
                            dataObject = new DataObject();
                        }
                        else
                        {
                            dataObject = new DataObject(DataFormats.Text, strImagePathes);
                        }
                        dataObject.SetData("Selnevel-elroVo-Variable-V301", nvclipData);
                        Clipboard.SetDataObject(dataObject, true);
                    }
                    catch (ExternalException exx)
                    {
                        CDtVariableEditorDefines.Logger.LogErrorException(exx);
                        // A second failure is rethrown. For a cut, this happens before the
                        // deletion below, so the fields stay on the page.
                        throw;
                    }
                }
                //Only in the case of the contents of the delete field
                if (i_bFieldDelete)
                {
                    // Only a cut deletes the fields. This happens after the copy store and the
                    // clipboard have both been written.
                    m_fieldOperation.DeleteFieldToLibrary();
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        #endregion Inner Methods
    }
}
