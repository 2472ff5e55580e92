/*
 * Holds the zoom state bound by the zoom slider: the current Zoom value, the slider bounds, the
 * step used by zoom in and zoom out, and whether zoom is user-entered or one of two fit modes. The
 * Zoom setter clamps to the slider range, and the getter also caps the value at MaxZoomRate;
 * notifications go through OnPropertyChanged. Zoom changes come from ChangePageZoomEventHandler (a
 * mode and value list), from the zoom in and out handlers, and from ZoomValueChangedCommand. That
 * command forwards the value to NavigationCommands.Zoom only after two queued dispatcher checks
 * confirm the value is still current.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Threading;

using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;


namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// CDtZoomSlider用 ビューモデル
    /// </summary>
    public class CDtZoomSliderData : INotifyPropertyChanged
    {
        /// <summary>
        /// Names passed to PropertyChanged; they must match the property names for WPF bindings to
        /// refresh.
        /// </summary>
        public static readonly string PROPERTY_NAME_ZOOM = "Zoom";
        public static readonly string PROPERTY_NAME_ZOOM_MAXIMUM = "ZoomSliderMaximum";
        public static readonly string PROPERTY_NAME_ZOOM_MINIMUM = "ZoomSliderMinimum";
        public static readonly string PROPERTY_NAME_ZOOM_CHANGE_VALUE = "ZoomChangeValue";
        /// <summary>
        /// With the default of 1, each zoom in or zoom out changes Zoom by one.
        /// </summary>
        private double m_zoomChangeValue = 1.0;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtZoomSliderData()
        {
            
        }

        #region プロパティ
        public int Zoom
        {
            get
            {
                // A stored value above MaxZoomRate is capped, and the cap is written back without
                // raising PropertyChanged. Example: m_zoom 300 with MaxZoomRate 200 returns 200
                // and leaves m_zoom at 200.
                if (m_zoom > MaxZoomRate)
                {
                    m_zoom = MaxZoomRate;
                    return m_zoom;
                }
                return m_zoom;
            }
            set
            {
                // The raw input is compared before clamping, and the clamped value is stored.
                // Example: with a range of 10 to 400, an input of 500 stores 400 and an input of 5
                // stores 10. Bounds are truncated to int, so a minimum of 10.5 stores 10.
                if (!m_zoom.Equals(value))
                {
                    //最小値か最大値内かで数値を丸め込む
                    if (value < ZoomSliderMinimum)
                    {
                        m_zoom = (int)ZoomSliderMinimum;
                    }
                    else if (value > ZoomSliderMaximum)
                    {
                        m_zoom = (int)ZoomSliderMaximum;
                    }
                    else
                    {
                        m_zoom = value;
                    }

                    OnPropertyChanged(PROPERTY_NAME_ZOOM);
                }
            }
        }
        private int m_zoom;

        /// <summary>
        /// The setter raises no PropertyChanged, and several methods write m_zoomMode directly,
        /// bypassing it.
        /// </summary>
        public DtZoomSettingType ZoomMode
        {
            get
            {
                return m_zoomMode;
            }
            set
            {
                if (!m_zoomMode.Equals(value))
                {
                    m_zoomMode = value;
                }
            }
        }
        private DtZoomSettingType m_zoomMode;

        public ICommand ZoomValueChangedCommand
        {
            get
            {
                // The command is created on first read and the same instance is returned
                // afterwards.
                if (m_zoomValueChangedCommand == null)
                {
                    m_zoomValueChangedCommand = new CDtRelayCommand(executeZoomValueChanged);
                }
                return m_zoomValueChangedCommand;
            }
        }
        private CDtRelayCommand? m_zoomValueChangedCommand;

        /// <summary>
        /// スライダーの最大値
        /// </summary>
        public double ZoomSliderMaximum
        {
            get { return m_zoomSliderMaximum; }
            set
            {
                m_zoomSliderMaximum = value;
                OnPropertyChanged(PROPERTY_NAME_ZOOM_MAXIMUM);
            }
        }

        /// <summary>
        /// スライダーの最小値
        /// </summary>
        public double ZoomSliderMinimum
        {
            get { return m_zoomSliderMinimum; }
            set
            {
                m_zoomSliderMinimum = value;
                OnPropertyChanged(PROPERTY_NAME_ZOOM_MINIMUM);
            }
        }

        /// <summary>
        ///  ズームイン・ズームアウト1回あたりの変化量
        /// </summary>
        public double ZoomChangeValue
        {
            get { return m_zoomChangeValue; }
            set
            {
                m_zoomChangeValue = value;
                OnPropertyChanged(PROPERTY_NAME_ZOOM_CHANGE_VALUE);
            }
        }
         
        private double m_zoomSliderMaximum;
        private double m_zoomSliderMinimum;
        private int m_maxZoomRate;
 
        #endregion プロパティ

        #region 最大ズーム率
        /// <summary>
        /// ズーム率の上限
        /// 未設定の場合はスライダーの最大値
        /// </summary>
        public int MaxZoomRate
        {
            get
            {
                // A positive stored rate takes precedence; zero or a negative value falls back to
                // the slider maximum truncated to int, so 400.9 gives 400.
                if(m_maxZoomRate > 0) 
                {
                    return m_maxZoomRate;
                }
                return (int)ZoomSliderMaximum;
            }
            set
            {
                if (m_maxZoomRate != value)
                {
                    m_maxZoomRate = value;

                    // Raises the Zoom name rather than its own, so bindings re-read Zoom and its
                    // getter applies the new cap.
                    OnPropertyChanged(PROPERTY_NAME_ZOOM);
                }
            }
        } 
        #endregion 最大ズーム率
        
        #region public メソッド
        public override string ToString()
        {
            return String.Format(
                CultureInfo.CurrentCulture,
                "base:{0}," +
                PROPERTY_NAME_ZOOM + ":{1}," +
                "DtMagnificationType:{2},",
                base.ToString(),
                Zoom,
                ZoomMode
                );
        }

        /// <summary>
        /// プレビュー表示領域へのズーム値変更
        /// </summary>
        /// <param name="i_sender">i_Sender[0]:ズーム設定区分、i_Sender[1]:設定値</param>
        /// <param name="i_args"></param>
        public void ChangePageZoomEventHandler(object i_sender, EventArgs i_args)
        {

            try
            {
                CDtDefines.Logger.LogFunctionStart($"{GetType().Name}.{CIwLogger.GetMethodName(nameof(ChangePageZoomEventHandler))}", "{0}, {1}", i_sender, i_args);

                // Any sender other than a List<int> is ignored. The list needs at least two
                // elements: index 0 holds a DtZoomSettingType value and index 1 holds the zoom
                // value.
                List<int> zoomData = i_sender as List<int> ;
                if(zoomData == null)
                {
                    return;
                }

                // Mode values other than the three listed leave the current mode unchanged, but
                // Zoom is still updated.
                switch ((DtZoomSettingType)zoomData[0] )
                {
                    case DtZoomSettingType.USER_INPUT:
                        m_zoomMode = DtZoomSettingType.USER_INPUT;
                        break;
                    case DtZoomSettingType.SHORT_SIDE_FIT:
                        m_zoomMode = DtZoomSettingType.SHORT_SIDE_FIT;
                        break;
                    case DtZoomSettingType.LONG_SIDE_FIT:
                        m_zoomMode = DtZoomSettingType.LONG_SIDE_FIT;
                        break;
                }

                // Goes through the Zoom setter, so the value is clamped and a notification is
                // raised when it differs.
                Zoom = zoomData[1];
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd($"{GetType().Name}.{CIwLogger.GetMethodName(nameof(ChangePageZoomEventHandler))}");
            }
        }

        public void ExecuteZoomIn(object i_sender, ExecutedRoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart($"{GetType().Name}.{CIwLogger.GetMethodName(nameof(ExecuteZoomIn))}", "{0}, {1}", i_sender, i_args);
                //ズームモードを手入力にする
                ZoomMode = DtZoomSettingType.USER_INPUT;
                // The step is truncated to int, so a ZoomChangeValue of 2.5 adds 2. The setter
                // then clamps: with a maximum of 400, 395 plus 10 stores 400.
                Zoom = Zoom + (int)ZoomChangeValue;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd($"{GetType().Name}.{CIwLogger.GetMethodName(nameof(ExecuteZoomIn))}");
            }
        }
        public void ExecuteZoomOut(object i_sender, ExecutedRoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart($"{GetType().Name}.{CIwLogger.GetMethodName(nameof(ExecuteZoomOut))}", "{0}, {1}", i_sender, i_args);
                ZoomMode = DtZoomSettingType.USER_INPUT;
                // Same as ExecuteZoomIn but subtracts the step, so the result stops at the slider
                // minimum.
                Zoom = Zoom - (int)ZoomChangeValue;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd($"{GetType().Name}.{CIwLogger.GetMethodName(nameof(ExecuteZoomOut))}");
            }
        }
        #endregion public メソッド

        #region private メソッド
        /// <summary>
        /// Command body. The parameter is the element that raised the command, and its Dispatcher
        /// is used for both posts below.
        /// </summary>
        private void executeZoomValueChanged(object i_element)
        {
            UIElement? element = i_element as UIElement;
            if (element != null)
            {
                // A slider under the mouse or holding keyboard focus is being operated by the
                // user, so a fit mode is switched to user input.
                if (element.IsMouseOver)
                {
                    if (this.ZoomMode != DtZoomSettingType.USER_INPUT)
                    {
                        m_zoomMode = DtZoomSettingType.USER_INPUT;
                    }
                }
                if (element.IsKeyboardFocusWithin)
                {
                    if (this.ZoomMode != DtZoomSettingType.USER_INPUT)
                    {
                        m_zoomMode = DtZoomSettingType.USER_INPUT;
                    }
                }
            }

            int zoomValue = 0;
            // Fit modes send the fixed codes 2 and 1 instead of the Zoom value; user input sends
            // the current Zoom.
            switch (m_zoomMode)
            {
                case DtZoomSettingType.SHORT_SIDE_FIT:
                    zoomValue = 2;
                    break;
                case DtZoomSettingType.LONG_SIDE_FIT:
                    zoomValue = 1;
                    break;
                case DtZoomSettingType.USER_INPUT:
                default:
                    zoomValue = Zoom;
                    break;
            }
            
            // First queued stage, at Background priority. It carries the value computed now so it
            // can detect whether newer input has replaced it by the time it runs.
            Action<int> action = new Action<int>(i_changedValue =>
            {
                try
                {
                    // Drops stale posts when the mode or Zoom changed after queuing. Example:
                    // dragging from 100 through 110 to 120 queues 110 and 120; when the 110 post
                    // runs Zoom is already 120, so only the 120 post continues.
                    if (m_zoomMode == DtZoomSettingType.SHORT_SIDE_FIT && 2 != i_changedValue
                        || m_zoomMode == DtZoomSettingType.LONG_SIDE_FIT && 1 != i_changedValue
                        || (m_zoomMode == DtZoomSettingType.USER_INPUT && Zoom != i_changedValue))
                    {
                        return;
                    }
                    // Pauses 50 ms on the thread running this callback, then queues the same value
                    // for a second check, giving further input a chance to update Zoom.
                    Thread.Sleep(50);

                    Action<int> UIThreadProcess = new Action<int>((int i_zoomValue) =>
                    {
                        // Repeats the staleness test just before the command is raised.
                        if (m_zoomMode == DtZoomSettingType.SHORT_SIDE_FIT && 2 != i_zoomValue
                            || m_zoomMode == DtZoomSettingType.LONG_SIDE_FIT && 1 != i_changedValue
                            || (m_zoomMode == DtZoomSettingType.USER_INPUT && Zoom != i_zoomValue))
                        {
                            return;
                        }

                        string zoomValueCommand = i_zoomValue.ToString(CultureInfo.CurrentCulture);
                        // Raises the WPF Zoom navigation command with the value as a
                        // culture-formatted string, targeting the element that issued the command.
                        NavigationCommands.Zoom.Execute(zoomValueCommand, element);
                    });
                    element.Dispatcher.BeginInvoke(UIThreadProcess, System.Windows.Threading.DispatcherPriority.Background, i_changedValue);
                }
                catch (Exception exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                }
            });
            element.Dispatcher.BeginInvoke(action, System.Windows.Threading.DispatcherPriority.Background, zoomValue);
        }
        #endregion private メソッド

        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when there is at least one subscriber; the call is wrapped
        /// in local-function logging.
        /// </summary>
        protected void OnPropertyChanged(string i_info)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart($"{GetType().Name}.{CIwLogger.GetMethodName(nameof(OnPropertyChanged))}", "{0}", i_info);
                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs(i_info));
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd($"{GetType().Name}.{CIwLogger.GetMethodName(nameof(OnPropertyChanged))}");
            }
        }
    }
}
