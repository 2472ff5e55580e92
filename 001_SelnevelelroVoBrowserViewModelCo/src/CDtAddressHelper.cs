using System;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Browser.Common;

using System.Collections.Generic;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// ナビゲーション操作時にBrowserの内容の移動を行うヘルパークラスです。
    /// </summary>
    public class CDtAddressHelper : IDisposable
    {
        #region private members
        /// <summary>
        /// Static, so one lock is shared by every helper instance. It guards reads and writes of
        /// AddressHistories and CheckedAddressHistory.
        /// </summary>
        private static Object s_addressHistoriesLock = new object();

        private IDtBrowserViewModel m_browserViewModel = null;
        private CDtNavigationHelper m_naviHelper = null;

        /// <summary>
        /// Off by default. A typed address is recorded only when a caller turns this on before
        /// SetCurrentAddress, and that method turns it back off afterwards.
        /// </summary>
        private bool m_canInputHistoryAdd = false;
        /// <summary>
        /// True while a back, forward or history-list move runs. The Can*History checks return
        /// false during it, and SetHistories treats it as a one-shot skip.
        /// </summary>
        private volatile bool m_nowHistorySetting = false;
        private bool m_canHistoryAdd = true;
        #endregion

        internal CDtAddressHelper(IDtBrowserViewModel i_browserViewModel, CDtNavigationHelper i_naviHelper)
        {
            m_browserViewModel = i_browserViewModel;
            m_naviHelper = i_naviHelper;
        }

        #region プロパティ
        /// <summary>
        /// 選択中アドレス履歴のインデックスを取得します。
        /// </summary>
        public int CheckedHistoryIndex
        {
            get
            {
                lock (s_addressHistoriesLock)
                {
                    // -1 means no entry is checked. The forward and backward moves rely on their
                    // Can* checks so they never index with it.
                    CDtAddressHistoryViewModel addressHistory = m_browserViewModel.Status.CheckedAddressHistory;
                    if (addressHistory == null)
                    {
                        return -1;
                    }

                    return m_browserViewModel.Status.AddressHistories.IndexOf(addressHistory);
                }
            }
        }

        /// <summary>
        /// 履歴設定ができるか否か属性を取得・設定します。
        /// </summary>
        public bool CanHistoryAdd
        {
            get
            {
                return m_canHistoryAdd;
            }
            set
            {
                m_canHistoryAdd = value;
            }
        }

        /// <summary>
        /// 入力履歴設定ができるか否か属性を取得・設定します。
        /// </summary>
        public bool CanInputHistoryAdd
        {
            get
            {
                return m_canInputHistoryAdd;
            }
            set
            {
                m_canInputHistoryAdd = value;
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 現在位置を指定したノードのアドレスに変更し、
        /// ビュー状態にアドレスを反映・履歴処理を行います。
        /// </summary>
        /// <param name="i_viewItemInfo">ビュー情報（アドレスを持つ）。</param>
        /// <returns>選択処理の成否</returns>
        public bool SetCurrentAddress(IDtViewItemInfo i_viewItemInfo)
        {
            // Always returns true. A null or empty address only resets CurrentAddress: to the fax
            // library address on the fax library tab, otherwise to an empty string.
            if (i_viewItemInfo != null &&
                !string.IsNullOrEmpty(i_viewItemInfo.Address))
            {
                // All fax library nodes share one address and never enter either history, because
                // SetHistories and SetInputHistories both reject fax library names.
                if (i_viewItemInfo.ViewItemInfoType == DtViewItemInfoType.FaxLibrary ||
                    i_viewItemInfo.ViewItemInfoType == DtViewItemInfoType.FaxLibraryFolder ||
                    i_viewItemInfo.ViewItemInfoType == DtViewItemInfoType.FaxLibraryTemp)
                {
                    m_browserViewModel.Status.CurrentAddress = CDtBrowserCheckUtility.FaxLibAddress;
                }
                else
                {
                    string checkName = CDtBrowserPathUtility.RemoveLastSeparator(m_browserViewModel.Status.CurrentAddress);
                    if (CDtBrowserCheckUtility.IsFaxLibraryName(checkName))
                    {
                        // 「FAXライブラリ」から別のロケーションへの移動のため、アドレス履歴を無効にしておく（CDtAddressHelper#SelectHistoryで選択）
                        CanHistoryAdd = false;
                        CanInputHistoryAdd = false;
                    }

                    // Navigating to the place already shown adds nothing to the histories. The
                    // same place means the same address ignoring a trailing separator, the same
                    // root and the same item type.
                    if(!checkSameLocation(checkName, i_viewItemInfo))
                    {
                        m_browserViewModel.Status.CurrentAddress = i_viewItemInfo.Address;
                        SetHistories(i_viewItemInfo.Address, i_viewItemInfo.ViewItemInfoType);
                        SetInputHistories(i_viewItemInfo.Address);
                    }

                    // Both flags are reset on every non-fax navigation, so disabling the back
                    // history or enabling the typed history lasts for one call only.
                    CanHistoryAdd = true;
                    CanInputHistoryAdd = false;
                }

                return true;
            }
            else
            {
                if (m_browserViewModel.Status.SelectedNavigationTab.Id.Equals(DtTabId.FaxFolderTab))
                {
                    m_browserViewModel.Status.CurrentAddress = CDtBrowserCheckUtility.FaxLibAddress;
                }
                else
                {
                    m_browserViewModel.Status.CurrentAddress = string.Empty;

                    // 指すでないフォルダから、指すフォルダの移動のため、アドレス履歴を有効にしておく（アドレスバーに入力もしくはナビゲーションで入力）
                    CanHistoryAdd = true;
                    CanInputHistoryAdd = false;
                }

                return true;
            }
        }

        /// <summary>
        /// アドレスバーの入力履歴を設定情報から取得を取得・初期化します。
        /// </summary>
        public void Initialize()
        {
            CDtUserSettings.AddressBarXmlDocument.LoadAddressBarSettingFile(m_browserViewModel.Type, m_browserViewModel.Status.AddressInputHistories);
        }

        /// <summary>
        /// 入力履歴に設定を行います。
        /// </summary>
        /// <param name="i_address">入力したアドレス。</param>
        public void SetInputHistories(string i_address)
        {
            // A fax library name is never saved as typed input.
            if (!CanInputHistoryAdd ||
                string.IsNullOrEmpty(i_address) ||
                CDtBrowserCheckUtility.IsFaxLibraryName(i_address))
            {
                return;
            }

            // 開いている別の画面で、アドレスの保存が行われた場合、ここで読み込まないと、画面1でアドレスの保存を行った履歴が残らない
            CDtUserSettings.AddressBarXmlDocument.LoadAddressBarSettingFile(m_browserViewModel.Type, m_browserViewModel.Status.AddressInputHistories);

            bool alreadyAdded = false;

            // Matching ignores case, so a repeat typed in another case moves the stored entry to
            // the top and keeps its original spelling.
            for (int cnt = 0; cnt < m_browserViewModel.Status.AddressInputHistories.Count; ++cnt)
            {
                // 使用済みであれば、先頭に移動させる。
                if (i_address.Equals(m_browserViewModel.Status.AddressInputHistories[cnt], StringComparison.OrdinalIgnoreCase))
                {
                    if (cnt > 0)
                    {
                        m_browserViewModel.Status.AddressInputHistories.Move(cnt, 0);
                    }
                    alreadyAdded = true;
                    break;
                }
            }

            if (!alreadyAdded)
            {
                m_browserViewModel.Status.AddressInputHistories.Insert(0, i_address);
            }

            // Keeps at most 10 entries and drops the oldest from the end. Example: with 10 stored,
            // a new address inserted at 0 makes 11, so index 10 is removed.
            while (m_browserViewModel.Status.AddressInputHistories.Count > 10)
            {
                m_browserViewModel.Status.AddressInputHistories.RemoveAt(m_browserViewModel.Status.AddressInputHistories.Count - 1);
            }

            // Saved after every change so that other open windows load the new order.
            CDtUserSettings.SaveAddressBarSettingFile();
        }

        /// <summary>
        /// 履歴設定を行います。
        /// </summary>
        /// <param name="i_address">アドレス。</param>
        /// <param name="i_viewItemInfoType">ビュー情報種類。</param>
        public void SetHistories(string i_address, DtViewItemInfoType i_viewItemInfoType)
        {
            if (!CanHistoryAdd ||
                string.IsNullOrEmpty(i_address) ||
                CDtBrowserCheckUtility.IsFaxLibraryName(i_address))
            {
                return;
            }

            // Selecting a node during a history move can lead back here. That call adds nothing
            // and clears the flag, so the next real navigation is recorded.
            if (m_nowHistorySetting)
            {
                m_nowHistorySetting = false;
                return;
            }

            var addressHistory = new CDtAddressHistoryViewModel();
            addressHistory.Address = i_address;
            addressHistory.ViewItemInfoType = i_viewItemInfoType;
            String currentRootAddress = this.getCurrentRootAddress();
            // RootAddress stays empty when the address lies outside the selected node's root. With
            // no node selected the root is empty, every address starts with it, and RootAddress is
            // empty too.
            if (i_address.StartsWith(currentRootAddress, StringComparison.OrdinalIgnoreCase))
            {
                addressHistory.RootAddress = currentRootAddress;
            }
            else
            {
                addressHistory.RootAddress = String.Empty;
            }
            addressHistory.IsChecked = true;

            lock (s_addressHistoriesLock)
            {
                CDtAddressHistoryViewModel checkedAddress = m_browserViewModel.Status.CheckedAddressHistory;
                // Entries in front of the checked one are dropped before the insert, the way a
                // browser discards its forward pages. Example: [C, B, A] with B checked becomes
                // [D, B, A] after adding D.
                if (checkedAddress != null)
                {
                    resetHistories();
                    checkedAddress.IsChecked = false;
                }

                // Index 0 always holds the newest entry.
                m_browserViewModel.Status.AddressHistories.Insert(0, addressHistory);
                while (m_browserViewModel.Status.AddressHistories.Count > 10)
                {
                    m_browserViewModel.Status.AddressHistories.RemoveAt(
                        m_browserViewModel.Status.AddressHistories.Count - 1);
                }
            }
        }

        private String getCurrentRootAddress()
        {
            // The physical root is preferred over the logical root. With neither, the result is
            // empty.
            CDtTreeItemViewModel node = m_browserViewModel.Status.SelectedNavigationNode;
            if (node != null)
            {
                if (node.RootNode != null)
                {
                    return node.RootNode.ViewItem.Address;
                }
                else if (node.LogicalRootNode != null)
                {
                    return node.LogicalRootNode.ViewItem.Address;
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// アドレス履歴が戻る（時刻が古くなる方）ことが可能か属性を取得します。
        /// </summary>
        /// <returns>実行可能かの属性</returns>
        public bool CanForwardHisotry()
        {
            // Index 0 holds the newest entry, so this move goes to index - 1, the next newer
            // entry. It is valid only when the checked index is above 0.
            if (m_nowHistorySetting)
            {
                return false;
            }

            return (this.CheckedHistoryIndex > 0);
        }

        /// <summary>
        /// アドレス履歴を戻る（時刻が古くなる方）処理を行います。
        /// </summary>
        /// <returns>ナビゲートに成功したか（成功ならtrue）</returns>
        public bool ForwardHistory()
        {
            try
            {
                m_nowHistorySetting = true;
                // Read before the lock is taken. Callers must check CanForwardHisotry first, since
                // a checked index of 0 or -1 puts index - 1 out of range.
                int checkedHistoryIndex = this.CheckedHistoryIndex;

                lock (s_addressHistoriesLock)
                {
                    // The checked entry changes only when the node is found. On failure the
                    // position stays where it was.
                    if (selectNodeFromHistory(m_browserViewModel.Status.AddressHistories[checkedHistoryIndex - 1]))
                    {
                        m_browserViewModel.Status.CheckedAddressHistory = m_browserViewModel.Status.AddressHistories[checkedHistoryIndex - 1];

                        return true;
                    }
                }

                return false;
            }
            finally
            {
                // Cleared even on an exception, so the history checks and SetHistories are not
                // left blocked.
                m_nowHistorySetting = false;
            }
        }

        /// <summary>
        /// アドレス履歴が進む（時刻が新しくなる方）ことが可能か属性を取得します。
        /// </summary>
        /// <returns>実行可能かの属性</returns>
        public bool CanBackwardHistory()
        {
            if (m_nowHistorySetting)
            {
                return false;
            }

            // This move goes toward older entries at index + 1, so it needs a checked entry that
            // is not the last one.
            return (this.CheckedHistoryIndex >= 0
                && this.CheckedHistoryIndex < m_browserViewModel.Status.AddressHistories.Count - 1);
        }

        /// <summary>
        /// アドレス履歴を進む（時刻が新しくなる方）処理を行います。
        /// </summary>
        /// <returns>ナビゲートに成功したか（成功ならtrue）</returns>
        public bool BackwardHistory()
        {
            try
            {
                m_nowHistorySetting = true;
                // Callers must check CanBackwardHistory first. On the last entry, index + 1 is out
                // of range.
                int checkedHistoryIndex = this.CheckedHistoryIndex;

                lock (s_addressHistoriesLock)
                {
                    if (selectNodeFromHistory(m_browserViewModel.Status.AddressHistories[checkedHistoryIndex + 1]))
                    {
                        m_browserViewModel.Status.CheckedAddressHistory = m_browserViewModel.Status.AddressHistories[checkedHistoryIndex + 1];

                        return true;
                    }
                }

                return false;
            }
            finally
            {
                m_nowHistorySetting = false;
            }
        }

        /// <summary>
        /// アドレス履歴を選択可能か属性を取得します。
        /// </summary>
        /// <returns>実行可能かの属性</returns>
        public bool CanSelectHistory()
        {
            return (m_browserViewModel.Status.AddressHistories.Count > 0);
        }

        /// <summary>
        /// アドレス履歴の選択を行います。
        /// </summary>
        /// <returns>選択できたか（成功ならtrue）</returns>
        public bool SelectHistory(CDtAddressHistoryViewModel i_addressVM)
        {
            if (i_addressVM == null)
            {
                return false;
            }

            try
            {
                m_nowHistorySetting = true;

                // Only a found node moves the checked entry. An entry whose node no longer exists
                // leaves the history unchanged.
                if (selectNodeFromHistory(i_addressVM))
                {
                    lock (s_addressHistoriesLock)
                    {
                        m_browserViewModel.Status.CheckedAddressHistory = i_addressVM;
                    }

                    return true;
                }

                return false;
            }
            finally
            {
                m_nowHistorySetting = false;
            }
        }

        /// <summary>
        /// ビュー表示情報のアドレスに基づく、ナビゲーションのノードモデルを取得します。
        /// </summary>
        /// <param name="i_address">ビュー表示情報のアドレス。</param>
        /// <returns>取得結果。</returns>
        public CDtTreeItemViewModel GetNodeFromAddress(string i_address)
        {
            // Returns null for an empty address or when no tree tab holds a matching node.
            if (string.IsNullOrEmpty(i_address))
            {
                return null;
            }

            // The fax library resolves to the first node of its own tab, without any search by
            // address.
            if (CDtBrowserCheckUtility.IsFaxLibraryName(i_address))
            {
                var naviList = m_naviHelper.GetNavigationNodes(DtTabId.FaxFolderTab);
                if (naviList != null && naviList.Count > 0)
                {
                    return naviList[0];
                }
            }
            else
            {
                // Only tree-type tabs are searched, in tab order, and the first match wins.
                foreach (var navigationTab in m_browserViewModel.Status.NavigationTabs)
                {
                    if (navigationTab.NavigationType == DtNavigationType.Tree)
                    {
                        CDtNavigationObservableCollection naviList = m_naviHelper.GetNavigationNodes(navigationTab.Id);
                        if (naviList != null)
                        {
                            foreach (var navigation in naviList)
                            {
                                var targetModel = navigation.Search(i_address);
                                if (targetModel != null)
                                {
                                    return targetModel;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// ビュー表示情報のアドレスに基づく、ナビゲーションのツリー毎のルートノードモデルを取得します。
        /// </summary>
        /// <param name="i_address">ビュー表示情報のアドレス。</param>
        /// <returns>取得結果。</returns>
        public CDtTreeItemViewModel GetRootNodeFromAddress(string i_address)
        {
            if (string.IsNullOrEmpty(i_address))
            {
                return null;
            }

            if (!CDtBrowserCheckUtility.IsFaxLibraryName(i_address))
            {
                return searchRootTreeItemViewModel(i_address);
            }
            else
            {
                // A fax library address resolves to a root only while the fax library is active.
                if (m_naviHelper.IsFaxLibraryActive)
                {
                    var faxLibNaviList = m_naviHelper.GetNavigationNodes(DtTabId.FaxFolderTab);
                    if (faxLibNaviList != null && faxLibNaviList.Count > 0)
                    {
                        return faxLibNaviList[0];
                    }
                }
            }

            return null;
        }

        private bool selectNodeFromHistory(CDtAddressHistoryViewModel i_addressHistory)
        {
            if (i_addressHistory != null)
            {
                // Only the library tab is searched, and both the address and the
                // item type must match. An entry from any other tab cannot be restored.
                CDtNavigationObservableCollection naviList = m_naviHelper.GetNavigationNodes(DtTabId.CabinetTab);
                if (naviList != null)
                {
                    foreach (var navigation in naviList)
                    {
                        var targetModel = navigation.Search(i_addressHistory.Address, i_addressHistory.ViewItemInfoType);
                        if (targetModel != null)
                        {
                            // 履歴から選択アイテムを設定する
                            m_browserViewModel.Status.SelectedNavigationNode = targetModel;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private void resetHistories()
        {
            // Removes every entry in front of the first one flagged IsChecked. They are collected
            // first because the collection cannot be modified while it is enumerated.
            var removeList = new Collection<CDtAddressHistoryViewModel>();
            foreach (var history in m_browserViewModel.Status.AddressHistories)
            {
                if (history.IsChecked)
                {
                    break;
                }

                if (!history.IsChecked)
                {
                    removeList.Add(history);
                }
            }

            foreach (var removeHistory in removeList)
            {
                m_browserViewModel.Status.AddressHistories.Remove(removeHistory);
            }
        }

        private CDtTreeItemViewModel searchRootTreeItemViewModel(string i_searchAddress)
        {
            if (string.IsNullOrEmpty(i_searchAddress))
            {
                return null;
            }

            // Both sides pass through ConcatSeparator before the prefix test, so they are compared
            // in the same form.
            var checkAddress = CDtBrowserPathUtility.ConcatSeparator(i_searchAddress);

            CDtTreeItemViewModel selectedTreeItemViewModel = null;
            foreach (var navigationTab in m_browserViewModel.Status.NavigationTabs)
            {
                if (navigationTab.NavigationType == DtNavigationType.Tree)
                {
                    CDtNavigationObservableCollection naviList = m_naviHelper.GetNavigationNodes(navigationTab.Id);
                    if (naviList != null)
                    {
                        foreach (var navigation in naviList)
                        {
                            string naviTreeAddress = navigation.ViewItem.Address;
                            naviTreeAddress = CDtBrowserPathUtility.ConcatSeparator(naviTreeAddress);

                            if (checkAddress.StartsWith(naviTreeAddress, StringComparison.OrdinalIgnoreCase))
                            {
                                // Within one tab the longest matching root wins, so a nested root
                                // beats its parent.
                                if (selectedTreeItemViewModel == null ||
                                    selectedTreeItemViewModel.ViewItem.Address.Length < naviTreeAddress.Length)
                                {
                                    selectedTreeItemViewModel = navigation;
                                }
                            }
                        }
                    }
                }

                // Stops at the first tab with any match. Later tabs are not searched, even one
                // holding a longer root.
                if (selectedTreeItemViewModel != null)
                {
                    break;
                }
            }

            return selectedTreeItemViewModel;
        }

        private bool checkSameLocation(string i_currentAddress, IDtViewItemInfo i_viewItemInfo)
        {
            string selectedRootAddress = string.Empty;
            var selectedViewType = default(DtViewItemInfoType);
            lock (s_addressHistoriesLock)
            {
                // With no checked entry, the stored root is empty and the type is the default
                // value. Only an empty current root with a default type then counts as the same
                // location.
                CDtAddressHistoryViewModel checkedAddress = m_browserViewModel.Status.CheckedAddressHistory;
                if (checkedAddress != null)
                {
                    selectedRootAddress = checkedAddress.RootAddress;
                    selectedViewType = checkedAddress.ViewItemInfoType;
                }
            }

            // Both addresses pass through RemoveLastSeparator (the caller trims i_currentAddress),
            // so a trailing separator never makes them differ.
            var i_checkAddress = CDtBrowserPathUtility.RemoveLastSeparator(i_viewItemInfo.Address);
            var currentRootAddress = this.getCurrentRootAddress();
            var viewType = i_viewItemInfo.ViewItemInfoType;

            bool sameLocation = false;

            if (!string.IsNullOrEmpty(i_currentAddress) &&
                i_checkAddress.Equals(i_currentAddress, StringComparison.OrdinalIgnoreCase) &&
                currentRootAddress.Equals(selectedRootAddress, StringComparison.OrdinalIgnoreCase) &&
                viewType.Equals(selectedViewType))
            {
                sameLocation = true;
            }

            return sameLocation;
        }
        #endregion

        #region サロゲートメソッド

        /// <summary>
        /// Disposeメソッド。
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose(bool)メソッド。
        /// </summary>
        /// <param name="i_disposing">破棄指示属性。</param>
        internal void Dispose(bool i_disposing)
        {
            // Only drops the references. Any later call on this instance fails with a
            // NullReferenceException.
            if (i_disposing)
            {
                m_browserViewModel = null;
                m_naviHelper = null;
            }
        }

        #endregion
    }
}
