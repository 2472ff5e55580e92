/*
 * Creates the utility stopwatch with a notifier that writes the elapsed time under a given name to
 * the DBManager log at CONFIG level; callers wrap timed work in a using block, as CDtCrawler does
 * for each crawl.
 */
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DMConvert
{
    /// <summary>
    /// 処理経過時間ログ出力クラス
    /// </summary>
    public static class CDtStopWatch
    {
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        /// <summary>
        /// 処理経過時間ログ出力処理開始を登録
        /// </summary>
        /// <param name="name">ログ出力名称</param>
        /// <returns>using ステートメント</returns>
        public static Selnevel.elroVo.DMS.Utility.CDtStopWatch StopWatch(string name)
        {
            return Selnevel.elroVo.DMS.Utility.CDtStopWatch.StopWatch(new LogWrite(name));
        }

        /// <summary>
        /// Notifier passed to the utility stopwatch; it holds only the label for the log line.
        /// </summary>
        internal class LogWrite : CDtTimeNotifier
        {
            private string m_name;
            public LogWrite(string name)
            {
                m_name = name;
            }

            public override void Notify()
            {
                // Time is read from the CDtTimeNotifier base and logged next to the name.
                s_log.LogComment(LogLevel.CONFIG, "{0} Time: {1}", m_name, Time);
            }
        }
    }
}
