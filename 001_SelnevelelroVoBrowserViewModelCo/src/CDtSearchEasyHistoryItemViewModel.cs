/*
 * Represents one row of the easy-search history list for data binding. Each row has a display text
 * plus flags that mark it as a detail search, a property-only search or a separator line.
 */
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// 簡易検索履歴のitemViewModelです。
    /// </summary>
    public class CDtSearchEasyHistoryItemViewModel : CDtViewModelBase
    {
        #region プロパティ
        /// <summary>
        /// 表示名です。
        /// </summary>
        private string m_displayName;

        /// <summary>
        /// 表示名を取得および設定します。
        /// </summary>
        public string DisplayName
        {
            get
            {
                return m_displayName;
            }

            set
            {
                this.m_displayName = value;
                // Only DisplayName raises a change notification. The three flags are plain
                // auto-properties, so changing them after binding does not update the view.
                this.NotifyPropertyChanged("DisplayName");
            }
        }

        /// <summary>
        /// 詳細検索かどうかのフラグを取得および設定します。
        /// </summary>
        public bool IsDetailSearch { get; set; }

        /// <summary>
        /// プロパティ検索のみどうかのフラグを取得および設定します。
        /// </summary>
        public bool IsPropertyOnly { get; set; }

        /// <summary>
        /// 区切り線かどうかのフラグを取得および設定します。
        /// </summary>
        public bool IsSeparator { get; set; }
        #endregion
    }
}
