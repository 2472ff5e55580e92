/*
 * Holds one list view column as stored in the settings file: its physical name, width and sort
 * state. CDtFaxSendSetDialogData fills these from on-screen columns on save and reads them back to
 * restore column order, width and sort.
 */
namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// FaxSendSetDialogのリストビューカラムのデータを格納するクラス
    /// </summary>
    internal class CDtFaxSendSetDialogListViewData
    {
        /// <summary>
        /// カラム名
        /// </summary>
        private string m_columnName = string.Empty;

        /// <summary>
        /// カラム幅
        /// </summary>
        private double m_width;

        /// <summary>
        /// ソート状態
        /// </summary>
        private int m_sortType;

        /// <summary>
        /// カラム名プロパティ
        /// </summary>
        internal string ColumnName 
        {
            set
            {
                m_columnName = value;
            }
            get
            {
                return m_columnName;
            }
        }

        /// <summary>
        /// カラム幅プロパティ
        /// </summary>
        internal double Width
        {
            set
            {
                m_width = value;
            }
            get
            {
                return m_width;
            }
        }

        /// <summary>
        /// ソート状態プロパティ
        /// </summary>
        internal int SortType
        {
            // 0 means unsorted; 1 or 2 is the sort direction value plus one, and also the number
            // of times the header's sort is triggered on restore.
            set
            {
                m_sortType = value;
            }
            get
            {
                return m_sortType;
            }
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        internal CDtFaxSendSetDialogListViewData()
        {
        }
    }
}
