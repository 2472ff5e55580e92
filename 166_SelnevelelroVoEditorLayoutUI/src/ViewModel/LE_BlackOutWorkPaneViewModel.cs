/*
 * Runs the black-out editing pane: the user drags rectangles on a page canvas to create marks,
 * clicks, Ctrl-clicks or Shift-clicks to select them, moves the selection by mouse drag or arrow
 * keys, turns search highlights into marks, and deletes the selection. Marks live in per-page
 * lists owned by the black-out status view model, with bounds kept in full-scale page coordinates;
 * every drawn polygon is rebuilt from those bounds multiplied by the current zoom held in
 * ScaleOle. Relay commands route UI events to the Execute handlers, which share the press point,
 * pointer point, hit index, left-button flag and drag flag between the down, move and up phases.
 * LoadedExecute must run before any mark is touched because it allocates the mark, selection and
 * geometry lists. Page and zoom changes arrive through the status view model's PropertyChanged
 * event and redraw the current page's marks from scratch.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Resources;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

/// <summary class="HLD">
/// Solution          : Tover 
/// Project           : elroVo
/// Process/ Sequence : Layout Editor
/// Module            : Layout.UI.ViewModel
/// Class Name        : LE_BlackOutWorkPaneViewModel
/// </summary>
namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{    
    /// <summary>
    /// Handles logic to display black out mode work pane window
    /// </summary>
    public class LE_BlackOutWorkPaneViewModel : CDtViewModelBase, IDisposable
    {
        /// <summary>
        /// Method ID of each method.
        /// </summary>
        private enum Method_ID : int
        {
            /// <summary>
            /// Method ID of get_TextBomNumber()
            /// </summary>
            get_TextBomNumber = 0,

            /// <summary>
            /// Method ID of get_ManuscriptWorkPaneVM()
            /// </summary>
            get_ManuscriptWorkPaneVM = 1,

            /// <summary>
            /// Method ID of get_PathBOMGeometry()
            /// </summary>
            get_PathBOMGeometry = 2,

            /// <summary>
            /// Method ID of set_PathBOMGeometry()
            /// </summary>
            set_PathBOMGeometry = 3,

            /// <summary>
            /// Method ID of get_SelectedBlackOutMarkIdxs()
            /// </summary>
            get_SelectedBlackOutMarkIdxs = 4,

            /// <summary>
            /// Method ID of set_SelectedBlackOutMarkIdxs()
            /// </summary>
            set_SelectedBlackOutMarkIdxs = 5,

            /// <summary>
            /// Method ID of get_BlackOutMarks()
            /// </summary>
            get_BlackOutMarks = 6,

            /// <summary>
            /// Method ID of set_BlackOutMarks()
            /// </summary>
            set_BlackOutMarks = 7,

            /// <summary>
            /// Method ID of get_BlackOutStatusViewModel()
            /// </summary>
            get_BlackOutStatusViewModel = 8,

            /// <summary>
            /// Method ID of get_WorkPaneManager()
            /// </summary>
            get_WorkPaneManager = 9,

            /// <summary>
            /// Method ID of get_CommonViewModel()
            /// </summary>
            get_CommonViewModel = 10,

            /// <summary>
            /// Method ID of get_WorkPaneCanvas()
            /// </summary>
            get_WorkPaneCanvas = 11,

            /// <summary>
            /// Method ID of set_WorkPaneCanvas()
            /// </summary>
            set_WorkPaneCanvas = 12,

            /// <summary>
            /// Method ID of get_BlackOutModeContextMenu()
            /// </summary>
            get_BlackOutModeContextMenu = 13,

            /// <summary>
            /// Method ID of set_BlackOutModeContextMenu()
            /// </summary>
            set_BlackOutModeContextMenu = 14,

            /// <summary>
            /// Method ID of get_BlackOutFrameworkElement()
            /// </summary>
            get_BlackOutFrameworkElement = 15,

            /// <summary>
            /// Method ID of set_BlackOutFrameworkElement()
            /// </summary>
            set_BlackOutFrameworkElement = 16,

            /// <summary>
            /// Method ID of get_BlackoutScrollViewer()
            /// </summary>
            get_BlackoutScrollViewer = 17,

            /// <summary>
            /// Method ID of set_BlackoutScrollViewer()
            /// </summary>
            set_BlackoutScrollViewer = 18,

            /// <summary>
            /// Method ID of get_CommonStatusViewModel()
            /// </summary>
            get_CommonStatusViewModel = 19,

            /// <summary>
            /// Method ID of set_CommonStatusViewModel()
            /// </summary>
            set_CommonStatusViewModel = 20,

            /// <summary>
            /// Method ID of get_BlackOutMark()
            /// </summary>
            get_BlackOutMark = 21,

            /// <summary>
            /// Method ID of set_BlackOutMark()
            /// </summary>
            set_BlackOutMark = 22,

            /// <summary>
            /// Method ID of get_ScaleStartPoint()
            /// </summary>
            get_ScaleStartPoint = 23,

            /// <summary>
            /// Method ID of set_ScaleStartPoint()
            /// </summary>
            set_ScaleStartPoint = 24,

            /// <summary>
            /// Method ID of get_ScaleEndPoint()
            /// </summary>
            get_ScaleEndPoint = 25,

            /// <summary>
            /// Method ID of set_ScaleEndPoint()
            /// </summary>
            set_ScaleEndPoint = 26,

            /// <summary>
            /// Method ID of get_IsDragging()
            /// </summary>
            get_IsDragging = 27,

            /// <summary>
            /// Method ID of set_IsDragging()
            /// </summary>
            set_IsDragging = 28,

            /// <summary>
            /// Method ID of get_Layer()
            /// </summary>
            get_Layer = 29,

            /// <summary>
            /// Method ID of get_ObjectHitIndex()
            /// </summary>
            get_ObjectHitIndex = 30,

            /// <summary>
            /// Method ID of set_ObjectHitIndex()
            /// </summary>
            set_ObjectHitIndex = 31,

            /// <summary>
            /// Method ID of get_IsMouseLeftDown()
            /// </summary>
            get_IsMouseLeftDown = 32,

            /// <summary>
            /// Method ID of set_IsMouseLeftDown()
            /// </summary>
            set_IsMouseLeftDown = 33,

            /// <summary>
            /// Method ID of get_CtrlShiftMulSelectFlag()
            /// </summary>
            get_CtrlShiftMulSelectFlag = 34,

            /// <summary>
            /// Method ID of set_CtrlShiftMulSelectFlag()
            /// </summary>
            set_CtrlShiftMulSelectFlag = 35,

            /// <summary>
            /// Method ID of LE_BlackOutWorkPaneViewModel()
            /// </summary>
            LE_BlackOutWorkPaneViewModel = 36,

            /// <summary>
            /// Method ID of blackOutStatusViewModelPropertyChanged()
            /// </summary>
            blackOutStatusViewModelPropertyChanged = 37,

            /// <summary>
            /// Method ID of DeleteSelectedBOM()
            /// </summary>
            DeleteSelectedBOM = 38,

            /// <summary>
            /// Method ID of MarkAsRedactionTarget()
            /// </summary>
            MarkAsRedactionTarget = 39,

            /// <summary>
            /// Method ID of SetRectPathPropertiesBOM()
            /// </summary>
            SetRectPathPropertiesBOM = 40,

            /// <summary>
            /// Method ID of ElemBoundsToScaleGrid()
            /// </summary>
            ElemBoundsToScaleGrid = 41,

            /// <summary>
            /// Method ID of AddSelectionBorderBOM()
            /// </summary>
            AddSelectionBorderBOM = 42,

            /// <summary>
            /// Method ID of RemoveSelectionBorderBOM()
            /// </summary>
            RemoveSelectionBorderBOM = 43,

            /// <summary>
            /// Method ID of UpdateBlackOutMarkOnZoom()
            /// </summary>
            UpdateBlackOutMarkOnZoom = 44,

            /// <summary>
            /// Method ID of UpdateSelectionRectangleOnZoomBOM()
            /// </summary>
            UpdateSelectionRectangleOnZoomBOM = 45,

            /// <summary>
            /// Method ID of UpdateSelectionBorderBOM()
            /// </summary>
            UpdateSelectionBorderBOM = 46,

            /// <summary>
            /// Method ID of RenderBlackOutArea()
            /// </summary>
            RenderBlackOutArea = 47,

            /// <summary>
            /// Method ID of AddObjectIndex()
            /// </summary>
            AddObjectIndex = 48,

            /// <summary>
            /// Method ID of ApplySelectedBlackOutSettings()
            /// </summary>
            ApplySelectedBlackOutSettings = 49,

            /// <summary>
            /// Method ID of ApplyNonSelectedBlackOutSettings()
            /// </summary>
            ApplyNonSelectedBlackOutSettings = 50,

            /// <summary>
            /// Method ID of CheckHitBlackoutMarks()
            /// </summary>
            CheckHitBlackoutMarks = 51,

            /// <summary>
            /// Method ID of CreateBlackOutMark()
            /// </summary>
            CreateBlackOutMark = 52,

            /// <summary>
            /// Method ID of MoveBORMarks()
            /// </summary>
            MoveBORMarks = 53,

            /// <summary>
            /// Method ID of UpdateBOM()
            /// </summary>
            UpdateBOM = 54,

            /// <summary>
            /// Method ID of RemoveMoveAdorner()
            /// </summary>
            RemoveMoveAdorner = 55,

            /// <summary>
            /// Method ID of DragStarted()
            /// </summary>
            DragStarted = 56,

            /// <summary>
            /// Method ID of InitializeAdorner()
            /// </summary>
            InitializeAdorner = 57,

            /// <summary>
            /// Method ID of DragMoved()
            /// </summary>
            DragMoved = 58,

            /// <summary>
            /// Method ID of UpdateObjectPosition()
            /// </summary>
            UpdateObjectPosition = 59,

            /// <summary>
            /// Method ID of Dispose()
            /// </summary>
            Dispose = 60,

            /// <summary>
            /// Method ID of ClearInstances()
            /// </summary>
            ClearInstances = 61,

            /// <summary>
            /// Method ID of get_ContextMenuOpeningCommand()
            /// </summary>
            get_ContextMenuOpeningCommand = 62,

            /// <summary>
            /// Method ID of get_PreviewMouseLeftButtonDownCommand()
            /// </summary>
            get_PreviewMouseLeftButtonDownCommand = 63,
            
            /// <summary>
            /// Method ID of get_LoadedCommand()
            /// </summary>
            get_LoadedCommand = 64,

            /// <summary>
            /// Method ID of get_PreviewMouseLeftButtonUpCommand()
            /// </summary>
            get_PreviewMouseLeftButtonUpCommand = 65,

            /// <summary>
            /// Method ID of get_PreviewMouseRightButtonUpCommand()
            /// </summary>
            get_PreviewMouseRightButtonUpCommand = 66,

            /// <summary>
            /// Method ID of get_ChangeEditModeCommand()
            /// </summary>
            get_ChangeEditModeCommand = 67,

            /// <summary>
            /// Method ID of get_PreviewKeyDownCommand()
            /// </summary>
            get_PreviewKeyDownCommand = 68,

            /// <summary>
            /// Method ID of get_PreviewKeyUpCommand()
            /// </summary>
            get_PreviewKeyUpCommand = 69,

            /// <summary>
            /// Method ID of get_MouseLeaveCommand()
            /// </summary>
            get_MouseLeaveCommand = 70,

            /// <summary>
            /// Method ID of get_MouseEnterCommand()
            /// </summary>
            get_MouseEnterCommand = 71,

            /// <summary>
            /// Method ID of LoadedExecute()
            /// </summary>
            LoadedExecute = 72,

            /// <summary>
            /// Method ID of ContextMenuOpeningExecute()
            /// </summary>
            ContextMenuOpeningExecute = 73,

            /// <summary>
            /// Method ID of PreviewKeyDownExecute()
            /// </summary>
            PreviewKeyDownExecute = 74,

            /// <summary>
            /// Method ID of PreviewKeyUpExecute()
            /// </summary>
            PreviewKeyUpExecute = 75,

            /// <summary>
            /// Method ID of HandleShiftKey()
            /// </summary>
            HandleShiftKey = 76,

            /// <summary>
            /// Method ID of previewMouseLeftButtonDownExecute()
            /// </summary>
            previewMouseLeftButtonDownExecute = 77,

            /// <summary>
            /// Method ID of SetBomSelection()
            /// </summary>
            SetBomSelection = 78,

            /// <summary>
            /// Method ID of previewMouseLeftButtonUpExecute()
            /// </summary>
            previewMouseLeftButtonUpExecute = 79,

            /// <summary>
            /// Method ID of previewMouseRightButtonUpExecute()
            /// </summary>
            previewMouseRightButtonUpExecute = 80,

            /// <summary>
            /// Method ID of MouseLeaveExecute()
            /// </summary>
            MouseLeaveExecute = 81,

            /// <summary>
            /// Method ID of MouseEnterExecute()
            /// </summary>
            MouseEnterExecute = 82,

            /// <summary>
            /// Method ID of get_PreviewMouseMoveCommand()
            /// </summary>
            get_PreviewMouseMoveCommand = 83,

            /// <summary>
            /// Method ID of previewMouseMoveExecute()
            /// </summary>
            previewMouseMoveExecute = 84,

            /// <summary>
            /// Method ID of ChangeCursorMove()
            /// </summary>
            ChangeCursorMove = 85,

            /// <summary>
            /// Method ID of ChangeEditModeExecute()
            /// </summary>
            ChangeEditModeExecute = 86
        } // Method_ID

        /// <summary>
        /// Black out mode
        /// </summary>
        private LE_BlackOutMode blackOutMode;

        /// <summary>
        /// Constant value for opacity of BOR when selected.
        /// </summary>
        private const double BOR_SELECTED_OPACITY = 0.4;

        /// <summary>
        /// Constant value for opacity of BOR when unselected.
        /// </summary>
        private const double BOR_UNSELECTED_OPACITY = 0.2;

        /// <summary>
        /// Constant value for opacity of BOR border.
        /// </summary>
        private const double BOR_BORDER_OPACITY = 1.0;

        /// <summary>
        /// default margin
        /// </summary>
        private const double DEFAULT_MARGIN = 20.0;

        /// <summary>
        /// Constant value for zoom delta threshold.
        /// </summary>
        private const double ZOOM_DELTA_THRESHOLD = 10.0;

        /// <summary>
        /// Constant value for zoom delta.
        /// </summary>
        private const double ZOOM_DELTA_VALUE = 0.1;

        /// <summary>
        /// Assigned class ID for this class.
        /// </summary>
        private const int CLASS_ID = 11;

        /// <summary>
        /// Flag to detect redundant calls
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// Move adorner
        /// </summary>
        private LE_RubberbandAdorner moveAdorner;

        /// <summary>
        /// Cursor used in editing BOM
        /// </summary>
        private Cursor CustomBlotOut;

        /// <summary>
        /// number of BOM create by text selection
        /// </summary>
        private int textBomNumber = 0;

        /// <summary>
        /// Black out status view model
        /// </summary>
        private LE_BlackOutStatusViewModel m_blackOutStatusViewModel;

        /// <summary>
        /// Work pane canvas
        /// </summary>
        private Canvas workPaneCanvas = null;

        /// <summary>
        /// Context menu for black out mode
        /// </summary>
        private ContextMenu blackOutModeContextMenu = null;

        /// <summary>
        /// Black out framework element
        /// </summary>
        private FrameworkElement blackOutFrameworkElement = null;

        /// <summary>
        /// Parent ScrollViewer where black out mode work pane canvas will be painted.
        /// </summary>
        private ScrollViewer blackoutScrollViewer = null;

        /// <summary>
        /// Black out common status view model
        /// </summary>
        private CDtCommonStatusViewModel commonStatusViewModel;

        /// <summary>
        /// Name of the declaring type used for logging
        /// </summary>
        private readonly string DeclaringTypeString = MethodBase.GetCurrentMethod().DeclaringType.Name;

        #region Black Out

        /// <summary>
        /// Polygon to represent black out mark (transparent)
        /// </summary>
        private Polygon blackOutMark = null;

        /// <summary>
        /// Mouse wheel scroll offset
        /// </summary>
        private Point scrollLocation;

        /// <summary>
        /// Property to Get Start point of black out
        /// </summary>
        private Point scaleStartPoint;

        /// <summary>
        /// Property to Get End point of black out
        /// </summary>
        private Point scaleEndPoint;

        /// <summary>
        /// If on drag started state
        /// </summary>
        private bool isDragging;

        /// <summary>
        /// layer
        /// </summary>
        private System.Windows.Documents.AdornerLayer layer;

        /// <summary>
        /// Index of BOR being hit
        /// </summary>
        private int objectHitIndex;

        /// <summary>
        /// If Mouse left button is down
        /// </summary>
        private bool isMouseLeftDown;

        /// <summary>
        /// if ctrl/shift multiple select
        /// </summary>
        private bool ctrlShiftMulSelectFlag;

        #endregion

        #region Commands

        /// <summary>
        /// Context menu opening command button of Black out
        /// </summary>
        private CDtIntegrateRelayCommand _contextMenuOpeningCommand;

        /// <summary>
        /// Mouse left button down event command button of Black out
        /// </summary>
        private CDtIntegrateRelayCommand _previewMouseLeftButtonDownCommand;

        /// <summary>
        /// Mouse loaded event command button of Black out
        /// </summary>
        private CDtIntegrateRelayCommand m_loadedCommand;

        /// <summary>
        /// Mouse left button up event command button of Black out
        /// </summary>
        private CDtIntegrateRelayCommand _previewMouseLeftButtonUpCommand;

        /// <summary>
        /// Mouse right button up event command button of Black out
        /// </summary>
        private CDtIntegrateRelayCommand _previewMouseRightButtonUpCommand;

        /// <summary>
        /// Preview key down event command button for black out
        /// </summary>
        private CDtIntegrateRelayCommand _previewKeyDownCommand;

        /// <summary>
        /// Preview key up event command button for black out
        /// </summary>
        private CDtIntegrateRelayCommand _previewKeyUpCommand;

        /// <summary>
        /// The mouse leave command
        /// </summary>
        private CDtIntegrateRelayCommand _mouseLeaveCommand;

        /// <summary>
        /// The mouse enter command
        /// </summary>
        private CDtIntegrateRelayCommand _mouseEnterCommand;

        /// <summary>
        /// Preview mouse move event command button for black out
        /// </summary>
        private CDtIntegrateRelayCommand _previewMouseMoveCommand;

        #endregion

        /// <summary>
        /// Get Number of BOM create by selecting text
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public int TextBomNumber
        {
            // Counts groups of marks made from text highlights. MarkAsRedactionTarget stamps each
            // mark of one conversion with the current value and then increments it, and
            // ClearInstances resets it to zero, so marks that share a number are selected and
            // deselected together by SetBomSelection.
            get
            {
                try
                {
                    return textBomNumber;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    // Accessors and methods here share one error pattern: log the exception, then
                    // rethrow it wrapped in LE_Exception with CLASS_ID and the matching Method_ID
                    // value so the failing member can be told apart; the last argument reads
                    // IsOleOpen through CommonViewModel, which needs blackOutMode to be set.
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_TextBomNumber, x, CommonViewModel.WorkPaneManager.IsOleOpen); 
                } // try-catch
            } // get
        } // TextBomNumber
		
        /// <summary>
        /// Gets the manuscript work pane view model.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtManuscriptWorkPaneViewModel ManuscriptWorkPaneVM
        {
            get
            {
                try
                {
                    // Reads through commonStatusViewModel, which the constructor takes from the
                    // editor parameter, so before that assignment this getter fails and the
                    // failure is reported under get_ManuscriptWorkPaneVM.
                    return commonStatusViewModel.ManuscriptWorkPaneViewModel;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_ManuscriptWorkPaneVM, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            }
        }// ManuscriptWorkPaneVM		

        /// <summary>
        /// Gets or Sets BOM path geometry
        /// </summary>
        internal List<PathGeometry> PathBOMGeometry
        {
            get
            {
                try
                {
                    // The geometry list belongs to the status view model rather than to this
                    // class; LoadedExecute replaces it with a new empty list, and
                    // AddSelectionBorderBOM and RemoveSelectionBorderBOM treat its slots as
                    // parallel to the current page's mark indexes.
                    return blackOutMode.BlackOutStatusViewModel.PathBOMGeometry;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_PathBOMGeometry, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // get

            set
            {
                try
                {
                    blackOutMode.BlackOutStatusViewModel.PathBOMGeometry = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_PathBOMGeometry, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // set
        } // PathBOMGeometry

        /// <summary>
        /// Gets or Sets indexes of selected BOM
        /// </summary>
        internal List<int> SelectedBlackOutMarkIdxs
        {
            get
            {
                try
                {
                    // Holds indexes into the current page's mark list, not the marks themselves.
                    // The list object is shared with the status view model, so its SelectAllBOM
                    // and DeselectAllBOM and this class's AddObjectIndex, SetBomSelection and
                    // DeleteSelectedBOM all act on one list.
                    return blackOutMode.BlackOutStatusViewModel.SelectedBlackOutMarkIdxs;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_SelectedBlackOutMarkIdxs, x, CommonViewModel.WorkPaneManager.IsOleOpen); 
                } // try-catch
            } // get

            set
            {
                try
                {
                    blackOutMode.BlackOutStatusViewModel.SelectedBlackOutMarkIdxs = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_SelectedBlackOutMarkIdxs, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // set
        } // SelectedBlackOutMarkIdxs

        /// <summary>
        /// Gets or Sets BOM collection for all pages
        /// </summary>
        internal List<List<LE_BlackOutMark>> BlackOutMarks
        {
            get
            {
                try
                {
                    // The outer list has one inner list per document page, built in LoadedExecute
                    // from PageCount; the handlers index it with CurrentPageIndex, so only the
                    // inner list for the shown page is read or changed at a time.
                    return blackOutMode.BlackOutStatusViewModel.BlackOutMarks;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_BlackOutMarks, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // get

            set
            {
                try
                {
                    blackOutMode.BlackOutStatusViewModel.BlackOutMarks = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_BlackOutMarks, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // set
        } // BlackOutMarks
		
        /// <summary>
        /// Gets the black out status view model.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public LE_BlackOutStatusViewModel BlackOutStatusViewModel
        {
            get
            {
                try
                {
                    // Returns the reference cached by the constructor, whereas PathBOMGeometry,
                    // SelectedBlackOutMarkIdxs, BlackOutMarks and WorkPaneManager go through
                    // blackOutMode.BlackOutStatusViewModel on each read.
                    return m_blackOutStatusViewModel;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_BlackOutStatusViewModel, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // get
        } // BlackOutStatusViewModel

        /// <summary>
        /// Gets the work pane manager.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public LE_WorkpaneManager WorkPaneManager
        {
            get
            {
                try
                {
                    // The work pane manager carries the state shared with other editor parts that
                    // this class uses: the ScaleOle zoom transform, RectPath with its
                    // RectGeometryGroup, HighlightPath, HighlightPointLists and the ObjPosition
                    // drag offset.
                    return blackOutMode.BlackOutStatusViewModel.WorkPaneManager;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_WorkPaneManager, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // get
        } // WorkPaneManager

        /// <summary>
        /// Gets the common view model.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public LE_CommonViewModel CommonViewModel
        {
            get
            {
                try
                {
                    return blackOutMode.CommonViewModel;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    // Because CommonViewModel is the property that failed, this catch passes a
                    // literal false for the OLE flag instead of reading IsOleOpen through
                    // CommonViewModel again.
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CommonViewModel, x, false);
                } // try-catch
            } // get
        } // CommonViewModel

        /// <summary>
        /// Gets or sets the work pane canvas.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Canvas WorkPaneCanvas
        {
            get
            {
                try
                {
                    // The canvas receives every mark polygon, the rubber-band polygon, RectPath
                    // and HighlightPath as children; the page-change and zoom handlers clear all
                    // of its children before redrawing.
                    return workPaneCanvas;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_WorkPaneCanvas, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // get

            set
            {
                try
                {
                    workPaneCanvas = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_WorkPaneCanvas, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // set
        } // WorkPaneCanvas

        /// <summary>
        /// Gets or sets the black out mode context menu.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public ContextMenu BlackOutModeContextMenu
        {
            get
            {
                try
                {
                    // LoadedExecute binds this menu's DataContext to the status view model; the
                    // right-button-up handler and the Apps key in PreviewKeyUpExecute set its
                    // placement and open it.
                    return blackOutModeContextMenu;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_BlackOutModeContextMenu, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // get

            set
            {
                try
                {
                    blackOutModeContextMenu = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_BlackOutModeContextMenu, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // set
        } // BlackOutModeContextMenu

        /// <summary>
        /// Gets or sets the black out framework element.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public FrameworkElement BlackOutFrameworkElement
        {
            get
            {
                try
                {
                    // LoadedExecute resets this element's margin to zero when the pane loads.
                    return blackOutFrameworkElement;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_BlackOutFrameworkElement, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // get

            set
            {
                try
                {
                    blackOutFrameworkElement = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_BlackOutFrameworkElement, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // set
        } // BlackOutFrameworkElement

        /// <summary>
        /// Gets or Sets blackout scroll viewer.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public ScrollViewer BlackoutScrollViewer
        {
            get
            {
                try
                {
                    // Set in LoadedExecute from the Loaded parameter and again on every mouse move
                    // from the command parameter; Layer looks up its adorner layer from it,
                    // ContextMenu placement may target it, and ClearInstances sets it back to
                    // null.
                    return blackoutScrollViewer;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_BlackoutScrollViewer, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // get

            set
            {
                try
                {
                    blackoutScrollViewer = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_BlackoutScrollViewer, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // set
        } // BlackoutScrollViewer
		
        /// <summary>
        /// Gets or sets the common status view model.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtCommonStatusViewModel CommonStatusViewModel
        {
            get
            {
                try
                {
                    // Supplies ManuscriptWorkPaneVM, DocumentViewModel, Zoom and the focused pane
                    // to the rest of the class, and is passed to each relay command when it is
                    // created.
                    return commonStatusViewModel;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CommonStatusViewModel, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // get

            set
            {
                try
                {
                    commonStatusViewModel = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_CommonStatusViewModel, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
                finally
                {
                    // Raised in the finally block, so bindings are told of the change even when
                    // the assignment path threw.
                    NotifyPropertyChanged("CommonStatusViewModel");
                } // try-catch-finally
            } // set
        } // CommonStatusViewModel

        /// <summary>
        /// Gets a value of black out polygon to display white box.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Polygon BlackOutMark
        {
            get
            {
                try
                {
                    // The dashed rubber-band polygon shown while dragging out a new mark.
                    // RenderBlackOutArea creates it on first use and reuses it on later moves; the
                    // left-button-up handler removes it from the canvas and sets it to null.
                    return blackOutMark;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_BlackOutMark, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // get

            set
            {
                try
                {
                    blackOutMark = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_BlackOutMark, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // set
        } // BlackOutMark

        /// <summary>
        /// Gets or sets a start point of black out.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Point ScaleStartPoint
        {
            get
            {
                try
                {
                    // Full-scale page coordinates of the press, taken from
                    // GetFullScaleMousePositionToPage; the left-button-down handler writes the
                    // backing field directly, and the drag threshold, drag offset and new mark
                    // rectangle are all measured from it.
                    return scaleStartPoint;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_ScaleStartPoint, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // get

            set
            {
                try
                {
                    scaleStartPoint = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_ScaleStartPoint, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // set
        } // ScaleStartPoint

        /// <summary>
        /// Gets or sets a end point of black out.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Point ScaleEndPoint
        {
            get
            {
                try
                {
                    // Full-scale page coordinates of the latest pointer position, updated by mouse
                    // move, enter and leave; compared with ScaleStartPoint to get the drag size
                    // and offset.
                    return scaleEndPoint;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_ScaleEndPoint, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // get

            set
            {
                try
                {
                    scaleEndPoint = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_ScaleEndPoint, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // set
        } // ScaleEndPoint

        /// <summary>
        /// Gets or Sets drag move instance state
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool IsDragging
        {
            get
            {
                try
                {
                    // Becomes true once the pointer has moved past the system drag distance with
                    // the left button held, and the left-button-up finally block sets it back to
                    // false; while true, key down events are swallowed and Ctrl/Shift release
                    // toggling is skipped.
                    return isDragging;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsDragging, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // get

            set
            {
                try
                {
                    isDragging = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsDragging, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // set
        } // IsDragging

        /// <summary>
        /// Gets the layer.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public AdornerLayer Layer
        {
            get
            {
                try
                {
                    // The adorner layer is looked up only once and then cached; if GetAdornerLayer
                    // finds none, the field stays null and the lookup is tried again on the next
                    // access.
                    if (layer == null)
                    {
                        layer = AdornerLayer.GetAdornerLayer(BlackoutScrollViewer);
                    } // if 

                    return layer;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_Layer, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // get
        } // Layer

        /// <summary>
        /// Gets or Sets the Index of BOM being hit
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public int ObjectHitIndex
        {
            get
            {
                try
                {
                    // Index of the mark under the pointer on the current page, with -1 meaning
                    // none. CheckHitBlackoutMarks writes the backing field only on a hit, so
                    // callers set it to -1 before hit testing.
                    return objectHitIndex;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_ObjectHitIndex, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // get

            set
            {
                try
                {
                    objectHitIndex = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_ObjectHitIndex, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // set
        } // ObjectHitIndex

        /// <summary>
        /// Gets or Sets whether the Left mouse button is down
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool IsMouseLeftDown
        {
            get
            {
                try
                {
                    // Set true only by a left press on the page outside the scroll bar, and false
                    // by the matching release; the release handler returns early when it is false,
                    // and the move handler drags only while it is true.
                    return isMouseLeftDown;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsMouseLeftDown, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // get

            set
            {
                try
                {
                    isMouseLeftDown = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsMouseLeftDown, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // set
        } // IsMouseLeftDown
		
        /// <summary>
        /// Gets or sets if ctrl/shift multiple select.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool CtrlShiftMulSelectFlag
        {
            get
            {
                try
                {
                    // True when the Ctrl or Shift press has just added the hit mark to the
                    // selection, so that the matching release does not immediately deselect it
                    // again.
                    return ctrlShiftMulSelectFlag;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CtrlShiftMulSelectFlag, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // get

            set
            {
                try
                {
                    ctrlShiftMulSelectFlag = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_CtrlShiftMulSelectFlag, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                } // try-catch
            } // set
        } // CtrlShiftMulSelectFlag

        /// <summary>
        /// Initializes a new instance of the <see cref="LE_BlackOutWorkPaneViewModel"/> class.
        /// </summary>
        /// <param name="blackOutMode">The black out mode.</param>
        /// <param name="workPaneCanvas">The work pane canvas.</param>
        /// <param name="blackOutModeContextMenu">The black out mode context menu.</param>
        /// <param name="blackoutFrameworkElement">The black out framework element.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal LE_BlackOutWorkPaneViewModel(LE_BlackOutMode blackOutMode, Canvas workPaneCanvas, ContextMenu blackOutModeContextMenu, FrameworkElement blackoutFrameworkElement)
        {
            // Failures here are logged and handed to HandleException instead of being rethrown
            // from this method, including the ArgumentNullException thrown for a null argument.
            try
            {
                // Each of the four arguments is required; a null one throws ArgumentNullException,
                // which the general catch below wraps.
                if (blackOutMode == null)
                {
                    throw new ArgumentNullException("blackOutMode");
                } // if

                if (workPaneCanvas == null)
                {
                    throw new ArgumentNullException("workPaneCanvas");
                } // if

                if (blackOutModeContextMenu == null)
                {
                    throw new ArgumentNullException("blackOutModeContextMenu");
                } // if

                if (blackoutFrameworkElement == null)
                {
                    throw new ArgumentNullException("blackoutFrameworkElement");
                } // if

                // blackOutMode has to be stored first because CommonViewModel, WorkPaneManager and
                // the mark list properties read through it.
                this.blackOutMode = blackOutMode;
                m_blackOutStatusViewModel = blackOutMode.BlackOutStatusViewModel;
                // Going through the property raises the CommonStatusViewModel change notification
                // for bindings.
                CommonStatusViewModel = blackOutMode.EditorParameter.CommonStatusViewModel;
                WorkPaneCanvas = workPaneCanvas;
                BlackOutModeContextMenu = blackOutModeContextMenu;
                BlackOutFrameworkElement = blackoutFrameworkElement;

                // Assign Bomrect unselected state brushes
                blackOutMode.BlackOutStatusViewModel.BomRectFillBrush = (SolidColorBrush)CommonViewModel._Resources["BlackOutMarksFillBrush"];
                // These brushes become the shared unselected fill and border that
                // ApplyNonSelectedBlackOutSettings assigns to marks.
                blackOutMode.BlackOutStatusViewModel.BomRectStrokeBrush = (SolidColorBrush)CommonViewModel._Resources["BlackOutMarksBorderBrush"];

                // Subscribing lets the handler below react to CurrentPageIndex and Zoom changes by
                // redrawing the current page's marks.
                m_blackOutStatusViewModel.PropertyChanged += blackOutStatusViewModelPropertyChanged;
                // This cursor is shown while a new mark is being dragged out over the page image.
                CustomBlotOut = CDtBitmapUriSources.CROSS_SHAPE_CURSOR;                
                // Sets the edit area to the same range, -4536 to 4536, on both axes; the zoom
                // handler later calls UpdateEditAreaBounds.
                CommonViewModel.EditAreaTop = -4536;
                CommonViewModel.EditAreaBottom = 4536;
                CommonViewModel.EditAreaLeft = -4536;
                CommonViewModel.EditAreaRight = 4536;
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                // The null check on this.blackOutMode short-circuits the IsOleOpen read: when
                // blackOutMode is null, the ArgumentNullException is thrown before the field is
                // assigned, so reading CommonViewModel here would fail a second time.
                LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.LE_BlackOutWorkPaneViewModel, x, null != this.blackOutMode && CommonViewModel.WorkPaneManager.IsOleOpen);
                e.HandleException();
            } // try-catch
        } // LE_BlackOutWorkPaneViewModel

        /// <summary>
        /// Overridables the property changed
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void blackOutStatusViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
	            // A page change keeps the marks of every page but reallocates the per-view lists
	            // and redraws the marks of the newly shown page.
	            if (e.PropertyName == "CurrentPageIndex")
	            {
	                // Passing null runs only the list reset part of LoadedExecute: PathBOMGeometry
	                // and the selection are replaced with empty lists, BlackOutMarks stays because
	                // it is already set, and the one-time pane setup is skipped.
	                LoadedExecute(null);
	                // Removes the previous page's polygons, RectPath and highlight before the new
	                // page's marks are drawn.
	                WorkPaneCanvas.Children.Clear();                
	                // Focus is moved back to the work pane only when that pane already had it.
	                if (CommonStatusViewModel.CurrentFocusedPane == DtPane.WorkPane)
	                {
	                    CDtUIUtility.SetFocusPane(DtPane.WorkPane);
	                } // if
	                
	                // Search matches belong to the page that was shown, so they are cleared before
	                // redrawing.
	                CommonViewModel.ClearSearchMatches();
	                // Rebuilds every mark of the new page from its bounds; with the selection list
	                // just emptied, they all come out unselected.
	                UpdateSelectionRectangleOnZoomBOM();
	                m_blackOutStatusViewModel.HasSelectedObject = false;
                    m_blackOutStatusViewModel.HasBOM = false;
	                // HasBOM starts false and becomes true only if the newly shown page has at
	                // least one mark.
	                if (BlackOutMarks != null)
	                {
                        if (BlackOutMarks[CommonStatusViewModel.DocumentViewModel.CurrentPageIndex].Count > 0)
	                    {
	                        m_blackOutStatusViewModel.HasBOM = true;
	                    } // if
	                } // if
	
	                // Drops the hit index from the previous page so it is not used against the new
	                // page's list.
	                ObjectHitIndex = -1;
	            }
	            else if (e.PropertyName == "Zoom")
	            {
	                // On zoom, the canvas is cleared and ScaleOle is set to the new zoom before
	                // the redraw, because every polygon is built by multiplying page bounds by
	                // ScaleOle.
	                WorkPaneCanvas.Children.Clear();
	                WorkPaneManager.ScaleOle.ScaleY = CommonStatusViewModel.Zoom;
	                WorkPaneManager.ScaleOle.ScaleX = CommonStatusViewModel.Zoom;
	                // Recreates each mark polygon at the new scale and puts it back on the cleared
	                // canvas.
	                UpdateSelectionRectangleOnZoomBOM();
	                // RectPath goes back on the canvas only when it holds geometry and is not
	                // already a child, since Clear removed it.
	                if (WorkPaneManager.RectPath != null && WorkPaneManager.RectPath.Data != null && !WorkPaneCanvas.Children.Contains(WorkPaneManager.RectPath))
	                {
	                    WorkPaneCanvas.Children.Add(WorkPaneManager.RectPath);
	                } // if
	                
	                // HighlightPath is re-added whenever it exists.
	                if (WorkPaneManager.HighlightPath != null)
	                {
	                    WorkPaneCanvas.Children.Add(WorkPaneManager.HighlightPath);
	                } // if
	                
	                // Lets the common view model recompute the edit area after the zoom change.
	                CommonViewModel.UpdateEditAreaBounds();
	                // If a mark drag is in progress, rescales the move adorner's offset to the new
	                // zoom; with no adorner this call changes nothing.
	                DragMoved();
	            } // if
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                x.HandleException();
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.blackOutStatusViewModelPropertyChanged, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                le.HandleException();
            } // try-catch
        } // blackOutStatusViewModelPropertyChanged

        /// <summary>
        /// Dispose class
        /// </summary>
        public void Dispose()
        {
            // Releases the lists through Dispose(true) and then asks the runtime to skip
            // finalization.
            Dispose( true );

            // https://msdn.microsoft.com/en-us/library/system.gc.suppressfinalize(v=vs.110).aspx
            // Takes this object off the finalization queue and prevents
            // finalization code for this object from executing a second time.
            GC.SuppressFinalize(this);
        } // Dispose

        #region Black Out Mode - Interactions with LE_BlackOutMode

        /// <summary>
        /// Deletes the BOMs of all the selected BOM objects.
        /// </summary>
        public void DeleteSelectedBOM()
        {
            try
            {
                // Deletion order matters: indexes are sorted and walked from the largest down,
                // because removing a mark shifts later marks down by one.
                LE_Defines.LogFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name);

                // Sorts the shared selection list in place. Example: selection {4, 1} becomes {1,
                // 4}, mark 4 is removed first, and index 1 still names the same mark when its turn
                // comes.
                SelectedBlackOutMarkIdxs.Sort();
                int docPageIndex = CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;

                for (int idx = SelectedBlackOutMarkIdxs.Count - 1; idx >= 0; --idx)
                {
                    // The polygon leaves the canvas before its mark leaves the list, while the
                    // index still points at it.
                    WorkPaneCanvas.Children.Remove(BlackOutMarks[docPageIndex][SelectedBlackOutMarkIdxs[idx]].Instance);
                    // Removes the selection geometry for this index before the index becomes
                    // stale.
                    UpdateSelectionBorderBOM(SelectedBlackOutMarkIdxs[idx], false);
                    // Removes the mark object itself from the current page's list.
                    BlackOutMarks[docPageIndex].Remove(BlackOutMarks[docPageIndex][SelectedBlackOutMarkIdxs[idx]]);
                } // for

                // With the marks gone, the selection is emptied and the selected state is cleared.
                SelectedBlackOutMarkIdxs.Clear();
                m_blackOutStatusViewModel.HasSelectedObject = false;
                // Lets the status view model re-evaluate its apply setting after the deletion.
                m_blackOutStatusViewModel.SetEnableApply();
                // HasBOM reflects whether the current page still has any marks after the deletion.
                if (BlackOutMarks[docPageIndex].Count > 0)
                {
                    m_blackOutStatusViewModel.HasBOM = true;
                }
                else
                {
                    m_blackOutStatusViewModel.HasBOM = false;
                } // if-else

                // No mark is under the pointer after a deletion, so the hit index is reset.
                ObjectHitIndex = -1;
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.DeleteSelectedBOM, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                LE_Defines.LogFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name);
            } // try-catch-finally
        } // DeleteSelectedBOM

        /// <summary>
        /// Marks as redaction target.
        /// </summary>
        public void MarkAsRedactionTarget()
        {
            try
            {
                LE_Defines.LogFunctionStart(DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Highlight quads are in page coordinates, so each corner is multiplied by this
                // transform to place the new polygons on the canvas.
                ScaleTransform scaleTransform = WorkPaneManager.ScaleOle;
                int docPageIndex = CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;

                // Converts only when the highlight path is on the canvas and holds geometry;
                // otherwise the method just clears the point lists below.
                if (WorkPaneCanvas.Children.Contains(WorkPaneManager.HighlightPath) && WorkPaneManager.HighlightPath.Data != null)
                {
                    WorkPaneCanvas.Children.Remove(WorkPaneManager.HighlightPath);
                    // Clears the current selection so that only the marks created from the
                    // highlights end up selected.
                    BlackOutStatusViewModel.DeselectAllBOM();

                    // With no quads, the highlight path is still removed but no marks or group
                    // number are used.
                    if (WorkPaneManager.HighlightPointLists.Count > 0)
                    {
                        // Loop through with all matched results for search or highlight and search term is used.
                        foreach (PdfQuad item in WorkPaneManager.HighlightPointLists)
                        {
                            // Each matched quad becomes its own polygon with a solid one-unit
                            // stroke, unlike the dashed rubber band.
                            Polygon polyGram = new Polygon();
                            polyGram.BeginInit();
                            polyGram.Stroke = (SolidColorBrush)Application.Current.TryFindResource("StrokeColor");
                            polyGram.StrokeDashArray = null;
                            polyGram.StrokeThickness = 1;
                            polyGram.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            polyGram.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                            polyGram.Points.Clear();
                            // Example: a corner at page point (100, 50) with zoom 1.5 lands on the
                            // canvas at (150, 75).
                            polyGram.Points.Add(new Point(item.TopLeft.X * scaleTransform.ScaleX, item.TopLeft.Y * scaleTransform.ScaleY));
                            polyGram.Points.Add(new Point(item.TopRight.X * scaleTransform.ScaleX, item.TopRight.Y * scaleTransform.ScaleY));
                            polyGram.Points.Add(new Point(item.BottomRight.X * scaleTransform.ScaleX, item.BottomRight.Y * scaleTransform.ScaleY));
                            polyGram.Points.Add(new Point(item.BottomLeft.X * scaleTransform.ScaleX, item.BottomLeft.Y * scaleTransform.ScaleY));
                            polyGram.EndInit();

                            // true marks the mark as lying over text, and the current
                            // TextBomNumber ties all marks of this call into one group for
                            // selection.
                            BlackOutMarks[docPageIndex].Add(new LE_BlackOutMark(item, polyGram, true, TextBomNumber));
                            // The new mark is last in the page list, so its index is Count - 1; it
                            // is added to the selection and drawn selected.
                            objectHitIndex = BlackOutMarks[docPageIndex].Count - 1;
                            AddObjectIndex(objectHitIndex);
                            // Adds the mark's selection styling and places its polygon on the
                            // canvas.
                            UpdateSelectionBorderBOM(objectHitIndex, true);
                            polyGram = null;
                        } // foreach     

                        // Incremented once per call, not once per quad. Example: three highlighted
                        // quads all get number 0, and the next conversion uses 1.
                        textBomNumber++;
                    } // if
                } // if   

                // The quads are cleared on every path, so the same highlights are not converted
                // twice.
                WorkPaneManager.HighlightPointLists.Clear();
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.MarkAsRedactionTarget, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                LE_Defines.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            } // try-catch-finally
        } // MarkAsRedactionTarget

        /// <summary>
        /// Applies Black Out mark view model properties.
        /// </summary>
        /// <param name="isAddingSelectionBorder">if set to <c>true</c> [is adding selection border].</param>
        /// <param name="objIdx">Index of the object.</param>
        private void SetRectPathPropertiesBOM(bool isAddingSelectionBorder, int objIdx)
        {
            try
            {
                // A negative index means no mark, so nothing is restyled.
                if (objIdx < 0)
                {
                    return;
                } // if
                
                // The mark is looked up in the current page's list.
                int docPageIndex = CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;

                // Rebinds RectPath to the geometry group inside BeginInit/EndInit so its added or
                // removed rectangles show up in one update.
                if (WorkPaneManager.RectPath != null)
                {
                    WorkPaneManager.RectPath.BeginInit();
                    WorkPaneManager.RectPath.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    WorkPaneManager.RectPath.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    // Nonzero fill makes overlapping selected rectangles fill as one area.
                    WorkPaneManager.RectGeometryGroup.FillRule = FillRule.Nonzero;
                    WorkPaneManager.RectPath.Data = WorkPaneManager.RectGeometryGroup;
                    WorkPaneManager.RectPath.EndInit();
                } // if
                
                // Then restyles the mark's own polygon as selected or unselected.
                if (isAddingSelectionBorder)
                {
                    ApplySelectedBlackOutSettings(BlackOutMarks[docPageIndex][objIdx].Instance);
                }
                else
                {
                    ApplyNonSelectedBlackOutSettings(BlackOutMarks[docPageIndex][objIdx].Instance);
                } // if-else
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.SetRectPathPropertiesBOM, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            } // try-catch-finally
        } // SetRectPathPropertiesBOM

        /// <summary>
        /// Scales a given element's bounds by the current scale.
        /// </summary>
        /// <param name="bound">The bounds of the element.</param>
        /// <returns>PdfQuad object containing the element's bounds scaled based on current zoom.</returns>
        private PdfQuad ElemBoundsToScaleGrid(PdfQuad bound)
        {
            // Multiplies each corner of the page quad by the current ScaleOle factors to get
            // canvas coordinates; a null quad yields an empty PdfQuad.
            PdfQuad scaledPoints = null;

            try
            {
                scaledPoints = new PdfQuad();

                // Only a non-null quad is scaled; otherwise the empty PdfQuad created above is
                // returned.
                if (bound != null)
                {
                    Point point;
                    ScaleTransform scaleXY = WorkPaneManager.ScaleOle;

                    // Update Point
                    point = new Point(bound.TopLeft.X, bound.TopLeft.Y);
                    // Example: corner (10, 20) at scale 2 becomes (20, 40); X and Y use their own
                    // scale factors.
                    Point updTopLeft = new Point(point.X * scaleXY.ScaleX, point.Y * scaleXY.ScaleY);
                    point = new Point(bound.TopRight.X, bound.TopRight.Y);
                    Point updTopRight = new Point(point.X * scaleXY.ScaleX, point.Y * scaleXY.ScaleY);
                    point = new Point(bound.BottomLeft.X, bound.BottomLeft.Y);
                    Point updBtmLeft = new Point(point.X * scaleXY.ScaleX, point.Y * scaleXY.ScaleY);
                    point = new Point(bound.BottomRight.X, bound.BottomRight.Y);
                    Point updBtmRight = new Point(point.X * scaleXY.ScaleX, point.Y * scaleXY.ScaleY);

                    // The constructor takes corners in the order top-left, top-right, bottom-left,
                    // bottom-right, as in CreateBlackOutMark and MoveBORMarks.
                    scaledPoints = new PdfQuad(updTopLeft, updTopRight, updBtmLeft, updBtmRight);
                } // if

                return scaledPoints;
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.ElemBoundsToScaleGrid, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            } // try-catch-finally
        } // ElemBoundsToScaleGrid

        /// <summary>
        /// Adds the selection border of BOM
        /// </summary>
        /// <param name="objIdx">Index of object</param>
        private void AddSelectionBorderBOM(int objIdx)
        {
            try
            {
                if (objIdx < 0)
                {
                    return;
                } // if
                
                // Builds a closed rectangle geometry for the mark from its scaled bounds and
                // registers it in the selection group and in PathBOMGeometry.
                PathGeometry myRectangle = new PathGeometry();
                int docPageIndex = CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
                PdfQuad scaledPoints = ElemBoundsToScaleGrid(BlackOutMarks[docPageIndex][objIdx].Bounds);
                Point rectTL = new Point(scaledPoints.TopLeft.X, scaledPoints.TopLeft.Y);
                Point rectTR = new Point(scaledPoints.TopRight.X, scaledPoints.TopRight.Y);
                Point rectBR = new Point(scaledPoints.BottomRight.X, scaledPoints.BottomRight.Y);
                Point rectBL = new Point(scaledPoints.BottomLeft.X, scaledPoints.BottomLeft.Y);

                // The figure runs top-left, top-right, bottom-right, bottom-left and back to
                // top-left.
                PathFigure pathFigureRectangle = new PathFigure
                {
                    StartPoint = rectTL
                };
                pathFigureRectangle.Segments.Add(new LineSegment(rectTR, true));
                pathFigureRectangle.Segments.Add(new LineSegment(rectBR, true));                
                pathFigureRectangle.Segments.Add(new LineSegment(rectBL, true));
                pathFigureRectangle.Segments.Add(new LineSegment(rectTL, true));
                myRectangle.Figures.Add(pathFigureRectangle);
                // Freezing makes the geometry read-only before it is stored and shared.
                myRectangle.Freeze();
                // Keeps PathBOMGeometry indexed like the marks: an existing slot is overwritten,
                // otherwise the rectangle is appended. Example: with two slots, index 1 is
                // replaced, index 2 is appended.
                if (objIdx < PathBOMGeometry.Count)
                {
                    PathBOMGeometry[objIdx] = myRectangle;
                }
                else
                {
                    PathBOMGeometry.Add(myRectangle);
                } // if-else

                // The group is created on first use.
                if (WorkPaneManager.RectGeometryGroup == null)
                {
                    WorkPaneManager.RectGeometryGroup = new GeometryGroup();
                } // if

                if (!WorkPaneManager.RectGeometryGroup.Children.Contains(myRectangle))
                {
                    // Marks over text are left out of the group, so RectPath and the move adorner
                    // built from it cover only non-text marks.
                    if (!BlackOutMarks[docPageIndex][objIdx].IsOverText)
                    {
                        WorkPaneManager.RectGeometryGroup.Children.Add(myRectangle);
                    } // if
                } // if

                // Removing and then re-adding the polygon keeps it on the canvas exactly once and
                // places it last among the children.
                WorkPaneCanvas.Children.Remove(BlackOutMarks[docPageIndex][objIdx].Instance);
                SetRectPathPropertiesBOM(true, objIdx);
                WorkPaneCanvas.Children.Add(BlackOutMarks[docPageIndex][objIdx].Instance);
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.AddSelectionBorderBOM, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            } // try-catch-finally
        } // AddSelectionBorderBOM

        /// <summary>
        /// Removes the selection border of BOM
        /// </summary>
        /// <param name="objIdx">Index of object</param>
        private void RemoveSelectionBorderBOM(int objIdx)
        {
            try
            {
                if (objIdx < 0)
                {
                    return;
                } // if

                if (WorkPaneManager.RectGeometryGroup != null && PathBOMGeometry != null)
                {
                    // Takes this mark's rectangle out of the selection group and clears its slot,
                    // keeping the slot so later indexes stay aligned.
                    WorkPaneManager.RectGeometryGroup.Children.Remove(PathBOMGeometry[objIdx]);
                    // The emptied slot is filled again by AddSelectionBorderBOM when this mark is
                    // selected later.
                    PathBOMGeometry[objIdx] = null;
                    // Restyles the mark's polygon as unselected; the polygon stays on the canvas.
                    SetRectPathPropertiesBOM(false, objIdx);
                } // if
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.RemoveSelectionBorderBOM, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            } // try-catch-finally
        } // RemoveSelectionBorderBOM

        /// <summary>
        /// Update BOM on zoom change
        /// </summary>
        private void UpdateBlackOutMarkOnZoom()
        {
            try
            {
                // Rebuilds every mark polygon of the current page from its page bounds at the
                // current scale.
                int docPageIndex = CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
                bool isSelectedFlag = false;

                // Data for selection rectangle
                for (int index = 0; index < BlackOutMarks[docPageIndex].Count; ++index)
                {
                    // Bounds stay in page coordinates; only the drawn polygon is scaled.
                    PdfQuad points = ElemBoundsToScaleGrid(BlackOutMarks[docPageIndex][index].Bounds);
                    // The new polygon replaces the old Instance; it starts with unselected styling
                    // because the flag is false.
                    BlackOutMarks[docPageIndex][index].Instance = UpdateBOM(points, isSelectedFlag);
                    // The select pass is what adds each new polygon to the canvas, through
                    // AddSelectionBorderBOM.
                    UpdateSelectionBorderBOM(index, true);
                    // Marks not in the selection are then deselected, which restyles them and
                    // drops their rectangle while leaving the polygon on the canvas.
                    if (!SelectedBlackOutMarkIdxs.Contains(index))
                    {
                        UpdateSelectionBorderBOM(index, false);
                    } // if
                } // for
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.UpdateBlackOutMarkOnZoom, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            } // try-catch-finally
        } // UpdateBlackOutMarkOnZoom

        /// <summary>
        /// Update Selection rectangle on zoom change
        /// </summary>
        private void UpdateSelectionRectangleOnZoomBOM()
        {
            try
            {
                // Prepares the common geometry group before the marks add their rectangles to it.
                CommonViewModel.PrepareGeometryGroup();

                // Marks exist only after LoadedExecute has allocated them.
                if (BlackOutMarks != null)
                {
                    UpdateBlackOutMarkOnZoom();
                } // if

                // Selection rectangle on zoom change for search text
                if (CommonViewModel.WorkPaneManager.HighlightPointLists.Count > 0)
                {
                    // The current search highlight is redrawn by removing and re-adding it for the
                    // same match index, so it picks up the new scale.
                    CommonViewModel.RemoveSearchTextHighlight(CommonViewModel.MatchIndex);
                    CommonViewModel.AddSearchTextHighlight(CommonViewModel.MatchIndex);
                } // if
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.UpdateSelectionRectangleOnZoomBOM, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            } // try-catch-finally
        } // UpdateSelectionRectangleOnZoomBOM

        /// <summary>
        /// Updates the selection border of BOM
        /// </summary>
        /// <param name="objIdx">Index of object</param>
        /// <param name="isSelectedFlag">The isSelectedFlag</param>
        internal void UpdateSelectionBorderBOM(int objIdx, bool isSelectedFlag)
        {
            try
            {
                // Indexes outside the current page's list are ignored. Example: with three marks,
                // 0 to 2 are handled and 3 returns at once.
                if (objIdx < 0 || objIdx > BlackOutMarks[CommonStatusViewModel.DocumentViewModel.CurrentPageIndex].Count - 1)
                {
                    return;
                } // if

                // Selecting adds the rectangle and re-adds the polygon; deselecting removes the
                // rectangle and restyles the polygon.
                if (isSelectedFlag)
                {
                    AddSelectionBorderBOM(objIdx);
                }
                else
                {
                    RemoveSelectionBorderBOM(objIdx);
                } // if-else

                // HasSelectedObject follows the selection count, and HasBOM becomes true because a
                // valid index proves the page has a mark.
                m_blackOutStatusViewModel.HasSelectedObject = (SelectedBlackOutMarkIdxs.Count > 0) ? true : false;
                m_blackOutStatusViewModel.HasBOM = true;
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.UpdateSelectionBorderBOM, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            } // try-catch-finally
        } // UpdateSelectionBorderBOM

        /// <summary>
        /// Renders the black out mark.
        /// </summary>
        private void RenderBlackOutArea()
        {
            try
            {
                // The single dash value 2 gives the rubber band a dashed outline so it stands
                // apart from placed marks.
                List<double> points = new List<double>();
                ScaleTransform scaleTransform = WorkPaneManager.ScaleOle;
                points.Add(2);

                // The rubber-band polygon is created once and reused on each mouse move.
                if (blackOutMark == null)
                {
                    blackOutMark = new Polygon();
                } // if
                
                blackOutMark.BeginInit();
                blackOutMark.Stroke = (SolidColorBrush)Application.Current.TryFindResource("StrokeColor");
                blackOutMark.StrokeThickness = 1;
                blackOutMark.StrokeDashArray = new DoubleCollection(points);
                blackOutMark.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                blackOutMark.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                blackOutMark.Points.Clear();
                // Corners go start, (start X, end Y), end, (end X, start Y), each scaled. Example:
                // start (10, 10), end (30, 20) at zoom 2 gives (20, 20), (20, 40), (60, 40), (60,
                // 20), in any drag direction.
                blackOutMark.Points.Add(new Point(ScaleStartPoint.X * scaleTransform.ScaleX, ScaleStartPoint.Y * scaleTransform.ScaleY));
                blackOutMark.Points.Add(new Point(ScaleStartPoint.X * scaleTransform.ScaleX, ScaleEndPoint.Y * scaleTransform.ScaleY));
                blackOutMark.Points.Add(new Point(ScaleEndPoint.X * scaleTransform.ScaleX, ScaleEndPoint.Y * scaleTransform.ScaleY));
                blackOutMark.Points.Add(new Point(ScaleEndPoint.X * scaleTransform.ScaleX, ScaleStartPoint.Y * scaleTransform.ScaleY));
                blackOutMark.EndInit();
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.RenderBlackOutArea, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            } // try-catch-finally
        } // RenderBlackOutArea

        /// <summary>
        /// Adds the index of the object.
        /// </summary>
        /// <param name="objIdx">Index of the object.</param>
        internal void AddObjectIndex(int objIdx)
        {
            try
            {
                // Negative indexes are ignored.
                if (objIdx < 0)
                {
                    return;
                } // if

                int docPageIndex = CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;

                // Indexes past the end of the current page's list are ignored too.
                if (objIdx >= BlackOutMarks[docPageIndex].Count)
                {
                    return;
                } // if

                // Duplicates are not added, so each index appears at most once; the method only
                // edits the list, and callers redraw through UpdateSelectionBorderBOM.
                if (SelectedBlackOutMarkIdxs.Contains(objIdx))
                {
                    return;
                } // if

                if (SelectedBlackOutMarkIdxs != null && !SelectedBlackOutMarkIdxs.Contains(objIdx))
                {
                    SelectedBlackOutMarkIdxs.Add(objIdx);
                } // if
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.AddObjectIndex, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            } // try-catch-finally
        } // AddObjectIndex

        /// <summary>
        /// Gives selected effect to BOM
        /// </summary>
        /// <param name="blackOutMark">BOM of selected object</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "blackOutMark")]
        private void ApplySelectedBlackOutSettings(Shape blackOutMark)
        {
            try
            {
                // Resource brushes are cloned so that setting opacity below changes only this
                // mark, not the shared resource.
                blackOutMark.Fill = ((SolidColorBrush)Application.Current.TryFindResource("SelectedBlackOutMarksFillBrush")).Clone();
                // Selected marks get fill opacity 0.4 and a fully opaque border.
                blackOutMark.Fill.Opacity = BOR_SELECTED_OPACITY;
                blackOutMark.Stroke = ((SolidColorBrush)Application.Current.TryFindResource("SelectedBlackOutMarksBorderBrush")).Clone();
                blackOutMark.Stroke.Opacity = BOR_BORDER_OPACITY;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.ApplySelectedBlackOutSettings, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            } // try-catch
        } // ApplySelectedBlackOutSettings

        /// <summary>
        /// Gives unselected effect to BOM
        /// </summary>
        /// <param name="blackOutMark">BOM of unselected object</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "blackOutMark")]
        private void ApplyNonSelectedBlackOutSettings(Shape blackOutMark)
        {
            try
            {
                // Assigns the status view model's brushes without cloning, so every unselected
                // mark shares one fill and one border brush, with fill opacity 0.2 and border
                // opacity 1.0.
                blackOutMark.Fill = (SolidColorBrush)m_blackOutStatusViewModel.BomRectFillBrush;
                blackOutMark.Fill.Opacity = BOR_UNSELECTED_OPACITY;
                blackOutMark.Stroke = (SolidColorBrush)m_blackOutStatusViewModel.BomRectStrokeBrush;
                blackOutMark.Stroke.Opacity = BOR_BORDER_OPACITY;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.ApplyNonSelectedBlackOutSettings, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            } // try-catch
        } // ApplyNonSelectedBlackOutSettings

        /// <summary>
        /// Checks if there is BOM on mouse location
        /// </summary>
        /// <param name="mousePoint">location of mouse</param>
        /// <returns>True if any BOM is hit</returns>
        private bool CheckHitBlackoutMarks(Point mousePoint)
        {
            // Returns true on a hit; on a miss it returns false and leaves objectHitIndex
            // unchanged.
            bool ret = false;

            try
            {
                if (BlackOutMarks != null)
                {
                    // Scans from the last mark to the first, so where marks overlap the most
                    // recently added one wins. Example: if marks 0 and 2 both contain the point,
                    // index 2 is reported.
                    for (int nIdx = BlackOutMarks[CommonStatusViewModel.DocumentViewModel.CurrentPageIndex].Count - 1; nIdx >= 0; --nIdx)
                    {
                        if (BlackOutMarks[CommonStatusViewModel.DocumentViewModel.CurrentPageIndex][nIdx].IsHit(mousePoint))
                        {
                            // Writes the backing field directly and stops at the first hit.
                            objectHitIndex = nIdx;
                            ret = true;
                            break;
                        } // if
                    } // for
                } // if

                return ret;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.CheckHitBlackoutMarks, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            } // try-catch-finally
        } // CheckHitBlackoutMarks

        /// <summary>
        /// Creates the black out mark.
        /// </summary>
        private void CreateBlackOutMark()
        {
            try
            {
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name);

                ScaleTransform scaleTransform = WorkPaneManager.ScaleOle;
                int docPageIndex = CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
                // The polygon is built from the dragged rectangle scaled to the canvas, with a
                // solid stroke.
                Polygon polyGram = new Polygon();
                polyGram.BeginInit();
                polyGram.Stroke = (SolidColorBrush)Application.Current.TryFindResource("StrokeColor");
                polyGram.StrokeDashArray = null;
                polyGram.StrokeThickness = 1;
                polyGram.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                polyGram.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                polyGram.Points.Clear();
                polyGram.Points.Add(new Point(ScaleStartPoint.X * scaleTransform.ScaleX, ScaleStartPoint.Y * scaleTransform.ScaleY));
                polyGram.Points.Add(new Point(ScaleStartPoint.X * scaleTransform.ScaleX, ScaleEndPoint.Y * scaleTransform.ScaleY));
                polyGram.Points.Add(new Point(ScaleEndPoint.X * scaleTransform.ScaleX, ScaleEndPoint.Y * scaleTransform.ScaleY));
                polyGram.Points.Add(new Point(ScaleEndPoint.X * scaleTransform.ScaleX, ScaleStartPoint.Y * scaleTransform.ScaleY));
                polyGram.EndInit();
                // Bounds are normalised with min and max so the drag direction does not matter.
                // Example: start (30, 20), end (10, 5) give top-left (10, 5), top-right (30, 5),
                // bottom-left (10, 20), bottom-right (30, 20).
                Point topLeft = new Point(Math.Min(scaleStartPoint.X, scaleEndPoint.X), Math.Min(scaleStartPoint.Y, scaleEndPoint.Y));
                Point topRight = new Point(Math.Max(scaleStartPoint.X, scaleEndPoint.X), Math.Min(scaleStartPoint.Y, scaleEndPoint.Y));
                Point btmLeft = new Point(Math.Min(scaleStartPoint.X, scaleEndPoint.X), Math.Max(scaleStartPoint.Y, scaleEndPoint.Y));
                Point btmRight = new Point(Math.Max(scaleStartPoint.X, scaleEndPoint.X), Math.Max(scaleStartPoint.Y, scaleEndPoint.Y));
                PdfQuad points = new PdfQuad(topLeft, topRight, btmLeft, btmRight);
                // false marks it as not over text, and -1 means it belongs to no text group, so it
                // is selected on its own.
                BlackOutMarks[docPageIndex].Add(new LE_BlackOutMark(points, polyGram, false, -1));
                // The new mark is selected and drawn with its selection rectangle.
                objectHitIndex = BlackOutMarks[docPageIndex].Count - 1;
                AddObjectIndex(objectHitIndex);
                UpdateSelectionBorderBOM(objectHitIndex, true);
                polyGram = null;
                // Records that at least one page now holds a drawn mark.
                m_blackOutStatusViewModel.HasBOMAllPage = true; 
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.CreateBlackOutMark, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name);
            } // try-catch-finally
        } // CreateBlackOutMark

        /// <summary>
        /// Moves BOMs of all the selected BOM objects according to the arrow key pressed.
        /// </summary>
        /// <param name="x_Displacement">The horizontal displacement</param>
        /// <param name="y_Displacement">The vertical displacement</param>
        private void MoveBORMarks(double x_Displacement, double y_Displacement)
        {
            try
            {
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, new object[] { x_Displacement, y_Displacement });

                int docPageIndex = CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;

                // Moves each selected mark by the given page-coordinate displacement; marks over
                // text are skipped and stay where they are.
                foreach (int selectedBOMIdxVal in SelectedBlackOutMarkIdxs)
                {
                    // Marks over text are left untouched.
                    if (!BlackOutMarks[docPageIndex][selectedBOMIdxVal].IsOverText)
                    {
                        // The old polygon leaves the canvas because a new one replaces it below.
                        WorkPaneCanvas.Children.Remove(BlackOutMarks[docPageIndex][selectedBOMIdxVal].Instance);

                        PdfQuad bounds = BlackOutMarks[docPageIndex][selectedBOMIdxVal].Bounds;
                        // The new quad keeps the old width and height and shifts the top-left
                        // corner. Example: top-left (10, 10), size 20 by 5, dx 5 gives (15, 10),
                        // (35, 10), (15, 15), (35, 15).
                        Point tLRShapePath = new Point(bounds.TopLeft.X + x_Displacement, bounds.TopLeft.Y + y_Displacement);
                        Point tRShapePath = new Point(tLRShapePath.X + bounds.Width, tLRShapePath.Y);
                        Point bLShapePath = new Point(tLRShapePath.X, tLRShapePath.Y + bounds.Height);
                        Point bRShapePath = new Point(tRShapePath.X, bLShapePath.Y);

                        PdfQuad newBounds = new PdfQuad(tLRShapePath, tRShapePath, bLShapePath, bRShapePath);
                        // Only the drawn copy is scaled; the stored bounds stay in page units.
                        PdfQuad scaledBounds = ElemBoundsToScaleGrid(newBounds);

                        // Stores the unscaled bounds, then builds a selected-style polygon from
                        // the scaled copy.
                        BlackOutMarks[docPageIndex][selectedBOMIdxVal].Bounds = newBounds;
                        BlackOutMarks[docPageIndex][selectedBOMIdxVal].Instance = UpdateBOM(scaledBounds, true);
                        // Deselecting and then selecting rebuilds the selection rectangle at the
                        // new place and puts the new polygon on the canvas.
                        UpdateSelectionBorderBOM(selectedBOMIdxVal, false);
                        UpdateSelectionBorderBOM(selectedBOMIdxVal, true);
                    } // if
                } // foreach

                // The drag offset is zeroed so the next drag, or a release without a drag, starts
                // from no displacement.
                LE_WorkpaneManager.ObjectPosition objectPosition = new LE_WorkpaneManager.ObjectPosition();
                objectPosition.X = 0;
                objectPosition.Y = 0;
                WorkPaneManager.ObjPosition = objectPosition;
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.MoveBORMarks, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name);
            } // try-catch-finally
        } // MoveBORMarks

        /// <summary>
        /// Updates the BOM.
        /// </summary>
        /// <param name="scaledBounds">The scaled bounds of BOM.</param>
        /// <param name="isSelected">Selection state of BOM.</param>
        /// <returns>Call back object for updated black out Polygon.</returns>
        private Polygon UpdateBOM(PdfQuad scaledBounds, bool isSelected)
        {
            // Builds a new polygon from already scaled corners; it is not yet on the canvas, and
            // callers place it through AddSelectionBorderBOM.
            Polygon blackOutMark = null;

            try
            {
                // Add Black out mark
                blackOutMark = new Polygon();
                blackOutMark.BeginInit();
                blackOutMark.Stroke = (SolidColorBrush)Application.Current.TryFindResource("StrokeColor");
                blackOutMark.StrokeDashArray = null;
                blackOutMark.StrokeThickness = 1;
                blackOutMark.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                blackOutMark.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                blackOutMark.Points.Clear();
                // Corners go top-left, bottom-left, bottom-right, top-right.
                blackOutMark.Points.Add(new Point(scaledBounds.TopLeft.X, scaledBounds.TopLeft.Y));
                blackOutMark.Points.Add(new Point(scaledBounds.BottomLeft.X, scaledBounds.BottomLeft.Y));
                blackOutMark.Points.Add(new Point(scaledBounds.BottomRight.X, scaledBounds.BottomRight.Y));
                blackOutMark.Points.Add(new Point(scaledBounds.TopRight.X, scaledBounds.TopRight.Y));

                // Styling is applied inside BeginInit/EndInit together with the points.
                if (isSelected)
                {
                    ApplySelectedBlackOutSettings(blackOutMark);
                }
                else
                {
                    ApplyNonSelectedBlackOutSettings(blackOutMark);
                } // if-else

                // Ends initialisation once the points and styling are both set.
                blackOutMark.EndInit();

                return blackOutMark;
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.UpdateBOM, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            } // try-catch-finally
        } // UpdateBOM

        #endregion

        #region Methods

        /// <summary>
        /// Removes the move adorner.
        /// </summary>
        private void RemoveMoveAdorner()
        {
            try
            {
                // Does nothing when no adorner or adorner path exists; otherwise it takes the path
                // off the canvas and the adorner off the layer.
                if (moveAdorner != null && moveAdorner.MoveAdornerPath != null)
                {
                    WorkPaneCanvas.Children.Remove(moveAdorner.MoveAdornerPath);
                    moveAdorner.MoveAdornerPath = null;
                    // Removal goes through Layer, which must resolve to the same layer the adorner
                    // was added to in DragStarted.
                    this.Layer.Remove(moveAdorner);
                    moveAdorner = null;
                } // if
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.RemoveMoveAdorner, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            } // try-catch-finally
        } // RemoveMoveAdorner

        /// <summary>
        /// Dragging black out mark started
        /// </summary>
        private void DragStarted()
        {
            try
            {
                // Creates the adorner if there is none and adds it to the scroll viewer's adorner
                // layer; Layer must not be null here.
                InitializeAdorner();
                // The adorner is added only here, and RemoveMoveAdorner takes it away on release.
                this.Layer.Add(moveAdorner);
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.DragStarted, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            } // try-catch-finally        
        } // DragStarted

        /// <summary>
        /// Initializes the adorner.
        /// </summary>
        private void InitializeAdorner()
        {
            try
            {
                // An existing adorner is reused; DragMoved refreshes it instead.
                if (moveAdorner == null)
                {
                    moveAdorner = new LE_RubberbandAdorner(WorkPaneManager.RectPath);
                    moveAdorner.WorkPaneCanvas = WorkPaneCanvas;
                    // The offset is the page-coordinate drag delta scaled to the canvas. Example:
                    // ObjPosition (12, -4) at zoom 1.5 gives an offset of (18, -6).
                    Point offset = new Point(WorkPaneManager.ObjPosition.X * WorkPaneManager.ScaleOle.ScaleX, WorkPaneManager.ObjPosition.Y * WorkPaneManager.ScaleOle.ScaleY);
                    moveAdorner.Offset = offset;
                } // if
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.InitializeAdorner, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            } // try-catch-finally
        } // InitializeAdorner

        /// <summary>
        /// Dragging black out mark over
        /// </summary>
        private void DragMoved()
        {
            try
            {
                // Does nothing without an adorner; otherwise it reloads the adorner from RectPath
                // and rescales the offset.
                if (moveAdorner != null)
                {
                    moveAdorner.SetAdornerProperties(WorkPaneManager.RectPath);
                    // Uses the same scaling rule as InitializeAdorner, so the offset follows zoom
                    // changes during a drag.
                    Point offset = new Point(WorkPaneManager.ObjPosition.X * WorkPaneManager.ScaleOle.ScaleX, WorkPaneManager.ObjPosition.Y * WorkPaneManager.ScaleOle.ScaleY);
                    moveAdorner.Offset = offset;
                } // if
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.DragMoved, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            } // try-catch-finally
        } // DragMoved

        /// <summary>
        /// Updates the object position.
        /// </summary>
        private void UpdateObjectPosition()
        {
            try
            {
                // Computes the drag delta in page units from ScaleStartPoint to ScaleEndPoint and
                // stores it in ObjPosition.
                bool isShiftKey = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
                LE_WorkpaneManager.ObjectPosition objectPosition = new LE_WorkpaneManager.ObjectPosition();
                if (isShiftKey)
                {
                    // With Shift held, only the larger axis is kept. Example: start (10, 10), end
                    // (25, 14) gives (15, 0); a tie keeps only Y.
                    if (Math.Abs(scaleEndPoint.X - scaleStartPoint.X) > Math.Abs(scaleEndPoint.Y - scaleStartPoint.Y))
                    {
                        objectPosition.X = scaleEndPoint.X - scaleStartPoint.X;
                        objectPosition.Y = 0;
                    }
                    else
                    {
                        objectPosition.Y = scaleEndPoint.Y - scaleStartPoint.Y;
                        objectPosition.X = 0;
                    } // if-else
                }
                else
                {
                    // Without Shift, both axes move freely.
                    objectPosition.X = scaleEndPoint.X - scaleStartPoint.X;
                    objectPosition.Y = scaleEndPoint.Y - scaleStartPoint.Y;
                } // if-else

                // The adorner offset and the release-time MoveBORMarks call both read this value.
                WorkPaneManager.ObjPosition = objectPosition;
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.UpdateObjectPosition, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            } // try-catch-finally
        } // UpdateObjectPosition

        #endregion

        #region Interface Members

        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// </summary>
        /// <param name="disposing">Value indicating whether this instance is disposing.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Runs once; later calls see _disposed and return.
            if (!this._disposed)
            {
                if (disposing)
                {
                    // Managed state is cleared only when called from Dispose(), not from a
                    // finalizer path.
                    ClearInstances();
                } // if

                _disposed = true;
            } // if
        } // Dispose

        /// <summary>
        /// Clear all object instances of this class
        /// </summary>
        internal void ClearInstances()
        {
            try
            {
                // Clears the shared geometry list and resets the scroll viewer, hit index and text
                // group counter; BlackOutMarks is left as it is.
                if (PathBOMGeometry != null)
                {
                    PathBOMGeometry.Clear();
                } // if

                // Going through the setter leaves the cached adorner layer untouched.
                BlackoutScrollViewer = null;
                ObjectHitIndex = -1;
                // Text group numbering starts again from zero.
                textBomNumber = 0;
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.ClearInstances, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            } // try-catch-finally
        } // ClearInstances

        #endregion

        #region Commands

        /// <summary>
        /// Gets the context menu opening command.
        /// </summary>
        /// <value>The context menu opening command.</value>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand ContextMenuOpeningCommand
        {
            get
            {
                try
                {
                    // Each command is created on first read and then reused; the catches return
                    // the field, which stays null if creation failed.
                    if (_contextMenuOpeningCommand == null)
                    {
                        // This command and the key commands are created with three arguments,
                        // while the mouse and Loaded commands pass an extra false.
                        _contextMenuOpeningCommand = new CDtIntegrateRelayCommand(parameter => this.ContextMenuOpeningExecute(parameter), null, CommonStatusViewModel);
                    } // if
                    return _contextMenuOpeningCommand;
                }
                catch (LE_Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    x.HandleException();
                    // Returns whatever is stored after the error has been handled.
                    return _contextMenuOpeningCommand;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.get_ContextMenuOpeningCommand, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                    e.HandleException();
                    return _contextMenuOpeningCommand;
                } // try-catch
            } // get
        } // ContextMenuOpeningCommand

        /// <summary>
        /// Gets the PreviewMouseLeftButtonDownCommand command.
        /// </summary>
        /// <value>The preview mouse left button down command.</value>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand PreviewMouseLeftButtonDownCommand
        {
            get
            {
                try
                {
                    if (_previewMouseLeftButtonDownCommand == null)
                    {
                        // Forwards the trigger arguments to previewMouseLeftButtonDownExecute,
                        // which starts selection, dragging or mark creation.
                        _previewMouseLeftButtonDownCommand = new CDtIntegrateRelayCommand(parameter => this.previewMouseLeftButtonDownExecute(parameter), null, CommonStatusViewModel, false);
                    } // if
                    return _previewMouseLeftButtonDownCommand;
                }
                catch (LE_Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    x.HandleException();
                    return _previewMouseLeftButtonDownCommand;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.get_PreviewMouseLeftButtonDownCommand, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                    e.HandleException();
                    return _previewMouseLeftButtonDownCommand;
                } // try-catch
            } // get
        } // PreviewMouseLeftButtonDownCommand

        /// <summary>
        /// Gets the Loaded command
        /// </summary>
        /// <value>Loaded command</value>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand LoadedCommand
        {
            get
            {
                try
                {
                    if (m_loadedCommand == null)
                    {
                        // The Loaded trigger passes the scroll viewer as the parameter, which
                        // LoadedExecute needs for its one-time setup.
                        m_loadedCommand = new CDtIntegrateRelayCommand(parameter => this.LoadedExecute(parameter), null, CommonStatusViewModel, false);
                    } // if
                    return m_loadedCommand;
                }
                catch (LE_Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    x.HandleException();
                    return m_loadedCommand;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.get_LoadedCommand, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                    e.HandleException();
                    return m_loadedCommand;
                } // try-catch
            } // get
        } // LoadedCommand

        /// <summary>
        /// Gets the PreviewMouseLeftButtonUpCommand command.
        /// </summary>
        /// <value>The preview mouse left button up command.</value>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand PreviewMouseLeftButtonUpCommand
        {
            get
            {
                try
                {
                    if (_previewMouseLeftButtonUpCommand == null)
                    {
                        _previewMouseLeftButtonUpCommand = new CDtIntegrateRelayCommand(parameter => this.previewMouseLeftButtonUpExecute(parameter), null, CommonStatusViewModel, false);
                    } // if
                    return _previewMouseLeftButtonUpCommand;
                }
                catch (LE_Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    x.HandleException();
                    return _previewMouseLeftButtonUpCommand;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.get_PreviewMouseLeftButtonUpCommand, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                    e.HandleException();
                    return _previewMouseLeftButtonUpCommand;
                } // try-catch
            } // get
        } // PreviewMouseLeftButtonUpCommand

        /// <summary>
        /// Gets the PreviewMouseRightButtonUpCommand command.
        /// </summary>
        /// <value>The PreviewMouseRightButtonUpCommand command.</value>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand PreviewMouseRightButtonUpCommand
        {
            get
            {
                try
                {
                    if (_previewMouseRightButtonUpCommand == null)
                    {
                        _previewMouseRightButtonUpCommand = new CDtIntegrateRelayCommand(parameter => this.previewMouseRightButtonUpExecute(parameter), null, CommonStatusViewModel, false);
                    } // if
                    return _previewMouseRightButtonUpCommand;
                }
                catch (LE_Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    x.HandleException();
                    return _previewMouseRightButtonUpCommand;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.get_PreviewMouseRightButtonUpCommand, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                    e.HandleException();
                    return _previewMouseRightButtonUpCommand;
                } // try-catch
            } // get
        } // PreviewMouseRightButtonUpCommand
            
        /// <summary>
        /// Gets the PreviewKeyDownCommand command.
        /// </summary>
        /// <value>The PreviewKeyDownCommand command.</value>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand PreviewKeyDownCommand
        {
            get
            {
                try
                {
                    if (_previewKeyDownCommand == null)
                    {
                        // Key presses reach PreviewKeyDownExecute, which handles Escape, Ctrl+A
                        // and arrow-key moves.
                        _previewKeyDownCommand = new CDtIntegrateRelayCommand(parameter => this.PreviewKeyDownExecute(parameter), null, CommonStatusViewModel);
                    } // if
                    return _previewKeyDownCommand;
                }
                catch (LE_Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    x.HandleException();
                    return _previewKeyDownCommand;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.get_PreviewKeyDownCommand, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                    e.HandleException();
                    return _previewKeyDownCommand;
                } // try-catch
            } // get
        } // PreviewKeyDownCommand
                    
        /// <summary>
        /// Gets the PreviewKeyUpCommand command.
        /// </summary>
        /// <value>The PreviewKeyUpCommand command.</value>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand PreviewKeyUpCommand
        {
            get
            {
                try
                {
                    if (_previewKeyUpCommand == null)
                    {
                        _previewKeyUpCommand = new CDtIntegrateRelayCommand(parameter => this.PreviewKeyUpExecute(parameter), null, CommonStatusViewModel);
                    } // if
                    return _previewKeyUpCommand;
                }
                catch (LE_Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    x.HandleException();
                    return _previewKeyUpCommand;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.get_PreviewKeyUpCommand, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                    e.HandleException();
                    return _previewKeyUpCommand;                                        
                } // try-catch
            } // get
        } // PreviewKeyUpCommand
            
        /// <summary>
        /// Gets the MouseLeaveCommand command.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand MouseLeaveCommand
        {
            get
            {
                try
                {
                    if (_mouseLeaveCommand == null)
                    {
                        _mouseLeaveCommand = new CDtIntegrateRelayCommand(parameter => this.MouseLeaveExecute(parameter), null, CommonStatusViewModel, false);
                    } // if
                    return _mouseLeaveCommand;
                }
                catch (LE_Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    x.HandleException();
                    return _mouseLeaveCommand;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.get_MouseLeaveCommand, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                    e.HandleException();
                    return _mouseLeaveCommand;
                } // try-catch
            } // get
        } // MouseLeaveCommand

        /// <summary>
        /// Gets the MouseEnterCommand command.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand MouseEnterCommand
        {
            get
            {
                try
                {
                    if (_mouseEnterCommand == null)
                    {
                        _mouseEnterCommand = new CDtIntegrateRelayCommand(parameter => this.MouseEnterExecute(parameter), null, CommonStatusViewModel, false);
                    } // if
                    return _mouseEnterCommand;
                }
                catch (LE_Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    x.HandleException();
                    return _mouseEnterCommand;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.get_MouseEnterCommand, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                    e.HandleException();
                    return _mouseEnterCommand;
                } // try-catch
            } // get
        } // MouseEnterCommand
        #endregion

        #region Execute Methods

        /// <summary>
        /// Loaded event execution for Command
        /// </summary>
        /// <param name="parameter">Command parameter to be passed in</param>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void LoadedExecute(object parameter)
        {
            try
            {
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, new object[] { parameter });

                // Prepares the geometry group and gives the view a new empty list of selection
                // rectangles.
                CommonViewModel.PrepareGeometryGroup();
                // A new list replaces the shared one, so earlier rectangles are no longer
                // referenced by index.
                PathBOMGeometry = new List<PathGeometry>();

                // Marks are allocated only the first time, so later calls such as the page-change
                // handler keep existing marks.
                if (BlackOutMarks == null)
                {
                    BlackOutMarks = new List<List<LE_BlackOutMark>>();

                    // One empty list per page. Example: a three-page document gets three empty
                    // lists, indexed 0 to 2.
                    for (int docPageIndex = 0; docPageIndex < CommonStatusViewModel.DocumentViewModel.PageCount; ++docPageIndex)
                    {
                        BlackOutMarks.Add(new List<LE_BlackOutMark>());
                    } // for
                    
                    BlackOutMark = null;
                } // if

                // The selection starts empty on every call.
                SelectedBlackOutMarkIdxs = new List<int>();

                // Syncs the drawing scale with the current zoom.
                WorkPaneManager.ScaleOle.ScaleX = commonStatusViewModel.Zoom;
                WorkPaneManager.ScaleOle.ScaleY = commonStatusViewModel.Zoom;

                // Only a real Loaded event passes the scroll viewer; the page-change handler
                // passes null and skips this one-time setup.
                if (parameter != null)
                {
                    // Enters black-out command mode on the owning mode object before the common
                    // view model is configured.
                    this.blackOutMode.blackOutCommandEntry();
                    CommonViewModel.IsWordSearched = false;
                    CommonViewModel.InputString = string.Empty;
                    CommonViewModel.IsSwitchedMode = true;
                    // The cast with as yields null when the parameter is not a ScrollViewer.
                    CommonViewModel.CommonScrollViewer = parameter as ScrollViewer;
                    BlackOutFrameworkElement.Margin = new Thickness(0);
                    BlackoutScrollViewer = parameter as ScrollViewer;
                    // Binds the context menu to the status view model so its items read the
                    // black-out state.
                    BlackOutModeContextMenu.DataContext = m_blackOutStatusViewModel;
                    CommonViewModel.LoadBlackoutSettings();
                    CommonViewModel.ApplyBlackoutEnvSettings();
                    // All mark flags start false for a freshly loaded pane.
                    m_blackOutStatusViewModel.HasSelectedObject = false;
                    m_blackOutStatusViewModel.HasBOMAllPage = false;
                    m_blackOutStatusViewModel.HasBOM = false;
                    CDtUIUtility.SetFocusPane(DtPane.WorkPane);
                } // if
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                x.HandleException();
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.LoadedExecute, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                e.HandleException();
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name);
            } // try-catch-finally
        } // LoadedExecute

        /// <summary>
        /// ContextMenuOpening event execution for Command
        /// </summary>
        /// <param name="parameter">Command parameter to be passed in</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ContextMenuOpeningExecute(object parameter)
        {
            try
            {
                // Reads the event arguments from the trigger wrapper; the parameter must be
                // CDtTriggerActionCommandArgs.
                ContextMenuEventArgs e = ((parameter as CDtTriggerActionCommandArgs).EventArgs as ContextMenuEventArgs);
                // Clears the work pane's menu first, so nothing opens over the scroll bar or for
                // handled events.
                ManuscriptWorkPaneVM.SetContextMenu(null);

                // The black-out menu is set only for an unhandled event outside the scroll bar.
                if (e != null && !e.Handled && !CommonViewModel.IsWithinScrollBar())
                {
                    // display black out mode context menu                    
                    ManuscriptWorkPaneVM.SetContextMenu(BlackOutModeContextMenu);
                } // if
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                x.HandleException();
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.ContextMenuOpeningExecute, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                e.HandleException();
            }
            finally
            {
            } // try-catch-finally
        } // ContextMenuOpeningExecute
        
        /// <summary>
        /// PreviewKeyDown event execution for Command
        /// </summary>
        /// <param name="parameter">Command parameter to be passed in</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void PreviewKeyDownExecute(object parameter)
        {
            try
            {
                KeyEventArgs e = ((parameter as CDtTriggerActionCommandArgs).EventArgs as KeyEventArgs);  

                // Escape is always marked handled and does nothing else.
                if (e.Key == Key.Escape)
                {
                    e.Handled = true;
                    return;
                } // if

                // Pressing Shift during a drag re-applies the axis constraint at once, without
                // waiting for the next mouse move.
                if (isDragging)
                {
                    if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                    {
                        HandleShiftKey();
                    } // if
                } // if

                // Every other key is swallowed while a drag is in progress.
                if (isDragging)
                {
                    e.Handled = true;
                    return;
                } // if

                // Ctrl+A needs Control alone as the modifier, so Ctrl+Shift+A is not matched.
                if (e.Key == Key.A && e.KeyboardDevice.Modifiers == ModifierKeys.Control)
                {
                    // CTRL+A
                    BlackOutStatusViewModel.SelectAllBOM();                    
                    e.Handled = true;
                }
                else if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down)
                {
                    // Arrow keys move marks only when some are selected; otherwise the key is left
                    // unhandled.
                    if (SelectedBlackOutMarkIdxs.Count > 0)
                    {
                        // Left/Right/Up/Down Arrow
                        double xDisplacement = 0;
                        double yDisplacement = 0;
                        // Each press moves by 5 page units, or 1 with Ctrl held. Example:
                        // Ctrl+Left gives dx = -1.
                        double multipleBy = 5;

                        // The Ctrl state is read from the keyboard at the moment of the press.
                        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            multipleBy = 1;
                        } // if

                        if (e.Key == Key.Left)
                        {
                            xDisplacement = -multipleBy;
                        }
                        else if (e.Key == Key.Right)
                        {
                            xDisplacement = multipleBy;
                        }
                        else if (e.Key == Key.Up)
                        {
                            yDisplacement = -multipleBy;
                        }
                        else if (e.Key == Key.Down)
                        {
                            yDisplacement = multipleBy;
                        } // if

                        // Moves the selected non-text marks and marks the key handled.
                        MoveBORMarks(xDisplacement, yDisplacement);
                        e.Handled = true;
                    } // if
                } // if
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                x.HandleException();
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.PreviewKeyDownExecute, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                e.HandleException();
            }
            finally
            {
            } // try-catch-finally
        } // PreviewKeyDownExecute

        /// <summary>
        /// PreviewKeyUp event execution for Command
        /// </summary>
        /// <param name="parameter">Command parameter to be passed in</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void PreviewKeyUpExecute(object parameter)
        {
            try
            {
                // Reads the key event from the trigger wrapper.
                KeyEventArgs e = ((parameter as CDtTriggerActionCommandArgs).EventArgs as KeyEventArgs);

                // Releasing Shift during a drag recomputes the offset, so the constraint lifts
                // immediately.
                if (isDragging)
                {
                    if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                    {
                        HandleShiftKey();
                    } // if
                }
                else
                {
                    // The Apps key opens the black-out context menu when no drag is in progress.
                    if (e.Key == Key.Apps || e.Key == Key.Apps)
                    {
                        // Context menu for Black out mode
                        if (CommonStatusViewModel.DocumentViewModel.CurrentPageIndex != -1)
                        {
                            // By default the menu opens at the scroll viewer's origin.
                            Point itemPosition = new Point(0, 0);
                            BlackOutModeContextMenu.PlacementTarget = BlackoutScrollViewer;

                            // When marks are selected, the menu opens at the top-left corner of
                            // the last index in the selection list, relative to the black-out work
                            // pane.
                            if (BlackOutStatusViewModel.HasBOM && SelectedBlackOutMarkIdxs.Count > 0)
                            {
                                itemPosition = BlackOutMarks[CommonStatusViewModel.DocumentViewModel.CurrentPageIndex][SelectedBlackOutMarkIdxs[SelectedBlackOutMarkIdxs.Count - 1]].Bounds.TopLeft;
                                BlackOutModeContextMenu.PlacementTarget = blackOutMode.BlackOutWorkPane;
                            } // if

                            // Offsets are page units times zoom. Example: top-left (40, 60) at
                            // zoom 2 gives offsets (80, 120).
                            BlackOutModeContextMenu.HorizontalOffset = itemPosition.X * CommonStatusViewModel.Zoom;
                            BlackOutModeContextMenu.VerticalOffset = itemPosition.Y * CommonStatusViewModel.Zoom;
                            BlackOutModeContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Relative;
                            BlackOutModeContextMenu.IsOpen = true;
                        } // if

                        e.Handled = true;
                    } // if
                } // if

                // During a drag, Apps is swallowed without opening the menu.
                if (isDragging)
                {
                    if (e.Key == Key.Apps)
                    {
                        e.Handled = true;
                    } // if
                } // if
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                x.HandleException();
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.PreviewKeyUpExecute, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                e.HandleException();
            }
            finally
            {
            } // try-catch-finally
        } // PreviewKeyUpExecute

        /// <summary>
        /// Handles the shift key.
        /// </summary>
        private void HandleShiftKey()
        {
            try
            {
                // Checks that the hit index lies inside the page list before reading whether the
                // mark is over text.
                bool isTextBOM = false;

                // The hit index is range-checked before use.
                if (BlackOutMarks[CommonStatusViewModel.DocumentViewModel.CurrentPageIndex].Count > 0 && ObjectHitIndex != -1
                        && ObjectHitIndex < BlackOutMarks[CommonStatusViewModel.DocumentViewModel.CurrentPageIndex].Count
                        && BlackOutMarks[CommonStatusViewModel.DocumentViewModel.CurrentPageIndex][ObjectHitIndex].IsOverText)
                {
                    isTextBOM = true;
                } // if

                // Only a selected non-text mark under drag gets its offset, adorner and cursor
                // updated.
                if (SelectedBlackOutMarkIdxs.Contains(ObjectHitIndex) && !isTextBOM)
                {
                    UpdateObjectPosition();
                    DragMoved();
                    ChangeCursorMove();
                } // if
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.HandleShiftKey, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            } // try-catch-finally
        } // HandleShiftKey

        /// <summary>
        /// PreviewMouseLeftButtonDown event execution for Command
        /// </summary>
        /// <param name="parameter">Command parameter to be passed in</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void previewMouseLeftButtonDownExecute(object parameter)
        {
            try
            {
                // A press on the scroll bar leaves vertical scrolling on and starts nothing else.
                if (CommonViewModel.IsWithinScrollBar())
                {
                    CommonStatusViewModel.ManuscriptWorkPaneViewModel.CanVerticallyScroll = true;
                }
                else
                {
                    // Vertical scrolling is switched off for the press; the release handler's
                    // finally block turns it back on.
                    CommonStatusViewModel.ManuscriptWorkPaneViewModel.CanVerticallyScroll = false;
                    WorkPaneManager.ScaleOle.ScaleX = commonStatusViewModel.Zoom;
                    WorkPaneManager.ScaleOle.ScaleY = commonStatusViewModel.Zoom;
                    // The press point is stored in the field as full-scale page coordinates.
                    Point mousePoint = ManuscriptWorkPaneVM.GetFullScaleMousePositionToPage();
                    scaleStartPoint = mousePoint;

                    if (CommonStatusViewModel.DocumentViewModel.CurrentPageIndex != -1)
                    {
                        // Resets the hit index and Ctrl/Shift flag and records the press for the
                        // move and release handlers.
                        ObjectHitIndex = -1;
                        IsMouseLeftDown = true;
                        CtrlShiftMulSelectFlag = false;

                        if (BlackOutMarks != null)
                        {
                            if (BlackOutMarks.Count > 0)
                            {
                                // Hit testing runs only when the mark list has entries; on a miss
                                // the index stays -1.
                                CheckHitBlackoutMarks(scaleStartPoint);
                            } // if
                        } // if

                        // A press on empty page area deselects everything, so a new rubber band
                        // can start.
                        if (ObjectHitIndex == -1)
                        {
                            BlackOutStatusViewModel.DeselectAllBOM();
                            if (!CDtManuscriptWorkPaneViewModel.IsMouseOverImage())
                            {
                                return;
                            } // if
                        }
                        else if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == 0)
                        {
                            // No key is pressed.
                            if (ObjectHitIndex != -1)
                            {
                                // A plain click on an unselected mark replaces the selection with
                                // it and its text group; a plain click on a selected mark keeps
                                // the whole selection so it can be dragged together.
                                if (!SelectedBlackOutMarkIdxs.Contains(ObjectHitIndex))
                                {
                                    BlackOutStatusViewModel.DeselectAllBOM();
                                    SetBomSelection(true);
                                    ChangeCursorMove();
                                } // if
                            } // if
                        }
                        else
                        {
                            // Ctrl Shift selection
                            if (!SelectedBlackOutMarkIdxs.Contains(ObjectHitIndex))
                            {
                                // Ctrl or Shift on an unselected mark adds it, and the flag stops
                                // the release from removing it again.
                                SetBomSelection(true);
                                CtrlShiftMulSelectFlag = true;
                            }
                            else
                            {
                                // Ctrl or Shift on an already selected mark leaves the flag false,
                                // so the release deselects it if no drag happened.
                                CtrlShiftMulSelectFlag = false;
                            } // if-else

                            ChangeCursorMove();
                        } // if
                    } // if
                } // if
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                x.HandleException();
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.previewMouseLeftButtonDownExecute, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                e.HandleException();
            }
            finally
            {
            } // try-catch-finally
        } // previewMouseLeftButtonDownExecute

        /// <summary>
        /// Sets the BOM selection.
        /// </summary>
        /// <param name="isSelect">if set to <c>true</c> [is select].</param>
        private void SetBomSelection(bool isSelect)
        {
            try
            {
                // Precondition: ObjectHitIndex must be a valid index on the current page.
                int docPageIndex = CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;

                // Text marks share a TextBOMNumber, so selecting or deselecting one applies to
                // every mark on the page with the same number; -1 marks a standalone mark.
                if (BlackOutMarks[docPageIndex][ObjectHitIndex].TextBOMNumber != -1)
                {
                    // Example: marks 0, 3 and 4 made by one highlight conversion share number 2,
                    // and clicking any of them changes all three.
                    for (int nIdx = 0; nIdx < BlackOutMarks[docPageIndex].Count; ++nIdx)
                    {
                        if (BlackOutMarks[docPageIndex][nIdx].TextBOMNumber == BlackOutMarks[docPageIndex][ObjectHitIndex].TextBOMNumber)
                        {
                            if (isSelect)
                            {
                                AddObjectIndex(nIdx);
                            }
                            else
                            {
                                SelectedBlackOutMarkIdxs.Remove(nIdx);
                            } // if-else

                            UpdateSelectionBorderBOM(nIdx, isSelect);
                        } // if
                    } // for
                }
                else
                {
                    // A standalone mark changes on its own.
                    if (isSelect)
                    {
                        AddObjectIndex(ObjectHitIndex);
                    }
                    else
                    {
                        SelectedBlackOutMarkIdxs.Remove(ObjectHitIndex);
                    } // if-else

                    UpdateSelectionBorderBOM(ObjectHitIndex, isSelect);
                } // if-else 
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.SetBomSelection, x, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            } // try-catch-finally
        } // SetBomSelection

        /// <summary>
        /// PreviewMouseLeftButtonUp event execution for Command
        /// </summary>
        /// <param name="parameter">Command parameter to be passed in</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void previewMouseLeftButtonUpExecute(object parameter)
        {
            try
            {
                // Auto-scroll stops on every release, even one with no matching press.
                CommonViewModel.StopAutoScroll();

                // Releases with no recorded press are ignored from here on.
                if (!IsMouseLeftDown)
                {
                    return;
                } // if

                // Modifier state is read now, before any other work, for the toggle check below.
                bool isCntrlKey = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
                bool isShiftKey = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);

                // The rubber band is removed on release whether or not a mark is created.
                if (BlackOutMark != null)
                {
                    WorkPaneCanvas.Children.Remove(BlackOutMark);
                } // if

                BlackOutMark = null;

                // Releasing over the work pane commits the gesture; releasing elsewhere discards
                // the drag offset.
                if (CDtManuscriptWorkPaneViewModel.IsMouseOverWorkPane())
                {
                    // With a selection, the stored drag offset is applied; if no drag set it since
                    // the last reset, it is zero and the marks are rebuilt in place.
                    if (SelectedBlackOutMarkIdxs.Count > 0)
                    {
                        MoveBORMarks(WorkPaneManager.ObjPosition.X, WorkPaneManager.ObjPosition.Y);
                    }
                    else if (Math.Abs(ScaleEndPoint.X - ScaleStartPoint.X) > 0)
                    {
                        // A mark is created only if the drag had nonzero width and height.
                        // Example: start (10, 10), end (10, 30) has zero width, so no mark.
                        if (Math.Abs(ScaleEndPoint.Y - ScaleStartPoint.Y) > 0)
                        {
                            // The press must also have started inside the page image.
                            if (CommonViewModel.IsWithinImage(ScaleStartPoint))
                            {
                                BlackOutStatusViewModel.DeselectAllBOM();
                                CreateBlackOutMark();
                            } // if
                        } // if
                    } // if
                }
                else
                {
                    // Releasing outside the pane zeroes the offset so the marks do not move.
                    LE_WorkpaneManager.ObjectPosition objectPosition = new LE_WorkpaneManager.ObjectPosition();
                    objectPosition.X = 0;
                    objectPosition.Y = 0;
                    WorkPaneManager.ObjPosition = objectPosition;
                } // if-else

                IsMouseLeftDown = false;

                // A Ctrl or Shift click without a drag on a selected mark that was not just added
                // deselects it, together with its text group.
                if (isCntrlKey || isShiftKey)
                {
                    if (!isDragging)
                    {
                        if (ObjectHitIndex != -1)
                        {
                            if (SelectedBlackOutMarkIdxs.Contains(ObjectHitIndex))
                            {
                                if (!CtrlShiftMulSelectFlag)
                                {
                                    // Deselects the hit mark and any marks of its text group.
                                    SetBomSelection(false);
                                }
                            } // if
                        } // if
                    } // if
                } // if       
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                x.HandleException();
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.previewMouseLeftButtonUpExecute, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                e.HandleException();
            }
            finally
            {
                // The finally block always ends the drag, removes the adorner, releases mouse
                // capture and turns vertical scrolling back on.
                IsDragging = false;
                RemoveMoveAdorner();
                // Capture may have been taken in the move handler while dragging inside the scroll
                // pane.
                ManuscriptWorkPaneVM.WorkPane.ReleaseMouseCapture();
                CommonStatusViewModel.ManuscriptWorkPaneViewModel.CanVerticallyScroll = true;
            } // try-catch-finally
        } // previewMouseLeftButtonUpExecute

        /// <summary>
        /// Occurs Black Out mode reacts for mouse right button up event.
        /// </summary>
        /// <param name="parameter">Command parameter to be passed in</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void previewMouseRightButtonUpExecute(object parameter)
        {
            try
            {
                // A right release while the left button is still held is marked handled and
                // ignored.
                if (IsMouseLeftDown && Mouse.LeftButton == MouseButtonState.Pressed)
                {
                    // Pressing right mouse button while left mouse button is pressed currently will neglect the event.
                    MouseEventArgs e = ((parameter as CDtTriggerActionCommandArgs).EventArgs as MouseEventArgs);
                    e.Handled = true;
                    return;
                } // if

                // Right clicks on the scroll bar are ignored.
                if (CommonViewModel.IsWithinScrollBar())
                {
                    return;
                } // if

                // The click point in page coordinates places the menu and drives hit testing.
                Point mousePoint = ManuscriptWorkPaneVM.GetFullScaleMousePositionToPage();
                ObjectHitIndex = -1;

                // Context menu for Black out mode
                if (CommonStatusViewModel.DocumentViewModel.CurrentPageIndex != -1)
                {
                    // Hit testing runs only when the page has marks.
                    if (BlackOutStatusViewModel.HasBOM)
                    {
                        CheckHitBlackoutMarks(mousePoint);
                        if (ObjectHitIndex != -1)
                        {
                            // Right-clicking an unselected mark selects it alone, with its text
                            // group; right-clicking a selected mark keeps the selection.
                            if (!SelectedBlackOutMarkIdxs.Contains(ObjectHitIndex))
                            {
                                BlackOutStatusViewModel.DeselectAllBOM();
                                SetBomSelection(true);
                            } // if
                            
                            // The menu sees a selected object whenever a mark was hit.
                            BlackOutStatusViewModel.HasSelectedObject = true;
                        } // if
                    } // if

                    // The menu opens at the click point scaled by zoom, relative to the work pane.
                    BlackOutModeContextMenu.HorizontalOffset = mousePoint.X * CommonStatusViewModel.Zoom;
                    BlackOutModeContextMenu.VerticalOffset = mousePoint.Y * CommonStatusViewModel.Zoom;
                    BlackOutModeContextMenu.PlacementTarget = ManuscriptWorkPaneVM.WorkPane;
                    BlackOutModeContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Relative;
                    BlackOutModeContextMenu.IsOpen = true;
                } // if
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                x.HandleException();
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.previewMouseRightButtonUpExecute, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                e.HandleException();
            }
            finally
            {
            } // try-catch-finally
        } // previewMouseRightButtonUpExecute

        /// <summary>
        /// Occurs Black Out mode reacts for mouse leave.
        /// </summary>
        /// <param name="parameter">Command parameter to be passed in</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void MouseLeaveExecute(object parameter)
        {
            try
            {
                // Tracks the pointer at the pane edge and updates the cursor for it.
                scaleEndPoint = ManuscriptWorkPaneVM.GetFullScaleMousePositionToPage();
                ChangeCursorMove();
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                x.HandleException();
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.MouseLeaveExecute, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                e.HandleException();
            }
            finally
            {
            } // try-catch-finally
        } // MouseLeaveExecute

        /// <summary>
        /// Occurs black out mode reacts for mouse enter.
        /// </summary>
        /// <param name="parameter">Command parameter to be passed in</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void MouseEnterExecute(object parameter)
        {
            try
            {
                // Same update as on leave, so the cursor matches the mark under the pointer on
                // entry.
                scaleEndPoint = ManuscriptWorkPaneVM.GetFullScaleMousePositionToPage();
                ChangeCursorMove();
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                x.HandleException();
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.MouseEnterExecute, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                e.HandleException();
            }
            finally
            {
            } // try-catch-finally
        } // MouseEnterExecute

        #endregion

        #region Command

        /// <summary>
        /// Gets the PreviewMouseMoveCommand command.
        /// </summary>
        /// <value>The PreviewMouseMoveCommand command.</value>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand PreviewMouseMoveCommand
        {
            get
            {
                try
                {
                    // Mouse moves drive rubber-band drawing, mark dragging and hover cursors
                    // through previewMouseMoveExecute.
                    if (_previewMouseMoveCommand == null)
                    {
                        _previewMouseMoveCommand = new CDtIntegrateRelayCommand(parameter => this.previewMouseMoveExecute(parameter), null, CommonStatusViewModel, false);
                    } // if
                    return _previewMouseMoveCommand;
                }
                catch (LE_Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    x.HandleException();
                    return _previewMouseMoveCommand;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.get_PreviewMouseMoveCommand, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                    e.HandleException();
                    return _previewMouseMoveCommand;
                } // try-catch
            } // get
        } // PreviewMouseMoveCommand
        #endregion

        #region Execute Method - Related to Commands

        /// <summary>
        /// Occurs black out mode reacts for mouse move.
        /// </summary>
        /// <param name="parameter">Command parameter to be passed in</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void previewMouseMoveExecute(object parameter)
        {
            try
            {
                // Syncs the scale with the zoom before any polygon is built.
                WorkPaneManager.ScaleOle.ScaleX = commonStatusViewModel.Zoom;
                WorkPaneManager.ScaleOle.ScaleY = commonStatusViewModel.Zoom;
                // Direct casts: a parameter that is not CDtTriggerActionCommandArgs carrying
                // MouseEventArgs throws InvalidCastException, which the general catch handles.
                CDtTriggerActionCommandArgs commandParameter = (CDtTriggerActionCommandArgs)parameter;
                MouseEventArgs eventArgs = (MouseEventArgs)commandParameter.EventArgs;
                // The scroll viewer is refreshed from the command parameter on every move.
                this.BlackoutScrollViewer = commandParameter.CommandParameter as ScrollViewer;
                Point mousePoint = ManuscriptWorkPaneVM.GetFullScaleMousePositionToPage();
                ScaleEndPoint = mousePoint;
                // The pointer position relative to the scroll viewer drives auto-scroll.
                scrollLocation = eventArgs.GetPosition(BlackoutScrollViewer);
                bool isTextBOM = false;

                if (BlackOutMarks != null)
                {
                    // Decides whether the mark hit at the press lies over text, which blocks
                    // moving and changes the cursor.
                    if (BlackOutMarks[CommonStatusViewModel.DocumentViewModel.CurrentPageIndex].Count > 0
                        && ObjectHitIndex != -1
                        && BlackOutMarks[CommonStatusViewModel.DocumentViewModel.CurrentPageIndex][ObjectHitIndex].IsOverText)
                    {
                        isTextBOM = true;
                    } // if
                } // if

                // The drag branch runs only while a press is recorded and the left button is still
                // physically down.
                if (IsMouseLeftDown && Mouse.LeftButton == MouseButtonState.Pressed)
                {
                    // Capture keeps move events arriving if the pointer leaves the pane during the
                    // drag.
                    if (CommonViewModel.IsWithinScrollPane(ScaleEndPoint))
                    {
                        ManuscriptWorkPaneVM.WorkPane.CaptureMouse();
                    } // if

                    // Until a drag starts, tiny moves are ignored.
                    if (!IsDragging)
                    {
                        // Both axes must stay under the system drag distance to ignore the move.
                        // Example: with a minimum of 4, a move of (3, 2) is ignored and (5, 0)
                        // starts the drag.
                        if (Math.Abs(ScaleEndPoint.X - ScaleStartPoint.X) < SystemParameters.MinimumHorizontalDragDistance
                            && Math.Abs(ScaleEndPoint.Y - ScaleStartPoint.Y) < SystemParameters.MinimumVerticalDragDistance)
                        {
                            return;
                        } // if
                    } // if

                    // Scrolls the pane when the pointer nears its edge.
                    CommonViewModel.AutoScrollEditPane(scrollLocation, BlackoutScrollViewer);

                    // No mark under the press: draw the rubber band if the press began on the
                    // image, else show the No cursor.
                    if (ObjectHitIndex == -1)
                    {
                        // The press point, not the current point, decides whether a new mark may
                        // be drawn.
                        if (CommonViewModel.IsWithinImage(ScaleStartPoint))
                        {
                            RenderBlackOutArea();
                            // Remove-then-add keeps one rubber band on the canvas, placed last
                            // among the children.
                            WorkPaneCanvas.Children.Remove(BlackOutMark);
                            WorkPaneCanvas.Children.Add(BlackOutMark);

                            // The custom cursor shows over the work pane and No outside it.
                            if (CDtManuscriptWorkPaneViewModel.IsMouseOverWorkPane())
                            {
                                Mouse.OverrideCursor = CustomBlotOut;
                            }
                            else
                            {
                                Mouse.OverrideCursor = System.Windows.Input.Cursors.No;
                            } // if-else
                        }
                        else
                        {
                            Mouse.OverrideCursor = System.Windows.Input.Cursors.No;
                        } // if-else

                        // Set in both image cases, so a release after this move skips the
                        // Ctrl/Shift toggle.
                        IsDragging = true;
                        return;
                    }
                    else
                    {
                        // A selected non-text mark under the press is dragged through the adorner;
                        // other hit marks do not move.
                        if (SelectedBlackOutMarkIdxs.Contains(ObjectHitIndex) && !isTextBOM)
                        {
                            // Recomputes the offset before starting or updating the adorner.
                            UpdateObjectPosition();

                            // The first qualifying move creates the adorner; later moves update
                            // it.
                            if (!IsDragging)
                            {
                                DragStarted();
                            }
                            else
                            {
                                DragMoved();
                            } // if-else

                            ChangeCursorMove();
                        } // if

                        // Set even when the hit mark is unselected or over text, which swallows
                        // keys and prevents the release toggle.
                        IsDragging = true;
                    } // if-else
                }
                else
                {
                    // Hover without a drag: hit testing updates ObjectHitIndex, and the cursor
                    // depends on what is under the pointer.
                    bool isHit = CheckHitBlackoutMarks(ScaleEndPoint);

                    // Over empty pane area, the cursor shows whether a new mark can start here.
                    if (!isHit && CommonViewModel.IsWithinScrollPane(ScaleEndPoint))
                    {
                        Point mousePointForImage = CommonStatusViewModel.ManuscriptWorkPaneViewModel.GetFullScaleMousePositionToPage();
                        Rect workPaneRect = CommonStatusViewModel.ManuscriptWorkPaneViewModel.GetViewportArea();

                        // Off the image, the cursor is the default past the viewport's right or
                        // bottom edge, and No elsewhere.
                        if (!CDtManuscriptWorkPaneViewModel.IsMouseOverImage())
                        {
                            // Compares the page point with the viewport's right and bottom edges.
                            if (mousePointForImage.X > workPaneRect.Right || mousePointForImage.Y > workPaneRect.Bottom)
                            {
                                Mouse.OverrideCursor = null;
                            }
                            else
                            {
                                Mouse.OverrideCursor = System.Windows.Input.Cursors.No;
                            } // if-else
                        }
                        else
                        {
                            Mouse.OverrideCursor = CustomBlotOut;
                        } // if-else

                        return;
                    } // if
                } // if-else

                // A text mark cannot be moved, so it shows No during a drag and the default cursor
                // otherwise.
                if (isTextBOM)
                {
                    if (isDragging)
                    {
                        Mouse.OverrideCursor = System.Windows.Input.Cursors.No;
                    }
                    else
                    {
                        Mouse.OverrideCursor = null;
                    } // if-else
                }
                else
                {
                    // Other cases defer to ChangeCursorMove.
                    ChangeCursorMove();
                } // if-else
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                x.HandleException();
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.previewMouseMoveExecute, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                e.HandleException();
            }
            finally
            {
            } // try-catch-finally
        } // previewMouseMoveExecute

        /// <summary>
        /// Changes the cursor to move.
        /// </summary>
        private void ChangeCursorMove()
        {
            try
            {
                // Finds the topmost non-text mark under the pointer, scanning from last to first.
                int textBomIndex = -1;

                if (BlackOutMarks != null)
                {
                    // The scan runs only when marks are allocated.
                    for (int nIdx = BlackOutMarks[CommonStatusViewModel.DocumentViewModel.CurrentPageIndex].Count - 1; nIdx >= 0; --nIdx)
                    {
                        // Text marks are skipped, so they never get the drag cursor.
                        if (BlackOutMarks[CommonStatusViewModel.DocumentViewModel.CurrentPageIndex][nIdx].IsHit(ScaleEndPoint) && !BlackOutMarks[CommonStatusViewModel.DocumentViewModel.CurrentPageIndex][nIdx].IsOverText)
                        {
                            textBomIndex = nIdx;
                            break;
                        } // if
                    } // for

                	// While dragging, or over a selected non-text mark inside the work pane,
                	// ChangeCursorCopy picks the cursor.
                	if (IsDragging || (textBomIndex != -1 && SelectedBlackOutMarkIdxs.Contains(textBomIndex) && CDtManuscriptWorkPaneViewModel.IsMouseOverWorkPane()))
                	{
                	    CommonViewModel.ChangeCursorCopy(ScaleEndPoint);
                	    return;
                	} // if
                } // if

                // In every other case the override is cleared.
                Mouse.OverrideCursor = null;
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                // The override is cleared before rethrowing, so an error does not leave a stale
                // cursor.
                Mouse.OverrideCursor = null;
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                LE_Exception e = new LE_Exception(CLASS_ID, (int)Method_ID.ChangeCursorMove, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                Mouse.OverrideCursor = null;
                throw e;
            }
            finally
            {
            } // try-catch-finally
        } // ChangeCursorMove
        #endregion
    } // LE_BlackOutWorkPaneViewModel
} // namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
