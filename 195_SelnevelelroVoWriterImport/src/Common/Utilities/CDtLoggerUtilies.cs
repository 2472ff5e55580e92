/*
 * A static front for the CIwLogManager and CIwLib library. s_Logger asks the manager for the
 * logger named "WIP" on every read instead of caching it, and all logging in these files goes
 * through that property. Initialize and Shutdown start and stop the underlying library.
 * LogForceFlush pushes buffered entries to the sink. Each of the three methods logs its own start
 * and end through s_Logger.
 */
using System;
using System.Reflection;
using Selnevel.iW.Common.Library.Control;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Writer.Import.Common.Utilities
{
    /// <summary>
    /// elroVo5 Version2ライブラリを使用してアクセスするログユーティリティ
    /// </summary>
    public static class CDtLoggerUtilies
    {
        #region Static Property

        /// <summary>
        /// ログ用オブジェクト
        /// </summary>
        [CLSCompliant(false)]
        public static CIwLogger s_Logger
        {
            get
            {
                // No field caches this, so each read asks CIwLogManager again and uses whatever it
                // returns for "WIP" at that moment.
                return CIwLogManager.GetLogger("WIP");
            }
        }
        #endregion

        #region Static Method

        /// <summary>
        /// 初期化メソッド
        /// </summary>
        public static void Initialize()
        {
            // The start entry is written through s_Logger before CIwLib.Initialize has run.
            try
            {
                //開始ログ出力開始
                s_Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                //elroVo5 Version2ライブラリの初期化処理を行います
                CIwLib.Initialize();
            }
            finally
            {
                //終了ログ出力終了
                s_Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 終了メソッド
        /// </summary>
        public static void Shutdown()
        {
            // The end entry in the finally is written after CIwLib.Shutdown has returned, or after
            // it has thrown.
            try
            {
                //開始ログ出力開始
                s_Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                //elroVo5 Version2ライブラリの終了処理を行います
                CIwLib.Shutdown();
            }
            finally
            {
                //終了ログ出力終了
                s_Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ログを強制的にシンクに送信する
        /// </summary>
        public static void LogForceFlush()
        {
            // The flush call is itself bracketed by log calls, and the end entry is written only
            // after the flush has run.
            try
            {
                //開始ログ出力開始
                s_Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                //ログを強制的にシンクに送信する
                CIwLogManager.LogForceFlush();
            }
            finally
            {
                //終了ログ出力終了
                s_Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
