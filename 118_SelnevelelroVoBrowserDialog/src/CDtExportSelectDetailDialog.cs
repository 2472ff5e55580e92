/*
 * Shows a modal WPF dialog that lists export attribute entries, each wrapped in a checkable item
 * that starts out checked. Callers read the checked source entries back through SelectedItems
 * after the dialog returns true. Each item's IsChecked change raises PropertyChanged, which
 * selecteItemPropertyChanged uses to keep the select-all checkbox in a true, false or
 * indeterminate state and to enable or disable OK. The select-all handler pushes its own state
 * down to every item. Some handlers detach it while they set the checkbox, so the two never drive
 * each other. On SourceInitialized, Win32 style calls strip the minimize and maximize boxes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using System.Windows.Interop;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// エキスポート属性選択ダイアログを操作するためのクラスです。
    /// </summary>
    public partial class CDtExportSelectDetailDialog : Window
    {
        // ダイアログの最小化ボタンを無効とする場合の値
        private const int GWL_STYLE = -16;

        /// <summary>
        /// キャビネットエキスポートダイアログのチェック付きリストボックス要素のソースです
        /// </summary>
        private class CDtCheckedExportSelectDetailItem : INotifyPropertyChanged
        {
            #region Private Fields
            /// <summary>
            /// The field starts true, so the constructor's IsChecked = true finds no change and
            /// raises no PropertyChanged.
            /// </summary>
            private bool m_isChecked = true;
            #endregion

            #region Constructors
            /// <summary>
            /// Wraps one source entry without copying it; every display property below reads
            /// through to Source.
            /// </summary>
            public CDtCheckedExportSelectDetailItem(CDtExtractSettingDisplayData i_item)
            {
                Source = i_item;
                IsChecked = true;

            }
            #endregion   

            #region Public Properties 
            /// <summary>
            /// ソースデータを返します（読み込み専用）。
            /// </summary>
            public CDtExtractSettingDisplayData Source { get; private set; }

            /// <summary>
            /// 選択状態を示すフラグを設定／取得します（書き込み可能）。
            /// </summary>
            public bool IsChecked
            {
                // Bound by the list view's checkbox; the value is only changed through the setter
                // below.
                get
                {
                    return m_isChecked;
                }
                set
                {
                    // Only an actual change notifies, so the select-all handler setting an item to
                    // the state it already has triggers nothing.
                    if (m_isChecked != value)
                    {
                        m_isChecked = value;
                        // The name must match the property name exactly for WPF bindings and for
                        // the dialog's handler, which reacts to any notification from an item.
                        NotifyPropertyChanged("IsChecked");
                    }
                }
            }

            /// <summary>
            /// キャビネットアイコンを返します（読み込み専用）。
            /// </summary>
            public System.Windows.Media.ImageSource IconImageSource
            {
                // These read-only getters dereference Source directly, so an item built from a
                // null entry throws NullReferenceException on first read.
                get
                {
                    return Source.LibraryIcon;
                }
            }

            /// <summary>
            /// ライブラリ名を返します（読み込み専用）。
            /// </summary>
            public string LibraryName
            {
                get
                {
                    return Source.LibraryName;
                }
            }

            /// <summary>
            /// プロパティ名を返します（読み込み専用）。
            /// </summary>
            public string PropertyName
            {
                get
                {
                    return Source.PropertyName;
                }
            }

            /// <summary>
            /// 正規表現記述を返します（読み込み専用）。
            /// </summary>
            public string RegexDescription
            {
                get
                {
                    return Source.RegexDescription;
                }
            }

            /// <summary>
            /// 正規表現を返します（読み込み専用）。
            /// </summary>
            public string RegexPattern
            {
                get
                {
                    return Source.RegexPattern;
                }
            }
            #endregion

            #region INotifyPropertyChanged interface
            public event PropertyChangedEventHandler PropertyChanged;
            
            /// <summary>
            /// プロパティの変化を通知します。
            /// </summary>
            /// <param name="propertyName">プロパティ名</param>
            protected void NotifyPropertyChanged(string propertyName)
            {
                // There are no subscribers until the dialog constructor attaches its handler, so
                // the null check covers items that nobody listens to.
                if (PropertyChanged != null)
                {
                    // 引数の情報を元に通知を実行する
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            #endregion
        }
        
        #region Constructors
        /// <summary>コンストラクタ</summary>
        /// <param name="i_ownerWindow">親ウィンドウ</param>
        /// <param name="i_title">ダイアログタイトル</param>
        /// <param name="i_description">属性選択についての説明</param> 
        /// <param name="i_selectItems">選択可能な属性</param>
        public CDtExportSelectDetailDialog(Window i_ownerWindow, string i_title, string i_description, IList<CDtExtractSettingDisplayData> i_selectItems)
        {
            // Logs the owner's title and the item count, or "null" for either argument, before any
            // UI is built.
            CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), "i_ownerWindow=[{0}], i_title=[{1}], i_description=[{2}], i_selectItems=[{3}]", 
                i_ownerWindow != null ? i_ownerWindow.Title : "null", i_title, i_description, i_selectItems != null ? i_selectItems.Count.ToString(CultureInfo.InvariantCulture) : "null");

            // Must run before the named controls (m_descriptionLabel, m_selectListView,
            // m_okButton) are touched, since it creates them.
            InitializeComponent();
            
            Owner = i_ownerWindow;
            Title = i_title;
            m_descriptionLabel.Content = i_description;

            // A Collection is used because SelectedItems casts ItemsSource back to exactly this
            // type, and the other handlers cast it to IList of the item type. Changing the source
            // type makes those casts yield null.
            Collection<CDtCheckedExportSelectDetailItem> checkedItems = new Collection<CDtCheckedExportSelectDetailItem>();
            // A null or empty input leaves the list empty rather than throwing.
            if (i_selectItems != null && i_selectItems.Count > 0)
            {
                foreach (CDtExtractSettingDisplayData item in i_selectItems)
                {
                    CDtCheckedExportSelectDetailItem checkedItem = new CDtCheckedExportSelectDetailItem(item);
                    // Every item is subscribed so that any checkbox change updates the select-all
                    // state and the OK button.
                    checkedItem.PropertyChanged += selecteItemPropertyChanged;
                    checkedItems.Add(checkedItem);
                }
            }
            m_selectListView.ItemsSource = checkedItems;
            
            // With no entries nothing can be chosen, so OK is disabled from the start. Otherwise
            // every item begins checked.
            if (checkedItems.Count == 0)
            {
                m_okButton.IsEnabled = false;
            }
            
            CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), (string)null, (object[])null);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// 選択された属性を返します（読み込み専用）。
        /// </summary>
        public IList<CDtExtractSettingDisplayData> SelectedItems
        {
            get
            {
                // Builds a new collection on each read, in list order. For example, with three
                // entries where only the second is unchecked, it returns the first and third
                // sources.
                Collection<CDtExtractSettingDisplayData> selectedItems = new Collection<CDtExtractSettingDisplayData>();
                var items = m_selectListView.ItemsSource as Collection<CDtCheckedExportSelectDetailItem>;

                // If ItemsSource has been replaced by another type, the cast gives null and an
                // empty list is returned.
                if (items != null)
                {
                    foreach (var item in items)
                    {
                        if (item != null && item.IsChecked)
                        {
                            selectedItems.Add(item.Source);
                        }
                    }
                }

                return selectedItems;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        ///  ウィンドウの最小化ボタンを無効にします。
        /// </summary>
        /// <param name="i_dialogWindow"> ウィンドウ</param> 
        public static void DisableMinimizeButton(Window i_dialogWindow)
        {
            // A null window is ignored.
            if (i_dialogWindow != null)
            {
                //ウィンドウハンドルを取得します
                IntPtr hwnd = new WindowInteropHelper(i_dialogWindow).Handle;

                //ウィンドウスタイルを取得します
                long style = NativeMethods.GetWindowLong(hwnd, GWL_STYLE);

                //ウィンドウスタイルの最小化ボタン、最大化ボタンを無効にします
                if (NativeMethods.SetWindowLong(hwnd, GWL_STYLE, checked((int)(style & ~0x00020000L & ~0x00010000L))) == 0) // WS_MINIMIZEBOX | WS_MAXIMIZEBOX
                {
                    // SetWindowLong returns the previous style, so 0 is only logged and no
                    // exception is raised.
                    CDtDefines.Logger.LogComment(1, "The return value of SetWindowLong is 0.");
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// ウィンドウのSourceInitializedイベントを処理するメソッドです。
        /// </summary>
        /// <param name="i_sender">sender（読み込み専用）</param>
        /// <param name="i_e">EventArgs（読み込み専用）</param>
        private void dialogSourceInitializedHandler(object i_sender, EventArgs i_e)
        {
            // The window handle exists only from SourceInitialized on. Before that,
            // WindowInteropHelper.Handle is IntPtr.Zero and the style calls would have no window
            // to change.
            DisableMinimizeButton(this);
        }

        /// <summary>
        ///  ウィンドウのContentRenderedイベントを処理するメソッドです。
        /// </summary>
        /// <param name="i_sender">sender（読み込み専用）</param>
        /// <param name="i_e">EventArgs（読み込み専用）</param> 
        private void dialogContentRenderedHandler(object i_sender, EventArgs i_e)
        {
            // リサイズ可能かつタスクバー内に収まるダイアログの最小幅を設定します.
            CDtBrowserUtility.SetResizableDialogMinimumWidth(this);
        }

        /// <summary>
        /// ウィンドウのLoadedイベントを処理するメソッドです。
        /// </summary>
        /// <param name="i_sender">sender（読み込み専用）</param>
        /// <param name="i_e">RoutedEventArgs（読み込み専用）</param> 
        private void dialogLoadedHandler(object i_sender, RoutedEventArgs i_e)
        {
            CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("dialogLoadedHandler"), (string)null, (object[])null);

            // Focuses the list and selects the first entry so Space can toggle it at once. An
            // empty list only receives focus.
            m_selectListView.Focus();
            if (m_selectListView.Items.Count != 0)
            {
                m_selectListView.SelectedIndex = 0;
            }

            CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("dialogLoadedHandler"), (string)null, (object[])null);
        }

        /// <summary>
        /// OKボタンが押された場合に呼ばれるメソッドです。
        /// </summary>
        /// <param name="i_sender">sender</param>
        /// <param name="i_e">e</param> 
        private void okButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("okButtonClickHandler"), (string)null, (object[])null);

            // A true DialogResult is what tells the caller to read SelectedItems.
            DialogResult = true;

            Close();

            CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("okButtonClickHandler"), (string)null, (object[])null);
        }

        /// <summary>
        /// リストビュー項目の選択情報を処理します。
        /// </summary>
        /// <param name="i_sender">sender</param>
        /// <param name="i_e">e</param> 
        private void selecteItemPropertyChanged(object i_sender, PropertyChangedEventArgs i_e)
        {
            // Senders other than list items are ignored.
            CDtCheckedExportSelectDetailItem selectedItem = i_sender as CDtCheckedExportSelectDetailItem;
            if (selectedItem == null)
            {
                return;
            }
            var selectItems = m_selectListView.ItemsSource as IList<CDtCheckedExportSelectDetailItem>;
            if (selectItems == null)
            {
                return;
            }

            // The item just checked guarantees at least one selection, so OK is enabled whatever
            // the select-all state becomes.
            if (selectedItem.IsChecked)
            {
                if (selectItems.All(x => x.IsChecked))
                {
                    // The Checked handler is detached while the checkbox is set from code. This
                    // keeps the change from being pushed back down to every item.
                    m_allCheckBox.Checked -= allCheckBoxCheckedHandler;
                    m_allCheckBox.IsChecked = true;
                    m_allCheckBox.Checked += allCheckBoxCheckedHandler;
                }
                else
                {
                    m_allCheckBox.Checked -= allCheckBoxCheckedHandler;
                    // A null value shows the indeterminate state when only some items are checked.
                    m_allCheckBox.IsChecked = null;
                    m_allCheckBox.Checked += allCheckBoxCheckedHandler;
                }
                m_okButton.IsEnabled = true;
            }
            else
            {
                // For example, with items A and B both checked, unchecking A makes the select-all
                // box indeterminate. Unchecking B then sets it to false and disables OK.
                if (selectItems.All(x => !x.IsChecked))
                {
                    // allCheckBoxCheckedHandler is also attached to Unchecked, so it is detached
                    // here. Otherwise setting false would uncheck every item again.
                    m_allCheckBox.Unchecked -= allCheckBoxCheckedHandler;
                    m_allCheckBox.IsChecked = false;
                    m_allCheckBox.Unchecked += allCheckBoxCheckedHandler;
                    m_okButton.IsEnabled = false;
                }
                else
                {
                    m_allCheckBox.Unchecked -= allCheckBoxCheckedHandler;
                    m_allCheckBox.IsChecked = null;
                    m_allCheckBox.Unchecked += allCheckBoxCheckedHandler;
                }
            }
        }

        /// <summary>
        /// リストビュー項目でキーイベントの上昇を行った場合の処理を行います。
        /// </summary>
        /// <param name="i_sender">sender</param>
        /// <param name="i_e">e</param> 
        private void itemKeyUpHandler(object i_sender, KeyEventArgs i_e)
        {
            // リストビューの項目にフォーカスがある場合、選択項目のチェック状態を変更する
            if (m_selectListView.SelectedItem != null && (i_e.Key == Key.Space))
            {
                // Toggling through the setter raises PropertyChanged, so select-all and OK update
                // just as they do for a mouse click.
                var selectedItem = m_selectListView.SelectedItem as CDtCheckedExportSelectDetailItem;
                if (selectedItem != null)
                {
                    selectedItem.IsChecked = !selectedItem.IsChecked;
                }
            }
            else if(m_selectListView.IsFocused)
            {
                // For other keys while the list itself, not an item, has focus, focus is moved
                // back onto the selected item's container. An index of -1 makes
                // focusAndSelectListItemAt return without doing anything.
                int i_index = m_selectListView.SelectedIndex;
                focusAndSelectListItemAt(i_index);
            }
        }

        /// <summary>
        /// 全てチェックのチェックボックスでチェックが入ったことを処理する場合に呼ばれるメソッドです。
        /// </summary>
        /// <param name="i_sender">sender</param>
        /// <param name="i_e">e</param> 
        private void allCheckBoxCheckedHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Runs for both Checked and Unchecked on the select-all box and copies its state to
            // every item.
            var items = m_selectListView.ItemsSource as IList<CDtCheckedExportSelectDetailItem>;
            if (items != null)
            {
                // Only an explicit true checks items. Both false and indeterminate (null) uncheck
                // them all.
                bool selectFlg = (m_allCheckBox.IsChecked.HasValue && m_allCheckBox.IsChecked.Value) ? true : false;

                foreach (var item in items)
                {
                    if (item != null )
                    {
                        // Each change fires selecteItemPropertyChanged, which resets the
                        // select-all box along the way. For example, with three unchecked items,
                        // it becomes indeterminate after the first and true after the third,
                        // leaving OK enabled.
                        item.IsChecked = selectFlg;
                    }
                }
            }
        }

        /// <summary>
        ///  リストビューをフォーカスし指定インデックスの項目を選択（Focus表示）します。
        ///  インデックスが範囲外の場合には何もしません。
        /// </summary>
        /// <param name="i_index"> 選択するアイテムのインデックス</param>
        private void focusAndSelectListItemAt(int i_index)
        {
            // Negative indexes, including -1 for no selection, indexes past the end and empty
            // lists all return without changing focus.
            if (m_selectListView.Items.Count == 0 || i_index >= m_selectListView.Items.Count || i_index < 0)
            {
                return;
            }

            m_selectListView.Focus();

            var selectedItem = m_selectListView.Items[i_index];

            // ListView に Focus をあてるだけだと親の GridView の OnFocusChanged イベントにより
            // SelectedIndex が更新されてしまい選択状態が失われる
            // (template 上 Focus が伝搬されるが IsFocused = true が伝搬されないため)
            // このため SelectedItem を ScrollIntoView してからその ListViewItem を取り出し Focus/Selection を行う
            m_selectListView.ScrollIntoView(selectedItem);

            // ContainerFromItem can be null when no container has been generated for the item. The
            // else branch then falls back to setting SelectedIndex directly.
            var listViewItem = m_selectListView.ItemContainerGenerator.ContainerFromItem(selectedItem) as ListViewItem;
            if (listViewItem != null)
            {
                listViewItem.IsSelected = true; //ここで SelectedItem が設定される
                listViewItem.Focus();
            }
            else
            {
                // IndexOutOfRange の判定は最初のところで行っているので-1などの異常値が入っていなければ
                // ここにはこない
                m_selectListView.SelectedIndex = i_index;
            }
        }
        #endregion
        /// <summary>
        /// DLLをインポート
        /// </summary>
        private static class NativeMethods
        {
            /// <summary>
            /// ウィンドウハンドル、オフセット、値を指定してSetWindowLongを設定します。
            /// </summary>
            /// <param name="i_hwnd">ウィンドウハンドル（読み込み専用）</param>
            /// <param name="i_index">オフセット（読み込み専用）</param>
            /// <param name="i_value">値（読み込み専用）</param>
            [DllImport("user32.dll")]
            internal static extern int SetWindowLong(IntPtr i_hwnd, int i_index, int i_value);

            /// <summary>
            /// ウィンドウハンドル、オフセットを指定してGetWindowLongを設定します。
            /// </summary>
            /// <param name="i_hwnd">ウィンドウハンドル（読み込み専用）</param>
            /// <param name="i_index">オフセット（読み込み専用）</param>
            [DllImport("user32.dll")]
            internal static extern int GetWindowLong(IntPtr i_hwnd, int i_index);
        }
    }
}
