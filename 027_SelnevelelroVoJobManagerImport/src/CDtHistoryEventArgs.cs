/*
 * Carries the details of one fax send history write (upload or update event type, the library path
 * written to and the item) to event handlers. The constructor sets each value once, and private
 * setters keep them read-only for everyone else.
 */
using System;
using System.Globalization;

using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.JobManager.Import
{
    /// <summary>
    /// Fax送信履歴の登録・更新を通知するイベント引数です。
    /// </summary>
    public class CDtHistoryEventArgs : EventArgs
    {
        #region Constructor
        /// <summary>
        /// イベント引数を初期化します。
        /// </summary>
        /// <param name="i_eventType">履歴イベントの種別</param>
        /// <param name="i_libraryPath">履歴を書き込んだライブラリのパス</param>
        /// <param name="i_item">登録・更新したアイテム</param>
        public CDtHistoryEventArgs(DtHistoryEventType i_eventType, string i_libraryPath, CDtItem i_item)
        {
            // The arguments are stored as given with no null check, so handlers must allow for a
            // null path or item.
            this.EventType = i_eventType;
            this.LibrayPath = i_libraryPath;
            this.Item = i_item;
        }
        #endregion

        #region Properties
        /// <summary>
        /// 履歴イベントの種別 (Upload: 登録、Update: 更新) を取得します。
        /// </summary>
        public DtHistoryEventType EventType { get; private set; }

        /// <summary>
        /// 履歴を書き込んだライブラリのパスを取得します。
        /// </summary>
        public string LibrayPath { get; private set; }

        /// <summary>
        /// 登録・更新したアイテムを取得します。
        /// </summary>
        public CDtItem Item { get; private set; }
        #endregion

        #region Overrides
        /// <summary>
        /// ログ出力用の文字列を返します。
        /// </summary>
        /// <returns>種別とライブラリパス</returns>
        public override string ToString()
        {
            // The invariant culture keeps log text the same under any thread culture. The item is
            // left out, and a null path prints as empty.
            return string.Format(CultureInfo.InvariantCulture, "EventType:{0}, LibrayPath:{1}", this.EventType, this.LibrayPath);
        }
        #endregion
    }
}
