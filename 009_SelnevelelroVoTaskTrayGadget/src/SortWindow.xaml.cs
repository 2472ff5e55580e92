/*
 * Dialog that lets the user reorder a list of SortItem entries with up and down buttons. The
 * constructor copies the items into the list box in the given order, and it shows or hides a
 * warning label. The load and selection handlers enable or disable the buttons according to where
 * the selection sits. The move handlers remove the selected item and reinsert it one slot away.
 * After the dialog closes, GetSortedItemList reads the list box's current order, and DialogResult
 * tells the caller whether OK or Cancel was pressed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ソートに使用するファイル情報
    /// </summary>
    public class SortItem
    {
        /// <summary>
        /// ファイル名を設定・取得する。
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// ファイルパスを設定・取得する
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_fileName">ファイル名</param>
        /// <param name="i_path">ファイルパス</param>
        public SortItem(string i_fileName, string i_path)
        {
            FileName = i_fileName;
            Path = i_path;
        }

    }

    /// <summary>
    /// ソートウインドウ
    /// </summary>
    public partial class SortWindow : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_items">ソート対象のアイテム</param>
        /// <param name="i_withReaderExtensionWarning">Acrobat Readerが義務ツールCDだった場合に警告表示指定</param>
        public SortWindow(IList<SortItem> i_items, bool i_withReaderExtensionWarning)
        {
            InitializeComponent();

            // Collapsed rather than hidden, so the label takes no layout space when the warning is
            // off.
            labelReaderExtensionWarning.Visibility = i_withReaderExtensionWarning ? Visibility.Visible : Visibility.Collapsed;

            // A null list opens the dialog empty rather than throwing.
            if (i_items != null)
            {
                foreach (var f in i_items)
                {
                    m_fileListBox.Items.Add(f);
                }
            }
        }

        /// <summary>
        /// ソートされた結果をリストで取得する
        /// </summary>
        /// <returns>並べ替え後のアイテム一覧</returns>
        public IList<SortItem> GetSortedItemList()
        {
            IList<SortItem> l_fileList = new List<SortItem>();
            // The cast holds because only SortItem objects are ever added or reinserted into the
            // list box.
            foreach (SortItem l_item in m_fileListBox.Items)
            {
                l_fileList.Add(l_item);
            }
            return l_fileList;
        }


        #region イベントハンドラ
        /// <summary>
        /// ファイルソートダイアログの表示時の処理。
        /// </summary>
        private void fileSortDialogLoadedHandler(object sender, RoutedEventArgs e)
        {
            m_fileListBox.Focus();
            // Selecting index 0 raises the selection handler, which sets the buttons; for an empty
            // list nothing can be selected, so both buttons are disabled here.
            if (m_fileListBox.Items.Count != 0)
            {
                m_fileListBox.SelectedIndex = 0;
            }
            else
            {
                m_upButton.IsEnabled = false;
                m_downButton.IsEnabled = false;
            }
        }
        /// <summary>
        /// ファイルリストボックスの選択が変更された時の処理。
        /// </summary>
        private void fileListBoxSelectionChangeHandler(object sender, SelectionChangedEventArgs e)
        {
            // 1番目が選択された場合は、上へボタンが支援不可となる。
            if (m_fileListBox.SelectedIndex == 0)
            {
                m_upButton.IsEnabled = false;
                m_downButton.IsEnabled = true;
            }
            // 最後が選択された場合は、下へボタンが使用不可となる。
            else if (m_fileListBox.SelectedIndex == m_fileListBox.Items.Count - 1)
            {
                m_upButton.IsEnabled = true;
                m_downButton.IsEnabled = false;
            }
            // 項目が未選択の場合は、上下ボタンが使用不可となる。
            else if (m_fileListBox.SelectedIndex < 0)
            {
                m_upButton.IsEnabled = false;
                m_downButton.IsEnabled = false;
            }
            // 先頭・最後以外が選択された場合は、上下ボタンとも使用可となる。
            else
            {
                m_upButton.IsEnabled = true;
                m_downButton.IsEnabled = true;
            }
        }
        /// <summary>
        /// 上へボタンクリック時の処理。
        /// </summary>
        private void upButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // The index is read before removal. After Remove, reinserting at index minus 1 places
            // the item one slot earlier; for example A,B,C with C at 2 becomes A,B, then A,C,B.
            int l_currentIndex = m_fileListBox.SelectedIndex;
            Object l_selectedObject = m_fileListBox.SelectedItem;
            if (l_selectedObject != null)
            {
                m_fileListBox.Items.Remove(l_selectedObject);
                l_currentIndex--;
                m_fileListBox.Items.Insert(l_currentIndex, l_selectedObject);
                // Reselecting the moved item raises the selection handler, which recomputes the
                // button states for its new position.
                m_fileListBox.SelectedItem = l_selectedObject;
                m_fileListBox.ScrollIntoView(l_selectedObject);
            }
        }
        /// <summary>
        /// 下へボタンクリック時の処理。
        /// </summary>
        private void downButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // For example A,B,C with A at 0 becomes B,C after removal, and inserting at 1 gives
            // B,A,C.
            int l_currentIndex = m_fileListBox.SelectedIndex;
            Object l_selectedObject = m_fileListBox.SelectedItem;
            if (l_selectedObject != null)
            {
                m_fileListBox.Items.Remove(l_selectedObject);
                l_currentIndex++;
                m_fileListBox.Items.Insert(l_currentIndex, l_selectedObject);
                m_fileListBox.SelectedItem = l_selectedObject;
                m_fileListBox.ScrollIntoView(l_selectedObject);
            }
        }
        /// <summary>
        /// OKボタンクリック時の処理
        /// </summary>
        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
        /// <summary>
        /// キャンセルボタンクリック時の処理
        /// </summary>
        private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // A false result lets the caller ignore the reordered list.
            DialogResult = false;
            Close();
        }
        #endregion
    }

}
