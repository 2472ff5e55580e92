/*
 * Wraps cabinet library data in an argument object and hands it to the navigation-pane plug-in
 * manager, so the cabinet plug-in can build its initial data without the root item. RemoveRootItem
 * is the entry point: it creates an instance from the given library data and passes it, with the
 * tab id, to GetInitialData on the "CabinetPlugIn" plug-in. The class derives from Window, but the
 * constructor closes the instance as soon as the data is stored, so the object serves only to
 * carry the data.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    // 201404_SC3032_TASKTRAY 1・2ダウンロードページ対応 Add start
    #region "  メソッド呼び出し用クラス  "

    /// <summary>
    /// GetInitialDataメソッド呼び出し用クラス（RemoveRootItem用）
    /// </summary>
    public class CDtGetInitialDataMethodRemoveRootItemArgument : System.Windows.Window
    {
        #region "  publicプロパティ  "

        /// <summary>
        /// Cabinetライブラリデータ
        /// </summary>
        // ===== UT-Req-CSV_HTML-153 ---------->
        [System.CLSCompliant( false )]
        public CDtLibraryData LibraryData
        {
            // The private setter means the library data can only be assigned in the constructor
            // and never changes afterwards.
            get;
            private set;
        }
        // UT-Req-CSV_HTML-153 <----------- =====

        #endregion "  publicプロパティ  "

        #region "  コンストラクタ  "

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_libraryData">(in)libraryData</param>
        // ===== UT-Req-CSV_HTML-153 ---------->
        [System.CLSCompliant( false )]
        public CDtGetInitialDataMethodRemoveRootItemArgument( CDtLibraryData i_libraryData )
        // UT-Req-CSV_HTML-153 <----------- =====
        {
            this.LibraryData = i_libraryData;

            // Close runs right after the data is stored, so each instance is closed before
            // RemoveRootItem hands it on.
            this.Close();
        }

        #endregion "  コンストラクタ  "

        #region "  publicメソッド  "

        /// <summary>
        /// RootItem抜きのNavigationPaneInfoAreaItemDataを作成するための引数を渡す
        /// </summary>
        /// <param name="i_plugInPointManager">(ref)CDtNavigationPanePlugInPointManagerクラスインスタンス</param>
        /// <param name="i_libraryData">(in)CDtLibraryDataクラスインスタンス</param>
        /// <param name="i_tabId">(in)Tabid</param>
        // ===== UT-Req-CSV_HTML-153 ---------->
        [System.CLSCompliant( false )]
        public static void RemoveRootItem( CDtNavigationPanePlugInPointManager i_plugInPointManager, CDtLibraryData i_libraryData, DtTabId i_tabId )
        // UT-Req-CSV_HTML-153 <----------- =====
        {
            // ===== UT-Req-CSV_HTML-153 ---------->
            if ( null == i_plugInPointManager )
            // UT-Req-CSV_HTML-153 <----------- =====
            {
                // Reached only for a null manager. The return value replaces the argument, so the
                // GetInitialData call below uses whatever ValidateArgument returns.
                i_plugInPointManager = CDtBrowserUtility.ValidateArgument<CDtNavigationPanePlugInPointManager>( i_plugInPointManager, "i_plugInPointManager" );
            }

            CDtGetInitialDataMethodRemoveRootItemArgument arguments = new CDtGetInitialDataMethodRemoveRootItemArgument( i_libraryData );
            // The plug-in name string selects the receiver. The library data itself is not
            // validated here and reaches the plug-in even when null.
            i_plugInPointManager.GetInitialData( "CabinetPlugIn", arguments, i_tabId );
        }

        #endregion "  publicメソッド  "
    }

    #endregion "  メソッド呼び出し用クラス  "

    // 201404_SC3032_TASKTRAY 1・2ダウンロードページ対応 Add end
}
