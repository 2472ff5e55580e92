/*
 * Packages the library data, item type and tree view model into one argument object and hands it
 * to the navigation pane plug-in point manager. The manager is asked to run GetInitialData for
 * "CabinetPlugIn" on the cabinet tab. SetRootItem is the entry point and builds the argument
 * through a private factory. The nested delegate has the same signature as SetRootItem, so callers
 * can pass SetRootItem to an invoker such as Agent.Invoke.
 */
using System;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
		/// <summary>
		/// Instances carry no logic of their own; the constructor sets the three properties, and
		/// whoever receives the argument reads them.
		/// </summary>
		public class CDtGetInitialDataMethodCustomArgument : CDtLogicViewModel
		{
        [CLSCompliant(false)]
        public CDtLibraryData LibraryData { get; set; }
        [CLSCompliant(false)]
        public DtItemType ItemType { get; set; }
        public CDtTreeItemViewModel TreeItemViewModel { get; set; }

        [CLSCompliant(false)]
        public CDtGetInitialDataMethodCustomArgument(CDtLibraryData i_libraryData, DtItemType i_itemType, CDtTreeItemViewModel o_treeItemViewModel)
				{
            LibraryData = i_libraryData;
            ItemType = i_itemType;
            TreeItemViewModel = o_treeItemViewModel;
				}

        /// <summary>
        /// The parameter list matches SetRootItem exactly, so the method can be wrapped in this
        /// delegate and dispatched with positional arguments.
        /// </summary>
        internal delegate void setRootItemDelegate(CDtLibraryData i_libraryData, CDtNavigationPanePlugInPointManager i_plugInPointManager, DtItemType i_itemType, CDtTreeItemViewModel o_treeItemViewModel);
        /// <summary>
		/// ルートItemを設定する。
		/// </summary>
        /// <param name="i_libraryData">管理情報</param>
		/// <param name="i_plugInPointManager">プラグインマネージャクラス</param>
        /// <param name="i_itemType">アイテム種別</param>
        /// <param name="o_treeItemViewModel">ViewModelオブジェクト</param>
        /// <exception cref="CDtArgumentNullException">CDtNavigationPanePlugInPointManager CDtPlugIn.GetManager()</exception>
        /// <exception cref="CDtArgumentInvalidException">CDtNavigationPanePlugInPointManager CDtPlugIn.GetManager()</exception>
        [CLSCompliant(false)]
        public static void SetRootItem(CDtLibraryData i_libraryData, CDtNavigationPanePlugInPointManager i_plugInPointManager, DtItemType i_itemType, CDtTreeItemViewModel o_treeItemViewModel)
		{
            // ValidateArgument runs only for a null manager, and its return value replaces the
            // argument before GetInitialData is called on it.
            if (null == i_plugInPointManager)
            {
                i_plugInPointManager = CDtBrowserUtility.ValidateArgument<CDtNavigationPanePlugInPointManager>(i_plugInPointManager, "i_plugInPointManager");
            }

            // 初期データ取得情報作成
            CDtGetInitialDataMethodCustomArgument customArgument = getInitialDataMethodCustomArgument(i_libraryData, i_itemType, o_treeItemViewModel);
            // NetExplorerPanePlugInにSiteプラグイン(ルートアイテム設定）処理を実行するメソッドを呼び出し依頼
            i_plugInPointManager.GetInitialData("CabinetPlugIn", customArgument, DtTabId.CabinetTab);
        }

        /// <summary>
        /// Returns a new argument object on every call; nothing is cached or shared between calls.
        /// </summary>
        private static CDtGetInitialDataMethodCustomArgument getInitialDataMethodCustomArgument(CDtLibraryData i_libraryData, DtItemType i_itemType, CDtTreeItemViewModel o_treeItemViewModel)
        {
            CDtGetInitialDataMethodCustomArgument customArgument;
            customArgument = new CDtGetInitialDataMethodCustomArgument(i_libraryData, i_itemType, o_treeItemViewModel);
            return customArgument;
        }
	}
}
