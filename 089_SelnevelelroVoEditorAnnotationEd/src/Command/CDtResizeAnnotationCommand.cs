/*
 * Resizes one annotation on a page as an undoable step, in one of two modes. Handle mode starts
 * from a drag handle and the position where the drag ended, optionally with rich text data,
 * callout vertex positions, a text exception handler and the rectangle before the resize. Size
 * mode starts from a target Size. Two handle constructors chain into the ten-argument one, and the
 * size constructor sets the handle fields to values that switch handle mode off. DoAction turns
 * the stored values into new annotation info through CDtAdjustValueUtility, bounded by the page's
 * UI rectangle, and sends it to the facade's ResizeAnnotation. Undo and redo return the updated
 * info plus the annotation IDs reported for the page.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Command
{
    /// <summary>
    /// 注釈リサイズ用のコマンドクラスです。
    /// </summary>
    [CLSCompliant(false)]
    public class CDtResizeAnnotationCommand : CDtAnnotationUndoRedoCommand
    {
        /// <summary>
        /// ログ出力用のクラス名です。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtResizeAnnotationCommand";

        #region Field

        /// <summary>
        /// リサイズ対象のファイル描画情報
        /// </summary>
        private CDtAbstractAnnotationDrawingInfo m_targetDrawingInfo;

        /// <summary>
        /// リサイズ操作ハンドル
        /// </summary>
        private DtResizeHandleType m_resizeHandleType;

        /// <summary>
        /// リサイズ終了時の座標値
        /// </summary>
        private Point m_resizedPosition;

        /// <summary>
        /// リサイズ終了時のサイズ
        /// </summary>
        private Size m_resizedSize;

        /// <summary>
        /// リッチテキストデータ
        /// </summary>
        private CDtRichTextData m_richTextData;

        /// <summary>
        /// リサイズ終了時の吹き出し頂点の座標値リスト
        /// </summary>
        private IList<Point> m_ptCalloutPosition;

        /// <summary>
        /// リチッテキスト例外通知ハンドラ
        /// </summary>
        private Selnevel.elroVo.DocumentModel.PDFModel.TellCreateTextExceptionHandler m_editTextExceptionParentHandler;

        #endregion Field

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtResizeAnnotationCommand()
            : this(string.Empty, null, null, -1, null, DtResizeHandleType.None, new Point(double.NaN, double.NaN), Rect.Empty)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_modeKey"> 機能モードのキー文字列</param>
        /// <param name="i_documentViewModel"> ドキュメントVM</param>
        /// <param name="i_pdfModelFacade">ドキュメントのPDFモデルFacade</param>
        /// <param name="i_pageNumber">操作を行うページ番号</param>
        /// <param name="i_targetDrawingInfo">リサイズ対象のファイル描画情報</param>
        /// <param name="i_resizeHandleType">リサイズ操作ハンドル</param>
        /// <param name="i_resizedPosition">リサイズ終了時の座標値</param>
        public CDtResizeAnnotationCommand(string i_modeKey,
                                          CDtDocumentViewModel i_documentViewModel,
                                          CDtPDFModelFacade i_pdfModelFacade,
                                          int i_pageNumber,
                                          CDtAbstractAnnotationDrawingInfo i_targetDrawingInfo,
                                          DtResizeHandleType i_resizeHandleType,
                                          Point i_resizedPosition,
                                          Rect i_beforeResizeRect)
            : this(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber, i_targetDrawingInfo, i_resizeHandleType, i_resizedPosition, null, null, null)
        {
            // Runs after the chained constructor has finished, so this value replaces the
            // Rect.Empty default. Only this constructor supplies a before-resize rectangle, and
            // its rich text, callout positions and handler stay null.
            this.m_beforeResizeRect = i_beforeResizeRect;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_modeKey">機能モードのキー文字列</param>
        /// <param name="i_documentViewModel">ドキュメントVM</param>
        /// <param name="i_pdfModelFacade">ドキュメントのPDFモデルFacade</param>
        /// <param name="i_pageNumber">操作を行うページ番号</param>
        /// <param name="i_targetDrawingInfo">リサイズ対象のファイル描画情報</param>
        /// <param name="i_resizeHandleType">リサイズ操作ハンドル</param>
        /// <param name="i_resizedPosition">リサイズ終了時の座標値</param>
        /// <param name="i_richTextData">リッチテキストデータクラス</param>
        /// <param name="i_editTextExceptionParentHandler">リチッテキスト例外ハンドラ</param>
        public CDtResizeAnnotationCommand(string i_modeKey,
                                          CDtDocumentViewModel i_documentViewModel,
                                          CDtPDFModelFacade i_pdfModelFacade,
                                          int i_pageNumber,
                                          CDtAbstractAnnotationDrawingInfo i_targetDrawingInfo,
                                          DtResizeHandleType i_resizeHandleType,
                                          Point i_resizedPosition,
                                          CDtRichTextData i_richTextData,
                                          Selnevel.elroVo.DocumentModel.PDFModel.TellCreateTextExceptionHandler i_editTextExceptionParentHandler)
            : this(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber, i_targetDrawingInfo, i_resizeHandleType, i_resizedPosition, i_richTextData, null, i_editTextExceptionParentHandler)
        {
        }

        /// <summary>
        /// Stays Rect.Empty for every constructor except the eight-argument one, and is passed to
        /// the handle-mode adjuster as stored.
        /// </summary>
        private Rect m_beforeResizeRect = Rect.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_modeKey">機能モードのキー文字列</param>
        /// <param name="i_documentViewModel">ドキュメントVM</param>
        /// <param name="i_pdfModelFacade">ドキュメントのPDFモデルFacade</param>
        /// <param name="i_pageNumber">操作を行うページ番号</param>
        /// <param name="i_targetDrawingInfo">リサイズ対象のファイル描画情報</param>
        /// <param name="i_resizeHandleType">リサイズ操作ハンドル</param>
        /// <param name="i_resizedPosition">リサイズ終了時の座標値</param>
        /// <param name="i_richTextData">リッチテキストデータクラス</param>
        /// <param name="i_editTextExceptionParentHandler">リチッテキスト例外ハンドラ</param>
        public CDtResizeAnnotationCommand(string i_modeKey,
                                          CDtDocumentViewModel i_documentViewModel,
                                          CDtPDFModelFacade i_pdfModelFacade,
                                          int i_pageNumber,
                                          CDtAbstractAnnotationDrawingInfo i_targetDrawingInfo,
                                          DtResizeHandleType i_resizeHandleType,
                                          Point i_resizedPosition,
                                          CDtRichTextData i_richTextData,
                                          IList<Point> i_ptCalloutPosition,
                                          Selnevel.elroVo.DocumentModel.PDFModel.TellCreateTextExceptionHandler i_editTextExceptionParentHandler)
            : base(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber)
        {
            // Only the drawing info is required here. Rich text, callout positions and the
            // exception handler may be null, and the handle type and position are checked later in
            // DoAction.
            if (i_targetDrawingInfo == null)
            {
                CDtDefines.LOGGER.LogError("i_targetDrawingInfoにnullは渡せません", i_targetDrawingInfo);
                throw new ArgumentNullException("i_targetDrawingInfo");
            }

            this.m_targetDrawingInfo = i_targetDrawingInfo;
            this.m_resizeHandleType = i_resizeHandleType;
            this.m_resizedPosition = i_resizedPosition;
            // Leaves size mode off. DoAction uses handle mode when the handle is not None and the
            // position has no NaN coordinate; otherwise it makes no change.
            this.m_resizedSize = Size.Empty;
            this.m_richTextData = i_richTextData;
            // The callout list is copied when supplied, so the caller's list can change without
            // affecting the command. A null argument leaves the field null.
            if (i_ptCalloutPosition != null)
            {
                this.m_ptCalloutPosition = new List<Point>(i_ptCalloutPosition);
            }
            this.m_editTextExceptionParentHandler = i_editTextExceptionParentHandler;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_modeKey">機能モードのキー文字列</param>
        /// <param name="i_documentViewModel">ドキュメントVM</param>
        /// <param name="i_pdfModelFacade">ドキュメントのPDFモデルFacade</param>
        /// <param name="i_pageNumber">操作を行うページ番号</param>
        /// <param name="i_targetDrawingInfo">リサイズ対象のファイル描画情報</param>
        /// <param name="i_size">拡大・縮小で変更する</param>
        public CDtResizeAnnotationCommand(string i_modeKey,
                                          CDtDocumentViewModel i_documentViewModel,
                                          CDtPDFModelFacade i_pdfModelFacade,
                                          int i_pageNumber,
                                          CDtAbstractAnnotationDrawingInfo i_targetDrawingInfo,
                                          Size i_size)
            : base(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber)
        {
            if (i_targetDrawingInfo == null)
            {
                CDtDefines.LOGGER.LogError("i_targetDrawingInfoにnullは渡せません", i_targetDrawingInfo);
                throw new ArgumentNullException("i_targetDrawingInfo");
            }

            this.m_targetDrawingInfo = i_targetDrawingInfo;
            // A handle of None and a NaN position switch handle mode off, so DoAction goes
            // straight to the size test.
            this.m_resizeHandleType = DtResizeHandleType.None;
            this.m_resizedPosition = new Point(double.NaN, double.NaN);
            // A Size is empty only when it is Size.Empty. A 0 by 0 size is not empty and reaches
            // the image stamp adjuster.
            this.m_resizedSize = i_size;
            this.m_richTextData = null;
            this.m_ptCalloutPosition = null;
            this.m_editTextExceptionParentHandler = null;
        }

        /// <summary>
        /// 注釈のリサイズを行なう
        /// </summary>
        /// <param name="i_parameter">不要なのでnullを渡す。</param>
        /// <returns>Execute結果</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            CDtAnnotationUndoRedoCommandResult returnValue = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtResizeAnnotationCommand.DoAction", "Argument1 = {0}", i_parameter);

                CDtAbstractAnnotationInfo resizedAnnotationInfo = null;

                // Fetched once and passed to whichever adjuster runs.
                Rect settingPageRectangle = this.PdfModelFacade.GetUIPageRect(this.TargetPageNumber);

                // Handle mode needs both a real handle and a full position. For example, handle
                // None with position (40, 60) skips this branch, and so does a set handle with X =
                // NaN. Each case then falls through to the size test.
                if ((this.m_resizeHandleType != DtResizeHandleType.None)
                        && !(Double.IsNaN(this.m_resizedPosition.X) || Double.IsNaN(this.m_resizedPosition.Y)))
                {
                    resizedAnnotationInfo = CDtAdjustValueUtility.AdjustResizeDrawingInfo(this.TargetPageNumber, settingPageRectangle, this.m_targetDrawingInfo, this.m_beforeResizeRect,
                                                        this.m_resizeHandleType, this.m_resizedPosition, this.m_richTextData, this.m_ptCalloutPosition);
                }
                else if (!this.m_resizedSize.IsEmpty)
                {
                    // Size mode is only reached when handle mode is off. The image stamp adjuster
                    // receives the stored size and the page rectangle.
                    resizedAnnotationInfo = CDtAdjustValueUtility.AdjustResizeImageStampDrawingInfo(this.TargetPageNumber, this.m_targetDrawingInfo, this.m_resizedSize, settingPageRectangle);
                }

                // If neither mode applied or the adjuster returned null, the facade is not called
                // and DoAction returns null.
                if (resizedAnnotationInfo != null)
                {
                    // The exception handler is null for the size constructor and for the
                    // eight-argument handle constructor. It is passed to the facade as stored.
                    IList<CDtAbstractAnnotationInfo> updatedAnnotationInfoList =
                        this.PdfModelFacade.ResizeAnnotation(this.TargetPageNumber,
                                                             resizedAnnotationInfo,
                                                             this.m_editTextExceptionParentHandler);

                    returnValue =
                        new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updatedAnnotationInfoList);
                }
            }
            finally
            {
                // These references are dropped after the first DoAction whether it succeeded or
                // threw. Undo and redo do not read them.
                this.m_targetDrawingInfo = null;
                this.m_richTextData = null;
                if (this.m_ptCalloutPosition != null)
                {
                    this.m_ptCalloutPosition.Clear();
                    this.m_ptCalloutPosition = null;
                }
                this.m_editTextExceptionParentHandler = null;
                // Resets to the same Rect.Empty default used by constructors that supply no
                // before-resize rectangle.
                this.m_beforeResizeRect = Rect.Empty;

                CDtDefines.LOGGER.LogFunctionEnd("CDtResizeAnnotationCommand.DoAction", "Return = {0}", returnValue);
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
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtResizeAnnotationCommand.undo", null);

                IList<CDtAbstractAnnotationInfo> updatedAnnotationInfoList = null;

                // Reverses the facade's latest step with the flag true and keeps the annotation
                // IDs the undo result reports for the target page. The updated info comes back
                // through the out parameter.
                IList<UInt32> updateIDList =
                    this.PdfModelFacade.Undo(true, out updatedAnnotationInfoList).GetAnnotationIDList(this.TargetPageNumber);

                returnValue = new CDtAnnotationUndoRedoCommandResult(
                                    this.ModeKey,
                                    this.TargetPageNumber,
                                    updatedAnnotationInfoList,
                                    updateIDList);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtResizeAnnotationCommand.undo", "Return = {0}", returnValue);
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
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtResizeAnnotationCommand.redo", null);

                IList<CDtAbstractAnnotationInfo> updatedAnnotationInfoList = null;

                // Replays the step the same way undo reverses it, returning both the updated info
                // and the page's ID list.
                IList<UInt32> updateIDList =
                    this.PdfModelFacade.Redo(true, out updatedAnnotationInfoList).GetAnnotationIDList(this.TargetPageNumber);

                returnValue = new CDtAnnotationUndoRedoCommandResult(
                                    this.ModeKey,
                                    this.TargetPageNumber,
                                    updatedAnnotationInfoList,
                                    updateIDList);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtResizeAnnotationCommand.redo", "Return = {0}", returnValue);
            }

            return returnValue;
        }
    }
}
