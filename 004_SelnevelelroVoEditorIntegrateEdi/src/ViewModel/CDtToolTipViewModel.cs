/*
 * Delays showing a tooltip by a configurable interval but hides it at once, and holds the content
 * and position that views bind to. SetIsOpenedAsync(true) records the request and starts a
 * DispatcherTimer. When the timer ticks, it stops and IsOpened takes the last requested value.
 * SetIsOpenedAsync(false) stops any timer and closes immediately. Changing X or Y closes the
 * tooltip without starting the timer.
 */
using System;
using System.Windows.Threading;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// ToolTipの表示設定
    /// </summary>
    public class CDtToolTipViewModel : CDtViewModelBase
    {
        /// <summary>
        /// 表示ディレイタイムのデフォルト値(ms)
        /// </summary>
        private const int DEFAULT_DISPLAY_TOOLTIP_DELAY = 80;

        /// <summary>
        /// ToolTip表示調整用タイマ
        /// </summary>
        private DispatcherTimer m_timer;

        /// <summary>
        /// ToolTipの表示タイマ
        /// </summary>
        private DispatcherTimer Timer
        {
            get
            {
                // Timer.Start()時に遅延なく表示するためDispatcherは事前に作成する
                if (null == m_timer)
                {
                    // The setting is read only when the timer is first created, so later changes
                    // to it don't reach an existing timer. Empty, non-numeric or negative text
                    // falls back to 80; for example, "abc" gives 80 and "0" gives a zero interval.
                    var value = CDtCustomSettings.Read(DtCustomSettingData.DisplayToolTipDelay);
                    int delay = 0;
                    if (string.IsNullOrEmpty(value) || !int.TryParse(value, out delay) || (delay < 0))
                    {
                        delay = DEFAULT_DISPLAY_TOOLTIP_DELAY;
                    }

                    // インスタンス生成
                    m_timer = new DispatcherTimer();
                    // 表示タイマを設定
                    m_timer.Interval = new TimeSpan(0, 0, 0, 0, delay);
                    // 表示実施
                    m_timer.Tick += new EventHandler(dispatcherTimerTick);
                }

                return m_timer;
            }
        }

        /// <summary>
        /// ToolTipの表示非表示状態設定用フラグ
        /// 非同期表示をさせるためにフラグを遅らせている
        /// </summary>
        private bool m_isOpenAsync;

        // 他プロパティからも更新を受け付けると表示切り替わりが不正になるため非同期フラグを設ける
        /// <summary>
        /// ToolTipを表示するかの状態
        /// </summary>
        private bool _isOpened = false;
        /// <summary>
        /// ToolTipを表示するかの状態 ※状態反映のみ
        /// </summary>
        public bool IsOpened
        {
            get 
            {
                return _isOpened;
            }
            set
            {
                // Only a real change notifies, so the repeated false values that X and Y updates
                // assign raise nothing.
                if (false == object.Equals(this._isOpened, value))
                {
                    this._isOpened = value;
                    this.NotifyPropertyChanged("IsOpened");
                }
            }
        }

        /// <summary>
        /// ToolTipを表示するかの状態の非同期設定
        /// </summary>
        /// <param name="i_isOpened"></param>
        public void SetIsOpenedAsync(bool i_isOpened)
        {
            // The request is stored before the timer starts so that the Tick handler applies
            // whichever value was requested last.
            this.m_isOpenAsync = i_isOpened;
            // 非同期設定でToolTipを表示させる場合
            if (i_isOpened)
            {
                // 非同期タイマで設定されたDelay時間が経過するとToolTip表示フラグがONになる
                this.Timer.Start();
            }
            else
            {
                // Dispatcherが存在している場合は稼働中タイマを停止
                if (null != m_timer)
                {
                    // This checks m_timer directly because reading Timer would create a timer,
                    // read the setting and attach the handler just to stop it.
                    this.Timer.Stop();
                }
                // 非同期タイマが未設定でToolTip非表示フラグがONになる
                this.IsOpened = false;
            }
        }

        /// <summary>
        /// ToolTip表示調整用タイマTick時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dispatcherTimerTick(object sender, EventArgs e)
        {
            // 実行中タイマを停止させる
            this.Timer.Stop();
            // 非同期でToolTip状態のフラグを切り替える
            this.IsOpened = this.m_isOpenAsync;
        }

        /// <summary>
        /// Mouse移動時に固定配置にするタイミングで使用するプロパティ
        /// </summary>
        private double _x;
        public double X
        {
            get { return _x; }
            set
            {
                // Exact double comparison, so any change to X, however small, closes the tooltip.
                if (false == Object.Equals(this._x, value))
                {
                    this._x = value;
                    // 座標XあるいはYが更新されたらToolTipは非表示にする(タイマを使用して再度出現)
                    this.IsOpened = false;
                    // IsOpened is set before X is notified, so a listener on X already sees the
                    // tooltip closed. If a timer is still running, its tick can reopen the
                    // tooltip.
                    this.NotifyPropertyChanged("X");
                }
            }
        }

        /// <summary>
        /// Mouse移動時に固定配置にするタイミングで使用するプロパティ
        /// </summary>
        private double _y;
        public double Y
        {
            get { return _y; }
            set
            {
                if (false == Object.Equals(this._y, value))
                {
                    this._y = value;
                    // 座標XあるいはYが更新されたらToolTipは非表示にする(タイマを使用して再度出現)
                    this.IsOpened = false;
                    this.NotifyPropertyChanged("Y");
                }
            }
        }

        /// <summary>
        /// ツールチッププロパティ
        /// </summary>
        private object _content;
        public object Content
        {
            get
            {
                return _content;
            }
            set
            {
                // Compared with object.Equals, so content that is equal by its own Equals raises
                // nothing. Changing content never opens or closes the tooltip.
                if (false == object.Equals(this._content, value))
                {
                    this._content = value;
                    this.NotifyPropertyChanged("Content");
                }
            }
        }
    }
}
