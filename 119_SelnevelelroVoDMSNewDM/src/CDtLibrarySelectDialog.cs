/*
 * Shows a modal WPF list of libraries, each with a check box, and returns the access information
 * of the entries the user marked. The caller creates the dialog with a resource dictionary, passes
 * the items through SetLibraryList, shows it, and then reads AccessInfoList, which filters that
 * same collection by IsSelected. Pressing Space on a row flips that row's check box, which is
 * found by searching the row's visual tree, and each check change re-evaluates whether OK is
 * enabled. When the native window is initialized, the minimize and maximize boxes are removed from
 * its style.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Logging;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// 検索系画面に表示するライブラリ選択ダイアログ
    /// </summary>
    public sealed partial class CDtLibrarySelectDialog : Window
    {
        //------------------------------------------------------------------------
        // constructor
        //------------------------------------------------------------------------

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="i_glResourceDic">リソース</param>
        public CDtLibrarySelectDialog(ResourceDictionary i_glResourceDic)
        {
            // The dictionary is required because it is merged into this window's resources below;
            // a null one stops construction with a DMS exception before any control is built.
            if (i_glResourceDic == null) { throw CDtDMSException.NewInstance("CDtLibrarySelectDialog:Argument parameter is null"); }

            // InitializeComponent must run first so that ListLibraryView and the buttons exist
            // before the lines below use them.
            InitializeComponent();

            //リソース取得
            this.Resources.MergedDictionaries.Add(i_glResourceDic);

            // An empty collection keeps CheckBox_CheckedChanged and AccessInfoList from reading
            // null if SetLibraryList is never called; in that case AccessInfoList returns an empty
            // list.
            this.LibraryItems = new ObservableCollection<LibraryItem>();

            this.ListLibraryView.Focus();
        }

        //------------------------------------------------------------------------
        // internal method
        //------------------------------------------------------------------------

        /// <summary>
        /// ライブラリリストを設定する
        /// </summary>
        /// <param name="i_list">ライブリラリリスト</param>
        internal void SetLibraryList(ObservableCollection<LibraryItem> i_list)
        {
            // The caller's collection is kept by reference, so the IsSelected values changed in
            // the dialog are the ones AccessInfoList later reads; a null list is not rejected
            // here.
            this.LibraryItems = i_list;
            this.ListLibraryView.ItemsSource = this.LibraryItems;
        }

        //------------------------------------------------------------------------
        // private method
        //------------------------------------------------------------------------

        /// <summary>
        /// ListViewの初期フォーカスを設定する
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベントパラメータ</param>
        private void ListLibraryView_Loaded(object sender, RoutedEventArgs e)
        {
            // ContainerFromIndex returns null when the list is empty or its row containers have
            // not been generated yet, and in that case no row receives focus.
            ListViewItem item = this.ListLibraryView.
                ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem;
            if (item != null)
            {
                item.Focus();
            }
        }

        /// <summary>
        /// ListViewのチェックボックスの有効無効を切り替える
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベントパラメータ</param>
        private void ListViewItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //SpaceもしくはIMEからのSpaceならエニーキーの挙動を行なう
            if (e.Key.Equals(Key.Space) || e.ImeProcessedKey.Equals(Key.Space))
            {
                // The check box is looked up inside the row's generated template, not through the
                // bound data item.
                ListViewItem item = sender as ListViewItem;
                CheckBox checkBox = this.findCheckBox(item);
                checkBox.IsChecked = !checkBox.IsChecked.Value;

                //選択解除
                item.IsSelected = false;
            }
        }

        /// <summary>
        /// チェックボックスのチェック状態が変わった場合にチェックされたライブラリ数を算出
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベントパラメータ</param>
        private void CheckBox_CheckedChanged(object sender, RoutedEventArgs e)
        {
            //チェックされたアイテムが0以上ならOKを有効に設定
            this.ButtonOK.IsEnabled = this.LibraryItems.Where(x => x.IsSelected).Count() > 0;
        }

        /// <summary>
        /// 選択ライブラリ画面表示が終わる際に発生する
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベントパラメータ</param>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            Logging.CDtLogging.LogFunctionStart(MethodInfo.GetCurrentMethod().Name, "Operated dialog = [{0}]", this.Title);
            // In WPF, setting DialogResult on a window shown with ShowDialog already closes it and
            // makes ShowDialog return true; Close is then called as well.
            this.DialogResult = true;
            this.Close();
            Logging.CDtLogging.LogFunctionEnd(MethodInfo.GetCurrentMethod().Name, "Operated dialog = [{0}]", this.Title);
        }

        /// <summary>
        /// 選択ライブラリ画面をキャンセルした場合に発生する
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベントパラメータ</param>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Logging.CDtLogging.LogFunctionStart(MethodInfo.GetCurrentMethod().Name, "Operated dialog = [{0}]", this.Title);

            // Closing without setting DialogResult makes ShowDialog return false, which lets the
            // caller tell a cancel from OK.
            this.Close();

            Logging.CDtLogging.LogFunctionEnd(MethodInfo.GetCurrentMethod().Name, "Operated dialog = [{0}]", this.Title);
        }

        /// <summary>
        /// ListViewの項目からチェックボックスを探す
        /// </summary>
        /// <param name="item">アイテム</param>
        /// <returns>チェックボックスオブジェクト</returns>
        private CheckBox findCheckBox(ListViewItem item)
        {
            // First, find ContentPresenter
            ContentPresenter cp = this.findContentPresenter<ContentPresenter>(item);

            // Then, find CheckBox
            return cp.ContentTemplate.FindName("itemCheckBox", cp) as CheckBox;
        }

        /// <summary>
        /// ListViewの項目からコンテンツプレゼンターを探す
        /// </summary>
        /// <typeparam name="T">検索するコントロール</typeparam>
        /// <param name="item">検索対象アイテム</param>
        /// <returns>指定した型のオブジェクト</returns>
        private T findContentPresenter<T>(DependencyObject item) where T : DependencyObject
        {
            // The search is depth-first: each child is tested for type T, and then its whole
            // subtree is searched before the next sibling is tested. For example, a
            // ContentPresenter nested inside the first child is returned ahead of a second child
            // that is itself a ContentPresenter.
            int max = VisualTreeHelper.GetChildrenCount(item);
            for (int cnt = 0; cnt < max; cnt++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(item, cnt);

                if (child != null)
                {
                    T target = child as T;
                    if (target != null)
                    {
                        return target;
                    }
                }

                DependencyObject parent = this.findContentPresenter<T>(child);

                if (parent != null)
                {
                    return parent as T;
                }
            }

            // Null means that no descendant of type T was found under item.
            return null;
        }

        //------------------------------------------------------------------------
        // public property
        //------------------------------------------------------------------------
        /// <summary>
        /// アクセス情報リスト
        /// </summary>
        public IList<CDtLibraryAccessInfo> AccessInfoList
        {
            get
            {
                // A new list is built on every read, in collection order, holding the Information
                // of items whose IsSelected is true; with three items where the first and third
                // are selected, it returns two entries.
                return this.LibraryItems.Where(x => x.IsSelected).Select(y => y.Information).ToList();
            }
        }
        //------------------------------------------------------------------------
        // private properties
        //------------------------------------------------------------------------
        /// <summary>
        /// コンテンツ
        /// </summary>
        private ObservableCollection<LibraryItem> LibraryItems { get; set; }

        /// <summary>
        /// ソースイニシャライザイベント
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベントパラメータ</param>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            Logging.CDtLogging.LogFunctionStart(MethodInfo.GetCurrentMethod().Name);

            // The window handle exists from SourceInitialized onward, so the native style can be
            // changed in this event but not in the constructor.
            IntPtr hwnd = new WindowInteropHelper(this).Handle;

            // GetWindowLong returns 0 on failure, so a zero style skips the update and leads to
            // the failure log below.
            int n = NativeMethods.GetWindowLong(hwnd, NativeMethods.GWL_STYLE);
            if (n != 0)
            {
                // Clearing both bits removes the title bar minimize and maximize buttons; a style
                // of 0x00CF0000 becomes 0x00CC0000.
                n &= ~NativeMethods.WS_MINIMIZEBOX;
                n &= ~NativeMethods.WS_MAXIMIZEBOX;
                // SetWindowLong returns the previous style, which was nonzero here, so a result of
                // 0 signals that the call failed.
                n = NativeMethods.SetWindowLong(hwnd, NativeMethods.GWL_STYLE, n);
            }

            if (n == 0)
            {
                Logging.CDtLogging.LogOperationComment("Failed to remove WS_MAXIMIZEBOX and WS_MINIMIZEBOX from window style.");
            }
            Logging.CDtLogging.LogFunctionEnd(MethodInfo.GetCurrentMethod().Name);
        }

        // Native Methodsクラス
        private static class NativeMethods
        {
            /// <summary>
            /// These are the standard Win32 values: the GetWindowLong index for the window style,
            /// and the style bits of the maximize and minimize boxes.
            /// </summary>
            public const int GWL_STYLE = -16;
            public const int WS_MAXIMIZEBOX = 0x10000;
            public const int WS_MINIMIZEBOX = 0x20000;

            [DllImport("user32.dll", EntryPoint = "GetWindowLong", CharSet = CharSet.Auto, SetLastError = true)]
            public static extern int GetWindowLong(IntPtr i_hwnd, int i_nIndex);

            [DllImport("user32.dll", EntryPoint = "SetWindowLong", CharSet = CharSet.Auto, SetLastError = true)]
            public static extern int SetWindowLong(IntPtr i_hwnd, int i_nIndex, int i_dwNewLong);
        }
    }
}
