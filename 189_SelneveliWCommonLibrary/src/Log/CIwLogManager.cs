/*
 * Hands out one shared logger per module identifier and flushes the native log buffer. GetLogger
 * creates a CIwLogger the first time an identifier is requested, stores it in the synchronized
 * static table, and returns that same instance on later calls. If the identifier is null,
 * CIwLib.s_logInitCount is not above zero, or anything throws, GetLogger returns a logger built
 * with the parameterless constructor, and that logger is not stored. LogFlush and LogForceFlush
 * flush the native buffer, then re-read the global output mode and the configuration of every
 * cached logger. Table writes and flushes all run under CIwLib.s_syncObject.
 */
namespace Selnevel.iW.Common.Library.Log
{
    using System;
    using System.Collections;
    using Selnevel.iW.Common.Library.Control;

    /**
     * .NETログ出力用のラッパークラスです。
     *  
     */
    [CLSCompliant(false)]
    public sealed class CIwLogManager
    {
        #region 変数

        /// <summary>
        /// モジュール識別子ごとのロガーを保持するテーブル
        /// </summary>
        internal static Hashtable s_openWith = Hashtable.Synchronized(new Hashtable());

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CIwLogManager()
        {
        }

        #endregion

        #region メソッド

        /// <summary>
        /// ロガーを取得する
        /// </summary>
        /// <param name="i_moduleIdentifier">モジュールを一意に識別する名前空間を含んだクラス名</param>
        /// <returns>ロガー。引数のモジュール名がnull、またはモジュールの取得に失敗した場合は、何も出力しないロガーが返る。</returns>
        public static CIwLogger GetLogger(string i_moduleIdentifier)
        {
            try
            {
                // A null identifier would make the Hashtable throw, and a zero init count means
                // nothing has been set up, so both cases go straight to the fallback logger at the
                // end.
                if ((i_moduleIdentifier != null) && (CIwLib.s_logInitCount > 0))
                {
                    // 使用するロガは同一モジュール間で共通でありロックを施す
                    lock (CIwLib.s_syncObject)
                    {
                        // キーの中にi_moduleIdentifierを含むものがない時
                        if (!s_openWith.ContainsKey(i_moduleIdentifier))
                        {
                            // The constructor opens a native handle and reads its configuration.
                            // The check and the add sit in the same lock, so two threads asking
                            // for one new name cannot open two handles for it.
                            CIwLogger logger = new CIwLogger(i_moduleIdentifier);

                            s_openWith.Add(i_moduleIdentifier, logger);

                            return logger;
                        }
                        // Later calls with the same identifier get the cached instance, so every
                        // caller for a module shares one handle and one set of output flags.
                        return (CIwLogger)(s_openWith[i_moduleIdentifier]);
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached on a null identifier, a zero init count or any exception. This logger keeps
            // IntPtr.Zero as its handle and is not cached, so the next GetLogger call for the name
            // tries again.
            return new CIwLogger();
        }

        /// <summary>
        /// バッファリングログをフラッシュする
        /// </summary>
        public static void LogFlush()
        {
            try
            {
                if (CIwLib.s_logInitCount > 0)
                {
                    lock (CIwLib.s_syncObject)
                    {
                        // 空文字をFlush
                        NativeMethods.IwLibLogger_Flush(null, 0, IntPtr.Zero);

                        // The refresh runs right after the flush and still inside the lock. Every
                        // cached logger therefore picks up a level or mode change before its next
                        // write.
                        updateLogConfig();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// バッファリングログを強制的にフラッシュする
        /// </summary>
        public static void LogForceFlush()
        {
            try
            {
                if (CIwLib.s_logInitCount > 0)
                {
                    lock (CIwLib.s_syncObject)
                    {
                        // 空文字をFlush
                        NativeMethods.IwLibLogger_ForceFlush(null, 0, IntPtr.Zero);

                        // The same refresh as in LogFlush, done after the forced flush so cached
                        // loggers reflect the current native settings.
                        updateLogConfig();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 設定が更新された時にリロードを行う処理。
        /// </summary>
        private static void updateLogConfig()
        {
            // ロガーの出力モードを別スレッドで変更された場合に備える
            CIwLib.s_outPutMode = NativeMethods.IwLibLogger_GetLogMode();

            // 起動中のロガー情報をすべて更新する
            string[] keys = new string[s_openWith.Keys.Count];
            // Copying the keys into an array lets the loop index a fixed snapshot rather than
            // enumerate the table's live key collection.
            s_openWith.Keys.CopyTo(keys, 0);
            for (int i = 0; i < keys.Length; ++i)
            {
                ((CIwLogger)(s_openWith[keys[i]])).updataLocalConfig();
            }
        }
        #endregion

    }

}
