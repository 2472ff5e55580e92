/*
 * Turns work-pane gestures and menu or keyboard commands into annotation edits. Each public
 * ICommand property asks the inherited m_commandFactory for a relay or routed command that wires a
 * private execute handler to a can-execute predicate. The handlers read and change state held by
 * AnnotationStatusViewModel (current edit mode, selection, insert-tracking flag, page) and hand
 * the document work to its AnnotationEdit, SignatureEdit, Selection and Common parts. A drag on
 * the page ends in TrackingFinishedCommand, which picks a create path from the annotation type.
 * Clipboard, z-order and alignment commands first commit pending text edits or cursor-key moves,
 * and several handlers catch failures to log them, show a message and clear the selection.
 */
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    /// <summary>
    /// Holds no fields of its own; every piece of state it reads or writes lives in the base class
    /// or in AnnotationStatusViewModel.
    /// </summary>
    internal class CDtWorkPaneViewModel : CDtWorkPaneObjectManagingViewModel
    {
        private const string LOG_CLASS_NAME = "CDtWorkPaneViewModel";

        /// <summary>
        /// Passes the status view model and the can-edit delegate straight to the base class.
        /// </summary>
        public CDtWorkPaneViewModel(CDtAnnotationStatusViewModel i_annotationStatusViewModel, Func<bool> i_shouldExecuteOnCanEditDelegate)
            : base(i_annotationStatusViewModel, i_shouldExecuteOnCanEditDelegate)
        {
        }

        /// <summary>
        /// Inserts a text-markup annotation at the focused text when a context menu asks for it;
        /// the command parameter carries the AnnotationTypes value to insert.
        /// </summary>
        public ICommand InsertManuscriptAnnotationFromContextCommand
        {
            get
            {
                // The string is the key the factory files the command under; the command built
                // here comes from the prepare-edit-page variant of the factory.
                return m_commandFactory.GetPrepareEditPageRelayCommand("InsertManuscriptAnnotationFromContextCommand",
                                                                       insertManuscriptAnnotationFromContextExecute,
                                                                       canInsertManuscriptAnnotationFromContextExecute);
            }
        }

        private void insertManuscriptAnnotationFromContextExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, "i_parameter={0}", i_parameter);

                // Unboxes the parameter. The can-execute check turns away null, but a value of
                // another type would make this cast throw, and with no catch the exception leaves
                // the method once the finally has logged the end.
                AnnotationTypes addType = (AnnotationTypes)i_parameter;

                // Types other than the four text-markup types are ignored by the called method, so
                // a shape type here does nothing.
                InsertManuscriptAnnotationAfterSelectedText(addType);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Enabled only when a status view model exists and a parameter was supplied; the
        /// parameter's type is not checked, and the final answer comes from
        /// CanPrepareAddAnnotation.
        /// </summary>
        private bool canInsertManuscriptAnnotationFromContextExecute(object i_parameter)
        {
            bool ret = false;

            if (AnnotationStatusViewModel == null)
            {
                ret = false;
            }
            else if (i_parameter == null)
            {
                ret = false;
            }
            else
            {
                ret = AnnotationStatusViewModel.CanPrepareAddAnnotation();
            }

            return ret;
        }

        /// <summary>
        /// Raised by a tracker whenever its tracking state or position changes; the parameter is
        /// the tracker itself.
        /// </summary>
        public ICommand TrackingChangedCommand
        {
            get
            {
                return m_commandFactory.GetIntegrateRelayCommand("TrackingChangedCommand",
                                                                 trackingChangedExecute,
                                                                 canTrackingChangedExecute,
                                                                 false);
            }
        }

        private void trackingChangedExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, "i_parameter={0}", i_parameter);

                // Anything that is not a CDtAbstractTracker, null included, leaves every setting
                // untouched.
                CDtAbstractTracker tracker = i_parameter as CDtAbstractTracker;

                if (tracker != null)
                {
                    // Publishes the drag state; canSelectAllExecute refuses Select All while this
                    // flag is true, and GetShowContextMenuType reads it to suppress the menu
                    // during vertex insertion.
                    AnnotationStatusViewModel.AnnotationEdit.IsInsertTracking = tracker.IsTracking;

                    // Only the four insert modes tie scrolling to the drag: with IsTracking true
                    // in, say, InsertManuscript, CanVerticallyScroll becomes false and returns to
                    // true when the tracker reports it stopped. Other modes leave scrolling as it
                    // was.
                    switch (AnnotationStatusViewModel.CurrentEditMode)
                    {
                        case DtEditMode.InsertAnnotation:
                        case DtEditMode.InsertManuscript:
                        case DtEditMode.InsertTemporarySignature:
                        case DtEditMode.InsertBySelectingVertex:
                            AnnotationStatusViewModel.Common.CanVerticallyScroll = !tracker.IsTracking;
                            break;
                    }

                    // During a live manuscript drag the text range is recomputed on each change,
                    // from the drag start point to the current point, so the tracker's
                    // SelectedTextSettings follows the pointer.
                    if (tracker.IsTracking && AnnotationStatusViewModel.CurrentEditMode == DtEditMode.InsertManuscript)
                    {
                        // The second cast narrows to the manuscript tracker type; other trackers
                        // in InsertManuscript mode get no text range.
                        CDtAddManuscriptAnnotationTracker manuscriptAnnnotationTracker = i_parameter as CDtAddManuscriptAnnotationTracker;

                        if (manuscriptAnnnotationTracker != null)
                        {
                            manuscriptAnnnotationTracker.SelectedTextSettings = AnnotationStatusViewModel.
                                GetManuscriptTextInfo(manuscriptAnnnotationTracker.DraggingPoint, manuscriptAnnnotationTracker.CurrentPoint);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors while updating the drag are logged and swallowed, so a failed update does
                // not break off the gesture.
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The only requirement is a status view model, because the handler dereferences it.
        /// </summary>
        private bool canTrackingChangedExecute(object i_parameter)
        {
            if (AnnotationStatusViewModel == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Raised when a drag on the page is released; the parameter is the tracker that collected
        /// the points.
        /// </summary>
        public ICommand TrackingFinishedCommand
        {
            get
            {
                return m_commandFactory.GetIntegrateRelayCommand("TrackingFinishedCommand",
                                                                 trackingFinishedExecute,
                                                                 canTrackingFinishedExecute);
            }
        }

        private void trackingFinishedExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, "i_parameter={0}", i_parameter);

                // Repeats the can-execute check at run time, so a release while a context menu is
                // open creates nothing.
                if (IsContextMenuVisible) { return; }

                // Stays null when the parameter is not an IDtAddAnnotationTracker; the create
                // paths below receive it as it is.
                IList<Point> insertionPoints = null;

                IDtAddAnnotationTracker tracker = i_parameter as IDtAddAnnotationTracker;
                if (tracker != null)
                {
                    insertionPoints = tracker.GetInsertionPoints();
                }

                // Favorite mode is handled apart and returns before the settings check and text
                // commit below. Only a CDtAddFavoriteAnnotationTracker reporting type Unknown
                // leads to a favorite being created; every other tracker ends the command here
                // with no change.
                if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.InsertFavoriteAnnotation)
                {
                    if (tracker.AddAnnotaionType == AnnotationTypes.Unknown && tracker is CDtAddFavoriteAnnotationTracker)
                    {
                        createFavoriteAnnotation(insertionPoints);
                    }
                    return;
                }

                // Without current annotation settings there is nothing to build an annotation
                // from, so the release is ignored.
                if (AnnotationStatusViewModel.CurrentAnnotationSettings == null) { return; }

                // Commits any text edit in progress and clears the selection, so the create path
                // below starts with nothing selected.
                CDtPageObjectCommands.TextEditFixCommand.Execute(null, null);
                AnnotationStatusViewModel.Selection.UnSelectAll(false);

                // The type that picks the path comes from the tracker, but the manuscript branch
                // passes CurrentAnnotationType to CreateManuscriptAnnotation instead.
                AnnotationTypes addType = tracker.AddAnnotaionType;

                switch (addType)
                {
                    // All these point-based types share one create path, which may also open text
                    // editing on the new annotation.
                    case AnnotationTypes.Text:
                    case AnnotationTypes.Line:
                    case AnnotationTypes.Ink:
                    case AnnotationTypes.RectAngle:
                    case AnnotationTypes.Ellipse:
                    case AnnotationTypes.Marker:
                    case AnnotationTypes.MaskEllipse:
                    case AnnotationTypes.Polygon:
                    case AnnotationTypes.Polyline:
                    case AnnotationTypes.Arrow:
                    case AnnotationTypes.MaskRectAngle:
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.StickyNoteL:
                    case AnnotationTypes.TextMemo:
                    case AnnotationTypes.Stamp:
                    case AnnotationTypes.ESeal:
                    case AnnotationTypes.DateStamp:
                    case AnnotationTypes.Image:
                    case AnnotationTypes.Cross:
                        createAnnotation(insertionPoints);
                        break;
                    // A temporary signature is placed from the bounding box of the collected
                    // points rather than from the raw points.
                    case AnnotationTypes.TemporarySignature:
                        createTemporarySingature(insertionPoints);
                        break;
                    // Text-markup types need the two end points of the text drag: point 0 is where
                    // it started and point 1 where it ended.
                    case AnnotationTypes.ManuscriptText:
                    case AnnotationTypes.Strikethrough:
                    case AnnotationTypes.TextNote:
                    case AnnotationTypes.Underline:
                        // Only a tracker that can hold a text selection goes on; any other tracker
                        // ends this case with no annotation.
                        IDtTextSelectionTracker selectionTracker = i_parameter as IDtTextSelectionTracker;
                        if (selectionTracker != null)
                        {
                            selectionTracker.SelectedTextSettings = AnnotationStatusViewModel.
                                GetManuscriptTextInfo(insertionPoints[0], insertionPoints[1]);

                            AnnotationTypes manutype = AnnotationStatusViewModel.CurrentAnnotationType;
                            // When the dragged range holds no text the settings come back null and
                            // no annotation is created.
                            if (selectionTracker.SelectedTextSettings != null)
                            {
                                AnnotationStatusViewModel.AnnotationEdit.CreateManuscriptAnnotation(manutype, selectionTracker.SelectedTextSettings);
                            }
                        }
                        break;
                    // Unknown and any other type not listed end the command without creating
                    // anything.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures in the create paths that are not caught inside them are logged and
                // swallowed here.
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Also refuses while a context menu is shown, so a release that closes a menu does not
        /// count as a placement.
        /// </summary>
        private bool canTrackingFinishedExecute(object i_parameter)
        {
            if (AnnotationStatusViewModel == null)
            {
                return false;
            }

            if (IsContextMenuVisible)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Bound to the shared Delete entry of DtCommandList through routed-command handling rather
        /// than a named relay command.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                return m_commandFactory.GetRoutedCommand(DtCommandList.Delete, deleteExecute, canDeleteExecute);
            }
        }

        /// <summary>
        /// Before deleting, any pending insertion is cancelled, the selection state is reset to
        /// neutral, an insert mode is swapped for the select mode JudgeModeSelect returns (Grab
        /// mode is kept) and any cursor-key move is committed, so the delete acts on a settled
        /// selection.
        /// </summary>
        internal void deleteExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, "i_parameter={0}", i_parameter);

                AnnotationStatusViewModel.CancelAddAnnotation();
                SetChangeSelectNeutral();
                if (AnnotationStatusViewModel.CurrentEditMode != DtEditMode.Grab)
                {
                    DtEditMode modeSelect = JudgeModeSelect();
                    AnnotationStatusViewModel.CurrentEditMode = modeSelect;
                }
                FixCursorKeyMove(true);

                // Raised only for the span of the delete; the finally clears it on both success
                // and failure.
                DeleteExcuting = true;

                SetNeutralFocus();

                // The mode family picks the one delete path that runs; in a mode that matches
                // neither string nothing is deleted, though the preparation steps above have
                // already run.
                if (AnnotationStatusViewModel.Common.IsCurrentEditMode("Annotation"))
                {
                    AnnotationStatusViewModel.AnnotationEdit.DeleteAnnotation();
                }
                else if (AnnotationStatusViewModel.Common.IsCurrentEditMode("Signature"))
                {
                    AnnotationStatusViewModel.SignatureEdit.DeleteTemporaryESeal();
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // A failed delete shows its message and then clears the selection with true,
                // leaving no half-deleted selection on screen.
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0031", "WANO40300");

                AnnotationStatusViewModel.Selection.UnSelectAll(true);
            }
            finally
            {
                DeleteExcuting = false;
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Each guard returns false on its own: no status view model, page not editable, document
        /// not editable, rubber-band selection in progress, annotation drag, or grab-drag start.
        /// Only when all pass does CanDeleteAnnotation decide.
        /// </summary>
        private bool canDeleteExecute(object i_parameter)
        {
            if (AnnotationStatusViewModel == null)
            {
                return false;
            }

            if (!AnnotationStatusViewModel.Common.CanEditPageWithoutModeStatus())
            {
                return false;
            }

            if (!AnnotationStatusViewModel.Common.IsEditableDocument)
            {
                return false;
            }

            if (IsSelectingRect)
            {
                return false;
            }

            if (IsDraggingAnnotation())
            {
                return false;
            }

            if (AnnotationStatusViewModel.Common.IsGrabDragStart)
            {
                return false;
            }

            return AnnotationStatusViewModel.AnnotationEdit.CanDeleteAnnotation();
        }

        public ICommand SelectAllCommand
        {
            get
            {
                return m_commandFactory.GetRoutedCommand(DtCommandList.SelectAll, selectAllExecute, canSelectAllExecute);
            }
        }

        private void selectAllExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, "parameter={0}", i_parameter);

                // In area or vertex selection modes Select All covers the whole area and returns
                // at once, leaving mode, focus and annotation selection as they were.
                if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectArea ||
                    AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectVertex)
                {
                    SelectAreaAll();
                    return;
                }

                // Commits any pending cursor-key move before the selection is replaced.
                FixCursorKeyMove(true);

                // Keyboard focus goes to the current page object when one can take it, and
                // otherwise to the work pane itself.
                if (!FocusCurrentPageObject())
                {
                    AnnotationStatusViewModel.UI.FocusToWorkPane();
                }

                // Leaves an insert mode for the chosen select mode and drops the pending
                // insertion; in Grab mode the mode and pending state stay.
                if (AnnotationStatusViewModel.CurrentEditMode != DtEditMode.Grab)
                {
                    DtEditMode modeSelect = JudgeModeSelect();
                    AnnotationStatusViewModel.CurrentEditMode = modeSelect;
                    AnnotationStatusViewModel.CancelAddAnnotation();
                    SetChangeSelectNeutral();
                }

                AnnotationStatusViewModel.Selection.SelectAll();

                // Passes null to SelectManuscriptTextCore, as the search handler does before a
                // page change, after the annotations are selected.
                SelectManuscriptTextCore(null);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Disabled with no pages (PageCount of 0 or less), during a rubber-band selection or drag,
        /// without model access, while an insert drag is tracking, and while a temporary signature
        /// is being selected.
        /// </summary>
        private bool canSelectAllExecute(object i_parameter)
        {
            if (AnnotationStatusViewModel == null)
            {
                return false;
            }

            if (AnnotationStatusViewModel.Common.PageCount <= 0)
            {
                return false;
            }

            if (IsSelectingRect)
            {
                return false;
            }

            if (IsDraggingAnnotation())
            {
                return false;
            }

            if (!AnnotationStatusViewModel.CanModelAccess())
            {
                return false;
            }

            if (AnnotationStatusViewModel.AnnotationEdit.IsInsertTracking)
            {
                return false;
            }

            if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectTemporarySignature)
            {
                return false;
            }

            return true;
        }

        public ICommand CopyCommand
        {
            get
            {
                return m_commandFactory.GetRoutedCommand(DtCommandList.Copy, copyExecute, canCopyExecute);
            }
        }

        private void copyExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "i_parameter={0}", i_parameter);

                // The wait cursor is shown for the whole block and released by the using statement
                // on every path, the early returns included.
                using (AnnotationStatusViewModel.UI.SetOverrideCursorWait())
                {
                    // Sets the order of precedence: selected manuscript text is copied first, then
                    // annotations when no area is selected, and the area only when neither of
                    // those applies.
                    if (IsManuscriptTextSelected())
                    {
                        AnnotationStatusViewModel.CopyText(GetManuscriptTextInfo());
                        return;
                    }

                    if (!IsAreaSelected())
                    {
                        copyAnnotation();
                        return;
                    }

                    CopyArea();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The early guards return false outright; past them, the annotation answer can still be
        /// lifted to true by a text or area selection.
        /// </summary>
        private bool canCopyExecute(object i_parameter)
        {
            bool canExecute = false;

            if (AnnotationStatusViewModel == null) { return false; }

            if (!AnnotationStatusViewModel.Common.CanEditDocument) { return false; }

            if (!AnnotationStatusViewModel.Common.IsCurrentEditMode("Annotation"))
            {
                return false;
            }

            if (IsDraggingAnnotation())
            {
                return false;
            }

            if (AnnotationStatusViewModel.Common.IsGrabDragStart)
            {
                return false;
            }

            if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectTemporarySignature)
            {
                return false;
            }

            // For example, with no copyable annotation (false) but manuscript text selected,
            // canExecute ends up true and copyExecute takes its text branch.
            canExecute = AnnotationStatusViewModel.AnnotationEdit.CanCopyAnnotation();

            if (IsManuscriptTextSelected())
            {
                canExecute = true;
            }

            if (IsAreaSelected())
            {
                canExecute = true;
            }

            return canExecute;
        }

        public ICommand CutCommand
        {
            get
            {
                return m_commandFactory.GetRoutedCommand(DtCommandList.Cut, cutExecute, canCutExecute);
            }
        }

        private void cutExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "i_parameter={0}", i_parameter);

                using (AnnotationStatusViewModel.UI.SetOverrideCursorWait())
                {
                    // Unlike copy, cut has no text or area branch; it acts on annotations only.
                    cutAnnotation();
                }
            }
            finally
            {
                // Refreshes the mouse cursor in select-annotation mode whether the cut succeeded
                // or failed, since this runs in the finally.
                if ((AnnotationStatusViewModel.CurrentEditMode) == DtEditMode.SelectAnnotation)
                {
                    UpdateMouseCursorAtSelectAnnotationMode();
                }

                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Shares copy's guards, but leaves out the temporary-signature check and has no text or
        /// area override, so only CanCutAnnotation can enable it.
        /// </summary>
        private bool canCutExecute(object i_parameter)
        {
            bool canExecute = false;

            if (AnnotationStatusViewModel == null) { return false; }

            if (!AnnotationStatusViewModel.Common.CanEditDocument) { return false; }

            if (!AnnotationStatusViewModel.Common.IsCurrentEditMode("Annotation"))
            {
                return false;
            }

            if (IsDraggingAnnotation())
            {
                return false;
            }

            if (AnnotationStatusViewModel.Common.IsGrabDragStart)
            {
                return false;
            }

            if (AnnotationStatusViewModel.AnnotationEdit.CanCutAnnotation())
            {
                canExecute = true;
            }

            return canExecute;
        }

        /// <summary>
        /// Pastes onto the pages after the current one; the work itself is in subsequentPagesPaste.
        /// </summary>
        public ICommand SubsequentPagesPasteCommand
        {
            get
            {
                return m_commandFactory.GetEditPageRelayCommand("SubsequentPagesPasteCommand",
                                                                subsequentPagesPasteExecute,
                                                                canSubsequentPagesPasteExecute);
            }
        }

        private void subsequentPagesPasteExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "i_parameter={0}", i_parameter);

                using (AnnotationStatusViewModel.UI.SetOverrideCursorWait())
                {
                    subsequentPagesPaste();
                }
            }
            finally
            {
                // As with cut, the cursor is refreshed in the finally in select-annotation mode
                // whatever the outcome.
                if ((AnnotationStatusViewModel.CurrentEditMode) == DtEditMode.SelectAnnotation)
                {
                    UpdateMouseCursorAtSelectAnnotationMode();
                }

                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Checks fewer conditions than copy and cut: neither CanEditDocument nor IsGrabDragStart
        /// is tested here, and CanSubsequentPagesPaste gives the final answer.
        /// </summary>
        private bool canSubsequentPagesPasteExecute(object i_parameter)
        {
            if (AnnotationStatusViewModel == null) { return false; }

            if (!AnnotationStatusViewModel.Common.IsCurrentEditMode("Annotation"))
            {
                return false;
            }

            if (IsDraggingAnnotation())
            {
                return false;
            }

            if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectTemporarySignature)
            {
                return false;
            }

            return AnnotationStatusViewModel.AnnotationEdit.CanSubsequentPagesPaste();
        }

        public ICommand PasteSelectCommand
        {
            get
            {
                /* PageRelayCommand なので IsWorkPaneWithoutValidationRequiredFocus が false
                 * だと状態依存しないモード（切替え中モード等）の時にコマンドが動作しない場合がある */
                return m_commandFactory.GetPageRelayCommand("PasteSelectCommand", pasteSelectExecute, canPasteSelectExecute);
            }
        }
        /// <summary>
        /// When a text annotation is being edited, the paste goes into its inner text box through
        /// the standard WPF Paste command, focus returns to that box, and no annotation is pasted.
        /// </summary>
        private void pasteSelectExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "i_parameter={0}", i_parameter);

                FrameworkElement textAnnotationInnerTextBox = GetEditingModeTextAnnotationsInnerTextBox();
                if (textAnnotationInnerTextBox != null)
                {
                    ApplicationCommands.Paste.Execute(null, textAnnotationInnerTextBox);
                    textAnnotationInnerTextBox.Focus();
                    return;
                }

                // A parameter that is not a DtHandlingDataFormats value becomes null here, which
                // Paste passes on as no format.
                Paste(i_parameter as DtHandlingDataFormats?);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Outcomes by case: with no editing text box, CanPaste decides. With one, the box must
        /// accept a paste, and then a null format or TextAnnotationFormat still goes to CanPaste
        /// while any other format gives false. CanPaste therefore gates pasting into the text box
        /// as well.
        /// </summary>
        private bool canPasteSelectExecute(object i_parameter)
        {
            DtHandlingDataFormats? dataFormat = i_parameter as DtHandlingDataFormats?;
            bool canExecute = false;

            if (AnnotationStatusViewModel == null)
            {
                return false;
            }

            if (!AnnotationStatusViewModel.Common.CanEditPageWithoutModeStatus())
            {
                return false;
            }

            // 文字アノテーション内でのペースト
            bool bInnerAnnoText = false;
            FrameworkElement reAnnoInnerTextBox = GetEditingModeTextAnnotationsInnerTextBox();
            if (reAnnoInnerTextBox != null)
            {
                // Asks WPF whether the editing text box itself can take a paste; if it cannot,
                // bInnerAnnoText stays false and the command is disabled.
                canExecute = ApplicationCommands.Paste.CanExecute(null, reAnnoInnerTextBox);
                if (canExecute)
                {
                    // #1005 #1009 文字アノテーション編集モード内では、フォーマット指定がなければ書き込めるようにする。
                    if (dataFormat != null)
                    {
                        if (dataFormat.Value == DtHandlingDataFormats.TextAnnotationFormat)
                        {
                            bInnerAnnoText = true;
                        }
                        else
                        {
                            bInnerAnnoText = false;      // アノテーションを張れるモードにいても、フォーマット外を指定されてはアノテーションを張れない。
                        }
                    }
                    else
                    {
                        bInnerAnnoText = true;
                    }
                }
            }
            else
            {
                bInnerAnnoText = true;
            }

            if (bInnerAnnoText)
            {
                // Only reached when the text-box checks passed or no text box is editing; the
                // annotation-level rules in CanPaste give the final result.
                canExecute = CanPaste(dataFormat);
            }
            else
            {
                canExecute = false;  
            }

            return canExecute;
        }

        /// <summary>
        /// The four order commands share one can-execute check and differ only in OrderType and the
        /// message codes they pass.
        /// </summary>
        public ICommand ChangeAnnotationOrderFrontCommand
        {
            get
            {
                return m_commandFactory.GetEditPageRelayCommand("ChangeAnnotationOrderFrontCommand",
                                                                changeAnnotationOrderFrontExecute,
                                                                canChangeAnnotationOrderExecute);
            }
        }

        private void changeAnnotationOrderFrontExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, "i_parameter={0}", i_parameter);

                // Commits text being edited before reordering, then commits cursor-key moves, and
                // only then reads the target ID, so the ID reflects the settled selection.
                AnnotationStatusViewModel.AnnotationEdit.DecideEditingText();

                FixCursorKeyMove(true);

                // One ID stands for either the focused selected annotation or its group, as the
                // base method returns it.
                uint groupId = GetFocusedSelectedAnnotationOrGroupID();

                // The message code passed depends on whether the command came while a context menu
                // was shown; each direction has one code for each case.
                if (IsContextMenuVisible)
                {
                    AnnotationStatusViewModel.AnnotationEdit.ChangeAnnotationOrder(groupId, OrderType.Front,
                                                "WANO45600");
                }
                else
                {
                    AnnotationStatusViewModel.AnnotationEdit.ChangeAnnotationOrder(groupId, OrderType.Front,
                                                "WANO45500");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        public ICommand ChangeAnnotationOrderBackCommand
        {
            get
            {
                return m_commandFactory.GetEditPageRelayCommand("ChangeAnnotationOrderBackCommand",
                                                                changeAnnotationOrderBackExecute,
                                                                canChangeAnnotationOrderExecute);
            }
        }

        /// <summary>
        /// Same steps as bringing forward, with OrderType.Back and its own pair of codes.
        /// </summary>
        private void changeAnnotationOrderBackExecute(object i_parameter)
        {
            try
            {
                // Builds the log name from the declaring type, so it reads CDtWorkPaneViewModel
                // even when the runtime type is a subclass, unlike the GetType-based names used in
                // changeAnnotationOrderFrontExecute.
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.
                    Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_parameter={0}", i_parameter);

                AnnotationStatusViewModel.AnnotationEdit.DecideEditingText();

                FixCursorKeyMove(true);

                uint groupId = GetFocusedSelectedAnnotationOrGroupID();

                if (IsContextMenuVisible)
                {
                    AnnotationStatusViewModel.AnnotationEdit.ChangeAnnotationOrder(groupId, OrderType.Back,
                                                "WANO45800");
                }
                else
                {
                    AnnotationStatusViewModel.AnnotationEdit.ChangeAnnotationOrder(groupId, OrderType.Back,
                                                "WANO45700");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().
                    DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        public ICommand ChangeAnnotationOrderMostFrontCommand
        {
            get
            {
                return m_commandFactory.GetEditPageRelayCommand("ChangeAnnotationOrderMostFrontCommand",
                                                                changeAnnotationOrderMostFrontExecute,
                                                                canChangeAnnotationOrderExecute);
            }
        }

        /// <summary>
        /// Same steps as bringing forward, with OrderType.MostFront and its own pair of codes.
        /// </summary>
        private void changeAnnotationOrderMostFrontExecute(object i_parameter)
        {
            try
            {
                // The log name is built from the declaring type here, as in the back handler.
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.
                    Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_parameter={0}", i_parameter);

                AnnotationStatusViewModel.AnnotationEdit.DecideEditingText();

                FixCursorKeyMove(true);

                uint groupId = GetFocusedSelectedAnnotationOrGroupID();

                if (IsContextMenuVisible)
                {
                    AnnotationStatusViewModel.AnnotationEdit.ChangeAnnotationOrder(groupId, OrderType.MostFront,
                                                "WANO45200");
                }
                else
                {
                    AnnotationStatusViewModel.AnnotationEdit.ChangeAnnotationOrder(groupId, OrderType.MostFront,
                                                "WANO45100");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.
                    Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        public ICommand ChangeAnnotationOrderMostBackCommand
        {
            get
            {
                return m_commandFactory.GetEditPageRelayCommand("ChangeAnnotationOrderMostBackCommand",
                                                                changeAnnotationOrderMostBackExecute,
                                                                canChangeAnnotationOrderExecute);
            }
        }

        /// <summary>
        /// Same steps as bringing forward, with OrderType.MostBack and its own pair of codes.
        /// </summary>
        private void changeAnnotationOrderMostBackExecute(object i_parameter)
        {
            try
            {
                // The log name comes from the declaring type, like the other non-front order
                // handlers.
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.
                    Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_parameter={0}", i_parameter);

                AnnotationStatusViewModel.AnnotationEdit.DecideEditingText();

                FixCursorKeyMove(true);

                uint groupId = GetFocusedSelectedAnnotationOrGroupID();

                if (IsContextMenuVisible)
                {
                    AnnotationStatusViewModel.AnnotationEdit.ChangeAnnotationOrder(groupId, OrderType.MostBack,
                                                "WANO45400");
                }
                else
                {
                    AnnotationStatusViewModel.AnnotationEdit.ChangeAnnotationOrder(groupId, OrderType.MostBack,
                                                "WANO45300");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.
                    Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Enabled only in an annotation edit mode, where CanChangeAnnotationOrder has the final
        /// say; with no status view model it returns false.
        /// </summary>
        private bool canChangeAnnotationOrderExecute(object i_parameter)
        {
            bool canExecute = false;

            if ((AnnotationStatusViewModel != null) &&
                AnnotationStatusViewModel.Common.IsCurrentEditMode("Annotation"))
            {
                canExecute = AnnotationStatusViewModel.AnnotationEdit.CanChangeAnnotationOrder();
            }

            return canExecute;
        }

        /// <summary>
        /// The six alignment commands share one can-execute check, and each handler forwards a
        /// single DtAnnotationAlignment value to changeAnnotationAlignmentExecute.
        /// </summary>
        public ICommand ChangeAnnotationAlignmentLeftCommand
        {
            get
            {
                return m_commandFactory.GetEditPageRelayCommand("ChangeAnnotationAlignmentLeftCommand",
                                                                changeAnnotationAlignmentLeftExecute,
                                                                canChangeAnnotationAlignmentExecute);
            }
        }

        private void changeAnnotationAlignmentLeftExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.
                    Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_parameter);

                // Everything but the logging happens in the shared helper; the other five
                // alignment handlers differ only in the enum value they pass.
                changeAnnotationAlignmentExecute(DtAnnotationAlignment.Left);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().
                    DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        public ICommand ChangeAnnotationAlignmentRightCommand
        {
            get
            {
                return m_commandFactory.GetEditPageRelayCommand("ChangeAnnotationAlignmentRightCommand",
                                                                changeAnnotationAlignmentRightExecute,
                                                                canChangeAnnotationAlignmentExecute);
            }
        }

        private void changeAnnotationAlignmentRightExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.
                    Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_parameter);

                changeAnnotationAlignmentExecute(DtAnnotationAlignment.Right);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().
                    DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        public ICommand ChangeAnnotationAlignmentTopCommand
        {
            get
            {
                return m_commandFactory.GetEditPageRelayCommand("ChangeAnnotationAlignmentTopCommand",
                                                                changeAnnotationAlignmentTopExecute,
                                                                canChangeAnnotationAlignmentExecute);
            }
        }

        private void changeAnnotationAlignmentTopExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.
                    Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_parameter);

                changeAnnotationAlignmentExecute(DtAnnotationAlignment.Top);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().
                    DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        public ICommand ChangeAnnotationAlignmentBottomCommand
        {
            get
            {
                return m_commandFactory.GetEditPageRelayCommand("ChangeAnnotationAlignmentBottomCommand",
                                                                changeAnnotationAlignmentBottomExecute,
                                                                canChangeAnnotationAlignmentExecute);
            }
        }

        private void changeAnnotationAlignmentBottomExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.
                    Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_parameter);

                changeAnnotationAlignmentExecute(DtAnnotationAlignment.Bottom);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().
                    DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        public ICommand ChangeAnnotationAlignmentHorizontalCenterCommand
        {
            get
            {
                return m_commandFactory.GetEditPageRelayCommand("ChangeAnnotationAlignmentHorizontalCenterCommand",
                                                                changeAnnotationAlignmentHorizontalCenterExecute,
                                                                canChangeAnnotationAlignmentExecute);
            }
        }

        private void changeAnnotationAlignmentHorizontalCenterExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.
                    Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_parameter);

                changeAnnotationAlignmentExecute(DtAnnotationAlignment.HorizontalCenter);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().
                    DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        public ICommand ChangeAnnotationAlignmentVerticalCenterCommand
        {
            get
            {
                return m_commandFactory.GetEditPageRelayCommand("ChangeAnnotationAlignmentVerticalCenterCommand",
                                                                changeAnnotationAlignmentVerticalCenterExecute,
                                                                canChangeAnnotationAlignmentExecute);
            }
        }

        private void changeAnnotationAlignmentVerticalCenterExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.
                    Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_parameter);

                changeAnnotationAlignmentExecute(DtAnnotationAlignment.VerticalCenter);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().
                    DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Same structure as the order check, with CanChangeAnnotationAlignment giving the answer
        /// in annotation modes.
        /// </summary>
        private bool canChangeAnnotationAlignmentExecute(object i_parameter)
        {
            bool canExecute = false;

            if ((AnnotationStatusViewModel != null) &&
                AnnotationStatusViewModel.Common.IsCurrentEditMode("Annotation"))
            {
                canExecute = AnnotationStatusViewModel.AnnotationEdit.CanChangeAnnotationAlignment();
            }

            return canExecute;
        }

        /// <summary>
        /// Works on a clone of the selected text settings; when nothing is selected the clone is
        /// null and no annotation is created.
        /// </summary>
        internal void InsertManuscriptAnnotation()
        {
            // The type comes from the status view model's current annotation type, not from a
            // parameter, so the caller must have set that type beforehand.
            AnnotationTypes manuType = AnnotationStatusViewModel.CurrentAnnotationType;

            CDtTextSelectionPropertySettings textSettings = GetSelectedTextSettingsAsClone();
            if (textSettings != null)
            {
                AnnotationStatusViewModel.AnnotationEdit.
                    CreateManuscriptAnnotation(manuType, textSettings);
            }
        }


        // 指定したアノテーションタイプで、フォーカスが当たっている文字の次に注釈を入れます
        // 要求はCM経由でV5に飛んできます
        internal void InsertManuscriptAnnotationAfterSelectedText(AnnotationTypes i_addType)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, "i_addType={0}", i_addType);

                // Only the four text-markup types are handled; any other type leaves this method
                // after logging.
                if (i_addType == AnnotationTypes.ManuscriptText ||
                    i_addType == AnnotationTypes.Strikethrough ||
                    i_addType == AnnotationTypes.TextNote ||
                    i_addType == AnnotationTypes.Underline)
                {
                    // The clone is taken before PrepareAddAnnotation runs and pushed back with
                    // SelectManuscriptTextCore afterwards, so the insert works on the selection as
                    // it was when the request arrived.
                    CDtTextSelectionPropertySettings textSettings = GetSelectedTextSettingsAsClone();
                    AnnotationStatusViewModel.Common.DisplayedAnnotation = true;

                    AnnotationStatusViewModel.PrepareAddAnnotation(i_addType, null);

                    // Goes on only when preparing really switched the view model into
                    // InsertManuscript mode and text was selected.
                    if (textSettings != null &&
                        AnnotationStatusViewModel.CurrentEditMode == DtEditMode.InsertManuscript)
                    {
                        // #3240 #3609
                        SelectManuscriptTextCore(textSettings); // 1酉口　▲▼など、1文字をSelectedTextに問答無用でセットする
                        InsertManuscriptAnnotation();  // 実処理で再選択
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        internal void SearchManager_SearchFoundEventHandler(CDtSearchData i_searchData, DtSearchTargets i_target,
                                                            int i_pageNumber, object i_foundObject)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "i_searchData={0}, i_target={1}, i_pageNumber={2}, i_foundObject={3}",
                    i_searchData, i_target, i_pageNumber, i_foundObject);

                // Clears the current selection with true before any page change, so nothing stays
                // selected from the previous hit.
                AnnotationStatusViewModel.Selection.UnSelectAll(true);

                // Compares the found page number with CurrentPageIndex, so both use the same
                // numbering. The text selection is cleared before the page is switched.
                if (i_pageNumber != AnnotationStatusViewModel.Common.CurrentPageIndex)
                {
                    SelectManuscriptTextCore(null);
                    AnnotationStatusViewModel.Common.SetCurrentPageWithSelectPage(i_pageNumber);

                }

                if (i_target == DtSearchTargets.Manuscript)
                {
                    // For a manuscript hit, the found object is the text-selection settings; any
                    // other object skips this branch.
                    CDtTextSelectionPropertySettings propertySettings = i_foundObject as CDtTextSelectionPropertySettings;
                    if (propertySettings != null)
                    {
                        AnnotationStatusViewModel.CancelAddAnnotation();
                        // The mode passes through SearchManuscript while the text is selected,
                        // then settles on SelectManuscript, and only then is
                        // CallSearchFoundManuscript notified.
                        AnnotationStatusViewModel.CurrentEditMode = DtEditMode.SearchManuscript;

                        SelectManuscriptText(propertySettings);

                        SetChangeSelectNeutral();
                        AnnotationStatusViewModel.CurrentEditMode = DtEditMode.SelectManuscript;
                        AnnotationStatusViewModel.Search.CallSearchFoundManuscript();
                    }
                }
                else if (i_target == DtSearchTargets.Annotation)
                {
                    AnnotationStatusViewModel.CancelAddAnnotation();
                    // Records that the search started in Grab mode before the mode is overwritten;
                    // the flag stays set only until the finally below.
                    if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.Grab)
                    {
                        IsSearchInGrabMode = true;
                    }
                    AnnotationStatusViewModel.CurrentEditMode = DtEditMode.SearchAnnotation;
                }

                // Does not depend on the target: any found object that is annotation info gets
                // selected. For a manuscript hit it is settings instead, so the cast yields null
                // and this step is skipped.
                CDtAbstractAnnotationInfo annotationInfo = i_foundObject as CDtAbstractAnnotationInfo;
                if (annotationInfo != null)
                {
                    IList<CDtAbstractAnnotationDrawingInfo> targetAnnotation = new List<CDtAbstractAnnotationDrawingInfo>();
                    // Passes the found ID in a one-element list and selects the annotations the
                    // lookup returns for that page's group.
                    targetAnnotation = AnnotationStatusViewModel.GetAnnotationOnWholeGroup(i_pageNumber, new List<uint>() { annotationInfo.AnnotationID });
                    SelectAnnotation(targetAnnotation);
                }
            }
            finally
            {
                // Reset in the finally, so IsSearchInGrabMode reads true only while this handler
                // runs, SelectAnnotation included.
                IsSearchInGrabMode = false;
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Only a WorkPane answer from the base class is refined here; any other base result is
        /// kept and returned after the try. Every return inside the try still passes through the
        /// finally, which logs the chosen type.
        /// </summary>
        protected override DtWorkPaneContextMenuTypes GetShowContextMenuType()
        {
            DtWorkPaneContextMenuTypes ret =  DtWorkPaneContextMenuTypes.WorkPane;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name);

                ret = base.GetShowContextMenuType();
                if (ret == DtWorkPaneContextMenuTypes.WorkPane)
                {
                    // 挿入時にモードから抜けていないため、選択状態になっているが、何もしない
                    if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.InsertBySelectingVertex &&
                        AnnotationStatusViewModel.AnnotationEdit.IsInsertTracking)
                    {
                        ret = DtWorkPaneContextMenuTypes.None;
                        return ret;
                    }

                    // 注釈のグループ内選択は、これが優先される
                    IList<Annotation.CDtAbstractAnnotationViewModel> workPaneAnnotations = AnnotationStatusViewModel.Selection.
                        GetSelectedAnnotations(false);
                    // Any selected annotation that is not a temporary signature makes the menu an
                    // annotation menu. For example, a selected ink annotation plus a temporary
                    // signature gives Annotation, not Signature.
                    if (workPaneAnnotations.Where(x => x.AnnotationType != AnnotationTypes.TemporarySignature).Count() > 0)
                    {
                        ret = DtWorkPaneContextMenuTypes.Annotation;
                        return ret;
                    }

                    // 仮署名モード中は、下の判定が引っかかる
                    if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectTemporarySignature)
                    {
                        ret = DtWorkPaneContextMenuTypes.Annotation;
                        return ret;
                    }

                    // Group-inner selection is checked before group selection, so inside a group
                    // the result is Signature or WorkPane, never Annotation.
                    if (AnnotationStatusViewModel.Selection.IsGroupInnerSelect())
                    {
                        // グループ内選択で、上でAnnotationの注釈は確認済みなので、あとは仮署名の確認する
                        if (workPaneAnnotations.Any(a => a.AnnotationType == AnnotationTypes.TemporarySignature))
                        {
                            ret = DtWorkPaneContextMenuTypes.Signature;
                        }
                        else
                        {
                            //　クリーム色の枠内でのメニュー呼び出しは、空白部を考慮してワークペイン扱い。
                            ret = DtWorkPaneContextMenuTypes.WorkPane;
                        }
                        return ret;
                    }

                    // 注釈のグループ選択
                    if (AnnotationStatusViewModel.Selection.GetSelectedGroups(false).Count > 0)
                    {
                        ret = DtWorkPaneContextMenuTypes.Annotation;
                        return ret;
                    }

                    // グループではなく、仮署名単体選択の場合（仮署名モードではない）
                    if (workPaneAnnotations.Any(a => a.AnnotationType == AnnotationTypes.TemporarySignature))
                    {
                        ret = DtWorkPaneContextMenuTypes.Signature;
                        return ret;
                    }

                    // Nothing selected that has its own menu, so the plain work-pane menu stays.
                    ret = DtWorkPaneContextMenuTypes.WorkPane;
                    return ret;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, "showType={0}", ret);
            }
            // Reached only when the base result was not WorkPane; that result is returned
            // unchanged.
            return ret;
        }

        private void createAnnotation(IList<Point> i_points)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtWorkPaneViewModel.createAnnotation",
                        "i_points={0}", i_points);

                // A null result means no annotation was created, and text editing is not started.
                CDtAbstractAnnotationDrawingInfo newAnnotationInfo = AnnotationStatusViewModel.AnnotationEdit.
                    CreateAnnotation(i_points);

                if (newAnnotationInfo != null)
                {
                    // Starts text editing on the new annotation right away; TryStartTextEdit
                    // decides, by the annotation's type, whether editing applies.
                    TryStartTextEdit(newAnnotationInfo, true, false, false);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // The error analysis gets the image's source file only when the current settings
                // are image settings; otherwise it gets an empty string.
                string annotationFilePath = string.Empty;
                if (AnnotationStatusViewModel.CurrentAnnotationSettings != null)
                {
                    CDtImageAnnotationSettings settingsImage = AnnotationStatusViewModel.CurrentAnnotationSettings as CDtImageAnnotationSettings;
                    if (settingsImage != null)
                    {
                        annotationFilePath = settingsImage.SourceFile;
                    }
                }

                // The selection state is reset to neutral before the error is analysed, so a
                // failed create leaves no half-finished selection.
                SetChangeSelectNeutral();
                CDtErrorAnalysis.AnalyzeAddAnnotationException(ex, ActionState.Editing, annotationFilePath);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtWorkPaneViewModel.createAnnotation");
            }
        }

        private void createTemporarySingature(IList<Point> i_points)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtWorkPaneViewModel.createTemporarySingature",
                        "i_points={0}", i_points);

                // Builds the bounding box of all points, starting at the first one. For points
                // (10,20) and (50,5), TopLeft is (10,5) and BottomRight is (50,20). An empty or
                // null list makes First throw, and the catch below reports it.
                Rect temporarySignatureRect = new Rect(i_points.First(), Size.Empty);
                foreach (Point point in i_points)
                {
                    temporarySignatureRect.Union(point);
                }
                AnnotationStatusViewModel.SignatureEdit.CreateTemporarySignature(temporarySignatureRect.TopLeft, temporarySignatureRect.BottomRight);

                // The new signature is left in SelectTemporarySignature mode, in which Select All,
                // copy and paste are disabled and the context menu returns Annotation.
                AnnotationStatusViewModel.CurrentEditMode = DtEditMode.SelectTemporarySignature;

                // When the signature edit is set to settle on insert, the new signature moves
                // straight to the settled state.
                if (AnnotationStatusViewModel.SignatureEdit.IsSettledSignatureWhenInsert)
                {
                    ChangeESealStatusToSettled();
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                SetChangeSelectNeutral();
                CDtErrorAnalysis.AnalyzeAddAnnotationException(ex, ActionState.Editing, null);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtWorkPaneViewModel.createTemporarySingature");
            }
        }

        private void createFavoriteAnnotation(IList<Point> i_points)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtWorkPaneViewModel.createFavoriteAnnotation",
                        "i_points={0}", i_points);

                // Unlike createAnnotation, no text editing is started after a favorite annotation
                // is created.
                AnnotationStatusViewModel.AnnotationEdit.CreateFavoriteAnnotation(i_points);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Error handling mirrors createAnnotation: the image source path when the settings
                // are image settings, otherwise an empty string.
                string annotationFilePath = string.Empty;
                if (AnnotationStatusViewModel.CurrentAnnotationSettings != null)
                {
                    CDtImageAnnotationSettings settingsImage = AnnotationStatusViewModel.CurrentAnnotationSettings as CDtImageAnnotationSettings;
                    if (settingsImage != null)
                    {
                        annotationFilePath = settingsImage.SourceFile;
                    }
                }

                SetChangeSelectNeutral();
                CDtErrorAnalysis.AnalyzeAddAnnotationException(ex, ActionState.Editing, annotationFilePath);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtWorkPaneViewModel.createFavoriteAnnotation");
            }
        }

        private void cutAnnotation()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Any pending insertion is cancelled and cursor-key moves committed before the
                // annotations are cut.
                AnnotationStatusViewModel.CancelAddAnnotation();

                FixCursorKeyMoveCore(null);

                AnnotationStatusViewModel.AnnotationEdit.CutAnnotation();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                // The memory check is given its own code; when it returns false, the general cut
                // failure message is shown instead. Both paths clear the selection.
                if (!CheckAndMessageMemoryException(ex, "WANO44501"))
                {
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0033", "WANO44500");
                }
                AnnotationStatusViewModel.Selection.UnSelectAll(true);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        private void copyAnnotation()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Copy commits cursor-key moves through FixCursorKeyMove(true), while cut and
                // paste call FixCursorKeyMoveCore(null).
                FixCursorKeyMove(true);

                AnnotationStatusViewModel.AnnotationEdit.CopyAnnotation();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Same pattern as cut: the memory check first, then the general copy failure
                // message when it does not apply.
                if (!CheckAndMessageMemoryException(ex, "WANO44103"))
                {
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0032", "WANO44100");
                }
                AnnotationStatusViewModel.Selection.UnSelectAll(true);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Shared by canPasteSelectExecute. It returns false in non-annotation modes, during drags
        /// or grab-drag start, and in temporary-signature selection, then defers to
        /// CanPasteAnnotation with the format.
        /// </summary>
        internal bool CanPaste(object i_commandParameter)
        {
            if (AnnotationStatusViewModel == null)
            {
                return false;
            }

            if (!AnnotationStatusViewModel.Common.IsCurrentEditMode("Annotation"))
            {
                return false;
            }

            if (IsDraggingAnnotation())
            {
                return false;
            }

            if (AnnotationStatusViewModel.Common.IsGrabDragStart)
            {
                return false;
            }

            if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectTemporarySignature)
            {
                return false;
            }

            // A parameter of any other type, or null, becomes a null format, which
            // CanPasteAnnotation receives as no format.
            DtHandlingDataFormats? dataFormat = i_commandParameter as DtHandlingDataFormats?;
            return AnnotationStatusViewModel.AnnotationEdit.CanPasteAnnotation(dataFormat);
        }

        internal void Paste(object i_dataFormat)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "i_dataFormat={0}", i_dataFormat);

                using (AnnotationStatusViewModel.UI.SetOverrideCursorWait())
                {
                    // Turns on annotation display and cancels any pending insertion before
                    // pasting, so pasted annotations are visible and not mixed with an unfinished
                    // insert.
                    AnnotationStatusViewModel.Common.DisplayedAnnotation = true;

                    AnnotationStatusViewModel.CancelAddAnnotation();

                    FixCursorKeyMoveCore(null);

                    AnnotationStatusViewModel.AnnotationEdit.PasteAnnotation(i_dataFormat as DtHandlingDataFormats?);
                }
            }
            catch (CDtOperateOutOfPageException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0098", "WANO44806");

                AnnotationStatusViewModel.Selection.UnSelectAll(true);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                if (!CheckAndMessageMemoryException(ex, "WANO44801"))
                {
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0034", "WANO44800");
                }
                AnnotationStatusViewModel.Selection.UnSelectAll(true);
            }
            finally
            {
                // The cursor refresh in the finally runs after both successful and failed pastes.
                if ((AnnotationStatusViewModel.CurrentEditMode) == DtEditMode.SelectAnnotation)
                {
                    UpdateMouseCursorAtSelectAnnotationMode();
                }

                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        private void subsequentPagesPaste()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Cancels insertion, commits cursor-key moves and commits text editing, in that
                // order, before pasting onto later pages.
                AnnotationStatusViewModel.CancelAddAnnotation();

                FixCursorKeyMove(true);

                AnnotationStatusViewModel.AnnotationEdit.DecideEditingText();

                AnnotationStatusViewModel.AnnotationEdit.SubsequentPagesPasteAnnotation();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // The memory check uses its own code; when it does not apply, the general paste
                // message is shown with a code specific to pasting on later pages.
                if (!CheckAndMessageMemoryException(ex, "WANO44808"))
                {
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0034", "WANO44807");
                }
                AnnotationStatusViewModel.Selection.UnSelectAll(true);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Follows the same preparation as the order handlers (commit text, commit cursor-key
        /// moves, read the target ID) and then applies the alignment to that ID.
        /// </summary>
        private void changeAnnotationAlignmentExecute(DtAnnotationAlignment i_alignmentType)
        {
            AnnotationStatusViewModel.AnnotationEdit.DecideEditingText();

            FixCursorKeyMove(true);

            uint groupId = GetFocusedSelectedAnnotationOrGroupID();

            AnnotationStatusViewModel.AnnotationEdit.ChangeAnnotationAlignment(groupId, i_alignmentType);
        }
    }
}
