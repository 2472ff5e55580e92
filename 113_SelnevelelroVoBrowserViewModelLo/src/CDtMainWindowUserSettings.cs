/*
 * Reads working-folder visibility and a uniFLOW flag from the system settings document, and
 * applies the visibility to the cabinet tab's navigation tree. CheckWorkingFolderShow queries
 * IsShowWorkingFolder twice, first with false and then with true. When the two answers differ it
 * saves the system settings file. UpdateWorkingFolderShown uses that answer to insert a newly
 * built working-folder node at the front of the root nodes, or to remove the first node. Each
 * method brackets its work with start and end log calls, and the end call sits in a finally so it
 * runs on exceptions too.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;


namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
        /// <summary>
        /// ユーザ設定操作。
        /// </summary>
        public static class CDtMainWindowUserSettings
        {
            /// <summary>
            /// システム設定よりワーキングフォルダの表示判断を行う。
            /// </summary>
            /// <returns>
            /// true: 表示
            /// false: 非表示
            /// </returns>
            public static bool CheckWorkingFolderShow()
            {
                bool result = false;

                try
                {
                    // ログ出力
                    CDtDefines.Logger.LogFunctionStart("CDtMainWindowUserSettings." + CIwLogger.GetMethodName(), null, null);

                    // システム設定よりワーキングフォルダ表示/非表示状態を初期化する。
                    bool isShowWorkinForder = CDtUserSettings.SystemSettingXmlDocument.IsShowWorkingFolder(false);

                    // アプリケーション起動時は常に非表示
                    result = CDtUserSettings.SystemSettingXmlDocument.IsShowWorkingFolder(true);
                    // The settings file is saved only when the call with false and the call with
                    // true disagree. If neither call changes the settings, the file on disk is not
                    // rewritten.
                    if(isShowWorkinForder != result)
                    {
                        // A CDtBrowserXmlSaveException is swallowed so the visibility value is
                        // still returned. Any other exception propagates after the end log is
                        // written.
                        try
                        {
                            CDtUserSettings.SaveSystemSettingSettingFile();
                        }
                        catch (CDtBrowserXmlSaveException)
                        {
                            // 保存に失敗しても処理を続行する
                        }
                    }
                }
                finally
                {
                    // ログ出力
                    CDtDefines.Logger.LogFunctionEnd("CDtMainWindowUserSettings." + CIwLogger.GetMethodName(), null, null);
                }

                // The value returned is the one from the call with true, not the one read first.
                return result;
            }

            /// <summary>
            /// ワーキングフォルダの表示を行う。
            /// </summary>
            /// <param name="i_logicViewModel">ロジックビューモデル。</param>
            public static void UpdateWorkingFolderShown(CDtLogicViewModel i_logicViewModel)
            {
                try
                {
                    // ログ出力
                    CDtDefines.Logger.LogFunctionStart("CDtMainWindowUserSettings." + CIwLogger.GetMethodName(), null, null);

                    if (null == i_logicViewModel)
                    {
                        // ValidateArgument is reached only when the argument is null, and whatever
                        // it returns replaces the parameter.
                        i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                    }

                    // ブラウザ左ペインのワーキングフォルダノードを取得する
                    CDtNavigationTreeData treeData = i_logicViewModel.Agent.NavigationHelper.GetNavigationData(DtTabId.CabinetTab) as CDtNavigationTreeData;
                    // The cabinet tab's data is cast with as, so data of any other type leaves the
                    // tree untouched.
                    if (null != treeData)
                    {
                        CDtNavigationObservableCollection nodes = treeData.RootNodes;
                        if (null == nodes || 0 == nodes.Count)
                        {
                            // With no root collection or no root nodes there is nothing to add to or remove from,
                            // so the tree is left untouched.
                            return;
                        }

                        // Only the first root node is examined, because a shown working folder is
                        // kept at index 0.
                        CDtTreeItemViewModel workingFolderItem = nodes[0];
                        if(null != workingFolderItem)
                        {
                            CDtWorkingFolder isWokrFolder = workingFolderItem.ViewItem as CDtWorkingFolder;

                            // システム設定情報よりワーキングフォルダの表示状態を取得
                            bool isWokrFolderData = CheckWorkingFolderShow();

                            // 左ペインノードがワーキングフォルダでない、またワーキングフォルダ表示かを判断
                            if (null == isWokrFolder && true == isWokrFolderData)
                            {
                                // ワーキングフォルダの子ノードを取得され、左ペインの先頭に挿入
                                CDtTreeItemViewModel item = createWrokingFolderDirectoryItem(i_logicViewModel);
                                // Inserting at index 0 puts the node where the next call looks for
                                // it, so repeated calls do not add a second working folder.
                                nodes.Insert(0, item);
                            }
                            else
                            {
                                // 左ペインノードがワーキングフォルダであり、またワーキングフォルダ非表示かを判断
                                if(null != isWokrFolder && false == isWokrFolderData)
                                {
                                    // 左ペインからワーキングフォルダを削除
                                    nodes.Remove(workingFolderItem);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // ログ出力
                    CDtDefines.Logger.LogLocalFunctionEnd("CDtMainWindowUserSettings." + CIwLogger.GetMethodName(), null, null);
                }
            }

            /// <summary>
            /// uniFLOW機能列挙の判断。
            /// </summary>
            /// <returns>
            /// true: uniFLOW機能ができる
            /// false: uniFLOW機能対象外
            /// </returns>
            public static bool IsEnableUniFlow()
            {
                bool result = false;

                try
                {
                    // ログ出力
                    CDtDefines.Logger.LogFunctionStart("CDtMainWindowUserSettings." + CIwLogger.GetMethodName(), null, null);

                    // The flag is read directly from the settings document, and nothing is cached
                    // in this class.
                    result = CDtUserSettings.SystemSettingXmlDocument.IsEnableUniFlow;
                }
                finally
                {
                    // ログ出力
                    CDtDefines.Logger.LogFunctionEnd("CDtMainWindowUserSettings." + CIwLogger.GetMethodName(), null, null);
                }

                return result;
            }

            #region methods

            /// <summary>
            /// ワーキングフォルダを作成する。
            /// </summary>
            /// <param name="i_logicViewModel">ロジックビューモデル。</param>
            /// <returns>ワーキングフォルダデータ。</returns>
            private static CDtTreeItemViewModel createWrokingFolderDirectoryItem(CDtLogicViewModel i_logicViewModel)
            {
                CDtTreeItemViewModel rootFolderItem = null;

                try
                {
                    // ログ出力
                    CDtDefines.Logger.LogLocalFunctionStart("CDtMainWindowUserSettings." + CIwLogger.GetMethodName(), null, null);

                    // Returns null when either the view model or its CabinetPlugInDataManager is
                    // null.
                    if ( null != i_logicViewModel
                         && null != i_logicViewModel.CabinetPlugInDataManager)
                    {
                        CDtWorkingFolder workingFolder = new CDtWorkingFolder();
                        rootFolderItem = i_logicViewModel.CabinetPlugInDataManager.CreateNavigationPaneDirectoryItem(null, workingFolder, DtBrowserType.MainBrowser);
                    }
                }
                finally
                {
                    // ログ出力
                    CDtDefines.Logger.LogLocalFunctionEnd("CDtMainWindowUserSettings." + CIwLogger.GetMethodName(), null, null);
                }

                return rootFolderItem;
            }
            #endregion
        }
}
