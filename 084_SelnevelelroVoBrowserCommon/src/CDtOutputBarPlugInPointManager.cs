/*
 * Dispatches output-bar requests by plug-in name to plug-in instances held in a dictionary that
 * ActiveAllPlugIns fills once from CDtPlugInHelper.ActivePlugIns. Per-plug-in methods resolve the
 * name through getTargetPlugIn for the ordinary interface or getOuterPlugIn for the outer-linkage
 * interface, then forward the call. When the lookup fails they return a neutral value (null,
 * false, DtOutputExecuteCommandResult.None or a Failure result), except FollowIcon, which throws.
 * Initialize, Suspend, Resume and Shutdown fan out to every stored plug-in. The other members read
 * the dictionary on their normal paths, so ActiveAllPlugIns must run before them, and
 * ShutdownAllPlugIns, which sets it back to null, must run after them.
 */
namespace Selnevel.elroVo.Browser.Common
{
    using Selnevel.elroVo.Common.Data;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Threading;
    using System.Xml.XPath;

    /// <summary>
    /// OutPutBarプラグインインタフェイスを制御するクラスです。
    /// </summary>
    public class CDtOutputBarPlugInPointManager : IDtPlugInPointManager
    {
        /// <summary>
        /// OutPutプラグインインスタンスリスト
        /// </summary>
        private Dictionary<string, IDtOutputBarPlugIn> m_outputBarPlugInInstanceList;

        /// <summary>
        /// OutPutプラグインインスタンスリストを初期化
        /// </summary>
        /// <param name="i_logicVM">Logic VMインスタンス</param>
        /// <returns>コマンドリスト初期化結果
        /// Key:プラグイン名 Val:コマンドリスト</returns>
        public IDictionary Initialize(object i_logicVM)
        {
            // Calls each plug-in's Initialize with the same logic view-model object and collects
            // what they return. An exception from any plug-in propagates after the exit log, and
            // no partial dictionary is returned.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Initialize"));

                // The value is a generic Dictionary used through the non-generic IDictionary, so
                // each Add is type-checked at run time: the key must be a string and the value an
                // IList<DtCommandId>. For plug-ins named A and B the result has exactly the
                // entries A and B, each holding that plug-in's command ID list. With no plug-ins
                // the result is empty.
                IDictionary retDict = new Dictionary<string, IList<DtCommandId>>();

                foreach (KeyValuePair<string, IDtOutputBarPlugIn> plugInInstance in m_outputBarPlugInInstanceList)
                {
                    IList<DtCommandId> iconCmdIdList = plugInInstance.Value.Initialize(i_logicVM);
                    retDict.Add(plugInInstance.Key, iconCmdIdList);
                }

                return retDict;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Initialize"));
            }
        }

