/*
 * Holds the settings of one browser column for WPF binding: header text, binding path, ID,
 * visibility, data type, alignment, width and flags. Only the two sort properties raise
 * PropertyChanged, through NotifyPropertyChanged. A view bound to any other property sees a new
 * value only when it reads that property again. The header icon loads lazily from HeaderIconName
 * the first time HeaderIconImageSource or HeaderStyle is read. HeaderStyle then picks Icon or Text
 * depending on whether that load produced an image.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ブラウザ列情報クラス
    /// </summary>
    public class CDtColumnInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Column表示状態
        /// </summary>
        private bool m_isVisible;
        /// <summary>
        /// 並び順が昇順（ソートアイコンの描画に使用）
        /// </summary>
        private bool m_isAscSort;
        /// <summary>
        /// 並び順のある列か（ソートアイコンの描画に使用）
        /// </summary>
        private bool m_isCurrentSort;
        /// <summary>
        /// ヘッダーのアイコンのImageSource
        /// </summary>
        private ImageSource m_headerImageSource = null;

        /// <summary>
        /// カラムヘッダ文字列
        /// </summary>
        public string Header { get; set; }
        /// <summary>
        /// バインド
        /// </summary>
        public string BindingPath { get; set; }
        /// <summary>
        /// 表示Column固有のID
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// Column表示状態
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return this.m_isVisible;
            }
            set
            {
                // Only a real change of visibility touches state; setting the same value again
                // leaves IsPropertyChanged as it was.
                if (this.m_isVisible != value)
                {
                    this.m_isVisible = value;
                    // A visibility change clears IsPropertyChanged; no PropertyChanged event is
                    // raised for IsVisible itself.
                    this.IsPropertyChanged = false;
                }
            }
        }

        /// <summary>
        /// Column設定でCheckが入っているか否か
        /// </summary>
        public bool IsChecked { get; set; }

        /// <summary>
        /// カラムヘッダタイプ
        /// </summary>
        public DtColumnStyle ColumnType { get; set; }
        /// <summary>
        /// 拡張カラムか
        /// </summary>
        public bool IsExtend { get; set; }
        /// <summary>
        /// カラムソート
        /// </summary>
        public bool IsAscSort
        {
            get
            {
                return (this.m_isAscSort);
            }

            set
            {
                this.m_isAscSort = value;
                // Raises PropertyChanged on every set, even when the value is unchanged, so a
                // bound sort icon is refreshed each time.
                this.NotifyPropertyChanged("IsAscSort");
            }
        }

        /// <summary>
        /// 現在の並び順が有効か（ソートアイコンの描画に使用）
        /// </summary>
        public bool IsCurrentSort
        {
            get
            {
                return (this.m_isCurrentSort);
            }

            set
            {
                this.m_isCurrentSort = value;
                // Same rule as IsAscSort: the event fires on every assignment, not only on a
                // change.
                this.NotifyPropertyChanged("IsCurrentSort");
            }
        }

        /// <summary>
        /// データタイプ
        /// </summary>
        public DtColumnDataType DataType { get; set; }
        /// <summary>
        /// Cell内のテキストのTextAlignment
        /// </summary>
        public TextAlignment TextAlignment { get; set; }

        /// <summary>
        /// 幅
        /// </summary>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1819:PropertiesShouldNotReturnArrays",
            Justification = "WPF requirement.")]
        public double Width { get; set; }

        /// <summary>
        /// コマンド設定におけるバインド情報登録フラグ
        /// </summary>
        public bool IsSetCommand { get; set; }

        /// <summary>
        /// バインド情報の変更通知を受けるか
        /// </summary>
        public bool IsMonitor { get; set; }

        /// <summary>
        /// Column表示有効状態管理
        /// </summary>
        public bool IsPropertyChanged { get; set; }

        /// <summary>
        /// ヘッダーのアイコンのリソース名
        /// </summary>
        public string HeaderIconName {get;set;}

        /// <summary>
        /// ヘッダーのアイコンのImageSource
        /// </summary>
        public ImageSource HeaderIconImageSource 
        {
            get
            {
                // The image is built once and cached. While HeaderIconName is null or empty, or
                // while the factory returns null, nothing is cached and later reads try again.
                if (this.m_headerImageSource == null && !String.IsNullOrEmpty(this.HeaderIconName)) 
                {
                    // Changing HeaderIconName after this has succeeded does not replace the cached
                    // image.
                    this.m_headerImageSource = CDtBrowserImageUtility.CreateImageSource(this.HeaderIconName);
                }
                return this.m_headerImageSource;
            } 
        }
        /// <summary>
        /// ヘッダーの描画方法
        /// </summary>
        public DtHeaderStyle HeaderStyle
        {
            get
            {
                DtHeaderStyle headerStyle = DtHeaderStyle.Text;

                // Reading HeaderIconImageSource here can trigger the lazy icon load. For example,
                // an empty HeaderIconName gives Text, and a name that yields an image gives Icon.
                if (this.HeaderIconImageSource != null)
                {
                    headerStyle = DtHeaderStyle.Icon;
                }

                return headerStyle;
            }
        }

        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        /// <param name="i_info">プロパティ情報</param>
        protected void NotifyPropertyChanged(string i_info)
        {
            // Checks for subscribers first because invoking a null delegate would throw
            // NullReferenceException.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(i_info));
            }
        }
    }
}
