/*
 * Removes a set of annotations from one page of the PDF model and builds redraw information for
 * do, undo and redo. The constructor copies the caller's ID list and keeps the group flag.
 * DoAction passes the IDs to the facade's DeleteAnnotation and wraps the annotation infos it
 * returns. Undo and redo call the facade's Undo and Redo and wrap what those report. The copied
 * IDs and the group flag are kept for the command's lifetime, because undo uses them to choose how
 * the restored annotations are reported.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Command
{
    /// <summary>
    /// 注釈削除コマンドクラス
    /// </summary>
    [CLSCompliant(false)]
    public class CDtDeleteAnnotationCommand : CDtAnnotationUndoRedoCommand
    {
        #region private変数定義

        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDeleteAnnotationCommand";

        /// <summary>
        /// 削除対象の注釈ID配列
        /// </summary>
        private IList<uint> m_deleteAnnotationIDs;

        /// <summary>
        /// グループ削除かどうか
        /// </summary>
        private bool m_isGroupDelete;

        #endregion //private変数定義

        #region コンストラクタ
        /// <summary>
        /// デフォルトコンストラクタ。
        /// </summary>
        private CDtDeleteAnnotationCommand() : this(string.Empty, null, null, -1, null, false)
        {
            // 処理なし
        }

        /// <summary>
        /// 削除対象
        /// 削除の場合は対象オブジェクトは(処理前で)選択状態のオブジェクト
        /// </summary>
        /// <param name="i_modeKey">ツールバーのモードキー文字列</param>
        /// <param name="i_documentViewModel">ドキュメントのビューモデル</param>
        /// <param name="i_pdfModelFacade">PDFのファサード</param>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_deleteAnnotationIDs">削除対象のID配列</param>
        /// <param name="i_isGroupDelete">グループ削除かどうか</param>
        public CDtDeleteAnnotationCommand(string i_modeKey, CDtDocumentViewModel i_documentViewModel, CDtPDFModelFacade i_pdfModelFacade, int i_pageNumber, IList<uint> i_deleteAnnotationIDs, bool i_isGroupDelete)
            : base(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber)
        {
            // The null check runs before any field is set, so every command that gets built holds
            // a non-null ID list, though that list may be empty.
            if (i_deleteAnnotationIDs == null)
            {
                CDtDefines.LOGGER.LogError("i_deleteAnnotationIDsにnullは渡せません", i_deleteAnnotationIDs);
                throw new ArgumentNullException("i_deleteAnnotationIDs");
            }
            // 削除対象
            m_deleteAnnotationIDs = new List<uint>(i_deleteAnnotationIDs);
            // グループかどうか
            m_isGroupDelete = i_isGroupDelete;
        }
        #endregion //コンストラクタ

        #region CDtAnnotationUndoRedoCommand実装処理
        /// <summary>
        /// 実行メソッド。
        /// PDFモデルの該当オブジェクトを削除する。
        /// また、削除されたオブジェクトを取得し、該当ページを再描写する為の情報を取得、返却する
        /// </summary>
        /// <param name="i_parameter">UIからの受け渡し値(CommandParameter)</param>
        /// <returns>再描写情報</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            // This stays null if the facade call throws, so the finally block logs a null return
            // while the exception propagates.
            CDtAnnotationUndoRedoCommandResult returnResult = null;
            try
            {
                // DeleteAnnotation is the only call that receives m_deleteAnnotationIDs; undo and
                // redo below call the facade's Undo and Redo without them.
                CDtDefines.LOGGER.LogFunctionStart("CDtDeleteAnnotationCommand.DoAction", "Argument1 = {0}", i_parameter);

                // 注釈削除を実行
                IList<CDtAbstractAnnotationInfo> deleteResult = PdfModelFacade.DeleteAnnotation(TargetPageNumber, m_deleteAnnotationIDs);

                // アンドゥ・リドゥ情報の作成
                returnResult = new CDtAnnotationUndoRedoCommandResult(ModeKey, TargetPageNumber, deleteResult);
            }
            finally
            {
                // Logging sits in finally so the end of the call is recorded whether the deletion
                // succeeds or throws.
                CDtDefines.LOGGER.LogFunctionEnd("CDtDeleteAnnotationCommand.DoAction", "Return = {0}", returnResult);
            }

            return returnResult;
        }

        /// <summary>
        /// アンドゥ処理の実装。
        /// </summary>
        /// <returns>アンドゥ操作を利用するクラスに渡す編集結果</returns>
        protected override CDtUndoRedoEditResult undo()
        {
            CDtAnnotationUndoRedoCommandResult returnResult = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDeleteAnnotationCommand.undo");

                // 注釈削除前の情報を取得
                IList<CDtAbstractAnnotationInfo> deleteAnnotations = null;
                // The restored annotations come back through the out parameter; the facade's own
                // undo result object is not used here.
                PdfModelFacade.Undo(true, out deleteAnnotations);

                // 注釈削除前の注釈IDリストを取得
                if (m_isGroupDelete)
                {
                    // For a group delete, the restored annotations are reported with the Group
                    // drawing mode instead of an ID list.
                    returnResult = new CDtAnnotationUndoRedoCommandResult(ModeKey, TargetPageNumber, deleteAnnotations, DtGroupDrawingMode.Group);
                }
                else
                {
                    // Otherwise the IDs captured at construction, which are the ones that were
                    // deleted, are handed over alongside the restored infos.
                    returnResult = new CDtAnnotationUndoRedoCommandResult(ModeKey, TargetPageNumber, deleteAnnotations, m_deleteAnnotationIDs);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDeleteAnnotationCommand.undo", "Return = {0}", returnResult);
            }

            return returnResult;
        }

        /// <summary>
        /// リドゥ処理の実装。
        /// </summary>
        /// <returns>リドゥ操作を利用するクラスに渡す編集結果</returns>
        protected override CDtUndoRedoEditResult redo()
        {
            // Redo does not call DeleteAnnotation again; it steps the facade forward and builds
            // the result from the page and annotation ID list that the facade reports as updated.
            CDtAnnotationUndoRedoCommandResult returnResult = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDeleteAnnotationCommand.redo");

                // 注釈削除を実行
                CDtPDFModelUndoRedoResult redoResult = PdfModelFacade.Redo();

                // アンドゥ・リドゥ情報の作成
                returnResult = new CDtAnnotationUndoRedoCommandResult(ModeKey, TargetPageNumber, redoResult.UpdatePageAnnotationIDsList);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDeleteAnnotationCommand.redo", "Return = {0}", returnResult);
            }

            return returnResult;
        }
        #endregion //CDtAnnotationUndoRedoCommand実装処理
    }
}
