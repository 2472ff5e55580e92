/*
 * Debounces repeated requests for each DtDelayType: every RestartDelayTimer stops and restarts
 * that type's DispatcherTimer, so a burst of calls leads to one DelayTimerElapsed notification an
 * interval after the last call. The timers in m_timers are only touched on m_dispatcher, and calls
 * from other threads are queued there with BeginInvoke; m_intervals is guarded by a lock because
 * SetDeleyInterval may run on any thread. An interval comes from an explicit SetDeleyInterval
 * value, otherwise from a per-type setting, otherwise 300 ms. Once disposed, requests and ticks
 * are ignored and the subscribers are dropped.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// 遅延タイマー管理クラス
    /// <para>遅延の種類ごとに一つのタイマーを持ち、再開されるたびに待ち時間を数え直す。
    /// 待ち時間が過ぎると一度だけ DelayTimerElapsed を通知する。</para>
    /// </summary>
    public class CDtDelayManager : IDtDelayManager, IDisposable
    {
        #region メンバー変数

        /// <summary>遅延時間が設定されていない種類の既定の遅延時間（ミリ秒）</summary>
        private const int DEFAULT_DELAY_INTERVAL = 300;

        /// <summary>タイマーを持つウィンドウの ViewModel</summary>
        private IDtBrowserViewModel m_ownerViewModel;

        /// <summary>タイマーを動かすディスパッチャ</summary>
        private Dispatcher m_dispatcher;

        /// <summary>遅延の種類ごとのタイマー</summary>
        private Dictionary<DtDelayType, DispatcherTimer> m_timers = new Dictionary<DtDelayType, DispatcherTimer>();

        /// <summary>SetDeleyInterval で設定された遅延時間（ミリ秒）</summary>
        private Dictionary<DtDelayType, int> m_intervals = new Dictionary<DtDelayType, int>();

        /// <summary>破棄済みフラグ</summary>
        private bool m_disposed;

        #endregion

        #region イベント

        /// <summary>
        /// 遅延時間が過ぎた時に、その遅延の種類を通知する。
        /// </summary>
        public event Action<DtDelayType> DelayTimerElapsed;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ownerViewModel">タイマーを持つウィンドウの ViewModel</param>
        public CDtDelayManager(IDtBrowserViewModel i_ownerViewModel)
        {
            // When Application.Current is null, the dispatcher chosen is the constructing thread's
            // own, and ticks then only arrive if that thread runs a dispatcher loop.
            m_ownerViewModel = i_ownerViewModel;
            // The manager may first be asked for on a worker thread (the delayed start-up sets the
            // auto check-in interval), so the timers run on the application's UI dispatcher.
            m_dispatcher = (Application.Current != null) ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher;
        }

        #endregion

        #region IDtDelayManager

        /// <summary>
        /// 遅延タイマーを再開する
        /// </summary>
        /// <param name="i_delayType">遅延の種類</param>
        public void RestartDelayTimer(DtDelayType i_delayType)
        {
            invokeOnDispatcher(() =>
            {
                // Stopping before setting Interval and starting again restarts the count from now:
                // with 300 ms, restarts at 0 ms and 200 ms give a single tick at about 500 ms.
                DispatcherTimer timer = getTimer(i_delayType);
                timer.Stop();
                // The interval is looked up on every restart, so a new setting takes effect at the
                // next restart.
                timer.Interval = TimeSpan.FromMilliseconds(getInterval(i_delayType));
                timer.Start();
            });
        }

        /// <summary>
        /// 遅延タイマーを停止する
        /// </summary>
        /// <param name="i_delayType">遅延の種類</param>
        public void StopDelayTimer(DtDelayType i_delayType)
        {
            invokeOnDispatcher(() =>
            {
                DispatcherTimer timer;
                // TryGetValue is used so that stopping a type that was never started does not
                // create a timer for it.
                if (m_timers.TryGetValue(i_delayType, out timer))
                {
                    timer.Stop();
                }
            });
        }

        /// <summary>
        /// 遅延タイマーの間隔を設定する
        /// <para>設定した間隔でタイマーを開始する（起動時の自動チェックイン判定タスクの開始）。</para>
        /// </summary>
        /// <param name="i_delayType">遅延の種類</param>
        /// <param name="i_interval">間隔（ミリ秒）</param>
        public void SetDeleyInterval(DtDelayType i_delayType, int i_interval)
        {
            // Storing the interval and then restarting means that setting an interval always
            // starts the timer straight away.
            lock (m_intervals)
            {
                m_intervals[i_delayType] = i_interval;
            }
            RestartDelayTimer(i_delayType);
        }

        #endregion

        #region private

        /// <summary>
        /// 遅延の種類のタイマーを取得する（無ければ作る）
        /// </summary>
        /// <param name="i_delayType">遅延の種類</param>
        /// <returns>タイマー</returns>
        private DispatcherTimer getTimer(DtDelayType i_delayType)
        {
            DispatcherTimer timer;
            if (!m_timers.TryGetValue(i_delayType, out timer))
            {
                // Background priority lets ticks wait behind input and rendering on the
                // dispatcher; the lambda captures the type so each timer reports its own type.
                timer = new DispatcherTimer(DispatcherPriority.Background, m_dispatcher);
                timer.Tick += (sender, e) => timerTick(i_delayType);
                m_timers.Add(i_delayType, timer);
            }
            return timer;
        }

        /// <summary>
        /// 遅延時間を取得する
        /// </summary>
        /// <param name="i_delayType">遅延の種類</param>
        /// <returns>遅延時間（ミリ秒）</returns>
        private int getInterval(DtDelayType i_delayType)
        {
            // Negative values are clamped to 0 in every branch; an explicitly set -50 becomes 0,
            // and the timer then fires on the next dispatcher pass.
            lock (m_intervals)
            {
                int interval;
                if (m_intervals.TryGetValue(i_delayType, out interval))
                {
                    return Math.Max(interval, 0);
                }
            }

            switch (i_delayType)
            {
                // Without a preview item this case breaks out and the 300 ms default applies.
                case DtDelayType.PreviewPane:
                    // プレビューペインの描画遅延時間（ユーザー設定）
                    if (m_ownerViewModel != null && m_ownerViewModel.Status != null && m_ownerViewModel.Status.PreviewItem != null)
                    {
                        return Math.Max(m_ownerViewModel.Status.PreviewItem.DelayInterval, 0);
                    }
                    break;
                // Property and AutoCheckIn share the same plug-in interval.
                case DtDelayType.Property:
                case DtDelayType.AutoCheckIn:
                    // 属性更新の遅延時間（キャビネットプラグイン設定）
                    return Math.Max(CDtCabinetPlugInDataManager.DelayTimerInterval, 0);
            }
            // Any type without a dedicated setting gets DEFAULT_DELAY_INTERVAL.
            return DEFAULT_DELAY_INTERVAL;
        }

        /// <summary>
        /// 遅延時間経過時の処理
        /// </summary>
        /// <param name="i_delayType">遅延の種類</param>
        private void timerTick(DtDelayType i_delayType)
        {
            // Stopping first makes each restart fire only once, even though DispatcherTimer
            // repeats by default.
            DispatcherTimer timer;
            if (m_timers.TryGetValue(i_delayType, out timer))
            {
                timer.Stop();
            }
            // A tick that was already queued can still arrive after Dispose; this check keeps it
            // from notifying anyone.
            if (m_disposed)
            {
                return;
            }

            CDtDefines.Logger.LogComment(15u, "DelayTimer elapsed : {0} at {1}", i_delayType, "CDtDelayManager." + CIwLogger.GetMethodName("timerTick"));
            // Copying the delegate to a local keeps the call valid even if the last subscriber
            // detaches between the null check and the call.
            Action<DtDelayType> handler = DelayTimerElapsed;
            if (handler != null)
            {
                handler(i_delayType);
            }
        }

        /// <summary>
        /// タイマーのディスパッチャ上で処理を行う
        /// </summary>
        /// <param name="i_action">処理</param>
        private void invokeOnDispatcher(Action i_action)
        {
            // Requests after Dispose are dropped; off the dispatcher thread the action is only
            // queued, so the caller returns before the timer has changed.
            if (m_disposed)
            {
                return;
            }
            if (m_dispatcher.CheckAccess())
            {
                i_action();
            }
            else
            {
                m_dispatcher.BeginInvoke(i_action);
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// すべてのタイマーを停止して破棄する
        /// </summary>
        public void Dispose()
        {
            // Repeated Dispose calls do nothing after the first.
            if (m_disposed)
            {
                return;
            }
            m_disposed = true;
            Action stopAll = () =>
            {
                foreach (DispatcherTimer timer in m_timers.Values)
                {
                    timer.Stop();
                }
                m_timers.Clear();
            };
            // Off the dispatcher thread the timers are stopped asynchronously, so a tick may still
            // run before stopAll, and the m_disposed check in timerTick covers that case.
            if (m_dispatcher.CheckAccess())
            {
                stopAll();
            }
            else
            {
                m_dispatcher.BeginInvoke(stopAll);
            }
            // Clearing the event releases subscribers so the manager does not keep them alive.
            DelayTimerElapsed = null;
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
