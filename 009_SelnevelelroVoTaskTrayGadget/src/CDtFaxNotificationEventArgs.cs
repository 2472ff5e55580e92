/*
 * Carries the name and completion time of a received fax to notification handlers and formats both
 * for log output.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ファクス受信通知の引数
    /// </summary>
    public class CDtFaxNotificationEventArgs : EventArgs
    {
        /// <summary>受信したファクス名</summary>
        public string FaxName { get; set; }

        /// <summary>受信完了時刻（不完全受信の場合は受信時刻）</summary>
        public DateTime CompletionTime { get; set; }

        /// <summary>
        /// ログ出力用の文字列
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // Invariant culture keeps the time format in log lines independent of the user's
            // locale; a null FaxName prints as empty brackets.
            return string.Format(CultureInfo.InvariantCulture, "FaxName=[{0}], CompletionTime=[{1}]", FaxName, CompletionTime);
        }
    }
}
