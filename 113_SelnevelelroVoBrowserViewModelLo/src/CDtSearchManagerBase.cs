/*
 * Holds two lazily created helpers, a CDtSearchLocation and a CDtSearchUpdate, both built with the
 * SearchProcessType value a subclass supplies. It runs the search location update flow on top of
 * them. For the main browser only, UpdateSearchLocation calls the virtual ChangedSearchLocation
 * and uses its result and the current field to set the dock's CanSearch. ChangedSearchLocation and
 * SetProperties copy library properties from the location helper into the update helper.
 * SetSearchIndexOptions selects or adds the current cabinet address in a shared cabinet list
 * before setting the index options. CDtSearchManager overrides IsLibraryConnected and
 * ChangedSearchLocation to bring in its own state.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 検索プロセスを管理するクラスです。
    /// </summary>
    public class CDtSearchManagerBase
    {
        #region private member var

        /// <summary>検索ロケーションクラス</summary>
        private CDtSearchLocation m_searchLocation;

        /// <summary>検索コンテナの更新用クラス</summary>
        private CDtSearchUpdate m_searchUpdate;

        #endregion

        #region protected property

        /// <summary>
        /// 検索プロセスタイプ
        /// </summary>
        protected virtual DtSearchManagerTypes SearchProcessType
        {
            // None is the default here. Because both helpers are built from this value on first
            // access, the value returned at that first access is the one they keep.
            get { return DtSearchManagerTypes.None; }
        }
        #endregion

        #region public property

        /// <summary>
        /// 検索ロケーションを取得します。
        /// </summary>
        public CDtSearchLocation SearchLocation
        {
            get
            {
                if (m_searchLocation == null)
                {
                    // The virtual property is read from base code, so a subclass override such as
                    // SearchManager applies here. The object is then cached for the life of the
                    // manager.
                    m_searchLocation = new CDtSearchLocation(SearchProcessType);
                }
                return m_searchLocation;
            }
        }

        /// <summary>
        /// 検索コンテナの更新用クラスを取得します。
        /// </summary>
        public CDtSearchUpdate SearchUpdate
        {
            get
            {
                if (m_searchUpdate == null)
                {
                    m_searchUpdate = new CDtSearchUpdate(SearchProcessType);
                }
                return m_searchUpdate;
            }
        }
        #endregion

        #region コンストラクタ/デストラクタ

        /// <summary>
        /// CDtSearchManagerBaseクラスのインスタンスを初期化します。
        /// </summary>
        protected CDtSearchManagerBase()
        {
            // 処理なし
        }
        #endregion
        #region 公開メソッド

        /// <summary>
        /// 接続しているかを返します。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューModel</param>
        /// <returns>接続している場合[true]</returns>
        public virtual bool IsLibraryConnected(CDtLogicViewModel i_logicViewModel)
        {
            // Both flags are passed as false, so the base check never takes a search condition or
            // a running search into account.
            return SearchLocation.IsLibraryConnected(i_logicViewModel, false, false);
        }

        /// <summary>
        /// 初期設定情報を更新します。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューModel</param>
        /// <param name="i_agent">UIエージェント</param>
        public void SetProperties(CDtLogicViewModel i_logicViewModel, CDtUIAgent i_agent)
        {
            // Library properties, the memo flag and the address are all read from SearchLocation
            // at call time and handed to the update helper in one call.
            this.SearchUpdate.SetProperties(i_logicViewModel, this.SearchLocation.GetLibraryProperties(i_logicViewModel, i_agent), this.SearchLocation.IsHasMemoSearchLocal, this.SearchLocation.CabinetAddress);
        }

        /// <summary>
        /// 検索のロケーション情報を更新します。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューModel</param>
        /// <param name="i_currentField">現在選択しているフィールド</param>
        public virtual void UpdateSearchLocation(CDtLogicViewModel i_logicViewModel, string i_currentField)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                        string.Format("{0}.{1}", GetType().Name, CIwLogger.GetMethodName()),
                        null);

                //パラメータチェック
                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                //ブラウザ本体の場合のみ
                if (i_logicViewModel.Agent != null && i_logicViewModel.Agent.Browser.Type == DtBrowserType.MainBrowser)
                {
                    //検索ドックUIエージェント
                    CDtUIAgent agent = CDtSearchManagerCommon.GetUIAgent(i_logicViewModel, SearchProcessType);

                    //検索エリアに変更がない場合は処理しない
                    if (agent != null && this.ChangedSearchLocation(i_logicViewModel, i_currentField))
                    {
                        // Trace: a change with a non-empty field sets CanSearch to the connection
                        // state and returns. A change with an empty field sets CanSearch to false.
                        // A false result from ChangedSearchLocation leaves CanSearch as it was.
                        // The base ChangedSearchLocation always returns true, so here only the
                        // agent and the field decide.
                        if (!string.IsNullOrEmpty(i_currentField))
                        {
                            agent.Browser.Status.SearchViewModel.CanSearch = this.IsLibraryConnected(i_logicViewModel);
                            // Returning inside the try block still runs the finally block, so the
                            // end-of-function log is written on this path too.
                            return;
                        }

                        agent.Browser.Status.SearchViewModel.CanSearch = false;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    string.Format("{0}.{1}", GetType().Name, CIwLogger.GetMethodName()),
                    null);
            }
        }

        /// <summary>
        /// 検索のロケーション情報の差分があるか判定を行います。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューModel</param>
        /// <param name="i_next">次の選択場所</param>
        /// <returns>常にtrue</returns>
        protected virtual bool ChangedSearchLocation(CDtLogicViewModel i_logicViewModel, string i_next)
        {
            //検索ドック情報
            CDtUIAgent agent = CDtSearchManagerCommon.GetUIAgent(i_logicViewModel, this.SearchProcessType);

            // With no dock the method does nothing and still returns true, so the caller's agent
            // check is what stops the update in that case.
            if (agent != null)
            {
                //接続か判定する
                bool isConnected = this.IsLibraryConnected(i_logicViewModel);

                //ロケーションでの検索可能かを判定する
                string cabinetAddress = this.SearchLocation.CabinetAddress;

                bool isCanAttributeSearch = true;
                string next = string.Empty;

                // An empty cabinet address or a disconnected library skips the attribute setup and
                // leaves next empty for the control update below. Unlike the subclass override,
                // the shared cabinet selection is not cleared here.
                if (agent == null || !isConnected || string.IsNullOrEmpty(cabinetAddress))
                {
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
                        CDtSearchUpdate.UpdateSearchControlIsEnableForAttributeSearch(agent, canAttributeSearch, this.SearchLocation.CanAttributeSearchDirectly, this.SearchLocation.CanDataBaseSearch, this.SearchLocation.CanCategorySearch);

                        //簡易検索でない場合
                        if (!agent.Browser.Status.SearchViewModel.IsEasyMode)
                        {
                            //簡易検索モードの不可
                            isCanAttributeSearch = false;
                        }
                    }
                }

                //索引無しの設定
                this.SetSearchIndexOptions(i_logicViewModel, i_next );

                //属性検索ができない場合は設定しない
                if (isCanAttributeSearch)
                {
                    //ライブラリのプロパティ情報を検索ビューに設定
                    this.SearchUpdate.SetCabinetProperty(i_logicViewModel, this.SearchLocation.GetLibraryProperties(i_logicViewModel, agent), this.SearchLocation.IsHasMemoSearchLocal, cabinetAddress);
                }

                // UIエージェントのプロパティが有効の場合
                if (agent != null)
                {
                    //検索ドックエリア選択位置でコントロールの有効状態を更新する
                    CDtSearchUpdate.UpdateSearchControlIsEnableForLocation(agent, next, agent.Browser.Type, this.SearchLocation.CanAttributeSearch, this.SearchLocation.CanFileAndFolderDivided);
                }
            }
            // The method always reports a change, so the base UpdateSearchLocation sets CanSearch
            // on every call where a dock exists.
            return true;
        }

        /// <summary>
        /// 索引条件設定
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューModel</param>
        /// <param name="i_nextAddress">ロケーションの選択したアドレス</param>
        protected void SetSearchIndexOptions(CDtLogicViewModel i_logicViewModel, string i_nextAddress)
        {
            // The address and the three permissions are read once up front. All later decisions in
            // this method use these local copies.
            string cabinetAddress = SearchLocation.CabinetAddress;
            bool canAttributeSearchDirectry = SearchLocation.CanAttributeSearchDirectly;
            bool canDataBaseSearch = SearchLocation.CanDataBaseSearch;
            bool canCategorySearch = SearchLocation.CanCategorySearch;

            // 索引未登録データの使用可否を算出します。
            bool isUnusedIndex = SearchLocation.Cabinet != null ? CDtSearchUtility.GetInitialValueUnusedIndex(SearchLocation.Cabinet.LibraryData, false) : false;

            // The value becomes true only when at least one of the three search kinds is allowed
            // and i_nextAddress is empty. For example, with database search allowed and an empty
            // next address it is true; any non-empty next address keeps it false.
            bool isSetEnabled = false;

            // 属性検索が不可の場合
            if (!canAttributeSearchDirectry && !canDataBaseSearch && !canCategorySearch)
            {
                // With no search kind allowed, the shared selection is cleared to -1 and no
                // cabinet entry is added.
                CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex = -1;
            }
            else
            {
                //検索エリアのアドレスの選択状況
                int index = -1;
                //検索エリア情報が１件以上ある場合
                if (CDtSearchHelper.SearchContainer.SearchCabinetInfo.CabinetAddress.Count > 0)
                {
                    //切替の処理
                    index = CDtSearchHelper.SearchContainer.SearchCabinetInfo.Contain(cabinetAddress);

                    //既存の検索エリアを選択する
                    if (index >= 0)
                    {
                        // An existing entry is selected when the list is non-empty and Contain
                        // returns a non-negative index. Otherwise index stays negative, and a
                        // non-empty address is added as a new entry carrying isUnusedIndex. When
                        // the list is empty, Contain is never called.
                        CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex = index;
                    }
                }

                //既存検索エリアではない
                if (index < 0 && !string.IsNullOrEmpty(cabinetAddress))
                {
                    //指定のアドレス分の情報を新規追加
                    CDtSearchHelper.SearchContainer.SearchCabinetInfo.AddSearchCabinetInfo(cabinetAddress, isUnusedIndex, false, true, true, true, true);
                }

                //選択させるオブジェクトが無いならば選択可能
                isSetEnabled = string.IsNullOrEmpty(i_nextAddress);               
            }

            //指定のアドレスの索引無しで検索が可能かを編集
            CDtSearchUpdate.SetSearchIndexOptions(CDtSearchManagerCommon.GetUIAgent(i_logicViewModel, SearchProcessType), canAttributeSearchDirectry, this.SearchLocation.CanUsedIndexSearch, canDataBaseSearch, canCategorySearch, isUnusedIndex, isSetEnabled );
        }

        #endregion
    }
}
