/*
 * Immutable event data telling listeners to the gadget settings what triggered a change: an
 * explicit settings update, a settings change, or a change in the printer list, each as an
 * independent flag.
 */
using System;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ガジェット設定変更イベントの引数
    /// </summary>
    public class CDtSettingChangedEventArgs : EventArgs
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_isSettingUpdated">設定が更新されたか（設定画面のOK押下など）</param>
        /// <param name="i_causedBySettingChange">設定の変更によるものか</param>
        /// <param name="i_isPrinterListChanged">プリンタ構成の変更によるものか</param>
        public CDtSettingChangedEventArgs(bool i_isSettingUpdated, bool i_causedBySettingChange, bool i_isPrinterListChanged)
        {
            // The flags are fixed here and can only be read afterwards, since each setter is
            // private.
            IsSettingUpdated = i_isSettingUpdated;
            CausedBySettingChange = i_causedBySettingChange;
            IsPrinterListChanged = i_isPrinterListChanged;
        }

        /// <summary>設定が更新されたか</summary>
        public bool IsSettingUpdated { get; private set; }

        /// <summary>設定の変更によるものか</summary>
        public bool CausedBySettingChange { get; private set; }

        /// <summary>プリンタ構成の変更によるものか</summary>
        public bool IsPrinterListChanged { get; private set; }
    }
}
