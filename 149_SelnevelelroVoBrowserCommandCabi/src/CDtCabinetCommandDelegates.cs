using System.Collections.Generic;
using System.IO;
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// ファイル上書き確認ダイアログ表示の委譲 (UIスレッドで呼び出す)
    /// </summary>
    /// <returns>[0] ダイアログの結果, [1] 上書きしないチェックボックスの状態</returns>
    [System.CLSCompliant(false)]
    public delegate IList<object> OverwriteConfirmDialogDelegate(CDtItem i_sourceItem, CDtItem i_destItem, bool i_isFiles, Window i_owner, CDtCabinet i_sourceCabinet, CDtCabinet i_destCabinet, bool i_isCheckedNoOverwriteCheckBox, FileInfo i_fileInfo);

    /// <summary>
    /// フォルダ上書き確認ダイアログ表示の委譲 (UIスレッドで呼び出す)
    /// </summary>
    /// <returns>[0] ダイアログの結果, [1] 上書きしないチェックボックスの状態</returns>
    [System.CLSCompliant(false)]
    public delegate IList<object> FolderOverwriteConfirmDialogDelegate(CDtItem i_folderItem, bool i_isFolders, Window i_owner, bool i_isRequireCheckoutCabinetFolderOverwriteConfirmDialog, bool i_isCheckedNoOverwriteCheckBox);

    /// <summary>
    /// 同名アイテム (種類違い) の警告メッセージ表示の委譲 (UIスレッドで呼び出す)
    /// </summary>
    [System.CLSCompliant(false)]
    public delegate void DuplicatedWarningMessageDelegate(CDtItem i_item, Window i_owner);

    /// <summary>
    /// ナビゲーションペインからルートアイテムを取り除く委譲 (UIスレッドで呼び出す)
    /// </summary>
    [System.CLSCompliant(false)]
    public delegate void RemoveRootItemDelegate(CDtNavigationPanePlugInPointManager i_plugInPointManager, CDtLibraryData i_libraryData, DtTabId i_tabId);

    /// <summary>
    /// ファイル名を指定してダイアログを表示する委譲 (UIスレッドで呼び出す)
    /// </summary>
    public delegate void ShowBrowserDialogSpecifyFileNameDelegate(string i_fileName);
}
