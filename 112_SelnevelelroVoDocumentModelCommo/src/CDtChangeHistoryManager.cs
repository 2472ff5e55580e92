/*
 * Counts two kinds of change: packs flagged IsChangedPrinter and packs flagged
 * IsDeviceSettingsChange. UpdateHistory tests each flag separately, so one pack can raise both
 * counters. Both counters start at 0. Each increment and read runs under one lock object, which
 * subclasses reach through ChangedCountLockObject. When a counter reaches ulong.MaxValue, the next
 * change returns it to 0 instead of overflowing.
 */
using System;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// プリンター等の変更の更新履歴を管理.
    /// </summary>
    public class CDtChangeHistoryManager
    {
        /// <summary>
        /// ログのクラス名.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtChangeHistoryManager";


        #region プロパティ変数
        /// <summary> ロックオブジェクト用プロパティ </summary>
        protected object ChangedCountLockObject
        {
            // Subclasses that lock on this object are serialized with the counter updates and
            // reads.
            get { return _changedCountLockObject; }
        }
        /// <summary> ロックオブジェクト </summary>
        private object _changedCountLockObject = new object();
        #endregion


        #region メンバ変数
        /// <summary> プリンタ変更更新数. </summary>
        private ulong m_printerChangedCount = ulong.MinValue;
        /// <summary> デバイス構成情報変更更新数. </summary>
        private ulong m_deviceSettingChangedCount = ulong.MinValue;
        #endregion


        #region コンストラクタ
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public CDtChangeHistoryManager()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(string.Format("CDtChangeHistoryManager.CDtChangeHistoryManager"), null);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(string.Format("CDtChangeHistoryManager.CDtChangeHistoryManager"), null);
            }
        }

        /// <summary>
        /// コピーコンストラクタ.
        /// 他インスタンスのプロパティ変数コピー.
        /// </summary>
        /// <param name="i_changeHistoryManager">CDtChangeHistoryManagerのインスタンス.</param>
        protected CDtChangeHistoryManager(CDtChangeHistoryManager i_changeHistoryManager)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(string.Format("CDtChangeHistoryManager.CDtChangeHistoryManager"), string.Format("Argument1 = {0}", i_changeHistoryManager));

                // A null source leaves both counts at 0. Each getter takes the source's lock on
                // its own, so the two values are read in two separate steps.
                if (i_changeHistoryManager != null)
                {
                    this.m_printerChangedCount = i_changeHistoryManager.GetPrinterChangedCount();
                    this.m_deviceSettingChangedCount = i_changeHistoryManager.GetDeviceSettingChangedCount();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(string.Format("CDtChangeHistoryManager.CDtChangeHistoryManager"), null);
            }
        }
        #endregion


        #region インターフェース
        /// <summary>
        /// 更新履歴を更新.
        /// </summary>
        /// <param name="i_changeEventArgs">変更データのパック</param>
        public virtual void UpdateHistory(CDtChangeEventArgs i_changeEventArgs)
        {
            try
            {
                // A null pack changes nothing and does not throw.
                if (i_changeEventArgs != null)
                {
                    // プリンター情報に変更あり.
                    setPrinterChangedCount(i_changeEventArgs);

                    // デバイス構成情報に変更あり.
                    setDeviceSettingChangedCount(i_changeEventArgs);
                }
            }
            catch (Exception exception)
            {
                // The exception is logged here and rethrown unchanged, so callers still receive
                // it.
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
        }

        /// <summary>
        /// プリンター変更更新数を取得.
        /// </summary>
        [CLSCompliant(false)]
        public ulong GetPrinterChangedCount()
        {
            // Reading under the lock keeps the 64-bit value from being seen half-written where
            // ulong access is not atomic.
            lock (ChangedCountLockObject)
            {
                return m_printerChangedCount;
            }
        }

        /// <summary>
        /// デバイス構成情報変更更新数を取得.
        /// </summary>
        [CLSCompliant(false)]
        public ulong GetDeviceSettingChangedCount()
        {
            lock (ChangedCountLockObject)
            {
                return m_deviceSettingChangedCount;
            }
        }

        /// <summary>
        /// 文字列表現.
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            StringBuilder inf = new StringBuilder();
            // Only the type name from object.ToString is written; the counts are not included.
            inf.Append("Base: ").Append(base.ToString());
            return inf.ToString();
        }
        #endregion
        

        #region メンバー関数
        /// <summary>
        /// プリンター情報の変更数を履歴として管理.
        /// </summary>
        /// <param name="i_changeEventArgs">変更データのパック</param>
        private void setPrinterChangedCount(CDtChangeEventArgs i_changeEventArgs)
        {
            if ((i_changeEventArgs != null) && (i_changeEventArgs.IsChangedPrinter))
            {
                // プリンター情報に変更あり.
                lock (ChangedCountLockObject)
                {
                    // 桁溢れチェック.
                    if (m_printerChangedCount == ulong.MaxValue)
                    {
                        CDtDefines.LOGGER.LogWarning(string.Format("プリンター変更の更新履歴が上限を超えました。"));
                        m_printerChangedCount = ulong.MinValue;
                        return; // ここで終了.
                    }

                    m_printerChangedCount++;
                }
            }
        }

        /// <summary>
        /// デバイス構成情報の変更数を履歴として管理.
        /// </summary>
        /// <param name="i_changeEventArgs">変更データのパック</param>
        private void setDeviceSettingChangedCount(CDtChangeEventArgs i_changeEventArgs)
        {
            if ((i_changeEventArgs != null) && (i_changeEventArgs.IsDeviceSettingsChange))
            {
                // デバイス構成情報に変更あり.
                lock (ChangedCountLockObject)
                {
                    // 桁溢れチェック.
                    if (m_deviceSettingChangedCount == ulong.MaxValue)
                    {
                        CDtDefines.LOGGER.LogWarning(string.Format("デバイス構成情報変更の更新履歴が上限を超えました。"));
                        m_deviceSettingChangedCount = ulong.MinValue;
                        return; // ここで終了.
                    }
                    m_deviceSettingChangedCount++;
                }
            }
        }
        #endregion
    }
}
