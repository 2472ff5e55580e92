/*
 * Moves one or more chapters by drag and drop. The constructor keeps the source chapter indexes
 * and the destination index, and DoAction hands them unchanged to the facade agent's MoveChapters.
 * Undo and redo come from CDtDocumentEditCommand, and the result reports the MoveDragDrop kind.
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
    ///     ドラックアンドドロップでの、章移動を行うコマンドクラスです。
    /// </summary>
    class CDtDragDropMoveChaptersCommand : CDtDocumentEditCommand
    {
        #region メンバー変数群

        /// <summary>
        /// 元章インデックスリスト
        /// </summary>
        private IList<int> m_sourceChapterIndexList = null;

        /// <summary>
        /// 移動先章インデックス
        /// </summary>
		private int m_toChapterIndex;

        #endregion

		/// <summary>
		///     コンストラクタです。
		/// </summary>
		internal CDtDragDropMoveChaptersCommand(
            CDtDocumentViewModel i_documentViewModel,
            CDtFacadeAccessAgent i_facadeAccessAgent,
            IList<int> i_sourceChapterIndexList,
            int i_toChapterIndex)
            : base(i_documentViewModel, i_facadeAccessAgent)
		{
			// No null, empty or range check is made here; whatever list and index arrive are
			// forwarded as given when DoAction runs.
			this.m_sourceChapterIndexList = i_sourceChapterIndexList;
			this.m_toChapterIndex = i_toChapterIndex;
		}

        /// <summary>
        ///     ToString メソッド。
        /// </summary>
        /// <returns>文字列情報</returns>
        public override string ToString()
        {
            // The list is formatted with its own ToString, so the output shows whatever that list
            // type prints, not necessarily its elements.
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0}, m_sourceChapterIndexList: {1}, m_toChapterIndex: {2}",
                base.ToString(),
                this.m_sourceChapterIndexList,
                this.m_toChapterIndex);
        }

        /// <summary>
        ///     ドラックアンドドロップでの、章移動を行います。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>アンドゥ/リドゥ編集処理結果クラスのインスタンス</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            // i_parameter is ignored; everything the move needs was fixed at construction, so
            // running the command again repeats the same move.
            this.m_facadeAccessAgent.MoveChapters(this.m_sourceChapterIndexList, this.m_toChapterIndex);

            return this.CreateBinderUndoRedoEditResult();
        }

        /// <summary>
        ///     バインダーコマンド種別を取得します。
        /// </summary>
        /// <returns>コマンド種別</returns>
        protected override DtBinderEditCommandKind GetCommandKind()
        {
            // The page-move command reports this same kind, so a result's kind alone does not tell
            // a chapter move from a page move.
            return DtBinderEditCommandKind.MoveDragDrop;
        }
    }
}
