/*
 * A view-model base that marks itself as needing save whenever a property change is reported
 * through its NotifyPropertyChanged.
 */
using System.Windows;
using System.Windows.Controls;

using Selnevel.elroVo.Common.SystemSettings.Common;

namespace Selnevel.elroVo.Feeder.FeederSystemSettingsPlugin
{
    public class CDtSystemSettingsModelBase : ViewModelBase
    {
        private bool _needSave;

        /// <summary>
        /// plugin側に保存するかどうかを示すflag
        /// </summary>
        public bool NeedSave
        {
            get { return this._needSave; }
            set { this._needSave = value; }
        }

        /// <summary>
        /// 変更フラグをtrueにして親プロパティ[PropertyChange]を通知。
        /// </summary>
        /// <param name="propertyName">正しく通知を行うためにフィールド名</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            // NeedSave is set before the base notification, so handlers already see it as true;
            // nothing in this class resets it to false.
            this.NeedSave = true;
            base.NotifyPropertyChanged(propertyName);
        }
    }
}
