/*
 * Wraps a CDtPDFModel and its annotation, page-data, manuscript-text, basic and common interfaces
 * so the annotation editor can create, edit, copy, paste, query, undo and redo annotations. Every
 * call into the model or its interfaces is wrapped in an Action that writes its result into a
 * captured local. CDtModelTaskFactory.RunNew hands that Action to the scheduler taken from the
 * common facade, and the method then returns or post-processes the local once RunNew returns.
 * Initialize must run first, because it stores the scheduler and, inside a scheduled action, the
 * model and the interface fields that every other member reads. The drawing queries convert model
 * annotation info into drawing info and then stamp edit restrictions on it through
 * modifyAnnotationEditingProperty. The cursor query falls back to a manuscript-text hit test in
 * getMouseCursorState.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Selnevel.iW.Common.Library.Log;

using Selnevel.iW.Wrapper.CPDFL.Common;

using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;

namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    /// <summary>
    /// Facade for PDF model.
    /// </summary>
    public class CDtPDFModelFacade
    {
        /// <summary>
        /// Constant for type class name
        /// </summary>
        private const string TYPE_CLASS_NAME = "CDtPDFModelFacade";

        /// <summary>
        /// モデルアクセスのクラスインスタンス
        /// </summary>
        private CDtPDFModel m_pdfModel = null;

        /// <summary>
        /// The global model task scheduler
        /// </summary>
        private CDtModelTaskScheduler m_modelTaskScheduler = null;

        /// <summary>
        /// 注釈関連クラスインスタンス
        /// </summary>
        private CDtPdfAnnotationIF m_pdfAnnotationIF = null;

        /// <summary>
        /// Handler for pdf page data instance
        /// </summary>
        private CDtPdfPageDataIF m_pdfPageDataIF;

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtPDFModelFacade()
        {
        }

        /// <summary>
        /// initiall process
        /// </summary>
        /// <param name="i_commonFacade">The common status facade.</param>
        /// <exception cref="System.ArgumentNullException">i_commonFacade</exception>
        internal void Initialize(CDtCommonStatusFacade i_commonFacade)
        {
            // The null check comes before the try, so a null argument is logged as an error and
            // throws ArgumentNullException without writing the function start and end trace pair.
            // The fields stay as they were.
            if (null == i_commonFacade)
            {
                CDtDefines.LOGGER.LogError("i_commonFacadeにnullは渡せません", i_commonFacade);
                throw new ArgumentNullException("i_commonFacade");
            }

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".Initialize", "Argument1 = {0}", i_commonFacade);

                // The scheduler is read straight from the common facade on the calling thread, not
                // inside an action, because RunNew needs it to run the action that follows. Every
                // later method submits its work to this same stored scheduler, so replacing it
                // here redirects them all.
                this.m_modelTaskScheduler = i_commonFacade.GetTaskScheduler();

                // The model and its two cached interfaces are fetched inside a scheduled action,
                // so the three fields are filled only when the scheduler runs it. A method that
                // reads m_pdfModel, m_pdfAnnotationIF or m_pdfPageDataIF before then sees null.
                // Calling Initialize again replaces all three with whatever the common facade
                // returns at that moment.
                Action updatePDFModelInfomationAction = () =>
                {
                    this.m_pdfModel = i_commonFacade.GetPDFModel();
                    this.m_pdfAnnotationIF = this.m_pdfModel.GetPdfAnnotationIF();
                    this.m_pdfPageDataIF = this.m_pdfModel.GetPdfPageDataIF();
                };
                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, updatePDFModelInfomationAction);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".Initialize");
            }
        }

        /// <summary>
        /// Create Annotation Action
        /// </summary>
        /// <param name="i_annotationInfo">The annotation information.</param>
        /// <param name="i_createTextExceptionParentHandler">Handler for create text exception delegate.</param>
        /// <param name="i_exportImageExceptionHandler">Handler for export image exception delegate.</param>
        /// <returns>Create Annotation Result</returns>
        internal CDtAbstractAnnotationInfo CreateAnnotation(
            CDtAbstractAnnotationInfo i_annotationInfo, 
            TellCreateTextExceptionHandler i_createTextExceptionParentHandler, 
            TellExportImageExceptionHandler i_exportImageExceptionHandler)
        {
            // The result starts as null and is set only inside the lambda. The method returns
            // whatever the closure holds after RunNew returns, so a null from the model, or an
            // action that never assigned, reaches the caller as null. The wrappers below follow
            // this same capture-then-return pattern.
            CDtAbstractAnnotationInfo createdAnnotationInfo = null;

            // ModelのCreate関数の実行
            Action executeAnnotationCreateAction = () =>
            {
                createdAnnotationInfo = this.m_pdfAnnotationIF.Create(
                    i_annotationInfo,
                    i_createTextExceptionParentHandler,
                    i_exportImageExceptionHandler);
            };
            // Both exception handler delegates go to the model's Create unchanged, and this method
            // catches nothing itself. Any exception that RunNew lets through reaches the caller
            // directly.
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationCreateAction);

            return createdAnnotationInfo;
        }

        /// <summary>
        /// Bulk create Annotation action
        /// </summary>
        /// <param name="i_annotationInfoList">The annotation information.</param>
        /// <param name="i_isSummarizeInGroup">if set to <c>true</c> [i_is summarize in group].</param>
        /// <param name="i_createTextExceptionHandler">Handler for create text exception.</param>
        /// <param name="i_exportImageExceptionHandler">Handler for export image exception.</param>
        /// <returns>Create Annotation Result</returns>
        internal IList<CDtAbstractAnnotationInfo> CreateAnnotations(
            IList<CDtAbstractAnnotationInfo> i_annotationInfoList, 
            bool i_isSummarizeInGroup, 
            TellCreateTextExceptionHandler i_createTextExceptionHandler, 
            TellExportImageExceptionHandler i_exportImageExceptionHandler)
        {
            // Starts as null, like the single-annotation create. The method returns the model's
            // list as is, without comparing its length to the input list.
            IList<CDtAbstractAnnotationInfo> createdAnnotationInfoList = null;

            // ModelのCreate関数の実行
            Action executeAnnotationsCreateAction = () =>
            {
                // The whole input list and the grouping flag go to the list overload of Create in
                // one call. All annotations are therefore created inside a single scheduled action
                // rather than one action per item.
                createdAnnotationInfoList = this.m_pdfAnnotationIF.Create(
                    i_annotationInfoList,
                    i_isSummarizeInGroup,
                    i_createTextExceptionHandler,
                    i_exportImageExceptionHandler);
            };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationsCreateAction);

            return createdAnnotationInfoList;
        }

        /// <summary>
        /// 描画情報を1つ削除する
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_annotationIDs">The annotation ids.</param>
        /// <returns>
        /// Delete Annotation Result
        /// </returns>
        internal IList<CDtAbstractAnnotationInfo> DeleteAnnotation(int i_targetPageNumber, IList<uint> i_annotationIDs)
        {
            // Holds the list that the model's DeleteAnnotation returns. The facade hands it back
            // without inspecting it, so deciding which IDs were or were not removed is left
            // entirely to the model.
            IList<CDtAbstractAnnotationInfo> notDeletedAnnotationList = null;

            // ModelのDeleteAnnotation関数の実行
            Action executeAnnotationDeleteAction = () =>
            {
                // Every ID in i_annotationIDs is sent with the one page number. The facade does
                // not check that the IDs belong to that page.
                notDeletedAnnotationList = this.m_pdfAnnotationIF.DeleteAnnotation(i_targetPageNumber, i_annotationIDs);
            };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationDeleteAction);

            return notDeletedAnnotationList;
        }

        /// <summary>
        /// Move Annotation Action
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_annotationIDs">The annotation ids.</param>
        /// <param name="i_movedPosition">The point that the mouse is released.</param>
        /// <returns>
        /// Move Annotation Result
        /// </returns>
        internal IList<CDtAbstractAnnotationInfo> MoveAnnotation(int i_targetPageNumber, IList<uint> i_annotationIDs, Point i_movedPosition)
        {
            // Starts as null and is replaced by the model's list. The caller receives that list
            // unchanged.
            IList<CDtAbstractAnnotationInfo> movedAnnotationInfo = null;

            // ModelのMoveAnnotation関数の実行
            Action executeAnnotationMoveAction = () =>
            {
                // A single target point is passed for every ID in the list. MoveAnnotations
                // instead takes a separate point list alongside its ID list.
                movedAnnotationInfo = this.m_pdfAnnotationIF.MoveAnnotation(i_targetPageNumber, i_annotationIDs, i_movedPosition);
            };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationMoveAction);

            return movedAnnotationInfo;
        }

        /// <summary>
        /// Bulk Move Annotation Action
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_annotationIDList">The annotation ID list.</param>
        /// <param name="i_annotationMovePointList">The annotation move point list.</param>
        /// <returns>
        /// Move Annotation Result
        /// </returns>
        internal IList<CDtAbstractAnnotationInfo> MoveAnnotations(int i_targetPageNumber, IList<uint> i_annotationIDList, IList<Point> i_annotationMovePointList)
        {
            // Unlike the other wrappers, this local starts as an empty list rather than null. The
            // empty list is returned only if the action never assigns; otherwise whatever the
            // model's MoveAnnotations returns replaces it, null included.
            IList<CDtAbstractAnnotationInfo> movedAnnotationInfoList = new List<CDtAbstractAnnotationInfo>();

            // ModelのMoveAnnotations関数の実行
            Action executeAnnotationsMoveAction = () =>
            {
                // The ID list and point list are forwarded as they are. The facade does not check
                // that the two lists have the same count, so any pairing of IDs to points is done
                // by the model.
                movedAnnotationInfoList = this.m_pdfAnnotationIF.MoveAnnotations(i_targetPageNumber, i_annotationIDList, i_annotationMovePointList);
            };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationsMoveAction);

            return movedAnnotationInfoList;
        }

        /// <summary>
        /// Resize Annotation Action
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_adjustAnnotationInfo">The adjust annotation information.</param>
        /// <param name="i_editTextExceptionParentHandler">Handler for edit text exception delegate.</param>
        /// <returns>Resize Annotation Result</returns>
        internal IList<CDtAbstractAnnotationInfo> ResizeAnnotation(int i_targetPageNumber, CDtAbstractAnnotationInfo i_adjustAnnotationInfo, TellCreateTextExceptionHandler i_editTextExceptionParentHandler)
        {
            // Starts as null; the model's resize result replaces it.
            IList<CDtAbstractAnnotationInfo> resizedAnnotationInfo = null;

            // ModelのReSize関数の実行
            Action executeAnnotationReSizeAction = () =>
            {
                // The text exception handler is forwarded so the model can report through it while
                // resizing. The page number and the adjusted annotation info go through unchanged.
                resizedAnnotationInfo = this.m_pdfAnnotationIF.ResizeAnnotation(i_targetPageNumber, i_adjustAnnotationInfo, i_editTextExceptionParentHandler);
            };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationReSizeAction);

            return resizedAnnotationInfo;
        }

        /// <summary>
        /// ポップアップ部分の描画情報のリサイズ
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_adjustAnnotationInfo">The adjust annotation information.</param>
        /// <returns>
        /// Resize Annotation Result
        /// </returns>
        internal IList<CDtAbstractAnnotationInfo> ResizePopupAnnotation(int i_targetPageNumber, CDtAbstractAnnotationInfo i_adjustAnnotationInfo)
        {
            // Starts as null and is returned as the model leaves it.
            IList<CDtAbstractAnnotationInfo> resizedAnnotationInfo = null;

            // ModelのResizePopupAnnotation関数の実行
            Action executeAnnotationReSizeAction = () =>
            {
                // Unlike ResizeAnnotation, no exception handler is passed here. The model's
                // ResizePopupAnnotation receives only the page number and the adjusted info.
                resizedAnnotationInfo = this.m_pdfAnnotationIF.ResizePopupAnnotation(i_targetPageNumber, i_adjustAnnotationInfo);
            };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationReSizeAction);

            return resizedAnnotationInfo;
        }

        /// <summary>
        /// Duplicate Annotation Action
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_movableAnnotationIDs">The movable annotation ids.</param>
        /// <param name="i_isBelongsToGroup">if set to <c>true</c> [i_is belongs to group].</param>
        /// <param name="i_groupInfoList">The group information list.</param>
        /// <param name="i_movedPosition">The moved position.</param>
        /// <param name="o_beforeEditedIDs">The before edited ids.</param>
        /// <returns>Duplicatef Annotation Result</returns>
        internal IList<CDtAbstractAnnotationInfo> DuplicateAnnotation(int i_targetPageNumber, IList<uint> i_movableAnnotationIDs, bool i_isBelongsToGroup, IList<CDtPDFGroupInfo> i_groupInfoList, Point i_movedPosition, out IList<uint> o_beforeEditedIDs)
        {
            // Both outputs start as null. C# requires the out parameter to be assigned on every
            // path, and the finally block logs both even when RunNew throws.
            IList<CDtAbstractAnnotationInfo> editedAnnotationInfoList = null;
            o_beforeEditedIDs = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".DuplicateAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_targetPageNumber, i_movableAnnotationIDs, i_isBelongsToGroup, i_groupInfoList, i_movedPosition);

                // The lambda cannot write the out parameter, because C# forbids capturing out
                // parameters in a lambda. It writes this local, which is copied out after RunNew
                // returns.
                IList<uint> beforeDuplicateAnnotationIDs = null;

                // ModelのDuplicateAnnotation関数の実行
                Action executeAnnotationDuplicateAction = () =>
                {
                    // The whole-group IDs are read before DuplicateAnnotation runs, in the same
                    // action. o_beforeEditedIDs therefore reflects group membership before the
                    // copy is made. Swapping the two calls would read membership after the model
                    // has changed it.
                    beforeDuplicateAnnotationIDs = this.m_pdfAnnotationIF.GetAnnotationIDsOnWholeGroup(i_targetPageNumber, i_movableAnnotationIDs);
                    // All five inputs go to the model. The group flag and group info list tell the
                    // model how the movable IDs are grouped, and i_movedPosition is where the
                    // duplicate lands.
                    editedAnnotationInfoList = this.m_pdfAnnotationIF.DuplicateAnnotation(i_targetPageNumber, i_movableAnnotationIDs, i_isBelongsToGroup, i_groupInfoList, i_movedPosition);
                };
                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationDuplicateAction);

                // Copied out only after RunNew has returned. If RunNew throws, the caller's out
                // value stays null, as set at the start.
                o_beforeEditedIDs = beforeDuplicateAnnotationIDs;
            }
            finally
            {
                // The finally logs the returned list and the before-edit IDs on both normal and
                // exceptional exit, so a failed duplicate shows null for both.
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".DuplicateAnnotation", "Return = {0} : Result1 = {1}", editedAnnotationInfoList, o_beforeEditedIDs);
            }

            return editedAnnotationInfoList;
        }

        /// <summary>
        /// Duplicate Annotation Action
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_movableAnnotationIDs">The movable annotation ids.</param>
        /// <param name="i_adjustAnnotationInfo">The adjust annotation information.</param>
        /// <param name="i_editTextExceptionParentHandler">Handler for edit text exception parent.</param>
        /// <param name="o_beforeEditedIDs">The before edited ids.</param>
        /// <returns>Duplicatef Annotation Result</returns>
        internal IList<CDtAbstractAnnotationInfo> DuplicateAnnotation(int i_targetPageNumber, IList<uint> i_movableAnnotationIDs, CDtAbstractAnnotationInfo i_adjustAnnotationInfo, TellCreateTextExceptionHandler i_editTextExceptionParentHandler, out IList<uint> o_beforeEditedIDs)
        {
            // Initialised to null for the same reason as the other overload: the out parameter
            // must be definitely assigned, and the finally logs both values.
            IList<CDtAbstractAnnotationInfo> editedAnnotationInfoList = null;
            o_beforeEditedIDs = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".DuplicateAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_targetPageNumber, i_movableAnnotationIDs, i_adjustAnnotationInfo, i_editTextExceptionParentHandler);

                IList<uint> beforeDuplicateAnnotationIDs = null;

                // ModelのDuplicateAnnotation関数の実行
                Action executeAnnotationDuplicateAction = () =>
                {
                    // In this overload i_movableAnnotationIDs is used only to collect the
                    // pre-duplication whole-group IDs. It is read first so the list describes the
                    // state before the model changes it.
                    beforeDuplicateAnnotationIDs = this.m_pdfAnnotationIF.GetAnnotationIDsOnWholeGroup(i_targetPageNumber, i_movableAnnotationIDs);
                    // The duplication itself uses i_adjustAnnotationInfo and the text exception
                    // handler, not the movable ID list. This differs from the overload above,
                    // which duplicates by IDs, group info and position.
                    editedAnnotationInfoList = this.m_pdfAnnotationIF.DuplicateAnnotation(i_targetPageNumber, i_adjustAnnotationInfo, i_editTextExceptionParentHandler);
                };
                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationDuplicateAction);

                // Copied out after RunNew, since the out parameter cannot be set from inside the
                // lambda.
                o_beforeEditedIDs = beforeDuplicateAnnotationIDs;
            }
            finally
            {
                // Logged in the finally so both values are recorded even when an exception escapes
                // RunNew.
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".DuplicateAnnotation", "Return = {0} : Result1 = {1}", editedAnnotationInfoList, o_beforeEditedIDs);
            }

            return editedAnnotationInfoList;
        }

        /// <summary>
        /// Set Property Action
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_propertyType">Type of the property.</param>
        /// <param name="i_annotationInfoList">The annotation information list.</param>
        /// <param name="i_editTextExceptionHandler">Handler for edit text exception.</param>
        /// <returns>Set property result</returns>
        internal IList<CDtAbstractAnnotationInfo> SetPropertyData(int i_targetPageNumber, AnnotationPropertyType i_propertyType, IList<CDtAbstractAnnotationInfo> i_annotationInfoList, TellCreateTextExceptionHandler i_editTextExceptionHandler)
        {
            // Starts as null and is replaced by the model's edited-annotation list.
            IList<CDtAbstractAnnotationInfo> editedAnnotationInfoList = null;

            // ModelのSetProperty関数の実行
            Action executeAnnotationSetPropertyAction = () =>
            {
                // The property type, the info list and the text exception handler all go to the
                // model in one call, so every annotation in the list is updated inside one
                // scheduled action.
                editedAnnotationInfoList = this.m_pdfAnnotationIF.SetPropertyData(i_targetPageNumber, i_propertyType, i_annotationInfoList, i_editTextExceptionHandler);
            };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationSetPropertyAction);

            return editedAnnotationInfoList;
        }

        /// <summary>
        /// Set Order Action
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_annotationIDList">The annotation ID list.</param>
        /// <param name="i_groupInfoList">The group information list.</param>
        /// <param name="i_changeOrderType">Change type of the order.</param>
        /// <returns>Set property result</returns>
        internal IList<CDtAbstractAnnotationInfo> SetAnnotationOrder(int i_targetPageNumber, IList<uint> i_annotationIDList, IList<CDtPDFGroupInfo> i_groupInfoList, OrderType i_changeOrderType)
        {
            // Starts as null; the model's reordering result replaces it.
            IList<CDtAbstractAnnotationInfo> editedAnnotationInfoList = null;

            // ModelのSetAnnotationOrder関数の実行
            Action executeAnnotationOrderAction = () =>
            {
                // The ID list, group info list and order type go to the model together. The facade
                // does no check of its own on where the IDs sit in the z-order.
                editedAnnotationInfoList = this.m_pdfAnnotationIF.SetAnnotationOrder(i_targetPageNumber, i_annotationIDList, i_groupInfoList, i_changeOrderType);
            };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationOrderAction);

            return editedAnnotationInfoList;
        }

        /// <summary>
        /// Set Text Edit Action
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_targetIDs">The target ids.</param>
        /// <param name="i_annotationInfos">The annotation information.</param>
        /// <param name="i_editTextExceptionHandler">Handler for edit text exception delegate.</param>
        /// <returns>Set property result</returns>
        internal IList<CDtAbstractAnnotationInfo> SetTextEditData(int i_targetPageNumber, IList<uint> i_targetIDs, IList<CDtAbstractAnnotationInfo> i_annotationInfos, TellCreateTextExceptionHandler i_editTextExceptionHandler)
        {
            // Starts as null; the model's text-edit result replaces it.
            IList<CDtAbstractAnnotationInfo> editedAnnotationInfoList = null;

            // ModelのSetTextEdit関数の実行
            Action executeAnnotationSetTextEditAction = () =>
            {
                // The target IDs and the new annotation infos are forwarded as separate lists. The
                // facade does not pair or count them, so their matching is up to the model.
                editedAnnotationInfoList = this.m_pdfAnnotationIF.SetTextEditData(i_targetPageNumber, i_targetIDs, i_annotationInfos, i_editTextExceptionHandler);
            };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationSetTextEditAction);

            return editedAnnotationInfoList;
        }

        /// <summary>
        /// Create Annotation Group Action
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_annotationIDs">The annotation ids.</param>
        /// <returns>Create AnnotationGroup Result</returns>
        internal IList<CDtAbstractAnnotationInfo> CreateAnnotationGroup(int i_targetPageNumber, IList<uint> i_annotationIDs)
        {
            // Starts as null; the model's group-creation result replaces it.
            IList<CDtAbstractAnnotationInfo> editedAnnotationInfoList = null;

            // ModelのAnnotationGroup関数の実行
            Action executeAnnotationGroupAction = () =>
            {
                // All listed IDs are passed to the model at once. Whether they end up in one group
                // is decided by the model's CreateAnnotationGroup.
                editedAnnotationInfoList = this.m_pdfAnnotationIF.CreateAnnotationGroup(i_targetPageNumber, i_annotationIDs);
            };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationGroupAction);

            return editedAnnotationInfoList;
        }

        /// <summary>
        /// Cancel Annotation Group Action
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_annotationIDs">The annotation ids.</param>
        /// <returns>
        /// Cancel AnnotationGroup Result
        /// </returns>
        internal IList<CDtAbstractAnnotationInfo> CancelAnnotationGroup(int i_targetPageNumber, IList<uint> i_annotationIDs)
        {
            // Starts as null; the model's ungroup result replaces it.
            IList<CDtAbstractAnnotationInfo> editedAnnotationInfoList = null;

            // ModelのCancelAnnotationGroup関数の実行
            Action executeAnnotationGroupAction = () =>
            {
                // Mirrors CreateAnnotationGroup with the same page and ID inputs, but calls the
                // model's CancelAnnotationGroup.
                editedAnnotationInfoList = this.m_pdfAnnotationIF.CancelAnnotationGroup(i_targetPageNumber, i_annotationIDs);
            };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationGroupAction);

            return editedAnnotationInfoList;
        }

        /// <summary>
        /// Copy Annotation Action
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_copyIDList">The copy ID list.</param>
        /// <param name="i_groupInfoList">The group information list.</param>
        /// <param name="i_temporaryDocumentPath">The temporary document path.</param>
        /// <param name="i_editorID">The editor ID.</param>
        /// <returns>Copy result</returns>
        internal CDtAnnotationCopyInfo CopyAnnotation(int i_targetPageNumber, IList<uint> i_copyIDList, IList<CDtGroupInfo> i_groupInfoList, string i_temporaryDocumentPath, string i_editorID)
        {
            // Starts as null and is created only after RunNew returns. An exception from the
            // action leaves it null in the finally log, and no copy info reaches the caller.
            CDtAnnotationCopyInfo copyResult = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                   TYPE_CLASS_NAME + ".CopyAnnotation",
                   "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                   i_targetPageNumber, i_copyIDList, i_groupInfoList, i_temporaryDocumentPath, i_editorID);

                // Defaults used if the action never assigns. WPF's Rect.Empty has a Height of
                // negative infinity, so that value would reach SetCopyResult in that case.
                string indexesList = string.Empty;
                Rect souceCropBox = Rect.Empty;

                // ModelのCopyAnnotation関数の実行
                Action executeAnnotationCopyAction = () =>
                {
                    // The model writes the copied annotations into the document at
                    // i_temporaryDocumentPath. The facade itself returns only metadata about the
                    // copy.
                    this.m_pdfAnnotationIF.CopyAnnotation(i_targetPageNumber, i_copyIDList, i_temporaryDocumentPath);
                    // The copied IDs and group info become clip-data text through
                    // ConvertGroupIndexListToClipData. That text is stored in the copy info next
                    // to the ID list.
                    indexesList = CDtAnnotationUIUtility.ConvertGroupIndexListToClipData(i_copyIDList, i_groupInfoList);
                    // This is the facade's own GetCropBoxAddedRotatePx. It issues a second RunNew
                    // from inside the action already running on the scheduler. CutAnnotation
                    // instead calls the page-data interface directly at this point.
                    souceCropBox = this.GetCropBoxAddedRotatePx(i_targetPageNumber);
                };
                // Copy, clip-data conversion and crop-box lookup all run in this one action, in
                // that order.
                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationCopyAction);

                // クリップ情報の設定
                copyResult = new CDtAnnotationCopyInfo();
                // Only the crop box Height is stored, with the page number, copied IDs, clip-data
                // text and editor ID. The crop box width and position are not kept.
                copyResult.SetCopyResult(i_targetPageNumber, souceCropBox.Height, i_copyIDList, indexesList, i_editorID);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + ".CopyAnnotation",
                    "Return = {0}",
                    copyResult);
            }

            return copyResult;
        }

        /// <summary>
        /// Cut Annotation Action
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_annotationIDList">The annotation ID list.</param>
        /// <param name="i_groupInfoList">The group information list.</param>
        /// <param name="i_temporaryDocumentPath">The temporary document path.</param>
        /// <param name="i_editorID">The editor ID.</param>
        /// <param name="o_annotationDataArray">The annotation data array.</param>
        /// <returns>Cut result</returns>
        internal CDtAnnotationCopyInfo CutAnnotation(int i_targetPageNumber, IList<uint> i_annotationIDList, IList<CDtGroupInfo> i_groupInfoList, string i_temporaryDocumentPath, string i_editorID, out IList<CDtAbstractAnnotationInfo> o_annotationDataArray)
        {
            // Both results start as null. The copy info is built only after RunNew succeeds, and
            // the out parameter must be assigned on every path.
            CDtAnnotationCopyInfo copyResult = null;
            o_annotationDataArray = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + ".CutAnnotation",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_targetPageNumber, i_annotationIDList, i_groupInfoList, i_temporaryDocumentPath, i_editorID);

                // Defaults for values the action fills. A Rect.Empty that is never assigned would
                // hand a negative-infinity height to SetCutResult.
                string indexesList = string.Empty;
                Rect targetPageCropBox = Rect.Empty;
                IList<CDtAbstractAnnotationInfo> annotationDataArray = null;

                // ModelのCutAnnotation関数の実行
                Action executeAnnotationCopyAction = () =>
                {
                    // The model removes the annotations, writes them to the temporary document,
                    // and returns their data. That data is exposed through o_annotationDataArray,
                    // which CopyAnnotation has no counterpart for.
                    annotationDataArray = this.m_pdfAnnotationIF.CutAnnotation(i_targetPageNumber, i_annotationIDList, i_temporaryDocumentPath);
                    // The crop box is read directly from the page-data interface, after the cut
                    // and inside the same action, rather than through this facade's wrapper
                    // method.
                    targetPageCropBox = this.m_pdfPageDataIF.GetCropBoxAddedRotatePx(i_targetPageNumber);
                    // The clip-data text is built from the ID list and group info in the same way
                    // as in CopyAnnotation.
                    indexesList = CDtAnnotationUIUtility.ConvertGroupIndexListToClipData(i_annotationIDList, i_groupInfoList);
                };
                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationCopyAction);

                // Copied out after RunNew returns. If the action throws, the out value stays null.
                o_annotationDataArray = annotationDataArray;

                // クリップ情報の設定
                copyResult = new CDtAnnotationCopyInfo();
                // SetCutResult is used instead of SetCopyResult but takes the same five values:
                // page, crop height, IDs, clip-data text and editor ID.
                copyResult.SetCutResult(i_targetPageNumber, targetPageCropBox.Height, i_annotationIDList, indexesList, i_editorID);
            }
            finally
            {
                // The finally logs both the copy info and the cut data, either of which is null if
                // an exception escaped.
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + ".CutAnnotation",
                    "Return = {0} : Result1 = {1}",
                    copyResult,
                    o_annotationDataArray);
            }

            return copyResult;
        }

        /// <summary>
        /// Snipped image
        /// </summary>
        /// <param name="i_targetPageNumber">The 1 origin one page number to snipp.</param>
        /// <param name="i_snipRect">The snipped rectangle of logical rectangle.</param>
        /// <param name="i_captureRatio">The capture ratio.</param>
        /// <param name="i_resolution">The resolution.</param>
        /// <returns>Data that type is BitmapSource</returns>
        internal object SnippedImage(int i_targetPageNumber, Rect i_snipRect, double i_captureRatio, int i_resolution)
        {
            // Typed as object. The model's GetImageCapture result is returned as is, with no cast
            // or check.
            object snippedImage = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".SnippedImage", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_targetPageNumber, i_snipRect, i_captureRatio, i_resolution);

                // model処理実行
                Action executeAnnotationCopyAction = () =>
                {
                    // All rectangle correction happens inside the action, because it needs the
                    // page's crop box.
                    Rect correctedSnipRect = Rect.Empty;
                    // Goes through the facade's own GetCropBoxAddedRotatePx, which starts another
                    // RunNew from within this action.
                    Rect targetPageCropBox = this.GetCropBoxAddedRotatePx(i_targetPageNumber); // クロップ後のサイズ取得

                    // クロップボックスの矩形（座標計算・サイズ算定用）
                    Point topLeft = i_snipRect.BottomLeft;
                    // In WPF, BottomLeft is (X, Y+Height) and TopRight is (X+Width, Y). The local
                    // names topLeft and bottomRight describe the rectangle in a y-flipped frame,
                    // which is why bottomRight.Y is flipped against the crop height next.
                    Point bottomRight = i_snipRect.TopRight;
                    // Flips the y value to the crop box's opposite origin, so the following
                    // truncation and clamping work in that frame.
                    bottomRight.Y = targetPageCropBox.Height - bottomRight.Y;

                    // 切り出し位置の丸め込みの問題で、下記見切れのスナップ画像ができる。
                    // そのためここで右と下の外部の矩形に合わせる
                    bottomRight.X = Math.Min(targetPageCropBox.Right, Math.Truncate(bottomRight.X) + 0.5);
                    // Right and bottom edges are truncated, then pushed to the next half unit and
                    // capped at the crop box. Example with a crop box of (0,0,600,800) and a snip
                    // of (10,20,100.7,50): TopRight (110.7,20) flips to y 780. X becomes
                    // min(600,110.5)=110.5 and y becomes min(800,780.5)=780.5.
                    bottomRight.Y = Math.Min(targetPageCropBox.Height, Math.Truncate(bottomRight.Y) + 0.5);
                    // Flips back into the original frame. In the example, 800-780.5 gives 19.5, so
                    // the snip's top edge moves from 20 to 19.5.
                    bottomRight.Y = targetPageCropBox.Height - bottomRight.Y;
                    // Rect(Point, Point) builds the smallest rectangle containing both points in
                    // any order. The example gives (10,19.5,100.5,50.5).
                    correctedSnipRect = new Rect(topLeft, bottomRight);

                    // The corrected rectangle, capture ratio and resolution go to the page-data
                    // interface's capture along with a fixed true argument. The captured image is
                    // what the method returns.
                    snippedImage = this.m_pdfPageDataIF.GetImageCapture(i_targetPageNumber, correctedSnipRect, i_captureRatio, i_resolution, true);
                };
                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationCopyAction);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + ".SnippedImage",
                    "Return = {0}",
                    snippedImage);
            }

            return snippedImage;
        }

        /// <summary>
        /// Paste annotation Action
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_sourcerDocumentPath">The sourcer document path.</param>
        /// <param name="i_sourceHeight">Height of the source.</param>
        /// <param name="i_dislocation">The dislocation.</param>
        /// <param name="i_pasteCount">The paste count.</param>
        /// <param name="i_groupIndexesList">The group indexe slist.</param>
        /// <returns>Paste Result</returns>
        internal IList<CDtAbstractAnnotationInfo> PasteAnnotation(int i_targetPageNumber, string i_sourcerDocumentPath, double i_sourceHeight, Point i_dislocation, int i_pasteCount, IList<int> i_groupIndexesList)
        {
            // Starts as null and is set by whichever paste path completes.
            IList<CDtAbstractAnnotationInfo> pastedAnnotation = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + ".PasteAnnotation",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    i_targetPageNumber, i_sourcerDocumentPath, i_sourceHeight, i_dislocation, i_pasteCount, i_groupIndexesList);

                // Starts true and is cleared only when the in-document paste returns normally. The
                // fallback below runs only after the caught error path.
                bool doCopyFromOther = true;
                // ModelのPasteAnnotation関数の実行
                Action executeAnnotationCopyAction = () =>
                {
                    try
                    {
                        // The in-document paste uses the source height, offset, paste count and
                        // group indexes. The source document path is not used on this path.
                        pastedAnnotation = this.m_pdfAnnotationIF.PasteAnnotation(i_targetPageNumber, i_sourceHeight, i_dislocation, i_pasteCount, i_groupIndexesList);
                        doCopyFromOther = false;
                    }
                    catch (CIwAPIException ex)
                    {
                        // Every CIwAPIException is logged before its code is checked, including
                        // the ones that are rethrown.
                        CDtDefines.LOGGER.LogErrorException(ex);

                        // ConflictError:Component was renamed, but actual state is not changed.
                        if (203 != (int)ex.ErrorCode)
                        {
                            // Any code other than 203 is rethrown with `throw;`, which keeps the
                            // original stack, and leaves the action. Exceptions of other types are
                            // not caught here at all.
                            throw;
                        }
                    }
                    
                    // Reached with doCopyFromOther still true only when the model threw a
                    // CIwAPIException with code 203.
                    if (true == doCopyFromOther)
                    {
                        // The fallback is the facade's own method, which issues a nested RunNew
                        // from within this action. It uses the source document path and not
                        // i_sourceHeight.
                        pastedAnnotation = this.CopyFromOtherDocumentAndPaste(i_targetPageNumber, i_sourcerDocumentPath, i_dislocation, i_pasteCount, i_groupIndexesList);
                    }
                };
                // Both the in-document paste and any fallback run under this single outer RunNew.
                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationCopyAction);
            }
            finally
            {
                // The finally logs whichever result was produced, or null if an exception escaped.
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".PasteAnnotation", "Return = {0}", pastedAnnotation);
            }

            return pastedAnnotation;
        }

        /// <summary>
        /// Copy from other document and paste
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_sourcerDocumentPath">The sourcer document path.</param>
        /// <param name="i_dislocation">The dislocation.</param>
        /// <param name="i_pasteCount">The paste count.</param>
        /// <param name="i_groupIndexesList">The group indexes list.</param>
        /// <returns>annotation data</returns>
        internal IList<CDtAbstractAnnotationInfo> CopyFromOtherDocumentAndPaste(int i_targetPageNumber, string i_sourcerDocumentPath, Point i_dislocation, int i_pasteCount, IList<int> i_groupIndexesList)
        {
            // Starts as null and is returned as the model leaves it.
            IList<CDtAbstractAnnotationInfo> pastedAnnotation = null;

            // ModelのCopyFromOtherDocumentAndPaste関数の実行
            Action executeAnnotationCopyAction = () =>
            {
                // The model takes the source document path first and the page number second, the
                // reverse of this method's parameter order.
                pastedAnnotation = this.m_pdfAnnotationIF.CopyFromOtherDocumentAndPaste(i_sourcerDocumentPath, i_targetPageNumber, i_dislocation, i_pasteCount, i_groupIndexesList);
            };

            // When reached from PasteAnnotation's fallback, this call is made from inside that
            // method's already running action.
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationCopyAction);

            return pastedAnnotation;
        }

        /// <summary>
        /// Subsequent pages paste annotation
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_copyIDList">The copy ID list.</param>
        /// <param name="i_dislocation">The dislocation.</param>
        /// <param name="i_groupIndexesList">The group indexe slist.</param>
        /// <param name="i_pages">The pages.</param>
        /// <param name="o_copyAnnotationInfoList">The copied annotation information list.</param>
        /// <returns>Subsequent pages paste result</returns>
        internal IList<CDtAbstractAnnotationInfo> SubsequentPagesPasteAnnotation(int i_targetPageNumber, IList<uint> i_copyIDList, Point i_dislocation, IList<int> i_groupIndexesList, int[] i_pages, out IList<CDtAbstractAnnotationInfo> o_copyAnnotationInfoList)
        {
            // Both outputs start as null. The out parameter must be definitely assigned, and the
            // finally logs both.
            IList<CDtAbstractAnnotationInfo> pastedAnnotationInfoList = null;
            o_copyAnnotationInfoList = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + ".SubsequentPagesPasteAnnotation",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_targetPageNumber, i_copyIDList, i_dislocation, i_groupIndexesList, i_pages);

                // Defaults for the action's outputs. copyAnnotationInfoList stands in for the out
                // parameter, which a lambda cannot capture.
                Rect targetPageCropBox = Rect.Empty;
                IList<CDtAbstractAnnotationInfo> copyAnnotationInfoList = null;

                Action executeAnnotationCopyAction = () =>
                {
                    // The target page's crop box comes through this facade's wrapper, which nests
                    // another RunNew. Only its Height is passed to the model below.
                    targetPageCropBox = this.GetCropBoxAddedRotatePx(i_targetPageNumber);
                    // The page list decides where the model pastes. The copied IDs, the target
                    // page's crop height, the offset and the group indexes go along with it.
                    pastedAnnotationInfoList = this.m_pdfAnnotationIF.SubsequentPagesPasteAnnotation(
                        i_targetPageNumber,
                        i_copyIDList,
                        targetPageCropBox.Height,
                        i_dislocation,
                        0,
                        i_groupIndexesList,
                        i_pages);

                    // 後続のページから潜らせた場合、コピーしたデータの抽出 
                    copyAnnotationInfoList = this.m_pdfAnnotationIF.GetAnnotationOnWholeGroup(
                        i_targetPageNumber,
                        i_copyIDList,
                        CDtDefines.DATA_EXCLUSION_NONE);
                };
                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationCopyAction);

                // Copied out after RunNew returns. It stays null if the action throws.
                o_copyAnnotationInfoList = copyAnnotationInfoList;
            }
            finally
            {
                // The finally logs both lists whatever the outcome.
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + ".SubsequentPagesPasteAnnotation",
                    "Return = {0} : Result1 = {1}",
                    pastedAnnotationInfoList,
                    o_copyAnnotationInfoList);
            }

            return pastedAnnotationInfoList;
        }

        /// <summary>
        /// Create Immediately Signature Action
        /// </summary>
        /// <param name="i_annotationInfo">The annotaion information.</param>
        /// <param name="i_createTextExceptionParentHandler">Handler for create text exception delegate.</param>
        /// <param name="i_exportImageExceptionHandler">Handler for export image exception delegate.</param>
        /// <returns>Create Immediately Signature Result</returns>
        internal CDtAbstractAnnotationInfo CreateImmediatelySignature(
            CDtAbstractAnnotationInfo i_annotationInfo, 
            TellCreateTextExceptionHandler i_createTextExceptionParentHandler, 
            TellExportImageExceptionHandler i_exportImageExceptionHandler)
        {
            // Starts as null and is replaced by the model's created e-seal info.
            CDtAbstractAnnotationInfo createdAnnotationInfo = null;

            // ModelのCreateImmediatelyESeal関数の実行
            Action executeAnnotationCreateAction = () =>
            {
                // Maps the signature request onto the model's CreateImmediatelyESeal, forwarding
                // both exception handlers unchanged.
                createdAnnotationInfo = this.m_pdfAnnotationIF.CreateImmediatelyESeal(
                    i_annotationInfo, 
                    i_createTextExceptionParentHandler, 
                    i_exportImageExceptionHandler);
            };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationCreateAction);

            return createdAnnotationInfo;
        }

        /// <summary>
        /// Delete Immediately Signature Action
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_annotationID">The annotation id.</param>
        internal void DeleteImmediatelySignature(int i_targetPageNumber, uint i_annotationID)
        {
            // ModelのDeleteImmediatelyESeal関数の実行
            Action executeAnnotationDeleteAction = () =>
            {
                // Forwards to DeleteImmediatelyESeal. Nothing is returned, so the caller gets no
                // confirmation from this facade.
                this.m_pdfAnnotationIF.DeleteImmediatelyESeal(i_targetPageNumber, i_annotationID);
            };

            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationDeleteAction);
        }

        /// <summary>
        /// Entry the provisional signature data.
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_signatureData">The provisional signature data.</param>
        /// <returns>Assigned sequential number</returns>
        internal int EntryProvisionalSignatureData(int i_targetPageNumber, CDtSignatureDataSet i_signatureData)
        {
            // int.MinValue is what the caller receives only if the action never assigns the
            // model's ID.
            int provisionalSignatureID = int.MinValue;

            // ModelのEntryProvisionalSignatureData関数の実行
            Action executeAnnotationGetAction = () =>
            {
                // The signature data set and page number go straight to the model, which assigns
                // and returns the sequential number.
                provisionalSignatureID = this.m_pdfAnnotationIF.EntryProvisionalSignatureData(i_targetPageNumber, i_signatureData);
            };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationGetAction);

            return provisionalSignatureID;
        }

        /// <summary>
        /// Clear the provisional signature data.
        /// </summary>
        /// <param name="i_forceClear">force clear provisional data.</param>
        internal void ClearProvisionalSignatureData(bool i_forceClear)
        {
            // ModelのClearProvisionalSignatureData関数の実行
            Action executeClearAction = () =>
            {
                // The force flag is passed to the model, which decides what to clear with it.
                this.m_pdfAnnotationIF.ClearProvisionalSignatureData(i_forceClear);
            };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeClearAction);
        }

        /// <summary>
        /// Clear the page manuscript text cache.
        /// </summary>
        internal void ClearManuscriptTextCache()
        {
            // PdfManuscriptTextのClearManuscriptTextCache関数の実行
            Action executeClearAction = () =>
            {
                // The manuscript-text interface is fetched from the model on each call rather than
                // cached in a field like the annotation and page-data interfaces.
                this.m_pdfModel.GetPdfManuscriptTextIF().ClearManuscriptTextCache();
            };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeClearAction);
        }

        /// <summary>
        /// cropBox情報取得
        /// </summary>
        /// <param name="i_pageNumber">ページ番号.</param>
        /// <returns>表示領域情報</returns>
        internal Rect GetCropBoxAddedRotatePx(int i_pageNumber)
        {
            // Rect.Empty is returned only if the action never assigns. CopyAnnotation,
            // SnippedImage and SubsequentPagesPasteAnnotation call this method from inside their
            // own scheduled actions.
            Rect cropBoxRectPx = Rect.Empty;

            // Reads the crop box, with rotation applied, for the given page from the page-data
            // interface. No current-page state is involved.
            Action getPageRect = () => { cropBoxRectPx = this.m_pdfPageDataIF.GetCropBoxAddedRotatePx(i_pageNumber); };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, getPageRect);

            return cropBoxRectPx;
        }

        /// <summary>
        /// UIで使用する変換済みのページの矩形を取得する
        /// <para>
        /// FormalModelを使用し、原点とした座標系で取得する。
        /// </para>
        /// </summary>
        /// <param name="i_targetPageNumber">取得したいページ.</param>
        /// <returns>原点を基準とした座標系のページの矩形.</returns>
        internal Rect GetUIPageRect(int i_targetPageNumber)
        {
            // Stays Rect.Empty if an exception occurs before the final rectangle is built. The
            // finally logs that value.
            Rect ptPageRect = Rect.Empty;
            
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetUIPageRect", "Argument1 = {0}", i_targetPageNumber);

                Rect ptRect = Rect.Empty;
                // Model outputs filled by the action and used after RunNew for conversion and the
                // rotation test.
                int pageRotate = 0;

                // LoadDrawingPage changes the page-data interface's current page, and both
                // current-state reads that follow depend on it, so they come after it in the same
                // action. The current page stays changed after this method returns;
                // GetCurrentCropBoxArea later reads it.
                Action updatePageAction = () =>
                {
                    // 描画ページ情報を 指定されたページに更新
                    this.m_pdfPageDataIF.LoadDrawingPage(i_targetPageNumber);

                    // 描画ページ情報取得
                    ptRect = this.m_pdfPageDataIF.GetNowCropBoxArea();
                    // The rotation is read after the page load so it belongs to
                    // i_targetPageNumber.
                    pageRotate = this.m_pdfPageDataIF.GetNowPageRotate();
                };

                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, updatePageAction);

                // The point-to-pixel conversion and rotation handling run on the calling thread
                // after RunNew, using only the values the action captured.
                Rect pixelRect = CDtAnnotationUIUtility.ConvertPoint2PixelRect(ptRect);

                // 回転判定
                if (pageRotate % CDtDefines.PAGE_ROTATE_HALF_CIRCLE == CDtDefines.PAGE_ROTATE_QUARTER_CIRCLE)
                {
                    // When the rotation modulo PAGE_ROTATE_HALF_CIRCLE equals
                    // PAGE_ROTATE_QUARTER_CIRCLE, width and height swap. That covers the
                    // quarter-circle value plus any whole number of half-circle values. The result
                    // always starts at (0,0), whatever the crop box origin.
                    ptPageRect = new Rect(0, 0, pixelRect.Height, pixelRect.Width);
                }
                else
                {
                    // Every other rotation value keeps the pixel width and height in place, again
                    // anchored at (0,0).
                    ptPageRect = new Rect(0, 0, pixelRect.Width, pixelRect.Height);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetUIPageRect", "Return = {0}", ptPageRect);
            }

            return ptPageRect;
        }

        /// <summary>
        /// Gets the current page size.
        /// </summary>
        /// <returns>Current page size</returns>
        internal Rect GetCurrentCropBoxArea()
        {
            // Stays Rect.Empty only if the action never assigns.
            Rect ptPageRect = Rect.Empty;

            Action getPageAction = () =>
            {
                // ページ情報取得
                ptPageRect = this.m_pdfPageDataIF.GetNowCropBoxArea();
            };

            // Returns the crop box of whichever page was last loaded into the page-data interface.
            // In this class only GetUIPageRect loads one. The value is returned as the model gives
            // it, without GetUIPageRect's pixel conversion or rotation swap.
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, getPageAction);

            return ptPageRect;
        }

        /// <summary>
        /// Get manuscript text info
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_startPosition">The drag start position.</param>
        /// <param name="i_endPosition">The drag end position.</param>
        /// <returns>The manuscript information.</returns>
        internal CDtTextSelectionPropertySettings GetManuscriptTextInfo(int i_targetPageNumber, Point i_startPosition, Point i_endPosition)
        {
            CDtTextSelectionPropertySettings selectedTextSettings = null;
            try 
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetManuscriptTextInfo", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_targetPageNumber, i_startPosition , i_endPosition);

                // ModelのGetManuscriptTextInfo関数の実行
                Action getTextInfoAction = () =>
                {
                    // Fetched fresh from the model inside the action, as in every manuscript-text
                    // method here.
                    CDtPdfManuscriptTextIF pdfManuscriptTextIF = this.m_pdfModel.GetPdfManuscriptTextIF();
                    // The drag start and end points go to the manuscript interface, which builds
                    // the selection settings returned to the caller.
                    selectedTextSettings = pdfManuscriptTextIF.GetManuscriptTextInfo(i_targetPageNumber, i_startPosition, i_endPosition);
                    
                };

                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, getTextInfoAction);
            } 
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetManuscriptTextInfo", "Return = {0}", selectedTextSettings);
            }

            return selectedTextSettings;
         }

        /// <summary>
        /// Get manuscript text info
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_textInfo">The coordinate information.</param>
        /// <returns>The manuscript information.</returns>
        internal CDtTextSelectionPropertySettings GetManuscriptTextInfo(int i_targetPageNumber, IList<CDtManuscriptTextInfo> i_textInfo)
        {
            CDtTextSelectionPropertySettings selectedTextSettings = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetManuscriptTextInfo", "Argument1 = {0} : Argument2 = {1}", i_targetPageNumber, i_textInfo);

                // ModelのGetManuscriptTextInfo関数の実行
                Action getTextInfoAction = () =>
                {
                    // Same flow as the drag overload, but the selection comes from a list of text
                    // coordinate infos instead of two points.
                    CDtPdfManuscriptTextIF pdfManuscriptTextIF = this.m_pdfModel.GetPdfManuscriptTextIF();
                    selectedTextSettings = pdfManuscriptTextIF.GetManuscriptTextInfo(i_targetPageNumber, i_textInfo);

                };

                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, getTextInfoAction);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetManuscriptTextInfo", "Return = {0}", selectedTextSettings);
            }

            return selectedTextSettings;
        }

        /// <summary>
        /// Get operatable cursor information.
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_position">The position.</param>
        /// <param name="i_isTargetToManuscript">if set to <c>true</c> [i_is targeted manuscript ].</param>
        /// <param name="i_canHitAnnotation">if set to <c>true</c> [i_can hit  annotation ].</param>
        /// <returns>Cursor information</returns>
        internal CDtOperatableCursorInfo GetOperatableCursorInfo(int i_targetPageNumber, Point i_position, bool i_isTargetToManuscript, bool i_canHitAnnotation)
        {
            // Starts as null and is set inside the action, which replaces a null model result with
            // a fresh object.
            CDtOperatableCursorInfo cursorInfo = null;
            
            // ModelのGetOperatableCursorInfo関数の実行
            Action executeAnnotationCursorStateAction = () =>
            {
                // i_isTargetToManuscript is not sent to the model; it is used only in the fallback
                // below. i_canHitAnnotation is passed through.
                cursorInfo = this.m_pdfAnnotationIF.GetOperatableCursorInfo(i_targetPageNumber, i_position, i_canHitAnnotation);

                // When the model finds nothing to operate on, a new info object is created at the
                // probe position, so the returned object is non-null once the action has run.
                if (null == cursorInfo)
                {
                    cursorInfo = new CDtOperatableCursorInfo(i_position.X, i_position.Y);
                }

                // Maps the model's operation type to a cursor state on the same object. Selection
                // gives no special cursor, a movable annotation gives the move cursor, and
                // editable text gives the text cursor.
                switch (cursorInfo.OperationType)
                {
                    case AnnotationOperationType.CanSelect:
                        cursorInfo.CursorState = DtCursorState.None;
                        break;
                    case AnnotationOperationType.CanMove:
                        cursorInfo.CursorState = DtCursorState.MovableAnnotation;
                        break;
                    case AnnotationOperationType.CanTextEdit:
                        cursorInfo.CursorState = DtCursorState.AnnotationText;
                        break;
                    case AnnotationOperationType.None:
                    default:
                        // For no operation or any unlisted type, the manuscript-text hit test
                        // decides. getMouseCursorState issues its own nested RunNew from within
                        // this action.
                        cursorInfo.CursorState = this.getMouseCursorState(i_targetPageNumber, i_position, i_isTargetToManuscript);
                        break;
                }
            };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationCursorStateAction);

            return cursorInfo;
        }

        /// <summary>
        /// Get search count in manuscript text.
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_seachWords">The seach words.</param>
        /// <param name="i_searchMode">The search mode.</param>
        /// <param name="i_searchOption">The search option.</param>
        /// <returns>Hit count</returns>
        internal int GetManuscriptSearchCount(int i_targetPageNumber, IList<string> i_seachWords, DtSearchMode i_searchMode, DtSearchOption i_searchOption)
        {
           // Zero is returned only if the action never assigns the count.
           int searchCount = 0;

           Action getSearchCount = () =>
           {
                CDtPdfManuscriptTextIF pdfManuscriptTextIF = this.m_pdfModel.GetPdfManuscriptTextIF();
                // The search words, mode and option go with the page number in one call; the hit
                // count is the model's answer.
                searchCount = pdfManuscriptTextIF.GetSearchCount(i_targetPageNumber, i_seachWords, i_searchMode, i_searchOption);
            }; 

           CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, getSearchCount);

            return searchCount; 
        }

        /// <summary>
        /// Get selected manuscript text info.
        /// </summary>
        /// <param name="i_wordIndex">The word index.</param>
        /// <returns>The manuscript information.</returns>
        internal CDtTextSelectionPropertySettings GetManuscriptSearchInfo(int i_wordIndex)
        {
            // Starts as null; the manuscript interface's search info replaces it.
            CDtTextSelectionPropertySettings searchInfo = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetManuscriptSearchInfo", "Argument1 = {0}", i_wordIndex);

                // ModelのGetSearchInfo関数の実行
                Action getTextInfoAction = () =>
                {
                    CDtPdfManuscriptTextIF pdfManuscriptTextIF = this.m_pdfModel.GetPdfManuscriptTextIF();
                    // Only the word index is passed, with no page number.
                    searchInfo = pdfManuscriptTextIF.GetSearchInfo(i_wordIndex);

                };

                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, getTextInfoAction);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetManuscriptSearchInfo", "Return = {0}", searchInfo);
            }

            return searchInfo;
        }

        /// <summary>
        /// Get annotation drawing data from paged id.
        /// </summary>
        /// <param name="i_pageNumber">The page number.</param>
        /// <param name="i_isEditableDocument">if set to <c>true</c> [i_is editable document].</param>
        /// <param name="i_canHitAnnotation">if set to <c>true</c> [i_can hit end annotation ].</param>
        /// <returns>drawing information list</returns>
        internal IList<CDtAbstractAnnotationDrawingInfo> GetAnnotation(int i_pageNumber, bool i_isEditableDocument, bool i_canHitAnnotation)
        {
            // Set to a new list before RunNew, which the converter fills in place. The method
            // returns an empty list when the model finds nothing, and null only if an exception
            // happens before this line.
            IList<CDtAbstractAnnotationDrawingInfo> drawingInfoList = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetManuscriptSearchInfo", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageNumber , i_isEditableDocument , i_canHitAnnotation);

                IList<CDtAbstractAnnotationInfo> annotationDataList = null;

                drawingInfoList = new List<CDtAbstractAnnotationDrawingInfo>();

                Action getAnnotationAction = () =>
                {
                    // ModelのGetPageAnnotationData関数の実行
                    if (false == i_canHitAnnotation)
                    {
                        // 注釈情報を電子印だけに置き換え
                        annotationDataList = this.m_pdfAnnotationIF.GetPageSignatureData(
                            i_pageNumber,
                            CDtDefines.DATA_EXCLUSION_NONE);
                    }
                    else
                    {
                        // With hits allowed, all of the page's annotation data is read, filtered
                        // with DATA_EXCLUSION_NONE.
                        annotationDataList = this.m_pdfAnnotationIF.GetPageAnnotationData(
                            i_pageNumber,
                            CDtDefines.DATA_EXCLUSION_NONE);
                    }
                };
                // After RunNew, the model data is converted outside the action into drawing info
                // appended to drawingInfoList, with no ID filter and Group drawing mode. The edit
                // restrictions are then applied to every entry.
                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, getAnnotationAction);

                // 描画情報に変換
                CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(annotationDataList, null, DtGroupDrawingMode.Group, drawingInfoList);

                // 編集可否設定の変更
                modifyAnnotationEditingProperty(drawingInfoList, i_isEditableDocument);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetManuscriptSearchInfo", "Return = {0}", drawingInfoList);
            }

            return drawingInfoList;
        }

        /// <summary>
        /// Get annotation drawing data from paged id and coordinate information.
        /// </summary>
        /// <param name="i_pageNumber">The page number.</param>
        /// <param name="i_rect">The hit detection rectangle.</param>
        /// <param name="i_isEditableDocument">if set to <c>true</c> [i_is editable document].</param>
        /// <param name="i_canHitAnnotation">if set to <c>true</c> [i_can hit end annotation ].</param>
        /// <returns>drawing information list</returns>
        internal IList<CDtAbstractAnnotationDrawingInfo> GetAnnotation(int i_pageNumber, Rect i_rect, bool i_isEditableDocument, bool i_canHitAnnotation)
        {
            IList<CDtAbstractAnnotationDrawingInfo> drawingInfoList = null;

            try
            {
                // Logged under this overload's real name; each overload has its own start and end
                // log pair.
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_pageNumber , i_rect , i_isEditableDocument , i_canHitAnnotation);

                // Created before RunNew so the converter can append to it.
                drawingInfoList = new List<CDtAbstractAnnotationDrawingInfo>();

                // 画面写描画情報クラスリスト
                IList<CDtAbstractAnnotationInfo> annotationDataList = null;

                Action getAnnotationAction = () =>
                {
                    // ModelのGetHitAnnotationData関数の実行
                    if (false == i_canHitAnnotation)
                    {
                        // 注釈情報を電子印だけに置き換え
                        annotationDataList = this.m_pdfAnnotationIF.GetHitSignatureData(
                            i_pageNumber,
                            i_rect);
                    }
                    else
                    {
                        // With hits allowed, the model returns every annotation the rectangle
                        // hits, not only e-seals.
                        annotationDataList = this.m_pdfAnnotationIF.GetHitAnnotationData(
                            i_pageNumber,
                            i_rect);
                    }
                };
                // Conversion uses the same Group mode and null ID filter as the page overload,
                // followed by the same restriction pass.
                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, getAnnotationAction);

                // 描画情報に変換
                CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(annotationDataList, null, DtGroupDrawingMode.Group, drawingInfoList);

                // 編集可否設定の変更
                modifyAnnotationEditingProperty(drawingInfoList, i_isEditableDocument);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetAnnotation", "Return = {0}", drawingInfoList);
            }

            return drawingInfoList;
        }

        /// <summary>
        /// Get annotation drawing data from paged id and manipulable position(px)
        /// </summary>
        /// <param name="i_pageNumber">The page number.</param>
        /// <param name="i_position">The manipulation position</param>
        /// <param name="i_isEditableDocument">if set to <c>true</c> [i_is editable document].</param>
        /// <param name="i_canHitAnnotation">if set to <c>true</c> [i_can hit end annotation ].</param>
        /// <returns>drawing information list</returns>
        internal IList<CDtAbstractAnnotationDrawingInfo> GetAnnotation(int i_pageNumber, Point i_position, bool i_isEditableDocument, bool i_canHitAnnotation)
        {
            IList<CDtAbstractAnnotationDrawingInfo> drawingInfoList = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_pageNumber , i_position , i_isEditableDocument , i_canHitAnnotation);

                // Created before RunNew so that a SynchronizationLockException caught below still
                // leaves a list to return. That list may be empty or partly filled, because
                // conversion and the restriction pass only run after RunNew. Exceptions of other
                // types are not caught and reach the caller.
                drawingInfoList = new List<CDtAbstractAnnotationDrawingInfo>();

                // 画面写描画情報クラスリスト
                IList<CDtAbstractAnnotationInfo> annotationDataList = null;

                // The point overload picks e-seal-only or full hit data with the same flag as the
                // rectangle overload.
                Action getAnnotationAction = () =>
                {
                    // ModelのGetHitAnnotationData関数の実行
                    if (false == i_canHitAnnotation)
                    {
                        // 注釈情報を電子印だけに置き換え
                        annotationDataList = this.m_pdfAnnotationIF.GetHitSignatureData(
                            i_pageNumber,
                            i_position);
                    }
                    else
                    {
                        // With hits allowed, the model returns every annotation at the point, not
                        // only e-seals.
                        annotationDataList = this.m_pdfAnnotationIF.GetHitAnnotationData(
                            i_pageNumber,
                            i_position);
                    }
                };
                // Unlike the other GetAnnotation overloads, this point hit passes
                // DtGroupDrawingMode.None to the converter below.
                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, getAnnotationAction);

                // 描画情報に変換
                CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(annotationDataList, null, DtGroupDrawingMode.None, drawingInfoList);

                // 編集可否設定の変更
                modifyAnnotationEditingProperty(drawingInfoList, i_isEditableDocument);
            }
            catch (System.Threading.SynchronizationLockException exc)
            {
                // ここでThreadで当たり判定取得したが、編集中のCreateで例外発生
                // 編集中のCreateの例外はCreateの方で管理するため何もしない
                CDtDefines.LOGGER.LogErrorException(exc);
            }
            finally
            {
                // This extra information log runs on every exit, including after the caught
                // exception. It formats the list with the current culture.
                CDtDefines.LOGGER.LogInformation(
                    "[" + "CDtPDFModelFacade.GetAnnotation" + "]Get Annotation Infomation :{0}", 
                    CIwToStringFormatter.Format(CultureInfo.CurrentCulture, "drawingInfoList", drawingInfoList));
                
                // The end log follows the information log, so the list is recorded twice per call.
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetAnnotation", "Return = {0}", drawingInfoList);
            }

            return drawingInfoList;
        }

        /// <summary>
        /// Get annotation drawing data from paged id and annotationID.
        /// </summary>
        /// <param name="i_pageNumber">The page number.</param>
        /// <param name="i_annotationIDs">The annotation ids list</param>
        /// <param name="i_isEditableDocument">if set to <c>true</c> [i_is editable document].</param>
        /// <returns>drawing information list</returns>
        internal IList<CDtAbstractAnnotationDrawingInfo> GetAnnotation(int i_pageNumber, IList<uint> i_annotationIDs, bool i_isEditableDocument)
        {
            IList<CDtAbstractAnnotationDrawingInfo> drawingInfoList = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageNumber , i_annotationIDs , i_isEditableDocument);

                // Created before RunNew and filled in place by the converter after it.
                drawingInfoList = new List<CDtAbstractAnnotationDrawingInfo>();

                // 注釈描画情報クラスリスト
                IList<CDtAbstractAnnotationInfo> annotationDataList = null;

                Action getAnnotationAction = () =>
                {
                    // ModelのGetPageAnnotationData関数の実行
                    annotationDataList = this.m_pdfAnnotationIF.GetPageAnnotationData(
                        i_pageNumber,
                        i_annotationIDs,
                        CDtDefines.DATA_EXCLUSION_NONE);
                };
                // The converter gets Group mode and no ID filter, the same as the page-wide
                // overload.
                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, getAnnotationAction);

                // 描画情報に変換
                CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(annotationDataList, null, DtGroupDrawingMode.Group, drawingInfoList);

                // 編集可否設定の変更
                modifyAnnotationEditingProperty(drawingInfoList, i_isEditableDocument);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetAnnotation", "Return = {0}", drawingInfoList);
            }

            return drawingInfoList;
        }

        /// <summary>
        /// Get signature drawing data from paged id and annotationID.
        /// </summary>
        /// <param name="i_pageNumber">The page number.</param>
        /// <param name="i_signatureIDs">The signature list</param>
        /// <param name="i_isEditableDocument">if set to <c>true</c> [i_is editable document].</param>
        /// <returns>drawing information list</returns>
        internal IList<CDtAbstractAnnotationDrawingInfo> GetSignature(int i_pageNumber, IList<int> i_signatureIDs, bool i_isEditableDocument)
        {
            IList<CDtAbstractAnnotationDrawingInfo> drawingInfoList = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetSignature", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageNumber , i_signatureIDs , i_isEditableDocument);

                // Created before RunNew and filled in place by the converter after it.
                drawingInfoList = new List<CDtAbstractAnnotationDrawingInfo>();

                // 注釈描画情報クラスリスト
                IList<CDtAbstractAnnotationInfo> annotationDataList = null;

                // Signature IDs are int, unlike annotation IDs, so the int-list overload of
                // GetPageAnnotationData is used, which takes no exclusion argument.
                Action getAnnotationAction = () =>
                {
                    // ModelのGetPageAnnotationData関数の実行
                    annotationDataList = this.m_pdfAnnotationIF.GetPageAnnotationData(i_pageNumber, i_signatureIDs);
                };
                // After RunNew, the same Group-mode conversion and restriction pass as
                // GetAnnotation are applied.
                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, getAnnotationAction);

                // 描画情報に変換
                CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(annotationDataList, null, DtGroupDrawingMode.Group, drawingInfoList);

                // 編集可否設定の変更
                modifyAnnotationEditingProperty(drawingInfoList, i_isEditableDocument);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetSignature", "Return = {0}", drawingInfoList);
            }

            return drawingInfoList;
        }

        /// <summary>
        /// Get annotation drawing data from paged id and grouped annotation IDs.
        /// </summary>
        /// <param name="i_pageNumber">The page number.</param>
        /// <param name="i_annotationIDs">The grouped annotation ids list</param>
        /// <param name="i_isEditableDocument">if set to <c>true</c> [i_is editable document].</param>
        /// <returns>drawing information list</returns>
        internal IList<CDtAbstractAnnotationDrawingInfo> GetAnnotationOnWholeGroup(int i_pageNumber, IList<uint> i_annotationIDs, bool i_isEditableDocument)
        {
            IList<CDtAbstractAnnotationDrawingInfo> drawingInfoList = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetAnnotationOnWholeGroup", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageNumber , i_annotationIDs , i_isEditableDocument);

                // Holds the model's whole-group data until conversion.
                IList<CDtAbstractAnnotationInfo> annotationInfo = null;

                // ModelのGetAnnotationOnWholeGroup関数の実行
                Action getAnnotationAction = () =>
                {
                    // Takes the annotation interface from the model again rather than using the
                    // cached m_pdfAnnotationIF field.
                    CDtPdfAnnotationIF pdfAnnotationIF = this.m_pdfModel.GetPdfAnnotationIF();
                    // Expands the given IDs to their whole groups in the model, filtered with
                    // DATA_EXCLUSION_NONE.
                    annotationInfo = pdfAnnotationIF.GetAnnotationOnWholeGroup(
                        i_pageNumber,
                        i_annotationIDs,
                        CDtDefines.DATA_EXCLUSION_NONE);
                };
                // drawingInfoList is created only after RunNew returns. If RunNew throws, the
                // finally logs null.
                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, getAnnotationAction);

                // The original IDs go to the converter with GroupInnerSelect mode, so the selected
                // members can be told apart from the rest of each group.
                drawingInfoList = new List<CDtAbstractAnnotationDrawingInfo>();

                // 描画情報に変換
                CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(annotationInfo, i_annotationIDs, DtGroupDrawingMode.GroupInnerSelect, drawingInfoList);

                // 編集可否設定の変更
                modifyAnnotationEditingProperty(drawingInfoList, i_isEditableDocument);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetAnnotationOnWholeGroup", "Return = {0}", drawingInfoList);
            }

            return drawingInfoList;
        }

        /// <summary>
        /// Get Annotation Drawing Info From group indexList
        /// </summary>
        /// <param name="i_pageNumber">The page number.</param>
        /// <param name="i_annotationIndexes">The grouped annotation ids list</param>
        /// <param name="i_groupDrawingMode">Drawing Mode For GroupInfo</param>
        /// <param name="i_isEditableDocument">if set to <c>true</c> [i_is editable document].</param>
        /// <returns>drawing information list</returns>
        internal IList<CDtAbstractAnnotationDrawingInfo> GetAnnotationOnWholeGroupByIndexList(int i_pageNumber, IList<uint> i_annotationIndexes, DtGroupDrawingMode i_groupDrawingMode, bool i_isEditableDocument)
        {
            IList<CDtAbstractAnnotationDrawingInfo> drawingInfoList = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetAnnotationOnWholeGroupByIndexList", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_pageNumber, i_annotationIndexes, i_groupDrawingMode , i_isEditableDocument);

                // Null until the action assigns it. A null model result skips conversion entirely.
                IList<CDtAbstractAnnotationInfo> annotationInfoList = null;

                // ModelのGetAnnotationOnWholeGroupByIndexList関数の実行
                Action getAnnotationAction = () =>
                {
                    // Takes the annotation interface from the model again instead of using the
                    // cached field.
                    CDtPdfAnnotationIF pdfAnnotationIF = this.m_pdfModel.GetPdfAnnotationIF();
                    // Expands the z-indexes to whole groups, filtered with DATA_EXCLUSION_NONE;
                    // each returned item carries its ZIndex and AnnotationID.
                    annotationInfoList = pdfAnnotationIF.GetAnnotationOnWholeGroupByIndexList(
                        i_pageNumber,
                        i_annotationIndexes,
                        CDtDefines.DATA_EXCLUSION_NONE);
                };
                // After RunNew, the index-to-ID mapping and conversion run on the calling thread.
                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, getAnnotationAction);

                // IndexからIDを抽出し、その配下のグループを含めて描画する。
                if (null != annotationInfoList)
                {
                    // Collects the IDs whose ZIndex is in i_annotationIndexes. Example: indexes
                    // {2,5} and items with ZIndex 1,2,3,5 and IDs 10,11,12,13 give IDs {11,13}.
                    // The other items stay in annotationInfoList as group context for the
                    // converter.
                    IList<uint> annotationIDsList = new List<uint>();
                    foreach (CDtAbstractAnnotationInfo annotationInfo in annotationInfoList)
                    {
                        // The loop runs over the model's items, not the index list, so a
                        // duplicated index adds no duplicate ID. Two items sharing a ZIndex would
                        // both be added.
                        if (i_annotationIndexes.Contains(annotationInfo.ZIndex))
                        {
                            annotationIDsList.Add(annotationInfo.AnnotationID);
                        }
                    }

                    // Created only inside the non-null branch. When the model returns null, this
                    // overload returns null rather than an empty list.
                    drawingInfoList = new List<CDtAbstractAnnotationDrawingInfo>();
                    // 描画情報に変換
                    CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(annotationInfoList, annotationIDsList, i_groupDrawingMode, drawingInfoList);

                    // 編集可否設定の変更
                    modifyAnnotationEditingProperty(drawingInfoList, i_isEditableDocument);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetAnnotationOnWholeGroupByIndexList", "Return = {0}", drawingInfoList);
            }

            return drawingInfoList;
        }

        /// <summary>
        /// Get the all annotation data in page.
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_dataExclusion">The data exclusion.</param>
        /// <returns>The annotation information</returns>
        internal IList<CDtAbstractAnnotationInfo> GetPageAnnotationData(int i_targetPageNumber, DtDataExclusion i_dataExclusion)
        {
            IList<CDtAbstractAnnotationInfo> pageAnnotationList = null;

            // ModelのGetPageAnnotationData関数の実行
            Action executeAnnotationGetAction = () =>
            {
                // Straight pass-through of page number and exclusion to the model's page-wide
                // query, with no conversion to drawing info.
                pageAnnotationList = this.m_pdfAnnotationIF.GetPageAnnotationData(i_targetPageNumber, i_dataExclusion);
            };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationGetAction);

            return pageAnnotationList;
        }

        /// <summary>
        /// Get the select annotation data in page.
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_signatureIDs">The signature ids list</param>
        /// <returns>The signature information</returns>
        internal IList<CDtAbstractAnnotationInfo> GetPageAnnotationData(int i_targetPageNumber, IList<int> i_signatureIDs)
        {
            IList<CDtAbstractAnnotationInfo> pageAnnotationList = null;

            // ModelのGetPageAnnotationData関数の実行
            Action executeAnnotationGetAction = () =>
            {
                // The int signature ID list selects the overload without an exclusion argument, as
                // in GetSignature.
                pageAnnotationList = this.m_pdfAnnotationIF.GetPageAnnotationData(i_targetPageNumber, i_signatureIDs);
            };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationGetAction);

            return pageAnnotationList;
        }

        /// <summary>
        /// Get the select annotation in page.
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_annotationIDs">The annotation ids list</param>
        /// <param name="i_dataExclusion">The data exclusion.</param>
        /// <returns>The annotation information</returns>
        internal IList<CDtAbstractAnnotationInfo> GetPageAnnotationData(int i_targetPageNumber, IList<uint> i_annotationIDs, DtDataExclusion i_dataExclusion)
        {
            IList<CDtAbstractAnnotationInfo> pageAnnotationList = null;

            // ModelのGetPageAnnotationData関数の実行
            Action executeAnnotationGetAction = () =>
            {
                // Pass-through for an ID subset, with the caller's exclusion setting.
                pageAnnotationList = this.m_pdfAnnotationIF.GetPageAnnotationData(i_targetPageNumber, i_annotationIDs, i_dataExclusion);
            };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationGetAction);

            return pageAnnotationList;
        }

        /// <summary>
        /// Get signatures in page.
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_isVerify">Is execute verification.</param>
        /// <param name="i_isMakeLogo">Is make logo image file.</param>
        /// <returns>The annotation information</returns>
        internal IList<CDtSignatureData> GetPageSignatureData(int i_targetPageNumber, bool i_isVerify, bool i_isMakeLogo)
        {
            IList<CDtSignatureData> existsData = null;

            // ModelのGetPageSignatureData関数の実行
            Action executeAnnotationGetAction = () =>
            {
                // The verify and logo flags go to the model, which decides whether verification
                // runs or logo image files are produced.
                existsData = this.m_pdfAnnotationIF.GetPageSignatureData(i_targetPageNumber,i_isVerify, i_isMakeLogo);
            };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationGetAction);

            return existsData;
        }
        
        /// <summary>
        /// Determines whether [is valid signature list] [the specified i_page index].
        /// </summary>
        /// <param name="i_pageIndex">Index of the page.</param>
        /// <param name="i_signatureIDList">The signature identifier list.</param>
        /// <returns>
        ///   <c>true</c> if [is valid signature list] [the specified i_page index]; otherwise, <c>false</c>.
        /// </returns>
        internal bool IsValidSignatureList(int i_pageIndex, IList<int> i_signatureIDList)
        {
            // Starts true, so true is the answer if the action never assigns.
            bool isValid = true;

            Action actionIsValidList = () =>
                {
                    // The page index and signature ID list are forwarded as they are; the model
                    // returns its validity verdict.
                    isValid = this.m_pdfAnnotationIF.IsValidSignatureList(i_pageIndex, i_signatureIDList);
                };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, actionIsValidList);

            return isValid;
        }

        /// <summary>
        /// Get signatures in page.
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_signatureIDList">The signature ids list.</param>
        /// <param name="i_isVerify">Is verify the signature.</param>
        /// <param name="i_isMakeLogo">Is make logo image file.</param>
        /// <returns>The signature information</returns>
        internal IList<CDtSignatureData> GetPageSignatureData(int i_targetPageNumber, IList<int> i_signatureIDList, bool i_isVerify, bool i_isMakeLogo)
        {
            IList<CDtSignatureData> existsData = null;

            // ModelのGetPageSignatureData関数の実行
            Action executeAnnotationGetAction = () =>
            {
                // Same flags as the page-wide overload, but limited to the given signature IDs.
                existsData = this.m_pdfAnnotationIF.GetPageSignatureData(i_targetPageNumber, i_signatureIDList, i_isVerify, i_isMakeLogo);
            };
            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeAnnotationGetAction);

            return existsData;
        }

        /// <summary>
        /// Get annotation logo image file path
        /// </summary>
        /// <param name="i_targetPageNumber">The target page number.</param>
        /// <param name="i_annotationID">The annotation id.</param>
        /// <returns>Logo image file path</returns>
        internal string GetAnnotationLogoImage(int i_targetPageNumber, uint i_annotationID)
        {
            // An empty string is returned whenever no logo path is found.
            string filePath = string.Empty;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetAnnotationLogoImage", "Argument1 = {0} : Argument2 = {1}", i_targetPageNumber, i_annotationID);

                IList<CDtAbstractAnnotationInfo> annotationList = null;

                // ModelのGetPageAnnotationData関数の実行
                Action executeGetAction = () =>
                {
                    // Wraps the single ID in a one-element list to reuse the ID-list query with
                    // DATA_EXCLUSION_NONE.
                    annotationList = this.m_pdfAnnotationIF.GetPageAnnotationData(
                    i_targetPageNumber, new List<uint>() { i_annotationID }, CDtDefines.DATA_EXCLUSION_NONE);
                };
                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeGetAction);

                // Only the first returned item is examined. A null or empty result leaves filePath
                // empty.
                if (null != annotationList && 0 < annotationList.Count)
                {
                    // Get Logo Image
                    switch (annotationList[0].AppAnnotationType)
                    {
                        // All three stamp types are read as CDtStampAnnotationInfo for the logo
                        // path.
                        case AnnotationTypes.Stamp:
                        case AnnotationTypes.ImageStamp:
                        case AnnotationTypes.DateStamp:
                            // The `as` cast gives null if the object is not a
                            // CDtStampAnnotationInfo, and then the path stays empty.
                            CDtStampAnnotationInfo stampInfo = annotationList[0] as CDtStampAnnotationInfo;
                            if (null != stampInfo)
                            {
                                filePath = stampInfo.LogoFilePath;
                            }

                            break;
                        // E-seals carry their logo path on CDtSignatureAnnotationInfo instead.
                        case AnnotationTypes.ESeal:
                            // Checked the same way: a failed cast leaves the empty path.
                            CDtSignatureAnnotationInfo signatureInfo = annotationList[0] as CDtSignatureAnnotationInfo;
                            if (null != signatureInfo)
                            {
                                filePath = signatureInfo.LogoFilePath;
                            }

                            // Annotation types with no case here fall out of the switch, so the
                            // empty path is returned.
                            break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetAnnotationLogoImage", "Return = {0}", filePath);
            }

            return filePath;
        }

        /// <summary>
        /// Get copyed state
        /// </summary>
        /// <returns>Copyed state</returns>
        internal DtPdfCopiedDataState GetPdfCopyDataState()
        {
            // None is returned if the action never assigns.
            DtPdfCopiedDataState copiedState = DtPdfCopiedDataState.None;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetPdfCopyDataState");

                // ModelのGetPdfCopyDataState関数の実行
                Action executeGetAction = () =>
                {
                    // The copy state comes from the model's common interface, not the annotation
                    // interface.
                    copiedState = this.m_pdfModel.GetPdfCommonIF().GetPdfCopyDataState();
                };

                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeGetAction);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetPdfCopyDataState", "Return = {0}", copiedState);
            }

            return copiedState;
        }

        /// <summary>
        /// Get the TextInformation by Xml Serialize.
        /// </summary>
        /// <param name="i_pageIndex">The page index.</param>
        /// <param name="i_textInfo">ManuscriptText Mode Show</param>
        /// <returns>Text Information String</returns>
        internal string GetManuscriptText(int i_pageIndex, IList<CDtManuscriptTextInfo> i_textInfo)
        {
            string result = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetAnnotationText", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_textInfo);
                Action executeGetAction = () =>
                {
                    CDtPdfManuscriptTextIF pdfManuscriptTextIF = this.m_pdfModel.GetPdfManuscriptTextIF();
                    // Returns the manuscript text for the page index and text infos as a
                    // serialized string from the model.
                    result = pdfManuscriptTextIF.GetSerializedContentsText(i_pageIndex, i_textInfo);
                };
                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeGetAction);
            }
            catch (Exception exc)
            {
                // Any exception is logged here and rethrown with its stack kept. The finally still
                // logs the end with result, which is empty in that case.
                CDtDefines.LOGGER.LogErrorException(exc);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetAnnotationText", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Get Default FontName
        /// </summary>
        /// <param name="i_isHorizontal">The flag of squeeze or arch text.</param>
        /// <returns>Default FontName</returns>
        internal string GetDefaultFontName(bool i_isHorizontal)
        {
            string result = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetDefaultFontName", "Argument1 = {0}", i_isHorizontal);
                Action executeGetAction = () =>
                {
                    CDtPdfBasicIF pdfBasicIF = this.m_pdfModel.GetPdfBasicIF();
                    // The orientation flag selects which default font name the basic interface
                    // returns.
                    result = pdfBasicIF.GetDefaultFontName(i_isHorizontal);
                };
                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeGetAction);
            }
            catch (Exception exc)
            {
                // Logs and rethrows; the finally still writes the end log with the empty result.
                CDtDefines.LOGGER.LogErrorException(exc);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetDefaultFontName", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Gets the vertical text stamp image.
        /// </summary>
        /// <param name="i_args">The argument for vertical text stamp.</param>
        /// <returns>Preview image</returns>
        internal BitmapImage GetVerticalTextStampImage(CDtVerticalTextStampAnnotationDrawArgs i_args)
        {
            BitmapImage previewImage = null;

            Action executeGetAction = () =>
                {
                    // The image is drawn by a static drawer utility, not the model, but it still
                    // runs as a task on the model scheduler.
                    previewImage = CDtAnnotationDrawerUtility.GetVerticalTextStampImage(i_args);
                };

            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeGetAction);

            return previewImage;
        }

        /// <summary>
        /// Reflect cloud bezier points
        /// </summary>
        /// <param name="i_annotationViewModelList">The annotation view model list.</param>
        /// <param name="i_targetPageNumber">The target page number.</param>
        internal void ReflectCloudBezierPoints(IList<CDtAbstractAnnotationViewModel> i_annotationViewModelList, int i_targetPageNumber)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".SetManuscriptTextMode", "Argument1 = {0} : Argument2 = {1}", i_annotationViewModelList, i_targetPageNumber);

                Action executeSetPointsAction = () =>
                {
                    // The whole loop runs inside one action, so every cloud lookup for the list
                    // happens in a single scheduled unit.
                    foreach (CDtAbstractAnnotationViewModel annotationViewModel in i_annotationViewModelList)
                    {
                        // Only Cloud and LargeCloud line types are sent to the model. Other view
                        // models are left untouched.
                        if (LineTypes.Cloud == annotationViewModel.LineType ||
                            LineTypes.LargeCloud == annotationViewModel.LineType)
                        {
                            // The model computes the bezier points from the page number and the
                            // view model's ID.
                            IList<Point> bezierPoints = this.m_pdfAnnotationIF.GetCloudBezierPoints(i_targetPageNumber, annotationViewModel.ID);
                        
                            CDtAbstractAnnotationDrawingInfo drawingInfo = annotationViewModel.GetAnnotationDrawingInfo();
                            // If either the drawing info or the points are null, that view model
                            // is skipped and keeps its previous points.
                            if (null != drawingInfo && null != bezierPoints)
                            {
                                // The points are written into the drawing info's shape settings,
                                // changing the object the view model returned.
                                drawingInfo.ShapeSettings.SetCloudBezierPoints(bezierPoints);
                            }
                        }
                    }
                };

                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeSetPointsAction);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".SetManuscriptTextMode");
            }
        }

        /// <summary>
        /// Set default font name
        /// </summary>
        /// <param name="i_isHorizontal">The flag of squeeze or arch text.</param>
        /// <param name="i_defaultFontName">Default FontName</param>
        internal void SetDefaultFontName(bool i_isHorizontal, string i_defaultFontName)
        {
            try
            {
                Action executeSetAction = () =>
                {
                    CDtPdfBasicIF pdfBasicIF = this.m_pdfModel.GetPdfBasicIF();
                    // Unlike the other wrappers, this setter writes no function start or end log.
                    pdfBasicIF.SetDefaultFontName(i_isHorizontal,i_defaultFontName);
                };

                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, executeSetAction);
            }
            catch (Exception exc)
            {
                // Failures are logged and rethrown with their original stack.
                CDtDefines.LOGGER.LogErrorException(exc);
                throw;
            }
        }

        /// <summary>
        /// Undo Action
        /// </summary>
        /// <returns>Undo Result</returns>
        internal CDtPDFModelUndoRedoResult Undo()
        {
            CDtPDFModelUndoRedoResult undoResult = null;
            Action undoAnnotationAction = () =>
            {
                // Returns the model's undo result without selecting which update list applies.
                undoResult = this.m_pdfAnnotationIF.Undo();
            };

            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, undoAnnotationAction);

            return undoResult;
        }

        /// <summary>
        /// Undo Action
        /// </summary>
        /// <param name="i_onWholeGroup">if set to <c>true</c> [i_on whole group].</param>
        /// <param name="o_updateAnnotationInfo">The update annotation information.</param>
        /// <returns>Undo Result</returns>
        internal CDtPDFModelUndoRedoResult Undo(bool i_onWholeGroup, out IList<CDtAbstractAnnotationInfo> o_updateAnnotationInfo)
        {
            CDtPDFModelUndoRedoResult undoResult = null;
            o_updateAnnotationInfo = null;

            try
            {
                // Only the group flag is logged, since it is the only input.
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".Undo", "Argument1 = {0}", i_onWholeGroup);

                IList<CDtAbstractAnnotationInfo> updateAnnotationInfo = null;

                Action undoAnnotationAction = () =>
                {
                    // The update list is chosen inside the same action, right after the undo, from
                    // the result the model just returned.
                    undoResult = this.m_pdfAnnotationIF.Undo();

                    // True picks the whole-group update list, false picks the plain update list.
                    // Both come from the same undo result.
                    if (true == i_onWholeGroup)
                    {
                        updateAnnotationInfo = undoResult.UpdateAnnotationInfoOnWholeGroup;
                    }
                    else
                    {
                        updateAnnotationInfo = undoResult.UpdateAnnotationInfo;
                    }
                };

                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, undoAnnotationAction);

                // Copied out after RunNew, since the lambda cannot capture the out parameter. It
                // stays null if the action throws.
                o_updateAnnotationInfo = updateAnnotationInfo;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".Undo", "Return = {0} : Result1 = {1}", undoResult, o_updateAnnotationInfo);
            }

            return undoResult;
        }

        /// <summary>
        /// Redo Action
        /// </summary>
        /// <returns>Redo Result</returns>
        internal CDtPDFModelUndoRedoResult Redo()
        {
            CDtPDFModelUndoRedoResult redoResult = null;
            // ModelのRedo関数の実行
            Action redoAnnotationAction = () =>
            {
                // Returns the model's redo result as is, with no choice of update list.
                redoResult = this.m_pdfAnnotationIF.Redo();
            };

            CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, redoAnnotationAction);

            return redoResult;
        }

        /// <summary>
        /// Redo Action
        /// </summary>
        /// <param name="i_onWholeGroup">if set to <c>true</c> [i_on whole group].</param>
        /// <param name="o_updateAnnotationInfo">The update annotation information.</param>
        /// <returns>Redo Result</returns>
        internal CDtPDFModelUndoRedoResult Redo(bool i_onWholeGroup, out IList<CDtAbstractAnnotationInfo> o_updateAnnotationInfo)
        {
            CDtPDFModelUndoRedoResult redoResult = null;
            o_updateAnnotationInfo = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".Redo", "Argument1 = {0}", i_onWholeGroup);

                IList<CDtAbstractAnnotationInfo> updateAnnotationInfo = null;

                // ModelのRedo関数の実行
                Action undoAnnotationAction = () =>
                {
                    // As in Undo, the update list is taken from the redo result inside the same
                    // action, right after the redo.
                    redoResult = this.m_pdfAnnotationIF.Redo();
                    if (true == i_onWholeGroup)
                    {
                        // Whole-group list when requested, otherwise the plain list.
                        updateAnnotationInfo = redoResult.UpdateAnnotationInfoOnWholeGroup;
                    }
                    else
                    {
                        updateAnnotationInfo = redoResult.UpdateAnnotationInfo;
                    }
                };
                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, undoAnnotationAction);

                // Copied out after RunNew, because the out parameter cannot be captured by the
                // lambda.
                o_updateAnnotationInfo = updateAnnotationInfo;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".Redo", "Return = {0} : Result1 = {1}", redoResult, o_updateAnnotationInfo);
            }

            return redoResult;
        }

        /// <summary>
        /// 描画情報一覧のEditProperty情報を変更する
        /// </summary>
        /// <param name="io_drawingInfoList">The io_drawing information list.</param>
        /// <param name="i_isEditableDocument">if set to <c>true</c> [i_is editable document].</param>
        private static void modifyAnnotationEditingProperty(IList<CDtAbstractAnnotationDrawingInfo> io_drawingInfoList, bool i_isEditableDocument)
        {
            try
            {
                // Static, so it touches only the list passed in and no facade state. The
                // GetAnnotation overloads call it after conversion.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".modifyAnnotationEditingProperty", "Argument1 = {0} : Argument2 = {1}", io_drawingInfoList, i_isEditableDocument);

                // 注釈データが存在している場合
                if (null != io_drawingInfoList)
                {
                    // PDFで注釈一覧取得で使用する共通の注釈編集可否設定情報
                    DtRestrictOperationFlags editableInfo = DtRestrictOperationFlags.None;

                    // エディットモードでない場合は、全ての操作を不可とする設定を有効化
                    // ビューモードの場合は読み込み時の設定で制御済み
                    if (false == i_isEditableDocument)
                    {
                        // When the document is not editable, the Move, Remove, Resize,
                        // ChangeZindex, Cut and Copy flags are ORed into one mask. When it is
                        // editable the mask stays None.
                        editableInfo |= DtRestrictOperationFlags.Move;
                        editableInfo |= DtRestrictOperationFlags.Remove;
                        editableInfo |= DtRestrictOperationFlags.Resize;
                        editableInfo |= DtRestrictOperationFlags.ChangeZindex;
                        editableInfo |= DtRestrictOperationFlags.Cut;
                        editableInfo |= DtRestrictOperationFlags.Copy;
                    }

                    // 個別に存在するものにも編集可否を付与(エディットモードではない場合、一律編集不可に)
                    for (int index = 0; index < io_drawingInfoList.Count; index++)
                    {
                        // Null entries are skipped. A null list skips the whole loop.
                        if (null != io_drawingInfoList[index])
                        {
                            if (AnnotationTypes.Line == io_drawingInfoList[index].AnnotationType)
                            {
                                // 線の場合、端点の移動可否が含まれているので、足しこむ
                                io_drawingInfoList[index].MergeRestrictFlag(editableInfo);
                            }
                            else
                            {
                                // Non-line entries go through SetRestrictFlag with the mask, while
                                // lines go through MergeRestrictFlag. In an editable document both
                                // receive None.
                                io_drawingInfoList[index].SetRestrictFlag(editableInfo);
                            }

                            // グループに対しても編集可否を足しこむ
                            if (null != io_drawingInfoList[index].GroupInfo)
                            {
                                // Group info is always merged, never set, so restrictions already
                                // on a group are combined with the mask.
                                io_drawingInfoList[index].GroupInfo.MergeRestrictFlag(editableInfo);
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".modifyAnnotationEditingProperty", "Result1 = {0}", io_drawingInfoList);
            }
        }

        /// <summary>
        /// Gets the state of the mouse cursor.
        /// </summary>
        /// <param name="i_pageNumber">The page number.</param>
        /// <param name="i_ptPosition">座標情報.</param>
        /// <param name="i_isTargetToManuscript">The is targeted to manuscript.</param>
        /// <returns>カーソルの情報</returns>
        private DtCursorState getMouseCursorState(int i_pageNumber, Point i_ptPosition, bool i_isTargetToManuscript)
        {
            // Default used only when the result is not set below. Every branch assigns it.
            DtCursorState cursorState = DtCursorState.None;

            // Without manuscript targeting, the method skips the model entirely and returns None.
            if (true == i_isTargetToManuscript)
            {
                CDtManuscriptTextCache manuscriptTextCache = null;
                // ModelのGetSelectManuscritptTextCache関数の実行
                Action findSelectManuscritptTextCacheAction = () =>
                {
                    CDtPdfManuscriptTextIF pdfManuscriptTextIF = this.m_pdfModel.GetPdfManuscriptTextIF();
                 
                    // Fetches the page's selectable manuscript text cache in its own RunNew. When
                    // called from GetOperatableCursorInfo, this nests inside that method's action.
                    manuscriptTextCache = pdfManuscriptTextIF.GetSelectManuscritptTextCache(i_pageNumber);
                };
                CDtModelTaskFactory.RunNew(this.m_modelTaskScheduler, findSelectManuscritptTextCacheAction);

                // The hit test on the cached characters runs on the calling thread, after RunNew.
                CDtCharInfo hitText = CDtAnnotationUIUtility.IsHitCharInfo(i_ptPosition, manuscriptTextCache);
                if (null != hitText)
                {   
                    // 印刷の向きと文字ブロック出力方向から横縦両方の可能性がある
                    bool isHorizon = true;
                    double angle = double.NaN;

                    // 右上の情報を取得し、カーソル状態を決定する
                    CDtQuad quad = hitText.Quad;
                    // Only the top edge of the character's quad, from its left-top to its
                    // right-top corner, sets the text direction.
                    Point startPoint = new Point(quad.LeftTop.X, quad.LeftTop.Y);
                    Point endPoint = new Point(quad.RightTop.X, quad.RightTop.Y);

                    // CDtPDFModelCommon.GetLineAngle turns that edge into an angle, and the range
                    // test below reads it in degrees from 0 to 360.
                    angle = CDtPDFModelCommon.GetLineAngle(startPoint, endPoint);
                    // Rounded to a whole number, so values like 45.4 become 45 and count as
                    // horizontal, while 45.6 becomes 46.
                    angle = Math.Round(angle);
                    if (angle < 0)
                    {
                        // A negative angle gets one 360 added, so -30 becomes 330.
                        angle += 360; 
                    }
                    else if (360 <= angle)
                    {
                        // An angle of 360 or more gets one 360 taken off, so 360 becomes 0.
                        angle -= 360;
                    }

                    // After rounding, angles 0–45, 136–225 and 316–360 count as horizontal. 46–135
                    // and 226–315 count as vertical; for example 90 or 270 gives vertical.
                    if ((0 <= angle && angle <= 45) || (136 <= angle && angle <= 225) || (316 <= angle && angle <= 360))
                    {
                        // マウスカーソルの向きは横方向
                        isHorizon = true;
                    }
                    else
                    {
                        // マウスカーソルの向きは縦方向
                        isHorizon = false;
                    }
        
                    // The vertical cursor is chosen when the character's horizontal flag disagrees
                    // with the edge direction. Example: a horizontal character whose edge measures
                    // 90 gives true and false, so vertical.
                    if ((true == hitText.isHorizonCharcter && false == isHorizon) || (false == hitText.isHorizonCharcter && true == isHorizon))
                    {
                        // Disagreement case: the text flows across the direction its glyph
                        // orientation suggests.
                        cursorState = DtCursorState.ManuscriptTextVertical;
                    }
                    else
                    {
                        // Agreement case: either both horizontal, or a vertical character on a
                        // vertical edge.
                        cursorState = DtCursorState.ManuscriptTextHorizon;
                    }
                }
                else
                {
                    // Targeting is on but no character was hit, so the plain manuscript-text
                    // cursor is used.
                    cursorState = DtCursorState.ManuscriptText;
                }
            }
            else
            {
                // Set to None when manuscript targeting is off.
                cursorState = DtCursorState.None;
            }

            // Returned to GetOperatableCursorInfo, which stores it as the cursor state.
            return cursorState;
        }
    }
}
