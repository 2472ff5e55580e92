/*
 * Carries the values that CDtMonitorToolSettingHandler reads from the monitor tool's settings
 * file: a success flag, the device polling interval, the print log, fax log and trace transfer
 * periods, and the notification sound's play count and maximum file size. It is a plain set of
 * get/set properties with no validation, so the ranges and fallbacks come from the handler that
 * fills it.
 */
using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// 監視ツールの設定内容を保持するコンテナクラスです。
    /// </summary>
    public class CDtMonitorToolSetting
    {
        /// <summary>
        /// 読込結果
        /// </summary>
        private Boolean m_isSuccess;

        /// <summary>
        /// デバイス監視インターバル
        /// </summary>
        private double m_deviceMonitorIntarval;

        /// <summary>
        /// プリントログ転送周期
        /// </summary>
        private int m_printLogPeriod;

        /// <summary>
        /// FaxSendLogPeriod
        /// </summary>
        private int m_faxSendLogPeriod;

        /// <summary>
        /// FaxReceiveLogPeriod
        /// </summary>
        private int m_faxReceiveLogPeriod;        

        /// <summary>
        /// トレース強制転送周期
        /// </summary>
        private int m_traceJobPeriod = 0;

        /// <summary>
        /// 音声ファイルの再生回数
        /// </summary>
        private int m_playTimeOfNotifySound;

        /// <summary>
        /// 音声ファイルの最大サイズ
        /// </summary>
        private int m_maxFileSizeOfNotifySound;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtMonitorToolSetting()
        {
        }

        /// <summary>
        /// ファイルの読込結果を設定/取得します。
        /// </summary>
        /// <value>ファイルの読込結果</value>
        public Boolean IsSuccess
        {
            // Load sets this to true after a read, even when the root element does not match and
            // only defaults remain. It sets false when a caught exception ends the read, so a true
            // value does not by itself mean values came from the file.
            set { m_isSuccess = value; }
            get { return m_isSuccess; }
        }


        #region Mntrolのプロパティ
        /// <summary>
        /// デバイス監視インターバル
        /// </summary>
        /// <value>秒</value>
        public double DeviceMonitorIntarval
        {
            // Stays 0 when the file has no DeviceMonitorIntarval element, because the handler
            // substitutes 3.0 only for text that fails to parse.
            set { m_deviceMonitorIntarval = value; }
            get { return m_deviceMonitorIntarval; }
        }       
        #endregion

        #region プリントログのプロパティ
        /// <summary>
        /// プリントログ転送周期
        /// </summary>
        public int PrintLogPeriod
        {
            // Assigned without a range check, so zero or negative values from the file pass
            // through, while non-integer text becomes 30.
            set { m_printLogPeriod = value; }
            get { return m_printLogPeriod; }
        }
        #endregion

        #region ファクスログ送信のプロパティ
        /// <summary>
        /// ファクスログ送信転送周期
        /// </summary>
        public int FaxSendLogPeriod
        {
            set { m_faxSendLogPeriod = value; }
            get { return m_faxSendLogPeriod; }
        }
        #endregion

        #region ファクスログ受信のプロパティ
        /// <summary>
        /// ファクスログ受信転送周期
        /// </summary>
        public int FaxReceiveLogPeriod
        {
            set { m_faxReceiveLogPeriod = value; }
            get { return m_faxReceiveLogPeriod; }
        }
        #endregion

        #region トレース強制転送周期のプロパティ
        /// <summary>
        /// トレース強制転送周期
        /// </summary>
        public int TraceJobPeriod
        {
            // The initializer's 0 is kept unless the file supplies a parsable integer; unlike the
            // other periods, there is no fallback value.
            set { m_traceJobPeriod = value; }
            get { return m_traceJobPeriod; }
        }
        #endregion

        #region 音声ファイルの再生回数
        /// <summary>
        /// 音声ファイルの再生回数
        /// </summary>
        /// <value>再生回数</value>
        public int PlayTimeOfNotifySound
        {
            // The handler prefills 9 and accepts only values from 9 through 30 from the file.
            set { m_playTimeOfNotifySound = value; }
            get { return m_playTimeOfNotifySound; }
        }
        #endregion

        #region 音声ファイルの最大サイズ
        /// <summary>
        /// 音声ファイルの最大サイズのプロパティ
        /// </summary>
        /// <value>読込むファイルのサイズ</value>
        public int MaxFileSizeOfNotifySound
        {
            // The handler prefills 10 and accepts only values from 10 through 50; this class does
            // not fix the unit.
            set { m_maxFileSizeOfNotifySound = value; }
            get { return m_maxFileSizeOfNotifySound; }
        }
        #endregion
    }
}
