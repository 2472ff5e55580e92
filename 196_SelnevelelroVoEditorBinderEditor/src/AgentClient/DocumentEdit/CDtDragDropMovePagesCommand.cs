/*
 * Moves pages by drag and drop. The constructor keeps the source page indexes and a
 * CDtCompositionPlace target, and DoAction passes both unchanged to the facade agent's MovePages.
 * Undo and redo come from CDtDocumentEditCommand through the agent, and the result carries the
 * MoveDragDrop kind.
 */
using System.Collections.Generic;
using System.Globalization;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit
{
    /// <summary>
    ///     ドラックアンドドロップでの、ページ挿入コマンドクラスです。
    /// </summary>
    class CDtDragDropMovePagesCommand : CDtDocumentEditCommand
    {
        #region メンバー変数群

        /// <summary>
        /// 元ページインデックスリスト
        /// </summary>
        private IList<int> m_sourcePageIndexList = null;

        /// <summary>
        /// 移動先ページ情報
        /// </summary>
		private CDtCompositionPlace m_toPagePosition = null;

        #endregion

		/// <summary>
		///     コンストラクタです。
		/// </summary>
		internal CDtDragDropMovePagesCommand(
            CDtDocumentViewModel i_documentViewModel,
            CDtFacadeAccessAgent i_facadeAccessAgent,
            IList<int> i_sourcePageIndexList,
            CDtCompositionPlace i_toPagePosition)
            :base(i_documentViewModel, i_facadeAccessAgent)
		{
			// Neither value is checked here; a null list or place is stored and only reaches the
			// agent when DoAction runs.
			this.m_sourcePageIndexList = i_sourcePageIndexList;
			this.m_toPagePosition = i_toPagePosition;
		}

        /// <summary>
        ///     ToString メソッド。
        /// </summary>
        /// <returns>文字列情報</returns>
        public override string ToString()
        {
            // Both the list and the place are formatted with their own ToString, so what appears
            // depends on those types.
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0}, m_sourcePageIndexList: {1}, m_toPagePosition: {2}",
                base.ToString(),
                this.m_sourcePageIndexList,
                this.m_toPagePosition);
        }

        /// <summary>
        ///     ドラックアンドドロップでの、ページ挿入を行います。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>アンドゥ/リドゥ編集処理結果クラスのインスタンス</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            // i_parameter is ignored; the pages and target were fixed at construction, so running
            // the same command again repeats the same move.
            this.m_facadeAccessAgent.MovePages(this.m_sourcePageIndexList, this.m_toPagePosition);
            
            return this.CreateBinderUndoRedoEditResult();
        }

        /// <summary>
        ///     バインダーコマンド種別を取得します。
        /// </summary>
        /// <returns>コマンド種別</returns>
        protected override DtBinderEditCommandKind GetCommandKind()
        {
            // The chapter drag-and-drop command shares this kind, so the kind does not distinguish
            // page moves from chapter moves.
            return DtBinderEditCommandKind.MoveDragDrop;
        }
    }
}
