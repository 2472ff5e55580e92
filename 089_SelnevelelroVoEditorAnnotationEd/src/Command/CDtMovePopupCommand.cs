/*
 * Moves one popup annotation on a page as an undoable step. The constructor wraps the single ID in
 * a one-item list so DoAction can pass it, with the moved position, to the same facade
 * MoveAnnotation call used for ordinary annotations. Undo and redo ask the facade to reverse or
 * replay with the flag false. They return only the updated annotation info, with neither an ID
 * list nor a group drawing mode.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Command
{
    /// <summary>
    /// ポップアップ移動用のコマンドクラスです。
    /// </summary>
    [CLSCompliant(false)]
    public class CDtMovePopupCommand : CDtAnnotationUndoRedoCommand
    {
        /// <summary>
        /// ログ出力用のクラス名です。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtMovePopupCommand";

        #region Field

        /// <summary>
        /// 移動可能なポップアップ注釈のIDリスト
        /// </summary>
        private IList<UInt32> m_movableAnnotationIDs;

        /// <summary>
        /// 移動した座標値
        /// </summary>
        private Point m_movedPosition;

        #endregion Field

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtMovePopupCommand()
            : this(string.Empty, null, null, -1, 0, new Point(double.NaN, double.NaN))
        {
        }

        /// <summary>
        /// No null checks are needed because the ID and the position are value types. Any ID,
        /// including 0, is accepted.
        /// </summary>
        [CLSCompliant(false)]
        public CDtMovePopupCommand(string i_modeKey,
                                    CDtDocumentViewModel i_documentViewModel,
                                    CDtPDFModelFacade i_pdfModelFacade,
                                    int i_pageNumber,
                                    UInt32 i_movableAnnotationID,
                                    Point i_movedPosition)
            : base(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber)
        {
            this.m_movableAnnotationIDs = new List<uint>() { i_movableAnnotationID };
            this.m_movedPosition = i_movedPosition;
        }

        /// <summary>
        /// ポップアップ注釈の移動を行なう
        /// <param name="i_parameter">不要なのでnullを渡す。</param>
        /// <returns>Execute結果</returns>
        /// </summary>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            CDtAnnotationUndoRedoCommandResult returnValue = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtMovePopupCommand.DoAction", "Argument1 = {0}", i_parameter);

                // The one-item list built in the constructor is passed straight through, so the
                // facade receives exactly one ID for the target page along with the stored
                // position.
                IList<CDtAbstractAnnotationInfo> updatedAnnotationInfoList =
                    this.PdfModelFacade.MoveAnnotation(this.TargetPageNumber, this.m_movableAnnotationIDs, this.m_movedPosition);

                returnValue = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updatedAnnotationInfoList);
            }
            finally
            {
                // Runs on success and on failure alike, so the ID list is emptied and dropped
                // after the first DoAction. Undo and redo do not use it.
                if (this.m_movableAnnotationIDs != null)
                {
                    this.m_movableAnnotationIDs.Clear();
                    this.m_movableAnnotationIDs = null;
                }

                CDtDefines.LOGGER.LogFunctionEnd("CDtMovePopupCommand.DoAction", "Return = {0}", returnValue);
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
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtMovePopupCommand.undo", null);

                IList<CDtAbstractAnnotationInfo> updatedAnnotationInfoList = null;

                // Unlike the annotation move command, the flag is false and the returned undo
                // result is discarded. Only the out list of updated annotation info reaches the
                // command result.
                this.PdfModelFacade.Undo(false, out updatedAnnotationInfoList);

                returnValue
                    = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updatedAnnotationInfoList);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtMovePopupCommand.undo", "Return = {0}", returnValue);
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
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtMovePopupCommand.redo", null);

                IList<CDtAbstractAnnotationInfo> updatedAnnotationInfoList = null;

                // Same shape as undo: the redo result object is ignored, and the command result
                // holds only the updated annotation info.
                this.PdfModelFacade.Redo(false, out updatedAnnotationInfoList);

                returnValue
                    = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updatedAnnotationInfoList);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtMovePopupCommand.redo", "Return = {0}", returnValue);
            }

            return returnValue;
        }
    }
}
