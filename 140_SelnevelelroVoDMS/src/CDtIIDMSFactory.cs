/*
 * Creates protocol handler plugins from assembly files under a fixed root directory, or only loads
 * such an assembly. CreateProtocolHandler resolves the assembly path, loads an object of the
 * requested type, wraps it in a CDtProtocolHandlerAdapter and can apply cabinet settings to it.
 * Both public methods hold the same lock while loading, so loads are serialized. Failures inside
 * the lock become plugin-not-found exceptions that carry the cause. Every failure is written out
 * through WriteExceptionLog, including its chain of inner exceptions, and is then rethrown.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS
{
    public static class CDtIIDMSFactory
    {
        /// <summary>
        /// "ログレベル：CIDLOG_IIDMS_FACTORY
        /// </summary>
        /// <remarks></remarks>
        public const int LOG_LEVEL_IIDMS_FACTORY = 1;

        /// <summary>
        /// "ログレベル：メソッドコール、スタック解放追跡
        /// </summary>
        /// <remarks></remarks>
        public const int LOG_LEVEL_IIDMS_METHODCALL = 2;
        /// <summary>
        /// ロガー
        /// </summary>
        /// <remarks></remarks>
        private static CIwLogger s_logger =
            CIwLogManager.GetLogger("Selnevel.elroVo.DMS");

        /// <summary>
        /// 分割文字列リスト（改行文字）
        /// </summary>
        /// <remarks></remarks>
        private static readonly string[] s_separatorStrings =
            new string[] { Environment.NewLine };

        /// <summary>
        /// プロトコルハンドラのルートディレクトリ
        /// </summary>
        private static String s_pipelineRootDirectoryPath =
            CDtCommonFunctions.GetRootDirectoryPath() + "ProtocolHandler";

        private static bool s_changePipelineRootDirectoryPathFlg = false;

        /// <summary>
        ///  同時アクセスすることを防ぐためのロックオブジェクト
        /// </summary>
        /// <remarks></remarks>
        private static object s_lockObject = new System.Object();

        /// <summary>
        /// Returns a handler for type i_type in assembly i_assemblyFile. It throws if the plugin
        /// cannot be loaded or created; it never returns null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] // インライン化しない
        [CDtApiIdAttribute("DMS", "50")]
        public static IDtProtocolHandler CreateProtocolHandler(string i_assemblyFile, string i_type,
            string i_version, String i_libraryRootPath, int i_libraryMode, int i_libraryRecycleBinUsed, String i_libraryId)
        {
            try
            {
                s_logger//
                    .LogFunctionStart(MethodBase.GetCurrentMethod().Name,
                        "CreateTo:" +
                        i_assemblyFile + "+" +
                        i_type + " + " +
                        i_version + " + " +
                        i_libraryRootPath + " + " +
                        i_libraryMode + " + " +
                        i_libraryRecycleBinUsed + " + " +
                        i_libraryId
                      );

                // This check runs before the lock and outside the inner try. An argument exception
                // is therefore logged and rethrown without being wrapped as plugin-not-found.
                if (i_assemblyFile == null || i_type == null)
                {
                    throw CDtArgumentException
                        .NewInstance("CabinetID is null.");
                }

                // LoadProtocolHandler locks the same object, so creating a handler and loading an
                // assembly never run at the same time.
                lock (s_lockObject)
                {
                    try
                    {
                        // Path.Combine returns i_assemblyFile unchanged when it is a rooted path.
                        // A relative name such as "X.dll" lands under the root, as in
                        // "...ProtocolHandler\X.dll".
                        string assemblyPath =
                            Path.Combine(s_pipelineRootDirectoryPath, i_assemblyFile);

                        IDtProtocolHandler result = null;
                        object iDMS =
                                CDtCommonFunctions.LoadPluginObject(assemblyPath, i_type);
                        // If the loader returns null, no adapter is built. Control then falls past
                        // the return to the not-found throw below.
                        if (iDMS != null)
                        {
                            result = new CDtProtocolHandlerAdapter(iDMS, i_type, i_version);
                        }
                        if (result != null)
                        {
                            // The four cabinet settings are applied only when a library root path
                            // is given. With a null path, the adapter is returned with these
                            // properties untouched by this method.
                            if (i_libraryRootPath != null)
                            {
                                result.CabinetPath = i_libraryRootPath;
                                result.Mode = i_libraryMode;
                                result.RecycleBinUsed = i_libraryRecycleBinUsed;
                                result.CabinetId = i_libraryId;
                            }

                            return result;
                        }
                    }
                    catch (System.Exception e)
                    {
                        // Any failure in the block is wrapped here with the original exception as
                        // its inner exception, including a failure from the property setters
                        // above. The outer catch then logs the wrapper at layer 0 and the cause at
                        // layer 1.
                        throw CDtPlugInNotFoundException.NewInstance(e.Message, e);
                    }
                    // This is reached only when the loader returned null. It sits outside the
                    // inner try, so it is not wrapped a second time.
                    throw CDtPlugInNotFoundException.NewInstance(
                        "There is no AddIns at in '" + s_changePipelineRootDirectoryPathFlg.ToString() + "cabinetid:" + i_libraryRootPath + "token.Name:");
                }
            }
            catch (System.Exception ex)
            {
                WriteExceptionLog(s_logger, "CreateTo:" + i_type + " + " + i_type, ex, 0);
                // A bare throw keeps the original stack trace of whatever was caught.
                throw;
            }
            finally
            {
                // The end marker is logged on success and on failure alike.
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "CreateTo:" + i_type + " + " + i_type);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)] // インライン化しない
        [CDtApiIdAttribute("DMS", "51")]
        public static void LoadProtocolHandler(string i_assemblyFile, string i_type, string i_version)
        {
            try
            {
                s_logger//
                    .LogFunctionStart(MethodBase.GetCurrentMethod().Name,
                        "LoadTo:" +
                        i_assemblyFile + "+" +
                        i_type + " + " +
                        i_version);

                if (i_assemblyFile == null || i_type == null)
                {
                    throw CDtArgumentException
                        .NewInstance("CabinetID is null.");
                }

                lock (s_lockObject)
                {
                    try
                    {
                        string assemblyPath =
                            Path.Combine(s_pipelineRootDirectoryPath, i_assemblyFile);

                        // Only the assembly is loaded here; no instance is created and nothing is
                        // returned.
                        CDtCommonFunctions.LoadPlugin(assemblyPath);
                    }
                    catch (System.Exception e)
                    {
                        throw CDtPlugInNotFoundException.NewInstance(e.Message, e);
                    }
                }
            }
            catch (System.Exception ex)
            {
                WriteExceptionLog(s_logger, "LoadTo:" + i_type + " + " + i_type, ex, 0);
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "LoadTo:" + i_type + " + " + i_type);
            }
        }

        /// <summary>
        /// エラーログを出力する
        /// </summary>
        /// <remarks></remarks>
        /// <value></value>
        /// <returns></returns>
        /// <param name="i_logger">ロガー</param>
        /// <param name="i_header">ヘッダ文字列</param>
        /// <param name="i_exception">例外オブジェクト</param>
        /// <param name="i_layer">内部例外の深さ</param>
        internal static void WriteExceptionLog(CIwLogger i_logger, string i_header, System.Exception i_exception, int i_layer)
        {
            // Type, message and source are logged at level 1, and stack frames at level 8.
            // IOException and NullReferenceException from logging are swallowed, so a logging
            // failure cannot replace the exception the caller is about to rethrow.
            try
            {
                // 例外の型を書き出す
                i_logger//
                    .LogComment(CDtIIDMSFactory.LOG_LEVEL_IIDMS_FACTORY, i_header + "[" + i_layer + "]=====" + i_exception.GetType() + "====");

                // 例外オブジェクトのメッセージを書き出す
                i_logger//
                    .LogComment(CDtIIDMSFactory.LOG_LEVEL_IIDMS_FACTORY, i_header + "[" + i_layer + "]MESS:" + i_exception.Message);

                // 例外オブジェクトの発生源を書き出す
                i_logger//
                    .LogComment(CDtIIDMSFactory.LOG_LEVEL_IIDMS_FACTORY, i_header + "[" + i_layer + "]SORC:" + i_exception.Source);

                // 例外オブジェクトのスタックトレースを書き出す
                if (i_exception.StackTrace != null)
                {
                    // The trace is split on Environment.NewLine with empty entries dropped. Each
                    // frame is tagged with its layer and index, so the first frame of the first
                    // inner exception reads "LoadTo:T + T[1][0]:...".
                    string[] lines = i_exception.StackTrace.Split(s_separatorStrings, StringSplitOptions.RemoveEmptyEntries);
                    for (int lineNumber = 0; lineNumber < lines.Length; lineNumber++)
                    {
                        i_logger//
                            .LogComment(8
                            , i_header +
                                "[" + i_layer + "]" +
                                "[" + lineNumber + "]:" +
                                lines[lineNumber]);
                    }
                }

                // 内部例外がある場合は再帰呼出を行う
                if (i_exception.InnerException != null)
                {
                    // The depth grows by one for each nested exception, so the whole
                    // InnerException chain is logged in order from outermost to innermost.
                    WriteExceptionLog(i_logger, i_header, i_exception.InnerException, i_layer + 1);
                }
            }
            catch (System.IO.IOException)
            {
                //ログ出力時にIOエラーになった場合は処理継続する
            }
            catch (NullReferenceException)
            {
                //ログ出力時にNullReferenceExceptionエラーになった場合は処理継続する
            }
        }

        /// <summary>
        /// このアセンブリのバージョン情報が返ります。
        /// </summary>
        /// <remarks></remarks>
        /// <value></value>
        /// <returns>バージョン情報</returns>
        public static String Version
        {
            get
            {
                return typeof(CDtIIDMSFactory).Assembly
                    .GetName().Version.ToString();
            }
        }
    }
}
