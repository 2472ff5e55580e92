/*
 * Renames a chapter. The constructor keeps the chapter index and the new name, and DoAction passes
 * both to the facade agent's RenameChapter. Undo and redo come from CDtDocumentEditCommand, where
 * the agent's Undo and Redo are called without the index or the name.
 */
using System.Globalization;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit
{
    /// <summary>
    ///     章リネームを行うコマンドクラスです。
    /// </summary>
    class CDtRenameChapterCommand : CDtDocumentEditCommand
    {
        #region メンバー変数群

        /// <summary>
        /// 対象章のインデックス
        /// </summary>
        private int m_targetChapterIndex;

        /// <summary>
        /// 章名
        /// </summary>
        private string m_chapterName;

        #endregion

        /// <summary>
        /// コンストラクタを非公開にして、デフォルトでのインスタンス生成を抑止します。
        /// </summary>
        private CDtRenameChapterCommand()
            : base(null, null)
        {
            return;
        }

		/// <summary>
		///     コンストラクタです。
		/// </summary>
		internal CDtRenameChapterCommand(
            CDtDocumentViewModel i_documentViewModel,
            CDtFacadeAccessAgent i_facadeAccessAgent,
            int i_targetChapterIndex,
            string i_chapterName)
            : base(i_documentViewModel, i_facadeAccessAgent)
		{
			// Neither value is checked here; a null or empty name or an out-of-range index is
			// forwarded to the agent as given.
			this.m_targetChapterIndex = i_targetChapterIndex;
			this.m_chapterName = i_chapterName;
		}

        /// <summary>
        /// 編集処理を実行します。
        /// </summary>
	    /// <param name="i_parameter">パラメータ</param>
        /// <returns>編集処理結果</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            // i_parameter is ignored; the rename was fixed at construction.
            this.m_facadeAccessAgent.RenameChapter(this.m_targetChapterIndex, this.m_chapterName);

            return this.CreateBinderUndoRedoEditResult();
        }

        /// <summary>
        /// ToString メソッド。
        /// </summary>
        /// <returns>文字列情報</returns>
        public override string ToString()
        {
            // Only the base text is written; the chapter index and the name are left out.
            System.Text.StringBuilder l_string = new System.Text.StringBuilder();
            l_string.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());

            return l_string.ToString();
        }

        /// <summary>
        ///     バインダーコマンド種別を取得します。
        /// </summary>
        /// <returns>コマンド種別</returns>
        protected override DtBinderEditCommandKind GetCommandKind()
        {
            // The result built from this kind identifies the edit as a chapter rename, apart from
            // the other binder edits.
            return DtBinderEditCommandKind.RenameChapter;
        }
    }
}
