/*
 * View model for one page thumbnail, holding the page number, the length of the page's longer side
 * and two images filled in later. Setting the thumbnail image also resets the longer-side length
 * to match the image. Each setter announces its change through PropertyChanged, though
 * ThumbnailImage does so only for non-null values.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data
{
    /// <summary>
    /// サムネイル画像のViewModelクラス
    /// </summary>
    public class CDtThumbnailItem : DependencyObject, INotifyPropertyChanged
    {
        #region インスタンス変数

        /// <summary>
        /// サムネイル画像
        /// </summary>
        private BitmapSource m_thumbnailImage;

        /// <summary>
        /// ページ番号
        /// </summary>
        private string m_pageNo;

        /// <summary>
        /// ページの長いほうの辺の長さ
        /// </summary>
        private double m_pageLongLength;

        /// <summary>
        /// 可変フィールド情報
        /// </summary>
        private BitmapSource m_variableFieldImage;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_pageNo">ページ番号</param>
        /// <param name="i_pageLongLength">ページの長いほうの辺の長さ</param>
        public CDtThumbnailItem(string i_pageNo, double i_pageLongLength) : base()
        {
            // サムネイル画像は遅延読込
            this.m_thumbnailImage = null;

            // The length given here is used until a thumbnail image arrives and replaces it.
            this.m_pageNo = i_pageNo;
            this.m_pageLongLength = i_pageLongLength;

            // 可変フィールド情報は遅延読込
            this.m_variableFieldImage = null;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// サムネイル画像
        /// </summary>
        public BitmapSource ThumbnailImage
        {
            get { return this.m_thumbnailImage; }
            set
            {
                // Null is ignored, so a loaded thumbnail can't be cleared this way and no event
                // fires.
                if (value != null)
                {
                    this.m_thumbnailImage = value;
                    // サムネイル画像が読み込まれたらページの長いほうの辺をサムネイル画像に合わせる
                    this.PageLongLength = System.Math.Max(this.m_thumbnailImage.Width, this.m_thumbnailImage.Height);
                    this.NotifyPropertyChanged("ThumbnailImage");
                }
            }
        }

        /// <summary>
        /// ページ番号
        /// </summary>
        public string PageNo
        {
            get { return this.m_pageNo; }
            // PageNo and PageLongLength notify on every assignment, even of an equal value.
            set { this.m_pageNo = value; this.NotifyPropertyChanged("PageNo"); }
        }

        /// <summary>
        /// ページの長いほうの辺の長さ
        /// </summary>
        public double PageLongLength
        {
            get { return this.m_pageLongLength; }
            set { this.m_pageLongLength = value; this.NotifyPropertyChanged("PageLongLength"); }
        }

        /// <summary>
        /// 可変フィールド情報
        /// </summary>
        public BitmapSource VariableFieldImage
        {
            get { return this.m_variableFieldImage; }
            set
            {
                // Unlike ThumbnailImage, null is stored and notified here.
                this.m_variableFieldImage = value;
                this.NotifyPropertyChanged("VariableFieldImage");
            }
        }


        #endregion

        #region PropertyChanged

        /// <summary>
        /// プロパティ変更通知イベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// PropertyChangedを通知する
        /// </summary>
        /// <param name="info">変更したプロパティ名</param>
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion

    }
}
