/*
 * Renames a cabinet shown as a navigation tree node through the base rename command's background
 * worker. The constructor attaches the rename work to the worker, and Execute attaches the
 * completion handler before starting the base run. The NameCheck override trims the new name and
 * compares it with the old one. The UpdateItem override writes the name into the node's library
 * data, sends it to CDtLibraryManager and reloads the matching entry, turning any exception into
 * an error result and restoring the old name. On completion, CabinetRenameComplete shows errors,
 * retries or ends edit mode, refreshes the tree and property pane, and its return value decides
 * whether a preview download follows.
 */
namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Reflection;
    using System.Windows;
    using Selnevel.iW.Common.Exception;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.elroVo.DMS;
    using Selnevel.elroVo.DMS.Exception;

    /// <summary>
    /// 書棚名へのリネーム用処理クラス
    /// </summary>
    [CLSCompliant(false)]
    public class CDtCabinetRenameCommand : CDtRenameCommandBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">ロジックView-Model</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_navigationTreeItem">書棚</param>
        public CDtCabinetRenameCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_navigationTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_navigationTreeItem, null)
        {
            // Attached once per command instance in the constructor; the base class receives null
            // as its fourth argument for this cabinet rename.
            this.Worker.DoWork += this.DoRenameWorkEventHandler;
        }

        /// <summary>
        /// 名称変更完了通知
        /// </summary>
        /// <param name="i_result">完了結果</param>
        /// <returns>処理が成功したか</returns>
        public bool CabinetRenameComplete(object i_result)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The worker result is expected to be an object array whose first element is the
                // result data; a null, non-array or empty result returns false, so no preview
                // download follows.
                var resultData = i_result as object[];

                if (resultData == null || resultData.Length == 0)
                {
                    return false;
                }

                var result = resultData[0] as CDtResultData;
                // Stays true for both the non-retry error branch and the success branch, so the
                // preview download runs in both cases.
                var retVal = true;

                if (DtResultType.Error.Equals(result.Result))
                {
                    // エラー結果データよりメッセージを取得し表示指示
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        // The box is shown only when the ErrorMessage text is non-empty, but it is
                        // given ErrorMessageData.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, result.ErrorMessageData);
                    }
                    
                    // A Retry detail calls RenameArgs.Retry and returns false early, which skips
                    // ending edit mode and the property pane refresh so the item stays editable.
                    if (DtRenameResultType.Retry.Equals(result.DetailData))
                    {
                        // 重複書棚名承認
                        RenameArgs.Retry();
                        retVal = false;
                        return retVal;
                    }

                    // Other errors, including the Error result with Cancel detail that NameCheck
                    // sets when the command is cancelled, end edit mode without refreshing the
                    // tree.
                    RenameArgs.TargetRenameItem.IsEditMode = false;
                }
                else
                {
                    // 更新
                    RenameArgs.TargetRenameItem.IsEditMode = false;
                    // Any non-Error result lands here, including the Cancel result for a blank or
                    // unchanged name, so the root node is refreshed from itself even when nothing
                    // changed.
                    this.RootNode.UpdateData(this.RootNode);
                }

                // PropertyPaneの更新
                this.LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl();
                // Reached by both the error and success branches; only the retry path skips this
                // refresh.
                return retVal;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コマンド実行時の処理
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Attached before base.Execute so the handler is in place before the background
                // work can complete.
                this.Worker.RunWorkerCompleted += this.WorkerRunWorkerCompletedEventHandler;
                base.Execute();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// バックグラウンド処理のかんりょう通知ハンドラ
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">BackgroundWorkerのColpetedイベント引数</param>
        protected override void WorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                if (e == null)
                {
                    // Only a null argument is passed to ValidateArgument, under the parameter name
                    // "e".
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }

                // A false return, from an empty result or a retry, suppresses the preview
                // download.
                if (this.CabinetRenameComplete(e.Result))
                {
                    // 処理が完了したら、プレビューダウンロードを行う
                    this.PreviewDownload();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 進捗状況イベントハンドラ
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">ProgressChangedEvent引数</param>
        protected override void WorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// 名称確認処理
        /// </summary>
        /// <returns>結果管理情報</returns>
        protected override CDtResultData NameCheck()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // キャンセルチェック
                if (this.IsCancel)
                {
                    // Cancellation is reported as an Error result with a Cancel detail rather than
                    // as a Cancel result, so completion takes the error branch.
                    this.ResultData.Result = DtResultType.Error;
                    this.ResultData.DetailData = DtRenameResultType.Cancel;
                    return this.ResultData;
                }

                // ブランクチェック
                if (string.IsNullOrEmpty(this.NewName))
                {
                    // Empty input restores the old name and returns a Cancel result, so no update
                    // is made.
                    this.NewName = this.OldName;
                    this.ResultData.Result = DtResultType.Cancel;
                    return this.ResultData;
                }

                // Trimmed before comparing. For example, "  Docs " with old name "Docs" becomes
                // "Docs", matches, and is treated as unchanged; "   " trims to "" and is also
                // cancelled.
                this.NewName = this.NewName.Trim();

                // string.Equals here is ordinal and case-sensitive, so "docs" against "Docs"
                // counts as a change.
                if (string.IsNullOrEmpty(this.NewName) || this.NewName.Equals(this.OldName))
                {
                    // 変更が無い場合はキャンセルと同様の処理を行う。
                    this.NewName = this.OldName;
                    this.ResultData.Result = DtResultType.Cancel;
                    return this.ResultData;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", this.ResultData.Result);
            }

            // When every check passes, ResultData is returned without its Result being set here.
            return this.ResultData;
        }

        /// <summary>
        /// 名称更新処理
        /// </summary>
        /// <returns>結果管理情報</returns>
        protected override CDtResultData UpdateItem()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 変更した書棚名を設定する
                if (CDtLibraryManager.GetInstance() != null && this.RootNode != null)
                {
                    // This is the node's own library data object, so the display name is changed
                    // in place before the manager call; that is why the finally block restores
                    // OldName on error.
                    var newData = this.RootNode.LibraryData;
                    newData.DisplayName = this.NewName;

                    CDtDefines.Logger.LogComment(15, "CDtLibraryManager:UpdateLibrary {0} at {1}", newData.LibraryRootPath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    // Exceptions thrown by this call are mapped to messages by the catch blocks
                    // below.
                    CDtLibraryManager.GetInstance().UpdateLibrary(newData);

                    CDtDefines.Logger.LogComment(15, "CDtLibraryManager:GetLibrary {0} at {1}", newData.LibraryRootPath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                    // Stays null if no library in the manager's list matches, and null is then
                    // passed to UpdateLibraryData.
                    CDtLibraryData newViewItem = null;

                    // ライブラリーマネージャから取得
                    foreach (CDtLibraryData item in CDtLibraryManager.GetInstance().GetLibraryList())
                    {
                        // Matches on both the root path and the access info assembly file, each
                        // compared ordinally and ignoring case; the first match wins.
                        if (newData.LibraryRootPath.Equals(item.LibraryRootPath, StringComparison.OrdinalIgnoreCase) &&
                            newData.AccessInfoAssemblyFile.Equals(item.AccessInfoAssemblyFile, StringComparison.OrdinalIgnoreCase))
                        {
                            newViewItem = item;
                            break;
                        }
                    }

                    // The node is refreshed from the manager's copy rather than from the locally
                    // edited object.
                    this.RootNode.UpdateLibraryData(newViewItem);

                    CDtDefines.Logger.LogComment(15, "CabinetRename:{0} -> {1} at {2}", this.OldName, this.NewName, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }
            catch (CDtXmlLoadException ex)
            {
                // エラーが発生しました。
                // 書棚設定ファイルが不正です。管理者に連絡してください。(書棚設定ファイルが不正です。)
                CDtDefines.Logger.LogErrorException(ex);

                // Each specific library exception maps to MG_FLV_0019 with its own error code
                // property: 041 for the XML load failure, 031 for a duplicate and 021 for not
                // found.
                this.ResultData.Result = DtResultType.Error;
                this.ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0019",
                    new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("041") });
            }
            catch (CDtLibraryDuplicatedException ex)
            {
                // エラーが発生しました。
                // [表示名]は設定できません。 (書棚名が重複しています。)
                CDtDefines.Logger.LogErrorException(ex);

                this.ResultData.Result = DtResultType.Error;
                this.ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0019",
                    new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("031") });
            }
            catch (CDtLibraryNotFoundException ex)
            {
                // エラーが発生しました。
                // [表示名]は設定できません。 (表示名が空または長すぎます。)
                CDtDefines.Logger.LogErrorException(ex);

                this.ResultData.Result = DtResultType.Error;
                this.ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0019",
                    new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("021") });
            }
            catch (CIwException ex)
            {
                // エラーが発生しました。
                // [表示名]は設定できません。 ([表示名]に不正な文字が含まれます。)
                // [表示名]は設定できません。 ([表示名]に不正な文字が含まれます。(入力できない文字))
                // [表示名]は設定できません。 (データ読込に失敗しました[書棚]。[書棚][書棚名]へのアクセスに失敗しました。)
                CDtDefines.Logger.LogErrorException(ex);
                // Unlike the other handlers, the message text comes from
                // SetScenarioCommonErrorMessage, which receives the root node as well as the
                // exception and the result data.
                this.ResultData.Result = DtResultType.Error;

                // ラベルファイル、スキーマファイルなどいずれの書棚ローダで起きたのかによって、テキスト・詳細なメッセージが異なる。
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, this.ResultData, this.RootNode);
            }
            catch (Exception ex)
            {
                // エラーが発生しました。
                // [表示名]は設定できません。 (%1)
                CDtDefines.Logger.LogErrorException(ex);

                // Fallback for any other exception, using error code property 011.
                this.ResultData.Result = DtResultType.Error;
                this.ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0019",
                    new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("011") });
            }
            finally
            {
                // Runs on every exit path; the name is rolled back only for an Error result and
                // only when the node still has library data.
                if (DtResultType.Error.Equals(this.ResultData.Result) && this.RootNode.LibraryData != null)
                {
                    // エラーが発生したら、名称を元に戻しておく
                    this.RootNode.LibraryData.DisplayName = this.OldName;
                }

                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", this.ResultData.Result);
            }

            // When the manager instance or RootNode is null, nothing is updated and ResultData is
            // returned as it stood.
            return this.ResultData;
        }
    }
}
