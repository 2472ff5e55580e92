/*
 * Pastes into the binder document. The constructor keeps a temporary folder path and a
 * CDtCompositionPlace for where to paste and turns on IsStopViewUpdate. DoAction hands both to the
 * facade agent's Paste, and undo and redo come from CDtDocumentEditCommand and go through the
 * agent.
 */
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using System.Globalization;


namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit
{
    /// <summary>
    ///     貼り付けを行うコマンドクラスです。
    /// </summary>
    class CDtPasteCommand : CDtDocumentEditCommand
    {
        #region メンバー変数群

		/// <summary>
		///		テンポラリフォルダパス
		/// </summary>
		private string m_temporaryFolderPath = null;

        /// <summary>
        ///  貼り付け位置指定のパラメータ
        /// </summary>
        private CDtCompositionPlace m_compositionPlace = null;

		#endregion

		/// <summary>
		///     コンストラクタです。
		/// </summary>
		internal CDtPasteCommand(
            CDtDocumentViewModel i_documentViewModel,
            CDtFacadeAccessAgent i_facadeAccessAgent,
            string i_temporaryFolderPath,
            CDtCompositionPlace i_compositionPlace)
            :base(i_documentViewModel, i_facadeAccessAgent)
		{
			// The path and place are stored without checks and reach the agent only when DoAction
			// runs.
			this.m_temporaryFolderPath = i_temporaryFolderPath;
            this.m_compositionPlace = i_compositionPlace;

            // コンストラクタで、View更新停止状態に設定します。
            this.IsStopViewUpdate = true;
		}

        /// <summary>
        ///     ToString メソッド。
        /// </summary>
        /// <returns>文字列情報</returns>
        public override string ToString()
        {
            // Only the base text is written, followed by a space; the stored path and place are
            // left out.
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0} ",
                base.ToString());
        }

        /// <summary>
        ///     貼り付けを行います。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>アンドゥ/リドゥ編集処理結果クラスのインスタンス</returns>
        /// <remarks>デスクトップ専用なので、パラメータは使用しない</remarks>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            // Only the stored values are used and i_parameter is ignored.
            this.m_facadeAccessAgent.Paste(this.m_temporaryFolderPath, this.m_compositionPlace);
            
            return this.CreateBinderUndoRedoEditResult();
        }

        /// <summary>
        ///     バインダーコマンド種別を取得します。
        /// </summary>
        /// <returns>コマンド種別</returns>
        protected override DtBinderEditCommandKind GetCommandKind()
        {
            // This kind is reported for every paste, whatever the target place.
            return DtBinderEditCommandKind.Paste;
        }
    }
}
