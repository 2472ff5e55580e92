/*
 * Shows a dialog where the user puts a list of view items in order and can also choose how
 * converted files are cached, saving that choice to the system settings. The constructor unpacks
 * the dialog data's IndividualData array (logic view model, item list, optional flag that reveals
 * the reservation controls) and preselects those controls from the stored setting. When content is
 * rendered, initializeAsync fills the list box with CDtOutputFileSortItem entries. If the cabinet
 * reports IsThereforeLibrary, it first fetches item summaries on a background task. The up and
 * down buttons move the selected entry one slot, OK saves settings and closes with true, and
 * callers read the final order through GetSortedViewItemList. m_canOverwrite is set once in the
 * constructor and is read by the check handlers, the closing log and the save step.
 */
namespace Selnevel.elroVo.Browser.Dialog
{
    using System;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.Resource;
    using Selnevel.elroVo.Browser.ViewModel.Logic;

    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.Win32;
    using System.Windows.Threading;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.Configuration.SystemSettingsCommon;

    /// <summary>
    /// OutputFileSortDialog.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class CDtOutputFileSortDialog : CDtDialogBase
    {
        #region メンバ変数

        /// <summary>
        /// ロジック ビューモデル。
        /// </summary>
        private CDtLogicViewModel m_logicViewModel;

        /// <summary>
        /// 現在キャビネットに表示されているアイテムのビューアイテム一覧。
        /// </summary>
        private IList<IDtViewItemInfo> m_items;

        /// <summary>
        /// [上へ]ボタンのイメージ ファイル名。
        /// </summary>
        private static string UP_IMAGE_FILE = "move_up.png";

        /// <summary>
        /// [下へ]ボタンのイメージ ファイル名。
        /// </summary>
        private static string DOWN_IMAGE_FILE = "move_down.png";
        /// <summary>
        /// When false, the top-item checkbox stays disabled and OverWriteOriginalFile is never
        /// produced; the constructor sets it false only when the root cabinet reports
        /// IsThereforeLibrary.
        /// </summary>
        private bool m_canOverwrite = true;

        #endregion

        #region プロパティ

        /// <summary>
        /// キャッシュ予約の種類
        /// </summary>
        private DtReservedType ReservedFileType
        {
            // Only the closing log reads this. Reserve unchecked gives OverWrite. Reserve
            // checked plus an allowed, checked top-item box gives OverWriteOriginalFile.
            // Anything else gives Reserve.
            get
            {
                DtReservedType reserveType = DtReservedType.Reserve;

                if (m_reservedItem.IsChecked == true)
                {
                    if (m_canOverwrite && m_notReservedTopItem.IsChecked == true)
                    {
                        reserveType = DtReservedType.OverWriteOriginalFile;
                    }
                }
                else
                {
                    reserveType = DtReservedType.OverWrite;
                }
                
                return reserveType;
            }
        }
        #endregion

        /// <summary>
        /// [CDtOutputFileSortDialog]のコンストラクタです。
        /// </summary>
        /// <param name="i_dialogData">ダイアログ データ。</param>
        public CDtOutputFileSortDialog(CDtDialogData i_dialogData)
                : base(i_dialogData)
        {
            // The shared dictionary is merged before InitializeComponent so its resources are
            // available while the XAML loads.
            Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
            InitializeComponent();

            // These handlers are attached before the stored setting is applied below, so checking
            // m_reservedItem there runs reservedButtonCheckedHandler and enables the top-item box
            // when overwrite is allowed.
            m_reservedItem.Checked += new RoutedEventHandler(this.reservedButtonCheckedHandler);
            m_reservedItem.Unchecked += new RoutedEventHandler(this.reservedButtonUnCheckedHandler);

            // Fewer than two entries, or data that is not an object array, leaves both fields
            // null, and initializeAsync then shows an empty list with both move buttons disabled.
            object[] individualData = ((i_dialogData != null) ? i_dialogData.IndividualData as object[] : null);
            if ((individualData != null) && (individualData.Length >= 2))
            {
                m_logicViewModel = individualData[0] as CDtLogicViewModel;
                m_items = individualData[1] as IList<IDtViewItemInfo>;
                // The reservation controls appear only when the array has exactly three entries
                // and the third is a boxed true; any other length or value leaves them in their
                // XAML state.
                if (individualData.Length == 3)
                {
                    if (individualData[2] as bool? == true)
                    {
                        m_noteLabel.Visibility = Visibility.Visible;
                        m_isReserve.Visibility = Visibility.Visible;
                        m_hideDialog.Visibility = Visibility.Visible;

                        // Takes the view item at the logical root of the current file list; if it
                        // is not a CDtCabinet, the cast gives null and overwrite stays allowed.
                        CDtCabinet cabinet = m_logicViewModel.Agent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem as CDtCabinet;

                        if (cabinet != null && cabinet.IsThereforeLibrary == true)
                        {
                            // Because m_canOverwrite is also false, the check handlers never
                            // re-enable this box later.
                            m_canOverwrite = false;
                            m_notReservedTopItem.IsEnabled = false;
                        }

                        // A stored OverWrite selects the do-not-reserve button. Any other
                        // stored value selects reserve, and the top-item box is checked only for
                        // OverWriteOriginalFile when overwrite is allowed.
                        if (DtReservedType.OverWrite.Equals(CDtUserSettings.SystemSettingXmlDocument.IsReservedConvertFile))
                        {
                            m_notReservedItem.IsChecked = true;
                        }
                        else
                        {
                            m_reservedItem.IsChecked = true;

                            if (m_canOverwrite == true)
                            {
                                if (DtReservedType.OverWriteOriginalFile.Equals(CDtUserSettings.SystemSettingXmlDocument.IsReservedConvertFile))
                                {
                                    m_notReservedTopItem.IsChecked = true;
                                }
                            }
                        }

                        // The do-not-show-again box always starts unchecked, whatever is stored.
                        m_hideDialog.IsChecked = false;
                    }
                }
            }
        }

        /// <summary>
        /// ダイアログのロードが終了したイベントハンドラです。
        /// </summary>
        /// <param name="i_sender">原因となったオブジェクト。</param>
        /// <param name="i_e">イベントデータ。</param>
        private void fileSortDialogContentRenderedEventHandler(object i_sender, EventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // initializeAsync is async void, so on the library path it returns at its await,
                // and the images below load while summaries are still being fetched.
                this.initializeAsync();
                // If creating the up image throws CDtOutputBarException, the down image is never
                // set, and the exception is caught and ignored.
                m_upImage.Source = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + UP_IMAGE_FILE);
                m_downImage.Source = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + DOWN_IMAGE_FILE);
            }
            catch (CDtOutputBarException)
            {
                // 何もしない
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ファイル一覧の選択項目の変更イベントクハンドラです。
        /// </summary>
        /// <param name="i_sender">原因となったオブジェクト。</param>
        /// <param name="i_e">イベントデータ。</param>
        private void fileListBoxSelectionChangeHandler(object i_sender, SelectionChangedEventArgs i_e)
        {
            // Example with four entries: index 0 enables only down, index 3 enables only up, index
            // 1 or 2 enables both, and -1 (no selection) enables neither.
            if (0 == m_fileListBox.SelectedIndex)
            {
                m_upButton.IsEnabled = false;
                m_downButton.IsEnabled = true;
            }
            else if ((m_fileListBox.Items.Count - 1) == m_fileListBox.SelectedIndex)
            {
                m_upButton.IsEnabled = true;
                m_downButton.IsEnabled = false;
            }
            else if (0 > m_fileListBox.SelectedIndex)
            {
                m_upButton.IsEnabled = false;
                m_downButton.IsEnabled = false;
            }
            else
            {
                m_upButton.IsEnabled = true;
                m_downButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// [上へ]ボタンのクリックイベントハンドラです。
        /// </summary>
        /// <param name="i_sender">原因となったオブジェクト。</param>
        /// <param name="i_e">イベントデータ。</param>
        private void upButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            // The index is read before Remove, since removing the item changes the selection. The
            // item goes back one slot earlier, e.g. from 2 to 1. Selecting it again fires
            // fileListBoxSelectionChangeHandler, which refreshes the button states.
            int selectedIndex = m_fileListBox.SelectedIndex;
            object selectedItem = m_fileListBox.SelectedItem;
            if (selectedItem != null)
            {
                m_fileListBox.Items.Remove(selectedItem);
                selectedIndex--;
                m_fileListBox.Items.Insert(selectedIndex, selectedItem);
                m_fileListBox.SelectedItem = selectedItem;
                m_fileListBox.ScrollIntoView(selectedItem);
            }
        }

        /// <summary>
        /// [下へ]ボタンのクリックイベントハンドラです。
        /// </summary>
        /// <param name="i_sender">原因となったオブジェクト。</param>
        /// <param name="i_e">イベントデータ。</param>
        private void downButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            // This mirrors the up handler, e.g. from 1 to 2. It depends on the down button being
            // disabled at the last position, where the handler above puts it.
            int selectedIndex = m_fileListBox.SelectedIndex;
            object selectedItem = m_fileListBox.SelectedItem;
            if (selectedItem != null)
            {
                m_fileListBox.Items.Remove(selectedItem);
                selectedIndex++;
                m_fileListBox.Items.Insert(selectedIndex, selectedItem);
                m_fileListBox.SelectedItem = selectedItem;
                m_fileListBox.ScrollIntoView(selectedItem);
            }
        }

        /// <summary>
        /// [OK]ボタンのクリックイベントハンドラです。
        /// </summary>
        /// <param name="i_sender">原因コントロール。</param>
        /// <param name="i_e">イベントデータ。</param>
        private void okButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Settings are written before DialogResult is set, because setting DialogResult on a
            // window shown with ShowDialog already closes it.
            this.setSystemSettingXmlDocument();

            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// [キャンセル]ボタンのクリックイベントハンドラです。
        /// </summary>
        /// <param name="i_sender">原因コントロール。</param>
        /// <param name="i_e">イベントデータ。</param>
        private void cancelButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Cancel skips setSystemSettingXmlDocument, so the stored settings are left as they
            // were.
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// ダイアログクローズ要求イベントハンドラです。
        /// </summary>
        /// <param name="sender">原因となったオブジェクト。</param>
        /// <param name="e">クローズイベント引数。</param>
        private void windowClosingEventHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                // The reservation type is logged from the current control state on every close,
                // cancel included, together with the final DialogResult.
                CDtDefines.Logger.LogCommand(
                    false,
                    this.ToString(),
                    "ReservedFileType[{0}]",
                    this.ReservedFileType);

                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "DialogResult={0}",
                    this.DialogResult);
            }
        }

        #region メソッド

        /// <summary>
        /// キャッシュ予約ボタンのチェックイベントハンドラです。
        /// </summary>
        /// <param name="i_sender">原因となったオブジェクト。</param>
        /// <param name="i_e">イベントデータ。</param>
        private void reservedButtonCheckedHandler(object i_sender, RoutedEventArgs i_e)
        {
            // When overwrite is not allowed, the box stays disabled from the constructor.
            if (m_canOverwrite == true)
            {
                m_notReservedTopItem.IsEnabled = true;
            }
        }

        /// <summary>
        /// キャッシュ予約ボタンのチェック解除イベントハンドラです。
        /// </summary>
        /// <param name="i_sender">原因となったオブジェクト。</param>
        /// <param name="i_e">イベントデータ。</param>
        private void reservedButtonUnCheckedHandler(object i_sender, RoutedEventArgs i_e)
        {
            if (m_canOverwrite == true)
            {
                m_notReservedTopItem.IsEnabled = false;
            }
        }

        /// <summary>
        /// ダイアログを初期化します。
        /// </summary>
        private async void initializeAsync()
        {
            // Extensions are shown by default, and true is kept when reading the configuration
            // throws; the value is passed to every list entry.
            bool isExtension = true;
            try
            {
                CDtUserSettings.SystemConfigurationXmlDocument.GetValue("isExtension", ref isExtension);
            }
            catch (CDtSystemConfigurationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                isExtension = true;
            }

            if (m_items != null)
            {
                // This is the same root-cabinet lookup the constructor performs.
                CDtCabinet cabinet = m_logicViewModel.Agent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem as CDtCabinet;

                if (cabinet != null && cabinet.IsThereforeLibrary == true)
                {
                    //所属アイテムのサマリー取得に時間がかかる可能性があるので、待機カーソルを表示して取得する。
                    try
                    {
                        // The wait cursor and the disabled OK button cover the background fetch,
                        // so the dialog cannot be confirmed before summaries exist; finally
                        // restores both even if the task throws.
                        this.Cursor = Cursors.Wait;
                        m_okButton.IsEnabled = false;
                        // setItemsSummary runs on a thread-pool thread and updates only the
                        // wrappers. Execution resumes on the UI thread before the list box is
                        // filled, so entries built below see the fetched summaries.
                        await System.Threading.Tasks.Task.Run(() => this.setItemsSummary(cabinet as CDtCategory));
                    }
                    finally
                    {
                        m_okButton.IsEnabled = true;
                        this.Cursor = null;
                    }
                }

                // Entries are added in m_items order, which is what GetSortedViewItemList returns
                // if the user moves nothing.
                foreach (IDtViewItemInfo item in m_items)
                {
                    CDtOutputFileSortItem fileSortItem = new CDtOutputFileSortItem(item, isExtension);
                    m_fileListBox.Items.Add(fileSortItem);
                }
            }

            // リストボックスにフォーカスをあてる
            m_fileListBox.Focus();

            // リストに登録があった場合は1件目を選択状態にする
            if (0 != m_fileListBox.Items.Count)
            {
                // Selecting the first entry fires the selection handler, which leaves up disabled
                // and down enabled.
                m_fileListBox.SelectedIndex = 0;
            }
            else
            {
                m_upButton.IsEnabled = false;
                m_downButton.IsEnabled = false;
            }

            // ファイル一覧の幅を調整
            if ((m_fileListBox.ActualWidth + m_upDownStackPanel.ActualWidth) < m_isReserve.ActualWidth
                && m_upDownStackPanel.ActualWidth < m_isReserve.ActualWidth)
            {
                // Only ever widens the list so that list plus button stack match the reservation
                // group, e.g. list 200, stack 40 and group 300 give a list width of 260.
                m_fileListBox.Width = m_isReserve.ActualWidth - m_upDownStackPanel.ActualWidth;
            }
        }

        /// <summary>
        /// 所属アイテムのサマリー設定をします。
        /// </summary>
        private void setItemsSummary(CDtCategory i_category)
        {
            // A CIwException for one item is logged, and the loop continues with the next item.
            foreach (IDtViewItemInfo item in m_items)
            {
                try
                {
                    CDtFileItemWrapper wrapper = item as CDtFileItemWrapper;
                    if (wrapper != null && wrapper.IsThereforeItem == true)
                    {
                        // A wrapper already marked as fetched is skipped, so its summary is
                        // requested at most once.
                        if (wrapper.IsSummaryCompletedAcquisition == false)
                        {
                            CDtItem detailItem = i_category.GetItem(i_category.ExtensionProperties, null, wrapper.Item);
                            wrapper.UpdateSummary(detailItem);
                            wrapper.IsSummaryCompletedAcquisition = true;
                        }
                    }
                }
                catch (Selnevel.iW.Common.Exception.CIwException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                }
            }
        }

        /// <summary>
        /// システム設定ファイルの予約タグとドキュメント確認ダイアログを再表示しないタグに設定を行います。
        /// </summary>
        private void setSystemSettingXmlDocument()
        {
            // Runs only when the constructor revealed the reservation controls; otherwise no
            // setting is touched.
            if(m_isReserve.Visibility.Equals(Visibility.Visible) && m_hideDialog.Visibility.Equals(Visibility.Visible))
            {
                // ドキュメント確認ダイアログ再表示しないチェック有り時は、システム設定ファイルにタグを設定し、保存します
                bool isSet = false;
                // 予約種類取得
                DtReservedType reservedType = DtReservedType.Reserve;
                // Maps the controls like ReservedFileType, but here the top-item box must also be
                // enabled: reserve checked with the box enabled and checked gives
                // OverWriteOriginalFile, and with the box unchecked it gives Reserve.
                if (m_notReservedItem.IsChecked == true)
                {
                    reservedType = DtReservedType.OverWrite;
                }
                else  if (m_canOverwrite == true && m_notReservedTopItem.IsEnabled)
                {
                    if (m_notReservedTopItem.IsChecked == true)
                    {
                        reservedType = DtReservedType.OverWriteOriginalFile;
                    }
                }

                // isSet becomes true if either the reservation type or the do-not-show flag
                // differs from the stored value, and the file is saved only then.
                if (!CDtUserSettings.SystemSettingXmlDocument.IsReservedConvertFile.Equals(reservedType))
                {
                    isSet = true;
                }
                if (m_hideDialog.IsChecked == true)
                {
                    if (!CDtUserSettings.SystemSettingXmlDocument.IsTurnNotSpecifiedDocument)
                    {
                        isSet = true;
                    }
                    // The flag is assigned in memory whether or not a save follows; the
                    // reservation type is assigned only inside the save block below.
                    CDtUserSettings.SystemSettingXmlDocument.IsTurnNotSpecifiedDocument = true;
                }
                else
                {
                    if (CDtUserSettings.SystemSettingXmlDocument.IsTurnNotSpecifiedDocument)
                    {
                        isSet = true;
                    }
                    CDtUserSettings.SystemSettingXmlDocument.IsTurnNotSpecifiedDocument = false;
                }

                if (isSet)
                {
                    try
                    {
                        CDtUserSettings.SystemSettingXmlDocument.IsReservedConvertFile = reservedType;
                        // A CDtBrowserXmlSaveException is ignored, so OK still closes the dialog
                        // while the values assigned in memory remain.
                        CDtUserSettings.SaveSystemSettingSettingFile();
                    }
                    catch (CDtBrowserXmlSaveException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// ソート順に並んだ 所属ビューアイテム情報一覧を取得します。
        /// </summary>
        /// <returns>ソート順に並んだ 所属ビューアイテム情報一覧。</returns>
        public IList<IDtViewItemInfo> GetSortedViewItemList()
        {
            // Reads the list box in its current order, so moves made by the user are reflected;
            // each entry is a CDtOutputFileSortItem added by initializeAsync.
            IList<IDtViewItemInfo> fileNameList = new System.Collections.ObjectModel.Collection<IDtViewItemInfo>();
            foreach (CDtOutputFileSortItem item in m_fileListBox.Items)
            {
                fileNameList.Add(item.ViewItem);
            }
            return fileNameList;
        }

        #endregion
    }
}
