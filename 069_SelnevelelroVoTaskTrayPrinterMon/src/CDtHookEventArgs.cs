/*
 * Carries the result of the keyboard hook to its listeners as a standard EventArgs: which kind of
 * key change was seen, from the enum above, and the WPF key involved.
 */
using System;
using System.Windows.Input;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// キーボードフックで検出したイベントの種別
    /// </summary>
    public enum DtHookEventType
    {
        /// <summary>なし</summary>
        None = 0,

        /// <summary>ドラッグ中（マウス左ボタン押下中）にキーが押された</summary>
        KeyPushedWithDragging,

        /// <summary>押されていたキーが離された</summary>
        ReleaseDragging,
    }

    /// <summary>
    /// キーボードフックのイベント引数
    /// </summary>
    public class CDtHookEventArgs : EventArgs
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_eventType">イベント種別</param>
        /// <param name="i_pushedKey">押された（離された）キー</param>
        public CDtHookEventArgs(DtHookEventType i_eventType, Key i_pushedKey)
        {
            // Both values are set only here; the private setters keep them fixed for every handler
            // that receives these args.
            EventType = i_eventType;
            PushedKey = i_pushedKey;
        }

        /// <summary>イベント種別</summary>
        public DtHookEventType EventType { get; private set; }

        /// <summary>押された（離された）キー</summary>
        public Key PushedKey { get; private set; }
    }
}
