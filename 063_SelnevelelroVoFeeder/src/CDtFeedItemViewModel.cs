using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media.Imaging;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// フィードウィンドウの一覧に表示するフィード項目１行のViewModelクラスです。
    /// </summary>
    public class CDtFeedItemViewModel : CDtViewModelBase
    {
        #region Field

        /// <summary> レベル：重大 </summary>
        private const int LEVEL_IMPORTANT = 1;

        /// <summary> 状態列に表示する文字列のリソースキー（未読） </summary>
        private const string RESOURCE_KEY_UNREAD = "GL_FED_0002_0001";

        /// <summary> 状態列に表示する文字列のリソースキー（既読） </summary>
        private const string RESOURCE_KEY_READ = "GL_FED_0002_0002";

        /// <summary> フィード項目の表示状態 </summary>
        private DtItemStateType m_itemState = DtItemStateType.None;

        #endregion Field

        #region Property

        /// <summary>
        /// フィード項目のGUIDプロパティ
        /// </summary>
        public string GUID { get; set; }

        /// <summary>
        /// フィード項目のレベルプロパティ（0:通常、1:重大）
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// フィード項目のタイトルプロパティ
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// フィード項目のリンク先URLプロパティ
        /// </summary>
        public string Link { get; set; }

        /// <summary>
        /// フィード項目の内容プロパティ
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// フィード項目の公開日時プロパティ
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// フィード項目の表示状態プロパティ
        /// </summary>
        public DtItemStateType ItemState
        {
            get
            {
                return m_itemState;
            }
            set
            {
                m_itemState = value;
                NotifyPropertyChanged("ItemState");
                // The status column shows ReadStatus, so it is re-read when the state changes.
                NotifyPropertyChanged("ReadStatus");
            }
        }

        /// <summary>
        /// 状態列に表示する文字列プロパティ
        /// </summary>
        public string ReadStatus
        {
            get
            {
                string resourceKey = (m_itemState == DtItemStateType.Read) ? RESOURCE_KEY_READ : RESOURCE_KEY_UNREAD;
                return Application.Current.TryFindResource(resourceKey) as string;
            }
        }

        /// <summary>
        /// 日時列に表示する文字列プロパティ
        /// </summary>
        public string DateTimeString
        {
            get
            {
                return DateTime.ToString(CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// レベル列に表示するアイコンプロパティ（重大の項目のみ）
        /// </summary>
        public BitmapSource LevelImageSource
        {
            get
            {
                if (Level == LEVEL_IMPORTANT)
                {
                    return CDtIconManager.Instance.GetImportantIcon();
                }
                return null;
            }
        }

        #endregion Property
    }
}
