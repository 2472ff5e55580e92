using System;

namespace Selnevel.elroVo.JobManager.Import
{
    /// <summary>
    /// 監視しているレジストリキーの変更を通知するイベント引数です。
    /// </summary>
    internal class CDtRegistryChangedArgs : EventArgs
    {
        /// <summary>
        /// イベント引数を初期化します。
        /// </summary>
        /// <param name="i_changedType">変更の種別</param>
        public CDtRegistryChangedArgs(DtRegistryChangedType i_changedType)
        {
            this.ChangedType = i_changedType;
        }

        /// <summary>
        /// 変更の種別 (Add: キーまたは値の追加、Modified: 値の変更、Remove: キーまたは値の削除) を取得します。
        /// </summary>
        public DtRegistryChangedType ChangedType { get; private set; }
    }
}
