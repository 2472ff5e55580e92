/*
 * Holds a process-wide flag that records whether the common-dialog resources have been registered.
 * It also initializes a tree node's crawl-exclusion checkbox from the crawl scope setting dialog
 * data. InitializeCheckBox looks up the node's address in both the initial and the user-set
 * exclude folder lists. Both lookups are made against the root node's address, and the parent's
 * check state feeds the user-setting lookup.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.BrowserLib
{
  /// <summary>
  /// 共通ダイアログのユーティリティクラス。
  /// </summary>
  public static class CDtCommonDialogUtility
  {
    /// <summary>
    /// 共通ダイアログ用のResourceが登録されたかどうかの判定フラグ。
    /// </summary>
    private static bool s_isSharedDictionaryAdded;

    /// <summary>
    /// 共通ダイアログ用のResourceが登録されたかどうかの判定フラグ。
    /// </summary>
    internal static bool IsSharedDictionaryAdded
    {
      get
      {
        // The backing field is static, so one value is shared by every common dialog in the
        // process.
        return s_isSharedDictionaryAdded;
      }

      set
      {
        s_isSharedDictionaryAdded = value;
      }
    }

    /// <summary>
    /// ツリー上の除外フォルダチェックの初期化を行う。
    /// </summary>
    /// <param name="io_viewModel">現在表示しているツリーの現在のビュー</param>
    /// <param name="i_dbManagerCrawlScopeSettingDialogData">クローリングスコープ設定ダイアログ用のデータ</param>
    public static void InitializeCheckBox(CDtTreeItemViewModel io_viewModel, CDtDBManagerCrawlScopeSettingDialogData i_dbManagerCrawlScopeSettingDialogData)
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart("CDtCommonDialogUtility." + CIwLogger.GetMethodName("InitializeCheckBox"));

        // If the node, its item, its root, the root's item or the dialog data is missing, the node
        // is left untouched.
        if (io_viewModel != null && io_viewModel.ViewItem != null && io_viewModel.RootNode != null && io_viewModel.RootNode.ViewItem != null && i_dbManagerCrawlScopeSettingDialogData != null)
        {
          // The address is normalized with ConcatSeparator, and both list lookups use this
          // normalized form.
          string address = CDtBrowserPathUtility.ConcatSeparator(io_viewModel.ViewItem.Address);
          bool isInitialCrawlExcludeFolder = i_dbManagerCrawlScopeSettingDialogData.ContainsInitialCrawlExcludeFolderList(address, io_viewModel.RootNode.ViewItem.Address);

          // This stays null for a node with no parent, so the lookup gets no inherited state.
          bool? isParentNodeChecked = null;
          if (io_viewModel.ParentNode != null)
          {
            isParentNodeChecked = io_viewModel.ParentNode.IsChecked;
          }

          bool? isChecked = i_dbManagerCrawlScopeSettingDialogData.ContainsUserSettingCrawlExcludeFolderList(address, isParentNodeChecked, io_viewModel.RootNode.ViewItem.Address);

          io_viewModel.DBManagerCrawlScopeSettingDialogData = i_dbManagerCrawlScopeSettingDialogData;
          io_viewModel.IsInitialCrawlExcludeFolder = isInitialCrawlExcludeFolder;
          // The check state is applied last, after the dialog data and the initial-exclude flag
          // are stored on the node.
          io_viewModel.SetIsChecked(isChecked, false, false, false);
        }
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd("CDtCommonDialogUtility." + CIwLogger.GetMethodName("InitializeCheckBox"));
      }
    }
  }
}
