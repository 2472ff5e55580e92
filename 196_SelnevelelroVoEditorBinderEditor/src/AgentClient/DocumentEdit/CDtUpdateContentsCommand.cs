/*
 * Rebuilds the table of contents for a chapter. The constructor keeps the chapter index, the
 * contents information and an Action<bool> callback, and turns on IsStopViewUpdate. DoAction
 * passes all three to the facade agent's UpdateContents. Undo and redo come from
 * CDtDocumentEditCommand and call the agent without these values.
 */
using System;
using System.Globalization;

using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit
{
    /// <summary>
    ///     目次更新を行うコマンドクラスです。
    /// </summary>
    class CDtUpdateContentsCommand : CDtDocumentEditCommand
    {
        #region メンバー変数群

        /// <summary>
        /// 目次作成を行う章インデックス
        /// </summary>
        private int m_chapterIndex;

        /// <summary>
        /// 目次作成用の情報
        /// </summary>
        private IDtContentsInformation m_contentsInformation;

        /// <summary>
        /// キャンセル情報指定のパラメータ
        /// </summary>
        private Action<bool> m_drawCharactersResultMethod;

        #endregion

        /// <summary>
        /// コンストラクタを非公開にして、デフォルトでのインスタンス生成を抑止します。
        /// </summary>
        private CDtUpdateContentsCommand()
            : base(null, null)
        {
            return;
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
		/// <param name="i_documentViewModel">ドキュメントビューモデルクラスのインスタンス</param>
        /// <param name="i_facadeAccessAgent">フォサード経由アクセス代行クラスのインスタンス</param>
        /// <param name="i_chapterIndex">目次作成を行う章インデックス</param>
        /// <param name="i_contentsInformation">目次作成用の情報</param>
        /// <param name="i_drawCharactersResultMethod">目次作成用の情報</param>
        internal CDtUpdateContentsCommand(
            CDtDocumentViewModel i_documentViewModel,
            CDtFacadeAccessAgent i_facadeAccessAgent,
            int i_chapterIndex,
            IDtContentsInformation i_contentsInformation,
            Action<bool> i_drawCharactersResultMethod)
            : base(i_documentViewModel, i_facadeAccessAgent)
        {
            // None of the three values is checked here; a null callback or contents object is
            // handed on to the agent as is.
            this.m_chapterIndex = i_chapterIndex;
            this.m_contentsInformation = i_contentsInformation;
            // The callback is never invoked in this class, only handed to the agent, so when it
            // runs and with which bool depends on UpdateContents.
            this.m_drawCharactersResultMethod = i_drawCharactersResultMethod;

            // コンストラクタで、View更新停止状態に設定します。
            this.IsStopViewUpdate = true;
        }

        /// <summary>
        /// ToString メソッド。
        /// </summary>
        /// <returns>文字列情報</returns>
        public override string ToString()
        {
            // The callback is left out of the text.
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0}, m_chapterIndex: {1}, m_contentsInformation: {2}",
                base.ToString(),
                this.m_chapterIndex,
                this.m_contentsInformation);
        }

        /// <summary>
        /// 目次更新を行います。
        /// </summary>
	    /// <param name="i_parameter">パラメータ</param>
        /// <returns>アンドゥ/リドゥ編集処理結果クラスのインスタンス</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            // i_parameter is ignored; the chapter, the contents information and the callback were
            // fixed at construction.
            this.m_facadeAccessAgent.UpdateContents(this.m_chapterIndex, this.m_contentsInformation, this.m_drawCharactersResultMethod);

            return this.CreateBinderUndoRedoEditResult();
        }

        /// <summary>
        ///     バインダーコマンド種別を取得します。
        /// </summary>
        /// <returns>コマンド種別</returns>
        protected override DtBinderEditCommandKind GetCommandKind()
        {
            // This kind is reported for every contents update, whatever the chapter.
            return DtBinderEditCommandKind.UpdateContents;
        }
    }
}
