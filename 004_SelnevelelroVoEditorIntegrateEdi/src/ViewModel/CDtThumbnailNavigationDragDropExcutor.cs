/*
 * Decides what happens when something is dragged over or dropped on a page-thumbnail list: data
 * that CDtBaseImportProcessor accepts is imported, and page drag data is placed at a computed page
 * index. DragEnter, DragOver and Drop all first check the CanImport gate, then branch on the kind
 * of data being dragged. For page drags, canPageItemDrop asks getDestinationItemObject to hit-test
 * the pointer against the WrapPanel children, and the caller turns the result into an insertion
 * index. The insert-mark line is kept in a field across calls: DragOver shows or hides it, and
 * DragLeave and Drop hide it. DragOver also auto-scrolls when the pointer is near a viewport edge.
 */
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Integrate.DocumentImport;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Editor.Integrate.Editor.Resources;
using Microsoft.Expression.Interactivity.Layout;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// CDtThumbnailNavigationDragDropExcutor
    /// </summary>
    public class CDtThumbnailNavigationDragDropExcutor
    {
        /// <summary>
        /// Result of the hit test: the page view model the drop is placed next to, whether it goes
        /// before it (IsUp true) or after it, and whether a drop is possible. Callers turn it into
        /// an index as Pages.IndexOf(destination), plus one when IsUp is false.
        /// </summary>
        private class CDtDestinationInformation
        {
            public object DestinationItemObject
            {
                get;
                set;
            }
            public bool IsUp
            {
                get;
                set;
            }
            public bool CanDrop
            {
                get;
                set;
            }
            /// <summary>
            /// Defaults mean "no destination, after, not droppable". getDestinationItemObject
            /// overwrites the first two on every path it decides, and canPageItemDrop sets CanDrop.
            /// </summary>
            public CDtDestinationInformation()
            {
                DestinationItemObject = null;
                IsUp = false;
                CanDrop = false;
            }
            /// <summary>
            /// Used when this object is logged as an argument or as a return value.
            /// </summary>
            public override string ToString()
            {
                return String.Format(System.Globalization.CultureInfo.CurrentCulture, "DestinationItemObject : {0} IsUp : {1} CanDrop : {2}", DestinationItemObject, IsUp, CanDrop);
            }
        }

        /// <summary>
        /// Line taken from the "InsetMarkLine" resource and hosted in the adorner layer of the
        /// items presenter the first time setInsertMark runs. It stays null if that setup throws,
        /// and setInsertMark then tries again on its next call. Once created, it is reused and only
        /// ever hidden by this class.
        /// </summary>
        private Line _insertMarkLine = null;

        /// <summary>
        /// Supplies the status view model (import gate, document pages, import processor) and the
        /// utility object that is passed on to CDtDragDropPageExcutor.
        /// </summary>
        private CDtEditorParameter m_editorParameter;

        #region Constants
        /// <summary>
        /// AUTO_SCROLLABLE_AREA_SIZE
        /// </summary>
        public const Int32 AUTO_SCROLLABLE_AREA_SIZE = 15;
        #endregion

        #region CDtThumbnailNavigationDragDropExcutor
        /// <summary>
        /// Private, so an instance can only be created with an editor parameter.
        /// </summary>
        private CDtThumbnailNavigationDragDropExcutor()
        {
        }
        #endregion

        #region Constructor
        /// <summary>
        /// CDtThumbnailNavigationDragDropExcutor Constructor
        /// </summary>
        /// <hidden></hidden>
        /// <param name="i_editorParameter">Editor parameter</param>
        public CDtThumbnailNavigationDragDropExcutor(CDtEditorParameter i_editorParameter)
        {
            // Every handler reads the status view model through this parameter, so it must be set
            // before any handler runs.
            m_editorParameter = i_editorParameter;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// DragEnterCommandExecute Method
        /// </summary>
        /// <param name="i_parameter">parameter</param>
        /// <param name="i_firstItemIndex">First Item Index</param>
        /// <param name="i_lastItemIndex">Last Item Index</param>
        /// <hidden></hidden>
        public void DragEnterCommandExecute(Object i_parameter, Int32 i_firstItemIndex, Int32 i_lastItemIndex)
        {
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                if (i_parameter == null)
                {
                    throw new ArgumentNullException("i_parameter");
                }

                // The trigger arguments wrap the routed DragEventArgs that this handler sets
                // Effects and Handled on.
                var args = i_parameter as CDtTriggerActionCommandArgs;
                var dragDropEventArgs = args.EventArgs as DragEventArgs;
                // When importing is not allowed, every drag shows the no-drop effect.
                if (m_editorParameter.CommonStatusViewModel.CanImport())
                {
                    // Importable data is checked before page drag data, so data that qualifies as
                    // both is treated as an import with the Copy effect.
                    if (CDtBaseImportProcessor.CanImportFile(dragDropEventArgs.Data))
                    {
                        dragDropEventArgs.Effects = m_editorParameter.CommonStatusViewModel.CanImport() ? DragDropEffects.Copy : DragDropEffects.None;
                        dragDropEventArgs.Handled = true;
                    }
                    else if (CDtDragDropPageExcutor.IsPageItemDragData(dragDropEventArgs.Data))
                    {
                        // For a page drag, the top window is brought forward before the
                        // destination is computed. Unlike DragOver, no insert mark is drawn here.
                        CDtUIUtility.BringTopWindow();
                        var destinationInformation = canPageItemDrop(args, false, i_firstItemIndex, i_lastItemIndex);
                        if (destinationInformation.CanDrop)
                        {
                            // Converts the destination into an insertion index. For a destination
                            // page at index 3, IsUp true gives 3 and IsUp false gives 4. In an
                            // empty document the destination is null. If the collection's IndexOf
                            // reports -1 for an item it does not contain, that becomes -1 + 1 = 0.
                            int destinationIndex = m_editorParameter.CommonStatusViewModel.DocumentViewModel.Pages.IndexOf(destinationInformation.DestinationItemObject as CDtPageViewModel);
                            if (!destinationInformation.IsUp)
                            {
                                destinationIndex++;
                            }
                            // Whether this index really accepts the dragged pages, and with which
                            // effect, is left to CDtDragDropPageExcutor.
                            dragDropEventArgs.Effects = CDtDragDropPageExcutor.GetDragDropEffects(dragDropEventArgs, m_editorParameter.Utility, m_editorParameter.CommonStatusViewModel, destinationIndex);
                        }
                        else
                        {
                            dragDropEventArgs.Effects = DragDropEffects.None;
                        }
                    }
                }
                else
                {
                    dragDropEventArgs.Effects = DragDropEffects.None;
                }
                // Set on every path that gets here, including data that is neither importable nor
                // page data, whose Effects is left as it arrived.
                dragDropEventArgs.Handled = true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DragLeaveCommandExecute Method
        /// </summary>
        /// <param name="i_parameter">parameter</param>
        /// <hidden></hidden>
        public void DragLeaveCommandExecute(Object i_parameter)
        {
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                if (i_parameter == null)
                {
                    throw new ArgumentNullException("i_parameter");
                }

                // DragLeave also fires as the pointer crosses child elements. The mark is cleared,
                // and the event handled, only when the behavior's associated object is the very
                // element passed as the command parameter.
                var args = i_parameter as CDtTriggerActionCommandArgs;
                var associatedObject = args.AssociatedObject;
                var dragDropEventArgs = args.EventArgs as DragEventArgs;
                var commandParameter = args.CommandParameter as FrameworkElement;
                if (associatedObject == commandParameter)
                {
                    this.clearInsertMark();
                    dragDropEventArgs.Handled = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DragOverCommandExecute Method
        /// </summary>
        /// <param name="i_parameter">parameter</param>
        /// <param name="i_firstItemIndex">First Item Index</param>
        /// <param name="i_lastItemIndex">Last Item Index</param>
        /// <returns>true is auto scrolling, false is not auto scrolling</returns>
        public Boolean DragOverCommandExecute(Object i_parameter, Int32 i_firstItemIndex, Int32 i_lastItemIndex)
        {
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            // Returned to the caller. It is true only when scrollAuto moved the viewport during
            // this call.
            Boolean scrolled = false;
            try
            {
                if (i_parameter == null)
                {
                    throw new ArgumentNullException("i_parameter");
                }

                var args = i_parameter as CDtTriggerActionCommandArgs;
                var dragDropEventArgs = args.EventArgs as DragEventArgs;
                // Hit testing and auto-scroll both use this ScrollViewer. If it is not one,
                // auto-scroll is skipped.
                var scrollViewer = args.AssociatedObject as ScrollViewer;
                if (m_editorParameter.CommonStatusViewModel.CanImport())
                {
                    if (CDtBaseImportProcessor.CanImportFile(dragDropEventArgs.Data))
                    {
                        dragDropEventArgs.Effects = m_editorParameter.CommonStatusViewModel.CanImport() ?
                            DragDropEffects.Copy : DragDropEffects.None;
                        dragDropEventArgs.Handled = true;
                    }
                    else if (CDtDragDropPageExcutor.IsPageItemDragData(dragDropEventArgs.Data))
                    {
                        // Stays null unless a droppable destination with an effect other than None
                        // is found. A null here hides the insert mark further down.
                        object destinationItemObject = null;
                        Boolean moveUp = false;
                        // Recomputed on every DragOver because the pointer, the scroll offset and
                        // the layout can all change between events.
                        var destinationInformation = canPageItemDrop(args, true, i_firstItemIndex, i_lastItemIndex);
                        if (null != destinationInformation && destinationInformation.CanDrop)
                        {
                            moveUp = destinationInformation.IsUp;
                            destinationItemObject = destinationInformation.DestinationItemObject;
                            int destinationIndex = m_editorParameter.CommonStatusViewModel.DocumentViewModel.Pages.IndexOf(destinationItemObject as CDtPageViewModel);
                            if (!moveUp)
                            {
                                destinationIndex++;
                            }
                            dragDropEventArgs.Effects = CDtDragDropPageExcutor.GetDragDropEffects(dragDropEventArgs, m_editorParameter.Utility, m_editorParameter.CommonStatusViewModel, destinationIndex);

                            // If the page executor refuses this index, the destination is dropped
                            // so the mark is not drawn at a slot the drop would reject.
                            if (dragDropEventArgs.Effects == DragDropEffects.None)
                            {
                                destinationItemObject = null;
                            }
                        }
                        else
                        {
                            dragDropEventArgs.Effects = DragDropEffects.None;
                        }

                        // The mark needs a page element to line up with. In the empty-document
                        // case CanDrop is true but the destination is null, so the mark is
                        // cleared.
                        if (null != destinationItemObject)
                        {
                            this.setInsertMark(args, destinationInformation);
                        }
                        else
                        {
                            this.clearInsertMark();
                        }
                        dragDropEventArgs.Handled = true;
                    }
                    else
                    {
                        dragDropEventArgs.Effects = DragDropEffects.None;
                    }
                }
                else
                {
                    dragDropEventArgs.Effects = DragDropEffects.None;
                }

                // Any page drag auto-scrolls, even while the current spot is refused, which lets
                // it reach other positions. Other data scrolls only when its effect is not None,
                // which in practice means importable data with Copy.
                if (CDtDragDropPageExcutor.IsPageItemDragData(dragDropEventArgs.Data) || dragDropEventArgs.Effects != DragDropEffects.None)
                {
                    if (scrollViewer != null)
                    {
                        scrolled = scrollAuto(scrollViewer, dragDropEventArgs.GetPosition(scrollViewer));
                    }
                }
                // Marked handled so that no outer handler overrides the effect chosen above.
                dragDropEventArgs.Handled = true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            return scrolled;
        }

        /// <summary>
        /// GiveFeedbackCommandExecute Method
        /// </summary>
        /// <param name="i_parameter">parameter</param>
        /// <hidden></hidden>
        public void GiveFeedbackCommandExecute(Object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (i_parameter == null)
                {
                    throw new ArgumentNullException("i_parameter");
                }

                var args = i_parameter as CDtTriggerActionCommandArgs;
                var giveFeedbackEventArgs = args.EventArgs as GiveFeedbackEventArgs;
                if (giveFeedbackEventArgs != null)
                {
                    // Default cursors are turned off and a cursor from CDtBitmapUriSources is
                    // picked from the effect. Move is tested before Copy, so Move|Copy shows the
                    // move cursor. Scroll alone and None both show the no-drop cursor, and any
                    // other combination, such as Link, passes null to Mouse.SetCursor. If the
                    // arguments are not GiveFeedbackEventArgs, nothing is changed.
                    giveFeedbackEventArgs.UseDefaultCursors = false;
                    if (giveFeedbackEventArgs.Effects.HasFlag(DragDropEffects.Move))
                    {
                        Mouse.SetCursor(CDtBitmapUriSources.PAGE_MOVE_CURSOR);
                    }
                    else if (giveFeedbackEventArgs.Effects.HasFlag(DragDropEffects.Copy))
                    {
                        Mouse.SetCursor(CDtBitmapUriSources.PAGE_COPY_CURSOR);
                    }
                    else if (giveFeedbackEventArgs.Effects == DragDropEffects.None)
                    {
                        Mouse.SetCursor(CDtBitmapUriSources.PAGE_NODROP_CURSOR);
                    }
                    else if (giveFeedbackEventArgs.Effects == DragDropEffects.Scroll)
                    {
                        Mouse.SetCursor(CDtBitmapUriSources.PAGE_NODROP_CURSOR);
                    }
                    else
                    {
                        Mouse.SetCursor(null);
                    }
                    giveFeedbackEventArgs.Handled = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            return;
        }

        /// <summary>
        /// DropCommandExecute Method
        /// </summary>
        /// <param name="i_parameter">parameter</param>
        /// <param name="i_uiDispatcher">UI Dispatcher</param>
        /// <param name="i_firstItemIndex">First Item Index</param>
        /// <param name="i_lastItemIndex">Last Item Index</param>
        /// <hidden></hidden>
        public void DropCommandExecute(Object i_parameter, Dispatcher i_uiDispatcher, Int32 i_firstItemIndex, Int32 i_lastItemIndex)
        {
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                if (i_parameter == null)
                {
                    throw new ArgumentNullException("i_parameter");
                }
                // Required because the import is queued on this dispatcher, not run inline.
                if (i_uiDispatcher == null)
                {
                    throw new ArgumentNullException("i_uiDispatcher");
                }

                var args = i_parameter as CDtTriggerActionCommandArgs;
                var dragDropEventArgs = args.EventArgs as DragEventArgs;
                // Hidden first, so the mark disappears whatever the drop's outcome.
                clearInsertMark();
                if (m_editorParameter.CommonStatusViewModel.CanImport())
                {
                    if (CDtBaseImportProcessor.CanImportFile(dragDropEventArgs.Data))
                    {
                        // Reads the same gate as the enclosing check. It decides both the reported
                        // effect and whether the import is queued.
                        var isToolOperationNotCancel = m_editorParameter.CommonStatusViewModel.CanImport();
                        dragDropEventArgs.Effects = isToolOperationNotCancel ? DragDropEffects.Copy : DragDropEffects.None;
                        dragDropEventArgs.Handled = true;
                        if (isToolOperationNotCancel)
                        {
                            Window currentWindow = CDtUIUtility.GetCurrentThreadWindow();
                            Boolean isDisplay = false;
                            // The analysis of the dropped data returns the flag that can show the
                            // sort-import dialog. When the system setting IsShowImportDialog is
                            // off, the dialog is never requested, whatever this flag says.
                            isDisplay = m_editorParameter.CommonStatusViewModel.ImportProcessor.Helper.DataObjectAnalysis(dragDropEventArgs.Data, currentWindow);

                            // CQ #33334 Change use sort import dialog.
                            CDtImportFileEventArgs importArgs = new CDtImportFileEventArgs();
                            importArgs.IsShowSortImportDialog = CDtSystemSettingsManager.IsShowImportDialog ? isDisplay : false;
                            // Imported pages are not put at the top. The model-access flag and the
                            // device-settings manager are copied from the current document so the
                            // import runs with the same state.
                            importArgs.ImportToTop = false;
                            importArgs.DocumentModelAccessDisabled = m_editorParameter.CommonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled;
                            importArgs.DeviceSettingsChangeManager = m_editorParameter.CommonStatusViewModel.DeviceSettingsChangeManager;
                            // BeginInvoke queues the import to run after this handler returns. The
                            // lambda captures importArgs as built above and turns off page
                            // property-change firing on the document view model before calling
                            // Import.
                            i_uiDispatcher.BeginInvoke(
                                new Action(() =>
                                {
                                    m_editorParameter.CommonStatusViewModel.DocumentViewModel.IsFirePropertyChangePages = false;
                                    m_editorParameter.CommonStatusViewModel.ImportProcessor.Import(importArgs);
                                }));
                        }
                    }
                    else
                    {
                        // Reached for any data that is not importable, not only page drag data.
                        // The destination is still computed, and CDtDragDropPageExcutor.CanDrop
                        // decides whether anything happens.
                        try
                        {
                            object destinationItemObject = null;
                            Boolean moveUp = false;
                            var destinationInformation = canPageItemDrop(args, true, i_firstItemIndex, i_lastItemIndex);
                            if (null != destinationInformation && destinationInformation.CanDrop)
                            {
                                moveUp = destinationInformation.IsUp;
                                destinationItemObject = destinationInformation.DestinationItemObject;

                                int destinationIndex = m_editorParameter.CommonStatusViewModel.DocumentViewModel.Pages.IndexOf(destinationItemObject as CDtPageViewModel);
                                if (!moveUp)
                                {
                                    destinationIndex++;
                                }

                                // #46719
                                if (CDtDragDropPageExcutor.CanDrop(m_editorParameter.CommonStatusViewModel, m_editorParameter.Utility, dragDropEventArgs, destinationIndex))
                                {
                                    CDtDragDropPageExcutor.DropPages(m_editorParameter.CommonStatusViewModel, m_editorParameter.Utility, dragDropEventArgs, destinationIndex);
                                }
                            }
                        }
                        catch(Exception exception)
                        {
                            // Failures while working out the destination or moving pages are
                            // logged but not rethrown. The drag source then sees the None effect.
                            CDtDefines.Logger.LogErrorException(exception);
                            dragDropEventArgs.Effects = DragDropEffects.None;
                        }
                    }
                }
                else
                {
                    dragDropEventArgs.Effects = DragDropEffects.None;
                }
                // Marked handled on every path, including the refused and failed ones.
                dragDropEventArgs.Handled = true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// canPageItemDrop Method
        /// </summary>
        /// <param name="i_args">Trigger Action Command Args</param>
        /// <param name="i_bDragOver">true is DragOver event, False is Drop event</param>
        /// <param name="i_firstItemIndex">First Item Index</param>
        /// <param name="i_lastItemIndex">Last Item Index</param>
        /// <returns>Destination Information</returns>
        private CDtDestinationInformation canPageItemDrop(CDtTriggerActionCommandArgs i_args, Boolean i_bDragOver, Int32 i_firstItemIndex, Int32 i_lastItemIndex)
        {
            CDtDestinationInformation returnValue = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_args, i_bDragOver);
                if (null == i_args)
                {
                    throw new ArgumentNullException("i_args");
                }

                // The destination returned here is marked droppable when it names a page or the
                // document is empty. Whether the drop is
                // allowed is decided afterwards through GetDragDropEffects and CanDrop for the
                // computed index.
                returnValue = this.getDestinationItemObject(i_args, i_bDragOver, i_firstItemIndex, i_lastItemIndex);
                // getDestinationItemObject leaves the destination null only when the pointer is
                // past the viewport's right or bottom edge, or when the document has no pages. So
                // a drop is possible in an empty document, but not outside the viewport of a
                // non-empty one.
                returnValue.CanDrop = null != returnValue.DestinationItemObject || 0 == m_editorParameter.CommonStatusViewModel.DocumentViewModel.PageCount;

                return returnValue;
            }
            catch (Exception exception)
            {
                // Logged and rethrown. The finally block still logs the return value, which is
                // null if getDestinationItemObject threw.
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", returnValue);
            }
        }

        /// <summary>
        /// getDestinationItemObject Method
        /// </summary>
        /// <param name="i_args">Trigger Action Command Args</param>
        /// <param name="i_bDragOver">true is DragOver event, False is Drop event</param>
        /// <param name="i_firstItemIndex">First Item Index</param>
        /// <param name="i_lastItemIndex">Last Item Index</param>
        /// <returns>Destination information</returns>
        private CDtDestinationInformation getDestinationItemObject(CDtTriggerActionCommandArgs i_args, Boolean i_bDragOver, Int32 i_firstItemIndex, Int32 i_lastItemIndex)
        {
            CDtDestinationInformation returnValue = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_args);
                if (null == i_args)
                {
                    throw new ArgumentNullException("i_args");
                }

                // Tries, in order: pointer outside the viewport, empty document, pointer below the
                // last page, a backward scan of the given item range, and finally the first page.
                // The first rule that matches sets IsSearched and the later ones are skipped.
                returnValue = new CDtDestinationInformation();
                var dragDropEventArgs = i_args.EventArgs as DragEventArgs;
                var itemsPresenter = i_args.CommandParameter as ItemsPresenter;
                var associatedObject = i_args.AssociatedObject as ScrollViewer;
                // Two coordinate frames are needed. mousePosition is relative to the items
                // presenter and is compared with item positions translated into that presenter.
                // posOnScrollViewer is relative to the viewport and is compared with its visible
                // size.
                var mousePosition = dragDropEventArgs.GetPosition(itemsPresenter);
                var posOnScrollViewer = dragDropEventArgs.GetPosition(associatedObject);
                // The scan indexes this panel's Children by page index, so it relies on child i
                // being page i and on the first and last indices being valid children.
                var wPanel = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<WrapPanel>(associatedObject);
                
                Boolean bValid = false;
                Boolean IsSearched = false;

                // #55732 Action Action Arrange Invalid OutOfScrollableArea
                // policy = Confirm Mouse pointer is ScrollArea out.
                // Index -1
                // IsUp = false;
                if (!IsSearched)
                {
                    Boolean isOutOfScrollableArea = false;
                    // Only the right and bottom edges are tested. A negative position, left of or
                    // above the viewport, is not treated as outside.
                    if (posOnScrollViewer.X > associatedObject.ViewportWidth)
                    {
                        isOutOfScrollableArea = true;
                    }
                    else if (posOnScrollViewer.Y > associatedObject.ViewportHeight)
                    {
                        isOutOfScrollableArea = true;
                    }
                    if (isOutOfScrollableArea)
                    {
                        IsSearched = true;
                        returnValue.DestinationItemObject = null;
                        returnValue.IsUp = false;
                    }
                }

                // #55732 Confirm Last arrange Invalid Area 
                // Policy = Check Last UI Element.
                // If Last UI element is arrange valid and mouse pointer is below it 
                // Index = LastItemIndex;
                // IsUp = false;
                if (!IsSearched)
                {
                    Int32 PageCount = m_editorParameter.CommonStatusViewModel.DocumentViewModel.PageCount;
                    if (0 < PageCount)
                    {
                        // List position is last index position 
                        if (i_lastItemIndex == PageCount - 1)
                        {
                            FrameworkElement itemLastElement = wPanel.Children[i_lastItemIndex] as FrameworkElement;
                            // An element whose arrange pass is not yet valid has unreliable
                            // coordinates, so this shortcut is skipped for it.
                            bValid = itemLastElement.IsArrangeValid;
                            if (bValid)
                            {
                                Point lastPos = itemLastElement.TranslatePoint(new Point(0, 0), itemsPresenter);
                                Size lastActual = new Size(itemLastElement.ActualWidth, itemLastElement.ActualHeight);
                                double lastBottomPosY = lastPos.Y + lastActual.Height;

                                // Only Y is compared here, so any point strictly below the bottom
                                // edge of the last page resolves to after that page, whatever its
                                // X.
                                if (lastBottomPosY < mousePosition.Y)
                                {
                                    IsSearched = true;
                                    returnValue.DestinationItemObject = m_editorParameter.CommonStatusViewModel.DocumentViewModel.Pages[i_lastItemIndex];
                                    returnValue.IsUp = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Empty document: the destination is null and IsUp false. canPageItemDrop
                        // then allows the drop because PageCount is zero.
                        IsSearched = true;
                        returnValue.DestinationItemObject = null;
                        returnValue.IsUp = false;
                    }
                }

                if (!IsSearched)
                {
                    // #44956 Response multi-column thumbnail area. CQ#29189
                    // If find from before, it faster than findinf last, but low reliability. so later implement check and insertmark diplay.
                    double beforeY = double.PositiveInfinity;

                    // #44956 Response multi-column thumbnail area. CQ#29189
                    // #55732 Loop front from last interest.
                    for (Int32 i = i_lastItemIndex; i_firstItemIndex <= i; i--)
                    {
                        FrameworkElement itemElement = wPanel.Children[i] as FrameworkElement;
                        bValid = itemElement.IsArrangeValid;
                        if (bValid)
                        {
                            // Rough arrange confirm.
                            // Skip inner confirm from second time if Support multi column
                            // Define No Overlap Thumbnail UI 
                            Point itemPos = itemElement.TranslatePoint(new Point(0, 0), itemsPresenter);
                            if (double.IsPositiveInfinity(beforeY))
                            {
                                beforeY = itemPos.Y;
                            }
                            else
                            {
                                // A smaller Y than the stored top means the scan has just moved up
                                // into the row above.
                                if(itemPos.Y < beforeY)
                                {
                                    // New confirm is this item is last thumbnail line
                                    // If it last line, no need to search again.
                                    if(beforeY < mousePosition.Y)
                                    {
                                        IsSearched = true;
                                        returnValue.DestinationItemObject = m_editorParameter.CommonStatusViewModel.DocumentViewModel.Pages[i + 1];
                                        returnValue.IsUp = true;
                                        break;
                                    }
                                    beforeY = itemPos.Y;
                                }
                            }
                            
                            // #44956 End
                            Point judgementPos = new Point(itemPos.X + (itemElement.ActualWidth / 2), itemPos.Y);
                            // A pointer to the right of an item's centre and below its top means
                            // the drop goes after that item. With the rows above and the pointer
                            // at (160,150), item 4's centre X of 150 is less than 160, so the drop
                            // goes after page 4 (index 5). A pointer in the left half falls
                            // through to earlier items.
                            if (judgementPos.X < mousePosition.X && judgementPos.Y < mousePosition.Y)
                            {
                                IsSearched = true;
                                returnValue.DestinationItemObject = m_editorParameter.CommonStatusViewModel.DocumentViewModel.Pages[i];
                                returnValue.IsUp = false;
                                break;
                            }
                        }
                    }
                }

                // Not Arrange Valid Area 
                // Policy = Check FirstItem.
                if (!IsSearched)
                {
                    // Nothing matched, for example with the pointer above every scanned row. The
                    // drop goes before page 0, which exists because the empty case was handled
                    // earlier.
                    IsSearched = true;
                    returnValue.DestinationItemObject = m_editorParameter.CommonStatusViewModel.DocumentViewModel.Pages[0];
                    returnValue.IsUp = true;
                }

                return returnValue;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", returnValue);
            }
        }

        /// <summary>
        /// setInsertMark Method
        /// </summary>
        /// <param name="i_args">Trigger Action Command Args</param>
        /// <param name="i_destinationInfomation">Destination Infomation</param>
        private void setInsertMark(CDtTriggerActionCommandArgs i_args, CDtDestinationInformation i_destinationInfomation)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_args, i_destinationInfomation);

                if (null == i_args)
                {
                    throw new ArgumentNullException("i_args");
                }

                if (null == i_destinationInfomation)
                {
                    throw new ArgumentNullException("i_destinationInfomation");
                }

                var itemsPresenter = i_args.CommandParameter as ItemsPresenter;
                
                // The line and its adorner container are created only once. Any exception on the
                // way, such as a missing resource or a missing adorner layer, leaves the field
                // null, so no mark is drawn on this call.
                if(null == _insertMarkLine)
                {
                    try
                    {
                        var adornLayer = AdornerLayer.GetAdornerLayer(itemsPresenter);
                        var container = new AdornerContainer(itemsPresenter);

                        _insertMarkLine = itemsPresenter.FindResource("InsetMarkLine") as Line;
                        container.Child = _insertMarkLine;
                        adornLayer.Add(container);
                    }
                    catch (Exception)
                    {
                        _insertMarkLine = null;
                    }
                }

                if (null != _insertMarkLine)
                {
                    if (i_destinationInfomation.CanDrop)
                    {
                        var wp = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<WrapPanel>(itemsPresenter);
                        // No plus-one adjustment is needed here, because the mark is drawn against
                        // the destination element's own left or right side.
                        int destinationIndex = m_editorParameter.CommonStatusViewModel.DocumentViewModel.Pages.IndexOf(i_destinationInfomation.DestinationItemObject as CDtPageViewModel);
                        FrameworkElement itemElement = wp.Children[destinationIndex] as FrameworkElement;

                        // If the element is not arranged, the line keeps its previous position and
                        // visibility.
                        Boolean bValid = itemElement.IsArrangeValid;
                        if (bValid)
                        {
                            Point pt = itemElement.TranslatePoint(new Point(0, 0), itemsPresenter);

                            // Vertical Line
                            if (i_destinationInfomation.IsUp)
                            {
                                _insertMarkLine.X1 = pt.X - 1;
                            }
                            else
                            {
                                _insertMarkLine.X1 = pt.X + itemElement.ActualWidth + 2;
                            }
                            _insertMarkLine.Y1 = pt.Y;
                            _insertMarkLine.X2 = _insertMarkLine.X1;
                            _insertMarkLine.Y2 = _insertMarkLine.Y1 + itemElement.ActualHeight;

                            _insertMarkLine.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        _insertMarkLine.Visibility = Visibility.Hidden;
                    }
                }
                return;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// clearInsertMark Method
        /// </summary>
        private void clearInsertMark()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

                // Does nothing until setInsertMark has created the line, and it only hides the
                // line, so the adorner stays attached.
                if (null != _insertMarkLine)
                {
                    _insertMarkLine.Visibility = Visibility.Hidden;
                }
                return;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// scrollAuto Method
        /// </summary>
        /// <param name="i_scrollViewer">ScrollViewer</param>
        /// <param name="i_mousePosition">Mouse position</param>
        /// <returns>True is scrolled, False is NOT scrolled</returns>
        private static Boolean scrollAuto(ScrollViewer i_scrollViewer, Point i_mousePosition)
        {
            Boolean returnValue = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_scrollViewer, i_mousePosition);
                if (null != i_scrollViewer)
                {
                    // The position is relative to the scroll viewer. Vertical and horizontal are
                    // tested separately, so a corner scrolls both ways, and within each axis the
                    // top and left edges win over the bottom and right. For a 400x300 viewport and
                    // a pointer at (5,290): 300 - 290 = 10 gives LineDown, and 5 < 15 gives
                    // LineLeft.
                    if (i_mousePosition.Y < AUTO_SCROLLABLE_AREA_SIZE)
                    {
                        i_scrollViewer.LineUp();
                        returnValue = true;
                    }
                    else if (i_scrollViewer.ViewportHeight - i_mousePosition.Y < AUTO_SCROLLABLE_AREA_SIZE)
                    {
                        i_scrollViewer.LineDown();
                        returnValue = true;
                    }
                    if (i_mousePosition.X < AUTO_SCROLLABLE_AREA_SIZE)
                    {
                        i_scrollViewer.LineLeft();
                        returnValue = true;
                    }
                    else if (i_scrollViewer.ViewportWidth - i_mousePosition.X < AUTO_SCROLLABLE_AREA_SIZE)
                    {
                        i_scrollViewer.LineRight();
                        returnValue = true;
                    }
                }
                return returnValue;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
