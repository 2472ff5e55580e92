/*
 * Resizes a popup annotation to a given rectangle as an undoable step. The constructor requires
 * the drawing info and a rectangle other than Rect.Empty. DoAction asks CDtAdjustValueUtility to
 * turn the drawing info and rectangle into new annotation info for the page. When that succeeds,
 * it passes the info to the facade's ResizePopupAnnotation and wraps the updated list in a command
 * result. Undo and redo call the facade with the flag false, discard its step result and return
 * only the updated annotation info, with no ID list or group drawing mode.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Command
{
    /// <summary>
    /// ポップアップリサイズ用のコマンドクラスです。
    /// </summary>
    [CLSCompliant(false)]
    public class CDtResizePopupCommand : CDtAnnotationUndoRedoCommand
    {
        /// <summary>
        /// ログ出力用のクラス名です。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtResizePopupCommand.";

        #region Field

        /// <summary>
        /// リサイズ対象のファイル描画情報
        /// </summary>
        private CDtAbstractAnnotationDrawingInfo m_targetDrawingInfo;

        #endregion Field

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtResizePopupCommand()
            : this(string.Empty, null, null, -1, null, Rect.Empty)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_modeKey">機能モードのキー文字列</param>
        /// <param name="i_documentViewModel">ドキュメントVM</param>
        /// <param name="i_pdfModelFacade">ドキュメントのPDFモデルFacade</param>
        /// <param name="i_pageNumber">操作を行うページ番号</param>
        /// <param name="i_targetDrawingInfo">リサイズ対象のファイル描画情報</param>
        /// <param name="i_resizedArea">リサイズ終了時の領域上にある座標値</param>
        public CDtResizePopupCommand(string i_modeKey,
                                     CDtDocumentViewModel i_documentViewModel,
                                     CDtPDFModelFacade i_pdfModelFacade,
                                     int i_pageNumber,
                                     CDtAbstractAnnotationDrawingInfo i_targetDrawingInfo,
                                     Rect i_resizedArea)
            : base(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber)
        {
            // Drawing info is required because DoAction hands it to the adjuster along with the
            // page number and area.
            if (i_targetDrawingInfo == null)
            {
                CDtDefines.LOGGER.LogError("i_targetDrawingInfoにnullは渡せません", i_targetDrawingInfo);
                throw new ArgumentNullException("i_targetDrawingInfo");
            }
            // Only the exact Rect.Empty value is rejected. A rectangle of zero width and height at
            // (0, 0) is not equal to it and is accepted.
            if (i_resizedArea == Rect.Empty)
            {
                CDtDefines.LOGGER.LogError("i_resizedAreaに無効値は渡せません", i_resizedArea);
                throw new ArgumentException("i_resizedAreaに無効値は渡せません", "i_resizedArea");
            }

            this.m_targetDrawingInfo = i_targetDrawingInfo;
            this.m_resizedArea = i_resizedArea;
        }

        /// <summary>
        /// Declared as Rect.Empty and overwritten by the constructor once both checks pass, so a
        /// built command always holds the caller's rectangle.
        /// </summary>
        private Rect m_resizedArea = Rect.Empty;

        /// <summary>
        /// ポップアップ注釈のリサイズを行なう
        /// <param name="i_parameter">不要なのでnullを渡す。</param>
        /// <returns>Execute結果</returns>
        /// </summary>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            CDtAnnotationUndoRedoCommandResult returnValue = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtResizePopupCommand..DoAction", "Argument1 = {0}", i_parameter);

                // The adjuster gets the target page, the original drawing info and the requested
                // area. A null result means nothing is changed.
                CDtAbstractAnnotationInfo resizedAnnotationInfo =
                    CDtAdjustValueUtility.AdjustResizePopupAnnotationInfo(
                        this.TargetPageNumber, this.m_targetDrawingInfo, this.m_resizedArea);

                // When the adjuster returns null, the facade is not called and DoAction returns
                // null.
                if (resizedAnnotationInfo != null)
                {
                    IList<CDtAbstractAnnotationInfo> updatedAnnotationInfoList =
                        this.PdfModelFacade.ResizePopupAnnotation(this.TargetPageNumber, resizedAnnotationInfo);

                    returnValue =
                        new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updatedAnnotationInfoList);
                }
            }
            finally
            {
                // Only the drawing info is released, even when the adjuster or facade throws. The
                // rectangle is kept.
                this.m_targetDrawingInfo = null;

                CDtDefines.LOGGER.LogFunctionEnd("CDtResizePopupCommand..DoAction", "Return = {0}", returnValue);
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
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtResizePopupCommand..undo", null);

                IList<CDtAbstractAnnotationInfo> updatedAnnotationInfoList = null;

                // The undo result object is discarded and only the out list of updated info is
                // used, as in the popup move command.
                this.PdfModelFacade.Undo(false, out updatedAnnotationInfoList);

                returnValue
                    = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updatedAnnotationInfoList);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtResizePopupCommand..undo", "Return = {0}", returnValue);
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
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtResizePopupCommand..redo", null);

                IList<CDtAbstractAnnotationInfo> updatedAnnotationInfoList = null;

                // Mirrors undo with the facade's Redo and the same false flag.
                this.PdfModelFacade.Redo(false, out updatedAnnotationInfoList);

                returnValue
                    = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updatedAnnotationInfoList);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtResizePopupCommand..redo", "Return = {0}", returnValue);
            }

            return returnValue;
        }
    }
}
