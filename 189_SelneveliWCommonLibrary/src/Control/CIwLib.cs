/*
 * Reference-counts use of the native logging engine across the process. Initialize and Shutdown
 * both change the count under s_syncObject. Only the first Initialize starts the engine and reads
 * the output mode, and only the Shutdown that brings the count back to zero closes every logger
 * and stops the engine. For example, two Initialize calls followed by one Shutdown leave logging
 * running; the second Shutdown ends it.
 */
namespace Selnevel.iW.Common.Library.Control
{
    using System;
    using System.Collections;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// 共通ライブラリの初期化・終了を行うクラスです。
    /// </summary>
    /// <remarks>
    /// 各プログラムはMainの初めにInitialize、終わりにShutdownを呼びます。呼出しは数えられ、
    /// 最初のInitializeでログ出力エンジンを初期化し、回数が揃ったShutdownで全ロガーを閉じて終了します。
    /// Initializeの前とShutdownの後は、ログは出力されません。
    /// </remarks>
    [CLSCompliant(false)]
    public static class CIwLib
    {
        #region 変数

        /// <summary>
        /// Initializeの呼出し回数(Shutdownで減る)。0の間はログを出力しない。
        /// </summary>
        internal static int s_logInitCount = 0;

        /// <summary>
        /// ロガーテーブルとログ設定の更新を排他するオブジェクト
        /// </summary>
        internal static readonly object s_syncObject = new object();

        /// <summary>
        /// ログの出力モード(0は出力しない)
        /// </summary>
        internal static uint s_outPutMode = 0;

        #endregion

        #region メソッド

        /// <summary>
        /// 共通ライブラリを初期化します。
        /// </summary>
        public static void Initialize()
        {
            lock (s_syncObject)
            {
                if (s_logInitCount == 0)
                {
                    NativeMethods.IwLibLogger_Initialize();
                    s_outPutMode = NativeMethods.IwLibLogger_GetLogMode();
                }
                s_logInitCount++;
            }
        }

        /// <summary>
        /// 共通ライブラリを終了します。
        /// </summary>
        /// <remarks>
        /// Initializeより多く呼ばれた分は何もしません。
        /// </remarks>
        public static void Shutdown()
        {
            lock (s_syncObject)
            {
                if (s_logInitCount == 0)
                {
                    // Extra Shutdown calls return here, so the count never goes below zero.
                    return;
                }

                s_logInitCount--;
                if (s_logInitCount == 0)
                {
                    // 開いているロガーをすべて閉じる。保持されたロガーはハンドル0となり、以後何も出力しない。
                    foreach (DictionaryEntry entry in CIwLogManager.s_openWith)
                    {
                        ((CIwLogger)entry.Value).closeLogHandle();
                    }
                    // Clearing after closing leaves no closed logger in the table; the engine is
                    // terminated only after every handle is closed.
                    CIwLogManager.s_openWith.Clear();

                    NativeMethods.IwLibLogger_Terminate();
                    // Setting the mode to 0 restores the no-output state the field holds before
                    // the first Initialize.
                    s_outPutMode = 0;
                }
            }
        }

        #endregion
    }
}
