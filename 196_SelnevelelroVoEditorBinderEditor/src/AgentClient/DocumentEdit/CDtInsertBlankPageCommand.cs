/*
 * Inserts a blank page relative to a selected chapter or page. The constructor records the
 * selected index and its item type and turns on IsStopViewUpdate, and DoAction picks the agent
 * call by that type. Undo and redo are inherited from CDtDocumentEditCommand and go through the
 * agent.
 */
using System;
using System.Globalization;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit
{
    /// <summary>
	///     白紙挿入を行うコマンドクラスです。
	/// </summary>
    class CDtInsertBlankPageCommand : CDtDocumentEditCommand
    {
        #region メンバー変数群

        /// <summary>
        /// インデックス
        /// </summary>
        private int m_selectedItemIndex;

        /// <summary>
        /// 種類
        /// </summary>
        private DtItemType m_selectedItemType;

        #endregion

        /// <summary>
        /// コンストラクタを非公開にして、デフォルトでのインスタンス生成を抑止します。
        /// </summary>
        private CDtInsertBlankPageCommand()
            : base(null, null)
        {
            return;
        }

		/// <summary>
		///     コンストラクタです。
		/// </summary>
		internal CDtInsertBlankPageCommand(
            CDtDocumentViewModel i_documentViewModel,
            CDtFacadeAccessAgent i_facadeAccessAgent,
            int i_selectedItemIndex,
            DtItemType i_selectedItemType)
            : base(i_documentViewModel, i_facadeAccessAgent)
		{
			// The index is not range-checked here; it is read as a chapter index or as a page
			// index depending on the type stored next.
			this.m_selectedItemIndex = i_selectedItemIndex;
			this.m_selectedItemType = i_selectedItemType;

            // コンストラクタで、View更新停止状態に設定します。
            this.IsStopViewUpdate = true;
		}

        /// <summary>
        ///     ToString メソッド。
        /// </summary>
        /// <returns>文字列情報</returns>
        public override string ToString()
        {
            // The item type is written by name through the enum's ToString.
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0}, m_selectedItemIndex: {1}, m_selectedItemType: {2}",
                base.ToString(),
                this.m_selectedItemIndex,
                this.m_selectedItemType);
        }

        /// <summary>
        ///     白紙挿入を行います。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>アンドゥ/リドゥ編集処理結果クラスのインスタンス</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            // For example, type Chapter with index 2 calls
            // InsertBlankPageBySpecifyingChapterIndex(2), and type Page with index 2 calls
            // InsertBlankPageBySpecifyingPageIndex(2).
            if (this.m_selectedItemType == DtItemType.Chapter)
            {
                this.m_facadeAccessAgent.InsertBlankPageBySpecifyingChapterIndex(this.m_selectedItemIndex);
            }
            else if (this.m_selectedItemType == DtItemType.Page)
            {
                this.m_facadeAccessAgent.InsertBlankPageBySpecifyingPageIndex(this.m_selectedItemIndex);
            }
            else
            {
                // Any other item type fails before the agent is called, so nothing is inserted and
                // no result is returned; the message ends with the type's name.
                throw new InvalidOperationException("アイテムタイプが無効:" + m_selectedItemType.ToString());
            }
            
            return this.CreateBinderUndoRedoEditResult();
        }

        /// <summary>
        ///     バインダーコマンド種別を取得します。
        /// </summary>
        /// <returns>コマンド種別</returns>
        protected override DtBinderEditCommandKind GetCommandKind()
        {
            // This kind is reported for both the chapter and the page variant, so it does not tell
            // which one ran.
            return DtBinderEditCommandKind.InsertBlankPage;
        }
    }
}
