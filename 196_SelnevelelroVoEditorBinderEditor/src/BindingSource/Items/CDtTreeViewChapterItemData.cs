/*
 * Backs a chapter node in a tree view. It owns the chapter's page items and exposes expand,
 * foreground, edit, index and ID state for binding. Each setter stores the value and calls the
 * base OnPropertyChanged with the matching name constant only when the value actually changes, so
 * bound views update without redundant notifications. Pages is a fixed collection created in the
 * constructor, so callers change its contents, not the collection itself.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows.Media;

    /// <summary>
    /// TreeView の 章表示に対応する、データです。
    /// </summary>
    public class CDtTreeViewChapterItemData : CDtItemData
    {
        /// <summary>プロパティ情報： Expanded</summary>
        public static readonly string PROPERTY_NAME_IS_EXPANDED = "IsExpanded";

        /// <summary>プロパティ情報： IsForeground</summary>
        public static readonly string PROPERTY_NAME_IS_FOREGROUND = "Foreground";

        /// <summary>プロパティ情報： IsEditing</summary>
        public static readonly string PROPERTY_NAME_IS_EDITING = "IsEditing";

        /// <summary>プロパティ情報： Index</summary>
        public static readonly string PROPERTY_NAME_INDEX = "Index";

        /// <summary>プロパティ情報： ChapterID</summary>
        public static readonly string PROPERTY_NAME_CHAPTER_ID = "ChapterID";

        /// <summary>章内のページが格納されます。</summary>
        private ObservableCollection<CDtTreeViewPageItemData> _pages;

        /// <summary>展開状態のサンプルです。</summary>
        private bool _isExpanded;

        /// <summary>文字列色のサンプルです。</summary>
        private Brush _foreground;

        /// <summary>編集状態のサンプルです。</summary>
        private bool _isEditing;

        /// <summary>章の登録順を示すサンプルです。</summary>
        private int _index;

        /// <summary>章で一意に扱う場合はこの値を使います。</summary>
        private uint _chapterID;

        /// <summary>
        /// 章名のサンプルです。
        /// </summary>
        public string ChapterName { get; set; }

        /// <summary>
        /// 初期化付きのデフォルトコンストラクタです。
        /// </summary>
        public CDtTreeViewChapterItemData()
        {
            try
            {
                // Pages is created here and never replaced, so bindings to Pages stay valid.
                // Foreground starts black, ChapterID at 0 and ChapterName empty. IsExpanded,
                // IsEditing and Index keep their defaults of false, false and 0.
                _pages = new ObservableCollection<CDtTreeViewPageItemData>();
                _foreground = Brushes.Black;
                _chapterID = 0;
                ChapterName = string.Empty;
            }
            catch (Exception ex)
            {
                // Any failure is logged and rethrown, so the caller never receives a partly built
                // instance.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 自身のインスタンスを文字列に変換します。
        /// </summary>
        /// <returns>文字列に変換したもの。</returns>
        public override string ToString()
        {
            // A new instance prints "Base: <base>, Pages: <collection>, IsExpanded: False,
            // Foreground: #FF000000, IsEditing: False, Index: 0, ChapterID: 0, ChapterName: ",
            // using the current culture.
            System.Text.StringBuilder sbTemp = new System.Text.StringBuilder();

            sbTemp.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sbTemp.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", Pages: {0}", _pages);
            sbTemp.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", IsExpanded: {0}", _isExpanded);
            sbTemp.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", Foreground: {0}", _foreground);
            sbTemp.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", IsEditing: {0}", _isEditing);
            sbTemp.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", Index: {0}", _index);
            sbTemp.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", ChapterID: {0}", _chapterID);
            sbTemp.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", ChapterName: {0}", this.ChapterName);
            return sbTemp.ToString();
        }

        /// <summary>
        /// ページを取得します。
        /// </summary>
        public ObservableCollection<CDtTreeViewPageItemData> Pages
        {
            // The property is read-only; callers add or remove pages in this collection, and its
            // own change notifications reach the tree view.
            get { return _pages; }
        }

        /// <summary>
        /// 展開状態の取得・設定を行います。
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                // object.Equals compares the boxed values, so setting IsExpanded to true twice
                // raises PropertyChanged only the first time.
                if (!Equals(_isExpanded, value))
                {
                    _isExpanded = value;
                    // The name passed must match the property name for WPF bindings to refresh;
                    // PROPERTY_NAME_IS_EXPANDED holds exactly "IsExpanded".
                    this.OnPropertyChanged(PROPERTY_NAME_IS_EXPANDED);
                }
            }
        }

        /// <summary>
        /// フォアグラウンドの取得・設定を行います。
        /// </summary>
        public Brush Foreground
        {
            get
            {
                return _foreground;
            }
            set
            {
                // Brushes are compared with Equals, so assigning the same brush instance again
                // raises no notification.
                if (!Equals(_foreground, value))
                {
                    _foreground = value;
                    // PROPERTY_NAME_IS_FOREGROUND holds "Foreground", the name of this property,
                    // which is what a binding listens for.
                    this.OnPropertyChanged(PROPERTY_NAME_IS_FOREGROUND);
                }
            }
        }

        /// <summary>
        /// 編集中か否かの取得・設定を行います。
        /// </summary>
        public bool IsEditing
        {
            get
            {
                return _isEditing;
            }
            set
            {
                if (!Equals(_isEditing, value))
                {
                    _isEditing = value;
                    // Every notification goes through the base OnPropertyChanged, so the chapter
                    // node reports all its state changes through one mechanism.
                    this.OnPropertyChanged(PROPERTY_NAME_IS_EDITING);
                }
            }
        }

        /// <summary>
        /// 章のインデックスの取得・設定を行います。
        /// </summary>
        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                // For example, changing Index from 0 to 2 stores 2 and raises PropertyChanged with
                // "Index"; setting 2 again does nothing.
                if (!Equals(_index, value))
                {
                    _index = value;
                    this.OnPropertyChanged(PROPERTY_NAME_INDEX);
                }
            }
        }

        /// <summary>
        /// 章 ID の取得・設定を行います。
        /// </summary>
        public uint ChapterID
        {
            get
            {
                return _chapterID;
            }
            set
            {
                // ChapterID is a uint, so it cannot be negative, and both boxed values are
                // compared as uint.
                if (!Equals(_chapterID, value))
                {
                    _chapterID = value;
                    this.OnPropertyChanged(PROPERTY_NAME_CHAPTER_ID);
                }
            }
        }
    }
}
