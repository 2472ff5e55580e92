/*
 * Shows a dialog in which the user ticks the export items to keep, then hands back the ticked
 * ones. The constructor wraps each incoming item in a private checkable wrapper, all starting
 * checked, and binds the wrappers to the list box. Every wrapper's change notification runs one
 * handler, which keeps the three-state select-all box and the OK button in step with the items.
 * Space on a row, clicking the select-all box and the access key all act on that same wrapper
 * state. After OK sets DialogResult to true, the caller reads SelectedItems, which rebuilds the
 * checked subset in list order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.SettingImportExport;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.SettingImportExport
{
    /// <summary>
    /// エクスポート対象選択画面
    /// </summary>
    public partial class CDtExportSelectDialog
    {
        /// <summary>
        /// ウィンドウスタイルのインデックス
        /// </summary>
        private const int GWL_STYLE = -16;

        /// <summary>
        ///   ロガー
        /// </summary>
        private static CIwLogger s_logger = CDtDefines.LOGGER;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ownerWindow">表示元ウィンドウ</param>
        /// <param name="i_title">ダイアログのタイトル</param>
        /// <param name="i_description">操作の説明</param>
        /// <param name="i_selectItems">エクスポート対象一覧</param>
        public CDtExportSelectDialog(Window i_ownerWindow, string i_title, string i_description, IList<CDtExportSelectItem> i_selectItems)
        {
            // Logs the owner's title and only the count of items, writing the text null for a
            // missing owner or list.
            s_logger.LogFunctionStart($"{this.GetType().Name}.{CIwLogger.GetMethodName()}", "i_ownerWindow=[{0}], i_title=[{1}], i_description=[{2}], i_selectItems=[{3}]",
                    (null != i_ownerWindow ? i_ownerWindow.Title : "null"), i_title, i_description, (null != i_selectItems ? i_selectItems.Count.ToString(CultureInfo.InvariantCulture) : "null"));

            // 用語の読み込み
            CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_share.xaml");

            // コンポーネント初期化
            InitializeComponent();

            // 更新プロパティ
            this.Owner = i_ownerWindow;
            this.Title = i_title;
            this.m_descriptionLabel.Content = i_description;
            // A wrapper collection is built even for null or empty input, so the list box always
            // gets a source and the IList<CDtCheckedExportSelectItem> casts in SelectedItems and
            // the handlers succeed; Collection<T> implements IList<T>.
            Collection<CDtCheckedExportSelectItem> selectItemList = new Collection<CDtCheckedExportSelectItem>();
            if ((null != i_selectItems) && (i_selectItems.Count > 0))
            {
                foreach (CDtExportSelectItem selectItem in i_selectItems)
                {
                    CDtCheckedExportSelectItem selectedItem = new CDtCheckedExportSelectItem(selectItem);
                    // Subscribing after construction means the initial checked state raises
                    // nothing here; from now on every toggle runs selecteItemPropertyChanged.
                    selectedItem.PropertyChanged += this.selecteItemPropertyChanged;
                    selectItemList.Add(selectedItem);
                }
            }
            this.m_itemListBox.ItemsSource = selectItemList;
            // With nothing to export OK stays disabled; otherwise it starts enabled because every
            // wrapper starts checked.
            if (0 == selectItemList.Count)
            {
                // 対象一覧が空っぽの場合
                m_okButton.IsEnabled = false;
            }

            s_logger.LogFunctionEnd($"{this.GetType().Name}.{CIwLogger.GetMethodName()}", null, null);
        }
        #region Select項目プロパティ

        /// <summary>
        /// Pairs a CDtExportSelectItem with the checkbox state the list box binds to; the wrapped
        /// item is what SelectedItems hands back.
        /// </summary>
        private class CDtCheckedExportSelectItem : INotifyPropertyChanged
        {
            #region Construction & Destruction

            public CDtCheckedExportSelectItem(CDtExportSelectItem i_item)
            {
                // The item is stored as given, without a copy; DisplayName and Source read through
                // to it.
                m_item = i_item;

                // デフォルトでは全てチェック状態にしておく
                IsChecked = true;
            }
            #endregion

            #region Public Propertys
            public CDtExportSelectItem Source
            {
                get
                {
                    return m_item;
                }
            }

            /// <summary>
            /// Raises PropertyChanged only when the value really changes, so assigning the current
            /// value notifies nobody.
            /// </summary>
            public bool IsChecked
            {
                get
                {
                    return m_isChecked;
                }
                set
                {
                    if (m_isChecked != value)
                    {
                        m_isChecked = value;
                        NotifyPropertyChanged(nameof(IsChecked));
                    }
                }
            }

            /// <summary>
            /// Not backed by a field: it returns the wrapped item's Name at the moment of reading.
            /// CDtExportSelectItem raises no notifications, so a changed name reaches the view only
            /// through UpdatePropertyNotify.
            /// </summary>
            public string DisplayName
            {
                get
                {
                    return m_item.Name;
                }
            }
            #endregion

            #region Member Variables

            /// <summary>
            ///   プロパティ更新のイベント
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;
            #endregion

            #region Private Methods

            /// <summary>プロパティ更新を通知するメソッド</summary>
            protected void NotifyPropertyChanged(string propertyName)
            {
                // The null-conditional call keeps a wrapper with no subscribers from throwing.
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            #endregion

            #region Public Methods
            /// <summary>
            /// Lets outside code raise a notification for any property name; the dialog's handler
            /// reacts to it like a toggle because it never looks at the name.
            /// </summary>
            public void UpdatePropertyNotify(string i_propertyName)
            {
                NotifyPropertyChanged(i_propertyName);
            }
            #endregion

            #region Member Variables
            private CDtExportSelectItem m_item;

            /// <summary>
            /// Starts true to match the constructor, which is why the constructor's assignment does
            /// not fire a change.
            /// </summary>
            private bool m_isChecked = true;
            #endregion
        }
        #endregion

        /// <summary>
        /// 選択項目
        /// </summary>
        public IList<CDtExportSelectItem> SelectedItems
        {
            get
            {
                // Builds a fresh collection on every read, holding the Source of each checked
                // wrapper in list order. It is empty when nothing is checked or the list box
                // source is not the wrapper list. Example: items A, B, C with B unchecked yield A,
                // C.
                Collection<CDtExportSelectItem> selectItems = new Collection<CDtExportSelectItem>();
                IList<CDtCheckedExportSelectItem> checkedSelectedItems = this.m_itemListBox.ItemsSource as IList<CDtCheckedExportSelectItem>;
                if (null != checkedSelectedItems)
                {
                    foreach (CDtCheckedExportSelectItem checkedSelectedItem in checkedSelectedItems)
                    {
                        if (null != checkedSelectedItem)
                        {
                            if (checkedSelectedItem.IsChecked)
                            {
                                selectItems.Add(checkedSelectedItem.Source);
                            }
                        }
                    }
                }
                return selectItems;
            }
        }

        /// <summary>
        /// ウィンドウの最小化ボタンの無効
        /// </summary>
        /// <param name="i_dialogWindow">対象ダイアログ</param>
        public static void DisableMinimizeButton(Window i_dialogWindow)
        {
            // Clears the 0x00020000 and 0x00010000 style bits together, the values
            // CDtWindowMenuBehavior names WS_MINIMIZEBOX and WS_MAXIMIZEBOX, so both the minimize
            // and maximize buttons are removed; a null window is ignored.
            if (null != i_dialogWindow)
            {
                // The handle is non-zero only once the native window exists, which is why the
                // dialog calls this from its SourceInitialized handler.
                IntPtr handle = new WindowInteropHelper(i_dialogWindow).Handle;
                long style = (long)NativeMethods.GetWindowLong(handle, GWL_STYLE);

                // SetWindowLongで該当するウィンドウスタイルを更新を行う
                long result = (style & (~0x00020000L)) & (~0x00010000L);
                // SetWindowLong is called even when neither bit was set, and a zero return is only
                // logged, never thrown.
                if (NativeMethods.SetWindowLong(handle, GWL_STYLE, (int)result) == 0)
                {
                    s_logger.LogComment(1u, "The return value of SetWindowLong is 0.");
                }

            }
        }

        /// <summary>
        /// ダイアログの初期化イベントハンドラ
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void dialogSourceInitializedHandler(object sender, EventArgs e)
        {
            DisableMinimizeButton(this);
        }

        /// <summary>
        /// ウィンドウ読み込み完了時に行う
        /// </summary>
        /// <param name="i_sender">送信元オブジェクト</param>
        /// <param name="i_e">イベント引数</param>
        private void dialogLoadedHandler(object i_sender, RoutedEventArgs i_e)
        {
            s_logger.LogLocalFunctionStart($"{this.GetType().Name}.{CIwLogger.GetMethodName()}", null, null);

            // 最初からフォーカスを合わせておく
            if (null != this.m_itemListBox)
            {
                // Selects the first row and focuses its container so Space toggles it at once. If
                // that container is not generated yet, the row is selected but focus is not moved.
                // An empty list focuses the list box itself.
                if ((null != this.m_itemListBox.Items) && (this.m_itemListBox.Items.Count > 0))
                {
                    this.m_itemListBox.SelectedIndex = 0;
                    ListBoxItem listBoxItem = this.m_itemListBox.ItemContainerGenerator.ContainerFromItem(this.m_itemListBox.SelectedItem) as ListBoxItem;
                    if (null != listBoxItem)
                    {
                        listBoxItem.Focus();
                    }
                }
                else
                {
                    this.m_itemListBox.Focus();
                }
            }

            s_logger.LogLocalFunctionEnd($"{this.GetType().Name}.{CIwLogger.GetMethodName()}", null, null);
        }

        /// <summary>
        /// OKボタンのハンドラ
        /// </summary>
        /// <param name="i_sender">送信元オブジェクト</param>
        /// <param name="i_e">イベント引数</param>
        private void okButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            s_logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName(), string.Empty);

            s_logger.LogLocalFunctionStart($"{this.GetType().Name}.{CIwLogger.GetMethodName()}", null, null);

            // Setting DialogResult to true is what tells the caller to read SelectedItems; the
            // handlers disable OK when the list is empty or every item is unchecked.
            this.DialogResult = true;
            this.Close();

            s_logger.LogLocalFunctionEnd($"{this.GetType().Name}.{CIwLogger.GetMethodName()}", null, null);
        }

        /// <summary>
        /// 選択項目のプロパティ変化ハンドラ
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void selecteItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs for every PropertyChanged from any wrapper, whatever the property name, and
            // recomputes the select-all box from the whole list.
            CDtCheckedExportSelectItem selectedItem = sender as CDtCheckedExportSelectItem;
            if (null == selectedItem)
            {
                return;
            }

            IList<CDtCheckedExportSelectItem> checkedSelectedItems = this.m_itemListBox.ItemsSource as IList<CDtCheckedExportSelectItem>;
            if (null == checkedSelectedItems)
            {
                return;
            }

            if (selectedItem.IsChecked)
            {
                // All checked gives true, and a mix gives null, the indeterminate state of the
                // three-state box.
                if (checkedSelectedItems.All(x => x.IsChecked))
                {
                    // The handler is unhooked around the assignment so this programmatic change
                    // does not run allCheckBoxCheckedHandler and push the value back onto every
                    // item.
                    this.m_allCheckBox.Checked -= this.allCheckBoxCheckedHandler;
                    this.m_allCheckBox.IsChecked = true;
                    this.m_allCheckBox.Checked += this.allCheckBoxCheckedHandler;
                }
                else
                {
                    this.m_allCheckBox.Checked -= this.allCheckBoxCheckedHandler;
                    this.m_allCheckBox.IsChecked = null;
                    this.m_allCheckBox.Checked += this.allCheckBoxCheckedHandler;
                }

                // チェックしたので確定可能
                this.m_okButton.IsEnabled = true;
            }
            else
            {
                // Example with A, B, C all checked: unchecking A leaves a mix, so the box becomes
                // null and OK stays enabled. Unchecking B and then C finds none checked, so the
                // box becomes false and OK is disabled.
                if (checkedSelectedItems.All(x => !x.IsChecked))
                {
                    this.m_allCheckBox.Unchecked -= this.allCheckBoxCheckedHandler;
                    this.m_allCheckBox.IsChecked = false;
                    this.m_allCheckBox.Unchecked += this.allCheckBoxCheckedHandler;

                    // 全て未チェック状態なので、確定不可にしておく
                    this.m_okButton.IsEnabled = false;
                }
                else
                {
                    this.m_allCheckBox.Unchecked -= this.allCheckBoxCheckedHandler;
                    this.m_allCheckBox.IsChecked = null;
                    this.m_allCheckBox.Unchecked += this.allCheckBoxCheckedHandler;
                }
            }
        }

        /// <summary>
        /// 項目キー操作のイベントハンドラ
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void itemKeyUpHandler(object sender, KeyEventArgs e)
        {
            s_logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName(), string.Empty);

            // Space on the selected row toggles its wrapper, and the resulting PropertyChanged
            // updates the select-all box and OK through selecteItemPropertyChanged.
            if ((null != this.m_itemListBox.SelectedItem) && (Key.Space == e.Key))
            {
                CDtCheckedExportSelectItem selectedItem = this.m_itemListBox.SelectedItem as CDtCheckedExportSelectItem;
                if (null != selectedItem)
                {
                    selectedItem.IsChecked = !selectedItem.IsChecked;
                }
            }
        }

        /// <summary>
        /// 全選択チェック
        /// </summary>
        /// <param name="i_sender">送信元オブジェクト</param>
        /// <param name="i_e">イベント引数</param>
        private void allCheckBoxCheckedHandler(object i_sender, RoutedEventArgs i_e)
        {
            s_logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName(), string.Empty);

            IList<CDtCheckedExportSelectItem> checkedSelectedItems = this.m_itemListBox.ItemsSource as IList<CDtCheckedExportSelectItem>;
            if (null != checkedSelectedItems)
            {
                // Only an explicit true checks everything; false and the indeterminate null both
                // uncheck every item.
                bool isChecked = (null != this.m_allCheckBox.IsChecked) && (true == this.m_allCheckBox.IsChecked) ? true : false;
                foreach (CDtCheckedExportSelectItem checkedSelectedItem in checkedSelectedItems)
                {
                    if (null != checkedSelectedItem)
                    {
                        // Each assignment raises PropertyChanged, so selecteItemPropertyChanged
                        // runs once per changed item. The earlier calls see a mix, and the last
                        // one settles the box and OK.
                        checkedSelectedItem.IsChecked = isChecked;
                    }
                }
            }
        }

        /// <summary>
        /// アクセスキーのハンドラ
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void itemListBoxAccessKeyPressedEventHandler(object sender, AccessKeyPressedEventArgs e)
        {
            // Acts only when the access key targets a ListBox.
            ListBox listBox = e.Target as ListBox;
            if (null == listBox)
            {
                return;
            }

            // 選択アイテムがない場合のフォーカス
            listBox.UpdateLayout();
            // UpdateLayout above forces item containers to be generated first. If generation still
            // has not finished, or the list is empty, focus is left alone.
            if (listBox.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                return;
            }
            if (0 >= listBox.Items.Count)
            {
                return;
            }
            // With nothing selected, the first row is selected so there is a container to focus.
            if (null == listBox.SelectedItem)
            {
                listBox.SelectedIndex = 0;
            }

            ListBoxItem listBoxItem = listBox.ItemContainerGenerator.ContainerFromItem(listBox.SelectedItem) as ListBoxItem;
            if (null != listBoxItem)
            {
                listBoxItem.Focus();
            }
        }
    }
}
