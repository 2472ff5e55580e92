/*
 * Event data for the sticky-note image creator's ImageChanged event. Status tells the kind of
 * change. The add and remove index lists can only be set inside this assembly and are left null
 * when a notification has no pages to report.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.StickyNote
{
    /// <summary>
    /// 付箋注釈イメージの変更通知の引数。
    /// </summary>
    public class CDtStickyNoteImageChangedEventArgs : EventArgs
    {
        /// <summary>
        /// <summary>キャッシュ状態値。</summary>
        /// </summary>
        public DtStickyNoteImageChangeStatus Status { get; set; }

        /// <summary>
        /// <summary>下記通知用プロパティ。</summary>
        /// <summary>キャッシュが追加されたページインデックスリスト。</summary>
        /// </summary>
        public IList<int> AddPageIndexes { get; internal set; }

        /// <summary>
        /// <summary>下記通知用プロパティ。</summary>
        /// <summary>キャッシュが削除されたページインデックスリスト。</summary>
        /// </summary>
        public IList<int> RemovePageIndexes { get; internal set; }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtStickyNoteImageChangedEventArgs()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_status">キャッシュ状態値。</param>
        public CDtStickyNoteImageChangedEventArgs(DtStickyNoteImageChangeStatus i_status)
            : this()
        {
            // Only Status is set here, so both index lists start null; handlers should check them
            // before use.
            this.Status = i_status;
        }
    }
}
