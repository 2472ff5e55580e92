/*
 * Creates IDtAccessInfo instances by loading a named plugin type from an assembly file under the
 * AccessInfo folder beneath the common root path, then wrapping it in CDtAccessInfoAdapter with
 * the requested version string. A static lock serializes creation, so concurrent callers load one
 * at a time. Every failure is logged with its inner-exception chain and rethrown.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using System;
using System.IO;
using System.Reflection;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// アクセス情報クラスのファクトリクラス
    /// </summary>
    [CLSCompliant(false)]
    public static class CDtAccessInfoFactory
    {
        /// <summary>
        /// 再利用できるAccessInfoのロードパス
        /// </summary>
        static string s_pipelineRootDirectoryPath = CDtCommonFunctions.GetRootDirectoryPath() + "AccessInfo";

        /// <summary>
        /// ロガー
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("IIDMS.ACCESS");

        /// <summary>
        /// ロックオブジェクト
        /// </summary>
        private static object s_lockObject = new object();


        /// <summary>
        /// インスタンスを作成する
        /// </summary>
        /// <param name="i_assemblyFile">アセンブリファイル名</param>
        /// <param name="i_type">型名</param>
        /// <param name="i_version">バージョン</param>
        /// <returns>アクセス情報インスタンス</returns>
        public static IDtAccessInfo CreateAccessInfo(string i_assemblyFile, string i_type, string i_version)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "CreateTo:" + i_assemblyFile + "+" + i_type + " + " + i_version);

                lock (s_lockObject)
                {
                    // This argument check sits outside the inner try, so it surfaces as
                    // CDtArgumentException rather than being wrapped as a plugin-not-found error.
                    if ((null == i_assemblyFile) || (null == i_type))
                    {
                        throw CDtArgumentException.NewInstance("CabinetID is null.");
                    }

                    try
                    {
                        // Path.Combine returns i_assemblyFile unchanged when it is already rooted,
                        // so an absolute path bypasses the AccessInfo folder.
                        string codeBaseWithPath = Path.Combine(s_pipelineRootDirectoryPath, i_assemblyFile);
                        IDtAccessInfo accessInfo = null;

                        // プラグインアセンブリ、プラグイン型名、コンストラクタ引数
                        object accessPlugin = CDtCommonFunctions.LoadPluginObject(codeBaseWithPath, i_type);
                        // When the loader returns null, accessInfo stays null and control falls
                        // through to the not-found exception below.
                        if (null != accessPlugin)
                        {
                            accessInfo = new CDtAccessInfoAdapter(accessPlugin, i_version);
                        }

                        // アクセスPlugin情報を取得
                        if (null != accessInfo)
                        {
                            return accessInfo;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Any failure while loading or constructing the adapter is rewrapped as
                        // CDtPlugInNotFoundException, with the original kept as the inner
                        // exception.
                        throw CDtPlugInNotFoundException.NewInstance(ex.Message, ex);
                    }

                    // This throw is outside the inner try, so it is not wrapped a second time.
                    throw CDtPlugInNotFoundException.NewInstance("There is no AccessInfo's addIns at in '" + s_pipelineRootDirectoryPath + "'. addInToken=[" + i_type + "]");
                }
            }
            catch (System.Exception e)
            {
                // The failure is logged at layer 0 with its inner exceptions at deeper layers,
                // then rethrown with throw; so the original stack is kept.
                CDtAccessLogging.WriteExceptionLog(s_logger, "CreateTo:" + i_type + " + " + i_type, e, 0);
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "CreateTo:" + i_type + " + " + i_type);
            }
        }

    }
}
