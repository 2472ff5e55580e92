/*
 * Argument object passed to the navigation pane's "CabinetPlugIn" GetInitialData call, which fills
 * its Cabinet or RootItemInfo property. The static helpers create a fresh argument with only
 * LibraryData set, run that call for the cabinet tab and return the property it populated. Each
 * helper builds its own plug-in manager and argument, so getting both the cabinet and the root
 * item runs the plug-in twice.
 */
using System;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    public class CDtGetInitialDataMethodArgument : CDtLogicViewModel
    {
        [CLSCompliantAttribute(false)]
        public CDtLibraryData LibraryData
        {
            get;
            set;
        }
        public CDtCabinet Cabinet
        {
            get;
            set;
        }

        [CLSCompliantAttribute(false)]
        public IDtRootItemInfo RootItemInfo
        {
            get;
            set;
        }
        /// <summary>コンストラクタ</summary>
        [CLSCompliantAttribute(false)]
        public CDtGetInitialDataMethodArgument(CDtLibraryData i_libraryData)
            : base(DtBrowserType.None)
        {
            // Only LibraryData is set here; Cabinet and RootItemInfo stay null until the plug-in
            // writes them.
            this.LibraryData = i_libraryData;
        }
        /// <summary>キャビネット情報を取得する</summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <returns>キャビネット情報</returns>
        [CLSCompliantAttribute(false)]
        public static CDtCabinet GetCabinet(CDtLibraryData i_libraryData)
        {
            // CDtNavigationPanePlugInPointManagerを取得
            CDtNavigationPanePlugInPointManager navigationPanePlugInPointManager = (new CDtPlugInManager()).GetNavigationPanePlugInPointManager();
            // GetInitialDataMethodArgument
            CDtGetInitialDataMethodArgument arg = getInitialDataMethodArgument(i_libraryData);
            // [CabinetPlugIn]のGetInitialDataメソッドを呼び出し
            navigationPanePlugInPointManager.GetInitialData("CabinetPlugIn", arg, DtTabId.CabinetTab);

            // Returns whatever the plug-in left in Cabinet, which is null if the call did not set
            // it.
            return arg.Cabinet;
        }

        /// <summary>拡張情報が解決された状態のルートアイテム情報を取得する</summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <returns>ルートアイテム情報</returns>
        [CLSCompliantAttribute(false)]
        public static IDtRootItemInfo GetRootItemInfo(CDtLibraryData i_libraryData)
        {
            // CDtNavigationPanePlugInPointManagerを取得
            CDtNavigationPanePlugInPointManager navigationPanePlugInPointManager = (new CDtPlugInManager()).GetNavigationPanePlugInPointManager();
            // GetInitialDataMethodArgument
            CDtGetInitialDataMethodArgument arg = getInitialDataMethodArgument(i_libraryData);
            // [CabinetPlugIn]のGetInitialDataメソッドを呼び出し
            navigationPanePlugInPointManager.GetInitialData("CabinetPlugIn", arg, DtTabId.CabinetTab);

            // Independent of GetCabinet: a new argument and a second GetInitialData call, whose
            // RootItemInfo is returned and may be null.
            return arg.RootItemInfo;
        }

        /// <summary>CDtGetInitialDataMethodArgumentを取得する</summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <returns>CDtGetInitialDataMethodArgument</returns>
        private static CDtGetInitialDataMethodArgument getInitialDataMethodArgument(CDtLibraryData i_libraryData)
        {
            // A new instance on every call, so no state carries over between plug-in invocations.
            return new CDtGetInitialDataMethodArgument(i_libraryData);
        }
    }
}
