/*
 * Pairs a first and a second action through an opaque key, so the second runs at most once and
 * only for a registered first. ExecuteFirstAction runs the first action, then stores a new key
 * with the calling thread's id (or -1) and a comment in a static dictionary. ExecuteSecondAction
 * removes the key and runs the second action only if the key was still present. Check logs an
 * error for each pending pair, either all of them or those of one thread. Inside these three
 * methods the dictionary is touched only under one lock.
 */
namespace Selnevel.iW.Common.Library.Log
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using Selnevel.iW.Common.Library.IO;

    /// <summary>
    /// 処理をペアで記述できるクラス。
    /// </summary>
    public class CIwPairAction
    {
        #region private変数

        /// <summary>
        /// ログ用ロガー。
        /// </summary>
        private static CIwLogger s_logger = CIwFile.s_logger;

        /// <summary>
        /// 最初の処理が実行された後の情報をキーで格納するコレクション
        /// </summary>
        private static Dictionary<object, Tuple<int, string>> s_list = new Dictionary<object, Tuple<int, string>>();

        /// <summary>
        /// ロックオブジェクト
        /// </summary>
        private static readonly object s_accessLockObject = new object();
        #endregion

        #region パブリックメソッド

        /// <summary>
        /// 最初のアクションを実行。
        /// 第2アクションの実行に必要なキーを返します
        /// </summary>
        /// <param name="i_procedure">最初の処理</param>
        /// <param name="i_lifeOnThread">実行スレッド付きのスコープ管理を行うかを決めるフラグ</param>
        /// <param name="i_logComment">登録時情報。ログで実行されなかった場合に出力される。</param>
        /// <returns>第2アクションに必要なキー</returns>
        public static object ExecuteFirstAction(System.Action i_procedure, bool i_lifeOnThread, string i_logComment)
        {
            if (i_procedure == null)
            {
                var ex = new ArgumentNullException("i_procedure");

                // The argument error is logged before it is thrown, so it appears in the log even
                // if the caller catches it.
                s_logger.LogErrorException(ex);
                throw ex;
            }

            // The first action runs before anything is registered. If it throws, no key is stored
            // and nothing is left pending.
            i_procedure.Invoke();

            // 実行スレッドを取得し生存確認で使用するデータを作成する
            int threadId = -1;

            // A threadId of -1 marks a pair not tied to a thread. Check(-1) reports it with all
            // others, but Check with a real thread id skips it.
            if (i_lifeOnThread)
            {
                threadId = Thread.CurrentThread.ManagedThreadId;
            }

            var pack = new Tuple<int, string>(threadId, i_logComment);

            // A new object serves as the key, so it is unique by reference and only the returned
            // instance finds the entry.
            object key = new object();

            lock (s_accessLockObject)
            {
                s_list.Add(key, pack);
            }

            return key;
        }

        /// <summary>
        /// 第2アクションを実行。
        /// </summary>
        /// <param name="i_key">第1アクションの戻り値として取得したキー</param>
        /// <param name="i_procedure">第2処理</param>
        public static void ExecuteSecondAction(object i_key, System.Action i_procedure)
        {
            if (i_key == null)
            {
                var ex = new ArgumentNullException("i_key");

                s_logger.LogErrorException(ex);
                throw ex;
            }

            if (i_procedure == null)
            {
                var ex = new ArgumentNullException("i_procedure");

                s_logger.LogErrorException(ex);
                throw ex;
            }

            bool contains = false;
            lock (s_accessLockObject)
            {
                // The lookup and the removal share one lock, so two calls with the same key cannot
                // both run the second action. A repeated or unknown key does nothing.
                contains = s_list.ContainsKey(i_key);
                if (contains)
                {
                    s_list.Remove(i_key);
                }
            }

            if (contains)
            {
                // The second action runs outside the lock, so it may itself call into this class
                // without deadlocking.
                i_procedure.Invoke();
            }
        }

        /// <summary>
        /// ぶら下がっている情報の確認。
        /// </summary>
        /// <param name="i_threadId">-1:すべて、そのほか:スレッドID</param>
        public static void Check(int i_threadId)
        {
            List<Tuple<int, string>> targetList = null;

            lock (s_accessLockObject)
            {
                // The values are copied under the lock, so logging below runs without holding it
                // and cannot block the other methods.
                targetList = s_list.Values.ToList();
            }

            foreach (var item in targetList)
            {
                bool doOuput = false;
                if (i_threadId != -1)
                {
                    doOuput = (item.Item1 == i_threadId);
                }
                else
                {
                    doOuput = true;
                }

                if (doOuput)
                {
                    // Each pending pair is logged with the comment given at registration.
                    s_logger.LogError(string.Format(CultureInfo.CurrentCulture, "ペアで実行されるべき処理が実行されていません:{0}", item.Item2));
                }
            }
        }

        /// <summary>
        /// 文字列化
        /// </summary>
        /// <returns>文字列化した状態表現</returns>
        public override string ToString()
        {
            // This reads the shared static dictionary, so the same text appears for every
            // instance.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "s_list", s_list
                );
        }
        #endregion
    }
}
