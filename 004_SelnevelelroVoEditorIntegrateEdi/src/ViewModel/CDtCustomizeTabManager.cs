/*
 * Keeps the editor's per-mode ribbon tab lists in line with the user's ribbon customization. It
 * picks a startup mode and a startup tab that have visible tabs, builds the customization dialog's
 * parameter, and adds or removes tab entries in each editing mode's ribbon info. It also decides
 * each ribbon tab's visibility from the current mode's modal state, and moves the selection when
 * the current tab is hidden. All instance methods work through the shared editor status view
 * model, which holds the mode manager, the current tab and the icon wrapper, and through the UI
 * utility used to switch tabs. Both fields come from the editor parameter at construction. The
 * fixed startup mode list "Binder", "Annotation", "Image" gives the fallback order for the startup
 * mode.
 */
namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Ribbon;
    using Selnevel.elroVo.CommonUI.Controls.Ribbon;
    using Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
    using Selnevel.elroVo.Editor.Integrate.Common;

    /// <summary>
    /// カスタマイズに関与するマネージャークラスです。
    /// </summary>
    public class CDtCustomizeTabManager : IDisposable
    {
        #region Constructor

        /// <summary>
        /// <see cref="CDtCustomizeTabManager"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        private CDtCustomizeTabManager()
        {
            // The private constructor leaves both fields null, which is why the icon-related
            // methods below check the status view model before using it.
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            try
            {
                // do nothing
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// <see cref="CDtCustomizeTabManager"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_editorParameter">エディターのパラメータ</param>
        internal CDtCustomizeTabManager(CDtEditorParameter i_editorParameter)
        {
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            try
            {
                // The editor parameter must not be null; both references are kept as given and
                // shared with the rest of the editor.
                this.m_commonStatusViewModel = i_editorParameter.CommonStatusViewModel;
                this.m_uiUtility = i_editorParameter.UiUtility;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region internal static method

        /// <summary>
        /// リボンタブ情報を設定に基づいて設定します。
        /// </summary>
        /// <param name="i_currentEditMode">起動時の編集モード。</param>
        /// <param name="i_userRibbonCustomizeInfo">ユーザカスタマイズリボン情報。</param>
        /// <returns>ユーザカスタマイズリボン情報で有効な起動時のリボンタブ情報。</returns>
        internal static CDtRibbonTabInfo SetStartRibbonTabInfo(CDtEditingMode i_currentEditMode, CDtRibbonCustomizeRibbonInfo i_userRibbonCustomizeInfo)
        {
            CDtRibbonTabInfo startRibbonTabInfo = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_currentEditMode=[{0}], i_userRibbonCustomizeInfo={1}", i_currentEditMode, i_userRibbonCustomizeInfo);

                if (i_userRibbonCustomizeInfo != null)
                {
                    // Only tabs of the starting mode that the user left visible can be a start
                    // tab; the IDs keep the customization's order, so the first one is the user's
                    // first visible tab.
                    List<string> ribbonTabIDList = i_userRibbonCustomizeInfo.Tabs.Where(tabInfo => tabInfo.Mode.Equals(i_currentEditMode.EditModeKey) && tabInfo.IsVisible).Select(tabInfo => tabInfo.ID).ToList();

                    // The start tab configured for the mode wins whenever the user kept it
                    // visible.
                    if (ribbonTabIDList.Contains(i_currentEditMode.RibbonInfo.StartRibbonTabInfo.RibbonTabID))
                    {
                        startRibbonTabInfo = i_currentEditMode.RibbonInfo.StartRibbonTabInfo;
                    }
                    else
                    {
                        // For example, if the mode's configured start tab is "T1" but the user's
                        // visible tabs for that mode are "T2" and "T3", "T2" is taken. With no
                        // visible tabs the ID is null and no tab info matches.
                        string canStartRibbonTabInfoID = ribbonTabIDList.FirstOrDefault();
                        // The ID must also exist in the mode's own tab list; a customized ID
                        // unknown to the mode gives null here.
                        startRibbonTabInfo = i_currentEditMode.RibbonInfo.RibbonTabInfoList.Where(tabInfo => tabInfo.RibbonTabID.Equals(canStartRibbonTabInfoID)).FirstOrDefault();
                    }
                }

                // This covers three cases: no customization, no visible tab for the mode, or a
                // first visible ID missing from the mode's tab list.
                if (startRibbonTabInfo == null)
                {
                    elroVo.Editor.Integrate.Editor.CDtDefines.Logger.LogError("startRibbonTabInfo is null at {0}.", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    // Falls back to the configured start tab, so the result is non-null whenever
                    // the mode has one configured.
                    startRibbonTabInfo = i_currentEditMode.RibbonInfo.StartRibbonTabInfo;
                }

                return startRibbonTabInfo;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", startRibbonTabInfo);
            }
        }

        #endregion

        #region internal method

        /// <summary>
        /// 起動時の編集モードをチェックして起動モードを返します。（無効な値な場合は他の編集モードを返します。）
        /// </summary>
        /// <param name="i_currentEditMode">現在の編集モード。</param>
        /// <param name="i_userRibbonCustomizeInfo">ユーザカスタマイズリボン情報。</param>
        /// <returns>起動時の編集モード。</returns>
        internal CDtEditingMode CheckStartupMode(CDtEditingMode i_currentEditMode, CDtRibbonCustomizeRibbonInfo i_userRibbonCustomizeInfo)
        {
            // Without a customization the current mode is returned unchanged.
            CDtEditingMode startupMode = i_currentEditMode;

            try
            {
                elroVo.Editor.Integrate.Editor.CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_currentEditMode=[{0}], i_userRibbonCustomizeInfo={1}", i_currentEditMode, i_userRibbonCustomizeInfo);

                if (i_userRibbonCustomizeInfo != null)
                {
                    // The current mode is ignored in advance so that, if it has no visible tab,
                    // the fallback search does not pick it again.
                    IList<string> ignoreStartupMode = new List<string>() { i_currentEditMode.EditModeKey };
                    startupMode = this.selectStartupMode(i_currentEditMode, i_userRibbonCustomizeInfo, ignoreStartupMode);
                }

                return startupMode;
            }
            finally
            {
                elroVo.Editor.Integrate.Editor.CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "startupMode:[{0}]", startupMode);
            }
        }

        /// <summary>
        /// リボンのタブをカスタマイズするダイアログのパラメーターを取得するデータを取得します。
        /// </summary>
        /// <param name="i_availableRibbonControlDataDictionary">利用可能リボンコントロールデータのディクショナリー情報。</param>
        /// <param name="i_userRibbonCustomizeInfo">ユーザカスタマイズリボン情報。</param>
        /// <param name="i_ribbonTabList">リボンタブのリスト。</param>
        /// <param name="i_notAddableIDList">追加不可能なIDのリスト。</param>
        /// <returns> <see cref="CDtRibbonTabCustomizeParameter"/> が返されます。</returns>
        internal CDtRibbonTabCustomizeParameter GetRibbonTabCustomizeDialogParameter(Dictionary<string, CDtRibbonControlData> i_availableRibbonControlDataDictionary, CDtRibbonCustomizeRibbonInfo i_userRibbonCustomizeInfo, IList<RibbonTab> i_ribbonTabList, IList<string> i_notAddableIDList)
        {
            CDtRibbonTabCustomizeParameter dialogParameter = null;

            try
            {
                elroVo.Editor.Integrate.Editor.CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_availableRibbonControlDataDictionary, i_userRibbonCustomizeInfo, i_ribbonTabList);

                // The three collections built here cover non-modal modes only; modal modes are
                // kept out of the dialog's mode and tab choices.
                List<string> editModeKeyList = new List<string>(); // The operating mode key
                Dictionary<string, string> editModeKeyDictionary = new Dictionary<string, string>(); // The operating mode key name dictionary | key : operating mode key, value : operating mode key name
                Dictionary<string, string> ribbonTabIDDictionary = new Dictionary<string, string>(); // Ribbon tab IDs dictionary | key : ribbon tab id, value : ribbon tab header
                List<CDtEditingMode> modalModeList = new List<CDtEditingMode>();
                foreach (CDtEditingMode eachEditMode in this.m_commonStatusViewModel.ModeManager.EditModeList)
                {
                    if (!eachEditMode.IsModal)
                    {
                        // Modes should be what has been registered at the time of the operating mode
                        editModeKeyList.Add(eachEditMode.EditModeKey);

                        // Dictionary.Add throws on a duplicate key, so every non-modal mode key
                        // must be unique.
                        editModeKeyDictionary.Add(eachEditMode.EditModeKey, eachEditMode.GetModeName());

                        foreach (CDtRibbonTabInfo eachRibbonTabInfo in eachEditMode.RibbonInfo.RibbonTabInfoList)
                        {
                            // Tab IDs must be unique across all non-modal modes, or Add throws an
                            // ArgumentException.
                            ribbonTabIDDictionary.Add(eachRibbonTabInfo.RibbonTabID, eachRibbonTabInfo.RibbonTabHeader);
                        }
                    }
                    else
                    {
                        modalModeList.Add(eachEditMode);
                    }
                }

                // Fills in modal flags, labels and icons on the user customization in place before
                // the dialog sees it. Passing the full mode list means every tab whose mode is
                // known gets that mode's modal flag.
                supplementRibbonInfo(i_userRibbonCustomizeInfo, i_availableRibbonControlDataDictionary, i_ribbonTabList, this.m_commonStatusViewModel.ModeManager.EditModeList);

                // Builds a filtered copy, so the caller's dictionary keeps the not-addable
                // controls. The not-addable list must not be null.
                Dictionary<string, CDtRibbonControlData> availableRibbonControlDataDictionary = i_availableRibbonControlDataDictionary.Where(x => !i_notAddableIDList.Contains(x.Key)).ToDictionary(x => x.Key, x => x.Value);

                string editorNameGlossaryID = CDtCommonDefines.EditorNameGlossaryID;
                // A copy is passed so the dialog cannot change the shared static startup mode
                // list.
                IList<string> startupModeList = new List<string>(s_startupModeList);
                // Requires a current ribbon tab to be set; the dialog uses this ID together with
                // the current mode key to preselect its view.
                string currentRibbonTabID = this.m_commonStatusViewModel.InternalProperty.CurrentRibbonTabInfo.RibbonTabID;
                dialogParameter = new CDtRibbonTabCustomizeParameter(editorNameGlossaryID, i_userRibbonCustomizeInfo, availableRibbonControlDataDictionary.Values, ribbonTabIDDictionary, editModeKeyDictionary, editModeKeyList, startupModeList, currentRibbonTabID, this.m_commonStatusViewModel.ModeManager.CurrentEditingModeKey);

                return dialogParameter;
            }
            finally
            {
                elroVo.Editor.Integrate.Editor.CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "RibbonTabCustomizeParameter={0}", dialogParameter);
            }
        }

        /// <summary>
        /// OuterOutputIconList を埋めます。
        /// </summary>
        /// <returns>OuterOutputIconList の取得が成功した場合：true　成功しなかった場合：False</returns>
        internal bool SetOuterOutputIconList()
        {
            // The result is whatever the icon manager wrapper reports; this method adds only
            // performance timing around the call.
            bool isSuccess = false;

            // 時間計測を行う
            CDtDefines.Logger.LogPerformanceStart("SetOuterOutputIconList");

            isSuccess = this.m_commonStatusViewModel.OuterOutputIconManagerWrapper.SetOuterOutputIconList();

            // 時間計測を終了
            CDtDefines.Logger.LogPerformanceEnd("SetOuterOutputIconList");

            return isSuccess;
        }

        /// <summary>
        /// リボンとの整合性を確認して、必要であれば更新します。
        /// </summary>
        /// <param name="io_availableRibbonControlDataDictionary">利用可能リボンコントロールデータのディクショナリー情報。</param>
        internal void SetDynamicButtonData(Dictionary<string, CDtRibbonControlData> io_availableRibbonControlDataDictionary)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Only possible after the private constructor; the call is skipped and the
                // dictionary is left untouched.
                if (this.m_commonStatusViewModel == null)
                {
                    return;
                }

                // The caller's dictionary is handed over as it is, so any change the wrapper makes
                // lands in it.
                this.m_commonStatusViewModel.OuterOutputIconManagerWrapper.SetDynamicButtonData(io_availableRibbonControlDataDictionary);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 追加不可なリボンコントロールIDリストを OuterOutputIconManagerWrapper に設定します。
        /// </summary>
        /// <param name="io_NotAddableIDList">追加不可能なIDのリスト。</param>
        internal void SetNotAddableDynamicButtonDataID(IList<string> io_NotAddableIDList)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (this.m_commonStatusViewModel == null)
                {
                    return;
                }

                // The not-addable IDs are passed on only outside the standard edition; in the
                // standard edition the wrapper is not told about them.
                if (!this.m_commonStatusViewModel.IsStandardEdition)
                {
                    this.m_commonStatusViewModel.OuterOutputIconManagerWrapper.SetNotAddableDynamicButtonDataID(io_NotAddableIDList);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region private static method

        /// <summary>
        /// 対象のリボン情報に不足している設定を補完します。
        /// 補完する情報は、
        /// ・モーダルフラグ
        /// ・ラベル
        /// ・アイコン
        /// です。
        /// </summary>
        /// <param name="io_targetRibbonInfo">対象のリボン情報。</param>
        /// <param name="i_availableRibbonControlDataDictionary">利用可能リボンコントロールデータのディクショナリー情報。</param>
        /// <param name="i_ribbonTabList">リボンタブのリスト。</param>
        /// <param name="i_modalModeList">操作モードのリスト。</param>
        private static void supplementRibbonInfo(CDtRibbonCustomizeRibbonInfo io_targetRibbonInfo, Dictionary<string, CDtRibbonControlData> i_availableRibbonControlDataDictionary, IList<RibbonTab> i_ribbonTabList, IList<CDtEditingMode> i_modalModeList)
        {
            // モーダルを判定するフラグをセットする
            SetIsModalToRibbonCustomizeTabInfo(io_targetRibbonInfo, i_modalModeList);

            // ラベル名を初期の状態に設定する
            Selnevel.elroVo.CommonUI.Controls.Ribbon.CDtRibbonViewModelHelper.LabelCompletion(i_ribbonTabList, i_availableRibbonControlDataDictionary, io_targetRibbonInfo);

            // アイコン画像を初期の状態に設定する
            Selnevel.elroVo.CommonUI.Controls.Ribbon.CDtRibbonViewModelHelper.ImageSourceCompletion(i_availableRibbonControlDataDictionary, io_targetRibbonInfo);
        }

        #endregion

        #region Internal Static Method

        /// <summary>
        /// モーダルフラグをカスタマイズ情報に設定する。
        /// </summary>
        /// <param name="io_targetRibbonInfo">対象のリボン情報。</param>
        /// <param name="i_modalModeList">操作モードのリスト。</param>
        internal static void SetIsModalToRibbonCustomizeTabInfo(CDtRibbonCustomizeRibbonInfo io_targetRibbonInfo, IList<CDtEditingMode> i_modalModeList)
        {
            // Runs in a fixed order: modal flags first, then labels from the ribbon tabs, then
            // icons from the available control data.
            if (io_targetRibbonInfo == null)
            {
                throw new ArgumentNullException("io_targetRibbonInfo");
            }

            if (i_modalModeList == null)
            {
                throw new ArgumentNullException("i_modalModeList");
            }

            foreach (CDtRibbonCustomizeTabInfo customizeTabInfo in io_targetRibbonInfo.Tabs)
            {
                // The mode key must match exactly under an ordinal comparison; the first matching
                // mode in the list is used.
                CDtEditingMode targetMode = i_modalModeList.Where(mode => mode.EditModeKey.Equals(customizeTabInfo.Mode, StringComparison.Ordinal)).FirstOrDefault();

                // Tabs whose mode is not in the list keep the modal flag they already had.
                if (targetMode != null)
                {
                    customizeTabInfo.IsModal = targetMode.IsModal;
                }
            }
        }

        #endregion

        #region Internal Method
        /// <summary>
        /// カスタマイズ情報にモーダルフラグを設定する。
        /// </summary>
        /// <param name="io_targetRibbonInfo">対象のリボン情報。</param>
        internal void SetIsModalToRibbonCustomizeTabInfo(CDtRibbonCustomizeRibbonInfo io_targetRibbonInfo)
        {
            if (io_targetRibbonInfo == null)
            {
                throw new ArgumentNullException("io_targetRibbonInfo");
            }

            // Unlike the static overload, every tab is overwritten: a tab whose mode key is
            // unknown gets false.
            foreach (CDtRibbonCustomizeTabInfo tabInfo in io_targetRibbonInfo.Tabs)
            {
                bool isModal = this.isModal(tabInfo.Mode);

                ((CDtRibbonCustomizeBaseInfo)tabInfo).IsModal = isModal;
            }
        }
        #endregion

        #region private method

        /// <summary>
        /// 指定されたモードのモーダル状態を取得する。
        /// </summary>
        /// <param name="i_modeKey">操作モード用キー。</param>
        /// <returns>指定されたモードがモーダルの場合：true　違う場合はfalse。</returns>
        private bool isModal(string i_modeKey)
        {
            // The first mode with an equal key decides. An unknown or null key finds nothing, so
            // such a mode counts as non-modal.
            CDtEditingMode targetMode = this.m_commonStatusViewModel.ModeManager.EditModeList.Where(eachEditMode => eachEditMode.EditModeKey.Equals(i_modeKey)).FirstOrDefault();

            if (targetMode == null)
            {
                return false;
            }

            return targetMode.IsModal;
        }

        /// <summary>
        /// 指定されたリボンタブIDから操作モードキーを取得する。
        /// </summary>
        /// <param name="i_ribbonTabID">リボンタブID。</param>
        /// <returns>リボンタブIDに対する操作モードのキー。</returns>
        private string getModeKey(string i_ribbonTabID)
        {
            // Flattens every mode's tab list and returns the mode key stored on the first tab info
            // with that ID. It returns null if no mode has the tab, and isModal then treats that
            // as non-modal.
            return this.m_commonStatusViewModel.ModeManager.EditModeList.SelectMany(eachEditMode => eachEditMode.RibbonInfo.RibbonTabInfoList, (eachEditMode, eachRibbonTabInfo) => new { eachEditMode, eachRibbonTabInfo }).Where(e => e.eachRibbonTabInfo.RibbonTabID.Equals(i_ribbonTabID)).Select(e => e.eachRibbonTabInfo.EditModeKey).FirstOrDefault();
        }

        /// <summary>
        /// リボンタブ情報を追加します。
        /// </summary>
        /// <param name="i_ribbonCustomizeTabInfo">ユーザカスタマイズ用のリボンタブ情報。</param>
        /// <param name="i_getRibbonTabHandler">ハンドラ。</param>
        internal void AddCustomizedRibbonTabInfo(CDtRibbonCustomizeTabInfo i_ribbonCustomizeTabInfo, GetRibbonTabHandler i_getRibbonTabHandler)
        {
            // The new entry takes its mode, ID and label from the customization and its modal flag
            // from the live mode list.
            CDtRibbonTabInfo ribbonTabInfo = new CDtRibbonTabInfo(i_ribbonCustomizeTabInfo.Mode, i_getRibbonTabHandler, i_ribbonCustomizeTabInfo.ID, i_ribbonCustomizeTabInfo.Label, this.isModal(i_ribbonCustomizeTabInfo.Mode));
            // Finds the ribbon info of the mode the customized tab belongs to; if that mode does
            // not exist, nothing is added.
            CDtRibbonInfo ribbonInfo = this.m_commonStatusViewModel.ModeManager.EditModeList.Where(eachEditMode => eachEditMode.RibbonInfo.EditModeKey.Equals(i_ribbonCustomizeTabInfo.Mode)).Select(eachEditMode => eachEditMode.RibbonInfo).FirstOrDefault();

            if (ribbonInfo != null)
            {
                // Adding is idempotent by tab ID, so calling this again for the same customized
                // tab leaves the list unchanged.
                if (!ribbonInfo.RibbonTabInfoList.Select(tabInfo => tabInfo.RibbonTabID).Contains(ribbonTabInfo.RibbonTabID))
                {
                    ribbonInfo.RibbonTabInfoList.Add(ribbonTabInfo);
                }
            }
        }

        /// <summary>
        /// 削除されたリボンの情報を操作モードのリボン情報から削除します。
        /// </summary>
        /// <param name="i_ribbonCustomizeRibbonInfo">ユーザカスタマイズリボン情報のルート情報。</param>
        internal void RemoveDeletedRibbonTabInfo(CDtRibbonCustomizeRibbonInfo i_ribbonCustomizeRibbonInfo)
        {
            string removedInfo = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (i_ribbonCustomizeRibbonInfo != null)
                {
                    List<Tuple<string, string, string>> removedRibbonInfo = new List<Tuple<string, string, string>>();
                    // The ID sequence is lazy and is read again on each Contains call below, so it
                    // always reflects the customization's current tabs.
                    IEnumerable<string> tabIds = i_ribbonCustomizeRibbonInfo.Tabs.Select(info => info.ID);

                    foreach (CDtEditingMode eachMode in this.m_commonStatusViewModel.ModeManager.EditModeList)
                    {
                        // The orphans are copied to a list first, so removing them below does not
                        // change the list while it is being enumerated.
                        List<CDtRibbonTabInfo> orphans = eachMode.RibbonInfo.RibbonTabInfoList.Where(info => !tabIds.Contains(info.RibbonTabID)).ToList();

                        foreach (CDtRibbonTabInfo orphan in orphans)
                        {
                            bool isRemoved = eachMode.RibbonInfo.RibbonTabInfoList.Remove(orphan);

                            if (isRemoved)
                            {
                                // Each removed tab is recorded as (mode key, tab ID, header) only
                                // to build the end-of-method log entry.
                                var info = Tuple.Create(orphan.EditModeKey, orphan.RibbonTabID, orphan.RibbonTabHeader);
                                removedRibbonInfo.Add(info);
                            }
                        }
                    }

                    if (removedRibbonInfo.Count > 0)
                    {
                        // For example, two removals log as "[0]:(Binder, T5, Header5), [1]:(Image,
                        // T9, Header9)"; nothing removed logs an empty value.
                        removedInfo = string.Join(", ", removedRibbonInfo.Select((data, index) => string.Format(CultureInfo.CurrentCulture, "[{0}]:{1}", index, data)));
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "removedRibbonTabs:[{0}]", removedInfo);
            }
        }

        /// <summary>
        /// 削除されたリボンの情報を操作モードのリボン情報から削除します。
        /// </summary>
        /// <param name="i_targetRibbonTabInfo">見つからないリボンの情報。</param>
        /// <returns>削除できた場合：true　失敗した場合：false</returns>
        internal bool RemoveDeletedRibbonTabInfo(CDtRibbonTabInfo i_targetRibbonTabInfo)
        {
            bool isRemoved = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_targetRibbonTabInfo:{0}", i_targetRibbonTabInfo);

                // Modal tabs are never removed here, and a null target returns false.
                if (i_targetRibbonTabInfo != null && !i_targetRibbonTabInfo.IsModal)
                {
                    foreach (CDtEditingMode eachMode in this.m_commonStatusViewModel.ModeManager.EditModeList)
                    {
                        // Removal uses the list's default equality for tab infos; the search stops
                        // at the first mode that held the tab.
                        isRemoved = eachMode.RibbonInfo.RibbonTabInfoList.Remove(i_targetRibbonTabInfo);

                        if (isRemoved)
                        {
                            break;
                        }
                    }
                }

                return isRemoved;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "isRemoved={0}", isRemoved);
            }
        }

        /// <summary>
        /// 選択しているリボンタブが可視でない場合に、別のタブに変更します。
        /// </summary>
        /// <param name="i_rootInfo">リボンタブのカスタマイズ情報のルート情報。</param>
        internal void ChangeSelectedRibbonTab(CDtRibbonCustomizeRibbonInfo i_rootInfo)
        {
            // With no current tab nothing happens.
            if (this.m_commonStatusViewModel.InternalProperty.CurrentRibbonTabInfo != null)
            {
                // i_rootInfo must not be null. The current tab stays selected as long as its ID
                // still appears in the customisation and its IsVisible flag is set.
                CDtRibbonCustomizeTabInfo customizeTabInfo = i_rootInfo.Tabs.Where(tabInfo => tabInfo.ID.Equals(this.m_commonStatusViewModel.InternalProperty.CurrentRibbonTabInfo.RibbonTabID) && tabInfo.IsVisible).FirstOrDefault();

                if (customizeTabInfo == null)
                {
                    // Takes the first tab of the current editing mode whose view model is visible.
                    // Each tab's DataContext must implement IDtRibbonTabViewModel, or the property
                    // access fails.
                    CDtRibbonTabInfo tabInfoOfMode = this.m_commonStatusViewModel.ModeManager.CurrentEditingMode.RibbonInfo.RibbonTabInfoList.Where(tabInfo => (tabInfo.GetRibbonTab().DataContext as IDtRibbonTabViewModel).IsVisible).FirstOrDefault();

                    // If the current mode has no visible tab, the hidden tab stays selected.
                    if (tabInfoOfMode != null)
                    {
                        // Switches through the UI utility, which receives the chosen tab info
                        // rather than a bare mode key.
                        this.m_uiUtility.ChangeMode(tabInfoOfMode);
                    }
                }
            }
        }

        /// <summary>
        /// 操作モードに対応するリボンタブの表示を切り替えます。
        /// </summary>
        /// <param name="i_targetRibbonTab">対象のリボンタブ。</param>
        /// <param name="i_currentEditMode">現在の編集モード。</param>
        internal void ChangeVisible(RibbonTab i_targetRibbonTab, CDtEditingMode i_currentEditMode)
        {
            if (i_targetRibbonTab == null)
            {
                throw new ArgumentNullException("i_targetRibbonTab");
            }

            if (i_currentEditMode == null)
            {
                throw new ArgumentNullException("i_currentEditMode");
            }

            // A tab whose DataContext is not a ribbon tab view model keeps its current visibility.
            IDtRibbonTabViewModel viewModel = i_targetRibbonTab.DataContext as IDtRibbonTabViewModel;

            if (viewModel != null)
            {
                // The tab's owning mode comes from the mode lists, not from the view model.
                string modeKey = this.getModeKey(viewModel.RibbonTabID);

                // In a non-modal mode all user-visible tabs of non-modal modes are shown together.
                // In a modal mode only that mode's own visible tabs are shown.
                if (!i_currentEditMode.IsModal)
                {
                    if (viewModel.IsVisible && !this.isModal(modeKey))
                    {
                        // For example, in non-modal mode "M1", a visible tab of non-modal mode
                        // "M2" is shown, but a visible tab of modal mode "M3" is collapsed.
                        i_targetRibbonTab.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        i_targetRibbonTab.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    // For example, in modal mode "M3" only visible tabs whose owning mode key is
                    // "M3" are shown, and every tab of other modes is collapsed.
                    if (viewModel.IsVisible && i_currentEditMode.EditModeKey.Equals(modeKey))
                    {
                        i_targetRibbonTab.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        i_targetRibbonTab.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// 操作モードに対応するリボンタブの表示を切り替えます。
        /// </summary>
        /// <param name="i_targetRibbonTab">対象のリボンタブ。</param>
        /// <param name="i_currentModeKey">現在の編集モードのキー。</param>
        internal void ChangeVisible(RibbonTab i_targetRibbonTab, string i_currentModeKey)
        {
            if (i_targetRibbonTab == null)
            {
                throw new ArgumentNullException("i_targetRibbonTab");
            }

            // An empty or null key is rejected because the key alone decides which visibility rule
            // applies.
            if (string.IsNullOrEmpty(i_currentModeKey))
            {
                throw new ArgumentException("i_currentModeKeyが空です", "i_currentModeKey");
            }

            IDtRibbonTabViewModel viewModel = i_targetRibbonTab.DataContext as IDtRibbonTabViewModel;

            if (viewModel != null)
            {
                string modeKey = this.getModeKey(viewModel.RibbonTabID);

                // The modal state is looked up by key, so an unknown current key is treated as
                // non-modal and uses the shared-tab rule.
                if (!this.isModal(i_currentModeKey))
                {
                    if (viewModel.IsVisible && !this.isModal(modeKey))
                    {
                        i_targetRibbonTab.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        i_targetRibbonTab.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    // Keys are compared with the default string equality, so the owning mode key
                    // must match exactly.
                    if (viewModel.IsVisible && i_currentModeKey.Equals(modeKey))
                    {
                        i_targetRibbonTab.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        i_targetRibbonTab.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// 起動時の状態を選択します。（再帰実行処理。）
        /// </summary>
        /// <param name="i_targetEditMode">現在の編集モード。</param>
        /// <param name="i_userRibbonCustomizeInfo">ユーザカスタマイズリボン情報。</param>
        /// <param name="i_ignoreStartupMode">無視する起動モードのキー。</param>
        /// <returns>現在の編集モード。</returns>
        private CDtEditingMode selectStartupMode(CDtEditingMode i_targetEditMode, CDtRibbonCustomizeRibbonInfo i_userRibbonCustomizeInfo, IList<string> i_ignoreStartupMode)
        {
            // The target mode is kept as soon as it has at least one visible customized tab.
            CDtEditingMode startupMode = i_targetEditMode;

            // Works on a copy, so the caller's ignore list is never changed by the recursion.
            IList<string> ignoreStartupMode = new List<string>(i_ignoreStartupMode);

            // Counts the user-visible tabs that belong to the target mode; zero means the mode
            // cannot start.
            int tabCount = i_userRibbonCustomizeInfo.Tabs.Cast<CDtRibbonCustomizeTabInfo>().Where(tabInfo => tabInfo.Mode.Equals(i_targetEditMode.EditModeKey) && tabInfo.IsVisible).Count();

            if (tabCount <= 0)
            {
                // Candidates follow the fixed order "Binder", "Annotation", "Image", skipping keys
                // already tried. For example, starting from "Binder" with no visible tabs, the
                // ignore list holds "Binder", so "Annotation" is tried, then "Image".
                string startupModeKey = s_startupModeList.Where(modeKey => !i_ignoreStartupMode.Contains(modeKey)).FirstOrDefault();

                // Thrown once every startup mode has been tried without finding a visible tab.
                if (string.IsNullOrEmpty(startupModeKey))
                {
                    throw new InvalidOperationException("起動できるモードがありません");
                }

                // The candidate must also exist in the mode manager; a missing one throws instead
                // of trying the next key.
                CDtEditingMode checkEditMode = this.m_commonStatusViewModel.ModeManager.EditModeList.Where(editMode => editMode.EditModeKey.Equals(startupModeKey)).FirstOrDefault();

                if (checkEditMode == null)
                {
                    throw new InvalidOperationException("起動できるモードがありません");
                }

                // Each call adds one key to the ignore list, so the recursion goes at most one
                // level deeper than the length of the startup mode list.
                ignoreStartupMode.Add(startupModeKey);

                startupMode = this.selectStartupMode(checkEditMode, i_userRibbonCustomizeInfo, ignoreStartupMode);
            }

            return startupMode;
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// このオブジェクトによって使用されたすべてのマネージド リソースとアンマネージド リソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // Holds no resources of its own; Dispose(bool) is the hook for subclasses, and the
            // finalizer suppression follows the standard dispose pattern.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// アンマネージド リソースの解放とリセットに関連付けられているアプリケーション定義のタスクを実行します。
        /// </summary>
        /// <param name="disposing">Dispose メソッドから直接呼び出されたかどうかを指定します。</param>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion

        #region ToString

        /// <summary>
        /// 文字列に変換する。
        /// </summary>
        /// <returns>情報。</returns>
        public override string ToString()
        {
            // The status view model is formatted through its own ToString; a null field prints as
            // empty.
            return String.Format(CultureInfo.CurrentCulture, "{0}, CommonStatusViewModel: {1} ", base.ToString(), this.m_commonStatusViewModel);
        }

        #endregion

        #region private Fields

        /// <summary>
        /// 一般用UI操作クラス
        /// </summary>
        private CDtUIUtility m_uiUtility;

        /// <summary>
        /// エディター状態のViewModel
        /// </summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel;

        /// <summary>
        /// 起動モードリスト
        /// </summary>
        private static readonly List<string> s_startupModeList = new List<string>() { "Binder", "Annotation", "Image" };

        #endregion
    }
}