        /// <summary>
        /// 指定したプラグインからIconインフォを取得
        /// </summary>
        /// <param name="i_functionName">プラグイン名</param>
        /// <param name="io_userXmlNode">ユーザXML</param>
        /// <param name="i_basicXmlNode">共通XML</param>
        /// <param name="i_isOuter">外部連携か否か</param>
        /// <returns>Icon情報</returns>
        public object GetIcon(string i_functionName, IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode, bool i_isOuter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetIcon"), "Func={0}", i_functionName);
                // The outer-linkage path uses only getOuterPlugIn, so a plug-in that exists by
                // name but does not implement IDtOuterOutputBarPlugIn yields null here, just as a
                // missing one does.
                if (i_isOuter)
                {
                    IDtOuterOutputBarPlugIn iPlugin = getOuterPlugIn(i_functionName);
                    if (iPlugin == null)
                    {
                        return null;
                    }
                    // The outer interface's GetIcon takes the flag as a third argument, and on
                    // this path the flag is always true.
                    return iPlugin.GetIcon(io_userXmlNode, i_basicXmlNode, i_isOuter);
                }

                // The ordinary path looks the plug-in up through getTargetPlugIn, which logs a
                // warning when the name is absent.
                IDtOutputBarPlugIn plugIn = getTargetPlugIn(i_functionName);
                if (plugIn == null)
                {
                    return null;
                }

                return plugIn.GetIcon(io_userXmlNode, i_basicXmlNode);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetIcon"));
            }
        }

        /// <summary>
        /// 指定したプラグインにIconインフォを追加
        /// </summary>
        /// <param name="i_functionName">プラグイン名</param>
        /// <param name="io_userXmlNode">ユーザXML</param>
        /// <param name="i_basicXmlNode">共通XML</param>
        /// <param name="i_fileName">ファイル名</param>
        /// <param name="i_commandId">コマンドID</param>
        /// <returns>Icon情報</returns>
        [System.Security.SecurityCritical]
        public object AddIcon(string i_functionName, IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode, string i_fileName, DtCommandId i_commandId)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("AddIcon"), "Func={0} CommandId={1}", i_functionName, i_commandId);
                // Like EditIcon, RemoveIcon and Execute, this method only resolves the plug-in and
                // forwards the arguments unchanged. A missing plug-in gives null instead of an
                // exception.
                IDtOutputBarPlugIn plugIn = getTargetPlugIn(i_functionName);
                if (plugIn == null)
                {
                    return null;
                }

                return plugIn.AddIcon(io_userXmlNode, i_basicXmlNode, i_fileName, i_commandId);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("AddIcon"));
            }
        }

        /// <summary>
        /// 指定したプラグインにIconインフォを編集
        /// </summary>
        /// <param name="i_functionName">プラグイン名</param>
        /// <param name="io_iconInfo">Iconインフォ</param>
        /// <param name="io_userXmlNode">ユーザーXML</param>
        /// <param name="i_commandId">コマンドID</param>
        /// <returns>編集結果</returns>
        [System.Security.SecurityCritical]
        public bool EditIcon(string i_functionName, object io_iconInfo, IXPathNavigable io_userXmlNode, DtCommandId i_commandId)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("EditIcon"), "Func={0} CommandId={1}", i_functionName, i_commandId);
                // A missing plug-in yields false, which callers cannot tell apart from a plug-in
                // that reports the edit as failed.
                IDtOutputBarPlugIn plugIn = getTargetPlugIn(i_functionName);
                if (plugIn == null)
                {
                    return false;
                }

                return plugIn.EditIcon(io_iconInfo, io_userXmlNode, i_commandId);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("EditIcon"));
            }
        }

        /// <summary>
        /// 指定したプラグインにIconインフォを削除
        /// </summary>
        /// <param name="i_functionName">プラグイン名</param>
        /// <param name="io_iconInfo">Iconインフォ</param>
        /// <param name="i_commandId">コマンドID</param>
        /// <returns>削除結果</returns>
        public bool RemoveIcon(string i_functionName, object io_iconInfo, DtCommandId i_commandId)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("RemoveIcon"), "Func={0} CommandId={1}", i_functionName, i_commandId);
                // A missing plug-in yields false. The icon info object is passed through as-is, so
                // its concrete type is a matter between the caller and the plug-in.
                IDtOutputBarPlugIn plugIn = getTargetPlugIn(i_functionName);
                if (plugIn == null)
                {
                    return false;
                }

                return plugIn.RemoveIcon(io_iconInfo, i_commandId);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("RemoveIcon"));
            }
        }

        /// <summary>
        /// 指定したプラグインに対象サムネイルのiTextファイル追加インフォを行います。
        /// </summary>
        /// <param name="i_functionName">機能名</param>
        /// <param name="io_iconInfo">アイコン情報</param>
        /// <param name="io_userXmlNode">ユーザXML</param>
        /// <param name="i_commandId">指定したコマンドID</param>
        /// <returns>true：成功</returns>
        /// <exception cref="System.ArgumentException">当引数が削除された場合</exception>
        [System.Security.SecurityCritical]
        public bool FollowIcon(string i_functionName, object io_iconInfo, IXPathNavigable io_userXmlNode, DtCommandId i_commandId)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("FollowIcon"), "Func={0} CommandId={1}", i_functionName, i_commandId);
                // Unlike EditIcon, a missing plug-in here is an error: an ArgumentException
                // carrying the plug-in name is thrown, formatted with the current thread's
                // culture, and the finally block still logs the exit.
                IDtOutputBarPlugIn plugIn = getTargetPlugIn(i_functionName);
                if (plugIn == null)
                {
                    throw new ArgumentException(string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0} Plugin is NotFound", i_functionName));
                }

                // The work is forwarded to the plug-in's EditIcon with the same arguments, so when
                // the plug-in is found this method returns exactly what EditIcon would.
                return plugIn.EditIcon(io_iconInfo, io_userXmlNode, i_commandId);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("FollowIcon"));
            }
        }

        /// <summary>
        /// 指定したプラグインに対象サムネイルのiTextファイル出力実行を行います。
        /// </summary>
        /// <param name="i_functionName">機能名</param>
        /// <param name="i_iconInfo">アイコン情報</param>
        /// <param name="i_targetItems">対象対象サムネイル情報</param>
        /// <param name="i_commandId">実行コマンド</param>
        /// <param name="io_userXmlNode">ユーザXML</param>
        /// <returns>true:成功</returns>
        [System.Security.SecurityCritical]
        public DtOutputExecuteCommandResult Execute(string i_functionName, object i_iconInfo, IList<IDtViewItemInfo> i_targetItems, DtCommandId i_commandId, IXPathNavigable io_userXmlNode)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Execute"), "Func={0} CommandId={1}", i_functionName, i_commandId);
                // DtOutputExecuteCommandResult.None, rather than an exception, signals that no
                // plug-in has this name.
                IDtOutputBarPlugIn plugIn = getTargetPlugIn(i_functionName);
                if (plugIn == null)
                {
                    return DtOutputExecuteCommandResult.None;
                }

                return plugIn.Execute(i_iconInfo, i_targetItems, i_commandId, io_userXmlNode);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Execute"));
            }
        }

        /// <summary>
        /// 指定したプラグインに対象サムネイルのiTextファイル判定を行います。
        /// </summary>
        /// <param name="i_functionName">機能名</param>
        /// <param name="i_iconInfo">アイコン情報</param>
        /// <param name="i_targetItems">対象対象サムネイル情報</param>
        /// <param name="i_commandId">判定コマンドID</param>
        /// <returns>true：判定有効</returns>
        [System.Security.SecurityCritical]
        public bool CanExecute(string i_functionName, object i_iconInfo, IList<IDtViewItemInfo> i_targetItems, DtCommandId i_commandId)
        {
            // Unlike the other forwarding methods, this one writes no function start or end log,
            // although getTargetPlugIn still warns on a missing name. A missing plug-in is
            // reported as not executable (false).
            IDtOutputBarPlugIn plugIn = getTargetPlugIn(i_functionName);
            if (plugIn == null)
            {
                return false;
            }

            return plugIn.CanExecute(i_iconInfo, i_targetItems, i_commandId);
        }

        /// <summary>
        /// 中断開始処理実行
        /// </summary>
        public void Suspend()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Suspend"));

                // Calls PreSuspend on each stored plug-in in the dictionary's enumeration order.
                // An exception from one plug-in ends the loop, so the plug-ins after it are not
                // notified.
                foreach (IDtOutputBarPlugIn outputBar in m_outputBarPlugInInstanceList.Values)
                {
                    outputBar.PreSuspend();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Suspend"));
            }
        }

        /// <summary>
        /// 中断復帰処理実行
        /// </summary>
        public void Resume()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Resume"));

                // Mirror of Suspend: calls PreResume on each plug-in in the same enumeration order
                // and stops in the same way if one of them throws.
                foreach (IDtOutputBarPlugIn outputBar in m_outputBarPlugInInstanceList.Values)
                {
                    outputBar.PreResume();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Resume"));
            }
        }

        /// <summary>
        /// プラグイン終了処理
        /// </summary>
        public void Shutdown()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Shutdown"));

                // Calls Shutdown on every plug-in but keeps them in the dictionary; releasing the
                // references is left to ShutdownAllPlugIns.
                foreach (IDtOutputBarPlugIn outputBar in m_outputBarPlugInInstanceList.Values)
                {
                    outputBar.Shutdown();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Shutdown"));
            }
        }

        /// <summary>
        /// 競合チェック
        /// </summary>
        /// <param name="i_functionName">機能名</param>
        /// <param name="i_iconInfo">アイコンインフォ</param>
        /// <param name="i_outerIconDataList">外部アイコンリスト</param>
        /// <returns>判定結果</returns>
        [CLSCompliant(false)]
        public CDtResultData CheckCompeting(string i_functionName, object i_iconInfo, IList<CDtOuterOutputIconData> i_outerIconDataList)
        {
            // The result starts as Failure so that the early-return path, the catch path and the
            // exit log in finally have an object to work with before any plug-in is called.
            CDtResultData result = new CDtResultData(DtResultType.Failure);

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("CheckCompeting"), "Argument1 = {0}", i_functionName);

                // PlugInが取得できなかった場合
                IDtOuterOutputBarPlugIn plugIn = getOuterPlugIn(i_functionName);
                if (plugIn == null)
                {
                    result.Result = DtResultType.Failure;
                    return result;
                }

                // When a plug-in is found, its own CDtResultData replaces the prepared one and is
                // returned as-is.
                result = plugIn.CheckCompeting(i_iconInfo, i_outerIconDataList);
                return result;
            }
            catch (ArgumentException e)
            {
                // Only ArgumentException is turned into a logged Failure result. Any other
                // exception propagates to the caller after the exit log.
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Failure;
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("CheckCompeting"), "Return = {0}", result.Result);
            }
        }

        /// <summary>
        /// 競合チェック
        /// </summary>
        /// <param name="i_functionName">機能名</param>
        /// <param name="i_outerIconData">外部アイコンデータ</param>
        /// <param name="i_outerIconDataList">外部アイコンリスト</param>
        /// <returns>判定結果</returns>
        [CLSCompliant(false)]
        public CDtResultData CheckCompeting(string i_functionName, CDtOuterOutputIconData i_outerIconData, IList<CDtOuterOutputIconData> i_outerIconDataList)
        {
            // Follows the same flow as the other CheckCompeting overload, but the plug-in compares
            // typed outer icon data against the list instead of the object-typed icon info.
            CDtResultData result = new CDtResultData(DtResultType.Failure);

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("CheckCompeting"), "Argument1 = {0}", i_functionName);

                // PlugInが取得できなかった場合
                IDtOuterOutputBarPlugIn plugIn = getOuterPlugIn(i_functionName);
                if (plugIn == null)
                {
                    result.Result = DtResultType.Failure;
                    return result;
                }

                return plugIn.CheckCompeting(i_outerIconData, i_outerIconDataList);
            }
            catch (ArgumentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Failure;
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("CheckCompeting"), "Return = {0}", result.Result);
            }
        }

        /// <summary>
        /// 実行前に行う準備処理
        /// </summary>
        /// <param name="i_outerIconData">外部アイコンデータ</param>
        /// <param name="i_outerIconDataList">外部アイコンリスト</param>
        /// <param name="i_outerFileData">外部ファイルデータ</param>
        /// <returns>処理結果</returns>
        [CLSCompliant(false)]
        public CDtResultData PreExecute(CDtOuterOutputIconData i_outerIconData, IList<CDtOuterOutputIconData> i_outerIconDataList, CDtOuterFileData i_outerFileData)
        {
            // There is no function-name parameter here; the plug-in is chosen by the FunctionName
            // carried in the outer icon data, so that data must be non-null.
            CDtResultData result = new CDtResultData(DtResultType.Failure);

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("PreExecute"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_outerIconData, i_outerIconDataList, i_outerFileData);

                // アイコンデータが無い場合
                if (i_outerIconData == null)
                {
                    // Null icon data is logged as an error and turned into a Failure result before
                    // any lookup happens.
                    CDtDefines.Logger.LogError("i_outerIconData is Null");
                    result.Result = DtResultType.Failure;
                    return result;
                }

                IDtOuterOutputBarPlugIn plugIn = getOuterPlugIn(i_outerIconData.FunctionName);
                if (plugIn == null)
                {
                    result.Result = DtResultType.Failure;
                    return result;
                }

                // The plug-in's result is passed back unchanged. No exception is caught in this
                // method, so plug-in failures propagate to the caller.
                result = plugIn.PreExecute(i_outerIconData, i_outerIconDataList, i_outerFileData);
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("PreExecute"), "Return = {0}", result.Result);
            }
        }

        /// <summary>
        /// 実行
        /// </summary>
        /// <param name="i_functionName">機能名</param>
        /// <param name="i_outerIconData">外部アイコンデータ</param>
        /// <param name="i_runWorkerArgumentCollection">引数</param>
        /// <returns>処理結果</returns>
        [CLSCompliant(false)]
        public CDtResultData Execute(string i_functionName, CDtOuterOutputIconData i_outerIconData, IList<object> i_runWorkerArgumentCollection)
        {
            CDtResultData result = new CDtResultData(DtResultType.Failure);

            try
            {
                // Only the argument count is logged. The null-conditional access logs an empty
                // value instead of throwing when the collection is null.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Execute"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_functionName, i_outerIconData, i_runWorkerArgumentCollection?.Count);

                // PlugInが取得できなかった場合
                IDtOuterOutputBarPlugIn plugIn;
                // A null or empty function name fails at once with an error log, before the
                // dictionary is read. An unknown name instead fails through getOuterPlugIn with a
                // warning.
                if (string.IsNullOrEmpty(i_functionName))
                {
                    CDtDefines.Logger.LogError("i_functionName is Null");
                    result.Result = DtResultType.Failure;
                    return result;
                }

                plugIn = getOuterPlugIn(i_functionName);
                if (plugIn == null)
                {
                    result.Result = DtResultType.Failure;
                    return result;
                }

                // The argument collection is handed to the plug-in as-is. This outer-linkage
                // counterpart of Execute returns CDtResultData rather than
                // DtOutputExecuteCommandResult.
                result = plugIn.Execute(i_outerIconData, i_runWorkerArgumentCollection);
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Execute"), "Return = {0}", result.Result);
            }
        }

        /// <summary>
        /// プラグインインスタンスリストを初期化（プラグイン周知ポイント管理インスタンス作成要求によって呼ばれます）
        /// </summary>
        /// <param name="plugInCollection">プラグイン情報コレクション</param>
        public void ActiveAllPlugIns(System.Collections.ObjectModel.Collection<CDtPlugInInfo> plugInCollection)
        {
            // Builds the dictionary only while the field is null. A second call is ignored, and
            // the collection it passes goes unused, until ShutdownAllPlugIns resets the field.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ActiveAllPlugIns"));

                // プラグインインスタンスリストが生成されていない場合
                if (this.m_outputBarPlugInInstanceList == null)
                {
                    // プラグインインスタンスリストを生成する
                    this.m_outputBarPlugInInstanceList = new Dictionary<string, IDtOutputBarPlugIn>();

                    // プラグインインスタンスを生成する
                    Dictionary<string, object> pluginDict = CDtPlugInHelper.ActivePlugIns(plugInCollection);

                    // プラグインインスタンスリストに追加する
                    foreach (string key in pluginDict.Keys)
                    {
                        // The as cast stores null for an instance that does not implement
                        // IDtOutputBarPlugIn, so getTargetPlugIn returns null for that name and
                        // callers treat it as missing. The keys come from another dictionary and
                        // are therefore unique, so Add never meets a duplicate.
                        this.m_outputBarPlugInInstanceList.Add(key, pluginDict[key] as IDtOutputBarPlugIn);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ActiveAllPlugIns"));
            }
        }

        /// <summary>
        /// プラグインインスタンスリストを解放（プラグイン周知ポイント管理インスタンス解放要求によって呼ばれます）
        /// </summary>
        /// <param name="i_logicViewModel">Logic ViewModelインスタンス</param>
        public void ShutdownAllPlugIns(object i_logicViewModel)
        {
            // Drops the plug-in references without calling into the plug-ins. Plug-in cleanup
            // happens only through Shutdown, which has to run before this method, because
            // afterwards the dictionary is gone.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ShutdownAllPlugIns"));

                // プラグインインスタンスリストが生成されている場合
                if (this.m_outputBarPlugInInstanceList != null)
                {
                    // プラグインインスタンスリストを解放する
                    this.m_outputBarPlugInInstanceList.Clear();
                    // Resetting the field to null is what allows a later ActiveAllPlugIns call to
                    // build a fresh dictionary.
                    this.m_outputBarPlugInInstanceList = null;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ShutdownAllPlugIns"));
            }
        }

        /// <summary>
        /// プラグインインスタンスリストから対象プラグインインスタンスを取得する
        /// </summary>
        /// <param name="i_plugInName">プラグイン名</param>
        /// <returns>プラグインインスタンス</returns>
        public IDtOutputBarPlugIn getTargetPlugIn(string i_plugInName)
        {
            // Finds a plug-in by a linear scan of the keys using string.Equals, which is an
            // ordinal, case-sensitive comparison. So Mail does not match mail, and a null name
            // matches nothing.
            try
            {
                foreach (string key in this.m_outputBarPlugInInstanceList.Keys)
                {
                    if (key.Equals(i_plugInName))
                    {
                        return this.m_outputBarPlugInInstanceList[key];
                    }
                }

                // ここに来たら、対象Pluginが見つからないことを確定する
                CDtDefines.Logger.LogWarning("PlugIn:{0} not found at {1}.", i_plugInName, GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("getTargetPlugIn"));
                // Reaching this point means no key matched. The warning names the plug-in and this
                // method, and null is returned for the caller to handle.
                return null;
            }
            catch (ArgumentException e)
            {
                // An ArgumentException during the scan is logged and treated as not found. Other
                // exceptions propagate, such as the NullReferenceException raised when the
                // dictionary has not been built.
                CDtDefines.Logger.LogErrorException(e);
                return null;
            }
        }

        /// <summary>
        /// プラグインインスタンスリストから対象外部プラグインインスタンスを取得する
        /// </summary>
        /// <param name="i_plugInName">プラグイン名</param>
        /// <returns>プラグインインスタンス</returns>
        private IDtOuterOutputBarPlugIn getOuterPlugIn(string i_plugInName)
        {
            // Uses the same scan as getTargetPlugIn, but casts the match to
            // IDtOuterOutputBarPlugIn.
            try
            {
                foreach (string key in this.m_outputBarPlugInInstanceList.Keys)
                {
                    if (key.Equals(i_plugInName))
                    {
                        // If the named instance exists but does not implement the outer interface,
                        // the as cast gives null and no warning is logged, unlike the missing-name
                        // case below.
                        return this.m_outputBarPlugInInstanceList[key] as IDtOuterOutputBarPlugIn;
                    }
                }

                // ここに来たら、対象Pluginが見つからないことを確定する
                CDtDefines.Logger.LogWarning("PlugIn:{0} not found at {1}.", i_plugInName, GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("getOuterPlugIn"));
                return null;
            }
            catch (ArgumentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                return null;
            }
        }
    }
}
