/*
 * Moves a set of annotations on one page as a single undoable step. The constructor copies the
 * caller's ID list and group list, so later edits to those lists do not reach the command.
 * DoAction merges the loose IDs with every ID held by each group. It passes the merged list and
 * the moved position to the PDF model facade's MoveAnnotation for the target page and wraps the
 * updated annotation info in a command result. Undo and redo ask the facade to reverse or replay
 * its latest step, and they pick the result form by whether any groups took part in the move.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Command
{
    /// <summary>
    /// 注釈移動用のコマンドクラスです。
    /// </summary>
    [CLSCompliant(false)]
    public class CDtMoveAnnotationCommand : CDtAnnotationUndoRedoCommand
    {
        /// <summary>
        /// ログ出力用のクラス名です。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtMoveAnnotationCommand";

        #region Field

        /// <summary>
        /// 移動可能な注釈のIDリスト
        /// </summary>
        private IList<UInt32> m_movableAnnotationIDs;

        /// <summary>
        /// 移動するグループの情報。
        /// </summary>
        private IList<CDtGroupInfo> m_groupInfoList;

        /// <summary>
        /// 移動した座標値
        /// </summary>
        private Point m_movedPosition;

        #endregion Field

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtMoveAnnotationCommand()
            : this(string.Empty, null, null, -1, null, null, new Point(double.NaN, double.NaN))
        {
        }

        /// <summary>
        /// Both lists are required, while the view model, facade and page number go to the base
        /// command unchecked here. Empty lists pass, so a command with no IDs and no groups still
        /// calls the facade with an empty list.
        /// </summary>
        public CDtMoveAnnotationCommand(string i_modeKey,
                                        CDtDocumentViewModel i_documentViewModel,
                                        CDtPDFModelFacade i_pdfModelFacade,
                                        int i_pageNumber,
                                        IList<UInt32> i_movableAnnotationIDs,
                                        IList<CDtGroupInfo> i_groupInfoList,
                                        Point i_movedPosition)
            : base(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber)
        {
            if (i_movableAnnotationIDs == null)
            {
                CDtDefines.LOGGER.LogError("i_movableAnnotationIDsにnullは渡せません", i_movableAnnotationIDs);
                throw new ArgumentNullException("i_movableAnnotationIDs");
            }
            if (i_groupInfoList == null)
            {
                CDtDefines.LOGGER.LogError("i_groupInfoListにnullは渡せません", i_groupInfoList);
                throw new ArgumentNullException("i_groupInfoList");
            }

            // Copies rather than stores the caller's lists. The group list copy is shallow, so the
            // CDtGroupInfo objects themselves are still shared with the caller.
            this.m_movableAnnotationIDs = new List<uint>(i_movableAnnotationIDs);
            this.m_groupInfoList = new List<CDtGroupInfo>(i_groupInfoList);
            this.m_movedPosition = i_movedPosition;
        }

        /// <summary>
        /// 注釈の移動を行なう
        /// <param name="i_parameter">不要なのでnullを渡す。</param>
        /// <returns>Execute結果</returns>
        /// </summary>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            CDtAnnotationUndoRedoCommandResult returnValue = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtMoveAnnotationCommand.DoAction", null);

                // Builds a fresh list so group IDs can be appended without touching the stored
                // field. For loose IDs {3} and groups holding {5, 6} and {7}, the list becomes {3,
                // 5, 6, 7}. An ID that is both loose and in a group is added twice, since nothing
                // removes duplicates.
                IList<uint> moveAnnotationIds = new List<uint>(this.m_movableAnnotationIDs);
                
                if (this.m_groupInfoList != null)
                {
                    foreach (CDtGroupInfo groupData in this.m_groupInfoList)
                    {
                        foreach (var annotationId in groupData.IDList)
                        {
                            moveAnnotationIds.Add(annotationId);
                        }
                    }
                }

                // Every collected ID is moved with the same position value on the target page, and
                // the facade's returned annotation info becomes the payload of the command result.
                IList<CDtAbstractAnnotationInfo> updatedAnnotationInfoList = this.PdfModelFacade.MoveAnnotation(this.TargetPageNumber, moveAnnotationIds, this.m_movedPosition);

                returnValue = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updatedAnnotationInfoList);
            }
            finally
            {
                // Runs whether the move succeeded or threw, so the loose-ID list is emptied and
                // dropped after the first DoAction. Undo and redo never read it, while the group
                // list is kept because they still test it.
                if (this.m_movableAnnotationIDs != null)
                {
                    this.m_movableAnnotationIDs.Clear();
                    this.m_movableAnnotationIDs = null;
                }

                CDtDefines.LOGGER.LogFunctionEnd("CDtMoveAnnotationCommand.DoAction", "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Undoを行なう
        /// </summary>
        /// <returns>Undo結果</returns>
        protected override CDtUndoRedoEditResult undo()
        {
            CDtAnnotationUndoRedoCommandResult returnValue = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtMoveAnnotationCommand.undo", null);

                IList<CDtAbstractAnnotationInfo> updatedAnnotationInfoList = null;

                // The facade reverses its latest step with the flag set to true, as the resize
                // annotation command also does, whereas the popup commands pass false. The updated
                // annotation info arrives through the out parameter.
                CDtPDFModelUndoRedoResult pdfModelUndoRedoResult = this.PdfModelFacade.Undo(true, out updatedAnnotationInfoList);

                // When groups were part of the move, the result is flagged for group drawing and
                // carries no ID list. Otherwise it carries the annotation IDs the undo reported
                // for the target page. An empty group list counts as no groups.
                if ((this.m_groupInfoList != null) && (0 < this.m_groupInfoList.Count))
                {
                    returnValue = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updatedAnnotationInfoList, DtGroupDrawingMode.Group);
                }
                else
                {
                    IList<UInt32> updateIDList = pdfModelUndoRedoResult.GetAnnotationIDList(this.TargetPageNumber);
                    returnValue = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updatedAnnotationInfoList, updateIDList);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtMoveAnnotationCommand.undo", "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Redoを行なう
        /// </summary>
        /// <returns>Redo結果</returns>
        protected override CDtUndoRedoEditResult redo()
        {
            CDtAnnotationUndoRedoCommandResult returnValue = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtMoveAnnotationCommand.redo", null);

                IList<CDtAbstractAnnotationInfo> updatedAnnotationInfoList = null;

                // Mirrors undo: the facade replays the step, and the same group test decides the
                // result form.
                CDtPDFModelUndoRedoResult pdfModelUndoRedoResult = this.PdfModelFacade.Redo(true, out updatedAnnotationInfoList);

                if ((this.m_groupInfoList != null) && (0 < this.m_groupInfoList.Count))
                {
                    returnValue = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updatedAnnotationInfoList, DtGroupDrawingMode.Group);
                }
                else
                {
                    IList<UInt32> updateIDList = pdfModelUndoRedoResult.GetAnnotationIDList(this.TargetPageNumber);
                    returnValue = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updatedAnnotationInfoList, updateIDList);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtMoveAnnotationCommand.redo", "Return = {0}", returnValue);
            }

            return returnValue;
        }
    }
}
