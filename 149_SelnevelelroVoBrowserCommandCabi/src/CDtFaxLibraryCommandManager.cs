/*
 * Routes fax library browser commands by id to paired check and run methods. Each run method
 * re-evaluates its own check, then builds an action command and passes it to
 * LogicViewModel.ActionCommandInvoker.PushActionCommand. CanExecute and Execute use the same id
 * dispatch: two ids map to the setting pair, two to the remove pair, and both entry points return
 * null for a null parameter or an id with no branch. The checks read browser state reached through
 * LogicViewModel (selected tab and node, edit mode, navigation data) and the fax library license,
 * so InitializeMember must run before either entry point is used. The filter delete asks for
 * confirmation before queuing, the repair path test-connects and starts a crawl through the fax
 * library manager, and every run method logs its start and, from a finally block, its end with the
 * result.
 */
using System;
using System.Reflection;

using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.UI;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// キャビネットコマンドマネージャです。
    /// </summary>
    public class CDtFaxLibraryCommandManager : IDtCommandManager
    {
        #region 定数

        /// <summary>
        /// ライブラリ未取得時の文書数です。
        /// </summary>
        private const int FAX_LIBRARY_ITEMCOUNT_UNGET = -10;
        #endregion

        #region アクセサ メソッド

        /// <summary>
        /// ロジックビューモデルを取得または設定します。
        /// </summary>
        /// <value>ロジックビューモデル。</value>
        public CDtLogicViewModel LogicViewModel
        {
            // The setter is public, so the view model can be replaced after InitializeMember;
            // every later check and run method reads whatever value is current at that call.
            get;
            set;
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        internal CDtFaxLibraryCommandManager()
        {
        }
        #endregion

        #region パブリック メソッド

        /// <summary>
        /// 初期化処理です。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル。</param>
        public void InitializeMember(CDtLogicViewModel i_logicViewModel)
        {
            // Every private check and run method dereferences LogicViewModel and its Agent without
            // a null test, so this must be called with a non-null view model before CanExecute or
            // Execute receives a non-null parameter.
            LogicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// アクションコマンドの実行可能判定処理を行います。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ。</param>
        /// <returns>実行可能な場合は true。</returns>
        public bool? CanExecute(CDtCommandParameter i_commandParameter)
        {
            // Stays null when no branch matches, so null separates an id this manager has no
            // branch for from a handled id whose check returned false.
            bool? returnValue = null;

            if (null == i_commandParameter)
                return returnValue;

            // コマンド毎に実行の可否を判定。
            if (DtCommandId.FaxLibrarySetting.Equals(i_commandParameter.Id) || DtCommandId.UI_OptionSettingiFax.Equals(i_commandParameter.Id))
            {
                // FaxLibrarySetting and UI_OptionSettingiFax share this branch and so the same
                // rule, just as FaxLibraryRemove and UI_ManualDeleteOldHistory share the next one.
                returnValue = canExecuteFaxLibrarySettingCommand(i_commandParameter);
            }
            else if (DtCommandId.FaxLibraryRemove.Equals(i_commandParameter.Id) || DtCommandId.UI_ManualDeleteOldHistory.Equals(i_commandParameter.Id))
            {
                returnValue = canExecuteFaxLibraryRemoveCommand(i_commandParameter);
            }
            else if (DtCommandId.FaxTotalCountGet.Equals(i_commandParameter.Id))
            {
                returnValue = canExecuteFaxTotalCountCommand(i_commandParameter);
            }
            else if (DtCommandId.FaxSubTreeAdd.Equals(i_commandParameter.Id))
            {
                returnValue = canExecuteFaxSubTreeAddCommand(i_commandParameter);
            }
            else if (DtCommandId.FaxSubTreeEdit.Equals(i_commandParameter.Id))
            {
                returnValue = canExecuteFaxSubTreeEditCommand(i_commandParameter);
            }
            else if (DtCommandId.FaxSubTreeDelete.Equals(i_commandParameter.Id))
            {
                returnValue = canExecuteFaxSubTreeDeleteCommand(i_commandParameter);
            }
            else if (DtCommandId.FaxRepair.Equals(i_commandParameter.Id))
            {
                returnValue = canExecuteFaxRepairCommand(i_commandParameter);
            }
            else
            {
                // 型 bool? でコンパイルするための記述
                returnValue = null;
            }

            return returnValue;
        }

        /// <summary>
        /// アクションコマンドを実行する。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ。</param>
        public bool? Execute(CDtCommandParameter i_commandParameter)
        {

            // The chosen run method repeats its own check, so calling Execute without first
            // calling CanExecute is still gated. A handled id yields true only when the action
            // command was pushed and PushActionCommand returned true, or for repair when the crawl
            // started.
            bool? returnValue = null;

            if (null == i_commandParameter)
                return returnValue;

            // コマンド毎に実行
            if (DtCommandId.FaxLibrarySetting.Equals(i_commandParameter.Id) || DtCommandId.UI_OptionSettingiFax.Equals(i_commandParameter.Id))
            {
                returnValue = executeFaxLibrarySettingCommand(i_commandParameter);
            }
            else if (DtCommandId.FaxLibraryRemove.Equals(i_commandParameter.Id) || DtCommandId.UI_ManualDeleteOldHistory.Equals(i_commandParameter.Id))
            {
                returnValue = executeFaxLibraryRemoveCommand(i_commandParameter);
            }
            else if (DtCommandId.FaxTotalCountGet.Equals(i_commandParameter.Id))
            {
                returnValue = executeFaxTotalCountCommand(i_commandParameter);
            }
            else if (DtCommandId.FaxSubTreeAdd.Equals(i_commandParameter.Id))
            {
                returnValue = executeFaxSubTreeAddCommand(i_commandParameter);
            }
            else if (DtCommandId.FaxSubTreeEdit.Equals(i_commandParameter.Id))
            {
                returnValue = executeFaxSubTreeEditCommand(i_commandParameter);
            }
            else if (DtCommandId.FaxSubTreeDelete.Equals(i_commandParameter.Id))
            {
                returnValue = executeFaxSubTreeDeleteCommand(i_commandParameter);

            }
            else if (DtCommandId.FaxRepair.Equals(i_commandParameter.Id))
            {
                returnValue = executeFaxRepairCommand(i_commandParameter);
            }
            else
            {
                // 型 bool? でコンパイルするための記述
                returnValue = null;
            }

            return returnValue;
        }

        /// <summary>
        /// アクションコマンドクラスのインスタンスを作成します。
        /// </summary>
        /// <param name="i_actionCommandType">アクションコマンドの種別。</param>
        /// <param name="i_args">可変引数。</param>
        /// <returns>アクションコマンド。</returns>
        public IDtActionCommandInvokable GetActionCommand(
            DTActionCommandType i_actionCommandType,
            params object[] i_args
        )
        {
            return null;
        }

        /// <summary>
        /// サブコマンドマネージャを取得します。
        /// </summary>
        /// <param name="i_subCommandManagerType">サブコマンドマネージャ種別。</param>
        /// <returns>サブコマンドマネージャ。
        /// 取得できない場合は null。
        /// </returns>
        /// <remarks>
        /// 本コマンドマネージャはサブコマンドを持たないため、区分を問わず常に null を返す。
        /// </remarks>
        public IDtCommandManager GetSubCommandManager(
                    DtCommandManagerType i_subCommandManagerType
        )
        {
            return null;
        }
        #endregion

        #region プライベート メソッド

        // Fax Library アカウント設定
        private bool canExecuteFaxLibrarySettingCommand(CDtCommandParameter i_commandParameter)
        {
            if (null == i_commandParameter)
                return false;

            // 編集状態の場合
            if (true == CDtCabinetCheckCommon.IsEditMode(LogicViewModel))
            {
                // Edit mode, as reported by CDtCabinetCheckCommon.IsEditMode for the logic view
                // model, is the only thing that blocks the setting command; no tab, license or
                // selection is examined, unlike most other checks here.
                return false;
            }

            return true;
        }
        // Fax Library アカウント設定
        private bool executeFaxLibrarySettingCommand(CDtCommandParameter i_commandParameter)
        {
            // Starts false so that every early exit, including a failed check, reports false, and
            // the finally block logs whatever value is current when the method leaves.
            bool returnValue = false;

            try
            {
                // メソッドの開始
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // This guard sits inside the try, so even a null parameter produces a matching
                // start and end log pair, with result false.
                if (null == i_commandParameter)
                    return returnValue;

                // 実行可能かどうか判定
                if (this.canExecuteFaxLibrarySettingCommand(i_commandParameter))
                {
                    // The setting command is not given the selected node: it receives a newly
                    // built tree item around a view item created from an empty string, with null
                    // and false as the first and third constructor arguments,
                    // MethodGetItemListTotalMaxCount and the current browser type.
                    CDtViewItemInfoAdapter viewItemInfo = CDtViewItemInfoAdapter.CreateInstance(string.Empty);

                    CDtTreeItemViewModel viewItemInfoModel = new CDtTreeItemViewModel(
                            null, viewItemInfo, false,
                            CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount,
                            LogicViewModel.Agent.Browser.Type);

                    // アクションコマンドを作成します。
                    CDtFaxLibrarySettingCommand actionCommand = new CDtFaxLibrarySettingCommand(
                            LogicViewModel, i_commandParameter, viewItemInfoModel);

                    // アクションコマンドを発行します。
                    returnValue = LogicViewModel.ActionCommandInvoker.PushActionCommand(actionCommand);
                     
                }
            }
            finally
            {
                // メソッドの終了
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", returnValue);
            }

            return returnValue;
        }

        // Fax Library アカウント削除
        private bool canExecuteFaxLibraryRemoveCommand(CDtCommandParameter i_commandParameter)
        {
            if (null == i_commandParameter)
                return false;

            // 編集状態の場合
            if (true == CDtCabinetCheckCommon.IsEditMode(LogicViewModel))
            {
                return false;
            }

            // Removal also requires the navigation helper to hold data for the fax folder tab,
            // which the setting check does not ask for; edit mode is tested first, so it wins when
            // both fail.
            if (false == LogicViewModel.Agent.NavigationHelper.ContainsNavigationData(DtTabId.FaxFolderTab ))
            {
                return false;
            }

            return true;
        }
        // Fax Library アカウント削除
        private bool executeFaxLibraryRemoveCommand(CDtCommandParameter i_commandParameter)
        {
            bool returnValue = false;

            try
            {
                // メソッドの開始
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (null == i_commandParameter)
                    return returnValue;

                // 実行可能かどうか判定
                if (this.canExecuteFaxLibraryRemoveCommand(i_commandParameter))
                {

                    // Built exactly as in the setting path, so the delete command also gets a
                    // fresh tree item rather than the node selected in the navigation pane.
                    CDtViewItemInfoAdapter viewItemInfo = CDtViewItemInfoAdapter.CreateInstance(string.Empty);

                    CDtTreeItemViewModel viewItemInfoModel = new CDtTreeItemViewModel(
                            null, viewItemInfo, false,
                            CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount,
                            LogicViewModel.Agent.Browser.Type);

                    // アクションコマンドを作成します。
                    CDtFaxLibraryDeleteCommand actionCommand = new CDtFaxLibraryDeleteCommand(
                            LogicViewModel, i_commandParameter, viewItemInfoModel);

                    // アクションコマンドを発行します。
                    returnValue = LogicViewModel.ActionCommandInvoker.PushActionCommand(actionCommand);
                     
                }
            }
            finally
            {
                // メソッドの終了
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", returnValue);
            }

            return returnValue;
        }

        // ライブラリ内文書総数
        private bool canExecuteFaxTotalCountCommand(CDtCommandParameter i_commandParameter)
        {
            if (null == i_commandParameter)
                return false;


            // The tab is tested first, so on any other tab the method returns false before the
            // license lookup and the navigation pane query run.
            if (DtTabId.FaxFolderTab != LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id)
            {
                return false;
            }

            // Faxライブラリライセンスを持っていない
            if (false == CDtFaxLibraryCommon.IsValidFaxLibLicense())
            {
                return false;
            }

            //---------------------
            // ナビゲーション上のモデルを取得
            //---------------------
            IDtViewItemInfo viewItem = CDtCabinetCommandUtility.GetNavigarionPaneSelectedFaxLibrary(
                LogicViewModel);

            if (null == viewItem)
            {
                return false;
            }

            // Two kinds of selection pass: a CDtCabinet passes at once, and a CDtSearchItemWrapper
            // passes only when IsFilter is true; any other view item type is refused. For example,
            // a wrapper whose IsFilter is false falls through the null test and returns false at
            // the IsFilter test.
            CDtSearchItemWrapper selectedInfo= viewItem as CDtSearchItemWrapper;

            if( null == selectedInfo)
            {
                if(viewItem is CDtCabinet)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }

            if (false == selectedInfo.IsFilter)
            {
                return false;
            }

            return true;
        }
        // ライブラリ内文書総数
        private bool executeFaxTotalCountCommand(CDtCommandParameter i_commandParameter)
        {
            bool returnValue = false;

            // Unlike the setting and remove paths, this and the three filter paths hand the action
            // command the SelectedNavigationNode as read at execution time, not a newly built tree
            // item.
            try
            {
                // メソッドの開始
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (null == i_commandParameter)
                    return returnValue;

                // 実行可能かどうか判定
                if (this.canExecuteFaxTotalCountCommand(i_commandParameter))
                {
                    // アクションコマンドを作成します。
                    CDtFaxLibraryTotalCountGetCommand actionCommand = new CDtFaxLibraryTotalCountGetCommand(
                            LogicViewModel, i_commandParameter,
                            LogicViewModel.Agent.Browser.Status.SelectedNavigationNode);

                    // アクションコマンドを発行します。
                    returnValue = LogicViewModel.ActionCommandInvoker.PushActionCommand(actionCommand);
                 
                }
            }
            finally
            {
                // メソッドの終了
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", returnValue);
            }

            return returnValue;
        }



        /// サブツリー追加
        private bool canExecuteFaxSubTreeAddCommand(CDtCommandParameter i_commandParameter)
        {
            if (null == i_commandParameter)
                return false;

            // Uses the same tab gate, license gate and GetNavigarionPaneSelectedFaxLibrary lookup
            // as the total-count check, in the same order, but is stricter about the selection
            // type.
            if (DtTabId.FaxFolderTab != LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id)
            {
                return false;
            }

            // Faxライブラリライセンスを持っていない
            if (false == CDtFaxLibraryCommon.IsValidFaxLibLicense())
            {
                return false;
            }

            //---------------------
            // ナビゲーション上のモデルを取得
            //---------------------
            IDtViewItemInfo viewItem = CDtCabinetCommandUtility.GetNavigarionPaneSelectedFaxLibrary(
                LogicViewModel);

            if (null == viewItem)
            {
                return false;
            }

            // ライブラリノードのみ
            if(viewItem is CDtCabinet)
            {
                return true;
            }

            // Reaching here means the selection was another view item type, such as a
            // CDtSearchItemWrapper, which the total-count check would accept when it is a filter
            // but adding refuses.
            return false;
        }
        // サブツリー追加
        private bool executeFaxSubTreeAddCommand(CDtCommandParameter i_commandParameter)
        {

            bool returnValue = false;

            try
            {
                // メソッドの開始
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (null == i_commandParameter)
                    return returnValue;

                // 実行可能かどうか判定
                if (this.canExecuteFaxSubTreeAddCommand(i_commandParameter))
                {
                    // アクションコマンドを作成します。
                    CDtFaxLibraryFilterAddCommand actionCommand = new CDtFaxLibraryFilterAddCommand(
                            LogicViewModel, i_commandParameter,
                            LogicViewModel.Agent.Browser.Status.SelectedNavigationNode);

                    // アクションコマンドを発行します。
                    returnValue = LogicViewModel.ActionCommandInvoker.PushActionCommand(actionCommand);
                 
                }
            }
            finally
            {
                // メソッドの終了
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", returnValue);
            }

            return returnValue;
        }

        /// サブツリー編集
        private bool canExecuteFaxSubTreeEditCommand(CDtCommandParameter i_commandParameter)
        {
            if (null == i_commandParameter)
                return false;

            if (DtTabId.FaxFolderTab != LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id)
            {
                return false;
            }

            // Edit reads SelectedNavigationNode directly instead of going through
            // GetNavigarionPaneSelectedFaxLibrary, and tests the license last, after all the
            // selection tests.
            CDtTreeItemViewModel targetItemViewModel = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

            if( null == targetItemViewModel )
            {
                return false;
            }

            CDtSearchItemWrapper selectedInfo= targetItemViewModel.ViewItem as CDtSearchItemWrapper;

            if( null == selectedInfo)
            {
                return false;
            }

            // The || short-circuits, so FilterData is read only when IsFilter is true; a filter
            // whose FilterData.IsEditable is false is refused even though it is selected on the
            // fax tab.
            if((false == selectedInfo.IsFilter) ||
                (false == selectedInfo.FilterData.IsEditable))
            {
                return false;
            }

            // Faxライブラリライセンスを持っていない
            if (false == CDtFaxLibraryCommon.IsValidFaxLibLicense())
            {
                return false;
            }

            return true;
        }
        // サブツリー編集
        private bool executeFaxSubTreeEditCommand(CDtCommandParameter i_commandParameter)
        {

            bool returnValue = false;

            try
            {
                // メソッドの開始
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (null == i_commandParameter)
                    return returnValue;

                // 実行可能かどうか判定
                if (this.canExecuteFaxSubTreeEditCommand(i_commandParameter))
                {
                    // アクションコマンドを作成します。
                    CDtFaxLibraryFilterEditCommand actionCommand = new CDtFaxLibraryFilterEditCommand(
                            LogicViewModel, i_commandParameter,
                            LogicViewModel.Agent.Browser.Status.SelectedNavigationNode);

                    // アクションコマンドを発行します。
                    returnValue = LogicViewModel.ActionCommandInvoker.PushActionCommand(actionCommand);
                 
                }
            }
            finally
            {
                // メソッドの終了
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", returnValue);
            }

            return returnValue;
        }

        /// サブツリー削除
        private bool canExecuteFaxSubTreeDeleteCommand(CDtCommandParameter i_commandParameter)
        {
            if (null == i_commandParameter)
                return false;

            if (DtTabId.FaxFolderTab != LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id)
            {
                return false;
            }

            // The conditions and their order match the edit check exactly, so a filter that can be
            // edited can also be deleted, and one that cannot be edited cannot be deleted.
            CDtTreeItemViewModel targetItemViewModel = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

            if( null == targetItemViewModel )
            {
                return false;
            }

            CDtSearchItemWrapper selectedInfo= targetItemViewModel.ViewItem as CDtSearchItemWrapper;

            if( null == selectedInfo)
            {
                return false;
            }

            if((false == selectedInfo.IsFilter) ||
                (false == selectedInfo.FilterData.IsEditable))
            {
                return false;
            }

            // Faxライブラリライセンスを持っていない
            if (false == CDtFaxLibraryCommon.IsValidFaxLibLicense())
            {
                return false;
            }
            return true;
        }
        // サブツリー削除
        private bool executeFaxSubTreeDeleteCommand(CDtCommandParameter i_commandParameter)
        {

            // Delete is the only filter path that can stop after its check passes without pushing
            // anything, because a confirmation prompt stands between the check and the push.
            bool returnValue = false;

            try
            {
                // メソッドの開始
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (null == i_commandParameter)
                    return returnValue;

                // 実行可能かどうか判定
                if (this.canExecuteFaxSubTreeDeleteCommand(i_commandParameter))
                {
                    //メッセージボックスを表示して、「はい」が選択されたら、フィルタを削除
                    if (CDtBrowserMessageBoxHelper.ShowMessageBox(
                            LogicViewModel.Agent.OwnerWindow,
                            CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0023"))
                            .MessageResult != DtMessageResult.Yes)
                    {
						// Any answer other than Yes returns false from inside the try; the finally
						// block still logs the end with result false, and no command is created or
						// pushed.
						return false;
					}

                    // アクションコマンドを作成します。
                    CDtFaxLibraryFilterDeleteCommand actionCommand = new CDtFaxLibraryFilterDeleteCommand(
                            LogicViewModel, i_commandParameter,
                            LogicViewModel.Agent.Browser.Status.SelectedNavigationNode);

                    // アクションコマンドを発行します。
                    returnValue = LogicViewModel.ActionCommandInvoker.PushActionCommand(actionCommand);
                 
                }
            }
            finally
            {
                // メソッドの終了
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", returnValue);
            }

            return returnValue;
        }
        // Fax取得再構築
        private bool canExecuteFaxRepairCommand(CDtCommandParameter i_commandParameter)
        {
            if (null == i_commandParameter)
                return false;


            // Repair needs the fax folder tab selected but does not look at the selected node: it
            // always targets the first node of the fax folder tab's navigation collection.
            if (DtTabId.FaxFolderTab != LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id)
            {
                return false;
            }

            // Faxライブラリライセンスを持っていない
            if (false == CDtFaxLibraryCommon.IsValidFaxLibLicense())
            {
                return false;
            }

            // A null or empty collection refuses the command, and only element [0] is examined; it
            // must be a CDtCabinet whose IsConnected is true. Other nodes in the collection play
            // no part.
            CDtNavigationObservableCollection NavigationCabinets = LogicViewModel.Agent.NavigationHelper.GetNavigationNodes(DtTabId.FaxFolderTab);

            if (null == NavigationCabinets || NavigationCabinets.Count == 0)
            {
                return false;
            }

            CDtCabinet cabinet = NavigationCabinets[0].ViewItem as CDtCabinet;

            if (null == cabinet)
            {
                return false;
            }

            if (false == cabinet.IsConnected)
            {
                return false;
            }

            return true;
        }
        // Fax取得再構築
        private bool executeFaxRepairCommand(CDtCommandParameter i_commandParameter)
        {
            bool returnValue = false;

            try
            {
                // メソッドの開始
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (null == i_commandParameter)
                    return returnValue;

                // 実行可能かどうか判定
                if (this.canExecuteFaxRepairCommand(i_commandParameter))
                {
                    // The check already found these nodes, but the collection is fetched again
                    // here, so the same null, empty and type guards are repeated before index [0]
                    // and the cast are used.
                    CDtNavigationObservableCollection NavigationCabinets = LogicViewModel.Agent.NavigationHelper.GetNavigationNodes(DtTabId.FaxFolderTab);

                    if (null == NavigationCabinets || NavigationCabinets.Count == 0)
                    {
                        return returnValue;
                    }

                    CDtCabinet targetCabinet = NavigationCabinets[0].ViewItem as CDtCabinet;

                    if (null == targetCabinet)
                    {
                        return returnValue;
                    }

                    // ライブラリ取得設定済みチェック
                    if (targetCabinet.ItemCount == FAX_LIBRARY_ITEMCOUNT_UNGET)
                    {
                        // ライブラリを取得していないので表示
                        CDtBrowserMessageBoxHelper.ShowMessageBox(
                            LogicViewModel.Agent.OwnerWindow,
                            CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FHL_0047",
                                    CDtBrowserErrorCodeManager.Instance.GetProperty("001")));
                        // A cabinet whose ItemCount equals FAX_LIBRARY_ITEMCOUNT_UNGET stops after
                        // this message, before the confirmation prompt, with result false; any
                        // other count, including zero, carries on to the prompt.
                        return returnValue;
                    }

                    //メッセージボックスを表示して、「はい」が選択されたら、再構築を開始
                    if (CDtBrowserMessageBoxHelper.ShowMessageBox(
                            LogicViewModel.Agent.OwnerWindow,
                            CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FHL_0048"))
                            .MessageResult != DtMessageResult.Yes)
                    {
                        // Declining the confirmation returns false before anything contacts the
                        // library, so no connection attempt or crawl happens.
                        return returnValue;
                    }

                    // Fax再構築

                    string FaxLibHost = targetCabinet.Address;

                    // This block only tests that the library at the cabinet's Address can be
                    // reached. The library data, protocol handler and connection manager are built
                    // from that address and Connect is called with the owner window; none of these
                    // objects is passed to the crawl that follows.
                    try
                    {
                        // Fax アドレスからライブラリマネージャ情報を取得
                        CDtLibraryData libData = CDtFaxLibraryManager.GetFaxInstance().GetLibrary(FaxLibHost);

                        // プロトコルハンドラー作成
                        IDtProtocolHandler protocol = CDtFaxLibraryManager.GetFaxInstance().CreateProtocolHandler(libData);

                        // コネクションマネージャー
                        IDtConnectionManager connMng = CDtFaxLibraryManager.GetFaxInstance().CreateConnectionManager(libData, protocol);

                        // ヘルスチェック
                        CDtBrowserDialogOwnerWindowInfo OwnerInfo = new CDtBrowserDialogOwnerWindowInfo(LogicViewModel.Agent.OwnerWindow);

                        // A false Connect result ends the repair with result false and no message
                        // from this method, just like the connection exception below.
                        if (false == connMng.Connect(OwnerInfo))
                        {
                            // メッセージは出さない
                            return returnValue;
                        }

                    }
                    catch (CDtLibraryConnectionException e)
                    {
                        // ヘルスチェックでエラーが返ってきた場合は出力元で表示済み
                        CDtDefines.Logger.LogErrorException(e);
                        return returnValue;
                    }
                    catch (Exception e)
                    {
                        // Any other failure while looking up the library, building the handler or
                        // connecting is logged and reported with the error code property "003" in
                        // the message, and the repair stops with result false.
                        CDtDefines.Logger.LogErrorException(e);

                        CDtBrowserMessageBoxHelper.ShowMessageBox(
                            LogicViewModel.Agent.OwnerWindow,
                            CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("003")));

                        return returnValue;
                    }


                    // 再構築
                    try
                    {
                        // StartCrawl receives the same Address used for the connection test and
                        // DtFaxCrawlType.New; returnValue becomes true only when it returns
                        // without throwing, which is the method's only true result.
                        CDtFaxLibraryManager.GetFaxInstance().StartCrawl(targetCabinet.Address,DtFaxCrawlType.New);
                        returnValue = true;

                    }
                    catch (CDtDMSException e)
                    {
                        // A CDtDMSException from StartCrawl is logged and reported with the error
                        // code property "002". Exception types not caught here leave the method
                        // after the finally block logs result false.
                        CDtDefines.Logger.LogErrorException(e);

                        CDtBrowserMessageBoxHelper.ShowMessageBox(
                            LogicViewModel.Agent.OwnerWindow,
                            CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("002")));

                        return returnValue;
                    }
                }
            }
            finally
            {
                // メソッドの終了
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", returnValue);
            }

            // Also reached when the repair check fails, in which case false comes back with no
            // message shown.
            return returnValue;
        }
        #endregion
    }

}
