/*
 * Keeps which target is chosen for variable-content printing (all records, selected records or
 * normal printing) and raises PropertyChanged so bound radio buttons stay in step with it.
 */
using System.ComponentModel;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Data
{
    /// <summary>
    /// 可変コンテンツ印刷の対象（全レコード／選択レコード／通常印刷）の選択状態
    /// </summary>
    public class CDtVriableRecordSelectedRadioButtonData : INotifyPropertyChanged
    {
        #region 定数

        /// <summary>
        /// SelectedItem のプロパティ名
        /// </summary>
        public const string PROPERTY_NAME_SELECTED_ITEM = "SelectedItem";

        #endregion

        #region フィールド

        /// <summary>
        /// 選択されている印刷対象
        /// </summary>
        private DtVariablePrintRecordSelected m_selectedItem;

        #endregion

        #region イベント

        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region プロパティ

        /// <summary>
        /// 選択されている印刷対象を取得または設定する（変わったときだけ通知する）
        /// </summary>
        public DtVariablePrintRecordSelected SelectedItem
        {
            get
            {
                return this.m_selectedItem;
            }

            set
            {
                // Assigning the current value again does nothing, so a binding that writes back
                // the value it just received does not fire PropertyChanged a second time.
                if (this.m_selectedItem != value)
                {
                    this.m_selectedItem = value;
                    // The event carries the PROPERTY_NAME_SELECTED_ITEM constant, so listeners can
                    // compare against it instead of a typed string.
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PROPERTY_NAME_SELECTED_ITEM));
                }
            }
        }

        #endregion
    }
}
