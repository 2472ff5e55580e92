/*
 * Coordinates the search dock of a browser window. It forwards most location questions to the
 * inherited SearchLocation object, checks and applies search conditions, and keeps a private
 * searching flag in step with the dock's status. Instances come only from CreateInstance.
 * setIsSearching writes the flag, and GetIsSearching reads it and copies it onto the dock, so
 * IsLibraryConnected, GetSearchLocationDirectoryItem and ChangedSearchLocation each sync the dock
 * as a side effect. UpdateSearchLocation first runs the base update, which may call the overridden
 * ChangedSearchLocation, and then resets the dock's location index. Column display state is kept
 * in three lazily created collections that InitializedColumnDisplay empties.
 */
using System;
using System.Collections.Generic;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 検索コンテナを管理するクラスです。
    /// </summary>
    public class CDtSearchManager
        : CDtSearchManagerBase
    {
        #region private member var

        /// <summary>検索中フラグ</summary>
        private bool m_isSearching = false;

        /// <summary>ユーザ指定のカラム表示状態</summary>
        private Dictionary<string, bool> m_columnDisplaySetByUserDic;

        /// <summary>検索結果のカラム表示順序</summary>
        private IList<string> m_columnOrderList;

        /// <summary>検索結果の初期のカラム表示順序</summary>
        private IList<string> m_initColumnOrderList;

        #endregion

        #region protected property

        /// <summary>
        /// 検索プロセスタイプ
        /// </summary>
        protected override DtSearchManagerTypes SearchProcessType
        {
            get
            {
                // The base class builds SearchLocation and SearchUpdate with this value and passes
                // it to CDtSearchManagerCommon.GetUIAgent. Overriding it makes all of that base
                // code run as the SearchManager type instead of None.
                return DtSearchManagerTypes.SearchManager;
            }
        }
        #endregion

        #region public property

        /// <summary>
        /// 検索条件の有無を設定します。
        /// </summary>
        public bool IsSearchCondition
        {
            // Only IsLibraryConnected reads this, passing it to SearchLocation.IsLibraryConnected.
            // No code in this class assigns it.
            get;
            set;
        }

        /// <summary>
        /// 検索ボタンの有無を設定します。
        /// </summary>
        public bool IsPushSearchCommand
        {
            // SetSearchingDisplayMode sets this to false whenever it gets past its early returns.
            // No code in this class sets it to true.
            get;
            set;
        }

        /// <summary>
        /// 簡易検索用キーワード
        /// </summary>
        public string EasySearchKeyword
        {
            get;
            set;
        }

        /// <summary>ユーザ指定のカラム表示状態を取得します。</summary>
        public Dictionary<string, bool> ColumnDisplaySetByUserDic
        {
            get
            {
                // The dictionary is created on first read, so callers never get null.
                // InitializedColumnDisplay clears the same instance rather than replacing it, so
                // references taken earlier stay live and see the clear.
                if (m_columnDisplaySetByUserDic == null)
                {
                    m_columnDisplaySetByUserDic = new Dictionary<string, bool>();
                }
                return m_columnDisplaySetByUserDic;
            }
        }

        /// <summary>検索結果のカラム表示順序を取得します。</summary>
        public IList<string> ColumnOrderList
        {
            get
            {
                // The list is created lazily, like the dictionary above, and is only ever cleared,
                // never replaced.
                if (m_columnOrderList == null)
                {
                    m_columnOrderList = new List<string>();
                }
                return m_columnOrderList;
            }
        }

        /// <summary>検索結果の初期のカラム表示順序を取得します。</summary>
        public IList<string> InitColumnOrderList
        {
            get
            {
                // This list is held separately from ColumnOrderList, so changing one list does not
                // change the other. Both are emptied together by InitializedColumnDisplay.
                if (m_initColumnOrderList == null)
                {
                    m_initColumnOrderList = new List<string>();
                }
                return m_initColumnOrderList;
            }
        }
        #endregion

        #region コンストラクタ/デストラクタ
        /// <summary>
        /// CDtSearchManagerクラスのインスタンスを初期化します。
        /// </summary>
        private CDtSearchManager() : base()
        {
            // 処理なし
        }
        #endregion
        #region 生成メソッド
        /// <summary>
        /// CDtSearchManagerクラスのインスタンスを生成します。
        /// </summary>
        /// <returns>CDtSearchManagerクラスのインスタンス</returns>
        public static CDtSearchManager CreateInstance()
        {
            // The constructor is private, so this factory is the only way to get an instance. Each
            // call returns a fresh manager with its own searching flag, column state and lazily
            // built location and update helpers.
            return new CDtSearchManager();
        }
        #endregion

        #region 公開メソッド

        /// <summary>
        /// 検索前の接続チェックを行う
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューModel</param>
        public CDtResultData ConnectedLibraryASync(CDtLogicViewModel i_logicViewModel, IDtViewItemInfo i_viewItemInfo, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo)
        {
            // The call and its result belong entirely to SearchLocation. This manager adds no
            // state or checks of its own.
            return this.SearchLocation.ConnectedLibraryASync(i_logicViewModel, i_viewItemInfo, i_ownerWindowInfo);
        }

        /// <summary>
        /// 検索前の接続チェックキャンセルを行う
        /// </summary>
        public void SetCancelConnectedLibraryASync()
        {
            this.SearchLocation.SetCancelConnectedLibraryASync();
        }

        /// <summary>
        /// 検索場所の対象アイテムを取得する。
        /// </summary>
        /// <param name="i_selectedTreeItemViewModel">対象の検索アイテム</param>
        /// <param name="i_logicViewModel">WindowViewModel</param>
        public CDtTreeItemViewModel GetTargetTreeItemViewModel(CDtTreeItemViewModel i_selectedTreeItemViewModel, CDtLogicViewModel i_logicViewModel)
        {
            return this.SearchLocation.GetTargetTreeItemViewModel(i_selectedTreeItemViewModel, i_logicViewModel);
        }

        /// <summary>
        /// 検索場所のディレクトリ情報を取得します。
        /// </summary>
        /// <param name="i_logicViewModel">ブラウザロジックViewModel</param>
        /// <returns>検索場所のディレクトリ情報</returns>
        public CDtTreeItemViewModel GetSearchLocationDirectoryItem(CDtLogicViewModel i_logicViewModel)
        {
            // The searching flag is read through GetIsSearching rather than from the field
            // directly, so the dock's IsSearching is brought in line before the location is looked
            // up.
            return this.SearchLocation.GetSearchLocationDirectoryItem(i_logicViewModel, GetIsSearching(i_logicViewModel));
        }

        /// <summary>
        /// ユーザ指示の検索場所を設定する。
        /// </summary>
        /// <param name="i_userSearchLocationTreeItem">ユーザ指示の検索場所</param>
        public void SetUserSearchLocationTreeItem(CDtTreeItemViewModel i_userSearchLocationTreeItem)
        {
            // The item is stored on SearchLocation, not on this manager, so InitializedListener on
            // SearchLocation is what governs its reset.
            this.SearchLocation.SetUserSearchLocationTreeItem(i_userSearchLocationTreeItem);
        }

        /// <summary>
        /// 初期化リスナー処理（検索リセット、再起動時に本メソッド呼び出して、リスナーの初期化を行う）
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューModel</param>
        public void InitializedListener(CDtLogicViewModel i_logicViewModel)
        {
            // 検索場所情報の初期化を行う
            this.SearchLocation.InitializedListener(i_logicViewModel);

            // カラム表示状態の初期化を行う
            this.InitializedColumnDisplay();
        }

        /// <summary>
        /// カラム表示状態の初期化
        /// </summary>
        public void InitializedColumnDisplay()
        {
            // All three column collections are emptied together. InitializedListener calls this
            // after resetting the location, so a reset never keeps user column choices or orders
            // from before.
            this.ColumnDisplaySetByUserDic.Clear();
            this.ColumnOrderList.Clear();
            this.InitColumnOrderList.Clear();
        }

        /// <summary>
        /// 検索条件設定
        /// </summary>
        /// <param name="i_searchAgent">検索ドック情報</param>
        /// <param name="i_condition">検索条件</param>
        /// <returns>検索条件の設定結果</returns>
        public DtResultType UpdateSearchConditionData(CDtUIAgent i_searchAgent, CDtSearchConditionData i_condition)
        {
            // Failure is the starting value, so a null agent or a null condition skips every check
            // and returns Failure. The finally block logs whatever value returnValue holds when
            // the method leaves, including when an exception escapes.
            DtResultType returnValue = DtResultType.Failure;

            try
            {
                // 操作ログ出力：処理開始
                CDtDefines.Logger.LogFunctionStart(
                    string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()),
                    null);

                if (i_searchAgent != null && i_condition != null)
                {
                    bool hasProperValues = true;
                    bool isSet = false;

                    //検索条件クローン
                    CDtSearchConditionData condition = i_condition.Clone() as CDtSearchConditionData;

                    //クローン条件
                    if (!i_condition.EasySearchValid)
                    {
                        // The property check runs only for non-easy searches. In easy-search mode
                        // hasProperValues stays true, so the helper's SetConditionData answer
                        // alone decides. The check and SetConditionData both work on the clone,
                        // not on i_condition.
                        hasProperValues = CDtSearchCheck.IsProperSearchConditionData(condition, this.SearchUpdate.Properties);
                    }

                    // A null answer leaves isSet false, so it is handled exactly like false and
                    // leads to the error message.
                    bool? result = i_searchAgent.SearchHelper.SetConditionData(condition);

                    if(result.HasValue)
                    {
                        isSet = result.Value;
                    }
                    
                    // Outcomes: proper values with a true result give Success. Any other
                    // combination shows MG_SEA_0008. If the user answers OK the method returns
                    // None; any other answer returns Failure. A caller therefore sees None when
                    // the user has acknowledged the error.
                    if (!hasProperValues || !isSet)
                    {
                        CDtMessageData data = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SEA_0008", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));

                        CDtMessageBoxResultData messageBoxResult = CDtBrowserMessageBoxHelper.ShowMessageBox(i_searchAgent.OwnerWindow , data);

                        if (DtMessageResult.OK.Equals(messageBoxResult.MessageResult))
                        {
                            returnValue = DtResultType.None;
                        }
                        else
                        {
                            returnValue = DtResultType.Failure;
                        }
                    }
                    else
                    {
                        returnValue = DtResultType.Success;
                    }
                }

                return returnValue;
            }
            finally
            {
                // 操作ログ出力：処理終了
                CDtDefines.Logger.LogFunctionEnd(
                    string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()),
                    "result={0}",
                    returnValue);
            }
        }

        /// <summary>
        /// 検索ペインクリア
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューModel</param>
        public void SearchPaneClear(CDtLogicViewModel i_logicViewModel)
        {
            try
            {
                // 操作ログ出力：処理開始
                CDtDefines.Logger.LogFunctionStart(string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()), null);

                if (i_logicViewModel == null)
                {
                    // A null argument is handed to ValidateArgument, and its return value is used
                    // from here on.
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                // ブラウザ情報を取得
                CDtUIAgent i_searchAgent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                // With no search dock open there is nothing to clear. Returning here also skips
                // the location update below.
                if (i_searchAgent == null)
                {
                    return;
                }

                // 検索ペインのクリア
                i_searchAgent.SearchHelper.Clear(false);

                // Libraryに未接続の場合
                if (!this.IsLibraryConnected(i_logicViewModel))
                {
                    // An empty field is passed on purpose. In the base update, an empty field
                    // combined with a reported change sets the dock's CanSearch to false. This
                    // override also resets the location index to -1.
                    this.UpdateSearchLocation(i_logicViewModel, string.Empty);
                }
            }
            finally
            {
                // 操作ログ出力：処理終了
                CDtDefines.Logger.LogFunctionEnd(
                    string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()),
                    null);
            }
        }

        /// <summary>
        /// 検索中の表示をするかを設定します。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューModel</param>
        /// <param name="i_searching">検索中</param>
        public void SetSearchingDisplayMode(CDtLogicViewModel i_logicViewModel, bool i_searching, Type i_type)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()),
                    "i_searching={0};i_type={1}",
                    i_searching,
                    i_type);

                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                // ブラウザ本体の場合のみ
                if (!DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type))
                {
                    // Only the main browser changes the searching display. For any other browser
                    // type the flag, the tree item and IsPushSearchCommand are all left as they
                    // were.
                    return;
                }

                // 検索ドックUI情報
                CDtUIAgent searchAgent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);

                // When turning on, the current tree item is marked only if a dock exists and its
                // location type is ThisDockArea. The flag itself is set further down in either
                // case.
                if (i_searching)
                {
                    // 検索ドックが存在する
                    if (searchAgent != null)
                    {
                        // 検索場所がこのドック領域の場合
                        if (DtSearchLocationType.ThisDockArea.Equals(searchAgent.Browser.Status.SearchViewModel.SearchLocationType))
                        {
                            // 選択場所を検索中表示にする
                            this.SearchLocation.SetSearchingCurrentLocationTreeItem(i_logicViewModel, true);
                        }
                    }
                }
                else
                {
                    // 検索中の表示を解除しようとしているが、各画面での検索動作中の場合は処理しない
                    if (i_logicViewModel.ActionCommandInvoker.ContainsMultiActionCommand(i_type, DtActionCommandRunFromType.FromMainWindow))
                    {
                        // The early return leaves everything untouched: the flag stays as it was,
                        // the tree item stays marked and IsPushSearchCommand is not reset. A later
                        // call with no pending command of i_type is needed to finish the reset.
                        return;
                    }

                    // 検索中のロックを解除する
                    this.SearchLocation.SetSearchingCurrentLocationTreeItem(i_logicViewModel, false);
                }

                // The value goes to both this manager and the dock status. With a null dock only
                // the field changes, and the dock picks it up later through GetIsSearching.
                this.setIsSearching(searchAgent, i_searching);

                // The flag is cleared on both the on and off paths, once the type check and the
                // pending-command check have passed.
                this.IsPushSearchCommand = false;

                // ドックが存在しない場合は、再表示直後のため、イベントの初期化を行う
                if (searchAgent == null)
                {
                    // This runs last, after the flag and IsPushSearchCommand are set. Besides the
                    // location reset, it also clears all column display state.
                    this.InitializedListener(i_logicViewModel);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()),
                    null);
            }
        }

        /// <summary>
        /// 検索中かどうかを取得します。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューModel</param>
        /// <returns>検索中[true],それ以外[false]を返却</returns>
        public bool GetIsSearching(CDtLogicViewModel i_logicViewModel)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()),
                    null);

                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                // 検索ドックUI情報
                CDtUIAgent searchAgent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);

                // The field always wins. When the dock's status differs, the dock is overwritten
                // with the field's value and never the other way round. For example, if the field
                // is true and the dock shows false, the dock becomes true and true is returned.
                if (searchAgent != null && searchAgent.Browser != null)
                {
                    if (searchAgent.Browser.Status.IsSearching != this.m_isSearching)
                    {
                        searchAgent.Browser.Status.IsSearching = this.m_isSearching;
                    }
                }

                return m_isSearching;
            }
            finally
            {
                // The logged value is the field at exit, which this method never changes.
                CDtDefines.Logger.LogFunctionEnd(
                    string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()),
                    "m_isSearching={0}",
                    m_isSearching);
            }
        }
        /// <summary>
        /// 検索前の検索条件データ取得
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューModel</param>
        /// <returns>検索前の検索条件データ</returns>
        public CDtSearchConditionData GetBeforeSearchConditionData(CDtLogicViewModel i_logicViewModel)
        {
            return this.SearchLocation.GetBeforeSearchConditionData(i_logicViewModel);
        }

        /// <summary>
        /// 検索前の検索条件データ設定
        /// </summary>
        /// <param name="i_beforeData">検索前データ</param>
        public void SetBeforeSearchConditionData(CDtSearchConditionData i_beforeData)
        {
            this.SearchLocation.SetBeforeSearchConditionData(i_beforeData);
        }

        /// <summary>
        /// プロパティや区分が選択された場合に、検索値履歴に追加する
        /// </summary>
        /// <param name="i_searchAgent">検索ドック情報</param>
        public void UpdateHistoryBySelectProperty(CDtUIAgent i_searchAgent)
        {
            // SearchLocation.CabinetAddress is read at the moment of the call.
            // ChangedSearchLocation calls this only after it has seen the address change.
            CDtSearchUpdate.UpdateHistoryBySelectProperty(i_searchAgent , this.SearchLocation.CabinetAddress );
        }

        /// <summary>
        /// 簡易検索キーワードの入力チェックを行う
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューModel</param>
        /// <param name="i_condition">検索条件</param>
        public bool CheckKeyword(CDtLogicViewModel i_logicViewModel, CDtSearchConditionData i_condition)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()),
                    null);
                if (i_logicViewModel == null ||
                    i_condition == null)
                {
                    // Null inputs return false at once, with no message and no change to
                    // CanSearch.
                    return false;
                }
                // Despite its name, true means the keyword or field values passed their check, and
                // that value is what the method returns.
                bool showMessage = false;

                // 検索ドックUI情報
                CDtUIAgent searchAgent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                // With no search dock none of the checks run, and the method returns false.
                if (searchAgent != null)
                {
                    // 簡易検索の場合は簡易検索モードで検索処理を行う。
                    if (i_condition.EasySearchValid)
                    {
                        // 検索キーワードの値が、無効な文字（制御文字、検索パスに使用する文字）の場合、エラーメッセージを表示する
                        if (CDtBrowserCheckUtility.ContainsBrowserInvalidWords(i_condition.EasySearchWordList))
                        {
                            //「検索キーワードには、次の文字は使用できません。(制御文字、@)」
                            CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SEA_0009", CDtBrowserErrorCodeManager.Instance.GetProperty("081"));
                            // Invalid characters show message MG_SEA_0009, and the easy search
                            // word is then cleared. showMessage stays false, so CanSearch is not
                            // touched.
                            CDtBrowserMessageBoxHelper.ShowMessageBox(searchAgent.OwnerWindow, messageData);
                            searchAgent.Browser.Status.SearchViewModel.EasySearchWord = string.Empty;
                        }
                        else
                        {
                            showMessage = true;
                        }
                    }
                    else if (CDtSearchCheck.IsProperValues(searchAgent, i_condition))
                    {
                        // For non-easy searches, the outcome comes entirely from
                        // CDtSearchCheck.IsProperValues on the agent and the condition.
                        showMessage = true;
                    }

                    //キーワードエラーでない　かつ　ロケーション情報がある
                    if (showMessage &&
                        !string.IsNullOrEmpty(i_condition.Location))
                    {
                        //ロケーション情報がLibraryだとしても、
                        //エラー値ボックスの値があれば不検索
                        bool hasConnected = this.IsLibraryConnected(i_logicViewModel);
                        // CanSearch ends up true only when the check passed, Location is
                        // non-empty, the library is connected and CheckValueBox agrees. When the
                        // library is not connected, CheckValueBox is not called and CanSearch
                        // becomes false.
                        bool isCanSearch = false;

                        if (hasConnected)
                        {
                            isCanSearch = CDtSearchCheck.CheckValueBox(i_condition);
                        }

                        //検索可能
                        searchAgent.Browser.Status.SearchViewModel.CanSearch = isCanSearch;
                    }
                }
                // When Location is empty the result still reflects the check, but CanSearch is
                // left as it was.
                return showMessage;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()),
                    null);
            }
        }

        /// <summary>
        /// 検索のロケーション情報を更新します。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューModel</param>
        /// <param name="i_currentField">現在選択しているフィールド</param>
        public override void UpdateSearchLocation(CDtLogicViewModel i_logicViewModel, string i_currentField)
        {
            //パラメータチェック
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            // The base update runs first and may call the overridden ChangedSearchLocation below,
            // which uses the searching flag and history logic.
            base.UpdateSearchLocation( i_logicViewModel , i_currentField );

            //インデックス初期化
            CDtUIAgent agent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
            if (agent != null)
            {
                // The index reset happens whenever a dock exists, even when the base update did
                // nothing because the browser is not the main one.
                agent.SearchHelper.SetLocationIndex(-1);
            }
        }

        /// <summary>
        /// Libraryを接続しているかを返します。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューModel</param>
        /// <returns>接続している場合[TRUE]</returns>
        public override bool IsLibraryConnected(CDtLogicViewModel i_logicViewModel)
        {
            // The base version passes false for both flags. This one passes IsSearchCondition and
            // the live searching flag. Because the flag is read through GetIsSearching, every
            // connection check here also syncs the dock's IsSearching.
            return this.SearchLocation.IsLibraryConnected(i_logicViewModel, this.IsSearchCondition, this.GetIsSearching(i_logicViewModel));
        }

        #endregion

        #region 保護メソッド

        /// <summary>
        /// 検索のロケーション情報の差分があるか判定を行います。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューModel</param>
        /// <param name="i_next">次の選択場所</param>
        /// <returns>true:表示更新済み。false:それ以外。</returns>
        protected override bool ChangedSearchLocation(CDtLogicViewModel i_logicViewModel, string i_next)
        {
            //パラメータチェック
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            // 検索ドックUI情報
            CDtUIAgent searchAgent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
            // The flag is read once, and reading it also writes it to the dock status before the
            // location is examined.
            bool isSearching = this.GetIsSearching(i_logicViewModel);

            // 検索中の場合
            if (searchAgent != null && isSearching)
            {
                // This mirrors the marking in SetSearchingDisplayMode, so the current tree item
                // stays shown as searching when the location changes during a search.
                if (DtSearchLocationType.ThisDockArea.Equals(searchAgent.Browser.Status.SearchViewModel.SearchLocationType))
                {
                    // 選択場所を検索中表示にする
                    this.SearchLocation.SetSearchingCurrentLocationTreeItem(i_logicViewModel, true);
                }
            }

            //変更前のアドレス
            string previousCabinetAddress = this.SearchLocation.CabinetAddress;

            //接続か判定する
            bool isConnected = this.IsLibraryConnected(i_logicViewModel);

            //ロケーションでの検索可能かを判定する
            string cabinetAddress = this.SearchLocation.CabinetAddress;

            //クロール情報の設定
            this.SearchUpdate.SetCrawlInfo(searchAgent, this.SearchLocation.Cabinet);

            // There are three paths. With no dock, attribute setup is skipped and next stays
            // empty. When the library is not connected or the address is empty, the shared cabinet
            // selection is cleared. Otherwise next takes i_next, and when the location disallows
            // attribute search the controls are updated and setup is skipped unless the dock is in
            // easy mode.
            bool isCanAttributeSearch = true;
            string next = string.Empty;

            if (searchAgent == null)
            {
                isCanAttributeSearch = false;
            }
            else if (!isConnected || string.IsNullOrEmpty(cabinetAddress))
            {
                // The selected index is reached through the type CDtSearchHelper rather than
                // through searchAgent, so clearing it is not tied to this dock.
                CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex = -1;
                isCanAttributeSearch = false;
            }
            else
            {
                next = i_next;

                //属性検索が可能かを判定する
                bool canAttributeSearch = this.SearchLocation.CanAttributeSearch;

                if (!canAttributeSearch)
                {
                    //属性検索不可
                    CDtSearchUpdate.UpdateSearchControlIsEnableForAttributeSearch(searchAgent, canAttributeSearch, this.SearchLocation.CanAttributeSearchDirectly, this.SearchLocation.CanDataBaseSearch, this.SearchLocation.CanCategorySearch);

                    //簡易検索でない場合
                    if (!searchAgent.Browser.Status.SearchViewModel.IsEasyMode)
                    {
                        // In easy mode isCanAttributeSearch stays true, so library properties are
                        // still set even though the location disallows attribute search.
                        isCanAttributeSearch = false;
                    }
                }
            }

            //索引無しの設定
            this.SetSearchIndexOptions(i_logicViewModel, i_next);

            //属性検索ができない場合は設定しない
            if (isCanAttributeSearch)
            {
                //検索場所が変わった場合は検索値履歴を更新する
                if (!string.IsNullOrEmpty(cabinetAddress) &&
                    !string.IsNullOrEmpty(previousCabinetAddress) &&
                    !cabinetAddress.Equals(previousCabinetAddress, StringComparison.OrdinalIgnoreCase))
                {
                    // History is updated only when both addresses are non-empty and differ without
                    // regard to case. For example, A to a counts as unchanged, and a first
                    // selection after an empty address does not update history.
                    this.UpdateHistoryBySelectProperty(searchAgent);
                    this.SearchUpdate.CheckSearchHistory(i_logicViewModel, cabinetAddress);
                }

                //ライブラリのプロパティ情報を検索ビューに設定
                this.SearchUpdate.SetCabinetProperty(i_logicViewModel, this.SearchLocation.GetLibraryProperties(i_logicViewModel, searchAgent), this.SearchLocation.IsHasMemoSearchLocal, cabinetAddress);
            }

            //更新完了
            bool isUpdated = false;

            // The return value steers the base UpdateSearchLocation. It is true only when a dock
            // exists and IsContentRendered is set; only then does the base update set CanSearch.
            if (searchAgent != null)
            {
                //画面初期化直後
                if (searchAgent.Browser.Status.SearchViewModel.IsContentRendered)
                {
                    //表示更新済み
                    isUpdated = true;
                }

                //検索ドックエリア選択位置でコントロールの有効状態を更新する
                CDtSearchUpdate.UpdateSearchControlIsEnableForLocation(searchAgent, next, searchAgent.Browser.Type, this.SearchLocation.CanAttributeSearch, this.SearchLocation.CanFileAndFolderDivided);
            }
            // The control enabling above uses next, so it sees an empty value whenever the dock is
            // missing or the library is not connected.
            return isUpdated;
        }

        #endregion

        #region 非公開メソッド

        /// <summary>
        /// 検索中かどうかを設定します。
        /// </summary>
        /// <param name="i_searchAgent">検索コンテナのUI情報</param>
        /// <param name="i_isSearching">検索中の場合[true]、それ以外[false]を指定</param>
        private void setIsSearching(CDtUIAgent i_searchAgent, bool i_isSearching)
        {
            // This is the only method that writes m_isSearching. GetIsSearching only reads it and
            // copies it to the dock.
            try
            {
                // 操作ログ出力：処理開始
                CDtDefines.Logger.LogLocalFunctionStart(
                    string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()),
                    "i_isSearching={0}",
                    i_isSearching);

                // 検索中を設定
                m_isSearching = i_isSearching;

                if (i_searchAgent != null)
                {
                    // The dock status is written here directly, and GetIsSearching also overwrites
                    // it whenever it differs from the field.
                    i_searchAgent.Browser.Status.IsSearching = i_isSearching;
                }
            }
            finally
            {
                // 操作ログ出力：処理終了
                CDtDefines.Logger.LogLocalFunctionEnd(
                    string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()),
                    null);
            }
        }
        #endregion
    }
}
