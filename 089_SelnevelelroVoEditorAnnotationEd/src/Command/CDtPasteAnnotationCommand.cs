/*
 * Pastes annotations described by clipboard entries onto one page as an undoable step. The
 * constructor keeps four things: the clipboard entries, whether they came from another process,
 * the paste count and the source document path. DoAction reads the group layout and the source
 * page height from the entries. It then either pastes within the same process or copies from the
 * other document and pastes, applying a fixed offset in both cases. Undo builds its result from
 * the facade's per-page ID lists, while redo returns the updated annotation info in group drawing
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Windows;

using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Command
{
    /// <summary>
    /// 注釈反映用のコマンドクラスです。
    /// </summary>
    [CLSCompliant(false)]
    public class CDtPasteAnnotationCommand : CDtAnnotationUndoRedoCommand
    {
        /// <summary>
        /// ログ出力用のクラス名です。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPasteAnnotationCommand";

        /// <summary>
        /// 貼り付け座標のずらし量
        /// </summary>
        private const double COPY_DATA_DISLOCATION = 15;

        #region Field

        /// <summary>
        /// クリップボードから取り出したデータ
        /// </summary>
        private NameValueCollection m_clipData;

        /// <summary>
        /// 別プロセスからコピー＆ペーストしたフラグ
        /// </summary>
        private Boolean m_isFromOtherProcess;

        /// <summary>
        /// 貼り付けた回数
        /// </summary>
        private int m_pasteCount;

        #endregion Field

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtPasteAnnotationCommand()
            : this(string.Empty, null, null, -1, null, false, -1, null)
        {
        }

        /// <summary>
        /// Path of the document the clipboard data came from. It is stored without checks and can
        /// be null or empty.
        /// </summary>
        private string m_sourceDocumentPath = string.Empty;

        public CDtPasteAnnotationCommand(string i_modeKey,
                                         CDtDocumentViewModel i_documentViewModel,
                                         CDtPDFModelFacade i_pdfModelFacade,
                                         int i_pasteTargetPageNumber,
                                         NameValueCollection i_clipData,
                                         Boolean i_isFromOtherProcess,
                                         int i_pasteCount,
                                         string i_sourceDocumentPath)
            : base(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pasteTargetPageNumber)
        {
            if (i_clipData == null)
            {
                CDtDefines.LOGGER.LogError("i_clipDataにnullは渡せません", i_clipData);
                throw new ArgumentNullException("i_clipData");
            }
            // Zero is accepted, so only negative counts are rejected. The count is handed
            // unchanged to whichever facade paste method DoAction picks.
            if (i_pasteCount < 0)
            {
                CDtDefines.LOGGER.LogError("i_pasteCountに負数は渡せません", i_pasteCount);
                throw new ArgumentOutOfRangeException("i_pasteCount");
            }

            this.m_clipData = i_clipData;
            this.m_isFromOtherProcess = i_isFromOtherProcess;
            this.m_pasteCount = i_pasteCount;
            this.m_sourceDocumentPath = i_sourceDocumentPath;
        }

        /// <summary>
        /// 注釈の反映を行なう
        /// <param name="i_parameter">不要なのでnullを渡す。</param>
        /// <returns>Execute結果</returns>
        /// </summary>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            CDtAnnotationUndoRedoCommandResult returnValue = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPasteAnnotationCommand.DoAction", "Argument1 = {0}", i_parameter);

                IList<CDtAbstractAnnotationInfo> updatedAnnotationInfoList = null;

                // The same fixed offset of 15 on both axes is passed on every paste. How it
                // combines with the paste count is left to the facade.
                Point pastePoint = new Point(COPY_DATA_DISLOCATION, COPY_DATA_DISLOCATION);
                // Entry holding the group layout of the copied annotations. If the key is absent,
                // the indexer returns null, and that null is passed on to the group index
                // conversion.
                string content = this.m_clipData["GroupPaste"];

                string strPageHeight = this.m_clipData["PageHeight"];
                // InvariantCulture makes a value such as "842.5" parse the same under any user
                // locale. An absent PageHeight entry gives null, so Double.Parse throws
                // ArgumentNullException. A non-numeric entry throws FormatException. Either
                // exception leaves DoAction after the finally block runs.
                Double sourcePageHeight = Double.Parse(strPageHeight, CultureInfo.InvariantCulture);
                IList<int> groupIndexList = CDtAnnotationUIUtility.ConvertClipDataToGroupIndexList(content);

                // Same-process pastes use the source page height, and the other-process path does
                // not take it. The height is still parsed first, so a bad PageHeight stops both
                // paths.
                if (!this.m_isFromOtherProcess)
                {
                    updatedAnnotationInfoList = this.PdfModelFacade.PasteAnnotation(this.TargetPageNumber, this.m_sourceDocumentPath,
                                                                                    sourcePageHeight, pastePoint, this.m_pasteCount, groupIndexList);
                }
                else
                {
                    updatedAnnotationInfoList = this.PdfModelFacade.CopyFromOtherDocumentAndPaste(this.TargetPageNumber, this.m_sourceDocumentPath,
                                                                                                  pastePoint, this.m_pasteCount, groupIndexList);
                }

                returnValue = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updatedAnnotationInfoList);
            }
            finally
            {
                // The clipboard data is released even when parsing or pasting throws.
                this.m_clipData = null;

                CDtDefines.LOGGER.LogFunctionEnd("CDtPasteAnnotationCommand.DoAction", "Return = {0}", returnValue);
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
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPasteAnnotationCommand.undo", null);

                // Uses the parameterless Undo overload. The result carries the facade's per-page
                // annotation ID lists rather than annotation info.
                CDtPDFModelUndoRedoResult pdfModelUdneRedoResult = this.PdfModelFacade.Undo();

                returnValue = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, pdfModelUdneRedoResult.UpdatePageAnnotationIDsList);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPasteAnnotationCommand.undo", "Return = {0}", returnValue);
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
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPasteAnnotationCommand.redo", null);

                IList<CDtAbstractAnnotationInfo> updatedAnnotationInfoList = null;

                // Replays with the flag false, and the redo result object is dropped.
                this.PdfModelFacade.Redo(false, out updatedAnnotationInfoList);

                // Redo always reports group drawing mode, whether or not the pasted data held
                // groups.
                returnValue = new CDtAnnotationUndoRedoCommandResult(
                                    this.ModeKey,
                                    this.TargetPageNumber,
                                    updatedAnnotationInfoList,
                                    DataConvert.DtGroupDrawingMode.Group);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPasteAnnotationCommand.redo", "Return = {0}", returnValue);
            }

            return returnValue;
        }
    }
}
