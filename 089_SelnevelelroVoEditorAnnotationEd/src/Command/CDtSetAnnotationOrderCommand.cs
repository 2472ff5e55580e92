/*
 * Records a change to the stacking (Z) order of annotations on one page as an undoable editor
 * command. The constructor copies the target annotation IDs, the group infos and the order type.
 * DoAction hands these to the PDF model facade and wraps the facade's return value in a result.
 * Undo and redo do not restore any order themselves: they call the facade's Undo or Redo, take the
 * annotation infos it returns, and rebuild the selection. When groups were given, the selection is
 * built from the IDs taken from those groups; otherwise it is built from the copied target IDs,
 * which are also passed into the result.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Command
{
    /// <summary>
    /// アノテーションのZ順を変更するコマンド。
    /// </summary>
    [CLSCompliant(false)]
    public class CDtSetAnnotationOrderCommand : CDtAnnotationUndoRedoCommand
    {
        /// <summary>
        /// ログ用のクラス名を保持します。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtSetAnnotationOrderCommand";

        /// <summary>
        /// Z順変更を行うアノテーションのIDのリストを保持します。
        /// </summary>
        private IList<uint> m_targetAnnotationIDList = null;

        /// <summary>
        /// Z順変更を行うグループ情報を保持します。
        /// </summary>
        private IList<CDtPDFGroupInfo> m_groupInfoList = null;

        /// <summary>
        /// Z順の変更タイプを保持します。
        /// </summary>
        private OrderType m_changeOrderType = OrderType.Front;
        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタです。使用できません。
        /// </summary>
        private CDtSetAnnotationOrderCommand()
                : this(string.Empty, null, null, -1, null, null, OrderType.Front)
        { }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_modeKey">モードキーです。</param>
        /// <param name="i_documentViewModel">ドキュメントViewModelです。</param>
        /// <param name="i_pdfModelFacade">PDFModelFacadeです。</param>
        /// <param name="i_pageNumber">ページ番号です。</param>
        /// <param name="i_annotationIDList">アノテーションのIDリストです。</param>
        /// <param name="i_groupInfoList">グループ情報のリストです。</param>
        /// <param name="i_changeOrderType">Z順変更タイプです。</param>
        public CDtSetAnnotationOrderCommand(string i_modeKey,
            CDtDocumentViewModel i_documentViewModel,
            CDtPDFModelFacade i_pdfModelFacade,
            int i_pageNumber,
            IList<uint> i_annotationIDList,
            IList<CDtPDFGroupInfo> i_groupInfoList,
            OrderType i_changeOrderType)
                : base(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber)
        {
            // Null lists are logged and rejected before any field is assigned. Empty lists are
            // accepted and stored as empty copies.
            if(null == i_annotationIDList)
            {
                CDtDefines.LOGGER.LogError("i_annotationIDListにnullは渡せません", i_annotationIDList);
                throw new ArgumentNullException("i_annotationIDList");
            }

            if (null == i_groupInfoList)
            {
                CDtDefines.LOGGER.LogError("i_groupInfoListにnullは渡せません", i_groupInfoList);
                throw new ArgumentNullException("i_groupInfoList");
            }

            // The lists are copied, so later changes the caller makes to its own lists do not
            // change what DoAction sends to the facade or what undo and redo use to rebuild the
            // selection.
            m_targetAnnotationIDList = new List<uint>(i_annotationIDList);
            m_groupInfoList = new List<CDtPDFGroupInfo>(i_groupInfoList);
            m_changeOrderType = i_changeOrderType;
        }
        #endregion コンストラクタ
        #region メソッド

        /// <summary>
        /// アノテーションのZ順を変更します。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータです。</param>
        /// <returns>(コマンド実行結果を返します。)</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            // The result stays null if the facade throws. In that case the finally block logs a
            // null return and the exception propagates.
            var result = default(CDtAnnotationUndoRedoCommandResult);
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtSetAnnotationOrderCommand.DoAction", "Argument1 = {0}", i_parameter);

                // The command keeps no record of the previous order. Reversal depends entirely on
                // the facade's own undo history, which this call is expected to add to.
                var returnValue = this.PdfModelFacade.SetAnnotationOrder(this.TargetPageNumber, this.m_targetAnnotationIDList, this.m_groupInfoList, this.m_changeOrderType);

                // The facade's return value is passed on unchanged, together with the mode key and
                // page number.
                result = new CDtAnnotationUndoRedoCommandResult(ModeKey, TargetPageNumber, returnValue);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtSetAnnotationOrderCommand.DoAction", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Z順の変更を取り消します。
        /// </summary>
        /// <returns>undoの結果を返す。</returns>
        protected override CDtUndoRedoEditResult undo()
        {
            var result = default(CDtAnnotationUndoRedoCommandResult);
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSetAnnotationOrderCommand.undo");

                var annotationInfoList = default(IList<CDtAbstractAnnotationInfo>);
                // The facade reverts its most recent change and fills annotationInfoList through
                // the out parameter. This reverts this command's reorder only if undo calls reach
                // the facade in the reverse order of the changes.
                this.PdfModelFacade.Undo(true, out annotationInfoList);

                // A non-empty group list selects the group branch. For example, with one group in
                // m_groupInfoList, the selection is computed from the IDs GetAnnotationIDList
                // extracts from that group, not from m_targetAnnotationIDList.
                if (this.m_groupInfoList != null && 0 < this.m_groupInfoList.Count)
                {
                    //アノテーションのIDリストを生成して渡す
                    var groupAnnotationIDList = CDtAnnotationUIUtility.GetAnnotationIDList(this.m_groupInfoList);
                    var groupSelectedAnnotationInfoList = CDtAnnotationUIUtility.GetSelectedAnnotationInfoOnWholeGroupList(annotationInfoList, groupAnnotationIDList, this.TargetPageNumber);

                    // The four-argument result carries no target ID list, unlike the result built
                    // in the non-group branch.
                    result = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, annotationInfoList, groupSelectedAnnotationInfoList);
                }
                else
                {
                    // With no groups, the selection is looked up from the annotation infos
                    // returned by the facade, using the target IDs the command was built with.
                    var groupSelectedAnnotationInfoList = CDtAnnotationUIUtility.GetSelectedAnnotationInfoOnWholeGroupList(annotationInfoList, this.m_targetAnnotationIDList, this.TargetPageNumber);

                    // The target IDs are passed as a fifth argument here, so the result also
                    // carries the originally targeted annotations.
                    result = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, annotationInfoList, groupSelectedAnnotationInfoList, this.m_targetAnnotationIDList);
                }
            }
            finally
            {
                // The end is logged even when the facade throws, in which case result is still
                // null.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSetAnnotationOrderCommand.undo", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 変更を再度実行します。
        /// </summary>
        /// <returns>redoの結果を返す。</returns>
        protected override CDtUndoRedoEditResult redo()
        {
            var result = default(CDtAnnotationUndoRedoCommandResult);
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSetAnnotationOrderCommand.redo");

                var annotationInfoList = default(IList<CDtAbstractAnnotationInfo>);
                // This mirrors undo: the facade re-applies its next change and returns the
                // resulting annotation infos through the out parameter.
                this.PdfModelFacade.Redo(true, out annotationInfoList);

                // The same branching as undo is used, so after redo the selection is rebuilt from
                // the same IDs as after undo.
                if (this.m_groupInfoList != null && 0 < this.m_groupInfoList.Count)
                {
                    //アノテーションのIDリストを生成して渡す
                    var groupAnnotationIDList = CDtAnnotationUIUtility.GetAnnotationIDList(this.m_groupInfoList);
                    var groupSelectedAnnotationInfoList = CDtAnnotationUIUtility.GetSelectedAnnotationInfoOnWholeGroupList(annotationInfoList, groupAnnotationIDList, this.TargetPageNumber);

                    result = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, annotationInfoList, groupSelectedAnnotationInfoList);
                }
                else
                {
                    var groupSelectedAnnotationInfoList = CDtAnnotationUIUtility.GetSelectedAnnotationInfoOnWholeGroupList(annotationInfoList, this.m_targetAnnotationIDList, this.TargetPageNumber);

                    // As in undo, only the non-group result carries m_targetAnnotationIDList.
                    result = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, annotationInfoList, groupSelectedAnnotationInfoList, this.m_targetAnnotationIDList);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSetAnnotationOrderCommand.redo", "Return = {0}", result);
            }

            return result;
        }
        #endregion メソッド
    }
}
