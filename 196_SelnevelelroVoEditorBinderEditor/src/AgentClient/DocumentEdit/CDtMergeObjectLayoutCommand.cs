/*
 * Runs an object layout merge through the facade access agent as an undoable command. Unlike the
 * other binder edits, it derives from CDtUndoRedoCommand directly, so it keeps its own view model
 * and agent and implements UndoAction and RedoAction itself. Do calls DoAction and then fills a
 * missing ChangeEventArgs from the view model's LastNotifyDocumentChange. Undo and redo do the
 * same while page property-change notifications are switched off. The cancellation token given at
 * construction is passed to the agent's MergeObjectLayout, and every result carries the
 * MergeObjectLayout kind.
 */
using System;
using System.Globalization;
using System.Threading;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit
{
    /// <summary>
    ///     アンドゥリドゥに対応したオブジェクトレイアウト統合実行コマンドクラスです。
    /// </summary>
    class CDtMergeObjectLayoutCommand : CDtUndoRedoCommand
    {
        /// <summary> ログ用クラス名称 </summary>
        private const string LOG_CLASS_NAME = "CDtMergeObjectLayoutCommand";

        #region メンバー変数群

        /// <summary>
        /// ドキュメントビューモデルクラスのインスタンス
        /// </summary>
        private CDtDocumentViewModel m_documentViewModel = null;
        /// <summary>
		///     フォサード経由アクセス代行クラス.
		/// </summary>
		protected CDtFacadeAccessAgent m_facadeAccessAgent = null;
        /// <summary>
        /// オブジェクトレイアウト統合実行情報クラスのインスタンス
        /// </summary>
        private CDtMergeObjectLayoutInfo m_mergeObjectLayoutInfo = null;
        /// <summary>
        /// キャンセル情報クラスのインスタンス
        /// </summary>
        private CancellationToken m_cancellationToken; 
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        private CDtMergeObjectLayoutCommand()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_documentViewModel">ドキュメントビューモデルクラスのインスタンス</param>
        /// <param name="i_facadeAccessAgent">フォサード経由アクセス代行クラスのインスタンス</param>
        /// <param name="i_mergeObjectLayoutInfo">オブジェクトレイアウト統合実行情報クラスのインスタンス</param>
        /// <param name="i_cancellationToken">キャンセル情報クラスのインスタンス</param>
        public CDtMergeObjectLayoutCommand(
            CDtDocumentViewModel i_documentViewModel,
            CDtFacadeAccessAgent i_facadeAccessAgent,
            CDtMergeObjectLayoutInfo i_mergeObjectLayoutInfo,
            CancellationToken i_cancellationToken)
            : base()
        {
            // Each null check logs the exception message before throwing, so the failure is
            // recorded even if the caller swallows the exception. The token is a struct and needs
            // no check.
            if (i_documentViewModel == null)
            {
                var argEx = new ArgumentNullException("i_documentViewModel");
                CDtDefines.Logger.LogError("{0}", argEx.Message);
                throw argEx;
            }
            if (i_facadeAccessAgent == null)
            {
                var argEx = new ArgumentNullException("i_facadeAccessAgent");
                CDtDefines.Logger.LogError("{0}", argEx.Message);
                throw argEx;
            }
            if (i_mergeObjectLayoutInfo == null)
            {
                var argEx = new ArgumentNullException("i_mergeObjectLayoutInfo");
                CDtDefines.Logger.LogError("{0}", argEx.Message);
                throw argEx;
            }

            // Log names follow the pattern class name, dot, member name; here the member is the
            // constructor.
            const string l_FuncName = LOG_CLASS_NAME + "." + "CDtMergeObjectLayoutCommand";
            try
            {
                // The end-of-function log in finally is written even if an assignment below
                // throws.
                CDtDefines.Logger.LogFunctionStart(l_FuncName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_documentViewModel, i_facadeAccessAgent, i_mergeObjectLayoutInfo, i_cancellationToken);

                this.m_documentViewModel = i_documentViewModel;
                this.m_facadeAccessAgent = i_facadeAccessAgent;
                this.m_mergeObjectLayoutInfo = i_mergeObjectLayoutInfo;
                // The token is only stored here; it is read only when DoAction runs the merge.
                this.m_cancellationToken = i_cancellationToken;
                // コンストラクタで、View更新停止状態に設定します。
                this.IsStopViewUpdate = true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(l_FuncName);
            }
        }
        #endregion

        /// <summary>
        ///     オブジェクトレイアウト統合を行います。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>アンドゥ/リドゥ編集処理結果クラスのインスタンス</returns>
        public CDtUndoRedoEditResult Do(object i_parameter)
        {
            CDtUndoRedoEditResult l_result = null;

            l_result = this.DoAction(i_parameter);
            
            // A result that already carries event data keeps it; otherwise the view model's most
            // recent document change notification is attached.
            if (l_result != null && l_result.ChangeEventArgs == null)
            {
                l_result.ChangeEventArgs = this.m_documentViewModel.LastNotifyDocumentChange;
            }
            return l_result;
        }

        /// <summary>
        ///     オブジェクトレイアウト統合を行います。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>アンドゥ/リドゥ編集処理結果クラスのインスタンス</returns>
        public CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            CDtUndoRedoEditResult l_Result = null;

            const string l_FuncName = LOG_CLASS_NAME + "." + "DoAction";
            try
            {
                CDtDefines.Logger.LogFunctionStart(l_FuncName, "Argument1 = {0}", i_parameter);

                // Cancellation is left to the agent; this class never checks the token itself.
                this.m_facadeAccessAgent.MergeObjectLayout(this.m_mergeObjectLayoutInfo, m_cancellationToken);

                // The result is built only after the merge returns. If the merge throws, l_Result
                // stays null, the finally logs that null and the exception goes on to the caller.
                l_Result = new CDtBinderUndoRedoEditResult(DtBinderEditCommandKind.MergeObjectLayout, true, true);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(l_FuncName, "Return = {0}", l_Result);
            }
            return l_Result;
        }

        /// <summary>
        ///     オブジェクトレイアウト統合を戻します。
        /// </summary>
        /// <returns>アンドゥ/リドゥ編集処理結果クラスのインスタンス</returns>
        public sealed override CDtUndoRedoCommandResult UndoAction()
        {
            CDtUndoRedoEditResult Result = null;
            try
            {
                // Page property-change notifications stay off for the whole undo and are turned
                // back on in finally on every path.
                m_documentViewModel.IsFirePropertyChangePages = false;
                Result = undo();
                if (Result != null && Result.ChangeEventArgs == null)
                {
                    Result.ChangeEventArgs = this.m_documentViewModel.LastNotifyDocumentChange;
                }
            }
            catch (Exception)
            {
                // On any exception, the opposite step is run through the base Redo and the
                // exception is not rethrown. The caller receives null if undo itself threw, or the
                // result without event data if attaching the event data threw.
                this.Redo();
            }
            finally
            {
                // Restoring here, rather than after the try, keeps notifications switched back on
                // even when the compensating Redo in catch also throws.
                m_documentViewModel.IsFirePropertyChangePages = true;
            }
            return Result;
        }

        /// <summary>
        ///     オブジェクトレイアウト統合を戻した編集を繰返します。
        /// </summary>
        /// <returns>アンドゥ/リドゥ編集処理結果クラスのインスタンス</returns>
        public sealed override CDtUndoRedoCommandResult RedoAction()
        {
            CDtUndoRedoEditResult Result = null;
            try
            {
                m_documentViewModel.IsFirePropertyChangePages = false;
                Result = redo();

                if (Result != null && Result.ChangeEventArgs == null)
                {
                    Result.ChangeEventArgs = this.m_documentViewModel.LastNotifyDocumentChange;
                }
            }
            catch (Exception)
            {
                // This mirrors UndoAction. A failure during redo triggers the base Undo and the
                // exception is absorbed; null is returned if redo itself threw.
                this.Undo();
            }
            finally
            {
                m_documentViewModel.IsFirePropertyChangePages = true;
            }
            
            return Result;
        }

        #region アンドゥ・リドゥ用操作
        /// <summary>
        /// 編集処理を元に戻します。
        /// </summary>
        /// <returns>バインダーアンドゥ/リドゥ編集処理結果クラスのインスタンス</returns>
        private CDtBinderUndoRedoEditResult undo()
        {
            // As in the document edit commands, the agent's Undo is called without this command's
            // merge info or token.
            this.m_facadeAccessAgent.Undo();

            return new CDtBinderUndoRedoEditResult(DtBinderEditCommandKind.MergeObjectLayout, true, true);
        }

        /// <summary>
        /// 編集を繰返します。
        /// </summary>
        /// <returns>バインダーアンドゥ/リドゥ編集処理結果クラスのインスタンス</returns>
        private CDtBinderUndoRedoEditResult redo()
        {
            this.m_facadeAccessAgent.Redo();

				return new CDtBinderUndoRedoEditResult(DtBinderEditCommandKind.MergeObjectLayout, true, true);
        }
        #endregion

        /// <summary>
        ///     ToString メソッド。
        /// </summary>
        /// <returns>文字列情報</returns>
        public override string ToString()
        {
            // Only the base text is included; the view model, agent, merge info and token are left
            // out.
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0}",
                base.ToString());
        }
    }
}
