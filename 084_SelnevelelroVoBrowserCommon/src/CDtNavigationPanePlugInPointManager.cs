/*
 * Keeps one instance of each navigation-pane plug-in, keyed by plug-in name, and forwards requests
 * to them: tab initial data, background workers, commands, library disconnect, saving settings and
 * shutdown. ActiveAllPlugIns must run first, because it is the only place the shared dictionary is
 * created and every other method reads it; calling them earlier raises NullReferenceException.
 * Requests for one plug-in go through getTargetPlugIn and return null or do nothing when the name
 * is unknown. Requests for all plug-ins walk every stored instance and skip null entries. Each
 * public method writes its end log in a finally block, so it is logged on early return or
 * exception.
 */
namespace Selnevel.elroVo.Browser.Common
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;

    /// <summary>
    /// NavigationPaneプラグインインタフェイスを制御するクラスです。
    /// </summary>
    public class CDtNavigationPanePlugInPointManager : IDtPlugInPointManager
    {
        /// <summary>
        /// NavigationPaneプラグインインスタンスリスト
        /// </summary>
        private Dictionary<string, IDtNavigationPanePlugIn> m_navigationPanePlugInInstanceList;

        /// <summary>
        /// プラグインインスタンスリストを初期化（プラグイン周知ポイント管理インスタンス作成要求によって呼ばれます）
        /// </summary>
        /// <param name="plugInCollection">プラグイン情報コレクション</param>
        public void ActiveAllPlugIns(Collection<CDtPlugInInfo> plugInCollection)
        {
            try
            {
                // Activation happens only on the first call; later calls, even with a different
                // collection, leave the existing instances unchanged. The empty dictionary is
                // assigned before CDtPlugInHelper.ActivePlugIns runs, so an exception there leaves
                // it empty and later calls do not retry.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ActiveAllPlugIns"));

                // プラグインインスタンスリストが生成されていない場合
                if (this.m_navigationPanePlugInInstanceList == null)
                {
                    // プラグインインスタンスリストを生成する
                    this.m_navigationPanePlugInInstanceList = new Dictionary<string, IDtNavigationPanePlugIn>();

                    // プラグインインスタンスを生成する
                    Dictionary<string, object> pluginDict = CDtPlugInHelper.ActivePlugIns(plugInCollection);

                    // プラグインインスタンスリストに追加する
                    foreach (string key in pluginDict.Keys)
                    {
                        // The as cast stores null for any activated object that does not implement
                        // IDtNavigationPanePlugIn, which is why callers and the loops below check
                        // for null entries. Keys come from a dictionary, so Add never meets a
                        // duplicate.
                        this.m_navigationPanePlugInInstanceList.Add(key, pluginDict[key] as IDtNavigationPanePlugIn);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ActiveAllPlugIns"));
            }
        }

        /// <summary>
        /// 指定したプラグインからタブの初期データを取得する
        /// </summary>
        /// <param name="i_plugInName">プラグイン名</param>
        /// <param name="i_argument">Logic ViewModelインスタンス (または初期データ取得の引数)</param>
        /// <param name="i_tabId">タブID</param>
        /// <returns>初期データ (プラグインがない場合はnull)</returns>
        public Collection<object> GetInitialData(string i_plugInName, object i_argument, DtTabId i_tabId)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetInitialData"), "PlugIn={0} TabId={1}", i_plugInName, i_tabId);
                IDtNavigationPanePlugIn plugIn = this.getTargetPlugIn(i_plugInName);
                // Null here covers both an unknown name and a stored null entry, so the caller
                // gets null rather than an exception.
                if (plugIn == null)
                {
                    return null;
                }

                // The argument and tab ID are passed through unchanged, and whatever the plug-in
                // returns, including null, goes back to the caller.
                return plugIn.GetInitialData(i_argument, i_tabId);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetInitialData"));
            }
        }

        /// <summary>
        /// 指定したプラグインから業務処理のBackgroundWorkerを取得する
        /// </summary>
        /// <param name="i_plugInName">プラグイン名</param>
        /// <param name="i_index">業務処理の番号</param>
        /// <returns>BackgroundWorker (ない場合はnull)</returns>
        public BackgroundWorker GetBusinessWorker(string i_plugInName, int i_index)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetBusinessWorker"), "PlugIn={0} Index={1}", i_plugInName, i_index);
                IDtNavigationPanePlugIn plugIn = this.getTargetPlugIn(i_plugInName);
                if (plugIn == null)
                {
                    return null;
                }

                // i_index is not range-checked here; what it selects, and the result for an index
                // the plug-in does not know, are up to the plug-in.
                return plugIn.GetBusinessWorker(i_index);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetBusinessWorker"));
            }
        }

        /// <summary>
        /// 読み込んだプラグインから業務処理のBackgroundWorkerを取得する (プラグインの並び順で最初に返されたもの)
        /// </summary>
        /// <param name="i_index">業務処理の番号</param>
        /// <returns>BackgroundWorker (ない場合はnull)</returns>
        [Obsolete("プラグイン名を指定する GetBusinessWorker(string, int) を使用してください。")]
        public BackgroundWorker GetBusinessWorker(int i_index)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetBusinessWorker"), "Index={0}", i_index);
                // Walks the stored instances in the dictionary's enumeration order and stops at
                // the first non-null worker. For example, if plug-in A returns null for index 2
                // and B returns a worker, B's worker is returned and later plug-ins are not asked.
                foreach (IDtNavigationPanePlugIn plugIn in this.m_navigationPanePlugInInstanceList.Values)
                {
                    // Null entries are skipped here directly rather than through getTargetPlugIn,
                    // so no warning is logged for them.
                    BackgroundWorker worker = (plugIn == null) ? null : plugIn.GetBusinessWorker(i_index);
                    if (worker != null)
                    {
                        return worker;
                    }
                }

                // Reached when no plug-in yields a worker, including when the dictionary is empty.
                return null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetBusinessWorker"));
            }
        }

        /// <summary>
        /// 指定したプラグインから業務処理のコマンドを取得する
        /// </summary>
        /// <param name="i_plugInName">プラグイン名</param>
        /// <param name="i_index">コマンドの番号</param>
        /// <returns>コマンド (ない場合はnull)</returns>
        public object GetCommand(string i_plugInName, int i_index)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetCommand"), "PlugIn={0} Index={1}", i_plugInName, i_index);
                IDtNavigationPanePlugIn plugIn = this.getTargetPlugIn(i_plugInName);
                if (plugIn == null)
                {
                    return null;
                }

                // The command is returned as object, so the caller must cast it to the type it
                // expects.
                return plugIn.GetCommand(i_index);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetCommand"));
            }
        }

        /// <summary>
        /// 指定したプラグインのライブラリとの接続を切る
        /// </summary>
        /// <param name="i_plugInName">プラグイン名</param>
        /// <param name="i_libraryRootPath">ライブラリのルートパス</param>
        /// <param name="i_libraryPath">ライブラリのパス</param>
        public void DisconnectLibrary(string i_plugInName, string i_libraryRootPath, string i_libraryPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("DisconnectLibrary"), "PlugIn={0}", i_plugInName);
                IDtNavigationPanePlugIn plugIn = this.getTargetPlugIn(i_plugInName);
                // For an unknown name this is a no-op apart from the warning logged by
                // getTargetPlugIn. Both paths are passed to the plug-in unchanged.
                if (plugIn != null)
                {
                    plugIn.DisconnectLibrary(i_libraryRootPath, i_libraryPath);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("DisconnectLibrary"));
            }
        }

        /// <summary>
        /// 全プラグインのユーザー設定を保存する
        /// </summary>
        public void SaveUserSettings()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("SaveUserSettings"));
                // Every non-null instance is asked in turn. An exception from one stops the loop,
                // so later plug-ins do not save, and it propagates after the end log.
                foreach (IDtNavigationPanePlugIn plugIn in this.m_navigationPanePlugInInstanceList.Values)
                {
                    if (plugIn != null)
                    {
                        plugIn.SaveUserSettings();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("SaveUserSettings"));
            }
        }

        /// <summary>
        /// プラグイン終了処理
        /// </summary>
        /// <param name="i_logicViewModel">Logic ViewModelインスタンス</param>
        public void Shutdown(object i_logicViewModel)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Shutdown"));
                // The same Logic ViewModel goes to every non-null instance in enumeration order.
                // The dictionary is not cleared afterwards, so the instances stay reachable after
                // Shutdown.
                foreach (IDtNavigationPanePlugIn plugIn in this.m_navigationPanePlugInInstanceList.Values)
                {
                    if (plugIn != null)
                    {
                        plugIn.Shutdown(i_logicViewModel);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Shutdown"));
            }
        }

        /// <summary>
        /// プラグインインスタンスリストから対象プラグインインスタンスを取得する
        /// </summary>
        /// <param name="i_plugInName">プラグイン名</param>
        /// <returns>プラグインインスタンス (ない場合はnull)</returns>
        private IDtNavigationPanePlugIn getTargetPlugIn(string i_plugInName)
        {
            IDtNavigationPanePlugIn plugIn;
            // The null check is needed because Dictionary.TryGetValue throws ArgumentNullException
            // for a null key. With it, a null name falls through to the warning and returns null.
            if (i_plugInName != null && this.m_navigationPanePlugInInstanceList.TryGetValue(i_plugInName, out plugIn))
            {
                // This may be null when the activated object did not implement the interface, and
                // in that case no warning is logged.
                return plugIn;
            }

            // ここに来たら、対象Pluginが見つからないことを確定する
            CDtDefines.Logger.LogWarning("PlugIn:{0} not found at {1}.", i_plugInName, GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("getTargetPlugIn"));
            return null;
        }
    }
}
