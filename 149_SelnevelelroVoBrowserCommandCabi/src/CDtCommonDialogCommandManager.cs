/*
 * Routes common-dialog command ids to availability checks and handlers for a browser logic view
 * model. The open, save and folder OK ids share one availability test and one handler, which picks
 * an action command by browser type and pushes it to the invoker. The node checked and unchecked
 * ids are always available, and both refresh the crawl exclude folder list of a folder browser
 * dialog. InitializeMember must run before the browser-dependent checks and handlers, which read
 * the browser through LogicViewModel. Unknown ids and null parameters give null rather than false.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows.Data;

using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// CDtCommonDialogCommandManagerクラスです。
    /// </summary>
    public class CDtCommonDialogCommandManager : IDtCommandManager
    {
        #region プロパティ

        /// <summary>ブラウザのロジックViewModelを取得するメンバです。</summary>
        public CDtLogicViewModel LogicViewModel { get; set; }

        #endregion プロパティ

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタです。
        /// </summary>
        internal CDtCommonDialogCommandManager()
        { }

        #endregion コンストラクタ

        #region パブリックメソッド
        /// <summary>
        /// メンバを初期化します。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックviewModel</param>
        public void InitializeMember(CDtLogicViewModel i_logicViewModel)
        {
            // This stores the view model that every browser-type check and handler below reads.
            // Until it is called, LogicViewModel is null.
            this.LogicViewModel = i_logicViewModel;
        }
        /// <summary>
        /// 与えられた引数に応じて、対応するコマンドを実行できるか確認します。
        /// </summary>
        /// <param name="i_commandParameter">CDtCommandParameter</param>
        /// <returns>実行可能である場合はTrue、実行可能ではない場合はFalse、コマンド情報が取得出来なかった場合はNull。</returns>
        public Nullable<bool> CanExecute(CDtCommandParameter i_commandParameter)
        {
            Nullable<bool> canExecute;

            canExecute = null;
            // A null parameter answers null, the same value as an unknown command id.
            if (i_commandParameter == null)
            {
                return null;
            }

            // Open, save and folder OK all end in canExecuteFileBrowserOpenCommand, so any change
            // there affects all three.
            if (DtCommandId.RunCommonDialogOpenHandler.Equals(i_commandParameter.Id))
            {
                canExecute = this.canExecuteFileBrowserOpenCommand();
            }
            else if (DtCommandId.RunCommonDialogSaveHandler.Equals(i_commandParameter.Id))
            {
                canExecute = this.canExecuteFileBrowserSaveCommand();
            }
            else if (DtCommandId.FDLG_OK.Equals(i_commandParameter.Id))
            {
                canExecute = this.canExecuteFolderBrowserOpenCommand();
            }
            else if (DtCommandId.Nav_Checked.Equals(i_commandParameter.Id))
            {
                // Node checked and unchecked are always executable and do not touch
                // LogicViewModel.
                canExecute = CDtCommonDialogCommandManager.canExecuteFolderBrowserNodeCheckedCommand();
            }
            else if (DtCommandId.Nav_UnChecked.Equals(i_commandParameter.Id))
            {
                canExecute = CDtCommonDialogCommandManager.canExecuteFolderBrowserNodeUncheckedCommand();
            }
            else
            {
                // Null marks an id this manager does not handle.
                canExecute = null;
            }

            return canExecute;
        }

        /// <summary>
        /// 与えられた引数に応じて、対応するコマンドを実行します。
        /// </summary>
        /// <param name="i_commandParameter">CDtCommandParameter</param>
        /// <returns>コマンドの実行に成功した場合にはTrue、失敗した場合にはFalse。情報が取得出来なかった場合はNull。</returns>
        public Nullable<bool> Execute(CDtCommandParameter i_commandParameter)
        {
            Nullable<bool> result;

            result = null;
            // A null parameter and an unknown id both return null, while every handled id returns
            // true.
            if (i_commandParameter == null)
            {
                return null;
            }

            // CDtCommandParameter<CDtTreeItemViewModel> のキャスト
            CDtCommandParameter<CDtTreeItemViewModel> commandParameterGeneric = i_commandParameter as CDtCommandParameter<CDtTreeItemViewModel>;

            // The generic cast above gives null when the parameter is not a
            // CDtCommandParameter<CDtTreeItemViewModel>. Only the node handlers use it, and they
            // pass that null on to the crawl list update.
            if (DtCommandId.RunCommonDialogOpenHandler.Equals(i_commandParameter.Id))
            {
                result = this.executeFileBrowserOpenCommand(i_commandParameter);
            }
            else if (DtCommandId.RunCommonDialogSaveHandler.Equals(i_commandParameter.Id))
            {
                result = this.executeFileBrowserSaveCommand(i_commandParameter);
            }
            else if (DtCommandId.FDLG_OK.Equals(i_commandParameter.Id))
            {
                // FDLG_OK goes through the same open handler, so folder confirmation also chooses
                // its command by browser type.
                result = this.executeFolderBrowserOpenCommand(i_commandParameter);
            }
            else if (DtCommandId.Nav_Checked.Equals(i_commandParameter.Id))
            {
                result = this.executeFolderBrowserNodeCheckedCommand(commandParameterGeneric);
            }
            else if (DtCommandId.Nav_UnChecked.Equals(i_commandParameter.Id))
            {
                result = this.executeFolderBrowserNodeUncheckedCommand(commandParameterGeneric);
            }
            else
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// 副作用のある操作をするActionCommandを取得します。
        /// </summary>
        /// <param name="i_actionCommandType">アクションコマンドの種類</param>
        /// <param name="i_args">コマンドが要求する引数</param>
        /// <returns>アクションコマンドのインスタンス</returns>
        public IDtActionCommandInvokable GetActionCommand(DTActionCommandType i_actionCommandType, object[] i_args)
        {
            // This always returns null; the manager offers no action commands through this entry
            // point.
            return null;
        }

        /// <summary>
        /// 子階層のコマンドマネージャを取得します。
        /// </summary>
        /// <param name="i_subCommandManagerType">子階層のコマンドマネージャの種類</param>
        /// <returns>子階層のコマンドマネージャ</returns>
        public IDtCommandManager GetSubCommandManager(DtCommandManagerType i_subCommandManagerType)
        {
            // This always returns null; there are no child command managers under this one.
            return null;
        }

        #endregion パブリックメソッド

        #region privateメソッド

        /// <summary>
        /// FileBrowserOpenCommandが実行可能であるかを取得します。
        /// </summary>
        /// <returns>実行可能である場合はTrue、実行可能ではない場合はFalse。</returns>
        private bool canExecuteFileBrowserOpenCommand()
        {
            bool result = false;

            // The crawl scope setting dialog is available whichever node is selected.
            if (DtBrowserType.FolderBrowserDBManagerCrawlScopeSetDialog.Equals(this.LogicViewModel.Agent.Browser.Type))
            {
                result = true;
            }
            else
            {
                // 選択されたノード
                CDtTreeItemViewModel navigationTreeItem = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                // With no selected node, or a node without a view item, the result stays false.
                if (navigationTreeItem != null && navigationTreeItem.ViewItem != null)
                {
                    // Type equality is exact here. A view item whose runtime type only derives
                    // from one of the four types below therefore gives false.
                    Type itemViewModelType = navigationTreeItem.ViewItem.GetType();

                    // キャビネット、フォルダ、カテゴリ、カテゴリ検索結果の場合
                    if (typeof(CDtCabinet).Equals(itemViewModelType)
                            || typeof(CDtFolderItemWrapper).Equals(itemViewModelType)
                            || typeof(CDtCategory).Equals(itemViewModelType)
                            || typeof(CDtCategorySearchItemWrapper).Equals(itemViewModelType))
                    {
                        result = true;
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// FileBrowserOpenCommandを実行します。
        /// </summary>
        /// <param name="i_commandParameter">CDtCommandParameter</param>
        /// <returns>実行に成功した場合true、失敗した場合はfalse。</returns>
        private bool executeFileBrowserOpenCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                // The wait cursor flag is raised before the cancel and the push, and lowered after
                // the push.
                this.LogicViewModel.ActionCommandInvoker.CursorWaitSetting = true;
                // This stays null when the browser type matches none of the three branches below.
                CDtCabinetActionCommandBase actionCommand = null;

                // 実行中のActionCommandをキャンセルします
                this.LogicViewModel.ActionCommandInvoker.CancelExecutingActionCommand(CDtActionCommandInvokerUtility.ListGetActionCommandTypes, null);

                // The crawl scope dialog is tested first, so it gets the scope-set command even if
                // IsFolderBrowserDialog would also match its type. Any running list-retrieval
                // commands are cancelled before the new command is built and pushed. The file-open
                // dialog and folder browsers get the existence-check command, and the save dialog
                // gets the save-as path command.
                if (DtBrowserType.FolderBrowserDBManagerCrawlScopeSetDialog.Equals(this.LogicViewModel.Agent.Browser.Type))
                {
                    // 登録対象範囲ブラウザの場合
                    actionCommand = new CDtCommonDialogDBScopeSetCommand(this.LogicViewModel, i_commandParameter, this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode);
                }
                else if (DtBrowserType.CommonDialogOpen.Equals(this.LogicViewModel.Agent.Browser.Type) || CDtBrowserCheckUtility.IsFolderBrowserDialog(this.LogicViewModel.Agent.Browser.Type))
                {
                    // ファイルブラウザダイアログ、フォルダブラウザの場合
                    actionCommand = new CDtCommonDialogCheckExecutableCommand(this.LogicViewModel, i_commandParameter, this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode);
                }
                else if (DtBrowserType.CommonDialogSave.Equals(this.LogicViewModel.Agent.Browser.Type))
                {
                    // 名前を付けて保存ダイアログの場合
                    actionCommand = new CDtSaveAsFilePathCreateCommand(this.LogicViewModel, i_commandParameter, this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode);
                }

                // ActionCommandを実行します
                this.LogicViewModel.ActionCommandInvoker.PushActionCommand(actionCommand);

                this.LogicViewModel.ActionCommandInvoker.CursorWaitSetting = false;

                // This returns true as soon as the command is pushed. For the existence check, the
                // real outcome arrives later through its completion handler and the dialog
                // callback, not through this value.
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// FileBrowserSaveCommandが実行可能であるかを取得します。
        /// </summary>
        /// <returns>実行可能である場合はTrue、実行可能ではない場合はFalse。</returns>
        private bool canExecuteFileBrowserSaveCommand()
        {
            // Save shares the open test, so the same node types make it available.
            return this.canExecuteFileBrowserOpenCommand();
        }

        /// <summary>
        /// FileBrowserSaveCommandを実行します。
        /// </summary>
        /// <param name="i_commandParameter">CDtCommandParameter</param>
        /// <returns>実行に成功した場合true、失敗した場合はfalse。</returns>
        private bool executeFileBrowserSaveCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // Save runs the same handler, where the save dialog type selects
                // CDtSaveAsFilePathCreateCommand.
                return this.executeFileBrowserOpenCommand(i_commandParameter);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// FolderBrowserOpenCommandが実行可能であるかを取得します。
        /// </summary>
        /// <returns>実行可能である場合はTrue、実行可能ではない場合はFalse。</returns>
        private bool canExecuteFolderBrowserOpenCommand()
        {
            // Folder OK shares the open test as well.
            return this.canExecuteFileBrowserOpenCommand();
        }

        /// <summary>
        /// FolderBrowserOpenCommandを実行します。
        /// </summary>
        /// <param name="i_commandParameter">CDtCommandParameter</param>
        /// <returns>実行に成功した場合true、失敗した場合はfalse。</returns>
        private bool executeFolderBrowserOpenCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // In the shared handler, folder browser types lead to the existence-check command.
                return this.executeFileBrowserOpenCommand(i_commandParameter);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// FolderBrowserNodeCheckedCommandが実行可能であるかを取得します。
        /// </summary>
        /// <returns>実行可能である場合はTrue、実行可能ではない場合はFalse。</returns>
        private static bool canExecuteFolderBrowserNodeCheckedCommand()
        {
            // This always returns true; whether there is anything to do is decided later by the
            // update method, which skips cases it cannot handle.
            return true;
        }

        /// <summary>
        /// FolderBrowserNodeCheckedCommandを実行します。
        /// </summary>
        /// <param name="i_commandParameter">CDtCommandParameter&lt;CDtTreeItemViewModel&gt;</param>
        /// <returns>実行に成功した場合true、失敗した場合はfalse。</returns>
        private bool executeFolderBrowserNodeCheckedCommand(CDtCommandParameter<CDtTreeItemViewModel> i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // クロール対象除外フォルダ一覧を更新
                i_commandParameter = this.updateDBManagerCrawlScopeList(i_commandParameter);

                // This returns true even when the update found nothing to apply, such as a missing
                // root node or a browser that is not a folder browser dialog.
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DB管理サーバのクロール対象除外フォルダ一覧を更新します。
        /// </summary>
        /// <param name="i_commandParameter">コマンド引数</param>
        /// <returns>コマンド引数</returns>
        private CDtCommandParameter<CDtTreeItemViewModel> updateDBManagerCrawlScopeList(CDtCommandParameter<CDtTreeItemViewModel> i_commandParameter)
        {
            // A null parameter is handed to ValidateArgument, and its return value replaces the
            // parameter before Args is read.
            if (i_commandParameter == null)
            {
                i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter<CDtTreeItemViewModel>>(i_commandParameter, "i_commandParameter");
            }

            CDtTreeItemViewModel commandArgs = i_commandParameter.Args;
            if (commandArgs != null)
            {
                // The logical root node owns the crawl scope dialog data, and the exclude list is
                // looked up by that root's view item address.
                CDtTreeItemViewModel rootItem = commandArgs.LogicalRootNode;
                if (rootItem != null)
                {
                    // クロール除外対象フォルダ一覧をFBに設定する
                    CDtFolderBrowserDialogViewModel folderBrowserDialogViewModel = this.LogicViewModel.Agent.Browser as CDtFolderBrowserDialogViewModel;
                    // Only a folder browser dialog view model has an exclude list to refresh;
                    // other browsers are left unchanged. The lookup result is cast with as, so a
                    // list of any other type reaches the setter as null.
                    if (folderBrowserDialogViewModel != null)
                    {
                        // クロール対象除外フォルダ一覧を設定する
                        folderBrowserDialogViewModel.SetCrawlExcludeFolderListItems(rootItem.DBManagerCrawlScopeSettingDialogData.GetCrawlExcludeFolder(rootItem.ViewItem.Address) as ObservableCollection<CDtCrawlExcludeFolderData>);

                        // カスタムソートを設定
                        if (CollectionViewSource.GetDefaultView(folderBrowserDialogViewModel.CrawlExcludeFolderListItems) is ListCollectionView collection)
                        {
                            // The default view belongs to whichever collection instance the
                            // property returns, so the comparer is set after the list is replaced.
                            // WPF gives a ListCollectionView for list sources such as
                            // ObservableCollection; for any other kind of view, no sort is set.
                            collection.CustomSort = new CDtCrawlExcludeFolderListViewComparer();
                        }
                    }
                }
            }

            // The same parameter comes back, or the one from ValidateArgument when the input was
            // null.
            return i_commandParameter;
        }

        /// <summary>
        /// FolderBrowserNodeUncheckedCommandが実行可能であるかを取得します。
        /// </summary>
        /// <returns>実行可能である場合はTrue、実行可能ではない場合はFalse。</returns>
        private static bool canExecuteFolderBrowserNodeUncheckedCommand()
        {
            // This always returns true, matching the checked case.
            return true;
        }

        /// <summary>
        /// FolderBrowserNodeUncheckedCommandを実行します。
        /// </summary>
        /// <param name="i_commandParameter">CDtCommandParameter</param>
        /// <returns>実行に成功した場合true、失敗した場合はfalse。</returns>
        private bool executeFolderBrowserNodeUncheckedCommand(CDtCommandParameter<CDtTreeItemViewModel> i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // クロール対象除外フォルダ一覧を更新
                i_commandParameter = this.updateDBManagerCrawlScopeList(i_commandParameter);

                // Unchecking runs the same refresh as checking, so both changes rebuild the list
                // from the root node's current crawl scope data.
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        #endregion privateメソッド
    }
}
