/*
 * Backs one condition row of the search pane: a chosen property, a list of comparison operators
 * and a value input box. Running PropertySelectionChangedCommand rebuilds Operators and
 * SearchValues from the selected property's Format and TextType. It then selects ReservedOperator
 * if offered, or else the first operator, and branches on Format to set the box type and a
 * starting SearchValue. ReservedValue and ReservedOperator are consumed by that run, so they must
 * be set beforehand to restore earlier input. SetForceSelectedItemProperty bypasses the setter's
 * guards and reruns the command when a new object with the same DisplayName replaces the old one.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Input;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// 検索プロパティ ビューモデル クラス
    /// </summary>
    public class CDtSearchPropertyViewModel : CDtViewModelBase
    {
        /// <summary>
        /// 検索入力値リストを保持するフィールド
        /// </summary>
        private ObservableCollection<string> m_searchValues;

        /// <summary>
        /// 値入力補助リスト文字列
        /// </summary>
        private string m_dateTimeText = string.Empty;

        /// <summary>
        /// 値入力補助リストの選択インデックス
        /// </summary>
        private int m_selectedSearchValueIndex = -1;

        /// <summary>
        /// コンボボックス読み取り専用
        /// </summary>
        private bool m_isReadOnlyComboBox;

        /// <summary>
        /// 検索値入力ボタン活性制御
        /// </summary>
        private bool m_isSearchValueBoxEnabled = true;

        /// <summary>
        /// プロパティ選択変更コマンド
        /// </summary>
        private ICommand m_propertySelectionChangedCommand;

        /// <summary>
        /// TextBoxにフォーカスをセットするかどうか
        /// </summary>
        private bool m_isFocused;

        /// <summary>
        /// 指定子プロパティ
        /// </summary>
        private CDtItemProperty m_selectedItemProperty;

        /// <summary>
        /// 指定子プロパティのインデックス
        /// </summary>
        private int m_itemPropertyIndex;

        /// <summary>
        /// 比較演算子リスト
        /// </summary>
        private ObservableCollection<DT_VALUE_TYPE_OPERATOR_BIND> m_operators;

        /// <summary>
        /// 比較演算子プロパティ
        /// </summary>
        private DT_VALUE_TYPE_OPERATOR_BIND m_selectedOperator;

        /// <summary>
        /// 比較演算子リストのインデックス
        /// </summary>
        private int m_selectedOperatorIndex;

        // 検索値入力入力ボクスタイプ
        private DtSearchValueBoxType m_searchValueBoxType;

        /// <summary>
        /// 検索値入力値
        /// </summary>
        private object m_searchValue;

        /// <summary>
        /// ステータス
        /// </summary>
        private CDtCommonStatusViewModel m_status;

        /// <summary>
        /// ステータスを取得する。
        /// </summary>
        public CDtCommonStatusViewModel Status
        {
            get
            {
                return m_status;
            }
        }

        /// <summary>
        /// 検索プロパティ ビューモデル クラスのコンストラクタ
        /// </summary>
        /// <param name="i_status">
        /// ステータース
        /// </param>
        /// <param name="i_index">
        /// インデックス
        /// </param>
        public CDtSearchPropertyViewModel(CDtCommonStatusViewModel i_status, int i_index)
        {
            // The status is stored as given; through it, the text path reads search history and
            // the Boolean path reads the memo search flag, with no null check.
            m_status = i_status;
            m_index = i_index;
        }

        /// <summary>
        /// インデックス
        /// </summary>
        private int m_index;

        /// <summary>
        /// インデックス取得
        /// </summary>
        public int Index
        {
            get
            {
                return m_index;
            }
        }

        /// <summary>
        /// 表示制御
        /// </summary>
        private bool m_isVisible;

        /// <summary>
        /// 表示制御するかどうかを取得設定する
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return m_isVisible;
            }
            set
            {
                // Unlike most setters here, this one notifies even when the value is unchanged.
                m_isVisible = value;
                this.NotifyPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// UI表示用の検索値入力タイプ
        /// </summary>
        public DtSearchValueType ValueType
        {
            get
            {
                // Returns NoneType until a property that has a format is selected.
                if (this.SelectedItemProperty == null || this.SelectedItemProperty.Format == null)
                {
                    return DtSearchValueType.NoneType;
                }
                else
                {
                    // Otherwise the display type is derived from the property's Format and
                    // TextType by CDtDetailSearchConstants, the same pair used to build the
                    // operator list.
                    return CDtDetailSearchConstants.GetValueType(this.SelectedItemProperty.Format, this.SelectedItemProperty.TextType);
                }
            }
        }

        /// <summary>
        /// 指定子プロパティを取得、設定する
        /// </summary>
        [System.CLSCompliant(false)]
        public CDtItemProperty SelectedItemProperty
        {
            get
            {
                return m_selectedItemProperty;
            }

            set
            {
                // Null and the same reference are ignored, so a binding cannot clear the
                // selection; only SetForceSelectedItemProperty can set null. Setting this does not
                // rebuild operators or values; that happens in propertySelectionChangedExecute.
                if (m_selectedItemProperty != value && value != null)
                {
                    m_selectedItemProperty = value;
                    this.NotifyPropertyChanged("SelectedItemProperty");
                }
            }
        }

        /// <summary>
        /// 指定子プロパティのインデックスを取得、設定する
        /// </summary>
        public int SelectedItemPropertyIndex
        {
            get
            {
                return m_itemPropertyIndex;
            }

            set
            {
                // Negative values are ignored, so a combo box reporting -1 when its selection
                // clears leaves the last index in place.
                if (m_itemPropertyIndex != value && 0 <= value)
                {
                    m_itemPropertyIndex = value;
                    this.NotifyPropertyChanged("SelectedItemPropertyIndex");
                }
            }
        }

        /// <summary>
        /// 比較演算子リストを取得
        /// </summary>
        public ObservableCollection<DT_VALUE_TYPE_OPERATOR_BIND> Operators
        {
            get
            {
                // Created on first access and never replaced; later refills use Clear and Add on
                // this instance, so bound views keep tracking it.
                if (m_operators == null)
                {
                    m_operators = new ObservableCollection<DT_VALUE_TYPE_OPERATOR_BIND>();
                }
                return m_operators;
            }
        }

        /// <summary>
        /// 比較演算子リストを設定、取得する
        /// </summary>
        public DT_VALUE_TYPE_OPERATOR_BIND SelectedOperator
        {
            get
            {
                return m_selectedOperator;
            }

            set
            {
                // No equality check, so this always notifies; it does not update
                // SelectedOperatorIndex.
                m_selectedOperator = value;
                this.NotifyPropertyChanged("SelectedOperator");
            }
        }

        /// <summary>
        /// 比較演算子リストのインデックスを取得、設定する
        /// </summary>
        public int SelectedOperatorIndex
        {
            get
            {
                return m_selectedOperatorIndex;
            }

            set
            {
                m_selectedOperatorIndex = value;
                this.NotifyPropertyChanged("SelectedOperatorIndex");
            }
        }

        /// <summary>
        /// 検索値入力ボックスタイプを取得、設定する
        /// </summary>
        public DtSearchValueBoxType SearchValueBoxType
        {
            get
            {
                return m_searchValueBoxType;
            }

            set
            {
                // Each branch of the property change sets one of ComboBox, CheckBox, MemoIcon or
                // DateTime here; notification is raised only on a change.
                if (m_searchValueBoxType != value)
                {
                    m_searchValueBoxType = value;
                    this.NotifyPropertyChanged("SearchValueBoxType");
                }
            }
        }

        /// <summary>
        /// 検索入力値を取得、設定する
        /// </summary>
        public object SearchValue
        {
            get
            {
                return m_searchValue;
            }

            set
            {
                // Both sides are typed object, so this is a reference comparison: a newly boxed
                // bool always counts as a change, and so can an equal string held in another
                // instance.
                if (m_searchValue != value)
                {
                    m_searchValue = value;
                    this.NotifyPropertyChanged("SearchValue");

                    // Keeps the highlighted suggestion consistent with the value. Example: with
                    // SearchValues ["a", "b"] and index 1, setting "bc" resets the index to -1,
                    // while setting "b" keeps it. A non-string value, such as a bool, also resets
                    // it because the as cast yields null.
                    if (SelectedSearchValueIndex >= 0 && SelectedSearchValueIndex < SearchValues.Count
                        && SearchValues[SelectedSearchValueIndex] != m_searchValue as string)
                    {
                        this.SelectedSearchValueIndex = -1;
                    }
                }
            }
        }

        /// <summary>
        /// 値入力欄の活性状態を取得設定する。
        /// </summary>
        public bool IsSearchValueBoxEnabled
        {
            get
            {
                return m_isSearchValueBoxEnabled;
            }

            set
            {
                // Enabled by default and by every selection branch except the memo-presence
                // Boolean property, which disables it.
                if (m_isSearchValueBoxEnabled != value)
                {
                    m_isSearchValueBoxEnabled = value;
                    this.NotifyPropertyChanged("IsSearchValueBoxEnabled");
                }
            }
        }

        /// <summary>
        /// 検索入力値リストを取得
        /// </summary>
        public ObservableCollection<string> SearchValues
        {
            get
            {
                // Same lazy single instance as Operators; it holds choice items or history values
                // for the combo box and is cleared on each property change.
                if (m_searchValues == null)
                {
                    m_searchValues = new ObservableCollection<string>();
                }
                return m_searchValues;
            }
        }

        /// <summary>
        /// 検索入力値に日付時刻設定する。
        /// </summary>
        public string DateTimeText
        {
            get
            {
                return m_dateTimeText;
            }

            set
            {
                // None of this class's selection branches writes DateTimeText; they set
                // SearchValue instead.
                if (m_dateTimeText != value)
                {
                    m_dateTimeText = value;
                    this.NotifyPropertyChanged("DateTimeText");
                }
            }
        }

        /// <summary>
        /// 検索値入力欄補助リストの選択インデックスを取得、設定する。
        /// </summary>
        public int SelectedSearchValueIndex
        {
            get
            {
                return m_selectedSearchValueIndex;
            }

            set
            {
                if (m_selectedSearchValueIndex != value)
                {
                    // -1, the starting value, means no entry of SearchValues is selected.
                    m_selectedSearchValueIndex = value;
                    this.NotifyPropertyChanged("SelectedSearchValueIndex");
                }
            }
        }

        /// <summary>
        /// 編集不可かどうかを取得、設定する
        /// </summary>
        public bool IsReadOnlyComboBox
        {
            get
            {
                return m_isReadOnlyComboBox;
            }

            set
            {
                if (m_isReadOnlyComboBox != value)
                {
                    m_isReadOnlyComboBox = value;
                    this.NotifyPropertyChanged("IsReadOnlyComboBox");
                }
            }
        }

        /// <summary>
        /// テキストボックスの初期フォーカスを取得・設定する
        /// </summary>
        public bool IsFocused
        {
            get
            {
                return m_isFocused;
            }

            set
            {
                // This setter also skips the change check, so assigning true again re-raises the
                // notification.
                m_isFocused = value;
                this.NotifyPropertyChanged("IsFocused");
            }
        }

        /// <summary>
        /// 検索値
        /// </summary>
        public object ReservedValue { get; set; }

        /// <summary>
        /// 比較演算子
        /// </summary>
        [System.CLSCompliant(false)]
        public DtSearchOperator ReservedOperator { get; set; }

        /// <summary>
        /// プロパティ選択変更コマンドを取得
        /// </summary>
        public ICommand PropertySelectionChangedCommand
        {
            get
            {
                if (m_propertySelectionChangedCommand == null)
                {
                    // Created once; the handler ignores the command parameter and reads
                    // SelectedItemProperty instead.
                    m_propertySelectionChangedCommand = new CDtRelayCommand(this.propertySelectionChangedExecute);
                }
                return m_propertySelectionChangedCommand;
            }
        }

        #region 指定子のインデックス選択バインド関連処理

        /// <summary>
        /// プロパティ選択変更コマンド実行処理
        /// </summary>
        /// <param name="param">パラメータ</param>
        private void propertySelectionChangedExecute(object param)
        {
            // With no property selected nothing changes, and ReservedValue and ReservedOperator
            // are left for a later run.
            if (null == this.SelectedItemProperty)
            {
                return;
            }

            // Both lists are cleared before refilling, so SelectedOperator can point at an
            // operator no longer in Operators until it is reassigned below.
            this.Operators.Clear();

            this.SearchValues.Clear();
            Collection<DT_VALUE_TYPE_OPERATOR_BIND> l_operators = CDtDetailSearchConstants.GetOperators(this.SelectedItemProperty.Format, this.SelectedItemProperty.TextType);

            // プロパティが選択されていない場合は含む演算子を追加する
            if (string.IsNullOrEmpty(SelectedItemProperty.Item))
            {
                // Only a property with an empty Item gets Contains, appended after the operators
                // for its format.
                l_operators.Add(new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.StringType, DtSearchOperator.Contains, CDtDetailSearchConstants.CONTAINS_OPERATOR_TEXT));
            }

            // Copying into the existing collection, rather than replacing it, keeps the instance
            // that bound views already hold.
            foreach (DT_VALUE_TYPE_OPERATOR_BIND l_operator in l_operators)
            {
                Operators.Add(l_operator);
            }

            // 選択肢にデータが存在しない場合は、選択肢を反映しない
            if (l_operators.Count > 0)
            {
                // 前回入力値があれば
                bool isFind = false;
                // The first operator whose SearchOperator equals ReservedOperator is selected.
                // With an empty operator list this block is skipped, leaving SelectedOperator and
                // ReservedOperator unchanged.
                foreach (DT_VALUE_TYPE_OPERATOR_BIND l_operator in Operators)
                {
                    if (l_operator.SearchOperator.Equals(this.ReservedOperator))
                    {
                        this.SelectedOperator = l_operator;
                        isFind = true;
                        break;
                    }
                }
                // After one use, the reserved operator falls back to Contains, so later property
                // changes prefer Contains whenever it is offered.
                this.ReservedOperator = DtSearchOperator.Contains;

                if (false == isFind)
                {
                    // Example: ReservedOperator is Contains, but the property has a non-empty Item
                    // and Contains is not among its format's operators, so the first operator, in
                    // the order GetOperators returned them, becomes the selection.
                    this.SelectedOperator = l_operators[0];
                }
            }

            // 指定子の選択肢と指定子リストを結びつける
            if (this.SelectedItemProperty.Format.Equals(typeof(string)) || this.SelectedItemProperty.Format.Equals(typeof(double)) || this.SelectedItemProperty.Format.Equals(typeof(long)))
            {
                // String, double and long share the combo box path. A Format outside these five
                // types leaves SearchValueBoxType, IsSearchValueBoxEnabled and SearchValue as they
                // were.
                this.propertySelectionChangedText();
            }
            else if (this.SelectedItemProperty.Format.Equals(typeof(bool)))
            {
                this.propertySelectionChangedBoolean();
            }
            else if (this.SelectedItemProperty.Format.Equals(typeof(Color)))
            {
                this.propertySelectionChangedColor();
            }
            else if (this.SelectedItemProperty.Format.Equals(typeof(System.DateTime)))
            {
                // DateTime starts from today's date when nothing is reserved, unlike the text
                // path, which starts from an empty string.
                this.propertySelectionChangedDateTime();
            }
            // 前回入力値をクリアする
            this.ReservedValue = null;
        }

        /// <summary>
        /// 指定子プロパティが文字列・数値ならば、入力値リストに候補を表示
        /// </summary>
        private void propertySelectionChangedText()
        {
            this.SearchValueBoxType = DtSearchValueBoxType.ComboBox;
            // Text properties always get an enabled combo box; whether it is read-only is decided
            // just below.
            this.IsSearchValueBoxEnabled = true;
            if (this.SelectedItemProperty.ChoiceItems != null && this.SelectedItemProperty.ChoiceItems.Count > 0)
            {
                // Fixed choices make the combo read-only and fill it with those values; each
                // choice item must be a string, since the cast throws otherwise.
                this.IsReadOnlyComboBox = true;
                foreach (var l_item in this.SelectedItemProperty.ChoiceItems)
                {
                    this.SearchValues.Add((string)l_item);
                }
            }
            else
            {
                this.IsReadOnlyComboBox = false;
                // Without choices the combo is editable and filled from the first history entry
                // whose PropertyID equals the property's Item; no match leaves it empty.
                foreach (var l_property in Status.SearchViewModel.HistoryProperties)
                {
                    if (l_property.PropertyID.Equals(this.SelectedItemProperty.Item))
                    {
                        foreach (string l_value in l_property.SearchValue)
                        {
                            this.SearchValues.Add(l_value);
                        }

                        break;
                    }
                }
            }

            // The value box starts from ReservedValue when that is a non-empty string, and
            // otherwise from the empty string, replacing whatever value the previous property
            // left.
            string l_searchValue = string.Empty;
            if (!string.IsNullOrEmpty(this.ReservedValue as string))
            {
                l_searchValue = this.ReservedValue as string;
            }
            else
            {
                l_searchValue = string.Empty;
            }

            if (!this.SelectedItemProperty.Format.Equals(typeof(System.DateTime)) || CDtBrowserCheckUtility.CanEditDateTimeStr(l_searchValue))
            {
                this.SearchValue = l_searchValue;
            }
        }

        /// <summary>
        /// 指定子プロパティがBooleanならば、入力値用のチェックボックスを表示
        /// </summary>
        private void propertySelectionChangedBoolean()
        {
            // 前回入力値があれば
            bool l_isChecked = true;
            // The checkbox defaults to checked. Convert.ToBoolean accepts "True" or "False" in any
            // case, so a reserved "false" unchecks it, while unparsable text keeps the default.
            if (!string.IsNullOrEmpty(this.ReservedValue as string))
            {
                try
                {
                    l_isChecked = System.Convert.ToBoolean(this.ReservedValue as string, CultureInfo.InvariantCulture);
                }
                catch (System.FormatException)
                {
                }
            }

            // The checkbox is used for every Boolean property; whether it is enabled is decided
            // next.
            this.SearchValueBoxType = DtSearchValueBoxType.CheckBox;

            // メモの有無が選択された時の処理
            if ("Selnevel.elroVo.HasMemo".Equals(this.SelectedItemProperty.Item, System.StringComparison.OrdinalIgnoreCase))
            {
                // For the memo-presence property, matched case-insensitively by its Item, the
                // value box is disabled while its checked value is still set below.
                this.IsSearchValueBoxEnabled = false;

                // リソースから取得した「順接」演算子を取り除く
                if (Status.SearchViewModel.IsHasMemoSearchLocal && Operators.Count > 1)
                {
                    // Removal is by position, so it relies on the operator order GetOperators
                    // returns. It happens only when the local memo search flag is on and there are
                    // at least two operators.
                    Operators.RemoveAt(1);
                }
            }
            else
            {
                this.IsSearchValueBoxEnabled = true;
            }

            // Here SearchValue holds a boxed bool, not a string.
            this.SearchValue = l_isChecked;
        }

        /// <summary>
        /// 指定子プロパティがColorならば、入力値用のメモアイコンの選択肢番号を表示
        /// </summary>
        private void propertySelectionChangedColor()
        {
            // 色
            this.SearchValueBoxType = DtSearchValueBoxType.MemoIcon;
            // The memo icon box keeps its value as the icon name string, for example "Gray".
            this.IsSearchValueBoxEnabled = true;

            // 前回入力値があれば
            string l_color = this.ReservedValue as string;
            if (!string.IsNullOrEmpty(l_color))
            {
                // The reserved value must exactly match, case-sensitively, one of the eight icon
                // names. Anything else, or no value, falls back to Gray.
                if (l_color == DtMemoIconType.Gray.ToString()
                    || l_color == DtMemoIconType.Orange.ToString()
                    || l_color == DtMemoIconType.Blue.ToString()
                    || l_color == DtMemoIconType.Red.ToString()
                    || l_color == DtMemoIconType.Yellow.ToString()
                    || l_color == DtMemoIconType.Green.ToString()
                    || l_color == DtMemoIconType.Cyan.ToString()
                    || l_color == DtMemoIconType.Magenta.ToString())
                {
                    this.SearchValue = this.ReservedValue as string;
                }
                else
                {
                    this.SearchValue = DtMemoIconType.Gray.ToString();
                }
            }
            else
            {
                this.SearchValue = DtMemoIconType.Gray.ToString();
            }
        }

        /// <summary>
        /// 指定子プロパティがDateTimeならば、入力値用に現在日時を表示し、入力値補助リストに候補を表示
        /// </summary>
        private void propertySelectionChangedDateTime()
        {
            this.SearchValueBoxType = DtSearchValueBoxType.DateTime;
            this.IsSearchValueBoxEnabled = true;
            string l_datetime = string.Empty;
            if (!string.IsNullOrEmpty(this.ReservedValue as string))
            {
                l_datetime = this.ReservedValue as string;
            }
            else
            {
                // With nothing reserved, today's date is formatted by ToShortDateString in the
                // current culture.
                l_datetime = System.DateTime.Now.ToShortDateString();
            }

            // If CanEditDateTimeStr rejects the text, SearchValue keeps whatever the previous
            // property left in it.
            if (CDtBrowserCheckUtility.CanEditDateTimeStr(l_datetime))
            {
                this.SearchValue = l_datetime;
            }
        }

        #endregion

        /// <summary>
        /// 指定子プロパティをフォースセットする
        /// </summary>
        /// <param name="i_itemProperty">指定子プロパティ</param>
        internal void SetForceSelectedItemProperty(CDtItemProperty i_itemProperty)
        {
            bool l_isForceCallPropertySelectionChangedExecute = false;
            // Nothing happens when the same reference is passed. Unlike the SelectedItemProperty
            // setter, this accepts null and always notifies on a different reference.
            if (this.m_selectedItemProperty != i_itemProperty)
            {
                // Example: the current property and a new instance both have DisplayName "Title",
                // so the command reruns and operators and values are rebuilt for the new object. A
                // different DisplayName only assigns and notifies, leaving the rebuild to whoever
                // runs the command.
                if ((null != this.m_selectedItemProperty) && (null != i_itemProperty) && this.m_selectedItemProperty.DisplayName == i_itemProperty.DisplayName)
                {
                    l_isForceCallPropertySelectionChangedExecute = true;
                }

                this.m_selectedItemProperty = i_itemProperty;
                this.NotifyPropertyChanged("SelectedItemProperty");
            }

            // 指定子プロパティがセットされなかった場合でも、
            // 表示項目変更で指定子プロパティをキャッシュから取得するケースであり、
            // 表示項目変更により検索値入力欄を更新する必要があるため、呼び出す
            if (l_isForceCallPropertySelectionChangedExecute)
            {
                // The handler ignores this parameter and reads the field just assigned above.
                this.PropertySelectionChangedCommand.Execute(i_itemProperty);
            }
        }
    }
}
