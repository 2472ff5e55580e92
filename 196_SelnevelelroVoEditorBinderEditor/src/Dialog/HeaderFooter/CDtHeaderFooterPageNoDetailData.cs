/*
 * Holds the settings for where page numbering and chapter numbering start, in a form that data
 * binding can watch. The constructor creates five toggle-button data objects and three format
 * control-data objects, each with its own DtBindingSourceKey entry. Fifteen integer properties
 * form five maximum/minimum/value triples: start page, start page number, start chapter, start
 * chapter number and start chapter page number. Each integer setter stores the new value and calls
 * OnPropertyChanged with that property's name constant, but only when the value actually changes.
 * The toggle and format properties are plain auto-properties, so replacing one of them raises no
 * event. ToString writes all 23 members into one diagnostic string.
 */
using System;
using System.ComponentModel;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter {
    /// <summary>
    /// 帳合、小口 - ヘッダ/フッタ設定ダイアログの<br/>
    /// ページ番号書式・章番号書式設定 情報クラスです。
    /// </summary>
    public class CDtHeaderFooterPageNoDetailData : INotifyPropertyChanged {
        /// <summary>
        /// 帳合小口向け：ヘッダフッダページ番号詳細設定_開始ページプロパティ名
        /// </summary>
        public static readonly String PROPERTY_NAME_START_PAGE_MAX = "StartPageMax";
        /// <summary>
        /// 帳合小口向け：ヘッダフッダページ番号詳細設定_開始ページ最小値プロパティ名
        /// </summary>
        public static readonly String PROPERTY_NAME_START_PAGE_MIN = "StartPageMin";
        /// <summary>
        /// 帳合小口向け：ヘッダフッダページ番号詳細設定_開始ページ入力値プロパティ名
        /// </summary>
        public static readonly String PROPERTY_NAME_START_PAGE_VALUE = "StartPageValue";
        /// <summary>
        /// 帳合小口向け：ヘッダフッダページ番号詳細設定_開始ページ番号プロパティ名
        /// </summary>
        public static readonly String PROPERTY_NAME_START_PAGE_NO_MAX = "StartPageNoMax";
        /// <summary>
        /// 帳合小口向け：ヘッダフッダページ番号詳細設定_開始ページ番号最小値プロパティ名
        /// </summary>
        public static readonly String PROPERTY_NAME_START_PAGE_NO_MIN = "StartPageNoMin";
        /// <summary>
        /// 帳合小口向け：ヘッダフッダページ番号詳細設定_開始ページ番号入力値プロパティ名
        /// </summary>
        public static readonly String PROPERTY_NAME_START_PAGE_NO_VALUE = "StartPageNoValue";
        /// <summary>
        /// 帳合小口向け：ヘッダフッダページ番号詳細設定_開始章プロパティ名
        /// </summary>
        public static readonly String PROPERTY_NAME_START_CHAPTER_MAX = "StartChapterMax";
        /// <summary>
        /// 帳合小口向け：ヘッダフッダページ番号詳細設定_開始章最小値プロパティ名
        /// </summary>
        public static readonly String PROPERTY_NAME_START_CHAPTER_MIN = "StartChapterMin";
        /// <summary>
        /// 帳合小口向け：ヘッダフッダページ番号詳細設定_開始章入力値プロパティ名
        /// </summary>
        public static readonly String PROPERTY_NAME_START_CHAPTER_VALUE = "StartChapterValue";
        /// <summary>
        /// 帳合小口向け：ヘッダフッダページ番号詳細設定_開始章番号プロパティ名
        /// </summary>
        public static readonly String PROPERTY_NAME_START_CHAPTER_NO_MAX = "StartChapterNoMax";
        /// <summary>
        /// 帳合小口向け：ヘッダフッダページ番号詳細設定_開始章番号最小値プロパティ名
        /// </summary>
        public static readonly String PROPERTY_NAME_START_CHAPTER_NO_MIN = "StartChapterNoMin";
        /// <summary>
        /// 帳合小口向け：ヘッダフッダページ番号詳細設定_開始章番号入力値プロパティ名
        /// </summary>
        public static readonly String PROPERTY_NAME_START_CHAPTER_NO_VALUE = "StartChapterNoValue";
        /// <summary>
        /// 帳合小口向け：ヘッダフッダページ番号詳細設定_開始章ページ番号プロパティ名
        /// </summary>
        public static readonly String PROPERTY_NAME_START_CHAPTER_PAGE_NO_MAX = "StartChapterPageNoMax";
        /// <summary>
        /// 帳合小口向け：ヘッダフッダページ番号詳細設定_開始章ページ番号最小値プロパティ名
        /// </summary>
        public static readonly String PROPERTY_NAME_START_CHAPTER_PAGE_NO_MIN = "StartChapterPageNoMin";
        /// <summary>
        /// 帳合小口向け：ヘッダフッダページ番号詳細設定_開始章ページ番号入力値プロパティ名
        /// </summary>
        public static readonly String PROPERTY_NAME_START_CHAPTER_PAGE_NO_VALUE = "StartChapterPageNoValue";

        /// <summary>
        /// イベントです。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = null;

        /// <summary>
        /// 開始ページサポートプロパティ
        /// </summary>
        public CDtToggleButtonControlData IsStartPage { get; set; }

        /// <summary>
        /// 開始ページ番号サポートプロパティ
        /// </summary>
        public CDtToggleButtonControlData IsStartPageNo { get; set; }

        /// <summary>
        /// 開始章サポートプロパティ
        /// </summary>
        public CDtToggleButtonControlData IsStartChapter { get; set; }

        /// <summary>
        /// 開始章番号サポートプロパティ
        /// </summary>
        public CDtToggleButtonControlData IsStartChapterNo { get; set; }

        /// <summary>
        /// 開始章ページ番号サポートプロパティ
        /// </summary>
        public CDtToggleButtonControlData IsStartChapterPageNo { get; set; }

        /// <summary>
        /// ページ番号書式コントロールデータ保持プロパティ
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData PageNoFormat { get; set; }

        /// <summary>
        /// 章番号書式コントロールデータ保持プロパティ
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData ChapterNoFormat { get; set; }

        /// <summary>
        /// 章ページ番号書式コントロールデータ保持プロパティ
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData ChapterPageNoFormat { get; set; }

        /// <summary>
        /// 開始ページプロパティ
        /// </summary>
        public int StartPageMax {
            // Returns the backing field, which starts at 9999. Nothing in this class checks it
            // against StartPageMin or StartPageValue, so whoever sets the values must keep the
            // range consistent.
            get {
                return _startPageMax;
            }
            set {
                // Object.Equals boxes both ints and compares them by value, so assigning the
                // current value does nothing. For example, with _startPageMax at 9999, setting
                // 9999 raises no event, while setting 500 stores 500 and raises one notification.
                if(!Object.Equals(_startPageMax, value)) {
                    _startPageMax = value;
                    // The field is written before the event is raised, so a handler that reads
                    // StartPageMax back sees the new value. The string passed is exactly the
                    // property name, which is what a binding uses to decide which property to
                    // refresh.
                    OnPropertyChanged(PROPERTY_NAME_START_PAGE_MAX);
                }
            }
        }
        /// <summary>
        /// 開始ページ最小値プロパティ
        /// </summary>
        public int StartPageMin {
            get {
                return _startPageMin;
            }
            set {
                // Uses the same change-only pattern as the maximum. The minimum starts at 1, and
                // neither setter enforces that the minimum stays at or below the maximum.
                if(!Object.Equals(_startPageMin, value)) {
                    _startPageMin = value;
                    OnPropertyChanged(PROPERTY_NAME_START_PAGE_MIN);
                }
            }
        }
        /// <summary>
        /// 開始ページ入力値プロパティ
        /// </summary>
        public int StartPageValue {
            get {
                return _startPageValue;
            }
            set {
                // StartPageValue is not clamped to StartPageMin..StartPageMax. A value of 0 or
                // 10000 is stored and announced like any other value.
                if(!Object.Equals(_startPageValue, value)) {
                    _startPageValue = value;
                    OnPropertyChanged(PROPERTY_NAME_START_PAGE_VALUE);
                }
            }
        }
        /// <summary>
        /// 開始ページ番号プロパティ
        /// </summary>
        public int StartPageNoMax {
            get {
                return _startPageNoMax;
            }
            set {
                // The start page number triple repeats the start page pattern with its own fields
                // and name constants. Changing a member of one triple never raises a notification
                // for another triple.
                if(!Object.Equals(_startPageNoMax, value)) {
                    _startPageNoMax = value;
                    OnPropertyChanged(PROPERTY_NAME_START_PAGE_NO_MAX);
                }
            }
        }
        /// <summary>
        /// 開始ページ番号最小値プロパティ
        /// </summary>
        public int StartPageNoMin {
            get {
                return _startPageNoMin;
            }
            set {
                if(!Object.Equals(_startPageNoMin, value)) {
                    _startPageNoMin = value;
                    OnPropertyChanged(PROPERTY_NAME_START_PAGE_NO_MIN);
                }
            }
        }
        /// <summary>
        /// 開始ページ番号入力値プロパティ
        /// </summary>
        public int StartPageNoValue {
            get {
                return _startPageNoValue;
            }
            set {
                // Worked example: starting from the initial 1, setting StartPageNoValue to 3
                // raises "StartPageNoValue" once. Setting 3 again is filtered out by the equality
                // check and raises nothing.
                if(!Object.Equals(_startPageNoValue, value)) {
                    _startPageNoValue = value;
                    OnPropertyChanged(PROPERTY_NAME_START_PAGE_NO_VALUE);
                }
            }
        }
        /// <summary>
        /// 開始章プロパティ
        /// </summary>
        public int StartChapterMax {
            get {
                return _startChapterMax;
            }
            set {
                // The start chapter maximum starts at 9999, like every other maximum here. Only
                // this property's own name constant is raised, even if StartChapterValue now lies
                // above the new maximum.
                if(!Object.Equals(_startChapterMax, value)) {
                    _startChapterMax = value;
                    OnPropertyChanged(PROPERTY_NAME_START_CHAPTER_MAX);
                }
            }
        }
        /// <summary>
        /// 開始章最小値プロパティ
        /// </summary>
        public int StartChapterMin {
            get {
                return _startChapterMin;
            }
            set {
                // Changing the chapter minimum does not touch StartChapterValue. A value that was
                // valid under the old minimum stays stored until something assigns a new one.
                if(!Object.Equals(_startChapterMin, value)) {
                    _startChapterMin = value;
                    OnPropertyChanged(PROPERTY_NAME_START_CHAPTER_MIN);
                }
            }
        }
        /// <summary>
        /// 開始章入力値プロパティ
        /// </summary>
        public int StartChapterValue {
            get {
                return _startChapterValue;
            }
            set {
                // Each value setter is the only path that raises its value's notification. Writing
                // the backing field directly would change what the getter returns, but bound views
                // would not be told.
                if(!Object.Equals(_startChapterValue, value)) {
                    _startChapterValue = value;
                    OnPropertyChanged(PROPERTY_NAME_START_CHAPTER_VALUE);
                }
            }
        }
        /// <summary>
        /// 開始章番号プロパティ
        /// </summary>
        public int StartChapterNoMax {
            get {
                return _startChapterNoMax;
            }
            set {
                // The chapter number triple starts at 1..9999 with a value of 1, like the others,
                // and keeps its own separate state.
                if(!Object.Equals(_startChapterNoMax, value)) {
                    _startChapterNoMax = value;
                    OnPropertyChanged(PROPERTY_NAME_START_CHAPTER_NO_MAX);
                }
            }
        }
        /// <summary>
        /// 開始章番号最小値プロパティ
        /// </summary>
        public int StartChapterNoMin {
            get {
                return _startChapterNoMin;
            }
            set {
                // Notifications fire one at a time. Setting a minimum and then a value produces
                // two separate events, and handlers may run in between and see a partly updated
                // triple.
                if(!Object.Equals(_startChapterNoMin, value)) {
                    _startChapterNoMin = value;
                    OnPropertyChanged(PROPERTY_NAME_START_CHAPTER_NO_MIN);
                }
            }
        }
        /// <summary>
        /// 開始章番号入力値プロパティ
        /// </summary>
        public int StartChapterNoValue {
            get {
                return _startChapterNoValue;
            }
            set {
                // Assigning the same number to StartChapterNoValue twice raises at most one event,
                // because the second assignment fails the equality check.
                if(!Object.Equals(_startChapterNoValue, value)) {
                    _startChapterNoValue = value;
                    OnPropertyChanged(PROPERTY_NAME_START_CHAPTER_NO_VALUE);
                }
            }
        }
        /// <summary>
        /// 開始章ページ番号プロパティ
        /// </summary>
        public int StartChapterPageNoMax {
            get {
                return _startChapterPageNoMax;
            }
            set {
                // Final triple: start chapter page number. Its maximum follows the same compare,
                // store, then notify order as all the others.
                if(!Object.Equals(_startChapterPageNoMax, value)) {
                    _startChapterPageNoMax = value;
                    OnPropertyChanged(PROPERTY_NAME_START_CHAPTER_PAGE_NO_MAX);
                }
            }
        }
        /// <summary>
        /// 開始章ページ番号最小値プロパティ
        /// </summary>
        public int StartChapterPageNoMin {
            get {
                return _startChapterPageNoMin;
            }
            set {
                // As with the other minimums, raising this one above StartChapterPageNoValue does
                // not adjust the value or report an error.
                if(!Object.Equals(_startChapterPageNoMin, value)) {
                    _startChapterPageNoMin = value;
                    OnPropertyChanged(PROPERTY_NAME_START_CHAPTER_PAGE_NO_MIN);
                }
            }
        }
        /// <summary>
        /// 開始章ページ番号入力値プロパティ
        /// </summary>
        public int StartChapterPageNoValue {
            get {
                return _startChapterPageNoValue;
            }
            set {
                // Any new triple added to this class needs its own name constant, backing field,
                // setter using this pattern, and ToString placeholder and argument.
                if(!Object.Equals(_startChapterPageNoValue, value)) {
                    _startChapterPageNoValue = value;
                    OnPropertyChanged(PROPERTY_NAME_START_CHAPTER_PAGE_NO_VALUE);
                }
            }
        }
        /// <summary>
        /// ページ最大の初期値
        /// </summary>
        private int _startPageMax = 9999;
        /// <summary>
        /// ページ最小の初期値
        /// </summary>
        private int _startPageMin = 1;
        /// <summary>
        /// ページ入力値の初期値
        /// </summary>
        private int _startPageValue = 1;
        /// <summary>
        /// ページ番号最大の初期値
        /// </summary>
        private int _startPageNoMax = 9999;
        /// <summary>
        /// ページ番号最小の初期値
        /// </summary>
        private int _startPageNoMin = 1;
        /// <summary>
        /// ページ番号入力値の初期値
        /// </summary>
        private int _startPageNoValue = 1;
        /// <summary>
        /// 章最大の初期値
        /// </summary>
        private int _startChapterMax = 9999;
        /// <summary>
        /// 章最小の初期値
        /// </summary>
        private int _startChapterMin = 1;
        /// <summary>
        /// 章入力値の初期値
        /// </summary>
        private int _startChapterValue = 1;
        /// <summary>
        /// 章番号最大の初期値
        /// </summary>
        private int _startChapterNoMax = 9999;
        /// <summary>
        /// 章番号最小の初期値
        /// </summary>
        private int _startChapterNoMin = 1;
        /// <summary>
        /// 章番号入力値の初期値
        /// </summary>
        private int _startChapterNoValue = 1;
        /// <summary>
        /// 章ページ番号最大の初期値
        /// </summary>
        private int _startChapterPageNoMax = 9999;
        /// <summary>
        /// 章ページ番号最小の初期値
        /// </summary>
        private int _startChapterPageNoMin = 1;
        /// <summary>
        /// 章ページ番号入力値の初期値
        /// </summary>
        private int _startChapterPageNoValue = 1;

        /// <summary>
        /// 初期化します。
        /// </summary>
        public CDtHeaderFooterPageNoDetailData() {
            // The five toggle objects are created here, so they are non-null after construction. A
            // caller can still replace them through the public setters, and that replacement is
            // not announced through PropertyChanged.
            IsStartPage = new CDtToggleButtonControlData(DtBindingSourceKey.HeaderFooterPageNoDetailDialog_IsStartPage);
            IsStartPageNo = new CDtToggleButtonControlData(DtBindingSourceKey.HeaderFooterPageNoDetailDialog_IsStartPageNo);
            IsStartChapter = new CDtToggleButtonControlData(DtBindingSourceKey.HeaderFooterPageNoDetailDialog_IsStartChapter);
            IsStartChapterNo = new CDtToggleButtonControlData(DtBindingSourceKey.HeaderFooterPageNoDetailDialog_IsStartChapterNo);
            IsStartChapterPageNo = new CDtToggleButtonControlData(DtBindingSourceKey.HeaderFooterPageNoDetailDialog_IsStartChapterPageNo);

            // The three format objects each get a distinct binding key. Because ToString formats
            // these references, replacing one with null makes its slot print as an empty string
            // rather than throw.
            PageNoFormat = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.HeaderFooterPageNoDetailDialog_PageNoFormat);
            ChapterNoFormat = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.HeaderFooterPageNoDetailDialog_ChapterNoFormat);
            ChapterPageNoFormat = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.HeaderFooterPageNoDetailDialog_ChapterPageNoFormat);
        }

        /// <summary>
        /// データ情報を文字列にして返します。
        /// </summary>
        /// <returns>データ情報の文字列</returns>
        public override string ToString() {
            // CurrentCulture governs how the integers are formatted. Placeholders {0} to {22} map
            // to the 23 arguments in order, so a placeholder index past the argument count makes
            // String.Format throw FormatException. A member added to one list must be added to the
            // other at the same position.
            return String.Format(System.Globalization.CultureInfo.CurrentCulture, "IsStartPage:{0}, IsStartPageNo:{1}, IsStartChapter:{2}, IsStartChapterNo:{3}, IsStartChapterPageNo:{4}, PageNoFormat:{5}, ChapterNoFormat:{6}, ChapterPageNoFormat:{7}, StartPageMax:{8}, StartPageMin:{9}, StartPageValue:{10}, StartPageNoMax:{11}, StartPageNoMin:{12}, StartPageNoValue:{13}, StartChapterMax:{14}, StartChapterMin:{15}, StartChapterValue:{16}, StartChapterNoMax:{17}, StartChapterNoMin:{18}, StartChapterNoValue:{19}, StartChapterPageNoMax:{20}, StartChapterPageNoMin:{21}, StartChapterPageNoValue:{22}", IsStartPage, IsStartPageNo, IsStartChapter, IsStartChapterNo, IsStartChapterPageNo, PageNoFormat, ChapterNoFormat, ChapterPageNoFormat, StartPageMax, StartPageMin, StartPageValue, StartPageNoMax, StartPageNoMin, StartPageNoValue, StartChapterMax, StartChapterMin, StartChapterValue, StartChapterNoMax, StartChapterNoMin, StartChapterNoValue, StartChapterPageNoMax, StartChapterPageNoMin, StartChapterPageNoValue);
        }

        /// <summary>
        /// プロパティが変更された時に発生するイベントです。
        /// </summary>
        /// <param name="i_information">プロパティ名</param>
        protected void OnPropertyChanged(String i_information) {
            // PropertyChanged starts as null and stays null until a handler subscribes, for
            // example before any binding is attached. The check lets setters run without listeners
            // and without a NullReferenceException.
            if(null != PropertyChanged) {
                // The sender is this instance, and the arguments carry the property name that was
                // given. Listeners re-read the named property through its getter to get the new
                // value.
                PropertyChanged(this, new PropertyChangedEventArgs(i_information));
            }
        }
    }
}
