/*
 * Describes a toolbar button in the category search dialog. Its header image comes from the icon
 * manager's category search dialog icons instead of the base class's ribbon image utility, and the
 * image is hidden when no bitmap file name is set.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ツールバーボタン情報クラス(カテゴリ検索ダイアログ)
    /// </summary>
    public class CDtCategorySearchDialogToolBarButtonInfo : CDtToolBarButtonInfo
    {
        #region プロパティ
        /// <summary>
        /// BitmapImageイメージ
        /// </summary>
        public override BitmapImage HeaderBitmapImage
        {
            get
            {
                // Loaded once and cached in this class's own field, separate from the base class's
                // cache. Changing BitmapFileName after the first load does not reload the image.
                if (m_headerBitmapImage == null && !string.IsNullOrEmpty(BitmapFileName))
                {
                    m_headerBitmapImage = CDtIconManager.Instance.GetCategorySearchDialogIcon(BitmapFileName);
                }

                return m_headerBitmapImage;
            }

            set
            {
                m_headerBitmapImage = value;
            }
        }

        /// <summary>
        ///  ビットマップイメージ
        /// </summary>
        public override Visibility HeaderBitmapImageVisibility
        {
            get
            {
                // A null or empty file name collapses the image. In that case HeaderBitmapImage
                // also returns null unless an image was assigned directly.
                if (string.IsNullOrEmpty(BitmapFileName))
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }
        #endregion プロパティ

        #region メンバ変数宣言
        /// <summary>
        /// ヘッダーのイメージ
        /// </summary>
        private BitmapImage m_headerBitmapImage;
        #endregion メンバ変数宣言
    }
}
