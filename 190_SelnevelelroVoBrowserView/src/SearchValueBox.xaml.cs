/*
 * Provides one search value input whose inner editor is a combo box, text box, check box, date
 * picker or memo color combo box, according to SearchValueBoxType. Each inner control is captured
 * by its Loaded handler, then given this control's TabIndex and Width plus its own settings. The
 * public accessors and the focus logic reach the inner control through those captured fields.
 * SearchValue changes are also mirrored into DateTimeText for date input, and the picker's typed
 * text flows back into DateTimeText through its TextChanged handler. The focus helpers assume the
 * Loaded handler for the active type has already run.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// SearchValueBox.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class CDtSearchValueBox : UserControl, IDisposable
    {
        #region フィールド

        /// <summary>
        /// Each of these fields stays null until the matching Loaded handler stores the control
        /// that raised it.
        /// </summary>
        private CheckBox m_checkBox;
        private ComboBox m_comboBox;
        private TextBox m_textBox;
        private CDtCustomDateTimePicker m_dateTimePicker;
        private CDtMemoColorComboBox m_memoColorComboBox;

        #endregion

        #region 依存プロパティ

        /// <summary>
        /// 検索する値の入力方法(カスタムプロパティ)
        /// </summary>
        public static readonly DependencyProperty SearchValueBoxTypeProperty = 
            DependencyProperty.Register("SearchValueBoxType", 
                typeof(DtSearchValueBoxType), 
                typeof(CDtSearchValueBox), 
                new PropertyMetadata(DtSearchValueBoxType.ComboBox));

        /// <summary>
        /// 検索する値(コンボボックスの場合)(カスタムプロパティ)
        /// </summary>
        public static readonly DependencyProperty SearchValueProperty =
            DependencyProperty.Register("SearchValue", 
                typeof(Object),
                typeof(CDtSearchValueBox),
                new PropertyMetadata(null, propertyChangedHandler));

        /// <summary>
        /// Ignores a null new value. For DateTime input, a value that is not a non-empty string is
        /// replaced with today's short date string, provided CanEditDateTimeStr accepts it. That
        /// assignment re-enters this handler with a non-empty string, which is then copied into
        /// DateTimeText.
        /// </summary>
        private static void propertyChangedHandler(object i_sender, DependencyPropertyChangedEventArgs i_args)
        {
            CDtSearchValueBox tmpBox = i_sender as CDtSearchValueBox;
            if (tmpBox == null || 
                i_args.NewValue == null)
            {
                return;
            }

            if (tmpBox.SearchValueBoxType == DtSearchValueBoxType.DateTime)
            {
                // 日時の場合
                if (string.IsNullOrEmpty(tmpBox.SearchValue as string))
                {
                    // Valueが空文字時かつ今日の日付が有効な時は今日の日付を設定
                    string tmpDateTime = DateTime.Now.ToShortDateString();
                    // The short date string follows the current culture's format, so it is checked
                    // before use. If it is rejected, SearchValue keeps its empty value.
                    if (CDtBrowserCheckUtility.CanEditDateTimeStr(tmpDateTime))
                    {
                        tmpBox.SearchValue = tmpDateTime;
                    }
                }
                else
                {
                    // UI側で入力中も含めて値を保持しているのでそこを変更しないと
                    // xamlのDateTimeUpDownではActiveEditingModeが機能しない
                    // (簡易検索で日時を選択した時に上書きが行われないことがある)
                    tmpBox.DateTimeText = tmpBox.SearchValue as string;
                }
            }
        }

        /// <summary>
        /// 検索する値の一覧(カスタムプロパティ)
        /// </summary>
        public static readonly DependencyProperty SearchValuesProperty =
            DependencyProperty.Register("SearchValues",
                typeof(Object),
                typeof(CDtSearchValueBox),
                new PropertyMetadata(null));

        /// <summary>
        /// 検索する値(カスタムプロパティ)
        /// </summary>
        public object SearchValues
        {
            get
            {
                // Reads back as null whenever the stored value is not an IList<string>, even
                // though the setter accepts any object.
                return this.GetValue(SearchValuesProperty) as IList<string>;
            }
            set
            {
                this.SetValue(SearchValuesProperty, value);
            }
        }

        /// <summary>
        /// 検索する値の選択状態(カスタムプロパティ)
        /// </summary>
        public static readonly DependencyProperty SelectedSearchValueIndexProperty =
            DependencyProperty.Register("SelectedSearchValueIndex",
                typeof(int),
                typeof(CDtSearchValueBox),
                new PropertyMetadata(-1));

        /// <summary>
        /// 検索する日時(カスタムプロパティ)
        /// </summary>
        public static readonly DependencyProperty DateTimeTextProperty =
            DependencyProperty.Register("DateTimeText",
                typeof(string),
                typeof(CDtSearchValueBox),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// ComboBoxの変更可否フラグ
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyComboBoxProperty =
            DependencyProperty.Register("IsReadOnlyComboBox",
                typeof(bool),
                typeof(CDtSearchValueBox),
                new PropertyMetadata(false));

        #endregion

        #region プロパティ

        public DtSearchValueBoxType SearchValueBoxType
        {
            get { return (DtSearchValueBoxType)GetValue(SearchValueBoxTypeProperty); }
            set { SetValue(SearchValueBoxTypeProperty, value); }
        }

        public object SearchValue
        {
            get
            {
                return (object)this.GetValue(SearchValueProperty);
            }
            set
            {
                this.SetValue(SearchValueProperty, value);
            }
        }

        public int SelectedSearchValueIndex
        {
            get { return (int)GetValue(SelectedSearchValueIndexProperty); }
            set { SetValue(SelectedSearchValueIndexProperty, value); }
        }

        public string DateTimeText
        {
            get { return (string)GetValue(DateTimeTextProperty); }
            set { SetValue(DateTimeTextProperty, value); }
        }

        public bool IsReadOnlyComboBox
        {
            get { return (bool)GetValue(IsReadOnlyComboBoxProperty); }
            set { SetValue(IsReadOnlyComboBoxProperty, value); }
        }

        /// <summary>
        /// The four accessors return the captured inner controls, which are null before their
        /// Loaded handlers have run.
        /// </summary>
        public ComboBox SearchComboBox
        {
            get
            {
                return m_comboBox;
            }
        }

        public TextBox SearchTextBox
        {
            get
            {
                return m_textBox;
            }
        }

        public CDtCustomDateTimePicker Calender
        {
            get
            {
                return m_dateTimePicker;
            }
        }

        public CDtMemoColorComboBox MemoColorComboBox
        {
            get
            {
                return m_memoColorComboBox;
            }
        }

        /// <summary>
        /// Reading checks whether the active inner editor has focus; setting true moves focus into
        /// it; setting false does nothing.
        /// </summary>
        public bool IsSearchFocus
        {
            get
            {
                return isFocusValue();
            }
            set
            {
                setFocusValue(value);
            }
        }

        #endregion

        #region コンストラクタ

        public CDtSearchValueBox()
        {
            InitializeComponent();
        }

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// Suppresses finalization and nothing else.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// Only true has an effect, and only for the ComboBox, TextBox, CheckBox and DateTime
        /// types; other types are left unfocused.
        /// </summary>
        private void setFocusValue(bool i_isFocus)
        {
            if (i_isFocus)
            {
                if (this.SearchValueBoxType == DtSearchValueBoxType.ComboBox)
                {
                    // Focus goes to the editable text box inside the combo box, made focusable
                    // first, so the user can type straight away.
                    TextBox tmpTextBox = CDtViewGetUtility.FindTextBox(this.SearchComboBox);
                    if (tmpTextBox != null)
                    {
                        tmpTextBox.Focusable = true;
                        tmpTextBox.Focus();
                    }
                }
                else if (this.SearchValueBoxType == DtSearchValueBoxType.TextBox)
                {
                    this.m_textBox.Focus();
                }
                else if (this.SearchValueBoxType == DtSearchValueBoxType.CheckBox)
                {
                    this.m_checkBox.Focus();
                }
                else if (this.SearchValueBoxType == DtSearchValueBoxType.DateTime)
                {
                    this.m_dateTimePicker.DateTimeTextBox.Focus();
                }
            }
        }

        /// <summary>
        /// Each type asks the element that actually receives keyboard input. The date picker is
        /// checked with IsKeyboardFocusWithin because focus sits in its inner text box. Check box
        /// and memo color types fall back to this control's own IsFocused.
        /// </summary>
        private bool isFocusValue()
        {
            bool tmpIsCorrect = false;

            if (this.SearchValueBoxType == DtSearchValueBoxType.ComboBox)
            {
                TextBox tmpTextBox = CDtViewGetUtility.FindTextBox(this.SearchComboBox);
                if (tmpTextBox != null)
                {
                    tmpIsCorrect = tmpTextBox.IsFocused;
                }
            }
            else if (this.SearchValueBoxType == DtSearchValueBoxType.TextBox)
            {
                if (this.m_textBox != null)
                {
                    tmpIsCorrect = this.m_textBox.IsFocused;
                }
            }
            else if (this.SearchValueBoxType == DtSearchValueBoxType.DateTime)
            {
                tmpIsCorrect = this.m_dateTimePicker.IsKeyboardFocusWithin;
            }
            else
            {
                tmpIsCorrect = this.IsFocused;
            }

            return tmpIsCorrect;
        }

        /// <summary>
        /// When a combo box was already captured, its ItemsSource, IsReadOnly and this control's
        /// alignment are copied onto the newly loaded one before the reference is replaced. A
        /// reloaded combo box therefore keeps its items.
        /// </summary>
        private void comboBoxLoadedHandler(object sender, RoutedEventArgs e)
        {
            ComboBox tmpSender = sender as ComboBox;
            if (this.m_comboBox != null && tmpSender != null)
            {
                tmpSender.ItemsSource = this.m_comboBox.ItemsSource;
                tmpSender.IsReadOnly = this.m_comboBox.IsReadOnly;
                tmpSender.HorizontalAlignment = this.HorizontalAlignment;
            }
            this.m_comboBox = tmpSender;

            TextBox tmpTextBox = CDtViewGetUtility.FindTextBox(this.m_comboBox);
            if (tmpTextBox != null)
            {
                // Limits typed keywords in the combo box's edit area to the shared search keyword
                // maximum length.
                tmpTextBox.MaxLength = CDtBrowserDataFileConstants.SEARCH_KEYWORD_MAX_LENGTH;
            }
            this.m_comboBox.TabIndex = this.TabIndex;
            this.m_comboBox.Width = this.Width;
            // Turning off text search stops typing from auto-selecting a matching item, so free
            // text stays as typed.
            m_comboBox.IsTextSearchEnabled = false;
        }

        private void textBoxLoadedHandler(object sender, RoutedEventArgs e)
        {
            TextBox tmpTextBox = sender as TextBox;
            if (tmpTextBox != null)
            {
                if (this.m_textBox != null)
                {
                    // Alignment is copied only when replacing a previously captured text box; a
                    // first load keeps its own alignment.
                    tmpTextBox.HorizontalAlignment = this.HorizontalAlignment;
                }
                this.m_textBox = tmpTextBox;

                // The text box accepts Enter as a newline and is held at exactly three visible
                // lines.
                this.m_textBox.AcceptsReturn = true;
                this.m_textBox.MinLines = 3;
                this.m_textBox.MaxLines = 3;
                this.m_textBox.TabIndex = this.TabIndex;
                this.m_textBox.Width = this.Width;
            }
        }

        private void checkBoxLoadedHandler(object sender, RoutedEventArgs e)
        {
            this.m_checkBox = sender as CheckBox;
            this.m_checkBox.TabIndex = this.TabIndex;
            this.m_checkBox.Width = this.Width;
            this.m_checkBox.Margin = new Thickness(0, 0, 0, 4);

            // Any SearchValue that is not a bool, including null, leaves the box checked by
            // default.
            bool? tmpBool = this.SearchValue as bool?;
            if (tmpBool != null && tmpBool != null)
            {
                this.m_checkBox.IsChecked = tmpBool.Value;
            }
            else
            {
                this.m_checkBox.IsChecked = true;
            }

            // The shared check box style is applied only when the application defines it;
            // otherwise the default style stays.
            if (Application.Current != null &&
                Application.Current.TryFindResource("CheckBoxStyle_common") != null)
            {
                this.m_checkBox.Style = 
                    (Style)Application.Current.FindResource("CheckBoxStyle_common");
            }
        }

        private void browserDateTimePickerLoadedHandler(object sender, RoutedEventArgs e)
        {
            this.m_dateTimePicker = sender as CDtCustomDateTimePicker;
            // Subscribes to the inner text box so typed text keeps DateTimeText current.
            this.m_dateTimePicker.DateTimeTextBox.TextChanged += datePickerTextChangedEventHandler;
            this.m_dateTimePicker.Height = 26d;
            this.m_dateTimePicker.Margin = new Thickness(0d, 0d, 0d, 4d);
            this.m_dateTimePicker.BorderThickness = new Thickness(0d, 0d, 0d, 0d);

            this.m_dateTimePicker.DateTimeTextBox.Padding = new Thickness(0d, 0d, 0d, 0d);
            this.m_dateTimePicker.DateTimeTextBox.Style = Application.Current
                .TryFindResource("TextBoxStyle_common") as Style;

            this.m_dateTimePicker.TabIndex = this.TabIndex;
            this.m_dateTimePicker.Width = this.Width;

            this.m_dateTimePicker.Format =
                Microsoft.Windows.Controls.DateTimeFormat.ShortDate;

            // A picker with no DateTimeValue after loading is disabled, and the error is logged
            // and shown in a message box on the owning window.
            if (this.m_dateTimePicker.DateTimeValue == null)
            {
                this.m_dateTimePicker.IsEnabled = false;
                CDtDefines.Logger.LogError("m_dateTimePicker Format error");
                CDtMessageData tmpMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_FLV_0318",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                CDtBrowserMessageBoxHelper.ShowMessageBox(Window.GetWindow(this), tmpMessageData);
            }
            else
            {
                this.m_dateTimePicker.IsEnabled = true;
            }
        }

        /// <summary>
        /// SearchValue is compared with the enum member names. Null or any other string selects
        /// NoColor.
        /// </summary>
        private void memoColorComboBoxLoadedHandler(object sender, RoutedEventArgs e)
        {
            // Matching uses exact, case-sensitive string equality against each enum name.
            string tmpSearchValue = this.SearchValue as string;
            DtMemoIconType tmpMemoIconType = DtMemoIconType.NoColor;
            CDtMemoColorComboBox tmpComboBox = sender as CDtMemoColorComboBox;
            if (tmpComboBox != null)
            {
                if (tmpSearchValue == DtMemoIconType.NoColor.ToString())
                {
                    tmpMemoIconType = DtMemoIconType.NoColor;
                }
                else if (tmpSearchValue == DtMemoIconType.Blue.ToString())
                {
                    tmpMemoIconType = DtMemoIconType.Blue;
                }
                else if (tmpSearchValue == DtMemoIconType.Green.ToString())
                {
                    tmpMemoIconType = DtMemoIconType.Green;
                }
                else if (tmpSearchValue == DtMemoIconType.Orange.ToString())
                {
                    tmpMemoIconType = DtMemoIconType.Orange;
                }
                else if (tmpSearchValue == DtMemoIconType.Magenta.ToString())
                {
                    tmpMemoIconType = DtMemoIconType.Magenta;
                }
                else if (tmpSearchValue == DtMemoIconType.Cyan.ToString())
                {
                    tmpMemoIconType = DtMemoIconType.Cyan;
                }
                else if (tmpSearchValue == DtMemoIconType.Yellow.ToString())
                {
                    tmpMemoIconType = DtMemoIconType.Yellow;
                }
                else if (tmpSearchValue == DtMemoIconType.Gray.ToString())
                {
                    tmpMemoIconType = DtMemoIconType.Gray;
                }
                else if (tmpSearchValue == DtMemoIconType.Red.ToString())
                {
                    tmpMemoIconType = DtMemoIconType.Red;
                }

                // The combo box is captured only when the sender has the right type, and is then
                // given the resolved color along with this control's tab index and width.
                this.m_memoColorComboBox = tmpComboBox;
                this.m_memoColorComboBox.SetSelectedItem(tmpMemoIconType);
                this.m_memoColorComboBox.TabIndex = this.TabIndex;
                this.m_memoColorComboBox.Width = this.Width;
            }
        }

        /// <summary>
        /// Copies the picker's text into DateTimeText on every change, including partial input
        /// during typing.
        /// </summary>
        private void datePickerTextChangedEventHandler(object sender, TextChangedEventArgs e)
        {
            TextBox tmpTextBox = sender as TextBox;
            if (tmpTextBox != null)
            {
                this.DateTimeText = tmpTextBox.Text;
            }
        }

        #endregion
    }
}
