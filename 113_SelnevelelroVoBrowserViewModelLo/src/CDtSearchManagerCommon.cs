/*
 * Static helpers that keep the main browser's search box and the separate search window in step
 * with the current location, and that build, check, edit and delete search conditions. A location
 * update starts from the present tree item and sends its address to each window agent picked by
 * the DtSearchManagerTypes flags. The toolbar is then refreshed through the shared static Listener
 * and BrowserListener on CDtLogicViewModel. Condition checks go through connectedLibrary, which
 * asks Listener.SearchLocation to connect or switch the library; the shared SearchLocation fields
 * are read back afterwards. Most methods act only when the calling view model's browser is the
 * main browser, and they touch the search window only once its content has been rendered.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>検索マネージャのUI画面ユーティリティクラスです。</summary>
    public static class CDtSearchManagerCommon
    {
        /// <summary>検索実行場所となっている現在地(Root階層含む)のツリーを取得します。</summary>
        /// <param name="i_logicViewModel">ビューモデルの処理を担当するクラスインスタンスを指定して下さい。</param>
        /// <returns>検索時の検索場所に設定する現在地情報(TreeViewのアイテム情報)を返します。</returns>
        public static CDtTreeItemViewModel GetPresentLocationDirectoryItem(CDtLogicViewModel i_logicViewModel)
        {
            // Delegates to CDtSearchLocation. A null result is treated by the callers here as
            // having no current location: they use an empty address and build no cabinet fields.
            return CDtSearchLocation.GetPresentLocationDirectoryItem(i_logicViewModel);
        }

        /// <summary>検索実行場所となったツリー情報を取得します。</summary>
        /// <param name="i_searchAgent">検索専用UI情報の存在するUIAgentを指定して下さい。</param>
        /// <returns>検索実行場所となったツリー情報を返します。</returns>
        public static CDtTreeItemViewModel GetExecutedSearchPlaceTreeItem(CDtUIAgent i_searchAgent)
        {
            // The executed search place is stored as the ParentNode of the search-window agent's
            // file list data. A null agent, or an agent whose browser is not the Search type,
            // gives null instead of another window's folder.
            if (i_searchAgent != null)
            {
                if (DtBrowserType.Search.Equals(i_searchAgent.Browser.Type))
                {
                    return i_searchAgent.Browser.Status.FileListData.ParentNode;
                }
            }

            return null;
        }

        /// <summary>検索実行場所となったツリー情報を更新します。</summary>
        /// <param name="i_searchAgent">検索専用UI情報の存在するUIAgentを指定して下さい。</param>
        /// <param name="i_executedTreeItem">検索場所となっているツリー情報を指定して下さい。</param>
        public static void SetExecutedSearchPlaceTreeItem(CDtUIAgent i_searchAgent, CDtTreeItemViewModel i_executedTreeItem)
        {
            // Only an agent of the Search browser type stores an executed place. Calls made with
            // any other agent, or with null, change nothing.
            if (i_searchAgent != null)
            {
                if (DtBrowserType.Search.Equals(i_searchAgent.Browser.Type))
                {
                    // 未検索の場合に対して、検索場所となるツリー情報が未設定の場合は
                    // カラムを初期化して、列ヘッダ側に他の階層用のカラム情報から表示されないように制御します
                    if (i_executedTreeItem == null)
                    {
                        // The result items are emptied before ColumnConfig is reset. That way a
                        // later call sees neither old rows nor an old column layout for the "not
                        // yet searched" state.
                        i_searchAgent.FileListHelper.ClearFileListItems();

                        // NBZ.X00_Limit_2 対応 カラム情報初期化処理を追加
                        ////『未検索』を表示される為、カラム情報を初期化する
                        i_searchAgent.Browser.Status.FileListData.ColumnConfig = null;
                    }

                    // ParentNode is assigned whether the value is null or not.
                    // GetExecutedSearchPlaceTreeItem reads back this same field, so the two
                    // methods form a getter and setter pair over the search window's file list
                    // data.
                    i_searchAgent.Browser.Status.FileListData.ParentNode = i_executedTreeItem;
                }
            }
        }

        /// <summary>
        /// インターフェイスキャビネット切断メッセージOK押下時に
        /// 検索ファイル名を更新する為、検索実行場所名を差し替える
        /// </summary>
        /// <param name="i_logicViewModel">LogicViewModelオブジェクト</param>
        /// <param name="i_isDisconnect">キャビネット接続状態</param>
        /// <param name="i_searchManagerTypes">検索マネージャタイプ</param>
        /// <remarks>
        /// 【】タブ情報は存在する検索窓のみ保持する仕様の為、未検索窓から検索実行された場合
        /// 検索実行場所名の情報は消失してしまう
        /// 本メソッドでは、切断されたキャビネット情報を保持した検索窓が存在する場合のみ
        /// 有効となる。
        /// </remarks>
        public static void UpdateSearchWindowCabinetDisconnect(CDtLogicViewModel i_logicViewModel, bool i_isDisconnect, DtSearchManagerTypes i_searchManagerTypes)
        {
            // try/finally pairs LogFunctionStart with LogFunctionEnd on every exit, including the
            // early return for a null view model and any exception thrown by the listeners.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtSearchManagerCommon." + CIwLogger.GetMethodName("UpdateSearchWindowCabinetDisconnect"),
                    "i_isDisconnect={0};i_searchManagerTypes={1}",
                    i_isDisconnect,
                    i_searchManagerTypes);

                // A null view model ends the method quietly. Unlike the other public methods here,
                // it is not passed to ValidateArgument, and the finally block still writes the end
                // log.
                if (i_logicViewModel == null)
                {
                    return;
                }

                // Only a call made from the main browser does anything. A call whose agent is the
                // search window returns without changing either window.
                if (i_logicViewModel.Agent.Browser.Type.Equals(DtBrowserType.MainBrowser))
                {
                    if (i_searchManagerTypes.HasFlag(DtSearchManagerTypes.SearchManager))
                    {
                        CDtUIAgent searchWindowAgent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                        if (searchWindowAgent != null)
                        {
                            CDtTreeItemViewModel executedSearchPlaceTreeItem = GetExecutedSearchPlaceTreeItem(searchWindowAgent);
                            // The search window's results are dropped only when the executed place
                            // has a root whose ViewItem is an IDtRootItemInfo reporting
                            // IsConnected false. Example: a search ran under a root that is now
                            // disconnected. SetExecutedSearchPlaceTreeItem(agent, null) then
                            // empties the list, clears ColumnConfig and ParentNode, and the
                            // listener rebuilds the column display. A connected root, or a root
                            // that is not an IDtRootItemInfo, keeps the results.
                            if (executedSearchPlaceTreeItem != null && executedSearchPlaceTreeItem.RootNode != null)
                            {
                                IDtRootItemInfo itemInfo = executedSearchPlaceTreeItem.RootNode.ViewItem as IDtRootItemInfo;
                                if (itemInfo != null && !itemInfo.IsConnected)
                                {
                                    SetExecutedSearchPlaceTreeItem(searchWindowAgent, null);

                                    // The column display is rebuilt after the executed place is
                                    // cleared, so the header matches the emptied list rather than
                                    // the columns of the disconnected cabinet.
                                    CDtLogicViewModel.Listener.InitializedColumnDisplay();
                                }
                            }
                        }
                    }

                    // i_isDisconnect controls only the location refresh. The result reset above
                    // depends on the root's IsConnected state, not on this flag, so it can happen
                    // even when the flag is false.
                    if (i_isDisconnect)
                    {
                        // [Task7857] インターフェイスキャビネットにおけるWDTのハングアップ修正
                        // 本処理に前提条件関数を追加して、影響のある処理は呼ばないようにする
                        UpdateSearchLocation(i_logicViewModel, i_searchManagerTypes);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtSearchManagerCommon." + CIwLogger.GetMethodName("UpdateSearchWindowCabinetDisconnect"));
            }
        }

        /// <summary>検索場所を更新する</summary>
        /// <param name="i_logicViewModel">ビューモデルの処理を担当するクラスインスタンスを指定して下さい。</param>
        /// <param name="i_searchManagerTypes">検索マネージャタイプ</param>
        public static void UpdateSearchLocation(CDtLogicViewModel i_logicViewModel, DtSearchManagerTypes i_searchManagerTypes)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtSearchManagerCommon." + CIwLogger.GetMethodName("UpdateSearchLocation"), "i_searchManagerTypes={0}", i_searchManagerTypes);

                // A null view model is handed to ValidateArgument and whatever it returns is used.
                // The code below dereferences Agent.Browser without checking again.
                if (i_logicViewModel == null)
                {
#pragma warning disable 0618
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
#pragma warning restore 0618
                }

                // Only a main-browser caller refreshes locations. The search window is updated
                // from here, never from its own view model.
                if (i_logicViewModel.Agent.Browser.Type.Equals(DtBrowserType.MainBrowser))
                {
                    // The empty string remains when there is no present tree item. Both windows
                    // then receive an empty location text instead of a stale one.
                    string presentLocation = string.Empty;

                    // 現在地を取得
                    CDtTreeItemViewModel locationTreeItem = GetPresentLocationDirectoryItem(i_logicViewModel);

                    if (locationTreeItem != null)
                    {
                        // The present tree item's ViewItem.Address is the single text sent to the
                        // main browser's search box and to the search window. Because the flags
                        // are tested with HasFlag, one call can update both: the main browser
                        // first, then the search window.
                        presentLocation = locationTreeItem.ViewItem.Address;
                    }

                    // 検索窓の場合
                    if (i_searchManagerTypes.HasFlag(DtSearchManagerTypes.BrowserSearchManager)
                        && i_logicViewModel.Agent != null)
                    {
                        /* 基本的にUIスレッドからの処理呼出なのでInvokeは使用せずに直接処理を実行する */
                        SetSearchCurrentLocation(
                            i_logicViewModel.GetTargetAgent(DtBrowserType.MainBrowser),
                            presentLocation,
                            true,
                            false,
                            DtBrowserType.MainBrowser);

                        // 画面ツールバーの検索窓項目を更新する。
                        CDtLogicViewModel.BrowserListener.UpdateSearchLocation(i_logicViewModel, presentLocation);
                    }

                    // 検索専用画面の場合
                    if (i_searchManagerTypes.HasFlag(DtSearchManagerTypes.SearchManager))
                    {
                        // The search window is skipped until its content has been rendered. Before
                        // that, neither its location nor its selected index is touched.
                        CDtUIAgent searchWindowAgent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                        if (searchWindowAgent != null && searchWindowAgent.Browser.Status.SearchViewModel.IsContentRendered)
                        {
                            // The selected location index is read before SetSearchCurrentLocation
                            // replaces the location text, and written back afterwards through
                            // SetLocationIndex. This re-applies the entry the user had chosen
                            // after the refresh.
                            int selectedLocationIndex = searchWindowAgent.Browser.Status.SearchViewModel.SearchLocationIndex;

                            /* 基本的にUIスレッドからの処理呼出なのでInvokeは使用せずに直接処理を実行する */
                            SetSearchCurrentLocation(searchWindowAgent, presentLocation, true, false, DtBrowserType.Search);

                            // IsSearchCondition is reset and the search-window listener's toolbar
                            // refreshed only when the window's location type is Nowhere after the
                            // update. A window that shows a real location keeps its
                            // search-condition state.
                            if(DtSearchLocationType.Nowhere.Equals(searchWindowAgent.Browser.Status.SearchViewModel.SearchLocationType))
                            {
                            // 無意味な条件クリアを防止
                            CDtLogicViewModel.Listener.IsSearchCondition = false;
                            
                            // 画面ツールバーの検索窓項目を更新する。
                            CDtLogicViewModel.Listener.UpdateSearchLocation(i_logicViewModel, presentLocation);
                            }
                            
                            // Restores the index captured before the update. It runs whether or
                            // not the location type was Nowhere.
                            searchWindowAgent.SearchHelper.SetLocationIndex(selectedLocationIndex);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtSearchManagerCommon." + CIwLogger.GetMethodName("UpdateSearchLocation"));
            }
        }

        /// <summary>ファイル一覧を元に画面の情報を設定する。</summary>
        /// <param name="i_logicViewModel">ビューモデルの処理を担当するクラスインスタンスを指定して下さい。</param>
        /// <remarks>描画前に実行する必要がある。</remarks>
        public static void UpdateSearchLocationInvalid(CDtLogicViewModel i_logicViewModel)
        {
            try
            {
                // Clears the search location in both windows. The main browser is always reset
                // when its agent exists; the search window is reset only when its content is
                // rendered.
                CDtDefines.Logger.LogFunctionStart("CDtSearchManagerCommon." + CIwLogger.GetMethodName("UpdateSearchLocationInvalid"));

                if (i_logicViewModel == null)
                {
#pragma warning disable 0618
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
#pragma warning restore 0618
                }

                // 検索窓の場合
                CDtUIAgent browserAgent = i_logicViewModel.GetTargetAgent(DtBrowserType.MainBrowser);
                // The search-window branch sits inside this check. With no main-browser agent,
                // neither window is cleared.
                if (browserAgent != null)
                {
                    // 画面系の設定
                    // [BTS-016] 検索条件3.0対応 Task 5704:[NBZ][CABB]キャビネット区別呼称の検索位置名称が保持されない
                    browserAgent.SearchHelper.SetLocation(DtSearchLocationType.Nowhere, string.Empty, false);

                    // 画面ツールバーの検索窓項目をクリアする。
                    CDtLogicViewModel.BrowserListener.UpdateSearchLocation(i_logicViewModel, string.Empty);

                    // 検索専用画面の場合
                    CDtUIAgent searchWindowAgent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                    // SetLocation is called with Nowhere and an empty string, then the type is
                    // read again. IsSearchCondition and the toolbar are reset only if the window
                    // actually reports Nowhere after that call.
                    if (searchWindowAgent != null && searchWindowAgent.Browser.Status.SearchViewModel.IsContentRendered)
                    {
                        // [BTS-016] 検索条件3.0対応 Task 5704:[NBZ][CABB]キャビネット区別呼称の検索位置名称が保持されない
                        searchWindowAgent.SearchHelper.SetLocation(DtSearchLocationType.Nowhere, string.Empty /*Task5920 Add*/, false);

                        // 無意味な条件クリアを防止
                        if (DtSearchLocationType.Nowhere.Equals(searchWindowAgent.Browser.Status.SearchViewModel.SearchLocationType))
                        {
                            CDtLogicViewModel.Listener.IsSearchCondition = false;

                            // 画面ツールバーの検索窓項目をクリアする。
                            CDtLogicViewModel.Listener.UpdateSearchLocation(i_logicViewModel, string.Empty);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtSearchManagerCommon." + CIwLogger.GetMethodName("UpdateSearchLocationInvalid"));
            }
        }

        /// <summary>検索場所を含む文字列を設定する。</summary>
        /// <param name="i_agent">UIエージェント</param>
        /// <param name="i_location">場所</param>
        /// <param name="i_canExcuteSearch">検索実行可能フラグ</param>
        /// <param name="i_isCurrentCheck">カレントチェック</param>
        /// <param name="i_browserType">実行したブラウザ</param>
        public static void SetSearchCurrentLocation(CDtUIAgent i_agent, string i_location, bool i_canExcuteSearch, bool i_isCurrentCheck, DtBrowserType i_browserType)
        {
            // [BTS-0081] ブラウザ検索高精度化対応①
            // 外に切り出したので、リダイレクトするのみ
            CDtSearchUpdate.SetSearchCurrentLocation(i_agent, i_location, i_canExcuteSearch, i_isCurrentCheck, i_browserType);
        }

        /// <summary>検索条件コントロールの活性状態を更新する。(3.0 非ダイレクト属性検索処理対応)</summary>
        /// <param name="i_logicViewModel">ビューモデルの処理を担当するクラスインスタンスを指定して下さい</param>
        /// <param name="i_cabinet">選択キャビネット情報</param>
        public static void UpdateSearchConditionControlIsEnable(CDtLogicViewModel i_logicViewModel, CDtCabinet i_cabinet)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtSearchManagerCommon." + CIwLogger.GetMethodName("UpdateSearchConditionControlIsEnable"));

                if (i_logicViewModel == null)
                {
#pragma warning disable 0618
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
#pragma warning restore 0618
                }

                // Nothing changes when the cabinet is null or disconnected, or when
                // GetCanAttributeSearch reports true. Only a connected cabinet without attribute
                // search has its separate capabilities pushed to the controls.
                if (i_cabinet != null)
                {
                    // キャビネットが切断中、検索対象でない場合、対象としない
                    if (i_cabinet.IsConnected)
                    {
                        // [Task2961] 履歴(検索条件)類似度上げ対応
                        // 3.0制御を若干変更
                        if (CDtSearchLocation.GetCanAttributeSearch(i_cabinet) == false)
                        {
                            // ブラウザ
                            CDtUIAgent browserAgent = i_logicViewModel.GetTargetAgent(DtBrowserType.MainBrowser);
                            if (browserAgent != null)
                            {
                                // The second argument is always false. The other three come from
                                // the cabinet's direct-attribute, database and category search
                                // capabilities, each queried through CDtSearchLocation.
                                CDtSearchUpdate.UpdateSearchControlIsEnableForAttributeSearch(
                                    browserAgent,
                                    false /* 3.0:Always Unused*/,
                                    CDtSearchLocation.GetCanAttributeSearchDirectly(i_cabinet),
                                    CDtSearchLocation.GetCanDataBaseSearch(i_cabinet), 
                                    CDtSearchLocation.GetCanCategorySearch(i_cabinet));
                                
                                // The search window is handled only inside the main-browser
                                // branch, so it is not updated when there is no main-browser
                                // agent. It also needs rendered content and a location type other
                                // than Nowhere.
                                CDtUIAgent searchWindowAgent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                                if (searchWindowAgent != null && searchWindowAgent.Browser.Status.SearchViewModel.IsContentRendered)
                                {
                                    // 現在地が未設定の場合は制御しない
                                    if (!DtSearchLocationType.Nowhere.Equals(searchWindowAgent.Browser.Status.SearchViewModel.SearchLocationType))
                                    {
                                        CDtSearchUpdate.UpdateSearchControlIsEnableForAttributeSearch(
                                            searchWindowAgent,
                                            false /* 3.0:Always Unused*/,
                                            CDtSearchLocation.GetCanAttributeSearchDirectly(i_cabinet),
                                            CDtSearchLocation.GetCanDataBaseSearch(i_cabinet), 
                                            CDtSearchLocation.GetCanCategorySearch(i_cabinet));
                                    }
                                }
                            }
                        }                        
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtSearchManagerCommon." + CIwLogger.GetMethodName("UpdateSearchConditionControlIsEnable"));
            }
        }

        /// <summary>検索履歴に検索条件を登録する。</summary>
        /// <param name="i_searchAgent">検索窓の場合は対象ウィンドウ情報、検索専用画面の場合は検索専用画面情報</param>
        /// <param name="i_searchCond">検索条件</param>
        /// <param name="i_cabinetAddress">キャビネットアドレス</param>
        public static void AddSearchHistory(CDtUIAgent i_searchAgent, CDtSearchConditionData i_searchCond, string i_cabinetAddress)
        {
            // [BTS-0081] ブラウザ検索高精度化対応①
            // 外に切り出したので、リダイレクトするのみ
            CDtSearchUpdate.AddSearchHistory(i_searchAgent, i_searchCond, i_cabinetAddress);
        }

        /// <summary>検索結果一覧の情報を初期化する。</summary>
        /// <param name="i_searchAgent">検索窓の場合は対象ウィンドウ情報、検索専用画面の場合は検索専用画面情報</param>
        /// <param name="i_locationData">ロケーションデータ</param>
        [System.CLSCompliant(false)]
        public static void ClearFileListView(CDtUIAgent i_searchAgent, IDtLocationData i_locationData)
        {
            // A null agent or null location data returns before anything is cleared, so the result
            // list stays as it was.
            if (i_searchAgent == null
                || i_locationData == null)
            {
                return;
            }

            // [BTS-0403]検索条件の詳細度を向上させるため属性検索のためのデータ保持を追加する
            // 検索結果を消去する
            i_searchAgent.FileListHelper.ClearFileListItems();

            // The column logic runs only when a ColumnConfig exists, and that config is set to
            // null at the end of this branch. A second call therefore only clears the items and
            // leaves the column lists alone.
            if (i_searchAgent.Browser.Status.FileListData.ColumnConfig != null)
            {
                // The column display is rebuilt from scratch when the previous result's logical
                // root address differs from i_locationData (compared ignoring case) or when any
                // link in the ParentNode chain is null. Otherwise the column order list is
                // refilled from the old config. Example: old root address equal to the new
                // location except for case: ColumnOrderList becomes the IDs of AllColumns in their
                // stored order.
                if (i_searchAgent.Browser.Status.FileListData.ParentNode == null
                    || i_searchAgent.Browser.Status.FileListData.ParentNode.LogicalRootNode == null
                    || i_searchAgent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem == null
                    || !i_locationData.EqualsLocation(i_searchAgent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
                {
                    CDtLogicViewModel.Listener.InitializedColumnDisplay();
                }
                else
                {
                    // カラム表示順番の情報をクリア
                    if (CDtLogicViewModel.Listener.ColumnOrderList.Count != 0)
                    {
                        // Clearing before adding makes the list hold exactly the IDs of
                        // AllColumns. When AllColumns is null, the list ends up empty.
                        CDtLogicViewModel.Listener.ColumnOrderList.Clear();
                    }

                    // 初期表示の情報のまま表示する。
                    if (i_searchAgent.Browser.Status.FileListData.ColumnConfig.AllColumns != null)
                    {
                        foreach (CDtColumnInfo allColumn in i_searchAgent.Browser.Status.FileListData.ColumnConfig.AllColumns)
                        {
                            CDtLogicViewModel.Listener.ColumnOrderList.Add(allColumn.ID);
                        }
                    }
                }

                i_searchAgent.Browser.Status.FileListData.ColumnConfig = null;
            }
        }

        /// <summary>検索データ情報から画面情報を検索結果一覧を設定する。</summary>
        /// <param name="i_logicViewModel">論理処理情報</param>
        /// <param name="i_navigationTreeItem">ナビゲーション情報</param>
        /// <param name="i_condition">検索条件情報</param>
        public static void SetFileListView(CDtLogicViewModel i_logicViewModel, CDtTreeItemViewModel i_navigationTreeItem, CDtSearchConditionData i_condition)
        {
            // Any null argument, or the lack of a search-window agent, leaves the result view
            // unchanged.
            if (i_logicViewModel == null
                || i_navigationTreeItem == null
                || i_condition == null)
            {
                return;
            }

            CDtUIAgent agent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
            if (agent == null)
            {
                return;
            }

            CDtTreeItemViewModel rootItem = i_navigationTreeItem.LogicalRootNode;

            // 階層のカラム取得のため、Navigationの行動制御を変更するためのItem
            if (rootItem == null)
            {
                // When the navigation item has no logical root, a new tree item over the
                // condition's cabinet is built, with a parent item over the same cabinet. It is
                // made its own logical root and given the navigation item's RootNode, so
                // GetGridView receives a hierarchy whose root is the cabinet.
                rootItem = new CDtTreeItemViewModel(
                    new CDtTreeItemViewModel(
                        null,
                        i_condition.Cabinet as IDtViewItemInfo,
                        false,
                        CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount,
                        i_logicViewModel.Agent.Browser.Type,
                        true),
                    i_condition.Cabinet as IDtViewItemInfo,
                    false,
                    CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount,
                    i_logicViewModel.Agent.Browser.Type,
                    true);
                rootItem.LogicalRootNode = rootItem;
                rootItem.RootNode = i_navigationTreeItem.RootNode;
            }

            // [Task5254]
            CDtColumnConfig cof = i_logicViewModel.CabinetPlugInDataManager.SearchGridViewManager.GetGridView(rootItem, i_logicViewModel, i_condition);

            // [Task5254] 検索結果キャビネットパス文字列取得処理修正
            CDtCabinet cabi = rootItem.LogicalRootNode.ViewItem as CDtCabinet;
            // The cabinet is taken from the logical root's ViewItem, and its Address keys
            // InitLibrary together with the column config just obtained from GetGridView.
            i_logicViewModel.CabinetPlugInDataManager.SearchGridViewManager.InitLibrary(cabi.Address, cof);

            // The result list is forced to the File list type and given a comparer when none
            // exists. It is then emptied before the new column config is assigned, so old rows are
            // never shown under the new columns.
            if (!agent.Browser.Status.FileListData.FileListType.Equals(DtFileListType.File))
            {
                agent.Browser.Status.FileListData.FileListType = DtFileListType.File;
            }

            if (agent.Browser.Status.FileListData.Sort.ListViewComparer == null)
            {
                agent.Browser.Status.FileListData.Sort.ListViewComparer = new CDtListItemComparer();
            }

            if (agent.Browser.Status.FileListItems.Count != 0)
            {
                agent.FileListHelper.ClearFileListItems();
            }

            agent.Browser.Status.FileListData.ColumnConfig = cof;

            // InitColumnOrderList is filled only while it is empty. The first column set seen
            // becomes the initial order, and later calls do not append duplicate IDs.
            if (CDtLogicViewModel.Listener.InitColumnOrderList.Count == 0
                && cof != null
                && cof.AllColumns != null)
            {
                foreach (CDtColumnInfo allColumn in cof.AllColumns)
                {
                    CDtLogicViewModel.Listener.InitColumnOrderList.Add(allColumn.ID);
                }
            }
        }

        /// <summary>[BTS-014]デスクトップ検索検索範囲 HARD/FLEXライブラリ接続処理を行う</summary>
        /// <param name="i_logicViewModel">ビューモデルの処理を担当するクラスインスタンスを指定して下さい</param>
        /// <param name="i_address">DMSアドレス</param>        
        /// <param name="i_library">ライブラリアドレス</param>
        /// <param name="i_isDiffUseDB">選択バインダ情報が対象とするバインダ情報と異なる場合、必ずTRUEを指定する</param>
        /// <returns>検索処理結果：CANCELとなった場合、再度検索処理の実行を促す</returns>
        public static DtResultType CheckLibraryConnected(CDtLogicViewModel i_logicViewModel, string i_address, string i_library, bool i_isDiffUseDB)
        {
            // Cancel is the default, so a caller whose browser is not the main browser always gets
            // Cancel without any connection attempt.
            DtResultType ret = DtResultType.Cancel;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtSearchManagerCommon." + CIwLogger.GetMethodName("CheckLibraryConnected"), "i_isDiffUseDB={0}", i_isDiffUseDB);

                if (i_logicViewModel == null)
                {
#pragma warning disable 0618
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
#pragma warning restore 0618
                }

                // A null address and a null library are passed to ValidateArgument in turn, just
                // like the view model above, and the returned values are used.
                if (i_address == null)
                {
#pragma warning disable 0618
                    i_address = CDtBrowserUtility.ValidateArgument<string>(i_address, "i_address");
#pragma warning restore 0618
                }

                if (i_library == null)
                {
#pragma warning disable 0618
                    i_library = CDtBrowserUtility.ValidateArgument<string>(i_library, "i_library");
#pragma warning restore 0618
                }

                DtBrowserType type = i_logicViewModel.Agent.Browser.Type;
                if (type.Equals(DtBrowserType.MainBrowser))
                {
                    // connectedLibrary connects or switches the library through
                    // Listener.SearchLocation. On Success, the location now stored there is
                    // checked against i_address, and an improper location turns the result into
                    // Cancel. Any result other than Success from connectedLibrary is returned
                    // unchanged.
                    ret = connectedLibrary(i_logicViewModel, i_address, i_library, i_isDiffUseDB);

                    if (DtResultType.Success.Equals(ret))
                    {
                        // 検索する位置が正しいかを確認する。
                        if (!CDtSearchCheck.IsProperSearchConditionLocation(
                            i_logicViewModel,
                            CDtLogicViewModel.Listener.SearchLocation.LibraryTreeViewItem,
                            CDtLogicViewModel.Listener.SearchLocation.Cabinet,
                            i_address))
                        {
                            // 正しくない場合、キャンセルにする。
                            ret = DtResultType.Cancel;
                        }
                        else
                        {
                            ret = DtResultType.Success;
                        }
                    }
                }

                return ret;
            }
            finally
            {
                // The end log records the value held in ret, which is still Cancel if an exception
                // leaves the method before a result is assigned.
                CDtDefines.Logger.LogFunctionEnd("CDtSearchManagerCommon." + CIwLogger.GetMethodName("CheckLibraryConnected"), "result={0}", ret);
            }
        }

        /// <summary>検索条件に記録された場所が正しいかどうかを確認する。</summary>
        /// <param name="i_logicViewModel">ビューモデルの処理を担当するクラスインスタンスを指定して下さい。</param>
        /// <param name="io_condition">検索条件情報インスタンスを指定して下さい。</param>
        /// <param name="i_isTabInfo">タブ情報を登録されていない場合、メッセージを出力しない場合に指定します。</param>
        /// <returns>成功：成功を示す。失敗：失敗を示す。キャンセル：タブ情報がない場合、キャンセルにする場合がある。</returns>
        /// <remarks>[BTS-014]変更：処理は成功、キャンセル、失敗のいずれかで返す。変更前の処理はキャビネット切断時はメッセージを出して、失敗する処理でした。またバインダ切替を行う仕様を追加しています。</remarks>
        [SecurityCritical]
        public static DtResultType CheckSearchConditionLocation(CDtLogicViewModel i_logicViewModel, CDtSearchConditionData io_condition, bool i_isTabInfo)
        {
            // Returns Cancel for a non-main-browser caller. Otherwise it returns the connection
            // result, possibly changed to Continue or Cancel by the prompts below.
            DtResultType ret = DtResultType.Cancel;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtSearchManagerCommon." + CIwLogger.GetMethodName("CheckSearchConditionLocation"), "i_isTabInfo={0}", i_isTabInfo);

                if (i_logicViewModel == null)
                {
#pragma warning disable 0618
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
#pragma warning restore 0618
                }

                if (io_condition == null)
                {
#pragma warning disable 0618
                    io_condition = CDtBrowserUtility.ValidateArgument<CDtSearchConditionData>(io_condition, "i_condition");
#pragma warning restore 0618
                }

                DtBrowserType type = i_logicViewModel.Agent.Browser.Type;
                if (type.Equals(DtBrowserType.MainBrowser))
                {
                    // IsSearchCondition is set before connecting. UpdateSearchLocation and
                    // UpdateSearchLocationInvalid set it back to false when the search window ends
                    // at Nowhere, and connectedLibrary can reach UpdateSearchLocation.
                    CDtLogicViewModel.Listener.IsSearchCondition = true;

                    CDtUIAgent uiAgent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                    // Warning boxes are owned by the search window when it exists, otherwise by
                    // the calling browser's own window.
                    Window ownerWindow = uiAgent != null ? uiAgent.OwnerWindow : i_logicViewModel.Agent.OwnerWindow;

                    // 検索条件情報を取得する。
                    CDtSearchConditionData searchCondition = io_condition;

                    // 切り替えたライブラリ情報を取得する。
                    CDtTreeItemViewModel viewItem = CDtLogicViewModel.Listener.GetSearchLocationDirectoryItem(i_logicViewModel);

                    // [BTS-014]バインダ切替時、キャビネット情報、ライブラリ情報を選択した情報に更新すること。
                    // 一旦保持※InterfaceCabinetへの切替のみ影響を受けるため。
                    bool isDiffUseAnotherDB = false;

                    // The condition is rewritten only when the present search location's cabinet
                    // and the condition's cabinet both have library data with different
                    // LibraryMode values. In that case the condition takes the present cabinet and
                    // tree item, and isDiffUseAnotherDB is set. Example: modes 1 and 2 lead to
                    // both fields being replaced and the flag being true; equal modes leave the
                    // condition as it is.
                    if (viewItem != null)
                    {
                        // [BTS-014]仕様追加。
                        // バインダ切替の対象となるのは、キャビネットの場合のみ。
                        CDtCabinet spCabinet = viewItem.ViewItem as CDtCabinet;
                        // searchCondition is the same object as io_condition, so the overwrites
                        // below are visible to the caller.
                        CDtCabinet cdCabinet = io_condition.Cabinet as CDtCabinet;

                        // 利用DB情報が異なる場合のみ。
                        if (spCabinet != null
                            && spCabinet.LibraryData != null
                            && cdCabinet != null
                            && cdCabinet.LibraryData != null)
                        {
                            int libraryMode = spCabinet.LibraryData.LibraryMode;

                            // ハード、確認用ファイルが異なる場合
                            if (!libraryMode.Equals(cdCabinet.LibraryData.LibraryMode))
                            {
                                // 検索画面内の「検索場所」として情報が保持される為、「検索条件に設定された場所」で利用されていた
                                // キャビネット、ツリー情報を上書きしておく。
                                searchCondition.Cabinet = spCabinet;
                                searchCondition.LocationRootTreeViewItem = viewItem;
                                isDiffUseAnotherDB = true;
                            }
                        }
                    }

                    // ライブラリと検索条件中の接続確認を行う。
                    ret = connectedLibrary(i_logicViewModel, searchCondition.Location, searchCondition.Root, isDiffUseAnotherDB);

                    // SearchLocation is read after connecting, so rootAddress, treeViewItem and
                    // cabinet reflect any switch that connectedLibrary made.
                    string rootAddress = CDtLogicViewModel.Listener.SearchLocation.RootAddress;
                    CDtTreeItemViewModel treeViewItem = CDtLogicViewModel.Listener.SearchLocation.LibraryTreeViewItem;
                    CDtCabinet cabinet = CDtLogicViewModel.Listener.SearchLocation.Cabinet;

                    if (DtResultType.Success.Equals(ret))
                    {
                        // 検索条件情報のライブラリをバインダと一致させる。
                        if (!searchCondition.Root.Equals(rootAddress, StringComparison.OrdinalIgnoreCase))
                        {
                            // On success, the condition's Root is replaced by the connected root
                            // address whenever the two differ other than by case. The caller's
                            // condition then names the root that was actually used.
                            searchCondition.Root = rootAddress;
                        }

                        // 検索する位置が正しいかを確認する。
                        if (!CDtSearchCheck.IsProperSearchConditionLocation(
                            i_logicViewModel,
                            treeViewItem,
                            cabinet,
                            searchCondition.Location))
                        {
                            // 良れば、タブ情報を保持しているかどうかで、メッセージの出力の有無を決める
                            // 上記の判定で引っかかる場合は、検索条件情報を作成する際に不備があることになる。
                            if (i_isTabInfo)
                            {
                                // This warning uses error code property "001". The
                                // failed-connection path below shows the same message id with
                                // property "011".
                                CDtMessageData warningMessage = CDtMessageDataCommon.CreateBrowserMessageData(
                                                                null,
                                                                "MG_SEA_0007",
                                                                CDtBrowserErrorCodeManager.Instance.GetProperty("001"));

                                CDtMessageBoxResultData result = CDtBrowserMessageBoxHelper.ShowMessageBox(
                                                                 ownerWindow,
                                                                 warningMessage);

                                // OKを押して、検索場所を設定する。
                                if (DtMessageResult.OK.Equals(result.MessageResult))
                                {
                                    // Pressing OK returns Continue (tab info not found), so the caller can go on
                                    // to set a search place. Any other button returns Cancel.
                                    ret = DtResultType.Continue;
                                }
                                else
                                {
                                    // それ以外は、キャンセルにする。
                                    ret = DtResultType.Cancel;
                                }
                            }
                            else
                            {
                                // タブ情報なしの場合、検索条件情報を直さずにキャンセル。
                                ret = DtResultType.Cancel;
                            }
                        }
                    }
                    else
                    {
                        // i_isTabInfo = trueだと、確認メッセージ無しで保持しているライブラリ情報と同じかを判定する。
                        // 正しくない場合は、確認メッセージを出す。
                        if (i_isTabInfo)
                        {
                            // 保存したライブラリのアドレスと異なる場合は、メッセージを表示する。
                            if (DtResultType.Cancel.Equals(ret))
                            {
                                // With tab info, a Cancel from connecting shows a prompt only when
                                // no cabinet is held or when the condition's LocationLibrary
                                // differs, ignoring case, from the held cabinet address. A Cancel
                                // for the same cabinet returns Cancel silently, and other
                                // non-Success results are returned unchanged.
                                if (cabinet == null || (cabinet != null && !io_condition.LocationLibrary.Equals(cabinet.Address, StringComparison.OrdinalIgnoreCase)))
                                {
                                    CDtMessageData warningMessage = CDtMessageDataCommon.CreateBrowserMessageData(
                                                                    null,
                                                                    "MG_SEA_0007",
                                                                    CDtBrowserErrorCodeManager.Instance.GetProperty("011"));

                                    CDtMessageBoxResultData result = CDtBrowserMessageBoxHelper.ShowMessageBox(
                                                                     ownerWindow,
                                                                     warningMessage);

                                    // OKを押して、検索場所を設定する。
                                    if (DtMessageResult.OK.Equals(result.MessageResult))
                                    {
                                        ret = DtResultType.Continue;
                                    }
                                    else
                                    {
                                        // それ以外は、キャンセルにする。
                                        ret = DtResultType.Cancel;
                                    }
                                }
                            }
                        }
                    }
                }

                // Continue is returned only after the user presses OK on one of the two warnings.
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtSearchManagerCommon." + CIwLogger.GetMethodName("CheckSearchConditionLocation"), "result={0}", ret);
            }
        }

        /// <summary>検索条件データを生成します。</summary>
        /// <param name="i_logicViewModel">ビューモデルの処理を担当するクラスインスタンスを指定して下さい。</param>
        /// <param name="i_isEasy">簡易検索条件を設定する場合は、trueを指定して下さい。</param>
        /// <param name="i_easySearchWord">簡易検索の場合に簡易検索条件を指定して下さい。</param>
        /// <returns>検索条件データを返します。</returns>
        public static CDtSearchConditionData CreateSearchCondition(CDtLogicViewModel i_logicViewModel, Boolean i_isEasy, String i_easySearchWord)
        {
            // 取得した検索条件を設置して返却する。
            CDtSearchConditionData condition = null;

            // The cabinet is taken from the logical root only when both LogicalRootNode and
            // RootNode exist. Without it, the condition is returned without location fields.
            CDtTreeItemViewModel treeItem = CDtSearchManagerCommon.GetPresentLocationDirectoryItem(i_logicViewModel);
            CDtCabinet cabinet = null;
            if (treeItem != null
                && treeItem.LogicalRootNode != null
                && treeItem.RootNode != null)
            {
                cabinet = treeItem.LogicalRootNode.ViewItem as CDtCabinet;
            }

            if (i_isEasy)
            {
                // Easy and detail conditions differ in the second constructor argument and in
                // which Valid flag is set. Only the detail variant receives item properties, and
                // only the easy variant stores the word list.
                condition = new CDtSearchConditionData("0", null);
                condition.EasySearchValid = true;
                condition.DetailSearchValid = false;
                condition.EasySearchWordList = i_easySearchWord;
            }
            else
            {
                condition = new CDtSearchConditionData("0", "2.0");
                condition.EasySearchValid = false;
                condition.DetailSearchValid = true;

                // プロパティ情報取得
                // キャビネットの場所とSearchContainerから取得する場所で変わるのでキャビネットの情報を使用する
                IList<CDtItemProperty> pl = getSearchProperties(i_logicViewModel, cabinet);
                // getSearchProperties gives an empty list for a null cabinet. Otherwise it gives
                // MAX_PROPERTY_NUM references to the file-name property, or an empty list when no
                // such property qualifies.
                condition.SetSearchItemProperty(pl);
            }

            if (cabinet != null)
            {
                // Location is the present item's address and Root is its RootNode's address.
                // LocationLibrary is the cabinet address, which is also the key looked up in
                // SearchCabinetInfo below.
                condition.Location = treeItem.ViewItem.Address;
                condition.LocationRootTreeViewItem = treeItem.RootNode;
                condition.Root = treeItem.RootNode.ViewItem.Address;
                condition.LocationLibrary = cabinet.Address;
                condition.Cabinet = cabinet;

                // Contain returns an index into parallel flag arrays. A non-negative index copies
                // five stored flags. A negative one sets only IsUnusedIndexSearch from the cabinet
                // library's initial value and leaves the other four as the constructor set them.
                int searchCabinetIndex = CDtSearchHelper.SearchContainer.SearchCabinetInfo.Contain(condition.LocationLibrary);
                if (searchCabinetIndex >= 0)
                {
                    condition.IsUnusedIndexSearch = CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsUnusedIndexSearch[searchCabinetIndex];
                    condition.IsUnusedDataBaseSearch = CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsUnusedDataBaseSearch[searchCabinetIndex];
                    condition.IsCategoryContentsSearch = CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsCategoryContentsSearch[searchCabinetIndex];
                    condition.IsCategoryIndexSearch = CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsCategoryIndexSearch[searchCabinetIndex];
                    condition.IsCategorySynonymDictionarySearch = CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsCategorySynonymDictionarySearch[searchCabinetIndex];
                }
                else
                {
                    // [Task6389] 検索マネージャをバックグラウンド移行対応障害再修正
                    // [BTS-0403] 実行する検索のキャビネットが保持されていない場合は、初期値を使用するように修正
                    condition.IsUnusedIndexSearch = CDtSearchUtility.GetInitialValueUnusedIndex(cabinet.LibraryData, false);
                }
            }

            // A condition object is always returned. When no cabinet was found, its location
            // fields keep their constructor values.
            return condition;
        }

        /// <summary>簡易検索専用。検索条件オブジェクトを生成します。</summary>
        /// <param name="i_logicViewModel">ビューモデルの処理を担当するクラスインスタンスを指定して下さい。</param>
        /// <param name="i_easySearchText">簡易検索文字</param>
        /// <param name="io_resultData">処理結果</param>
        /// <returns>検索条件オブジェクト</returns>
        /// <remarks>上位のキャビネットとライブラリから検索条件情報を生成します。</remarks>
        public static CDtSearchConditionData CreateEasySearchDetailConditaionData(CDtLogicViewModel i_logicViewModel, String i_easySearchText, CDtResultData io_resultData)
        {
            if (i_logicViewModel == null)
            {
#pragma warning disable 0618
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
#pragma warning restore 0618
            }

            if (io_resultData == null)
            {
#pragma warning disable 0618
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
#pragma warning restore 0618
            }

            int index = 0;
            // Null text becomes empty so that Split and Substring below never see null. The
            // fallback easy conditions still receive the caller's i_easySearchText unchanged.
            string easySearchText = string.IsNullOrEmpty(i_easySearchText) ? string.Empty : i_easySearchText;
            CDtItemProperty targetProperty = null;

            string easySearchPropertyString = string.Empty;
            // Both the half-width and the full-width colon split the text. Only the part before
            // the first separator is used as a property name; the rest, including any further
            // colons, becomes the value. Example: "Name:abc:d" gives property "Name" and
            // Substring(5, 10 - 5), which is "abc:d".
            string[] easySearchSeparateText = easySearchText.Split(new string[] { ":", "：" }, StringSplitOptions.None);

            // <数値:文字>型かどうか
            if (easySearchSeparateText.Length > 1)
            {
                easySearchPropertyString = easySearchSeparateText[0];
                easySearchText = easySearchText.Substring(
                                 easySearchPropertyString.Length + 1,
                                 easySearchText.Length - (easySearchPropertyString.Length + 1));
            }

            // 簡易条件を詳細条件に載せ替えて、簡易検索とさせない。
            CDtSearchConditionData condition = CreateSearchCondition(i_logicViewModel, false, string.Empty);

            // 検索プロパティ情報を探すが、適当なものがなければ、簡易検索を行う。
            if (!string.IsNullOrEmpty(easySearchPropertyString))
            {
                // 検索条件が検索プロパティに等しいかどうか。
                foreach (CDtItemProperty property in i_logicViewModel.Agent.Browser.Status.SearchViewModel.ItemProperties)
                {
                    // Each item property's display name is converted to its search-property form
                    // and compared ignoring case. The first match wins, so a later property with
                    // the same converted name is never chosen.
                    string name = CDtBrowserConvertUtility.ItemPropertyNameToSearchPropertyName(property.DisplayName);
                    if (easySearchPropertyString.Equals(name, StringComparison.OrdinalIgnoreCase))
                    {
                        targetProperty = property;
                        break;
                    }
                }

                // アイテムのプロパティがなければ。
                if (null == targetProperty)
                {
                    // An unknown property name falls back to an easy condition over the whole
                    // original text, colon included, and reports Success.
                    condition = CreateSearchCondition(i_logicViewModel, true, i_easySearchText);
                    io_resultData.Result = DtResultType.Success;
                    return condition;
                }

                // The position of the matched property within ItemProperties is what
                // SearchProperty[0] stores.
                index = i_logicViewModel.Agent.Browser.Status.SearchViewModel.ItemProperties.IndexOf(targetProperty);

                // 検索文字列の状態で区別する。
                // {カラム:}のみのテキストだった場合
                if (string.IsNullOrEmpty(easySearchText))
                {
                    // 続いて簡易検索を実行できるように、OK処理を可能とする。
                    io_resultData.Result = DtResultType.Success;
                }
                else
                {
                    // The keyword is converted for the property's type. An empty result stores an
                    // error message and leaves Result unchanged, but the method still goes on to
                    // fill and return the detail condition.
                    easySearchText = CDtBrowserConvertUtility.EasySearchKeywordToSearchConditionValue(targetProperty, easySearchText);
                    if (!string.IsNullOrEmpty(easySearchText))
                    {
                        // 続いて簡易検索を実行できるように、OK処理を可能とする。
                        io_resultData.Result = DtResultType.Success;
                    }
                    else
                    {
                        io_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                         "MG_SEA_0020",
                                                         CDtBrowserErrorCodeManager.Instance.GetProperty("071"));
                    }
                }

                // 情報が詳細のデータ量に収まらなければ、endする。
                if (condition.SearchProperty.Count < CDtDetailSearchConstants.MAX_PROPERTY_NUM
                    || condition.SearchItemName.Count < CDtDetailSearchConstants.MAX_PROPERTY_NUM
                    || condition.SearchPropertyName.Count < CDtDetailSearchConstants.MAX_PROPERTY_NUM
                    || condition.SearchItemProperty.Count < CDtDetailSearchConstants.MAX_PROPERTY_NUM
                    || condition.SearchValue.Count < CDtDetailSearchConstants.MAX_PROPERTY_NUM
                    || condition.SearchOperator.Count < CDtDetailSearchConstants.MAX_PROPERTY_NUM
                    || condition.ValueType.Count < CDtDetailSearchConstants.MAX_PROPERTY_NUM)
                {
                    // 条件をクリアしておく。
                    condition = CreateSearchCondition(i_logicViewModel, true, i_easySearchText);
                    // Reached when any of the seven per-row lists has fewer than MAX_PROPERTY_NUM
                    // entries. The half-built detail condition is replaced by an easy condition
                    // over the original text, and Result becomes Success even if an error message
                    // was stored above.
                    io_resultData.Result = DtResultType.Success;

                    return condition;
                }

                // From here on, every one of the seven lists has at least MAX_PROPERTY_NUM
                // entries, so rows 0 through MAX_PROPERTY_NUM - 1 are in range for the writes
                // below.
                condition.IsEditMode = false; // 編集モードでないようにする。
                condition.SearchItemType = CDtDetailSearchConstants.SEARCH_TARGET_ALL;

                // 0番目の条件のみを保持する。
                // プロパティ情報を保持する。
                condition.SearchProperty[0] = index;
                condition.SearchItemName[0] = targetProperty.Item;
                condition.SearchPropertyName[0] = targetProperty.DisplayName;
                condition.SearchItemProperty[0] = targetProperty;

                // SearchValueは、ビュー変換をされている地のままとせねばならない。
                // これを外部でしてはならないので、ビュー変換をしたものを入れる。
                // 場合によって置いて、簡易検索となる。
                condition.SearchValue[0] = easySearchText;

                // 検索条件等は0番目をあらかじめ指定しておいて、検索時に使用する。
                // 検索条件は、テキストとしたときの最初の値を持っておく。
                Collection<DT_VALUE_TYPE_OPERATOR_BIND> conditions = null;
                // Row 0 uses the first operator offered for the property's format and text type,
                // and its value type comes from the same pair.
                conditions = CDtDetailSearchConstants.GetOperators(targetProperty.Format, targetProperty.TextType);
                condition.SearchOperator[0] = conditions[0].SearchOperator;
                condition.ValueType[0] = CDtDetailSearchConstants.GetValueType(targetProperty.Format, targetProperty.TextType);

                // 1番目以降の詳細検索の情報は、中途半端な情報を参照しないように初期化しておく。
                for (int i = 1; i < CDtDetailSearchConstants.MAX_PROPERTY_NUM; ++i)
                {
                    condition.SearchProperty[i] = 0;
                    // Rows 1 and later point to the first item property with an empty value,
                    // Contains and StringType. This list cannot be empty here, because a match was found
                    // in it above.
                    condition.SearchItemName[i] = i_logicViewModel.Agent.Browser.Status.SearchViewModel.ItemProperties[0].Item;
                    condition.SearchPropertyName[i] = i_logicViewModel.Agent.Browser.Status.SearchViewModel.ItemProperties[0].DisplayName;
                    condition.SearchItemProperty[i] = i_logicViewModel.Agent.Browser.Status.SearchViewModel.ItemProperties[0];
                    condition.SearchValue[i] = string.Empty;
                    condition.SearchOperator[i] = DtSearchOperator.Contains;
                    condition.ValueType[i] = DtSearchValueType.StringType;
                }
            }
            else
            {
                // ここが基本となる処理。適当なプロパティがない場合は、デフォルト値設定とする。
                condition = CreateSearchCondition(i_logicViewModel, true, i_easySearchText);
                io_resultData.Result = DtResultType.Success;
            }

            return condition;
        }

        /// <summary>検索条件データ生成されている情報に、変更点がある場合のみ置き換える。</summary>
        /// <param name="i_condition">検索条件データ</param>
        /// <returns>検索条件情報インスタンス</returns>
        /// <remarks>CreateSearchConditionで生成される検索条件情報に引き渡さないデータがあるため、データの一部で埋める。</remarks>
        public static CDtSearchConditionData SetSearchConditionData(CDtSearchConditionData i_condition)
        {
            // The same instance is changed and returned, and null passes through as null. All four
            // fields come from Listener.SearchLocation, so they reflect whatever it holds at call
            // time, for example after CheckSearchConditionLocation has connected.
            CDtSearchConditionData ret = i_condition;
            if (ret != null)
            {
                ret.LocationLibrary = CDtLogicViewModel.Listener.SearchLocation.CabinetAddress;
                ret.LocationRootTreeViewItem = CDtLogicViewModel.Listener.SearchLocation.LibraryTreeViewItem;
                ret.Cabinet = CDtLogicViewModel.Listener.SearchLocation.Cabinet;

                // [BTS-014]条件指定したルート以外を利用する場合でも、キャビネット→ルートの順番で情報を周り、
                // 条件指定に記録された情報とライブラリの接続情報を確認する都合上、ルートを上書きしておく。
                ret.Root = CDtLogicViewModel.Listener.SearchLocation.RootAddress;
            }

            return ret;
        }

        /// <summary>各Library用のSearchWindowUIを初期化する</summary>
        /// <param name="i_searchAgent">UIエージェント</param>
        /// <param name="io_condition">検索条件区分</param>
        public static void UpdateEachLibrarySearchWindow(CDtUIAgent i_searchAgent, CDtSearchConditionData io_condition)
        {
            if (i_searchAgent != null
                && io_condition != null)
            {
                // Each flag is copied from the condition only when the window supports that kind
                // of search; unsupported kinds keep their current window values. The unused-index
                // flag needs both attribute and index search, while the database and category
                // flags also need their own Valid switch.
                if (i_searchAgent.Browser.Status.SearchViewModel.CanAttributeSearch
                    && i_searchAgent.Browser.Status.SearchViewModel.CanIndexSearch)
                {
                    // 未使用文書を含めて全文検索 に対する、SearchFailed制御
                    i_searchAgent.Browser.Status.SearchViewModel.IsUnusedIndexSearch = io_condition.IsUnusedIndexSearch;
                }

                if (i_searchAgent.Browser.Status.SearchViewModel.CanDataBaseSearch)
                {
//[Task2483] 設定使用時のみ、3.0相当の機能の制御に対応する。

                    if(i_searchAgent.Browser.Status.SearchViewModel.IsDataBaseSearchValid)
                    {
                        i_searchAgent.Browser.Status.SearchViewModel.IsUnusedDataBaseSearch = io_condition.IsUnusedDataBaseSearch;
                    }            
                }

                if (i_searchAgent.Browser.Status.SearchViewModel.CanCategorySearch)
                {
//[Task2483] 設定使用時のみ、3.0相当の機能の制御に対応する。
                    if(i_searchAgent.Browser.Status.SearchViewModel.IsCategorySearchValid)
                    {
                        i_searchAgent.Browser.Status.SearchViewModel.IsCategoryIndexSearch = io_condition.IsCategoryIndexSearch;
                        i_searchAgent.Browser.Status.SearchViewModel.IsCategoryContentsSearch = io_condition.IsCategoryContentsSearch;
                        i_searchAgent.Browser.Status.SearchViewModel.IsCategorySynonymDictionarySearch = io_condition.IsCategorySynonymDictionarySearch;
                    }
                }
            }
        }

        /// <summary>[BTS-0403]検索条件の詳細度を向上させるため属性検索のためのデータ保持を追加する</summary>
        /// <param name="io_condition">検索条件データ</param>
        public static void UpdateEachLibraryInvalidSettingValue(CDtSearchConditionData io_condition)
        {
            if (io_condition != null)
            {
                // Only IsUnusedIndexSearch is reset, to the cabinet library's initial value. This
                // happens only when the shared search location allows database search and holds a
                // cabinet.
                if (CDtLogicViewModel.Listener.SearchLocation.CanDataBaseSearch)
                {
                    CDtCabinet cabinet = CDtLogicViewModel.Listener.SearchLocation.Cabinet;
                    if (cabinet != null)
                    {
                        io_condition.IsUnusedIndexSearch = CDtSearchUtility.GetInitialValueUnusedIndex(cabinet.LibraryData, false);
                    }
                }
            }
        }

        /// <summary>[Task2242]検索条件が編集可能かどうかを判定する。</summary>
        /// <param name="i_condition">検索条件</param>
        /// <returns>true：編集可能 false：編集不可能</returns>
        public static bool CanEditableSearchCondition(CDtSearchConditionData i_condition)
        {
            // Editable means CanRename is true and the condition is not already in edit mode. A
            // null condition gives false.
            IDtRenameInfo condition = i_condition;
            if (condition != null)
            {
                if (condition.CanRename
                    && !condition.IsEditMode)
                {
                    // 編集可能な条件となる。
                    return true;
                }
            }

            return false;
        }

        /// <summary>[Task2242]検索条件編集モードへの切替を行う。</summary>
        /// <param name="i_condition">検索条件情報インスタンス</param>
        /// <returns>true：編集モードへ変更 false：編集モードへ変更しない。</returns>
        public static bool ChangeSearchConditionEditMode(CDtSearchConditionData i_condition)
        {
            if (i_condition == null)
            {
#pragma warning disable 0618
                i_condition = CDtBrowserUtility.ValidateArgument<CDtSearchConditionData>(i_condition, "i_condition");
#pragma warning restore 0618
            }

            // Unlike CanEditableSearchCondition, IsEditMode is not checked here. A condition
            // already in edit mode still returns true, and any renameable condition is switched
            // into edit mode.
            IDtRenameInfo condition = i_condition;
            if (condition != null)
            {
                if (condition.CanRename)
                {
                    condition.IsEditMode = true;
                    return true;
                }
            }

            return false;
        }

        /// <summary>SearchContainerから検索条件を削除し、現在の検索条件を削除する</summary>
        /// <param name="i_logicViewModel">ビューモデルの処理を担当するクラスインスタンスを指定して下さい。</param>
        /// <param name="i_condition">検索条件区分</param>
        /// <returns>成功した場合はTrue。失敗した場合はFalse</returns>
        public static bool DeleteSearchCondition(CDtLogicViewModel i_logicViewModel, CDtSearchConditionData i_condition)
        {
            if (i_logicViewModel == null)
            {
#pragma warning disable 0618
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
#pragma warning restore 0618
            }

            if (i_condition == null)
            {
#pragma warning disable 0618
                i_condition = CDtBrowserUtility.ValidateArgument<CDtSearchConditionData>(i_condition, "i_condition");
#pragma warning restore 0618
            }

            // If a null remains after validation, false is returned instead of a null dereference.
            if (i_logicViewModel != null
                && i_condition != null)
            {
                // The condition is removed first from the agent's search helper and then from the
                // shared SearchContainer. True means both calls returned, not that the condition
                // was found.
                i_logicViewModel.Agent.SearchHelper.RemoveSearchCondition(i_condition);
                CDtSearchHelper.SearchContainer.DeleteSearchCondition(i_condition);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>[BTS-016] 検索条件3.0対応 Task 5793:[NBZ][CABB]履歴(検索条件)の名称が正しく表示されない</summary>
        /// <param name="i_logicViewModel">ビューモデルの処理を担当するクラスインスタンスを指定して下さい</param>
        /// <param name="i_searchProcessType">0：BrowserSearchManager 1：SearchManager</param>        
        /// <returns>対象のUIAgent</returns>
        public static CDtUIAgent GetUIAgent(CDtLogicViewModel i_logicViewModel, DtSearchManagerTypes i_searchProcessType)
        {
            CDtUIAgent agent = null;

            if ((i_logicViewModel != null) && (i_logicViewModel.Agent != null))
            {
                // Equals compares the whole flag value, unlike the HasFlag tests used elsewhere. A
                // combined value such as BrowserSearchManager | SearchManager matches neither
                // branch and gives null.
                if (DtSearchManagerTypes.BrowserSearchManager.Equals(i_searchProcessType))
                {
                    agent = i_logicViewModel.Agent;
                }
                else if (DtSearchManagerTypes.SearchManager.Equals(i_searchProcessType))
                {
                    agent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                }
            }

            return agent;
        }

        #region 内部関数

        /// <summary>[BTS-014]検索場所として指定されたキャビネットの確認処理を行う</summary>
        /// <param name="i_logicViewModel">ビューモデルの処理を担当するクラスインスタンスを指定して下さい</param>
        /// <param name="i_address">DMSアドレス</param>
        /// <param name="i_library">ライブラリアドレス</param>
        /// <param name="i_isDiffUseDB">：選択バインダ情報が対象とするバインダ情報と異なる場合、必ずTRUEを指定する</param>
        /// <returns>接続処理の結果。変更したバインダの応じての結果。SUCESS:接続した。CANCEL:接続しなかった。CABINET_LIBRARY_FAILURE:接続失敗</returns>
        private static DtResultType connectedLibrary(CDtLogicViewModel i_logicViewModel, string i_address, string i_library, bool i_isDiffUseDB)
        {
            DtResultType ret = DtResultType.Cancel;

            // isConnected records whether the main browser's search-box root was connected before
            // the attempt. It stays false when no root info is held.
            bool isConnected = false;

            // 接続前は、バインダ検索窓が選択されていたかどうか
            if (CDtLogicViewModel.BrowserListener.SearchLocation.RootItemInfo != null)
            {
                IDtRootItemInfo rootItemInfo = CDtLogicViewModel.BrowserListener.SearchLocation.RootItemInfo;
                if (rootItemInfo != null)
                {
                    isConnected = rootItemInfo.IsConnected;
                }
            }

            // [BTS-014]ルート接続、切替が必要であれば変更するが、検索場所の変更はまだしない。
            ret = CDtLogicViewModel.Listener.SearchLocation.ConnectedLibrary(i_logicViewModel, i_address, i_library, i_isDiffUseDB);
            if (DtResultType.Success.Equals(ret))
            {
                // [BTS-014]元々、バインダ検索窓が選択されていたが、
                // 接続したことにより、現在の状態がバインダ検索窓ではなくなった場合、
                // 本機能で接続したイメージとなるので
                if (!isConnected
                    && CDtLogicViewModel.BrowserListener.SearchLocation.RootItemInfo != null)
                {
                    // The extra refresh happens only when a root that was unconnected or absent is
                    // now connected and the browser search box's root address matches the search
                    // listener's root, ignoring case. The main browser's search box is then
                    // refreshed, and a search window not at Nowhere receives the browser's current
                    // location text.
                    IDtRootItemInfo rootItemInfo = CDtLogicViewModel.BrowserListener.SearchLocation.RootItemInfo;
                    if (rootItemInfo != null)
                    {
                        // [BTS-014]接続先バインダが、選択している検索窓情報と(バインダ処理前とは異なる)同じ場合。
                        if (rootItemInfo.IsConnected
                            && CDtLogicViewModel.BrowserListener.SearchLocation.RootAddress.Equals(CDtLogicViewModel.Listener.SearchLocation.RootAddress, StringComparison.OrdinalIgnoreCase))
                        {
                            // 画面ツールバーの検索窓項目をクリアする。バインダに対する現在地情報を入力する。
                            // ※次の更新処理で現在地情報を変更しない:バインダ接続処理を呼ぶと、再描画時に検索窓情報が復帰する場合がある為
                            CDtSearchManagerCommon.UpdateSearchLocation(i_logicViewModel, DtSearchManagerTypes.BrowserSearchManager);

                            //検索専用は、検索場所を表示させない為、項目を上書きしておく
                            CDtUIAgent searchWindowAgent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                            if (searchWindowAgent != null)
                            {
                                if (!DtSearchLocationType.Nowhere.Equals(searchWindowAgent.Browser.Status.SearchViewModel.SearchLocationType))
                                {
                                    // The text is read from the main browser's SearchViewModel
                                    // after the refresh above, so the search window shows the same
                                    // location as the browser's search box.
                                    string presentLocation = i_logicViewModel.Agent.Browser.Status.SearchViewModel.GetLocation();
                                    CDtSearchManagerCommon.SetSearchCurrentLocation(searchWindowAgent, presentLocation, true, false, DtBrowserType.Search);
                                }
                            }
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>検索プロパティ情報を取得します。</summary>
        /// <param name="i_logicViewModel">ビューモデルの処理を担当するクラスインスタンスを指定して下さい。</param>
        /// <param name="i_cabinet">検索を行うキャビネット情報を指定して下さい。</param>
        /// <returns>検索プロパティ情報を返します。</returns>
        private static IList<CDtItemProperty> getSearchProperties(CDtLogicViewModel i_logicViewModel, CDtCabinet i_cabinet)
        {
            // A new empty collection is returned for a null cabinet, for null BasicProperties, or
            // when no property passes the file-name test.
            IList<CDtItemProperty> properties = new Collection<CDtItemProperty>();

            if (i_cabinet == null)
            {
                return properties;
            }

            IList<CDtItemProperty> sortProperties = null;

            // プロパティアイテム選択インスタンスが無い場合は、キャビネットのプロパティをそのまま使用する
            if (i_cabinet.BasicProperties != null)
            {
                // BasicProperties are reordered by PropertyItemsSelector when one exists. When
                // BasicProperties is null, sortProperties stays null and the empty list is
                // returned.
                sortProperties = i_logicViewModel.CabinetPlugInDataManager.PropertyItemsSelector != null ? i_logicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SortFilePropertyList(i_cabinet.BasicProperties) : i_cabinet.BasicProperties;
            }
            else
            {
                sortProperties = i_cabinet.BasicProperties;
            }

            // ファイル名プロパティを取得
            if (sortProperties != null)
            {
                // The localized display name of the file-name property. A property matches only if
                // it is searchable, its display name equals this text exactly (ordinal
                // comparison), and its Item is the FileLeafName key.
                string property = CDtBrowserLocalizeData.Instance.GetProperty("GL_SEA_0002_0015");
                CDtItemProperty line = null;

                foreach (CDtItemProperty p in sortProperties)
                {
                    if (p.IsSearchable)
                    {
                        if (p.DisplayName.Equals(property) && p.Item.Equals("Selnevel.elroVo.FileLeafName"))
                        {
                            // The property is accepted when its FILE bit is set, or when every
                            // bit of FILE | FOLDER is set.
                            if ((p.Owner & DtPropertyOwner.FILE) == DtPropertyOwner.FILE || (p.Owner & (DtPropertyOwner.FILE | DtPropertyOwner.FOLDER)) == (DtPropertyOwner.FILE | DtPropertyOwner.FOLDER))
                            {
                                line = p;
                                break;
                            }
                        }
                    }
                }

                // 任意の行を最大条件数分だけプロパティに渡す
                if (line != null)
                {
                    // The same property object fills all MAX_PROPERTY_NUM rows, so every detail
                    // row of a new condition starts on the file-name property.
                    for (int i = 0; i < CDtDetailSearchConstants.MAX_PROPERTY_NUM; i++)
                    {
                        properties.Add(line);
                    }
                }
            }

            return properties;
        }
        #endregion
    }
}
