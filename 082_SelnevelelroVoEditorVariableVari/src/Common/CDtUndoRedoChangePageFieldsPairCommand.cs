/*
 * Undo/redo command whose subclasses return, from DoFunc, UndoFunc and RedoFunc, the IDs of the
 * fields that each step changed. DoAction, UndoAction and RedoAction each call the matching
 * function and record its result, paired with the command's PageIndex, as the only entry of
 * m_PageFieldPairs. GetPageFieldsPairs then tells the caller which page and fields the latest step
 * touched.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Variable.VariableLib;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Common
{
    /// <summary>
    /// Undo/Redoパターンのページフィールド変更バージョン
    /// </summary>
    public abstract class CDtUndoRedoChangePageFieldsPairCommand : CDtUndoRedoCommand
    {

        /// <summary>
        /// This is null until the first Do, Undo or Redo; each of those replaces it with a new
        /// one-element list.
        /// </summary>
        private IList<CDtPageFieldPair> m_PageFieldPairs;

        /// <summary>
        /// 変更後のページ-フィールドのセットを作ります
        /// </summary>
        /// <returns>DoでのページFieldのセットを返す</returns>
        internal abstract Collection<string> DoFunc();

        /// <summary>
        /// Doの逆関数。
        /// </summary>
        /// <returns>UndoでのページFieldのセットを返す</returns>
        internal abstract Collection<string> UndoFunc();

        /// <summary>
        /// Undoの逆関数
        /// </summary>
        /// <returns>RedoでのページFieldのセットを返す</returns>
        internal abstract Collection<string> RedoFunc();

        /// <summary>
        /// This constructor leaves PageIndex at -1 through the base constructor, so the recorded
        /// pair carries page index -1.
        /// </summary>
        internal CDtUndoRedoChangePageFieldsPairCommand(Action prepareEditVariableLibraryAction)
            : base(prepareEditVariableLibraryAction)
        {

        }

        internal CDtUndoRedoChangePageFieldsPairCommand(int pageIndex)
            : base(pageIndex)
        {

        }

        internal CDtUndoRedoChangePageFieldsPairCommand(int pageIndex, Action prepareEditVariableLibraryAction)
            : base(pageIndex, prepareEditVariableLibraryAction)
        {

        }

        internal CDtUndoRedoChangePageFieldsPairCommand(int pageIndex, Action prepareEditVariableLibraryAction, Boolean needCheckCanVariablePrint)
            : base(pageIndex, prepareEditVariableLibraryAction, needCheckCanVariablePrint)
        {

        }

        internal override void DoAction()
        {
            Collection<string> pageFieldsPair = DoFunc();

            // The pair always uses PageIndex, whichever pages the returned field IDs belong to.
            this.setPageFieldsPairs(PageIndex, pageFieldsPair);

        }

        internal override void UndoAction()
        {

            Collection<string> pageFieldsPair = UndoFunc();
      

            this.setPageFieldsPairs(PageIndex, pageFieldsPair);
        }

        internal override void RedoAction()
        {
            Collection<string> redoPageFieldsPairs = RedoFunc();

            this.setPageFieldsPairs(PageIndex, redoPageFieldsPairs);
        }

        /// <summary>
        /// Doをした後に使用します。ページーフィールドペアを返します。
        /// </summary>
        /// <returns></returns>
        internal IList<CDtPageFieldPair> GetPageFieldsPairs()
        {
            // Returns null if no action has run yet; after each step it holds only that step's
            // pair, not an accumulated history.
            return this.m_PageFieldPairs;
        }


        /// <summary>
        /// この変更で変化のあったフィールドを持つページ範囲を作成し、
        /// ページ-編集したフィールドのペアを作ります
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="fieldIDList"></param>
        private void setPageFieldsPairs(int pageIndex, Collection<string> fieldIDList)
        {
            List<CDtPageFieldPair> pageFieldsPairs = new List<CDtPageFieldPair>();

            CDtPageFieldPair pageFieldPair = new CDtPageFieldPair(pageIndex, fieldIDList);

            pageFieldsPairs.Add(pageFieldPair);

            this.m_PageFieldPairs = pageFieldsPairs;
        }
    }
}
