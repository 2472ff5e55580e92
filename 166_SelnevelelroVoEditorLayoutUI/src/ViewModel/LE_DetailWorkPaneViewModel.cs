using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    /// <summary>
    /// Work pane view model of the detail mode (LE_DetailMode.DetailWorkPaneViewModel). It turns the mouse and key
    /// events of the work pane, which the integrate editor hands on (LE_DetailMode.objEditCommandEntry), into the
    /// detail status view model's jobs: selecting the page's objects (click, Ctrl/Shift+click, Ctrl+A), moving them
    /// (drag, arrow keys) or copying them (Ctrl+drag), creating a text object where the page is clicked while the
    /// create-text button is on, editing a text object on a double click, and the context menu. It draws the selection
    /// borders of the selected objects on the work pane canvas.
    /// </summary>
    public class LE_DetailWorkPaneViewModel : CDtViewModelBase, IDisposable
    {
        #region Constants

        /// <summary>
        /// Passed with a Method_ID value into every LE_Exception raised in this class.
        /// </summary>
        private const int CLASS_ID = 15;

        /// <summary>
        /// Thickness of a selection border (canvas pixels)
        /// </summary>
        private const double SELECTION_BORDER_THICKNESS = 1.0;

        #endregion

        #region Enumerations

        /// <summary>
        /// Method ids passed to LE_Exception. Each takes its number from its position, so a new entry belongs at the end.
        /// </summary>
        private enum Method_ID
        {
            LE_DetailWorkPaneViewModel,
            Dispose,
            ClearInstances,
            ChangeModeInitialize,
            detailStatusViewModelPropertyChanged,
            UpdateSelectionBorder,
            RedrawSelectionBorders,
            HitTest,
            SetOuterMostIndex,
            IsMovedBoundWithinEditArea,
            RevertUngroupedObjects,
            UpdateTextFontSetting,
            ChangeCursorMove,
            LoadedExecute,
            previewMouseLeftButtonDownExecute,
            previewMouseMoveExecute,
            previewMouseLeftButtonUpExecute,
            previewMouseRightButtonUpExecute,
            PreviewKeyDownExecute,
            PreviewKeyUpExecute,
            ContextMenuOpeningExecute,
            MouseLeaveExecute,
            MouseEnterExecute,
            OpenContextMenu,
            get_Command,
            CreateContextMenu,
        }

        #endregion

        #region Fields

        /// <summary>
        /// The detail mode that owns this view model
        /// </summary>
        private LE_DetailMode detailMode;

        /// <summary>
        /// Canvas the selection borders are drawn on
        /// </summary>
        private Canvas workPaneCanvas;

        /// <summary>
        /// Element that frames the edit area; it is scrolled into view to show a search match
        /// </summary>
        private FrameworkElement detailFrameworkElement;

        /// <summary>
        /// Grid the text box is put on while a text object is created or edited
        /// </summary>
        private Grid detailFrameworkGrid;

        /// <summary>
        /// Context menu of the work pane
        /// </summary>
        private ContextMenu detailModeContextMenu;

        /// <summary>
        /// Where the left button went down (page units)
        /// </summary>
        private Point scaleStartPoint;

        /// <summary>
        /// Where the mouse is now (page units)
        /// </summary>
        private Point scaleEndPoint;

        /// <summary>
        /// Index of the object under the mouse when the button went down, -1 for none
        /// </summary>
        private int objectHitIndex = -1;

        /// <summary>
        /// Whether the selected objects are being dragged
        /// </summary>
        private bool isDragging;

        /// <summary>
        /// Whether the left button went down on this pane and is still held
        /// </summary>
        private bool isMouseLeftDown;

        /// <summary>
        /// Whether the hit object was added to the selection by this Ctrl/Shift click (it is then not removed on release)
        /// </summary>
        private bool ctrlShiftMulSelectFlag;

        /// <summary>
        /// Bounds enclosing the selected objects (page units), found by SetOuterMostIndex
        /// </summary>
        private Rect outerMostBounds = Rect.Empty;

        private CDtIntegrateRelayCommand m_loadedCommand;
        private CDtIntegrateRelayCommand m_previewMouseLeftButtonDownCommand;
        private CDtIntegrateRelayCommand m_previewMouseLeftButtonUpCommand;
        private CDtIntegrateRelayCommand m_previewMouseMoveCommand;
        private CDtIntegrateRelayCommand m_previewMouseRightButtonUpCommand;
        private CDtIntegrateRelayCommand m_previewKeyDownCommand;
        private CDtIntegrateRelayCommand m_previewKeyUpCommand;
        private CDtIntegrateRelayCommand m_contextMenuOpeningCommand;
        private CDtIntegrateRelayCommand m_mouseLeaveCommand;
        private CDtIntegrateRelayCommand m_mouseEnterCommand;

        /// <summary>
        /// Track whether Dispose has been called.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Prefixed to method names in log entries
        /// </summary>
        private readonly string DeclaringTypeString = MethodBase.GetCurrentMethod().DeclaringType.Name;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the view model over the detail work pane's canvas, frame element and grid.
        /// </summary>
        /// <param name="detailMode">The detail mode</param>
        /// <param name="workPaneCanvas">Canvas the selection borders are drawn on</param>
        /// <param name="detailFrameworkElement">Element that frames the edit area</param>
        /// <param name="detailFrameworkGrid">Grid the text box is put on</param>
        internal LE_DetailWorkPaneViewModel(LE_DetailMode detailMode, Canvas workPaneCanvas, FrameworkElement detailFrameworkElement, Grid detailFrameworkGrid)
        {
            try
            {
                if (detailMode == null)
                {
                    throw new ArgumentNullException("detailMode");
                }
                if (workPaneCanvas == null)
                {
                    throw new ArgumentNullException("workPaneCanvas");
                }
                if (detailFrameworkElement == null)
                {
                    throw new ArgumentNullException("detailFrameworkElement");
                }
                if (detailFrameworkGrid == null)
                {
                    throw new ArgumentNullException("detailFrameworkGrid");
                }

                this.detailMode = detailMode;
                this.workPaneCanvas = workPaneCanvas;
                this.detailFrameworkElement = detailFrameworkElement;
                this.detailFrameworkGrid = detailFrameworkGrid;
                this.detailModeContextMenu = CreateContextMenu();
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.LE_DetailWorkPaneViewModel, x, true);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the detail status view model
        /// </summary>
        internal LE_DetailStatusViewModel DetailStatusViewModel
        {
            get { return detailMode.DetailStatusViewModel; }
        }

        /// <summary>
        /// Gets the common view model of the layout editor
        /// </summary>
        internal LE_CommonViewModel CommonViewModel
        {
            get { return detailMode.CommonViewModel; }
        }

        /// <summary>
        /// Gets the state the work panes share
        /// </summary>
        internal LE_WorkpaneManager WorkPaneManager
        {
            get { return detailMode.CommonViewModel.WorkPaneManager; }
        }

        /// <summary>
        /// Gets the integrate editor's common status view model
        /// </summary>
        internal CDtCommonStatusViewModel CommonStatusViewModel
        {
            get { return detailMode.EditorParameter.CommonStatusViewModel; }
        }

        /// <summary>
        /// Gets the integrate editor's manuscript work pane view model, which hosts the work pane over the page
        /// </summary>
        internal CDtManuscriptWorkPaneViewModel ManuscriptWorkPaneVM
        {
            get { return CommonStatusViewModel.ManuscriptWorkPaneViewModel; }
        }

        /// <summary>
        /// Gets the canvas the selection borders are drawn on
        /// </summary>
        public Canvas WorkPaneCanvas
        {
            get { return workPaneCanvas; }
        }

        /// <summary>
        /// Gets the element that frames the edit area
        /// </summary>
        internal FrameworkElement DetailFrameworkElement
        {
            get { return detailFrameworkElement; }
        }

        /// <summary>
        /// Gets the grid the text box is put on
        /// </summary>
        internal Grid DetailFrameworkGrid
        {
            get { return detailFrameworkGrid; }
        }

        /// <summary>
        /// Gets the context menu of the work pane
        /// </summary>
        internal ContextMenu DetailModeContextMenu
        {
            get { return detailModeContextMenu; }
        }

        /// <summary>
        /// Gets where the left button went down (page units); a text box is created or opened there
        /// </summary>
        internal Point ScaleStartPoint
        {
            get { return scaleStartPoint; }
        }

        /// <summary>
        /// Gets or sets the index of the object under the mouse when the button went down, -1 for none
        /// </summary>
        internal int ObjectHitIndex
        {
            get { return objectHitIndex; }
            set { objectHitIndex = value; }
        }

        /// <summary>
        /// Gets whether the selected objects are being dragged
        /// </summary>
        internal bool IsDragging
        {
            get { return isDragging; }
        }

        /// <summary>
        /// Gets or sets whether the last selection was made by select all
        /// </summary>
        internal bool IsSelectAllFlag { get; set; }

        /// <summary>
        /// Gets or sets whether the font size was changed from the ribbon while a text object is edited
        /// </summary>
        internal bool IsFontSizeUpdated { get; set; }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the command the work pane runs when it is loaded, with its enclosing scroll viewer
        /// </summary>
        public CDtIntegrateRelayCommand LoadedCommand
        {
            get { return GetCommand(ref m_loadedCommand, LoadedExecute); }
        }

        /// <summary>
        /// Gets the command for the left button going down
        /// </summary>
        public CDtIntegrateRelayCommand PreviewMouseLeftButtonDownCommand
        {
            get { return GetCommand(ref m_previewMouseLeftButtonDownCommand, previewMouseLeftButtonDownExecute); }
        }

        /// <summary>
        /// Gets the command for the left button going up
        /// </summary>
        public CDtIntegrateRelayCommand PreviewMouseLeftButtonUpCommand
        {
            get { return GetCommand(ref m_previewMouseLeftButtonUpCommand, previewMouseLeftButtonUpExecute); }
        }

        /// <summary>
        /// Gets the command for the mouse moving
        /// </summary>
        public CDtIntegrateRelayCommand PreviewMouseMoveCommand
        {
            get { return GetCommand(ref m_previewMouseMoveCommand, previewMouseMoveExecute); }
        }

        /// <summary>
        /// Gets the command for the right button going up
        /// </summary>
        public CDtIntegrateRelayCommand PreviewMouseRightButtonUpCommand
        {
            get { return GetCommand(ref m_previewMouseRightButtonUpCommand, previewMouseRightButtonUpExecute); }
        }

        /// <summary>
        /// Gets the command for a key going down
        /// </summary>
        public CDtIntegrateRelayCommand PreviewKeyDownCommand
        {
            get { return GetCommand(ref m_previewKeyDownCommand, PreviewKeyDownExecute); }
        }

        /// <summary>
        /// Gets the command for a key going up
        /// </summary>
        public CDtIntegrateRelayCommand PreviewKeyUpCommand
        {
            get { return GetCommand(ref m_previewKeyUpCommand, PreviewKeyUpExecute); }
        }

        /// <summary>
        /// Gets the command for the context menu opening
        /// </summary>
        public CDtIntegrateRelayCommand ContextMenuOpeningCommand
        {
            get { return GetCommand(ref m_contextMenuOpeningCommand, ContextMenuOpeningExecute); }
        }

        /// <summary>
        /// Gets the command for the mouse leaving the pane
        /// </summary>
        public CDtIntegrateRelayCommand MouseLeaveCommand
        {
            get { return GetCommand(ref m_mouseLeaveCommand, MouseLeaveExecute); }
        }

        /// <summary>
        /// Gets the command for the mouse entering the pane
        /// </summary>
        public CDtIntegrateRelayCommand MouseEnterCommand
        {
            get { return GetCommand(ref m_mouseEnterCommand, MouseEnterExecute); }
        }

        /// <summary>
        /// Creates a command on first read; it runs only while the integrate editor accepts commands.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private CDtIntegrateRelayCommand GetCommand(ref CDtIntegrateRelayCommand io_command, Action<object> i_execute)
        {
            try
            {
                if (io_command == null)
                {
                    io_command = new CDtIntegrateRelayCommand(i_execute, null, CommonStatusViewModel, false);
                }
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                x.HandleException();
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                new LE_Exception(CLASS_ID, (int)Method_ID.get_Command, x, WorkPaneManager.IsOleOpen).HandleException();
            }
            return io_command;
        }

        #endregion

        #region Mode and page

        /// <summary>
        /// Loaded: the pane is shown over the page. The first entry registers the mode's commands with the integrate
        /// editor and loads the current page's objects.
        /// </summary>
        /// <param name="parameter">The scroll viewer that encloses the work pane</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void LoadedExecute(object parameter)
        {
            try
            {
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, new object[] { parameter });
                CommonViewModel.PrepareGeometryGroup();
                SyncScale();
                CommonViewModel.UpdateEditAreaBounds();

                if (parameter != null)
                {
                    detailMode.objEditCommandEntry();
                    CommonViewModel.IsWordSearched = false;
                    CommonViewModel.InputString = string.Empty;
                    CommonViewModel.IsSwitchedMode = true;
                    CommonViewModel.CommonScrollViewer = parameter as ScrollViewer;
                    detailFrameworkElement.Margin = new Thickness(0);
                    LoadPageObjects();
                    CDtUIUtility.SetFocusPane(DtPane.WorkPane);
                }
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                x.HandleException();
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                new LE_Exception(CLASS_ID, (int)Method_ID.LoadedExecute, x, WorkPaneManager.IsOleOpen).HandleException();
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Called when the detail mode is entered again: the pane's state of the last visit is dropped and the current
        /// page's objects are loaded.
        /// </summary>
        /// <param name="isModeChanged">Whether the mode was switched to (true) rather than the page reloaded</param>
        internal void ChangeModeInitialize(bool isModeChanged)
        {
            try
            {
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, new object[] { isModeChanged });
                isDragging = false;
                isMouseLeftDown = false;
                objectHitIndex = -1;
                IsSelectAllFlag = false;
                CommonViewModel.PrepareGeometryGroup();
                SyncScale();
                CommonViewModel.UpdateEditAreaBounds();
                if (isModeChanged)
                {
                    LoadPageObjects();
                }
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.ChangeModeInitialize, x, WorkPaneManager.IsOleOpen);
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Follows the detail status view model: a new zoom redraws the selection borders at the new scale; a new page
        /// loads that page's objects with nothing selected.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void detailStatusViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "Zoom")
                {
                    SyncScale();
                    CommonViewModel.UpdateEditAreaBounds();
                    RedrawSelectionBorders();
                }
                else if (e.PropertyName == "CurrentPageIndex")
                {
                    objectHitIndex = -1;
                    IsSelectAllFlag = false;
                    LoadPageObjects();
                }
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                x.HandleException();
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                new LE_Exception(CLASS_ID, (int)Method_ID.detailStatusViewModelPropertyChanged, x, WorkPaneManager.IsOleOpen).HandleException();
            }
        }

        /// <summary>
        /// Loads the current page's objects into the detail status view model, with nothing selected.
        /// </summary>
        private void LoadPageObjects()
        {
            if (CommonStatusViewModel.DocumentViewModel.CurrentPageIndex == -1)
            {
                return;
            }
            DetailStatusViewModel.InitializeObjects(DetailStatusViewModel.GetObjectInfos());
            DetailStatusViewModel.DeselectAllObjects(null);
        }

        /// <summary>
        /// Makes the shared scale follow the current zoom.
        /// </summary>
        private void SyncScale()
        {
            WorkPaneManager.ScaleOle.ScaleX = CommonStatusViewModel.Zoom;
            WorkPaneManager.ScaleOle.ScaleY = CommonStatusViewModel.Zoom;
        }

        /// <summary>
        /// Drops the pane's per-visit state when the detail mode is left.
        /// </summary>
        internal void ClearInstances()
        {
            try
            {
                isDragging = false;
                isMouseLeftDown = false;
                objectHitIndex = -1;
                IsSelectAllFlag = false;
                outerMostBounds = Rect.Empty;
                workPaneCanvas.Children.Clear();
                if (detailModeContextMenu.IsOpen)
                {
                    detailModeContextMenu.IsOpen = false;
                }
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.ClearInstances, x, WorkPaneManager.IsOleOpen);
            }
        }

        #endregion

        #region Selection

        /// <summary>
        /// Draws or removes the selection border of an object of the current page.
        /// </summary>
        /// <param name="objIdx">Index of the object</param>
        /// <param name="isSelected">True to draw the border, false to remove it</param>
        internal void UpdateSelectionBorder(int objIdx, bool isSelected)
        {
            try
            {
                Rect[] bounds = DetailStatusViewModel.DetailPageInfoProperty.GetElementBounds();
                RectangleGeometry[] rectGeometry = WorkPaneManager.GetRectGeometry();
                if (objIdx < 0 || bounds == null || objIdx >= bounds.Length || rectGeometry == null || objIdx >= rectGeometry.Length)
                {
                    return;
                }
                if (WorkPaneManager.RectGeometryGroup == null)
                {
                    WorkPaneManager.RectGeometryGroup = new GeometryGroup();
                }
                if (WorkPaneManager.RectPath == null)
                {
                    WorkPaneManager.RectPath = new System.Windows.Shapes.Path();
                }

                if (rectGeometry[objIdx] != null)
                {
                    WorkPaneManager.RectGeometryGroup.Children.Remove(rectGeometry[objIdx]);
                    rectGeometry[objIdx] = null;
                }
                if (isSelected)
                {
                    rectGeometry[objIdx] = new RectangleGeometry(DetailStatusViewModel.ElemBoundsToScaleGrid(bounds[objIdx]));
                    WorkPaneManager.RectGeometryGroup.Children.Add(rectGeometry[objIdx]);
                }

                // Every border is in one geometry group drawn by one path, so overlapping borders keep their outlines.
                WorkPaneManager.RectGeometryGroup.FillRule = FillRule.Nonzero;
                WorkPaneManager.RectPath.Data = WorkPaneManager.RectGeometryGroup;
                WorkPaneManager.RectPath.Stroke = DetailStatusViewModel.RectBrush ?? Brushes.Gray;
                WorkPaneManager.RectPath.StrokeThickness = SELECTION_BORDER_THICKNESS;
                WorkPaneManager.RectPath.IsHitTestVisible = false;
                if (!workPaneCanvas.Children.Contains(WorkPaneManager.RectPath))
                {
                    if (WorkPaneManager.RectPath.Parent is Panel)
                    {
                        ((Panel)WorkPaneManager.RectPath.Parent).Children.Remove(WorkPaneManager.RectPath);
                    }
                    workPaneCanvas.Children.Add(WorkPaneManager.RectPath);
                }
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.UpdateSelectionBorder, x, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Redraws the borders of the selected objects at the current scale.
        /// </summary>
        private void RedrawSelectionBorders()
        {
            try
            {
                foreach (int selectedIndex in DetailStatusViewModel.DetailPageInfoProperty.SelectedObjectIndex.ToArray())
                {
                    UpdateSelectionBorder(selectedIndex, true);
                }
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.RedrawSelectionBorders, x, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Finds the topmost object of the current page under a point.
        /// </summary>
        /// <param name="i_point">The point (page units)</param>
        /// <returns>Index of the object, -1 for none</returns>
        private int HitTest(Point i_point)
        {
            try
            {
                Rect[] bounds = DetailStatusViewModel.DetailPageInfoProperty.GetElementBounds();
                if (bounds == null)
                {
                    return -1;
                }
                // The last object is drawn last, so it is the one on top.
                for (int index = bounds.Length - 1; index >= 0; index--)
                {
                    if (bounds[index].Contains(i_point))
                    {
                        return index;
                    }
                }
                return -1;
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.HitTest, x, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Selects the hit object, or adds it to the selection.
        /// </summary>
        /// <param name="i_objIdx">Index of the object</param>
        private void SelectObject(int i_objIdx)
        {
            DetailStatusViewModel.AddObjectIndex(i_objIdx);
            UpdateSelectionBorder(i_objIdx, true);
            detailMode.DetailStatusBarViewModel.UpdateSelectionCount(null);
        }

        /// <summary>
        /// Takes an object out of the selection.
        /// </summary>
        /// <param name="i_objIdx">Index of the object</param>
        private void DeselectObject(int i_objIdx)
        {
            DetailStatusViewModel.RemoveObjectIndex(i_objIdx);
            UpdateSelectionBorder(i_objIdx, false);
            detailMode.DetailStatusBarViewModel.UpdateSelectionCount(null);
        }

        /// <summary>
        /// Finds the bounds enclosing the selected objects, for IsMovedBoundWithinEditArea.
        /// </summary>
        internal void SetOuterMostIndex()
        {
            try
            {
                Rect[] bounds = DetailStatusViewModel.DetailPageInfoProperty.GetElementBounds();
                outerMostBounds = Rect.Empty;
                foreach (int selectedIndex in DetailStatusViewModel.DetailPageInfoProperty.SelectedObjectIndex)
                {
                    if (bounds == null || selectedIndex < 0 || selectedIndex >= bounds.Length)
                    {
                        continue;
                    }
                    Rect bound = bounds[selectedIndex];
                    outerMostBounds.Union(bound);
                }
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.SetOuterMostIndex, x, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Whether the selected objects stay inside the edit area when they are moved by the pending offset
        /// (WorkPaneManager.ObjPosition). SetOuterMostIndex must have run for the current selection.
        /// </summary>
        /// <returns>True when they stay inside; false when there is nothing selected or they would leave it</returns>
        internal bool IsMovedBoundWithinEditArea()
        {
            try
            {
                if (outerMostBounds.IsEmpty)
                {
                    return false;
                }
                Rect moved = outerMostBounds;
                moved.Offset(WorkPaneManager.ObjPosition.X, WorkPaneManager.ObjPosition.Y);
                return CommonViewModel.IsPointWithinEditArea(moved.TopLeft) && CommonViewModel.IsPointWithinEditArea(moved.BottomRight);
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.IsMovedBoundWithinEditArea, x, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Before a text object is committed: the text command is told which objects of a group the text belongs to.
        /// This pane opens a text object on its own (a double click on a text object of the page), so unless the
        /// objects of a group were set for it, that list is empty (the command reads it as no group).
        /// </summary>
        internal void RevertUngroupedObjects()
        {
            try
            {
                if (DetailStatusViewModel.targetGroupObjectIndexes == null)
                {
                    DetailStatusViewModel.targetGroupObjectIndexes = new int[0];
                }
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.RevertUngroupedObjects, x, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Shows the font of the selection (or of the text being edited) on the ribbon. A font setting just changed
        /// from the ribbon (Name, Size, ...) is left as the user set it.
        /// </summary>
        /// <param name="updatedFontSetting">The LE_UpdatedFontSetting changed from the ribbon, or null</param>
        internal void UpdateTextFontSetting(object updatedFontSetting)
        {
            try
            {
                LE_UpdatedFontSetting updated = updatedFontSetting is LE_UpdatedFontSetting
                    ? (LE_UpdatedFontSetting)updatedFontSetting : LE_UpdatedFontSetting.None;
                if (updated != LE_UpdatedFontSetting.Name)
                {
                    DetailStatusViewModel.UpdateFontNameDisplay();
                }
                if (updated != LE_UpdatedFontSetting.Size && !IsFontSizeUpdated)
                {
                    DetailStatusViewModel.UpdateFontSizeDisplay();
                }
                if (updated != LE_UpdatedFontSetting.Weight)
                {
                    DetailStatusViewModel.UpdateFontWeightDisplay();
                }
                if (updated != LE_UpdatedFontSetting.Style)
                {
                    DetailStatusViewModel.UpdateFontStyleDisplay();
                }
                if (updated != LE_UpdatedFontSetting.Color)
                {
                    DetailStatusViewModel.UpdateFontColorDisplay();
                }
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.UpdateTextFontSetting, x, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Sets the cursor for where the mouse is: the move or copy cursor while dragging or over a selected object,
        /// else the default.
        /// </summary>
        internal void ChangeCursorMove()
        {
            try
            {
                if (DetailStatusViewModel.IsCreatingOrEditingText)
                {
                    // The text box and the create-text tool keep their own cursor.
                    return;
                }
                int hitIndex = HitTest(scaleEndPoint);
                if (isDragging || (hitIndex != -1
                    && DetailStatusViewModel.DetailPageInfoProperty.SelectedObjectIndex.Contains(hitIndex)
                    && CDtManuscriptWorkPaneViewModel.IsMouseOverWorkPane()))
                {
                    CommonViewModel.ChangeCursorCopy(scaleEndPoint);
                    return;
                }
                Mouse.OverrideCursor = null;
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                Mouse.OverrideCursor = null;
                throw;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                Mouse.OverrideCursor = null;
                throw new LE_Exception(CLASS_ID, (int)Method_ID.ChangeCursorMove, x, WorkPaneManager.IsOleOpen);
            }
        }

        #endregion

        #region Mouse and keys

        /// <summary>
        /// Left button down: finishes an open text box, creates a text object where the create-text tool is used,
        /// opens a text object on a double click, or selects the object under the mouse (Ctrl/Shift adds to the
        /// selection); a click on no object clears the selection.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void previewMouseLeftButtonDownExecute(object parameter)
        {
            try
            {
                if (CommonViewModel.IsWithinScrollBar())
                {
                    ManuscriptWorkPaneVM.CanVerticallyScroll = true;
                    return;
                }
                if (CommonStatusViewModel.DocumentViewModel.CurrentPageIndex == -1)
                {
                    return;
                }
                MouseButtonEventArgs e = (parameter as CDtTriggerActionCommandArgs).EventArgs as MouseButtonEventArgs;
                SyncScale();
                Point mousePoint = ManuscriptWorkPaneVM.GetFullScaleMousePositionToPage();
                scaleStartPoint = mousePoint;
                scaleEndPoint = mousePoint;

                // A click outside the open text box commits it; a click inside is the text box's own.
                if (DetailStatusViewModel.textBox != null)
                {
                    if (!DetailStatusViewModel.textBox.IsMouseOver)
                    {
                        DetailStatusViewModel.FinalizeTextBox();
                        if (e != null)
                        {
                            e.Handled = true;
                        }
                    }
                    return;
                }

                // Scrolling stays off while the button is held; the button-up handler turns it back on.
                ManuscriptWorkPaneVM.CanVerticallyScroll = false;

                if (DetailStatusViewModel.IsCreatingText)
                {
                    if (CommonViewModel.IsPointWithinEditArea(mousePoint))
                    {
                        DetailStatusViewModel.DeselectAllObjects(null);
                        DetailStatusViewModel.CreateText(mousePoint);
                    }
                    if (e != null)
                    {
                        e.Handled = true;
                    }
                    return;
                }

                objectHitIndex = HitTest(mousePoint);
                ctrlShiftMulSelectFlag = false;

                if (e != null && e.ClickCount == 2 && objectHitIndex != -1
                    && DetailStatusViewModel.DetailPageInfoProperty.GetElementTypes()[objectHitIndex] == PdfElementType.Text)
                {
                    // Double click on a text object: it is opened in the text box at the clicked point.
                    DetailStatusViewModel.DeselectAllObjects(null);
                    DetailStatusViewModel.textEditIndex = objectHitIndex;
                    DetailStatusViewModel.EditingType = PdfEditingType.EditText;
                    DetailStatusViewModel.EditText();
                    e.Handled = true;
                    return;
                }

                isMouseLeftDown = true;
                IsSelectAllFlag = false;
                bool isCtrlOrShift = (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) != 0;
                if (objectHitIndex == -1)
                {
                    if (!isCtrlOrShift)
                    {
                        DetailStatusViewModel.DeselectAllObjects(null);
                    }
                }
                else if (!DetailStatusViewModel.DetailPageInfoProperty.SelectedObjectIndex.Contains(objectHitIndex))
                {
                    if (!isCtrlOrShift)
                    {
                        DetailStatusViewModel.DeselectAllObjects(null);
                    }
                    SelectObject(objectHitIndex);
                    ctrlShiftMulSelectFlag = isCtrlOrShift;
                }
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
                new LE_Exception(CLASS_ID, (int)Method_ID.previewMouseLeftButtonDownExecute, x, WorkPaneManager.IsOleOpen).HandleException();
            }
        }

        /// <summary>
        /// Mouse move: with the button held on a selected object, drags the selection (its borders follow the mouse and
        /// the pane scrolls at its edges); otherwise only the cursor follows what is under the mouse.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void previewMouseMoveExecute(object parameter)
        {
            try
            {
                if (CommonStatusViewModel.DocumentViewModel.CurrentPageIndex == -1)
                {
                    return;
                }
                SyncScale();
                CDtTriggerActionCommandArgs commandParameter = parameter as CDtTriggerActionCommandArgs;
                MouseEventArgs eventArgs = commandParameter == null ? null : commandParameter.EventArgs as MouseEventArgs;
                scaleEndPoint = ManuscriptWorkPaneVM.GetFullScaleMousePositionToPage();

                if (isMouseLeftDown && Mouse.LeftButton == MouseButtonState.Pressed && objectHitIndex != -1
                    && DetailStatusViewModel.DetailPageInfoProperty.SelectedObjectIndex.Contains(objectHitIndex))
                {
                    double scaledDx = (scaleEndPoint.X - scaleStartPoint.X) * WorkPaneManager.ScaleOle.ScaleX;
                    double scaledDy = (scaleEndPoint.Y - scaleStartPoint.Y) * WorkPaneManager.ScaleOle.ScaleY;
                    if (!isDragging
                        && Math.Abs(scaledDx) < SystemParameters.MinimumHorizontalDragDistance
                        && Math.Abs(scaledDy) < SystemParameters.MinimumVerticalDragDistance)
                    {
                        return;
                    }
                    if (!isDragging)
                    {
                        ManuscriptWorkPaneVM.WorkPane.CaptureMouse();
                    }
                    isDragging = true;
                    WorkPaneManager.ObjPosition = new LE_WorkpaneManager.ObjectPosition()
                    {
                        X = scaleEndPoint.X - scaleStartPoint.X,
                        Y = scaleEndPoint.Y - scaleStartPoint.Y
                    };
                    // The borders of the selection show where the objects go.
                    if (WorkPaneManager.RectPath != null)
                    {
                        WorkPaneManager.RectPath.RenderTransform = new TranslateTransform(scaledDx, scaledDy);
                    }
                    ScrollViewer scrollViewer = CommonViewModel.CommonScrollViewer;
                    if (scrollViewer != null && eventArgs != null)
                    {
                        CommonViewModel.AutoScrollEditPane(eventArgs.GetPosition(scrollViewer), scrollViewer);
                    }
                }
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
                new LE_Exception(CLASS_ID, (int)Method_ID.previewMouseMoveExecute, x, WorkPaneManager.IsOleOpen).HandleException();
            }
        }

        /// <summary>
        /// Left button up: a drag moves the selected objects by the dragged distance (Ctrl copies them there), when
        /// they stay inside the edit area; a Ctrl/Shift click on an object that was already selected takes it out of
        /// the selection.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void previewMouseLeftButtonUpExecute(object parameter)
        {
            try
            {
                CommonViewModel.StopAutoScroll();
                if (!isMouseLeftDown)
                {
                    return;
                }
                bool isCtrlKey = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
                bool isShiftKey = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);

                if (WorkPaneManager.RectPath != null)
                {
                    WorkPaneManager.RectPath.RenderTransform = Transform.Identity;
                }
                if (isDragging)
                {
                    SetOuterMostIndex();
                    if (CDtManuscriptWorkPaneViewModel.IsMouseOverWorkPane() && IsMovedBoundWithinEditArea())
                    {
                        if (isCtrlKey)
                        {
                            DetailStatusViewModel.MoveCopyObjectsCommand();
                        }
                        else
                        {
                            DetailStatusViewModel.MoveObjectsCommand();
                        }
                    }
                    else
                    {
                        RedrawSelectionBorders();
                    }
                }
                else if ((isCtrlKey || isShiftKey) && objectHitIndex != -1 && !ctrlShiftMulSelectFlag
                    && DetailStatusViewModel.DetailPageInfoProperty.SelectedObjectIndex.Contains(objectHitIndex))
                {
                    DeselectObject(objectHitIndex);
                }
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                x.HandleException();
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                new LE_Exception(CLASS_ID, (int)Method_ID.previewMouseLeftButtonUpExecute, x, WorkPaneManager.IsOleOpen).HandleException();
            }
            finally
            {
                WorkPaneManager.ObjPosition = new LE_WorkpaneManager.ObjectPosition();
                isDragging = false;
                isMouseLeftDown = false;
                if (ManuscriptWorkPaneVM.WorkPane != null)
                {
                    ManuscriptWorkPaneVM.WorkPane.ReleaseMouseCapture();
                }
                ManuscriptWorkPaneVM.CanVerticallyScroll = true;
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Right button up: the object under the mouse is selected when it was not, and the context menu opens there.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void previewMouseRightButtonUpExecute(object parameter)
        {
            try
            {
                MouseEventArgs e = (parameter as CDtTriggerActionCommandArgs).EventArgs as MouseEventArgs;
                if ((isMouseLeftDown && Mouse.LeftButton == MouseButtonState.Pressed) || DetailStatusViewModel.textBox != null)
                {
                    if (e != null)
                    {
                        e.Handled = true;
                    }
                    return;
                }
                if (CommonViewModel.IsWithinScrollBar() || CommonStatusViewModel.DocumentViewModel.CurrentPageIndex == -1)
                {
                    return;
                }
                Point mousePoint = ManuscriptWorkPaneVM.GetFullScaleMousePositionToPage();
                objectHitIndex = HitTest(mousePoint);
                if (objectHitIndex != -1 && !DetailStatusViewModel.DetailPageInfoProperty.SelectedObjectIndex.Contains(objectHitIndex))
                {
                    DetailStatusViewModel.DeselectAllObjects(null);
                    SelectObject(objectHitIndex);
                }
                OpenContextMenu(mousePoint, ManuscriptWorkPaneVM.WorkPane);
                if (e != null)
                {
                    e.Handled = true;
                }
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                x.HandleException();
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                new LE_Exception(CLASS_ID, (int)Method_ID.previewMouseRightButtonUpExecute, x, WorkPaneManager.IsOleOpen).HandleException();
            }
        }

        /// <summary>
        /// The manuscript pane's own context menu is not shown over the detail work pane; this pane opens its own.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void ContextMenuOpeningExecute(object parameter)
        {
            try
            {
                ManuscriptWorkPaneVM.SetContextMenu(null);
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                x.HandleException();
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                new LE_Exception(CLASS_ID, (int)Method_ID.ContextMenuOpeningExecute, x, WorkPaneManager.IsOleOpen).HandleException();
            }
        }

        /// <summary>
        /// Keys: Escape cancels the open text box; during a drag every key is consumed; Ctrl+A selects every object;
        /// the arrow keys move the selection (by 5, or 1 with Ctrl).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void PreviewKeyDownExecute(object parameter)
        {
            try
            {
                KeyEventArgs e = (parameter as CDtTriggerActionCommandArgs).EventArgs as KeyEventArgs;
                if (e == null)
                {
                    return;
                }
                if (DetailStatusViewModel.textBox != null)
                {
                    if (e.Key == Key.Escape)
                    {
                        DetailStatusViewModel.RemoveTextBox();
                        e.Handled = true;
                    }
                    // Every other key belongs to the text box.
                    return;
                }
                if (isDragging)
                {
                    e.Handled = true;
                    return;
                }
                if (e.Key == Key.A && e.KeyboardDevice.Modifiers == ModifierKeys.Control)
                {
                    DetailStatusViewModel.SelectAllObjects();
                    e.Handled = true;
                }
                else if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down)
                {
                    if (DetailStatusViewModel.DetailPageInfoProperty.SelectedObjectIndex.Count > 0)
                    {
                        DetailStatusViewModel.MoveObjectsOnKeyCommand(e.Key);
                        e.Handled = true;
                    }
                }
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                x.HandleException();
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                new LE_Exception(CLASS_ID, (int)Method_ID.PreviewKeyDownExecute, x, WorkPaneManager.IsOleOpen).HandleException();
            }
        }

        /// <summary>
        /// The menu key opens the context menu at the last selected object, or at the top left of the page.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void PreviewKeyUpExecute(object parameter)
        {
            try
            {
                KeyEventArgs e = (parameter as CDtTriggerActionCommandArgs).EventArgs as KeyEventArgs;
                if (e == null || e.Key != Key.Apps)
                {
                    return;
                }
                if (!isDragging && DetailStatusViewModel.textBox == null && CommonStatusViewModel.DocumentViewModel.CurrentPageIndex != -1)
                {
                    Point itemPosition = new Point(0, 0);
                    List<int> selected = DetailStatusViewModel.DetailPageInfoProperty.SelectedObjectIndex;
                    if (selected.Count > 0)
                    {
                        itemPosition = DetailStatusViewModel.DetailPageInfoProperty.GetElementBounds()[selected[selected.Count - 1]].TopLeft;
                    }
                    OpenContextMenu(itemPosition, ManuscriptWorkPaneVM.WorkPane);
                }
                e.Handled = true;
            }
            catch (LE_Exception x)
            {
                LE_Defines.LogErrorException(x);
                x.HandleException();
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                new LE_Exception(CLASS_ID, (int)Method_ID.PreviewKeyUpExecute, x, WorkPaneManager.IsOleOpen).HandleException();
            }
        }

        /// <summary>
        /// Mouse leaving the pane: the cursor follows.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void MouseLeaveExecute(object parameter)
        {
            try
            {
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
                new LE_Exception(CLASS_ID, (int)Method_ID.MouseLeaveExecute, x, WorkPaneManager.IsOleOpen).HandleException();
            }
        }

        /// <summary>
        /// Mouse entering the pane: the cursor follows.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void MouseEnterExecute(object parameter)
        {
            try
            {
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
                new LE_Exception(CLASS_ID, (int)Method_ID.MouseEnterExecute, x, WorkPaneManager.IsOleOpen).HandleException();
            }
        }

        #endregion

        #region Context menu

        /// <summary>
        /// Opens the context menu at a point of the page.
        /// </summary>
        /// <param name="i_point">The point (page units)</param>
        /// <param name="i_placementTarget">The element the point is relative to</param>
        private void OpenContextMenu(Point i_point, UIElement i_placementTarget)
        {
            try
            {
                detailModeContextMenu.DataContext = DetailStatusViewModel;
                detailModeContextMenu.PlacementTarget = i_placementTarget;
                detailModeContextMenu.HorizontalOffset = i_point.X * CommonStatusViewModel.Zoom;
                detailModeContextMenu.VerticalOffset = i_point.Y * CommonStatusViewModel.Zoom;
                detailModeContextMenu.Placement = PlacementMode.Relative;
                detailModeContextMenu.IsOpen = true;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.OpenContextMenu, x, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Builds the context menu: cut, copy, paste, delete, select all, group, ungroup and the four z-order moves,
        /// each running the detail status view model's command (the menu's data context).
        /// </summary>
        private ContextMenu CreateContextMenu()
        {
            try
            {
                ContextMenu menu = new ContextMenu();
                AddMenuItem(menu, "Cut", "CutObjectsCommand");
                AddMenuItem(menu, "Copy", "CopyObjectsCommand");
                AddMenuItem(menu, "Paste", "PasteObjectsCommand");
                AddMenuItem(menu, "Delete", "DeleteObjectsCommand");
                AddSeparator(menu);
                AddMenuItem(menu, "Select All", "SelectAllObjectsCommand");
                AddSeparator(menu);
                AddMenuItem(menu, "Group", "GroupObjectsCommand");
                AddMenuItem(menu, "Ungroup", "UngroupObjectsCommand");
                AddSeparator(menu);
                AddMenuItem(menu, "Bring to Front", "BringToFrontCommand");
                AddMenuItem(menu, "Bring Forward", "BringForwardCommand");
                AddMenuItem(menu, "Send Backward", "SendBackwardCommand");
                AddMenuItem(menu, "Send to Back", "SendToBackCommand");
                return menu;
            }
            catch (Exception x)
            {
                LE_Defines.LogErrorException(x);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.CreateContextMenu, x, true);
            }
        }

        /// <summary>
        /// Adds a menu item bound to a command of the menu's data context, in the detail status view model's menu
        /// item style when it has one.
        /// </summary>
        private void AddMenuItem(ContextMenu i_menu, string i_header, string i_commandPath)
        {
            MenuItem item = new MenuItem() { Header = i_header };
            item.SetBinding(MenuItem.CommandProperty, new System.Windows.Data.Binding(i_commandPath));
            Style style = DetailStatusViewModel.MenuItem;
            if (style != null)
            {
                item.Style = style;
            }
            i_menu.Items.Add(item);
        }

        /// <summary>
        /// Adds a separator, in the detail status view model's separator style when it has one.
        /// </summary>
        private void AddSeparator(ContextMenu i_menu)
        {
            Separator separator = new Separator();
            Style style = DetailStatusViewModel.SeparatorItem;
            if (style != null)
            {
                separator.Style = style;
            }
            i_menu.Items.Add(separator);
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Releases the pane's state.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the pane's state once.
        /// </summary>
        /// <param name="disposing">Whether called from Dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    try
                    {
                        ClearInstances();
                    }
                    catch (Exception x)
                    {
                        LE_Defines.LogErrorException(x);
                    }
                    workPaneCanvas = null;
                    detailFrameworkGrid = null;
                    detailFrameworkElement = null;
                    detailModeContextMenu = null;
                }
                m_disposed = true;
            }
        }

        #endregion
    }
}
