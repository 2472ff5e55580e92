/*
 * Runs edit operations on the annotations of the current page: moving, resizing, moving and
 * resizing popups, alignment, z-order, grouping and ungrouping, property changes, committing text
 * edits and author names. Most of them follow one path. Inside a SourceManager.RefuseAsync scope
 * they ask EditManager for the edited annotation infos, pass those to
 * SourceManager.UpdateAnnotation, and turn them into drawing infos with CDtDrawingInfoConverter.
 * After the scope ends they call ConfirmEditedAnnotationsSearchReset, clear the selection with
 * UnSelectAll(false), select the converted list and bring the target into view. The context,
 * selector and searcher come from the CDtAnnotationCreateExecutor base, and the Can* methods gate
 * each command on the PDF model, edit permissions and selection capabilities. Failures are logged;
 * some methods rethrow them and others show a message and swallow them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ViewAuthorNameDialog;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Status.Function
{
    /// <summary>
    /// 編集アノテーション処理クラスです。
    /// </summary>
    internal class CDtAnnotationEditExecutor : CDtAnnotationCreateExecutor
    {
        /// <summary>
        /// クラス名の定義です。
        /// </summary>
        private const string TYPE_CLASS_NAME = "CDtAnnotationEditExecutor";

        /// <summary>
        /// Re-read from the context on every access, so it reflects the current mode at the time of
        /// the call. Where it is combined with IsInsertSequence, it turns off centring scroll and
        /// popup changes during an insert sequence.
        /// </summary>
        private bool IsCurrentInsertMode { get { return CDtAnnotationStatusHelper.IsInsertMode(this.m_context); } }
        /// <summary>
        /// Default constructor
        /// </summary>
        private CDtAnnotationEditExecutor()
        {
        }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        internal CDtAnnotationEditExecutor(CDtAnnotationStatusContext i_context, CDtAnnotationSelectExecutor i_selector, CDtAnnotationSearchExecutor i_searcher) : base(i_context, i_selector, i_searcher)
        {
        }

        /// <summary>
        /// Moves the given annotations and groups to i_movedPosition on the current page. When
        /// i_isSelect is true, it reselects the moved items and brings i_targetAnnotationID into
        /// view. When i_isSelect is false, it only updates the source and resets the search, and
        /// the existing selection is not touched.
        /// </summary>
        public override void MoveAnnotation(IList<CDtAbstractAnnotationViewModel> i_annotationViewModelList, IList<CDtAnnotationGroupViewModel> i_groupViewModelList, Point i_movedPosition, bool i_isSelect, uint i_targetAnnotationID)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_annotationViewModelList, i_groupViewModelList, i_movedPosition, i_isSelect, i_targetAnnotationID);

                // Holds the group drawing mode from the edit result. It is read only when a select
                // list was built, so its default value is never passed to Select.
                DtGroupDrawingMode drawingMode = default(DtGroupDrawingMode);
                IList<CDtAbstractAnnotationDrawingInfo> selectSourceList = null;

                // 移動位置を指定して、編集情報を取得する
                using (this.m_context.SourceManager.RefuseAsync())
                {
                    // 編集情報を取得する
                    CDtAnnotationEditResult editResult = this.m_context.EditManager.MoveAnnotation(this.m_context.Common.CurrentPageIndex, i_annotationViewModelList, i_groupViewModelList, i_movedPosition);
                    // A null result means no edit info came back. The source is then left
                    // unchanged and selectSourceList stays null, so a selecting call still clears
                    // the selection but selects nothing new.
                    if (editResult != null)
                    {
                        // The source is updated before conversion, so the drawing infos built next
                        // describe the moved state.
                        this.m_context.SourceManager.UpdateAnnotation(editResult.EditedAnnotationInfoList);
                        if (i_isSelect)
                        {
                            // The list is built only when the caller asked for selection.
                            // Otherwise the converted infos would be unused.
                            selectSourceList = new List<CDtAbstractAnnotationDrawingInfo>();
                            // Information of Un edit able will be update.
                            CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(editResult.EditedAnnotationInfoList, editResult.DesignateAnnotationIDList, editResult.GroupDrawingMode, selectSourceList);
                            drawingMode = editResult.GroupDrawingMode;
                            // Annotations that could not be moved come back as ready-made drawing
                            // infos. They are appended after the converted ones so they stay
                            // selected beside the moved items.
                            if (editResult.UnEditableDrawingInfoList != null)
                            {
                                foreach (CDtAbstractAnnotationDrawingInfo info in editResult.UnEditableDrawingInfoList)
                                {
                                    selectSourceList.Add(info);
                                }
                            }
                        }
                    }
                }
                // Runs after the RefuseAsync scope has closed and whether or not anything was
                // edited, so the search state is reset for every move.
                this.m_searcher.ConfirmEditedAnnotationsSearchReset();

                // 編集対象を選択する
                if (i_isSelect)
                {
                    // The previous selection is dropped before reselecting. This happens even when
                    // selectSourceList is null, which leaves nothing selected after a failed edit.
                    this.m_selector.UnSelectAll(false);

                    if (selectSourceList != null)
                    {
                        // The target ID is passed so the selector can treat that item as the
                        // focused one among the reselected entries.
                        this.m_selector.Select(selectSourceList, drawingMode, true, true, true, null, i_targetAnnotationID, false);

                        DtTargetType targetType = DtTargetType.Annotation;
                        uint targetID = i_targetAnnotationID;
                        // The target is treated as a group when its ID matches one of the moved
                        // group view models. For example, with moved group IDs {7, 9} and a target
                        // of 9, the group is scrolled into view instead of an annotation.
                        if (i_groupViewModelList.Select(a => a.ID).Contains(i_targetAnnotationID))
                        {
                            targetType = DtTargetType.Group;
                        }

                        this.m_selector.BringIntoView(DtBringIntoViewSearchMethod.ID, targetType, targetID, DtBringIntoViewTrigger.Edit);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only logs and rethrows. Unlike several methods below, the selection is not
                // cleared on failure here.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Moves a single popup to i_movedPosition and reselects its owner with the popup made
        /// visible. Note that the i_isSelect argument is only logged and does not steer the flow.
        /// </summary>
        public override void MovePopup(uint i_movedPopupID, Point i_movedPosition, bool i_isSelect)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_movedPopupID, i_movedPosition, i_isSelect);

                IList<CDtAbstractAnnotationDrawingInfo> selectSourceList = null;

                // 移動位置を指定して、編集情報を取得する
                using (this.m_context.SourceManager.RefuseAsync())
                {
                    // 編集情報を取得する
                    IList<CDtAbstractAnnotationInfo> editResult = this.m_context.EditManager.MovePopup(this.m_context.Common.CurrentPageIndex, i_movedPopupID, i_movedPosition);
                    // The result is passed on without a null check, unlike MoveAnnotation, so
                    // EditManager.MovePopup is relied on to return a list.
                    this.m_context.SourceManager.UpdateAnnotation(editResult);

                    // 編集対象のビューモデルを取得する
                    selectSourceList = new List<CDtAbstractAnnotationDrawingInfo>();
                    // No designated ID list and DtGroupDrawingMode.None are used because a popup
                    // move concerns one annotation rather than a group.
                    CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(editResult, null, DtGroupDrawingMode.None, selectSourceList);
                }
                this.m_searcher.ConfirmEditedAnnotationsSearchReset();

                // 編集対象を選択する
                if (selectSourceList.Count != 0)
                {
                    // When the list is empty, neither branch runs and the current selection is
                    // left as it was.
                    if (selectSourceList[0] != null)
                    {
                        // The first converted entry is forced visible, so the popup that was just
                        // moved stays shown after reselection.
                        selectSourceList[0].PopupInfo.IsVisible = true;
                        this.m_selector.UnSelectAll(false);
                        // Selected in group inner mode, with the moved popup's ID as the target
                        // and the final flag set to true.
                        this.m_selector.Select(
                            selectSourceList,
                            DtGroupDrawingMode.GroupInnerSelect,
                            false,
                            true,
                            true,
                            true,
                            i_movedPopupID,
                            true);
                    }
                    else
                    {
                        // A null first entry clears the selection with true, the same argument
                        // used on the failure paths.
                        this.m_selector.UnSelectAll(true);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // The selection is cleared before rethrowing, so no partly moved popup is left
                // selected.
                this.m_selector.UnSelectAll(true);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Resizes an annotation by dragging a handle. The EditManager call is wrapped in a lambda
        /// so that resizeAnnotationEnvelope can run it inside its RefuseAsync scope and then
        /// reselect the result.
        /// </summary>
        public override void ResizeAnnotation(CDtAbstractAnnotationViewModel i_targetViewModel, DtResizeHandleType i_resizeHandleType, Point i_resizedPosition)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_targetViewModel, i_resizeHandleType, i_resizedPosition);

                this.resizeAnnotationEnvelope(
                    i_targetViewModel,
                    () => this.m_context.EditManager.ResizeAnnotation(
                        this.m_context.Common.CurrentPageIndex,
                        i_targetViewModel,
                        i_resizeHandleType,
                        i_resizedPosition));
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }
        /// <summary>
        /// Text variant of the handle resize. It differs from ResizeAnnotation only in calling
        /// EditManager.ResizeTextAnnotation, and shares the same envelope for updating and
        /// reselecting.
        /// </summary>
        public override void ResizeTextAnnotation(CDtAbstractAnnotationViewModel i_targetViewModel, DtResizeHandleType i_resizeHandleType, Point i_resizedPosition)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_targetViewModel, i_resizeHandleType, i_resizedPosition);

                this.resizeAnnotationEnvelope(
                    i_targetViewModel,
                    () => this.m_context.EditManager.ResizeTextAnnotation(
                        this.m_context.Common.CurrentPageIndex,
                        i_targetViewModel,
                        i_resizeHandleType,
                        i_resizedPosition));
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 引出し編集用のメソッド
        /// </summary>
        public override void ResizeAnnotation(CDtAbstractAnnotationViewModel i_targetViewModel, DtResizeHandleType i_resizeHandleType, Point i_resizedPosition, List<Point> i_ptCalloutPosition)
        {
            // Also hands the callout points to EditManager, so both the body and its leader line
            // are resized in the same edit.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_targetViewModel, i_resizeHandleType, i_resizedPosition, i_ptCalloutPosition);

                this.resizeAnnotationEnvelope(
                    i_targetViewModel,
                    () => this.m_context.EditManager.ResizeAnnotation(
                        this.m_context.Common.CurrentPageIndex,
                        i_targetViewModel,
                        i_resizeHandleType,
                        i_resizedPosition,
                        i_ptCalloutPosition));
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Unlike the other resize overloads, this one clears the selection before
                // rethrowing a failure.
                this.m_selector.UnSelectAll(true);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Resizes by moving vertices rather than a handle. ResidentWindowManager is passed through
        /// to EditManager together with the new vertex list.
        /// </summary>
        public override void ResizeAnnotation(
            CDtAbstractAnnotationViewModel i_targetViewModel,
            IList<Point> i_resizedVerteces)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_targetViewModel, i_resizedVerteces);

                this.resizeAnnotationEnvelope(
                    i_targetViewModel,
                    () => this.m_context.EditManager.ResizeAnnotation(
                        this.m_context.Common.CurrentPageIndex,
                        i_targetViewModel,
                        i_resizedVerteces,
                        this.m_context.ResidentWindowManager));
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Resizes an annotation's popup to i_resizedArea, makes every returned popup visible, and
        /// reselects them with the annotation's ID as the target.
        /// </summary>
        public override void ResizePopup(CDtAbstractAnnotationViewModel i_targetViewModel, Rect i_resizedArea)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_targetViewModel, i_resizedArea);

                IList<CDtAbstractAnnotationDrawingInfo> selectSourceList = null;

                // 変形位置を指定して、編集情報を取得する
                using (this.m_context.SourceManager.RefuseAsync())
                {
                    // 編集情報を取得する
                    IList<CDtAbstractAnnotationInfo> editResult = this.m_context.EditManager.ResizePopup(
                        this.m_context.Common.CurrentPageIndex,
                        i_targetViewModel,
                        i_resizedArea);
                    // When the result is null, selectSourceList stays null and the else branch
                    // below only clears the selection.
                    if (editResult != null)
                    {
                        this.m_context.SourceManager.UpdateAnnotation(editResult);

                        foreach (var newPopupInfo in editResult)
                        {
                            // Each returned info is passed to
                            // CDtDefaultValueUtility.ReplaceDefaultSettingAnnotationInfo after the
                            // source manager has received the list and before conversion, so the
                            // drawing infos are built from the replaced values.
                            CDtDefaultValueUtility.ReplaceDefaultSettingAnnotationInfo(newPopupInfo);
                        }

                        // 選択情報として保持する編集情報を作る
                        selectSourceList = new List<CDtAbstractAnnotationDrawingInfo>();
                        // Converted without designated IDs and in DtGroupDrawingMode.None, since
                        // only popups of the target annotation are involved.
                        CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(
                            editResult,
                            null,
                            DtGroupDrawingMode.None,
                            selectSourceList);
                    }
                }
                this.m_searcher.ConfirmEditedAnnotationsSearchReset();

                // 編集対象を選択する
                if (selectSourceList != null)
                {
                    this.m_selector.UnSelectAll(false);
                    foreach (var newPopupInfo in selectSourceList)
                    {
                        // Each reselected entry has its popup set visible, so resizing never hides
                        // the popup being edited.
                        newPopupInfo.PopupInfo.IsVisible = true;
                    }

                    // Selected in group inner mode, focused on the resized annotation's ID, with
                    // all the flags set to true.
                    this.m_selector.Select(
                        selectSourceList,
                        DtGroupDrawingMode.GroupInnerSelect,
                        true,
                        true,
                        true,
                        true,
                        i_targetViewModel.ID,
                        true);
                }
                else
                {
                    // With no result, the selection is cleared with false, not true as on the
                    // failure path below.
                    this.m_selector.UnSelectAll(false);
                }
            }
            catch (Exception ex)
            {
                // The error is logged and the selection cleared with true before the exception is
                // rethrown.
                CDtDefines.LOGGER.LogErrorException(ex);
                this.m_selector.UnSelectAll(true);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Aligns the selected annotations or groups on the current page and reselects them.
        /// i_targetAnnotationID is the item that is focused and scrolled into view afterwards.
        /// </summary>
        public override void ChangeAnnotationAlignment(uint i_targetAnnotationID, DtAnnotationAlignment i_changeAlignmentType)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_targetAnnotationID, i_changeAlignmentType);

                // Defaults to an annotation target and switches to a group only when whole groups
                // are selected.
                DtTargetType targetType = DtTargetType.Annotation;

                int selectedGroupCount = this.m_selector.GetSelectedGroupCount();
                bool isGroupInnerSelect = this.m_selector.IsGroupInnerSelect();
                // A group is the target only when at least one group is selected and the selection
                // is not inside a group. For example, two selected groups with inner select off
                // give Group, while the same with inner select on stays Annotation.
                if (0 < selectedGroupCount && !isGroupInnerSelect)
                {
                    targetType = DtTargetType.Group;
                }

                IList<CDtAbstractAnnotationDrawingInfo> editedDrawingInfoList = null;
                DtGroupDrawingMode drawingMode = DtGroupDrawingMode.None;

                // Async source access is held off while the alignment is applied and the source is
                // updated, so both steps see the same state.
                using (this.m_context.SourceManager.RefuseAsync())
                {
                    // 編集後の情報を取得する
                    CDtAnnotationEditResult editResult = this.m_context.EditManager.ChangeAnnotationAlignment(
                        i_changeAlignmentType,
                        this.m_context.Common.CurrentPageIndex);
                    // When the result is null, editedDrawingInfoList stays null and drawingMode
                    // stays None for the Select call below.
                    if (editResult != null)
                    {
                        this.m_context.SourceManager.UpdateAnnotation(editResult.EditedAnnotationInfoList);

                        // 編集後の情報を更新する
                        editedDrawingInfoList = new List<CDtAbstractAnnotationDrawingInfo>();
                        CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(
                            editResult.EditedAnnotationInfoList,
                            editResult.DesignateAnnotationIDList,
                            editResult.GroupDrawingMode,
                            editedDrawingInfoList);
                        // The mode comes from the edit result rather than from the earlier
                        // selection, because alignment may change how groups are drawn.
                        drawingMode = editResult.GroupDrawingMode;
                    }
                }
                this.m_searcher.ConfirmEditedAnnotationsSearchReset();

                // The selection is cleared before the aligned infos are selected, so the selector
                // is rebuilt from the converted list.
                this.m_selector.UnSelectAll(false);

                // Passed to Select in the same position that the other edit methods use for
                // centring the focused object.
                bool scrollFocusedObjectToCenter = true;
                if (this.IsCurrentInsertMode && this.IsInsertSequence)
                {
                    // insert sequence では，選択処理を終わった段階で必ずフォーカスが取れてしまうので，scroll の文脈は維持する
                    scrollFocusedObjectToCenter = false;
                }

                // isGroupInnerSelect is passed back, so a selection made inside a group stays
                // inside it after alignment.
                this.m_selector.Select(editedDrawingInfoList, drawingMode, isGroupInnerSelect, true, scrollFocusedObjectToCenter, null, i_targetAnnotationID);

                this.m_selector.BringIntoView(DtBringIntoViewSearchMethod.ID, targetType, i_targetAnnotationID, DtBringIntoViewTrigger.Edit);
            }
            catch (Exception exception)
            {
                // The error is logged and the selection cleared with true before rethrowing.
                CDtDefines.LOGGER.LogErrorException(exception);
                this.m_selector.UnSelectAll(true);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Returns false while no PDF model is loaded. Otherwise EditManager decides whether the
        /// current selection can be aligned.
        /// </summary>
        public override bool CanChangeAnnotationAlignment()
        {
            bool canExecute = false;
            if (this.m_context.PDFModel != null)
            {
                canExecute = this.m_context.EditManager.CanChangeAnnotationAlignment();
            }
            return canExecute;
        }

        /// <summary>
        /// Changes the z-order of the selection on the current page. i_errorCode is passed to
        /// EditManager and is shown in the message box if the change fails.
        /// </summary>
        public override void ChangeAnnotationOrder(uint i_targetAnnotationID, OrderType i_changeOrderType, string i_errorCode)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_targetAnnotationID, i_changeOrderType, i_errorCode);

                int selectedGroupCount = this.m_selector.GetSelectedGroupCount();
                bool isGroupInnerSelect = this.m_selector.IsGroupInnerSelect();
                IList<CDtAbstractAnnotationDrawingInfo> allAnnotationInfoInGroup = null;
                // When whole groups are selected, every annotation in those groups is fetched, so
                // the order change moves each group as a unit.
                if (0 < selectedGroupCount && !isGroupInnerSelect)
                {
                    List<uint> targetGroupIDs = this.m_selector.GetSelectedGroups(false).Select(groupViewModel => groupViewModel.ID)
                        .ToList();
                    // The IDs of the selected groups are turned into the full annotation list on
                    // the current page, taking the document's editability into account.
                    allAnnotationInfoInGroup = this.m_context.PDFModel.GetAnnotationOnWholeGroup(this.m_context.Common.CurrentPageIndex, targetGroupIDs, this.m_context.Common.IsEditableDocument);
                }

                DtTargetType targetType = DtTargetType.Annotation;
                DtGroupDrawingMode drawingStatus = DtGroupDrawingMode.None;
                // Selection inside a group wins. The group target is used only when whole groups
                // were selected and they actually contained annotations.
                if (isGroupInnerSelect)
                {
                    drawingStatus = DtGroupDrawingMode.GroupInnerSelect;
                }
                else if (allAnnotationInfoInGroup != null && allAnnotationInfoInGroup.Count > 0)
                {
                    targetType = DtTargetType.Group;
                    drawingStatus = DtGroupDrawingMode.Group;
                }

                IList<CDtAbstractAnnotationDrawingInfo> selectSourceList = null;

                // allAnnotationInfoInGroup is null unless whole groups are selected, which lets
                // EditManager tell a group reorder from an annotation reorder.
                var changeOrderResult = this.m_context.EditManager.ChangeAnnotationOrder(i_changeOrderType, i_errorCode, this.m_context.Common.CurrentPageIndex, allAnnotationInfoInGroup);

                // The source is updated with the reordered infos before they are converted for
                // reselection.
                this.m_context.SourceManager.UpdateAnnotation(changeOrderResult);

                selectSourceList = new List<CDtAbstractAnnotationDrawingInfo>();
                // An empty, not null, designated ID list is given to the converter for the
                // reordered infos.
                IList<uint> idList = new List<uint>();
                CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(changeOrderResult, idList, drawingStatus, selectSourceList);

                this.m_searcher.ConfirmEditedAnnotationsSearchReset();

                this.m_selector.UnSelectAll(false);

                // Same rule as in alignment: centring scroll is kept only outside an insert
                // sequence in insert mode.
                bool scrollFocusedObjectToCenter = true;
                if (this.IsCurrentInsertMode && this.IsInsertSequence)
                {
                    // insert sequence では，選択処理を終わった段階で必ずフォーカスが取れてしまうので，scroll の文脈は維持する
                    scrollFocusedObjectToCenter = false;
                }

                // Reselects with the drawing status worked out above, so group, inner-group or
                // plain selection is kept.
                this.m_selector.Select(selectSourceList, drawingStatus, isGroupInnerSelect, true, scrollFocusedObjectToCenter, null, i_targetAnnotationID);

                this.m_selector.BringIntoView(DtBringIntoViewSearchMethod.ID, targetType, i_targetAnnotationID, DtBringIntoViewTrigger.Edit);
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                // Failures are not rethrown. They are logged, shown to the user with the caller's
                // error code and end with the selection cleared.
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0035", i_errorCode);
                this.m_selector.UnSelectAll(true);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Checks the ChangeZOrder capability of the selection only when both the PDF model and
        /// EditManager exist. Otherwise it returns false.
        /// </summary>
        public override bool CanChangeAnnotationOrder()
        {
            bool canExecute = false;
            if (this.m_context.PDFModel != null && this.m_context.EditManager != null)
            {
                canExecute = this.m_context.EditManager.CheckSelectedCapability(DtAnnotationCapabilities.ChangeZOrder, false);
            }
            return canExecute;
        }

        /// <summary>
        /// Groups the selected annotations on the current page and selects the new group. Any
        /// pending text edit is committed first, so it is saved with the annotations that get
        /// grouped.
        /// </summary>
        public override void CreateAnnotationGroup()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                // Commit
                this.DecideEditingText();

                // capability チェック
                if (!this.m_context.EditManager.CheckSelectedCapability(DtAnnotationCapabilities.CreateGroup, false))
                {
                    // エラーメッセージ
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0120", "WANO47000");
                    // Returns after the message without touching the source or the selection. The
                    // finally block still logs the end of the call.
                    return;
                }

                IList<CDtAbstractAnnotationDrawingInfo> selectSourceList = null;

                // The new group is created, stored and converted in one RefuseAsync scope, so
                // async source work cannot run between these steps.
                using (this.m_context.SourceManager.RefuseAsync())
                {
                    // グループ化を追加する
                    IList<CDtAbstractAnnotationInfo> editedAnnotationList = this.m_context.EditManager.CreateAnnotationGroup(this.m_context.Common.CurrentPageIndex);
                    this.m_context.SourceManager.UpdateAnnotation(editedAnnotationList);

                    // 編集後の情報を更新する
                    selectSourceList = new List<CDtAbstractAnnotationDrawingInfo>();
                    // Converted in Group mode without designated IDs, so the new group is drawn as
                    // one selected group.
                    CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(
                        editedAnnotationList,
                        null,
                        DtGroupDrawingMode.Group,
                        selectSourceList);
                }
                this.m_searcher.ConfirmEditedAnnotationsSearchReset();

                // Reselection needs at least one entry whose first item carries group info.
                // Without it the new group ID cannot be known, and the selection is left as it
                // was.
                if (0 < selectSourceList.Count && selectSourceList[0].GroupInfo != null)
                {
                    this.m_selector.UnSelectAll(false);

                    // 編集完了後は新規で作成したグループを選択状態にする
                    uint lastGroupID = selectSourceList[0].GroupInfo.ID;
                    // The new group's ID, read from the first converted entry, is used as the
                    // focus target.
                    this.m_selector.Select(selectSourceList, DtGroupDrawingMode.Group, true, true, true, null, lastGroupID);

                    this.m_selector.BringIntoView(
                        DtBringIntoViewSearchMethod.ID,
                        DtTargetType.Group,
                        lastGroupID,
                        DtBringIntoViewTrigger.Edit);
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                // Failures are logged and the selection cleared, but not rethrown, so the command
                // ends quietly.
                this.m_selector.UnSelectAll(true);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Grouping is allowed only when a PDF model is loaded and no insert tracking is active.
        /// The document must also be editable both by permission and by state, and the edit mode
        /// must not be SelectTemporarySignature.
        /// </summary>
        public override bool CanCreateAnnotationGroupExecute()
        {
            bool canExecute = false;
            // Read once into a local, so the check uses a single value of the insert tracking
            // state.
            bool isCurrentInsertTracking = this.IsInsertTracking;
            if (this.m_context.PDFModel != null && !isCurrentInsertTracking)
            {
                bool wouldCanEditDocument = false;
                if (this.m_context.Common.CanEditDocument && this.m_context.Common.IsEditableDocument)
                {
                    wouldCanEditDocument = true;
                }

                if (wouldCanEditDocument && this.m_context.CurrentEditMode != DtEditMode.SelectTemporarySignature)
                {
                    canExecute = true;
                }

                // The selection count capability is checked only when EditManager exists. Without
                // it, the result rests on the earlier checks alone.
                if (this.m_context.EditManager != null)
                {
                    canExecute = canExecute && this.m_context.EditManager.CheckCapabilityOfSelectedCount(DtAnnotationCapabilities.CreateGroup);
                }
            }
            return canExecute;
        }

        /// <summary>
        /// Ungroups the selected groups on the current page and selects the former members as plain
        /// annotations. Pending text edits are committed first.
        /// </summary>
        public override void CancelAnnotationGroupExecute()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                // Commit
                this.DecideEditingText();

                IList<CDtAbstractAnnotationDrawingInfo> selectSourceList = null;

                using (this.m_context.SourceManager.RefuseAsync())
                {
                    // グループ化を解除する
                    IList<CDtAbstractAnnotationInfo> editedAnnotationList = this.m_context.EditManager.CancelAnnotationGroup(this.m_context.Common.CurrentPageIndex);
                    this.m_context.SourceManager.UpdateAnnotation(editedAnnotationList);

                    // 編集後の情報を更新する
                    selectSourceList = new List<CDtAbstractAnnotationDrawingInfo>();
                    // Converted in DtGroupDrawingMode.None, since the annotations no longer belong
                    // to a group after the cancel.
                    CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(editedAnnotationList, null, DtGroupDrawingMode.None, selectSourceList);
                }
                this.m_searcher.ConfirmEditedAnnotationsSearchReset();

                // An empty result leaves the selection unchanged and skips scrolling.
                if (0 < selectSourceList.Count)
                {
                    this.m_selector.UnSelectAll(false);

                    // The focus goes to the entry with the lowest ZIndex. For example, entries (ID
                    // 12, ZIndex 3) and (ID 15, ZIndex 1) give ID 15.
                    uint id = selectSourceList.OrderBy(a => a.ZIndex).Select(a => a.ID).FirstOrDefault();
                    this.m_selector.Select(selectSourceList, DtGroupDrawingMode.None, false, true, true, null, id);

                    this.m_selector.BringIntoView(
                        DtBringIntoViewSearchMethod.ID,
                        DtTargetType.Annotation,
                        id,
                        DtBringIntoViewTrigger.Edit);
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                // Like grouping, ungrouping logs failures, clears the selection and does not
                // rethrow.
                this.m_selector.UnSelectAll(true);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Uses the same document and edit-mode checks as grouping, but then requires the
        /// CancelGroup capability on the selected groups instead of a selection count.
        /// </summary>
        public override bool CanCancelAnnotationGroupExecute()
        {
            bool canExecute = false;
            if (this.m_context.PDFModel != null)
            {
                bool wouldCanEditDocument = false;
                if (this.m_context.Common.CanEditDocument && this.m_context.Common.IsEditableDocument)
                {
                    wouldCanEditDocument = true;
                }

                if (wouldCanEditDocument && this.m_context.CurrentEditMode != DtEditMode.SelectTemporarySignature)
                {
                    canExecute = true;
                }

                canExecute = canExecute && this.m_context.EditManager.CheckSelectedGroupCapability(DtAnnotationCapabilities.CancelGroup, false, true);
            }
            return canExecute;
        }

        /// <summary>
        /// Applies a property change. In insert mode it first updates the settings used for
        /// annotations yet to be created. Then, if anything is selected, it also edits those
        /// annotations and reselects them with their popup visibility kept.
        /// </summary>
        public override void SetAnnotationPropertyData(object i_setProperty, DtAnnotationPropertyTypes i_propertyType)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_setProperty, i_propertyType);

                // Runs in addition to the edit of the selection below, so in insert mode both the
                // pending settings and any selected annotations get the new property.
                if (this.IsCurrentInsertMode)
                {
                    this.setAddAnnotationPropertyData(i_setProperty, i_propertyType);
                }

                // 選択状態での編集
                if (0 < this.m_selector.GetSelectedAnnotationCount(false))
                {
                    // IDs of selected annotations whose popups are open are recorded before the
                    // edit, so that visibility can be restored on the reselected infos.
                    List<uint> popupVisibleAnnotationList = new List<uint>();
                    // Stays null unless some popup is restored, and becomes false when one is. It
                    // is passed to Select unchanged.
                    bool? existCanChangePopup = null;
                    IList<CDtAbstractAnnotationViewModel> selectedAnnotationVM = this.m_selector.GetSelectedAnnotations(false);

                    foreach (CDtAbstractAnnotationViewModel annotationVM in selectedAnnotationVM)
                    {
                        if (annotationVM.IsPopupVisible)
                        {
                            popupVisibleAnnotationList.Add(annotationVM.ID);
                        }
                    }

                    IList<CDtAbstractAnnotationDrawingInfo> selectSourceList = null;

                    using (this.m_context.SourceManager.RefuseAsync())
                    {
                        IList<CDtAbstractAnnotationInfo> editResult = null;
                        // A normal property goes to EditManager. ImageStampReset is handled only
                        // during an insert sequence; in any other case the result stays null.
                        if (i_propertyType != DtAnnotationPropertyTypes.ImageStampReset)
                        {
                            editResult = this.m_context.EditManager.SetAnnotationPropertyData(
                                i_setProperty,
                                i_propertyType,
                                this.m_context.Common.CurrentPageIndex, this.m_context.ResidentWindowManager);
                        }
                        else if (this.IsInsertSequence)
                        {
                            // The first selected annotation is resized to the image size of the
                            // new settings.
                            editResult = this.imageStampReseSize(i_setProperty, selectedAnnotationVM.First());
                        }

                        // The selected IDs serve both as designated IDs for conversion and as the
                        // lookup keys for the fallback.
                        IList<uint> idList = selectedAnnotationVM.Select(a => a.ID).ToList();
                        if (editResult != null)
                        {
                            this.m_context.SourceManager.UpdateAnnotation(editResult);

                            // 編集後の情報を更新する
                            selectSourceList = new List<CDtAbstractAnnotationDrawingInfo>();
                            CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(editResult, idList, DtGroupDrawingMode.GroupInnerSelect, selectSourceList);
                        }
                        else
                        {
                            // With no edit result, the current state of the selected annotations
                            // and their groups is read back from the PDF model, so reselection
                            // still shows the selection unchanged.
                            selectSourceList = this.m_context.PDFModel.GetAnnotationOnWholeGroup(this.m_context.Common.CurrentPageIndex, idList, this.m_context.Common.IsEditableDocument);
                        }
                    }
                    this.m_searcher.ConfirmEditedAnnotationsSearchReset();

                    // Restores popups that were open before the edit. For example, if annotation 4
                    // had its popup open, the entry with ID 4 is set visible and
                    // existCanChangePopup becomes false.
                    foreach (CDtAbstractAnnotationDrawingInfo sources in selectSourceList)
                    {
                        if (popupVisibleAnnotationList.Contains(sources.ID))
                        {
                            sources.PopupInfo.IsVisible = true;
                            existCanChangePopup = false;
                        }
                    }

                    this.m_selector.UnSelectAll(false);
                    // Reselects inside groups with the fifth flag false, the position other
                    // methods use for centring scroll, so a property change does not scroll the
                    // view.
                    this.m_selector.Select(selectSourceList, DtGroupDrawingMode.GroupInnerSelect, true, true, false, existCanChangePopup);
                }
            }
            finally
            {
                // This method has no catch block, so an exception reaches the caller without an
                // error log and without clearing the selection.
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Commits a text edit, or its undo, for one selected annotation. It reselects the result
        /// and scrolls to the first entry, and i_isActive is forwarded to Select.
        /// </summary>
        public override void SetAnnotationTextEdit(uint i_annotationID, bool i_isActive, bool i_isUndo)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_annotationID, i_isActive, i_isUndo);

                IEnumerable<CDtAbstractAnnotationViewModel> selectedAnnotationVM = this.m_selector.GetSelectedAnnotations(false);
                // The annotation is looked up among the current selection only. If it is not
                // selected, the list built next holds a null entry.
                CDtAbstractAnnotationViewModel editAnnotationVM = selectedAnnotationVM.Where(a => a.ID == i_annotationID).FirstOrDefault();
                IList<CDtAbstractAnnotationViewModel> editAnnotationsList = new List<CDtAbstractAnnotationViewModel>() { editAnnotationVM };
                IList<CDtAbstractAnnotationDrawingInfo> selectSourceList = null;

                using (this.m_context.SourceManager.RefuseAsync())
                {
                    var editResult = this.m_context.EditManager.SetAnnotationTextEdit(this.m_context.Common.CurrentPageIndex, editAnnotationsList, i_isUndo);
                    if (editResult != null)
                    {
                        this.m_context.SourceManager.UpdateAnnotation(editResult);
                        selectSourceList = new List<CDtAbstractAnnotationDrawingInfo>();
                        // Only i_annotationID is designated, even when the result contains other
                        // annotations.
                        CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(editResult, new List<uint> { i_annotationID }, DtGroupDrawingMode.GroupInnerSelect, selectSourceList);
                    }
                    else
                    {

                        // With no result, every selected annotation is reread from the PDF model
                        // so the selection can be rebuilt unchanged.
                        IList<uint> idList = selectedAnnotationVM.Select(a => a.ID).ToList();
                        selectSourceList = this.m_context.PDFModel.GetAnnotationOnWholeGroup(this.m_context.Common.CurrentPageIndex, idList, this.m_context.Common.IsEditableDocument);
                    }
                }
                this.m_searcher.ConfirmEditedAnnotationsSearchReset();

                // The selection is cleared whether or not a list was built, so an empty result
                // ends with nothing selected.
                this.m_selector.UnSelectAll(false);
                if (selectSourceList != null && 0 < selectSourceList.Count)
                {
                    // i_isActive fills the fifth position, which the other edit methods use for
                    // centring scroll.
                    this.m_selector.Select(selectSourceList, DtGroupDrawingMode.GroupInnerSelect, true, true, i_isActive);

                    // The first entry of the list, not i_annotationID, is scrolled into view.
                    this.m_selector.BringIntoView(DtBringIntoViewSearchMethod.ID, DtTargetType.Annotation, selectSourceList[0].ID, DtBringIntoViewTrigger.Edit);
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                // The error is logged and the selection cleared with true before rethrowing.
                this.m_selector.UnSelectAll(true);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Commits the text edits of all selected annotations at once. It keeps their open popups
        /// visible and scrolls to the first reselected entry.
        /// </summary>
        public override void SetSelectedAnnotationsTextEdit()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                IList<CDtAbstractAnnotationViewModel> selectedAnnotationVMList = this.m_selector.GetSelectedAnnotations(false);
                // Open popups are recorded before the commit, because the reselected infos are
                // rebuilt from the edit result or from the model.
                List<uint> popupVisibleAnnotationList = new List<uint>();
                foreach (CDtAbstractAnnotationViewModel annotationVM in selectedAnnotationVMList)
                {
                    if (annotationVM.IsPopupVisible)
                    {
                        popupVisibleAnnotationList.Add(annotationVM.ID);
                    }
                }

                IList<CDtAbstractAnnotationDrawingInfo> selectSourceList = null;

                using (this.m_context.SourceManager.RefuseAsync())
                {
                    // false is passed as the undo flag, so this path always commits and never
                    // undoes.
                    var editResult = this.m_context.EditManager.SetAnnotationTextEdit(this.m_context.Common.CurrentPageIndex, selectedAnnotationVMList, false);
                    if (editResult != null)
                    {
                        this.m_context.SourceManager.UpdateAnnotation(editResult);
                        selectSourceList = new List<CDtAbstractAnnotationDrawingInfo>();
                        IList<uint> idList = selectedAnnotationVMList.Select(a => a.ID).ToList();
                        CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(editResult, idList, DtGroupDrawingMode.GroupInnerSelect, selectSourceList);
                    }
                    else
                    {
                        // Fallback when nothing was edited: the selected annotations and their
                        // groups are reread from the PDF model.
                        IList<uint> idList = selectedAnnotationVMList.Select(selectedAnnotationVM => selectedAnnotationVM.ID).ToList();
                        selectSourceList = this.m_context.PDFModel.GetAnnotationOnWholeGroup(this.m_context.Common.CurrentPageIndex, idList, this.m_context.Common.IsEditableDocument);
                    }

                }
                this.m_searcher.ConfirmEditedAnnotationsSearchReset();
                // Stays null unless a popup was reopened. Select then gets false, as in
                // SetAnnotationPropertyData.
                bool? existCanChangePopup = null;
                foreach (CDtAbstractAnnotationDrawingInfo sources in selectSourceList)
                {
                    if (popupVisibleAnnotationList.Contains(sources.ID))
                    {
                        sources.PopupInfo.IsVisible = true;
                        existCanChangePopup = false;
                    }
                }

                this.m_selector.UnSelectAll(false);
                if (selectSourceList != null && 0 < selectSourceList.Count)
                {
                    // Centring scroll is off, matching the property change path. BringIntoView
                    // below still makes the first entry visible.
                    this.m_selector.Select(selectSourceList, DtGroupDrawingMode.GroupInnerSelect, true, true, false, existCanChangePopup);
                    this.m_selector.BringIntoView(DtBringIntoViewSearchMethod.ID, DtTargetType.Annotation, selectSourceList[0].ID, DtBringIntoViewTrigger.Edit);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Commits, or undoes, the text of one annotation's popup, then reselects it. Whether the
        /// popup may be changed afterwards depends on i_isAnnotationActive and the insert state.
        /// </summary>
        public override void SetPopupTextEdit(uint i_annotationID, bool i_isAnnotationActive, bool i_isUndo)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_annotationID, i_isAnnotationActive, i_isUndo);

                //Annotation のPopup_Edit
                CDtAbstractAnnotationViewModel selectedAnnotationVM = this.m_selector.GetSelectedAnnotationViewModel(i_annotationID, false);
                IList<CDtAbstractAnnotationDrawingInfo> selectSourceList = null;

                using (this.m_context.SourceManager.RefuseAsync())
                {
                    // The view model comes from the selection. EditManager receives it together
                    // with the current page and the undo flag.
                    var editResult = this.m_context.EditManager.SetPopupTextEdit(this.m_context.Common.CurrentPageIndex, selectedAnnotationVM, i_isUndo);
                    if (editResult != null)
                    {
                        this.m_context.SourceManager.UpdateAnnotation(editResult);
                        selectSourceList = new List<CDtAbstractAnnotationDrawingInfo>();
                        CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(editResult, new List<uint> { i_annotationID }, DtGroupDrawingMode.GroupInnerSelect, selectSourceList);
                    }
                }
                this.m_searcher.ConfirmEditedAnnotationsSearchReset();

                this.m_selector.UnSelectAll(false);
                if (selectSourceList != null && 0 < selectSourceList.Count)
                {
                    // By default popup changes stay allowed and no popup is marked as newly
                    // visible.
                    bool? existCanChangePopup = true;
                    uint? newPopupVisibleAnnotationID = null;

                    // For an active annotation, its ID is handed over as the newly visible popup
                    // and further popup changes are blocked. For example, with active annotation
                    // 6, Select gets false and ID 6.
                    if (i_isAnnotationActive)
                    {
                        newPopupVisibleAnnotationID = selectSourceList[0].ID;
                        existCanChangePopup = false;
                    }

                    // During an insert sequence in insert mode, popup changes are blocked even for
                    // an inactive annotation.
                    if (this.IsCurrentInsertMode && this.IsInsertSequence)
                    {
                        existCanChangePopup = false;
                    }

                    // i_isAnnotationActive also fills the scroll position, so only an active
                    // annotation is centred.
                    this.m_selector.Select(selectSourceList, DtGroupDrawingMode.GroupInnerSelect, true, true, i_isAnnotationActive, existCanChangePopup, newPopupVisibleAnnotationID);
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                this.m_selector.UnSelectAll(true);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Starts text editing of one annotation on the current page with the caret at
        /// i_caretIndex. The boolean result comes from EditManager unchanged.
        /// </summary>
        public override bool StartTextEdit(uint i_annotationID, int i_caretIndex)
        {
            return this.m_context.EditManager.StartTextEdit(this.m_context.Common.CurrentPageIndex, i_annotationID, i_caretIndex);
        }

        /// <summary>
        /// Same as the overload above, but with a selection range starting at i_selectionStartIndex
        /// and running to the caret.
        /// </summary>
        public override bool StartTextEdit(uint i_annotationID, int i_caretIndex, int i_selectionStartIndex)
        {
            return this.m_context.EditManager.StartTextEdit(this.m_context.Common.CurrentPageIndex, i_annotationID, i_caretIndex, i_selectionStartIndex);
        }

        /// <summary>
        /// Commits any text still being typed in the selected annotations or their visible popups
        /// by running the fix commands. Grouping and ungrouping call it first so that pending edits
        /// are saved.
        /// </summary>
        public override void DecideEditingText()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                // SelectionManager がある場合 (undo redo のタイミングではいないのでnull)
                if (this.m_context.SelectionManager != null)
                {
                    // The focused element on the work pane is looked up once. It decides which
                    // control becomes the command target for each selected annotation.
                    System.Windows.IInputElement focusedElement = m_context.UI.GetFocusedElementOnWorkPane();
                    System.Windows.FrameworkElement thumb = null;
                    if (focusedElement != null)
                    {
                        // The thumb is found from the focused element's parents. It stays null
                        // when nothing is focused.
                        thumb = m_context.UI.FindThumbFromParent(focusedElement);
                    }

                    // The selection is walked by index through SelectionManager, not through
                    // m_selector.
                    int count = this.m_context.SelectionManager.GetSelectedAnnotationCount(false);
                    for (int i = 0; i < count; i++)
                    {
                        var selectedAnnotationViewModel = this.m_context.SelectionManager.GetSelectedAnnotationViewModelFromIndex(i);
                        switch (selectedAnnotationViewModel.AnnotationType)
                        {
                            // These five types are handled as text-editable annotations. Any other
                            // type except Popup is skipped by the default case.
                            case AnnotationTypes.StickyNoteM:
                            case AnnotationTypes.StickyNoteL:
                            case AnnotationTypes.TextBox:
                            case AnnotationTypes.TextMemo:
                            case AnnotationTypes.Text:
                                // IDtTextEditableAnnotationViewModel を継承しているタイプの Annotation
                                Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation.IDtTextEditableAnnotationViewModel textEditableAnnotation = selectedAnnotationViewModel as
                                    Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation.IDtTextEditableAnnotationViewModel;
                                // Only annotations that are currently in edit mode are committed.
                                // Others are left alone.
                                if (textEditableAnnotation != null && textEditableAnnotation.IsEditing)
                                {
                                    IInputElement element = null;
                                    // The thumb becomes the command target only when its
                                    // DataContext is this same annotation. Otherwise a null target
                                    // is used, so the command does not act on another annotation's
                                    // control.
                                    if (thumb != null && thumb.DataContext == textEditableAnnotation)
                                    {
                                        // コミットの対象が Focus されているAnnotation かどうかをチェックする
                                        element = thumb;
                                    }
                                    // TextEditFixCommand is executed with a null parameter and the
                                    // chosen target element.
                                    CDtPageObjectCommands.TextEditFixCommand.Execute(null, element);
                                }
                                break;

                            case AnnotationTypes.Popup:
                                // IDtTextEditableAnnotationViewModel を継承していないタイプの Annotation
                                if (selectedAnnotationViewModel.IsPopupVisible)
                                {
                                    // The popup control is searched from the focused element, so a
                                    // visible popup that is not focused may not be found.
                                    Selnevel.elroVo.Editor.Annotation.Editor.View.Controls.CDtPopupCtrl popup = m_context.UI.FindPopupCtrlFromParent(focusedElement);
                                    if (popup != null && popup.IsTextEditing)
                                    {
                                        // The fix command gets the annotation view model as its
                                        // parameter and the popup control as its target, and only
                                        // while that popup is editing text.
                                        CDtPageObjectCommands.PopupFixTextCommand.Execute(selectedAnnotationViewModel, popup);
                                    }
                                }
                                break;

                            default:
                                break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Shows a modal author name dialog filled with the author shared by the selection. When
        /// the user confirms, it writes the entered name to the selected annotations.
        /// </summary>
        public override void EditAuthorNameExecute()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                var viewAuthorNameDialog = new CDtViewAuthorNameDialog();

                // The dialog is owned by the current thread's window and centred on it, with no
                // taskbar entry of its own.
                viewAuthorNameDialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
                viewAuthorNameDialog.Icon = CDtUIUtility.GetIcon();
                viewAuthorNameDialog.ShowInTaskbar = false;
                viewAuthorNameDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // Prefilled with the shared author, or with an empty string when the selected
                // authors differ.
                viewAuthorNameDialog.Data.AuthorName = this.getCommonAuthorName();

                // View updates are enabled before the modal dialog opens.
                this.m_context.Common.SetCanUpdateView(true);

                bool? result = viewAuthorNameDialog.ShowDialog();
                CDtDefines.LOGGER.LogCommand(false, viewAuthorNameDialog.GetType().FullName, "Result[{0}]", result);
                // Only an explicit true result applies the name. Cancel or close returns false or
                // null and changes nothing.
                if (result.HasValue && result.Value)
                {
                    this.setCommonAuthorName(viewAuthorNameDialog.Data.AuthorName);
                }
            }
            catch (Selnevel.elroVo.DocumentModel.Common.Exceptions.CDtVerticalTextException vte)
            {
                CDtDefines.LOGGER.LogErrorException(vte);
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0112", "WANO31004");
                this.m_selector.UnSelectAll(true);
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                this.m_selector.UnSelectAll(true);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Returns true only when a PDF model is loaded, the selection is not empty and no selected
        /// annotation is an ImageStamp or Image. For example, Text plus Line gives true, while Text
        /// plus Image stops at Image and gives false.
        /// </summary>
        public override bool CanEditAuthorNameExecute()
        {
            bool canExecute = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                if (this.m_context.PDFModel != null)
                {
                    IList<AnnotationTypes> currentTypes = new List<AnnotationTypes>();
                    // true is passed here, while most other selection reads in this class pass
                    // false.
                    IList<CDtAbstractAnnotationViewModel> selectedAnnotationVMList = this.m_selector.GetSelectedAnnotations(true);
                    if (selectedAnnotationVMList != null)
                    {
                        foreach (CDtAbstractAnnotationViewModel vm in selectedAnnotationVMList)
                        {
                            if (vm.AnnotationType == AnnotationTypes.ImageStamp ||
                                vm.AnnotationType == AnnotationTypes.Image)
                            {
                                canExecute = false;
                            }
                            else
                            {
                                canExecute = true;
                            }
                            // Stops at the first ImageStamp or Image, so one such annotation makes
                            // the whole result false.
                            if (!canExecute)
                            {
                                break;
                            }

                            currentTypes.Add(vm.AnnotationType);
                        }
                        if (canExecute && currentTypes.Contains(AnnotationTypes.ImageStamp))
                        {
                            bool canExceptTh = false;
                            foreach (AnnotationTypes type in currentTypes)
                            {
                                if (type != AnnotationTypes.ImageStamp)
                                {
                                    canExceptTh = true;
                                    break;
                                }
                            }
                            canExecute = canExceptTh;
                        }
                    }
                }
            }
            finally
            {
                // The result is logged before it is returned, including when the selection is
                // empty.
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", canExecute);
            }
            return canExecute;
        }

        /// <summary>
        /// Applies a property to the settings of the annotation type being inserted, then stores
        /// those settings in the context so that the next created annotation uses them.
        /// </summary>
        private void setAddAnnotationPropertyData(object i_setProperty, DtAnnotationPropertyTypes i_propertyType)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_setProperty, i_propertyType);

                // Settings are fetched for CurrentAnnotationType, updated with the given property
                // and then assigned back as CurrentAnnotationSettings.
                CDtAbstractAnnotationSettings newSettings = this.m_context.SettingsManager.GetAnnotationSettings(this.m_context.CurrentAnnotationType);
                this.m_context.SettingsManager.ReflectAnnotationSettings(i_setProperty, i_propertyType, newSettings);
                this.m_context.CurrentAnnotationSettings = newSettings;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Shared body of every resize overload. It runs the given EditManager call inside a
        /// RefuseAsync scope, stores and converts the edited infos, adds the annotations that could
        /// not be edited, then reselects and scrolls to the target.
        /// </summary>
        private void resizeAnnotationEnvelope(
            CDtAbstractAnnotationViewModel i_targetViewModel,
            Func<CDtAnnotationEditResult> i_resizeCore)
        {
            DtGroupDrawingMode drawingMode = default(DtGroupDrawingMode);
            IList<CDtAbstractAnnotationDrawingInfo> selectSourceList = null;

            using (this.m_context.SourceManager.RefuseAsync())
            {
                // 編集情報を取得する
                CDtAnnotationEditResult editResult = i_resizeCore();
                if (editResult != null)
                {
                    // The list is created whenever a result exists, even an empty one. The target
                    // is then still reselected, though with no entries.
                    selectSourceList = new List<CDtAbstractAnnotationDrawingInfo>();
                    // The source is updated only for a non-empty edited list. With an empty list,
                    // drawingMode keeps its default.
                    if (editResult.EditedAnnotationInfoList != null && 0 < editResult.EditedAnnotationInfoList.Count)
                    {
                        this.m_context.SourceManager.UpdateAnnotation(editResult.EditedAnnotationInfoList);
                        drawingMode = editResult.GroupDrawingMode;
                        // Information of Un edit able will be update.
                        CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(editResult.EditedAnnotationInfoList, editResult.DesignateAnnotationIDList, DtGroupDrawingMode.GroupInnerSelect, selectSourceList);
                    }

                    // Annotations that could not be edited are added even when nothing was edited,
                    // so they stay in the selection.
                    if (editResult.UnEditableDrawingInfoList != null)
                    {
                        foreach (CDtAbstractAnnotationDrawingInfo info in editResult.UnEditableDrawingInfoList)
                        {
                            selectSourceList.Add(info);
                        }
                    }
                }
            }
            // The search reset runs after the scope closes, for every resize attempt.
            this.m_searcher.ConfirmEditedAnnotationsSearchReset();

            // 編集対象を選択する
            this.m_selector.UnSelectAll(false);

            // A null edit result leaves the list null. The selection is then only cleared, and
            // nothing is selected or scrolled.
            if (selectSourceList != null)
            {
                this.m_selector.Select(selectSourceList, drawingMode, true, true, true, null, i_targetViewModel.ID);

                this.m_selector.BringIntoView(
                    DtBringIntoViewSearchMethod.ID,
                    DtTargetType.Annotation,
                    i_targetViewModel.ID,
                    DtBringIntoViewTrigger.Edit);
            }
        }

        /// <summary>
        /// Handles ImageStampReset: resizes the target to the pixel size of the new settings'
        /// source image. It returns null when the property is not an image setting, which makes the
        /// caller reread the selection from the model.
        /// </summary>
        private IList<CDtAbstractAnnotationInfo> imageStampReseSize(object i_setProperty, CDtAbstractAnnotationViewModel i_targetViewModel)
        {
            IList<CDtAbstractAnnotationInfo> result = null;
            CDtImageAnnotationSettings imageAnnotationSettings = i_setProperty as CDtImageAnnotationSettings;
            if (imageAnnotationSettings != null)
            {
                // The size is read from the image file named in the settings.
                Size newSize = CDtAnnotationUIUtility.GetImageSize(imageAnnotationSettings.SourceFile);
                // The edited infos are copied into a new list, so the caller gets a list separate
                // from the edit result.
                result = new List<CDtAbstractAnnotationInfo>(this.m_context.EditManager.ResizeAnnotation(
                    this.m_context.Common.CurrentPageIndex,
                    i_targetViewModel,
                    newSize).EditedAnnotationInfoList);
            }
            return result;
        }

        /// <summary>
        /// Returns the author shared by the selected annotations and by the members of the selected
        /// groups, or an empty string as soon as two differ. For example, authors "A" and "A" give
        /// "A", while "A" and "B" give "".
        /// </summary>
        private string getCommonAuthorName()
        {
            string commonAuthor = string.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                // The first author found sets the reference value. Later ones are compared to it
                // with an ordinal, case-sensitive comparison.
                bool isInitialized = false;
                foreach (var annotationVM in this.m_selector.GetSelectedAnnotations(false))
                {
                    // ImageStamp annotations are skipped in the direct selection, so their authors
                    // never affect the shared value.
                    if (annotationVM.AnnotationType != AnnotationTypes.ImageStamp)
                    {
                        if (!isInitialized)
                        {
                            commonAuthor = annotationVM.Author;
                            isInitialized = true;
                        }
                        else
                        {
                            if (String.CompareOrdinal(annotationVM.Author, commonAuthor) != 0)
                            {
                                commonAuthor = string.Empty;
                                break;
                            }
                        }
                    }
                }

                // Group members are compared against the value left by the first loop. Once it has
                // been cleared, any member with a non-empty author keeps it empty.
                foreach (var groupVM in this.m_selector.GetSelectedGroups(true))
                {
                    foreach (uint id in groupVM.GetGroupInfo().IDList)
                    {
                        var targetVM = this.m_selector.GetSelectedAnnotationViewModel(id, true);
                        if (!isInitialized)
                        {
                            commonAuthor = targetVM.Author;
                            isInitialized = true;
                        }
                        else
                        {
                            if (String.CompareOrdinal(targetVM.Author, commonAuthor) != 0)
                            {
                                commonAuthor = string.Empty;
                                // This break leaves only the current group's loop, and later
                                // groups are still compared against the empty value.
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", commonAuthor);
            }
            return commonAuthor;
        }

        /// <summary>
        /// Writes one author name to the selection through EditManager. It then reselects the
        /// edited infos plus any annotations that could not be edited, and scrolls to the
        /// previously focused annotation.
        /// </summary>
        private void setCommonAuthorName(string i_commonAuthorName)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_commonAuthorName);

                IList<CDtAbstractAnnotationDrawingInfo> selectSourceList = null;
                CDtAnnotationEditResult editResult = null;

                using (this.m_context.SourceManager.RefuseAsync())
                {
                    editResult = this.m_context.EditManager.SetAnnotationAuthorName(
                        this.m_context.Common.CurrentPageIndex,
                        i_commonAuthorName);
                    if (editResult != null)
                    {
                        this.m_context.SourceManager.UpdateAnnotation(editResult.EditedAnnotationInfoList);

                        // 編集後の描画情報を更新する
                        selectSourceList = new List<CDtAbstractAnnotationDrawingInfo>();
                        CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(
                            editResult.EditedAnnotationInfoList,
                            editResult.DesignateAnnotationIDList,
                            editResult.GroupDrawingMode,
                            selectSourceList);
                    }
                }
                this.m_searcher.ConfirmEditedAnnotationsSearchReset();

                if (editResult != null)
                {
                    // A copy of the converted list, so annotations that could not be edited can be
                    // added without changing the list used for the fallback ID.
                    IList<CDtAbstractAnnotationDrawingInfo> newSelectedTargetInfoList = new List<CDtAbstractAnnotationDrawingInfo>(selectSourceList);

                    // 編集出来ないアノテーションの情報を追加する
                    foreach (CDtAbstractAnnotationDrawingInfo info in editResult.UnEditableDrawingInfoList ?? Enumerable.Empty<CDtAbstractAnnotationDrawingInfo>())
                    {
                        bool canAdd = true;
                        foreach (CDtAbstractAnnotationDrawingInfo editedInfo in selectSourceList)
                        {
                            if (info.ID == editedInfo.ID)
                            {
                                canAdd = false;
                                break;
                            }
                        }

                        if (canAdd)
                        {
                            newSelectedTargetInfoList.Add(info);
                        }
                    }

                    DtGroupDrawingMode drawingMode = editResult.GroupDrawingMode;

                    DtTargetType brintIntoViewTargetType = DtTargetType.Annotation;
                    // In Group or UI mode, more than one entry scrolls to the group. A single
                    // entry, or any other mode, scrolls to the annotation.
                    if (drawingMode == DtGroupDrawingMode.Group ||
                        drawingMode == DtGroupDrawingMode.UI)
                    {
                        if (1 < newSelectedTargetInfoList.Count)
                        {
                            brintIntoViewTargetType = DtTargetType.Group;
                        }
                        else
                        {
                            brintIntoViewTargetType = DtTargetType.Annotation;
                        }
                    }
                    else
                    {
                        brintIntoViewTargetType = DtTargetType.Annotation;
                    }

                    // Read before UnSelectAll, so this is the last annotation of the old
                    // selection. It is kept only if the selector still resolves it.
                    uint bringIntoViewTargetID = this.m_selector.GetLastSelectedAnnotationID();
                    if (this.m_selector.GetSelectedAnnotationViewModelFromID(bringIntoViewTargetID) == null)
                    {
                        // Otherwise the first converted entry becomes the focus and scroll target.
                        bringIntoViewTargetID = selectSourceList[0].ID;
                    }

                    this.m_selector.UnSelectAll(false);
                    // The target ID is passed to Select and to BringIntoView below, so the focused
                    // and the scrolled item are the same.
                    this.m_selector.Select(newSelectedTargetInfoList, drawingMode, true, true, true, null, bringIntoViewTargetID);

                    this.m_selector.BringIntoView(
                        DtBringIntoViewSearchMethod.ID,
                        brintIntoViewTargetType,
                        bringIntoViewTargetID,
                        DtBringIntoViewTrigger.Edit);
                }
                else
                {
                    // With no edit result, the selection is cleared with true and nothing is
                    // selected.
                    this.m_selector.UnSelectAll(true);
                }
            }
            catch (Exception ex)
            {
                // Logs the error and rethrows it without changing the selection. The caller,
                // EditAuthorNameExecute, clears the selection when it catches the exception.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }
    }
}
