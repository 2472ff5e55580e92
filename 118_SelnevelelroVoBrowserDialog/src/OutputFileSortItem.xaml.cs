/*
 * Shows one view item in the sort list with its icon and a text label, both filled when the entry
 * loads rather than in the constructor. A CDtFileItemWrapper reporting IsThereforeItem shows its
 * summary, or its ID when the summary is empty. Any other item shows its file leaf name, with the
 * extension removed when the flag says so. ViewItem hands the wrapped item back so the dialog can
 * rebuild the order.
 */
namespace Selnevel.elroVo.Browser.Dialog
{
    using System.Windows;
    using System.Windows.Controls;
    using Selnevel.elroVo.Browser.Common;
    using System.Reflection;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.iW.Common.Library.Log;
    using Microsoft.Win32;

    /// <summary>
    /// OutputFileSortItem.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class CDtOutputFileSortItem : ListBoxItem
    {
        /// <summary>
        /// ロガー
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("MDO");

        /// <summary>
        /// ビューアイテム
        /// </summary>
        private IDtViewItemInfo m_viewItem;

        /// <summary>
        /// 拡張子を表示するか
        /// </summary>
        private bool m_isExtension = true;

        /// <summary>
        /// [CDtOutputFileSortItem]のコンストラクタです。
        /// </summary>
        /// <param name="item">ファイル名。</param>
        public CDtOutputFileSortItem(IDtViewItemInfo item)
        {
            // This constructor leaves m_isExtension true, so file names keep their extension.
            InitializeComponent();
            m_viewItem = item;
        }

        /// <summary>
        /// [CDtOutputFileSortItem]のコンストラクタです。
        /// </summary>
        /// <param name="item">ファイル名。</param>
        /// <param name="i_isExtension">拡張子を見せるか</param>
        public CDtOutputFileSortItem(IDtViewItemInfo item, bool i_isExtension)
        {
            InitializeComponent();
            m_viewItem = item;
            m_isExtension = i_isExtension;
        }

        /// <summary>
        /// アイテムが表示された時のイベントハンドラです。
        /// </summary>
        /// <param name="sender">処理開始となったオブジェクト。。</param>
        /// <param name="e">イベントデータ。</param>
        private void fileSortItemLoadedHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // アイテムのアイコンイメージ
                m_image.Source = m_viewItem.IconImageSource;
                // テキスト表示
                try
                {
                    CDtFileItemWrapper wrapper = m_viewItem as CDtFileItemWrapper;
                    if (wrapper != null && wrapper.IsThereforeItem == true)
                    {
                        // A null or empty summary, for example one that was not fetched, falls
                        // back to the ID.
                        if(!string.IsNullOrEmpty(wrapper.Summary))
                        {
                            m_text.Text = wrapper.Summary;
                        }
                        else
                        {
                            m_text.Text = wrapper.ID;
                        }
                    }
                    else
                    {
                        m_text.Text = m_viewItem.FileLeafName;
                        if (!m_isExtension)
                        {
                            // Example: "report.final.pdf" has its last dot at 12, so Remove gives
                            // "report.final". A name with no dot (-1) or a leading dot (0) stays
                            // whole.
                            int index = m_viewItem.FileLeafName.LastIndexOf(".", System.StringComparison.CurrentCulture);
                            if (index > 0)
                            {
                                m_text.Text = m_viewItem.FileLeafName.Remove(index);
                            }
                        }
                    }
                }
                catch (System.ArgumentException ex)
                {
                    // An ArgumentException is logged; the icon set above stays, and the label
                    // keeps whatever text was assigned before the throw.
                    m_logger.LogErrorException(ex);
                }
            }
            finally
            {
                m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ビューアイテムを取得します。
        /// </summary>
        public IDtViewItemInfo ViewItem
        {
            get
            {
                return m_viewItem;
            }
        }
    }
}
